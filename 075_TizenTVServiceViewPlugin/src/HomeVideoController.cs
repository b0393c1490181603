/*
 * Drives the video preview of one home tile: it keeps the tile's source data, reacts to focus,
 * selection, timer ticks and config changes, and reports a HomeVideoSourceState and media-control
 * requests to the registered callbacks. Focus leads through OnFocused and DoFocusedActionForSource
 * to AutoPlay, either at once or after the auto play timer. AutoPlayInThread then subscribes to TV
 * service signals and plays the content on a worker thread. For a recent tile, an auto-tune timer
 * can later select the content. CheckSourceState reads the current source and state and maps them
 * through UpdatePIGSourceState and the Process helpers, and NotifyPIGStateChanged passes the
 * result on. The shared flags isFocused and isTuned, together with CurrentState.Shown, gate most
 * of these steps through IsPIGFocusOut, and work that must touch timers or the UI from another
 * thread is posted with FSEventManager.Send.
 */
using System;
using System.Linq;
using System.Globalization;
using System.Threading.Tasks;
using System.Threading;

using Tizen.TV.System;
using Tizen.TV.System.Config;
using Tizen.TV.NUI;
using Tizen.NUI;

using Tizen.TV.Service.ViewPlugin.Page;
using Tizen.TV.Service.ViewPlugin.Common;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core.Manager;

using Tizen.Tv.App.CoBA.Edenview;

using Tizen.TV.Broadcast.TVService;
using Tizen.TV.Broadcast.TVService.API.Interface;
using Tizen.TV.Broadcast.TVService.Types;

using Tizen.TV.Service.CoBA.BPI;

namespace Tizen.TV.Service.ViewPlugin
{
    partial class HomeVideoController : IDisposable, ITvsSignalEventListener, ITvsSignalListener, IAdditionalConfigBoolListener, FSPowerManager.IListener, IAdditionalConfigIntListener
    {
        /// <summary>
        /// Interval passed to the NUI timer, in milliseconds. NoSignalUpdateTimer confirms a
        /// NoSignal state only after three ticks, so about three seconds pass before NoSignal is
        /// reported.
        /// </summary>
        private static readonly uint NO_SIGNAL_DISPLAY_DELAY_TIME = 1000;
        /// <summary>
        /// Cache behind IsPIGAutoPlaySupport, shared by all instances. Null means the system value
        /// has not been read yet. It stays null when the read throws, so the next access tries
        /// again.
        /// </summary>
        private static bool? isPIGAutoPlaySupport = null;

        /// <summary>
        /// Raised from the int config listener when the activate-status key drops to 0 while this
        /// controller holds recent data. It fires before the data is reset.
        /// </summary>
        internal event Action StateDeactivated;

        /// <summary>
        /// Used only in log text and in the CheckTime labels: the source name followed by the play
        /// url in parentheses.
        /// </summary>
        private string tileName
        {
            get
            {
                return homeVideoData.sourceName + "(" + homeVideoData.action_play_url + ")";
            }
        }

        /// <summary>
        /// True only while the auto-tune time manager reports the first entry after a cold boot and
        /// the current data is recent. It makes CheckSourceState skip the source comparison. It
        /// also selects the no-delay signal subscriptions in AutoPlayInThread and the matching
        /// removals in OnUnfocused.
        /// </summary>
        private bool IsRecentFirstEntryByColdboot
        {
            get
            {
                return Singleton<AutoTuneTimeManager>.GetInstance().IsFirstEntryByColdboot() && IsRecent();
            }
        }

        /// <summary>
        /// id and bpID are stored by SetSourceData on every call, even when the data itself is
        /// unchanged. They are used only for KPI reports and logs.
        /// </summary>
        private string id = "";
        private string bpID = "";

        private VideoControlCallback videoControlCallback = null;
        private HomeVideoSourceStateChanged sourceStateChangedCallback = null;
        private HomeVideoPIGStateChanged pigStateChangedCallback = null;

        /// <summary>
        /// Last state reported for this tile. It changes only through UpdatePIGSourceState, or
        /// through ProcessNoneState when focus is lost. SetMediaControl, the no-signal timer and
        /// the auto-tune checks all read it.
        /// </summary>
        private HomeVideoSourceState sourceState = HomeVideoSourceState.None;

        /// <summary>
        /// Int config key that this controller listens to only while its data is recent; see
        /// SetSourceData and UnregisterEvent.
        /// </summary>
        const string EDEN_ACTIVATE_STATUS = "memory/eden/activate_status";

        private Tizen.NUI.Timer autoPlayTimer = null;
        private Tizen.NUI.Timer noSignalCheckTimer = null;
        private AutoTuneTimer autoTuneTimer = null;

        /// <summary>
        /// Replaced by a new instance built from the caller's data in SetSourceData. It is also
        /// replaced by an empty instance marked recent when the activate-status key becomes 0.
        /// </summary>
        private HomeVideoSourceData homeVideoData = new HomeVideoSourceData();

        /// <summary>
        /// Set in OnFocused and cleared in OnUnfocused. OnUnfocused does its unsubscribe work only
        /// when this flag was set.
        /// </summary>
        private bool isFocused = false;
        /// <summary>
        /// Set after a successful selection and at the start of an auto tune. Cleared on focus, on
        /// unfocus and by ResetTuneFlag. While it is set, IsPIGFocusOut is true, so state updates
        /// and media requests stop.
        /// </summary>
        private bool isTuned = false;
        /// <summary>
        /// Set just before PlayContent runs in AutoPlayInThread and cleared on unfocus. It is
        /// passed to SelectContent so the tune manager knows whether the preview already played.
        /// </summary>
        private bool isPlayed = false;

        /// <summary>
        /// Set when AutoPlay holds a non-recent tile back until the recent tile's type is known. It
        /// ensures that RecentTypeChanged is added only once and resumes only once.
        /// </summary>
        private bool isSkippedByRecent = false;
        /// <summary>
        /// Tick counter of the no-signal timer. Zero means the timer is idle. ProcessNoSignal sets
        /// it to 1 when starting the timer, and each NoSignal tick raises it until the third tick
        /// confirms the state.
        /// </summary>
        private int noSignalCount = 0;

        /// <summary>
        /// Keeps the activate-status registration paired: SetSourceData and UnregisterEvent
        /// register or remove it at most once each.
        /// </summary>
        private bool activateStatusRegistered = false; // HomeRecent

        /// <summary>
        /// Static, so shared by every controller. OnSelected reads it to decide whether to call
        /// SetSource while auto play is still pending. OnSelected, AutoPlay and AutoTune reset it
        /// to false.
        /// </summary>
        internal static bool deactivateATSC3_0 = false;

        /// <summary>
        /// Creates the three timers and the config listeners. The auto play interval set here is
        /// the TV delay; DoFocusedActionForSource overwrites it before each start.
        /// </summary>
        public HomeVideoController()
        {
            autoPlayTimer = new Tizen.NUI.Timer(HomeVideoUtil.GetAutoPlayTimerForTV());
            autoPlayTimer.Tick += AutoPlay;

            autoTuneTimer = new AutoTuneTimer();
            autoTuneTimer.CreateTimer(AutoTune);

            noSignalCheckTimer = new Tizen.NUI.Timer(NO_SIGNAL_DISPLAY_DELAY_TIME);
            noSignalCheckTimer.Tick += NoSignalUpdateTimer;

            RegisterEvent();
        }

        /// <summary>
        /// Only one callback is held, and a new registration replaces the old one. It receives
        /// every media-control request that SetMediaControl lets through.
        /// </summary>
        public void RegisterVideoControlCallback(VideoControlCallback callback)
        {
            this.videoControlCallback = callback;
        }

        public void UnregisterVideoControlCallback()
        {
            this.videoControlCallback = null;
        }

