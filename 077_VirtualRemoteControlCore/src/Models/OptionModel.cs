/*
 * Holds a menu's initially focused key, its rows of keys, and an IsMbrLayout flag.
 */
using System.Collections.Generic;
using VirtualRemoteControl.Core.Shared;

namespace VirtualRemoteControl.Core.Models
{
    internal class OptionModel
    {
        public bool IsMbrLayout { get; set; }
        public MenuItemId DefaultFocusedItem { get; set; }
        public List<List<MenuItemId>> MenuItemGroups { get; set; }
    }
}
