/*
 * Keeps an in-memory dictionary of broadcast service data keyed by numeric service ID, fills it
 * from a tab-separated file on disk, and rebuilds it from the TV service navigation API on a
 * background thread. SyncCache is the single entry point for a rebuild. Config changes, power-on,
 * BPI scan completion and TV key status changes all call it, and it refuses to run until
 * Initialize has set the initialized flag. A rebuild replaces the dictionary wholesale under
 * cacheLock, writes it back to the file, then notifies weakly held listeners. autolock guards the
 * one sync thread and the request to run again, so overlapping requests collapse into at most one
 * extra rebuild.
 */
using System;
using System.Threading;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA2.BPI;
using Tizen.TV.Broadcast.TVService.Types;
using Tizen.TV.Broadcast.TVService.API.Interface;
using Tizen.TV.Broadcast.TVService;

using TVDataUtil = Tizen.TV.Broadcast.TVService.API.Interface.IServiceDataUtility;
using TVNavigation = Tizen.TV.Broadcast.TVService.API.Interface.IServiceNavigation;

using static Tizen.TV.Service.CoBA.Common.FSEventManager;
using static Tizen.TV.Service.CoBA.Common.FSSystemProperty;

namespace Tizen.TV.Service.CoBA.Core.Manager
{
    /// <summary>
    /// Implements the config, TV key, power and BPI listener interfaces so that Initialize can
    /// register this instance and every callback can funnel into SyncCache.
    /// </summary>
    internal class TVServiceCache : IConfigBoolListener,  IConfigIntListener, ITVKeyStatusListener, FSPowerManager.IListener, OnBPIListener
    {
        /// <summary>
        /// The file name is appended to DB.PATH_DATA for both reading and writing. Initialize also
        /// passes it with ".1" and ".2" suffixes to another service.
        /// </summary>
        const string SERVICE_LIST_CACHE = ".tvserviceCache";
        /// <summary>
        /// Stays null until the first successful load or build. It is never edited in place:
        /// LoadServiceListCache and SaveServiceListCache swap in a whole new dictionary under
        /// cacheLock, so readers see either the old set or the new one.
        /// </summary>
        Dictionary<ulong, ServiceData> serviceListCache = null;
        /// <summary>
        /// Non-null from the moment SyncCache creates a worker until SyncCacheFunc clears it. While
        /// it is set, further SyncCache calls only record a repeat request.
        /// </summary>
        Thread serviceListCacheThread = null;
        /// <summary>
        /// Guards serviceListCacheThread and registerSyncAgain together, so checking for a running
        /// worker and recording a repeat request happen as one step.
        /// </summary>
        object autolock = new object();
        /// <summary>
        /// Guards the serviceListCache reference and is held for the whole file write in
        /// SaveServiceListCache, so readers wait until a save finishes.
        /// </summary>
        object cacheLock = new object();
        /// <summary>
        /// Set when a sync is requested while a worker exists. The worker reads and clears it when
        /// it finishes, then runs one more sync, so several requests during one build cause only
        /// one extra rebuild.
        /// </summary>
        bool registerSyncAgain = false;

        /// <summary>
        /// OnBPIEvent reads this and clears it, so each time it is set true it allows one sync on
        /// media scan completion.
        /// </summary>
        public bool IsChannelSearchDone { get; set; }
        /// <summary>
        /// Reflects only the most recent SyncCache call that got past the initialized check: true
        /// if that call found TVS terminated and returned without syncing.
        /// </summary>
        public bool SyncCahceInTermination { get; private set; } = false;
        /// <summary>
        /// Set by Finish and by the finalizer. The worker's start-up delay loop polls it and ends
        /// early when it is set.
        /// </summary>
        bool escapeSyncCache = false;


        /// <summary>
        /// Kept in step with CFG_KEY_IS_CHANNEL_SEARCH_ACTIVE by the bool config callback. While
        /// true, SyncCache ignores every request that is not the first entry.
        /// </summary>
        public bool IsChannelSearchRunning { get; private set; } = false;
        /// <summary>
        /// Weak references let a listener be collected even if it never unregisters. Dead entries
        /// are skipped when notifying and pruned only in UnregisterEventHandler.
        /// </summary>
        List<WeakReference<IServiceListChangedListener>> listServiceListChangedNotify = new List<WeakReference<IServiceListChangedListener>>();
        object notifyListLock = new object();

        /// <summary>
        /// Created in Initialize; the finalizer removes the listener only if pm was ever created.
        /// </summary>
        FSPowerManager pm = null;


        /// <summary>
        /// Copies the current values into a new list while holding cacheLock, so callers can
        /// enumerate it while a rebuild swaps the dictionary. The ServiceData objects themselves
        /// are shared with the cache. Returns an empty list when the cache has not been loaded yet.
        /// </summary>
        public List<ServiceData> GetAllServiceData()
        {
            var ret = new List<ServiceData>();
            lock (cacheLock)
            {
                if (serviceListCache != null)
                {
                    foreach (var pair in serviceListCache)
                    {
                        ret.Add(pair.Value);
                    }
                }
            }

            return ret;
        }
        /// <summary>
        /// Looks up one entry by its decimal ID string and returns the cached object itself.
        /// Returns null when the cache is not loaded or the ID is absent.
        /// </summary>
        public ServiceData GetServiceData(string serviceID)
        {
            lock (cacheLock)
            {
                if (serviceListCache != null)
                {
                    ulong serviceIDLong;
                    // The parse result is ignored. An unparsable string such as "abc" leaves
                    // serviceIDLong at 0, so the lookup is for key 0.
                    ulong.TryParse(serviceID, global::System.Globalization.NumberStyles.Any, global::System.Globalization.CultureInfo.InvariantCulture, out serviceIDLong);
                    if (serviceListCache.ContainsKey(serviceIDLong))
                    {
                        FSLogger.DebugC("Service Data was found. {0}", serviceID);
                        return serviceListCache[serviceIDLong];
                    }
                    else
                    {
                        FSLogger.DebugC("Service Data was NOT found. {0}", serviceID);
                    }
                }
            }
            // returns null when failure
            return null;
        }

