using System.IO;

namespace Tizen.TV.Service.ContentSharing.Cache
{
    /// <summary>
    /// The cache's folders, file names and limits (bytes).
    /// </summary>
    internal static class CacheConfiguration
    {
        public const long ByteToKB = 1024;
        public const long ByteToMB = 1024 * 1024;

        /// <summary>The share of the cache drive the cache takes when no size is set (percent).</summary>
        public const long MaxCachePercentage = 5;

        public static long MinCacheSize = 2 * ByteToMB;
        public static long MaxCacheSize = 100 * ByteToMB;
        public static long MaxTempCacheSize = 100 * ByteToMB;

        public static string CachePath = null;
        public static string CacheMetaPath => Path.Combine(CachePath ?? "", ".meta");
        public static string TempCachePath => Path.Combine(Path.GetTempPath(), "coss");

        public const string MetaPrefix = ".";
        public const string MetaPostfix = ".meta";
        public const string CachePrefix = "cache";
        public const string CachePostfix = ".json";
    }
}
