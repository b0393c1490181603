// Stand-in for the OS UI toolkit (Tizen.NUI): when an image's texture is let go (no textures here; kept as set).
namespace Tizen.NUI
{
    public enum ReleasePolicyType
    {
        Detached,
    }
}
