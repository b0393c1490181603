using Tizen.NUI;

namespace Tizen.TV.NUI
{
    /// <summary>A frame-by-frame image animation.</summary>
    internal class FrameAnimation
    {
    }
}
