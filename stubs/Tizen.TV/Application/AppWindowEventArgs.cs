// Stand-in for the TV app library's window event (Tizen.TV.Application.AppWindowEventArgs): the app whose window it is.
using System;

namespace Tizen.TV.Application
{
    public class AppWindowEventArgs : EventArgs
    {
        public AppWindowEventArgs(string applicationId)
        {
            ApplicationId = applicationId;
        }

        public string ApplicationId { get; }
    }
}
