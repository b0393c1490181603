// Stand-in for the OS UI toolkit (Tizen.NUI): the axes a rotation turns about.
namespace Tizen.NUI
{
    public static class PositionAxis
    {
        public static Vector3 Z => Vector3.ZAxis;
    }
}
