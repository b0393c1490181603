using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using Tizen.Network.Connection;

namespace AppInfoViewer
{
    /*
     * The class for retrieving the application versions list received from stub server.
     */
    class AppVersionsList
    {
        /// <summary>
        /// The versions arrive as plain strings, and ErrorData is filled only on failure.
        /// </summary>
        [JsonPropertyName("stat")]
        public string Status { get; set; }

        [JsonPropertyName("versions")]
        public List<string> AppVersions { get; set; }

        [JsonPropertyName("err")]
        public ErrorData ErrorData { get; set; }
    }

    /*
     * Response for the application versions list request.
     */
    class AppVersionsResponse
    {
        /// <summary>
        /// This wrapper matches the outer "rsp" object of the response.
        /// </summary>
        [JsonPropertyName("rsp")]
        public AppVersionsList Response { get; set; }
    }
}
