/*
 * Saves caller, category, layout and menu item as one set, plus a guide show count. The loader
 * takes all four by ref and reports success as a bool. LoadGuideShowTimes receives a fallback
 * count.
 */
using VirtualRemoteControl.Core.Shared;

namespace VirtualRemoteControl.Core.Infrastructures
{
    public interface IUserStorage
    {
        bool TryLoadCallerCategoryLayoutMenuItem(ref CallerKind caller, ref CategoryKind category, ref LayoutKind layout, ref MenuItemId menuItem);
        void SaveCallerCategoryLayoutMenuItem(
            CallerKind caller, CategoryKind category, LayoutKind layout, MenuItemId menuItem);
        int LoadGuideShowTimes(int defaultTimes);
        void SaveGuideShowTimes(int times);
    }
}
