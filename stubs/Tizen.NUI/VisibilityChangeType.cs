// Stand-in for the OS UI toolkit (Tizen.NUI): whose Show/Hide changed a view's visibility.
namespace Tizen.NUI
{
    public enum VisibilityChangeType
    {
        Self,
        Parent,
    }
}
