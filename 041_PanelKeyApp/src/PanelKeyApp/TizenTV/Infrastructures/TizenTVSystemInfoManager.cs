/*
 * Adapts the platform to the app's ISystemInfoManager: it reads product feature flags once,
 * injects panel key presses as virtual key events, and decides whether directional panel keys
 * should move focus in an on-screen display or act as volume and channel keys. Feature flags are
 * cached in readonly fields in the constructor, and each flag getter logs and returns its cached
 * value. Source queries go to a source manager chosen by the signage flag at construction. Other
 * queries read live state on every call: vconf keys, the focused app id, the screen angle, the
 * window size, the current game mode and the TTS setting.
 */
using System.Collections;
using System.Collections.Generic;
using Interop;
using PanelKeyApp.Core.Infrastructures;
using PanelKeyApp.Core.Shared;
using Tizen.Applications;
using Tizen.NUI;
using Tizen.TV.Application;
using Tizen.TV.Application.Window;
using Tizen.TV.DownloadableApplications;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.System;
using Tizen.TV.System.Avoc;
using Tizen.TV.System.Information;
using KeyCode = Tizen.TV.Application.Window.KeyCode;
using Vconf = Tizen.TV.System.Vconf;
using Config = Tizen.TV.System.Config;

namespace PanelKeyApp.TizenTV.Infrastructures
{
    public class TizenTVSystemInfoManager : ISystemInfoManager
    {
        /// <summary>
        /// Lookup table used by TryConvertKeyToCode. An id that is not in this table is never sent:
        /// SendKey logs an error, while SendKeyPress and SendKeyRelease skip it silently. Rotate
        /// maps to the raw number 569 instead of a KeyCode constant.
        /// </summary>
        private static readonly Dictionary<PanelKeyId, uint> PanelKeyIdToCodeDictionary = new Dictionary<PanelKeyId, uint>
        {
            { PanelKeyId.Power, KeyCode.KeyPower },
            { PanelKeyId.ChannelUp, KeyCode.KeyChannelUp },
            { PanelKeyId.ChannelDown, KeyCode.KeyChannelDown },
            { PanelKeyId.VolumeUp, KeyCode.KeyVolumeUp },
            { PanelKeyId.VolumeDown, KeyCode.KeyVolumeDown },
            { PanelKeyId.Rotate, 569 },
            { PanelKeyId.FocusUp, KeyCode.KeyUp },
            { PanelKeyId.FocusDown, KeyCode.KeyDown },
            { PanelKeyId.FocusLeft, KeyCode.KeyLeft },
            { PanelKeyId.FocusRight, KeyCode.KeyRight },
            { PanelKeyId.FocusSelect, KeyCode.KeyOK },
            { PanelKeyId.Back, KeyCode.KeyReturn }
        };

        /// <summary>
        /// Raw key code that LaunchGameSettingApp sends, but only after all three of its checks
        /// pass.
        /// </summary>
        private const uint XF86PlayBackGame = 571;

        private readonly ILogger _logger;

        /// <summary>
        /// Assigned once in the constructor. Every source-related query and action on this class
        /// delegates to it.
        /// </summary>
        private readonly ISourceManager _sourceMgr;

        /// <summary>
        /// This flag and the flags below are read from the feature config only in the constructor
        /// and never refreshed. A config change after construction takes effect only in a new
        /// instance.
        /// </summary>
        private readonly bool _isSero;

        private readonly bool _isSignage;

        private readonly bool _isFlip;

        private readonly bool _isFiveWay;

        private readonly bool _isSmartMonitor;

        private readonly bool _isNonSmartMonitor;

        private readonly bool _isGameScreenMonitor;

        private readonly bool _isAndroidOnTizen;

        /// <summary>
        /// A single VirtualKey instance is created in the constructor and shared by every send and
        /// launch method.
        /// </summary>
        private readonly VirtualKey _vk;

        /// <summary>
        /// Window-name lists used by IsOsdDisplaying. ArrayList.Contains compares by Equals, so the
        /// focused app id must match an entry exactly, including case.
        /// </summary>
        private readonly ArrayList tvViewerWinName;

        private readonly ArrayList unFocusableWinName;

        private readonly ArrayList channelBoundWinName;

        private readonly ArrayList navigateWinName;

