using System.Collections.Generic;

namespace Tizen.TV.Service.Wizard.Core
{
    /// <summary>
    /// An "exit" message, from the phone or (seqNum 3) from the TV when it ends the session.
    /// </summary>
    internal class ExitRequestData
    {
        public double version;
        public string featureVersion;
        public string step;
        public int seqNum;
        public Submit submit;

        public class Submit
        {
            public string action;
        }
    }
}
