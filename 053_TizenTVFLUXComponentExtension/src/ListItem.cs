namespace Tizen.TV.FLUX.Component.Extension
{
    /// <summary>
    /// One item of a scrollable list on the main side: the UID the layout knows it by, its place in the
    /// bridge's data and the view bound to it (null while unbound).
    /// </summary>
    public class ListItem
    {
        public int UID { get; internal set; }
        public int GroupIndex { get; internal set; }
        public int ItemIndex { get; internal set; }
        public string ViewType { get; internal set; }
        public ComponentBase ItemView { get; internal set; }
    }
}
