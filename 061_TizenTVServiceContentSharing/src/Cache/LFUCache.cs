/*
 * Abstract LFU variant that only tags the strategy type, so file names built by the base class
 * carry LFU.
 */
using System.Text.Json;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.ContentSharing.Common;

namespace Tizen.TV.Service.ContentSharing.Cache
{
    internal abstract class LFUCache : CacheStrategy
    {
        public LFUCache(string cacheMetaPath, bool sameDirectoryForMeta = true) : base(cacheMetaPath, sameDirectoryForMeta)
        {
            FSLogger.Info($"[CoSS] MetaPaht:[{cacheMetaPath}] SameDirectoryForMeta:[{sameDirectoryForMeta}]");
            // This runs after the base constructor returns.
            Strategy = CacheStrategyType.LFU;
        }

        ~LFUCache()
        {
            FSLogger.Info("[CoSS]");
        }

    }
}
