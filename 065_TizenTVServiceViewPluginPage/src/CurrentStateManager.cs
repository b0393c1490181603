namespace Tizen.TV.Service.ViewPlugin.Page
{
    /// <summary>The state the home keeps beside <see cref="CurrentState"/>: the page tile selected last (null before any).</summary>
    public static class CurrentStateManager
    {
        public static Tile SelectedPageTile { get; set; }
    }
}
