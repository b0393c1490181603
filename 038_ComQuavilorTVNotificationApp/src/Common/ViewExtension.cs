using Tizen.NUI.BaseComponents;

namespace Com.Quavilor.TV.NotificationApp
{
    /// <summary>Takes a view off its parent and frees it.</summary>
    public static class ViewExtension
    {
        public static void UnparentAndDispose(this View view)
        {
            if (view == null)
            {
                return;
            }
            view.Unparent();
            view.Dispose();
        }
    }
}
