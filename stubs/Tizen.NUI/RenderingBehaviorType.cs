// Stand-in for the OS UI toolkit (Tizen.NUI): whether a window draws only when something changed or every frame.
namespace Tizen.NUI
{
    public enum RenderingBehaviorType
    {
        IfRequired,
        Continuously,
    }
}
