namespace Tizen.TV.FLUX.Component.Extension
{
    /// <summary>
    /// The graphic zoom's side of the lists: whether it is on, and the screen geometry of the focused item that
    /// the zoom follows (left, top, size and world scale), kept for the zoom to read.
    /// </summary>
    internal static class GraphicZoomManager
    {
        /// <summary>
        /// Whether the graphic zoom is on; off until the zoom turns it on.
        /// </summary>
        public static bool IsGraphicZoomEnabled { get; set; }

        /// <summary>
        /// The geometry last written: left, top, width, height, scale x, scale y.
        /// </summary>
        public static (float X, float Y, int Width, int Height, float ScaleX, float ScaleY) Geometry { get; private set; }

        /// <summary>
        /// Whether the geometry was written since the zoom last read it.
        /// </summary>
        public static bool Updated { get; set; }

        public static void WriteGeometryInfo(float x, float y, int width, int height, float scaleX, float scaleY, bool updated)
        {
            Geometry = (x, y, width, height, scaleX, scaleY);
            Updated = updated;
        }
    }
}
