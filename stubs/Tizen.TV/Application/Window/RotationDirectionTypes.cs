// Stand-in for the TV window library's rotation direction (Tizen.TV.Application.Window.RotationDirectionTypes); no file gives their numbers: declared order.
namespace Tizen.TV.Application.Window
{
    public enum RotationDirectionTypes
    {
        Invalid,
        Clockwise,
        Counterclockwise,
    }
}
