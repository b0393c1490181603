using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Tizen.TV.Application.Utility;
using Tizen.Applications;

namespace Tizen.TV.DownloadableApplications
{
    /// <summary>
    /// Provides the ways to install, uninstall, update, and auto-update the applications through the webappservice module.
    /// </summary>
    public class AppManager
    {
        private const string Tag = "DownloadableApplications";                 /**< Log tag for DownloadableApplications */
        private Bridge bridge;
        private static readonly object _locker = new object();
        private AppDB appDB;
        /// <summary>
        /// Set only once, in the constructor; each public call that checks it throws when it is
        /// false.
        /// </summary>
        private bool AllowUse = false;         /**< Allow use this api or not */
        /// <summary>
        /// Creates an AppManager instance
        /// </summary>
        public AppManager()
        {
            bridge = Bridge.Instance;
            appDB = new AppDB();
            // The privilege is checked once, at construction, and cached; every public call that
            // tests AllowUse throws DownLoadableAppException when it is false, before touching the
            // native service.
            AllowUse = PrivilegeUtil.IsAllowedStatic("http://developer.quavilor.com/privilege/was.platform");

            // Each instance subscribes to the shared bridge, so every AppManager created gets its
            // own copy of each sync and auto-update event, and those subscriptions are never
            // removed.
            bridge.SyncResultNotify += (object obj, SyncResultEventArgs eventArgs) =>
            {
                Log.Info(Tag, string.Format("Result = {0}", eventArgs.Result));
                SyncResultNotify?.Invoke(obj, eventArgs);
            };
            bridge.SyncListNotify += (object obj, MgrListEventArgs eventArgs) =>
            {
                Log.Info(Tag, string.Format("SyncListNotify Count {0}", eventArgs.Count));
                SyncListNotify?.Invoke(obj, eventArgs);
            };
            bridge.AutoUpdateResultNotify += (object obj, AutoUpdateResultEventArgs eventArgs) =>
            {
                Log.Info(Tag, string.Format("Result = {0}", eventArgs.Result));
                AutoUpdateResultNotify?.Invoke(obj, eventArgs);
            };
            bridge.AutoUpdateListNotify += (object obj, MgrListEventArgs eventArgs) =>
            {
                Log.Info(Tag, string.Format("AutoUpdateListNotify Count {0}", eventArgs.Count));
                AutoUpdateListNotify?.Invoke(obj, eventArgs);
            };
        }


        // Interface definition for SyncEvent
        public delegate void SyncEventHandler(object sender, SyncResultEventArgs EventArgs);
        // Interface definition for SyncListEvent
        public delegate void SyncListEventHandler(object sender, MgrListEventArgs EventArgs);
        // Interface definition for AutoUpdate
        public delegate void AutoUpdateEventHandler(object sender, AutoUpdateResultEventArgs EventArgs);
        // Interface definition for AutoUpdateListEvent
        public delegate void AutoUpdateListEventHandler(object sender, MgrListEventArgs EventArgs);

        /// <summary>
        /// Event notification will be provided for querying web application store synchronization result.
        /// EventArgss SyncResultEventArgs
        /// </summary>
        public event SyncEventHandler SyncResultNotify;

        /// <summary>
        /// Event notification will be provided for querying web application store synchronization list.
        /// EventArgss MgrListEventArgs
        /// </summary>
        public event SyncListEventHandler SyncListNotify;


        /// <summary>
        /// Event notification will be provided for querying auto-update results.
        /// EventArgss AutoUpdateResultEventArgs
        /// </summary>
        public event AutoUpdateEventHandler AutoUpdateResultNotify;


        /// <summary>
        /// Event notification will be provided for querying auto-update list.
        /// EventArgss MgrListEventArgs
        /// </summary>
        public event AutoUpdateListEventHandler AutoUpdateListNotify;


        /// <summary>
        /// Provides the EventArgs for the Synchronization event
        /// </summary>
        public class SyncResultEventArgs : EventArgs
        {
            /// <summary>
            /// Web Application store id
            /// </summary>
            public string StoreId;

            /// <summary>
            /// Installation Progress value
            /// </summary>
            public int Progress;

            /// <summary>
            /// Synchronization result
            /// </summary>
            public SyncResult Result;

            /// <summary>
            /// Error code for synchronization
            /// </summary>
            public ErrorCodeEnum ErrorCode;

            /// <summary>
            /// User provided data to be passed at event
            /// </summary>
            public IntPtr UserData;
        }

        /// <summary>
        /// Synchronization result
        /// </summary>
        public enum SyncResult : int
        {
            /**
             * @brief Sync success
             */
            SyncSuccess,

            /**
             * @brief Installation of the required app(s) started
             */
            SyncInstallStart,

            /**
             * @brief Downloading of the required app(s) is progressing
             */
            SyncDownloadProgress,

            /**
             * @brief Downloading of the required app(s) is completed
             */
            SyncDownloadSuccess,

            /**
             * @brief Downloading of the required app(s) is failed
             */
            SyncDownloadFail,

            /**
             * @brief Downloading of the required app(s) is canceled
             */
            SyncDownloadCancel,

            /**
             * @brief Installation of the required app(s) is progressing
             */
            SyncInstallProgress,

            /**
             * @brief Installation of the required app(s) is completed
             */
            SyncInstallSuccess,

            /**
             * @brief Installation of the required app(s) is failed
             */
            SyncInstallFail,

            /**
             * @brief Uninstallation of the pre-installed apps are started
             */
            SyncUnInstallStart,

            /**
             * @brief Uninstallation of the pre-installed apps is progressing
             */
            SyncUnInstallProgress,

            /**
             * @brief Uninstallation of the pre-installed apps are Success
             */
            SyncUnInstallSuccess,

            /**
             * @brief Uninstallation of the pre-installed apps was failed
             */
            SyncUnInstallFail,

            /**
             * @brief Uninstallation of the pre-installed apps are success
             */
            SyncUninstallComplete,

            /**
             * @brief installation of the required app(s) is completed
             */
            SyncInstallComplete,

            /**
             * @brief Sync failed
             */
            SyncFail
        }

        /// <summary>
        /// Provides the EventArgs for the MgrListEvent event
        /// </summary>
        public class MgrListEventArgs : EventArgs
        {
            /// <summary>
            /// User provided data to be passed at event
            /// </summary>
            public IntPtr UserData;

            /// <summary>
            /// Installed App List
            /// </summary>
            public List<MgrAppInfo> AppsList;

            /// <summary>
            /// List Count,reserved field.
            /// </summary>
            public uint Count;
        }

        /// <summary>
        /// Synchronize the web activation code registered to the Quavilor account with all installed applications.
        /// Only allowed for platform level privileged app
        /// </summary>
        /// <param name="usedata">
        /// User provided data to be passed at call back event
        /// </param>
        /// <exception cref="DownLoadableAppException">Thrown when webappservice module failed.</exception>
        public void AppSync(IntPtr usedata)
        {
            if (false == AllowUse)
            {
                throw new DownLoadableAppException("Only allowed for platform level privileged app");
            }

            Log.Info(Tag, "Start to AppSync");

            // Sync list and result events come back through the bridge's shared handlers; the
            // constructor forwards them to SyncListNotify and SyncResultNotify on this instance.
            int res = Interop.WASManagerAPI.WASAppSync_0(bridge.synclisthandler, bridge.syncResulthandler, usedata);

            if (res != 0)
            {
                Log.Error(Tag, string.Format("Call appSync fail, res {0}", res));

                // A failed start is reported through the same sync result handler with error 400,
                // which matches ErrSyncReturnFalse, so SyncResultNotify subscribers also see
                // failures that never reached the service and the method itself never throws for
                // them.
                bridge.syncResulthandler("", Interop.CallBackType.WAS_EVENT_APP_SYNC_FAILED, 0,
                    400, usedata);
            }
            else
            {
                Log.Info(Tag, "Call appSync successfully");
            }
        }

        // Interface definition for install and uninstall
        public delegate void InstallEventHandler(string storeId, CallBackEventType type, int progress, ErrorCodeEnum errorcode, IntPtr userData);

