/*
 * Defines the context-menu entry that opens the system menu app on the USB port setup page. It
 * uses a fixed argument set: the menu item key, a boost flag, and this package's name under
 * "__K_RELOCATE_BELOW".
 */
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.Core.Util;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    public sealed class SetUpUsbInputPortMenuItem : SourceMenuItemBase
    {
        public SetUpUsbInputPortMenuItem()
        {
            this.ID = "SetUpUsbInputPort";
            SourceMenuType = SourceMenuCreator.MenuItemType.SetUpUsbInputPort;
            Update();
        }

        public override void OnSelected()
        {
            base.OnSelected();
            Dictionary<string, string> args = new Dictionary<string, string>();
            args.Add("menuitem", "sm-usb-port-changing-setup");
            args.Add("__K_EX_FORCE_BOOST", "enable");
            args.Add("__K_RELOCATE_BELOW", Tizen.TV.Service.CoBA.Common.DB.PACKAGE_NAME);
            AppLauncher.LaunchApp("org.tizen.menu", args);
        }

        public override void Update()
        {
            this.Title = ResourceSource.MenuTitle(ResourceSource.MenuItem.SetUpUsbInputPort);
        }
    }
}
