/*
 * Holds SideBarExtension, a property bag of sidebar settings with no logic of its own. Every
 * string defaults to empty, so an unset value reads as "" rather than null. Every bool defaults to
 * false except is_icon_overlay.
 */
using Tizen.Tv.App.CoBA.Edenview.ResourceGUI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.ViewPlugin.Page;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    internal class SideBarUtil
    {

        internal class SideBarExtension
        {
            public string color_table { get; set; } = "";
            public string sidebar_fold_colorchip { get; set; } = "";
            public string sidebar_colorchip { get; set; } = "";
            public string sidebar_spread_colorchip { get; set; } = "";
            public string sidebar_fold_bg { get; set; } = "";
            public string sidebar_system_colorpreset { get; set; } = "";
            public string sidebar_system_color_normal { get; set; } = "";
            public string sidebar_system_color_selected { get; set; } = "";
            public string sidebar_system_color_disabled { get; set; } = "";
            public string selected_icon { get; set; } = "";
            public string loading_icon { get; set; } = "";
            /// <summary>
            /// The only property that starts true, so icon overlay stays on unless a value turns it
            /// off.
            /// </summary>
            public bool is_icon_overlay { get; set; } = true;
            public string bp_id { get; set; } = "";
            public bool flag_apply_masking { get; set; } = false;
            public string tooltip_msg { get; set; } = "";
            public string lighting_url { get; set; } = "";
            public string lighting_url_portrait { get; set; } = "";
            public string bg_colorchip { get; set; } = "";
            public bool show_knox_logo { get; set; }= false;
        }
    }
}