        /// <summary>
        /// Receives the state from NotifyPIGStateChanged, and None from OnUnfocused when a focused
        /// tile loses focus.
        /// </summary>
        public void RegisterHomeVideoSourceStateChanged(HomeVideoSourceStateChanged callback)
        {
            this.sourceStateChangedCallback = callback;
        }

        public void UnregisterHomeVideoSourceStateChanged()
        {
            this.sourceStateChangedCallback = null;
        }

        /// <summary>
        /// Invoked with no arguments after a locked channel sets forceLock. This happens in
        /// CheckChannelIsLocked and in the cold-boot lock check in CheckSourceState.
        /// </summary>
        public void RegisterHomeVideoPIGStateChanged(HomeVideoPIGStateChanged callback)
        {
            this.pigStateChangedCallback = callback;
        }

        public void UnregisterHomeVideoPIGStateChanged()
        {
            this.pigStateChangedCallback = null;
        }

        /// <summary>
        /// The callbacks are cleared first, so that work posted earlier to the event loop does
        /// nothing when it runs later; those posts invoke the callbacks with ?.Invoke. The timers
        /// are then disposed and the listeners removed.
        /// </summary>
        public void Dispose()
        {
            FSLogger.DebugC("%s1", tileName);

            videoControlCallback = null;
            sourceStateChangedCallback = null;
            pigStateChangedCallback = null;

            EraseUtil.DisposeAndEraseTimer(ref autoPlayTimer);
            EraseUtil.DisposeAndEraseTimer(ref noSignalCheckTimer);

            autoTuneTimer?.Dispose();
            autoTuneTimer = null;

            UnregisterEvent();
        }

        /// <summary>
        /// Clearing isTuned lets IsPIGFocusOut become false again if the tile is still focused and
        /// shown, so source state updates can resume.
        /// </summary>
        public void ResetTuneFlag()
        {
            isTuned = false;
        }

        public void SetSourceData(string id, string bpID, HomeVideoSourceData data)
        {
            this.id = id;
            this.bpID = bpID;

            // Compares the new data with the current data. NotUpdated returns here, so no
            // registration, recent type or focus work happens for identical data.
            var updateType = this.homeVideoData.Compare(data);
            if (updateType == HomeVideoSourceData.HomeVideoDataUpdateType.NotUpdated)
            {
                return;
            }

            // Stores a new instance built from data instead of keeping the caller's reference.
            this.homeVideoData = new HomeVideoSourceData(data);

            this.homeVideoData.Print(this.id);

            FSLogger.ErrorC("[%s1]Source Data Updated . IsRecent[%s2] , IsPIGFocusOut[%s3] , Type[%s4] ", tileName,
                IsRecent() ? "T" : "F", IsPIGFocusOut() ? "T" : "F",
                FSLogger.GetEnumName(updateType));

            if (IsRecent()) //Tile Update 를 위해서 추가 되어야할 Item
            {
                if (activateStatusRegistered == false)
                {
                    FSConfigAdapter.GetInstance().RegisterConfigIntChanged(EDEN_ACTIVATE_STATUS, this);
                    activateStatusRegistered = true;
                }

                // An Undefined source maps to RecentType.None and any other source to PIG.
                // AutoPlay of non-recent tiles waits while the recent type is still None.
                HomeRecent.Type = homeVideoData.source == Source.Undefined ? RecentType.None : RecentType.PIG;

                // Only a full update on a tile that is focused, not tuned and shown reruns the
                // focus path, so playback restarts with the new data. Partial updates leave the
                // running preview alone.
                if (IsPIGFocusOut() == false && updateType == HomeVideoSourceData.HomeVideoDataUpdateType.FullUpdated)
                {
                    OnFocused();
                }
                
            }
            else
            {
                // Non-recent data removes the listener, so the activate-status key only ever
                // clears a recent tile.
                if (activateStatusRegistered)
                {
                    FSConfigAdapter.GetInstance().UnregisterConfigIntChanged(EDEN_ACTIVATE_STATUS, this);
                    activateStatusRegistered = false;
                }
            }

        }

        public bool GetLockState()
        {
            return homeVideoData.LockState;
        }

        /// <summary>
        /// If the tile is already tuned, only the shared flag is reset. Otherwise auto tune and
        /// both timers stop. Unless the tile is non-recent and locked, media is cleared and the
        /// content selected. isTuned becomes true only when SelectContent reports success. The KPI
        /// is sent on every path past the early return.
        /// </summary>
        public void OnSelected()
        {
            if (isTuned) // ISAC? Already Tuned
            {
                FSLogger.ErrorC("Already Tuned. %s1", tileName);
                deactivateATSC3_0 = false;
                return;
            }

            //stop timer
            autoTuneTimer?.StopTimer();

            // The source switch runs only while auto play has not fired yet, because its timer is
            // still running, and only when the shared flag is set. The source control is disposed
            // by the using block. Exceptions are logged and selection continues.
            if ((autoPlayTimer != null) && (autoPlayTimer.IsRunning()) && deactivateATSC3_0 == true)
            {
                try
                {
                    using (ISourceControl sourceController = TVServiceAPI.Instance().CreateSourceControl(Profile.Main, 0))
                    {
                        var ret = sourceController.SetSource(homeVideoData.source, "com.quavilor.tv.csfs");

                        FSLogger.InfoC("SetSource[%s1], ret[%d1]", FSLogger.GetEnumName(homeVideoData.source), ret);
                    }
                }
                catch (Exception e)
                {
                    FSLogger.Error(e);
                }
            }
            deactivateATSC3_0 = false;

            // Stopping both timers keeps a pending auto play or no-signal tick from acting after
            // the user has chosen the tile.
            autoPlayTimer?.Stop();
            StopSourceStateUpdateTimer();

            // Recent tiles are tuned even when locked; only non-recent locked content is left
            // untouched.
            if (!IsRecent() && IsLocked())
            {
                // Do nothing due to Locked content(contains pin or launch)
                FSLogger.ErrorC("Locked Content be handled by BP (pin or launch) [%s1]", tileName);
            }
            else
            {
                // SetMediaControl may still drop this clear: on the emulator, when the tile is
                // locked, or when the state is None outside the recent cold-boot case.
                SetMediaControl(MediaControlType.clearMedia);

                // Do Tune by data
                if (Singleton<TuneManager>.GetInstance().SelectContent(homeVideoData, isPlayed))
                {
                    isTuned = true;
                }
            }

            // The KPI value is the auto-tune timer's last focus time as text, or "0" when the
            // timer has already been disposed.
            HomeVideoUtil.SendSelectKPI(bpID, id, "click", (autoTuneTimer?.GetLastFocusTime() ?? 0).ToString());
        }

        /// <summary>
        /// Resetting isTuned makes IsPIGFocusOut depend only on focus and on whether the home is
        /// shown. The guard below stops only when both hold: a default auto-tune time and an
        /// Undefined source, meaning the data has not arrived yet.
        /// </summary>
        public void OnFocused()
        {
            FSLogger.DebugC("%s1", tileName);
            isFocused = true;
            isTuned = false;

            // AutoTune attrib setting
            autoTuneTimer?.SetFocus(true);

            // autp play/autotune timer setting
            if (Singleton<AutoTuneTimeManager>.GetInstance().IsDefaultAutoTuneTime() && homeVideoData.source == Source.Undefined)// source type is invalid
            {
                // With a non-default auto-tune time or a known source, this block is skipped and
                // DoFocusedActionForSource runs. With both conditions true, only a recent tile on
                // its first cold-boot entry continues.
                FSLogger.ErrorC("home video data is not updated yet");
                if (IsRecentFirstEntryByColdboot) // 콜드부팅 후 첫 진입 시
                {
                    FSLogger.ErrorC("Recent + Coldboot >> Force AutoPlay");
                }
                else //동영상 정보 받아오기 전 진입 or 동영상 정보 적용 오류 발생
                {
                    return;
                }
            }

            // Chooses between an immediate auto play and the delayed one; the auto-tune timer
            // below starts only for recent data.
            DoFocusedActionForSource();

            // Auto tune을 하기 위해, Label 정보를 사전에 받아 놓기 때문에, autotune시간에 대해서 timer에 대한 설정을 해 주어야 한다.
            if (IsRecent() == true)
            {
                //2020.12.16 Set autoTune timer
                autoTuneTimer?.StartTimer();

            }
        }

