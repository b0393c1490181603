namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// The space, in units, kept free outside a layout item's edges (its <see cref="LayoutParam.Margin"/>).
    /// </summary>
    public class LayoutMargin
    {
        public int LeftMargin { get; set; }

        public int RightMargin { get; set; }

        public int TopMargin { get; set; }

        public int BottomMargin { get; set; }
    }
}
