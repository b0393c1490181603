/*
 * Manages one process-wide cache. GetInstance sets up cache paths and size limits under a lock on
 * first use and builds an LRU-based strategy, and Get, Set and GetUsedSize forward to that
 * strategy. SetUserCacheInfo chooses the cache directory from the CacheMode and the runtime mode,
 * creates the directories and computes MaxCacheSize before the strategy is constructed.
 * GetPathInfo decides whether new data goes to the default or the temporary cache directory, and
 * evicts from both when space runs low. Reset deletes cache files on disk under the same lock that
 * guards initialization.
 */
using System;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.ContentSharing.Common;

namespace Tizen.TV.Service.ContentSharing.Cache
{
    internal class CacheManager
    {
        /// <summary>
        /// Stays null until initialization succeeds. Each instance method checks it and returns
        /// false, null or 0 instead of throwing.
        /// </summary>
        private CacheStrategy strategy = null;
        /// <summary>
        /// Holds the mode and size from the last successful SetUserCacheInfo call, which
        /// GetInstance compares later requests against.
        /// </summary>
        private CacheMode userCacheMode;
        private int userCacheSize;

        /* Singleton */
        private static readonly CacheManager instance = new CacheManager();
        /// <summary>
        /// Guards creation of strategy and the file deletions in Reset, so a Reset cannot
        /// interleave with first initialization.
        /// </summary>
        private static object strategyCreationLock = new object();
        public static CacheManager GetInstance(bool setUserCacheInfo = false, CacheMode mode = CacheMode.Share, int size = 0)
        {
            lock (strategyCreationLock)
            {
                // While strategy is null, every call retries initialization with that call's mode
                // and size, including after a SetUserCacheInfo that returned false or threw.
                if (instance.strategy == null)
                {
                    instance.Initialize(mode, size);
                }
                else if (setUserCacheInfo)
                {
                    // Throws only when both mode and size differ from the stored values. A request
                    // that differs in just one of them returns the existing instance unchanged.
                    if (!instance.userCacheMode.Equals(mode) && !instance.userCacheSize.Equals(size))
                    {
                        throw new InvalidOperationException("[CoSS] User Cache Mode & Size are already set!!!");
                    }
                }
            }
            return instance;
        }
        private CacheManager() { }

        /// <summary>
        /// SetUserCacheInfo must run first because it sets CachePath and MaxCacheSize, which the
        /// strategy's base constructor copies into its own limits.
        /// </summary>
        void Initialize(CacheMode mode, int size)
        {
            if (!SetUserCacheInfo(mode, size))
            {
                FSLogger.Error("[CoSS] Cannot set UserCacheInfo --> Skip to create CacheStrategy!");
                return;
            }

            // Passing true for sameDirectoryForMeta makes the base class place metadata files in
            // the same directory as the file they describe.
            strategy = new LRUCache(CacheConfiguration.CacheMetaPath, true);
        }
        public static void Reset()
        {
            using(var ct = new CheckTime("[CoSS] Reset ALL CACHE & DATA"))
            {
                lock (strategyCreationLock)
                {
                    // The temporary directory is cleared in every runtime mode, before the mode
                    // check below.
                    SimpleDirectoryIO.TryToDeleteAllFiles(CacheConfiguration.TempCachePath, SimpleDirectoryIO.FileType.All);
                }

                if (PackageInfo.RuntimeMode != RuntimeMode.Service)
                {
                    FSLogger.Error("[CoSS] Reset() is available only for Service Mode!");
                    return;
                }

                // The metadata and cache directories are deleted only in Service mode.
                lock (strategyCreationLock)
                {
                    SimpleDirectoryIO.TryToDeleteAllFiles(CacheConfiguration.CacheMetaPath, SimpleDirectoryIO.FileType.All);
                    SimpleDirectoryIO.TryToDeleteAllFiles(CacheConfiguration.CachePath, SimpleDirectoryIO.FileType.All);
                }

            }
        }
        void CreateCachePath()
        {
            SimpleDirectoryIO.Create(CacheConfiguration.CacheMetaPath);
            SimpleDirectoryIO.Create(CacheConfiguration.CachePath);
            SimpleDirectoryIO.Create(CacheConfiguration.TempCachePath);
        }

