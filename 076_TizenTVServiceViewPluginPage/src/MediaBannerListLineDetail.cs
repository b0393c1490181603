/*
 * Banner list presets for bannerlist01 and bannerlist02. Preset 01 shows a layer title above a
 * scrolling list. Preset 02 has no title, no zoom on focus and a separate portrait scroll offset.
 * LayerViewStyleData.UpdateStyleData reads each field, taking VPGUIConfig defaults for any values
 * that are missing.
 */
using Tizen.TV.FLUX.Component;

namespace Tizen.TV.Service.ViewPlugin.Page
{
    public class MediaBannerListLineDetail01 : LayerDetail
    {
        public MediaBannerListLineDetail01()
        {
            group_divider = false;
            // This is used instead of the computed 22 + 5 + 0 + 2 = 29, because it is above 0.
            layer_height = 32;
            layer_colorchip = VPGUIConfig.DEFAULT_LAYER_COLORCHIP;
            content_height = 22;

            title_height = 5;
            title_color_chip = VPGUIConfig.DEFAULT_TITLE_COLOR_CHIP;
            // Like the literal 24 used elsewhere, this value is converted with
            // VPGUIConfig.GetPointSize before it reaches TitleData.PointSize.
            title_font_size = Constant.T24;
            title_weight = VPGUIConfig.DEFAULT_TITLE_WEIGHT;
            title_type = "layer";
            layer_focus_type = "lastposition";
            description_type = "off";
            layer_type = "list";

            focused_scale = 1.1f;
            selected_scale = 1.1f;
            scroll_type = "offset";
            // The list scrolls by an offset of 27 because scroll_type is "offset".
            scroll_offset = 27;

            layer_style = "bannerlist01";
            list_top_padding = 0;
            title_gap = 2;
            item_gap = 4;
            layer_gap = 6;
            expected_width = 52;
            ui_version = 24;
        }
    }

    public class MediaBannerListLineDetail02 : LayerDetail
    {
        public MediaBannerListLineDetail02()
        {
            group_divider = false;
            // This overrides the computed 44 + 0 + 4 + 0 = 48.
            layer_height = 68;
            content_height = 44;

            title_height = 0; //타이들 레이어 생략
            title_type = "none";
            layer_focus_type = "fixed";
            description_type = "off";
            layer_type = "list";

            // A scale of 1 means items are not enlarged when focused or selected.
            focused_scale = 1f;
            selected_scale = 1f;
            scroll_type = "offset";
            scroll_offset = 24; //47이미지 전체가 나오도록 98px에서 스크롤이 멈춤
            // In portrait mode, any value of 0 or more replaces ScrollOffset, so 45 is used there
            // instead of 24.
            portrait_scroll_offset = 45;//at3.0 기반

            layer_style = "bannerlist02";
            list_top_padding = 4;
            title_gap = 0;
            item_gap = 0;
            // false becomes RemindEnabled instead of VPGUIConfig.DEFAULT_REMIND_ENABLED.
            remind_enabled = false;
        }
    }
}
