// Stand-in for the OS UI toolkit (Tizen.NUI): the direction of a text.
using System;

namespace Tizen.NUI
{
    public enum TextDirection
    {
        LTR,
        RTL,
    }
}
