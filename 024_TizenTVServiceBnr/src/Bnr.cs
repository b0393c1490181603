using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;
using Tizen.TV.Security.Privilege;

namespace Tizen.TV.Service.Bnr
{
    /// <summary>
    /// The Bnr class provides a functionality of event notification about bnr service end user backup and restore operation.
    /// </summary>
    /// <privilege>http://tizen.org/privilege/internal/default/platform</privilege>
    public class Bnr
    {
        /// <summary>
        /// This enumeration defines errors from Bnr.
        /// </summary> 
        public enum ErrorCode
        {
            /// <summary>
            /// Successful
            /// </summary> 
            BNR_ERROR_SUCCESS            = 0,

            /// <summary>
            /// General error
            /// </summary> 
            BNR_ERROR_ERROR              = 1,

            /// <summary>
            /// Not initialized
            /// </summary> 
            BNR_ERROR_NOT_INITIALIZED    = 2,

            /// <summary>
            /// Not supported
            /// </summary> 
            BNR_ERROR_NOT_SUPPORTED      = 3,

            /// <summary>
            /// SSO not login
            /// </summary> 
            BNR_ERROR_SSO_NOT_LOGIN      = 4,

            /// <summary>
            /// Invalid parameter
            /// </summary> 
            BNR_ERROR_INVALID_PARAMETER  = 5,

            /// <summary>
            /// Backup service unavailable
            /// </summary> 
            BNR_ERROR_BACKUP_UNAVAILABLE = 6,
            
            /// <summary>
            /// Unknown error
            /// </summary> 
            BNR_ERROR_UNKNOWN            = 7
        }


        /// <summary>
        /// This enumeration defines responses from Bnr service.
        /// </summary> 
        public enum ResponseCode
        {
            /// <summary>
            /// Default value
            /// </summary> 
            BNR_RSP_NONE                    = 0,

            /// <summary>
            /// Done backup with success
            /// </summary> 
            BNR_RSP_DONE_BACKUP             = 101,

            /// <summary>
            /// Done restore with success
            /// </summary> 
            BNR_RSP_DONE_RESTORE            = 102,

            /// <summary>
            /// Done list devices with success
            /// </summary> 
            BNR_RSP_DONE_LIST_DEVICES       = 103,

            /// <summary>
            /// Done delete devices with success
            /// </summary> 
            BNR_RSP_DONE_DELETE_DEVICE      = 104,

            /// <summary>
            /// General error
            /// </summary> 
            BNR_RSP_ERROR_GENERAL           = 500,

            /// <summary>
            /// SSO Not login
            /// </summary> 
            BNR_RSP_ERROR_SSO_NOT_LOGIN     = 501,

            /// <summary>
            /// Invalid parameter
            /// </summary> 
            BNR_RSP_ERROR_INVALID_PARAMETER = 502,

            /// <summary>
            /// Operation time out
            /// </summary> 
            BNR_RSP_ERROR_TIMEOUT           = 503,

            /// <summary>
            /// Duplicated request
            /// </summary> 
            BNR_RSP_ERROR_DUPLICATED        = 504
        }
        
        /// <summary>
        /// This structure defines Bnr response data.
        /// </summary> 
        [Description("@So:libcapi-convergence-bnr.so@Function : get_size_of_bnr_resp_data_s")]
        [StructLayout(LayoutKind.Sequential)]
        public struct ResponseData
        {
            /// <summary>
            /// Json string
            /// </summary> 
            public string jsonrsp;

            /// <summary>
            /// File path
            /// </summary> 
            public string filepath;
        }

        /// <summary>
        /// This enumeration defines service trigger codes.
        /// </summary> 
        public enum TriggerCode
        {
            /// <summary>
            /// Default trigger value
            /// </summary> 
            BNR_TRG_NONE    = 0,

            /// <summary>
            /// Operation starts as Backup task
            /// </summary> 
            BNR_TRG_BACKUP  = 1,

            /// <summary>
            /// Operation starts as Restore task
            /// </summary> 
            BNR_TRG_RESTORE = 2
        }


        /// <summary>
        /// Response Callback delegate
        /// </summary>
        /// <param name="response">Bnr response</param>
        /// <param name="respdata">Response data</param>
        /// <param name="userdata">Userdata</param>
        public delegate void ResponseCallback(ResponseCode response, ref ResponseData respdata, IntPtr userdata);
        /// <summary>
        /// Trigger Callback delegate
        /// </summary>
        /// <param name="trigger">Bnr trigger</param>
        public delegate void TriggerCallback(TriggerCode trigger);