        /// <summary>
        /// The flags and timers reset on every call. The state reset, signal removals and None
        /// report happen only on a real focused-to-unfocused change, and only when auto play is
        /// supported. Without auto play support, AutoPlay subscribes nothing.
        /// </summary>
        public void OnUnfocused()
        {
            FSLogger.DebugC("%s1", tileName);
            isTuned = false;
            isPlayed = false;
            isSkippedByRecent = false;

            autoPlayTimer?.Stop();

            autoTuneTimer?.SetFocus(false);
            autoTuneTimer?.StopTimer();

            // Lock overrides from this focus session, the rating lock update and the forced lock,
            // are dropped so the next focus starts from the data's own lock state.
            homeVideoData.UpdateRatingLockState(false);
            homeVideoData.ResetForceLockState();

            if (isFocused)//focused => unfocused
            {
                isFocused = false;
                if (IsPIGAutoPlaySupport == false)
                {
                    FSLogger.DebugC("%s1 is unfocused. Do nothing (IsPIGAutoPlaySupport false)", tileName);
                    return;
                }

                // Sets None directly, because UpdatePIGSourceState would refuse the change now
                // that isFocused is false and IsPIGFocusOut is true.
                ProcessNoneState();
                StopSourceStateUpdateTimer();

                // Recent tiles subscribed to Autotune in AutoPlayInThread. Non-recent tiles may
                // have added RecentTypeChanged in AutoPlay. Removing a handler that was never
                // added leaves a C# event unchanged.
                if (homeVideoData.isRecent)
                {
                    Singleton<TVSSignalSubscriber>.GetInstance().Unsubscribe(SignalType.Autotune, this);

                    // Sets the show state to "full" only when recent-app display is supported.
                    if (CurrentState.ShownWithRecentApp == RecentAppSupportType.Supported)
                    {
                        CurrentState.CurrentShowState = "full";
                    }
                }
                else
                {
                    HomeRecent.RecentTypeChanged -= RecentTypeChanged;
                }

                // Picks the same no-delay variant that AutoPlayInThread used to subscribe. Only
                // that variant includes ResolutionChanged.
                if (IsRecentFirstEntryByColdboot)
                {
                    
                    Singleton<TVSSignalSubscriber>.GetInstance().UnsubscribeForNoDelayedNotification(SignalType.LockState, this);
                    Singleton<TVSSignalSubscriber>.GetInstance().UnsubscribeForNoDelayedNotification(SignalType.Source, this);
                    Singleton<TVSSignalSubscriber>.GetInstance().UnsubscribeForNoDelayedNotification(SignalType.PowerOn, this);
                    Singleton<TVSSignalSubscriber>.GetInstance().UnsubscribeForNoDelayedNotification(SignalType.ResolutionChanged, this);
                }
                else
                {
                    Singleton<TVSSignalSubscriber>.GetInstance().Unsubscribe(SignalType.LockState, this);
                    Singleton<TVSSignalSubscriber>.GetInstance().Unsubscribe(SignalType.Source, this);
                    Singleton<TVSSignalSubscriber>.GetInstance().Unsubscribe(SignalType.PowerOn, this);
                }

                // Listeners always get None on this transition, whatever the previous state was.
                sourceStateChangedCallback?.Invoke(HomeVideoSourceState.None);
            }

        }

        #region ITvsSignalEventListener
        /// <summary>
        /// The body is empty, so signals delivered through this interface method cause no action
        /// here.
        /// </summary>
        public void OnTvsSignalReceived(SignalType signal)
        {

        }

        /// <summary>
        /// Returns true only when the text parses and the value lies in [Undefined, MAX); otherwise
        /// source is Undefined and the result is false. Only FormatException is caught, so other
        /// parse exceptions, such as for null input or a value outside int range, leave the method
        /// after the finally block runs.
        /// </summary>
        private bool GetSourceTypeFromSignalData(SignalType signal, string signalData, out Source source)
        {
            var result = true;
            source = Source.Undefined;

            try
            {
                FSLogger.DebugC("%s1: %s2 (source type)", FSLogger.GetEnumName(signal), signalData);
                // NumberStyles.Any accepts surrounding spaces and a leading sign. For example, "
                // -5 " parses, and the range check below rejects it if it lies under Undefined.
                source = (Source)int.Parse(signalData, NumberStyles.Any, CultureInfo.InvariantCulture);
            }
            catch (FormatException e)
            {
                FSLogger.ErrorC("[%s1] %s2: %s3", FSLogger.GetEnumName(signal), e.Message, signalData);
                source = Source.Undefined;
                result = false;
            }
            finally
            {
                // Placed in finally so it also covers the Undefined written by the catch. MAX
                // itself counts as invalid.
                if (source < Source.Undefined || Source.MAX <= source)
                {
                    FSLogger.ErrorC("[%s1] Invalid Source Type: %s2", FSLogger.GetEnumName(signal), signalData);
                    source = Source.Undefined;
                    result = false;
                }
            }

            return result;
        }

        /// <summary>
        /// Same parsing and handling as the source helper, but the range here is [INVALID, MAX]
        /// with MAX included; only values above MAX are rejected.
        /// </summary>
        private bool GetSourceStateFromSignalData(SignalType signal, string signalData, out SourceState state)
        {
            bool result = true;
            state = SourceState.INVALID;

            try
            {
                FSLogger.DebugC("%s1: %s2 (source state)", FSLogger.GetEnumName(signal), signalData);
                state = (SourceState)int.Parse(signalData, NumberStyles.Any, CultureInfo.InvariantCulture);
            }
            catch (FormatException e)
            {
                FSLogger.ErrorC("[%s1] %s2: %s3", FSLogger.GetEnumName(signal), e.Message, signalData);
                state = SourceState.INVALID;
                result = false;
            }
            finally
            {
                if (state < SourceState.INVALID || SourceState.MAX < state)
                {
                    FSLogger.ErrorC("[%s1] Invalid Source State: %s2", FSLogger.GetEnumName(signal), signalData);
                    state = SourceState.INVALID;
                    result = false;
                }
            }


            return result;
        }
        #endregion

        #region IAdditionalConfigBoolListener
        /// <summary>
        /// Ignored unless the tile is focused. Changes to the CI or nagsam keys re-check the state.
        /// The no-signal-with-loading flag matters only for a non-TVPlus tuner source, because
        /// IsNoSignalReplacedWithLoading applies only to TUNER. CheckSourceState is called with its
        /// defaults, so it reads the current source and state itself.
        /// </summary>
        public void OnChange(string key, bool changedValue)
        {
            FSLogger.DebugC("[%s1/%s2] key: %s3, value: %s4", tileName, isFocused ? "T" : "F", key, changedValue ? "T" : "F");

            if (!isFocused)
            {
                return;
            }

            if (key == HomeVideoUtil.VCONF_CI_STATUS_VALID || key == HomeVideoUtil.VCONF_NAGSAM_STATUS_VALID)
            {
                CheckSourceState();
            }
            else if (key == HomeVideoUtil.VCONF_NOSIGNAL_WITH_LOADING)
            {
                if (homeVideoData.source == Source.TUNER && !homeVideoData.isTVPlus)
                {
                    CheckSourceState();
                }
            }
        }
        #endregion

