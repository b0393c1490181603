using System;

namespace Tizen.TV.Service.ContentSharing.Common
{
    /// <summary>
    /// A request's end, told to the resolver's listener: whether it succeeded and its response.
    /// </summary>
    [Serializable]
    public sealed class RequestDoneEventArgs
    {
        public string RequestID { get; set; }

        public bool Result { get; set; }

        public ResponseInfo ResponseInfo { get; set; }
    }
}
