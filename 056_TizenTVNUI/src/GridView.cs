namespace Tizen.TV.NUI
{
    /// <summary>A grid of items.</summary>
    public class GridView : LinearView
    {
        public GridView() : base()
        {
        }
    }
}