        #region IAdditionalConfigIntListener
        /// <summary>
        /// A value of 0 clears a recent tile. The new empty data keeps isRecent set, so IsRecent
        /// stays true and the registration for the key stays in place. Setting HomeRecent.Type to
        /// None makes the AutoPlay of non-recent tiles wait while a recent exists.
        /// </summary>
        public void OnChange(string key, int changedValue)
        {
            if (key == EDEN_ACTIVATE_STATUS)
            {
                if (changedValue == 0 && IsRecent())
                {
                    FSLogger.InfoC("Clear Recent (memory/eden/activate_status is 0)");

                    StateDeactivated?.Invoke();

                    homeVideoData = new HomeVideoSourceData();
                    homeVideoData.isRecent = true;

                    HomeRecent.Type = RecentType.None;
                }
            }
        }

        #endregion

        /// <summary>
        /// The CI and nagsam keys are registered only when GetNumberOfCI is above zero.
        /// UnregisterEvent tests the same value before removing them. The no-signal-with-loading
        /// key is always registered.
        /// </summary>
        protected virtual void RegisterEvent()
        {
            if (HomeVideoUtil.GetNumberOfCI > 0)
            {
                FSConfigAdapter.GetInstance().RegisterConfigBoolChanged(HomeVideoUtil.VCONF_CI_STATUS_VALID, this);
                FSConfigAdapter.GetInstance().RegisterConfigBoolChanged(HomeVideoUtil.VCONF_NAGSAM_STATUS_VALID, this);
            }
            FSConfigAdapter.GetInstance().RegisterConfigBoolChanged(HomeVideoUtil.VCONF_NOSIGNAL_WITH_LOADING, this);
        }

        /// <summary>
        /// Also removes the activate-status registration made in SetSourceData, if one is active.
        /// </summary>
        protected virtual void UnregisterEvent()
        {
            if (HomeVideoUtil.GetNumberOfCI > 0)
            {
                FSConfigAdapter.GetInstance().UnregisterConfigBoolChanged(HomeVideoUtil.VCONF_CI_STATUS_VALID, this);
                FSConfigAdapter.GetInstance().UnregisterConfigBoolChanged(HomeVideoUtil.VCONF_NAGSAM_STATUS_VALID, this);
            }
            FSConfigAdapter.GetInstance().UnregisterConfigBoolChanged(HomeVideoUtil.VCONF_NOSIGNAL_WITH_LOADING, this);
            if (activateStatusRegistered)
            {
                FSConfigAdapter.GetInstance().UnregisterConfigIntChanged(EDEN_ACTIVATE_STATUS, this);
                activateStatusRegistered = false;
            }
        }

        /// <summary>
        /// A recent tile on its first auto-tune time or first cold-boot entry plays at once.
        /// AutoPlay is called directly, with null sender and arguments. Every other case restarts
        /// the auto play timer. The timer is stopped before its interval is set, so a countdown
        /// already running starts over from the full delay.
        /// </summary>
        protected void DoFocusedActionForSource()
        {
            //  최초 진입(콜드부팅) or Recent tile 확인
            if (IsRecent() && (Singleton<AutoTuneTimeManager>.GetInstance().IsFirstAutoTuneTime() || Singleton<AutoTuneTimeManager>.GetInstance().IsFirstEntryByColdboot()))
            {
                AutoPlay(null, null);
            }
            else
            {
                // Play PIG video after specified delay time
                if (autoPlayTimer != null)
                {
                    autoPlayTimer.Stop();
                    // Recent data or a TUNER source uses the TV delay; any other source uses the
                    // STB delay. For example, a non-recent tile on another input waits
                    // STB_AUTO_PLAY_DELAY_TIME.
                    autoPlayTimer.Interval = homeVideoData.isRecent || homeVideoData.source == Source.TUNER ? HomeVideoUtil.GetAutoPlayTimerForTV() : HomeVideoUtil.STB_AUTO_PLAY_DELAY_TIME;
                    FSLogger.InfoC("AutoPlay time = %d1", autoPlayTimer.Interval);
                    autoPlayTimer.Start();
                }
                // Set Reset Auto play time - because UX use flag for time to move path to Full home;
                CurrentState.AutoPlayTimeForTV = CurrentState.AutoPlayType.Normal;
            }
        }

        /// <summary>
        /// The single gate for media requests. It skips them on the SDK emulator and for locked
        /// tiles, and it drops clearMedia while the state is still None. Requests that pass reach
        /// the callback on the main thread.
        /// </summary>
        protected void SetMediaControl(MediaControlType control, bool audioOnly = false)
        {
            if (FSSystemProperty.IsSdkEmulator)
            {
                // Don't need to mute. Because that Launcher API does not guarantee Tunetype in sdk emulator. (just send LauncherUI api result)
                FSLogger.ErrorC("Skip SetMediaControl. [%s1: %s2]", tileName, FSLogger.GetEnumName(control));
            }
            else if (this.IsLocked())
            {
                // Skip set mediacontrol (setMedia, clearMedia) for locked source(if lock state is enabled)
                FSLogger.InfoC("Skip SetMediaControl. => compId[%s1] is locked]", tileName);
            }
            else
            {
                FSLogger.InfoC("SetMediaControl => compId[%s1] control[%s2] audioOnly[%s3] sourceState[%s4]", tileName, FSLogger.GetEnumName(control), audioOnly ? "T" : "F", FSLogger.GetEnumName(sourceState));

                // For example, OnSelected on a tile whose state never left None sends no
                // clearMedia, except for the recent tile on its first cold-boot entry.
                if (control == MediaControlType.clearMedia && sourceState == HomeVideoSourceState.None) // source state is not set and clearMedia event was called.
                {
                    if (this.IsRecentFirstEntryByColdboot) // if Recent tile at first entry after coldboot launch, play PIG normally
                    {
                        FSLogger.ErrorC("Force SetMediaControl. (Recent + Coldboot)");
                    }
                    else
                    {
                        FSLogger.ErrorC("Skip SetMediaControl.");
                        return;
                    }
                }

                // The callback is invoked directly on the main thread and posted otherwise. The
                // posted delegate reads the field when it runs, so a callback unregistered in
                // between receives nothing.
                if (HomeVideoUtil.IsMainThread())
                {
                    videoControlCallback?.Invoke(control, audioOnly);
                }
                else
                {
                    FSEventManager.Send(delegate
                    {
                        videoControlCallback?.Invoke(control, audioOnly);
                    });
                }
            }
        }

        private bool IsRecent()
        {
            return homeVideoData.isRecent;
        }

        private bool IsLocked()
        {
            return homeVideoData.LockState;
        }

