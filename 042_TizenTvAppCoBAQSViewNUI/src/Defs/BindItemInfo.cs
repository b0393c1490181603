namespace Tizen.Tv.App.CoBA.QSView.NUI
{
    /// <summary>The tile the submenu is bound to.</summary>
    internal class BindItemInfo
    {
        public int groupIndex = -1;
        public int itemIndex = -1;
        public object obj;
    }
}
