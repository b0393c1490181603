/*
 * Defines the shared shape of list presets as fields that derived presets assign while building
 * their element trees, using the id layout drawn below. Derived presets fill the fixed parts in
 * their constructors, while the scroll bar is produced on demand through the overridable ScrollBar
 * property backed by scrollBar. It also applies a fixed text style to group titles.
 */
using Tizen.NUI;
using Tizen.NUI.Binding;
using Tizen.NUI.BaseComponents;
using Tizen.TV.UIFW.UIConfig;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Rcu.Constants;
using Tizen.TV.FLUX.Style;

namespace Tizen.TV.FLUX.Component.Extension
{
    /*
    Element Tree
         1 - RootLayout
         1-1 - MainRoot
         1-1-1 - ClipRoot
         1-1-1-1 - ListArea
         1-1-1-1-X - ListItems
         1-2 - ScrollBarArea
         1-2-1 - ScrollBar 
         1-3 - Pagination
    */

    internal class NListPresetBase : PresetBase
    {
        // The following layouts and components are fixed, and always exists.
        internal Layout RootLayout;
        /// <summary>
        /// MainRoot, ClipRoot and ListArea are assigned by derived presets, not here; they stay
        /// null until a derived constructor sets them.
        /// </summary>
        internal ComponentBase MainRoot;
        internal ComponentBase ClipRoot;
        internal ComponentBase ListArea;

        // The following components would be optional.
        internal ScrollShadow ScrollShadow1;
        /// <summary>
        /// ScrollShadow2, ScrollBarArea and Pagination can stay null if a preset never assigns
        /// them.
        /// </summary>
        internal ScrollShadow ScrollShadow2;
        internal Layout ScrollBarArea;
        internal Pagination Pagination;
        /// <summary>
        /// Backing field for the derived ScrollBar getters; it stays null until the first read
        /// creates the bar.
        /// </summary>
        protected ScrollBar scrollBar;
        internal bool MouseArrowEnabled = false;

        internal NListPresetBase() { }

        /// <summary>
        /// The base property has no setter and is never assigned, so it returns null unless a
        /// preset overrides it.
        /// </summary>
        internal virtual ScrollBar ScrollBar { get; }

        /// <summary>
        /// Only sets styling on the given title: alignment, a unit height of 6, and a theme color
        /// chip for the text. It is virtual so a preset can restyle titles. It assumes title is not
        /// null.
        /// </summary>
        internal virtual void InitializeGroupTitle(TextBox title)
        {
            title.PointSize = Constant.T28;
            title.TextWeight = "QuavilorOneUI_500";
            title.HorizontalAlign = HorizontalAlignment.Begin;
            title.VerticalAlign = VerticalAlignment.Center;
            title.OverflowOption = 1;
            title.UnitSizeHeight = 6;
            title.ThemeColor["TextColor"].ColorChip = "CC_Basic1100";
        }
    }
}