        /// <summary>
        /// Vconf keys read as ints by the private properties below. The banner, function OSD and
        /// channel-bound checks treat 1 as shown or running, and the virtual aim check treats 2 as
        /// movable.
        /// </summary>
        private const string TvViewerBannerShow = "memory/tv-viewer/banner_show";
        private const string FONumberPadShow = "memory/function-osd/number_pad_show";
        private const string FOVirtualRemoteShow = "memory/function-osd/virtual_remote_show";
        private const string ChBound = "db/legacy-plugins/channelboundapp_launch";
        private const string VAPAimStatus = "memory/menu/virtualaim/status";

        public TizenTVSystemInfoManager(ILogger logger)
        {
            _logger = logger;

            // Only the value 5 sets five-way. The log names 4 and 6 as one-way, but any value
            // other than 5, such as 0 or 7, also yields false.
            int panelKeyType = Config.system_info.GetCustomInt("com.quavilor/featureconf/panel_key_type");
            _logger.Info($"panel_key_type is {panelKeyType}, 4,6 ~ oneway, 5 ~ fiveway");
            _isFiveWay = (panelKeyType == 5);

            _isSero = Config.system_info.GetCustomBoolean("com.quavilor/featureconf/product.sero_support");
            _logger.Info($"sero_support: {_isSero}");

            _isGameScreenMonitor = 
                Config.system_info.GetCustomBoolean("com.quavilor/featureconf/product.is_game_screen_monitor");
            _logger.Info($"is_game_screen_monitor: {_isGameScreenMonitor}");

            _isSmartMonitor = 
                Config.system_info.GetCustomBoolean("com.quavilor/featureconf/product.smart_monitor_feature_support");
            _logger.Info($"smart_monitor_feature_support: {_isSmartMonitor}");

            _isNonSmartMonitor = 
                Config.system_info.GetCustomBoolean("com.quavilor/featureconf/product.non_smart_feature_support");
            _logger.Info($"non_smart_feature_support: {_isNonSmartMonitor}");

            _isAndroidOnTizen =
                Config.system_info.GetCustomBoolean("com.quavilor/featureconf/android_on_tizen.support");
            _logger.Info($"android_on_tizen.support: {_isAndroidOnTizen}");

            // The field must be set before IsSignage() is called on the next line, because the
            // getter returns this field. Moving the assignment later would make the source manager
            // choice always see false.
            _isSignage = Config.system_info.GetCustomBoolean("com.quavilor/featureconf/5way.use_signage_ui_style");
            // Signage models get the EP source manager, and all other models get the TV source
            // manager.
            if (IsSignage())
            {
                _sourceMgr = new TizenEPSourceManager(_logger);
            }
            else
            {
                _sourceMgr = new TizenTVSourceManager(_logger);
            }

            _isFlip = Config.system_info.GetCustomBoolean("com.quavilor/featureconf/iwb_support");
            _logger.Info($"iwb_support: {_isFlip}");

            _vk = new VirtualKey("5-way function");

            tvViewerWinName = new ArrayList
                { "tv-viewer", "org.tizen.tv-viewer", "tv-viewer-graphics" };

            unFocusableWinName = new ArrayList
                 { "Epop-JazzUHD", "Epop-HAWKFHD", "AgingApp", "p2p-asm", "org.tizen.ScreenMirroring-app-tv","org.tizen.hbbtv","com.quavilor.tv.airplay-app" };

            navigateWinName = new ArrayList
                { "com.quavilor.tv.csfs", "com.quavilor.tv.SmartThingsApp","org.tizen.menu" };

            channelBoundWinName = new ArrayList
                { "KBS iCon", "SBS Now" };
        }

        /// <summary>
        /// Logs the cached value on every call. CanChangeChannel calls these getters too, so its
        /// checks also produce log lines.
        /// </summary>
        public bool IsFiveWay()
        {
            _logger.Info($"{_isFiveWay}");
            return _isFiveWay;
        }

        /// <summary>
        /// Only signage models query the panel lock through interop. Every other model reports the
        /// panel as unlocked (false) without querying anything.
        /// </summary>
        public bool IsPanelKeyLocked()
        {
            var result = false;
            if (IsSignage())
            {
                _logger.Info($"LFD model, call Interop.LfdMicomPanelLock.IsLfdMicomPanelLocked()");
                result = LfdMicomPanelLock.IsLfdMicomPanelLocked();
            }

            _logger.Info($"result : {result}");
            return result;
        }

        public bool IsSero()
        {
            _logger.Info($"{_isSero}");
            return _isSero;
        }

        public bool IsSignage()
        {
            _logger.Info($"{_isSignage}");
            return _isSignage;
        }

