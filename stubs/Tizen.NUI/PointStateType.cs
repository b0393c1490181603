// Stand-in for the OS UI toolkit (Tizen.NUI): the state of one touch or hover point.
namespace Tizen.NUI
{
    public enum PointStateType
    {
        Down,
        Up,
        Motion,
        Leave,
        Stationary,
        Interrupted,
    }
}