        /// <summary>
        /// Counts every cached entry whose channel type is not DataCast. For example, five entries
        /// with two DataCast ones give 3. Returns 0 when the cache is not loaded.
        /// NotifyServiceListChanged reports this count as LiveTVServiceCount, and the power-on
        /// handler uses it.
        /// </summary>
        public int GetRFChannelCount()
        {
            int count = 0;
            lock (cacheLock)
            {
                if (serviceListCache != null)
                {
                    foreach (var pair in serviceListCache)
                    {
                        if (pair.Value.GetChannelType() != ChannelType.DataCast)
                            ++count;
                    }
                }
            }
            FSLogger.DebugC("channel count : {0}", count);
            return count;
        }

        /// <summary>
        /// The complement of GetRFChannelCount: it counts only DataCast entries, so the two counts
        /// always add up to the size of the cache at the moment each was taken.
        /// </summary>
        internal int GetVirtualServiceCount()
        {
            int count = 0;
            lock (cacheLock)
            {
                if (serviceListCache != null)
                {
                    foreach (var pair in serviceListCache)
                    {
                        if (pair.Value.GetChannelType() == ChannelType.DataCast)
                            count++;
                    }
                }
            }
            FSLogger.DebugC("channel count : {0}", count);
            return count;
        }

        /// <summary>
        /// Returns the ID of the first entry found while enumerating the dictionary. With
        /// isSourceRF true it looks for any non-DataCast type, otherwise for DataCast. It returns 0
        /// when the cache is null or nothing matches, so callers cannot tell "no service" apart
        /// from a real ID 0.
        /// </summary>
        public ulong GetFirstServiceIDFromCache(bool isSourceRF)
        {
            ulong itemToRet = 0;
            lock (cacheLock)
            {
                if (serviceListCache != null)
                {
                    foreach (var item in serviceListCache.Values)
                    {
                        var channelType = item.GetChannelType();
                        if (isSourceRF)
                        {
                            if (channelType != ChannelType.DataCast)
                            {
                                itemToRet = item.GetServiceId();
                                break;
                            }
                        }
                        else
                        {
                            if (channelType == ChannelType.DataCast)
                            {
                                itemToRet = item.GetServiceId();
                                break;
                            }
                        }
                    }
                }
            }
            return itemToRet;
        }

        /// <summary>
        /// Starts at most one background rebuild at a time. The gates, in order, are: not
        /// initialized, TVS terminated, a worker already exists (the request is recorded in
        /// registerSyncAgain), and channel search running without firstEntry. Only firstEntry loads
        /// the file cache first. syncDelayTime is in seconds and delays the build, not the file
        /// load.
        /// </summary>
        internal void SyncCache(bool firstEntry, int syncDelayTime = 0)
        {
            if (!initialized)
            {
                FSLogger.ErrorC("Invalid requestment. Need to initialize at first.");
                return;
            }
            lock (autolock)
            {

                FSLogger.InfoC("Try to load ServiceListCache: firstEntry ({0}), IsChannelSearchRunning ({1})", (firstEntry) ? "T" : "F", IsChannelSearchRunning ? "T" : "F");
                // A fresh service utility is created on every call only to ask whether TVS has
                // terminated. No rebuild starts in that case, and no repeat is recorded.
                var api = TVServiceAPI.Instance().CreateServiceUtility();
                bool isTvsTerminated = false;
                api.IsTvsTerminated(ref isTvsTerminated);
                if (isTvsTerminated)
                {
                    FSLogger.DebugC("TVS is terminated");
                    SyncCahceInTermination = true;
                    return;
                }
                // Cleared on every call that gets past the termination check, including calls that
                // then return because a worker exists or a scan is running.
                SyncCahceInTermination = false;
                if (serviceListCacheThread != null)
                {
                    FSLogger.WarningC("ServiceListCacheThread is already running - register sync. request.");
                    registerSyncAgain = true;
                    return;
                }

                // A skipped request is not recorded. The bool config callback starts a sync itself
                // when the search flag goes from true to false.
                if (!firstEntry && IsChannelSearchRunning)
                {
                    FSLogger.ErrorC("Channel scan is running. Don't sync service list cache. SyncCache will be started after channel scan");
                    return; // service list will be sync'ed after channel scan complete.
                }

                // The worker runs outside autolock. Loading the file first means readers have the
                // last saved list during the delay and the wait for TVS that follow.
                serviceListCacheThread = new Thread(() =>
                {
                    FSThread.SetName("TVSvcCache");
                    if (firstEntry)
                    {
                        LoadServiceListCache();
                    }

                    //to prevent to call TVS interface before tvs ready
                    if (syncDelayTime > 0)
                    {
                        var startTime = FSLogger.CurrentTime();
                        // The deadline multiplies seconds by 1000 * 1000 to match the CurrentTime
                        // units, so the 60 passed by Initialize becomes 60,000,000. The loop
                        // sleeps in one-second steps, so it sees escapeSyncCache within about a
                        // second.
                        while (FSLogger.CurrentTime() - startTime < syncDelayTime * 1000 * 1000 && !escapeSyncCache)
                            Thread.Sleep(1000);
                        // On escape the worker returns before SyncCacheFunc, so nothing is
                        // rebuilt, listeners are not notified, and the worker field is not cleared
                        // here.
                        if (escapeSyncCache)
                            return;
                    }

                    SyncCacheFunc(firstEntry);
                });
                serviceListCacheThread.IsBackground = true;
                serviceListCacheThread.Start();
            }
        }

