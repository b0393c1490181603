// Stand-in for the TV platform's BPI contract (Tizen.TV.Service.CoBA.BPI): an app-control request as the presentation hands it to a BPIMain.
using System.Collections.Generic;
using Tizen.Applications;

namespace Tizen.TV.Service.CoBA.BPI
{
    public class AppControlEventArgs
    {
        /// <summary>The request as the OS handed it to the presentation.</summary>
        public ReceivedAppControl receivedApp;

        /// <summary>The app that sent the request.</summary>
        public string CallerAppId;

        /// <summary>The request's extra data, key to value.</summary>
        public Dictionary<string, string> control;
    }
}
