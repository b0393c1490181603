// Stand-in for the TV window library's wind kinds (Tizen.TV.Application.Window.WindType): the one kind its callers make.
namespace Tizen.TV.Application.Window
{
    public enum WindType
    {
        Transition,
    }
}
