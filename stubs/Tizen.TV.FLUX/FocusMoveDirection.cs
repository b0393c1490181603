// Stand-in for the TV's UI framework (FLUX): the way the focus last moved.
namespace Tizen.TV.FLUX
{
    public enum FocusMoveDirection
    {
        None,
        Left,
        Right,
        FORWARD,
    }
}
