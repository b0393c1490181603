using System.Collections.Generic;

namespace Tizen.TV.Service.Wizard.Core
{
    /// <summary>
    /// The phone's "condition" message: a check item asked of a target (the wizard itself or a page).
    /// </summary>
    internal class ConditionRequestData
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
            public string target;
            public string checkItem;
        }
    }
}
