/*
 * Defines a menu item for the universal remote. Its title comes from resources, and selecting it
 * launches a separate app with a payload that names this package as the caller.
 */
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    public sealed class UniversalRemotMenuItemMenuItem : SourceMenuItemBase
    {
        public UniversalRemotMenuItemMenuItem()
        {
            ID = "UniversalRemote";
            SourceMenuType = SourceMenuCreator.MenuItemType.UniversalRemote;
            // Calling Update here sets Title at construction, before the menu first shows it.
            Update();
        }

        public override void OnSelected()
        {
            base.OnSelected();
            var payload = new Dictionary<string, string>();
            // This package's name is sent both as the caller and as the relocation key, and home
            // return is enabled, all as string values.
            payload.Add("called_app", DB.PACKAGE_NAME);
            payload.Add("__K_RELOCATE_BELOW", DB.PACKAGE_NAME);
            payload.Add("__K_EX_ENABLE_HOME_RETURN", "true");
            CompSourceCommon.LaunchApp("org.tizen.mbr-app", payload, false);
        }

        public override void Update()
        {
            Title = ResourceSource.MenuTitle(ResourceSource.MenuItem.UniversalRemote);
        }
    }
}
