namespace Tizen.TV.FLUX.Component.Extension {
	/// <summary>
	/// A value that moves from sour to dest, with curr as the value now.
	/// </summary>
	internal struct SScale {
		public float curr;
		public float sour;
		public float dest;
	}
}
