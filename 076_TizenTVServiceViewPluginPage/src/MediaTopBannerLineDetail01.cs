/*
 * Top banner presets. The base class gets its heights from WindowSizeUtil.
 * MediaTopBannerLineDetail02 runs the base constructor and fixes the portrait heights.
 * MediaTopBannerLineDetail03 runs 02 and only changes the style name and UI version.
 */
using Tizen.TV.FLUX.Component;
using Tizen.TV.Service.ViewPlugin.Common;

namespace Tizen.TV.Service.ViewPlugin.Page
{
    public class MediaTopBannerLineDetail01 : LayerDetail
    {
        public MediaTopBannerLineDetail01()
        {
            group_divider = false;
            // Layer and content heights come from the same call with the same argument, so the
            // banner fills the layer with no title space.
            layer_height = WindowSizeUtil.GetWindowRatioAdjustedUnitsize(43, false); //평균 이미지 비율로 측정
            portrait_layer_height = WindowSizeUtil.GetWindowRatioAdjustedUnitsize(31, false);//평균 이미지 비율로 측정
            layer_colorchip = VPGUIConfig.DEFAULT_LAYER_COLORCHIP;

            content_height = WindowSizeUtil.GetWindowRatioAdjustedUnitsize(43, false); ;//평균 이미지 비율로 측정
            portrait_content_height = WindowSizeUtil.GetWindowRatioAdjustedUnitsize(31, false);//평균 이미지 비율로 측정

            title_height = 0; //타이들 레이어 생략
            title_color_chip = VPGUIConfig.DEFAULT_TITLE_COLOR_CHIP;
            title_font_size = 24;
            portrait_title_font_size = 24;
            title_weight = VPGUIConfig.DEFAULT_TITLE_WEIGHT;
            // "none" forces TitleData.Height to 0, although the title font settings are still
            // copied into TitleData.
            title_type = "none";
            layer_focus_type = "lastposition";
            description_type = "off";
            layer_type = "topbanner";

            focused_scale = 1;
            selected_scale = 1;
            scroll_type = "top";
            scroll_offset = 0;

            layer_style = "topbanner01";
            list_top_padding = 0;
            item_gap = 0;
            expected_width = 208;
            // is_full becomes FullContent in UpdateStyleData.
            is_full = true;
        }
    }

    public class MediaTopBannerLineDetail02 : MediaTopBannerLineDetail01
    {
        /// <summary>
        /// The base constructor runs first, so only the two portrait heights change. layer_style
        /// stays "topbanner01", but UpdateStyleData does not read layer_style.
        /// </summary>
        public MediaTopBannerLineDetail02()
        {
            portrait_layer_height = 37;//at3.0 기반
            portrait_content_height = 37; //at3.0 기반
        }
    }

    public class MediaTopBannerLineDetail03 : MediaTopBannerLineDetail02
    {
        /// <summary>
        /// This inherits the fixed portrait heights of 37 from MediaTopBannerLineDetail02.
        /// </summary>
        public MediaTopBannerLineDetail03()
        {
            layer_style = "topbanner03";
            ui_version = 24;
        }
    }
}