        public bool IsFlip()
        {
            _logger.Info($"{_isFlip}");
            return _isFlip;
        }

        public bool IsSmartMonitor()
        {
            _logger.Info($"{_isSmartMonitor}");
            return _isSmartMonitor;
        }

        public bool IsNonSmartMonitor()
        {
            _logger.Info($"{_isNonSmartMonitor}");
            return _isNonSmartMonitor;
        }

        public bool IsTVPlusAvailable()
        {
            return _sourceMgr.IsTVPlusAvailable();
        }

        public void PrepareSourceData()
        {
            _sourceMgr.PrepareSourceData();
        }

        public bool CanSwitchToNextSource()
        {
            return _sourceMgr.CanSwitchToNextSource();
        }

        public void SwitchToNextSource()
        {
            _sourceMgr.SwitchToNextSource();
        }

        /// <summary>
        /// Sends a full click (press and release) for the mapped code. An unmapped id only produces
        /// an error log.
        /// </summary>
        public void SendKey(PanelKeyId keyId)
        {
            if (TryConvertKeyToCode(keyId, out var keyCode))
            {
                _vk.Send(keyCode, ActionType.Click);
                _logger.Info($"send key {keyCode}");
            }
            else
            {
                _logger.Error($"send wrong {keyId}");
            }
        }

        /// <summary>
        /// Press and release are sent separately so a held panel key can be reported as held.
        /// Callers pair this with SendKeyRelease for the same id.
        /// </summary>
        public void SendKeyPress(PanelKeyId keyId)
        {
            if (TryConvertKeyToCode(keyId, out var keyCode))
            {
                _vk.Send(keyCode, ActionType.Press);
                _logger.Info($"send key press {keyCode}");
            }
        }

        public void SendKeyRelease(PanelKeyId keyId)
        {
            if (TryConvertKeyToCode(keyId, out var keyCode))
            {
                _vk.Send(keyCode, ActionType.Release);
                _logger.Info($"send key release {keyCode}");
            }
        }

        public bool IsAndroidOnTizen()
        {
            _logger.Info($"{_isAndroidOnTizen}");
            return _isAndroidOnTizen;
        }

        private bool TryConvertKeyToCode(PanelKeyId keyId, out uint keyCode) =>
            PanelKeyIdToCodeDictionary.TryGetValue(keyId, out keyCode);

        public void QuitApp()
        {
            Tizen.Applications.Application.Current.Exit();
        }

        /// <summary>
        /// Returns false when the current source is PC or DP, or when the device is both
        /// Android-on-Tizen and a smart monitor, and true otherwise. For example, a smart monitor
        /// without Android-on-Tizen on a non-PC, non-DP source returns true.
        /// </summary>
        public bool CanChangeChannel()
        {
            var result = true;
            if (_sourceMgr.IsPCSource() || _sourceMgr.IsDPSource())
            {
                result = false;
            }
            else if ((IsAndroidOnTizen() == true)
                && (IsSmartMonitor() == true))
            {
                result = false;
            }

            _logger.Info($"{result}");
            return result;
        }

        /// <summary>
        /// Accepts only the exact angles 0, 90, 180 and 270. Any other value, such as 45, throws
        /// ArgumentOutOfRangeException with the angle text as the parameter name.
        /// </summary>
        public ScreenRotationDegree GetScreenRotationDegree()
        {
            ScreenRotationDegree screenRotation;
            int angle = ScreenController.Instance().GetCurrentAngle();
            switch (angle)
            {
                case 0:
                    screenRotation = ScreenRotationDegree.CW0;
                    break;
                case 90:
                    screenRotation = ScreenRotationDegree.CW90;
                    break;
                case 180:
                    screenRotation = ScreenRotationDegree.CW180;
                    break;
                case 270:
                    screenRotation = ScreenRotationDegree.CW270;
                    break;
                default:
                    throw new System.ArgumentOutOfRangeException($"{angle}");
            }

            _logger.Info($"convert {angle} to {screenRotation}");
            // The ScreenController instance is disposed after each successful read. When the angle
            // is unsupported, the throw above happens first and this line is not reached.
            ScreenController.Instance().Dispose();
            return screenRotation;
        }

        public bool IsGameScreenMonitor()
        {
            _logger.Info($"{_isGameScreenMonitor}");
            return _isGameScreenMonitor;
        }

        /// <summary>
        /// The home, settings and source apps are opened by injecting their remote keys as clicks,
        /// so the system's normal key handling picks the app to launch.
        /// </summary>
        public void LaunchHomeApp()
        {
            _vk.Send(KeyCode.KeyHome, ActionType.Click);
        }

