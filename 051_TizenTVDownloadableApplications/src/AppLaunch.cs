using System;
using Tizen.Applications;
using Tizen.TV.Application.Utility;

namespace Tizen.TV.DownloadableApplications
{
    /// <summary>
    ///  This apis only can use for SDK to launch ime downloadable application.
    /// </summary>
    public class AppLaunch
    {
        /// <summary>
        /// Used as the log tag for every message written by this class.
        /// </summary>
        private const string Tag = "DownloadableApplications";
        /// <summary>
        ///  the status about  downloadable application launched.
        ///  Used for receiving message between enum LanchedState and event eventlaunchstatuschanged.
        /// </summary>
        public enum LanchedState : int {
          /// <summary>
          /// Values are passed as raw ints from the native launcher, so they must not be
          /// renumbered.
          /// </summary>
          LaunchStart = 0,     /**<  tell caller module starting to launch the downloadable application */
          Launched = 1,        /**<  tell caller module the downloadable application has been created but not start */
          Showed = 2,          /**<  tell caller module the downloadable application has been launched successful */
          Resume = 3,          /**<  tell caller module the  downloadable application lifecycle change to  resume  */
          ResumeFail = 4,      /**<  tell caller module downloadable application resume fail，need to call launch again */
          Fail = 5             /**<  tell caller module downloadable application launch fail, fail reason see enum LaunchedErrCode*/
      };

        /// <summary>
        ///  the errorcode of downloadable application status fail.
        ///  Used for receiving message between enum LaunchedErrCode and event eventlaunchstatuschanged.
        /// </summary>
        public enum LaunchedErrCode : int {
           /// <summary>
           /// Codes start at 401 and map one to one onto native error values; keep them in step
           /// with the native side.
           /// </summary>
           TiemOut = 401,     /**< downloadable application launch failed because of timeout */
           SmarthubUpdating = 402,           /**<  downloadable application launch failed because of smarthub updating */
           NetWork = 403,           /**< downloadable application launch failed because of preload app download newest version by network*/
           Others = 404,     /**< downloadable application launch failed because of other reason */
           MLS = 405,        /**< downloadable application launc failed because of mls haven't load done or mls haven't support hrtv product*/
           Updating = 406,   /**< downloadable application launc failed because of app is updating*/
           NOTSupport = 407,   /**< downloadable application launc failed because of app not support now*/
           NeedUninstall = 408   /**< app need to uninstall first */
      };

        /// <summary>
        ///  status of running app.
        ///  Used for receiving message between enum AppRunningStatus and enum WASApi_AppStatus_e.
        /// </summary>
        public enum AppRunningStatus : uint {
          /// <summary>
          /// Numeric values must match the native status enum, since WASGetAppStatus writes them
          /// straight into this type.
          /// </summary>
          STOPPED = 0, /**<  webapp is stoped */
          RUNNING  = 1    /**< webapp is running */
      };

        /// <summary>
        ///  Information passed in the callback function of the downloadable application startup event.
        /// </summary>
        public class LaunchStatusChangedEventArgs
        {
          /// constructor for struct eventargs used to transfer message
          public LaunchStatusChangedEventArgs(){;}
          /// <summary>
          /// The store ID of the downloadable application whose status changed .
          /// </summary>
          public string StoreId;
          /// <summary>
          /// The status of application.
          /// </summary>
          public LanchedState State;

          /// <summary>
          /// The Error code when the status is LanchedState.Fail.
          /// </summary>
          public LaunchedErrCode Errorcode;

          /// <summary>
          /// The User Data passed by method SendLaunchRequest.
          /// </summary>
          public IntPtr UserData;
        }

        /// <summary>
        /// Delegate for the LaunchStatusChanged event.
        /// </summary>
        /// <param name="EventArgs">The LaunchStatusChangedEventArgs instance.</param>
        public delegate void LaunchStatusChangedEventHandler(LaunchStatusChangedEventArgs EventArgs);

        /// <summary>
        /// Occurs when the state of downloadable application is changed.
        /// </summary>
        public static event LaunchStatusChangedEventHandler LaunchStatusChanged;

