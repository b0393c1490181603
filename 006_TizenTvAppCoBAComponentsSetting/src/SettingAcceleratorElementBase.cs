/*
 * Base element for setting accelerators. UpdateMenu sets the Enable flag on each attached menu
 * item and refreshes it, and does nothing when Menu is null. UpdateEnable and Update are empty
 * hooks for subclasses to override.
 */
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Core;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    public abstract class SettingAcceleratorElementBase : Element
    {
        public SettingAcceleratorElementBase(Entity parent) : base(parent, null)
        {
        }
        public virtual void UpdateEnable(bool enable)
        {
        }

        internal void UpdateMenu(bool enable)
        {
            if (Menu == null)
            {
                return;
            }
            foreach (MenuItem menu in Menu)
            {
                menu.Enable = enable;
                menu.Update();
            }
        }

        public override void Update()
        {
        }
    }
}