        public void LaunchSettingApp()
        {
            _vk.Send(KeyCode.KeyMenu, ActionType.Click);
        }

        public void LaunchSourceApp()
        {
            _vk.Send(KeyCode.KeySource, ActionType.Click);
        }

        /// <summary>
        /// Checks run in this order: TV viewer resumed, then game mode not off, then external
        /// source. The first check that fails logs a warning and returns false, and nothing is
        /// sent.
        /// </summary>
        public bool LaunchGameSettingApp()
        {

            if (!IsTVViewerResumed())
            {
                _logger.Warn("not tv viewer resumed, can not launch game setting app");
                return false;
            }
            if (!IsGameItemEnabled())
            {
                _logger.Warn("not game item enabled, can not launch game setting app");
                return false;
            }
            if (!_sourceMgr.IsExternalSource())
            {
                _logger.Warn("not external source, can not launch game setting app");
                return false;
            }

            _logger.Info($"send key {XF86PlayBackGame} to launch game setting app");
            _vk.Send(XF86PlayBackGame, ActionType.Click);          
            return true;
        }

        public void LaunchEyeSaverModeApp()
        {
            _logger.Info("launch");
            // Launch request to the menu app with the extra "type" set to the eye saver mode
            // value. The null-conditional call sends the request without that extra if ExtraData
            // is null.
            var appControl = new AppControl
            {
                Operation = AppControlOperations.Default,
                ApplicationId = "org.tizen.menu"
            };
            appControl.ExtraData?.Add("type", "sm-eyesaver-mode");
            AppControl.SendLaunchRequest(appControl);
        }

        private bool IsTVViewerResumed()
        {
            // The status string counts as resumed if it contains the substring "resume" anywhere
            // in it.
            FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.COBA_KEY_061_CURRENT_TVVIEW_STATUS, out var status);
            _logger.Info("TVViewStatus : " + status);
            if (!status.Contains("resume"))
            {
                _logger.Info("TVViewer is not actived!");
                return false;
            }
            return true;
        }

