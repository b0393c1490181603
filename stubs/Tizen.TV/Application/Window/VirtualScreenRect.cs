// Stand-in for the TV window library's virtual screen rectangle (Tizen.TV.Application.Window.VirtualScreenRect).
using System;

namespace Tizen.TV.Application.Window
{
    public class VirtualScreenRect
    {
    }
}
