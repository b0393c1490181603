using System.Collections.Generic;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Data;
using LogUtil = Tizen.TV.Service.CoBA.Common.FSLogger;

namespace Tizen.TV.Service.ViewPlugin.Page
{
    /// <summary>
    /// Layer UI detail for edit
    /// </summary>
    public class SystemEditLineDetail01 : LayerDetail
    {
        /// <summary>
        /// SystemEditLineDetail01 : Default Constructor
        /// </summary>
        public SystemEditLineDetail01()
        {
            // Spans the full width; the settings rows extend this class and keep that.
            this.is_full = true;

            // Groups are split by a divider, spaced by the group gap of 15 below.
            this.group_divider = true;

            /// Layer height
            this.layer_height = 29;

            /// Content height
            this.content_height = 22;

            // No title, so the list padding of 6 starts straight from the top of the row.
            this.title_height = 0;

            /// layer type
            this.title_type = "none";

            /// layer focus event type
            this.layer_focus_type = "lastposition";

            /// Description type
            this.description_type = "off";

            /// Layer type designated by TrispaceUI
            this.layer_type = "systemeditlist";

            /// Item Focus Scale
            this.focused_scale = 1.1f;

            /// Item Select Scale
            this.selected_scale = 1.05f;

            /// Layer style identification value
            this.layer_style = "systemeditlist01";

            /// List View Padding Top
            this.list_top_padding = 6;
            
            /// List View Padding Left
            this.list_left_padding = 5;

            // Zero because there is no title.
            this.title_gap = 0;

            /// Group gap
            this.group_gap = 15;

            /// Item gap
            this.item_gap = 7;

            // Expected width in layout units; SystemLineDetail01 inherits it along with every
            // other value here.
            this.expected_width = 22;
        }
    }
}