        /// <summary>
        /// The parameter is typed object and cast back to bool below, so callers must pass a bool.
        /// </summary>
        void SyncCacheFunc(object firstEntry)
        {
            FSLogger.InfoC("Start to wait for TVService ready.");
            var tvsReadyLockFile = "/run/tvs_ready";
            bool isTvsReady = false;
            // Polls for the /run/tvs_ready file up to 60 times with one-second sleeps, about a
            // minute at most. It builds anyway after the last try. An iteration that throws skips
            // its sleep and goes straight to the next try.
            for (int i = 0; i < 60; i++)
            {
                try
                {
                    isTvsReady = File.Exists(tvsReadyLockFile);
                    FSLogger.InfoC("isTvsReady {0}", isTvsReady ? "T" : "F");
                    if (isTvsReady)
                        break;

                    Thread.Sleep(1000); // 1 Seconds
                }
                catch (Exception e)
                {
                    FSLogger.ErrorC("Can't check {0} {1}", tvsReadyLockFile, e.Message);
                }
            }

            // The extra wait applies only to the first entry. TizenLite devices wait 7 seconds and
            // others wait 5, as the inline comments note.
            if ((bool)firstEntry)
            {
                FSLogger.InfoC("Wait for addtional seconds.");
                if (IsTizenLite)
                {
                    Thread.Sleep(7000); // 7 Seconds - for sync. CAS handler status
                }
                else
                {
                    Thread.Sleep(5000); // 5 Seconds - for sync. CAS handler status
                }
            }

            FSLogger.InfoC("TVService is ready.");

            // Build the ServiceListCache and aync
            BuildServiceListCache();
            bool doAgain = false;
            // Reading the repeat flag and clearing the worker field happen in one locked step. A
            // request that arrives earlier is captured in doAgain, and one that arrives later
            // finds no worker and starts its own, so no request is lost between the two.
            lock (autolock)
            {
                doAgain = registerSyncAgain;
                serviceListCacheThread = null;
                registerSyncAgain = false;
            }
            FSLogger.InfoC("Complete to sync ServiceListCache.");

            int cnt = 0;
            // The count is taken under cacheLock because another sync may swap the dictionary at
            // any time after the worker field was cleared.
            lock (cacheLock)
            {
                cnt = serviceListCache != null ? serviceListCache.Count : 0;
            }

            // Listeners are notified after every completed build, even when the build failed and
            // the cache was not replaced.
            NotifyServiceListChanged(cnt);

            // Do the cache sync once more if the real demand comes after sync is started.
            if (doAgain)
            {
                FSLogger.InfoC("try to sync tvservices again");
                SyncCache(false);
            }
        }

        /// <summary>
        /// Reads the file format written by SaveServiceListCache: a count line, then that many
        /// lines of tab-separated ID, major, minor, channel type as an int, and name. For example,
        /// "1001\t7\t1\t3\tNews" becomes ID 1001, major 7, minor 1, type 3, name "News". The cache
        /// is replaced only after the whole file is read. A missing file, an unparsable count or a
        /// read exception leaves the previous cache untouched.
        /// </summary>
        void LoadServiceListCache()
        {
            FSLogger.DebugC("Load ServiceList Cache - BEGIN");
            try
            {
                Dictionary<ulong, ServiceData> cache = new Dictionary<ulong, ServiceData>();
                // The new dictionary is built apart from the live cache and swapped in only at the
                // end, so readers never see a half-loaded list.
                cache.Clear();
                using (FSStreamReader fsReader = new FSStreamReader(DB.PATH_DATA + SERVICE_LIST_CACHE))
                {
                    string line = fsReader.ReadLine();
                    int count;
                    if (!int.TryParse(line, global::System.Globalization.NumberStyles.Any, global::System.Globalization.CultureInfo.InvariantCulture, out count))
                    {
                        FSLogger.DebugC("Cannot parse DATA Count ---> return!!!");
                        return;
                    }
                    FSLogger.DebugC("File cache entries: {0}", count);
                    for (int i = 0; i < count; ++i)
                    {
                        var cacheEntry = fsReader.ReadLine();
                        // An empty line, or a null when the file has fewer lines than the count
                        // says, still uses up one of the counted iterations.
                        if (string.IsNullOrEmpty(cacheEntry))
                        {
                            FSLogger.DebugC("entry is null or empty");
                            continue;
                        }

                        // Only the first five fields are used, so a line with extra tabs keeps
                        // just the text before the next tab as its name.
                        var items = cacheEntry.Split(new char[] { '\t' });

                        try
                        {
                            ServiceData item = new ServiceData();
                            item.SetServiceId(ulong.Parse(items[0], global::System.Globalization.NumberStyles.Any, global::System.Globalization.CultureInfo.InvariantCulture));
                            item.SetMajor(ushort.Parse(items[1], global::System.Globalization.NumberStyles.Any, global::System.Globalization.CultureInfo.InvariantCulture));
                            item.SetMinor(int.Parse(items[2], global::System.Globalization.NumberStyles.Any, global::System.Globalization.CultureInfo.InvariantCulture));
                            item.SetChannelType((Broadcast.TVService.Types.ChannelType)int.Parse(items[3], global::System.Globalization.NumberStyles.Any, global::System.Globalization.CultureInfo.InvariantCulture));
                            item.SetServiceName(items[4]);
                            cache.Add(item.GetServiceId(), item);
                        }
                        catch (Exception)
                        {
                            FSLogger.ErrorC("Cache entry was corrupted.");
                            continue;
                        }
                    }
                }
                lock (cacheLock)
                {
                    serviceListCache = cache;
                }
            }
            catch (Exception e)
            {
                FSLogger.Error(e);
            }
            FSLogger.DebugC("Load ServiceList Cache - END");
        }

