/*
 * Drives an NUI timer whose ticks call a caller-supplied auto-tune delegate, and arms it only when
 * the device is not in standby. CreateTimer stores the delegate, and StartTimer arms the timer
 * with the interval from AutoTuneTimeManager. In standby, StartTimer registers a power listener
 * instead. A later power change goes through CheckToStartTimer, which starts the timer at once or
 * defers it until window focus or a DEFAULT_APP config change. The needToStartTimer flag marks a
 * deferred start, and lastFocusTime feeds GetLastFocusTime.
 */
using System;
using System.Globalization;
using Tizen.NUI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.ViewPlugin.Common;
using Tizen.TV.Service.ViewPlugin.Page;
using Tizen.TV.System.Manager;

namespace Tizen.TV.Service.ViewPlugin
{
    public class AutoTuneTimer : FSPowerManager.IListener, IConfigStrListener, IDisposable
    {
        /// <summary>
        /// Earliest accepted focus year is two thousand plus the parsed TizenYear minus one, so a
        /// TizenYear of 24 gives 2023; it is parsed once at type initialization, so a non-numeric
        /// value throws then.
        /// </summary>
        private static readonly int productYear = 2000 + int.Parse(FSSystemProperty.TizenYear, NumberStyles.Any, CultureInfo.InvariantCulture) - 1;
        private Timer timer = null;
        public delegate bool DelegateAutoTune();
        /// <summary>
        /// Called on each tick; its return value becomes the tick handler's result, and a false
        /// result ends the timer.
        /// </summary>
        private DelegateAutoTune autoTuneCallback = null;
        /// <summary>
        /// True while a start waits for window focus or the DEFAULT_APP change; whichever handler
        /// sees it first clears it and starts the timer.
        /// </summary>
        private bool needToStartTimer = false;
        private bool focused = false;
        /// <summary>
        /// Keeps this instance from being added to FSPowerManager twice, or removed when it was
        /// never added.
        /// </summary>
        private bool powerCallbackRegistered = false;
        private DateTime lastFocusTime = DateTime.UtcNow;

        public AutoTuneTimer()
        {
            // This interval is only the initial one; StartTimer reads the interval again before
            // every start.
            timer = new Timer(Singleton<AutoTuneTimeManager>.GetInstance().GetAutoTuneTime());
            timer.Tick += OnTimer;
        }
        public void Dispose()
        {
            // The callback is cleared before stopping, so a tick that still arrives invokes
            // nothing and returns false.
            autoTuneCallback = null;
            timer?.Stop();
            UnregisterPowerChangedListener();
            EraseUtil.DisposeAndEraseTimer(ref timer);
        }

        public void CreateTimer(DelegateAutoTune callback)
        {
            autoTuneCallback = callback;
        }

        public void StartTimer()
        {
            FSLogger.DebugC($"StartTimer");
            // Off the main thread, the method hands itself to FSEventManager.Send, and all the
            // checks below run again inside that callback.
            if (!HomeVideoUtil.IsMainThread())
            {
                FSEventManager.Send(
                    new FSEventManager.FunctionCallback<FSEventManager.Object>(
                        (FSEventManager.Object obj) => { StartTimer(); }));
            }
            else if (timer == null || timer.IsRunning())
            {
                // A running timer is left alone, so a repeated call does not restart its interval.
                FSLogger.InfoC($"timer is {((timer == null) ? "null" : "running")} -> skip");
            }
            else if (autoTuneCallback == null)
            {
                FSLogger.InfoC("autoTuneCallback is null");
            }
            else
            {
                uint interval = Singleton<AutoTuneTimeManager>.GetInstance().GetAutoTuneTime();
                FSPowerManager.State curPowerState = new FSPowerManager().PowerState();
                FSLogger.DebugC($"AutoTuneTime: {interval}, curPowerState: {FSLogger.GetEnumName(curPowerState)}");
                // Don't start the timer while in STANDBY state.
                if (curPowerState == FSPowerManager.State.Standby)
                {
                    // Nothing is armed in standby; the listener later reaches CheckToStartTimer
                    // through OnPowerChange.
                    RegisterPowerChangedListener();
                    return;
                }
                
                timer.Interval = interval;
                timer.Start();
            }
        }

        public void StopTimer()
        {
            FSLogger.DebugC("StopTimer");
            if (HomeVideoUtil.IsMainThread())
            {
                timer?.Stop();
            }
            else
            {
                FSEventManager.Send(
                    new FSEventManager.FunctionCallback<FSEventManager.Object>(
                        (FSEventManager.Object obj) => { timer?.Stop(); }));
            }
        }

        public void SetFocus(bool focused)
        {
            this.focused = focused;

            if (this.focused)
            {
                lastFocusTime = DateTime.UtcNow;
            }

            // Losing focus cancels a deferred start and drops the DEFAULT_APP subscription, so a
            // later config change cannot start the timer while unfocused.
            if (!this.focused && needToStartTimer)
            {
                needToStartTimer = false;
                FSConfigAdapter.GetInstance().UnregisterConfigStrChanged(FSConfigAdapter.StrKey.DEFAULT_APP, this);
            }
        }

