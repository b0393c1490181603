namespace Tizen.TV.Service.Ambient.Util
{
    /// <summary>The font colour a content app draws its text in, from a launch extra.</summary>
    public static class CheckFontStyleUtil
    {
        /// <summary>"black" or "white" (any case); anything else is invalid.</summary>
        public static EFontStyle ConverFontStyle(string fontColor)
        {
            switch (fontColor?.ToLowerInvariant())
            {
                case "black":
                    return EFontStyle.E_BLACK_FONT;
                case "white":
                    return EFontStyle.E_WHITE_FONT;
                default:
                    return EFontStyle.E_INVALID_FONT;
            }
        }

        /// <summary>Text over a background image is white; without an image it stays black.</summary>
        public static EFontStyle GetFontStyle(string backgroundImage)
        {
            return string.IsNullOrEmpty(backgroundImage) ? EFontStyle.E_BLACK_FONT : EFontStyle.E_WHITE_FONT;
        }
    }
}
