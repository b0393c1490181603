// Stand-in for the OS app-terminated event data (Tizen.Applications.ApplicationTerminatedEventArgs).
using System;

namespace Tizen.Applications
{
    /// <summary>
    /// Event data that holds the running context of an app that has ended.
    /// </summary>
    public class ApplicationTerminatedEventArgs : EventArgs
    {
        internal ApplicationTerminatedEventArgs(ApplicationRunningContext context)
        {
            ApplicationRunningContext = context;
        }

        public ApplicationRunningContext ApplicationRunningContext { get; }
    }
}
