using System.Collections.Generic;

namespace Tizen.TV.Service.Wizard.Core
{
    /// <summary>
    /// The phone's "initialize" message on the "oobe" channel: request.action "getPageList" with the pages it would show.
    /// </summary>
    internal class InitializeRequestData
    {
        public double version;
        public string featureVersion;
        public string step;
        public int seqNum;
        public Request request;

        public class Request
        {
            public string action;
            public Data data;
        }

        public class Data
        {
            public List<string> list;
        }
    }
}
