// Stand-in for the OS UI toolkit (Tizen.NUI): where a cut text shows its ellipsis.
using System;

namespace Tizen.NUI
{
    public enum EllipsisPosition
    {
        End,
        Start,
        Middle,
    }
}
