/*
 * Keeps the launcher's home tiles for terrestrial live TV, TVPlus, TV key profiles and cable-box
 * sources in line with the TV's channel, source and config state. The private constructor
 * registers this single instance with reset handling, service-list changes, TV key status, two
 * config keys, the hotel clone key on B2B models and a service command, and the finalizer undoes
 * those registrations. Service-list changes add the RF tile next to the TVPlus or provider tile,
 * or remove it when no RF channels remain. Virtual-service count changes go through FSEventManager
 * to OnVirtualServiceEvent, which adds or removes the TVPlus tile and records the count in
 * VirtualServiceCache. RemovedByUserCache is shared state: the service command sets the RF flag,
 * while re-adding the tile or enabling the default-channel-skip setting clears it, and a set flag
 * stops OnServiceListChanged from adding RF back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.Broadcast.TVService.Types;
using Tizen.TV.Broadcast.Hybridcast;
using Tizen.TV.Broadcast.Hybridcast.TVPlus;

namespace Com.Quavilor.TV.Home.Media
{
    using Component = Tizen.TV.Service.CoBA.Core.Component;

    /// <summary>
    /// A singleton whose private constructor does every registration, so each listener interface is
    /// served by the single instance.
    /// </summary>
    internal class LauncherAddToHomeHandler : Singleton<LauncherAddToHomeHandler>, IConfigBoolListener, IConfigIntListener, IServiceListChangedListener, IHandleService, ITVKeyStatusListener, IChangeApp, IReset, IAdditionalConfigStrListener
    {
        public static readonly string LIVETV_TV_ID = Component.ComponentID("s/livetv", "RF");
        public static readonly string LIVETV_TVPLUS_ID = Component.ComponentID("s/livetv", "TVPLUS");
        /// <summary>
        /// TV key tiles are this prefix followed by a profile uuid; OnTVKeyStatusChanged strips the
        /// prefix to get the uuid back.
        /// </summary>
        public static readonly string LIVETV_TVKEY_ID_PREFIX = Component.ComponentID("s/livetv", "TVKEY/");

        /// <summary>
        /// The command name ServiceManager routes to OnCommand; it is matched case-insensitively
        /// there.
        /// </summary>
        private static readonly string SERVICE_CMD_REMOVED_BY_USER = "removed_by_user";
        private static readonly string SERVICE_CMD_DOXYGEN = string.Concat("key: ComponentID, value:[", LIVETV_TV_ID, "]");
        /// <summary>
        /// Only watched on B2B models; an empty value on this key marks the start of a hotel clone.
        /// </summary>
        private const string HOTEL_CLONE_RESULT = "db/hotel/clone_result";
        /// <summary>
        /// Handle returned by RegisterCommand, kept so the finalizer can unregister the command.
        /// </summary>
        private object serviceCommand = null;
        /// <summary>
        /// Set to true when cloning starts and never set back to false in this class, so RF
        /// additions stay blocked for the rest of this instance's life.
        /// </summary>
        private bool cloning = false;
        /// <summary>
        /// Created in the constructor with this handler passed in; all tile lookups, insertions and
        /// removals go through it.
        /// </summary>
        private AppListManager alm = null;

        private LauncherAddToHomeHandler()
        {
            // Lets OnReset put the front source tiles into the reset list.
            HandlerManager.GetInstance().AddResetListener(this);

            TVServiceManager serviceManager = Singleton<TVServiceManager>.GetInstance();
            serviceManager.RegisterServiceListChangedHandler(this);

            // Every tile query in the callbacks below reads alm.
            alm = new AppListManager(this);
            Singleton<TVKeyManager>.GetInstance().RegisterEventHandler(this);

            FSConfigAdapter.GetInstance().RegisterConfigBoolChanged(FSConfigAdapter.BoolKey.SETTING_DEFAULT_CH_SKIP, this);
            FSConfigAdapter.GetInstance().RegisterConfigIntChanged(FSConfigAdapter.IntKey.TVPLUS_VIRTUAL_SERVICE_COUNT, this);

            // Checks at startup whether the virtual-service count changed since it was last
            // cached. For example, config 4 against cached 0 sends an event that adds the TVPlus
            // tile. When the counts match, no event is sent.
            int cacheVirtualService;
            if (FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.TVPLUS_VIRTUAL_SERVICE_COUNT, out cacheVirtualService)
                && cacheVirtualService != Singleton<VirtualServiceCache>.GetInstance().GetLastCount())
            {
                // Goes through the same path as the int-config listener, so startup and runtime
                // changes are handled by OnVirtualServiceEvent alike.
                FSEventManager.Send(OnVirtualServiceEvent, new FSEventManager.Object(this, new object[] { cacheVirtualService }));
            }

            // The clone-result listener exists only on B2B models; OnChange(string, string)
            // removes it once cloning starts.
            if (FSSystemProperty.IsEdenForB2BTV == true)
            {
                FSConfigAdapter.GetInstance().RegisterConfigStrChanged(HOTEL_CLONE_RESULT, this);
            }

            serviceCommand = Singleton<ServiceManager>.GetInstance().RegisterCommand(SERVICE_CMD_REMOVED_BY_USER, SERVICE_CMD_DOXYGEN, this);
        }

        /// <summary>
        /// Reverses the constructor's registrations. The command is unregistered only if
        /// registration returned a handle.
        /// </summary>
        ~LauncherAddToHomeHandler()
        {
            if (serviceCommand != null)
            {
                Singleton<ServiceManager>.GetInstance().UnregisterCommand(serviceCommand);
            }

            if (FSSystemProperty.IsEdenForB2BTV == true)
            {
                FSConfigAdapter.GetInstance().UnregisterConfigStrChanged(HOTEL_CLONE_RESULT, this);
            }

            TVServiceManager serviceManager = Singleton<TVServiceManager>.GetInstance();
            serviceManager.UnregisterServiceListChangedHandler(this);

            Singleton<TVKeyManager>.GetInstance().UnregisterEventHandler(this);

            FSConfigAdapter.GetInstance().UnregisterConfigBoolChanged(FSConfigAdapter.BoolKey.SETTING_DEFAULT_CH_SKIP, this);
            FSConfigAdapter.GetInstance().UnregisterConfigIntChanged(FSConfigAdapter.IntKey.TVPLUS_VIRTUAL_SERVICE_COUNT, this);
            HandlerManager.GetInstance().RemoveResetListener(this);
        }

        public void OnServiceListChanged(ServiceListChangedEventArgs e)
        {
            FSLogger.InfoC("AddToHomeHandler - OnServiceListChangedEvent");

            // A positive RF count takes the add path; zero or less takes the remove path, which
            // first checks the RF tuning mode's own count.
            int numberOfChannelsOfLivetvTvMode = e.LiveTVServiceCount;
            FSLogger.DebugC("LiveTV(RF) Channel Count is %d1", numberOfChannelsOfLivetvTvMode);

            if (numberOfChannelsOfLivetvTvMode > 0)
            {
                // The tile already exists, so there is nothing to add.
                if (alm.CheckComponent(LIVETV_TV_ID))
                {
                    return;
                }

                // The user removed the RF tile, so it is not brought back automatically.
                if (Singleton<RemovedByUserCache>.GetInstance().CheckRemovedByUser(LIVETV_TV_ID))
                {
                    return;
                }

                // While a hotel clone runs, no RF tile is added; the clone result and progress are
                // read only for the log line.
                if (FSSystemProperty.IsEdenForB2BTV == true && this.cloning == true)
                {
                    string cloneResult;
                    FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.DB_HOTEL_CLONE_RESULT, out cloneResult);
                    int cloneProgress;
                    FSConfigAdapter.GetInstance().GetConfigInt("db/hotel/clone_progress", out cloneProgress);
                    FSLogger.ErrorC("[Skip add livetv] Cloning is in progress. %s1, %d1 %", cloneProgress, cloneResult);
                    return;
                }


                FSLogger.DebugC("Add LiveTV (%s1)", LIVETV_TV_ID);
                List<string> appList = alm.Components();
                if (appList == null)
                {
                    return;
                }

                // FindIndex gives -1 when TVPlus has no tile, and the placement logic below relies
                // on that value.
                int indexTVPlus = appList.FindIndex(comp => comp == LIVETV_TVPLUS_ID);
                int indexMeta = -1;

                SourceType msoSource;
                SourceManager.GetInstance().GetProviderSourceType(out msoSource);
                FSLogger.DebugC("msoSource[%s1]", FSLogger.GetEnumName(msoSource));
                string metaComp = null;
                // The provider tile is found by the first component ID containing the provider
                // source's enum name. That search runs only for a provider source other than TV or
                // Undefined; otherwise indexMeta stays -1 and metaComp stays null.
                if ((msoSource != SourceType.TV) && (msoSource != SourceType.Undefined))
                {
                    indexMeta = appList.FindIndex(comp => comp.Contains(msoSource.ToString()));
                    metaComp = appList.Find(comp => comp.Contains(msoSource.ToString()));
                }
                FSLogger.DebugC("indexTVPlus[%d1], indexMeta[%d2], metaComp[%s1]", indexTVPlus, indexMeta, metaComp);

                {
                    // Finds the tile just before the earliest of TVPlus and the provider tile. If
                    // that tile's preview contentId is "QUAVILOR_SERVICE1", both indices are
                    // shifted by ss1Index + 1, so that service tile and everything before it count
                    // as ahead of the front. Example: TVPlus at 3, provider at 5 gives ss1Index 2,
                    // which shifts them to 0 and 2.
                    int ss1Index = -1;

                    if (indexTVPlus < 0)
                    {
                        // When both indices are -1 this gives -2, so the service-tile check below
                        // is skipped.
                        ss1Index = indexMeta - 1;
                    }
                    else if (indexMeta < 0)
                    {
                        ss1Index = indexTVPlus - 1;
                    }
                    else
                    {
                        ss1Index = Math.Min(indexTVPlus, indexMeta) - 1;
                    }

                    // When the earliest of the two tiles is at index 0 there is no tile before it,
                    // so ss1Index is -1 and nothing is shifted.
                    if (ss1Index >= 0)
                    {
                        string ss1Comp = appList[ss1Index];
                        string scheme;
                        string path;
                        Component.SeperateComponentID(ss1Comp, out scheme, out path);
                        PreviewManager pm = new PreviewManager();
                        string contentId = "";
                        pm.Get(path, "contentId", ref contentId);

                        if (contentId == "QUAVILOR_SERVICE1")
                        {
                            indexTVPlus -= (ss1Index + 1);
                            indexMeta -= (ss1Index + 1);

                            FSLogger.DebugC("Modified :: ss1Index[%d1] indexTVPlus[%d2], indexMeta[%d3]", ss1Index, indexTVPlus, indexMeta);
                        }
                    }
                }

                // Picks the tile RF is inserted after. With TVPlus at 0 and the provider at 1, it
                // goes after the provider; with TVPlus at 0 otherwise, after TVPlus; with the
                // provider at 0 and TVPlus elsewhere, after the provider; in any other case
                // previous stays null. Example: TVPlus at 3, provider at 5 and the service tile at
                // 2 shift to 0 and 2, so previous is TVPlus.
                string previous = null;

                if (indexTVPlus == 0)
                {
                    if (indexMeta == 1)
                    {
                        previous = metaComp;
                    }
                    else
                    {
                        previous = LIVETV_TVPLUS_ID;
                    }
                }
                else
                {
                    if (indexMeta == 0)
                    {
                        previous = metaComp;
                    }
                    else
                    {
                        previous = null;
                    }
                }

                FSLogger.DebugC("previous[%s1]", previous);

                // move is false, and InsertCompToAppListManager returns early if the tile already
                // exists.
                InsertCompToAppListManager(previous, LIVETV_TV_ID, move: false);
            }
            else
            {
                int livetvChannelsOfLivetvTvMode = 0;
                TvMode tvModeForLivetv;

                // Before removing the tile, counts the channels of the tuning mode used for an RF
                // source change. A nonzero count keeps the tile. The tile is removed only when
                // that count is 0 or the mode lookup fails.
                if (Singleton<TVServiceManager>.GetInstance().GetTvModeForSourceChange(TVSourceType.RF, out tvModeForLivetv))
                {
                    livetvChannelsOfLivetvTvMode = Singleton<TVServiceManager>.GetInstance().GetServiceCount(tvModeForLivetv.antennaMode, tvModeForLivetv.serviceMode);
                    FSLogger.Error($"livetvChannelsOfLivetvTvMode: {livetvChannelsOfLivetvTvMode}");

                    if (livetvChannelsOfLivetvTvMode != 0)
                    {
                        return;
                    }
                }
                else
                {
                    FSLogger.Error($"Failed to get livetv TvMode");
                }

                RemoveCompFromAppListManager(LIVETV_TV_ID);
            }
        }

        /* IReset interface */
        public void OnReset(List<string> list)
        {
            // Changes the caller's list in place. On Android TV the list is only logged. Elsewhere
            // the front tiles from MakeAddToHomeList go ahead of every existing entry.
            FSLogger.InfoC("OnReset Called");

            foreach (string id in list)
            {
                FSLogger.DebugC("  [B] ID:[%s1]", id);
            }

            if (FSSystemProperty.IsAndroidTV)
            {
            }
            else
            {
                List<string> frontSourceList;
                MakeAddToHomeList(out frontSourceList);

                // InsertRange at 0 keeps frontSourceList's order as a block ahead of the original
                // entries.
                list.InsertRange(0, frontSourceList);

                foreach (string id in list)
                {
                    FSLogger.DebugC("  [A] ID:[%s1]", id);
                }
            }
        }

        /* IChangeApp interface */
        public void OnAddApp(string id)
        {
            // When the RF tile is added back, by any caller, its removed-by-user flag is cleared,
            // so later service-list changes may add it again.
            FSLogger.ErrorC("OnAddApp called!");
            // A null id is ignored.
            if (null == id)
            {
                return;
            }

            FSLogger.ErrorC("id: %s1", id);
            if (string.Compare(id, LIVETV_TV_ID, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.CompareOptions.IgnoreCase) == 0)
            {
                FSLogger.ErrorC("Set %s1 false", LIVETV_TV_ID);
                Singleton<RemovedByUserCache>.GetInstance().UpdateCache(LIVETV_TV_ID, false);
            }
        }

        /* IChangeApp interface */
        public void OnRemoveApp(string id)
        {
        }

        /* IChangeApp interface */
        public void OnMoveApp(string id)
        {
        }

        /* IConfigBoolListener interface */
        public void OnChange(FSConfigAdapter.BoolKey key, bool changedValue)
        {
            FSLogger.InfoC("Config Changed : key[%s1] value[%s2]", FSLogger.GetEnumName(key), (changedValue == true) ? "T" : "F");

            switch (key)
            {
                case FSConfigAdapter.BoolKey.SETTING_DEFAULT_CH_SKIP:
                    // Turning the default-channel-skip setting on clears the RF removed-by-user
                    // flag. Turning it off leaves the flag as it is.
                    if (changedValue == true)
                    {
                        Singleton<RemovedByUserCache>.GetInstance().UpdateCache(LIVETV_TV_ID, false);
                    }

                    break;
            }
        }

        /* IConfigIntListener interface */
        public void OnChange(FSConfigAdapter.IntKey key, int changedValue)
        {
            FSLogger.InfoC("Config Changed : key[%s1] value[%d1]", changedValue, FSLogger.GetEnumName(key));

            switch (key)
            {
                case FSConfigAdapter.IntKey.TVPLUS_VIRTUAL_SERVICE_COUNT:
                    // The new count is wrapped in an object array; OnVirtualServiceEvent reads it
                    // back from index 0.
                    FSEventManager.Send(OnVirtualServiceEvent, new FSEventManager.Object(this, new object[] { changedValue }));
                    break;
            }
        }

        /* IAdditionalConfigStrListener interface */
        public void OnChange(string key, string changedValue)
        {
            if (key == HOTEL_CLONE_RESULT)
            {
                // Only an empty value counts as the clone start; non-empty results are ignored
                // here. The listener is removed right after, so this fires at most once.
                if (string.IsNullOrEmpty(changedValue) == true)
                {
                    FSLogger.ErrorC("Cloning start (%s1)", HOTEL_CLONE_RESULT);
                    this.cloning = true;
                    // unregister when cloning result update
                    FSConfigAdapter.GetInstance().UnregisterConfigStrChanged(HOTEL_CLONE_RESULT, this);
                }
            }
        }

        /* ITVKeyStatusListener interface */
        public void OnTVKeyStatusChanged(bool isEnabled)
        {
            // check current status of tvkey profiles
            List<string> appList = alm.Components();
            // get tvkey launcher tile(s)
            List<string> tvKeyTiles = appList?.Where<string>(id => id.Contains(LIVETV_TVKEY_ID_PREFIX))?.ToList<string>();
            // A null component list also ends here, because the null-conditional chain gives null.
            if (tvKeyTiles == null || tvKeyTiles.Count == 0)
            {
                FSLogger.DebugC("There is no tvkey launcehr tile. Skip to check");
            }
            else
            {
                TVKeyManager.TVKeyCacheData cachedData;
                Singleton<TVKeyManager>.GetInstance().GetTVKeyProfiles(out cachedData);
                // check uuid is existed in installed data
                foreach (string tvKeyTile in tvKeyTiles)
                {
                    // Example: a tile ID made of the prefix and "abc" gives uuid "abc".
                    string tvKeyUuid = tvKeyTile.Substring(LIVETV_TVKEY_ID_PREFIX.Length);

                    TVKeyManager.TVKeyProfileInfo profile;
                    // A tile whose uuid has no installed profile is removed, but only if alm still
                    // reports it as present. Installed profiles are left untouched.
                    if (Singleton<TVKeyManager>.GetInstance().GetTVKeyProfileData(tvKeyUuid, out profile) == true && profile != null)
                    {
                        FSLogger.InfoC("%s1 is installed tvkey profile", tvKeyTile);
                    }
                    else if (alm.CheckComponent(tvKeyTile))
                    {
                        FSLogger.ErrorC("%s1 is deleted tvkey profile", tvKeyTile);
                        alm.RemoveComponent(tvKeyTile);
                    }
                }
            }
        }

        /* IHandleService interface */
        public void OnCommand(string command, Dictionary<string, string> values, ServiceManager.ReplyCallback callback)
        {
            // Rejects any other command name, compared case-insensitively.
            if (string.Compare(command, SERVICE_CMD_REMOVED_BY_USER, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.CompareOptions.IgnoreCase) != 0)
            {
                FSLogger.ErrorC("Invalid Command:[%s1]", command);
                return;
            }

            // A null or empty value set is rejected; the keys are never read, only the values.
            if (values == null || values.Count == 0)
            {
                FSLogger.ErrorC("Wrong KVP!!!");
                return;
            }

            foreach (var data in values)
            {
                // Any value equal to the RF ID, ignoring case, marks RF as removed by the user.
                // The flag is set only when alm currently holds at least one RF component.
                if (string.Compare(data.Value, LIVETV_TV_ID, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.CompareOptions.IgnoreCase) == 0)
                {
                    List<Component> rfComp = new List<Component>();
                    alm.GetComponents(LIVETV_TV_ID, ref rfComp);

                    if (rfComp == null || rfComp.Count == 0)
                    {
                        // This return leaves the whole method, so any remaining pairs are not
                        // examined.
                        return;
                    }

                    foreach (Component component in rfComp)
                    {
                        FSLogger.ErrorC("rfComp ID %s1", component.ID);
                        Singleton<RemovedByUserCache>.GetInstance().UpdateCache(LIVETV_TV_ID, true);
                    }
                }

            }
        }


        static private bool IsAutoDetectionSupportSource(SourceType sourceType)
        {
            // True only for sources SourceManager accepts as valid HDMI sources.
            if (SourceManager.GetInstance().IsValidHdmiSource(sourceType))
            {
                return true;
            }
            return false;
        }

        private bool NeedToAddDetectedSources()
        {
            string runningPhase;
            FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.DB_ACCOUNT_RUNNINGPHASE, out runningPhase);
            // PNP_SETUP as the running phase means the setup wizard is active.
            bool isOobeNow = (runningPhase == "PNP_SETUP") ? true : false;

            // False only when auto-detection is unsupported during setup and setup is running now;
            // every other case returns true.
            if ((FSSystemProperty.IsAutoDetectionOOBESupport == false) && (isOobeNow == true))
            {
                // In this case, we dot not want to move last seen source to front due to setup wizard
                FSLogger.InfoC("Auto Detection is not supported during OOBE. Do not add source tiles to launcher.");
                return false;
            }

            return true;
        }

        private void GetCurrentSourceList(out Dictionary<string, SourceInfo> sourceList)
        {
            // Fills a new dictionary with only the configurable sources from SourceManager's list,
            // logging each kept one. When none qualify the result is null, which is why
            // MakeAddToHomeList uses null-conditional calls on it.
            sourceList = new Dictionary<string, SourceInfo>();
            Dictionary<string, SourceInfo> sourceListSM;
            SourceManager.GetInstance().GetCurrentSourceInfoList(out sourceListSM);

            // Iterates over a copy of the keys taken from SourceManager's dictionary.
            var sourceListSMKey = sourceListSM.Keys.ToList();

            foreach (var key in sourceListSMKey)
            {
                if (IsConfigurableSource(sourceListSM[key].SourceType) == true)
                {
                    sourceList.Add(key, sourceListSM[key]);
                    SourceManager.PrintSourceInfo(sourceListSM[key]);
                }
            }
            if (sourceList.Count() == 0)
            {
                sourceList = null;
            }
        }


        private static bool IsConfigurableSource(SourceType sourceType)
        {
            // Configurable means a valid HDMI source or one of HDMI_PC, APP, AV1 to AV3 or COMP1
            // to COMP3.
            if (IsAutoDetectionSupportSource(sourceType)
                    || (sourceType == SourceType.HDMI_PC)
                    || (sourceType == SourceType.APP)
                    || (sourceType == SourceType.AV1)
                    || (sourceType == SourceType.AV2)
                    || (sourceType == SourceType.AV3)
                    || (sourceType == SourceType.COMP1)
                    || (sourceType == SourceType.COMP2)
                    || (sourceType == SourceType.COMP3))
            {
                return true;
            }
            return false;
        }


        private void MakeAddToHomeList(out List<string> frontSourceList)
        {
            // Builds the ordered front list. Cable boxes come first, then RF, then TV key profiles
            // at the head, then TVPlus at the very head. Example: provider box C, other box D, RF
            // not the provider and profiles visited B then A give [TVPlus, A, B, C, D, RF].
            using (var ct = new CheckTime("MakeAddToHomeList"))
            {
                frontSourceList = new List<string>();

                try
                {
                    Dictionary<string, SourceInfo> currentSourceList = new Dictionary<string, SourceInfo>();
                    bool addDetectedSource = NeedToAddDetectedSources();
                    GetCurrentSourceList(out currentSourceList);

                    // HDMI sources found by auto-detection, meaning any setting method but USB,
                    // are kept only when NeedToAddDetectedSources allows it. All other
                    // configurable sources are always kept.
                    currentSourceList = currentSourceList?.Where(kvp =>
                    {
                        if (IsAutoDetectionSupportSource(kvp.Value.SourceType) && kvp.Value.SettingMethod != SourceSettingMethod.USB)
                        {
                            FSLogger.DebugC("... Check %s1. (needToAddDetectedSources: %s2)", FSLogger.GetEnumName(kvp.Value.SourceType), (addDetectedSource == true)? "T":"F");
                            return addDetectedSource;
                        }
                        return true;
                    })?.ToDictionary(kvp => kvp.Key, kvp => kvp.Value);

                    SourceType msoSource;
                    SourceManager.GetInstance().GetProviderSourceType(out msoSource);
                    if (currentSourceList != null)
                    {
                        foreach (var source in currentSourceList)
                        {
                            // Only sources SourceManager treats as live-TV cable boxes become
                            // tiles; the provider's own box is put at index 0, the rest are
                            // appended.
                            if (SourceManager.GetInstance().IsLiveTVCableBox(source.Value))
                            {
                                string id = SourceManager.GetInstance().GenerateSourceID(source.Value);
                                if (msoSource == source.Value.SourceType)
                                {
                                    FSLogger.InfoC("Add [%s1] at the head. (MetaSTB)", id);
                                    frontSourceList.Insert(0, Component.ComponentID("s/livetv", id));
                                }
                                else
                                {
                                    FSLogger.InfoC("Add [%s1] at the front", id);
                                    frontSourceList.Add(Component.ComponentID("s/livetv", id));
                                }
                            }
                        }
                    }

                    // Devices with no tuner skip the RF channel-count query entirely.
                    if (FSSystemProperty.NumberOfTuner != 0) ///< to minimize unnecessary api call
                    {
                        /** Add LiveTV*/
                        if (Singleton<TVServiceManager>.GetInstance().GetRFChannelCount() != 0)
                        {
                            // When the provider source is the tuner itself, RF goes ahead of the
                            // cable boxes instead of after them.
                            if (msoSource == SourceType.TV)
                            {
                                FSLogger.InfoC("Add RF at the head (Meta RF)");
                                frontSourceList.Insert(0, LIVETV_TV_ID);
                            }
                            else
                            {
                                frontSourceList.Add(LIVETV_TV_ID);
                            }
                        }
                    }

                    /* TV Key profiles */
                    TVKeyManager.TVKeyCacheData cachedData;
                    // Each profile is inserted at index 0, so the profile visited last ends up
                    // first and every profile sits ahead of the cable box and RF tiles.
                    if (Singleton<TVKeyManager>.GetInstance().GetTVKeyProfiles(out cachedData) == true && cachedData != null)
                    {
                        cachedData.profiles.Reverse();
                        foreach (var profile in cachedData.profiles)
                        {
                            frontSourceList.Insert(0, Component.ComponentID("s/livetv", "TVKEY/" + profile.uuid));
                        }
                    }

                    /* TVPlus */
                    int numOfVirtual;
                    FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.TVPLUS_VIRTUAL_SERVICE_COUNT, out numOfVirtual);
                    // With any virtual service, TVPlus leads the list. With none, it still leads
                    // when TVPlus has been launched and SSO login is enforced but the user is not
                    // logged in.
                    if (numOfVirtual > 0)
                    {
                        FSLogger.InfoC("Add TVPlus at the head (numOfVirtual: %d1)", numOfVirtual);
                        frontSourceList.Insert(0, LIVETV_TVPLUS_ID);
                    }
                    else
                    {
                        try
                        {
                            ITVPlus GetTVPlusAPI = HybridcastAPIFactory.GetTVPlusAPI();

                            if (GetTVPlusAPI != null && GetTVPlusAPI.IsTVPlusLaunched())
                            {
                                if (SsoUtil.CheckEnforceLogin() == true && SsoUtil.IsLogin() == false)
                                {
                                    FSLogger.InfoC("[SSO Mandate] Add TVPlus at the head (numOfVirtual: %d1)", numOfVirtual);
                                    frontSourceList.Insert(0, LIVETV_TVPLUS_ID);
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            // A Hybridcast failure is only logged, so the tiles already collected
                            // are kept.
                            FSLogger.Error(e);
                        }
                    }

                    foreach (string id in frontSourceList)
                    {
                        FSLogger.InfoC("  2Front ID:[%s1]", id);
                    }
                }
                catch (Exception e)
                {
                    // On an exception the list keeps whatever was added before it, and OnReset
                    // still prepends that partial list.
                    FSLogger.ErrorC("Exception: %s1", e.Message);
                }
            }
        }

        private void OnVirtualServiceEvent(FSEventManager.Object context)
        {
            // Expects the object array built by the senders, with the count at index 0.
            int numberOfVirtualService = (int)((object[])context.param)[0];
            int previouseCountFromCache = Singleton<VirtualServiceCache>.GetInstance().GetLastCount();

            FSLogger.InfoC("OnVirtualServiceEvent for MAIN Thread [NumOfVirtualService:%d1, previouseCountFromCache:%d2]", numberOfVirtualService, previouseCountFromCache);

            // Acts only on transitions between zero and nonzero against the cached count. Example:
            // cached 3 and new 5 changes no tile and only updates the cache.
            if (numberOfVirtualService == 0)
            {
                if (previouseCountFromCache != 0)
                {
                    // When login is enforced and the user is not logged in, the TVPlus tile stays
                    // even with no virtual services.
                    if (SsoUtil.CheckEnforceLogin() == true && SsoUtil.IsLogin() == false)
                    {
                        FSLogger.ErrorC("SSO Login status is false. DO NOT REMOVE TVPLUS! ");
                    }
                    else
                    {
                        FSLogger.DebugC("Virtual Service Count is 0 ===> remove TVPlus!");
                        RemoveCompFromAppListManager(LIVETV_TVPLUS_ID);
                    }
                }
            }
            else
            {
                // For a move from 0 to a nonzero count, TVPlus is inserted only if missing, with
                // null as the previous tile.
                if ((previouseCountFromCache == 0) && (!alm.CheckComponent(LIVETV_TVPLUS_ID)))
                {
                    FSLogger.DebugC("Virtual Service Count is %d1 ===> Add TVPlus (%s1)", numberOfVirtualService, LIVETV_TVPLUS_ID);
                    InsertCompToAppListManager(null, LIVETV_TVPLUS_ID, move: false);
                }
            }

            // The cache is updated on every path, including when removal was held back for SSO, so
            // the next event compares against this count.
            Singleton<VirtualServiceCache>.GetInstance().UpdateCache(numberOfVirtualService);
        }

        /// <summary>
        /// Does nothing when the tile already exists; an insertion that returns null is only
        /// logged, not retried.
        /// </summary>
        private void InsertCompToAppListManager(string previous, string id, bool move = true, object userdata = null)
        {
            FSLogger.DebugC("InsertCompToAppListManager %s1", id);
            /* alm.VisibleChildCount return -1 when AppListManager constructor is not called */
            int componentCount = alm.VisibleChildCount(AppListManager.Type.All);

            if (alm.CheckComponent(id))
            {
                return;
            }

            if (alm.InsertComponent(previous, id, move, userdata) == null)
            {
                FSLogger.ErrorC("Cannot add %s1 to Lacunter", id);
            }
        }

        private void RemoveCompFromAppListManager(string id)
        {
            FSLogger.DebugC("RemoveCompFromAppListManager %s1", id);
            // Removing a tile that isn't present is skipped, so callers need not check first.
            if (alm.CheckComponent(id))
            {
                alm.RemoveComponent(id);
            }
        }
    }
}
