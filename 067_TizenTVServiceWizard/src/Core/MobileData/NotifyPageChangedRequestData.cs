using System.Collections.Generic;

namespace Tizen.TV.Service.Wizard.Core
{
    /// <summary>
    /// The phone's "notifyPageChanged" message: its current and previous page and the direction word.
    /// </summary>
    internal class NotifyPageChangedRequestData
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
            public string currentPage;
            public string previousPage;
            public string direction;
        }
    }
}
