/*
 * Builds the attributes for a dropdown control by combining two other style singletons. The option
 * list attributes come from OptionListStyle's C_ListOption_White style. The button attributes come
 * from DropdownButtonStyle, under a button style name that is mapped from the dropdown style name.
 * Each dropdown style also sets whether the list opens above or below the button, and unknown
 * style names yield null.
 */
namespace Tizen.TV.NUI
{
    internal class DropdownStyle : Style
    {
        /// <summary>
        /// Single shared instance, created on the first read of Instance and reused by every later
        /// call.
        /// </summary>
        private static DropdownStyle instance;

        public static DropdownStyle Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new DropdownStyle();
                }
                return instance;
            }
        }

        internal override Control.Attributes GetAttr(string style, Tizen.NUI.Size newSize, bool enlargeState, EnlargeType enlargeType, bool highContrastState)
        {
            Dropdown.Attributes attr = new Dropdown.Attributes();

            DropdownButtonStyle btnStyle = DropdownButtonStyle.Instance;
            OptionListStyle listStyle = OptionListStyle.Instance;

            // The list attributes are built before the style name is checked, so they are computed
            // even for unknown names that end in null. The list is 6 wider than the requested size
            // and keeps its height, so 400x600 becomes 406x600.
            attr.OptionlistAttrs = listStyle.GetAttr("C_ListOption_White", new Tizen.NUI.Size(newSize.Width + 6, newSize.Height), enlargeState, enlargeType, highContrastState) as OptionList.Attributes;
            // Falls back to empty option list attributes if the lookup or the cast yields null;
            // the button attributes below get no such fallback.
            if (attr.OptionlistAttrs == null)
            {
                attr.OptionlistAttrs = new OptionList.Attributes();
            }
            switch (style)
            {
                case "C_Dropdown_WhiteDown":
                    // Every button case passes the caller's width with a fixed height of 84, so a
                    // 400x600 request gives a 400x84 button.
                    attr.DropdownButtonAttrs = btnStyle.GetAttr("C_ButtonDropdown_WhiteDown", new Tizen.NUI.Size(newSize.Width, 84), enlargeState, enlargeType, highContrastState) as DropdownButton.Attributes;
                    attr.ListPosition = Dropdown.ListPosition.Down;
                    break;
                case "C_Dropdown_WhiteUp":
                    attr.DropdownButtonAttrs = btnStyle.GetAttr("C_ButtonDropdown_WhiteUp", new Tizen.NUI.Size(newSize.Width, 84), enlargeState, enlargeType, highContrastState) as DropdownButton.Attributes;
                    attr.ListPosition = Dropdown.ListPosition.Up;
                    break;
                case "C_Dropdown_WhiteDown_Expand":
                    attr.DropdownButtonAttrs = btnStyle.GetAttr("C_ButtonDropdown_WhiteDown_Expand", new Tizen.NUI.Size(newSize.Width, 84), enlargeState, enlargeType, highContrastState) as DropdownButton.Attributes;
                    attr.ListPosition = Dropdown.ListPosition.Down;
                    break;
                case "C_Dropdown_WhiteUp_Expand":
                    attr.DropdownButtonAttrs = btnStyle.GetAttr("C_ButtonDropdown_WhiteUp_Expand", new Tizen.NUI.Size(newSize.Width, 84), enlargeState, enlargeType, highContrastState) as DropdownButton.Attributes;
                    attr.ListPosition = Dropdown.ListPosition.Up;
                    break;
                case "C_Dropdown_WhiteIcon":
                    attr.DropdownButtonAttrs = btnStyle.GetAttr("C_ButtonDropdown_WhiteIcon", new Tizen.NUI.Size(newSize.Width, 84), enlargeState, enlargeType, highContrastState) as DropdownButton.Attributes;
                    attr.ListPosition = Dropdown.ListPosition.Down;
                    break;

                default:
                    return null;
            }

            return attr;
        }

        private DropdownStyle()
        {
        }
    }
}