        /// <summary>
        /// By default, the current source and its state are read from the service; callers can pass
        /// them, with stateValid marking curSourceState as usable. The method returns early when
        /// the tile is out of focus, or when another known source is showing. Otherwise it maps the
        /// state to a HomeVideoSourceState.
        /// </summary>
        private void CheckSourceState(Source curSource = Source.Undefined, SourceState curSourceState = SourceState.INVALID, bool stateValid = false)
        {
            Resolution curResolution = Resolution.NONE;

            FSLogger.InfoC("%s1 (focus:%s2. tune:%s3. shown:%s4)", tileName, isFocused ? "T" : "F", isTuned ? "T" : "F", CurrentState.Shown ? "T" : "F");

            if (IsPIGFocusOut())
            {
                return;
            }

            // Undefined means "not given", so the current source is read. If the read also yields
            // Undefined, the source comparison below does not stop the check.
            if (curSource == Source.Undefined)
            {
                curSource = HomeVideoUtil.GetCurrentSource();
            }
            if (IsRecentFirstEntryByColdboot)
            {
                // Coldboot 이후 첫 entry 에서는 source check 를 생략합니다. (video control, edenview 사이의 sync issue)
                FSLogger.ErrorC("[%s1] Do not check source type. (cur: %s2, homevideo: %s3)", tileName, FSLogger.GetEnumName(curSource), FSLogger.GetEnumName(homeVideoData.source));
            }
            else if (curSource != Source.Undefined && curSource != homeVideoData.source)
            {
                // A known current source that differs from the tile's source means another input
                // is on screen, so no state is derived.
                FSLogger.ErrorC("[%s1] current source is %s2. Not home video source %s3", tileName, FSLogger.GetEnumName(curSource), FSLogger.GetEnumName(homeVideoData.source));
                return;
            }
            try
            {
                using (new CheckTime(string.Concat("[", tileName, "] Check source state")))
                {
                    // signal data 에서 state 를 받아올 수 없는 경우에만 get api 사용.
                    // iframe : signal data X
                    // audio channel : tuner signal data O
                    // edenview launch 시 get api 사용 (coldboot, reboot 시) -> cb 등록이 늦어 signal event 못받는 경우 존재.
                    if (!stateValid)
                    {
                        // Without a valid state from the caller, the service is asked for it.
                        curSourceState = HomeVideoUtil.GetSourceState();
                    }
                    FSLogger.InfoC("GetSourceState:%s1, (%s2)", FSLogger.GetEnumName(curSourceState), id);

                    // NO_SIGNAL and NOT_SUPPORT go through their process methods. SELECTING and
                    // INVALID only record Setting or None, with no callback and no media request.
                    // Any other value leaves the state unchanged.
                    switch (curSourceState)
                    {
                        case SourceState.NO_SIGNAL:
                            this.ProcessNoSignal();
                            break;
                        case SourceState.NOT_SUPPORT:
                            this.ProcessNotSupport();
                            break;
                        case SourceState.SELECTING:
                            this.UpdatePIGSourceState(HomeVideoSourceState.Setting);
                            break;
                        case SourceState.INVALID:
                            this.UpdatePIGSourceState(HomeVideoSourceState.None);
                            break;
                        case SourceState.VALID:
                            // A valid state on any input other than the tuner is reported as
                            // SignalOk with no further checks.
                            if (curSource != Source.TUNER)
                            {
                                this.ProcessSignalOk();
                                return;
                            }
                            // On the tuner, an insecure ATSC 3.0 channel whose certificate watch
                            // status is not set is treated as NotSupport.
                            if (HomeVideoUtil.CheckIsATSC3InsecureChannel() && !HomeVideoUtil.CheckATSC3ServiceCertWatchStatus())
                            {
                                FSLogger.InfoC("ATSC 3.0 Channel. Insecrue Channel");
                                this.ProcessNotSupport();
                                return;
                            }
                            // The lock and resolution checks are handed to FSParallelThread.Task,
                            // and ProcessSignalOk is called right after without waiting for them.
                            // SignalOk can therefore be reported first and later be replaced by
                            // AudioChannel or NotSupport.
                            FSParallelThread.Task(o =>
                            {
                                FSLogger.InfoC("IsRecentFirstEntryByColdboot %s1 , curSource %s2", IsRecentFirstEntryByColdboot ? "T" : "F", FSLogger.GetEnumName(curSource));
                                if (IsRecentFirstEntryByColdboot && curSource == Source.TUNER)
                                {
                                    FSConfigAdapter.GetInstance().GetConfigBool(FSConfigAdapter.BoolKey.RatingLockState, out var gRatingLockState);
                                    if (gRatingLockState)
                                    {
                                        FSConfigAdapter.GetInstance().GetConfigBool(FSConfigAdapter.BoolKey.IsParentalEnabled, out var isParentalEnabled);
                                        if ((isParentalEnabled && HomeVideoUtil.IsCurrentChannelLocked()) || HomeVideoUtil.GetCurrentTVRatingLockedState())
                                        {
                                            // The lock action is posted to the event loop and
                                            // checks focus again, because focus or tuning may
                                            // change before the post runs.
                                            FSEventManager.Send(obj =>
                                            {
                                                if (IsPIGFocusOut() == false)
                                                {
                                                    FSLogger.InfoC("Channel is locked");

                                                    SetMediaControl(MediaControlType.clearMedia);
                                                    homeVideoData.forceLock = true;
                                                    // pigStateChangedCallback may have been cleared by
                                                    // Dispose or unregister before this post runs.
                                                    pigStateChangedCallback?.Invoke();
                                                }
                                            });
                                        }
                                    }
                                }

                                curResolution = HomeVideoUtil.GetResolutionState();
                                FSLogger.InfoC("GetResolutionState:%s1 (%s2)", FSLogger.GetEnumName(curResolution), tileName);
                                // Focus is checked again after the resolution query, since the
                                // worker thread may finish after the tile lost focus.
                                if (IsPIGFocusOut())
                                {
                                    FSLogger.InfoC("skip. %s1 (focus:%s2. tune:%s3)", tileName, isFocused ? "T" : "F", isTuned ? "T" : "F");
                                    return null;
                                }
                                if (curResolution == Resolution.AUDIO)
                                {
                                    // An audio-only resolution is reported as AudioChannel only
                                    // when the CI check returns true; otherwise the earlier state
                                    // stays.
                                    if (HomeVideoUtil.CheckCIValid() != true)
                                    {
                                        FSLogger.ErrorC("ci status is false");
                                        return null;
                                    }
                                    this.ProcessAudioChannel();
                                }
                                else if (curResolution == Resolution.NOT_SUPPORT)
                                {
                                    this.ProcessNotSupport();
                                }
                                return null;
                            }, null, false, 5000);
                            this.ProcessSignalOk();
                            break;
                    }
                }
            }
            finally
            {
                // Logs the final state after every path, including the early returns inside the
                // try block.
                FSLogger.InfoC("[%s1] Source: %s2, source state:%s3, GetSourceState:%s4, GetResolutionState:%s5", tileName, FSLogger.GetEnumName(homeVideoData.source), FSLogger.GetEnumName(sourceState), FSLogger.GetEnumName(curSourceState), FSLogger.GetEnumName(curResolution));
            }
        }

        /// <summary>
        /// Returns true only when the state actually changes while the tile is in focus. Callers
        /// notify listeners only on true, so repeated identical states are not sent again. Any
        /// change to a state other than NoSignal stops the no-signal timer. Leaving NoSignal also
        /// restarts auto tune. For example, NoSignal to SignalOk resets the counter, starts the
        /// auto-tune timer and returns true.
        /// </summary>
        private bool UpdatePIGSourceState(HomeVideoSourceState curState)
        {
            if (sourceState == curState)
            {
                return false;
            }

            if (IsPIGFocusOut())
            {
                FSLogger.ErrorC("[%s1] Don't update source state. isFocused:%s2, isTuned:%s3", tileName, isFocused ? "T" : "F", isTuned ? "T" : "F");
                return false;
            }

            if (curState != HomeVideoSourceState.NoSignal)
            {
                FSLogger.DebugC("Stop NoSignal Updater. (cur: %s1)", FSLogger.GetEnumName(curState));
                StopSourceStateUpdateTimer();
                if (sourceState == HomeVideoSourceState.NoSignal)
                {
                    autoTuneTimer?.StartTimer();
                }
            }

            FSLogger.ErrorC("[%s1] %s2 -> %s3", tileName, FSLogger.GetEnumName(sourceState), FSLogger.GetEnumName(curState));
            sourceState = curState;
            return true;
        }

        // ISAC 20.03 - no signal 에서 loading 으로 ui 만 convert
        private bool IsNoSignalReplacedWithLoading(Source sourceType, HomeVideoSourceState sourceState)
        {
            // True only for a TUNER source in NoSignal, and then only when the util's
            // no-signal-with-loading flag is set. The parameter sourceState hides the field of the
            // same name.
            if (sourceType != Source.TUNER)
            {
                return false;
            }

            if (sourceState == HomeVideoSourceState.NoSignal)
            {
                return HomeVideoUtil.GetNoSignalWithLoadingFlag();
            }
            return false;
        }