        /// <summary>
        /// Static because the handler is shared by all instances through the static Bridge event.
        /// </summary>
        private static void LaunchEventNotify(LaunchStatusChangedEventArgs eventArgs)
        {
            Log.Info(Tag, $"StoreId = {eventArgs.StoreId} Result = {eventArgs.State}");
            // Raised on whichever thread Bridge reports on; the null check means a status change
            // with no subscriber is only logged.
            LaunchStatusChanged?.Invoke(eventArgs);
        }

        /// <summary>
        /// Bridge.Instance is a single shared object, so every AppLaunch uses the same native
        /// launch callback.
        /// </summary>
        private Bridge bridge;
        private bool AllowUse = false;
        /// <summary>
        /// Constructs the Applaunch instance.
        /// </summary>
        public AppLaunch()
        {
            bridge = Bridge.Instance;
            Log.Info(Tag, "AppLaunch in");
            // The privilege is checked once, at construction; every public method then refuses
            // with DownLoadableAppException while AllowUse is false, before any native call is
            // made.
            AllowUse = PrivilegeUtil.IsAllowedStatic("http://developer.quavilor.com/privilege/was.platform");
            // Every instance adds the same static handler to the shared Bridge event, removing it
            // first, so each status change reaches LaunchStatusChanged once however many
            // instances exist.
            Bridge.LaunchStatusChanged -= LaunchEventNotify;
            Bridge.LaunchStatusChanged += LaunchEventNotify;
        }

        /// <summary>
        /// Finalizes the Applaunch instance.
        /// </summary>
        ~AppLaunch()
        {
            Log.Info(Tag, "~AppLaunch in");
        }

        /// <summary>
        /// Launch downloadable application.
        /// </summary>
        /// <param name="launchRequest"> APPControl, key "__APP_LAUNCH_ID__" value is downloadableapp storeid, "__APP_SVC_URI__" value is downloadapp's  app_service_uri</param>
        public void SendLaunchRequest(AppControl launchRequest)
        {
            if (!AllowUse)
            {
                throw new DownLoadableAppException("Only allowed for platform level privileged app");
            }

            // ApplicationId is logged as the store id here because the same field is reported as
            // StoreId in the failure log of the overload.
            Log.Info(Tag, launchRequest.ApplicationId);
            // IntPtr.Zero is passed as the user data, so handlers see UserData == IntPtr.Zero for
            // launches started through this overload.
            SendLaunchRequest(launchRequest, IntPtr.Zero);
        }

        /// <summary>
        /// Launch downloadable application.
        /// </summary>
        /// <param name="launchRequest"> APPControl, key "__APP_LAUNCH_ID__" value is downloadableapp storeid, "__APP_SVC_URI__" value is downloadapp's  app_service_uri</param>
        /// <param name="userData">The user data value will passed to callback function LaunchStatusChanged if it had </param>
        public void SendLaunchRequest(AppControl launchRequest, IntPtr userData)
        {
            if (!AllowUse)
            {
                throw new DownLoadableAppException("Only allowed for platform level privileged app");
            }
            Log.Info(Tag, "LaunchWebApp");
            // Status updates come back through bridge.launchandler, and userData is handed on
            // unchanged in LaunchStatusChangedEventArgs.UserData, so it must stay valid until the
            // final Showed or Fail state arrives.
            int res = Interop.WASLauncherAPI.WASLaunchAppExten(launchRequest.SafeAppControlHandle, bridge.launchandler, userData);
            Log.Info(Tag, res.ToString());
            // Any nonzero result means the request never reached the launcher, so no
            // LaunchStatusChanged event should be expected for it.
            if (res != 0)
            {
                Log.Error(Tag, $"StoreId = {launchRequest.ApplicationId} call launch fail, res = {res}");
                throw new DownLoadableAppException("Send launch " + launchRequest.ApplicationId + " request to webappservice module fail, res = " + res.ToString());
            }
            Log.Info(Tag, $"StoreId = {launchRequest.ApplicationId} call launch ok");
        }

