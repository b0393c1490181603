/*
 * Plain data holders for launcher entries and source extension flags, with no behavior of their
 * own.
 */
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    public class UIDataLauncher
    {
        public bool is_moveable = false;
        public string title = null;
        public string subtitle = null;
        public string source = null;
        public string focused_icon = null;
        public string source_category = null;
    }

    class SourceExtension {
        public bool icon_downscale { get; set; } = false;
        public bool current_source { get; set; } = false;
        /// <summary>
        /// With no initializer, power_state starts at 0 and both icon strings start null.
        /// </summary>
        public int power_state { get; set; }
        public string check_icon { get; set; }
        public string power_off_icon { get; set; }
    }
}
