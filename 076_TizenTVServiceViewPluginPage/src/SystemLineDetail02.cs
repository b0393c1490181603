using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Data;
using Tizen.TV.UIFW.UIConfig;
using LogUtil = Tizen.TV.Service.CoBA.Common.FSLogger;

namespace Tizen.TV.Service.ViewPlugin.Page
{
    /// <summary>
    /// Layer UI detail for setting
    /// </summary>
    public class SystemLineDetail02 : LayerDetail
    {
        /// <summary>
        /// SystemLineDetail02 : Default Constructor
        /// </summary>
        public SystemLineDetail02()
        {
            // Spans the full width of the screen.
            this.is_full = true;

            // Items in this row are not split into groups by a divider.
            this.group_divider = false;

            /// Layer height
            this.layer_height = 43;

            /// Content height
            this.content_height = 26;

            /// Title height
            this.title_height = 6;

            // The system background chip is used when the colour table defines it, else the basic
            // chip, so the row always gets a background on tables that lack it.
            if (ColorChipTable.Instance.ExistColorChip("CC_Home_BG_System")) {
                layer_colorchip = "CC_Home_BG_System";
            } else {
                this.layer_colorchip = "CC_Basic240";
            }

            // Title font size; the title band is 6 units high.
            this.title_font_size = 24;

            /// layer type
            this.title_type = "layer";

            // Title is shown only while the row is highlighted.
            this.title_show_attribute = "HighlightedOnly";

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
            this.layer_style = "systemlist02";

            /// ListView Padding
            this.list_top_padding = 5;

            /// ListView Padding
            this.list_left_padding = 9;

            /// Title gap
            this.title_gap = 1;

            // Expected width in layout units. Height adds up as 5 padding + 6 title + 1 gap + 26
            // content = 38, within 43.
            this.expected_width = 30;
        }
    }
}