        /// <summary>
        /// Terminate launched downloadable application.
        /// </summary>
        /// <param name="id"> the storeid of downloadable application</param>
        public void TerminateApp(string id)
        {
            if (!AllowUse)
            {
                throw new DownLoadableAppException("Only allowed for platform level privileged app");
            }

            // A nonzero result is reported as "not launched"; the exception message carries the
            // raw code so other causes can still be told apart.
            int res = Interop.WASLauncherAPI.WASTerminateApp(id);
            if (res != 0)
            {
                Log.Error(Tag, $"Id = {id} is not launched,so can not terminate, res = {res}");
                throw new DownLoadableAppException(id + " app is not launched,so can not terminate, res = " + res.ToString());
            }

            Log.Info(Tag, $"Id = {id} call teminated ok");
        }

        /// <summary>
        /// Terminate and preload launched downloadable application .
        /// </summary>
        /// <param name="id"> the storeid of downloadable application</param>
        public void TerminateAppWithPreload(string id)
        {
            if (!AllowUse)
            {
                throw new DownLoadableAppException("Only allowed for platform level privileged app");
            }

            // Nonzero means the app could not be terminated with preload; the code is put into the
            // exception message.
            int res = Interop.WASLauncherAPI.WASTerminateAppWithPreload(id);
            if (res != 0)
            {
                Log.Error(Tag, $"Id = {id} is not preload,so can not terminate with preload, res = {res}");
                throw new DownLoadableAppException(id + " app is not preload,so can not terminate, res = " + res.ToString());
            }

            Log.Info(Tag, $"Id = {id} call teminated with preload ok");
        }

        public void TerminateAppByRuntitle(string runtitle)
        {
            if (!AllowUse)
            {
                throw new DownLoadableAppException("Only allowed for platform level privileged app");
            }
            // Same contract as TerminateApp, but the app is selected by run title rather than
            // store id.
            int res = Interop.WASLauncherAPI.WASTerminateAppByRuntitle(runtitle);
            if (res != 0)
            {
                Log.Error(Tag, $"runTitle = {runtitle} is not launched,so can not terminate with preload, res = {res}");
                throw new DownLoadableAppException(runtitle + " app is not launched,so can not terminate, res = " + res.ToString());
            }

            Log.Info(Tag, $"runTitle = {runtitle} call teminated with preload ok");
        }

        /// <summary>
        /// Get running status of downloadable application.
        /// </summary>
        /// <param name="id"> the storeid of downloadable application.</param>
        /// <param name="status"> the storeid status, see WASApi_AppStatus_e.</param>
        public void GetAppStatus(string id, out AppRunningStatus status)
        {
            if (!AllowUse)
            {
                throw new DownLoadableAppException("Only allowed for platform level privileged app");
            }

            // status is filled by the native call; when res is nonzero an exception is thrown, so
            // callers never read a status from a failed call.
            int res = Interop.WASLauncherAPI.WASGetAppStatus(id, out status);
            if (res != 0)
            {
                Log.Error(Tag, $"id = {id} app is not installed, res = {res}");
                throw new DownLoadableAppException(id + " app is not installed, res = " + res.ToString());
            }

            Log.Info(Tag, $"id = {id} status {status}");
        }


        /// <summary>
        /// Get windows on top of the app that are currently visible.
        /// </summary>
        /// <param name="storeid"> the storeid window on top of the app that are currently visible.</param>
        public void GetCurrentShowingApp(out string storeid)
        {
            if (!AllowUse)
            {
                throw new DownLoadableAppException("Only allowed for platform level privileged app");
            }

            IntPtr app_id;
            int res = Interop.WASLauncherAPI.WASGetCurrentShowingApp(out app_id);
            if (res != 0)
            {
                Log.Error(Tag, $"get current showing app fail, res {res}");
                throw new DownLoadableAppException("get current showing app fail, res = " + res.ToString());
            }

            // PtrToStringAuto yields null when app_id is IntPtr.Zero, so storeid can be null on
            // success and callers must allow for that.
            storeid = global::System.Runtime.InteropServices.Marshal.PtrToStringAuto(app_id);
            Log.Info(Tag, $"storeid = {storeid} is running");

            if (app_id != IntPtr.Zero)
            {
                    // The native call allocates the returned string; it is released here only
                    // after it has been copied into a managed string, and a null pointer is
                    // skipped so Free is never called on it.
                    Interop.Libc.Free(app_id);
            }
        }
    }
}