        /// <summary>
        /// Requests installing a web application file through the webappservice module.
        /// Only allowed for platform level privileged app
        /// </summary>
        /// <param name="installControl">
        /// Caller enter installControl,install id , source file path and directory path,
        /// the web application will be installed to the path specified in [InstallControl]
        /// </param>
        /// <param name="InstallEventNotify">
        /// Event notification will be provided for receiving install process result and progress.
        /// </param>
        /// <exception cref="DownLoadableAppException">Thrown when send install operation to webappservice module failed.</exception>
        public void Install(InstallControl installControl, InstallEventHandler InstallEventNotify)
        {
            int res = 0;
            uint key = 0;
            if (false == AllowUse)
            {
                throw new DownLoadableAppException("Only allowed for platform level privileged app");
            }

            Interop.WASManagerAPI.was_app_id_s appType = new Interop.WASManagerAPI.was_app_id_s();

            appType.id = installControl.Id;

            // Any type other than TypeId is treated as a run title.
            if (installControl.type == InstallControl.TypeEnum.TypeId)
            {
                appType.type = Interop.WASManagerAPI.was_app_id_type_e.WAS_APP_ID;
            }
            else
            {
                appType.type = Interop.WASManagerAPI.was_app_id_type_e.WAS_APP_RUNTITLE;
            }

            // The lock serialises registration in the shared bridge, which every AppManager
            // instance reaches through Bridge.Instance; _locker is static, so the lock spans all
            // instances as well.
            lock (_locker)
            {
                try
                {
                    // StoreInstallCallBack hands back a key that travels to the native call as the
                    // user-data pointer, so installhandler can find this handler and UserData when
                    // events arrive. If it throws ArgumentException the key stays 0 and that 0 is
                    // still passed on.
                    key = bridge.StoreInstallCallBack(InstallEventNotify, installControl.UserData, Bridge.TypeInstall.TypeInstallUninstall);
                }
                catch (global::System.ArgumentException)
                {
                    Log.Info(Tag, string.Format("callback was already registered with same callback"));
                }
            }

            // The request is only queued here: a zero result means the service accepted it, and
            // progress and the final outcome arrive later through installhandler.
            res = Interop.WASManagerAPI.WASInstallWebApp_0(appType, installControl.PkgPath, installControl.InstallPath, bridge.installhandler, (IntPtr)key);
            if (res != 0)
            {
                Log.Error(Tag, string.Format("id = {0}, PkgPath {1}, InstallPath {2} call install api fail, res {3}",
                    appType.id, installControl.PkgPath, installControl.InstallPath, res));
                throw new DownLoadableAppException("send install " + appType.id +
                    " request to webappservice module fail, install path = " + installControl.InstallPath + ", pkg path = " + installControl.PkgPath + ", res = " + res.ToString());
            }
            else
            {
                Log.Info(Tag, string.Format("id = {0}, PkgPath {1}, InstallPath {2}, call install api OK",
                    appType.id, installControl.PkgPath, installControl.InstallPath));
            }
        }

        /// <summary>
        /// Requests canceling the current file download through the webappservice module.
        /// Only allowed for platform level privileged app
        /// </summary>
        /// <param name="installControl">
        /// Caller enter installControl,install id
        /// </param>
        /// <param name="InstallEventNotify">Event notification will be provided for receiving install process result and progress.</param>
        /// <exception cref="DownLoadableAppException">Thrown when send cancel download operation to webappservice module failed.</exception>
        public void CancelDownload(InstallControl installControl, InstallEventHandler InstallEventNotify)
        {
            int res = 0;
            uint key = 0;
            if (false == AllowUse)
            {
                throw new DownLoadableAppException("Only allowed for platform level privileged app");
            }

            Interop.WASManagerAPI.was_app_id_s appType = new Interop.WASManagerAPI.was_app_id_s();

            appType.id = installControl.Id;

            if (installControl.type == InstallControl.TypeEnum.TypeId)
            {
                appType.type = Interop.WASManagerAPI.was_app_id_type_e.WAS_APP_ID;
            }
            else
            {
                appType.type = Interop.WASManagerAPI.was_app_id_type_e.WAS_APP_RUNTITLE;
            }

            lock (_locker)
            {
                try
                {
                    // Cancelling registers a callback of its own, so cancel results such as
                    // WAS_EVENT_DOWNLOAD_CANCELED_SUCCESS or _FAILED reach this handler.
                    key = bridge.StoreInstallCallBack(InstallEventNotify, installControl.UserData, Bridge.TypeInstall.TypeInstallUninstall);
                }
                catch (global::System.ArgumentException)
                {
                    Log.Info(Tag, string.Format("callback was already registered with same callback"));
                }
            }
            res = Interop.WASManagerAPI.WASCancelInstallWebApp_0(appType, bridge.installhandler, (IntPtr)key);
            if (res != 0)
            {
                Log.Error(Tag, string.Format("id = {0} call cancel download api fail, res = {1}",
                    appType.id, res));
                throw new DownLoadableAppException("Send cancel download " + appType.id +
                    " request to webappservice module fail, res = " + res.ToString());
            }
            else
            {
                Log.Info(Tag, string.Format("id = {0} call cancel download api ok",
                    appType.id));
            }
        }

        /// <summary>
        /// Sends the uninstallation request to the webappservice module.
        /// Only allowed for platform level privileged app
        /// </summary>
        /// <param name="installControl">
        /// Caller enter installControl, install id, IsForced
        /// </param>
        /// <param name="InstallEventNotify">
        /// Event notification will be provided for receiving uninstall process result and progress.
        /// </param>
        /// <exception cref="DownLoadableAppException">Thrown when send uninstall operation  to webappservice module failed.</exception>
        public void Uninstall(InstallControl installControl, InstallEventHandler InstallEventNotify)
        {
            int res = 0;
            uint key = 0;
            if (false == AllowUse)
            {
                throw new DownLoadableAppException("Only allowed for platform level privileged app");
            }

            Interop.WASManagerAPI.was_app_id_s appType = new Interop.WASManagerAPI.was_app_id_s();

            appType.id = installControl.Id;

            if (installControl.type == InstallControl.TypeEnum.TypeId)
            {
                appType.type = Interop.WASManagerAPI.was_app_id_type_e.WAS_APP_ID;
            }
            else
            {
                appType.type = Interop.WASManagerAPI.was_app_id_type_e.WAS_APP_RUNTITLE;
            }

            lock (_locker)
            {
                try
                {
                    key = bridge.StoreInstallCallBack(InstallEventNotify, installControl.UserData, Bridge.TypeInstall.TypeInstallUninstall);
                }
                catch (global::System.ArgumentException)
                {
                    Log.Info(Tag, string.Format("callback was already registered with same callback"));
                }
            }

            // IsForced chooses between the forced and normal native uninstall; both report through
            // installhandler.
            if (installControl.IsForced)
            {
                res = Interop.WASManagerAPI.WASForceUninstallWebApp_0(appType, bridge.installhandler, (IntPtr)key);
                if (res != 0)
                {
                    Log.Error(Tag, string.Format("id = {0} call force uninstall api fail, res = {1}",
                        appType.id, res));
                    throw new DownLoadableAppException("Send force uninstall " + appType.id +
                        " request to webappservice module fail, res = " + res.ToString());
                }
                else
                {
                    Log.Info(Tag, string.Format("id = {0} call force uninstall api ok",
                        appType.id));
                }
            }
            else
            {
                res = Interop.WASManagerAPI.WASUninstallWebApp_0(appType, bridge.installhandler, (IntPtr)key);
                if (res != 0)
                {
                    Log.Error(Tag, string.Format("id = {0} call uninstall api fail, res = {1}",
                        appType.id, res));
                    throw new DownLoadableAppException("Send uninstall" + appType.id +
                        " request to webappservice module fail, res = " + res.ToString());
                }
                else
                {
                    Log.Info(Tag, string.Format("id = {0} call uninstall api ok",
                        appType.id));
                }
            }
        }

