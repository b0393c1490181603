/*
 * Keeps one IPC connection to a stub application on the DGB_STUB port and forwards commands and
 * event bundles to it. Callers use NotifyBPIEvent, Send and SendCompEvent, and each asks
 * CheckAndTryConnect whether the link is up. If it is not, that call may start a background
 * connect, and the bundle is copied into a pending store instead of being sent. When the proxy
 * raises Connected, the stores are flushed in a fixed order: BPI events, then the last OnSelected,
 * the last OnMenuSelected, then component events. stateLock guards the connection state and every
 * store, and a 30 second timer turns a stalled Connecting state back into Disconnected.
 */
using System;
using System.Collections.Generic;
using Tizen.Applications;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Common.CustomIPC.Proxy;
using Tizen.TV.System;
using Timer = System.Timers.Timer;
using ElapsedEventArgs = System.Timers.ElapsedEventArgs;
using Tizen.System;

namespace Tizen.TV.Service.ViewPlugin.Common
{
    internal class IPC_Proxy
    {
        /// <summary>
        /// Disconnected is the only state from which the background task in CheckAndTryConnect
        /// starts a new connection. Connecting makes callers store their data and wait, and
        /// Connected lets them send directly.
        /// </summary>
        private enum State
        {
            Disconnected = 0,
            Connected = 1,
            Connecting = 2,

        }

        private Proxy proxy = null;
        private State state = State.Disconnected;
        /// <summary>
        /// Guards state, the timer and the pending stores. C# locks are re-entrant, so the flush
        /// methods can hold it while SendToBP and CheckAndTryConnect take it again on the same
        /// thread.
        /// </summary>
        private Object stateLock = new object();
        private string port = "DGB_STUB";

        internal string stubAppID = null;
        /// <summary>
        /// Pending events are kept in arrival order, and a failed send is put back at index 0 so it
        /// is retried first.
        /// </summary>
        private List<StoredBPIEvent> storedBPIEvents = new List<StoredBPIEvent>();
        private List<StoredCompEvent> storedCompEvents = new List<StoredCompEvent>();
        /// <summary>
        /// Only the most recent OnSelected and OnMenuSelected bundles are kept; a newer one
        /// disposes and replaces the older.
        /// </summary>
        private Bundle storedOnSelected = null;
        private Bundle storedOnMenuSelected = null;

        private Timer connectTimer = null;
        /// <summary>
        /// Used as System.Timers.Timer.Interval, which is in milliseconds.
        /// </summary>
        private readonly double CONNECT_TIMEOUT = 30000;  // 30sec
        /// <summary>
        /// Only decremented, in the connect task's exception handler. Starting at 3, at most two
        /// extra attempts follow thrown connect errors over the whole life of the object.
        /// </summary>
        private int connectRetry = 3;

        public IPC_Proxy(string stubAppID)
        {
            this.stubAppID = stubAppID;
        }

        /// <summary>
        /// Pairs the command name with a new Bundle wrapper built on the caller's SafeBundleHandle,
        /// so the stored item has its own Bundle object to dispose after sending. A null bundle
        /// stays null.
        /// </summary>
        private class StoredBPIEvent
        {
            public string type = "";
            public Bundle bundle = null;
            public StoredBPIEvent(string type, Bundle bundle)
            {
                this.type = type;
                if (bundle != null)
                {
                    this.bundle = new Bundle(bundle.SafeBundleHandle);
                }
            }
        }

        /// <summary>
        /// Same copy rule as StoredBPIEvent. No type is kept because these are always replayed as
        /// OnCompEvents.
        /// </summary>
        private class StoredCompEvent
        {
            public Bundle bundle = null;
            public StoredCompEvent(Bundle bundle)
            {
                if (bundle != null)
                {
                    this.bundle = new Bundle(bundle.SafeBundleHandle);
                }
            }
        }

