/*
 * Switches the AVOC "new home" setting and panel mute as home enters or leaves full-screen mode,
 * all through one singleton instance. ResigterEventForAvoc turns the setting on at once when this
 * package is the full-screen app or the TV is in standby. Otherwise it registers for
 * FullscreenAppId changes, and OnChange turns the setting on later. AvocSettingForHome makes every
 * actual on/off call, and avocState records whether it is on. ExitFullHome sets
 * waitingCheckResolution, then runs panel mute and switch-off on a parallel thread.
 * ReapplyResolution polls that flag before deciding whether to reapply the resolution.
 */
using System;
using System.Threading.Tasks;

using Tizen.NUI;
using Tizen.TV.UIFW.UIConfig;

using Tizen.TV.System.Avoc;
using Tizen.TV.System;

using Tizen.TV.Broadcast.TVService.API.Interface;
using Tizen.TV.Broadcast.TVService.Types;
using Tizen.TV.Broadcast.TVService;


using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.ViewPlugin.Common;
using Tizen.TV.Service.ViewPlugin.Page;

using Tile = Tizen.TV.Service.ViewPlugin.Page.Tile;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    internal class FSAVMuteControl : Singleton<FSAVMuteControl>, IConfigStrListener
    {
        private FSPowerManager pm = null;
        private bool vconfCallbackRegistered = false;
        private bool needUnmute = false;
        private bool avocState = false;
        private string m_currentSource = null;
        /// <summary>
        /// Lazily reads the main-profile source. The value is cached only when GetCurrentSourceInfo
        /// returns 1; otherwise it stays null and the next get queries again. Exceptions are
        /// logged, and the cached value, possibly null, is returned.
        /// </summary>
        internal string CurrentSource
        {
            set{m_currentSource = value;}
            get
            {
                try {
                    if(m_currentSource == null)
                    {
                        using (ISourceControl sControl = TVServiceAPI.Instance().CreateSourceControl(Profile.Main, 0))
                        {
                            Source source = Source.Internal;
                            if(sControl.GetCurrentSourceInfo(ref source) == 1)
                            {
                                m_currentSource = source.ToString();
                            }
                            FSLogger.InfoC("current_source : %s1", m_currentSource);
                        }
                    }
                }
                catch (Exception e) {
                    FSLogger.ErrorC(e.Message);
                }
                return m_currentSource;
            }
        }

        // handle config value
        // Listener for UiConfigValueChanged
        public void OnChange(FSConfigAdapter.StrKey key, string changedValue)
        {
            if(key == FSConfigAdapter.StrKey.FullscreenAppId)
            {
                FSLogger.InfoC("fullscreen_app:%s1, needUnmute:%s2", changedValue, needUnmute?"T":"F");

                // When needUnmute is set, this runs even outside Full mode. AvocSettingForHome(1,
                // false) then changes nothing, but the listener is still removed and needUnmute
                // cleared.
                if ((CurrentState.GetShowModeState(CurrentState.CurrentMode) ==  ShowModeState.Full && changedValue == Globals.PACKAGE_ID) || needUnmute == true)
                {
                    UnresigterEventForAvoc();
                    AvocSettingForHome(1, false);
                    needUnmute = false;
                }
            }
        }

        // Set AVOC Inital value for coldboot
        internal void AvocSettingByColdboot()
        {
            // With force false, the setting is turned on only if the current show mode is already
            // Full.
            AvocSettingForHome(1, false);
        }

        // resigter vconf fullscreen_appid
        // for avoc control
        internal void ResigterEventForAvoc(bool checkPanelMute = false, bool isStandby = false)
        {
            // avocState becomes true only after an on call in AvocSettingForHome, so repeated
            // registrations are refused until an off call clears it.
            if (avocState == true)
            {
                FSLogger.ErrorC("AVOC already set.");
                return;
            }

            bool localNeedUnmute = false;

            if (checkPanelMute == true)
            {
                // The panel-mute result is kept in needUnmute only if a listener is registered
                // below; on the direct path, or when a listener already exists, it is dropped.
                localNeedUnmute = TVServiceController.GetInstance().TrySetPanelMuteOnResume();
            }

            string fullscreenApp;
            FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.FullscreenAppId, out fullscreenApp);
            // Standby skips the listener, and the on call still needs Full mode to have any
            // effect.
            if (fullscreenApp == Globals.PACKAGE_ID || isStandby == true)
            { // My self
                AvocSettingForHome(1, false);
            }
            else
            {

                if ( vconfCallbackRegistered == false ) {
                    FSLogger.InfoC("register fullscreen_appid callback for Avoc");
                    FSConfigAdapter.GetInstance().RegisterConfigStrChanged(FSConfigAdapter.StrKey.FullscreenAppId, this);

                    vconfCallbackRegistered = true;
                    // needUnmute makes the next FullscreenAppId change apply the on call, whatever
                    // the new app id is.
                    needUnmute = localNeedUnmute;
                }
            }
        }

        private void UnresigterEventForAvoc()
        {
            // The flag check makes repeated calls harmless, so both on and off paths can call this
            // freely.
            if ( vconfCallbackRegistered == true ) {
                FSLogger.InfoC("unregister fullscreen_appid callback for Avoc");
                FSConfigAdapter.GetInstance().UnregisterConfigStrChanged(FSConfigAdapter.StrKey.FullscreenAppId, this);
                vconfCallbackRegistered = false;
            }
        }


        // Check and setting AVOC... AVAILABLE
        private void AvocSettingForHome(int onoff, bool force = false)
        {
            try {


                //Setting AVOC for the mode : true / pgm : false
                FSLogger.ErrorC("AvocSettingForHome - %d1, %s1, %s2", onoff, FSLogger.GetEnumName(CurrentState.CurrentMode), force?"T":"F");

                // Only 1 and 0 are handled; any other value does nothing.
                if (onoff == 1)
                {
                    bool customCheck = false;
                    if (CurrentState.GetShowModeState(CurrentState.CurrentMode) == ShowModeState.Full || 
                            force == true)
                    {
                        customCheck = true;
                    }

                    if (customCheck == true)
                    {
                        // avocState is set before the background call runs, so a second
                        // registration is rejected even while AvocSetNewHome(1) is still pending.
                        avocState = true;

                        FSParallelThread.Task((obj) =>
                        {
                            FSLogger.InfoC("call AvocSetNewHome(1)");
                            Avocd.AvocSetNewHome(onoff);
                            return null;
                        });
                    }
                }
                else if (onoff == 0)
                {

                    // The off path always drops the FullscreenAppId listener first, even when the
                    // off call itself is skipped below.
                    UnresigterEventForAvoc();
                    // Without force, off is skipped while in Full mode or when
                    // IgnoreAvocNewHomeOff holds; unlike on, this call runs synchronously.
                    if( force == true || (IgnoreAvocNewHomeOff() == false && CurrentState.GetShowModeState(CurrentState.CurrentMode) != ShowModeState.Full ) ){

                        avocState = false;
                        FSLogger.InfoC("call AvocSetNewHome(0)");

                        Avocd.AvocSetNewHome(onoff);
                    }
                }
            }
            catch (Exception e) {
                FSLogger.Exception(e);
            }
        }

        /// <summary>
        /// Only in standby can this return true: IsNoSignalShow must be 1 and either the channel-up
        /// count is 0 or the last-booting vconf string is null or empty. Example: standby,
        /// IsNoSignalShow 1, count 3, empty string gives true. The power manager is created on
        /// first use and then reused.
        /// </summary>
        private bool IgnoreAvocNewHomeOff(){
            if (pm == null)
            {
                pm = new FSPowerManager();
            }

            if(pm.PowerState() == FSPowerManager.State.Standby)
            {
                // IsNoSignalShow
                int isNoSignalShow;
                FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.IsNoSignalShow , out isNoSignalShow);

                // CheckChUpFirstBoot
                int chUpCount;
                FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.TVViewChUpCount1, out chUpCount);

                string lastPlayDataStatus = Vconf.GetString("db/volt/last_service_app_booting");
                if ( isNoSignalShow == 1 && (chUpCount == 0 || string.IsNullOrEmpty(lastPlayDataStatus)) ) {
                    return true;
                }
            }

            return false;
        }

        internal void ExitFullHomeByChannelKey()
        {
            //Unresigter vConf callbacks
            if (vconfCallbackRegistered == true)
            {
                UnresigterEventForAvoc();
            }

            // Forcing off ignores both the Full-mode and the standby rule.
            AvocSettingForHome(0, true);
        }

        /// <summary>
        /// Raised on the event manager thread when TrySetPanelMute reports isLocalResignter in the
        /// non-pause path of ExitFullHome.
        /// </summary>
        internal global::System.Action PanelMute = null;
        /// <summary>
        /// True from the start of ExitFullHome until its background task finishes;
        /// ReapplyResolution waits on it.
        /// </summary>
        private bool waitingCheckResolution = false;
        /// <summary>
        /// Set from TrySetPanelMute in ExitFullHome, and read then reset to false by
        /// ReapplyResolution.
        /// </summary>
        private bool needCallResolution = false;
        /// <summary>
        /// Poll limit in 100 ms steps; the loop ends when count passes it, so 100 means about 10.1
        /// s and 500 about 50 s.
        /// </summary>
        private readonly int WaitCount = (FSSystemProperty.IsDebugMode == true)?500:100;
        internal void ExitFullHome(bool pause = true)
        {
            if (pause == true)
            {
                //Unresigter vConf callbacks
                if (vconfCallbackRegistered == true)
                {
                    UnresigterEventForAvoc();

                    // Turns the setting back on before the forced off in the task, but only if the
                    // mode is Full, since force is false.
                    AvocSettingForHome(1);
                }
            }

            // Set on the caller's thread before the task starts, so a ReapplyResolution call right
            // after this one already sees it.
            waitingCheckResolution = true;
            FSParallelThread.Task((obj) =>
            {
                if (pause == true)
                {
                    needCallResolution = TVServiceController.GetInstance().TrySetPanelMute(out _, false);

                    // Pause forces off. The non-pause branch below instead respects Full mode and
                    // the standby ignore rule.
                    AvocSettingForHome(0, true);
                }
                else
                {
                    bool isLocalResignter = false;
                    needCallResolution = TVServiceController.GetInstance().TrySetPanelMute(out isLocalResignter, true);
                    if(isLocalResignter == true)
                    {
                        FSEventManager.Send((FSEventManager.Object o) =>
                        {
                            PanelMute?.Invoke();
                        });
                    }

                    AvocSettingForHome(0);
                }
                waitingCheckResolution = false;
                return null;
            });
        }

        internal void ReapplyResolution(bool toSystem = false)
        {
            Task.Run(() => {
                int count = 0;
                // The 100 ms polls run on a thread-pool task, so the caller does not block.
                while(waitingCheckResolution == true)
                {
                    if(count > WaitCount)
                    {
                        break;
                    }
                    Task.Delay(100).Wait();
                    count++;
                }

                // Even after a timeout, the reapply decision below still runs with whatever
                // needCallResolution holds.
                if(count > WaitCount)
                {
                    FSLogger.ErrorC("[PanelMute Issue] System is too slow...");
                }
                FSLogger.ErrorC("needCallResolution = %s1 (wait:%d1), CurrentSource=%s2", count, needCallResolution?"T":"F", TVServiceController.GetInstance().CurrentSource.ToString());
                // Resolution is reapplied when panel mute asked for it, or, unless toSystem is
                // true, when the controller's source is not Internal. The source is then reset to
                // Internal.
                if( (needCallResolution == true) || (toSystem == false?(TVServiceController.GetInstance().CurrentSource != Source.Internal):false)) {
                    TVServiceController.GetInstance().ReapplyResolution();
                    TVServiceController.GetInstance().CurrentSource = Source.Internal;
                }
                needCallResolution = false;
            });
        }


    }
}
