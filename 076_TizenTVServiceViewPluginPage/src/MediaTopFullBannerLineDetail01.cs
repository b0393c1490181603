/*
 * Full-width top banner presets for topfullbanner01 and topfullbanner02.
 * MediaTopFullBannerLineDetail02 runs the 01 constructor and then replaces the heights, style name
 * and title settings, so the portrait sizes and scrolling are shared.
 */
using Tizen.TV.FLUX.Component;

namespace Tizen.TV.Service.ViewPlugin.Page
{
    public class MediaTopFullBannerLineDetail01 : LayerDetail
    {
        public MediaTopFullBannerLineDetail01()
        {
            group_divider = false;
            // Layer and content heights are equal, leaving no room for a title. In portrait mode,
            // 33 wins because it is above 0.
            layer_height = 62;
            content_height = 62;
            portrait_layer_height = 33;//at3.0 기반
            portrait_content_height = 33; //at3.0 기반

            title_height = 0; //타이들 레이어 생략
            title_type = "none";
            layer_focus_type = "lastposition";
            description_type = "off";
            layer_type = "topfullbanner";

            focused_scale = 1;
            selected_scale = 1;
            scroll_type = "top";
            scroll_offset = 0;

            layer_style = "topfullbanner01";
            list_top_padding = 0;
            item_gap = 0;
            expected_width = 208;

        }
    }

    public class MediaTopFullBannerLineDetail02 : MediaTopFullBannerLineDetail01
    {
        /// <summary>
        /// This keeps the portrait 33 values from the base.
        /// </summary>
        public MediaTopFullBannerLineDetail02()
        {
            layer_style = "topfullbanner02";

            // The landscape layer_height of 60 leaves 4 units above the content of 56, which
            // matches title_height 4.
            layer_height = 60;
            content_height = 56;

            bottom_padding = 1;
            // title_height 4 is non-zero, so TitleData.Type stays "moniker" instead of becoming
            // "none".
            title_type = "moniker";
            title_height = 4; //32x32의 moniker만 사용한다.
        }
    }
}
