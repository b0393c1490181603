/*
 * Holds grouped menu item ids with a fixed default focus and a settable current focus. The
 * constructor starts the current focus at that same default.
 */
using System.Collections.Generic;
using VirtualRemoteControl.Core.Shared;

namespace VirtualRemoteControl.Core.Models
{
    public class NumericModel
    {
        public MenuItemId DefaultFocusedItem { get; }
        public MenuItemId CurrentFocusedItem { get; set; }
        public List<List<MenuItemId>> MenuItemGroups { get; }

        public NumericModel(MenuItemId defaultFocusedId, List<List<MenuItemId>> groups)
        {
            DefaultFocusedItem = defaultFocusedId;
            CurrentFocusedItem = defaultFocusedId;
            MenuItemGroups = groups;
        }
    }
}
