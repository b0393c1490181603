/*
 * Holds the reply to a condition check as public fields with no logic. A header carries version,
 * feature version, step, sequence number and error, and the nested Response carries action and
 * status, plus Data with target and checkResult.
 */
using System.Collections.Generic;

namespace Tizen.TV.Service.Wizard.Core
{
    /// <summary>
    /// The TV's answer to "condition": the target and its check result.
    /// </summary>
    internal class ConditionResponseData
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
            public string statusDescription;
            public Data data;
        }

        public class Data
        {
            public string target;
            public string checkResult;
        }
    }
}
