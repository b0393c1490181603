/*
 * Preset for optionlist01, a titled option list with "fit" scrolling and a larger focus zoom.
 * LayerViewStyleData.UpdateStyleData turns it into view style.
 */
using Tizen.TV.FLUX.Component;

namespace Tizen.TV.Service.ViewPlugin.Page
{
    public class MediaOptionLineDetail01 : LayerDetail
    {
        public MediaOptionLineDetail01()
        {
            group_divider = false;
            // This overrides the computed 24 + 5 + 0 + 4 = 33.
            layer_height = 36; //툴팁을 제외한 최소높이
            layer_colorchip = VPGUIConfig.DEFAULT_LAYER_COLORCHIP;
            content_height = 24;

            title_height = 5;
            title_color_chip = VPGUIConfig.DEFAULT_TITLE_COLOR_CHIP;
            title_font_size = 24;
            title_weight = VPGUIConfig.DEFAULT_TITLE_WEIGHT;
            title_type = "layer";
            layer_focus_type = "lastposition";
            description_type = "off";
            layer_type = "list";

            focused_scale = 1.188f;
            selected_scale = 1.1f;
            // No scroll_offset is set here, so ScrollOffset depends on the inherited value: it is
            // kept if 0 or more, otherwise the VPGUIConfig default is used.
            scroll_type = "fit";

            layer_style = "optionlist01";
            list_top_padding = 0;
            title_gap = 4;
            layer_gap = 6;
            item_gap = 5;
            ui_version = 24;
            expected_width = 22;
        }
    }
}