        private bool IsGameItemEnabled()
        {
            // The current game mode is read for the current save type. Any mode other than
            // AVOC_GAME_MODE_OFF counts as enabled.
            Avocd.AvocGetGameMode(LibavocEnum.AvocSaveTypee.AVOC_SAVE_TYPE_CURRENT, out LibavocEnum.AvocGameModee gameMode);
            _logger.Info($"GameMode: {gameMode}");
            if (gameMode != LibavocEnum.AvocGameModee.AVOC_GAME_MODE_OFF)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Portrait only when the width is strictly less than the height. For example, 1920x1080
        /// gives false and 1080x1920 gives true, and a square window counts as not portrait. The
        /// orientation is read only for logging and does not change the result.
        /// </summary>
        public bool IsWindowPortrait()
        {
            var result = false;

            Size2D NUISize = Window.Instance.Size;
            if(NUISize.Width < NUISize.Height)
            {
                result = true;
            }
            _logger.Info($"width:{NUISize.Width}, height:{NUISize.Height}");

            Window.WindowOrientation mode = Window.Instance.GetCurrentOrientation();
            _logger.Info($"{mode}");
            _logger.Info($"{result}");

            return result;
        }

        private bool IsTVviewerBannerShow
        {
            get
            {
                Vconf.GetInt(TvViewerBannerShow, out int result);
                return (result == 1);
            }
        }

        private bool IsFunctionOSDShow
        {
            get
            {
                Vconf.GetInt(FONumberPadShow, out int numberPadResult);
                Vconf.GetInt(FOVirtualRemoteShow, out int remoteResult);
                // True if either the number pad or the virtual remote is showing.
                return (numberPadResult == 1 || remoteResult == 1);
            }
        }

        private bool IsChannelBoundRunning
        {
            get
            {
                Vconf.GetInt(ChBound, out int result);
                _logger.Info($"Channel bound is {result}");
                return (result == 1);
            }
        }

        /// <summary>
        /// The showing app counts as hybrid when its downloadable-app record has a non-null
        /// NativeID. A missing record gives false through the null-conditional check. A
        /// DownLoadableAppException also gives false, but other exception types propagate to the
        /// caller.
        /// </summary>
        private bool IsWebHybridApp
        {
            get
            {
                try
                {
                    var appLaunch = new AppLaunch();
                    appLaunch.GetCurrentShowingApp(out string curApp);
                    _logger.Info("cur app "+ curApp);

                    AppDB appDB = new AppDB();
                    var app = appDB.GetDownloadableApp(curApp);
                    if(app?.NativeID != null)
                    {
                        _logger.Info("current app is hybrid app " + app.NativeID);
                        return true;
                    }
                    else
                    {
                        _logger.Info("current app is NOT hybrid app");
                        return false;
                    }
                }
                catch (DownLoadableAppException e)
                {
                    _logger.Info("exception occur " + e.ErrorMessage);
                    return false;
                }
            }
        }

        private bool IsVAPaimMovable
        {
            get
            {
                Vconf.GetInt(VAPAimStatus, out int result);
                return (result == 2);
            }
        }

        /// <summary>
        /// True means directional panel keys should navigate an on-screen display, and false means
        /// they act as volume and channel keys. The first matching case decides, so the order of
        /// the checks below matters.
        /// </summary>
        public bool IsOsdDisplaying()
        {
            string focusWinName = null;
            // If the focused app id cannot be read, the result depends only on the Android
            // launcher's state: it is true when that app is in the foreground or the background,
            // and false otherwise.
            try
            {
                focusWinName = AppManagerExtension.GetFocusedAppId();
            }
            catch (System.Exception e)
            {
                _logger.Error("Exception: " + e.Message);

                int status = AulAPIExtension.AulAppGetStatus("com.quavilor.tv.android-launcher");
                if (status == (int)AppStatus.AppStatusForeground
                    || status == (int)AppStatus.AppStatusBackground)
                {
                    _logger.Error($"android status: {status}");
                    return true;
                }

                return false;
            }
            
            _logger.Info("focusWinName -> "+ focusWinName);
            
            if (focusWinName == null)
            {
                _logger.Info("focusWinName null !");
                return false;
            }

            // For TV viewer windows, navigation applies only while the banner, a function OSD or a
            // movable virtual aim is shown. Otherwise the viewer is in full view and gets volume
            // and channel behaviour.
            if (tvViewerWinName.Contains(focusWinName))
            {
                if (IsTVviewerBannerShow)
                {
                    _logger.Info("TV viewer banner showing,Act 4-directional way");
                    return true;
                }
                if (IsFunctionOSDShow)
                {
                    _logger.Info("Function-Osd showing,Act 4-directional way");
                    return true;
                }
                if (IsVAPaimMovable)
                {
                    _logger.Info("virtual aim point edit position,Act 4-directional way");
                    return true;
                }

                _logger.Info("TV viewer full view mode, act volume/channel change");
                return false;
            }
            if (unFocusableWinName.Contains(focusWinName))
            {
                _logger.Info("Unfocusable window, act volume/channel change");
                return false;
            }
            // Example: a focused id of "org.tizen.menu" is in neither the viewer list nor the
            // unfocusable list, so it reaches this check and returns true.
            if (navigateWinName.Contains(focusWinName))
            {
                _logger.Info("navigatable app, Act 4-directional way");
                return true;
            }
            // Returns false only when the channel-bound flag is 1 and the focused name is in
            // channelBoundWinName. If the flag is set but the name is not listed, the method
            // continues to the hybrid check.
            if (IsChannelBoundRunning)
            {
                if (channelBoundWinName.Contains(focusWinName))
                {
                    _logger.Info("channel bound focused, act volume/channel change");
                    return false;
                }
            }
            if (IsWebHybridApp)
            {
                _logger.Info("web hybrid app, act volume/channel change");
                return false;
            }

            // Any focused app not matched above is treated as showing its own OSD.
            _logger.Info("App OSD showing, Act 4-directional way");
            return true;
        }

        /// <summary>
        /// On signage models, this writes 0 to the panel lock through interop and returns the
        /// call's result. Other models change nothing and return false.
        /// </summary>
        public bool UnlockPanelKey()
        {
            if (IsSignage())
            {
                _logger.Info($"LFD model, call Interop.LfdMicomPanelLock.SetLfdMicomPanellock(0)");
                return LfdMicomPanelLock.SetLfdMicomPanellock(0);
            }
            _logger.Info($"None-LFD model, do nothing");
            return false;
        }

        public bool IsTtsOn()
        {
            // The bool returned by GetValueBool is not checked. Only the out value is logged and
            // returned.
            SystemSettings.GetValueBool(SystemSettingsKey.TtsOnOffEnabled, out var isTtsOn);
            _logger.Info($"{isTtsOn}");
            return isTtsOn;
        }
    }
}
