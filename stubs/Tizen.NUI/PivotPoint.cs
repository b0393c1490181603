// Stand-in for the OS UI toolkit (Tizen.NUI): the points of a view its position and rotation refer to.
namespace Tizen.NUI
{
    public static class PivotPoint
    {
        public static Position TopLeft => new Position(0, 0, 0.5f);
        public static Position TopCenter => new Position(0.5f, 0, 0.5f);
        public static Position TopRight => new Position(1, 0, 0.5f);
        public static Position CenterLeft => new Position(0, 0.5f, 0.5f);
        public static Position Center => new Position(0.5f, 0.5f, 0.5f);
        public static Position CenterRight => new Position(1, 0.5f, 0.5f);
        public static Position BottomLeft => new Position(0, 1, 0.5f);
        public static Position BottomCenter => new Position(0.5f, 1, 0.5f);
        public static Position BottomRight => new Position(1, 1, 0.5f);
    }
}
