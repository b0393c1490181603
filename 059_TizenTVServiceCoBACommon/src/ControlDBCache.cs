/*
 * Holds an in-memory map from UID to row objects of one table type, with add, update, delete and
 * filtered lookups over it. The single-item methods log a duplicate or missing key but still carry
 * on: add overwrites, update inserts, and delete does nothing. The list methods loop over those
 * single-item methods. Filtered lookups use reflection to read a named property and compare its
 * string form against the requested value.
 */
using System.Collections.Generic;
using System.Threading;
using System.Linq;

using SQLite;

namespace Tizen.TV.Service.CoBA.Common
{
    internal class ControlDBCache<T> where T : TableBase, new()
    {
        /// <summary>
        /// Keyed by UID, so each UID has at most one entry and a later write replaces the earlier
        /// one.
        /// </summary>
        private Dictionary<int, T> cache = new Dictionary<int, T>();
        private static readonly ThreadLocal<Dictionary<int, T>> tlValue = new ThreadLocal<Dictionary<int, T>>(() => new Dictionary<int, T>());

        public ControlDBCache()
        {
            FSLogger.DebugC("%s1", s1: typeof(T).Name);
        }

        internal void AddCache(T cacheItem)
        {
            // After the duplicate is logged, the indexer assignment below replaces the existing
            // entry rather than failing.
            if (cache.ContainsKey(cacheItem.UID))
            {
                FSLogger.ErrorC("[Exception] The cache key of UID(%d1) already exist to add", d1: cacheItem.UID);
                FSLogger.Exception(new global::System.Exception("The cache key of UID already exist to add"));
            }
            cache[cacheItem.UID] = cacheItem;
        }

        internal void AddCaches(List<T> cacheItems)
        {
            FSLogger.DebugC("[ControlDBCache Debug] [T(%s1)] AddCaches: Cache Count (%d1)", d1: cacheItems.Count, s1: typeof(T).Name);
            foreach (T cacheItem in cacheItems)
            {
                AddCache(cacheItem);
            }
        }

        internal void UpdateCache(T cacheItem)
        {
            // When the key is missing, the indexer assignment inserts the item, so an update also
            // works as an insert.
            if (!cache.ContainsKey(cacheItem.UID))
            {
                FSLogger.ErrorC("[Exception] There is no cache key of UID (%d1) to update", d1: cacheItem.UID);
                FSLogger.Exception(new global::System.Exception("There is no cache key of UID to update"));
            }
            cache[cacheItem.UID] = cacheItem;
        }

        internal void UpdateCaches(List<T> cacheItems)
        {
            FSLogger.DebugC("[ControlDBCache Debug] [T(%s1)] UpdateCaches: Cache Count (%d1)", d1: cacheItems.Count, s1: typeof(T).Name);
            foreach (T cacheItem in cacheItems)
            {
                UpdateCache(cacheItem);
            }
        }

        internal void DeleteCache(int cacheItemKey)
        {
            if (!cache.ContainsKey(cacheItemKey))
            {
                FSLogger.ErrorC("[Exception] There is no cache key of UID (%d1) to delete", d1: cacheItemKey);
                FSLogger.Exception(new global::System.Exception("There is no cache key of UID to delete"));
            }
            // Dictionary.Remove returns false for a missing key instead of throwing, so deleting
            // an absent UID only logs.
            cache.Remove(cacheItemKey);
        }

        internal void DeleteCache(string cacheItemKey)
        {
            // Convert.ToInt32 turns "42" into UID 42 and null into 0, and it throws
            // FormatException for non-numeric text.
            DeleteCache(global::System.Convert.ToInt32(cacheItemKey));
        }

        internal void DeleteCaches(List<T> cacheItems)
        {
            FSLogger.DebugC("[ControlDBCache Debug] [T(%s1)] DeleteCaches: Cache Count (%d1)", d1: cacheItems.Count, s1: typeof(T).Name);
            foreach (T cacheItem in cacheItems)
            {
                DeleteCache(cacheItem.UID);
            }
        }

        internal void ClearCache()
        {
            FSLogger.DebugC("[ControlDBCache Debug] [T(%s1)] Clear All Caches", s1: typeof(T).Name);
            cache.Clear();
        }

        /// <summary>
        /// Returns null when the UID is absent. The TableBase constraint makes T a reference type,
        /// so null is allowed.
        /// </summary>
        internal T GetCache(int uid)
        {
            if (cache.ContainsKey(uid))
            {
                return cache[uid];
            }
            return null;
        }

        internal List<T> GetCacheList()
        {
            // Returns a new list, so callers can change it without touching the cache. Dictionary
            // value order is not guaranteed.
            return cache.Values.ToList();
        }

        internal List<T> GetCacheList(string key, string value)
        {
            if (string.IsNullOrEmpty(key))
            {
                return GetCacheList();
            }
            // The key must name a public property of T, and that property's values must be
            // non-null. Otherwise the lambda throws once the cache has items.
            var keyValue = typeof(T).GetProperty(key);
            // Comparison is on text. For example, key "UID" with value "7" matches items whose
            // UID.ToString() is "7".
            return cache.Values.Where(x => keyValue.GetValue(x).ToString() == value).ToList();
        }

        internal List<T> GetCacheList(string key, int value)
        {
            // The int is converted to text first, so 5 matches property values whose ToString() is
            // "5".
            return GetCacheList(key, value.ToString());
        }

        internal List<T> GetCacheListByList(string key, string[] valueList)
        {
            // Unlike GetCacheList, a null or empty key is not short-circuited here. It goes
            // straight to reflection.
            var keyValue = typeof(T).GetProperty(key);
            return cache.Values.Where(x => valueList.Contains(keyValue.GetValue(x).ToString())).ToList();
        }
    }
}
