namespace Tizen.TV.Service.ViewPlugin.Page
{
    /// <summary>
    /// An event of a <see cref="PageViewModelBase"/> to its views: the tile's view model, its group's, and their
    /// indexes (-1 where the event is about a group or the whole list).
    /// </summary>
    public class PageViewModelEventArgs : PageEventArgs
    {
        public TileViewModel Tile { get; }

        public TileViewModel Parent { get; }

        public int GroupIndex { get; }

        public int ItemIndex { get; }

        public PageViewModelEventArgs(PageEventType type, object param1 = null, object param2 = null, object param3 = null,
            TileViewModel tile = null, TileViewModel parent = null, int groupIndex = -1, int itemIndex = -1)
            : base(type, param1, param2, param3)
        {
            Tile = tile;
            Parent = parent;
            GroupIndex = groupIndex;
            ItemIndex = itemIndex;
        }
    }
}
