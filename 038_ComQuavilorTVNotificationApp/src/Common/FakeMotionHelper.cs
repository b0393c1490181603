using Tizen.NUI.BaseComponents;
using Tizen.TV.FLUX.Component;

namespace Com.Quavilor.TV.NotificationApp
{
    /// <summary>Shows a part of a list item as focused (or not) while the real focus stays on the item.</summary>
    public static class FakeMotionHelper
    {
        public static void FocusIn(View view)
        {
            (view as Component)?.State.UpdateState(StateUtility.Focused, true);
        }

        public static void FocusOut(View view)
        {
            (view as Component)?.State.UpdateState(StateUtility.Focused, false);
        }
    }
}
