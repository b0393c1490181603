/*
 * Defines the context-menu entry that launches the setup wizard app. The wizard receives arguments
 * built by the delegate supplied at construction. Its title comes from ResourceSource like the
 * other source menu items.
 */
using System.Collections.Generic;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    public sealed class SetUpTVMenuItem : SourceMenuItemBase
    {
        public DelegateGetPayloadForSetUpTVMenu Handler { get; set; }

        public SetUpTVMenuItem(DelegateGetPayloadForSetUpTVMenu handler)
        {
            this.ID = "SetUpTV";
            this.Handler = handler;
            SourceMenuType = SourceMenuCreator.MenuItemType.SetUpTV;
            Update();
        }

        public override void OnSelected()
        {
            base.OnSelected();
            Dictionary<string, string> args;
            Handler(out args);
            CompSourceCommon.LaunchApp("org.tizen.wizard", args);
        }

        public override void Update()
        {
            this.Title = ResourceSource.MenuTitle(ResourceSource.MenuItem.SetUpTV);
        }
    }
}
