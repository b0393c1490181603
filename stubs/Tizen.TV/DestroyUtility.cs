// Stand-in for the TV platform's UI helper (Tizen.TV.DestroyUtility): a view is taken off its parent, disposed and its reference cleared.
using Tizen.NUI.BaseComponents;

namespace Tizen.TV
{
    public static class DestroyUtility
    {
        public static void DestroyView<T>(ref T view) where T : View
        {
            if (view == null)
            {
                return;
            }
            view.Unparent();
            view.Dispose();
            view = null;
        }
    }
}
