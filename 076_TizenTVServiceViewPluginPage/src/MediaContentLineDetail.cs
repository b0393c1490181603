/*
 * Builds a content-line preset from substrings of its style name. "small", "mid" or anything else
 * picks the size tier. "sub", "notitle" or neither picks the title layout. "01", "02" or anything
 * else picks the description mode. LayerViewStyleData.Update uses it directly for the big, mid and
 * small content styles. The dynamic list, web app and onnow01 presets also call it as a base and
 * then overwrite some fields.
 */
using Tizen.TV.FLUX.Component;

namespace Tizen.TV.Service.ViewPlugin.Page
{
    public class MediaContentLineDetail : LayerDetail
    {
        public MediaContentLineDetail(string layerStyle)
        {
            // With a null name, nothing is set, including layer_style, and the object keeps
            // whatever LayerDetail starts with.
            if (layerStyle == null)
            {
                return;
            }

            // The checks run in order, so any name without "small" or "mid", such as
            // "bigcontent01", gets the big sizes.
            if (layerStyle.Contains("small"))
            {
                layer_height = 28;
                item_gap = 3;
                expected_width = 40;
                content_height = 23;
            }
            else if (layerStyle.Contains("mid"))
            {
                layer_height = 32;
                item_gap = 4;
                expected_width = 48;
                content_height = 27;
            }
            else
            {
                layer_height = 42;
                item_gap = 5;
                expected_width = 64;
                content_height = 36;
            }

            // "sub" is checked before "notitle". For example, "smallcontentwithsub02" gives
            // layer_height 28 + 5 + 4 = 37 and description "onlytitle".
            if (layerStyle.Contains("sub"))
            {
                title_height = 5;
                title_color_chip = VPGUIConfig.DEFAULT_TITLE_COLOR_CHIP;
                title_font_size = 24;
                title_weight = VPGUIConfig.DEFAULT_TITLE_WEIGHT;

                subtitle_height = 4; //left 와 top 의 padding을 포함한 값
                subtitle_color_chip = "CC_Basic150";
                subtitle_font_size = 20;
                subtitle_weight = "QuavilorOneUI_500";

                title_type = "layerwithsub";
                list_top_padding = 1;
                // Adding the title heights keeps layer_height above 0, so UpdateStyleData uses it
                // instead of recomputing the height from content and paddings.
                layer_height += title_height + subtitle_height;
            }
            else if (layerStyle.Contains("notitle"))
            {
                title_height = 0;
                title_type = "none";
                // No title is added to layer_height here, so a notitle layer keeps its bare tier
                // height, for example 32 for "midcontentnotitle01".
                list_top_padding = 3;
            }
            else
            {
                title_height = 5;
                title_color_chip = VPGUIConfig.DEFAULT_TITLE_COLOR_CHIP;
                title_font_size = 24;
                title_weight = VPGUIConfig.DEFAULT_TITLE_WEIGHT;

                title_type = "layer";
                list_top_padding = 1;
                layer_height += title_height;
            }

            // Contains matches anywhere in the name, so "midcontentnotitle01" also gets "full".
            if (layerStyle.Contains("01"))
            {
                description_type = "full";
            }
            else if (layerStyle.Contains("02"))
            {
                description_type = "onlytitle";
            }
            else
            {
                description_type = "off";
            }


            group_divider = false;
            layer_focus_type = "fixed";
            layer_type = "list";

            focused_scale = 1.1f;
            // Selected items scale less than focused items: 1.06 against 1.1.
            selected_scale = 1.06f;
            scroll_type = "offset";
            scroll_offset = 27;

            layer_style = layerStyle;
            ui_version = 24;
            layer_gap = 6;
        }
    }

    public class MediaWebAppLineDetail : MediaContentLineDetail
    {
        /// <summary>
        /// The "smallcontent02" base gives layer_height 33, content_height 23, a layer title and
        /// description "onlytitle". Only scrolling, style name and gap change here.
        /// </summary>
        public MediaWebAppLineDetail() : base("smallcontent02")
        {
            scroll_type = "offset";
            scroll_offset = 44; //부분컨테이너영역과 view의 상단y축의 간격이 58px인 상태에서 스크롤을 했을 때, 부분컨테이너영역이 16px위에 도달함, 부분컨테이너영역이 레이어높이의 중앙에 위치함
            layer_style = "webappline01";
            layer_gap = 6;
        }
    }


    public class MediaOnNowLineDetail01 : MediaContentLineDetail
    {
        /// <summary>
        /// This starts from the same "smallcontent02" sizes as the web app line. title_type "group"
        /// keeps the title height of 5 from the base, so TitleData.Type stays "group".
        /// </summary>
        public MediaOnNowLineDetail01() : base("smallcontent02")
        {
            scroll_type = "offset";
            scroll_offset = 44; //부분컨테이너영역과 view의 상단y축의 간격이 58px인 상태에서 스크롤을 했을 때, 부분컨테이너영역이 16px위에 도달함, 부분컨테이너영역이 레이어높이의 중앙에 위치함
            layer_style = "onnow01";
            layer_gap = 3;
            title_type = "group";
        }
    }
}
