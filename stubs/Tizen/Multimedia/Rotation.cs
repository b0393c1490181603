// Stand-in for the OS display rotations (Tizen.Multimedia.Rotation).
namespace Tizen.Multimedia
{
    public enum Rotation
    {
        Rotate0,
        Rotate90,
        Rotate180,
        Rotate270,
    }
}
