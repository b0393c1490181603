/*
 * Static layout constants for the viewer, in pixels, plus the divider image path built from
 * ComDef.ResPath. Static readonly fields are initialized in textual order, so SCREEN_W and
 * SCREEN_H must stay above the fields derived from them; moved below, those fields would read 0.
 */
using Tizen.NUI;

namespace AppInfoViewer
{
    public static class ComData
    {
        public readonly static string ITEM_DIVLINE_IMAGE_PATH = ComDef.ResPath + "sn_devide_line01.png";
        public const string FONT_ONSCREENUI_300 = "QuavilorOneUI_300";
        public const string FONT_ONSCREENUI_400 = "QuavilorOneUI_400";
        public const string FONT_ONSCREENUI_600 = "QuavilorOneUI_600";
        public readonly static int SCREEN_W = 1800;
        public readonly static int SCREEN_H = 1050;
        public readonly static int TITLEAREA_W = SCREEN_W;
        public readonly static int TITLEAREA_H = 50;
        public readonly static int INFOAREA_W = SCREEN_W; 
        public readonly static int INFOAREA_H = 210;
        public readonly static int LISTAREA_W = SCREEN_W;
        /// <summary>
        /// The list gets the height left over after the title and info areas: 1050 - 50 - 210 =
        /// 790.
        /// </summary>
        public readonly static int LISTAREA_H = SCREEN_H - TITLEAREA_H - INFOAREA_H;
        public readonly static int LISTITEM_W = SCREEN_W;
        public readonly static int LISTITEM_H = 40;
    }
}
