// Stand-in for the OS UI toolkit (Tizen.NUI): text helpers: the font scale of the system font size.
using Tizen.System;

namespace Tizen.NUI
{
    public static class TextUtils
    {
        /// <summary>The scale of text at the system font size: 1 at Normal, the only size there is here.</summary>
        public static float GetFontSizeScale(SystemSettingsFontSize systemSettingsFontSize) => 1f;
    }
}
