/*
 * Process-wide singleton that passes scheduled-recording start events from the broadcast PVR
 * service to registered callbacks, and answers whether a channel change is allowed during
 * recording. The private constructor registers the native callback only when the PVR feature
 * config is nonzero, and the finalizer unregisters it only in that case. Callbacks are kept in two
 * lists guarded by a lock on registeredCallbacks. Notify takes a snapshot of the live callbacks
 * and sends each one through FSEventManager.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Tizen.TV.Broadcast.Pvr;
using Tizen.TV.Broadcast.Pvr.Types;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;

namespace Tizen.TV.Service.ViewPlugin
{
    public class PvrManager : Singleton<PvrManager>
    {
        public delegate void PvrRecordingEvent(PvrResultThirdPart result);

        /// <summary>
        /// Set only after native registration, so on devices without PVR the finalizer skips
        /// unregistering.
        /// </summary>
        private bool registered = false;
        /// <summary>
        /// Registered delegates are also held in heldCallbacks until unregistered, so they are not
        /// collected while registered. A callback whose
        /// target has been collected is skipped in Notify and removed on the next unregister.
        /// </summary>
        private readonly List<WeakReference<PvrRecordingEvent>> registeredCallbacks = new List<WeakReference<PvrRecordingEvent>>();
        /// <summary>
        /// Strong references kept beside the weak list; both lists change together under the
        /// registeredCallbacks lock.
        /// </summary>
        private readonly List<PvrRecordingEvent> heldCallbacks = new List<PvrRecordingEvent>();

        private PvrManager()
        {
            // Without PVR support the instance is still created but gets no events, so registered
            // callbacks are never called.
            if (!IsPVRSupported())
            {
                return;
            }

            PvrService.GetRegisterAPIInstance();
            RegisterAPI.RegisterToOtherAppCb(OnPvrRecordingEvent, IntPtr.Zero);

            registered = true;
        }
        ~PvrManager()
        {
            if (registered)
            {
                RegisterAPI.UnRegisterToOtherAppCb(OnPvrRecordingEvent);
            }
        }

        public void RegisterRecordingEvent(PvrRecordingEvent callback)
        {
            lock (registeredCallbacks)
            {
                foreach (var item in registeredCallbacks)
                {
                    // Delegate equality compares target and method, so registering the same
                    // handler again is ignored.
                    if (item.TryGetTarget(out var target) && target == callback)
                    {
                        FSLogger.DebugC("Already Added");
                        return;
                    }
                }
                registeredCallbacks.Add(new WeakReference<PvrRecordingEvent>(callback));
                heldCallbacks.Add(callback);
            
                FSLogger.DebugC("registeredCallbacks %s1 Total : %d1", s1: callback?.ToString(), d1: registeredCallbacks.Count);
            }
        }

        public void UnregisterRecordingEvent(PvrRecordingEvent callback)
        {
            lock (registeredCallbacks)
            {
                // Entries whose target is gone are dropped as well, so each unregister prunes the
                // weak list; for example, [A, dead, B] minus A leaves [B].
                registeredCallbacks.RemoveAll(item =>
                {
                    item.TryGetTarget(out var target);
                    return target == null || target == callback;
                });
                // Removes every strong copy equal to callback, matching the weak entries removed
                // above.
                heldCallbacks.RemoveAll(c => c == callback);
                FSLogger.DebugC("UnregisterEventHandler %s1 Total : %d1", s1: callback?.ToString(), d1: registeredCallbacks.Count);
            }
        }
        public static bool IsChChangeAvailableOnRecording(string serviceId)
        {
            // Returns true, meaning the change is allowed, whenever the check cannot be made: an
            // empty ID, no PVR support, or no control API.
            if (string.IsNullOrEmpty(serviceId))
            {
                return true;
            }
            if (!IsPVRSupported())
            {
                return true;
            }

            var controlAPI = ControlAPI.GetInstance();
            if (controlAPI == null)
            {
                FSLogger.ErrorC("Failed to create ControlAPI");
                return true;
            }

            bool result = true;
            // serviceId must parse as an unsigned integer, or this call throws. The return code is
            // only logged, and result keeps its starting true unless the API writes to it.
            int ret = controlAPI.IsChChangeAvailableOnRecording(ulong.Parse(serviceId, NumberStyles.Any, CultureInfo.InvariantCulture), ref result);
            FSLogger.DebugC("result: %s1, api ret: %d1", s1: result ? "T" : "F", d1: ret);
            return result;
        }

        private void OnPvrRecordingEvent(PvrResultThirdPart result, IntPtr userData)
        {
            FSLogger.DebugC("-----------------------------------------");
            FSLogger.DebugC(" - method:     %s1", s1: FSLogger.GetEnumName(result.method));
            FSLogger.DebugC(" - cmd:        %s1", s1: FSLogger.GetEnumName(result.cmd));
            FSLogger.DebugC(" - serviceId:  %d1", (long)result.serviceId);
            FSLogger.DebugC(" - result:     %s1", s1: FSLogger.GetEnumName(result.result));
            FSLogger.DebugC("-----------------------------------------");

            // EVENT_SR_STARTED
            if (result.method == PsMethodThird.PsmSchedule && result.cmd == PsCMD.PsCmdStart)
            {
                FSLogger.InfoC("Scheduled recording is started");

                Notify(result);
            }
        }

        private void Notify(PvrResultThirdPart result)
        {
            // Targets are copied under the lock and called after it is released, so a callback
            // that registers or unregisters does not change the list being walked.
            var list = new List<PvrRecordingEvent>();
            lock (registeredCallbacks)
            {
                foreach (var item in registeredCallbacks)
                {
                    item.TryGetTarget(out var target);
                    if (target != null)
                    {
                        list.Add(target);
                    }
                }
            }
            
            foreach (var callback in list)
            {
                // Each callback is sent as its own event; the foreach variable is new on each
                // pass, so each closure calls its own callback.
                FSEventManager.Send<FSEventManager.Object>(o =>
                {
                    callback(result);
                });
            }
        }

        private static bool IsPVRSupported()
        {
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.BCAST_FEATURE_SUPPORT_PVR_RECORDING, out int isSupported);
            // Any nonzero config value counts as supported.
            return isSupported != 0;
        }
    }
}
