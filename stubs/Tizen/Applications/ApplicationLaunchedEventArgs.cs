// Stand-in for the OS app-launched event data (Tizen.Applications.ApplicationLaunchedEventArgs).
using System;

namespace Tizen.Applications
{
    public class ApplicationLaunchedEventArgs : EventArgs
    {
        internal ApplicationLaunchedEventArgs(ApplicationRunningContext context)
        {
            ApplicationRunningContext = context;
        }

        public ApplicationRunningContext ApplicationRunningContext { get; }
    }
}
