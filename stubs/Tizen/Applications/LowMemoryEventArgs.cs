// Stand-in for the OS low-memory event data (Tizen.Applications.LowMemoryEventArgs).
using System;

namespace Tizen.Applications
{
    public class LowMemoryEventArgs : EventArgs
    {
        public LowMemoryStatus LowMemoryStatus { get; set; }
    }
}
