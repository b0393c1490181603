/*
 * Holds the element names and card sizes shared by the card presets, the tile card's element
 * lookups and each tile's unfocused size, so these stay matched only while they all read the same
 * entries.
 */
namespace Tizen.TV.Service.ViewPlugin
{

    /// <summary>
    /// Const
    /// </summary>
    public static class Const
    {
        //MainUI
        public static readonly string ELEMENT_MAIN_TEXT = "maintext";
        public static readonly string ELEMENT_MAIN_IMAGE = "mainimage";

        // EPG launcher
        public static readonly int EPG_LAUNCHER_ONLY_CARD_WIDTH = 28;
        /// <summary>
        /// The launcher-only card keeps the launcher card's width of 28 but is 23 tall instead of
        /// 14.
        /// </summary>
        public static readonly int EPG_LAUNCHER_ONLY_CARD_HEIGHT = 23;
        public static readonly int EPG_LAUNCHER_CARD_WIDTH = 28;
        public static readonly int EPG_LAUNCHER_CARD_HEIGHT = 14;
        public static readonly string ELEMENT_ICON_IMAGE = "iconimage";

        // EPG Genre Tile
        public static readonly int EPG_GENRE_CARD_WIDTH = 38;
        public static readonly int EPG_GENRE_CARD_HEIGHT = 14;
    }
}
