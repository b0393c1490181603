// Stand-in for the TV's UI theme helper (Tizen.TV.UIFW.UIConfig.ThemeHelper): the colour chip a view's colour property follows, kept per view and property.
using System.Collections.Generic;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.UIFW.UIConfig
{
    public class ThemeHelper
    {
        private readonly Dictionary<(View, string), string> colorChips = new Dictionary<(View, string), string>();

        public static ThemeHelper Instance { get; } = new ThemeHelper();

        /// <summary>Makes a view's colour property follow another colour chip; no theme colours are drawn here.</summary>
        public void ChangeColorchip(View view, string propertyName, string colorChip)
        {
            if (view == null || propertyName == null)
            {
                return;
            }
            colorChips[(view, propertyName)] = colorChip;
        }
    }
}
