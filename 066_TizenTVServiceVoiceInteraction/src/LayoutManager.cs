namespace Tizen.TV.Service.VoiceInteraction
{
    /// <summary>
    /// The app's layout as voice commands see it. No layout is known to it here: the layout data and the default view
    /// size are empty, and selections, focus moves and page moves are not carried out (false).
    /// </summary>
    internal static class LayoutManager
    {
        private static UpdateLayoutEvent layoutChanged = null;

        /// <summary>
        /// Keeps the callback to be called when the layout changes.
        /// </summary>
        public static void StartListeningLayoutChanged(UpdateLayoutEvent callback)
        {
            layoutChanged = callback;
        }

        public static void StopListeningLayoutChanged()
        {
            layoutChanged = null;
        }

        public static string GetCurrentLayoutData(bool editable)
        {
            return string.Empty;
        }

        public static string GetDefaultViewSize()
        {
            return string.Empty;
        }

        public static void SelectItemByViewId((uint id, uint layerId, uint textId) viewId)
        {
        }

        public static void SetItemFocusByViewId((uint id, uint layerId, uint textId) viewId)
        {
        }

        public static bool MovePreviousPage()
        {
            return false;
        }

        public static bool MoveNextPage()
        {
            return false;
        }

        public static bool SelectOrdinalIndexItem(int index, out bool isCheckNot)
        {
            isCheckNot = false;
            return false;
        }
    }
}
