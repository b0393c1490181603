// Stand-in for the OS UI toolkit (Tizen.NUI): a view background's corner radius and borderline.
namespace Tizen.NUI
{
    internal class BackgroundExtraData
    {
        internal Vector4 CornerRadius { get; set; }
        internal int CornerRadiusPolicy { get; set; }
        internal float BorderlineWidth { get; set; }
        internal Color BorderlineColor { get; set; }
        internal float BorderlineOffset { get; set; }
    }
}
