namespace Tizen.TV.Service.ViewPlugin.Page
{
    /// <summary>How a tile's move in an edit layer ended: not moving, cancelled (back where it was) or finished (left where it is).</summary>
    public enum MoveMode
    {
        None,
        Cancel,
        Finish
    }
}
