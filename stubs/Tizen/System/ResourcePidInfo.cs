// Stand-in for the OS CPU resource target (Tizen.System.ResourcePidInfo): a process and its threads.
using System;

namespace Tizen.System
{
    public struct ResourcePidInfo
    {
        public int Pid;
        public IntPtr Tid;
        public int TidCount;
    }
}