        /// <summary>
        /// Updates an installed web application through the webappservice module.
        /// Only allowed for platform level privileged app
        /// </summary>
        /// <param name="installControl">Caller enter installControl,install id.</param>
        /// <param name="InstallEventNotify">Event notification will be provided for receiving update process result and progress.</param>
        /// <exception cref="DownLoadableAppException">Thrown when send update request to webappservice module failed.</exception>
        public void Update(InstallControl installControl, InstallEventHandler InstallEventNotify)
        {
            int res = 0;
            uint key = 0;
            if (false == AllowUse)
            {
                throw new DownLoadableAppException("Only allowed for platform level privileged app");
            }

            Interop.WASManagerAPI.was_app_id_s appType = new Interop.WASManagerAPI.was_app_id_s();

            appType.id = installControl.Id;

            if (installControl.type == InstallControl.TypeEnum.TypeId)
            {
                appType.type = Interop.WASManagerAPI.was_app_id_type_e.WAS_APP_ID;
            }
            else
            {
                appType.type = Interop.WASManagerAPI.was_app_id_type_e.WAS_APP_RUNTITLE;
            }

            lock (_locker)
            {
                try
                {
                    key = bridge.StoreInstallCallBack(InstallEventNotify, installControl.UserData, Bridge.TypeInstall.TypeInstallUninstall);
                }
                catch (global::System.ArgumentException)
                {
                    Log.Info(Tag, string.Format("callback was already registered with same callback"));
                }
            }

            // Updates reuse the install callback path, so progress comes back as install events.
            res = Interop.WASManagerAPI.WASUpdateWebApp_0(appType, bridge.installhandler, (IntPtr)key);
            if (res != 0)
            {
                Log.Error(Tag, string.Format("id = {0} call update api fail, res = {1}",
                    appType.id, res));
                throw new DownLoadableAppException("Send update " + appType.id +
                    " request to webappservice module fail, res = " + res.ToString());
            }
            else
            {
                Log.Info(Tag, string.Format("id = {0} call update api ok",
                    appType.id));
            }
        }
        /// <summary>
        /// Sends a request to the webappservice module to uninstall multiple applications.
        /// Only allowed for platform level privileged app
        /// </summary>
        /// <param name="storeIds">
        /// Web application store id array for multi-uninstallation
        /// </param>
        /// <param name="count">Number of web application store id</param>
        /// <param name="InstallEventNotify">
        /// Event notification window will be provided for receiving multi-uninstall results and progress values.
        /// </param>
        /// <param name="UserData">
        /// User provided data to be passed at registering callback.
        /// </param>
        public void MultiUninstall(string[] storeIds, int count, InstallEventHandler InstallEventNotify, IntPtr UserData)
        {
            int res = 0;
            uint key = 0;
            if (false == AllowUse)
            {
                throw new DownLoadableAppException("Only allowed for platform level privileged app");
            }

            lock (_locker)
            {
                try
                {
                    // Multi-uninstall and its cancel register under TypeMultiInstallUninstall,
                    // which keeps their callbacks apart from single install and uninstall ones.
                    key = bridge.StoreInstallCallBack(InstallEventNotify, UserData, Bridge.TypeInstall.TypeMultiInstallUninstall);
                }
                catch (global::System.ArgumentException)
                {
                    Log.Info(Tag, string.Format("callback was already registered with same callback"));
                }
            }

            // storeIds and count are passed to the service as given; nothing here checks that
            // count matches the array length.
            res = Interop.WASManagerAPI.WASMultiUninstallWebApp_0(storeIds, count, bridge.installhandler, (IntPtr)key);

            if (res != 0)
            {
                // Formatting an array prints its type name, not its ids, so this log line and the
                // exception text do not show the store ids.
                Log.Error(Tag, string.Format("Call multi uninstall api fail, storeids = {0}, res = {1}",
                    storeIds, res));
                throw new DownLoadableAppException("Send multi uninstall " + storeIds +
                    " request to webappservice module fail, res = " + res.ToString());
            }
            else
            {
                Log.Info(Tag, string.Format("Call multi uninstall api ok"));
            }
        }

        /// <summary>
        /// Sends a command to the webappservice module to cancel the multi-uninstall of applications.
        /// Only allowed for platform level privileged app
        /// </summary>
        ///<param name="InstallEventNotify">
        /// Event notification window will be provided for receiving multi-uninstall results and progress values.
        /// </param>
        /// <param name="UserData">
        /// User provided data to be passed at registering callback.
        /// </param>
        public void CancelMultiUninstall(InstallEventHandler InstallEventNotify, IntPtr UserData)
        {
            int res = 0;
            uint key = 0;
            if (false == AllowUse)
            {
                throw new DownLoadableAppException("Only allowed for platform level privileged app");
            }

            lock (_locker)
            {
                try
                {
                    // The cancel registers its own callback and key, and the cancel outcome
                    // arrives through installhandler.
                    key = bridge.StoreInstallCallBack(InstallEventNotify, UserData, Bridge.TypeInstall.TypeMultiInstallUninstall);
                }
                catch (global::System.ArgumentException)
                {
                    Log.Info(Tag, string.Format("callback was already registered with same callback"));
                }
            }

            res = Interop.WASManagerAPI.WASCancelMultiUninstallWebApp_0(bridge.installhandler, (IntPtr)key);

            if (res != 0)
            {
                Log.Error(Tag, string.Format("Call cancel multi uninstall api fail, res {0}",
                    res));
                throw new DownLoadableAppException("Send cancel multi uninstall request to webappservice module fail, res = " + res.ToString());
            }
            else
            {
                Log.Info(Tag, string.Format("Call cancel multi uninstall api ok"));
            }
        }

        /// <summary>
        /// Sends a command to the webappservice module to set up monitoring for the installation of the applications.
        /// Only allowed for platform level privileged app
        /// </summary>
        /// <param name="installControl">
        /// Caller enter  installControl,install id.
        /// </param>
        /// <param name="InstallEventNotify">
        /// Event notification will be provided for receiving install process result and progress.
        /// </param>
        /// <exception cref="DownLoadableAppException">Thrown when send montior install operation to webappservice module failed.</exception>
        public void MonitorInstall(InstallControl installControl, InstallEventHandler InstallEventNotify)
        {
            int res = 0;
            uint key = 0;
            if (false == AllowUse)
            {
                throw new DownLoadableAppException("Only allowed for platform level privileged app");
            }

            Interop.WASManagerAPI.was_app_id_s appType = new Interop.WASManagerAPI.was_app_id_s();

            appType.id = installControl.Id;

            if (installControl.type == InstallControl.TypeEnum.TypeId)
            {
                appType.type = Interop.WASManagerAPI.was_app_id_type_e.WAS_APP_ID;
            }
            else
            {
                appType.type = Interop.WASManagerAPI.was_app_id_type_e.WAS_APP_RUNTITLE;
            }

            lock (_locker)
            {
                try
                {
                    // Monitoring registers with TypeMonitor; CancelMonitorInstall below stops
                    // monitoring by app id alone and passes no key.
                    key = bridge.StoreInstallCallBack(InstallEventNotify, installControl.UserData, Bridge.TypeInstall.TypeMonitor);
                }
                catch (global::System.ArgumentException)
                {
                    Log.Info(Tag, string.Format("callback was already registered with same callback"));
                }
            }

            res = Interop.WASManagerAPI.WASMonitorWebAppInstallStatus_0(appType, bridge.installhandler, (IntPtr)key);

            if (res != 0)
            {
                Log.Error(Tag, string.Format("id {0} call monitor install api fail, res {1}",
                    appType.id, res));
                throw new DownLoadableAppException("Send monitor install " + appType.id +
                    " request to webappservice module fail, res = " + res.ToString());
            }
            else
            {
                Log.Info(Tag, string.Format("id {0} call monitor install api ok", appType.id));
            }
        }

        /// <summary>
        /// Cancels monitoring of the application installation.
        /// Only allowed for platform level privileged app
        /// </summary>
        /// <param name="installControl">
        /// Caller enter  installControl,install id
        /// </param>
        /// <exception cref="DownLoadableAppException">Thrown when send cancel montior install operation to webappservice module failed.</exception>
        public void CancelMonitorInstall(InstallControl installControl)
        {
            if (false == AllowUse)
            {
                throw new DownLoadableAppException("Only allowed for platform level privileged app");
            }

            Interop.WASManagerAPI.was_app_id_s appType = new Interop.WASManagerAPI.was_app_id_s();

            int res = 0;

            appType.id = installControl.Id;

            if (installControl.type == InstallControl.TypeEnum.TypeId)
            {
                appType.type = Interop.WASManagerAPI.was_app_id_type_e.WAS_APP_ID;
            }
            else
            {
                appType.type = Interop.WASManagerAPI.was_app_id_type_e.WAS_APP_RUNTITLE;
            }

            // Unmonitoring needs only the id and its type, so no callback is registered for it.
            res = Interop.WASManagerAPI.WASUnmonitorWebAppInstallStatus_0(appType);

            if (res != 0)
            {
                Log.Error(Tag, string.Format("id {0} call cancel monitor install api fail, res {1}",
                    appType.id, res));
                throw new DownLoadableAppException("Send cancel monitor install " + appType.id +
                    " request to webappservice module fail, res = " + res.ToString());
            }
            else
            {
                Log.Info(Tag, string.Format("id {0} call cancel monitor install api ok", appType.id));
            }
        }

