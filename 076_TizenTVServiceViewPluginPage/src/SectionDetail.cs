/*
 * Holds a section's item height and width, which default to VPGUIConfig content sizes, and a dummy
 * background color preset name with a fixed default.
 */
using System.Text.Json;

namespace Tizen.TV.Service.ViewPlugin.Page
{
    public class SectionDetail
    {
        public string dummy_background_colorpreset
        {
            get;
            set;
        } = "CP_Plane220";


        public int item_height
        {
            get;
            set;
        } = VPGUIConfig.DEFAULT_CONTENT_HEIGHT;

        public int item_width
        {
            get;
            set;
        } = VPGUIConfig.DEFAULT_CONTENT_WIDTH;

    }
}
