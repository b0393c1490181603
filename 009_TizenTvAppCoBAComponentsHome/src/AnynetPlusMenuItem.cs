/*
 * Defines a context-menu entry that, when selected, launches the device-control app through
 * CompSourceCommon. The payload carries a single "wnd" key set to "homemenu", so the launched app
 * knows which window it was opened from.
 */
using System.Collections.Generic;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    public sealed class AnynetPlusMenuItem : SourceMenuItemBase
    {
        public AnynetPlusMenuItem()
        {
            this.ID = "AnynetPlus";
            SourceMenuType = SourceMenuCreator.MenuItemType.AnynetPlus;
            Update();
        }

        public override void OnSelected()
        {
            base.OnSelected();
            Dictionary<string, string> payload = new Dictionary<string, string>();
            payload.Add("wnd", "homemenu");
            CompSourceCommon.LaunchApp("org.tizen.hdmicec", payload);
        }

        public override void Update()
        {
            this.Title = ResourceSource.MenuTitle(ResourceSource.MenuItem.AnynetPlus);
        }
    }
}