        /// <summary>
        /// This initializer runs on first use of Bnr. Any exception from the inspector constructor,
        /// such as a failed read of the process label file, then surfaces as
        /// TypeInitializationException on every later use of the class.
        /// </summary>
        private static PrivilegeInspector Inspector = new PrivilegeInspector();
        private static ResponseCallback RefResponseCallback = null;
        private static TriggerCallback RefTriggerCallback = null;
        /// <summary>
        /// These static slots hold one response subscription and one trigger subscription at a
        /// time, and a later Subscribe call overwrites them. The wrapper delegates stay referenced
        /// here so the garbage collector does not reclaim them while native code can still call the
        /// function pointer.
        /// </summary>
        private static Interop.BnrApi.BNRCB_fn RefBnrCallback = null;
        private static Interop.BnrApi.BNRTRGCB_fn RefBnrTriggerCallback = null;

        /// <summary>
        /// Bnr callback in object class
        /// </summary>
        /// <param name="response"></param>
        /// <param name="respdata"></param>
        /// <param name="userdata"></param>
        /// <feature>http://tizen.org/feature/tv.convergence_service</feature>
        private static void BnrCallback(ResponseCode response, IntPtr respdata, IntPtr userdata)
        {
            // A native callback can arrive before SubscribeResponse stores the client callback or
            // after UnsubscribeResponse clears it. In that case it is dropped with a log instead
            // of throwing back into native code.
            if (RefResponseCallback == null)
            {
                Log.Error(Tag, "Unexpected Error :: Callback is not registered. Abort.");
                return;
            }

            // respdata points at a native struct whose layout must match ResponseData field for
            // field. PtrToStructure builds a managed copy, so changes the client makes through the
            // ref parameter do not reach native memory.
            var data = (ResponseData)Marshal.PtrToStructure(respdata, typeof(ResponseData));

            Log.Info(Tag, ">>> CSAPI callback called.");
            RefResponseCallback(response, ref data, userdata);
        }

        /// <summary>
        /// Bnr trigger callback in object class
        /// </summary>
        /// <param name="trigger"></param>
        /// <param name="userdata"></param>
        /// <feature>http://tizen.org/feature/tv.convergence_service</feature>
        private static void BnrTriggerCallback(TriggerCode trigger, IntPtr userdata)
        {
            // Same early or late delivery rule as BnrCallback. userdata from native code is not
            // forwarded, so the client sees only the trigger.
            if (RefTriggerCallback == null)
            {
                Log.Error(Tag, "Unexpected Error :: Callback is not registered. Abort.");
                return;
            }

            Log.Info(Tag, ">>> CSAPI trigger callback called.");
            RefTriggerCallback(trigger);
        }

        /// <summary>
        /// Bnr Initialization API
        /// This method initialize bnr service instance
        /// </summary>
        /// <param name="cid"></param>
        /// <param name="appname"></param>
        /// <returns>Error code</returns>
        /// <since_tizen> 8 </since_tizen>
        /// <privlevel>platform</privlevel> 
        /// <privilege>http://tizen.org/privilege/internal/default/platform</privilege>
        /// <feature>http://tizen.org/feature/tv.convergence_service</feature>
        public static ErrorCode Initialize(string cid, string appname)
        {
            // Check throws MethodAccessException when the caller lacks the platform privilege, so
            // this method and every public method below stop here before the native library.
            Inspector.Check(PrivilegePlatform);
            Log.Info(Tag, "Initialize is invoked!");

            var errCode = Interop.BnrApi.bnr_init(cid, appname);
            // The native status comes back pointer-sized. On 64-bit, ToInt32 throws
            // OverflowException if it does not fit in an int, and the cast does not check that the
            // value is a defined ErrorCode member.
            return (ErrorCode)errCode.ToInt32();
        }

        /// <summary>
        /// Bnr Deinitialization API
        /// This method finalize bnr service instance
        /// </summary>
        /// <param name="cid"></param>
        /// <returns>Error code</returns>
        /// <since_tizen> 8 </since_tizen>
        /// <privlevel>platform</privlevel> 
        /// <privilege>http://tizen.org/privilege/internal/default/platform</privilege>
        /// <feature>http://tizen.org/feature/tv.convergence_service</feature>
        public static ErrorCode Finalize(string cid)
        {
            Inspector.Check(PrivilegePlatform);
            Log.Info(Tag, "Finalize is invoked!");

            var errCode = Interop.BnrApi.bnr_deinit(cid);
            return (ErrorCode)errCode.ToInt32();
        }

