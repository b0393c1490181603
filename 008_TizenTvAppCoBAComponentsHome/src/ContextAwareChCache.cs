/*
 * Keeps, for one input source, a list of channels taken from the TV context-aware service and
 * persists it as JSON in a data file named after that source. The constructor loads the saved list
 * first, then starts a worker thread that calls Sync. Sync queries ContextAwareManager, keeps only
 * entries whose source string matches this input, and if the result differs from the current list
 * it replaces, saves and logs it. The callback fires only when Sync reports a change. The static
 * helpers translate a SourceType, and a channel's source string, into the service's source types.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading;
using Tizen.TV.ContextAware;
using Tizen.TV.Broadcast.TVService.Types;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core.Manager;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    /// <summary>
    /// One channel entry as read from the service reply and written to the cache file; an entry
    /// whose ChMajor stays at its default of 0 is dropped when channels are fetched.
    /// </summary>
    public class ContextAwareChannel
    {
        public int ChMajor { get; set; } = 0;
        public int ChMinor { get; set; } = -1;
        public string ChName { get; set; } = null;
        public int IsDigital { get; set; } = 0;
        public string ServiceID { get; set; } = null;
        /// <summary>
        /// Parsed by GetSourceExtType to decide whether the entry belongs to this cache's input; it
        /// needs a value there, because ToUpperInvariant is called on it.
        /// </summary>
        public string Source { get; set; } = null;
        public string SrcType { get; set; } = null;
    };

    /// <summary>
    /// Top-level service reply; ChList is read only when Status is present and not exactly "Error".
    /// </summary>
    public class ContextAwareResult
    {
        public List<ContextAwareChannel> ChList { get; set; } = null;
        public string Model { get; set; } = null;
        public string Status { get; set; } = null;
    };

    public class ContextAwareChCache
    {
        /// <summary>
        /// Combined with the source name, e.g. SourceType.TV gives ".contextAwareCache.TV" under
        /// DB.PATH_DATA, so each source keeps its own file.
        /// </summary>
        const string CACHE_FILE_PREFIX = ".contextAwareCache.";

        SourceType Source = SourceType.Undefined;
        string CacheFileName = null;
        Object cacheLock = new object();
        List<ContextAwareChannel> Cache = null;
        /// <summary>
        /// Called from the worker thread started in the constructor, with this cache's Source and
        /// the new list.
        /// </summary>
        OnContextAwareCacheUpdated updatedCallback = null;

        public ContextAwareChCache(SourceType source, OnContextAwareCacheUpdated callback)
        {
            Cache = new List<ContextAwareChannel>();
            Source = source;

            CacheFileName = CACHE_FILE_PREFIX + source.ToString();
            updatedCallback = callback;
            // Runs before the worker starts, so Sync compares the fresh list with the saved one;
            // if the file is missing or unreadable, the empty list created above remains.
            Load();

            // The fetch runs off the constructing thread, so the callback is invoked on this
            // worker thread and only when the list actually changed.
            Thread checker = new Thread(() =>
            {
                if (Sync())
                {
                    updatedCallback(Source, Cache);
                }
            });

            checker.Start();
        }

        /// <summary>
        /// Hands out the list object held at call time, not a copy; after Sync replaces Cache, a
        /// caller still holding the earlier result keeps the old list.
        /// </summary>
        public List<ContextAwareChannel> GetChannelList()
        {
            return Cache;
        }

        /// <summary>
        /// Returns true only when a fetched list differs from the cache; a failed fetch (null) or
        /// an identical list gives false. An empty fetched list counts as success, so it can
        /// replace a non-empty cache.
        /// </summary>
        public bool Sync()
        {
            FSLogger.DebugC("Sync ContextAware cache %s1 - BEGIN", s1: FSLogger.GetEnumName(Source));

            ContextAwareSrcType srcType;
            ContextAwareSrcExtType extSrcType;
            GetContextAwareSourceType(Source, out srcType, out extSrcType);

            // Null here means the query threw; an unusable reply yields an empty list instead.
            List<ContextAwareChannel> freshCache = GetContextAwareChannels(srcType, extSrcType, ContextAwareModelType.Smart);
            if (freshCache == null)
            {
                FSLogger.DebugC("Sync ContextAware cache %s1 - FAILED", s1: FSLogger.GetEnumName(Source));
                return false;
            }

            bool bUpdated = IsCacheUpdated(freshCache);
            if (bUpdated == true)
            {
                FSLogger.DebugC("Cache is updated %s1", s1: FSLogger.GetEnumName(Source));

                // Replaced before Save and Dump so both work on the new contents.
                Cache = freshCache;

                Save();
                Dump();
            }

            FSLogger.DebugC("Sync ContextAware cache %s1/%s2 - DONE", s1: FSLogger.GetEnumName(Source), s2: bUpdated?"T":"F");
            return bUpdated;
        }

        /// <summary>
        /// Reads the whole file and deserializes it; a null result becomes an empty list. Any
        /// exception is logged and leaves Cache as it was.
        /// </summary>
        void Load()
        {
            try
            {
                FSLogger.DebugC("ContextAwareCache.Load - Begin (%s1)", s1: FSLogger.GetEnumName(Source));

                List<ContextAwareChannel> tempCache = null;
                using (var sr = new FSStreamReader(DB.PATH_DATA + CacheFileName))
                {
                    string inputString = sr.ReadToEnd();
                    tempCache = LiveTVUtil.DeserializeJson<List<ContextAwareChannel>>(inputString);
                }
                if (tempCache == null)
                {
                    tempCache = new List<ContextAwareChannel>();
                }

                lock (cacheLock)
                {
                    Cache = tempCache;
                }

                Dump();
            }
            catch (Exception e)
            {
                FSLogger.ErrorC("Can't read context aware ch cache file. Exception:%s1", s1: e.Message);
            }
        }

        /// <summary>
        /// Writes the serialized list as one line; failures are only logged, so Sync still reports
        /// the update even if the file was not written.
        /// </summary>
        void Save()
        {
            try
            {
                FSLogger.DebugC("ContextAwareCache.Save - Begin (%s1)", s1: FSLogger.GetEnumName(Source));

                using (var sw = new FSStreamWriter(DB.PATH_DATA + CacheFileName))
                {
                    lock (cacheLock)
                    {
                        // Serializes while holding the lock, so the written snapshot matches what
                        // the other lock holders see.
                        sw.WriteLine(JsonMap.Serialize(Cache));
                    }
                }
                FSLogger.DebugC("ContextAwareCache.Save - Done");
            }
            catch (Exception e)
            {
                FSLogger.ErrorC("Can't save context aware chcache file. Exception %s1", s1: e.Message);
            }
        }

        /// <summary>
        /// Logs every entry, but only in develop mode.
        /// </summary>
        void Dump()
        {
            if (!FSSystemProperty.IsDevelopMode)
            {
                return;
            }

            if (Cache == null)
            {
                FSLogger.DebugC("Cache is null");
                return;
            }

            List<ContextAwareChannel> tempCache = new List<ContextAwareChannel>();
            lock (cacheLock)
            {
                // Takes a reference to the same list, not a copy; the lock covers only reading the
                // field.
                tempCache = Cache;
            }

            FSLogger.InfoC("ContextAware Cache (%s1) : Entries (%d1)", d1: (long)tempCache.Count, s1: FSLogger.GetEnumName(Source));
            foreach (ContextAwareChannel entry in tempCache)
            {
                FSLogger.DebugC("-     [%d1-%d2] %s1 (IsDigital : %d3, ServiceID : %s2, Source : %s3, SrcType : %s4)",
                    d1: entry.ChMajor, d2: entry.ChMinor, d3: entry.IsDigital, s1: entry.ChName, s2: entry.ServiceID, s3: entry.Source, s4: entry.SrcType);
            }
        }

        /// <summary>
        /// Returns the channels whose Source maps to extSrcType, an empty list when the reply is
        /// missing, has no Status, reports "Error" or has no ChList, and null when the service call
        /// or parsing throws.
        /// </summary>
        List<ContextAwareChannel> GetContextAwareChannels(ContextAwareSrcType srcType, ContextAwareSrcExtType extSrcType, ContextAwareModelType modelType)
        {
            FSLogger.InfoC("Try to get Channel List [%s1 - %s2 - %s3)", s1: FSLogger.GetEnumName(srcType), s2: FSLogger.GetEnumName(extSrcType), s3: FSLogger.GetEnumName(modelType));

            List<ContextAwareChannel> list = new List<ContextAwareChannel>();

            try
            {
                int count = 0;
                string chListStr = null;

                // Selects source type and model immediately before the query, so the reply is for
                // that selection.
                ContextAwareManager.SetSourceAndModel(srcType, modelType);
                ContextAwareManager.GetChannelList(out chListStr, ref count);

                FSLogger.InfoC(chListStr);
                FSLogger.DebugC("- [Channel Count] : %d1", d1: count);

                JsonSerializerOptions jsonSerializerOptions = new JsonSerializerOptions
                {
                    DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingDefault,
                };
                ContextAwareResult contextAwareResult = JsonMap.Deserialize<ContextAwareResult>(chListStr, jsonSerializerOptions);

                // An empty list rather than null, so Sync treats this as a successful fetch.
                if (contextAwareResult == null)
                {
                    return list;
                }

                if (contextAwareResult.Status == null)
                {
                    FSLogger.ErrorC("contextAwareResult.Status is null");
                    return list;
                }
                
                FSLogger.DebugC("- [Model] : %s1", s1: contextAwareResult.Model);
                FSLogger.DebugC("- [Status] : %s1", s1: contextAwareResult.Status);

                // Equals is case-sensitive, so only the exact status "Error" discards the list.
                if (contextAwareResult.ChList != null && contextAwareResult.Status.Equals("Error") == false)
                {
                    foreach (var node in contextAwareResult.ChList)
                    {
                        if (node.ChMajor == 0)
                        {
                            FSLogger.InfoC("Invalid Major! %s1", s1: JsonMap.Serialize(node));
                            continue;
                        }

                        ContextAwareSrcExtType nodeSourceExt = GetSourceExtType(node.Source);
                        FSLogger.DebugC("[%s1 / %s2] %s3 == %s4 ? %s5", s1: node.ServiceID, s2: node.Source, s3: FSLogger.GetEnumName(nodeSourceExt), s4: FSLogger.GetEnumName(extSrcType), s5: (nodeSourceExt == extSrcType) ? "T" : "F");
                        // Example: a TV cache with a cable antenna keeps entries with Source
                        // "Cable" or "CABLE"; an unrecognized source string maps to Air and is
                        // kept only by an Air cache.
                        if (nodeSourceExt == extSrcType)
                        {
                            list.Add(node);
                        }
                    }
                }

                return list;
            }
            catch (Exception e)
            {
                // Both branches return null, making Sync report failure; a node with a null Source
                // also ends here, through the exception thrown by ToUpperInvariant.
                if (e is InvalidOperationException || e is NotImplementedException)
                {
                    FSLogger.DebugC("FAILED to get Channel List.");
                }
                else
                {
                    FSLogger.Exception(e);
                }
                return null;
            }
        }

        /// <summary>
        /// TV maps to Tv plus the current antenna type, HDMI1 to HDMI6 map to External with the
        /// matching Hdmi type, and all other sources map to Monitoring with Cable.
        /// </summary>
        public static void GetContextAwareSourceType(SourceType source, out ContextAwareSrcType caSrcType, out ContextAwareSrcExtType caExtSrcType)
        {
            switch (source)
            {
                case SourceType.TV:
                    caSrcType = ContextAwareSrcType.Tv;
                    // Read on every call, so each Sync follows the current antenna setting; an
                    // unrecognized mode falls back to Cable.
                    AntennaMode antennaMode = TVServiceManager.GetInstance().GetAntennaMode();
                    switch (antennaMode)
                    {
                        case AntennaMode.Air:
                            caExtSrcType = ContextAwareSrcExtType.Air;
                            break;
                        case AntennaMode.Cable:
                            caExtSrcType = ContextAwareSrcExtType.Cable;
                            break;
                        case AntennaMode.Satellite:
                            caExtSrcType = ContextAwareSrcExtType.Satellite;
                            break;
                        default:
                            caExtSrcType = ContextAwareSrcExtType.Cable;
                            break;
                    }
                    return;

                case SourceType.HDMI1:
                case SourceType.HDMI2:
                case SourceType.HDMI3:
                case SourceType.HDMI4:
                    caSrcType = ContextAwareSrcType.External;
                    // Offset arithmetic: HDMI3 - HDMI1 = 2, so Hdmi1 + 2 gives Hdmi3; this holds
                    // only while both enums keep their HDMI1 to HDMI4 members consecutive and in
                    // the same order.
                    caExtSrcType = ContextAwareSrcExtType.Hdmi1 + (source - SourceType.HDMI1);
                    return;

                case SourceType.HDMI5:
                    caSrcType = ContextAwareSrcType.External;
                    caExtSrcType = ContextAwareSrcExtType.Hdmi5;
                    return;

                case SourceType.HDMI6:
                    caSrcType = ContextAwareSrcType.External;
                    caExtSrcType = ContextAwareSrcExtType.Hdmi6;
                    return;

                default:
                    caSrcType = ContextAwareSrcType.Monitoring;
                    caExtSrcType = ContextAwareSrcExtType.Cable;
                    return;
            }
        }

        /// <summary>
        /// Case-insensitive match; any unlisted string returns Air.
        /// </summary>
        public static ContextAwareSrcExtType GetSourceExtType(string sourceExt)
        {
            switch (sourceExt.ToUpperInvariant())
            {
                case "AIR":
                    return ContextAwareSrcExtType.Air;
                case "CABLE":
                    return ContextAwareSrcExtType.Cable;
                case "SATELLITE":
                    return ContextAwareSrcExtType.Satellite;
                case "HDMI1":
                    return ContextAwareSrcExtType.Hdmi1;
                case "HDMI2":
                    return ContextAwareSrcExtType.Hdmi2;
                case "HDMI3":
                    return ContextAwareSrcExtType.Hdmi3;
                case "HDMI4":
                    return ContextAwareSrcExtType.Hdmi4;
                case "HDMI5":
                    return ContextAwareSrcExtType.Hdmi5;
                case "HDMI6":
                    return ContextAwareSrcExtType.Hdmi6;
                default:
                    return ContextAwareSrcExtType.Air;
            }
        }

        /// <summary>
        /// A null cache or a different count counts as a change right away; otherwise both lists
        /// are serialized and compared as text, so any changed field or reordered entry also counts
        /// as a change.
        /// </summary>
        bool IsCacheUpdated(List<ContextAwareChannel> freshCache)
        {
            lock (cacheLock)
            {
                if (Cache == null || Cache.Count != freshCache.Count)
                {
                    return true;
                }

                using (var checktime = new CheckTime("Compare context aware channel list cache"))
                {
                    string cacheDump = JsonMap.Serialize(Cache);
                    string freshCacheDump = JsonMap.Serialize(freshCache);
                    return cacheDump != freshCacheDump;
                }
            }
        }
    }
}
