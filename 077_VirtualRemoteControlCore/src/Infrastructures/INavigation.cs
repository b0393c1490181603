/*
 * Moves to a category and layout, either at a screen point in pixels or with a menu item and the
 * caller kind.
 */
using VirtualRemoteControl.Core.Shared;

namespace VirtualRemoteControl.Core.Infrastructures
{
    public interface INavigation
    {
        void SwitchToAtScreen(CategoryKind category, LayoutKind layout, int xInScreenPx, int yInScreenPx);

        void SwitchTo(CategoryKind category, LayoutKind layout,
            MenuItemId menuItem, CallerKind caller);
    }
}