        public int GetLastFocusTime()
        {
            // Whole seconds since the last focus or power-driven start, truncated; a timestamp
            // dated before productYear gives 0, for example a 1970 time when productYear is 2023.
            double gap = (lastFocusTime.Year >= productYear) ?
                DateTime.UtcNow.Subtract(lastFocusTime).TotalSeconds : 0;
            return (int)gap;
        }

        private bool OnTimer(object source, Timer.TickEventArgs args)
        {
            FSLogger.ErrorC($"OnTimer ({(autoTuneCallback == null ? "callback null" : "invoke callback")})");
            // A null callback yields false, which stops the NUI timer.
            return autoTuneCallback?.Invoke() ?? false;
        }

        public void OnChange(FSConfigAdapter.StrKey key, string changedValue)
        {
            // Only a change of DEFAULT_APP to this package's name counts, and the listener is
            // removed even when no start is pending.
            if (key == FSConfigAdapter.StrKey.DEFAULT_APP && changedValue == DB.PACKAGE_NAME)
            {
                FSConfigAdapter.GetInstance().UnregisterConfigStrChanged(
                    FSConfigAdapter.StrKey.DEFAULT_APP, this);

                if (needToStartTimer)
                {
                    needToStartTimer = false;
                    lastFocusTime = DateTime.UtcNow;
                    StartTimer();
                }
            }
        }

        public void OnPowerChange(FSPowerManager.State current, FSPowerManager.State previous)
        {
            CheckToStartTimer(current, previous);
        }
        
        private void OnWindowFocusChanged(bool focus)
        {
            if (focus)
            {
                if (needToStartTimer)
                {
                    needToStartTimer = false;
                    lastFocusTime = DateTime.UtcNow;
                    StartTimer();
                }
            }
            
            // One-shot: it unsubscribes after the first event, whether focus was gained or lost.
            CurrentState.WindowFocusChanged -= OnWindowFocusChanged;
        }

        private void CheckToStartTimer(FSPowerManager.State current, FSPowerManager.State previous)
        {
            FSLogger.ErrorC($"{FSLogger.GetEnumName(previous)} -> {FSLogger.GetEnumName(current)}, isFocused: {(focused ? 1 : 0)}, windowFocused: {(CurrentState.WindowFocused ? "T" : "F")}");
            // Any transition other than Standby to On, or entering Standby with an Active Standby
            // wakeup reason, is ignored and leaves the listener registered.
            if (!IsValidPowerChange(current, previous))
            {
                return;
            }

            // The listener is removed before the focus checks, so an unfocused view gets no
            // further chance from later power events.
            UnregisterPowerChangedListener();
            if (!focused)
            {
                return;
            }

            // Window focus is checked before full screen, and each failed check defers the start
            // through a different trigger.
            if (!CurrentState.WindowFocused)
            {
                FSLogger.ErrorC("home is not window focused");
                needToStartTimer = true;
                CurrentState.WindowFocusChanged += OnWindowFocusChanged;
                return;
            }
            
            if (!HomeVideoUtil.IsCurrentFullScreen())
            {
                FSLogger.ErrorC("home is not fullscreen");
                needToStartTimer = true;
                FSConfigAdapter.GetInstance().RegisterConfigStrChanged(
                    FSConfigAdapter.StrKey.DEFAULT_APP, this);
                return;
            }

            // Resetting here makes GetLastFocusTime count from the wakeup, not from the earlier
            // focus.
            lastFocusTime = DateTime.UtcNow;
            StartTimer();
        }

        private bool IsValidPowerChange(FSPowerManager.State current, FSPowerManager.State previous)
        {
            // Handle power-up
            if (previous == FSPowerManager.State.Standby &&
                current == FSPowerManager.State.On)
            {
                return true;
            }

            // Handle wakeup by Active Standby
            if (current == FSPowerManager.State.Standby)
            {
                // The wakeup reason is queried only when the new state is Standby.
                PowerWakeupReason wakeupReason = Deviced.DevicePowerGetWakeupReason();
                FSLogger.ErrorC($"[{FSLogger.GetEnumName(previous)} -> {FSLogger.GetEnumName(current)}] wakeupReason: {FSLogger.GetEnumName(wakeupReason)}");
                if (wakeupReason == PowerWakeupReason.AS_WAKEUP)
                {
                    return true;
                }
            }

            return false;
        }

        private void RegisterPowerChangedListener()
        {
            if (powerCallbackRegistered == false)
            {
                // The flag is set before SetListener, so a nested register call sees it as already
                // registered.
                powerCallbackRegistered = true;

                FSPowerManager powerManager = new FSPowerManager();
                powerManager.SetListener(this);
            }
            else
            {
                FSLogger.DebugC($"Already Registered");
            }
        }

        private void UnregisterPowerChangedListener()
        {
            if (powerCallbackRegistered == true)
            {
                powerCallbackRegistered = false;

                FSPowerManager powerManager = new FSPowerManager();
                powerManager.RemoveListener(this);
            }
        }
    }
}