        /// <summary>
        /// Rebuilds the cache from TVS for the current TV mode. If the mode cannot be read, or the
        /// mode is a tvkey channel-list mode, it saves an empty cache. Otherwise it queries each
        /// channel type in turn, replaces names with the menu-language name where one exists, and
        /// saves the result. An exception before the save is only logged, so the old cache and file
        /// stay as they were.
        /// </summary>
        void BuildServiceListCache()
        {
            try
            {
                FSLogger.DebugC("Build ServiceListCache BEGIN");
                Dictionary<ulong, ServiceData> newCache = new Dictionary<ulong, ServiceData>();
                newCache.Clear();

                TvMode curTvMode;
                if (!Singleton<TvModeCache>.GetInstance().GetTvMode(out curTvMode))
                {
                    FSLogger.ErrorC("Failed to get current TvMode. Clear ServiceListCache");
                    // Saving an empty dictionary clears both the in-memory cache and the file, so
                    // every count reads 0 afterwards.
                    SaveServiceListCache(newCache);
                    return;
                }

                FSLogger.InfoC("[Current TVMode] AntennaMode {0}, ServieMode {1}", curTvMode.antennaMode, curTvMode.serviceMode);
                if (Singleton<TVKeyManager>.GetInstance().CheckTVKeyChannelList(curTvMode))
                {
                    FSLogger.InfoC("curTvMode({0}, {1}) is tvkey tvmode", curTvMode.antennaMode, curTvMode.serviceMode);
                    SaveServiceListCache(newCache);
                    return;
                }

                // Types are queried and added in this order, so if two types return the same
                // service ID, the entry from the earlier type is kept and the later Add is
                // rejected.
                List<ChannelType> typeList = new List<ChannelType>()
                {
                    ChannelType.Satellite,
                    ChannelType.Ip,
                    ChannelType.Hybrid,
                    ChannelType.Dvbt,
                    ChannelType.DvbC,
                    ChannelType.DataCast
                };

                bool is3rdSAvailable;
                // The value read for CFG_KEY_IS_3RD_SATELLITE_AVAILABLE decides whether
                // XsatSatellite is queried as well.
                FSConfigAdapter.GetInstance().GetConfigBool(FSConfigAdapter.BoolKey.CFG_KEY_IS_3RD_SATELLITE_AVAILABLE, out is3rdSAvailable);
                if (is3rdSAvailable)
                    typeList.Add(ChannelType.XsatSatellite);

                // Both TVS handles are disposed when the loop ends, including when an exception
                // leaves it.
                using (TVNavigation tvNavi = TVServiceAPI.Instance().CreateServiceNavigation(Profile.Main))
                {
                    using (TVDataUtil serviceDataUtility = TVServiceAPI.Instance().CreateServiceDataUtility(Profile.Main, 0))
                    {
                        Broadcast.TVService.Types.LanguageCode languageCode;
                        // The return value is not checked. GetLanguageCode always returns true and
                        // falls back to ENG.
                        GetLanguageCode(out languageCode);

                        foreach (var channelType in typeList)
                        {
                            CriteriaHelper criteria = CreateTVSCriteria(channelType);
                            List<ServiceData> serviceDataList = new List<ServiceData>();
                            tvNavi.GetServiceList(criteria, serviceDataList, curTvMode);

                            // When NumberOfTuner is 0, a non-empty list for any non-DataCast type
                            // is dropped whole. DataCast lists are kept whatever the tuner count.
                            if ((FSSystemProperty.NumberOfTuner == 0)
                                 && (serviceDataList.Count != 0)
                                 && (channelType != ChannelType.DataCast))
                            {
                                FSLogger.ErrorC("The number of tuner is 0. Channel Type: {0}. But serviceDataList is not 0 but {1}"
                                    , FSLogger.GetEnumName(channelType), serviceDataList.Count);
                                continue;
                            }

                            foreach (var sd in serviceDataList)
                            {
                                try
                                {
                                    string name = "";
                                    // When no localized name is available, the name already in the
                                    // ServiceData from GetServiceList is kept.
                                    if (serviceDataUtility.GetMultilanguageServiceName(sd, ref name, languageCode))
                                    {
                                        sd.SetServiceName(name);
                                    }
                                    else
                                    {
                                        FSLogger.ErrorC("serviceDataUtility.GetMultilanguageServiceName return false. Use ServiceData.GetServiceName()");
                                    }
                                    FSLogger.InfoC("Add ServiceList Cache [{0}, {1}, {2}-{3}, {4}]", sd.GetServiceId(), FSLogger.GetEnumName(sd.GetChannelType()), sd.GetMajor(), sd.GetMinor(), sd.GetServiceName().Trim('\0').Trim());
                                    // Add throws on a duplicate ID. The catch below drops only
                                    // that service, so one bad entry does not stop the remaining
                                    // services or types.
                                    newCache.Add(sd.GetServiceId(), sd);
                                }
                                catch (Exception ee)
                                {
                                    FSLogger.ErrorC("Can't add service data to cache. {0}", ee.Message);
                                }
                            }
                        }
                    }
                }

                SaveServiceListCache(newCache);
                FSLogger.ErrorC("Build ServiceListCache END. [{0}]", newCache.Count);
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
        }

        /// <summary>
        /// Swaps the in-memory cache first, then overwrites the file while still holding cacheLock.
        /// If the write fails, memory holds the new list but the file keeps the old one, which is
        /// what the next first-entry load will read.
        /// </summary>
        void SaveServiceListCache(Dictionary<ulong, ServiceData> newCache)
        {
            lock (cacheLock)
            {
                FSLogger.DebugC("Save ServiceList Cache - BEGIN");
                serviceListCache = newCache;
                try
                {
                    using (FSStreamWriter fsw = new FSStreamWriter(DB.PATH_DATA + SERVICE_LIST_CACHE))
                    {
                        // The count line is written before the entries so LoadServiceListCache
                        // knows how many lines to read.
                        fsw.WriteLine(serviceListCache.Count.ToString());
                        foreach (KeyValuePair<ulong, ServiceData> item in serviceListCache)
                        {
                            var svcData = item.Value;
                            // Names are stripped of NUL characters and surrounding whitespace
                            // before writing, so after a reload the names are the trimmed form of
                            // what TVS returned.
                            fsw.WriteLine($"{svcData.GetServiceId()}\t{svcData.GetMajor()}\t{svcData.GetMinor()}\t{(int)svcData.GetChannelType()}\t{svcData.GetServiceName().Trim('\0').Trim()}");
                        }
                    }
                }
                catch (Exception e)
                {
                    FSLogger.ErrorC("Can't save service list cache. Exception{0}", e.Message);
                }
                FSLogger.DebugC("Save ServiceList Cache - END - Service Count {0}", serviceListCache.Count);
            }
        }
        /// <summary>
        /// True from the moment SyncCache creates a worker until SyncCacheFunc clears the field
        /// under the same lock.
        /// </summary>
        public bool IsTVSCacheThreadRunning()
        {
            lock (autolock)
            {
                return (serviceListCacheThread != null);
            }
        }

        /// <summary>
        /// Maps the menu locale string to a TVS LanguageCode by exact match, including the ".utf8"
        /// suffix. Several locales share one code, for example "en_GB.utf8" and "en_US.utf8" both
        /// give ENG. Any unlisted string, such as "de_AT.utf8", falls to the default ENG. It always
        /// returns true, so the initial Undefined value never reaches the caller.
        /// </summary>
        bool GetLanguageCode(out Broadcast.TVService.Types.LanguageCode languageCode)
        {
            languageCode = Broadcast.TVService.Types.LanguageCode.Undefined;
            string strLanguageCode = Singleton<MenuLanguageUtil>.GetInstance().MenuLanguage();

            switch (strLanguageCode)
            {
                case "ko_KR.utf8":
                    languageCode = Broadcast.TVService.Types.LanguageCode.KOR;
                    break;
                case "en_GB.utf8":
                case "en_US.utf8":
                    languageCode = Broadcast.TVService.Types.LanguageCode.ENG;
                    break;
                case "fr_CA.utf8":
                case "fr_FR.utf8":
                    languageCode = Broadcast.TVService.Types.LanguageCode.FRA;
                    break;
                case "es_ES.utf8":
                case "es_MX.utf8":
                    languageCode = Broadcast.TVService.Types.LanguageCode.SPA;
                    break;
                case "pt_PT.utf8":
                case "pt_BR.utf8":
                    languageCode = Broadcast.TVService.Types.LanguageCode.POR;
                    break;
                case "sq_AL.utf8":
                    languageCode = Broadcast.TVService.Types.LanguageCode.ALB;
                    break;
                case "az_AZ.utf8":
                    languageCode = Broadcast.TVService.Types.LanguageCode.AZE;
                    break;
                case "bs_BA.utf8":
                    languageCode = Broadcast.TVService.Types.LanguageCode.BOS;
                    break;
                case "bg_BG.utf8":
                    languageCode = Broadcast.TVService.Types.LanguageCode.BUL;
                    break;
                case "hr_HR.utf8":
                    languageCode = Broadcast.TVService.Types.LanguageCode.HRV;
                    break;
                case "cs_CZ.utf8":
                    languageCode = Broadcast.TVService.Types.LanguageCode.CZE;
                    break;
                case "da_DK.utf8":
                    languageCode = Broadcast.TVService.Types.LanguageCode.DAN;
                    break;
                case "nl_NL.utf8":
                    languageCode = Broadcast.TVService.Types.LanguageCode.DUT;
                    break;
                case "et_EE.utf8":
                    languageCode = Broadcast.TVService.Types.LanguageCode.EST;
                    break;
                case "fi_FI.utf8":
                    languageCode = Broadcast.TVService.Types.LanguageCode.FIN;
                    break;
                case "de_DE.utf8":
                    languageCode = Broadcast.TVService.Types.LanguageCode.DEU;
                    break;
                case "el_GR.utf8":
                    languageCode = Broadcast.TVService.Types.LanguageCode.GRE;
                    break;
                case "hu_HU.utf8":
                    languageCode = Broadcast.TVService.Types.LanguageCode.HUN;
                    break;
                case "it_IT.utf8":
                    languageCode = Broadcast.TVService.Types.LanguageCode.ITA;
                    break;
                case "kk_KZ.utf8":
                    languageCode = Broadcast.TVService.Types.LanguageCode.KAZ;
                    break;
                case "lv_LV.utf8":
                    languageCode = Broadcast.TVService.Types.LanguageCode.LAV;
                    break;
                case "nn_NO.utf8":
                    languageCode = Broadcast.TVService.Types.LanguageCode.NOR;
                    break;
                case "pl_PL.utf8":
                    languageCode = Broadcast.TVService.Types.LanguageCode.POL;
                    break;
                case "ro_RO.utf8":
                    languageCode = Broadcast.TVService.Types.LanguageCode.RUM;
                    break;
                case "ru_RU.utf8":
                    languageCode = Broadcast.TVService.Types.LanguageCode.RUS;
                    break;
                case "sr_RS.utf8":
                    languageCode = Broadcast.TVService.Types.LanguageCode.SRP;
                    break;
                case "sk_SK.utf8":
                    languageCode = Broadcast.TVService.Types.LanguageCode.SLK;
                    break;
                case "sl_SI.utf8":
                    languageCode = Broadcast.TVService.Types.LanguageCode.SLV;
                    break;
                case "uk_UA.utf8":
                    languageCode = Broadcast.TVService.Types.LanguageCode.UKR;
                    break;
                case "uz_UZ.utf8":
                    languageCode = Broadcast.TVService.Types.LanguageCode.UZB;
                    break;
                case "zh_CN.utf8":
                case "zh_HK.utf8":
                case "zh_TW.utf8":
                    languageCode = Broadcast.TVService.Types.LanguageCode.CHI;
                    break;
                case "th_TH.utf8":
                    languageCode = Broadcast.TVService.Types.LanguageCode.THA;
                    break;
                case "ar_AE.utf8":
                    languageCode = Broadcast.TVService.Types.LanguageCode.ARA;
                    break;
                case "fa_IR.utf8":
                    languageCode = Broadcast.TVService.Types.LanguageCode.PER;
                    break;
                case "he_IL.utf8":
                    languageCode = Broadcast.TVService.Types.LanguageCode.HEB;
                    break;
                case "id_ID.utf8":
                    languageCode = Broadcast.TVService.Types.LanguageCode.IND;
                    break;
                case "ms_MA.utf8":
                case "ms_MY.utf8":
                    languageCode = Broadcast.TVService.Types.LanguageCode.MSA;
                    break;
                case "vi_VN.utf8":
                    languageCode = Broadcast.TVService.Types.LanguageCode.VIE;
                    break;
                case "as_IN.utf8":
                    languageCode = Broadcast.TVService.Types.LanguageCode.ASM;
                    break;
                case "bn_IN.utf8":
                    languageCode = Broadcast.TVService.Types.LanguageCode.BEN;
                    break;
                case "gu_IN.utf8":
                    languageCode = Broadcast.TVService.Types.LanguageCode.GUJ;
                    break;
                case "kok_IN.utf8":
                    languageCode = Broadcast.TVService.Types.LanguageCode.KAN;
                    break;
                case "ko_KO.utf8":
                    languageCode = Broadcast.TVService.Types.LanguageCode.KOK;
                    break;
                case "my_MY.utf8":
                    languageCode = Broadcast.TVService.Types.LanguageCode.MAL;
                    break;
                case "ma_MA.utf8":
                    languageCode = Broadcast.TVService.Types.LanguageCode.MAR;
                    break;
                case "or_OR.utf8":
                    languageCode = Broadcast.TVService.Types.LanguageCode.ORI;
                    break;
                case "pu_PU.utf8":
                    languageCode = Broadcast.TVService.Types.LanguageCode.PAN;
                    break;
                case "ta_IN.utf8":
                    languageCode = Broadcast.TVService.Types.LanguageCode.TAM;
                    break;
                case "te_IN.utf8":
                    languageCode = Broadcast.TVService.Types.LanguageCode.TEL;
                    break;
                case "ur_PK.utf8":
                    languageCode = Broadcast.TVService.Types.LanguageCode.URD;
                    break;
                case "af_ZA.utf8":
                    languageCode = Broadcast.TVService.Types.LanguageCode.AFR;
                    break;
                case "zu_ZA.utf8":
                    languageCode = Broadcast.TVService.Types.LanguageCode.ZUL;
                    break;
                case "sw_KE.utf8":
                    languageCode = Broadcast.TVService.Types.LanguageCode.SCA;
                    break;
                case "am_ET.utf8":
                    languageCode = Broadcast.TVService.Types.LanguageCode.AMH;
                    break;
                case "yo_NG.utf8":
                    languageCode = Broadcast.TVService.Types.LanguageCode.YOR;
                    break;
                case "ig_NG.utf8":
                    languageCode = Broadcast.TVService.Types.LanguageCode.IGB;
                    break;
                case "ha_NG.utf8":
                    languageCode = Broadcast.TVService.Types.LanguageCode.HAU;
                    break;
                case "xh_ZA.utf8":
                    languageCode = Broadcast.TVService.Types.LanguageCode.XHO;
                    break;
                case "mn.utf8":
                    languageCode = Broadcast.TVService.Types.LanguageCode.MON;
                    break;
                case "ja_JP.utf8":
                    languageCode = Broadcast.TVService.Types.LanguageCode.JPN;
                    break;
                case "ak_GH.utf8":
                case "ee_GH.utf8":
                    languageCode = Broadcast.TVService.Types.LanguageCode.DAG;
                    break;
                case "hi_IN.utf8":
                    languageCode = Broadcast.TVService.Types.LanguageCode.HIN;
                    break;
                case "ca_ES.utf8":
                    languageCode = Broadcast.TVService.Types.LanguageCode.CAT;
                    break;
                case "eu_ES.utf8":
                    languageCode = Broadcast.TVService.Types.LanguageCode.EUS;
                    break;
                case "ph_PH.utf8":
                    languageCode = Broadcast.TVService.Types.LanguageCode.FIL;
                    break;
                case "ga.utf8":
                    languageCode = Broadcast.TVService.Types.LanguageCode.GDH;
                    break;
                case "gl_ES.utf8":
                    languageCode = Broadcast.TVService.Types.LanguageCode.GLG;
                    break;
                case "ga_IE.utf8":
                    languageCode = Broadcast.TVService.Types.LanguageCode.IRI;
                    break;
                case "lt_LT.utf8":
                    languageCode = Broadcast.TVService.Types.LanguageCode.LIT;
                    break;
                case "mi_NZ.utf8":
                    languageCode = Broadcast.TVService.Types.LanguageCode.MAO;
                    break;
                case "mk_MK.utf8":
                    languageCode = Broadcast.TVService.Types.LanguageCode.MKD;
                    break;
                case "nr_ZA.utf8":
                    languageCode = Broadcast.TVService.Types.LanguageCode.NBL;
                    break;
                case "nos_ZA.utf8":
                    languageCode = Broadcast.TVService.Types.LanguageCode.NSO;
                    break;
                case "st_ZA.utf8":
                    languageCode = Broadcast.TVService.Types.LanguageCode.SOT;
                    break;
                case "tn_ZA.utf8":
                    languageCode = Broadcast.TVService.Types.LanguageCode.TSN;
                    break;
                case "ts_ZA.utf8":
                    languageCode = Broadcast.TVService.Types.LanguageCode.TSO;
                    break;
                case "ve_ZA.utf8":
                    languageCode = Broadcast.TVService.Types.LanguageCode.VEN;
                    break;
                case "cy_GB.utf8":
                    languageCode = Broadcast.TVService.Types.LanguageCode.CYM;
                    break;
                default:
                    languageCode = Broadcast.TVService.Types.LanguageCode.ENG;
                    FSLogger.InfoC("unhandled language, returning LanguageCode.ENG");
                    break;
            }
            FSLogger.InfoC("languageCode: {0}", (languageCode));
            return true;
        }
        #region Event Receiver
        /// <summary>
        /// The constructor does nothing. Initialize must be called before SyncCache will run or any
        /// listener is registered.
        /// </summary>
        public TVServiceCache()
        {
        }

        /// <summary>
        /// Runs on the finalizer thread. It stops any worker still in its start-up delay and
        /// removes every registration Initialize made, including the power listener if pm was
        /// created.
        /// </summary>
        ~TVServiceCache()
        {
            FSLogger.DebugC("Destructor");
            escapeSyncCache = true;
            FSConfigAdapter.GetInstance().UnregisterConfigBoolChanged(FSConfigAdapter.BoolKey.CFG_KEY_IS_CHANNEL_CHANGED, this);
            FSConfigAdapter.GetInstance().UnregisterConfigBoolChanged(FSConfigAdapter.BoolKey.CFG_KEY_IS_CHANNEL_SEARCH_ACTIVE, this);
            FSConfigAdapter.GetInstance().UnregisterConfigIntChanged(FSConfigAdapter.IntKey.CFG_KEY_NUM_VIRTUAL_SERVICE, this);
            Singleton<TVKeyManager>.GetInstance().UnregisterEventHandler(this);
            BPIFactory.GetInstance().UnregisterEvent(this);

            pm?.RemoveListener(this);
        }

        /// <summary>
        /// Only stops a worker that is still in its start-up delay. A build that has already
        /// started runs to completion.
        /// </summary>
        internal void Finish()
        {
            FSLogger.DebugC("Finish");
            escapeSyncCache = true;
        }

        #endregion

        /// <summary>
        /// Set once by Initialize and never reset. It gates SyncCache and is what UseCache reports.
        /// </summary>
        bool initialized = false;

        internal bool UseCache() => initialized;

        /// <summary>
        /// Sets the flag at once so a second call only logs an error. The rest runs on the thread
        /// pool: the optional service call, the first sync (file load, then a 60-second delay), and
        /// then all listener registrations. Because SyncCache only starts the worker, registrations
        /// follow right away rather than after the build.
        /// </summary>
        internal void Initialize()
        {
            if (initialized)
                FSLogger.ErrorC("already initialized");
            else
            {
                initialized = true;
                Task.Run(() =>
                {
                    using (new CheckTime("TVServiceCache Initialize"))
                    {
                        if (Singleton<ServiceManager>.GetInstance().IsServiceReady("no_delete_on_smarthub_reset"))
                        {
                            Singleton<ServiceManager>.GetInstance().InvokeService("no_delete_on_smarthub_reset", new Dictionary<string, string> { { "0", SERVICE_LIST_CACHE + ".1" } , {"1", SERVICE_LIST_CACHE + ".2"} });
                        }

                        // The first-entry sync loads the saved file immediately, then waits 60
                        // seconds before asking TVS, so events registered just below can queue
                        // repeat requests meanwhile.
                        SyncCache(true, 60);

                        FSConfigAdapter.GetInstance().RegisterConfigBoolChanged(FSConfigAdapter.BoolKey.CFG_KEY_IS_CHANNEL_CHANGED, this);
                        FSConfigAdapter.GetInstance().RegisterConfigBoolChanged(FSConfigAdapter.BoolKey.CFG_KEY_IS_CHANNEL_SEARCH_ACTIVE, this);
                        FSConfigAdapter.GetInstance().RegisterConfigIntChanged(FSConfigAdapter.IntKey.CFG_KEY_NUM_VIRTUAL_SERVICE, this);
                        BPIFactory.GetInstance().RegisterEvent(this);

                        pm = new FSPowerManager();
                        // Listener registrations come after the first SyncCache, so events before
                        // this point do not trigger syncs.
                        pm?.SetListener(this);
                        Singleton<TVKeyManager>.GetInstance().RegisterEventHandler(this);
                    }
                });
            }
        }

        #region EVENT HANDLER
        /// <summary>
        /// Registering the same handler twice adds two references, and it is then notified twice
        /// per rebuild until unregistered.
        /// </summary>
        internal void RegisterEventHandler(IServiceListChangedListener handler)
        {
            lock (notifyListLock)
            {
                listServiceListChangedNotify.Add(new WeakReference<IServiceListChangedListener>(handler));
                FSLogger.DebugC($"RegisterEventHandler {handler} Total : {listServiceListChangedNotify.Count}");
            }
        }

        /// <summary>
        /// Removes every reference to the handler in one call, then prunes collected targets, so
        /// the list also shrinks when handlers vanish without unregistering.
        /// </summary>
        internal void UnregisterEventHandler(IServiceListChangedListener handler)
        {
            lock (notifyListLock)
            {
                // remove dead or equal with parameter
                listServiceListChangedNotify.RemoveAll(item => item.Get() == handler);
                listServiceListChangedNotify.RemoveAll(item => item.Get() == null);
                FSLogger.DebugC($"UnregisterEventHandler {handler} Total : {listServiceListChangedNotify.Count}");
            }
        }

        /// <summary>
        /// Takes the total count from the caller and recounts the RF services from the live cache.
        /// The live listeners are copied under notifyListLock and the events sent after releasing
        /// it, so a listener that registers or unregisters during its callback cannot deadlock on
        /// this lock. Each listener gets its own high-priority Send sharing one event-args object.
        /// </summary>
        void NotifyServiceListChanged(int serviceListCount)
        {
            var eventArgs = new ServiceListChangedEventArgs();
            eventArgs.TotalServiceData = serviceListCount;
            eventArgs.LiveTVServiceCount = GetRFChannelCount();

            List<IServiceListChangedListener> listeners = new List<IServiceListChangedListener>();
            lock (notifyListLock)
            {
                foreach (var item in listServiceListChangedNotify)
                {
                    IServiceListChangedListener listener;
                    item.TryGetTarget(out listener);
                    if (listener != null)
                    {
                        listeners.Add(listener);
                    }
                }
            }

            using (new CheckTime($"Notifying ServiceListChanged Event [TotalServiceData = {serviceListCount}]"))
            {
                foreach (var listener in listeners)
                {
                    Send<object>(o => listener.OnServiceListChanged(eventArgs), null, FSEventManager.Priority.High);
                }
            }
        }
        /// <summary>
        /// Only EVENT_MEDIA_SCAN_COMPLETE is handled, and only while IsChannelSearchDone is true.
        /// Clearing the flag before SyncCache means a repeated scan-complete event does not sync
        /// again until the flag is set anew.
        /// </summary>
        public void OnBPIEvent(BPIEvent e)
        {
            FSLogger.DebugC("[Event Received] {0}", e);
            switch (e)
            {
                case BPIEvent.EVENT_MEDIA_SCAN_COMPLETE:
                    if (IsChannelSearchDone)
                    {
                        FSLogger.ErrorC("Sync TVService Cache. {0}, isChannelSearchDone {1}", e, IsChannelSearchDone ? "T" : "F");
                        IsChannelSearchDone = false;
                        SyncCache(false);
                    }
                    break;
            }
        }

        /// <summary>
        /// On each transition to On, a new thread checks whether TVPlus, RF channel and Mbr STB
        /// counts are all zero and syncs only then, so a populated cache is not rebuilt on every
        /// power-on. Unlike the sync worker, this thread is not marked as background.
        /// </summary>
        void FSPowerManager.IListener.OnPowerChange(FSPowerManager.State current, FSPowerManager.State previous)
        {
            if (current == FSPowerManager.State.On)
            {
                var t = new Thread(() =>
                {
                    FSThread.SetName("TVS.SyncCache");

                    int num_of_virtual_service;
                    FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.CFG_KEY_NUM_VIRTUAL_SERVICE, out num_of_virtual_service);

                    int num_of_channels = GetRFChannelCount();
                    int num_of_STB = MbrSTBCount();
                    FSLogger.ErrorC("TVPlus {0} RF {1}, Mbr STB {2}", num_of_virtual_service, num_of_channels, num_of_STB);

                    if ((num_of_virtual_service == 0)
                        && (num_of_channels == 0)
                        && (num_of_STB == 0))
                    {
                        SyncCache(false);
                    }
                });
                t.Start();
            }
        }

