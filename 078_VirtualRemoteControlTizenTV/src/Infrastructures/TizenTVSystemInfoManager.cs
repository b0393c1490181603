/*
 * Gathers TV platform state for the virtual remote control and acts on it. Product feature flags
 * are read from system_info once in Create, live values are read from Vconf on each call, and
 * other apps are started through AppControl. Create must run before the derived getters, because
 * it fixes the smart control type and, from it, the more-key kind, run mode and remote control
 * type. DetermineCurrentSource resolves the current source by trying the full-screen app,
 * HDMI-CEC, the viewer's source and MBR in turn, and caches the result for later source checks.
 * The CEC and Valsalin checks run on worker threads, and their getters join them for up to ten
 * seconds.
 */
namespace VirtualRemoteControl.TizenTV.Infrastructures
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using Tizen.Applications;
    using Tizen.NUI;
    using Tizen.TV.Application;
    using Tizen.TV.Broadcast.TVService;
    using Tizen.TV.Broadcast.TVService.Types;
    using Tizen.TV.Device.Terms;
    using Tizen.TV.Security.CA;
    using OperatorApplications = Tizen.TV.Security.CA.OperatorApplications;
    using Tizen.TV.Service.Settings;
    using Tizen.TV.Service.Sso;
    using Tizen.TV.System;
    using Tizen.TV.System.Config;
    using Tizen.TV.System.Hdmicec;
    using Tizen.TV.System.Manager;
    using Tizen.TV.System.Mbr;
    using Tizen.TV.System.RscManCenter;
    using VirtualRemoteControl.Core.Infrastructures;
    using VirtualRemoteControl.Core.Shared;

    /// <summary>
    /// GetSmartControlType, GetMoreKeyKind, GetRunModeKind and GetRemoteControlType return values
    /// fixed in Create. Methods such as IsTVAccessOn, IsRetailMode, IsEPGAlive and IsMhegRunning
    /// read Vconf on every call and cache nothing.
    /// </summary>
    public class TizenTVSystemInfoManager : ISystemInfoManager
    {
        /// <summary>
        /// These application ids are compared with the full-screen, partial-screen or focused app
        /// id using plain string equality, so a match must be exact and case-sensitive.
        /// </summary>
        private const string HomeAppId = "com.quavilor.tv.csfs";
        private const string EpgAppId = "org.tizen.epg";
        private const string ChannelManagerAppId = "org.tizen.channel-manager";
        private const string PvrPlayerAppId = "org.tizen.pvrplayer";
        private ILogger _logger;
        /// <summary>
        /// The product flags here (_isFreeStyle, _isSmartMonitor, _isPvrSuport, _isIwb and the
        /// others set by the Initialize helpers) are read once during Create and are not refreshed
        /// afterwards.
        /// </summary>
        private bool _isFreeStyle;
        private bool _isSmartMonitor;
        private SmartControlType _scType;
        private MoreKeyKind _moreKeyKind;
        private RemoteControlType _rcType;
        private bool _isAndroidOnTizenSupport;
        private bool _isLincense;
        private bool _isLite;
        private bool _isValsalin;
        private bool _isTTXSupport;
        private RunModeKind _runModeKind;
        private SystemInfoCountryE _countryId;
        /// <summary>
        /// Holds the result of the last DetermineCurrentSource run. IsPlayBackBtnSupport and
        /// IsExternalDevices read it without refreshing, so they reflect whenever detection last
        /// ran.
        /// </summary>
        private SourceKind _currentSource;
        private int _screenIdCount = 6;
        private bool _isPvrSuport;
        private bool _isIwb;
        private bool _isCecHasActiveSource;
        private bool _isSkipDone;
        private bool _isSkipTts;
        private bool _isSupportSecret;
        /// <summary>
        /// Set through InitializeExitStatus. While it is true, the USB-mount and power-off handlers
        /// leave the window and the number-pad key untouched.
        /// </summary>
        private bool _isExit;
        private bool _isB2BSupport;
        private bool _isFirstLaunch;
        /// <summary>
        /// Guards SetLaunchStateReady, so the ready state is written only by the first call on this
        /// instance.
        /// </summary>
        private bool _isReady;
        private ContentPageOrientation _orientation = ContentPageOrientation.Landscape;

        /// <summary>
        /// A viewer's position in this list is its screen id. The main viewer is 0 and sub viewer n
        /// is n, so "org.tizen.tv-viewer-sub3" maps to 3.
        /// </summary>
        private List<string> _screenId = new List<string>
        {
            "org.tizen.tv-viewer",
            "org.tizen.tv-viewer-sub1",
            "org.tizen.tv-viewer-sub2",
            "org.tizen.tv-viewer-sub3",
            "org.tizen.tv-viewer-sub4",
            "org.tizen.tv-viewer-sub5",
            "org.tizen.tv-viewer-sub6",
        };

        /// <summary>
        /// Kept so that RegisterPowerEventHandler can see whether a handler already exists. A
        /// non-null value makes later calls skip subscribing.
        /// </summary>
        private EventHandler<PowerOffEventArgs> _powerOffHandler;
        /// <summary>
        /// The CEC and Valsalin threads are joined with a timeout by their getters. The two
        /// registration threads are only started and never joined.
        /// </summary>
        private Thread _cecCheckThread;
        private Thread _valsalinCheckThread;
        private Thread _usbCallbackRegisterThread;
        private Thread _powerOffCallbackRegisterThread;

        public TizenTVSystemInfoManager(ILogger logger)
        {
            _logger = logger;
            _currentSource = SourceKind.ETC; // initial value is nothing.
        }

        /// <summary>
        /// Must run before the getters that return _scType, _moreKeyKind, _runModeKind or _rcType;
        /// until then those stay at their enum defaults. Order matters inside: the country is read
        /// first because BuildRunModeKind's region check uses it, InitializeRemoteType sets _scType
        /// before the builders use it, and _isFreeStyle and _isSmartMonitor are set before
        /// BuildRunModeKind reads them.
        /// </summary>
        public void Create()
        {
            _logger.TraceBegin();
            // The status returned by Vconf.GetInt is ignored here. The cast to SystemInfoCountryE
            // accepts any int, including values that have no named member.
            Vconf.GetInt("db/system/country", out int countryId);
            _countryId = (SystemInfoCountryE)countryId;
            {
                _logger.Info($"countryId={_countryId}");
            }

            InitiTTXSupport();
            InitializeRemoteType();

            InitializeAndroidOnTizenSupport(_scType);
            InitializeLicenseTVSupport();
            InitializeLiteMemory();
            InitializeIsSupportSecert();
            // Starts a thread that subscribes to USB events; Create does not wait for that thread.
            InitializeUsbConnected();
            InitializeIsB2BSupport();
            // Sets the window notification level now, and again on every change of the AOV key.
            InitAOVMode();
            _logger.Info("InitializeFirstLaunchStatus(true)");
            // Marks this instance as on its first launch; callers can change the flag later
            // through the same method.
            InitializeFirstLaunchStatus(true);
            // Registers a Vconf callback so the window hides whenever the demo player becomes the
            // full-screen app.
            InitializeDemoPlayer();
            _isPvrSuport = system_info.GetCustomBoolean("com.quavilor/featureconf/pvr.pvr_support");
            _logger.Info($"SmartMonitor={_isPvrSuport}");
            _isFreeStyle = system_info.GetCustomBoolean("com.quavilor/featureconf/luxo.lighthome_support");
            _logger.Info($"FreeStyle={_isFreeStyle}");
            _isSmartMonitor = system_info.GetCustomBoolean("com.quavilor/featureconf/product.smart_monitor_feature_support");
            _logger.Info($"SmartMonitor={_isSmartMonitor}");
            _isIwb = system_info.GetCustomBoolean("com.quavilor/featureconf/iwb_support");
            // Derived from _scType, so it depends on InitializeRemoteType having run above. For
            // example, IR_BLASTER gives VERTICAL here.
            _moreKeyKind = BuildMoreKeyKind(_scType);
            _logger.Info($"MoreKeyKind={_moreKeyKind}");
            // With a VERTICAL more key and neither FreeStyle nor smart monitor set, this yields
            // CombinedColorMode whatever the region.
            _runModeKind = BuildRunModeKind(_moreKeyKind, IsEUorNLorAUorNZRegion(), _isSmartMonitor, _isFreeStyle);
            // Derived from the same _scType as the more-key kind, but through a separate mapping.
            _rcType = BuildRemoteControlType(_scType);
            _logger.Info($"RemoteContorlType={_rcType}");
            _logger.TraceEnd();
        }

        /// <summary>
        /// Keeps the raw feature value only when it falls in the inclusive range ON_KEY_TYPE to
        /// TEST_NEW_UI. This range check relies on the enum's numeric order. Any value outside the
        /// range becomes ORIGINAL, which BuildMoreKeyKind maps to NORMAL and BuildRemoteControlType
        /// maps to SAPPHIRE.
        /// </summary>
        private void InitializeRemoteType()
        {
            int n;
            n = system_info.GetCustomInt("com.quavilor/featureconf/sc_type");
            var type = (SmartControlType)n;
            _logger.Info($"SmartControlType={type}");
            if (type >= SmartControlType.ON_KEY_TYPE && type <= SmartControlType.TEST_NEW_UI)
            {
                _scType = type;
            }
            else
            {
                _scType = SmartControlType.ORIGINAL;
            }
        }

        private void InitializeAndroidOnTizenSupport(SmartControlType scType)
        {
            _isAndroidOnTizenSupport = system_info.GetCustomBoolean("com.quavilor/featureconf/android_on_tizen.support");
            _logger.Info($"AndroidOnTizenSupport={_isAndroidOnTizenSupport}");
        }

        /// <summary>
        /// The TV counts as a license TV whenever the manufacturer string differs from the literal
        /// compared here. Any other string, including an empty one, sets _isLincense to true.
        /// </summary>
        private void InitializeLicenseTVSupport()
        {
            _isLincense = (system_info.GetCustomString("com.quavilor/featureconf/product.manufacturer") != "Quavilor");
            _logger.Info($"_isLincense={_isLincense}");
        }

        private void InitializeLiteMemory()
        {
            _isLite = system_info.GetCustomBoolean("com.quavilor/featureconf/product.lite_memory.support");
            _logger.Info($"_isLite={_isLite}");
        }

        public bool IsAndroidOnTizenSupport()
        {
            _logger.Info($"{_isAndroidOnTizenSupport}");
            return _isAndroidOnTizenSupport;
        }

        public bool IsLicenseTv()
        {
            _logger.Info($"{_isLincense}");
            return _isLincense;
        }

        public bool IsLiteMemory()
        {
            _logger.Info($"{_isLite}");
            return _isLite;
        }

        /// <summary>
        /// True only when both the license flag and the lite-memory flag read in Create are set.
        /// </summary>
        public bool IsLicenseLiteTv()
        {
            _logger.Info($"{_isLincense}, {_isLite}");
            if (_isLincense && _isLite)
            {
                return true;
            }
            return false;
        }

        private void InitializeDemoPlayer()
        {
            // DemoPlayerShowCb runs whenever the full-screen app key changes. The IntPtr.Zero user
            // data is not used by the callback.
            Vconf.NotifyKeyChanged("memory/appfw/current_fullscreen_appid", DemoPlayerShowCb, IntPtr.Zero);
        }

        /// <summary>
        /// Re-reads the full-screen app id instead of using node. When the demo player is now
        /// full-screen the window is hidden; any other app causes no action.
        /// </summary>
        private void DemoPlayerShowCb(IntPtr node, IntPtr userData)
        {
            var appid = GetFullScreenAppId();
            if (appid == "com.quavilor.tv.demo-player")
            {
                _logger.Info("demo-player is working, not allow QL,QS,VR,ST");
                RequestHide();
            }
        }

        /// <summary>
        /// Only the first call writes "ready" to the launch-state key. _isReady is set after the
        /// asynchronous write is issued, whatever that call returns, so every later call returns
        /// early.
        /// </summary>
        public void SetLaunchStateReady()
        {
            if (_isReady)
            {
                return;
            }
            _logger.Info("set launch state as ready");
            Vconf.SetStringAsync("memory/function-osd/state_to_launch", "ready");
            _isReady = true;
        }

        public SmartControlType GetSmartControlType()
        {
            _logger.Info($"{_scType}");
            return _scType;
        }

        public void InitializeSkipDone(bool isSkipDone)
        {
            _isSkipDone = isSkipDone;
        }

        /// <summary>
        /// Any non-zero use_mode counts as retail mode. The status from the read is ignored, and
        /// only the out value is compared.
        /// </summary>
        public bool IsRetailMode()
        {
            int retailModeOn;
            Vconf.GetInt("db/menu/support/use_mode", out retailModeOn);
            _logger.Info($"use_mode: {retailModeOn}");
            return (retailModeOn != 0);
        }

        public bool IsB2BSupport()
        {
            return _isB2BSupport;
        }

        private void InitializeIsB2BSupport()
        {
            _isB2BSupport = system_info.GetCustomBoolean("com.quavilor/featureconf/ep.eden_for_b2btv.support");
            _logger.Info($"B2B support: {_isB2BSupport}");
        }

        public void InitializeSkipTts(bool isSkipTts)
        {
            _isSkipTts = isSkipTts;
        }

        public bool GetSkipDone()
        {
            return _isSkipDone;
        }

        public bool GetSkipTts()
        {
            return _isSkipTts;
        }

        /// <summary>
        /// Runs the broadcaster query on a background thread so it does not block startup. _isValsalin
        /// stays false on any failure, including null service objects. The value becomes true only
        /// when GetBroadcaster returns a positive result and reports Valsalin.
        /// </summary>
        public void InitializeIsValsalin()
        {
            _valsalinCheckThread = new Thread(() =>
            {
                _logger.TraceBegin();
                // Resets the flag when the new thread starts, so a repeated InitializeIsValsalin
                // call does not keep a true value from an earlier run while the query is pending.
                _isValsalin = false;
                // The using declarations dispose these service objects when the lambda returns,
                // including on the early returns below.
                using var pSospecControl = TVServiceAPI.Instance().CreateServiceOperatorSpecControl();
                if (pSospecControl == null)
                {
                    _logger.Error("pSospecControl is NULL !!");
                    return;
                }

                using var pServiceNavigation = TVServiceAPI.Instance().CreateServiceNavigation(Profile.Main, 0);
                // Starts as Error so that, if GetBroadcaster leaves it unchanged, the Valsalin
                // comparison below fails.
                BroadCaster currentBroadcaster = BroadCaster.Error;

                if (pServiceNavigation == null)
                {
                    _logger.Error("pServiceNavigation is NULL !!");
                    return;
                }

                TvMode currentTvMode = new TvMode();
                pServiceNavigation.GetTvMode(currentTvMode);
                _logger.Error($"{currentTvMode}");
                int ret = pSospecControl.GetBroadcaster(currentTvMode, ref currentBroadcaster);
                _logger.Error($"ret is: {ret}, {currentBroadcaster}");
                if (ret > 0 && currentBroadcaster == BroadCaster.Valsalin)
                {
                    _isValsalin = true;
                }

                _logger.Info($"IsValsalin={_isValsalin}");
                _logger.TraceEnd();
            });
            // IsValsalin joins this thread, so the broadcaster query overlaps other startup work
            // until the value is first asked for.
            _valsalinCheckThread?.Start();
        }

        /// <summary>
        /// Maps the smart control type to a more-key layout. ON_KEY_TYPE and ZEROC_NORMAL give
        /// HORIZONTAL. IR_BLASTER, ZEROC_LEAN, MBM_LEAN and TEST_NEW_UI give VERTICAL. Every other
        /// listed or unlisted type gives NORMAL.
        /// </summary>
        private MoreKeyKind BuildMoreKeyKind(SmartControlType scType)
        {
            MoreKeyKind moreKeyKind;
            switch (scType)
            {
                case SmartControlType.ON_KEY_TYPE:
                    moreKeyKind = MoreKeyKind.HORIZONTAL;
                    break;
                case SmartControlType.AU_NZ1:
                case SmartControlType.AU_NZ2:
                case SmartControlType.AU_NZ1_NO_VS:
                case SmartControlType.LITE_FOLD_PACK:
                case SmartControlType.LITE_UNLOCK:
                case SmartControlType.AU_NZ_NEW:
                case SmartControlType.NOT_REGION:
                    moreKeyKind = MoreKeyKind.NORMAL;
                    break;
                case SmartControlType.IR_BLASTER:
                    moreKeyKind = MoreKeyKind.VERTICAL;
                    break;
                case SmartControlType.ZEROC_NORMAL:
                    moreKeyKind = MoreKeyKind.HORIZONTAL;
                    break;
                case SmartControlType.ORIGINAL:
                    moreKeyKind = MoreKeyKind.NORMAL;
                    break;
                case SmartControlType.ZEROC_LEAN:
                case SmartControlType.MBM_LEAN:
                    moreKeyKind = MoreKeyKind.VERTICAL;
                    break;
                case SmartControlType.ZEROC_N_LEAN:
                case SmartControlType.LITE_AU_NZ2:
                case SmartControlType.AU_NZ3:
                    moreKeyKind = MoreKeyKind.NORMAL;
                    break;
                case SmartControlType.TEST_NEW_UI:
                    moreKeyKind = MoreKeyKind.VERTICAL;
                    break;
                default:
                    moreKeyKind = MoreKeyKind.NORMAL;
                    break;
            }
            return moreKeyKind;
        }

        public MoreKeyKind GetMoreKeyKind()
        {
            _logger.Info($"{_moreKeyKind}");
            return _moreKeyKind;
        }

        /// <summary>
        /// Maps the smart control type to LITE for ON_KEY_TYPE, ZEROC_LEAN and any type not listed,
        /// and to SAPPHIRE for the rest. For example, LITE_AU_NZ2 reaches the default here and
        /// becomes LITE, while BuildMoreKeyKind maps it to NORMAL.
        /// </summary>
        private RemoteControlType BuildRemoteControlType(SmartControlType scType)
        {
            RemoteControlType remoteControlType;
            switch (scType)
            {
                case SmartControlType.ON_KEY_TYPE:
                    remoteControlType = RemoteControlType.LITE;
                    break;
                case SmartControlType.AU_NZ1:
                case SmartControlType.AU_NZ2:
                case SmartControlType.AU_NZ1_NO_VS:
                case SmartControlType.LITE_FOLD_PACK:
                case SmartControlType.LITE_UNLOCK:
                case SmartControlType.AU_NZ_NEW:
                case SmartControlType.NOT_REGION:
                    remoteControlType = RemoteControlType.SAPPHIRE;
                    break;
                case SmartControlType.IR_BLASTER:
                    remoteControlType = RemoteControlType.SAPPHIRE;
                    break;
                case SmartControlType.ZEROC_NORMAL:
                    remoteControlType = RemoteControlType.SAPPHIRE;
                    break;
                case SmartControlType.ORIGINAL:
                    remoteControlType = RemoteControlType.SAPPHIRE;
                    break;
                case SmartControlType.ZEROC_LEAN:
                    remoteControlType = RemoteControlType.LITE;
                    break;
                case SmartControlType.MBM_LEAN:
                case SmartControlType.ZEROC_N_LEAN:
                    remoteControlType = RemoteControlType.SAPPHIRE;
                    break;
                case SmartControlType.TEST_NEW_UI:
                    remoteControlType = RemoteControlType.SAPPHIRE;
                    break;
                default:
                    remoteControlType = RemoteControlType.LITE;
                    break;
            }
            return remoteControlType;
        }

        public RemoteControlType GetRemoteControlType()
        {
            _logger.Info($"{_rcType}");
            return _rcType;
        }

        /// <summary>
        /// Only a stored value of exactly 1 counts as on. The status from the read is ignored.
        /// </summary>
        public bool IsTVAccessOn()
        {
            bool isTvAccessOn = false;
            Vconf.GetInt("memory/menu/network/screenmirroring/tv_access_status", out var TVAccessOn);
            isTvAccessOn = TVAccessOn == 1;
            _logger.Info($"{isTvAccessOn}");
            return isTvAccessOn;
        }

        /// <summary>
        /// Waits up to 10 seconds for the Valsalin check thread. If the thread is still running after
        /// that, or was never started, the value read is the current, possibly default false.
        /// </summary>
        public bool IsValsalin()
        {
            _logger.Info("IsValsalin Start");
            // Joining a thread that has already finished returns at once, so only the first call
            // after startup can actually wait.
            _valsalinCheckThread?.Join(10000);
            _logger.Info($"{_isValsalin}");
            return _isValsalin;
        }

        public bool IsIWBSupport()
        {
            _logger.Info($"{_isIwb}");
            return _isIwb;
        }

        public bool IsPvrSupport()
        {
            _logger.Info($"{_isPvrSuport}");
            return _isPvrSuport;
        }

        /// <summary>
        /// Reads the key fresh on every call and can return null. Callers compare the result
        /// against fixed app ids, and FullScreenAppIsWeb treats a blank or null id as not a web
        /// app.
        /// </summary>
        public string GetFullScreenAppId()
        {
            string fullScreenAppId = Vconf.GetString("memory/appfw/current_fullscreen_appid");
            _logger.Info(fullScreenAppId ?? "");
            return fullScreenAppId;
        }

        public string GetPartialScreenAppId()
        {
            string partialScreenAppId = Vconf.GetString("memory/appfw/current_partial_appid");
            _logger.Info(partialScreenAppId ?? "");
            return partialScreenAppId;
        }

        public ContentPageOrientation GetOrientation()
        {
            _logger.Info($"{_orientation}");
            return _orientation;
        }

        public void SetOrientation(ContentPageOrientation orientation)
        {
            _orientation = orientation;
        }

        /// <summary>
        /// Finds the app that holds audio focus in multi-view. The focus id from RscCenter is
        /// matched against each zone's id, and the matching zone's app id is returned. Returns null
        /// when the zone list is null or no zone matches.
        /// </summary>
        public string GetMutiViewFocusAppId()
        {
            RscCenter.GetAudioFocus(out int audioFocusId);
            _logger.Error($"Audio Focus Id: {audioFocusId}");
            List<RscZone> zoneList = RscCenter.GetZoneList();
            if (zoneList == null)
            {
                _logger.Error($"Can not get Audio focus, Checked by resourceCenter!!");
                return null;
            }
            foreach (RscZone rscZone in zoneList)
            {
                if (rscZone.GetZoneId() == audioFocusId)
                {
                    _logger.Error($"focus App Id: " + rscZone.GetAppId());
                    return rscZone.GetAppId();
                }
            }
            _logger.Error($"Can not get Audio focus, Checked by resourceCenter!!");
            return null;
        }

        /// <summary>
        /// Exceptions from AppManagerExtension are logged and turned into null, so
        /// LaunchScheduleManagerScheduled treats a failed lookup as the EPG not being focused.
        /// </summary>
        private string GetFocusedAppId()
        {
            try
            {
                string appId = AppManagerExtension.GetFocusedAppId();
                _logger.Info(appId ?? "");
                return appId;
            }
            catch (Exception ex)
            {
                _logger.Error(ex.Message ?? "");
            }
            return null;
        }

        /// <summary>
        /// Hides the NUI window without exiting the app. The demo-player callback, the USB and
        /// power-off handlers, and unknown UI statuses all end here.
        /// </summary>
        public void RequestHide()
        {
            _logger.Info("app request hide");
            Tizen.NUI.Window.Instance.Hide();
        }

        public void RequestExit()
        {
            _logger.Info("app request exit");
            Tizen.Applications.Application.Current.Exit();
        }

        private bool FullScreenAppIsHome(string fullScreenAppId)
        {
            if (fullScreenAppId == HomeAppId)
                return true;

            return false;
        }

        /// <summary>
        /// A blank id returns false before any lookup is made. Otherwise the installed app is
        /// looked up, and only an app type of "webapp" gives true; a null app info gives false.
        /// </summary>
        private bool FullScreenAppIsWeb(string fullScreenAppId)
        {
            if (string.IsNullOrWhiteSpace(fullScreenAppId))
            {
                _logger.Info("fullScreenAppId:" + fullScreenAppId + " is null !");
                return false;
            }
            var appInfo = ApplicationManager.GetInstalledApplication(fullScreenAppId);
            if (appInfo?.ApplicationType == "webapp")
            {
                return true;
            }
            return false;
        }

        private bool FullScreenAppIsEPG(string fullScreenAppId)
        {
            if (fullScreenAppId == EpgAppId)
                return true;

            return false;
        }

        private bool FullScreenAppIsChannelManager(string fullScreenAppId)
        {
            if (fullScreenAppId == ChannelManagerAppId)
                return true;

            return false;
        }

        private bool FullScreenAppIsPvrPlayer(string fullScreenAppId)
        {
            if (fullScreenAppId == PvrPlayerAppId)
                return true;

            return false;
        }

        /// <summary>
        /// Pauses the partial-screen app only when it is one of the three listed ids. Any other
        /// partial app, or none at all, is left running.
        /// </summary>
        public void PauseAppsBeforeLaunch()
        {
            _logger.TraceBegin();
            string partialScreenAppId = GetPartialScreenAppId();
            if (partialScreenAppId == HomeAppId || partialScreenAppId == "org.tizen.menu" || partialScreenAppId == "org.tizen.connection-guide-app")
            {
                _logger.Info("Pause " + partialScreenAppId + "!");
                AppManagerExtension.PauseApp(partialScreenAppId);
            }
            _logger.TraceEnd();
        }

        /// <summary>
        /// Returns the list index of a viewer app id; for example, "org.tizen.tv-viewer-sub2" gives
        /// 2 and "org.tizen.tv-viewer" gives 0. Blank or unknown ids give -1, which callers treat
        /// as not a TV viewer.
        /// </summary>
        public int GetScreenId(string audioFocus)
        {
            int screenId = -1;
            if (!string.IsNullOrWhiteSpace(audioFocus) && _screenId.Contains(audioFocus))
            {
                screenId = _screenId.IndexOf(audioFocus);
            }
            _logger.Error($"Screen Id: {screenId}");
            return screenId;
        }

        /// <summary>
        /// Tries the detectors in a fixed order and takes the first that returns true: full-screen
        /// app, then HDMI-CEC, then the viewer's source, then MBR. sourceKind is passed along the
        /// chain by ref, so a detector that writes it and still returns false affects the result.
        /// In multi-view with a non-viewer audio focus, TryGetSourceKindBySource sets Background;
        /// MBR then returns false, and Background is stored instead of ETC.
        /// </summary>
        public void DetermineCurrentSource()
        {
            SourceKind sourceKind = SourceKind.ETC;
            // The CEC step that follows can block for up to ten seconds while it joins the CEC
            // thread.
            if (TryGetSourceKindByFullScreenApp(ref sourceKind))
            {
                _logger.Info("");
            }
            else if (TryGetSourceKindByCec(ref sourceKind))
            {
                _logger.Info("");
            }
            else if (TryGetSourceKindBySource(ref sourceKind))
            {
                _logger.Info("");
            }
            else if (TryGetSourceKindByMbr(ref sourceKind))
            {
                _logger.Info("");
            }
            else
            {
                _logger.Info("");
            }

            // Stored only after the whole chain has run, so values written by the detectors
            // part-way through are never published on their own.
            _currentSource = sourceKind;
        }

        /// <summary>
        /// The full-screen id is read once and tested against home, any installed web app, EPG,
        /// channel manager and PVR player, in that order. On no match, sourceKind is left as it was
        /// and false is returned.
        /// </summary>
        private bool TryGetSourceKindByFullScreenApp(ref SourceKind sourceKind)
        {
            bool isMatched = false;
            string fullScreenAppId = GetFullScreenAppId();

            if (FullScreenAppIsHome(fullScreenAppId))
            {
                sourceKind = SourceKind.Home;
                isMatched = true;
            }
            else if (FullScreenAppIsWeb(fullScreenAppId))
            {
                sourceKind = SourceKind.Webapp;
                isMatched = true;
            }
            else if (FullScreenAppIsEPG(fullScreenAppId))
            {
                sourceKind = SourceKind.Epg;
                isMatched = true;
            }
            else if (FullScreenAppIsChannelManager(fullScreenAppId))
            {
                sourceKind = SourceKind.ChannelManager;
                isMatched = true;
            }
            else if (FullScreenAppIsPvrPlayer(fullScreenAppId))
            {
                sourceKind = SourceKind.PvrPlayer;
                isMatched = true;
            }
            _logger.Info($"{isMatched}, {sourceKind}");
            return isMatched;
        }

        /// <summary>
        /// A false argument returns false without touching the TV service. Otherwise the current
        /// service info for the main profile is fetched, and the result is true only when its
        /// channel type is TVPlus. A return code other than 1 is logged and the channel type is
        /// still read from serviceData. Any exception gives false.
        /// </summary>
        public bool IsTVPlus(bool isSourTV)
        {
            if (!isSourTV)
            {
                return false;
            }
            try
            {
                using var pServiceNavigation = TVServiceAPI.Instance().CreateServiceNavigation(Profile.Main, 0);
                if (pServiceNavigation == null)
                {
                    _logger.Error($"Service Navigation Return Error!!");
                    return false;
                }

                ChannelType currentChannelType = ChannelType.None;
                var serviceCriteria = new CriteriaHelper();
                serviceCriteria.Fetch(1);
                using var serviceData = new ServiceData();

                var ret = pServiceNavigation.GetCurrentServiceInfo(serviceCriteria, serviceData);
                if (ret != 1)
                {
                    _logger.Error($"TV service : {ret} is Error!!");
                }
                currentChannelType = serviceData.GetChannelType();
                _logger.Error($"Channel Type : {currentChannelType}");
                if (currentChannelType == ChannelType.TVPlus)
                {
                    _logger.Error($"Current is Tv Plus mode!!");
                    return true;
                }
            }
            catch (Exception ex)
            {
                _logger.Error($"Can't determine current source is TVPlus / RF. {ex.Message}");
            }
            return false;
        }

        /// <summary>
        /// Chooses the screen id from the full-screen app: 0 for the single viewer, or the
        /// audio-focused viewer's index in multi-view. Any other full-screen app returns false. In
        /// multi-view, a focus that is not a viewer also returns false and sets Background.
        /// </summary>
        private bool TryGetSourceKindBySource(ref SourceKind sourceKind)
        {
            int screenId = -1;
            if (GetFullScreenAppId() == "org.tizen.tv-viewer")
            {
                screenId = GetScreenId("org.tizen.tv-viewer");
            }
            else if (GetFullScreenAppId() == "com.quavilor.tv.multiscreen")
            {
                screenId = GetScreenId(GetMutiViewFocusAppId());
                if (screenId == -1)
                {
                    sourceKind = SourceKind.Background;
                    return false;
                }
            }
            else
            {
                _logger.Error($"Not focus on TV viewer or multiscreen!");
                return false;
            }
            _logger.Error($"Get source!");
            Source changedSource = Source.Undefined;
            // screenId is in the range 0 to 6 here because the -1 case returned earlier, so the
            // ushort cast cannot wrap.
            using (var sourceControl = TVServiceAPI.Instance().CreateSourceControl(Profile.Main, (ushort)screenId))
            {
                sourceControl.GetCurrentSourceInfo(ref changedSource);
            }

            _logger.Error($"Get source {changedSource}!");
            bool isMatched = true;
            switch (changedSource)
            {
                // Tv and Hdmi1Dvd sources are refined further: a TV Plus channel first, then an
                // active TV Key operator profile, otherwise plain RF. Both refinements query the
                // TV service again.
                case Source.Tv:
                case Source.Hdmi1Dvd:
                    if (IsTVPlus(true))
                    {
                        sourceKind = SourceKind.TVPlus;
                    }
                    else if (IsTVKeyAppSupport())
                    {
                        sourceKind = SourceKind.TVKey;
                    }
                    else
                    {
                        sourceKind = SourceKind.RF;
                    }
                    break;

                // These three source values are all reported as USB.
                case Source.COMPONENT1:
                case Source.COMPONENT2:
                case Source.Multimedia:
                    sourceKind = SourceKind.USB;
                    break;

                case Source.Background:
                    sourceKind = SourceKind.Background;
                    break;

                // Unlisted sources leave sourceKind unchanged and return false, so
                // DetermineCurrentSource moves on to the MBR check.
                default:
                    isMatched = false;
                    break;
            }
            _logger.Error($"{isMatched}, {sourceKind}");
            return isMatched;
        }

        /// <summary>
        /// Relies on CheckCecHasActiveSource having started the CEC thread. If it was never
        /// started, IsCecHasActiveSource returns the default false at once.
        /// </summary>
        private bool TryGetSourceKindByCec(ref SourceKind sourceKind)
        {
            bool isMatched = false;
            if (IsCecHasActiveSource())
            {
                sourceKind = SourceKind.HDMI_CEC;
                isMatched = true;
            }
            _logger.Info($"{isMatched}, {sourceKind}");
            return isMatched;
        }

        /// <summary>
        /// Continues only when a TV viewer is full-screen, or when multi-view has a blank audio
        /// focus or a focus on a viewer; a null focus also passes this check. RVU is detected from
        /// the current-source string before MBR is queried.
        /// </summary>
        private bool TryGetSourceKindByMbr(ref SourceKind sourceKind)
        {
            if (GetFullScreenAppId() != "com.quavilor.tv.multiscreen")
            {
                if (GetFullScreenAppId() != "org.tizen.tv-viewer")
                {
                    _logger.Error("Not focus on TV viewer or multiscreen!");
                    return false;
                }
            }
            else
            {
                var audioFocus = GetMutiViewFocusAppId();
                if (!string.IsNullOrWhiteSpace(audioFocus) && audioFocus != "org.tizen.tv-viewer"
                    && !audioFocus.Contains("org.tizen.tv-viewer-sub"))
                {
                    _logger.Error("Not focus on Tv viewer or Mbr!");
                    return false;
                }
            }
            var isRvuValue = Vconf.GetString("memory/eden/source/current_source");
            _logger.Error("isRvuValue : " + isRvuValue);
            // This is a plain substring search, not parsing: the exact text "source_type":"rvu"
            // must appear, with no spaces around the colon.
            if (isRvuValue != null && isRvuValue.Contains("\"source_type\":\"rvu\""))
            {
                sourceKind = SourceKind.RVU;
                return true;
            }
            bool isMatched = false;
            var isIpValue = Vconf.GetString("db/mvpd_list/is_ipcontrol");
            _logger.Error("isIpValue : " + isIpValue);
            var activityIndex = Mbr.GetActivityIndex();
            _logger.Error($"Current Activity Index: {activityIndex}");
            // Activity info is fetched when the activity index is not SOURCE_MBR, or when the
            // IP-control key reads exactly "IP". With SOURCE_MBR and no IP control, the method
            // returns false without querying.
            if (activityIndex != MbrActivityIndex.SOURCE_MBR || (isIpValue != null && isIpValue == "IP"))
            {
                ActivityInfoUnit currentActivityInfo = null;
                // An exception from GetCurrentActivityInfo is logged and leaves
                // currentActivityInfo null, which gives no match.
                try
                {
                    Mbr.GetCurrentActivityInfo(out currentActivityInfo);
                }
                catch (Exception ex)
                {
                    _logger.Error(ex.Message ?? "");
                }
                if (currentActivityInfo != null)
                {
                    // Each listed activity mode maps to its MBR source kind. An unlisted mode
                    // leaves sourceKind unchanged and reports no match.
                    switch (currentActivityInfo.activityMode)
                    {
                        case MbrActivityMode.IP:
                            sourceKind = SourceKind.MBR_IP;
                            isMatched = true;
                            break;
                        case MbrActivityMode.INTERNET:
                            sourceKind = SourceKind.MBR_INTERNET;
                            isMatched = true;
                            break;
                        case MbrActivityMode.TVKEYAPP:
                            sourceKind = SourceKind.MBR_TVKEY;
                            isMatched = true;
                            break;
                        case MbrActivityMode.TVLAUNCHER:
                            sourceKind = SourceKind.MBR_TVLAUNCHER;
                            isMatched = true;
                            break;
                        case MbrActivityMode.AIRPLAY:
                            sourceKind = SourceKind.MBR_ARIPLAY;
                            isMatched = true;
                            break;
                        case MbrActivityMode.CHROMECAST:
                            sourceKind = SourceKind.MBR_CHROMECAST;
                            isMatched = true;
                            break;
                        case MbrActivityMode.EMPTY:
                            sourceKind = SourceKind.MBR_EMPTY;
                            isMatched = true;
                            break;
                        default:
                            isMatched = false;
                            break;
                    }
                }
            }
            _logger.Info($"{isMatched}, {sourceKind}");
            return isMatched;
        }

        /// <summary>
        /// Re-runs the full detection on every call, so it can block on the CEC join and on several
        /// platform queries before returning the cached value.
        /// </summary>
        public SourceKind GetCurrentSourceKind()
        {
            DetermineCurrentSource();
            _logger.Info($"{_currentSource}");
            return _currentSource;
        }

        /// <summary>
        /// TTX support stays false on FreeStyle or smart-monitor products, whatever the TTX feature
        /// says. Only on other products is the TTX flag read and logged.
        /// </summary>
        private void InitiTTXSupport()
        {
            _isTTXSupport = false;

            var IsLighthomeSupported = system_info.GetCustomBoolean("com.quavilor/featureconf/luxo.lighthome_support");
            var IsSmartMonitorSupported = system_info.GetCustomBoolean("com.quavilor/featureconf/product.smart_monitor_feature_support");
            if (IsLighthomeSupported || IsSmartMonitorSupported) //FreeStyle, UHD SmartMonitor
            {
                return;
            }
            _isTTXSupport = system_info.GetCustomBoolean("com.quavilor/featureconf/product.ttx_support");

            _logger.Info($"ttxsupport={_isTTXSupport}");
        }

        public bool IsTTXSupport()
        {
            _logger.Info($"{_isTTXSupport}");
            return _isTTXSupport;
        }

        /// <summary>
        /// The EPG counts as alive only when the read succeeds with status 0 and guide_show is
        /// exactly 1. A failed read gives false.
        /// </summary>
        public bool IsEPGAlive()
        {
            bool isEPGAlive = false;

            if (Vconf.GetInt("memory/epg/guide_show", out var epg) == 0)
            {
                _logger.Info($"epg={epg}");
                isEPGAlive = (epg == 1);
            }

            _logger.Info($"{isEPGAlive}");

            return isEPGAlive;
        }

        /// <summary>
        /// If Terms.GetInstance() returns null, the call is skipped and isAgreed stays 0, so the
        /// result is false. Only a stored agreement of 1 gives true.
        /// </summary>
        public bool IsViewAgreement()
        {
            int isAgreed = 0;

            Terms.GetInstance()?.GetDisclaimerItemAgreement("viewing", ref isAgreed);

            _logger.Info($"isAgreed={isAgreed}");

            return isAgreed == 1;
        }

        /// <summary>
        /// Any exception from Sso is logged as a warning and treated as logged out.
        /// </summary>
        public bool IsSSOLogin()
        {
            int isLogin = 0;

            try
            {
                isLogin = Sso.GetLoginStatus();
            }
            catch (Exception e)
            {
                _logger.Warn($"{e}");
            }

            return isLogin == 1;
        }

        private SystemInfoCountryE GetCountryId()
        {
            return _countryId;
        }

        /// <summary>
        /// Uses the country cached in Create, so a country change after startup is not seen here.
        /// </summary>
        public bool IsRegionKRUS()
        {
            bool ret;
            SystemInfoCountryE countryId = GetCountryId();
            if (countryId == SystemInfoCountryE.KR || countryId == SystemInfoCountryE.USA)
            {
                ret = true;
            }
            else
            {
                ret = false;
            }

            _logger.Info($"{ret}");

            return ret;
        }

        public string GetLaunchRequest()
        {
            return Vconf.GetString("memory/function-osd/launch_request");
        }

        public bool IsHighContrast()
        {
            int high = 0;
            Vconf.GetInt("db/menu/system/accessibility/highcontrast", out high);
            _logger.Info($"{high}");
            return high == 1;
        }

        /// <summary>
        /// The EU test is the DVB broadcast feature, not the country id. A DVB-capable set reports
        /// EU whatever its country.
        /// </summary>
        public bool IsRegionEU()
        {
            bool ret = IsDvbType();
            _logger.Info($"{ret}");
            return ret;
        }

        public bool IsRegionBrazil()
        {
            bool ret;
            if (GetCountryId() == SystemInfoCountryE.BR)
            {
                ret = true;
            }
            else
            {
                ret = false;
            }
            _logger.Info($"{ret}");
            return ret;
        }

        /// <summary>
        /// True for NZ or AU by country, or for any DVB set through IsRegionEU. Both checks always
        /// run, so each one logs.
        /// </summary>
        private bool IsEUorNLorAUorNZRegion()
        {
            bool ret = false;
            SystemInfoCountryE countryId = GetCountryId();
            if (countryId == SystemInfoCountryE.NZ || countryId == SystemInfoCountryE.AU)
            {
                ret = true;
            }
            // if house is EU i.e AL, NL, BE, etc.
            if (IsRegionEU())
            {
                ret = true;
            }

            _logger.Info($"{ret}");

            return ret;
        }

        /// <summary>
        /// Only an exact 1 from the DVB support key counts as support.
        /// </summary>
        private bool IsDvbType()
        {
            bool ret = false;

            if (1 == system_info.GetInt(SystemInfoKeye.BROADCAST_FEATURE_DVB_SUPPORT))
            {
                ret = true;
            }

            _logger.Info($"{ret}");
            return ret;
        }

        public bool IsFirstLaunch()
        {
            _logger.Info($"[SDH_TEST]: {_isFirstLaunch}");
            return _isFirstLaunch;
        }
        public void InitializeFirstLaunchStatus(bool isFirstLaunch)
        {
            _logger.Info($"[SDH_TEST]: {isFirstLaunch}");
            _isFirstLaunch = isFirstLaunch;
        }

        public RunModeKind GetRunModeKind()
        {
            _logger.Info($"{_runModeKind}");
            return _runModeKind;
        }

        /// <summary>
        /// FreeStyle or smart monitor (SperatedColorMode) wins over everything else. Otherwise a
        /// VERTICAL more key gives CombinedColorMode. Otherwise, EU, AU and NZ give
        /// CombinedColorModeInEUAUNZNL, and all other regions give NoneColorMode.
        /// </summary>
        private RunModeKind BuildRunModeKind(MoreKeyKind moreKeyKind, bool isEUNLAUNZ, bool isSmartMonitor, bool isFreeStyle)
        {
            RunModeKind runModeKind;

            if (_isFreeStyle || _isSmartMonitor)
            {
                runModeKind = RunModeKind.SperatedColorMode;
            }
            else
            {
                if (moreKeyKind == MoreKeyKind.VERTICAL)
                {
                    runModeKind = RunModeKind.CombinedColorMode;
                }
                else
                {
                    if (isEUNLAUNZ)
                    {
                        runModeKind = RunModeKind.CombinedColorModeInEUAUNZNL;
                    }
                    else
                    {
                        runModeKind = RunModeKind.NoneColorMode;
                    }
                }
            }

            _logger.Info($"{runModeKind}");
            return runModeKind;
        }

        /// <summary>
        /// Sends the launch request either synchronously or asynchronously with no reply callback.
        /// Exceptions from either path are logged and swallowed, so callers get no signal that a
        /// launch failed.
        /// </summary>
        private void LaunchAPP(AppControl appControl, bool is_sync = true)
        {
            try
            {
                if (is_sync)
                {
                    AppControl.SendLaunchRequest(appControl);
                }
                else
                {
                    // async launch.
                    AppControl.SendLaunchRequestAsync(appControl, null);
                }
            }
            catch (Exception ex)
            {
                _logger.Error($"launch failed " + ex.Message);
            }
        }

        /// <summary>
        /// Both channel parts must be non-blank. The viewer receives them as extra data together
        /// with the calling app id.
        /// </summary>
        public void LaunchTVViewerWithChannel(string major, string minor, bool is_sync = true)
        {
            if (string.IsNullOrWhiteSpace(major) || string.IsNullOrWhiteSpace(minor))
            {
                _logger.Error("major or minor is empty! dont send to tv viewer!");
                return;
            }

            var appControl = new AppControl();
            appControl.ApplicationId = "org.tizen.tv-viewer";
            appControl.ExtraData.Add("major", major);
            appControl.ExtraData.Add("minor", minor);
            appControl.ExtraData.Add("called_app", "org.tizen.function-osd");
            LaunchAPP(appControl, is_sync);
        }

        /// <summary>
        /// Launches the CI app only when both the common-interface enable key and the slot-1 enable
        /// key are read with status 0 and equal 1. Any failed read or other value is logged and the
        /// method returns.
        /// </summary>
        public void LaunchCIMenu(bool is_sync = true)
        {
            var status = Vconf.GetInt("db/menu/support/commoninterface/enable", out var enable);
            if (status != 0)
            {
                _logger.Error("Failed to read db/menu/support/commoninterface/enable");
                return;
            }
            if (enable != 1)
            {
                _logger.Error($"db/menu/support/commoninterface/enable = {enable}");
                return;
            }

            status = Vconf.GetInt("db/menu/support/commoninterface/ci-1-enable", out var enable1);
            if (status != 0)
            {
                _logger.Error("Failed to read db/menu/support/commoninterface/ci-1-enable");
                return;
            }
            if (enable1 != 1)
            {
                _logger.Error($"db/menu/support/commoninterface/ci-1-enable = {enable1}");
                return;
            }

            _logger.Info("launch org.tizen.tv.ci-app signal_type_key signal_menu_pos menu_pos_key ci_menu");
            var appControl = new AppControl();
            appControl.ApplicationId = "org.tizen.tv.ci-app";
            appControl.ExtraData.Add("signal_type_key", "signal_menu_pos");
            appControl.ExtraData.Add("menu_pos_key", "ci_menu");
            this.LaunchAPP(appControl, is_sync);
        }

        /// <summary>
        /// Play and stop requests differ only in the key_name extra. Both send the same called_app
        /// value to the recorder.
        /// </summary>
        public void LaunchPVRPlay(bool is_sync = true)
        {
            _logger.Info("launch org.tizen.pvrrecorder key_name Play called_app 'context manager'");
            var appControl = new AppControl();
            appControl.ApplicationId = "org.tizen.pvrrecorder";
            appControl.ExtraData.Add("key_name", "Play");
            appControl.ExtraData.Add("called_app", "context manager");
            this.LaunchAPP(appControl, is_sync);
        }

        public void LaunchPVRStop(bool is_sync = true)
        {
            _logger.Info("launch org.tizen.pvrrecorder key_name Stop");
            var appControl = new AppControl();
            appControl.ApplicationId = "org.tizen.pvrrecorder";
            appControl.ExtraData.Add("key_name", "Stop");
            appControl.ExtraData.Add("called_app", "context manager");
            this.LaunchAPP(appControl, is_sync);
        }

        /// <summary>
        /// When the EPG has focus, the request also carries EPG data and a relocate-below hint
        /// naming the TV viewer. Otherwise only the category and launcher extras are sent.
        /// </summary>
        public void LaunchScheduleManagerScheduled(bool is_sync = true)
        {
            _logger.Info("launch org.tizen.schedule-manager category scheduled launcher virtual-keyboard");
            var appControl = new AppControl();
            appControl.ApplicationId = "org.tizen.schedule-manager";
            appControl.ExtraData.Add("category", "scheduled");
            appControl.ExtraData.Add("launcher", "virtual-keyboard");
            if (GetFocusedAppId() == EpgAppId)
            {
                _logger.Info("Focused appId = org.tizen.epg");
                appControl.ExtraData.Add("epgData", EpgAppId);
                appControl.ExtraData.Add("__K_RELOCATE_BELOW", "org.tizen.tv-viewer");
            }
            this.LaunchAPP(appControl, is_sync);
        }

        public void LaunchScheduleManagerRecorded(bool is_sync = true)
        {
            _logger.Info("launch org.tizen.schedule-manager category recorded");
            var appControl = new AppControl();
            appControl.ApplicationId = "org.tizen.schedule-manager";
            appControl.ExtraData.Add("category", "recorded");
            this.LaunchAPP(appControl, is_sync);
        }

        /// <summary>
        /// Launches the information window only when the signal-information settings item is
        /// enabled.
        /// </summary>
        public void LaunchSignalInfo(bool is_sync = true)
        {
            if (!Settings.IsItemEnabled("signal-information"))
            {
                _logger.Error("Tizen.TV.Service.Settings.Settings.IsItemEnabled(signal-information) = false");
                return;
            }
            _logger.Info("launch com.quavilor.tv.broadcastingmenu ID information-window");
            var appControl = new AppControl();
            appControl.ApplicationId = "com.quavilor.tv.broadcastingmenu";
            appControl.ExtraData.Add("ID", "information-window");
            this.LaunchAPP(appControl, is_sync);
        }

        public void LaunchEPGChannelFilter(bool is_sync = true)
        {
            _logger.Info("launch org.tizen.epg called_app org.tizen.function-osd operation channel_filter");
            var appControl = new AppControl();
            appControl.ApplicationId = EpgAppId;
            appControl.ExtraData.Add("called_app", "org.tizen.function-osd");
            appControl.ExtraData.Add("operation", "channel_filter");
            this.LaunchAPP(appControl, is_sync);
        }

        public void LaunchEPGAntennaType(bool is_sync = true)
        {
            _logger.Info("launch org.tizen.epg called_app org.tizen.function-osd operation antenna_type");
            var appControl = new AppControl();
            appControl.ApplicationId = EpgAppId;
            appControl.ExtraData.Add("called_app", "org.tizen.function-osd");
            appControl.ExtraData.Add("operation", "antenna_type");
            this.LaunchAPP(appControl, is_sync);
        }

        /// <summary>
        /// Uses the operator applications API instead of AppControl. A null API object or any
        /// exception is logged, and the method returns without launching.
        /// </summary>
        public void LaunchTVKeyProviderMenu()
        {
            _logger.Info($"launch TVKey home app");
            try
            {
                var operatorAppType = API.GetOperatorApplications();

                if (operatorAppType == null)
                {
                    _logger.Error("GetOperatorApplications FAILED.");
                    return;
                }

                _logger.Error("Launching TVKey home application");

                operatorAppType.TryLaunchOperatorApplication(OperatorApplications.OperatorAppType.TVKeyHome);
            }
            catch (Exception ex)
            {
                _logger.Error(ex.Message ?? "");
            }
        }

        public void LaunchTVKeyAntennaType(bool is_sync = true)  //tvkeys
        {
            _logger.Info($"launch com.quavilor.tv.antenna-selection");
            var appControl = new AppControl();
            appControl.ApplicationId = "com.quavilor.tv.antenna-selection";
            this.LaunchAPP(appControl, is_sync);
        }

        public void SetTVViewMoreKeyOptionTypeNumber()
        {
            Vconf.SetString("memory/tv-viewer/more_key_option_type", "number");
            _logger.Info($"set more_key_option_type=number");
        }

        public void SetTVViewMoreKeyOptionTypeOption()
        {
            Vconf.SetString("memory/tv-viewer/more_key_option_type", "option");
            _logger.Info($"set more_key_option_type=option");
        }

        /// <summary>
        /// The number-pad key uses 1 for shown, 0 for hidden and 2 for exited, and Exit and
        /// ExitNormally both write 2. The virtual-remote key uses 1 and 0. Any other status hides
        /// the window and resets both keys to 0.
        /// </summary>
        public void NotifyControlUIVisiableStatus(ControlUIVisibleStatus status)
        {
            string numberPadKey = "memory/function-osd/number_pad_show";
            string virtualRemoteKey = "memory/function-osd/virtual_remote_show";
            switch (status)
            {
                case ControlUIVisibleStatus.BottomUIShow:
                    Vconf.SetInt(numberPadKey, 1);
                    _logger.Info(numberPadKey + "=1");
                    break;
                case ControlUIVisibleStatus.BottomUIHide:
                    Vconf.SetInt(numberPadKey, 0);
                    _logger.Info(numberPadKey + "=0");
                    break;
                case ControlUIVisibleStatus.Exit:
                    Vconf.SetInt(numberPadKey, 2);
                    _logger.Info(numberPadKey + "=2");
                    break;
                case ControlUIVisibleStatus.RightUIShow:
                    Vconf.SetInt(virtualRemoteKey, 1);
                    _logger.Info(virtualRemoteKey + "=1");
                    break;
                case ControlUIVisibleStatus.RightUIHide:
                    Vconf.SetInt(virtualRemoteKey, 0);
                    _logger.Info(virtualRemoteKey + "=0");
                    break;
                case ControlUIVisibleStatus.ExitNormally:
                    Vconf.SetInt(numberPadKey, 2);
                    _logger.Info(numberPadKey + "=2");
                    break;
                default:
                    _logger.Error($"{status}");
                    RequestHide();
                    Vconf.SetInt(virtualRemoteKey, 0);
                    Vconf.SetInt(numberPadKey, 0);
                    break;
            }
        }

        /// <summary>
        /// Categories not listed log an error and still write "none", the initial value. For
        /// example, ColorPadSolo writes "color" and NumericPadSolo writes "numericsolo".
        /// </summary>
        public void SetFuctionOSDType(CategoryKind category)
        {
            string type = "memory/function-osd/osd_type";
            string value = "none";
            switch (category)
            {
                case CategoryKind.NumericPad:
                    value = "number";
                    break;
                case CategoryKind.OptionPadWithColor:
                case CategoryKind.OptionPadWithoutColor:
                    value = "option";
                    break;
                case CategoryKind.ColorPad:
                case CategoryKind.ColorPadSolo:
                    value = "color";
                    break;
                case CategoryKind.SecureNumberPad:
                    value = "secure";
                    break;
                case CategoryKind.NumericPadSolo:
                    value = "numericsolo";
                    break;
                default:
                    _logger.Error($"{category}");
                    break;
            }
            _logger.Info("set " + type + "=" + value);
            Vconf.SetString(type, value);
        }

        /// <summary>
        /// states is assigned before the check, so on a false return it still holds the null or
        /// blank string that was read.
        /// </summary>
        public bool GetState(out string states)
        {
            _logger.Info("get last memory");
            states = Vconf.GetString("db/function-osd/virtualremote_states");
            if (string.IsNullOrWhiteSpace(states))
            {
                _logger.Info("states is null!");
                return false;
            }
            _logger.Info("states: " + states);
            return true;
        }

        /// <summary>
        /// Only the immediate status of the asynchronous call is checked; completion of the write
        /// is not awaited.
        /// </summary>
        public bool SetState(string type)
        {
            _logger.Info("set last memory type : " + type);
            if (Vconf.SetStringAsync("db/function-osd/virtualremote_states", type) != 0)
            {
                _logger.Info("SetStringAsync fail");
                return false;
            }
            return true;
        }

        public bool IsSupportSecret()
        {
            return _isSupportSecret;
        }

        private bool GetExitStatus()
        {
            return _isExit;
        }

        public void InitializeExitStatus(bool isExit)
        {
            _isExit = isExit;
        }

        /// <summary>
        /// Subscription happens on a separate thread, so Create does not wait for it. The handler
        /// acts only on the "mounted" action and only while _isExit is false; it then writes the
        /// number-pad exit state and hides the window.
        /// </summary>
        private void InitializeUsbConnected()
        {
            _usbCallbackRegisterThread = new Thread(() =>
            {
                _logger.TraceBegin();
                UsbDevice.UsbConnected += (sender, args) =>
                {
                    _logger.Info($"UsbConnected is: {args.Action} ,IsExit {GetExitStatus()}");
                    if (!GetExitStatus() && args.Action == "mounted")
                    {
                        NotifyControlUIVisiableStatus(ControlUIVisibleStatus.Exit);
                        RequestHide();
                    }
                };
                _logger.TraceEnd();
            });
            _usbCallbackRegisterThread?.Start();
        }

        /// <summary>
        /// Each call starts a thread, and the null check on _powerOffHandler makes later calls skip
        /// subscribing once a handler exists. On background standby, the handler does what the USB
        /// handler does, but with no action filter.
        /// </summary>
        public void RegisterPowerEventHandler()
        {
            _powerOffCallbackRegisterThread = new Thread(() =>
            {
                if (_powerOffHandler == null)
                {
                    _logger.Info("RegisterPowerEventHandler start");
                    _powerOffHandler = new EventHandler<PowerOffEventArgs>((sender, args) =>
                    {
                        _logger.Info($"Poweroff reason is: {args.Reason},IsExit {GetExitStatus()}");
                        if (!GetExitStatus())
                        {
                            NotifyControlUIVisiableStatus(ControlUIVisibleStatus.Exit);
                            RequestHide();
                        }
                    });
                    Deviced.EnteredBackGroundStandby += _powerOffHandler;
                    _logger.Info("RegisterPowerEventHandler end");
                }
            });
            _powerOffCallbackRegisterThread?.Start();
        }

        /// <summary>
        /// Secret support is true only when the voice-recognize feature is on and the signage UI
        /// style is off. The first check decides, and its early returns skip the final log line.
        /// </summary>
        private void InitializeIsSupportSecert()
        {
            {
                _logger.Info("IsSupportSecert");
                _isSupportSecret = false;
            }
            if (!system_info.GetCustomBoolean("com.quavilor/featureconf/function_osd.support_voice_recognize"))
            {
                //kantM Hotel TV smart control do not have pause/play key
                _logger.Error("kantM Hotel TV smart control do not have pause/play key");
                _isSupportSecret = false;
                return;
            }
            else if (system_info.GetCustomBoolean("com.quavilor/featureconf/function_osd.use_signage_ui_style"))
            {
                // Do not support LFD Product
                _logger.Error("LFD Product");
                _isSupportSecret = false;
                return;
            }
            else
            {
                _isSupportSecret = true;
            }
            {
                _logger.Info($"_isSupportSecret : {_isSupportSecret}");
            }
        }

        /// <summary>
        /// Scans installed operator profiles for TV Key slots (slotId 10 and above) and returns
        /// true for the first whose TV mode equals the current navigation TV mode. The TVKeyHome
        /// URL check only logs, and a null applications API also returns true. No matching profile,
        /// a failed profile query or any exception returns false, with DllNotFoundException caught
        /// separately.
        /// </summary>
        public bool IsTVKeyAppSupport()
        {
            try
            {
                var operatorProfile = API.GetOperatorProfile();

                if (operatorProfile == null)
                {
                    _logger.Error("GetOperatorProfile FAILED.");
                    return false;
                }

                bool result = operatorProfile.GetInstalledOperatorProfiles(out var profiles);

                if (result && profiles != null)
                {
                    _logger.Error($"GetInstalledOperatorProfiles profiles count {profiles.Count}");
                    foreach (var item in profiles)
                    {
                        if (item.slotId >= 10) // TVKEY
                        {
                            TvMode profileTvMode = new TvMode();
                            // A new navigation object is created for each TV Key profile. If it is
                            // null, profileTvMode keeps its default-constructed value for the
                            // comparison.
                            using (
                                var pServiceNavigation = TVServiceAPI.Instance().CreateServiceNavigation(Profile.Main, 0)
                            )
                            {
                                if (pServiceNavigation != null)
                                {
                                     pServiceNavigation.GetTvMode(profileTvMode);
                                }
                            }
                            _logger.Error($" {item.profileType} {item.tvMode}");
                            if (new TvMode(item.tvMode) == profileTvMode)
                            {
                                _logger.Error($"This TVkey profile is currently active.");
                                var operatorAppType = API.GetOperatorApplications();

                                if (operatorAppType == null)
                                {
                                    _logger.Error("GetOperatorApplications FAILED.");
                                    return true;
                                }

                                if ((operatorAppType.GetApplicationInfo(OperatorApplications.OperatorAppType.TVKeyHome).applicationURL?.Length ?? 0) > 0)
                                {
                                    _logger.Error($"TVKEY ESOURCE_APP is supported.");
                                }

                                return true;
                            }
                        }
                    }
                }
                else
                {
                    _logger.Error($"GetInstalledOperatorProfiles failed [{result}/{profiles != null}]");
                    return false;
                }
            }
            catch (DllNotFoundException ex)
            {
                _logger.Error($"TVKey is NOT Supported. " + ex.Message);
                return false;
            }
            catch (Exception ex)
            {
                _logger.Error($"Error: " + ex.Message);
                return false;
            }
            return false;
        }

        private void InitAOVMode()
        {
            CheckAovMode();
            Vconf.NotifyKeyChanged("db/multi-assistant/aov_normal_off", AovChangeCB, IntPtr.Zero);
        }

        private void AovChangeCB(IntPtr node, IntPtr userData)
        {
            CheckAovMode();
        }

        /// <summary>
        /// Raises the window to the Top notification level only when the AOV key reads
        /// successfully, is true, and the search app is full-screen; any other case sets Base. This
        /// runs in Create and on each change of the key, so the full-screen app is sampled only at
        /// those moments.
        /// </summary>
        public void CheckAovMode()
        {
            var ret = Vconf.GetBool("db/multi-assistant/aov_normal_off", out var aov_normal_off);
            var fullScreenAppId = GetFullScreenAppId();
            bool isSearchAll = fullScreenAppId == "com.quavilor.tv.searchall";
            _logger.Error($"Is caller search All {isSearchAll}");
            if ((ret == 0) && aov_normal_off && isSearchAll)
            {
                _logger.Error($"Aov mode, search all launched number pad");
                Tizen.NUI.Window.Instance.SetNotificationLevel(NotificationLevel.Top);
            }
            else
            {
                _logger.Error($"Non Aov Mode or not searchAll launched ...");
                Tizen.NUI.Window.Instance.SetNotificationLevel(NotificationLevel.Base);
            }
        }

        /// <summary>
        /// Records on a worker thread whether HDMI-CEC reports an active source, with a return of 1
        /// meaning yes. IWB products skip the query and store false.
        /// </summary>
        public void CheckCecHasActiveSource()
        {
            _cecCheckThread = new Thread(() =>
            {
                _logger.TraceBegin();
                if (!IsIWBSupport())
                {
                    var ret = HdmiCec.CecHasActiveSource();
                    _logger.Info($"CEC ActiveSource: {ret}");
                    _isCecHasActiveSource = ret == 1;

                }
                else
                {
                    _logger.Error($"PENSEE product remove cec support!");
                    _isCecHasActiveSource = false;
                }
                _logger.TraceEnd();
            });
            _cecCheckThread?.Start();
        }

        public bool IsCecHasActiveSource()
        {
            _logger.Info("IsCecHasActiveSource Start");
            // Waits up to 10 s. If the thread has not finished by then, the current value,
            // initially false, is returned.
            _cecCheckThread?.Join(10000);
            _logger.Info($"{_isCecHasActiveSource}");
            return _isCecHasActiveSource;
        }

        /// <summary>
        /// True only with Android-on-Tizen support and a cached source of web app, MBR IP, MBR
        /// internet, MBR TV Key, AirPlay, Chromecast, RVU or HDMI-CEC. Uses _currentSource as last
        /// determined; before any detection it is ETC, which gives false.
        /// </summary>
        public bool IsPlayBackBtnSupport()
        {
            bool isSupport = true;
            if (!IsAndroidOnTizenSupport())
            {
                isSupport = false;
            }
            else if (_currentSource != SourceKind.Webapp
                && _currentSource != SourceKind.MBR_IP
                && _currentSource != SourceKind.MBR_INTERNET
                && _currentSource != SourceKind.MBR_TVKEY
                && _currentSource != SourceKind.MBR_ARIPLAY
                && _currentSource != SourceKind.MBR_CHROMECAST
                && _currentSource != SourceKind.RVU
                && _currentSource != SourceKind.HDMI_CEC)
            {
                isSupport = false;
            }

            _logger.Info($"{_currentSource}, {isSupport}");
            return isSupport;
        }

        /// <summary>
        /// Reads the cached source without refreshing it. Unlike IsPlayBackBtnSupport's list, this
        /// set includes MBR TV launcher, MBR empty and USB, and excludes web app.
        /// </summary>
        public bool IsExternalDevices()
        {
            _logger.Info($"{_currentSource}");
            if (_currentSource == SourceKind.MBR_TVKEY
                || _currentSource == SourceKind.MBR_INTERNET
                || _currentSource == SourceKind.MBR_TVLAUNCHER
                || _currentSource == SourceKind.MBR_CHROMECAST
                || _currentSource == SourceKind.MBR_EMPTY
                || _currentSource == SourceKind.MBR_ARIPLAY
                || _currentSource == SourceKind.MBR_IP
                || _currentSource == SourceKind.RVU
                || _currentSource == SourceKind.HDMI_CEC
                || _currentSource == SourceKind.USB)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// A failed read counts as MHEG not running.
        /// </summary>
        public bool IsMhegRunning()
        {
            var ret = Vconf.GetBool("memory/org.tizen.ug-mheg/running", out var isMhegRunning);
            if (ret == 0)
            {
                if (isMhegRunning)
                {
                    _logger.Error("mheg is running!");
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Checks MHEG numeric-key activity first and HbbTV numeric-key registration second,
        /// returning true on the first flag that is set. Failed reads count as false.
        /// </summary>
        public bool CheckMhegOrHbbtv()
        {
            var ret = Vconf.GetBool("memory/org.tizen.ug-mheg/numeric-key-active", out var isMheg);
            if (ret == 0)
            {
                if (isMheg)
                {
                    _logger.Error("MHEG enabled");
                    return true;
                }
            }

            ret = Vconf.GetBool("memory/hbbtv/numerical-keys-registered", out var isHbbtv);
            if (ret == 0)
            {
                if (isHbbtv)
                {
                    _logger.Error("HBBTV enabled");
                    return true;
                }
            }

            return false;
        }
    }
}
