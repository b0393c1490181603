// Stand-in for the TV's UI configuration (Tizen.TV.UIFW.UIConfig.ThemeHelper): the colour chips (theme colours' names) mapped to views' colour properties, kept per view and property until unmapped; no theme table is known here, so no colour is drawn from them.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Tizen.TV.UIFW.UIConfig
{
    public class ThemeHelper
    {
        private readonly ConditionalWeakTable<object, Dictionary<string, string>> chips = new ConditionalWeakTable<object, Dictionary<string, string>>();

        public static ThemeHelper Instance { get; } = new ThemeHelper();

        /// <summary>The theme in use: none is loaded here ("" until set).</summary>
        public string CurrentTheme { get; set; } = "";

        /// <summary>Maps the colour chip to the view's property (e.g. "TextColor"), so the property follows the theme.</summary>
        public void MapColorChip(object view, string property, string colorChip)
        {
            chips.GetOrCreateValue(view)[property] = colorChip;
        }

        public void UnMapColorChip(object view, string property)
        {
            if (chips.TryGetValue(view, out var map)) map.Remove(property);
        }
    }
}
