/*
 * Holds one axis's current, source and destination values and its timing.
 */
namespace Tizen.TV.FLUX.Component.Extension {
	internal struct SPosition {
		public float curr;
		public float sour;
		public float dest;
		public SRatio ratio;
		public void Set(int s, int d) {
			sour = s;
			dest = d;
		}
	}
}
