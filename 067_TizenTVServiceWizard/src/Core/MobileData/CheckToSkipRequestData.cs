using System.Collections.Generic;

namespace Tizen.TV.Service.Wizard.Core
{
    /// <summary>
    /// The phone's "checkToSkip" message: the candidate pages and the direction word ("next", "prev", ...).
    /// </summary>
    internal class CheckToSkipRequestData
    {
        public double version;
        public string featureVersion;
        public string step;
        public int seqNum;
        public Request request;

        public class Request
        {
            public Data data;
        }

        public class Data
        {
            public List<string> list;
            public string direction;
        }
    }
}