        /// <summary>
        /// An event counts as for the current app when the stub ID contains "sidebar" or equals
        /// IPCManager's current stub ID. For any other app, CheckAndTryConnect gets needConnect
        /// false, so no connection is started and, while the link is down, the event is dropped.
        /// </summary>
        public void NotifyBPIEvent(IPCEvent ipcEvent, Bundle bundle)
        {
            FSLogger.DebugC("%s1, Event: %s2", stubAppID, FSLogger.GetEnumName(ipcEvent));

            bool isCurrentApp = true;
            if (stubAppID.Contains("sidebar") == false &&
                Singleton<IPCManager>.GetInstance().stubAppID != stubAppID)
            {
                isCurrentApp = false;
                FSLogger.DebugC("current stub app : %s1 vs %s2", Singleton<IPCManager>.GetInstance().stubAppID, stubAppID);
            }

            string type = ipcEvent.ToString();
            // While not connected, only OnBPIEvent for the current app is queued; any other event
            // type is dropped here.
            if (!CheckAndTryConnect(isCurrentApp))
            {
                if (ipcEvent == IPCEvent.OnBPIEvent && isCurrentApp)
                {
                    StoredBPIEvent storeObj = new StoredBPIEvent(type, bundle);
                    lock (stateLock)
                    {
                        FSLogger.DebugC("Store: %s1", type);
                        storedBPIEvents.Add(storeObj);
                    }
                }
                return;
            }

            SendToBP(bundle, type);
        }

        /// <summary>
        /// While disconnected, only OnSelected and OnMenuSelected are kept, each as a single latest
        /// copy, and other commands are dropped. When connected, OnSelected first requests CPU
        /// inheritance for the stub app and then sends.
        /// </summary>
        public void Send(string command, Bundle bundle)
        {
            FSLogger.DebugC("%s1, command: %s2", stubAppID, command);

            bool onSelect = (command == IPCEvent.OnSelected.ToString());
            bool onMenu = (command == IPCEvent.OnMenuSelected.ToString());

            if (!CheckAndTryConnect())
            {
                if (onSelect)
                {
                    lock (stateLock)
                    {
                        FSLogger.DebugC("Store: %s1", command);
                        storedOnSelected?.Dispose();
                        storedOnSelected = null;
                        storedOnSelected = new Bundle(bundle.SafeBundleHandle);
                    }
                }
                if (onMenu)
                {
                    lock (stateLock)
                    {
                        FSLogger.DebugC("Store: %s1", command);
                        storedOnMenuSelected?.Dispose();
                        storedOnMenuSelected = null;
                        storedOnMenuSelected = new Bundle(bundle.SafeBundleHandle);
                    }
                }
            }
            else
            {
                if (onSelect)
                {
                    FSLogger.DebugC("ResourceSetCpuInheritance: %s1", stubAppID);
                    Tizen.System.Resource.ResourceSetCpuInheritance(0, stubAppID, 500); // request to get CPU boosting for 500ms
                }
                SendToBP(bundle, command);
            }
        }

        /// <summary>
        /// Queues a copy while not connected. When connected it sends with thread true, which makes
        /// SendToBP use SendAsyncByThread and, on failure, put the event back at the front of
        /// storedCompEvents.
        /// </summary>
        public void SendCompEvent(Bundle bundle)
        {
            FSLogger.DebugC("%s1", stubAppID);

            if (!CheckAndTryConnect())
            {
                StoredCompEvent storeObj = new StoredCompEvent(bundle);
                lock (stateLock)
                {
                    FSLogger.DebugC("Store: SendCompEvent");
                    storedCompEvents.Add(storeObj);
                }
            }
            else
            {
                SendToBP(bundle, "OnCompEvents", true);
            }
        }

