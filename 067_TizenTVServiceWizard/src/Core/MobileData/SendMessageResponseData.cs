using System.Collections.Generic;

namespace Tizen.TV.Service.Wizard.Core
{
    /// <summary>
    /// The TV's error "1" ("notFoundPage") to a message for a step no page takes.
    /// </summary>
    internal class SendMessageResponseData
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
        }
    }
}
