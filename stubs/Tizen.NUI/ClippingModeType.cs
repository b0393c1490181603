// Stand-in for the OS UI toolkit (Tizen.NUI): whether a view clips its children (kept; nothing is drawn).
namespace Tizen.NUI
{
    public enum ClippingModeType
    {
        Disabled,
        ClipChildren,
        ClipToBoundingBox,
    }
}
