/*
 * Keeps at most one NUI timer per ID, each firing at an interval in milliseconds. The interval
 * comes from a fixed table, except panel auto-rotation, which reads a config index. AddTimer
 * starts a new timer or restarts an existing one. Every tick calls the virtual OnDemoTimer with
 * the timer's ID, so a subclass decides what each timer does. DeleteTimer stops and disposes a
 * timer, and ClearTimer goes over all of them.
 */
using System;
using System.Collections.Generic;
using Tizen.NUI;

namespace Tizen.TV.App.DemoPlayer
{
    internal class DemoTimer
    {
        public enum ENDEMO_TIMER_ID
        {
            DEMO_TIMER_PLAYLIST_POPUP,
            DEMO_TIMER_DISLAIMER_VIEW,
            DEMO_TIMER_AUTO_ROTATION_VIEW,
            DEMO_TIMER_PANEL_AUTO_ROTATION,
            DEMO_TIMER_SLIDER_SHOW,
            DEMO_TIMER_PANEL_OTATION_DELAY,
            DEMO_TIMER_SCREENSAVER_RESET,
            DEMO_TIMER_NONE
        }

        /// <summary>
        /// Intervals in milliseconds, for example 30000 is 30 seconds for the playlist popup.
        /// </summary>
        private readonly Dictionary<ENDEMO_TIMER_ID, uint> DemoTimerInterval = new Dictionary<ENDEMO_TIMER_ID, uint>()
        {
            { ENDEMO_TIMER_ID.DEMO_TIMER_PLAYLIST_POPUP,            30000 },
            { ENDEMO_TIMER_ID.DEMO_TIMER_DISLAIMER_VIEW,            5000 },
            { ENDEMO_TIMER_ID.DEMO_TIMER_AUTO_ROTATION_VIEW,        3000 },
            { ENDEMO_TIMER_ID.DEMO_TIMER_PANEL_AUTO_ROTATION,       300000 },
            { ENDEMO_TIMER_ID.DEMO_TIMER_SLIDER_SHOW,               180000 },
            { ENDEMO_TIMER_ID.DEMO_TIMER_PANEL_OTATION_DELAY,       2500 },
            { ENDEMO_TIMER_ID.DEMO_TIMER_SCREENSAVER_RESET,         300000 }
        };

        private Dictionary<ENDEMO_TIMER_ID, Tizen.NUI.Timer> DemoTimerList = new Dictionary<ENDEMO_TIMER_ID, Tizen.NUI.Timer>();

        public bool AddTimer(ENDEMO_TIMER_ID TimerID)
        {
            uint TimerInterval = GetTimerInterval(TimerID);
            DemoLog.Info($"TimerID = {TimerID}, TimerInterval = {TimerInterval}");
            // An existing timer gets the new interval and is restarted, so its countdown begins
            // again at the full interval. Calling AddTimer again before it fires therefore pushes
            // the tick back.
            if(DemoTimerList.ContainsKey(TimerID))
            {
                DemoTimerList[TimerID].Interval = TimerInterval;
                DemoTimerList[TimerID].Stop();
                DemoTimerList[TimerID].Start();
            }
            else
            {
                Tizen.NUI.Timer demoTimer = new Tizen.NUI.Timer(TimerInterval);
                // The lambda captures TimerID, so one shared handler can tell which timer fired.
                // It returns OnDemoTimer's result, and the base returns true, which NUI takes as
                // keep ticking.
                demoTimer.Tick += (sender, args) => OnDemoTimer(sender, args, TimerID );
                demoTimer.Start();
                DemoTimerList.Add(TimerID, demoTimer);
            }
            return true;
        }
        /// <summary>
        /// Restarts the countdown with the current interval. IDs without a timer are ignored.
        /// </summary>
        public void ResetTimer(ENDEMO_TIMER_ID TimerID)
        {
            DemoLog.Info($"TimerID = {TimerID}");
            if (DemoTimerList.ContainsKey(TimerID))
            {
                try
                {
                    DemoTimerList[TimerID].Stop();
                    DemoTimerList[TimerID].Start();
                }catch(Exception e)
                {
                    DemoLog.Error(e.Message ?? "");
                }
            }
        }

        /// <summary>
        /// Returns true when a timer for the ID existed, even if disposing it threw and the error
        /// was only logged, and false when there was none.
        /// </summary>
        public bool DeleteTimer(ENDEMO_TIMER_ID TimerID)
        {
            if (DemoTimerList.ContainsKey(TimerID))
            {
                DemoLog.Info($"TimerID = {TimerID}");
                try
                {
                    DemoTimerList[TimerID].Tick -= (sender, args) => OnDemoTimer(sender, args, TimerID);
                    DemoTimerList[TimerID].Stop();
                    DemoTimerList[TimerID].Dispose();
                    DemoTimerList[TimerID] = null;
                    DemoTimerList.Remove(TimerID);
                }
                catch (Exception e)
                {
                    DemoLog.Error(e.Message ?? "");
                }
                return true;

            }
            else return false;
        }

        public void ClearTimer()
        {
            foreach (KeyValuePair<ENDEMO_TIMER_ID, Tizen.NUI.Timer> kvp in DemoTimerList)
            {
                DeleteTimer(kvp.Key);
            }
        }
        /// <summary>
        /// Base handler only logs. Override it to act on a tick; the return value decides whether
        /// the timer repeats.
        /// </summary>
        protected virtual bool OnDemoTimer(object source, EventArgs e, ENDEMO_TIMER_ID TimerID)
        {
            DemoLog.Info($"TimerID = {TimerID}");
            return true;
        }

        private uint GetTimerInterval(ENDEMO_TIMER_ID TimerID)
        {
            switch (TimerID)
            {
                case ENDEMO_TIMER_ID.DEMO_TIMER_PANEL_AUTO_ROTATION:
                    int ilIndex = 0;
                    // Portrait and landscape each keep their own stored rotation choice.
                    if (DemoWindowManager.GetInstance().IsPortraitMode())
                    {
                        DemoConfig.GetConfigInt(DemoCommon.DEMO_PORTRAIT_TIMER, out ilIndex);
                    }
                    else
                    {
                        DemoConfig.GetConfigInt(DemoCommon.DEMO_LANDSCAPE_TIMER, out ilIndex);
                    }
                    // The stored index is reduced modulo the table size, and the entry, in
                    // seconds, is scaled to milliseconds. For example, index 5 with a table of 4
                    // picks entry 1, and an entry of 10 gives 10000 ms.
                    return DemoCommon.DEMO_ROTATION_TIMER[ilIndex % DemoCommon.DEMO_ROTATION_TIMER_NUM] * 1000;
            }
            return DemoTimerInterval[TimerID];
        }
    }
}