        /// <summary>
        /// Bnr Api Backup user data
        /// This method takes care of eventual data to be device specific or global
        /// </summary>
        /// <param name="cid"></param>
        /// <param name="jsonschema"></param>
        /// <param name="filepath"></param>
        /// <returns>Error code</returns>
        /// <since_tizen> 8 </since_tizen>
        /// <privlevel>platform</privlevel> 
        /// <privilege>http://tizen.org/privilege/internal/default/platform</privilege>
        /// <feature>http://tizen.org/feature/tv.convergence_service</feature>
        public static ErrorCode Backup(string cid, string jsonschema, string filepath)
        {
            // The privilege check runs before the null test, so a caller without the privilege
            // gets MethodAccessException even for a null schema.
            Inspector.Check(PrivilegePlatform);
            Log.Info(Tag, "Backup is invoked!");

            // Only jsonschema is checked. cid and filepath are passed to native code as given,
            // including null.
            if (jsonschema == null)
            {
                throw new ArgumentException("Input value is null");
            }

            var errCode = Interop.BnrApi.bnr_backup(cid, jsonschema, filepath);
            return (ErrorCode)errCode.ToInt32();
        }

        /// <summary>
        /// Bnr Api Restore user data
        /// </summary>
        /// <param name="cid"></param>
        /// <param name="folderpath"></param>
        /// <returns>Error code</returns>
        /// <since_tizen> 8 </since_tizen>
        /// <privlevel>platform</privlevel> 
        /// <privilege>http://tizen.org/privilege/internal/default/platform</privilege>
        /// <feature>http://tizen.org/feature/tv.convergence_service</feature>
        public static ErrorCode Restore(string cid, string folderpath)
        {
            Inspector.Check(PrivilegePlatform);
            Log.Info(Tag, "Restore is invoked!");

            var errCode = Interop.BnrApi.bnr_restore(cid, folderpath);
            return (ErrorCode)errCode.ToInt32();
        }

        /// <summary>
        /// Report success to bnr service.
        /// </summary>
        /// <param name="cid"></param>
        /// <returns>Error code</returns>
        /// <since_tizen> 8 </since_tizen>
        /// <privlevel>platform</privlevel> 
        /// <privilege>http://tizen.org/privilege/internal/default/platform</privilege>
        /// <feature>http://tizen.org/feature/tv.convergence_service</feature>
        public static ErrorCode ReportSuccess(string cid)
        {
            Inspector.Check(PrivilegePlatform);
            Log.Info(Tag, "ReportSuccess is invoked!");

            var errCode = Interop.BnrApi.bnr_report_success(cid);
            return (ErrorCode)errCode.ToInt32();
        }

        /// <summary>
        /// Report failure to bnr service.
        /// </summary>
        /// <param name="cid"></param>
        /// <returns>Error code</returns>
        /// <since_tizen> 8 </since_tizen>
        /// <privlevel>platform</privlevel> 
        /// <privilege>http://tizen.org/privilege/internal/default/platform</privilege>
        /// <feature>http://tizen.org/feature/tv.convergence_service</feature>
        public static ErrorCode ReportFailure(string cid)
        {
            Inspector.Check(PrivilegePlatform);
            Log.Info(Tag, "ReportFailure is invoked!");

            var errCode = Interop.BnrApi.bnr_report_failure(cid);
            return (ErrorCode)errCode.ToInt32();
        }

        /// <summary>
        /// Bnr response callback
        /// This method registers a client callback function to monitor Bnr response
        /// </summary>
        /// <param name="cid"></param>
        /// <param name="callback"></param>
        /// <param name="userdata"></param>
        /// <param name="handler"></param>
        /// <returns>Error code</returns>
        /// <since_tizen> 9 </since_tizen>
        /// <privlevel>platform</privlevel> 
        /// <privilege>http://tizen.org/privilege/internal/default/platform</privilege>
        /// <feature>http://tizen.org/feature/tv.convergence_service</feature>
        public static ErrorCode SubscribeResponse(string cid, ResponseCallback callback, IntPtr userdata, ref int handler)
        {
            Inspector.Check(PrivilegePlatform);
            // A new wrapper delegate is created on every call and replaces the one kept alive for
            // any earlier subscription.
            RefBnrCallback = new Interop.BnrApi.BNRCB_fn(BnrCallback);

            // handler is written by native code through ref and is logged whatever errCode
            // reports.
            var errCode = Interop.BnrApi.bnr_callback_register(cid, RefBnrCallback, userdata, ref handler);
            Log.Info(Tag, "SubscribeResponse is invoked! -> " + handler.ToString());

            // The client callback is stored only after registration returns, so a response
            // delivered during registration is dropped by BnrCallback.
            RefResponseCallback = callback;
            return (ErrorCode)errCode.ToInt32();
        }

