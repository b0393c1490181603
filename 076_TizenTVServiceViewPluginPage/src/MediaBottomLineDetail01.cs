/*
 * Preset for the bottomlist01 bottom list layer, which LayerViewStyleData.Update creates by style
 * name. It has no title, fits its scrolling to the content and does not zoom items.
 */
namespace Tizen.TV.Service.ViewPlugin.Page
{
    public class MediaBottomLineDetail01 : LayerDetail
    {
        public MediaBottomLineDetail01()
        {
            group_divider = false;
            // This overrides the computed 9 + 0 + 0 + 0 = 9 and leaves 10 units for content such
            // as tooltips.
            layer_height = 19; //툴팁을 제외한 최소높이
            content_height = 9; //at3.0 기반

            title_height = 0; //타이들 레이어 생략
            title_type = "none";
            layer_focus_type = "lastposition";
            description_type = "off";
            layer_type = "bottomlist";

            focused_scale = 1f;
            selected_scale = 1f;
            scroll_type = "fit";

            layer_style = "bottomlist01";
            list_top_padding = 0;
            title_gap = 0;
            item_gap = 10;
            expected_width = 9;
        }
    }
}
