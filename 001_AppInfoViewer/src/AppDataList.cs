using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using Tizen.Network.Connection;

namespace AppInfoViewer
{
    /*
     * Error class
     */
    class ErrorData
    {
        /// <summary>
        /// Code is a string in the response, not a number.
        /// </summary>
        [JsonPropertyName("code")]
        public string Code { get; set; }
        
        [JsonPropertyName("msg")]
        public string Message { get; set; }
    }

    /*
     * Model class for AppDataList. It contains application list information received from server
     * and error information.
     */
    class AppDataList
    {
        /// <summary>
        /// Status and ErrorData together report success or failure, so AppList can be null when the
        /// request fails.
        /// </summary>
        [JsonPropertyName("stat")]
        public string Status { get; set; }

        [JsonPropertyName("apps")]
        public List<AppData> AppList { get; set; }

        [JsonPropertyName("err")]
        public ErrorData ErrorData { get; set; }
    }

    /*
     * Response for the AppDataList request.
     */
    class AppDataResponse
    {
        /// <summary>
        /// The payload is wrapped in an "rsp" object, so this wrapper class is needed to
        /// deserialize it.
        /// </summary>
        [JsonPropertyName("rsp")]
        public AppDataList Response { get; set; }
    }
}