        /// <summary>
        /// In the loading case, NoSignalWithLoading is reported at once with clearMedia. Otherwise
        /// NoSignal is recorded without notifying anyone and the confirmation timer starts. Only
        /// NoSignalUpdateTimer later reports NoSignal, after repeated ticks.
        /// </summary>
        private void ProcessNoSignal()
        {
            // ci, nagsam 케이스는 no signal이 아닌 no sinal with loading으로 처리
            if (IsNoSignalReplacedWithLoading(homeVideoData.source, HomeVideoSourceState.NoSignal))
            {
                FSLogger.ErrorC("[%s1] No signal with loading case.", tileName);
                if (UpdatePIGSourceState(HomeVideoSourceState.NoSignalWithLoading))
                {
                    NotifyPIGStateChanged(HomeVideoSourceState.NoSignalWithLoading, MediaControlType.clearMedia);
                }
            }
            else if (UpdatePIGSourceState(HomeVideoSourceState.NoSignal))
            {
                // A positive count means a confirmation run has already started, so a second start
                // is skipped.
                if (noSignalCount > 0)
                {
                    FSLogger.ErrorC("[%s1] No Signal Timer is running", tileName);
                    return;
                }

                if (noSignalCheckTimer == null)
                {
                    FSLogger.ErrorC("[%s1] noSignalCheckTimer is null", tileName);
                    return;
                }

                // The timer is started on the main thread, directly or through a post; the post
                // checks for null because Dispose may have erased the timer first.
                if (HomeVideoUtil.IsMainThread())
                {
                    if (noSignalCheckTimer.IsRunning())
                    {
                        StopSourceStateUpdateTimer();
                    }
                    FSLogger.ErrorC("[%s1] Start No Signal Timer", tileName);
                    noSignalCount = 1;
                    noSignalCheckTimer.Start();
                }
                else
                {
                    FSEventManager.Send(delegate (FSEventManager.Object obj)
                    {
                        if (noSignalCheckTimer != null)
                        {
                            if (noSignalCheckTimer.IsRunning())
                            {
                                StopSourceStateUpdateTimer();
                            }
                            FSLogger.ErrorC("[%s1] Start No Signal Timer", tileName);
                            noSignalCount = 1;
                            noSignalCheckTimer.Start();
                        }
                    });
                }
            }
        }

        /// <summary>
        /// Reported only on a change of state, with a setMedia request marked audio-only.
        /// </summary>
        private void ProcessAudioChannel()
        {
            if (!UpdatePIGSourceState(HomeVideoSourceState.AudioChannel))
            {
                FSLogger.InfoC("[%s1] No need to update view", tileName);
                return;
            }

            if (IsPIGFocusOut())
            {
                FSLogger.InfoC("[%s1] No need to set media. isFocused:%s2, isTuned:%s3", tileName, isFocused ? "T" : "F", isTuned ? "T" : "F");
                return;
            }

            NotifyPIGStateChanged(HomeVideoSourceState.AudioChannel, MediaControlType.setMedia, true);
        }

        /// <summary>
        /// NotSupport clears the media, but only when the state actually changed.
        /// </summary>
        private void ProcessNotSupport()
        {
            if (UpdatePIGSourceState(HomeVideoSourceState.NotSupport))
            {
                NotifyPIGStateChanged(HomeVideoSourceState.NotSupport, MediaControlType.clearMedia);
            }
        }

        /// <summary>
        /// Sends setMedia only on the change into SignalOk while the tile is in focus; a repeated
        /// VALID reading sends nothing.
        /// </summary>
        private void ProcessSignalOk()
        {
            var isSourceStateChanged = sourceState != HomeVideoSourceState.SignalOk;

            if (!UpdatePIGSourceState(HomeVideoSourceState.SignalOk))
            {
                FSLogger.InfoC("[%s1] No need to update view", tileName);
                return;
            }

            if (IsPIGFocusOut())
            {
                FSLogger.InfoC("[%s1] No need to set media. isFocused:%s2, isTuned:%s3", tileName, isFocused ? "T" : "F", isTuned ? "T" : "F");
                return;
            }
            NotifyPIGStateChanged(HomeVideoSourceState.SignalOk, MediaControlType.setMedia);
        }

        /// <summary>
        /// Sets None without the focus check or timer handling of UpdatePIGSourceState, and without
        /// notifying anyone.
        /// </summary>
        private void ProcessNoneState()
        {
            var preSourceState = sourceState;
            sourceState = HomeVideoSourceState.None;
            FSLogger.DebugC("[%s1] %s2 -> %s3", tileName, FSLogger.GetEnumName(preSourceState), FSLogger.GetEnumName(sourceState));
        }

        /// <summary>
        /// Serves both as the timer's Tick handler and as a direct call. It always returns false,
        /// so the timer fires only once per start. After the gates it sets the window hints and
        /// connects the video. Only then may a non-recent tile defer until the recent tile's type
        /// is known. The remaining checks and the play request run in AutoPlayInThread.
        /// </summary>
        private bool AutoPlay(object source, Tizen.NUI.Timer.TickEventArgs args)
        {
            deactivateATSC3_0 = false;
            if (IsPIGAutoPlaySupport == false)
            {
                FSLogger.DebugC("[%s1] Skip AutoPlay !!!!!", tileName);
                return false;
            }

            // A recent tile never auto plays unless recent-app display is NotSupported.
            if (homeVideoData.isRecent && CurrentState.ShownWithRecentApp != RecentAppSupportType.NotSupported)
            {
                FSLogger.ErrorC("Try to auto play recent tile video , but ShownWithRecentApp is %s1", FSLogger.GetEnumName(CurrentState.ShownWithRecentApp));
                return false;
            }

            if (IsLocked())
            {
                FSLogger.InfoC("[%s1] is locked. Do not auto play.", tileName);
                return false;
            }


            if (IsRecent() && CurrentState.ShownWithRecentApp != RecentAppSupportType.NotSupported)
            {
                FSLogger.InfoC("ShownWithRecentApp is %s1, Do not auto play for recent.", FSLogger.GetEnumName(CurrentState.ShownWithRecentApp));
                return false;
            }

            //to support eden window and video window priority, sending window hint before connect to video
            CurrentState.WindowHintTvsState = "1";

            CurrentState.SetWindowHintLimitFPS(true);
            // In standby, the video is connected with the first flag false, and a power listener
            // is set on a worker thread so OnPowerChange reconnects with true once power returns
            // to On. RemoveListener before SetListener keeps a single registration.
            var mFSPowerMgr = new FSPowerManager();

            if (mFSPowerMgr.PowerState() == FSPowerManager.State.Standby)
            {
                FSParallelThread.Task(o => {
                        mFSPowerMgr.RemoveListener(this);
                        mFSPowerMgr.SetListener(this);
                        return null;
                }, null, false, 5000);
                Singleton<TVServiceController>.GetInstance().ConnectToVideo(false, false);
            }
            else
            {
                Singleton<TVServiceController>.GetInstance().ConnectToVideo(true, false);
            }

            // A non-recent tile waits while a recent tile exists whose type is still None.
            // RecentTypeChanged reruns the focus action once the type changes.
            if (!homeVideoData.isRecent && HomeRecent.IsRecentExist && HomeRecent.Type == RecentType.None)
            {
                if (isSkippedByRecent == false)
                {
                    isSkippedByRecent = true;
                    HomeRecent.RecentTypeChanged += RecentTypeChanged;
                    FSLogger.ErrorC("[%s1] Recent is not updated yet, Do not play PIG and wait for Recent Update done", tileName);
                }
                else
                {
                    FSLogger.ErrorC("[%s1] Already skip by recent , Ignore.", tileName);
                }
                return false;
            }

            // The return value is not used by callers; false only stops the timer.
            AutoPlayInThread();

            return false;
        }

