/*
 * Registers and unregisters managed callbacks for three native PVR notification channels: signals,
 * PVR results, and results sent to other apps. Each register method stores the delegate in its
 * static dictionary under a shared lock. It then converts the delegate to a native function
 * pointer with Marshal.GetFunctionPointerForDelegate and passes that pointer with the caller's
 * userData to the native register call. Each unregister method removes the delegate and passes a
 * pointer for it to the native unregister call. The dictionaries keep registered delegates
 * reachable, so their function pointers stay valid for native code.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Tizen.TV.System.Config;
using Tizen.TV.Broadcast.Pvr.Types;

namespace Tizen.TV.Broadcast.Pvr
{
    public class RegisterAPI
    {
        private static RegisterAPI instance = null;
        /// <summary>
        /// One lock guards both singleton creation and all three callback dictionaries.
        /// </summary>
        private static readonly object _locker = new object();
        /// <summary>
        /// The register methods are static, but this flag is set only when GetInstance constructs
        /// the singleton; until then it keeps its initial true.
        /// </summary>
        private static bool isSupportPVR = true;

        /// <summary>
        /// Keyed by the delegate itself; delegate equality compares target and method, so
        /// registering an equal delegate twice overwrites one entry rather than adding a second.
        /// </summary>
        static Dictionary<PvrServiceSignalCb, PvrServiceSignalCb> mySignalCallback
                = new Dictionary<PvrServiceSignalCb, PvrServiceSignalCb>();

        /// <summary>
        /// Holds registered PVR result callbacks under the same keying rule as the signal
        /// dictionary.
        /// </summary>
        static Dictionary<PvrServiceResultCb, PvrServiceResultCb> myResultCallback
                = new Dictionary<PvrServiceResultCb, PvrServiceResultCb>();

        /// <summary>
        /// Holds registered callbacks for results sent to other apps, keyed by the delegate in the
        /// same way.
        /// </summary>
        static Dictionary<PvrResultThirdPartCb, PvrResultThirdPartCb> myResultThirdCallback
                = new Dictionary<PvrResultThirdPartCb, PvrResultThirdPartCb>();

        private RegisterAPI()
        {
            isSupportPVR = PrivilegeChecker.IsSupported();

            if (!PrivilegeChecker.IsAllowed("http://tizen.org/privilege/internal/default/platform"))
            {
                throw new MethodAccessException("http://tizen.org/privilege/internal/default/platform");
            }
        }

        public static RegisterAPI GetInstance()
        {
            Interop.Logger.Fatal("RegisterAPI GetInstance");
            // Double-checked locking on the same lock the callback methods use.
            if (instance == null)
            {
                lock (_locker)
                {
                    if (instance == null)
                    {
                        instance = new RegisterAPI();
                        return instance;
                    }
                }
            }

            return instance;
        }

        public static int RegisterSignalCb(PvrServiceSignalCb func, IntPtr userData)
        {
            if (isSupportPVR)
            {
                Interop.Logger.Fatal("Csharpside RegisterSignalCb PvrServiceSignal");

                lock (_locker)
                {
                    try
                    {
                        // The indexer overwrites an existing key instead of throwing, so a
                        // repeated registration still reaches the native register call below.
                        mySignalCallback[func] = func;
                        Interop.Logger.Fatal("Csharpside RegisterSignalCb");
                    }
                    catch (ArgumentException)
                    {
                        Interop.Logger.Fatal("callback was already registered with same key");
                        return 0;
                    }

                    // The pointer is taken after the delegate is stored, so the delegate is
                    // already reachable from the dictionary when native code receives the pointer.
                    IntPtr funcOutPtr = Marshal.GetFunctionPointerForDelegate(func);

                    // userData is handed to native code untouched; its meaning is between the
                    // caller and the callback.
                    IntPtr userDataOutPtr = userData;

                    int ret = PvrServiceCTypeAPI.Internal.svc_pvr_register_signal_cb(funcOutPtr, userDataOutPtr);

                    Interop.Logger.Fatal("Csharpside svc_pvr_register_signal_cb end");
                    return ret;
                }
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        public static int UnregisterSignalCb(PvrServiceSignalCb func)
        {
            if (isSupportPVR)
            {
                Interop.Logger.Fatal("Csharpside UnregisterSignalCb PvrServiceSignal");

                lock (_locker)
                {
                    try
                    {
                        // Remove returns false for an unknown delegate rather than throwing, so
                        // the native unregister call still runs.
                        mySignalCallback.Remove(func);
                        Interop.Logger.Fatal("Csharpside UnregisterSignalCb");
                    }
                    catch (ArgumentException)
                    {
                        Interop.Logger.Fatal("callback was not registered with this key");
                        return 0;
                    }

                    // A function pointer for the same delegate is obtained again and passed to
                    // native code without userData.
                    IntPtr ptr = Marshal.GetFunctionPointerForDelegate(func);

                    int ret = PvrServiceCTypeAPI.Internal.svc_pvr_unregister_signal_cb(ptr);

                    return ret;
                }
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        public static int RegisterPvrResultCb(PvrServiceResultCb func, IntPtr userData)
        {
            if (isSupportPVR)
            {
                Interop.Logger.Fatal("Csharpside RegisterPvrResultCb PsToPvrAppCb");

                lock (_locker)
                {
                    try
                    {
                        // Same overwrite-on-duplicate behaviour as the signal registration.
                        myResultCallback[func] = func;
                        Interop.Logger.Fatal("Csharpside RegisterPvrResultCb");
                    }
                    catch (ArgumentException)
                    {
                        Interop.Logger.Fatal("callback was already registered with same key");
                        return 0;
                    }

                    IntPtr funcOutPtr = Marshal.GetFunctionPointerForDelegate(func);

                    IntPtr userDataOutPtr = userData;

                    // Registers the pointer and userData with the native PVR result channel.
                    int ret = PvrServiceCTypeAPI.Internal.svc_pvr_register_result_pvr_cb(funcOutPtr, userDataOutPtr);

                    return ret;
                }
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        public static int UnRegisterPvrResultCb(PvrServiceResultCb func)
        {
            if (isSupportPVR)
            {
                Interop.Logger.Fatal("Csharpside UnRegisterPvrResultCb PvrServiceSignal");

                lock (_locker)
                {
                    try
                    {
                        // Removal of an unknown delegate is a no-op, so the native unregister
                        // below always runs.
                        myResultCallback.Remove(func);
                        Interop.Logger.Fatal("Csharpside UnRegisterPvrResultCb");
                    }
                    catch (ArgumentException)
                    {
                        Interop.Logger.Fatal("callback was not registered with this key");
                        return 0;
                    }


                    IntPtr ptr = Marshal.GetFunctionPointerForDelegate(func);

                    int ret = PvrServiceCTypeAPI.Internal.svc_pvr_unregister_result_pvr_cb(ptr);

                    return ret;
                }
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        public static int RegisterToOtherAppCb(PvrResultThirdPartCb func, IntPtr userData)
        {
            if (isSupportPVR)
            {
                Interop.Logger.Fatal("Csharpside RegisterToOtherAppCb PsToPvrAppCb");

                lock (_locker)
                {
                    try
                    {
                        // Stores the delegate in the dictionary for the other-apps channel before
                        // its pointer is taken.
                        myResultThirdCallback[func] = func;
                        Interop.Logger.Fatal("Csharpside RegisterToOtherAppCb");
                    }
                    catch (ArgumentException)
                    {
                        Interop.Logger.Fatal("callback was already registered with same key");
                        return 0;
                    }

                    IntPtr funcOutPtr = Marshal.GetFunctionPointerForDelegate(func);

                    IntPtr userDataOutPtr = userData;

                    // Registers the pointer and userData with the native channel for results sent
                    // to other apps.
                    int ret = PvrServiceCTypeAPI.Internal.svc_pvr_register_to_other_apps_cb(funcOutPtr, userDataOutPtr);

                    return ret;
                }
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        public static int UnRegisterToOtherAppCb(PvrResultThirdPartCb func)
        {
            if (isSupportPVR)
            {
                Interop.Logger.Fatal("Csharpside UnRegisterToOtherAppCb PvrServiceSignal");

                lock (_locker)
                {
                    try
                    {
                        // Removes the delegate from the other-apps dictionary; an unknown delegate
                        // leaves it unchanged.
                        myResultThirdCallback.Remove(func);
                        Interop.Logger.Fatal("Csharpside UnRegisterToOtherAppCb");
                    }
                    catch (ArgumentException)
                    {
                        Interop.Logger.Fatal("callback was not registered with this key");
                        return 0;
                    }

                    IntPtr ptr = Marshal.GetFunctionPointerForDelegate(func);

                    // Unregisters the pointer from the native other-apps channel and returns the
                    // native status code.
                    int ret = PvrServiceCTypeAPI.Internal.svc_pvr_unregister_to_other_apps_cb(ptr);

                    return ret;
                }
            }
            else
            {
                throw new NotImplementedException();
            }
        }
    }
}
