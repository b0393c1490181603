// Stand-in for the TV's UI configuration (Tizen.TV.UIFW.UIConfig.ThemeHelper): the colour chip (a theme colour's name) bound to a view's colour property, kept per view and property; no theme table is known here, so no colour is drawn from it.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Tizen.TV.UIFW.UIConfig
{
    public class ThemeHelper
    {
        private readonly ConditionalWeakTable<object, Dictionary<string, string>> chips = new ConditionalWeakTable<object, Dictionary<string, string>>();

        public static ThemeHelper Instance { get; } = new ThemeHelper();

        /// <summary>Binds the colour chip to the view's property (e.g. "TextColor").</summary>
        public void ChangeColorchip(object view, string property, string colorChip)
        {
            chips.GetOrCreateValue(view)[property] = colorChip;
        }
    }
}
