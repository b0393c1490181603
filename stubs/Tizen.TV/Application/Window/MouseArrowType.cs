// Stand-in for the TV window library's mouse arrow kinds (Tizen.TV.Application.Window.MouseArrowType).
using System;

namespace Tizen.TV.Application.Window
{
    public enum MouseArrowType
    {
        Horizontal,
        GRADIENT_SOLID
    }
}
