using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Data;
using LogUtil = Tizen.TV.Service.CoBA.Common.FSLogger;

namespace Tizen.TV.Service.ViewPlugin.Page
{
    /// <summary>
    /// Layer UI details for system launcher
    /// </summary>
    public class SystemLauncherLineDetail : LayerDetail
    {
        /// <summary>
        /// SystemLauncherLineDetail : Default Constructor
        /// </summary>
        public SystemLauncherLineDetail()
        {
            // Spans the full width of the screen.
            this.is_full = true;

            // No dividers are drawn between groups in the launcher row.
            this.group_divider = false;

            /// Layer height
            this.layer_height = 32;

            /// Content height
            this.content_height = 19;

            ///Title height
            this.title_height = 0;

            // Only affects a title if one is shown, which the "none" title type below rules out.
            this.title_font_size = 24;

            /// layer type
            this.title_type = "none";

            /// layer focus event type
            this.layer_focus_type = "lastposition";

            /// Description type
            this.description_type = "off";

            /// Layer type designated by TrispaceUI
            this.layer_type = "systemlauncher";

            /// Item Focus Scale
            this.focused_scale = 1.25f;

            /// Item Select Scale
            this.selected_scale = 1f;

            /// Layer style identification value
            this.layer_style = "systemcommonlist";

            /// Item gap
            this.item_gap = 4;

            /// ListView Padding Top
            this.list_top_padding = 6;

            /// ListView Padding Left
            this.list_left_padding = 9;

            // Zero because the title height is zero.
            this.title_gap = 0;

            // No extra space is left between groups.
            this.group_gap = 0;

            // Expected width in layout units, the widest of these rows.
            this.expected_width = 35;
        }
    }
}
