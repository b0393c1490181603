/*
 * Carries one list entry's state on the render side. This covers the group, item and linear
 * indices (-1 until set), the component IDs and the NListItemRect. It also holds the group divider
 * and title sizes in pixels with the unit sizes they are computed from, and the timers for the
 * focus and group title motions.
 */
using FluxEx = Tizen.TV.FLUX.Component.Extension;

namespace Tizen.TV.FLUX.Component.Extension
{
	internal class ScrollableItem
	{
		public int GroupIndex { get; set; } = -1;
		public int ItemIndex { get; set; } = -1;
		public int LinearIndex { get; set; } = -1;

		public uint ComponentID;

		public uint GroupNameComponentID;

		private readonly NListItemRect itemRect = new NListItemRect();
		public NListItemRect ItemRect { get => itemRect ; }

		public int UID { get; set; }

		public bool requestBindComponent = false;
		// render thread에서 main thread로 data binding을 요청하고 data binding이 완료 되었는지의 여부를 나타내기 위한 flag

		public	uint		groupDividerID = 0;
		public	int			groupDividerWidth = 0;
		public	int			groupDividerHeight = 0;
		public	int			groupDividerWidthUnitOriginal = 0;
		public	int			groupDividerHeightUnitOriginal = 0;

		public	int			groupTitleWidth;
		public	int			groupTitleHeight;
		public	int			groupTitleWidthUnitOriginal;
		public	int			groupTitleHeightUnitOriginal;


        public FluxEx.SRatio FocusMotion;	// item 모션
		public FluxEx.SRatio GroupNameMotion;	// group title 모션

		public bool ongoingMorphing = false;

		public bool IsDragging;

		public ScrollableItem()
		{
			Initialize();
		}

		~ScrollableItem()
		{
		}

		private void Initialize()
		{
			// Starts FocusMotion with a duration of zero, so it is marked as working, with begin,
			// current and end all equal to the current clock time.
			FocusMotion.SetDuration(0, FluxEx.CurveType.Normal);
		}

		/// <summary>
		/// Recomputes the four group title and divider pixel sizes from their stored unit values;
		/// the item rect is not changed here.
		/// </summary>
		public void DoScaleFactorChanged()
		{
			groupTitleWidth = DisplayMetrics.Instance.UnitToPixel(groupTitleWidthUnitOriginal);
			groupTitleHeight = DisplayMetrics.Instance.UnitToPixel(groupTitleHeightUnitOriginal);
			groupDividerWidth = DisplayMetrics.Instance.UnitToPixel(groupDividerWidthUnitOriginal);
			groupDividerHeight = DisplayMetrics.Instance.UnitToPixel(groupDividerHeightUnitOriginal);
		}
	}
}