        /// <summary>
        /// Provides information of the applications being installed.
        /// Only allowed for platform level privileged app
        /// </summary>
        /// <returns>Installing app list</returns>
        public List<InstallingApp> GetInstallingApps()
        {
            List<InstallingApp> installingApps = new List<InstallingApp>();
            if (false == AllowUse)
            {
                throw new DownLoadableAppException("Only allowed for platform level privileged app");
            }

            int count = 0;
            IntPtr installList = new IntPtr();
            // Stride for walking the native array: the records sit back to back, so record i
            // starts at base + i * structSize. With a 24-byte struct and count 3, they start at
            // base, base+24 and base+48.
            long structSize = Marshal.SizeOf(typeof(Interop.WASManagerAPI.was_installing_app_s));
            int res = 0;

            // On success the service fills installList with a native array of count records, and
            // that array has to be released with Libc.Free.
            res = Interop.WASManagerAPI.WASGetInstallingApps_0(out installList, out count);
            if (res != 0)
            {
                // count is reset before throwing so the later code never works from a partly
                // filled value.
                count = 0;
                Log.Error(Tag, string.Format("Call get installing api fail, res {0}",
                    res));
                throw new DownLoadableAppException("Send get installing app request to webappservice module fail, res = " + res.ToString());
            }
            Log.Info(Tag, string.Format("Call get installing api ok, struct size {0}, installing app count {1}",
                structSize, count));

            // recordPtr keeps the start of the native array so the whole block can be freed after
            // installList has been advanced past every record.
            IntPtr recordPtr = installList;
            for (int i = 0; i < count; ++i)
            {
                // A null list with a nonzero count is logged and the loop stops, so the method
                // returns an empty list instead of dereferencing a null pointer.
                if (IntPtr.Zero != installList)
                {
                    Interop.WASManagerAPI.was_installing_app_s tinfo = (Interop.WASManagerAPI.was_installing_app_s)Marshal.PtrToStructure(
                        installList, typeof(Interop.WASManagerAPI.was_installing_app_s));

                    InstallingApp appInfo = new InstallingApp();
                    appInfo.Id = tinfo.app_id;
                    appInfo.Title = tinfo.app_title;
                    // A nonzero native flag counts as a hidden install.
                    appInfo.IsHiddenInstall = Convert.ToBoolean(tinfo.is_hidden_install);
                    // add struct to list.
                    installingApps.Add(appInfo);
                    // add pointer to next index of app list
                    installList = new global::System.IntPtr(installList.ToInt64() + structSize);
                }
                else
                {
                    Log.Error(Tag, "installing applist is NULL, count " + count);
                    break;
                }
            }
            // The native array is freed once, through its original start pointer, and only when
            // the service returned one; the records were already copied into managed InstallingApp
            // objects, so nothing in the returned list points into it.
            if (IntPtr.Zero != recordPtr)
                Interop.Libc.Free(recordPtr);

            Log.Info(Tag, string.Format("Call get installing api out, out count from was module {0}, installing apps list count {1}",
                count, installingApps.Count));
            return installingApps;
        }

        /// <summary>
        /// Memory information for device.
        /// </summary>
        public class DeviceNeedMemory
        {
            /// <summary>
            /// Device path to use for contents storage.
            /// </summary>
            public string DevicePath { get; internal set; }

            /// <summary>
            /// Free space(KB) in the device.
            /// </summary>
            public string NeedMemory { get; internal set; }

            /// <summary>
            /// Both fields are copied as strings, and NeedMemory is not parsed into a number.
            /// </summary>
            internal DeviceNeedMemory(Interop.WASManagerAPI.was_device_need_memory_s memory)
            {
                DevicePath = memory.device_path;
                NeedMemory = memory.need_memory;
            }
        }

        /// <summary>
        /// Types of app or game synchronization, automatic update, and manual update, that may be attempted by user.
        /// </summary>
        public enum NeedMemoryType : uint
        {
            AppSync = 0,				/**< App synchronization */
            AppAutoUpdate = 1,		/**< App automatic update */
            AppManualUpdate = 2,	/**< App manual update */
            GameAutoUpdate = 3,	/**< Game automatic update */
            GameManualUpdate = 4	/**< Game manual update */
        }