        /// <summary>
        /// Search active going from true to false triggers a sync. Any other transition only
        /// records the new value. CFG_KEY_IS_CHANNEL_CHANGED triggers a sync only when it becomes
        /// true.
        /// </summary>
        void IConfigBoolListener.OnChange(FSConfigAdapter.BoolKey key, bool changedValue)
        {
            FSLogger.InfoC("OnVConfChangedBool {0} => {1}", key, (changedValue) ? "T" : "F");
            switch (key)
            {
                case FSConfigAdapter.BoolKey.CFG_KEY_IS_CHANNEL_SEARCH_ACTIVE:
                    {
                        if (IsChannelSearchRunning && changedValue == false)
                        {
                            FSLogger.ErrorC("Sync TVService cache because of ChannelSearchActivate");
                            // The flag is cleared before SyncCache is called, otherwise
                            // SyncCache's scan-running guard would reject this non-first-entry
                            // request.
                            IsChannelSearchRunning = changedValue;
                            SyncCache(false, 0);
                        }
                        else
                        {
                            IsChannelSearchRunning = changedValue;
                            FSLogger.ErrorC("IsChannelSearchRunning: {0}", IsChannelSearchRunning ? "T" : "F");
                        }
                        break;
                    }
                case FSConfigAdapter.BoolKey.CFG_KEY_IS_CHANNEL_CHANGED:
                    {
                        if(changedValue == true)
                        {
                            FSLogger.ErrorC("Sync TVService cache because of ModifyChannelInfo");
                            SyncCache(false, 0);
                        }
                        break;
                    }
            }
        }
        /// <summary>
        /// Any change to CFG_KEY_NUM_VIRTUAL_SERVICE triggers a sync, whatever the new value.
        /// </summary>
        void IConfigIntListener.OnChange(FSConfigAdapter.IntKey key, int changedValue)
        {
            FSLogger.InfoC("OnVConfChangedInt {0} => {1}", key, changedValue);
            if (key == FSConfigAdapter.IntKey.CFG_KEY_NUM_VIRTUAL_SERVICE)
            {
                FSLogger.ErrorC("Sync TVService cache because of NumOfVirtualService");
                SyncCache(false, 0);
            }
        }

