/*
 * Keeps one shared auto-tune time value, which is either the first value or the default value,
 * plus two first-entry flags, driven by power, focus and config events. Power changes to any state
 * but On reset the value to the first value when AUTO_START is 1. Changes to On may switch it to
 * the default value on an instant-on wakeup, and may set the instant-on flag. Focus events record
 * the last focused tile while power is On. UpdateAutoTuneTime compares a new tile against that
 * record and moves to the default value once focus has gone to a different tile. An
 * ENABLE_FIRST_ON change to 0 clears both flags.
 */
using System;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.ViewPlugin.Common;
using static Tizen.TV.Service.CoBA.Common.FSPowerManager;
using Tizen.TV.Service.ViewPlugin.Page;
using Tizen.TV.System.Manager;

namespace Tizen.TV.Service.ViewPlugin
{
    public class AutoTuneTimeManager : Singleton<AutoTuneTimeManager>, FSPowerManager.IListener, IConfigIntListener
    {
        /// <summary>
        /// Held from construction on, and restored by OnPowerChange when power leaves On with
        /// AUTO_START equal to 1.
        /// </summary>
        private static readonly uint FIRST_AUTO_TUNE_TIME = 15000;
        /// <summary>
        /// Taken once focus moves to a different tile while powered on, or on an instant-on wakeup.
        /// </summary>
        private static readonly uint DEFAULT_AUTO_TUNE_TIME = 60000;

        private uint autoTuneTime = FIRST_AUTO_TUNE_TIME;
        private FSPowerManager powerManager = null;
        /// <summary>
        /// Written only by FocusChanged and cleared by reset paths; null means there is no earlier
        /// tile yet to compare against.
        /// </summary>
        private string previousFocusedId = null;
        /// <summary>
        /// Set true only in OnPowerChange and cleared only in OnChange.
        /// </summary>
        private bool firstEntryInstantOn = false;
        /// <summary>
        /// Starts true; once it turns false, nothing in this class sets it true again.
        /// </summary>
        private bool firstEntryColdboot = true;

        private AutoTuneTimeManager()
        {
            // The power manager is built inside this task, so powerManager can still be null after
            // the constructor returns; every reader checks for null and then treats power as not
            // On.
            FSParallelThread.Task((o) =>
            {
                this.powerManager = new FSPowerManager();
                this.powerManager.SetListener(this);

                return null;
            }, null, false, 5000);

            CurrentState.FocusChanged += FocusChanged;

            FSConfigAdapter.GetInstance().RegisterConfigIntChanged(FSConfigAdapter.IntKey.ENABLE_FIRST_ON, this);
        }

        /// <summary>
        /// Undoes the three registrations made in the constructor, so no listener keeps pointing at
        /// this instance.
        /// </summary>
        ~AutoTuneTimeManager()
        {
            if (this.powerManager != null)
            {
                this.powerManager.RemoveListener(this);

                this.powerManager = null;
            }

            CurrentState.FocusChanged -= FocusChanged;

            FSConfigAdapter.GetInstance().UnregisterConfigIntChanged(FSConfigAdapter.IntKey.ENABLE_FIRST_ON, this);
        }

        #region Override
        public uint GetAutoTuneTime()
        {
            return this.autoTuneTime;
        }

        public bool IsDefaultAutoTuneTime()
        {
            return this.autoTuneTime == DEFAULT_AUTO_TUNE_TIME;
        }

        public bool IsFirstAutoTuneTime()
        {
            return this.autoTuneTime == FIRST_AUTO_TUNE_TIME;
        }

        public bool IsFirstEntryByInstantOn()
        {
            return this.firstEntryInstantOn;
        }

        /// <summary>
        /// While the flag is still true, AUTO_START is read on every call, and a value of 0 clears
        /// the flag for good.
        /// </summary>
        public bool IsFirstEntryByColdboot()
        {
            if (this.firstEntryColdboot)
            {
                int autoStart;
                FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.AUTO_START, out autoStart);
                if (autoStart == 0)
                {
                    FSLogger.ErrorC($"db/menu/smart_hub/ontvsetting/auto_start is 0 (Set firstEntryColdboot to false)");
                    this.firstEntryColdboot = false;
                }
            }
            return this.firstEntryColdboot;
        }

