/*
 * Listens for PVR recording results from other apps and forwards scheduled-recording starts to
 * registered callbacks. The native callback is registered once in the constructor, only when PVR
 * is supported, and removed in the finalizer. Callbacks are held weakly in a locked list. A
 * counter lets callers ask for the recording-started exception screen while it is positive.
 * Delivery goes through FSEventManager, one posted event per callback.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.Broadcast.Pvr;
using Tizen.TV.Broadcast.Pvr.Types;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Home {

    public class PvrManager: Singleton<PvrManager> {
        // CallBack delegate
        public delegate void PvrRecordingEvent(PvrResultThirdPart result);

        private bool registered = false;
        /// <summary>
        /// Weak references: a callback whose delegate is collected is skipped by Notify and pruned
        /// by UnregisterRecordingEvent.
        /// </summary>
        private List<WeakReference<PvrRecordingEvent>> registeredCallbacks = new List<WeakReference<PvrRecordingEvent>>();

        /// <summary>
        /// Raised and lowered by SetRecordingExceptionCase and UnsetRecordingExceptionCase; calls
        /// must be paired, since it is only ever compared with zero.
        /// </summary>
        int recordingExceptionCase = 0;

        private PvrManager() {
            // Without PVR support, nothing is registered and registered stays false, so the
            // finalizer skips the unregister call.
            if(!LiveTVUtil.IsPVRSupported()) {
                return;
            }

            PvrService.GetRegisterAPIInstance();
            RegisterAPI.RegisterToOtherAppCb(OnPvrRecordingEvent, IntPtr.Zero);
            registered = true;
        }

        ~PvrManager() {
            if(registered) {
                RegisterAPI.UnRegisterToOtherAppCb(OnPvrRecordingEvent);
            }
        }

        public void RegisterRecordingEvent(PvrRecordingEvent callback) {
            lock(registeredCallbacks) {
                foreach(WeakReference<PvrRecordingEvent> iter in registeredCallbacks) {
                    // Delegate equality compares target and method, so the same method bound to
                    // the same object is added once.
                    if(iter.TryGetTarget(out PvrRecordingEvent func)) {
                        if(func == callback) {
                            FSLogger.Debug("Already Added");
                            return;
                        }
                    }
                }

                registeredCallbacks.Add(new WeakReference<PvrRecordingEvent>(callback));
                FSLogger.Debug("registeredCallbacks %s1 Total : %d1", callback?.ToString(), registeredCallbacks.Count);
            }
        }

        public void UnregisterRecordingEvent(PvrRecordingEvent callback) {
            lock(registeredCallbacks) {
                // Removes the matching callback and also every entry whose target has been
                // collected.
                registeredCallbacks.RemoveAll(item => {
                    item.TryGetTarget(out PvrRecordingEvent func);
                    if((null == func) || (func == callback)) {
                        return true;
                    }

                    return false;
                });
                FSLogger.Debug("UnregisterEventHandler %s1 Total : %d1", callback?.ToString(), registeredCallbacks.Count);
            }
        }

        internal void SetRecordingExceptionCase() {
            recordingExceptionCase = recordingExceptionCase + 1;
        }

        internal void UnsetRecordingExceptionCase() {
            recordingExceptionCase = recordingExceptionCase - 1;
        }

        private void OnPvrRecordingEvent(PvrResultThirdPart result, IntPtr userData) {
            FSLogger.Debug("-----------------------------------------");
            FSLogger.Debug(" - method:     %s1", result.method);
            FSLogger.Debug(" - cmd:        %s1", result.cmd);
            FSLogger.Debug(" - serviceId:  %d1", result.serviceId);
            FSLogger.Debug(" - result:     %s1", result.result);
            FSLogger.Debug("-----------------------------------------");

            // Only scheduled-recording start results reach callbacks; every other method or
            // command is only logged.
            if(result.method == PsMethodThird.PsmSchedule && result.cmd == PsCMD.PsCmdStart) {
                FSLogger.Info("Scheduled recording is started. recordingExceptionCase [%d1]", recordingExceptionCase);
                // With the counter at 2, for example, the exception screen still shows; it also
                // needs PIG auto-play support.
                if(recordingExceptionCase > 0) {
                    if(LiveTVUtil.IsPIGAutoPlaySupport) {
                        ExceptionCase.ShowRecordingStarted();
                    }
                }
                Notify(result);
            }
        }

        private void Notify(PvrResultThirdPart result) {
            // Live delegates are copied under the lock, so callbacks run without holding it.
            List<PvrRecordingEvent> callbacks = new List<PvrRecordingEvent>();
            lock(registeredCallbacks) {
                foreach(WeakReference<PvrRecordingEvent> weakRef in registeredCallbacks) {
                    PvrRecordingEvent cb;
                    weakRef.TryGetTarget(out cb);
                    if(null != cb) {
                        callbacks.Add(cb);
                    }
                }
            }

            foreach(PvrRecordingEvent callback in callbacks) {
                // Each callback is posted as its own mid-priority event that captures result.
                FSEventManager.Send(
                    (FSEventManager.Object o) => {
                        callback(result);
                    }, null, FSEventManager.Priority.Mid);
            }
        }
    }
}
