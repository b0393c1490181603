// Stand-in for the OS UI toolkit (Tizen.NUI): where the lines of a text lie in their line height.
using System;

namespace Tizen.NUI
{
    public enum VerticalLineAlignment
    {
        Top,
        Middle,
        Bottom,
    }
}
