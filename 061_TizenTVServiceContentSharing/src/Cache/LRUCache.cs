/*
 * Keeps one linked list with the most recently used node first, plus a size total for each area in
 * CurrentCacheSize, and every public call works under one lock. Set measures the file and puts it
 * in front. If that area's total then passes MaxCacheSize, Set deletes files from the back of that
 * area; EvictNode does the same on demand. Set and EvictNode rewrite the cache file. Get only
 * reorders in memory, so a hit's new place reaches the file at the next Set or EvictNode.
 */
using System.Collections.Generic;
using System.IO;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.ContentSharing.Common;

namespace Tizen.TV.Service.ContentSharing.Cache
{
    /// <summary>
    /// Least-recently-used cache of content files: a node is a content (type, id) and the path of its file in the cache
    /// (Default) or temp cache (Temporary) folder, counted at the file's size. Past an area's limit, or when asked,
    /// the area's least recently used files are deleted first. The nodes are kept in the cache file under the meta
    /// folder.
    /// </summary>
    internal class LRUCache : CacheStrategy
    {
        private class Node
        {
            public string Type { get; set; }
            public string Key { get; set; }
            public string Value { get; set; }
            public NodeType Area { get; set; }
            public long Size { get; set; }
        }

        private readonly object sync = new object();
        private readonly LinkedList<Node> nodes = new LinkedList<Node>();

        public LRUCache(string cacheMetaPath, bool sameDirectoryForMeta = true) : base(cacheMetaPath, sameDirectoryForMeta)
        {
            Strategy = CacheStrategyType.LRU;
            Load();
        }

        /// <summary>
        /// A hit moves the node to the front and is counted in its own area; a miss has no area, so
        /// it is always counted as Default.
        /// </summary>
        public override bool Get(string type, string key, out string value)
        {
            lock (sync)
            {
                var node = Find(type, key);
                if (node == null)
                {
                    Miss[NodeType.Default]++;
                    value = null;
                    return false;
                }
                nodes.Remove(node);
                nodes.AddFirst(node);
                Hit[node.Value.Area]++;
                value = node.Value.Value;
                return true;
            }
        }

        /// <summary>The value is the path of the content's file; a file that isn't there is not cached.</summary>
        public override bool Set(string type, string key, string value)
        {
            if (value == null || !File.Exists(value))
            {
                return false;
            }
            // Only paths inside the temp cache folder count as Temporary; the trailing slash keeps
            // out a sibling folder whose name merely starts the same way.
            var area = Path.GetFullPath(value).StartsWith(Path.GetFullPath(CacheConfiguration.TempCachePath) + "/") ? NodeType.Temporary : NodeType.Default;
            lock (sync)
            {
                var old = Find(type, key);
                // Replacing a content first takes the old file's size off its area, so each
                // content is counted once in the totals.
                if (old != null)
                {
                    CurrentCacheSize[old.Value.Area] -= old.Value.Size;
                    nodes.Remove(old);
                }
                var node = new Node { Type = type, Key = key, Value = value, Area = area, Size = new FileInfo(value).Length };
                nodes.AddFirst(node);
                CurrentCacheSize[area] += node.Size;
                // Example: with a limit of 100 and a total of 90, a new file of 30 brings the
                // total to 120, so 20 bytes are asked back from the oldest files of that area.
                if (CurrentCacheSize[area] > MaxCacheSize[area])
                {
                    Evict(area, CurrentCacheSize[area] - MaxCacheSize[area], node);
                }
                Save();
            }
            return true;
        }

        public override void EvictNode(NodeType type, long evictSize)
        {
            lock (sync)
            {
                Evict(type, evictSize, null);
                Save();
            }
        }

        public override void GetRecentlyUsedNode(out NodeType type)
        {
            lock (sync)
            {
                // An empty cache reports Default.
                type = nodes.First?.Value.Area ?? NodeType.Default;
            }
        }

        private LinkedListNode<Node> Find(string type, string key)
        {
            for (var node = nodes.First; node != null; node = node.Next)
            {
                if (node.Value.Type == type && node.Value.Key == key)
                {
                    return node;
                }
            }
            return null;
        }

        /// <summary>
        /// Walks from the oldest node, skipping other areas and the kept new node, and deletes
        /// whole files until at least evictSize is freed. Because files go whole, it can free more
        /// than asked, and it stops early when the list runs out.
        /// </summary>
        private void Evict(NodeType area, long evictSize, Node keep)
        {
            long freed = 0;
            var node = nodes.Last;
            while (node != null && freed < evictSize)
            {
                var previous = node.Previous;
                if (node.Value.Area == area && node.Value != keep)
                {
                    FSLogger.Info($"[CoSS] Evict [{area}] [CT:{node.Value.Type}|CID:{node.Value.Key}|CI:{node.Value.Value}]");
                    File.Delete(node.Value.Value);
                    freed += node.Value.Size;
                    CurrentCacheSize[area] -= node.Value.Size;
                    nodes.Remove(node);
                }
                node = previous;
            }
        }

        private void Save()
        {
            Directory.CreateDirectory(CacheMetaPath);
            File.WriteAllText(CacheFilename, Serializer.Serialize(new List<Node>(nodes)));
        }

        /// <summary>The nodes of the cache file whose files are still there, most recent first.</summary>
        private void Load()
        {
            if (!File.Exists(CacheFilename))
            {
                return;
            }
            foreach (var node in Serializer.Deserialize<List<Node>>(File.ReadAllText(CacheFilename)) ?? new List<Node>())
            {
                if (File.Exists(node.Value))
                {
                    nodes.AddLast(node);
                    // Sizes come from the cache file and are not measured again; AddLast keeps the
                    // saved order.
                    CurrentCacheSize[node.Area] += node.Size;
                }
            }
        }
    }
}
