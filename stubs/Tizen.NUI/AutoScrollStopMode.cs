// Stand-in for the OS UI toolkit (Tizen.NUI): how a scrolling text stops.
using System;

namespace Tizen.NUI
{
    public enum AutoScrollStopMode
    {
        FinishLoop,
        Immediate,
    }
}
