// Stand-in for the OS UI toolkit (Tizen.NUI): the native calls of the AnimatedImageView layer: its visual actions (numbers of
// this stand-in's own; nothing is played).
namespace Tizen.NUI
{
    internal static partial class Interop
    {
        internal static partial class AnimatedImageView
        {
            public static int AnimatedImageVisualActionPlayGet() => 2;
            public static int AnimatedImageVisualActionPauseGet() => 3;
            public static int AnimatedImageVisualActionStopGet() => 4;
        }
    }
}
