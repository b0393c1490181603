/*
 * Answers TV channel and service queries and keeps a local service cache in step with the TV
 * service. Each query is served from the cache when the cache reports itself usable, or else by
 * calling the TV service navigation APIs inside a timed run. The tuner mode comes from the
 * TvModeCache singleton, and SetTvMode changes it. Signals from TVSSignalSubscriber trigger cache
 * resyncs, either at once or after a delay timer. GetTVServiceIDForSourceChange ties these parts
 * together: it picks a service to tune, may switch the mode, and then adjusts the ID for
 * recordings and against the cache.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.BPI.Library;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Broadcast.TVService;
using Tizen.TV.Broadcast.TVService.API.Interface;
using Tizen.TV.Broadcast.TVService.Types;
using Tizen.TV.Broadcast.Pvr;

namespace Tizen.TV.Service.CoBA.Core.Manager
{
    /// <summary>
    /// Implements the signal listener so the subscriber can call OnTvsSignalReceived, and the timer
    /// interface so the delayed-sync timer can call OnTimer. The only constructor has no access
    /// modifier, which makes it private, so instances are obtained through
    /// Singleton&lt;TVServiceManager&gt;.
    /// </summary>
    public sealed class TVServiceManager : Singleton<TVServiceManager>, Tizen.TV.Service.CoBA.Core.Manager.ITvsSignalListener, Tizen.TV.Service.CoBA.BPI.Library.ITimer
    {
        /// <summary>
        /// The constructor does not call this method; the cache's own setup happens only when a
        /// caller invokes it.
        /// </summary>
        public void InitializeServiceListCache()
        {
            tvsCache.Initialize();
        }

        /// <summary>
        /// The handler list lives in the cache, not in this manager, so a handler must be
        /// unregistered through the same cache with the same instance.
        /// </summary>
        public void RegisterServiceListChangedHandler(Tizen.TV.Service.CoBA.Core.Manager.IServiceListChangedListener handler)
        {
            FSLogger.DebugC("RegisterServiceListChangedHandler");
            tvsCache.RegisterEventHandler(handler);
        }

        public void UnregisterServiceListChangedHandler(Tizen.TV.Service.CoBA.Core.Manager.IServiceListChangedListener handler)
        {
            FSLogger.DebugC("UnregisterServiceListChangedHandler");
            tvsCache.UnregisterEventHandler(handler);
        }

        /// <summary>
        /// Always reads from the cache, even when UseCache is false; it does not fall back to the
        /// TV service the way GetRFChannelCount does.
        /// </summary>
        public List<ServiceData> GetAllServiceData()
        {
            FSLogger.DebugC("GetAllServiceData");
            return tvsCache.GetAllServiceData();
        }

        /// <summary>
        /// Served only from the cache, as with GetAllServiceData; no TV service lookup is made
        /// here.
        /// </summary>
        public ServiceData GetServiceData(string serviceID)
        {
            FSLogger.DebugC("GetServiceData %s1", serviceID);
            return tvsCache.GetServiceData(serviceID);
        }

        /// <summary>
        /// Rf Channel 개수를 반환
        /// </summary>
        public int GetRFChannelCount()
        {
            // Uses the cached count when the cache is usable. Otherwise it counts RF services in
            // the current antenna and service mode through the TV service. It returns 0 both when
            // the mode can't be read and when the query fails, so 0 does not separate "empty" from
            // "error".
            FSLogger.DebugC("GetRFChannelCount");
            if (tvsCache.UseCache())
            {
                return tvsCache.GetRFChannelCount();
            }
            int count = 0;
            TvMode tvMode = null;
            if (GetCurrentTvMode(out tvMode))
            {
                count = this.GetServiceCountInSpecificMode(TVSourceType.RF, tvMode.antennaMode, tvMode.serviceMode);
            }
            return count;
        }

        /// <summary>
        /// Returns 0 whenever nothing can be found: an unreadable mode, an empty list or a caught
        /// exception.
        /// </summary>
        public ulong GetFirstServiceID(bool isSourceRF)
        {
            ulong firstServiceID = 0;
            try
            {
                FSLogger.DebugC("GetFirstServiceID %s1", isSourceRF ? "T" : "F");
                if (tvsCache.UseCache())
                {
                    return tvsCache.GetFirstServiceIDFromCache(isSourceRF);
                }

                TvMode tvMode = null;
                if (GetCurrentTvMode(out tvMode))
                {
                    // The bool result is not checked; firstServiceID keeps its initial 0 unless a
                    // service was found.
                    this.GetFirstServiceIDFromTVS(ref firstServiceID, isSourceRF ? TVSourceType.RF : TVSourceType.TVPlus, tvMode);
                }
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
            return firstServiceID;
        }

        public bool GetCurrentTvMode(out TvMode tvMode)
        {
            // Reads the cached mode from TvModeCache instead of asking the TV service, so it
            // reflects what that cache last recorded.
            return Singleton<TvModeCache>.GetInstance().GetTvMode(out tvMode);
        }

        /// <summary>
        /// Never returns null. On failure or timeout the caller gets the freshly constructed
        /// ServiceData, unfilled, and the outcome shows only in the log. A return value of 1 from
        /// GetCurrentServiceInfo is treated as success.
        /// </summary>
        public ServiceData GetCurrentServiceData(Profile profile = Profile.Main)
        {
            ServiceData returnData = new ServiceData();
            try {
                int ret = 0;

                // The lambda writes into the captured ret and returnData. If the run does not
                // finish in time, ret may still hold its initial 0, and both the timeout error and
                // the failure error get logged.
                bool timeoutRet = FSTimeoutCall.Run<object>(o => {
                    using (IServiceNavigation iSN = TVServiceAPI.Instance().CreateServiceNavigation(profile, 0))
                    {
                        CriteriaHelper criteria = TVServiceCache.CreateTVSCriteria(ChannelType.Any, null);
                        ret = iSN.GetCurrentServiceInfo(criteria, returnData);
                    }
                }, null, 5000);
                if (timeoutRet == false)
                {
                    FSLogger.ErrorC("GetCurrentServiceData Timeout");
                }

                if (ret != 1)
                {
                    FSLogger.ErrorC("Failed GetCurrentServiceInfo. ret[%d1]", ret);
                }
            }
            catch (Exception e) {
                FSLogger.Exception(e);
            }
            return returnData;
        }

        public AntennaMode GetAntennaMode()
        {
            TvMode currentTvMode;
            // Returns Undefined when the mode can't be read. The success path also logs at error
            // level, so the mode shows up in error-level logs.
            if (false == GetCurrentTvMode(out currentTvMode))
            {
                FSLogger.ErrorC("Failed to GetCurrentTvMode, return AntennaMode.Undefined");
                return AntennaMode.Undefined;
            }
            FSLogger.ErrorC("AntennaMode [%s1]", FSLogger.GetEnumName(currentTvMode.antennaMode));
            return currentTvMode.antennaMode;
        }

        public ServiceMode GetServiceMode()
        {
            TvMode currentTvMode;
            // Returns ServiceMode.Unknown when the mode can't be read from TvModeCache.
            if (false == GetCurrentTvMode(out currentTvMode))
            {
                FSLogger.ErrorC("Failed to GetCurrentTvMode, return AntennaMode.Undefined");
                return ServiceMode.Unknown;
            }
            FSLogger.ErrorC("ServiceMode [%s1]", FSLogger.GetEnumName(currentTvMode.serviceMode));
            return currentTvMode.serviceMode;
        }

        /// <summary>
        /// First asks the TV service for the latest service in the current mode. If that fails, it
        /// falls back to GetFirstServiceID, which may answer from the cache. The ID comes back as a
        /// decimal string; "0" means nothing was found. Null is returned only when an exception is
        /// caught. For example, if the latest lookup fails and no first service exists, the result
        /// is "0".
        /// </summary>
        public string GetLatestServiceID(bool isSourceRF)
        {
            try
            {
                bool result = false;
                ulong serviceID = 0;
                TvMode tvMode = null;
                if (GetCurrentTvMode(out tvMode))
                {
                    result = this.GetLatestServiceIDFromTVS(ref serviceID, isSourceRF ? TVSourceType.RF : TVSourceType.TVPlus, tvMode);
                }

                if (result == false)
                {
                    serviceID = this.GetFirstServiceID(isSourceRF);
                    FSLogger.ErrorC("[First ServiceID] %s1 => %d1", isSourceRF ? "RF" : "TVPlus", serviceID);
                }

                return serviceID.ToString();
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
            return null;
        }

        /// <summary>
        /// Chooses the service to tune when switching to the RF or TVPlus source. For any other
        /// source it leaves serviceID null and returns at once. The ID is produced in the main
        /// branch and may then be replaced by a recording service (RF only) or cleared by the cache
        /// check.
        /// </summary>
        public void GetTVServiceIDForSourceChange(TVSourceType type, out string serviceID)
        {
            serviceID = null;
            if (type != TVSourceType.RF && type != TVSourceType.TVPlus)
            {
                return;
            }
            // Set only on the path that looks up another mode, so the cache validation at the end
            // is skipped for IDs found that way.
            bool needFinishCheckRename = false;
            int count = 0;
            // Both counts come from the cache whether or not UseCache is true.
            count = (type == TVSourceType.RF) ? tvsCache.GetRFChannelCount() : tvsCache.GetVirtualServiceCount();
            if (count > 0)
            {
                // The source already has services, so the latest service, or failing that the
                // first one, in the current mode is used.
                serviceID = GetLatestServiceID(type == TVSourceType.RF);
            }
            else
            {
                // No services are cached for this source. The code finds a mode that has services,
                // takes its latest or first service, and switches the TV to that mode if it
                // differs from the current one.
                needFinishCheckRename = true;
                TvMode tvMode;
                if(this.GetTvModeForSourceChange(type, out tvMode))
                {
                    ulong firstServiceID = 0;
                    bool isOk = this.GetLatestServiceIDFromTVS(ref firstServiceID, type, tvMode);
                    if (isOk == false)
                    {
                        // GetFirstServiceIDFromTVS returns true for RF and TVPlus even when it
                        // finds no service, so this path can still give serviceID "0".
                        isOk = this.GetFirstServiceIDFromTVS(ref firstServiceID, type, tvMode);
                    }
                    if (isOk == true)
                    {
                        serviceID = firstServiceID.ToString();
                        TvMode currentTvMode;
                        if (GetCurrentTvMode(out currentTvMode))
                        {
                            // SetTvMode makes the same comparison itself and returns early when
                            // the modes match.
                            if(currentTvMode != tvMode)
                            {
                                SetTvMode(tvMode);
                            }
                        }
                    }
                }
            }

            // For RF only, and only when the USE_RECORDING_SERVICE config is on, the ID may be
            // replaced by a service that is currently recording.
            if (type == TVSourceType.RF)
            {
                bool useRecordingService;
                FSConfigAdapter.GetInstance().GetConfigBool(FSConfigAdapter.BoolKey.USE_RECORDING_SERVICE, out useRecordingService);
                if (useRecordingService)
                {
                    CheckServiceIdAvailableOnRecording(ref serviceID);
                }
            }
            // Validates against the cache only when the cache is usable and the ID came from the
            // cached-count branch. For TVPlus, a missing ID is cleared to null.
            if (tvsCache.UseCache() && (needFinishCheckRename == false))
            {
                CheckValidationOfServiceId(ref serviceID, type);
            }
            FSLogger.DebugC("ServiceID for Source Change : [%s1]", serviceID);
        }
        #region GetServiceCount
        /// <summary>
        /// Counts RF services only, for the given mode, without switching to it. It returns 0 on
        /// failure.
        /// </summary>
        public int GetServiceCount(AntennaMode antennaMode, ServiceMode serviceMode)
        {
            return GetServiceCountInSpecificMode(TVSourceType.RF, antennaMode, serviceMode);
        }

        /// <summary>
        /// Counts every scanned TVPlus service, with no mode filter. Returns false on a failure
        /// code or timeout, leaving count at 0.
        /// </summary>
        public bool GetVirtualServiceCount(ref int count)
        {
            return GetServiceCountOfFullScanned(ref count, TVSourceType.TVPlus);
        }

        /// <summary>
        /// Runs in two timed steps. It first pushes the mode with SetTvModeInfo (second argument
        /// false), then counts services using the navigation criteria for NavigationMode.All. It
        /// returns false if either step fails. A caught exception is only logged, and the method
        /// still returns true.
        /// </summary>
        public bool GetServiceCountWithTVMode(TvMode tvMode, ref int count)
        {
            count = 0;

            try {
                int ret = 0;
                int serviceCount = 0;

                bool timeoutRet = FSTimeoutCall.Run<object>(o => {
                    using (IServiceNavigation iSN = TVServiceAPI.Instance().CreateServiceNavigation(Profile.Main, 1))
                    {
                        // Only a return value of 1 counts as success for SetTvModeInfo.
                        ret = iSN.SetTvModeInfo(tvMode, false);
                    }
                }, null, 5000);
                if (ret != 1 || timeoutRet == false)
                {
                    FSLogger.ErrorC("Fail to SetTvModeInfo. ret: %d1, timeoutRet: %s1", ret, (timeoutRet == true) ? "T" : "F");
                    return false;
                }

                timeoutRet = FSTimeoutCall.Run<object>(o => {
                    CriteriaHelper criteria = new CriteriaHelper();
                    using (new CheckTime("GetNavigationCriteria"))
                    {
                        NavigationModeHelper.GetNavigationCriteria(NavigationMode.All, ref criteria, NavigationSortMode.Default);
                    }
                    criteria.Fetch(12);

                    List<ServiceData> servicedatas = new List<ServiceData>();
                    using (IServiceNavigation iSN = TVServiceAPI.Instance().CreateServiceNavigation(Profile.Main, 1))
                    {
                        ret = iSN.GetServiceCount(criteria, ref serviceCount);
                    }
                }, null, 5000);
                // This step uses a different rule: only a negative return value, or a timeout,
                // counts as failure.
                if (ret < 0 || timeoutRet == false)
                {
                    count = 0;
                    FSLogger.ErrorC("Fail to GetServiceCount. ret: %d1, timeoutRet: %s1", ret, (timeoutRet == true) ? "T" : "F");
                    return false;
                }
                else
                {
                    count = serviceCount;
                    FSLogger.ErrorC("service count %d1, tvMode [AntennaMode: %s1, ServiceMode: %s2]", count, FSLogger.GetEnumName(tvMode.antennaMode), FSLogger.GetEnumName(tvMode.serviceMode));
                }
            }
            catch (Exception e) {
                FSLogger.Exception(e);
            }
            return true;
        }

        public void OnLocaleChanged(string changedLocale) {
            FSLogger.ErrorC("Sync TVService cache because of locale changed.");
            // A locale change resyncs the whole cache right away, not through the delay timer.
            tvsCache.SyncCache(false);
        }
        #endregion   // GetServiceCount

        public bool IsTVSCacheThreadRunning()
        {
            FSLogger.DebugC("IsTVSCacheThreadRunning");
            return tvsCache.IsTVSCacheThreadRunning();
        }

        public Boolean IsChannelSearchRunning()
        {
            FSLogger.DebugC("IsChannelScanRunning");
            return tvsCache.IsChannelSearchRunning;
        }

        /// <summary>
        /// Skips the call and reports success when the requested mode already matches the cached
        /// one. Otherwise it calls the TV service under a timeout with DB.PACKAGE_NAME, treats only
        /// 1 as success, and returns false on a timeout or a caught exception.
        /// </summary>
        public bool SetTvMode(TvMode tvMode)
        {
            try
            {
                TvMode currentTvMode;
                if (true == GetCurrentTvMode(out currentTvMode))
                {
                    if (tvMode == currentTvMode)
                    {
                        FSLogger.InfoC("no need to SetTvMode");
                        return true;
                    }
                }

                int ret = 0;
                bool timeoutRet = FSTimeoutCall.Run<object>(o => {
                    using (IServiceNavigation iSN = TVServiceAPI.Instance().CreateServiceNavigation(Profile.Main, 0))
                    {
                        ret = iSN.SetTvMode(tvMode, DB.PACKAGE_NAME);
                    }
                }, null, 5000);
                if (ret != 1 || timeoutRet == false)
                {
                    FSLogger.ErrorC("Fail to SetTvMode. ret: %d1, timeoutRet: %s1", ret, (timeoutRet == true) ? "T" : "F");
                    return false;
                }
                FSLogger.ErrorC("Success to SetTvMode. [%s1] ServiceMode[%s2]", FSLogger.GetEnumName(tvMode.antennaMode), FSLogger.GetEnumName(tvMode.serviceMode));
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
                return false;
            }
            return true;
        }

        /// <summary>
        /// For RF it takes the live-TV mode recorded in TvModeCache. For TVPlus it takes the first
        /// candidate from the priority list that has TVPlus services. For any other source tvMode
        /// stays null and the method returns false.
        /// </summary>
        public bool GetTvModeForSourceChange(TVSourceType source, out TvMode tvMode)
        {
            tvMode = null;
            switch(source)
            {
                case TVSourceType.RF:
                {
                    TvMode tempTvMode;
                    if (Singleton<TvModeCache>.GetInstance().GetLivetvTvMode(out tempTvMode))
                    {
                        tvMode = tempTvMode;
                    }
                }
                break;
                case TVSourceType.TVPlus:
                {
                    List<Tuple<AntennaMode, ServiceMode>> tvModePriorityList;
                    // The bool result is ignored. When the current mode can't be read, the list
                    // comes back empty, so no mode is chosen.
                    GetTvModePriorityListForTvPlus(out tvModePriorityList);
                    if (tvModePriorityList.Count > 0)
                    {
                        int i = 0;
                        // Example: for the list [(Air,DVB), (Cable,DVB), (Satellite,NTSC),
                        // (Satellite,DVB)] with counts 0, 0, 5, … the loop breaks at i=2 and
                        // returns (Satellite,NTSC). If every count is 0, i ends equal to Count and
                        // tvMode stays null.
                        for (i = 0; i < tvModePriorityList.Count; i++)
                        {
                            int count = this.GetServiceCountInSpecificMode(TVSourceType.TVPlus, tvModePriorityList[i].Item1, tvModePriorityList[i].Item2);
                            if(count > 0)
                            {
                                break;
                            }
                        }
                        if(i < tvModePriorityList.Count)
                        {
                            tvMode = new TvMode(tvModePriorityList[i].Item1, tvModePriorityList[i].Item2);
                        }
                    }

                }
                break;
            }

            if (tvMode != null)
            {
                FSLogger.InfoC("TvMode For %s1. AntennaMode[%s2] ServiceMode[%s3]", FSLogger.GetEnumName(source), FSLogger.GetEnumName(tvMode.antennaMode), FSLogger.GetEnumName(tvMode.serviceMode));
                return true;
            }
            FSLogger.InfoC("Failed to get TvMode");
            return false;
        }

        /// <summary>
        /// Returns null for an empty ID, a failure code, a timeout, a missing service or a caught
        /// exception. The Scanned criterion is set to the opposite of findDeletedService. Passing
        /// true therefore searches only entries whose Scanned flag is false; it does not add them
        /// to the normal results.
        /// </summary>
        public ServiceData FindService(string serviceID, bool findDeletedService = false)
        {
            if (string.IsNullOrEmpty(serviceID))
            {
                FSLogger.ErrorC("serviceID is null or empty");
                return null;
            }

            ServiceData serviceData = new ServiceData();

            try
            {
                int ret = 0;
                bool timeoutRet = FSTimeoutCall.Run<object>(o => {
                    using (IService iS = TVServiceAPI.Instance().CreateService())
                    {
                        CriteriaHelper criteria = TVServiceCache.CreateTVSCriteria(ChannelType.Any, serviceID);
                        criteria.Where(CriteriaItemEnum.Scanned, findDeletedService == false);
                        using (new CheckTime("IService::FindService [" + serviceID + "]"))
                        {
                            ret = iS.FindService(criteria, serviceData, true);
                        }
                    }
                }, null, 5000);
                // A negative return value means an error, 0 means no match, and anything else
                // means serviceData was filled.
                if (ret < 0 || timeoutRet == false)
                {
                    FSLogger.ErrorC("Fail to FindService. ret: %d1, timeoutRet: %s1", ret, (timeoutRet == true) ? "T" : "F");
                    return null;
                }
                else if (ret == 0)
                {
                    FSLogger.ErrorC("Can not find serviedata by service id [%s1]", serviceID);
                    return null;
                }
                FSLogger.ErrorC("Found! [%s1] %s2", serviceData.GetServiceId().ToString(), serviceData.GetServiceName());
                return serviceData;
            }
            catch (Exception e)
            {
                FSLogger.ErrorC("serviceID is %s1", serviceID);
                FSLogger.Exception(e);
                return null;
            }
        }

        /// <summary>
        /// Set to true by the constructor and never cleared in this class, so it tells other code
        /// whether the singleton has been created.
        /// </summary>
        public static bool IsUsed { get; private set; }

        /// <summary>
        /// Created by the constructor before anything else; every cache-backed query and every
        /// resync goes through it.
        /// </summary>
        TVServiceCache tvsCache = null;

        /// <summary>
        /// Delay passed to the timer that postpones resyncs after SiDynamicUpdate signals.
        /// </summary>
        uint syncCacheDelayTime = 5000;
        /// <summary>
        /// Created lazily on the first SiDynamicUpdate signal and reused for every later one.
        /// </summary>
        CSTimer syncCacheTimer = null;

        /// <summary>
        /// The cache is built before Initialize. Signal subscription is queued as a lazy thread
        /// job, so OnTvsSignalReceived can run only after that job, and by then tvsCache is already
        /// set.
        /// </summary>
        TVServiceManager()
        {
            using (new CheckTime("TVServiceManager:Constructor"))
            {
                IsUsed = true;
                tvsCache = new TVServiceCache();

                Initialize();
            }
        }

        /// <summary>
        /// Removes the same five subscriptions that SubscribeEvents adds. It runs only when the
        /// garbage collector finalizes the instance.
        /// </summary>
        ~TVServiceManager()
        {
            FSLogger.DebugC("Destructor");
            Singleton<TVSSignalSubscriber>.GetInstance().Unsubscribe(SignalType.SignalChannelSearchFinished, this);
            Singleton<TVSSignalSubscriber>.GetInstance().Unsubscribe(SignalType.SignalSiAfterScanFinished, this);
            Singleton<TVSSignalSubscriber>.GetInstance().Unsubscribe(SignalType.SignalSourceChanged, this);
            Singleton<TVSSignalSubscriber>.GetInstance().Unsubscribe(SignalType.SignalSiDynamicUpdate, this);
            Singleton<TVSSignalSubscriber>.GetInstance().Unsubscribe(SignalType.SignalFactoryData, this);
        }

        /// <summary>
        /// The null-conditional call lets Finish run safely even if the cache was never assigned.
        /// </summary>
        internal void Finish()
        {
            FSLogger.DebugC("Finish");
            tvsCache?.Finish();
        }

        void Initialize()
        {
            FSLazyThread.RegisterJob(SubscribeEvents, "TVServiceManager.Initialize", null);
        }

        /// <summary>
        /// A finished channel search only sets a flag on the cache. Factory data and source changes
        /// resync at once. Dynamic SI updates are delayed through the timer. A finished SI scan
        /// resyncs only when the cache's SyncCahceInTermination flag is set. Any other signal is
        /// ignored.
        /// </summary>
        public void OnTvsSignalReceived(SignalType signal)
        {
            switch (signal)
            {
                // 채널 스캔 완료 후 SAM으로 넘어오는 시그널
                case SignalType.SignalChannelSearchFinished:
                    tvsCache.IsChannelSearchDone = true;
                    break;
                case SignalType.SignalFactoryData:
                case SignalType.SignalSourceChanged:
                    FSLogger.ErrorC("Sync TVService cache because of %s1", FSLogger.GetEnumName(signal));
                    tvsCache.SyncCache(false);
                    break;
                case SignalType.SignalSiDynamicUpdate:
                    FSLogger.ErrorC("<Delay> Sync TVService cache because of SignalSiDynamicUpdate");
                    StartSyncCacheTimer();
                    break;
                case SignalType.SignalSiAfterScanFinished:
                    if (tvsCache.SyncCahceInTermination)
                    {
                        FSLogger.ErrorC("Sync TVService cache because of %s1", FSLogger.GetEnumName(signal));
                        tvsCache.SyncCache(false);
                    }
                    break;
            }
        }

        /// <summary>
        /// The first call creates the timer and registers this instance as its handler. Each later
        /// call stops the timer and starts it again. A burst of dynamic updates therefore keeps
        /// pushing the sync back until the delay passes with no new update.
        /// </summary>
        void StartSyncCacheTimer()
        {
            try
            {
                if (syncCacheTimer == null)
                {
                    syncCacheTimer = BPIFactory.GetInstance().GetLibrary().GetTimer(syncCacheDelayTime);
                    syncCacheTimer.SetHandler(this);
                }
                else
                {
                    syncCacheTimer.Stop(true);
                }
                syncCacheTimer.Start("StartSyncCacheTimer");
            }
            catch (Exception e)
            {
                // A timer that can't be created is only logged, so no delayed sync happens for
                // this update.
                FSLogger.ErrorC("Can't create timer %s1", e.Message);
            }
        }

        public bool OnTimer()
        {
            // Performs the deferred resync. Because the timer fires once, the next dynamic update
            // has to start it again.
            tvsCache.SyncCache(false);
            return false;   //timer repeat flag, true: repeat, false:once.
        }

        /// <summary>
        /// Runs on the lazy thread that Initialize registers; the obj argument is not used. The
        /// subscribed signals must stay in step with the finalizer's unsubscribe list.
        /// </summary>
        void SubscribeEvents(object obj)
        {
            using (new CheckTime("TVServiceManager.SubscribeEvents"))
            {
                // 채널스캔이 완료되면 TvsManager에서 온다는 시그널 
                Singleton<TVSSignalSubscriber>.GetInstance().Subscribe(SignalType.SignalChannelSearchFinished, this);
                // msg로 넘오는 시그널로 syncCache
                Singleton<TVSSignalSubscriber>.GetInstance().Subscribe(SignalType.SignalSiAfterScanFinished, this);
                Singleton<TVSSignalSubscriber>.GetInstance().Subscribe(SignalType.SignalSourceChanged, this);

                Singleton<TVSSignalSubscriber>.GetInstance().Subscribe(SignalType.SignalSiDynamicUpdate, this);
                Singleton<TVSSignalSubscriber>.GetInstance().Subscribe(SignalType.SignalFactoryData, this);
            }
        }

        private bool IsATSC()
        {
            int value;
            // The outcome depends entirely on a successful config read. A failed read returns
            // false, even though the value 0 would otherwise count as the ATSC default.
            if (FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.PROP_IPTV_NETWORK_TYPE, out value))
            {
                // ATSC로 검색하는 것이 기본값
                if(value == 2 || value ==0 /* Default - ATSC */)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Builds the candidate modes for TVPlus, always with the current mode first and listed
        /// only once. Because Tuple compares by value, Contains and Remove find the matching entry.
        /// For example, with a current mode of (Cable,DVB) and a non-ATSC network, the result is
        /// [(Cable,DVB), (Air,DVB), (Satellite,NTSC), (Satellite,DVB)]. With ATSC and no IPTV, only
        /// the current mode is listed. Returns false, with an empty list, when the mode can't be
        /// read.
        /// </summary>
        private bool GetTvModePriorityListForTvPlus(out List<Tuple<AntennaMode, ServiceMode>> list)
        {
            list = new List<Tuple<AntennaMode, ServiceMode>>();

            TvMode currentTvMode;
            if (false == Singleton<TvModeCache>.GetInstance().GetTvMode(out currentTvMode))
            {
                return false;
            }

            Tuple<AntennaMode, ServiceMode> currentTvModeItem =
                    new Tuple<AntennaMode, ServiceMode>(currentTvMode.antennaMode, currentTvMode.serviceMode);
            if (currentTvMode.serviceMode == ServiceMode.IPTV)
            {
                list.Add(new Tuple<AntennaMode, ServiceMode>(AntennaMode.Air, ServiceMode.IPTV));
            }
            else
            {
                if (IsATSC() == false)
                {
                    list.Add(new Tuple<AntennaMode, ServiceMode>(AntennaMode.Air, ServiceMode.DVB));
                    list.Add(new Tuple<AntennaMode, ServiceMode>(AntennaMode.Cable, ServiceMode.DVB));
                    list.Add(new Tuple<AntennaMode, ServiceMode>(AntennaMode.Satellite, ServiceMode.NTSC));
                    list.Add(new Tuple<AntennaMode, ServiceMode>(AntennaMode.Satellite, ServiceMode.DVB));

                }
            }

            //Delete if exist
            if (list.Contains(currentTvModeItem))
            {
                list.Remove(currentTvModeItem);
            }
            //Insert first
            list.Insert(0, currentTvModeItem);
            return true;
        }



        /// <summary>
        /// Counts across all scanned services without applying any mode. TVPlus keeps only TVPlus
        /// channels, RF excludes them, and any other source applies no channel filter. Returns
        /// false on a negative result, a timeout or an exception.
        /// </summary>
        private bool GetServiceCountOfFullScanned(ref int serviceCount, TVSourceType source)
        {
            serviceCount = 0;
            try
            {
                int ret = 0;
                int count = 0;
                bool timeoutRet = FSTimeoutCall.Run<object>(o =>
                {
                    using (IService iS = TVServiceAPI.Instance().CreateService())
                    {
                        CriteriaHelper criteria = new CriteriaHelper();
                        if (source == TVSourceType.TVPlus)
                        {
                            criteria.Where(CriteriaItemEnum.ChannelType, (int)ChannelType.TVPlus);
                        }
                        else if (source == TVSourceType.RF)
                        {
                            criteria.WhereNot(CriteriaItemEnum.ChannelType, (int)ChannelType.TVPlus);
                        }
                        criteria.Fetch(12);
                        using (new CheckTime("IService::GetServiceCount"))
                        {
                            ret = iS.GetServiceCount(criteria, ref count);
                        }
                    }
                }, null, 5000);
                if (ret < 0 || timeoutRet == false)
                {
                    count = 0;
                    FSLogger.ErrorC("Fail to GetServiceCount. ret: %d1, timeoutRet: %s1", ret, (timeoutRet == true) ? "T" : "F");
                    return false;
                }
                else
                {
                    serviceCount = count;
                    FSLogger.ErrorC("TVSourceType[%s1] serviceCount[%d1]", FSLogger.GetEnumName(source), serviceCount);
                }
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Counts the services the given mode would show, without switching to it. The source and
        /// antenna filters from CreateCriteria come first, and the navigation criteria are then
        /// added to the same object. The count stays 0 on failure. Only -1 or a timeout is logged
        /// as an error.
        /// </summary>
        private int GetServiceCountInSpecificMode(TVSourceType source, AntennaMode antennaMode, ServiceMode serviceMode)
        {
            int count = 0;
            try
            {
                int ret = 0;
                bool timeoutRet = FSTimeoutCall.Run<object>(o =>
                {
                    using (IServiceNavigation iSN = TVServiceAPI.Instance().CreateServiceNavigation(Profile.Main, 0))
                    {
                        CriteriaHelper criteria = CreateCriteria(source, antennaMode);
                        criteria.Fetch(12);

                        using (new CheckTime("GetNavigationCriteria"))
                        {
                            NavigationModeHelper.GetNavigationCriteria(NavigationMode.All, ref criteria, NavigationSortMode.Default);
                        }

                        TvMode tvMode = new TvMode();
                        tvMode.antennaMode = antennaMode;
                        tvMode.serviceMode = serviceMode;

                        using (new CheckTime("IServiceNavigation::GetServiceCount with tvMode"))
                        {
                            ret = iSN.GetServiceCount(criteria, ref count, tvMode);
                        }
                    }
                    FSLogger.InfoC("%s1 [AntennaMode %s2, ServieMode %s3] Count %d1", FSLogger.GetEnumName(source), FSLogger.GetEnumName(antennaMode), FSLogger.GetEnumName(serviceMode), count);
                }, null, 5000);
                if (ret == -1 || timeoutRet == false)
                {
                    FSLogger.ErrorC("Failed GetServiceCount : %d1", ret);
                }
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
            return count;
        }

        /// <summary>
        /// Only a return value of 0, or a timeout, counts as failure. A source other than RF or
        /// TVPlus leaves ret at 0 and so returns false. latestServiceID is changed only on success.
        /// </summary>
        private bool GetLatestServiceIDFromTVS(ref ulong latestServiceID, TVSourceType source, TvMode tvMode)
        {
            try
            {
                int ret = 0;
                ulong serviceID = 0;
                bool timeoutRet = FSTimeoutCall.Run<object>(o =>
                {
                    using (IServiceNavigation iSN = TVServiceAPI.Instance().CreateServiceNavigation(Profile.Main, 0))
                    {
                        if (source == TVSourceType.RF)
                        {
                            using (new CheckTime($"IServiceNavigation::GetLatestRFService({tvMode.antennaMode}-{tvMode.serviceMode})"))
                            {
                                ret = iSN.GetLatestRFService(ref serviceID, tvMode);
                            }
                        }
                        else if (source == TVSourceType.TVPlus)
                        {
                            using (new CheckTime($"IServiceNavigation::GetLatestTvPlusService({tvMode.antennaMode}-{tvMode.serviceMode})"))
                            {
                                ret = iSN.GetLatestTvPlusService(ref serviceID, tvMode);
                            }
                        }
                    }
                    FSLogger.ErrorC("[Latest ServiceID] ret = %d1, %s1 => %d2", ret, FSLogger.GetEnumName(source), serviceID);
                }, null, 5000);
                if (ret == 0 || timeoutRet == false)
                {
                    FSLogger.ErrorC("Failed to get latest service id");
                    return false;
                }
                latestServiceID = serviceID;
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Tries the channel types in order and returns the first service of the first non-empty
        /// list. For example, on RF with no Analog services but some J83B ones, the first J83B
        /// service wins. Returns false only for other sources. Otherwise it returns true even when
        /// nothing is found or an exception is caught.
        /// </summary>
        private bool GetFirstServiceIDFromTVS(ref ulong firstServiceID, TVSourceType source, TvMode tvMode)
        {
            try
            {
                firstServiceID = 0;

                ChannelType[] channelTypeArray = null;
                if (source == TVSourceType.RF)
                {
                    // This order sets the priority between channel types when picking the first RF
                    // service.
                    channelTypeArray = new ChannelType[] {ChannelType.Analog, ChannelType.J83B, ChannelType.DvbTs, ChannelType.Atsc, ChannelType.DvbC};
                }
                else if (source == TVSourceType.TVPlus)
                {
                    channelTypeArray = new ChannelType[] {ChannelType.TVPlus};
                }
                else
                {
                    return false;
                }


                using (IServiceNavigation iSN = TVServiceAPI.Instance().CreateServiceNavigation(Profile.Main, 0))
                {
                    foreach (ChannelType channelType in channelTypeArray)
                    {
                        CriteriaHelper criteria = TVServiceCache.CreateTVSCriteria(channelType, null);
                        List<ServiceData> serviceList = new List<ServiceData>();
                        using (new CheckTime($"GetServiceList. ChannelType[{channelType}]"))
                        {
                            iSN.GetServiceList(criteria, serviceList, tvMode, ServiceListType.Unknown, false);
                            if (serviceList.Count > 0)
                            {
                                firstServiceID = serviceList[0].GetServiceId();
                                break;
                            }
                        }
                    }
                }
                FSLogger.DebugC("firstServiceID -> " + firstServiceID.ToString());
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
            return true;
        }

        /// <summary>
        /// For RF the channel types follow the antenna, and TVPlus channels are always excluded.
        /// For example, Cable gives ChannelType in [DvbC, J83B] and not TVPlus, while Undefined
        /// keeps only the exclusion. For TVPlus the channel type is fixed, and the antenna filters
        /// the TVPlus tuner unless it is Undefined.
        /// </summary>
        CriteriaHelper CreateCriteria(TVSourceType source, AntennaMode antennaMode = AntennaMode.Undefined)
        {
            FSLogger.DebugC("TVSourceType[%s1] AntennaMode[%s2]", FSLogger.GetEnumName(source), FSLogger.GetEnumName(antennaMode));
            CriteriaHelper criteria = new CriteriaHelper();

            List<int> channelTypeValue = new List<int>();

            if (source == TVSourceType.RF)
            {
                switch (antennaMode)
                {
                    case AntennaMode.Air:
                        channelTypeValue.Add((int)ChannelType.Atsc);
                        channelTypeValue.Add((int)ChannelType.Analog);
                        break;
                    case AntennaMode.Cable:
                        channelTypeValue.Add((int)ChannelType.DvbC);
                        channelTypeValue.Add((int)ChannelType.J83B);
                        break;
                    case AntennaMode.Satellite:
                        channelTypeValue.Add((int)ChannelType.DvbTs);
                        break;
                    default:
                        FSLogger.DebugC("Don't set ChannelType :%s1", FSLogger.GetEnumName(antennaMode));
                        break;
                }
                criteria.WhereNot(CriteriaItemEnum.ChannelType, (int)ChannelType.TVPlus);
            }
            else if (source == TVSourceType.TVPlus)
            {
                channelTypeValue.Add((int)ChannelType.TVPlus);
                if(antennaMode != AntennaMode.Undefined)
                {
                    // The antenna enum value is used directly as the TVPlusTuner criterion value.
                    criteria.Where(CriteriaItemEnum.TVPlusTuner, (int)antennaMode);
                }
            }

            // An empty list adds no WhereIn at all, so no channel type is filtered beyond any
            // exclusion already set.
            if (channelTypeValue.Count != 0)
            {
                criteria.WhereIn(CriteriaItemEnum.ChannelType, channelTypeValue);
            }
            return criteria;
        }

        void CheckServiceIdAvailableOnRecording(ref string serviceId)
        {
            // Null, empty and "0" IDs are left unchanged, because there is nothing to check.
            if(string.IsNullOrEmpty(serviceId) || string.Equals(serviceId, "0"))
            {
                FSLogger.ErrorC("Invalid service id to check");
                return;
            }

            ControlAPI controlAPI = ControlAPI.GetInstance();
            if(controlAPI == null)
            {
                FSLogger.ErrorC("Failed to create ControlAPI");
                return;
            }

            bool ret = true;
            // The ID is replaced only when the availability call returns 0 and reports that a
            // channel change is not available. In that case the first recording service ID is used
            // if the list call succeeds and count is above 0. In every other case the ID stays as
            // it was.
            if(controlAPI.IsChChangeAvailableOnRecording(UInt64.Parse(serviceId, NumberStyles.Any, CultureInfo.InvariantCulture), ref ret) == 0 && !ret)
            {
                ulong[] recordingServiceIdList = new ulong[2];
                int count = 0;
                if (controlAPI.GetRecordingServiceidList(recordingServiceIdList, ref count) == 0)
                {
                    FSLogger.ErrorC("count of service id : %d1", count);
                    if (count > 0 && recordingServiceIdList != null)
                    {
                        FSLogger.ErrorC("Set latestServiceID as first recording service id : %d1", recordingServiceIdList[0]);
                        serviceId = recordingServiceIdList[0].ToString();
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    return;
                }
            }
        }

        void CheckValidationOfServiceId(ref string serviceId, TVSourceType tvType)
        {
            // Only a cache miss changes anything. RF keeps the ID, whether it is "0" or any other
            // value that is missing from the cache, while TVPlus clears it to null.
            if (serviceId == null)
            {
                return;
            }

            ServiceData serviceData = GetServiceData(serviceId);
            if(serviceData == null)
            {
                if(tvType == TVSourceType.RF && string.Equals(serviceId, "0"))
                {
                    FSLogger.DebugC("serviceID as 0"); // TvPlus일 때는 0이 올 수 X
                }
                else if (tvType == TVSourceType.TVPlus)
                {
                    FSLogger.ErrorC("No exist in cache. Invalid serviceID:[%s1] ==> NULL", serviceId);
                    serviceId = null;
                }
                else
                {
                    FSLogger.ErrorC("No exist in cache. But use service id [%s1]", serviceId);
                }
            }
        }
    }
}
