/*
 * Periodically refreshes the program data and program progress of a registered set of
 * ChannelItemData items, using two repeating timers whose work is posted to the UI thread. Callers
 * add or remove items and then call Start, which starts both timers and attaches one shared
 * elapsed handler. Only in the channel-manager application, Start also subscribes to picture-size
 * change events; Stop undoes each of these steps. The handler tells the timers apart by the string
 * id passed to Start: "Data" reloads program info for every item, while "Progress" only updates
 * progress. The instance is a lazily created singleton, although the constructor is also public.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Timers;
using Tizen.NUI.Binding;
using Timer = System.Timers.Timer;

namespace Tizen.TV.App.ChannelList.Common {
    public class ChannelDataMonitor {
        private static readonly Lazy<ChannelDataMonitor> lazy
            = new Lazy<ChannelDataMonitor>(() => new ChannelDataMonitor());
        public static ChannelDataMonitor Instance => lazy.Value;

        HashSet<ChannelItemData> channels = new HashSet<ChannelItemData>();
        /// <summary>
        /// Both timers are created in SetupTimers, so it has to run before Start; replacing them
        /// after Start leaves the old timers running with the handler attached.
        /// </summary>
        CMTimer dataTimer = null, progressTimer = null;

        public ChannelDataMonitor() {
            Logger.Info("");
            // Default intervals are 5000 for data and 4000 for progress, in whatever units CMTimer
            // takes; SetupTimers can replace them before Start.
            SetupTimers(5000, 4000); // Default values
        }

        bool IsChannelManager() {
            // A null context yields a null name, which compares unequal, so the check returns
            // false.
            return TVSUtil.GetContext()?.appName == "com.quavilor.tv.channel-manager";
        }

        bool MonitoringEnabled() {
            bool isChannelManager = IsChannelManager();
            Logger.Info($"Enabled: {isChannelManager}");
            return isChannelManager;
        }

        public void SetupTimers(int dataMonitoringInterval, int progressMonitoringInterval) {
            dataTimer = new CMTimer(dataMonitoringInterval);
            dataTimer.AutoReset = true;
            progressTimer = new CMTimer(progressMonitoringInterval);
            progressTimer.AutoReset = true;
        }

        public void RestartTimers() {
            // Only timers that already report Enabled are restarted, so a stopped timer stays
            // stopped.
            if ((dataTimer != null) && (dataTimer.Enabled == true)) {
                dataTimer.Start("Data");
            }
            if ((progressTimer != null) && (progressTimer.Enabled == true)) {
                progressTimer.Start("Progress");
            }
        }

        public void Add(ChannelItemData cid) {
            Logger.Info($"{cid}");
            channels.Add(cid);
        }

        public void Remove(ChannelItemData cid) {
            Logger.Info($"{cid}");
            channels.Remove(cid);
        }

        public void RemoveAll() {
            Logger.Info("");
            channels.Clear();
        }

        public void Start() {
            Logger.Info("");
            Debug.Assert(dataTimer != null, "call SetupTimers first");
            Debug.Assert(progressTimer != null, "call SetupTimers first");
          
            dataTimer.Start("Data");
            // Each Start adds the handler again, so Start and Stop must alternate or the handler
            // runs more than once per tick.
            dataTimer.TimerElapsed += DataMonitorTimerElapsed;

            progressTimer.Start("Progress");
            progressTimer.TimerElapsed += DataMonitorTimerElapsed;

            // Stop unregisters under the same condition, so registration and removal stay paired.
            if (MonitoringEnabled()) {
                EventManager.Instance.RegisterEvent(Event.SignalPictureSizeChange, SignalPictureSizeChanged, null);
            }
        }

        public void Stop() {
            Logger.Info($"DataT: {dataTimer}, ProgressT: {progressTimer}");

            if (dataTimer != null) {
                dataTimer.TimerElapsed -= DataMonitorTimerElapsed;
                dataTimer.Stop();
            }

            if (progressTimer != null) {
                progressTimer.TimerElapsed -= DataMonitorTimerElapsed;
                progressTimer.Stop();
            }

            if (MonitoringEnabled()) {
                EventManager.Instance.UnregisterEvent(Event.SignalPictureSizeChange, SignalPictureSizeChanged, null);
            }
        }

        void DataMonitorTimerElapsed(ElapsedEventArgs args, object data) {
            Logger.Debug("");
            if (data is string TimerId)
            {
                // The loops run inside the posted callback rather than on the timer's thread, so
                // the items are changed on the UI thread.
                TVSUtil.GetApplication().ToUIThreadPost(() => {
                    Logger.Debug("[BEGIN] Processing data timer");
                    if (TimerId == "Data") {
                        Logger.Debug($"Update data");
                        foreach (ChannelItemData cid in channels) {
                            // IsChannelManager is evaluated again for each item on every tick.
                            cid.UpdateProgramInfo(IsChannelManager());
                        }
                    } else if (TimerId == "Progress") {
                        Logger.Debug($"Update progress");
                        foreach (ChannelItemData cid in channels) {
                            cid.UpdateProgramProgress();
                        }
                    }
                    Logger.Debug("[END]  Processing data timer");
                });
            } else {
                // Data that is not a string is logged as fatal and otherwise ignored.
                Logger.Fatal("Invalid data passed");
            }
        }

        /// <summary>
        /// Only the selected channel's program info is refetched, so its icons follow the new
        /// picture size. Unselected items wait for the next data tick.
        /// </summary>
        void SignalPictureSizeChanged(object eventData, object userData)
        {
            Logger.Debug("[BEGIN]  Processing tvs event");
            foreach (ChannelItemData cid in channels)
            {
                if (cid.IsSelected)
                {
                    Logger.Debug("Request programInfo fetch (to Update icons)");
                    cid.UpdateProgramInfo(IsChannelManager());
                    break; // only 1 can be selected
                }
            }
            Logger.Debug("[END]  Processing tvs event");
        }
    }

}
