/*
 * Base for source menu items, adding the menu-type tag each constructor sets.
 */
using Tizen.TV.Service.CoBA.Core;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    public abstract class SourceMenuItemBase : CommonMenuItem
    {
        public SourceMenuCreator.MenuItemType SourceMenuType { get; protected set; }
    }
}
