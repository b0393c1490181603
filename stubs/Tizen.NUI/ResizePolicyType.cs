// Stand-in for the OS UI toolkit (Tizen.NUI): how a view's width or height follows its parent or content (kept; no layout runs).
namespace Tizen.NUI
{
    public enum ResizePolicyType
    {
        Fixed,
        UseNaturalSize,
        FillToParent,
        SizeFixedOffsetFromParent,
        FitToChildren,
        KeepSizeFollowingParent,
    }
}
