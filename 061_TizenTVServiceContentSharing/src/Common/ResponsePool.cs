using System.Collections.Generic;

namespace Tizen.TV.Service.ContentSharing.Common
{
    /// <summary>
    /// The responses the service pushed or that failed requests carried, by request id.
    /// </summary>
    public sealed class ResponsePool
    {
        private readonly Dictionary<string, ResponseInfo> pool = new Dictionary<string, ResponseInfo>();

        public void Add(string requestID, ResponseInfo responseInfo)
        {
            lock (pool)
            {
                pool[requestID] = responseInfo;
            }
        }

        public bool TryGet(string requestID, out ResponseInfo responseInfo)
        {
            lock (pool)
            {
                return pool.TryGetValue(requestID, out responseInfo);
            }
        }
    }
}
