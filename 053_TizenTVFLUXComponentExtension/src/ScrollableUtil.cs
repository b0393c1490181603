using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component.Extension
{
    /// <summary>
    /// Helpers of the scroll views.
    /// </summary>
    internal static class ScrollableUtil
    {
        /// <summary>
        /// Whether view lies under parent in the view tree.
        /// </summary>
        public static bool IsDescendant(View parent, View view)
        {
            for (View current = view?.GetParent() as View; current != null; current = current.GetParent() as View)
            {
                if (current == parent)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
