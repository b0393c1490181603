using System.Collections.Generic;

namespace Tizen.TV.Service.Wizard.Core
{
    /// <summary>
    /// The TV's answer to "checkToSkip": the next page's name, or error "1" with why none.
    /// </summary>
    internal class CheckToSkipResponseData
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
            public string data;
        }
    }
}
