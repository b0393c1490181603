using System.Collections.Generic;

using Tizen.TV.Service.CoBA.Common;
namespace Tizen.TV.Service.CoBA.Common.HttpRequest
{
    /// <summary>
    /// Represents the parameters for HTTP requests.
    /// </summary>
    public class RequestDataPackage
    {
        /// <summary>
        /// The REST API will be requested via HTTP
        /// </summary>
        public string API { get; set; } = null;
        /// <summary>
        /// The parameters sent with the API request
        /// </summary>
        public SortedDictionary<string, string> Parameter { get; set; } = null;
        /// <summary>
        /// The HTTP headers sent with the API request
        /// </summary>
        public SortedDictionary<string, string> Header { get; set; } = null;
        /// <summary>
        /// The HTTP body sent with the API POST request
        /// </summary>
        public string Body { get; set; } = null;
        /// <summary>
        /// The request timeout in milliseconds.
        /// </summary>
        public int TimeOut = 10 * 1000;

        /// <summary>
        /// Overwritten from the HttpRequest instance's ClientIDForSAccessToken and
        /// TermsAgreementRequired just before each request, so values set directly here do not
        /// survive.
        /// </summary>
        internal string clientID = "";
        internal bool tncRequired = false;
    }
}
