// Stand-in for the OS UI toolkit (Tizen.NUI): how an image repeats past its area.
using System;

namespace Tizen.NUI
{
    public enum WrapModeType
    {
        Default,
        ClampToEdge,
        Repeat,
        MirroredRepeat,
    }
}