        /// <summary>
        /// Bnr response callback
        /// This method removes the client callback function to monitor Bnr response
        /// </summary>
        /// <param name="handler"></param>
        /// <returns>Error code</returns>
        /// <since_tizen> 9 </since_tizen>
        /// <privlevel>platform</privlevel> 
        /// <privilege>http://tizen.org/privilege/internal/default/platform</privilege>
        /// <feature>http://tizen.org/feature/tv.convergence_service</feature>
        public static ErrorCode UnsubscribeResponse(int handler)
        {
            Inspector.Check(PrivilegePlatform);

            Log.Info(Tag, "UnsubscribeResponse is invoked! -> " + handler.ToString());

            // Deregister before clearing the references. Dropping the delegate first would let it
            // be collected while native code may still invoke it.
            var errCode = Interop.BnrApi.bnr_callback_deregister(handler);

            // Both slots are cleared whatever errCode says and whichever handler was passed. This
            // ends managed delivery for any response subscription, not only the one named by
            // handler.
            RefResponseCallback = null;
            RefBnrCallback = null;

            return (ErrorCode)errCode.ToInt32();
        }

        /// <summary>
        /// Bnr trigger callback
        /// This method registers a client callback function any Backup or Restore operation
        /// </summary>
        /// <param name="cid"></param>
        /// <param name="callback"></param>
        /// <param name="userdata"></param>
        /// <param name="handler"></param>
        /// <returns>Error code</returns>
        /// <since_tizen> 8 </since_tizen>
        /// <privlevel>platform</privlevel> 
        /// <privilege>http://tizen.org/privilege/internal/default/platform</privilege>
        /// <feature>http://tizen.org/feature/tv.convergence_service</feature>
        public static ErrorCode SubscribeTrigger(string cid, TriggerCallback callback, IntPtr userdata, ref int handler)
        {
            Inspector.Check(PrivilegePlatform);
            // A new wrapper delegate is created on every call and replaces the one kept alive for
            // any earlier trigger subscription.
            RefBnrTriggerCallback = new Interop.BnrApi.BNRTRGCB_fn(BnrTriggerCallback);

            var errCode = Interop.BnrApi.bnr_trigger_callback_register(cid, RefBnrTriggerCallback, userdata, ref handler);
            Log.Info(Tag, "SubscribeTrigger is invoked! -> " + handler.ToString());

            // The client callback is stored only after registration returns, so a trigger
            // delivered during registration is dropped by BnrTriggerCallback.
            RefTriggerCallback = callback;
            return (ErrorCode)errCode.ToInt32();
        }

        /// <summary>
        /// Bnr trigger callback
        /// This method removes the client callback function to any Backup or Restore operation
        /// </summary>
        /// <param name="handler"></param>
        /// <returns>Error code</returns>
        /// <since_tizen> 8 </since_tizen>
        /// <privlevel>platform</privlevel> 
        /// <privilege>http://tizen.org/privilege/internal/default/platform</privilege>
        /// <feature>http://tizen.org/feature/tv.convergence_service</feature>
        public static ErrorCode UnsubscribeTrigger(int handler)
        {
            Inspector.Check(PrivilegePlatform);

            Log.Info(Tag, "UnsubscribeTrigger is invoked! -> " + handler.ToString());

            // Same ordering rule as UnsubscribeResponse: native deregistration first, then release
            // of the delegate references.
            var errCode = Interop.BnrApi.bnr_trigger_callback_deregister(handler);

            RefTriggerCallback = null;
            RefBnrTriggerCallback = null;

            return (ErrorCode)errCode.ToInt32();
        }

        private const string Tag = "BNR_CS";
        /// <summary>
        /// This privilege string is passed to Check, which asks Cynara for it.
        /// </summary>
        private const string PrivilegePlatform = "http://tizen.org/privilege/internal/default/platform";

        /// <summary>
        /// PrivilegeInspector class
        /// </summary>        
        private class PrivilegeInspector
        {
            private const string Tag = "BNR_CS_INSPECTOR";
            private string smackLabel;
            private string uid;
            private string clientSession;
            private bool OnInitialized;

