/*
 * A lazily created singleton that runs a single one-shot exit countdown. OnStartTimer replaces any
 * running timer, unless IsExitTimerCome is already true, and arms a Tizen.NUI Timer for the given
 * number of seconds. When the timer fires, OnExitTimedEvent reports a timeout exit to EventMgr,
 * removes a stored preference and tears the timer down. OnEndTimer cancels the countdown early.
 * The timer lives in a static field, so there is one countdown for the whole process.
 */
using System;
using Tizen.NUI;

namespace Tizen.Tv.App.CoBA.QSView.NUI
{
    /// <summary>
    /// Exit Timer definition
    /// </summary>
    internal class ExitTimer
    {
        private static ExitTimer instance;
        /// <summary>
        /// Static, so at most one exit countdown exists at a time.
        /// </summary>
        static Timer exitTimer;
        public void OnEndTimer()
        {
            if (exitTimer != null)
            {
                CommLogger.Error("Dispose Last Exit Timer!!");
                exitTimer.Tick -= OnExitTimedEvent;
                exitTimer.Stop();
                exitTimer.Dispose();
                exitTimer = null;
            }
        }

        /// <summary>
        /// Returning false tells the timer not to repeat, so each start fires at most once.
        /// </summary>
        private bool OnExitTimedEvent(object sender, Timer.TickEventArgs e)
        {
            CommLogger.Error("---------<< OnExitTimedEvent >>------------");
            CommLogger.Error("Exit timer come in !");

            if (exitTimer != null)
            {
                // The vconf value 2 is written in every launch mode except "init".
                if (EntryParameters.launch_mode != "init")
                    CheckApi.SetPadShowVconf(2);

                // The label carries the length of the last started countdown, e.g. a 5-second
                // start gives "timeout_5s".
                EventMgr.Instance.OnPlayExitEvent($"timeout_{lastTimerSeconds}s");

                if (PreferenceLoc.Contains("hide.setting.by_item"))
                {
                    PreferenceLoc.Remove("hide.setting.by_item");
                }

                exitTimer.Tick -= OnExitTimedEvent;
                exitTimer.Stop();
                exitTimer.Dispose();
                exitTimer = null;
            }

            return false;
        }
        /// <summary>
        /// Seconds are converted to milliseconds for the timer, e.g. 5 becomes 5000. Any running
        /// countdown is ended first, so the new call restarts the full duration.
        /// </summary>
        public void OnStartTimer(uint second, TimerExitType type = TimerExitType.NORMAL_EXIT)
        {
            if (IsExitTimerCome)
            {
                CommLogger.Error($"Exit timer already comes, ignore new timer!");
                return;
            }

            if (exitTimer != null)
            {
                this.OnEndTimer();
            }

            timerExitType = type;
            CommLogger.Error($"Start Timer {second} s!");
            exitTimer = new Timer(second * 1000);
            exitTimer.Tick += OnExitTimedEvent;
            exitTimer.Start();
            // Stored for the timeout label built when the timer fires.
            lastTimerSeconds = second;
        }

        public static ExitTimer Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ExitTimer();
                }
                return instance;
            }
        }
        private TimerExitType timerExitType = TimerExitType.NORMAL_EXIT;
        public bool IsExitTimerCome = false;
        uint lastTimerSeconds = 0;
        public enum TimerExitType
        {
            NORMAL_EXIT,
            MBR_INPUT_EXIT
        };
    }
}
