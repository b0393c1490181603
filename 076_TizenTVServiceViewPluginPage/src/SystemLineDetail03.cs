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
    public class SystemLineDetail03 : LayerDetail
    {
        /// <summary>
        /// SystemLineDetail03 : Default Constructor
        /// </summary>
        public SystemLineDetail03()
        {
            // Spans the full width of the screen.
            this.is_full = true;

            // A divider separates groups, and each group carries its own title ("group" title
            // type).
            this.group_divider = true;

            /// Layer height
            this.layer_height = 43;

            /// Content height
            this.content_height = 28;

            /// Title height
            this.title_height = 6;

            // The system background chip is used when the colour table defines it, else the basic
            // chip.
            if (ColorChipTable.Instance.ExistColorChip("CC_Home_BG_System")) {
                layer_colorchip = "CC_Home_BG_System";
            } else {
                this.layer_colorchip = "CC_Basic240";
            }

            /// layer type
            this.title_type = "group";

            /// layer focus event type
            this.layer_focus_type = "lastposition";

            // Title fontsize
            this.title_font_size = 24;

            /// Description type
            this.description_type = "off";

            /// Layer type designated by TrispaceUI
            this.layer_type = "systemlist";

            /// Item Focus Scale
            this.focused_scale = 1.2f;

            /// Item Select Scale
            this.selected_scale = 1.1f;

            /// Layer style identification value
            this.layer_style = "systemlist03";

            /// List View Padding
            this.list_top_padding = 3;

            // One unit between the title and the list; 3 + 6 + 1 + 28 = 38 of the 43-unit layer.
            this.title_gap = 1;

            /// List View Padding
            this.list_left_padding = 9;

            // Expected width in layout units.
            this.expected_width = 30;
        }
    }
}
