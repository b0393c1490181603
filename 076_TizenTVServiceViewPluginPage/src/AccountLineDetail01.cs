using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Data;
using LogUtil = Tizen.TV.Service.CoBA.Common.FSLogger;

namespace Tizen.TV.Service.ViewPlugin.Page
{
    /// <summary>
    ///  Account ListView Detail layout
    /// </summary>
    public class AccountLineDetail01 : LayerDetail
    {
        /// <summary>
        /// AccountLineDetail01 : Default Constructor
        /// </summary>
        public AccountLineDetail01()
        {
            // The account row spans the full width of the screen.
            this.is_full = true;

            // Account items are not split into groups by a divider.
            this.group_divider = false;

            /// Layer height
            this.layer_height = 34;

            /// Content height
            this.content_height = 27;

            // No title, so the list starts at the top of the row.
            this.title_height = 0;

            /// layer type
            this.title_type = "none";

            /// layer focus event type
            this.layer_focus_type = "lastposition";

            /// Description type
            this.description_type = "off";

            /// Layer type designated by TrispaceUI
            this.layer_type = "accountlist";

            /// Item Focus Scale
            this.focused_scale = 1.25f;

            /// Item Select Scale
            this.selected_scale = 1.2f;

            /// Layer style identification value
            this.layer_style = "accountlist01";


            // Content height 27 plus the unused 7 units of the 34-unit layer leaves room for the
            // 1.25 focus scale.
            this.list_top_padding = 0;

            // Items start 4 units in from the left edge.
            this.list_left_padding = 4;

            // Zero because there is no title.
            this.title_gap = 0;

            /// Group gap
            this.group_gap = 0;

            /// Item gap
            this.item_gap = 2;

            // Expected width in layout units.
            this.expected_width = 21;
        }
    }
}
