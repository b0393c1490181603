namespace Tizen.TV.Service.ViewPlugin.Page
{
    /// <summary>The state the home keeps beside <see cref="CurrentState"/>: the page tile selected last (null before any).</summary>
    public static class CurrentStateManager
    {
        public static Tile SelectedPageTile { get; set; }

        /// <summary>The page tile focused last (null before any).</summary>
        public static Tile FocusedPageTile { get; set; }
    }
}
