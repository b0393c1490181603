using System;

namespace Tizen.TV.Service.ContentSharing.Common
{
    /// <summary>
    /// A request CoSS accepted: its id, which its done event and its response carry.
    /// </summary>
    [Serializable]
    public sealed class Request
    {
        public string RequestID { get; set; }

        public RequestType Type { get; set; }
    }
}