        public bool Get(string key, out string value, string type)
        {
            if (strategy == null)
            {
                FSLogger.Error("[CoSS] No CacheStrategy!");
                value = null;
                return false;
            }
            // The strategy takes type before key, while this method takes key first.
            var ret = strategy.Get(type, key, out value);
            FSLogger.Info($"[CoSS] Cache HIT:[{ret}] - [CT:{type}|CID:{key}|CI:{value}]");
            return ret;
        }
        public bool Set(string key, string value, string type)
        {
            if (strategy == null)
            {
                FSLogger.Error("[CoSS] No CacheStrategy!");
                return false;
            }
            var ret = strategy.Set(type, key, value);
            if(!ret)
            {
                FSLogger.Error($"[CoSS] Cannot Set - [CT:{type}|CID:{key}|CI:{value}]");
            }
            return ret;
        }

        /// <summary>
        /// Reads the strategy's running byte count for the given node type, and reports 0 when no
        /// strategy exists.
        /// </summary>
        public void GetUsedSize(CacheStrategy.NodeType type, out long usedSize)
        {
            if (strategy == null)
            {
                FSLogger.Error("[CoSS] No CacheStrategy!");
                usedSize = 0;
                return;
            }
            usedSize = strategy.CurrentCacheSize[type];
        }
        /// <summary>
        /// Picks Default when it is under its maximum and has at least five times MinCacheSize
        /// left. Otherwise, in Service mode only, it picks Temporary when that has at least one
        /// MinCacheSize left. Outside Service mode Default is always chosen. Example: with
        /// MaxCacheSize 100 MB, MinCacheSize 2 MB and 92 MB used, 8 MB is available, which is under
        /// 10 MB, so cleanup is flagged and Temporary is checked.
        /// </summary>
        public static bool GetPathInfo(out string basePath, out long availSize)
        {
            // If nothing has initialized the cache yet, this GetInstance call runs initialization
            // itself with Share mode and size 0.
            if (CacheManager.GetInstance().strategy == null)
            {
                FSLogger.Error("[CoSS] No CacheStrategy!");
                basePath = null;
                availSize = 0;
                return false;
            }

            var isCleanupNeeded = false;
            var ret = CacheStrategy.NodeType.None;
            long availCacheSize = 0;
            long availTempCacheSize = 0;
            long maxSize = 0;

            var di = new global::System.IO.DriveInfo(CacheConfiguration.CachePath);
            // Free drive space is only logged. The choice rests on the configured limits and the
            // used bytes.
            var freeSpace = di.TotalFreeSpace;
            long used;
            CacheManager.GetInstance().GetUsedSize(CacheStrategy.NodeType.Default, out used);
            // This value goes negative when the used bytes exceed the maximum.
            availCacheSize = CacheConfiguration.MaxCacheSize - used;
            FSLogger.Info($"[CoSS] Info [Default] [Free:{freeSpace / CacheConfiguration.ByteToKB}KB|Avail:{availCacheSize / CacheConfiguration.ByteToKB}KB|Used:{used / CacheConfiguration.ByteToKB}KB|MAX:{CacheConfiguration.MaxCacheSize / CacheConfiguration.ByteToMB}MB]");
            if (used < CacheConfiguration.MaxCacheSize && availCacheSize >= CacheConfiguration.MinCacheSize * 5)
            {
                /* Okay, it has enough space */
                ret = CacheStrategy.NodeType.Default;
            }
            else
            {
                /* Need to clean-up! */
                isCleanupNeeded = true;
            }

            if (PackageInfo.RuntimeMode == RuntimeMode.Service)
            {
                /* Check Temp */
                di = new global::System.IO.DriveInfo(CacheConfiguration.TempCachePath);
                var freeTempSpace = di.TotalFreeSpace;
                long usedTempSize;

                CacheManager.GetInstance().GetUsedSize(CacheStrategy.NodeType.Temporary, out usedTempSize);
                availTempCacheSize = CacheConfiguration.MaxTempCacheSize - usedTempSize;
                FSLogger.Info($"[CoSS] Info [Temporary] [Free:{freeTempSpace / CacheConfiguration.ByteToKB}KB|Avail:{availTempCacheSize / CacheConfiguration.ByteToKB}KB|Used:{usedTempSize / CacheConfiguration.ByteToKB}KB|MAX:{CacheConfiguration.MaxTempCacheSize / CacheConfiguration.ByteToMB}MB]");
                if (ret == CacheStrategy.NodeType.None)
                {
                    if (usedTempSize < CacheConfiguration.MaxTempCacheSize && availTempCacheSize >= CacheConfiguration.MinCacheSize)
                    {
                        /* Okay, it has enough space */
                        ret = CacheStrategy.NodeType.Temporary;
                    }
                    else
                    {
                        /* Need to clean-up! */
                        isCleanupNeeded = true;
                    }
                }
            }
            else
            {
                ret = CacheStrategy.NodeType.Default;
            }

            if (isCleanupNeeded)
            {
                FSLogger.Info("[CoSS] Need To Evict...");
                // Eviction runs on both node types whenever either check failed, even outside
                // Service mode, where Default was already chosen.
                CacheManager.GetInstance().strategy.EvictNode(CacheStrategy.NodeType.Default, CacheConfiguration.MinCacheSize * 5);
                CacheManager.GetInstance().strategy.EvictNode(CacheStrategy.NodeType.Temporary, CacheConfiguration.MinCacheSize);
            }

            if (ret == CacheStrategy.NodeType.None)
            {
                // Neither directory had room, so the strategy reports its most recently used node
                // type. Any result other than Default falls to the temporary branch below.
                CacheManager.GetInstance().strategy.GetRecentlyUsedNode(out ret);
            }

            if (ret == CacheStrategy.NodeType.Default)
            {
                basePath = CacheConfiguration.CachePath;
                // The available sizes were computed before eviction, so they do not include any
                // space freed above.
                availSize = availCacheSize;
                maxSize = CacheConfiguration.MaxCacheSize;
            }
            else
            {
                basePath = CacheConfiguration.TempCachePath;
                availSize = availTempCacheSize;
                maxSize = CacheConfiguration.MaxTempCacheSize;
            }

            FSLogger.Info($"[CoSS] [{ret}] - [{availSize / CacheConfiguration.ByteToKB}KB/{maxSize / CacheConfiguration.ByteToMB}MB]");

            return true;
        }

