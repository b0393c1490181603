namespace Tizen.TV.Service.ViewPlugin.Page
{
    /// <summary>
    /// An event of a <see cref="PageModelBase"/> to its view models: the tile it is about and that tile's parent
    /// (a data change names the group whose children changed).
    /// </summary>
    public class PageModelEventArgs : PageEventArgs
    {
        public Tile Tile { get; }

        public Tile Parent { get; }

        public PageModelEventArgs(PageEventType type, object param1 = null, object param2 = null, object param3 = null,
            Tile tile = null, Tile parent = null) : base(type, param1, param2, param3)
        {
            Tile = tile;
            Parent = parent;
        }
    }
}