        /// <summary>
        /// Makes up to two send attempts. A throw counts as a timeout only when the failed call
        /// took at least 10000000 units of FSLogger.CurrentTime, and the loop then tries again. A
        /// faster throw is treated as a lost link: state becomes Disconnected, the bundle is stored
        /// back at the front of its store, a reconnect is requested and false is returned. Example:
        /// two slow throws take count from 2 to 1 to 0 and return false without storing anything.
        /// </summary>
        internal bool SendToBP(Bundle bundle, string command, bool thread = false)
        {
            int count = 2;

            while (count > 0)
            {
                long t1 = FSLogger.CurrentTime();
                try
                {
                    if (thread)
                    {
                        proxy.SendAsyncByThread(command, bundle);
                    }
                    else
                    {
                        proxy.SendAsync(command, bundle);
                    }
                    return true;
                }
                catch (Exception)
                {
                    if (FSLogger.CurrentTime() - t1 >= 10000000)
                    {
                        FSLogger.ErrorC("Timeout : %d1", count);
                        count--;
                    }
                    else
                    {
                        FSLogger.ErrorC("Send Error: %s1", command);

                        lock (stateLock)
                        {
                            state = State.Disconnected;
                            if (thread)
                            {
                                StoredCompEvent compObj = new StoredCompEvent(bundle);
                                storedCompEvents.Insert(0, compObj);
                            }
                            else if (command == IPCEvent.OnSelected.ToString())
                            {
                                // When SendStoredOnSelected is resending the stored bundle, this
                                // is the same object, so it is kept rather than disposed while a
                                // copy is being made from it.
                                if (!ReferenceEquals(storedOnSelected, bundle))
                                {
                                    storedOnSelected?.Dispose();
                                    storedOnSelected = null;
                                    storedOnSelected = new Bundle(bundle.SafeBundleHandle);
                                }
                            }
                            else if (command == IPCEvent.OnMenuSelected.ToString())
                            {
                                // Same rule as above, for the stored OnMenuSelected bundle.
                                if (!ReferenceEquals(storedOnMenuSelected, bundle))
                                {
                                    storedOnMenuSelected?.Dispose();
                                    storedOnMenuSelected = null;
                                    storedOnMenuSelected = new Bundle(bundle.SafeBundleHandle);
                                }
                            }
                            else
                            {
                                // Any other command, including one replayed from storedBPIEvents,
                                // goes back at index 0 so the next flush keeps the original order.
                                StoredBPIEvent storeObj = new StoredBPIEvent(command, bundle);
                                storedBPIEvents.Insert(0, storeObj);
                            }
                        }
                        // Runs outside the inner lock, but when called from a flush method the
                        // caller still holds stateLock. The reconnect itself runs on a background
                        // task.
                        CheckAndTryConnect();
                        return false;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Returns true only when already Connected. Every other path returns false, and only the
        /// last path schedules a background connect, so the caller stores its data and relies on
        /// OnConnected to flush it. With needConnect false it only reports the state and starts
        /// nothing.
        /// </summary>
        private bool CheckAndTryConnect(bool needConnect = true)
        {
            // On a smart monitor, a home_sidebar_ready value of 0 returns false before the state
            // is checked, even when the link is Connected.
            if (Tizen.TV.Service.CoBA.Common.FSSystemProperty.IsSmartMonitor)
            {
                Vconf.GetInt("memory/eden/home_sidebar_ready", out int need_launch);
                if(need_launch == 0)
                {
                    return false;
                }
            }

            lock (stateLock)
            {
                FSLogger.DebugC("DGB IPCProxy connected: %s1, %s2", stubAppID, FSLogger.GetEnumName(state));
                if (state == State.Connecting)
                {
                    return false;
                }
                else if (state == State.Connected)
                {
                    return true;
                }
            }

            if (needConnect == false)
            {
                return false;
            }

            // No connect is started when licensetv_terminate_home_process is 1 or
            // smarthub_reset_state is 0.
            Vconf.GetInt("memory/system/licensetv_terminate_home_process", out int bpTerminated);
            FSLogger.ErrorC("licensetv_terminate_home_process: {bpTerminated} : %d1", bpTerminated);
            if (bpTerminated == 1)
            {
                return false;
            }

            Vconf.GetInt("memory/volt/smarthub_reset_state", out int bpInit);
            if (bpInit == 0)
            {
                return false;
            }

            FSParallelThread.Task((object o) =>
            {
                try
                {
                    lock (stateLock)
                    {
                        // Rechecks under the lock, so when several callers schedule tasks at once
                        // only one connect starts; later tasks see Connecting and exit.
                        if (state != State.Disconnected)
                        {
                            return null;
                        }
                        state = State.Connecting;
                        if (connectTimer == null)
                        {
                            connectTimer = new Timer();
                            connectTimer.Interval = CONNECT_TIMEOUT;
                            connectTimer.Elapsed += new global::System.Timers.ElapsedEventHandler(CbTimerElapsed);
                        }
                        // Stop then Start restarts the 30 second countdown for this attempt. A
                        // System.Timers.Timer has AutoReset true by default, so it keeps firing
                        // every interval until it is stopped on connect, disconnect or reject.
                        connectTimer.Stop();
                        connectTimer.Start();
                    }
                    // Unhooks and releases the previous proxy before the new one is created, so
                    // events from the old connection no longer reach these handlers.
                    Dispose();

                    proxy = new Proxy(stubAppID, port);
                    proxy.Connected += new EventHandler(OnConnected);
                    proxy.Disconnected += new EventHandler(OnDisconnected);
                    proxy.Rejected += new EventHandler(OnRejected);
                    proxy.Connect();
                }
                catch (Exception)
                {
                    lock (stateLock)
                    {
                        state = State.Disconnected;
                    }
                    connectRetry--;
                    if (connectRetry > 0)
                    {
                        CheckAndTryConnect();
                    }
                }
                return null;
            }, null, false, 5000);
            return false;
        }

        /// <summary>
        /// Sends queued BPI events oldest first while holding stateLock, so events arriving from
        /// other threads wait instead of being queued in the middle of the flush. Each item is
        /// removed before sending and its bundle is disposed afterward. On a failed send, SendToBP
        /// has already put a fresh copy back at the front, and the flush stops with false.
        /// </summary>
        private bool SendStoredBPIEvents()
        {
            lock (stateLock)
            {
                while (storedBPIEvents != null && storedBPIEvents.Count > 0)
                {
                    StoredBPIEvent storeObj = storedBPIEvents[0];
                    storedBPIEvents.RemoveAt(0);
                    FSLogger.DebugC("Send BPI Store: %s1", storeObj.type);
                    bool sent = SendToBP(storeObj.bundle, storeObj.type);
                    storeObj.bundle.Dispose();
                    if (sent == false)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// Same pattern for component events. These are replayed with SendAsync rather than
        /// SendAsyncByThread, because thread is left at its default.
        /// </summary>
        private bool SendStoredCompEvents()
        {
            lock (stateLock)
            {
                while (storedCompEvents != null && storedCompEvents.Count > 0)
                {
                    StoredCompEvent storeObj = storedCompEvents[0];
                    storedCompEvents.RemoveAt(0);
                    FSLogger.DebugC("Send BPI Store: OnCompEvents");
                    bool sent = SendToBP(storeObj.bundle, "OnCompEvents");
                    storeObj.bundle.Dispose();
                    if (sent == false)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// Returns true when nothing is stored. Otherwise it requests the same 500 ms CPU
        /// inheritance as a live OnSelected and clears the stored bundle only after a successful
        /// send. On failure the bundle stays stored for the next connection.
        /// </summary>
        private bool SendStoredOnSelected()
        {
            lock (stateLock)
            {
                if (storedOnSelected == null)
                {
                    return true;
                }
                FSLogger.DebugC("ResourceSetCpuInheritance: %s1", stubAppID);
                Tizen.System.Resource.ResourceSetCpuInheritance(0, stubAppID, 500); // request to get CPU boosting for 500ms
                if (SendToBP(storedOnSelected, IPCEvent.OnSelected.ToString()))
                {
                    storedOnSelected.Dispose();
                    storedOnSelected = null;
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Same flow as SendStoredOnSelected, applied to the stored menu bundle.
        /// </summary>
        private bool SendStoredOnMenuSelected()
        {
            lock (stateLock)
            {
                if (storedOnMenuSelected == null)
                {
                    return true;
                }
                FSLogger.DebugC("ResourceSetCpuInheritance: %s1", stubAppID);
                Tizen.System.Resource.ResourceSetCpuInheritance(0, stubAppID, 500); // request to get CPU boosting for 500ms
                if (SendToBP(storedOnMenuSelected, IPCEvent.OnMenuSelected.ToString()))
                {
                    storedOnMenuSelected.Dispose();
                    storedOnMenuSelected = null;
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Marks the link up and flushes the stores on a background task. Each step returns on its
        /// first failure, which leaves the later stores untouched until the next OnConnected.
        /// </summary>
        private void OnConnected(object sender, EventArgs e)
        {
            FSLogger.DebugC("DGP IPCProxy OnConnected %s1", stubAppID);
            lock (stateLock)
            {
                state = State.Connected;
                connectTimer.Stop();
            }
            // DGBMsg Store에 데이타 있는지 확인 Thread 실행
            FSParallelThread.Task((object o) =>
            {
                try
                {
                    // BPI Event
                    if (SendStoredBPIEvents() == false)
                    {
                        return null;
                    }

                    // OnSelect
                    if (SendStoredOnSelected() == false)
                    {
                        return null;
                    }

                    // OnMenu
                    if (SendStoredOnMenuSelected() == false)
                    {
                        return null;
                    }

                    // CompEvent
                    if (SendStoredCompEvents() == false)
                    {
                        return null;
                    }
                }
                catch (Exception ex)
                {
                    FSLogger.Exception(ex);
                }
                return null;
            }, null, false, 5000);
        }
        /// <summary>
        /// Marks the link down and tells IPCManager which stub went away. No reconnect is started
        /// here; a later call through CheckAndTryConnect can start one.
        /// </summary>
        private void OnDisconnected(object sender, EventArgs e)
        {
            FSLogger.DebugC("DGP IPCProxy OnDisconnected %s1", stubAppID);

            lock (stateLock)
            {
                state = State.Disconnected;
                connectTimer.Stop();
            }
            Singleton<IPCManager>.GetInstance().IPCDisconnected(stubAppID);
        }

        /// <summary>
        /// A rejection while Connecting or Disconnected starts another attempt at once, while a
        /// rejection after the link was Connected only marks it down.
        /// </summary>
        private void OnRejected(object sender, EventArgs e)
        {
            FSLogger.ErrorC("DGP IPCProxy OnRejected %s1", stubAppID);
            bool needRetry = false;
            lock (stateLock)
            {
                needRetry = (state != State.Connected);
                state = State.Disconnected;
                connectTimer.Stop();
            }
            if (needRetry)
            {
                CheckAndTryConnect();
            }
        }

        /// <summary>
        /// Removing new EventHandler instances works because delegates with the same target and
        /// method compare equal. This only releases the current proxy before a reconnect.
        /// </summary>
        private void Dispose()
        {
            if (proxy != null)
            {
                proxy.Connected -= new EventHandler(OnConnected);
                proxy.Disconnected -= new EventHandler(OnDisconnected);
                proxy.Rejected -= new EventHandler(OnRejected);
                proxy.Dispose();
            }
            proxy = null;
        }

        /// <summary>
        /// Only a Connecting state is reset, so a tick after the link came up or dropped changes
        /// nothing. Once the state is back to Disconnected, the next CheckAndTryConnect may start a
        /// fresh attempt, which disposes the proxy left by the stalled one.
        /// </summary>
        private void CbTimerElapsed(Object source, ElapsedEventArgs e)
        {
            FSLogger.ErrorC("Connection Timeout");
            lock (stateLock)
            {
                if (state == State.Connecting)
                {
                    state = State.Disconnected;
                }
            }
        }
    }
}
