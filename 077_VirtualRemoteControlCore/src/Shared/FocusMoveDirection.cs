/*
 * The four focus directions: Up 0, Down 1, Left 2, Right 3.
 */
namespace VirtualRemoteControl.Core.Shared
{
    public enum FocusMoveDirection
    {
        Up,
        Down,
        Left,
        Right,
    };
}
