/*
 * Keeps an in-memory map of live channels for one MSO source, shared by readers and a background
 * refresher. The constructor starts a thread that loads the JSON cache saved under the data path,
 * notifies the callback, waits two minutes and then asks for a sync. A sync runs on its own
 * background thread: it builds a new map from the featured channel list and then the tunable
 * channel list, swaps it in, notifies the callback and writes it back to the file. Readers take
 * the Cache reference without locking, and SyncLock only guards starting the sync thread.
 */
using Tizen.TV.Broadcast.Hybridcast;
using Tizen.TV.Broadcast.Hybridcast.Live;
using Tizen.TV.Broadcast.Hybridcast.Types;
using Tizen.TV.Broadcast.TVService.Types;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core.Manager;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    /// <summary>
    /// The cache is never edited in place: Load and Sync each build a whole SLiveChannelCache and
    /// then assign it to Cache, so a reader sees either the old map or the new one.
    /// </summary>
    public class SLiveCacheLive
    {
        /// <summary>
        /// Receives HYBRIDCAST_EVENT_SLIVE_CACHE_UPDATED after a successful Load and after each
        /// completed Sync. It runs on the worker thread, not on the caller's thread.
        /// </summary>
        public delegate void DelegateSLiveCacheUpdated(HybridcastEvent ev);

        /// <summary>
        /// The name is appended to DB.PATH_DATA, and this one file is both written by Save and read
        /// by Load.
        /// </summary>
        private const string SLIVE_LIVE_CACHE_FILE = ".sliveLiveChannelCache";
        /// <summary>
        /// Value is in milliseconds, so 120000 ms is 120 seconds.
        /// </summary>
        private const int CACHE_SYNC_AFTER_COLDBOOT = 120000; // 2 minutes

        /// <summary>
        /// Starts as an empty cache rather than null, so Get and GetChannelList can run before Load
        /// has finished.
        /// </summary>
        private SLiveChannelCache Cache = null;
        /// <summary>
        /// Non-null while a sync thread is running; SyncCache uses it to refuse a second concurrent
        /// sync, and SyncCacheThreadFunc clears it when the sync ends.
        /// </summary>
        private Thread CacheSyncThread = null;
        private DelegateSLiveCacheUpdated CacheUpdateCallback = null;
        private readonly object SyncLock = new object();

        /// <summary>
        /// Returns at once. Loading and the delayed first sync happen on a new thread, and unlike
        /// the sync thread it is not marked as a background thread.
        /// </summary>
        public SLiveCacheLive(DelegateSLiveCacheUpdated callback)
        {
            CacheUpdateCallback = callback;
            Cache = new SLiveChannelCache();
            new Thread(InitCacheThreadFunc).Start();
        }

        /// <summary>
        /// Returns null when the requested source differs from the cached MSO source, and an empty
        /// list when the cache has no entries. The keys are copied into a new list, so the caller
        /// never holds the cache's own dictionary.
        /// </summary>
        public List<string> GetChannelList(SourceType source)
        {
            if (source != Cache.MSOSource)
            {
                return null;
            }

            List<string> lst = new List<string>();
            foreach (string key in Cache.Entry.Keys)
            {
                lst.Add(key);
            }
            return lst;
        }

        /// <summary>
        /// Returns null when the source does not match or the key is absent, and logs the miss.
        /// </summary>
        public SLiveChannelInfo Get(SourceType source, string key)
        {
            // Cache is read once into a local, so a sync that replaces it cannot split the check
            // from the index read.
            SLiveChannelCache cache = Cache;
            if (source == cache.MSOSource && cache.Entry.ContainsKey(key))
            {
                return cache.Entry[key];
            }

            FSLogger.DebugC("%s1.%s2 is NOT FOUND.", s1: FSLogger.GetEnumName(source), s2: key);
            return null;
        }

        /// <summary>
        /// Update Slive channel info cache.
        /// </summary>
        public void SyncCache()
        {
            // The lock makes the null check and the assignment one step, so two concurrent calls
            // start at most one sync thread.
            lock (SyncLock)
            {
                //Check if sync is currently running.
                if (CacheSyncThread == null)
                {
                    CacheSyncThread = new Thread(SyncCacheThreadFunc);
                    // Background, so an unfinished sync does not keep the process alive.
                    CacheSyncThread.IsBackground = true;
                    CacheSyncThread.Start();
                }
                else
                {
                    FSLogger.DebugC("CacheSyncThread is currently running.");
                }
            }
        }

        /// <summary>
        /// Sync catches its own exceptions, so the field is always reset after it returns and a
        /// later SyncCache can start a new thread.
        /// </summary>
        private void SyncCacheThreadFunc()
        {
            FSLogger.DebugC("Starting thread to sync Live Cache.");
            Sync();
            CacheSyncThread = null;
        }

        /// <summary>
        /// Load runs first, so the persisted channels are available during the two-minute wait.
        /// </summary>
        private void InitCacheThreadFunc()
        {
            FSLogger.DebugC("Starting thread to initialize Live Cache.");

            //Show the cache contents first.
            Load();

            // At Cold Boot, Native Broadcast Complete event occurs after this Sync function is finished,
            // so we have to load and cache right a new SLive cache xml file.
            // To work-around this problem, Sync function has been moved to the thread.
            // According to SLS, native broadcast complete event may occur about 60 seconds after it is TV up.
            // To be safe, doing Sync after 2 minutes.
            Thread.Sleep(CACHE_SYNC_AFTER_COLDBOOT);

            // Goes through SyncCache, so if another caller already started a sync, this call only
            // logs and does not start a second one.
            SyncCache();
        }

        /// <summary>
        /// All work goes into a local newCache, so a half-built map is never visible. If the Live
        /// API is unavailable the method returns early and leaves the old cache, with no callback
        /// and no save.
        /// </summary>
        private void Sync()
        {
            using (new CheckTime("SLiveCacheLive.Sync"))
            {
                try
                {
                    FSLogger.DebugC("Trying to build Live Channel Cache from SLIVE-PROVIDER.");
                    SLiveChannelCache newCache = new SLiveChannelCache();
                    ILive liveAPI = HybridcastAPIFactory.GetLiveAPI();
                    IServiceFinder getSrvId = HybridcastAPIFactory.GetServiceFinderAPI();

                    if (liveAPI == null)
                    {
                        FSLogger.ErrorC("Error!!! Failed to get Live API.");
                        return;
                    }

                    // The MSO source decides how each channel key is formed below: a service ID
                    // for TV, and "major-minor" for other sources.
                    newCache.MSOSource = SLiveUtil.GetMSOSource();
                    FSLogger.InfoC("Live Channel Cache [Current MSO Source]: %s1", s1: FSLogger.GetEnumName(newCache.MSOSource));

                    // for 2 iter1. featured-channel, 2. tunable-channel
                    for (int iter = 0; iter < 2; iter++)
                    {
                        // Featured channels are read first and tunable ones second. Duplicate keys
                        // are skipped, so a featured entry wins over a tunable entry with the same
                        // key.
                        List<LiveChannelAttribute> chAttrs = null;

                        if (iter == 0)
                        {
                            liveAPI.GetFeaturedChannels(LiveContentActivity.LIVE, out chAttrs);
                        }
                        else
                        {
                            liveAPI.GetTunableChannelList(LiveContentActivity.LIVE, out chAttrs);
                        }

                        // A count of -1 means the API returned no list at all for this pass.
                        FSLogger.InfoC("Live Channel Count: Iteration #%d1, %d2", iter, chAttrs?.Count ?? -1);
                        if (chAttrs != null)
                        {
                            foreach (LiveChannelAttribute attr in chAttrs)
                            {
                                int major = attr.Major;
                                int minor = attr.Minor;
                                string key = null;

                                // For the TV source the key is the service ID from
                                // TVServiceManager, and major/minor come from that service's data.
                                // If the service finder is null, the lookup throws or no service
                                // data is found, the key stays null and the channel is dropped.
                                if (newCache.MSOSource == SourceType.TV)
                                {
                                    if (getSrvId != null)
                                    {
                                        //try-catch used per flow of method.
                                        try
                                        {
                                            getSrvId.GetServiceIDByLiveChannel(LiveContentActivity.LIVE, attr, out ulong tempSvcId);
                                            FSLogger.InfoC("GetServiceIDByLiveChannel IN [%s1], out [%d1]", s1: attr.ChannelName, d1: (long)tempSvcId);
                                            ServiceData svcData = Singleton<TVServiceManager>.GetInstance().GetServiceData(tempSvcId.ToString());
                                            if (svcData != null)
                                            {
                                                major = svcData.GetMajor();
                                                minor = svcData.GetMinor();
                                                key = svcData.GetServiceId().ToString();
                                            }
                                            else
                                            {
                                                FSLogger.ErrorC("Invalid serviceID %s1", s1: attr.ChannelName);
                                            }
                                        }
                                        catch (Exception)
                                        {
                                            FSLogger.ErrorC("Can't find serviceID by program source ID %s1", s1: attr.ProgramSourceID);
                                        }
                                    }
                                }
                                else
                                {
                                    // A major of -1 means the provider gave no major number, so
                                    // ChannelNumber is parsed with the invariant culture instead.
                                    // For example, ChannelNumber "7" with Minor 1 gives key "7-1".
                                    // If parsing fails, major stays -1, no key is built and the
                                    // channel is dropped.
                                    if (major == -1)
                                    {
                                        try
                                        {
                                            major = Int32.Parse(attr.ChannelNumber, NumberStyles.Any, CultureInfo.InvariantCulture);
                                        }
                                        catch (Exception)
                                        {
                                            FSLogger.WarningC("Can't find major number attr.Major %d1, attr.ChannelNumber '%s1'", (long)attr.Major, s1: attr.ChannelNumber);
                                        }
                                    }
                                    if (major != -1)
                                    {
                                        key = major + "-" + minor;
                                    }
                                }

                                FSLogger.ErrorC("Slive Cache Live Channel Key = %s1 / %d1-%d2", s1: key, d1: major, d2: minor);

                                // Logs the provider's raw attributes even when no key could be
                                // formed, which helps trace dropped channels.
                                DumpMsoChInfo(key, attr);

                                // Channels with a null key are skipped, and for a repeated key the
                                // first entry seen is kept.
                                if (key == null)
                                {
                                    FSLogger.ErrorC("Can't determine channel key.");
                                }
                                else if (!newCache.Entry.ContainsKey(key))
                                {
                                    SLiveChannelInfo info = new SLiveChannelInfo();
                                    info.ChannelName = attr.ChannelName;
                                    info.Major = major;
                                    info.Minor = minor;
                                    // The null-conditional leaves a missing icon URL as null
                                    // instead of throwing.
                                    info.IconUrl = attr.IconUrl?.Replace("%02d", "89");   // Big Size Logo. See SLIVE source code for detail...
                                    info.ProgramSourceID = attr.ProgramSourceID;
                                    newCache.Entry.Add(key, info);
                                }
                                else
                                {
                                    FSLogger.DebugC("channel %s1 is already added.", s1: key);
                                }
                            }
                        }
                    }
                    // One reference assignment publishes the finished cache to readers.
                    Cache = newCache;

                    //Dump SLive channels.
                    FSLogger.InfoC("Live Channel Cache [Entry Count]: %d1", Cache.Entry.Count);
                    foreach (KeyValuePair<string, SLiveChannelInfo> entry in Cache.Entry)
                    {
                        DumpSLiveChInfo(entry.Key, entry.Value);
                    }
                    //Notify cache updated.
                    CacheUpdateCallback?.Invoke(HybridcastEvent.HYBRIDCAST_EVENT_SLIVE_CACHE_UPDATED);

                    // Runs after the callback, so a failed write does not undo the in-memory
                    // update. Save handles its own errors, but an exception thrown by the callback
                    // reaches the outer catch and skips Save.
                    Save();
                }
                catch (Exception e)
                {
                    FSLogger.Exception(e);
                }
            }
        }

        /// <summary>
        /// If the file is missing or cannot be read, the exception is caught, Cache keeps its
        /// previous value and no callback fires. If deserialization yields null, an empty cache is
        /// installed and the callback still fires.
        /// </summary>
        private void Load()
        {
            using (new CheckTime("SLiveCacheLive.Load"))
            {
                try
                {
                    SLiveChannelCache cache = null;
                    using (FSStreamReader reader = new FSStreamReader(DB.PATH_DATA + SLIVE_LIVE_CACHE_FILE))
                    {
                        string json = reader.ReadToEnd();
                        cache = LiveTVUtil.DeserializeJson<SLiveChannelCache>(json);
                    }
                    if (cache == null)
                    {
                        //Create an empty cache.
                        cache = new SLiveChannelCache();
                    }
                    Cache = cache;

                    //Notify cache updated.
                    CacheUpdateCallback?.Invoke(HybridcastEvent.HYBRIDCAST_EVENT_SLIVE_CACHE_UPDATED);

                    FSLogger.DebugC("Live Channel Cache [Current MSO Source]: %s1", s1: FSLogger.GetEnumName(Cache?.MSOSource));

                    //Dump SLive channels.
                    FSLogger.DebugC("Live Channel Cache [Entry Count]: %d1", Cache?.Entry.Count ?? -1);
                    foreach (KeyValuePair<string, SLiveChannelInfo> entry in Cache?.Entry)
                    {
                        DumpSLiveChInfo(entry.Key, entry.Value);
                    }
                }
                catch (Exception e)
                {
                    FSLogger.ErrorC("Can't load slive cache file. Exception:%s1", s1: e.Message);
                }
            }
        }

        /// <summary>
        /// Serializes whatever Cache refers to at call time as one JSON line. Errors are logged and
        /// not rethrown.
        /// </summary>
        private void Save()
        {
            using (new CheckTime("SLiveCacheLive.Save"))
            {
                try
                {
                    using (FSStreamWriter writer = new FSStreamWriter(DB.PATH_DATA + SLIVE_LIVE_CACHE_FILE))
                    {
                        writer.WriteLine(JsonMap.Serialize(Cache));
                    }
                }
                catch (Exception e)
                {
                    FSLogger.ErrorC("Can't save slive cache file. Exception:%s1", s1: e.Message);
                }
            }
        }

        /// <summary>
        /// Logs every attribute of one provider channel next to the key chosen for it, one
        /// attribute per line.
        /// </summary>
        private static void DumpMsoChInfo(string key, LiveChannelAttribute chAttr)
        {
            FSLogger.DebugC("[Key] %s1", s1: key);
            FSLogger.DebugC("  - [ChannelName] %s1", s1: chAttr.ChannelName);
            FSLogger.DebugC("  - [ChannelNumber] %s1", s1: chAttr.ChannelNumber);
            FSLogger.DebugC("  - [Alias] %s1", s1: chAttr.Alias);
            FSLogger.DebugC("  - [DigitalFlag] %s1", s1: chAttr.DigitalFlag);
            FSLogger.DebugC("  - [DtvSystem] %s1", s1: chAttr.DtvSystem);
            FSLogger.DebugC("  - [Embed] %d1", (long)chAttr.Embed);
            FSLogger.DebugC("  - [Frequency] %s1", s1: chAttr.Frequency);
            FSLogger.DebugC("  - [GenreId] %s1", s1: chAttr.GenreId);
            FSLogger.DebugC("  - [GenreName] %s1", s1: chAttr.GenreName);
            FSLogger.DebugC("  - [IconUrl] %s1", s1: chAttr.IconUrl);
            FSLogger.DebugC("  - [Major] %d1", chAttr.Major);
            FSLogger.DebugC("  - [Minor] %d1", chAttr.Minor);
            FSLogger.DebugC("  - [Onid] %s1", s1: chAttr.Onid);
            FSLogger.DebugC("  - [ProgramSourceID] %s1", s1: chAttr.ProgramSourceID);
            FSLogger.DebugC("  - [Ptc] %s1", s1: chAttr.Ptc);
            FSLogger.DebugC("  - [QamFlag] %s1", s1: chAttr.QamFlag);
            FSLogger.DebugC("  - [Sid] %s1", s1: chAttr.Sid);
            FSLogger.DebugC("  - [Tsid] %s1", s1: chAttr.Tsid);
            FSLogger.DebugC("  - [UrlIndex] %s1", s1: chAttr.UrlIndex);
        }

        /// <summary>
        /// Logs one summary line per cached channel, followed by its program source ID and its icon
        /// URL.
        /// </summary>
        private static void DumpSLiveChInfo(string key, SLiveChannelInfo info)
        {
            FSLogger.DebugC("[Key] %s1   [Ch]   %d1-%d2 / SID:%s2/ %s3",
                info.Major, info.Minor, s1: key, s2: info.ServiceID, s3: info.ChannelName);
            FSLogger.DebugC("  - [ProgramSourceID]     %s1", s1: info.ProgramSourceID);
            FSLogger.DebugC("  - [IconUrl]     %s1", s1: info.IconUrl);
        }
    }
}
