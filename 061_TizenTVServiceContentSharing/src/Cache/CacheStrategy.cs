/*
 * Abstract base for cache strategies. Derived classes implement lookup, insertion, eviction by
 * node type and reporting the most recently used node type. This class keeps per-node-type hit,
 * miss, limit and usage counters and builds metadata and cache file paths. The constructor copies
 * the configured maximum sizes once, so those sizes must be set before any strategy is built.
 */
using System.Collections.Generic;
using System.IO;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.ContentSharing.Cache
{
    internal abstract class CacheStrategy
    {
        public enum CacheStrategyType
        {
            None,
            LRU,
            LFU,
        }

        public enum NodeType
        {
            None,
            Default,
            Temporary,
        }

        public CacheStrategyType Strategy { get; protected set; } = CacheStrategyType.None;
        /// <summary>
        /// The counters start with entries for Default and Temporary only; None has no entry.
        /// </summary>
        public Dictionary<NodeType, ulong> Hit { get; protected set; } = new Dictionary<NodeType, ulong> { { NodeType.Default, 0 }, { NodeType.Temporary, 0 } };
        public Dictionary<NodeType, ulong> Miss { get; protected set; } = new Dictionary<NodeType, ulong> { { NodeType.Default, 0 }, { NodeType.Temporary, 0 } };

        /// <summary>
        /// Holds a snapshot of CacheConfiguration taken in UpdateMaxCacheSize. Later changes to the
        /// configuration are not seen until that method runs again.
        /// </summary>
        public Dictionary<NodeType, long> MaxCacheSize { get; private set; } = new Dictionary<NodeType, long> { { NodeType.Default, 0 }, { NodeType.Temporary, 0 } };
        public Dictionary<NodeType, long> CurrentCacheSize { get; protected set; } = new Dictionary<NodeType, long> { { NodeType.Default, 0 }, { NodeType.Temporary, 0 } };
        public string CacheMetaPath { get; private set; } = null;

        protected bool UseSameDirectory { get; private set; } = true;
        protected CacheStrategy(string cacheMetaPath, bool sameDirectoryForMeta)
        {
            CacheMetaPath = cacheMetaPath;
            UseSameDirectory = sameDirectoryForMeta;

            this.UpdateMaxCacheSize();
        }

        public abstract bool Get(string type, string key, out string value);
        public abstract bool Set(string type, string key, string value);
        public abstract void EvictNode(NodeType type, long evictSize);
        public abstract void GetRecentlyUsedNode(out NodeType type);
        protected void UpdateMaxCacheSize()
        {
            MaxCacheSize[NodeType.Default] = CacheConfiguration.MaxCacheSize;
            MaxCacheSize[NodeType.Temporary] = CacheConfiguration.MaxTempCacheSize;

            foreach (var kv in MaxCacheSize)
            {
                // Sizes are logged in whole MiB because of the integer division, so anything under
                // 1 MiB shows as 0.
                FSLogger.Info($"[CoSS] Max Cache Size - [{kv.Key}|{kv.Value / 1024 / 1024}MB]");
            }
        }

        /// <summary>
        /// Example: for /data/x.bin with UseSameDirectory true, the result is /data/ followed by
        /// MetaPrefix, x.bin, a dot, the strategy name and MetaPostfix. Strategy is None until a
        /// derived constructor sets it, so any name built during base construction contains None.
        /// </summary>
        protected string MetadataFilename(string filename)
        {
            var fi = new FileInfo(filename);
            var root = UseSameDirectory ? fi.DirectoryName : CacheMetaPath;

            return Path.GetFullPath($"{root}/{CacheConfiguration.MetaPrefix}{fi.Name}.{Strategy.ToString()}{CacheConfiguration.MetaPostfix}");
        }
        protected string CacheFilename => Path.GetFullPath($"{CacheMetaPath}/{CacheConfiguration.CachePrefix}.{Strategy.ToString()}{CacheConfiguration.CachePostfix}");
        protected string MetadataBasePath => Path.GetFullPath(UseSameDirectory ? CacheConfiguration.CachePath : CacheMetaPath);

        /* For debug */
        [global::System.Flags]
        protected enum PrintMode
        {
            None = 0x0,
            Summary = 0x1,
            Node = 0x2,
            AllNodes = 0x4,
            LRUList = 0x8,
            All = Summary |  Node |  AllNodes |  LRUList

        }
    }
}
