namespace Tizen.Tv.App.CoBA.QSView.NUI
{
    internal static class ViewTypes
    {
        public enum ViewType
        {
            E_VIEW_SETTING,
        }

        /// <summary>The view the quick settings show (the settings list, the one view here).</summary>
        public static ViewType viewType = ViewType.E_VIEW_SETTING;
    }
}