        /// <summary>
        /// Gets the worst case of storage device that is required for a basic API operation.
        /// Only allowed for platform level privileged app
        /// </summary>
        /// <param name="type">
        /// Desired application synchronization, automatic update, and manual update operations.
        /// "AppSync"  = App synchronization,
        /// "AppAutoUpdate" = App automatic update,
        /// "AppManualUpdate" = App manual update,
        /// "GameAutoUpdate" = Game automatic update, and
        /// "GameManualUpdate" = Game manual update.
        /// </param>
        /// <param name="size">Free size to be used.</param>
        /// <exception cref="DownLoadableAppException">Thrown when send get worst case of storage device operation to webappservice module failed.</exception>
        [Obsolete("GetDeviceNeedMemoryForOperation is deprecated, Please use GetDeviceNeedMemoryForOperation(NeedMemoryType type, out List<DeviceNeedMemory> memoryList, out int deviceCount) instead.")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void GetDeviceNeedMemoryForOperation(NeedMemoryType type, out int size)
        {
            if (false == AllowUse)
            {
                throw new DownLoadableAppException("Only allowed for platform level privileged app");
            }

            // The cast only works because NeedMemoryType's numeric values 0 to 4 match the native
            // operation type enum one for one.
            Interop.WASManagerAPI.was_apps_operation_type_e nativeType = (Interop.WASManagerAPI.was_apps_operation_type_e)type;
            IntPtr listPointer = new IntPtr();

            Log.Info(Tag, string.Format("GetDeviceNeedMemoryForOperation in"));

            // In this older overload the service's count output is handed straight to the caller
            // as size, and the returned list pointer is neither read nor freed.
            int res = Interop.WASManagerAPI.WASGetDeviceNeedMemoryForOperation_0(nativeType, out listPointer, out size);

            if (res != 0)
            {
                Log.Error(Tag, string.Format("Call get device need memory api fail, type {0}, res {1}",
                    nativeType, res));
                throw new DownLoadableAppException("Send get device need memory request to webappservice module fail, type = " + nativeType.ToString() + " res = " + res.ToString());
            }

            Log.Info(Tag, string.Format("Call get device need memory api ok"));

            Log.Info(Tag, string.Format("NeedMemory {0}", size));
        }

        /// <summary>
        /// Gets the worst case of storage device that is required for a basic API operation.
        /// Only allowed for platform level privileged app
        /// </summary>
        /// <param name="type">
        /// Desired application use case between synchronization, automatic update, and manual update.
        /// "AppSync"  = App synchronization,
        /// "AppAutoUpdate" = App automatic update,
        /// "AppManualUpdate" = App manual update,
        /// "GameAutoUpdate" = Game automatic update,
        /// "GameManualUpdate" = Game manual update.
        /// </param>
        /// <param name="memoryList">List of memory information for device.</param>
        /// <param name="deviceCount">number of memory device</param>
        /// <exception cref="DownLoadableAppException">Thrown when send get worst case of storage device operation to webappservice module failed.</exception>
        public void GetDeviceNeedMemoryForOperation(NeedMemoryType type, out List<DeviceNeedMemory> memoryList, out int deviceCount)
        {
            if (false == AllowUse)
            {
                throw new DownLoadableAppException("Only allowed for platform level privileged app");
            }

            Interop.WASManagerAPI.was_apps_operation_type_e nativeType = (Interop.WASManagerAPI.was_apps_operation_type_e)type;
            IntPtr listPointer = new IntPtr();

            Log.Info(Tag, string.Format("GetDeviceNeedMemoryForOperation in"));

            // On success listPointer holds deviceCount records laid out back to back.
            int res = Interop.WASManagerAPI.WASGetDeviceNeedMemoryForOperation_0(nativeType, out listPointer, out deviceCount);

            if (res != 0)
            {
                // deviceCount must get a value before throwing because it is an out parameter;
                // memoryList is left unassigned on this path, which the exception makes legal.
                deviceCount = 0;
                Log.Error(Tag, string.Format("Call get device need memory api fail, type {0}, res {1}",
                    nativeType, res));
                throw new DownLoadableAppException("Send get device need memory request to webappservice module fail, type = " + nativeType.ToString() + " res = " + res.ToString());
            }

            Log.Info(Tag, string.Format("Call get device need memory api ok"));

            memoryList = new List<DeviceNeedMemory>();

            // Stride between native records: with a 40-byte struct, device i starts at listPointer
            // + 40 * i.
            long structSize = Marshal.SizeOf(typeof(Interop.WASManagerAPI.was_device_need_memory_s));

            Log.Info(Tag, string.Format("structSize {0} deviceCount {1}", structSize, deviceCount));

            // The list memory is read here but never freed by this method.
            for (int i = 0; i < deviceCount; ++i)
            {
                // A null list with a nonzero count stops the loop after logging, so memoryList
                // holds only the records read so far, or none.
                if (IntPtr.Zero != listPointer)
                {
                    Interop.WASManagerAPI.was_device_need_memory_s memory = (Interop.WASManagerAPI.was_device_need_memory_s)Marshal.PtrToStructure(
                        listPointer, typeof(Interop.WASManagerAPI.was_device_need_memory_s));

                    memoryList.Add(new DeviceNeedMemory(memory));
                    // add pointer to next index of app list
                    listPointer = new global::System.IntPtr(listPointer.ToInt64() + structSize);
                }
                else
                {
                    Log.Error(Tag, "device_need_memory_list is NULL, device count " + deviceCount);
                    break;
                }
            }
            Log.Info(Tag, string.Format("GetDeviceNeedMemoryForOperation end"));
        }

        /// <summary>
        /// Auto-update status of the application.
        /// </summary>
        public enum AutoUpdateStatus : int
        {
            Init = 0,

            Start = 1,

            Complete = 2,

            Fail_Other = 3,

            Fail_Memory_Full = 4,
        }

        /// <summary>
        /// Requests the application auto-update status from the Webappservice module.
        /// Only allowed for platform level privileged app
        /// </summary>
        /// <param name="Status">
        /// Status of app auto-update
        ///   0: Init
        ///   1: Start :Auto update start
        ///   2: Complete : Auto update  complete
        ///   3: Fail(Other) : Autho update fail(Other)
        ///   4: Fail(Memory Full) : Auto Update fail(Not enough memory)
        /// </param>
        /// <exception cref="DownLoadableAppException">Thrown when send get app auto update status operation to webappservice module failed.</exception>
        public void GetAppAutoUpdateStatus(out AutoUpdateStatus Status)
        {
            if (false == AllowUse)
            {
                throw new DownLoadableAppException("Only allowed for platform level privileged app");
            }

            Log.Info(Tag, string.Format("GetAppAutoUpdateStatus in"));

            Interop.WASManagerAPI.was_auto_update_status_e nativeStatus;

            int res = 0;

            res = Interop.WASManagerAPI.WASGetAppAutoUpdateStatus_0(out nativeStatus);

            if (res != 0)
            {
                Log.Error(Tag, string.Format("Call get update status  api fail, res = {0}", res));
                throw new DownLoadableAppException("Send get update status request to webappservice module fail, res = " + res.ToString());
            }
            else
            {
                Log.Info(Tag, string.Format("Call get update status api ok"));
            }

            // The cast relies on AutoUpdateStatus having the same numbering as the native status
            // enum, 0 through 4.
            Status = (AutoUpdateStatus)nativeStatus;

            Log.Info(Tag, string.Format("Update status {0}", Status));
        }


        /// <summary>
        /// Provides the EventArgs for the auto-update event.
        /// </summary>
        public class AutoUpdateResultEventArgs : EventArgs
        {
            /// <summary>
            /// Web application store id
            /// </summary>
            public string StoreId;

            /// <summary>
            /// Installation Progress value
            /// </summary>
            public int Progress;

            /// <summary>
            /// App auto-update result from webappservice module
            /// </summary>
            public AutoUpdateResult Result;

            /// <summary>
            /// Error code for app auto-update
            /// </summary>
            public ErrorCodeEnum ErrorCode;

            /// <summary>
            /// User provided data to be passed at event
            /// </summary>
            public IntPtr UserData;
        }

        /// <summary>
        /// App auto-update result results from webappservice module.
        /// </summary>
        public enum AutoUpdateResult : int
        {
            /**
             * @brief  Installation of the auto-update app(s) started
             */
            InstallStart = 0,

            /**
             * @brief Downloading of the auto-update app(s) is progressing
             */
            DownloadProgress = 1,

            /**
             * @brief Downloading of the auto-update app(s) is completed
             */
            DownloadSuccess = 2,

            /**
             * @brief Downloading of the auto-update app(s) is failed
             */
            DownloadFailed = 3,

            /**
             * @brief Downloading of the auto-update app(s) is canceled
             */
            DownloadCanceled = 4,

            /**
             * @brief Installation of the auto-update app(s) is progressing
             */
            InstallProgress = 5,

            /**
             * @brief Installation of the auto-update app(s) is completed
             */
            InstallSuccess = 6,

            /**
             * @brief Installation of the auto-update app(s) is failed
             */
            InstallFailed = 7,

            /**
             * @brief Installation of the auto-update app(s) is completed
             */
            InstallCompleted = 8,

            /**
             * @brief Auto update has been sucessfully completed
             */
            Success = 9,

            /**
             * @brief Auto update processing has failed
             */
            Fail = 10
        }

        /// <summary>
        /// Requests the webappservice module to update the application automatically.
        /// Only allowed for platform level privileged app
        /// </summary>
        /// <param name="usedata">
        /// User provided data to be passed at call back event
        /// </param>
        /// <exception cref="DownLoadableAppException">Thrown when send montior app auto updated operation to webappservice module failed.</exception>
        public void MonitorAppAutoUpdate(IntPtr usedata)
        {
            if (false == AllowUse)
            {
                throw new DownLoadableAppException("Only allowed for platform level privileged app");
            }

            Log.Info(Tag, "MonitorAppAutoUpdate in");

            int res = 0;

            // The auto-update list and result callbacks come back through the shared bridge
            // handlers and are forwarded to AutoUpdateListNotify and AutoUpdateResultNotify by the
            // constructor. Unlike AppSync, a failed start throws here.
            res = Interop.WASManagerAPI.WASMonitorAppAutoUpdate_0(bridge.autoupdate_listhandler, bridge.autoupdate_resulthandler, usedata);

            if (res != 0)
            {
                Log.Error(Tag, string.Format("Call monitor auto update api fail, res = {0}", res));
                throw new DownLoadableAppException("Send monitor auto update rquest to Webappservice module fail, res = " + res.ToString());
            }
            else
            {
                Log.Info(Tag, string.Format("Call monitor auto update api ok"));
            }
        }

        /// <summary>
        /// Requests the webappservice module executing auto update initiatively.
        /// Only allowed for platform level privileged app
        /// </summary>
        /// <exception cref="DownLoadableAppException">Thrown when send  app auto updated operation to webappservice module failed.</exception>
        public void AppAutoUpdate()
        {
            if (false == AllowUse)
            {
                throw new DownLoadableAppException("Only allowed for platform level privileged app");
            }

            Log.Info(Tag, "AppAutoUpdate in");

            int res = 0;

            res = Interop.WASManagerAPI.WASAppAutoUpdate_0();

            if (res != 0)
            {
                Log.Error(Tag, string.Format("Call auto update api fail, res = {0}", res));
                throw new DownLoadableAppException("Send auto update rquest to Webappservice module fail, res = " + res.ToString());
            }
            else
            {
                Log.Info(Tag, string.Format("Call auto update api ok"));
            }
        }

        /// <summary>
        /// Gets SCT guide message information from the SCT testing.
        /// Only allowed for platform level privileged app
        /// </summary>
        /// <param name="message">SCT guide message from webappservice module</param>
        /// <exception cref="DownLoadableAppException">Thrown when send getting debug message operation to webappservice module failed.</exception>
        public void GetSCTGuideMessage(out string message)
        {
            if (false == AllowUse)
            {
                throw new DownLoadableAppException("Only allowed for platform level privileged app");
            }

            Log.Info(Tag, "GetSCTGuideMessage in");

            int res = 0;
            IntPtr nativeMessage;
            res = Interop.WASManagerAPI.WASSCTGuideMessageString_0(out nativeMessage);

            if (res != 0)
            {
                Log.Error(Tag, string.Format("Call get sct guide message api fail, res {0} ", res));
                throw new DownLoadableAppException("Send sct guide message rquest to Webappservice module fail, res = " + res.ToString());
            }

            // The native string is turned into a managed copy before the buffer is freed below, so
            // message stays valid afterwards.
            message = Marshal.PtrToStringAuto(nativeMessage);

            Log.Info(Tag, string.Format("Call get sct guide message api ok message {0}", message));

            // The buffer is freed only when the service supplied one.
            if (nativeMessage != IntPtr.Zero)
                Interop.Libc.Free(nativeMessage);
        }

        /// <summary>
        /// Gets SCT diagnose message and result information from SCT testing.
        /// Only allowed for platform level privileged app
        /// </summary>
        /// <param name="message">SCT diagnose message from webappservice module</param>
        /// <param name="result">SCT diagnose result from webappservice module, 0 is SCTDIAGNOSE_RESULT_SUCCESS, 1 is SCTDIAGNOSE_RESULT_FAIL</param>
        /// <exception cref="DownLoadableAppException">Thrown when send SCT diagnose message testing operation to webappservice module failed.</exception>
        public void GetSCTDiagnoseMessage(out string message, out int result)
        {
            if (false == AllowUse)
            {
                throw new DownLoadableAppException("Only allowed for platform level privileged app");
            }

            Log.Info(Tag, "GetSCTDiagnoseMessage in");

            int res = 0;
            IntPtr nativeMessage;
            res = Interop.WASManagerAPI.WASSCTDiagnoseString_0(out nativeMessage, out result);

            if (res != 0)
            {
                Log.Error(Tag, string.Format("Call get sct diagnose message api fail, res = {0} ", res));
                throw new DownLoadableAppException("Send sct diagnose message rquest to Webappservice module fail, res = " + res.ToString());
            }

            // The managed copy is made before the native buffer is freed.
            message = Marshal.PtrToStringAuto(nativeMessage);

            Log.Info(Tag, string.Format("Call get sct diagnose message api ok message {0} result {1}", message, result));

            if (nativeMessage != IntPtr.Zero)
                Interop.Libc.Free(nativeMessage);
        }

        /// <summary>
        /// Gets the debug information from SCT.
        /// Only allowed for platform level privileged app
        /// </summary>
        /// <exception cref="DownLoadableAppException">Thrown when retrieving debug info failed.</exception>
        /// <returns>Object type</returns>
        public DebugInfo GetDebugInfo()
        {
            if (false == AllowUse)
            {
                throw new DownLoadableAppException("Only allowed for platform level privileged app");
            }

            Log.Info(Tag, "WASGetDebugInfo_0 in");

            Interop.WASManagerAPI.was_debug_info_s info;
            int res = 0;

            res = Interop.WASManagerAPI.WASGetDebugInfo_0(out info);

            if (res != 0)
            {
                Log.Error(Tag, string.Format("Call get debug info api fail, res {0}", res));
                throw new DownLoadableAppException("Send debug info rquest to Webappservice module fail, res = " + res.ToString());
            }
            else
            {
                Log.Info(Tag, string.Format("Call get debug info api ok "));
            }

            // The DebugInfo constructor runs the privilege check again, without the cached flag.
            DebugInfo tinfo = new DebugInfo(info);

            return tinfo;
        }

        /// <summary>
        /// Debug information.
        /// </summary>
        public class DebugInfo
        {
            /// <summary>
            /// Apps DB status
            /// </summary>
            public string AppsDBStatus { get; internal set; }

            /// <summary>
            /// Network status
            /// </summary>
            public string NetworkStatus { get; internal set; }

            /// <summary>
            /// Hubsite status
            /// </summary>
            public string HubsiteStatus { get; internal set; }

            /// <summary>
            /// Apps synchronization status
            /// </summary>
            public string SyncStatus { get; internal set; }

            /// <summary>
            /// Server type
            /// </summary>
            public string ServerType { get; internal set; }

            /// <summary>
            /// DUID
            /// </summary>
            public string Duid { get; internal set; }

            /// <summary>
            /// Country
            /// </summary>
            public string Country { get; internal set; }

            /// <summary>
            /// Model ID
            /// </summary>
            public string ModelId { get; internal set; }

            /// <summary>
            /// MAC address
            /// </summary>
            public string Mac { get; internal set; }

            /// <summary>
            /// Firmware version
            /// </summary>
            public string FirmwareVer { get; internal set; }

            /// <summary>
            /// SEF version
            /// </summary>
            public string SefVer { get; internal set; }

            /// <summary>
            /// Web platform baseline version
            /// </summary>
            public string WPBaseline { get; internal set; }

            /// <summary>
            /// Local time zone
            /// </summary>
            public string LocalTime { get; internal set; }

            /// <summary>
            /// Product type
            /// </summary>
            public string ProductType { get; internal set; }

            /// <summary>
            /// Category type
            /// </summary>
            public string CategoryType { get; internal set; }

            /// <summary>
            /// Chipset information
            /// </summary>
            public string ChipInfo { get; internal set; }

            /// <summary>
            /// Lineup model
            /// </summary>
            public string Lineup { get; internal set; }

            /// <summary>
            /// Locale information
            /// </summary>
            public string LocalSet { get; internal set; }

            /// <summary>
            /// WRT database information
            /// </summary>
            public string WebRunTimeDataBase { get; internal set; }

            /// <summary>
            /// Webapp launch failed counter
            /// </summary>
            public string WebAppLaunchFail { get; internal set; }

            internal DebugInfo(Interop.WASManagerAPI.was_debug_info_s tinfo)
            {
                // The check is repeated here because the internal constructor can be reached
                // without going through an AppManager instance.
                if (false == PrivilegeUtil.IsAllowedStatic("http://developer.quavilor.com/privilege/was.platform"))
                {
                    throw new DownLoadableAppException("Only allowed for platform level privileged app");
                }

                AppsDBStatus = tinfo.apps_db_status;
                NetworkStatus = tinfo.networks_status;
                HubsiteStatus = tinfo.hubsite_status;
                SyncStatus = tinfo.sync_status;
                ServerType = tinfo.server_type;
                Duid = tinfo.duid;
                Country = tinfo.country;
                ModelId = tinfo.model_id;
                Mac = tinfo.mac_addr;
                FirmwareVer = tinfo.firmware_version;
                SefVer = tinfo.sef_version;
                WPBaseline = tinfo.wp_baseline;
                LocalTime = tinfo.local_time;
                ProductType = tinfo.product_type;
                CategoryType = tinfo.category_type;
                ChipInfo = tinfo.chip_info;
                Lineup = tinfo.lineup_model;
                LocalSet = tinfo.local_set;
                WebRunTimeDataBase = tinfo.wrt_db;
                WebAppLaunchFail = tinfo.webapp_launchfail;
            }
        }

        // Interface definition for requeststoreidevent
        public delegate void RequestStoreidHandler(string storeId, AppStatus appStatus, string eTag, IntPtr userData);

        /// <summary>
        /// Requests the application store id to the webappservice module using application run title.
        /// Only allowed for platform level privileged app
        /// </summary>
        /// <param name="runTitle">
        /// The application runtime title used to request synchronizing with the TNCMS.
        /// </param>
        /// <param name="eTag">
        /// Last eTag received
        /// </param>
        /// <param name="storeIdEventNotify">
        /// Event notification will be provided for receiving appstatus and storeid.
        /// </param>
        /// <param name="userData">
        /// The application-specific user data to be sent to the callback function.
        /// </param>
        /// <returns>
        /// true = success,false = error
        /// </returns>
        public bool RequestStoreidByRuntitle(string runTitle, string eTag,
            RequestStoreidHandler storeIdEventNotify, IntPtr userData)
        {
            int res = 0;
            uint key = 0;
            if (false == AllowUse)
            {
                throw new DownLoadableAppException("Only allowed for platform level privileged app");
            }

            lock (_locker)
            {
                try
                {
                    key = bridge.StoreRequestStoreidCallBack(storeIdEventNotify, userData);
                }
                catch (global::System.ArgumentException)
                {
                    Log.Info(Tag, string.Format("callback was already registered with same callback"));
                }
            }
            // Unlike the other request methods, a failure here is reported through the return
            // value and no exception is thrown.
            res = Interop.WASManagerAPI.WASRequestappidByRuntitle_0(runTitle, eTag, bridge.requeststoreidhandler, (IntPtr)key);
            if (res != 0)
            {
                Log.Error(Tag, string.Format("runTitle = {0}, eTag {1}, call request storeid by runtitle api fail, res {2}",
                    runTitle, eTag, res));
                // The callback stays registered in the bridge even when the request fails.
                return false;
            }
            else
            {
                // The log line says install, but this is the store-id request succeeding.
                Log.Info(Tag, string.Format("runTitle = {0}, eTag {1} call install api OK", runTitle, eTag));
                return true;
            }
        }

        // Interface definition for builtinappserviceresetevent
        public delegate void BuiltinAppServiceResetHandler(CallBackEventType type, int progress, IntPtr userData);

        // Event types of the built-in apps installation event.
        public enum CallBackEventType : uint
        {
            WAS_EVENT_INSTALL_START = 100,
            WAS_EVENT_DOWNLOAD_PROGRESS = 101,
            WAS_EVENT_DOWNLOAD_SUCCESS = 102,
            WAS_EVENT_DOWNLOAD_FAILED = 103,
            WAS_EVENT_DOWNLOAD_CANCELED = 104,
            WAS_EVENT_INSTALL_PROGRESS = 109,
            WAS_EVENT_INSTALL_SUCCESS = 110,
            WAS_EVENT_INSTALL_FALIED = 111,
            WAS_EVENT_UNINSTALL_START = 120,
            WAS_EVENT_UNINSTALL_PROGRESS = 121,
            WAS_EVENT_UNINSTALL_SUCCESS = 122,
            WAS_EVENT_UNINSTALL_FAILED = 123,
            WAS_EVENT_DOWNLOAD_CANCELED_SUCCESS = 130,
            WAS_EVENT_DOWNLOAD_CANCELED_FAILED = 131,
            WAS_EVENT_MULTI_UNINSTALL_START = 140,
            WAS_EVENT_MULTI_UNINSTALL_PROGRESS = 141,
            WAS_EVENT_MULTI_UNINSTALL_CANCELED = 142,
            WAS_EVENT_MULTI_UNINSTALL_COMPLETE = 143,
            WAS_EVENT_CANCEL_MULTI_UNINSTALL_COMPLETE = 144,
            WAS_EVENT_BUILTIN_APP_SERVICE_RESET_START = 500,
            WAS_EVENT_BUILTIN_APP_SERVICE_RESET_PROGRESS = 501,
            WAS_EVENT_BUILTIN_APP_SERVICE_RESET_END = 502
        }

        // Types of error codes that is used by applications - installation and uninstallation.
        public enum ErrorCodeEnum : uint
        {
            ErrNone = 0,
            ErrMount = 10,
            ErrUMount = 11,
            ErrCopy = 12,
            ErrMove = 13,
            ErrRemove = 14,
            ErrInputParameter = 15,
            ErrFileNotExist = 16,
            ErrDirNotExist = 17,
            ErrCreateDir = 18,
            ErrCreateFile = 19,
            ErrIO = 20,
            ErrOpenAPIRequestAppDLDInfo = 52,
            ErrOpenAPIReqestAppIDByRuntitle = 53,
            ErrOpenAPIAckIconUrlEmpty = 55,
            ErrOpenAPIAckAppUrlEmpty = 56,
            ErrOpenAPIAckLicenseEmpty = 57,
            ErrOpenAPIAckChecksumEmpty = 58,
            ErrOpenAPIAckCountryNotSupport = 59,
            ErrOPenAPIAckFormat = 60,
            ErrOPenAPIIconFormat = 61,
            ErrDownloadPanelIcon = 100,
            ErrDownloadFirstscreenIcon = 101,
            ErrDownloadApp = 102,
            ErrDownloadCanceled = 103,
            ErrAppPkgTypeNotSupport = 110,
            ErrAppNotSupportUsbInstall = 111,
            ErrInvalidUsbDir = 112,
            ErrInvalidChecksum = 113,
            ErrAppIsInstalling = 114,
            ErrDiskSpaceNotEnough = 116,
            ErrAppVersionNotChanged = 117,
            ErrInstallAppFailedByPkgmgr = 118,
            ErrInvalidAppPackage = 119,
            ErrSaveAppInfo = 120,
            ErrAppNotRemovable = 131,
            ErrAppIsNotInstalled = 132,
            ErrAppSyncNetworkError = 200,
            ErrAppSyncSmarthubReset = 201,
            ErrAppSyncCreateThreadError = 202,
            ErrAppSyncAtokenError = 203,
            ErrAppSyncRequestMultiInfoError = 204,
            ErrAppSyncGetDBStatusError = 205,
            ErrAppSyncEnvrionmentNotReady = 206,
            ErrAppSyncAllAppFailedInstall = 207,
            ErrRMRestoreNetworkError = 210,
            ErrRMRestoreInstallFailed = 211,
            ErrRMRestoreAlreadyDoing = 212,
            ErrRMRestoreOthers = 213,
            ErrRMRestoreSyncEnvironmentIsNotReady = 214,
            ErrAppDRMGenerateLicenseRequest = 300,
            ErrAppDRMInstallLicenseFile = 301,
            ErrActiveWebApp = 314,
            ErrDeactiveWebApp = 315,
            ErrPkgmgrNewClient = 330,
            ErrPkgmgrRequestInstallInTV = 331,
            ErrPkgmgrRequestInstallInUSB = 332,
            ErrPkgmgrRequestUninstall = 333,
            ErrSyncReturnFalse = 400
        }

        // Delegate for the callback of the request to remove the user data of an application.
        public delegate void RequestRemoveAppUserDataHandler(string storeId, int result, IntPtr userData);

        /// <summary>
        /// App package size information.
        /// </summary>
        public class AppPackageSizeInfo
        {
            /// <summary>
            /// App size(Byte) in the device.
            /// </summary>
            public long AppSize { get; internal set; }

            /// <summary>
            /// Data size(Byte) in the device.
            /// </summary>
            public long DataSize { get; internal set; }

            /// <summary>
            /// Cache size(Byte) in the device.
            /// </summary>
            public long CacheSize { get; internal set; }

            internal AppPackageSizeInfo(Interop.WASManagerAPI.was_app_package_size_info_s size)
            {
                // This constructor checks the privilege itself rather than relying on the caller's
                // cached flag.
                if (false == PrivilegeUtil.IsAllowedStatic("http://developer.quavilor.com/privilege/was.platform"))
                {
                    throw new DownLoadableAppException("Only allowed for platform level privileged app");
                }

                AppSize = size.app_size;
                DataSize = size.data_size;
                CacheSize = size.cache_size;
            }
        }

        // Interface definition for AppInstallStatusHandler
        /**
         * @brief This callback is invoked when call "AppManager.RequestAppInstallStatus" api.
         */
        public delegate void AppInstallStatusHandler(string storeId, AppInstallStatusEnum status, IntPtr userData);

        /// <summary>
        /// Application Install status enumerations.
        /// </summary>
        public enum AppInstallStatusEnum : uint
        {
            AppStatusWillBeInstalled = 0,                /**< Application is will be installed */
            AppStatusOthers			 = 1              /**< Application is others */
        }

        /// <summary>
        /// Requests the install status of the application through the webappservice module.
        /// Only allowed for platform level privileged app
        /// </summary>
        /// <param name="storeId">Store id.</param>
        /// <param name="statusNotify">The callback to be registed.</param>
        /// <param name="userData">The application-specific {userData} to be sent to the callback function <see cref="AppInstallStatusHandler"/>.</param>
        /// <exception cref="DownLoadableAppException">Thrown when send request app install status operation to webappservice module failed.</exception>
        public void RequestAppInstallStatus(string storeId, AppInstallStatusHandler statusNotify, IntPtr userData)
        {
            if (false == AllowUse)
            {
                throw new DownLoadableAppException("Only allowed for platform level privileged app");
            }
            Log.Info(Tag, "RequestAppInstallStatus");

            uint key = 0;
            lock (_locker)
            {
                try
                {
                    key = bridge.StoreAppInstallStatusCallBack(statusNotify, userData);
                }
                catch (global::System.ArgumentException)
                {
                    Log.Info(Tag, string.Format("callback was already registered with same callback"));
                }
            }

            // The result arrives asynchronously through wasAppStatushandler with this key; the
            // synchronous check is CheckAppInstallStatus.
            int res = Interop.WASManagerAPI.WASRequestAppInstallStatus_0(storeId, bridge.wasAppStatushandler, (IntPtr)key);

            Log.Info(Tag, res.ToString());

            if (res != 0)
            {
                Log.Error(Tag, string.Format("StoreId = {0} call install status fail, res = {1}", storeId, res));
                throw new DownLoadableAppException("Send request install status of " + storeId +
                    " request to webappservice module fail, res = " + res.ToString());
            }
            else
            {
                Log.Info(Tag, string.Format("StoreId = {0} call api ok", storeId));
            }
        }

        /// <summary>
        /// App install status
        /// </summary>
        /// <param name="storeId">Store id.</param>
        /// <param name="status">Status.</param>
        /// <exception cref="DownLoadableAppException">Thrown when send app install status operation to webappservice module failed.</exception>
        public void CheckAppInstallStatus(string storeId, out AppInstallStatusEnum status)
        {
            if (false == AllowUse)
            {
                throw new DownLoadableAppException("Only allowed for platform level privileged app");
            }
            Interop.WASManagerAPI.was_app_install_status_e nativeStatus;

            Log.Info(Tag, "CheckAppInstallStatus");

            int nativeResult = Interop.WASManagerAPI.WASCheckAppInstallStatus_0(storeId, out nativeStatus);
            Log.Info(Tag, nativeResult.ToString());

            if (0 != nativeResult)
            {
                Log.Error(Tag, string.Format("StoreId = {0} call install status fail, res = {1}", storeId, nativeResult));
                throw new DownLoadableAppException("Send get install status of " + storeId +
                    " request to webappservice module fail, res = " + nativeResult.ToString());
            }
            else
            {
                // status is assigned only on success; the failure branch leaves the out parameter
                // unassigned, which is legal only because it throws.
                status = (AppInstallStatusEnum)nativeStatus;
                Log.Info(Tag, string.Format("StoreId = {0} status = {1}", storeId, status));
            }
        }

        // Application Install status enumerations.
        public enum AppStatus : uint
        {
            AppInstalled = 0,
            AppNotInstalled = 1,
            AppNotConfimred = 2,
            AppNotSupport = 3,
            FAILURE // no file gives its number
        };

        /// <summary>
        /// App size information in the device.
        /// </summary>
        /// <param name="storeId">Store id.</param>
        /// <exception cref="DownLoadableAppException">Thrown when get app package size operation to webappservice module failed.</exception>
        public AppPackageSizeInfo GetAppPackageSizeInfo(string storeId)
        {
            if (false == AllowUse)
            {
                throw new DownLoadableAppException("Only allowed for platform level privileged app");
            }
            Interop.WASManagerAPI.was_app_package_size_info_s size;
            int result = 0;

            result = Interop.WASManagerAPI.WASGetAppPackageSizeInfo_0(storeId, out size);
            if (0 != result)
            {
                Log.Error(Tag, string.Format("Get app package size info failure, res {0}", result));
                throw new DownLoadableAppException("Get app package size info failure, res is " + result.ToString());
            }

            // The privilege is checked again inside the AppPackageSizeInfo constructor.
            AppPackageSizeInfo appPackageSize = new AppPackageSizeInfo(size);

            Log.Info(Tag, string.Format("{0} AppSize:{1}, DataSize:{2}, CacheSize:{3}", storeId,
                appPackageSize.AppSize, appPackageSize.DataSize, appPackageSize.CacheSize));
            return appPackageSize;
        }

        /// <summary>
        /// Request to delete the user data of application.
        /// </summary>
        /// <param name="storeId">Store id.</param>
        /// <param name="handler">A {handler} to be registed.</param>
        /// <param name="userData">The application-specific {userData} to be sent to the callback function <see cref="RequestRemoveAppUserDataHandler"/>.</param>
        /// <exception cref="DownLoadableAppException">Thrown when request removeAppUserData operation to webappservice module failed.</exception>
        public void RequestRemoveAppUserData(string storeId, RequestRemoveAppUserDataHandler handler, IntPtr userData)
        {
            if (false == AllowUse)
            {
                throw new DownLoadableAppException("Only allowed for platform level privileged app");
            }
            uint key = 0;
            lock (_locker)
            {
                try
                {
                    key = bridge.StoreRemoveAppUserDataCallBack(handler, userData);
                }
                catch (global::System.ArgumentException)
                {
                    Log.Info(Tag, string.Format("callback was already registered with same callback"));
                }
            }
            // The removal result arrives through the bridge's removeAppUserDataResethandler, keyed
            // by this registration.
            int res = Interop.WASManagerAPI.WASRequestRemoveAppUserData_0(storeId, bridge.removeAppUserDataResethandler, (IntPtr)key);

            Log.Info(Tag, res.ToString());

            if (res != 0)
            {
                Log.Error(Tag, string.Format("Call request remove app user data api fail, res {0}",
                    res));
                throw new DownLoadableAppException("Send request remove app user data to Webappservice module fail, res = " + res.ToString());
            }
            else
            {
                Log.Info(Tag, string.Format("Call request remove app user data api ok "));
            }
        }

        /// <summary>
        /// Install the application to the device.
        /// </summary>
        /// <param name="installRequest">
        /// AppControl Handle(ref. http://tizen.org/privilege/appcontrol.launch).
        /// </param>
        /// <param name="InstallEventNotify"> The callback property {events} to be registed.</param>
        /// <param name="userData">The application-specific {userData} to be sent to the callback function <see cref="InstallEventHandler"/>.</param>
        /// <exception cref="DownLoadableAppException">Thrown when request InstallApp operation to webappservice module failed.</exception>
        public void InstallApp(AppControl installRequest, InstallEventHandler InstallEventNotify, IntPtr userData)
        {
            if (false == AllowUse)
            {
                throw new DownLoadableAppException("Only allowed for platform level privileged app");
            }
            Log.Info(Tag, "InstallApp");

            uint key = 0;
            lock (_locker)
            {
                try
                {
                    key = bridge.StoreInstallCallBack(InstallEventNotify, userData, Bridge.TypeInstall.TypeInstallUninstall);
                }
                catch (global::System.ArgumentException)
                {
                    Log.Info(Tag, string.Format("callback was already registered with same callback"));
                }
            }

            // The AppControl's native handle is passed straight through, so installRequest must
            // stay alive until this call returns.
            int res = Interop.WASManagerAPI.WASInstallApp_0(installRequest.SafeAppControlHandle, bridge.installhandler, (IntPtr)key);

            Log.Info(Tag, res.ToString());

            if (res != 0)
            {
                // Logs and the exception show the AppControl's ApplicationId even though the label
                // says StoreId.
                Log.Error(Tag, string.Format("StoreId = {0} call install app fail, res = {1}",
                    installRequest.ApplicationId, res));
                throw new DownLoadableAppException("Send install " + installRequest.ApplicationId +
                    " request to webappservice module fail, res = " + res.ToString());
            }
            else
            {
                Log.Info(Tag, string.Format("StoreId = {0} call install ok", installRequest.ApplicationId));
            }

        }

        /// <summary>
        /// Skip update popup.
        /// </summary>
        /// <param name="id">Tizen application id.</param>
        /// <exception cref="DownLoadableAppException">Thrown when request SkipUpdatePopup operation to webappservice module failed.</exception>

        public bool SkipUpdatePopup(string id)
        {
            if (false == AllowUse)
            {
                throw new DownLoadableAppException("Only allowed for platform level privileged app");
            }
            bool bResult = true;

            // Failure is reported as false and never throws; only the missing privilege throws.
            int result = Interop.WASManagerAPI.WASSkipUpdatePopup_0(id);

            if (result != 0)
            {
                bResult = false;
                Log.Error(Tag, string.Format("Id = {0} set skip update popup fail, res = {1}",
                    id, result));
            }
            else
            {
                Log.Info(Tag, string.Format("Id = {0} set skip update popup ok",
                    id));
            }
            return bResult;
        }

        /// <summary>
        /// Sync status enumerations.
        /// </summary>
        public enum AppSyncStatus : int
        {
            Init = 0,
            Start = 1,
            Complete = 2,
            FailOther = 3,
            FailMemoryFull = 4,
        }

        /// <summary>
        /// Get apps syncStatus.
        /// </summary>
        /// <param name="Status">Status.</param>
        /// <exception cref="DownLoadableAppException">Thrown when request getting apps syncStatus operation to webappservice module failed.</exception>
        public void GetAppSyncStatus(out AppSyncStatus Status)
        {
            if (false == AllowUse)
            {
                throw new DownLoadableAppException("Only allowed for platform level privileged app");
            }

            Log.Info(Tag, string.Format("GetAppSyncStatus in"));

            Interop.WASManagerAPI.was_apps_sync_status_e nativeStatus;

            int res = Interop.WASManagerAPI.WASGetAppsSyncStatus_0(out nativeStatus);

            if (res != 0)
            {
                Log.Error(Tag, string.Format("Call get app sync status api fail, res = {0}", res));
                throw new DownLoadableAppException("Send get app sync status request to webappservice module fail, res = " + res.ToString());
            }
            else
            {
                Log.Info(Tag, string.Format("Call get app sync status api ok"));
            }

            // The cast relies on AppSyncStatus sharing the native enum's numbering, 0 through 4.
            Status = (AppSyncStatus)nativeStatus;

            Log.Info(Tag, string.Format("App sync status {0}", Status));
        }

        /// <summary>
        /// Reset buildin apps.
        /// </summary>
        /// <param name="BuiltinResetEventNotify">The callback property {events} to be registed.</param>
        /// <param name="userData">The application-specific {userData} to be sent to the callback function <see cref="BuiltinAppServiceResetHandler"/>.</param>
        /// <exception cref="DownLoadableAppException">Thrown when request buildin apps reset operation to webappservice module failed.</exception>
        public void BuiltinAppServiceReset(BuiltinAppServiceResetHandler BuiltinResetEventNotify, IntPtr userData)
        {
            if (false == AllowUse)
            {
                throw new DownLoadableAppException("Only allowed for platform level privileged app");
            }
            Log.Info(Tag, "BuiltinAppServiceReset");

            uint key = 0;
            lock (_locker)
            {
                try
                {
                    key = bridge.StoreBuiltinServiceResetCallBack(BuiltinResetEventNotify, userData);
                }
                catch (global::System.ArgumentException)
                {
                    Log.Info(Tag, string.Format("callback was already registered with same callback"));
                }
            }

            // Reset progress arrives through builtinAppServiceResethandler as event types 500 to
            // 502.
            int res = Interop.WASManagerAPI.WASBuiltinAppServiceReset_0(bridge.builtinAppServiceResethandler, (IntPtr)key);

            Log.Info(Tag, res.ToString());

            if (res != 0)
            {
                Log.Error(Tag, string.Format("Call builtin app service reset api fail, res {0}",
                    res));
                throw new DownLoadableAppException("Send builtin app service reset to Webappservice module fail, res = " + res.ToString());
            }
            else
            {
                Log.Info(Tag, string.Format("Call builtin app service reset api ok "));
            }
        }

        /// <summary>
        /// Uninstall the application to the device.
        /// </summary>
        /// <param name="installRequest">
        /// AppControl Handle(ref. http://tizen.org/privilege/appcontrol.launch).
        ///  </param>
        /// <param name="InstallEventNotify"> The callback property {events} to be registed.</param>
        /// <param name="userData">The application-specific {userData} to be sent to the callback function <see cref="InstallEventHandler"/>.</param>
        /// <exception cref="DownLoadableAppException">Thrown when request UninstallApp operation to webappservice module failed.</exception>
        public void UninstallApp(AppControl installRequest, InstallEventHandler InstallEventNotify, IntPtr userData)
        {
            if (false == AllowUse)
            {
                throw new DownLoadableAppException("Only allowed for platform level privileged app");
            }
            Log.Info(Tag, "UninstallApp");

            uint key = 0;
            lock (_locker)
            {
                try
                {
                    key = bridge.StoreInstallCallBack(InstallEventNotify, userData, Bridge.TypeInstall.TypeInstallUninstall);
                }
                catch (global::System.ArgumentException)
                {
                    Log.Info(Tag, string.Format("callback was already registered with same callback"));
                }
            }

            // Uninstall uses the same TypeInstallUninstall registration and installhandler as
            // InstallApp.
            int res = Interop.WASManagerAPI.WASUninstallApp_0(installRequest.SafeAppControlHandle, bridge.installhandler, (IntPtr)key);

            Log.Info(Tag, res.ToString());

            if (res != 0)
            {
                Log.Error(Tag, string.Format("StoreId = {0} call uninstall app fail, res = {1}",
                    installRequest.ApplicationId, res));
                throw new DownLoadableAppException("Send uninstall " + installRequest.ApplicationId +
                " request to webappservice module fail, res = " + res.ToString());
            }
            else
            {
                Log.Info(Tag, string.Format("StoreId = {0} call uninstall ok", installRequest.ApplicationId));
            }
        }
    }
}
