namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// The list options the notification app (038) sets: the gaps between columns and before a group's title, and
    /// the motion switches, and the list's bridge. The lists here have no such motions and lay out in one column, so these are kept only.
    /// </summary>
    public partial class ListBase
    {
        public int ColumnGap { get; set; }

        public int TitleGap { get; set; }

        public bool AutoFocusEnabled { get; set; }

        public bool BounceBackEnabled { get; set; } = true;

        public bool PushedBackEnabled { get; set; } = true;

        public bool PressFeedbackEnabled { get; set; } = true;

        public bool RemindEnabled { get; set; } = true;

        /// <summary>The bridge that gives the list its data (null when none is set).</summary>
        public BindableBridge GetBridge()
        {
            return listBasePreset?.List?.GetBridge();
        }
    }
}
