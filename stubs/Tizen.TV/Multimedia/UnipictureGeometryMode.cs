// Stand-in for the TV's picture decoder geometry modes (Tizen.TV.Multimedia.UnipictureGeometryMode); no file names a member (its caller casts the number 4).
namespace Tizen.TV.Multimedia
{
    public enum UnipictureGeometryMode
    {
    }
}
