/*
 * App list presets for applist01 and applist02, turned into view style by
 * LayerViewStyleData.UpdateStyleData. MediaAppsLineDetail02 runs the 01 constructor first and only
 * replaces sizes, scrolling, style name, UI version and layer gap. The title, focus and scale
 * settings are therefore shared by both.
 */
using Tizen.TV.FLUX.Component;

namespace Tizen.TV.Service.ViewPlugin.Page
{
    public class MediaAppsLineDetail01 : LayerDetail
    {
        public MediaAppsLineDetail01()
        {
            group_divider = false;
            // 20 is above 0, so it overrides the computed height of content 13 + title 0 + list
            // top padding 4 + title gap 0 = 17.
            layer_height = 20; //툴팁을 제외한 최소높이
            layer_colorchip = VPGUIConfig.DEFAULT_LAYER_COLORCHIP;
            content_height = 13; //at3.0 기반

            title_height = 0; //타이들 레이어 생략
            title_gap = 0;
            title_color_chip = VPGUIConfig.DEFAULT_TITLE_COLOR_CHIP;
            title_font_size = 24;
            title_weight = VPGUIConfig.DEFAULT_TITLE_WEIGHT;
            // "none" forces TitleData.Height to 0 regardless of title_height, so the title is
            // treated as absent.
            title_type = "none";
            layer_focus_type = "lastposition";
            description_type = "off";
            layer_type = "applist";

            focused_scale = 1.38f;
            selected_scale = 1.2f;
            scroll_type = "top";
            scroll_offset = 0;

            layer_style = "applist01";
            list_top_padding = 4;
            item_gap = 2;
            expected_width = 13;
        }
    }

    public class MediaAppsLineDetail02 : MediaAppsLineDetail01
    {
        public MediaAppsLineDetail02()
        {
            // This overrides the computed 14 + 0 + 4 + 0 = 18. The title settings inherited from
            // the 01 constructor stay in effect.
            layer_height = 21; //툴팁을 제외한 최소높이
            content_height = 14; //at3.0 기반
            scroll_type = "offset";
            scroll_offset = 19;

            layer_style = "applist02";
            list_top_padding = 4;
            item_gap = 2;
            expected_width = 14;
            ui_version = 24;
            layer_gap = 3;
        }
    }
}
