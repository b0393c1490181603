/*
 * Keeps the ordered list of section component IDs for the Home "Recent" row and returns it through
 * GetItems. The constructor registers listeners for disclaimer, preview content, config keys,
 * service list, source list and Hybridcast events, loads the last saved list from a cache file,
 * and starts a first background build. When a listener sees a relevant change it calls Rebuild,
 * which restarts a short timer so that bursts of events lead to one build; OnTimer then runs
 * BindLayer on a background thread, and a request that arrives mid-build sets a retry flag.
 * BindLayer recomputes recentSections under recentSectionsLock from disclaimer state, TV Plus
 * support, channel and cable box counts and preview data. It then saves the list to the cache file
 * and posts the callback through FSEventManager; Dispose unregisters the listeners.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Tizen.TV.Broadcast.Hybridcast;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.BPI.Library;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.Service.CoBA.Core.Util;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    /// <summary>
    /// A ComponentCache whose items are the Recent row's section IDs; it implements ITimer so the
    /// rebuild timer can call back into OnTimer.
    /// </summary>
    public class CompCacheRecentRow : ComponentCache, IDisposable, IContentStatusListener, Tizen.TV.Service.CoBA.BPI.Library.ITimer, IConfigIntListener, IConfigStrListener, IServiceListChangedListener, IDisclaimerChangedListener, IHybridcastEventListener
    {
        private const string COUNTRY_CODE_NORWAY = "NO";

        public delegate void UpdateCallback(object obj);

        /// <summary>
        /// Delay passed to GetTimer; each Rebuild restarts the timer, so only the last event in a
        /// burst leads to a build.
        /// </summary>
        private static readonly uint rebuildTimerDelay = 500;

        /// <summary>
        /// Appended to DB.PATH_DATA to name the cache file, which holds a count line followed by
        /// one section ID per line.
        /// </summary>
        private const string RECENT_SECTION_CACHE = ".RecentSectionCache";

        /// <summary>
        /// Guards recentSections; LoadRecentSectionCache replaces the list object, so readers must
        /// take this lock rather than keep a reference.
        /// </summary>
        private object recentSectionsLock = new object();

        private List<string> recentSections = new List<string>();

        /// <summary>
        /// Last seen TVPLUS_NUM; OnChange rebuilds only when the count crosses zero, e.g. 3 to 5
        /// does not rebuild but 3 to 0 does.
        /// </summary>
        private int numOfTvPlus = 0;

        private UpdateCallback callback = null;

        private CSTimer rebuildTimer = null;

        /// <summary>
        /// Last seen live TV count, set by OnServiceListChanged and refreshed by AddDefaultLayer;
        /// BindLayer's Partial case shows the setup layer when it is 0.
        /// </summary>
        private int numOfLiveTV = 0;

        /// <summary>
        /// Null until the hub country is read; true when HA_HUB_COUNTRY equals COUNTRY_CODE_NORWAY,
        /// which adds a three-channel default layer ahead of TV Plus sections.
        /// </summary>
        private bool? isPartialDefaultLayerSupported;

        /// <summary>
        /// Last seen cable box count; OnSourceListChangedEvent rebuilds only on a zero crossing.
        /// </summary>
        private int numOfSTB = 0;

        /// <summary>
        /// Kept so the same delegate instance can be passed to UnregisterEventHandler in Dispose.
        /// </summary>
        private SourceManager.SourceListChangedEvent delegateSourceListChangedEvent = null;

        /// <summary>
        /// Set by OnUpdate, then read and reset to None by BindLayer, which passes it to the
        /// callback.
        /// </summary>
        private OnNowUpdateReason updateReason = OnNowUpdateReason.None;

        /// <summary>
        /// Non-null while a BindLayer thread runs; read and written only under updateThreadLock.
        /// </summary>
        private Thread updateThread = null;

        private object updateThreadLock = new object();

        /// <summary>
        /// Set when a start is requested while a build runs; BindLayer reads it at its end and
        /// starts one more pass.
        /// </summary>
        private bool retryFlag = false;

        /// <summary>
        /// Null means the HA_HUB_COUNTRY listener is not registered; ConnectVconf sets it to true
        /// when it registers.
        /// </summary>
        private bool? vconfCountryCodeRegistered;

        /// <summary>
        /// Serializes reads and writes of the cache file between the constructor and build threads.
        /// </summary>
        private object cacheFileLock = new object();

        public CompCacheRecentRow(UpdateCallback callback)
        {
            FSLogger.DebugC("const");

            this.callback = callback;

            Singleton<Disclaimer>.GetInstance().RegisterEventHandler(this);

            PreviewManager.GetInstance().RegisterContentStatusListener(this, "tvplus_foryou");
            // Asks PreviewManager to refresh the "tvplus_foryou" package; results arrive later
            // through OnUpdate.
            PreviewManager.GetInstance().Update("tvplus_foryou");

            FSConfigAdapter.GetInstance().RegisterConfigIntChanged(FSConfigAdapter.IntKey.TVPLUS_NUM, this);
            FSConfigAdapter.GetInstance().RegisterConfigStrChanged(FSConfigAdapter.StrKey.TV_INF_LOCATION_TV_EU_COUNTRY, this);

            Singleton<TVServiceManager>.GetInstance().RegisterServiceListChangedHandler(this);

            delegateSourceListChangedEvent = OnSourceListChangedEvent;
            SourceManager.GetInstance().RegisterEventHandler(delegateSourceListChangedEvent);

            Singleton<HybridcastEventSubscriber>.GetInstance().Subscribe(HybridcastEvent.ControllerVcstChanged, this);
            Singleton<HybridcastEventSubscriber>.GetInstance().Subscribe(HybridcastEvent.NetworkStatusChanged, this);

            // Runs before the first build so that isPartialDefaultLayerSupported is already set
            // when TV Plus is supported.
            ConnectVconf();

            // Gives GetItems the previous session's sections before the first background build
            // finishes.
            LoadRecentSectionCache();

            // The first build starts at once rather than through the rebuild timer.
            StartBindLayerThread();
        }

        public void Dispose()
        {
            FSLogger.DebugC("Dispose");

            // Cleared first; the lambda posted by BindLayer reads this field when it runs, so a
            // build still in flight notifies nobody.
            callback = null;
            Singleton<TVServiceManager>.GetInstance().UnregisterServiceListChangedHandler(this);
            PreviewManager.GetInstance().UnregisterContentStatusListener(this, "tvplus_foryou");

            FSConfigAdapter.GetInstance().UnregisterConfigIntChanged(FSConfigAdapter.IntKey.TVPLUS_NUM, this);
            Singleton<Disclaimer>.GetInstance().UnregisterEventHandler(this);
            FSConfigAdapter.GetInstance().UnregisterConfigStrChanged(FSConfigAdapter.StrKey.TV_INF_LOCATION_TV_EU_COUNTRY, this);

            SourceManager.GetInstance().UnregisterEventHandler(delegateSourceListChangedEvent);
            delegateSourceListChangedEvent = null;
            Singleton<HybridcastEventSubscriber>.GetInstance().Unsubscribe(HybridcastEvent.NetworkStatusChanged, this);
            Singleton<HybridcastEventSubscriber>.GetInstance().Unsubscribe(HybridcastEvent.ControllerVcstChanged, this);
            // ConnectVconf alone registers the HA_HUB_COUNTRY listener, so it is removed only when
            // that registration happened.
            if (vconfCountryCodeRegistered != null && vconfCountryCodeRegistered.Value == true)
            {
                FSConfigAdapter.GetInstance().UnregisterConfigStrChanged(FSConfigAdapter.StrKey.HA_HUB_COUNTRY, this);
            }
        }

        /// <summary>
        /// Always returns true. The fixed "Recent" PIG layer comes first, followed by a snapshot of
        /// recentSections taken under the lock.
        /// </summary>
        public override bool GetItems(out string[] items)
        {
            List<string> list = new List<string>();
            list.Add(Component.ComponentID("s/livetv.pig_layer", "Recent"));

            lock (recentSectionsLock)
            {
                list.AddRange(recentSections);
            }

            foreach (string item in list)
            {
                FSLogger.DebugC("   [Add] %s1", item);
            }

            items = list.ToArray();
            return true;
        }

        public void OnUpdate(string id)
        {
            FSLogger.InfoC("id: %s1", id);
            // Only this package marks the build as a preview update; other IDs rebuild with
            // whatever reason is pending.
            if (id == "tvplus_foryou")
            {
                updateReason = OnNowUpdateReason.TVPlusPreviewUpdate;
            }
            Rebuild();
        }

        public void OnHybridcastEvent(HybridcastEventArgs args)
        {
            FSLogger.InfoC("Event Received [EVENT] %s1, param1: %d1, param2: %d2, param3: %d3", FSLogger.GetEnumName(args.EventName), (long)args.param1, (long)args.param2, (long)args.param3);

            switch (args.EventName)
            {
                case HybridcastEvent.NetworkStatusChanged:
                    // A network change can change TV Plus support, so the country listener is
                    // registered or dropped before the rebuild.
                    ConnectVconf();
                    Rebuild();
                    break;
                case HybridcastEvent.ControllerVcstChanged:
                    Rebuild();
                    break;
            }
        }

        public void OnChange(FSConfigAdapter.IntKey key, int changedValue)
        {
            FSLogger.DebugC("OnChange : %s1/%d1", FSLogger.GetEnumName(key), (long)changedValue);
            switch (key)
            {
                case FSConfigAdapter.IntKey.TVPLUS_NUM:
                    // Rebuilds only when TV Plus content appears or disappears; the new count is
                    // stored either way.
                    if ((numOfTvPlus > 0 && changedValue == 0) || (numOfTvPlus == 0 && changedValue > 0))
                    {
                        Rebuild();
                    }
                    numOfTvPlus = changedValue;
                    break;
            }
        }
        public void OnServiceListChanged(ServiceListChangedEventArgs args)
        {
            FSLogger.DebugC("[%s1] OnServiceListChanged : numOfLiveTV(%d1), LiveTVServiceCount(%d2)", isPartialDefaultLayerSupported == true ? "T" : "F", numOfLiveTV, args.LiveTVServiceCount);
            // With TV Plus supported, the live TV count matters only when the partial default
            // layer is on, and the stored count is not updated otherwise.
            if (HomeCommon.IsTVPlusSupportedCountry() == HomeCommon.TVPlusSupport.Supported)
            {
                if (isPartialDefaultLayerSupported == true)
                {
                    if ((numOfLiveTV > 0 && args.LiveTVServiceCount == 0) || (numOfLiveTV == 0 && args.LiveTVServiceCount > 0))
                    {
                        Rebuild();
                    }
                    numOfLiveTV = args.LiveTVServiceCount;
                }
            }
            else
            {
                // Without TV Plus support the count always drives the default or setup layer, so
                // any zero crossing rebuilds.
                if ((numOfLiveTV > 0 && args.LiveTVServiceCount == 0) || (numOfLiveTV == 0 && args.LiveTVServiceCount > 0))
                {
                    Rebuild();
                }
                numOfLiveTV = args.LiveTVServiceCount;
            }
        }

        public void OnChange(FSConfigAdapter.StrKey key, string changedValue)
        {
            FSLogger.InfoC("Vconf Changed [key = %s1] : [value = %s2]", FSLogger.GetEnumName(key), changedValue);
            switch (key)
            {
                case FSConfigAdapter.StrKey.HA_HUB_COUNTRY:
                    {
                        // True when the new hub country equals COUNTRY_CODE_NORWAY. A null flag
                        // compares unequal to both true and false, so the first value always
                        // rebuilds.
                        bool countryChanged = changedValue == COUNTRY_CODE_NORWAY;

                        FSLogger.InfoC("IsDefaultChannelSupported [%s1 -> %s2] changedValue[%s3]", isPartialDefaultLayerSupported == true ? "T" : "F", countryChanged == true ? "T" : "F", changedValue);
                        if (isPartialDefaultLayerSupported != countryChanged)
                        {
                            isPartialDefaultLayerSupported = countryChanged;
                            Rebuild();
                        }
                    }
                    break;
                case FSConfigAdapter.StrKey.TV_INF_LOCATION_TV_EU_COUNTRY:
                    // A country change can change TV Plus support, which BindLayer re-evaluates.
                    Rebuild();
                    break;

            }
        }

        /// <summary>
        /// Registers the hub country listener at most once and reads the current country right
        /// away; where TV Plus is unsupported it drops the listener instead.
        /// </summary>
        private void ConnectVconf()
        {
            if (HomeCommon.IsTVPlusSupportedCountry() == HomeCommon.TVPlusSupport.Supported)
            {
                if (vconfCountryCodeRegistered == null)
                {
                    vconfCountryCodeRegistered = true;
                    FSConfigAdapter.GetInstance().RegisterConfigStrChanged(FSConfigAdapter.StrKey.HA_HUB_COUNTRY, this);
                    string countryCode;
                    FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.HA_HUB_COUNTRY, out countryCode);
                    isPartialDefaultLayerSupported = countryCode == COUNTRY_CODE_NORWAY;
                    FSLogger.InfoC("isPartialDefaultLayerSupported: %s1, (%s2)", isPartialDefaultLayerSupported == true ? "T" : "F", countryCode);
                }
            }
            else
            {
                DisconnectVconf();
            }
        }

        private void DisconnectVconf()
        {
            // Resets both fields to null, so a later ConnectVconf registers again and re-reads the
            // country.
            if ((vconfCountryCodeRegistered != null) && (vconfCountryCodeRegistered.Value == true))
            {
                vconfCountryCodeRegistered = null;
                isPartialDefaultLayerSupported = null;
                FSConfigAdapter.GetInstance().UnregisterConfigStrChanged(FSConfigAdapter.StrKey.HA_HUB_COUNTRY, this);
            }
        }

        private void OnSourceListChangedEvent(object sender, SourceListChangedEventArgs e)
        {
            // The cable box count is fetched here because the event arguments are not used.
            int newValue = LiveTVUtil.GetCableBoxCount();

            FSLogger.DebugC("[%s1] OnSourceListChangedEvent : numOfSTB(%d1), STBCount(%d2)", isPartialDefaultLayerSupported == true ? "T" : "F", numOfSTB, newValue);
            if ((numOfSTB > 0 && newValue == 0) || (numOfSTB == 0 && newValue > 0))
            {
                Rebuild();
            }

            numOfSTB = newValue;
        }

        public void OnDisclaimerChanged(object arg)
        {
            FSLogger.ErrorC("OnDisclaimerChanged. Reload On Now");
            Rebuild();
        }

        /// <summary>
        /// Fires once the rebuild delay passes with no further Rebuild call, and starts the build.
        /// </summary>
        public bool OnTimer()
        {
            StartBindLayerThread();
            return false;
        }

        /// <summary>
        /// Allows at most one build thread at a time; a call during a run is not dropped but
        /// recorded in retryFlag.
        /// </summary>
        private void StartBindLayerThread()
        {
            FSLogger.InfoC("StartBindLayerThread");
            lock (updateThreadLock)
            {
                if (updateThread == null)
                {
                    updateThread = new Thread(new ThreadStart(() => { BindLayer(true); }));
                    updateThread.IsBackground = true;
                    updateThread.Start();
                }
                else
                {
                    FSLogger.InfoC("updateThread is running");
                    retryFlag = true;
                }
            }
        }

        /// <summary>
        /// Rebuilds the whole list under recentSectionsLock, saves it, pushes preview keys and
        /// notifies. If the support level is neither Supported nor Partial, the list stays as it
        /// was and notification is suppressed, but the list is still saved.
        /// </summary>
        private void BindLayer(bool notify = false)
        {
            List<string> recommendationIds = null;

            lock (recentSectionsLock)
            {
                // Before the disclaimer is agreed, only the default live TV layer with up to 10
                // channels is shown.
                if (Singleton<Disclaimer>.GetInstance().IsDisclaimerAgreeDefault() == false)
                {
                    recentSections.Clear();
                    SetDefaultSection();
                }
                else
                {
                    HomeCommon.TVPlusSupport tvplusSupport = HomeCommon.IsTVPlusSupportedCountry();

                    switch (tvplusSupport)
                    {
                        case HomeCommon.TVPlusSupport.Supported:
                            recentSections.Clear();
                            // With TV Plus disabled, the banner layer replaces all other sections.
                            if (Singleton<VirtualService>.GetInstance().IsTVPlusDisabled())
                            {
                                recentSections.Add(CompTVPlusBannerLayer.CLASS_ID);
                            }
                            else
                            {
                                // The partial default layer is added before TV Plus sections so
                                // that it appears first.
                                SetPartialDefaultSection();
                                SetTVPlusSections();
                            }
                            break;
                        case HomeCommon.TVPlusSupport.Partial:
                            recentSections.Clear();
                            // numOfLiveTV here is the last value stored by OnServiceListChanged or
                            // a previous AddDefaultLayer.
                            if (numOfLiveTV == 0)
                            {
                                recentSections.Add("s/livetv.setup_layer");
                            }
                            else
                            {
                                SetDefaultSection();
                            }
                            break;
                        default:
                            notify = false;
                            FSLogger.ErrorC("tvplusSupport: %s1, Do not update Row List", FSLogger.GetEnumName(tvplusSupport));
                            break;
                    }
                }

                if (updateReason == OnNowUpdateReason.TVPlusPreviewUpdate)
                {
                    // Copied under the lock so the preview loop below runs without holding it.
                    recommendationIds = new List<string>(recentSections);
                }
            }

            SaveRecentSectionCache();

            if (recommendationIds != null)
            {
                foreach (string id in recommendationIds)
                {
                    // Only Recommended PIG sections get the PM.OnUpdate key; other IDs are just
                    // logged.
                    if (id.Contains($"{CompPIGLayer.CLASS_ID}@{PIGType.Recommended}"))
                    {
                        FSLogger.Error("Update preview. " + id);
                        Singleton<Vdb>.GetInstance().SetCustomKey("PM.OnUpdate", id);
                    }
                    else
                    {
                        FSLogger.Error("No preview. " + id);
                    }
                }
            }

            // Captured before the reset so the posted lambda gets this pass's reason even if
            // OnUpdate sets a new one meanwhile.
            var reason = updateReason;
            updateReason = OnNowUpdateReason.None;
            if (notify)
            {
                FSEventManager.Send((o) => { callback?.Invoke(reason); });
            }

            var retry = false;
            // Reading retryFlag and clearing updateThread under one lock means a racing
            // StartBindLayerThread either sets retry before this point or sees null and starts a
            // new thread.
            lock (updateThreadLock)
            {
                retry = retryFlag;
                updateThread = null;
                retryFlag = false;
            }

            if (retry)
            {
                StartBindLayerThread();
            }
        }

        private void SetDefaultSection()
        {
            // The full default layer allows up to 10 channels, against 3 for the partial layer.
            AddDefaultLayer(10);
        }

        private void SetPartialDefaultSection()
        {
            // Reads the country lazily when ConnectVconf has not set the flag, e.g. after
            // DisconnectVconf reset it.
            if (isPartialDefaultLayerSupported == null)
            {
                string countryCode;
                FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.HA_HUB_COUNTRY, out countryCode);

                isPartialDefaultLayerSupported = countryCode == COUNTRY_CODE_NORWAY;
            }

            if (isPartialDefaultLayerSupported == true)
            {
                AddDefaultLayer(3);
            }
        }

        /// <summary>
        /// Also refreshes numOfLiveTV and numOfSTB, which resets the baselines the change handlers
        /// compare against. RF channels with a TV or undefined source give
        /// "Default.TV.&lt;maxChNum&gt;", e.g. "Default.TV.10"; otherwise any cable box gives
        /// "Default.&lt;source&gt;.&lt;maxChNum&gt;"; otherwise nothing is added.
        /// </summary>
        private void AddDefaultLayer(int maxChNum)
        {
            SourceType source;
            SourceManager.GetInstance().GetProviderSourceType(out source);
            FSLogger.InfoC("Current ProviderSource [%s1]", source.ToString());

            numOfLiveTV = Singleton<TVServiceManager>.GetInstance().GetRFChannelCount();
            numOfSTB = LiveTVUtil.GetCableBoxCount();

            // BindLayer already holds this lock when it calls here; Monitor locks are re-entrant,
            // so the same thread enters again.
            lock (recentSectionsLock)
            {
                if (numOfLiveTV > 0 && (source == SourceType.TV || source == SourceType.Undefined))
                {
                    string compID = Component.ComponentID("s/livetv.pig_layer", $"Default.{SourceType.TV}.{maxChNum}");
                    // Skips an ID already present, e.g. when both default section calls produce
                    // the same ID.
                    if (!recentSections.Contains(compID))
                    {
                        recentSections.Add(compID);
                    }
                }
                else if (numOfSTB > 0)
                {
                    string compID = Component.ComponentID("s/livetv.pig_layer", $"Default.{source}.{maxChNum}");
                    if (!recentSections.Contains(compID))
                    {
                        recentSections.Add(compID);
                    }
                }
            }
        }

        private void SetTVPlusSections()
        {
            List<string> list = new List<string>();

            int numOfTVPlusCnt;
            // The count read here also becomes the baseline for the TVPLUS_NUM zero-crossing
            // check.
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.TVPLUS_NUM, out numOfTVPlusCnt);
            numOfTvPlus = numOfTVPlusCnt;
            if (numOfTVPlusCnt > 0)
            {
                AddPreviewDBSections("tvplus_foryou", ref list);
            }

            lock (recentSectionsLock)
            {
                // Keeps only preview sections not already in the list, so a default layer added
                // earlier is not duplicated.
                List<string> newIdList = list.Where(id => !recentSections.Contains(id)).ToList();
                if (newIdList == null)
                    newIdList = new List<string>();
                list = newIdList;

                if (list != null && list.Count > 0)
                {
                    recentSections.AddRange(list);
                }
            }
        }

        /// <summary>
        /// Appends a Recommended PIG layer ID to idList for each child of the preview package. A
        /// single child is added without reading its data; several are ordered by their JSON
        /// "position".
        /// </summary>
        private void AddPreviewDBSections(string packageName, ref List<string> idList)
        {
            PreviewManager preview = new PreviewManager();
            string[] ids = preview.Childs(packageName);

            if (ids == null || ids.Length == 0)
            {
                FSLogger.ErrorC("[Sections] %s1 Count 0", packageName);
            }
            else
            {
                FSLogger.ErrorC("[Sections] %s1 Count %d1", packageName, ids.Length);
                if (ids.Length == 1)
                {
                    string recommendationId = Component.ComponentID("s/livetv.pig_layer", "Recommended." + ids[0]);
                    idList.Add(recommendationId);

                    FSLogger.ErrorC("[Add Section] Position : 0, ID: %s1", recommendationId);
                }
                else
                {
                    SortedDictionary<string, string> posList = new SortedDictionary<string, string>();
                    foreach (string id in ids)
                    {
                        try
                        {
                            string json = preview.Data(id);
                            FSLogger.DebugC("[%s1] %s2", id, json);

                            int position;
                            // A missing or unparsable position leaves position at 0, so such
                            // entries sort first.
                            int.TryParse(LiveTVUtil.GetJsonValue(json, "position"), global::System.Globalization.NumberStyles.Any, global::System.Globalization.CultureInfo.InvariantCulture, out position);
                            // Zero-padding keeps numeric order under string sorting, e.g.
                            // positions 2 and 10 become "00002,a" and "00010,b"; the appended ID
                            // keeps keys distinct for equal positions.
                            string key = String.Format("{0:D5}", position) + "," + id;
                            // A repeated key makes Add throw; the catch logs it and skips that
                            // child.
                            posList.Add(key, id);
                        }
                        catch (Exception e)
                        {
                            FSLogger.ErrorC("Can't add preview section. %s1", e.Message);
                        }
                    }
                    foreach (KeyValuePair<string, string> entry in posList)
                    {
                        string recommendationId = Component.ComponentID("s/livetv.pig_layer", "Recommended." + entry.Value);
                        // Preserves the first occurrence so a section appears only once.
                        if (!idList.Contains(recommendationId))
                        {
                            idList.Add(recommendationId);
                        }
                        FSLogger.ErrorC("[Add Section] PositionKey : %s1, ID: %s2", entry.Key, recommendationId);
                    }
                }
            }
        }

        private void Rebuild()
        {
            try
            {
                // The timer is created once and reused; later calls stop and restart it, so the
                // build waits until events stop for the full delay.
                if (rebuildTimer == null)
                {
                    rebuildTimer = BPIFactory.GetInstance().GetLibrary().GetTimer(rebuildTimerDelay);
                    rebuildTimer.SetHandler(this);
                }
                else
                {
                    rebuildTimer.Stop(true);
                }
                rebuildTimer.Start();
            }
            catch (Exception e)
            {
                FSLogger.ErrorC("Can't create timer %s1", e.Message);
            }
        }
        /// <summary>
        /// To speed up, save recentSection list to a file for next time home is launched.
        /// </summary>
        private void LoadRecentSectionCache()
        {
            FSLogger.DebugC("LoadRecentSectionCache");
            List<string> cache = new List<string>();
            try
            {
                lock (cacheFileLock)
                {
                    using (global::System.IO.Stream stream = global::System.IO.File.Open(DB.PATH_DATA + RECENT_SECTION_CACHE, global::System.IO.FileMode.Open, global::System.IO.FileAccess.Read))
                    using (global::System.IO.StreamReader reader = new global::System.IO.StreamReader(stream))
                    {
                        // The first line holds the entry count. A missing file or a bad count
                        // throws, and the catch leaves recentSections unchanged.
                        int count = int.Parse(reader.ReadLine(), global::System.Globalization.NumberStyles.Any, global::System.Globalization.CultureInfo.InvariantCulture);
                        for (int i = 0; i < count; ++i)
                        {
                            string sectionId = reader.ReadLine();
                            cache.Add(sectionId);
                        }
                    }
                }

                lock (recentSectionsLock)
                {
                    // The list is replaced only after the whole file has been read, so a failed
                    // read never leaves a partial list.
                    recentSections = new List<string>(cache);
                }

                FSLogger.InfoC("---------------------");
                foreach (string s in cache)
                {
                    FSLogger.InfoC("    %s1", s);
                }
                FSLogger.InfoC("---------------------");
            }
            catch (Exception e)
            {
                FSLogger.ErrorC(e.Message);
            }
        }

        private void SaveRecentSectionCache()
        {
            FSLogger.DebugC("SaveRecentSectionCache");
            var tmp = new List<string>();

            try
            {
                lock (recentSectionsLock)
                {
                    // A snapshot is taken so the file write does not hold recentSectionsLock while
                    // other threads call GetItems.
                    tmp = new List<string>(recentSections);
                }

                lock (cacheFileLock)
                {
                    // FileMode.Create overwrites any earlier cache, so the file always matches the
                    // latest build.
                    using (global::System.IO.Stream stream = global::System.IO.File.Open(DB.PATH_DATA + RECENT_SECTION_CACHE, global::System.IO.FileMode.Create))
                    using (global::System.IO.StreamWriter writer = new global::System.IO.StreamWriter(stream))
                    {
                        int count = tmp.Count;
                        writer.WriteLine(count.ToString());
                        foreach (string sectionId in tmp)
                        {
                            writer.WriteLine(sectionId);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                FSLogger.Error(exception);
            }
        }
    }
}