        /// <summary>
        /// Called by the auto-tune timer. isTuned is set before SelectContent and stays set even if
        /// selection fails, so IsPIGFocusOut becomes true and further state updates stop. Media is
        /// cleared and the KPI sent only on success.
        /// </summary>
        private bool AutoTune()
        {
            deactivateATSC3_0 = false;
            if (IsExceptionCaseOfAutoTune())
            {
                return false;
            }

            isTuned = true;
            // Do Tune by data
            if (Singleton<TuneManager>.GetInstance().SelectContent(homeVideoData, isPlayed, true))
            {
                SetMediaControl(MediaControlType.clearMedia);

                HomeVideoUtil.SendSelectKPI(bpID, id, "autotune", (autoTuneTimer?.GetLastFocusTime() ?? 0).ToString());
            }

            return false;
        }

        /// <summary>
        /// Runs on a worker thread. It checks the auto play exceptions and focus, then subscribes
        /// to signals and asks the tune manager to play. The subscribe variant chosen here must
        /// match the one OnUnfocused removes, and both depend on IsRecentFirstEntryByColdboot.
        /// </summary>
        private void AutoPlayInThread()
        {
            FSParallelThread.Task(o =>
            {
                if (IsExceptCaseOfAutoPlay())
                {
                    return null;
                }

                if (IsPIGFocusOut())
                {
                    FSLogger.ErrorC("[%s1] is unfocused. Don't play PIG (%s2/%s3)", tileName, FSLogger.GetEnumName(homeVideoData.source), homeVideoData.action_play_url);
                    return null;
                }

                if (homeVideoData.isRecent)
                {
                    // NOT MUTE - Subscribe autotune completed
                    Singleton<TVSSignalSubscriber>.GetInstance().Subscribe(SignalType.Autotune, this);
                }

                if (IsRecentFirstEntryByColdboot)
                {
                    Singleton<TVSSignalSubscriber>.GetInstance().SubscribeForNoDelayedNotification(SignalType.LockState, this);
                    Singleton<TVSSignalSubscriber>.GetInstance().SubscribeForNoDelayedNotification(SignalType.PowerOn, this);
                    Singleton<TVSSignalSubscriber>.GetInstance().SubscribeForNoDelayedNotification(SignalType.Source, this);
                    Singleton<TVSSignalSubscriber>.GetInstance().SubscribeForNoDelayedNotification(SignalType.ResolutionChanged, this);
                }
                else
                {
                    Singleton<TVSSignalSubscriber>.GetInstance().Subscribe(SignalType.LockState, this);
                    Singleton<TVSSignalSubscriber>.GetInstance().Subscribe(SignalType.PowerOn, this);
                    Singleton<TVSSignalSubscriber>.GetInstance().Subscribe(SignalType.Source, this);
                }

                using (new CheckTime("Auto Play: " + tileName))
                {
                    // isPlayed is set before PlayContent, so a selection made during playback
                    // passes true to SelectContent.
                    isPlayed = true;
                    Singleton<TuneManager>.GetInstance().PlayContent(homeVideoData.action_type, homeVideoData.source, homeVideoData.action_play_url);
                }

                // For the recent cold-boot entry on a non-TVPlus source, the state is read right
                // after play instead of waiting for signals. VALID posts setMedia, plus a lock
                // check when the tuner is current. NO_SIGNAL starts the no-signal handling from
                // this worker thread.
                if (IsRecentFirstEntryByColdboot && !TuneManager.CheckTargetSourceIsTVPlus(homeVideoData))
                {
                    var recentSourceState = HomeVideoUtil.GetSourceState(true);

                    if (recentSourceState == SourceState.VALID)
                    {
                        FSEventManager.Send(obj =>
                        {
                            if (IsPIGFocusOut() == false)
                            {
                                FSLogger.InfoC("TVS SignalOK, SetMedia");

                                // SetMedia
                                SetMediaControl(MediaControlType.setMedia);

                                if (HomeVideoUtil.GetCurrentSource() == Source.TUNER)
                                {
                                    CheckChannelIsLocked();
                                }
                            }
                        });
                    }
                    else if (recentSourceState == SourceState.NO_SIGNAL)
                    {
                        FSLogger.InfoC("TVS NoSignal, Call ProcessNoSignal");
                        this.ProcessNoSignal();
                    }
                }
                return null;
            }, null, false, 5000); // end of task
        }

        /// <summary>
        /// Resumes a deferred auto play once. The handler is removed before rerunning the focus
        /// action. If the tile is out of focus, the handler stays attached until OnUnfocused
        /// removes it.
        /// </summary>
        private void RecentTypeChanged()
        {
            FSLogger.DebugC("RecentTypeChanged. %s1", tileName);

            if (IsPIGFocusOut() == false && isSkippedByRecent)
            {
                FSLogger.InfoC("Request FocusedAction. %s1", tileName);
                isSkippedByRecent = false;
                HomeRecent.RecentTypeChanged -= RecentTypeChanged;
                DoFocusedActionForSource();
            }

        }

        //ISAC: Check Lock State
        private void CheckChannelIsLocked()
        {
            // Does nothing unless the global rating lock is on. The channel counts as locked when
            // parental control is enabled and the current channel is locked, or when the current
            // TV rating is locked. Then media is cleared, forceLock is set, and the PIG callback
            // is invoked.
            FSConfigAdapter.GetInstance().GetConfigBool(FSConfigAdapter.BoolKey.RatingLockState, out var gRatingLockState);
            if (gRatingLockState == false)
            {
                FSLogger.InfoC("parentalLock is disabled");
                return;
            }

            FSConfigAdapter.GetInstance().GetConfigBool(FSConfigAdapter.BoolKey.IsParentalEnabled, out var isParentalEnabled);
            if ((isParentalEnabled && HomeVideoUtil.IsCurrentChannelLocked()) || HomeVideoUtil.GetCurrentTVRatingLockedState()) //Den-9484 - Locked mode was not triggered after outing recent.
            {
                FSLogger.InfoC("Channel is locked");

                SetMediaControl(MediaControlType.clearMedia);
                homeVideoData.forceLock = true;
                pigStateChangedCallback?.Invoke();
            }
        }

        /// <summary>
        /// Tick trace, starting at count 1. Tick 1 re-checks the state, raises the count to 2 and
        /// returns true. Tick 2 raises it to 3 and returns true. Tick 3 finds a count of 3 with
        /// NoSignal still set, so it stops auto tune, reports NoSignal with clearMedia and returns
        /// false. If the state leaves NoSignal, either UpdatePIGSourceState stops the timer or the
        /// next tick resets the count and returns false.
        /// </summary>
        private bool NoSignalUpdateTimer(object source, Tizen.NUI.Timer.TickEventArgs args)
        {
            if (sourceState != HomeVideoSourceState.NoSignal)
            {
                noSignalCount = 0;
                return false;
            }

            // CheckSourceState can change the state during the tick, which is why the state is
            // tested again before confirming NoSignal.
            CheckSourceState();
            FSLogger.DebugC("[%s1] count:%d1, sourceState: %s2", tileName, noSignalCount, FSLogger.GetEnumName(sourceState));

            if (noSignalCount >= 3 && sourceState == HomeVideoSourceState.NoSignal)
            {
                noSignalCount = 0;
                autoTuneTimer?.StopTimer();
                NotifyPIGStateChanged(HomeVideoSourceState.NoSignal, MediaControlType.clearMedia);
                return false;
            }

            noSignalCount++;
            return (noSignalCount <= 3);
        }

        /// <summary>
        /// Resets the counter so ProcessNoSignal can start a new run. Off the main thread, the
        /// reset and stop are posted and happen later.
        /// </summary>
        private void StopSourceStateUpdateTimer()
        {
            FSLogger.DebugC("[%s1] current source state %s2", tileName, FSLogger.GetEnumName(sourceState));
            if (HomeVideoUtil.IsMainThread())
            {
                noSignalCount = 0;
                noSignalCheckTimer?.Stop();
            }
            else
            {
                FSEventManager.Send(delegate (FSEventManager.Object obj)
                {
                    noSignalCount = 0;
                    noSignalCheckTimer?.Stop();
                });
            }
        }

