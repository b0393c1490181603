namespace Tizen.TV.NUI
{
    /// <summary>
    /// The named text styles (font, size and colour of a style in a state). No file gives the styles' values: a
    /// style's attributes are empty, so a text keeps the font, size and colour it has.
    /// </summary>
    internal static class FontStyle
    {
        public enum AttributeName
        {
            Normal,
            Focused,
            Disable,
            DisableFocused,
            Selected,
        }

        public static TextAttributes GetAttribute(string style, string state, bool enlargeState = false, EnlargeType enlargeType = EnlargeType.TextOnly, bool highContrastState = false)
        {
            return new TextAttributes();
        }

        public static TextAttributes GetAttribute(string style, AttributeName state, bool enlargeState = false, EnlargeType enlargeType = EnlargeType.TextOnly, bool highContrastState = false)
        {
            return GetAttribute(style, state.ToString(), enlargeState, enlargeType, highContrastState);
        }
    }
}
