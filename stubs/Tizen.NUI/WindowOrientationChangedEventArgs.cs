// Stand-in for the OS UI toolkit (Tizen.NUI): the orientation a window turned to.
using System;

namespace Tizen.NUI
{
    public class WindowOrientationChangedEventArgs : EventArgs
    {
        public Window.WindowOrientation WindowOrientation { get; set; }
    }
}
