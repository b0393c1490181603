using System.Collections.Generic;

namespace Tizen.TV.Service.Wizard.Core
{
    /// <summary>
    /// The phone's "yourTvNamePage" message: the TV name the user gave.
    /// </summary>
    internal class YourTvNamePageRequestData
    {
        public double version;
        public string featureVersion;
        public string step;
        public int seqNum;
        public Submit submit;

        public class Submit
        {
            public Data data;
        }

        public class Data
        {
            public string tvName;
        }
    }
}
