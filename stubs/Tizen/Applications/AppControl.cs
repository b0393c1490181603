// Stand-in for the OS app control (Tizen.Applications.AppControl): a request to an app; its native handle holds the app id.
using System;

namespace Tizen.Applications
{
    public class AppControl
    {
        private string applicationId;

        public AppControl()
        {
            SafeAppControlHandle = new SafeAppControlHandle();
        }

        /// <summary>
        /// The app the request is for. The native handle keeps a copy, which the device libraries' stand-ins read.
        /// </summary>
        public string ApplicationId
        {
            get => applicationId;
            set
            {
                applicationId = value;
                SafeAppControlHandle.SetText(value);
            }
        }

        public SafeAppControlHandle SafeAppControlHandle { get; }
    }
}