        /// <summary>
        /// Syncs on every status change, whether the TV key was enabled or disabled, because
        /// BuildServiceListCache saves an empty list while the current mode is a tvkey channel-list
        /// mode.
        /// </summary>
        void ITVKeyStatusListener.OnTVKeyStatusChanged(bool isEnabled)
        {
            FSLogger.ErrorC("Sync TVService cache because of TVKeyStatusChanged");
            SyncCache(false, 0);
        }
        #endregion

        #region Criteria helper
        /// <summary>
        /// Builds a TVS query that fetches ID, type, numbers and hidden flag, sorted by Major. The
        /// default channel type (ChannelType)(-1) means no type filter, and a null serviceID means
        /// no ID filter. The ID is parsed with ulong.Parse, so a non-numeric string throws here,
        /// unlike GetServiceData.
        /// </summary>
        public static CriteriaHelper CreateTVSCriteria(ChannelType channelType = (ChannelType)(-1), string serviceID = null)
        {
            CriteriaHelper criteria = new CriteriaHelper();
            criteria.Fetch(CriteriaItemEnum.ServiceId);
            criteria.Fetch(CriteriaItemEnum.ServiceType);
            criteria.Fetch(CriteriaItemEnum.Major);
            criteria.Fetch(CriteriaItemEnum.Minor);
            criteria.Fetch(CriteriaItemEnum.ChannelType);
            criteria.Fetch(CriteriaItemEnum.LCN);
            criteria.Fetch(CriteriaItemEnum.LCNV2);
            criteria.Fetch(CriteriaItemEnum.HiddenChannel);

            if (channelType != (ChannelType)(-1))
            {
                criteria.Where(CriteriaItemEnum.ChannelType, (int)channelType);
            }
            if (serviceID != null)
            {
                criteria.Where(CriteriaItemEnum.ServiceId, ulong.Parse(serviceID, global::System.Globalization.NumberStyles.Any, global::System.Globalization.CultureInfo.InvariantCulture));
            }
            criteria.OrderBy(CriteriaItemEnum.Major);
            return criteria;
        }

        /// <summary>
        /// Counts the current sources whose Mbr activity mode is None or STBHTS. OnPowerChange uses
        /// the count as one of its three all-zero conditions.
        /// </summary>
        int MbrSTBCount()
        {
            int count = 0;
            Dictionary<string, SourceInfo> sourceInfoList;
            SourceManager.GetInstance().GetCurrentSourceInfoList(out sourceInfoList);

            foreach (var item in sourceInfoList)
            {
                if (item.Value.MbrActivityMode == SourceMbrActivityMode.None
                    || item.Value.MbrActivityMode == SourceMbrActivityMode.STBHTS)
                    ++count;
            }
            return count;
        }

        #endregion
    }
}
