using System.Collections.Generic;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Data;
using LogUtil = Tizen.TV.Service.CoBA.Common.FSLogger;

namespace Tizen.TV.Service.ViewPlugin.Page
{
    /// <summary>
    /// Layer UI detail for setting
    /// </summary>
    public class PartialUILineDetail01 : LayerDetail
    {
        /// <summary>
        /// PartialUILineDetail01 : Default Constructor
        /// </summary>
        public PartialUILineDetail01()
        {
            // Spans the full width of the screen.
            this.is_full = true;

            // A divider separates groups, each with its own title.
            this.group_divider = true;

            /// Layer height
            this.layer_height = 29;

            /// Content height
            this.content_height = 17;

            /// Title height
            this.title_height = 4;

            // Title font and weight are smaller than the 24 used by the system lists, to fit the
            // 4-unit title band.
            this.title_font_size = 20;

            // Font weight name as it appears in the font set.
            this.title_weight = "QuavilorOneUI_600";

            /// layer type
            this.title_type = "group";

            // Fixed background chip, with no fallback check against the colour table.
            this.layer_colorchip = "CC_BG200";

            /// layer focus event type
            this.layer_focus_type = "lastposition";

            /// Description type
            this.description_type = "off";

            /// Layer type designated by TrispaceUI
            this.layer_type = "partialuilist";

            /// Item Focus Scale
            this.focused_scale = 1.15f;

            /// Item Select Scale
            this.selected_scale = 1.15f;

            /// Layer style identification value
            this.layer_style = "partialuilist01";

            /// List View Padding
            this.list_top_padding = 3;

            /// List View Padding
            this.list_left_padding = 6;

            /// Title gap
            this.title_gap = 1;

            // Same spacing between groups as between items.
            this.group_gap = 7;

            // Gap between items within a group.
            this.item_gap = 7;

            // Expected width in layout units.
            this.expected_width = 32;
        }
    }
}
