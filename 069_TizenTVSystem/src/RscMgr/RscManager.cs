using Tizen.TV.Security.Privilege;
using Tizen;

using System;
using System.IO;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Tizen.TV.System.RscMgr
{
    /// <summary>
    /// "RscManager" class is an interface for managing resources i.e., usage and consumption of resources.
    /// </summary>
    /// <since_tizen> 9999 </since_tizen>
    public class RscManager
    {
        /// <summary>
        /// Reads a NUL-terminated UTF-8 string from native memory. Both a null pointer and an empty
        /// string give "", so callers cannot tell the two apart. The native memory is copied and
        /// never freed here.
        /// </summary>
        private static string PtrToStringUtf8(IntPtr ptr)
        {
            if (ptr == IntPtr.Zero)
                return "";

            int len = 0;

            while (Marshal.ReadByte(ptr, len) != 0) len++;

            if (len == 0)
            {
                return "";
            }
            byte[] buffer = new byte[len];
            // The bytes are copied into a managed array before decoding, because Encoding.UTF8
            // works on managed bytes. For example, a 5-byte name gives len 5 and a 5-byte buffer,
            // and the terminator is left out.
            Marshal.Copy(ptr, buffer, 0, len);
            return global::System.Text.Encoding.UTF8.GetString(buffer);
        }

        /// <summary>
        /// A null delegate maps to IntPtr.Zero. The native side receives only a function pointer,
        /// so the delegate itself must be kept alive elsewhere for as long as native code may call
        /// it.
        /// </summary>
        static internal IntPtr DelegateToPtr(Delegate callback)
        {
            return callback == null ? IntPtr.Zero : Marshal.GetFunctionPointerForDelegate(callback);
        }

        /// <summary>
        /// Get the category of the resource acquisition requester.
        /// </summary>
        /// <param name="rsc">The conflict handle</param>
        /// <returns>On success, the category of the new resource acquisition requester in RmRscCategory is returned.\n
        /// On failure, -1 is returned.</returns>
        /// <exception cref="MethodAccessException"> Permission denied. </exception>
        /// <since_tizen> 9999 </since_tizen>
        public static int ConflictGetCategoryId(IntPtr rsc)
        {
            // Every public entry point performs this check before touching native code. The first
            // check also creates PrivilegeUtil through its static initializer, and any Cynara or
            // file failure there surfaces as a TypeInitializationException.
            if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
            {
                throw new MethodAccessException(PlatformPrivilege);
            }

            Logger.Info("arg rsc: " + rsc);

            return Interop.RscManager.rm_conflict_get_category_id(rsc);
        }
        /// <summary>
        /// Get the ID of the device connected to the resource.
        /// </summary>
        /// <param name="rsc">The conflict handle</param>
        /// <returns>On success, the id of the new resource acquisition requester is returned.\n
        /// On failure, -1 is returned.</returns>
        /// <exception cref="MethodAccessException"> Permission denied. </exception>
        /// <since_tizen> 9999 </since_tizen>
        public static int ConflictGetDeviceId(IntPtr rsc)
        {
            if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
            {
                throw new MethodAccessException(PlatformPrivilege);
            }

            Logger.Info("arg rsc: " + rsc);

            return Interop.RscManager.rm_conflict_get_device_id(rsc);
        }
        /// <summary>
        /// Get the consumer ID of resource acquisition requester.
        /// </summary>
        /// <param name="rsc">The conflict handle</param>
        /// <returns>On success, the id of the new resource acquisition requester is returned.\n
        /// On failure, -1 is returned.</returns>
        /// <exception cref="MethodAccessException"> Permission denied. </exception>
        /// <since_tizen> 9999 </since_tizen>
        public static int ConflictGetConsumerId(IntPtr rsc)
        {
            if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
            {
                throw new MethodAccessException(PlatformPrivilege);
            }

            Logger.Info("arg rsc: " + rsc);

            return Interop.RscManager.rm_conflict_get_consumer_id(rsc);
        }

        /// <summary>
        /// Get the multiview zone id of the resource consumer.
        /// </summary>
        /// <param name="rsc">The conflict handle</param>
        /// <returns>On success, the multiviewzoneid of the resource consumer in RmMultiviewZoneID is returned.\n
        /// On failure, -1 is returned.</returns>
        /// <exception cref="MethodAccessException"> Permission denied. </exception>
        /// <since_tizen> 9999 </since_tizen>
        public static int ConflictGetMultiviewZoneIdConsumer(IntPtr rsc)
        {
            if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
            {
                throw new MethodAccessException(PlatformPrivilege);
            }

            Logger.Info("arg rsc: " + rsc);

            return Interop.RscManager.rm_conflict_get_multiview_zone_id_consumer(rsc);
        }

        /// <summary>
        /// Get the multiview zone id of the resource acquisition requester.
        /// </summary>
        /// <param name="rsc">The conflict handle</param>
        /// <returns>On success, the multiviewzoneid of the new resource acquisition requester in RmMultiviewZoneID is returned.\n
        /// On failure, -1 is returned.</returns>
        /// <exception cref="MethodAccessException"> Permission denied. </exception>
        /// <since_tizen> 9999 </since_tizen>
        public static int ConflictGetMultiviewZoneIdRequester(IntPtr rsc)
        {
            if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
            {
                throw new MethodAccessException(PlatformPrivilege);
            }

            Logger.Info("arg rsc: " + rsc);

            return Interop.RscManager.rm_conflict_get_multiview_zone_id_requester(rsc);
        }

        /// <summary>
        /// Get the id of a application which request the device.
        /// </summary>
        /// <param name="rsc">The conflict handle</param>
        /// <returns>Returns the application id.</returns>
        /// <exception cref="MethodAccessException"> Permission denied. </exception>
        /// <since_tizen> 9999 </since_tizen>
        public static string ConflictGetAppId(IntPtr rsc)
        {
            if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
            {
                throw new MethodAccessException(PlatformPrivilege);
            }

            Logger.Info("arg rsc: " + rsc);

            IntPtr app_id = Interop.RscManager.rm_conflict_get_app_id(rsc);
            // The returned pointer is only read and converted here, and is not released.
            return PtrToStringUtf8(app_id);
        }

        /// <summary>
        /// Get the status of a specific resource.
        /// </summary>
        /// <param name="rsc_id">The resource ID</param>
        /// <param name="state">The resource state</param>
        /// <returns>On success, RM_ERROR_NONE is returned.\n
        /// On failure, appropriate error code is returned.</returns>
        /// <exception cref="MethodAccessException"> Permission denied. </exception>
        /// <since_tizen> 9999 </since_tizen>
        public static int GetResourceState(RmDevice rsc_id, out RmResourceState state)
        {
            if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
            {
                throw new MethodAccessException(PlatformPrivilege);
            }

            Logger.Info("arg rsc_id: " + rsc_id);

            // The enum is cast to int because the native call takes a plain integer device id.
            return Interop.RscManager.rm_get_resource_state((int)rsc_id, out state);
        }
        /// <summary>
        /// Subscribe the callback function to the status of the resource.
        /// </summary>
        /// <param name="category">The resource category</param>
        /// <param name="callback">The callback function being subscribed to the status change of the resource</param>
        /// <param name="userData">The data to be passed to the callback function at registration time</param>
        /// <returns>On success, RM_ERROR_NONE is returned.\n
        /// On failure, appropriate error code is returned.</returns>
        /// <exception cref="MethodAccessException"> Permission denied. </exception>
        /// <since_tizen> 9999 </since_tizen>
        public static int SubscribeResourceStateChange(RmRscCategory category, StateChangeCb callback, IntPtr userData)
        {
            if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
            {
                throw new MethodAccessException(PlatformPrivilege);
            }

            if (callback == null)
            {
                throw new ArgumentNullException("Input value is Null");
            }

            Logger.Info("arg category: " + category + " callback: " + callback + " userData: " + userData);

            // The registry and the native subscription are not updated atomically. The lock covers
            // only the dictionary, and the native call below runs outside it.
            lock (_locker)
            {
                // The inner dictionary for a category is created lazily on the first subscription.
                // It stays in place even after its last callback is removed.
                if (!StateChangeCallBack.ContainsKey(category))
                {
                    StateChangeCallBack.Add(category, new Dictionary<StateChangeCb, StateChangeCb>());
                }
                try
                {
                    // The dictionary holds a strong reference to the delegate, so the garbage
                    // collector cannot collect it while native code still holds its pointer. The
                    // same key is stored as the value, and Unsubscribe passes that exact instance
                    // back to native.
                    StateChangeCallBack[category].Add(callback, callback);
                }
                catch (ArgumentException)
                {
                    Logger.Info("Already added callback: " + callback);
                    // A duplicate subscription for the same category and delegate returns -1 and
                    // does not call native again.
                    return -1;
                }
            }

            // If this native call fails, the callback still stays registered. A later Subscribe
            // with the same delegate then returns -1, and the caller must call Unsubscribe to
            // clear it.
            return Interop.RscManager.rm_subscribe_resource_state_change(category, callback, userData);
        }

        /// <summary>
        /// Unsubscribe the callback for the status change of the resource.
        /// </summary>
        /// <param name="category">The resource category</param>
        /// <param name="callback">The callback function that has been subscribed to the status change of the resource</param>       
        /// <returns>On success, RM_ERROR_NONE is returned.\n
        /// On failure, appropriate error code is returned.</returns>
        /// <exception cref="MethodAccessException"> Permission denied. </exception>
        /// <since_tizen> 9999 </since_tizen>
        public static int UnsubscribeResourceStateChange(RmRscCategory category, StateChangeCb callback)
        {
            int ret = -1;
            if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
            {
                throw new MethodAccessException(PlatformPrivilege);
            }
            if (callback == null)
            {
                throw new ArgumentNullException("Input value is Null");
            }

            Logger.Info("arg category: " + category + " callback: " + callback);

            lock (_locker)
            {
                // Unknown categories and unknown callbacks raise a plain Exception rather than
                // returning an error code.
                if (!StateChangeCallBack.ContainsKey(category))
                {
                    throw new Exception("cannot find registered callback");
                }
                if (!StateChangeCallBack[category].ContainsKey(callback))
                {
                    throw new Exception("cannot find registered callback");
                }

                // Native unsubscribe happens before the delegate is dropped from the dictionary,
                // so the delegate is still referenced while native code may hold it. The entry is
                // removed whatever the native result is.
                ret = Interop.RscManager.rm_unsubscribe_resource_state_change(category, StateChangeCallBack[category][callback]);
                StateChangeCallBack[category].Remove(callback);
            }

            return ret;
        }

        /// <summary>
        /// Retrieve the Category from the resource status handle.
        /// </summary>
        /// <param name="state">The resource state</param>
        /// <returns>On success, the resource category is returned.\n
        /// On failure, -1 is returned.</returns>
        /// <exception cref="MethodAccessException"> Permission denied. </exception>
        /// <since_tizen> 9999 </since_tizen>
        public static int ResourceStateGetCategory(IntPtr state)
        {
            if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
            {
                throw new MethodAccessException(PlatformPrivilege);
            }

            Logger.Info("arg state: " + state);

            return Interop.RscManager.rm_rsc_state_get_category(state);
        }

        /// <summary>
        /// Retrieve the Device Id from the resource status handle.
        /// </summary>
        /// <param name="state">The resource state</param>
        /// <returns>On success, the id of the resource in state which is a type int is returned.\n
        /// On failure, -1 is returned.</returns>
        /// <exception cref="MethodAccessException"> Permission denied. </exception>
        /// <since_tizen> 9999 </since_tizen>
        public static int ResourceStateGetDeviceId(IntPtr state)
        {
            if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
            {
                throw new MethodAccessException(PlatformPrivilege);
            }

            Logger.Info("arg state: " + state);

            return Interop.RscManager.rm_rsc_state_get_device_id(state);
        }

        /// <summary>
        /// Retrieve the State from the resource status handle.
        /// </summary>
        /// <param name="state">The resource state</param>
        /// <returns>On success, the resource state is returned.\n
        /// On failure, -1 is returned.</returns>
        /// <exception cref="MethodAccessException"> Permission denied. </exception>
        /// <since_tizen> 9999 </since_tizen>
        public static int ResourceStateGetState(IntPtr state)
        {
            if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
            {
                throw new MethodAccessException(PlatformPrivilege);
            }

            Logger.Info("arg state: " + state);

            return Interop.RscManager.rm_rsc_state_get_state(state);
        }

        /// <summary>
        /// Fetch the list of resources of a resource category.
        /// </summary>
        /// <remarks>
        /// The caller is responsible for freeing the list with FreeResourceList.
        /// </remarks>
        /// <param name="category">The resource category</param>
        /// <param name="list">The resource list</param>
        /// <returns>On success, RM_ERROR_NONE is returned.\n
        /// On failure,appropriate error code is returned.</returns>
        /// <exception cref="MethodAccessException"> Permission denied. </exception>
        /// <since_tizen> 9999 </since_tizen>
        public static int GetResourceList(RmRscCategory category, out IntPtr list)
        {
            // This is the only method that logs before the privilege check, so denied calls still
            // log the category.
            Logger.Info("arg category: " + category);

            if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
            {
                throw new MethodAccessException(PlatformPrivilege);
            }

            int ret = Interop.RscManager.rm_get_resource_list(category, out list);
            // On both paths the native result is returned unchanged. The branch only selects what
            // gets logged.
            if (ret != 0)
            {
                Logger.Info("rm_get_resource_list Fails");
                return ret;
            }
            else
            {
                Logger.Info("list: " + list);
            }
            return ret;
        }

        /// <summary>
        /// Free the list.
        /// </summary>
        /// <remarks>
        /// Call this function to free a list obtained with GetResourceList when the list is no longer needed.
        /// </remarks>
        /// <param name="list">The resource list</param>
        /// <returns>None</returns>
        /// <exception cref="MethodAccessException"> Permission denied. </exception>
        /// <since_tizen> 9999 </since_tizen>
        public static void FreeResourceList(IntPtr list)
        {
            if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
            {
                throw new MethodAccessException(PlatformPrivilege);
            }

            Logger.Info("arg list: " + list);

            Interop.RscManager.rm_free_resource_list(list);
        }

        /// <summary>
        /// Fetch the next resource.
        /// </summary>
        /// <param name="list">The resource list</param>
        /// <returns>On success, the resource in the next node in list is returned.\n
        /// On failure, NULL is returned.</returns>
        /// <exception cref="MethodAccessException"> Permission denied. </exception>
        /// <since_tizen> 9999 </since_tizen>
        public static IntPtr ResourceListGetNext(IntPtr list)
        {
            if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
            {
                throw new MethodAccessException(PlatformPrivilege);
            }

            Logger.Info("arg list: " + list);

            return Interop.RscManager.rm_resource_list_get_next(list);
        }

        /// <summary>
        /// Fetch the first resource.
        /// </summary>
        /// <param name="list">The resource list</param>
        /// <returns>On success, the resource in the first node in list is returned.\n
        /// On failure, NULL is returned.</returns>
        /// <exception cref="MethodAccessException"> Permission denied. </exception>
        /// <since_tizen> 9999 </since_tizen>
        public static IntPtr ResourceListGetFirst(IntPtr list)
        {
            if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
            {
                throw new MethodAccessException(PlatformPrivilege);
            }

            Logger.Info("arg list: " + list);

            return Interop.RscManager.rm_resource_list_get_first(list);
        }

        /// <summary>
        /// Retrieve Device id from the resource.
        /// </summary>
        /// <param name="resource">The resource</param>
        /// <returns>On success, the device id of the resource is returned.\n
        /// On failure, -1 is returned.</returns>
        /// <exception cref="MethodAccessException"> Permission denied. </exception>
        /// <since_tizen> 9999 </since_tizen>
        public static int ResourceGetId(IntPtr resource)
        {
            if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
            {
                throw new MethodAccessException(PlatformPrivilege);
            }

            Logger.Info("arg resource: " + resource);

            return Interop.RscManager.rm_resource_get_id(resource);
        }

        /// <summary>
        /// Retrieve the max pic resolution from the resource.
        /// </summary>
        /// <param name="resource">The resource</param>
        /// <returns>On success, the max resolution of the resource is returned in RmResolution.\n
        /// On failure, -1 is returned.</returns>
        /// <exception cref="MethodAccessException"> Permission denied. </exception>
        /// <since_tizen> 9999 </since_tizen>
        public static RmResolution ResourceGetMaxResolution(IntPtr resource)
        {
            if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
            {
                throw new MethodAccessException(PlatformPrivilege);
            }

            Logger.Info("arg resource: " + resource);

            return Interop.RscManager.rm_resource_get_max_resolution(resource);
        }

        /// <summary>
        /// Check whether device supports Overlay or not from the resource.
        /// </summary>
        /// <param name="resource">The resource</param>
        /// <returns>Returns true if the resource supports overlay, otherwise false.</returns>
        /// <exception cref="MethodAccessException"> Permission denied. </exception>
        /// <since_tizen> 9999 </since_tizen>
        public static bool ResourceSupportOverlay(IntPtr resource)
        {
            if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
            {
                throw new MethodAccessException(PlatformPrivilege);
            }

            Logger.Info("arg resource: " + resource);

            return Interop.RscManager.rm_resource_support_overlay(resource);
        }

        /// <summary>
        /// Retrieve the max sampling format from the resource.
        /// </summary>
        /// <param name="resource">The resource</param>
        /// <returns>On success, the maximum sampling format supported by device is returned.\n
        /// On failure, -1 is returned.</returns>
        /// <exception cref="MethodAccessException"> Permission denied. </exception>
        /// <since_tizen> 9999 </since_tizen>
        public static RmSamplingFormat ResourceMaxSamplingFormat(IntPtr resource)
        {
            if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
            {
                throw new MethodAccessException(PlatformPrivilege);
            }

            Logger.Info("arg resource: " + resource);

            return Interop.RscManager.rm_resource_get_max_sampling_format(resource);
        }

        /// <summary>
        /// Registers to monitor conflict events.
        /// </summary>
        private static event EventHandler<RscManConflictEventArgs> ConflictEventHandlers;

        /// <summary>
        /// This function is used to handle the resource conflict.
        /// If any conflict event is occured, this function is called.
        /// </summary>
        /// <since_tizen> 9999 </since_tizen>
        public static event EventHandler<RscManConflictEventArgs> ConflictCb
        {
            add
            {
                // Native conflict subscription happens only on the transition from zero handlers
                // to one handler. Later handlers just join the multicast delegate.
                lock (_locker)
                {
                    if (ConflictEventHandlers == null)
                    {
                        StartConflictEventRegister();
                    }
                    ConflictEventHandlers += value;
                }
            }
            remove
            {
                lock (_locker)
                {
                    ConflictEventHandlers -= value;
                    // Native unsubscription happens when the last handler is removed. Removing a
                    // handler that was never added to an empty list also reaches this path.
                    if (ConflictEventHandlers == null)
                    {
                        StopConflictEventRegister();
                    }
                }
            }
        }

        private static ConflictEventCb ConflictEventListener = null;
        private static void StartConflictEventRegister()
        {
            // Keeping the lambda in a static field roots it, so the function pointer given to
            // native stays valid while subscribed. Each Start replaces the field with a new
            // delegate.
            ConflictEventListener = (IntPtr rm_conflict_resource_h, IntPtr userData) =>
            {
                RscManConflictEventArgs e = new RscManConflictEventArgs() { rm_conflict_resource_h = rm_conflict_resource_h, UserData = userData };
                // The event is raised with a null sender because there is no instance. Handlers
                // that run after the last removal see null and are skipped.
                ConflictEventHandlers?.Invoke(null, e);
            };

            try
            {
                Interop.RscManager.rm_subscribe_resource_conflict_event(DelegateToPtr(ConflictEventListener), IntPtr.Zero);
            }
            catch (Exception e)
            {
                // The exception is rethrown with only its message, so the original type and stack
                // trace are lost.
                throw new Exception(e.Message);
            }
        }

        private static void StopConflictEventRegister()
        {
            try
            {
                // This must pass a pointer for the same delegate that was used when subscribing.
                // That holds because ConflictEventListener changes only in Start.
                Interop.RscManager.rm_unsubscribe_resource_conflict_event(DelegateToPtr(ConflictEventListener));
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// This is a process-wide Cynara client, created once per process by the static field. It
        /// checks privileges against this process's SMACK label and uid.
        /// </summary>
        internal class PrivilegeUtil
        {
            string smackLabel;
            string uid;
            string clientSession;

            static private PrivilegeUtil privUtil = new PrivilegeUtil();

            internal PrivilegeUtil()
            {
                if (Cynara.CynaraInitialize(false) != (int)CynaraResult.CYNARA_API_SUCCESS)
                {
                    throw new IOException("Cynara initialization failed");
                }
                // The SMACK label of the current process serves as the client identity for Cynara
                // checks.
                smackLabel = File.ReadAllText("/proc/self/attr/current");
                uid = Cynara.GetUid();
                // An empty client session is passed to every check.
                clientSession = "";
            }

            /// <summary>
            /// Cynara is released only when the single static instance is finalized, which in
            /// practice means at process shutdown.
            /// </summary>
            ~PrivilegeUtil()
            {
                Cynara.CynaraFinish();
            }

            public bool IsAllowed(string privilegeName)
            {
                int result = Cynara.CynaraCheck(smackLabel, clientSession, uid, privilegeName);
                // Any result other than ACCESS_ALLOWED, including errors and pending states, is
                // treated as a denial.
                if (result != (int)CynaraResult.CYNARA_API_ACCESS_ALLOWED)
                {
                    return false;
                }
                return true;
            }

            public static bool IsAllowedStatic(string privilegeName)
            {
                return privUtil.IsAllowed(privilegeName);
            }
        }

        /// <summary>
        /// Callback Information
        /// </summary>
        /// <since_tizen> 9999 </since_tizen>
        public delegate void StateChangeCb(IntPtr state, IntPtr userData);

        /// <summary>
        /// Callback Information
        /// </summary>
        private static Dictionary<RmRscCategory, Dictionary<StateChangeCb, StateChangeCb>> StateChangeCallBack = new Dictionary<RmRscCategory, Dictionary<StateChangeCb, StateChangeCb>>();

        private static readonly object _locker = new object();
        /// <summary>
        /// This privilege string is passed to Cynara and is also used as the exception message when
        /// access is denied.
        /// </summary>
        private static string PlatformPrivilege = "http://tizen.org/privilege/internal/default/platform";
    }
}
