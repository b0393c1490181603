/*
 * Tracks the live TV's current service ID and notifies weakly held listeners when it changes. Two
 * TV service signals lead into StartUpdateTimer. The service-change signal carries the new ID,
 * while for EV_TI the current service is queried instead. A changed ID is cached at once, and a
 * shared timer is started or restarted. OnTimer then hands the cached value to the listeners, so
 * changes that come close together lead to one notification with the latest ID.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.Broadcast.TVService.Types;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.BPI.Library;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core.Manager;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    public class CurrentChannelChecker : Singleton<CurrentChannelChecker>, ITvsSignalEventListener, ITimer
    {
        CSTimer invokeTimer = null;
        /// <summary>
        /// Last known service ID, null until the first signal or SetCandidateCurrentChannel; string
        /// equality with it decides whether a signal is a real change.
        /// </summary>
        private string currentServiceID = null;

        private object listenerLock = new object();
        /// <summary>
        /// Handlers are held through weak references, so a handler referenced only by this list can
        /// be collected and is then skipped when notifying.
        /// </summary>
        private List<WeakReference<CurrentChannelChanged>> currentChannelChangedListeners =
            new List<WeakReference<CurrentChannelChanged>>();

        private CurrentChannelChecker() : base()
        {
            TVSSignalSubscriber.GetInstance().Subscribe(SignalType.LIVE_TV_CURRENT_SERVICE_CHG, this);
            TVSSignalSubscriber.GetInstance().Subscribe(SignalType.EV_TI, this);
        }

        ~CurrentChannelChecker()
        {
            TVSSignalSubscriber.GetInstance().Unsubscribe(SignalType.LIVE_TV_CURRENT_SERVICE_CHG, this);
            TVSSignalSubscriber.GetInstance().Unsubscribe(SignalType.EV_TI, this);
        }

        public void RegisterEventHandler(CurrentChannelChanged handler)
        {
            if (handler == null)
            {
                FSLogger.ErrorC("handler is null");
            }
            else
            {
                lock (listenerLock)
                {
                    currentChannelChangedListeners.Add(new WeakReference<CurrentChannelChanged>(handler));
                }
            }
        }

        public void UnregisterEventHandler(CurrentChannelChanged handler)
        {
            lock (listenerLock)
            {
                // Removes every live entry equal to the handler, so a handler registered twice is
                // dropped entirely.
                currentChannelChangedListeners.RemoveAll(item => item.TryGetTarget(out var target) && target == handler);
            }
        }

        public string GetCachedCurrentChannel()
        {
            return currentServiceID;
        }

        /// <summary>
        /// Overwrites the cache without notifying, so a later signal carrying this same ID counts
        /// as no change and produces no callback.
        /// </summary>
        public void SetCandidateCurrentChannel(string actionData)
        {
            FSLogger.DebugC("%s1 -> %s2", currentServiceID, actionData);
            currentServiceID = actionData;
        }

        public void OnTvsSignalReceived(SignalType signal)
        {
        }

        public void OnTvsSignalReceivedWithSignalData(SignalType signal, Profile profile,
                                                      ushort screenid, SignalData signaldata)
        {
            // When the factory mode config reads 1, every signal is ignored and neither the cache
            // nor the listeners are touched.
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.FactoryModeState, out int factoryModeStatus);
            if (factoryModeStatus == 1)
            { //FactoryMode
                return;
            }

            switch (signal)
            {
                case SignalType.LIVE_TV_CURRENT_SERVICE_CHG:
                    FSLogger.DebugC($"{signal}. {signaldata.ll}");
                    StartUpdateTimer(signaldata.ll.ToString());
                    break;
                case SignalType.EV_TI:
                    StartUpdateTimer();
                    break;
                default:
                    break;
            }
        }

        public bool OnTimer()
        {
            FSLogger.DebugC("currentServiceID: %s1", currentServiceID);
            // Sends the cache as it is when the timer fires, not necessarily the ID that started
            // the timer.
            InvokeCallback(currentServiceID);
            return false;
        }

        private void StartUpdateTimer(string serviceID = null)
        {
            try
            {
                if (!UpdateCurrentServiceID(serviceID))
                {
                    return;
                }

                FSLogger.DebugC("Start Timer");
                if (invokeTimer == null)
                {
                    invokeTimer = BPIFactory.GetInstance().GetLibrary().GetTimer(100);
                    invokeTimer.SetHandler(this);
                }else
                {
                    // An existing timer is stopped and started again, which pushes the
                    // notification back after each accepted change.
                    invokeTimer.Stop(true);
                }
                invokeTimer.Start();
            }
            catch (Exception ex)
            {
                FSLogger.Error(ex);
            }
        }

        private bool UpdateCurrentServiceID(string serviceID = null)
        {
            // No ID was given, so the current service is read from LiveTVUtil; a null result
            // leaves the cache unchanged. Example: with cache "12", signal "12" returns false;
            // signal "15" stores "15" and returns true.
            if (string.IsNullOrEmpty(serviceID))
            {
                ServiceData serviceData = LiveTVUtil.GetCurrentServiceData();

                if (serviceData == null)
                {
                    FSLogger.InfoC("serviceData is null");
                    return false;
                }

                serviceID = serviceData.GetServiceId().ToString();
            }

            if (currentServiceID == serviceID)
            {
                return false;
            }

            currentServiceID = serviceID;
            FSLogger.DebugC("Updated. %s1", currentServiceID);
            return true;
        }

        private void InvokeCallback(string curServiceID)
        {

            // Live targets are copied under the lock and invoked after it is released, so a
            // handler can register or unregister without blocking on listenerLock.
            List<CurrentChannelChanged> tmpList = new List<CurrentChannelChanged>();

            lock (listenerLock)
            {
                foreach (var listenerWeakRef in currentChannelChangedListeners)
                {
                    listenerWeakRef.TryGetTarget(out var listener);
                    if (listener != null)
                    {
                        tmpList.Add(listener);
                    }
                }
            }

            foreach (var ev in tmpList)
            {
                ev.Invoke(curServiceID);
            }
        }
    }
}