            /// <summary>
            /// OnInitialized starts false and becomes true only at the end of Initialize. An
            /// exception there leaves it false and escapes the constructor.
            /// </summary>
            public PrivilegeInspector()
            {
                OnInitialized = false;
                Initialize();
            }

            public void Initialize()
            {
                // A Cynara initialization failure is only logged. Initialize continues and still
                // marks itself initialized.
                if (Cynara.CynaraInitialize(false) != 0)
                {
                    Log.Error(Tag, "Failed to initialize cynara structre");
                }

                // Reads the process security label. If the file cannot be read, File.ReadAllText
                // throws and the exception propagates out of the constructor.
                smackLabel = File.ReadAllText("/proc/self/attr/current");
                uid = Cynara.GetUid();
                clientSession = "";

                OnInitialized = true;
                Log.Info(Tag, "Consturtor Insepctor");
            }

            public void Release()
            {
                // The flag is cleared before CynaraFinish, so it is already false even if that
                // call throws.
                OnInitialized = false;

                Cynara.CynaraFinish();
            }

            public void Check(string privilegeUrl)
            {
                // Cynara is asked whether this process (its label and uid) holds the privilege.
                if (Cynara.CynaraCheck(smackLabel, clientSession, uid, privilegeUrl) != (int)CynaraResult.CYNARA_API_ACCESS_ALLOWED)
                {
                    throw new MethodAccessException(privilegeUrl);
                }
            }
        }
    }

#pragma warning restore CS0169, CS3021, IDE1006
    internal static class Interop
    {
        internal static class BnrApi
        {
            /// <summary>
            /// The library is loaded on the first call to any import here. A missing library
            /// therefore shows up as DllNotFoundException at that call, not at startup.
            /// </summary>
            private const string LibPath = "/usr/lib/libcapi-convergence-bnr.so";

            /// <summary>
            /// Each import returns the native status as IntPtr, which callers convert with ToInt32.
            /// String arguments use default marshalling.
            /// </summary>
            [DllImport(LibPath, EntryPoint = "bnr_init")]
            internal static extern IntPtr bnr_init(string cid, string appname);

            [DllImport(LibPath, EntryPoint = "bnr_deinit")]
            internal static extern IntPtr bnr_deinit(string cid);

            [DllImport(LibPath, EntryPoint = "bnr_backup")]
            internal static extern IntPtr bnr_backup(string cid, string jsonschema, string filepath);

            [DllImport(LibPath, EntryPoint = "bnr_restore")]
            internal static extern IntPtr bnr_restore(string cid, string folderpath);

            [DllImport(LibPath, EntryPoint = "bnr_report_success")]
            internal static extern IntPtr bnr_report_success(string cid);

            [DllImport(LibPath, EntryPoint = "bnr_report_failure")]
            internal static extern IntPtr bnr_report_failure(string cid);

            /// <summary>
            /// handler is in/out. Native code writes the subscription id that must later be passed
            /// to bnr_callback_deregister.
            /// </summary>
            [DllImport(LibPath, EntryPoint = "bnr_callback_register")]
            internal static extern IntPtr bnr_callback_register(string cid, BNRCB_fn fn, IntPtr userdata, ref int handler);

            [DllImport(LibPath, EntryPoint = "bnr_callback_deregister")]
            internal static extern IntPtr bnr_callback_deregister(int handler);

            /// <summary>
            /// handler is in/out. Native code writes the id that must later be passed to
            /// bnr_trigger_callback_deregister.
            /// </summary>
            [DllImport(LibPath, EntryPoint = "bnr_trigger_callback_register")]
            internal static extern IntPtr bnr_trigger_callback_register(string cid, BNRTRGCB_fn fn, IntPtr userdata, ref int handler);

            [DllImport(LibPath, EntryPoint = "bnr_trigger_callback_deregister")]
            internal static extern IntPtr bnr_trigger_callback_deregister(int handler);

            /// <summary>
            /// These signatures must match the native callback types. BNRCB_fn takes respdata as a
            /// raw pointer so BnrCallback can marshal it explicitly.
            /// </summary>
            public delegate void BNRCB_fn(Bnr.ResponseCode response, IntPtr respdata, IntPtr userdata);
            /// <summary>
            /// Trigger callbacks also receive userdata, which BnrTriggerCallback does not pass on.
            /// </summary>
            public delegate void BNRTRGCB_fn(Bnr.TriggerCode trigger, IntPtr userdata);
        }
    }
}
