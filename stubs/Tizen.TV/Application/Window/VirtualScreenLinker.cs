// Stand-in for the TV window library's virtual screen linker (Tizen.TV.Application.Window.VirtualScreenLinker).
using System;

namespace Tizen.TV.Application.Window
{
    public class VirtualScreenLinker
    {
        public static VirtualScreenLinker Instance { get; } = new VirtualScreenLinker();
    }
}
