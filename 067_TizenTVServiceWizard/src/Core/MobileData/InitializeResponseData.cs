/*
 * Holds the initialize reply as public fields: the shared message header plus a Response whose
 * Data lists the page names and describes the TV.
 */
using System.Collections.Generic;

namespace Tizen.TV.Service.Wizard.Core
{
    /// <summary>
    /// The TV's answer to "initialize": the pages both sides show and the TV's model, locale, country and features.
    /// </summary>
    internal class InitializeResponseData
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
            public Data data;
        }

        /// <summary>
        /// Most capability flags here are strings; only isEUType and isTunerlessSupport are bool,
        /// so the rest must be compared as text.
        /// </summary>
        public class Data
        {
            public List<string> list;
            public string modelid;
            public string locale;
            public string firmcode;
            public string duid;
            public string mvpdAutoDetection;
            public string isSupportOC;
            public string dtvStandardType;
            public string smartHubCountry;
            public string isSupportSC;
            public string isSupportIRBlaster;
            public bool isEUType;
            public bool isTunerlessSupport;
            public string wizardVersion;
        }
    }
}
