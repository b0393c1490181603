// Stand-in for the TV window library's input device classes (Tizen.TV.Application.Window.DevClass); no file gives their native numbers: declared order.
using System;

namespace Tizen.TV.Application.Window
{
    public enum DevClass
    {
        KEY,
        MOUSE_XY,
        TOUCH_XY
    }
}
