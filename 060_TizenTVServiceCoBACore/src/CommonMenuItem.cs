/*
 * A menu item base that, when selected, runs the base selection handling and then reports itself
 * to the shared ComponentObserver as MenuSelected; focus changes only defer to the base.
 */
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Core
{
    /// @brief CommonMenuItem
    public abstract class CommonMenuItem : MenuItem
    {
        public override void OnSelected()
        {
            base.OnSelected();
            Singleton<ComponentObserver>.GetInstance().SetNotify(CompNotifyType.MenuSelected, this);
        }

        public override void OnFocused() { base.OnFocused(); }

        public override void OnUnfocused() { base.OnUnfocused(); }
    }
}
