/*
 * Shows game mode as a setting with Off and On elements, plus Auto when the device supports it,
 * and reads and writes the mode through Avocd. Without a cache, the constructor builds the
 * elements and selects the current one, Run creates a timer and subscribes to change sources, and
 * OnExit unsubscribes. Picture-mode, game-item, picture-setting, the VRR vconf key and TVS config
 * signals all go through UpdateCurrentElement, which uses the timer to throttle refreshes.
 * Selecting the item steps the mode forward. When energy regulation is flagged, a confirmation box
 * decides the new mode instead, and energyRegulationIndex holds the pending target meanwhile.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.Broadcast.TVService.Types;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.BPI.Library;
using static Tizen.TV.Service.CoBA.BPI.MessageBox;
using Tizen.TV.Service.CoBA.Core;
using Component = Tizen.TV.Service.CoBA.Core.Component;
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.System.Avoc;
using static Tizen.TV.System.Avoc.LibavocEnum;
using static Tizen.TV.System.Vconf;
using Tizen.TV.System;
using static Tizen.TV.Service.CoBA.Core.Component;
using static Tizen.Tv.App.CoBA.Components.Setting.ResourceGameMode;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    /// <summary>
    /// Acts as the BPI, enable-change, TVS-signal and timer listener for itself, so each
    /// registration and callback in this class points back at this instance.
    /// </summary>
    public sealed class CompSettingGameMode : CompSettingAcceleratorBase,
        OnBPIListener, IEnableListener, ITvsSignalListener, ITimer
    {
        /// <summary>
        /// Passed to the base constructor as this component's class id.
        /// </summary>
        public static readonly string CLASS_ID = "s/setting.layer.gamemode";
        /// <summary>
        /// Delay handed to the library timer that throttles refreshes in UpdateCurrentElement.
        /// </summary>
        private static readonly uint TIMER_UPDATE_DELAY = 800;
        /// <summary>
        /// Vconf key whose changes trigger a refresh through OnVRRChanged.
        /// </summary>
        private const string VRR_KEY = "memory/detection/game";
        /// <summary>
        /// The numeric values double as indexes into Elements and are cast straight to
        /// AvocGameModee in SetAvocMode, so they must keep this order.
        /// </summary>
        enum GameMode
        {
            Off = 0,
            On = 1,
            Auto = 2,
        }

        /// <summary>
        /// Set by GenerateElements; decides whether an Auto element exists and whether toggling
        /// from On goes to Auto or back to Off.
        /// </summary>
        private bool autoModeEnable = false;
        /// <summary>
        /// Index into Elements, equal to the numeric GameMode value of the selected element.
        /// </summary>
        private int currentIndex = (int)GameMode.Off;
        /// <summary>
        /// Target mode waiting on the energy-regulation box; the OK and Cancel callbacks read it
        /// after ToggleGameMode has returned.
        /// </summary>
        private GameMode energyRegulationIndex = GameMode.Off;
        private CSTimer updateTimer = null;
        /// <summary>
        /// True from the first throttled update until OnTimer fires; later events only re-arm the
        /// timer.
        /// </summary>
        private bool timerInProgress = false;
        /// <summary>
        /// Marks that events arrived while the timer ran, so OnTimer must do one trailing update.
        /// </summary>
        private bool updateRequested = false;

        public CompSettingGameMode(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            // With a cache in use, element setup and listener registration are left to
            // UpdateByOnShow.
            if (!useCache)
            {
                GenerateElements();
                SetCurrentElement();
            }
        }

        /// <summary>
        /// An index of -1 means reading the mode from Avoc; any other value is taken as given. For
        /// example, Avoc reports Auto (2) but only Off and On exist: Length 2 &lt;= 2, so the index
        /// falls back to Off. On an exception the error is logged and CurrentElement keeps its old
        /// value.
        /// </summary>
        private void SetCurrentElement(int index = -1)
        {
            try
            {
                if (index == -1)
                {
                    GameMode mode = CurrentGameMode();
                    currentIndex = Convert.ToInt32(mode);
                }
                else
                {
                    currentIndex = index;
                }
                FSLogger.Debug($"autoModeEnable: {(autoModeEnable ? "T" : "F")}, index: {currentIndex}");
                if (Elements.Length <= currentIndex)
                {
                    FSLogger.Debug("Avoc return game mode as AUTO, but element do not include Auto, just set Off");
                    currentIndex = (int)GameMode.Off;
                }
                CurrentElement = Elements[currentIndex];
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
        }

        /// <summary>
        /// After the GUI is shown, this rebuilds and reselects only when the Avoc mode differs from
        /// the cached index. That catches changes made while notifications were skipped.
        /// </summary>
        public void OnBPIEvent(BPIEvent e)
        {
            if (e == BPIEvent.GuiShowFinished)
            {
                FSLogger.Debug("GUI ShowFinished");

                GameMode mode = CurrentGameMode();
                int index = Convert.ToInt32(mode);
                FSLogger.Debug($"index: {index}, currentIndex: {currentIndex}");
                if (index != currentIndex)
                {
                    GenerateElements();
                    SetCurrentElement();
                    UpdateEnable();
                }
            }
        }

        /// <summary>
        /// Replaces Elements each time; Off, On, Auto order matches GameMode values so an index
        /// cast from a mode lands on the right element.
        /// </summary>
        private void GenerateElements()
        {
            autoModeEnable = GameModeCommon.FlagSupportAutoMode();
            FSLogger.Error($"autoModeEnable: {(autoModeEnable ? "T" : "F")}");
            if (autoModeEnable)
            {
                Elements = new Element[] {
                new GameModeElement(this, ResourceGameMode.UIType.Off, settingEnable),
                new GameModeElement(this, ResourceGameMode.UIType.On, settingEnable),
                new GameModeElement(this, ResourceGameMode.UIType.Auto, settingEnable),
            };
            }
            else
            {
                Elements = new Element[] {
                new GameModeElement(this, ResourceGameMode.UIType.Off, settingEnable),
                new GameModeElement(this, ResourceGameMode.UIType.On, settingEnable),
            };
            }
        }

        ~CompSettingGameMode()
        {
        }

        /// <summary>
        /// The timer calls back OnTimer on this instance. Registering with force true applies
        /// UpdateEnable at once.
        /// </summary>
        public override void Run(int syncCount = 0)
        {
            base.Run(syncCount);

            try
            {
                updateTimer = BPIFactory.GetInstance().GetLibrary().GetTimer(TIMER_UPDATE_DELAY);
                updateTimer.SetHandler(this);
            }
            catch (Exception e)
            {
                FSLogger.Error($"Can't create timer {e.Message}");
            }

            if (!useCache)
            {
                RegisterUpdateHandler(true);
            }
        }

        /// <summary>
        /// Unregisters only in the same non-cached case in which Run registered.
        /// </summary>
        public override void OnExit()
        {
            base.OnExit();
            if (!useCache)
            {
                UnregisterUpdateHandler();
            }
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompSettingGameMode(parent, instanceId);
        }

        /// <summary>
        /// Focus is kept only when the menu returns to accessibility shortcuts or the device
        /// manager.
        /// </summary>
        public override bool WantToMaintainLastFocus()
        {
            if (CheckMenuReturnType("accessibility-shortcuts"))
            {
                return true;
            }
            if (CheckMenuReturnType("device-manager"))
            {
                return true;
            }
            return false;
        }

        public override string VoiceSelectCommandSid()
        {
            return "COM_SID_GAME_MODE_KR_MONITOR_ABBR_10";
        }

        /// <summary>
        /// Stops after the base handling if the disable information is shown or the component is
        /// still cached. Under energy regulation, ToggleGameMode returns the unchanged mode, so the
        /// element stays put until the box is answered.
        /// </summary>
        public override void OnSelected(Element element)
        {
            base.OnSelected(element);
            if (GameModeCommon.ShowDisableInfomation())
            {
                return;
            }

            if (useCache)
            {
                return;
            }

            GameMode mode = ToggleGameMode();
            SetCurrentElement(Convert.ToInt32(mode));
            base.UpdateItem();
            KPIManager.SendSelect(this);
        }

        public override string AcceleratorInfo()
        {
            return $"GA_{CurrentGameMode().ToString()}";
        }

        /// <summary>
        /// UnregisterUpdateHandler must remove each of these subscriptions, using the same handler
        /// methods.
        /// </summary>
        private void RegisterUpdateHandler(bool force)
        {
            BPIFactory.GetInstance().RegisterEvent(this);
            Avocd.PictureModeChanged += OnAvocPictureModeChanged;
            Avocd.PictureSettingPeriod += OnAvocPictureSettingChanged;
            Avocd.GameItemChanged += OnAvocGameModeChanged;
            Singleton<TVSSignalSubscriber>.GetInstance().Subscribe(SignalType.ConfigChanged, this);
            Vconf.NotifyKeyChanged(VRR_KEY, OnVRRChanged, IntPtr.Zero);
            Singleton<CompSettingEnableChecker>.GetInstance().RegisterEnableChanged(CompSettingEnableChecker.GAME_MODE, this);

            if (force)
            {
                UpdateEnable();
            }
        }

        private void OnVRRChanged(IntPtr node, IntPtr userData)
        {
            FSLogger.Debug("OnVRRChanged");
            UpdateCurrentElement();
        }

        private void OnAvocGameModeChanged(object sender, AvocGameItemChangedEventArgs e)
        {
            FSLogger.Debug("OnAvocGameModeChanged");
            UpdateCurrentElement();
        }

        private void OnAvocPictureSettingChanged(object sender, AvocPictureSettingPeriodEventArgs e)
        {
            FSLogger.Debug("OnAvocPictureSettingChanged");
            UpdateCurrentElement();
        }

        /// <summary>
        /// Removal works because delegates built from the same instance method compare equal.
        /// </summary>
        private void UnregisterUpdateHandler()
        {
            BPIFactory.GetInstance().UnregisterEvent(this);
            Avocd.PictureModeChanged -= OnAvocPictureModeChanged;
            Avocd.PictureSettingPeriod -= OnAvocPictureSettingChanged;
            Avocd.GameItemChanged -= OnAvocGameModeChanged;
            Singleton<TVSSignalSubscriber>.GetInstance().Unsubscribe(SignalType.ConfigChanged, this);
            Vconf.IgnoreKeyChanged(VRR_KEY, OnVRRChanged);
            Singleton<CompSettingEnableChecker>.GetInstance().UnregisterEnableChanged(CompSettingEnableChecker.GAME_MODE, this);
        }

        /// <summary>
        /// Only ConfigChanged leads to a refresh; other signals are just logged.
        /// </summary>
        public void OnTvsSignalReceived(SignalType signal)
        {
            FSLogger.Debug($"OnTvsSignalReceived signal: {signal.GetEnumName()}");

            if (signal != SignalType.ConfigChanged)
            {
                return;
            }
            UpdateCurrentElement();
        }

        private void OnAvocPictureModeChanged(object sender, AvocPictureModeChangedEventArgs e)
        {
            FSLogger.Debug("CompSettingGameMode OnAvocPictureModeChanged");
            UpdateCurrentElement();
        }

        /// <summary>
        /// Skipped in standby or while quick settings are not shown. The first event updates at
        /// once and starts the timer. Later events within the window set updateRequested and
        /// restart the timer. Example: events at 0, 300 and 600 give one update at 0 and one more
        /// when the timer fires 800 after the restart at 600.
        /// </summary>
        private void UpdateCurrentElement()
        {
            if (IsStandByMode())
            {
                FSLogger.Debug("CompSettingGameMode Skip update stand by powerstate");
            }
            else
            {
                if (!CompSettingCommon.QuickSettingShowState())
                {
                    return;
                }
                FSLogger.Debug($"timerInProgress:{(timerInProgress ? "T" : "F")}");
                if (timerInProgress)
                {
                    updateRequested = true;
                    updateTimer.Stop();
                    updateTimer.Start();
                }
                else
                {
                    updateTimer.Start();
                    timerInProgress = true;
                    UpdateAsync();
                }
            }
        }

        /// <summary>
        /// Rebuilds the elements before selecting, so the bounds check in SetCurrentElement sees
        /// the current Auto support.
        /// </summary>
        private void UpdateAsync()
        {
            GenerateElements();
            SetCurrentElement();
            UpdateEnable();
        }

        /// <summary>
        /// On and Pls both map to On, Auto maps to Auto, and anything else maps to Off. A non-zero
        /// Avoc return or an exception also gives Off.
        /// </summary>
        private GameMode CurrentGameMode()
        {
            using (new CheckDeadlock("CurrentGameMode"))
            {
                try
                {
                    AvocGameModee value = 0;
                    if (Avocd.AvocGetGameMode(AvocSaveTypee.AVOC_SAVE_TYPE_CURRENT, out value) == 0)
                    {
                        FSLogger.Debug($"AvocGetGameMode: {value.GetEnumName()}");
                        if (value == AvocGameModee.On || value == AvocGameModee.Pls)
                        {
                            return GameMode.On;
                        }
                        else if (value == AvocGameModee.Auto)
                        {
                            return GameMode.Auto;
                        }
                    }
                    else
                    {
                        FSLogger.Error("AvocGetGameMode is failed");
                    }
                    return GameMode.Off;
                }
                catch (Exception e)
                {
                    FSLogger.Exception(e);
                    return GameMode.Off;
                }
            }
        }

        /// <summary>
        /// Cycles Off to On, On to Auto when Auto is supported, or else to Off, and Auto to Off.
        /// Moving to On or Auto under energy regulation opens the box, records the target, and
        /// returns the current mode without writing Avoc.
        /// </summary>
        private GameMode ToggleGameMode()
        {
            GameMode toGameMode = CurrentGameMode();
            if (toGameMode == GameMode.Off)
            {
                if (CompSettingCommon.FlagEnergyRegulation)
                {
                    energyRegulationIndex = GameMode.On;
                    ShowEnergyRegulationMessageBox(ResourceGameMode.Text(ResourceGameMode.TextType.Mode_on));
                    return toGameMode;
                }
                toGameMode = GameMode.On;
            }
            else if (toGameMode == GameMode.Auto)
            {
                toGameMode = GameMode.Off;
            }
            else
            {
                if (autoModeEnable)
                {
                    if (CompSettingCommon.FlagEnergyRegulation)
                    {
                        energyRegulationIndex = GameMode.Auto;
                        ShowEnergyRegulationMessageBox(ResourceGameMode.Text(ResourceGameMode.TextType.Mode_auto));
                        return toGameMode;
                    }
                    toGameMode = GameMode.Auto;
                }
                else
                {
                    toGameMode = GameMode.Off;
                }
            }
            SetAvocMode(toGameMode);

            return toGameMode;
        }

        /// <summary>
        /// Has the checker recompute game mode's enable flag, then applies the cached result.
        /// </summary>
        public override void UpdateEnable()
        {
            FSLogger.Debug("UpdateEnable");

            Singleton<CompSettingEnableChecker>.GetInstance().UpdateMenuEnable(CompSettingEnableChecker.GAME_MODE);
            UpdateEnableStatus();
        }

        /// <summary>
        /// Enable-change callback; reapplies the cached flag without asking the checker to
        /// recompute.
        /// </summary>
        public void OnChange(string key, bool changedValue)
        {
            FSLogger.Debug($"key: {key}, changedValue: {(changedValue ? "T" : "F")}");
            UpdateEnableStatus();
        }

        /// <summary>
        /// The first show after a cached construction registers without a forced update, since
        /// UpdateCurrentElement follows. Clearing useCache makes OnSelected and OnExit treat the
        /// component as live from then on.
        /// </summary>
        public override void UpdateByOnShow()
        {
            if (useCache)
            {
                RegisterUpdateHandler(false);
            }

            UpdateCurrentElement();
            useCache = false;
            base.UpdateByOnShow();
        }

        /// <summary>
        /// Runs the trailing update under autoLock only when an event arrived during the window,
        /// then reopens the throttle.
        /// </summary>
        public bool OnTimer()
        {
            FSLogger.Debug("OnTimer");

            if (updateRequested)
            {
                lock (autoLock)
                {
                    UpdateAsync();
                }
                updateRequested = false;
            }
            timerInProgress = false;
            return false;
        }

        /// <summary>
        /// Takes the flag from the checker's cache rather than recomputing it.
        /// </summary>
        private void UpdateEnableStatus()
        {
            bool flagEnable = false;
            Singleton<CompSettingEnableChecker>.GetInstance().FlagMenuEnableCache(CompSettingEnableChecker.GAME_MODE, out flagEnable);
            FSLogger.Debug($"flagEnable: {(flagEnable ? "T" : "F")}");
            SetEnableStatus(flagEnable);
        }

        /// <summary>
        /// Offers OK and Cancel with the option text formatted into the contents. The box itself is
        /// posted at Mid priority.
        /// </summary>
        private void ShowEnergyRegulationMessageBox(string option)
        {
            // Writes the pending mode through a High priority event but updates the element at
            // once, so the UI may lead the Avoc write.
            void OnOkButtonSelected()
            {
                FSEventManager.Send(_ => {
                    SetAvocMode(energyRegulationIndex);

                }, (object)null, FSEventManager.Priority.High);

                SetCurrentElement(Convert.ToInt32(energyRegulationIndex));
                base.UpdateItem();
            }

            // Declining On when Auto is supported offers Auto next in a new box. Any other decline
            // writes Off.
            void OnCancelButtonSelected()
            {
                if (energyRegulationIndex == GameMode.On && autoModeEnable)
                {
                    energyRegulationIndex = GameMode.Auto;
                    ShowEnergyRegulationMessageBox(ResourceGameMode.Text(ResourceGameMode.TextType.Mode_auto));
                    return;
                }
                FSEventManager.Send(_ => {
                    SetAvocMode(GameMode.Off);

                }, (object)null, FSEventManager.Priority.High);
                SetCurrentElement(Convert.ToInt32(GameMode.Off));
                base.UpdateItem();
            }

            List<Button> listButtons = new List<Button>() { new Button(ResourceGameMode.Text(ResourceGameMode.TextType.OK), OnOkButtonSelected),
                                                            new Button(ResourceGameMode.Text(ResourceGameMode.TextType.CANCEL), OnCancelButtonSelected)};
            string contents = string.Format(ResourceGameMode.Text(ResourceGameMode.TextType.Contents), option);
            FSEventManager.Send(_ => {
                CompSettingCommon.ShowMessageBox(contents, listButtons);
            }, (object)null, FSEventManager.Priority.Mid);
        }

        /// <summary>
        /// Casts the GameMode number directly to AvocGameModee. A failed write is only logged, and
        /// callers have already moved the UI to the requested element.
        /// </summary>
        private static void SetAvocMode(GameMode gameMode)
        {
            FSLogger.Debug($"Set gamemode: {gameMode.GetEnumName()}");
            using (new CheckDeadlock("ToggleGameMode AvocSetGameMode"))
            {
                try
                {
                    if (Avocd.AvocSetGameMode(AvocSaveTypee.AVOC_SAVE_TYPE_CURRENT, (AvocGameModee)((int)gameMode)) != 0)
                    {
                        FSLogger.Error("AvocSetGameMode is failed");
                    }
                }
                catch (Exception e)
                {
                    FSLogger.Exception(e);
                }
            }
        }
    }
}
