/*
 * Defines the context-menu entry for adding a source to home. Its title is localized through
 * ResourceSource. Selecting it runs the base selection step and then calls the delegate supplied
 * at construction, which does the actual work.
 */
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    public sealed class AddToHomMenuItem : SourceMenuItemBase
    {
        public DelegateAddToHome Handler { get; set; }

        public AddToHomMenuItem(DelegateAddToHome handler)
        {
            // Update runs last in the constructor, so Title is filled before the item is first
            // shown; Handler is not null-checked in OnSelected.
            this.ID = "AddToHome";
            this.VoiceType = Tizen.TV.Service.CoBA.BPI.MenuItem.VoiceMenuType.AddDelete;
            this.Handler = handler;
            SourceMenuType = SourceMenuCreator.MenuItemType.AddToHome;
            Update();
        }

        public override void OnSelected()
        {
            base.OnSelected();
            Handler();
        }

        public override void Update()
        {
            this.Title = ResourceSource.MenuTitle(ResourceSource.MenuItem.AddToHome);
        }
    }
}
