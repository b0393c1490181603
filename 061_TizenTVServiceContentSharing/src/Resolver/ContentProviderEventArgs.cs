using System;
using System.Collections.Generic;

using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.ContentSharing.Common;
using Tizen.TV.Service.ContentSharing.Resolver;

namespace Tizen.TV.Service.ContentSharing.Resolver
{
    /// <summary>
    /// Payload for the listener's OnContentProviderChanged. It is built locally for connection
    /// changes and also deserialized from incoming IPC messages. ErrorInfo is not set for locally
    /// built connection events.
    /// </summary>
    [Serializable]
    public sealed class ContentProviderEventArgs
    {
        /// <summary>
        /// ExtendedReserved property for Communication between CoSS and CP based on CoSS operating policy
        /// (Optional)
        /// </summary>
        public string ID { get; set; }

        /// <summary>
        /// ContentProviderEvent type
        /// </summary>
        public ContentProviderEventType EventType { get; set; }

        /// <summary>
        /// Parameters
        /// </summary>
        public Dictionary<string, string> Params { get; set; }

        /// <summary>
        /// Response Informartion (Used only to notify to CP that it is disconnected)
        /// </summary>
        public ResponseInfo ErrorInfo { get; set; }
    }
}
