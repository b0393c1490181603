namespace Tizen.TV.Service.ViewPlugin.Page
{
    /// <summary>
    /// How a tile's move in an edit layer stands (<see cref="ViewEvent.EVENT_MOVEMODE_UPDATED"/>): not moving, cancelled
    /// (back where it was), finished (left where it is) or reordering (being moved).
    /// </summary>
    public enum MoveMode
    {
        None,
        Cancel,
        Finish,
        MODE_REORDER,
    }
}
