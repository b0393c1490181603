using System.Collections.Generic;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Data;
using Tizen.TV.UIFW.UIConfig;
using LogUtil = Tizen.TV.Service.CoBA.Common.FSLogger;

namespace Tizen.TV.Service.ViewPlugin.Page
{
    /// <summary>
    /// Layer UI details for tab list
    /// </summary>
    public class MediaTabLineDetail01 : LayerDetail
    {
        /// <summary>
        /// MediaTabLineDetail01 : Default Constructor
        /// </summary>
        public MediaTabLineDetail01()
        {
            // The tab row draws no divider between groups.
            this.group_divider = false;

            /// Layer height
            this.layer_height = 23;

            /// Content height
            this.content_height = 13;

            ///List Top padding
            this.list_top_padding = 9;

            ///Title height
            this.title_height = 0;

            /// layer type
            this.title_type = "none";

            /// layer focus event type
            this.layer_focus_type = "lastposition";

            /// Description type
            this.description_type = "off";

            /// Layer type designated by TrispaceUI
            this.layer_type = "tablist";

            /// Item Focus Scale
            this.focused_scale = 1.0f;

            /// Item Select Scale
            this.selected_scale = 1.0f;

            /// List Scroll type
            this.scroll_type = "top";

            /// Layer style identification value
            this.layer_style = "tablist01";

            // Zero because the title height is zero, so no gap is left under an absent title.
            this.title_gap = 0;

            /// Item gap
            this.item_gap = 4;

            // Expected width in layout units; the row is sized to this when it is measured.
            this.expected_width = 25;

            // In portrait the list starts almost at the top, instead of the landscape padding of
            // 9.
            this.portrait_list_top_padding = 1;

            // In portrait the row is 15 units high, instead of the landscape height of 23.
            this.portrait_layer_height = 15;

            // UI version this layout targets.
            this.ui_version = 24;
        }
    }
}
