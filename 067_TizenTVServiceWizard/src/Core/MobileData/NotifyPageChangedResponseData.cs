/*
 * Holds the page-change reply as public fields: the shared message header plus a Response with
 * action and status fields and no data part.
 */
using System.Collections.Generic;

namespace Tizen.TV.Service.Wizard.Core
{
    /// <summary>
    /// The TV's "OK" to "notifyPageChanged".
    /// </summary>
    internal class NotifyPageChangedResponseData
    {
        public double version;
        public string featureVersion;
        public string step;
        public int seqNum;
        public string error;
        public Response response;

        public class Response
        {
            public string action;
            public string status;
            public string statusDiscription;
        }
    }
}
