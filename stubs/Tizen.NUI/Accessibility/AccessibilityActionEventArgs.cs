// Stand-in for the OS UI toolkit (Tizen.NUI.Accessibility): an accessibility action's event data (a part imports its static
// members; none is called).
using System;

namespace Tizen.NUI.Accessibility
{
    public class AccessibilityActionEventArgs : EventArgs
    {
        public AccessibilityActionEventArgs() { }
    }
}
