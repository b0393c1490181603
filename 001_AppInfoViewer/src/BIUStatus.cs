/*
 * Holds one background install/update status record read with System.Text.Json; every field,
 * progress included, stays a string.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using Tizen.Network.Connection;

namespace AppInfoViewer
{
    /*
     * BackgroundInstallUpdate status class
     */
    class BIUStatus
    {
        [JsonPropertyName("pkgname")]
        public string PkgName { get; set; }

        [JsonPropertyName("status")]
        public string Status { get; set; }

        /// <summary>
        /// Progress is filled from the JSON key "value", not "progress".
        /// </summary>
        [JsonPropertyName("value")]
        public string Progress { get; set; }

        [JsonPropertyName("errorcode")]
        public string ErrorCode { get; set; }
    }
}