        /// <summary>
        /// Refreshes the rating, temporary-unlock and forced-lock state first, so the callback and
        /// the lock test in SetMediaControl see current values. Each call in this class leaves
        /// updateLock true, so a forceLock set earlier is cleared on the next notification.
        /// Listeners get the state before the media request is made.
        /// </summary>
        private void NotifyPIGStateChanged(HomeVideoSourceState sourceState, MediaControlType control, bool audioOnly = false, bool updateLock = true)
        {
            FSLogger.DebugC("sourceState: %s1, control: %s2", FSLogger.GetEnumName(sourceState), FSLogger.GetEnumName(control));

            if (updateLock)
            {
                homeVideoData.UpdateRatingLockState();
                homeVideoData.UpdateTempUnlockState();
                homeVideoData.ResetForceLockState();
            }

            sourceStateChangedCallback?.Invoke(sourceState);
            SetMediaControl(control, audioOnly);
        }

        /// <summary>
        /// True when the tile is not focused, is already tuned, or the home view is not shown. For
        /// example, a focused, untuned tile with Shown false counts as out of focus.
        /// </summary>
        private bool IsPIGFocusOut()
        {
            return (isFocused == false || isTuned == true) || CurrentState.Shown == false;
        }

        #region IListener
        /// <summary>
        /// Acts only on the change from Standby to On. It reconnects the video with the first flag
        /// true if the tile is still focused. It then removes this listener, so the listener set by
        /// AutoPlay fires once per standby start.
        /// </summary>
        public void OnPowerChange(FSPowerManager.State current, FSPowerManager.State previous)
        {
            if (current == FSPowerManager.State.On && previous == FSPowerManager.State.Standby)
            {
                if (isFocused)
                {
                    Singleton<TVServiceController>.GetInstance().ConnectToVideo(true, false);
                }
                FSPowerManager fSPowerManager = new FSPowerManager();
                fSPowerManager.RemoveListener(this);
            }
        }                

        /// <summary>
        /// Returns true when auto play must not start. The cases are: a non-TVPlus tuner channel
        /// that cannot be changed during recording, which also shows a toast; no auto play support;
        /// and a TVPlus source with no virtual services or with a different antenna and service
        /// mode.
        /// </summary>
        private bool IsExceptCaseOfAutoPlay()
        {
            if (homeVideoData.source == Source.TUNER && !homeVideoData.isTVPlus && !PvrManager.IsChChangeAvailableOnRecording(homeVideoData.action_play_url))
            {
                ShowToastPIGAutoPlayNotAvailable();
                return true;
            }

            if (IsPIGAutoPlaySupport == false)
            {
                return true;
            }
            if (homeVideoData.source == Source.TUNER && homeVideoData.isTVPlus)
            {
                FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.NumOfVirtualService, out var virtualService);
                if (virtualService <= 0)
                {
                    FSLogger.ErrorC("[%s1] NumOfVirtualService is %d1, Do not auto play", tileName, virtualService);
                    return true;
                }

                if (IsCurrentTvMode(homeVideoData.TVPlusAntennaMode, homeVideoData.TVPlusServiceMode) == false)
                {
                    FSLogger.ErrorC("Current antenna is not for TVPlus(%s1, %s2-%s3)", homeVideoData.action_play_url, FSLogger.GetEnumName(homeVideoData.TVPlusAntennaMode), FSLogger.GetEnumName(homeVideoData.TVPlusServiceMode));
                    return true;
                }
            }
            return false;

        }

        /// <summary>
        /// Auto tune applies only to recent data that is not in NoSignal, not locked and in focus.
        /// It is also skipped when the edgeblending mode reads nonzero; if that read fails, the
        /// check is skipped and auto tune may proceed.
        /// </summary>
        private bool IsExceptionCaseOfAutoTune()
        {
            if (homeVideoData.isRecent == false)
            {
                return true;
            }

            if (sourceState == HomeVideoSourceState.NoSignal)
            {
                FSLogger.InfoC("%s1 is NoSignal. Do not support autoTune", tileName);
                return true;
            }

            if (IsLocked())
            {
                FSLogger.InfoC("[%s1] is locked. Do not support autoTune.", tileName);
                return true;
            }

            if (IsPIGFocusOut())
            {
                FSLogger.InfoC("[%s1] is focus out. isFocused:%s2, isTuned:%s3", tileName, isFocused ? "T" : "F", isTuned ? "T" : "F");
                return true;
            }

            if (FSConfigAdapter.GetInstance().GetConfigInt("memory/edgeblending/mode", out var result) && result != 0)
            {
                FSLogger.ErrorC("Edgeblending mode is running (%d1). Skip autotune %s1", result, tileName);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Compares the cached TV mode with the given antenna and service mode. A missing cache
        /// entry counts as a mismatch and is logged with MAX in place of the values.
        /// </summary>
        private static bool IsCurrentTvMode(AntennaMode antennaMode, ServiceMode serviceMode)
        {
            Singleton<TvModeCache>.GetInstance().GetTvMode(out var curTvMode);

            if (curTvMode != null && curTvMode.antennaMode == antennaMode && curTvMode.serviceMode == serviceMode)
            {
                return true;
            }
            else
            {
                FSLogger.InfoC("curTvMode: %s1-%s2, givenTvMode: %s3-%s4", FSLogger.GetEnumName(curTvMode?.antennaMode ?? AntennaMode.MAX), FSLogger.GetEnumName(curTvMode?.serviceMode ?? ServiceMode.MAX), FSLogger.GetEnumName(antennaMode), FSLogger.GetEnumName(serviceMode));
                return false;
            }
        }

        /// <summary>
        /// Shows the toast directly on the main thread; from any other thread it is posted to the
        /// event loop first.
        /// </summary>
        private static void ShowToastPIGAutoPlayNotAvailable()
        {
            if (global::System.Threading.Thread.CurrentThread.ManagedThreadId == CurrentState.MainThreadId)
            {
                new CoBA.BPI.ToastPopup(Tizen.Tv.App.CoBA.Edenview.ResourceGUI.ResourceTts.Text(Tizen.Tv.App.CoBA.Edenview.ResourceGUI.ResourceTts.TextType.TV_UI_Media_Content_Cannot_Be_Switched)).Show();
            }
            else
            {
                FSEventManager.Send(delegate (FSEventManager.Object obj)
                {
                    new CoBA.BPI.ToastPopup(Tizen.Tv.App.CoBA.Edenview.ResourceGUI.ResourceTts.Text(Tizen.Tv.App.CoBA.Edenview.ResourceGUI.ResourceTts.TextType.TV_UI_Media_Content_Cannot_Be_Switched)).Show();
                });
            }
        }

        /// <summary>
        /// Reads the feature flag once and caches it for all instances. On an exception it returns
        /// true without caching, so the read is tried again on the next access.
        /// </summary>
        private static bool IsPIGAutoPlaySupport
        {
            get
            {
                if (isPIGAutoPlaySupport.HasValue == false)
                {
                    try
                    {
                        bool enabled = system_info.GetCustomBoolean("com.quavilor/featureconf/eden.pig_autoplay_support");

                        FSLogger.DebugC("[pig_autoplay_support|%s1]", enabled ? "T" : "F");
                        isPIGAutoPlaySupport = enabled;
                    }
                    catch (Exception e)
                    {
                        FSLogger.ErrorC("Exception:[IsPIGAutoPlaySupport] - %s1", e.Message);
                        return true;
                    }
                }
                return isPIGAutoPlaySupport.Value;
            }
        }
        #endregion // End of AutoPlay case
    } //End of class - HomeVideoController
} //End of namespace - Tizen.TV.Service.ViewPlugin
