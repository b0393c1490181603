/*
 * Preset for onnow02, a grouped list layer shown with dividers and marked as an urgent layer. It
 * sets separate portrait sizes that LayerViewStyleData.UpdateStyleData applies when
 * CurrentState.PortraitMode is on.
 */
using Tizen.TV.FLUX.Component;

namespace Tizen.TV.Service.ViewPlugin.Page
{
    public class MediaOnNowLineDetail02 : LayerDetail
    {
        public MediaOnNowLineDetail02()
        {
            // With group_gap 5 above 0, GroupGap becomes 5. UseGroupDivider is then true because
            // the gap is greater than 1.
            group_divider = true;
            layer_height = 41; //툴팁을 제외한 최소높이
            layer_colorchip = VPGUIConfig.DEFAULT_LAYER_COLORCHIP;
            content_height = 27;

            title_height = 6;
            title_color_chip = VPGUIConfig.DEFAULT_TITLE_COLOR_CHIP;
            title_font_size = 24;
            title_weight = VPGUIConfig.DEFAULT_TITLE_WEIGHT;
            title_type = "group";
            layer_focus_type = "lastposition";
            description_type = "off";
            layer_type = "list";

            focused_scale = 1.1f;
            selected_scale = 1.1f;
            scroll_type = "top";
            scroll_offset = 0;

            layer_style = "onnow02";
            // UpdateStyleData copies this into UrgentLayer.
            urgent_layer = true;

            list_top_padding = 5;
            group_gap = 5;
            expected_width = 43;

            // In portrait mode, title 5, content 21 and list top padding 4 replace the landscape
            // values. portrait_layer_height 36 is above 0, so it wins over the recomputed sum.
            portrait_title_height = 5;
            portrait_content_height = 21; //at3.0 기반
            portrait_layer_height = 36;
            portrait_title_font_size = 24;
            portrait_list_top_padding = 4; //at3.0 기반
        }
    }
}
