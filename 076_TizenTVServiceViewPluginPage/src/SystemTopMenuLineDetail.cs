using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Data;
using LogUtil = Tizen.TV.Service.CoBA.Common.FSLogger;

namespace Tizen.TV.Service.ViewPlugin.Page
{
    /// <summary>
    /// Layer UI details for top menu
    /// </summary>
    public class SystemTopMenuLineDetail : LayerDetail
    {
        /// <summary>
        /// SystemTopMenuLineDetail : Default Constructor
        /// </summary>
        public SystemTopMenuLineDetail()
        {
            // Spans the full width of the screen.
            this.is_full = true;

            // The top menu has no dividers between groups.
            this.group_divider = false;

            /// Layer height
            this.layer_height = 7 ;

            /// Content height
            this.content_height = 7;

            ///Title height
            this.title_height = 0;

            /// layer type
            this.title_type = "none";

            /// layer focus event type
            this.layer_focus_type = "lastposition";

            /// Description type
            this.description_type = "off";

            /// Layer type designated by TrispaceUI
            this.layer_type = "systemcommonlist";

            /// Item Focus Scale
            this.focused_scale = 1.0f;

            /// Item Select Scale
            this.selected_scale = 1.0f;

            /// Layer style identification value
            this.layer_style = "systemtopmenu";

            /// ListView Padding
            this.list_top_padding = 0;

            /// ListView Padding
            this.list_left_padding = 10;

            /// Item gap
            this.item_gap = 0;

            // Zero because the title height is zero, so nothing sits between title and list.
            this.title_gap = 0;

            // Expected width in layout units; the list itself starts 10 units in from the left.
            this.expected_width = 26;
        }
    }
}