        public void ResetPreviousFocusedId()
        {
            this.previousFocusedId = null;
        }

        /// <summary>
        /// Switches to the default value only when an earlier tile is known and differs, and power
        /// is On. For example, previous "A" and focused "B" gives the default value, while "A"
        /// again changes nothing. The stored ID is left to FocusChanged.
        /// </summary>
        public void UpdateAutoTuneTime(string focusedTileID)
        {
            if (string.IsNullOrEmpty(focusedTileID))
            {
                FSLogger.Error("focusedTileID is empty");
                return;
            }

            if (!string.IsNullOrEmpty(this.previousFocusedId) && !this.previousFocusedId.Equals(focusedTileID) && this.powerManager != null && this.powerManager.PowerState() == State.On)
            {
                this.SetToDefaultTime();
            }
        }

        public void SetToDefaultTime()
        {
            FSLogger.DebugC($"Set DEFAULT_AUTO_TUNE_TIME");
            this.autoTuneTime = DEFAULT_AUTO_TUNE_TIME;
        }
        #endregion

        #region FSPowerManager.IListener
        public void OnPowerChange(State current, State previous)
        {
            int autoStart;
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.AUTO_START, out autoStart);

            FSLogger.DebugC($"[{FSLogger.GetEnumName(previous)} -> {FSLogger.GetEnumName(current)}] autoStart: {autoStart}");

            switch (current)
            {
                // Any state other than On lands here; with AUTO_START 1 the time goes back to the
                // first value and the focus record is cleared.
                default:
                    if (autoStart == 1)
                    {
                        FSLogger.DebugC($"Set FIRST_AUTO_TUNE_TIME");
                        this.autoTuneTime = FIRST_AUTO_TUNE_TIME;
                        this.previousFocusedId = null;
                        TvWindowView.GetInstance().AsynchronousPlayerUpdate(false);
                    }
                    break;
                case State.On:
                    PowerWakeupReason wakeupReason = Deviced.DevicePowerGetWakeupReason();
                    FSLogger.DebugC($"[{FSLogger.GetEnumName(previous)} -> {FSLogger.GetEnumName(current)}] wakeupReason: {FSLogger.GetEnumName(wakeupReason)}");
                    // Runs before the AUTO_START check, so an instant-on wakeup selects the
                    // default value even when AUTO_START is 0.
                    if (wakeupReason == PowerWakeupReason.INSTANT_ON)
                    {
                        SetToDefaultTime();
                    }
                    if (autoStart == 1)
                    {
                        int auto_wakeup;
                        FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.ENABLE_FIRST_ON, out auto_wakeup);
                        // The instant-on flag needs both AUTO_START and ENABLE_FIRST_ON to read 1
                        // at the moment power turns On.
                        if (auto_wakeup == 1)
                        {
                            FSLogger.InfoC("Set firstEntryInstantOn true");
                            this.firstEntryInstantOn = true;
                        }
                    }
                    break;
            }
        }
        #endregion

        #region IConfigIntListener
        /// <summary>
        /// Only an ENABLE_FIRST_ON value of 0 has an effect; other keys and non-zero values are
        /// ignored.
        /// </summary>
        public void OnChange(FSConfigAdapter.IntKey key, int changedValue)
        {
            if (key != FSConfigAdapter.IntKey.ENABLE_FIRST_ON) return;
            if (changedValue == 0)
            {
                if (this.firstEntryInstantOn)
                {
                    FSLogger.InfoC("Set firstEntryInstantOn false");
                    this.firstEntryInstantOn = false;
                }
                TvWindowView.GetInstance().AsynchronousPlayerUpdate(false);
                if (this.firstEntryColdboot)
                {
                    FSLogger.InfoC("Set firstEntryColdboot false");
                    this.firstEntryColdboot = false;
                }
            }
        }
        #endregion

        private void FocusChanged()
        {
            FSLogger.DebugC("FocusChanged - START");

            string currentFocusedId = CurrentState.FocusedTile?.ID;
            // Empty IDs and focus changes while power is not On leave the earlier record in place.
            if (!string.IsNullOrEmpty(currentFocusedId) && this.powerManager != null && this.powerManager.PowerState() == State.On)
            {
                this.previousFocusedId = currentFocusedId;
            }

            FSLogger.DebugC("FocusChanged - END");
        }
    }
}
