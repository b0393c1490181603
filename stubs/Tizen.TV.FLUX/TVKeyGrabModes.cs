// Stand-in for the TV's UI framework (FLUX): how a window grabs a remote key (TVWindow.GrabKey).
using System;

namespace Tizen.TV.FLUX
{
    /// <summary>
    /// Grab modes, combinable. One spelling per mode, the one most callers use: Shared (shared with other windows),
    /// TopmostPositionGrab (the key goes to the window while it is on top), Exclusive (to this window only),
    /// TopMostExclusive, OverrideExclusive and OverridePrivate.
    /// </summary>
    [Flags]
    public enum TVKeyGrabModes
    {
        Shared = 1,
        TopmostPositionGrab = 2,
        Exclusive = 4,
        TopMostExclusive = 8,
        OverrideExclusive = 16,
        OverridePrivate = 32,
    }
}
