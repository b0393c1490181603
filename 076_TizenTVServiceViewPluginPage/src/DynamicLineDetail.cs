/*
 * Preset layer details for the dynamic list and thumbnail banner styles. LayerViewStyleData.Update
 * builds one of these when the layer style is dynamiclist01 to dynamiclist04 or thumbnailbanner01,
 * and UpdateStyleData then copies each field into the view style, falling back to VPGUIConfig
 * defaults where a value is missing. Presets 02 to 04 start from the MediaContentLineDetail sizing
 * for a content style, then switch to the dynamic list type, style name and paddings. Preset 01
 * and the thumbnail banner build on LayerDetail and set their values directly.
 */
using Tizen.TV.FLUX.Component;

namespace Tizen.TV.Service.ViewPlugin.Page
{
    public class DynamicLineDetail02 : MediaContentLineDetail
    {
        /// <summary>
        /// The "midcontent01" base gives layer_height 37 (32 plus title 5), content_height 27,
        /// item_gap 4, expected_width 48 and description "full". The body below replaces the title,
        /// focus, type, style and paddings but leaves those sizes as they are.
        /// </summary>
        public DynamicLineDetail02() : base("midcontent01")
        {
            group_divider = false;
            title_type = "layer";
            layer_focus_type = "fixed";
            layer_type = "dynamiclist";
            // UpdateStyleData passes this value to TitleData.ShowAttribute.
            title_show_attribute = "UnfocusedOnly";
            layer_style = "dynamiclist02";
            top_padding = 6;
            bottom_padding = 4;
        }
    }

    public class DynamicLineDetail03 : MediaContentLineDetail
    {
        /// <summary>
        /// The "smallcontent01" base gives layer_height 33 (28 plus title 5), content_height 23,
        /// item_gap 3, expected_width 40 and description "full".
        /// </summary>
        public DynamicLineDetail03() : base("smallcontent01")
        {
            group_divider = false;
            title_type = "layer";
            layer_focus_type = "fixed";
            layer_type = "dynamiclist";
            title_show_attribute = "UnfocusedOnly";
            layer_style = "dynamiclist03";
            top_padding = 10;
            bottom_padding = 4;
        }
    }

    public class DynamicLineDetail04 : MediaContentLineDetail
    {
        /// <summary>
        /// The "midcontent03" base matches neither "01" nor "02", so description_type is "off". Its
        /// sizes are the same as preset 02.
        /// </summary>
        public DynamicLineDetail04() : base("midcontent03")
        {
            group_divider = false;
            title_type = "layer";
            layer_focus_type = "fixed";
            layer_type = "dynamiclist";
            title_show_attribute = "UnfocusedOnly";
            layer_style = "dynamiclist04";
            top_padding = 9;
            bottom_padding = 4;
            // A non-blank colorchip here replaces VPGUIConfig.DEFAULT_LAYER_COLORCHIP as
            // BGColorChip in UpdateStyleData.
            layer_colorchip = "CC_Home_BG_Main_Art";
        }
    }

    public class DynamicLineDetail01 : LayerDetail
    {
        public DynamicLineDetail01()
        {
            group_divider = false;
            // Because this is above 0, UpdateStyleData uses 53 as LayerHeight instead of the sum
            // content 36 + title 6 + list top padding 5 + title gap.
            layer_height = 53;
            layer_colorchip = VPGUIConfig.DEFAULT_LAYER_COLORCHIP;
            content_height = 36;

            title_color_chip = VPGUIConfig.DEFAULT_TITLE_COLOR_CHIP;
            title_font_size = VPGUIConfig.DEFAULT_TITLE_FONT_SIZE;
            title_weight = VPGUIConfig.DEFAULT_TITLE_WEIGHT;
            title_height = 6;
            title_type = "layer";
            layer_focus_type = "fixed"; //고정
            description_type = "dynamiclinetitle";
            layer_type = "dynamiclist";
            title_show_attribute = "UnfocusedOnly";

            focused_scale = 1.1f;
            selected_scale = 1.1f;
            // With "offset" scrolling, the scroll_offset of 20 below is used, since
            // UpdateStyleData accepts any offset of 0 or more.
            scroll_type = "offset";
            scroll_offset = 20;

            layer_style = "dynamiclist01";
            list_top_padding = 5;
            list_left_padding = 8;
            item_gap = 5;
            expected_width = 64;

        }
    }

    public class DynamicThumnailDetail : LayerDetail
    {
        public DynamicThumnailDetail()
        {
            group_divider = false;
            // title_type "none" makes UpdateStyleData set TitleData.Height to 0 and Type to
            // "none", so all 120 units go to the banner.
            layer_height = 120;

            title_height = 0;
            title_type = "none";
            description_type = "off";
            layer_type = "thumbnailbanner";

            focused_scale = 1.08f;
            selected_scale = 1.08f;
            scroll_type = "top";

            layer_style = "thumbnailbanner01";
            list_top_padding = 12;
            item_gap = 3;
            // In portrait mode portrait_layer_height wins over layer_height whenever it is above
            // 0, so LayerHeight becomes 225.
            portrait_layer_height = 225;
        }
    }




}
