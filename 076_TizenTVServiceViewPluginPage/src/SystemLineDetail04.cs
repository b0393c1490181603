using System.Collections.Generic;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Data;
using Tizen.TV.UIFW.UIConfig;
using LogUtil = Tizen.TV.Service.CoBA.Common.FSLogger;

namespace Tizen.TV.Service.ViewPlugin.Page
{
    /// <summary>
    ///  Setting ListView Detail layout
    /// </summary>
    public class SystemLineDetail04 : LayerDetail
    {
        /// <summary>
        /// SystemLineDetail04 : Default Constructor
        /// </summary>
        public SystemLineDetail04()
        {
            // Spans the full width of the screen.
            this.is_full = true;

            // A divider separates groups; the groups are spaced by the group gap of 11 below.
            this.group_divider = true;

            /// Layer height
            this.layer_height = 43;

            /// Content height
            this.content_height = 26;

            /// Title height
            this.title_height = 6;

            // Title font size; the title band is 6 units high.
            this.title_font_size = 24;

            /// layer type
            this.title_type = "group";

            // The system background chip is used when the colour table defines it, else the basic
            // chip.
            if (ColorChipTable.Instance.ExistColorChip("CC_Home_BG_System")) {
                layer_colorchip = "CC_Home_BG_System";
            } else {
                this.layer_colorchip = "CC_Basic240";
            }

            /// layer focus event type
            this.layer_focus_type = "lastposition";

            /// Description type
            this.description_type = "off";

            /// Layer type designated by TrispaceUI
            this.layer_type = "systemlist";

            /// Item Focus Scale
            this.focused_scale = 1.19f;

            /// Item Select Scale
            this.selected_scale = 1.1f;

            /// Layer style identification value
            this.layer_style = "systemlist04";

            /// List View Padding
            this.list_top_padding = 3;

            /// List View Padding
            this.list_left_padding = 9;

            /// Title gap
            this.title_gap = 1;

            // Gap between groups, around the divider.
            this.group_gap = 11;

            // Expected width in layout units.
            this.expected_width = 30;
        }
    }
}