        /// <summary>
        /// Size 0 means a percentage of the drive's total size, computed in integer math by
        /// multiplying first and then dividing by 100. Any other size is in MiB; for example, 50
        /// gives 52,428,800 bytes.
        /// </summary>
        private static void CalculateMaxCacheSize(int size = 0)
        {
            if (size == 0)
            {
                var di = new global::System.IO.DriveInfo(CacheConfiguration.CachePath);
                CacheConfiguration.MaxCacheSize = di.TotalSize * CacheConfiguration.MaxCachePercentage / 100;
            }
            else
            {
                CacheConfiguration.MaxCacheSize = 1048576L * size;
            }
            FSLogger.Info($"[CoSS] [{size}] -> MaxCacheSize:{CacheConfiguration.MaxCacheSize}");
        }
        public bool SetUserCacheInfo(CacheMode mode, int size)
        {
            // Service mode accepts only Share with size 0. Any other mode, or any positive size,
            // throws.
            if (PackageInfo.RuntimeMode == RuntimeMode.Service)
            {
                if (!mode.Equals(CacheMode.Share))
                {
                    throw new ArgumentException($"[CoSS] RuntimeMode.Service doesn't support {mode}!");
                }
                /* Now, service cannot set 'size' */
                if (size > 0)
                {
                    throw new ArgumentException($"[CoSS] Cannot change CacheSize ({size}) in RuntimeMode.Service!");
                }
            }

            if (size < 0)
            {
                throw new ArgumentException($"[CoSS] Wrong CacheSize: {size}");
            }

            switch (mode)
            {
                case CacheMode.Share:
                    // Service mode uses a coss subfolder of the shared data path. Other modes use
                    // the shared path itself, or an empty string when it is null.
                    CacheConfiguration.CachePath = PackageInfo.RuntimeMode== RuntimeMode.Service ? PackageInfo.ShareDataPath + "/coss": PackageInfo.ShareDataPath ?? "";
                    break;

                case CacheMode.Private:
                    CacheConfiguration.CachePath = PackageInfo.DataPath ?? "";
                    break;

                default:
                    FSLogger.Error($"[CoSS] Doesn't support Cache Management for {mode}");
                    return false;
            }

            // The directories are created under the CachePath just chosen, and MaxCacheSize is
            // then computed from that path's drive, so the switch above must run first.
            CreateCachePath();
            CalculateMaxCacheSize(size);

            // These are stored only after every step has succeeded. An unsupported mode returns
            // false before this point and leaves the previous values in place.
            userCacheMode = mode;
            userCacheSize = size;

            FSLogger.Info($"[CoSS] User CacheMode:[{mode}] CacheSize:[{size}]");
            return true;
        }

    }
}
