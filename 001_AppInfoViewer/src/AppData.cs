/*
 * Holds one application entry that System.Text.Json fills from a server response, each property
 * taken from the JSON key named in its attribute.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using Tizen.Network.Connection;

namespace AppInfoViewer
{
    /*
     * Model class for each Application information received from server.
     */
    class AppData
    {
        [JsonPropertyName("id")]
        public string Id { get; set; }

        [JsonPropertyName("packageId")]
        public string PackageId { get; set; }

        [JsonPropertyName("version")]
        public string Version { get; set; }

        [JsonPropertyName("targetGroupTag")]
        public string TargetGroupTag { get; set; }

        /// <summary>
        /// The property keeps the key's lowercase spelling, bgUpdateMode, so callers must use that
        /// name.
        /// </summary>
        [JsonPropertyName("bgUpdateMode")]
        public string bgUpdateMode { get; set; }
    }
}
