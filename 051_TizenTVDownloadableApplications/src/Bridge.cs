/*
 * Turns native app-manager notifications into managed events and per-request handler calls.
 * Broadcast-style callbacks (sync progress, auto-update, launch state, app lists) map each
 * Interop.CallBackType to an AppManager or AppLaunch result and raise one of the Bridge's events.
 * Request-scoped callbacks work through a static dictionary: a Store* method saves a
 * StorCallBackInfo under a uint index and returns that index. The static callbacks read their
 * userData pointer back as that index, call the stored handler with the caller's own userData,
 * and, for one-shot or finished requests, drop the entry. The single Bridge comes from Instance,
 * and its constructor binds the delegate fields to these methods.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Tizen.TV.DownloadableApplications
{
    /// <summary>
    /// Singleton: the constructor is private, so the only instance is the one Instance creates.
    /// That instance owns the delegate fields, which means those delegate objects stay reachable
    /// for as long as the Bridge does.
    /// </summary>
    internal class Bridge
    {
        /// <summary>
        /// Log tag passed to every Log.Info and Log.Error call in this class.
        /// </summary>
        private const string Tag = "DownloadableApplications";
        /// <summary>
        /// Each delegate field is assigned once in the constructor and points at one of the notify
        /// methods below. Lambda-wrapped fields forward every argument unchanged. Fields assigned a
        /// static method directly (launch, install, store id) call it without an instance.
        /// </summary>
        internal global::Interop.was_app_notify_cb syncResulthandler;
        internal global::Interop.WASManagerAPI.was_app_list_cb synclisthandler;
        internal global::Interop.was_app_notify_cb launchandler;
        internal global::Interop.WASManagerAPI.was_app_list_cb autoupdate_listhandler;
        internal global::Interop.was_app_notify_cb autoupdate_resulthandler;
        internal global::Interop.was_app_notify_cb installhandler;
        internal global::Interop.WASManagerAPI.was_app_id_notify_cb requeststoreidhandler;
        internal global::Interop.WASManagerAPI.was_builtin_app_service_reset_cb builtinAppServiceResethandler;
        internal global::Interop.WASManagerAPI.was_app_install_status_cb wasAppStatushandler;
        internal global::Interop.WASDBAPI.was_factory_reset_type_changed_cb factoryResetTypeChangehandler;
        internal global::Interop.WASDBAPI.was_appsync_start_changed_cb appsyncStartChangehandler;
        internal global::Interop.WASDBAPI.was_smarthub_reset_status_changed_cb smarthubResetChangehandler;
        internal global::Interop.WASDBAPI.was_installed_appid_changed_cb installedAppIdChangehandler;
        internal global::Interop.WASManagerAPI.was_remove_app_user_data_cb removeAppUserDataResethandler;
        /// <summary>
        /// Private event raised only from AppNotifyCallBack, for the terminate and terminate-failed
        /// outcomes. It carries the raw NotifyCallBackEventArgs rather than an AppManager type.
        /// </summary>
        private event NotifyCallBackEventHandler Terminated;

        /// <summary>
        /// Instance events raised with the Bridge as sender, except the auto-update completion in
        /// AppNotifyCallBack, which passes null. A subscriber added here receives every matching
        /// notification, not only those of one request.
        /// </summary>
        public event AppManager.SyncEventHandler SyncResultNotify;
        public event AppManager.SyncListEventHandler SyncListNotify;
        public event AppManager.AutoUpdateEventHandler AutoUpdateResultNotify;
        public event AppManager.AutoUpdateListEventHandler AutoUpdateListNotify;
        /// <summary>
        /// Static, unlike the other events, because LaunchNotifyCallBack is static and raises it
        /// without a Bridge instance.
        /// </summary>
        public static event AppLaunch.LaunchStatusChangedEventHandler LaunchStatusChanged;

        /// <summary>
        /// Sets how long an install registration survives in InstallNotifyCallBack.
        /// TypeInstallUninstall is dropped on any terminal download, install or uninstall event.
        /// TypeMultiInstallUninstall is dropped only on install or uninstall success or failure.
        /// TypeMonitor is never dropped there.
        /// </summary>
        internal enum TypeInstall
        {
            TypeInstallUninstall,
            TypeMultiInstallUninstall,
            TypeMonitor,
        }

        /// <summary>
        /// Guards only the creation of _instance. It plays no part in access to registerCallbacks
        /// or uIndex.
        /// </summary>
        private static object _lock = new object();
        private static Bridge _instance = null;

        /// <summary>
        /// Double-checked lazy creation. The outer null test skips the lock once the instance
        /// exists. The inner test stops a second thread that waited on the lock from building
        /// another Bridge.
        /// </summary>
        public static Bridge Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (_lock)
                    {
                        if (_instance == null)
                        {
                            _instance = new Bridge();
                        }
                    }
                }
                return _instance;
            }
        }

        /// <summary>
        /// Only binds delegate fields; nothing is registered with native code here. The lambdas
        /// capture this, so sync, list and auto-update notifications reach this instance's events.
        /// </summary>
        private Bridge()
        {
                syncResulthandler = (String appId, global::Interop.CallBackType type, int progress, int result, IntPtr userDat) => { SyncNotifyCallBack(appId, type, progress, result, userDat); };
                synclisthandler = (IntPtr userData, int result, IntPtr appsinfo, uint count) => { ListNotifyCallBack(userData, result, appsinfo, count); };
                // LaunchNotifyCallBack and InstallNotifyCallBack are static, so these two fields
                // bind directly to the method group instead of through a wrapping lambda.
                launchandler = LaunchNotifyCallBack;
                autoupdate_listhandler = (IntPtr userData, int result, IntPtr appsinfo, uint count) => { AutoUpdateListNotifyCallBack(userData, result, appsinfo, count); };
                autoupdate_resulthandler = (string appId, global::Interop.CallBackType type, int progress, int result, IntPtr userDat) => { AutoUpdateNotifyCallBack(appId, type, progress, result, userDat); };
                installhandler = InstallNotifyCallBack;
                requeststoreidhandler = RequestStoreidNotifyCallBack;
                builtinAppServiceResethandler = (type, progress, userDat) => { BuiltinAppServiceResetNotifyCallBack(type, progress, userDat); };
                wasAppStatushandler = (storeId, status, userDat) => { AppInstallStatusNotifyCallBack(storeId, status, userDat); };
                factoryResetTypeChangehandler = (type, userDat) => { FactoryResetTypeChangeNotifyCallBack(type, userDat); };
                appsyncStartChangehandler = (status, userDat) => { AppsyncStartChangeNotifyCallBack(status, userDat); };
                smarthubResetChangehandler = (status, userDat) => { SmarthubResetChangeNotifyCallBack(status, userDat); };
                installedAppIdChangehandler = (app_id, userDat) => { InstalledAppIdChangeNotifyCallBack(app_id, userDat); };
                removeAppUserDataResethandler = (storeId, result, userData) => { RemoveAppUserDataNotifyCallBack(storeId, result, userData); };
        }

        /// <summary>
        /// Raw copy of one notification's arguments. SyncNotifyCallBack fills it only for logging;
        /// AppNotifyCallBack passes it to Terminated.
        /// </summary>
        internal class NotifyCallBackEventArgs : global::System.EventArgs
        {
            public String storeId;
            public global::Interop.CallBackType type;
            public int progress;
            public int result;
            public IntPtr userData;
        };
        private delegate void NotifyCallBackEventHandler(object sender, NotifyCallBackEventArgs e);

        /// <summary>
        /// Maps launch-related callback types to AppLaunch.LanchedState and raises the static
        /// LaunchStatusChanged. The native result is cast straight to LaunchedErrCode without
        /// checking, so any integer passes through. Types outside the six launch and resume cases
        /// raise nothing.
        /// </summary>
        internal static void LaunchNotifyCallBack(String appId, global::Interop.CallBackType type, int progress, int result, IntPtr userData)
        {
            AppLaunch.LaunchStatusChangedEventArgs eventargs = new AppLaunch.LaunchStatusChangedEventArgs();
            eventargs.StoreId = appId;
            eventargs.UserData = userData;
            eventargs.Errorcode = (AppLaunch.LaunchedErrCode)result;

            Log.Info(Tag, $"LaunchNotifyCallBack in appId {appId} type {type} result {result}", "/home/abuild/rpmbuild/BUILD/csapi-tv-downloadableapplications-1.1.9/Tizen.TV.DownloadableApplications/Tizen.TV.DownloadableApplications/Bridge.cs", "LaunchNotifyCallBack", 243);
            // Every handled case fills in only State; StoreId, UserData and Errorcode are already
            // set above, so all launch events carry the same fields.
            switch (type)
            {
                case Interop.CallBackType.WAS_EVENT_LAUNCH_START:
                    eventargs.State = AppLaunch.LanchedState.LaunchStart;
                    Log.Info(Tag, $"Interop.CallBackType.WAS_EVENT_LAUNCH_START", "/home/abuild/rpmbuild/BUILD/csapi-tv-downloadableapplications-1.1.9/Tizen.TV.DownloadableApplications/Tizen.TV.DownloadableApplications/Bridge.cs", "LaunchNotifyCallBack", 249);
                    LaunchStatusChanged?.Invoke(eventargs);
                    break;
                case Interop.CallBackType.WAS_EVENT_LAUNCHED:
                    eventargs.State = AppLaunch.LanchedState.Launched;
                    Log.Info(Tag, $"Interop.CallBackType.WAS_EVENT_LAUNCHED", "/home/abuild/rpmbuild/BUILD/csapi-tv-downloadableapplications-1.1.9/Tizen.TV.DownloadableApplications/Tizen.TV.DownloadableApplications/Bridge.cs", "LaunchNotifyCallBack", 256);
                    LaunchStatusChanged?.Invoke(eventargs);
                    break;
                case Interop.CallBackType.WAS_EVENT_SHOWED:
                    eventargs.State = AppLaunch.LanchedState.Showed;
                    Log.Info(Tag, $"Interop.CallBackType.WAS_EVENT_SHOWED", "/home/abuild/rpmbuild/BUILD/csapi-tv-downloadableapplications-1.1.9/Tizen.TV.DownloadableApplications/Tizen.TV.DownloadableApplications/Bridge.cs", "LaunchNotifyCallBack", 263);
                    LaunchStatusChanged?.Invoke(eventargs);
                    break;
                case Interop.CallBackType.WAS_EVENT_LAUNCH_FAILED:
                    eventargs.State = AppLaunch.LanchedState.Fail;
                    Log.Info(Tag, $"Interop.CallBackType.WAS_EVENT_LAUNCH_FAILED", "/home/abuild/rpmbuild/BUILD/csapi-tv-downloadableapplications-1.1.9/Tizen.TV.DownloadableApplications/Tizen.TV.DownloadableApplications/Bridge.cs", "LaunchNotifyCallBack", 270);
                    LaunchStatusChanged?.Invoke(eventargs);
                    break;
                case Interop.CallBackType.WAS_EVENT_RESUME:
                    eventargs.State = AppLaunch.LanchedState.Resume;
                    Log.Info(Tag, $"WAS_EVENT_RESUME", "/home/abuild/rpmbuild/BUILD/csapi-tv-downloadableapplications-1.1.9/Tizen.TV.DownloadableApplications/Tizen.TV.DownloadableApplications/Bridge.cs", "LaunchNotifyCallBack", 277);
                    LaunchStatusChanged?.Invoke(eventargs);
                    break;
                case Interop.CallBackType.WAS_EVENT_RESUME_FAILED:
                    eventargs.State = AppLaunch.LanchedState.ResumeFail;
                    Log.Info(Tag, $"WAS_EVENT_RESUME_FAILED", "/home/abuild/rpmbuild/BUILD/csapi-tv-downloadableapplications-1.1.9/Tizen.TV.DownloadableApplications/Tizen.TV.DownloadableApplications/Bridge.cs", "LaunchNotifyCallBack", 284);
                    LaunchStatusChanged?.Invoke(eventargs);
                    break;
                // Any other callback type, such as install or download events arriving on this
                // path, is ignored without a log entry.
                default:
                    break;
            }
        }

        /// <summary>
        /// Converts a native sync notification into AppManager.SyncResultEventArgs and raises
        /// SyncResultNotify. The switch has no default, so types it does not list produce no event.
        /// </summary>
        internal void SyncNotifyCallBack(String appId, global::Interop.CallBackType type, int progress, int result, IntPtr userData)
        {
            // This raw copy is only used for the two log lines; the event raised below is built
            // separately.
            NotifyCallBackEventArgs eventargs = new NotifyCallBackEventArgs();
            eventargs.storeId = appId;
            eventargs.type = type;
            eventargs.progress = progress;
            eventargs.result = result;
            eventargs.userData = userData;
            Log.Info(Tag, $"SyncNotifyCallBack in type {type}", "/home/abuild/rpmbuild/BUILD/csapi-tv-downloadableapplications-1.1.9/Tizen.TV.DownloadableApplications/Tizen.TV.DownloadableApplications/Bridge.cs", "SyncNotifyCallBack", 303);
            Log.Info(Tag, "storeId="+eventargs.storeId + ", progress=" + eventargs.progress.ToString() + ", result=" + eventargs.result.ToString() + ", type=" + eventargs.type.ToString(), "/home/abuild/rpmbuild/BUILD/csapi-tv-downloadableapplications-1.1.9/Tizen.TV.DownloadableApplications/Tizen.TV.DownloadableApplications/Bridge.cs", "SyncNotifyCallBack", 304);
            // Defaults keep the fields defined for cases that do not set them. For example,
            // WAS_EVENT_APP_SYNC_COMPLETED leaves StoreId as string.Empty and Progress as 0, and
            // WAS_EVENT_DOWNLOAD_SUCCESS leaves Progress at 0 even if the native value was 50.
            AppManager.SyncResultEventArgs mgrsyncresult = new AppManager.SyncResultEventArgs();
            mgrsyncresult.StoreId = string.Empty;
            mgrsyncresult.Progress = 0;
            mgrsyncresult.ErrorCode = AppManager.ErrorCodeEnum.ErrNone;
            mgrsyncresult.UserData = userData;

            // Start and progress cases copy progress and force ErrNone. Failure and cancel cases
            // copy result into ErrorCode instead of progress. Download success also copies result,
            // while install and uninstall success force ErrNone.
            switch(type)
            {
                case Interop.CallBackType.WAS_EVENT_INSTALL_START:
                    mgrsyncresult.Result = AppManager.SyncResult.SyncInstallStart;
                    mgrsyncresult.StoreId = appId;
                    mgrsyncresult.Progress = progress;
                    mgrsyncresult.ErrorCode = AppManager.ErrorCodeEnum.ErrNone;
                    SyncResultNotify?.Invoke(this, mgrsyncresult);
                    break;
                case Interop.CallBackType.WAS_EVENT_DOWNLOAD_PROGRESS:
                    mgrsyncresult.Result =AppManager.SyncResult.SyncDownloadProgress;
                    mgrsyncresult.StoreId = appId;
                    mgrsyncresult.Progress = progress;
                    mgrsyncresult.ErrorCode = AppManager.ErrorCodeEnum.ErrNone;
                    SyncResultNotify?.Invoke(this, mgrsyncresult);
                    break;
                // Unlike the install and uninstall success cases, download success takes its
                // ErrorCode from the native result rather than forcing ErrNone.
                case Interop.CallBackType.WAS_EVENT_DOWNLOAD_SUCCESS:
                    mgrsyncresult.Result =AppManager.SyncResult.SyncDownloadSuccess;
                    mgrsyncresult.StoreId = appId;
                    mgrsyncresult.ErrorCode = (AppManager.ErrorCodeEnum)result;
                    SyncResultNotify?.Invoke(this, mgrsyncresult);
                    break;
                case Interop.CallBackType.WAS_EVENT_DOWNLOAD_FAILED:
                    mgrsyncresult.Result =AppManager.SyncResult.SyncDownloadFail;
                    mgrsyncresult.StoreId = appId;
                    mgrsyncresult.ErrorCode = (AppManager.ErrorCodeEnum)result;
                    SyncResultNotify?.Invoke(this, mgrsyncresult);
                    break;
                case Interop.CallBackType.WAS_EVENT_DOWNLOAD_CANCELED:
                    mgrsyncresult.Result =AppManager.SyncResult.SyncDownloadCancel;
                    mgrsyncresult.StoreId = appId;
                    mgrsyncresult.ErrorCode = (AppManager.ErrorCodeEnum)result;
                    SyncResultNotify?.Invoke(this, mgrsyncresult);
                    break;
                case Interop.CallBackType.WAS_EVENT_INSTALL_PROGRESS:
                    mgrsyncresult.Result= AppManager.SyncResult.SyncInstallProgress;
                    mgrsyncresult.StoreId = appId;
                    mgrsyncresult.Progress = progress;
                    mgrsyncresult.ErrorCode = AppManager.ErrorCodeEnum.ErrNone;
                    SyncResultNotify?.Invoke(this, mgrsyncresult);
                    break;
                case Interop.CallBackType.WAS_EVENT_INSTALL_SUCCESS:
                    mgrsyncresult.Result= AppManager.SyncResult.SyncInstallSuccess;
                    mgrsyncresult.StoreId = appId;
                    mgrsyncresult.ErrorCode = AppManager.ErrorCodeEnum.ErrNone;
                    SyncResultNotify?.Invoke(this, mgrsyncresult);
                    break;
                // WAS_EVENT_INSTALL_FALIED is the enum member's own spelling and maps to
                // SyncInstallFail.
                case Interop.CallBackType.WAS_EVENT_INSTALL_FALIED:
                    mgrsyncresult.Result= AppManager.SyncResult.SyncInstallFail;
                    mgrsyncresult.StoreId = appId;
                    mgrsyncresult.ErrorCode = (AppManager.ErrorCodeEnum)result;
                    SyncResultNotify?.Invoke(this, mgrsyncresult);
                    break;
                case Interop.CallBackType.WAS_EVENT_UNINSTALL_START:
                    mgrsyncresult.Result = AppManager.SyncResult.SyncUnInstallStart;
                    mgrsyncresult.StoreId = appId;
                    mgrsyncresult.Progress = progress;
                    mgrsyncresult.ErrorCode = AppManager.ErrorCodeEnum.ErrNone;
                    SyncResultNotify?.Invoke(this, mgrsyncresult);
                    break;
                case Interop.CallBackType.WAS_EVENT_UNINSTALL_PROGRESS:
                    mgrsyncresult.Result = AppManager.SyncResult.SyncUnInstallProgress;
                    mgrsyncresult.StoreId = appId;
                    mgrsyncresult.Progress = progress;
                    mgrsyncresult.ErrorCode = AppManager.ErrorCodeEnum.ErrNone;
                    SyncResultNotify?.Invoke(this, mgrsyncresult);
                    break;
                case Interop.CallBackType.WAS_EVENT_UNINSTALL_SUCCESS:
                    mgrsyncresult.Result = AppManager.SyncResult.SyncUnInstallSuccess;
                    mgrsyncresult.StoreId = appId;
                    mgrsyncresult.ErrorCode = AppManager.ErrorCodeEnum.ErrNone;
                    SyncResultNotify?.Invoke(this, mgrsyncresult);
                    break;
                case Interop.CallBackType.WAS_EVENT_UNINSTALL_FAILED:
                    mgrsyncresult.Result = AppManager.SyncResult.SyncUnInstallFail;
                    mgrsyncresult.StoreId = appId;
                    mgrsyncresult.ErrorCode = (AppManager.ErrorCodeEnum)result;
                    SyncResultNotify?.Invoke(this, mgrsyncresult);
                    break;
                // The four app-sync summary cases never set StoreId, so subscribers see
                // string.Empty. Only SyncFail carries the native result as ErrorCode.
                case Interop.CallBackType.WAS_EVENT_APP_SYNC_COMPLETED:
                    mgrsyncresult.Result = AppManager.SyncResult.SyncSuccess;
                    mgrsyncresult.ErrorCode = AppManager.ErrorCodeEnum.ErrNone;
                    SyncResultNotify?.Invoke(this, mgrsyncresult);
                    break;
                case Interop.CallBackType.WAS_EVENT_APP_SYNC_UNINSTALL_COMPLETED:
                    mgrsyncresult.Result = AppManager.SyncResult.SyncUninstallComplete;
                    mgrsyncresult.ErrorCode = AppManager.ErrorCodeEnum.ErrNone;
                    SyncResultNotify?.Invoke(this, mgrsyncresult);
                    break;
                case Interop.CallBackType.WAS_EVENT_APP_SYNC_INSTALL_COMPLETED:
                    mgrsyncresult.Result = AppManager.SyncResult.SyncInstallComplete;
                    mgrsyncresult.ErrorCode = AppManager.ErrorCodeEnum.ErrNone;
                    SyncResultNotify?.Invoke(this, mgrsyncresult);
                    break;
                case Interop.CallBackType.WAS_EVENT_APP_SYNC_FAILED:
                    mgrsyncresult.Result = AppManager.SyncResult.SyncFail;
                    mgrsyncresult.ErrorCode = (AppManager.ErrorCodeEnum)result;
                    SyncResultNotify?.Invoke(this, mgrsyncresult);
                    break;
                // Plugin events are matched but deliberately produce no SyncResultNotify.
                case Interop.CallBackType.WAS_EVENT_INSTALL_PLUGIN:
                    break;
                case Interop.CallBackType.WAS_EVENT_DOWNLOAD_PLUGIN_FAILED:
                    break;
                case Interop.CallBackType.WAS_EVENT_INSTALL_PLUGIN_SUCCESS:
                    break;
                case Interop.CallBackType.WAS_EVENT_INSTALL_PLUGIN_FAILED:
                    break;
            }
        }

        /// <summary>
        /// Handles restore, auto-update completion and terminate notifications. Restore outcomes
        /// and any other type are accepted and dropped.
        /// </summary>
        internal void AppNotifyCallBack(String appId, global::Interop.CallBackType type, int progress, int result, IntPtr userData)
        {
            NotifyCallBackEventArgs eventargs = new NotifyCallBackEventArgs();
            eventargs.storeId = appId;
            eventargs.type = type;
            eventargs.progress = progress;
            eventargs.result = result;
            eventargs.userData = userData;
            Log.Info(Tag, $"AppNotifyCallBack type {type}", "/home/abuild/rpmbuild/BUILD/csapi-tv-downloadableapplications-1.1.9/Tizen.TV.DownloadableApplications/Tizen.TV.DownloadableApplications/Bridge.cs", "AppNotifyCallBack", 465);
            Log.Info(Tag, "storeId1=" + eventargs.storeId + ", progress=" + eventargs.progress.ToString() + ", result=" + eventargs.result.ToString() + ", type=" + eventargs.type.ToString(), "/home/abuild/rpmbuild/BUILD/csapi-tv-downloadableapplications-1.1.9/Tizen.TV.DownloadableApplications/Tizen.TV.DownloadableApplications/Bridge.cs", "AppNotifyCallBack", 466);
            switch (type)
            {
                case Interop.CallBackType.WAS_EVENT_RM_RESTORE_SUCCESS:
                    break;
                case Interop.CallBackType.WAS_EVENT_RM_RESTORE_FAILED:
                    break;
                // The event args here get only Result and UserData. StoreId, Progress and
                // ErrorCode keep their defaults, and the sender is null rather than this.
                case Interop.CallBackType.WAS_EVENT_APP_AUTO_UPDATE_COMPLETE:
                    AppManager.AutoUpdateResultEventArgs autoargs = new AppManager.AutoUpdateResultEventArgs();
                    autoargs.Result = AppManager.AutoUpdateResult.Success;
                    autoargs.UserData = userData;
                    AutoUpdateResultNotify?.Invoke(null, autoargs);
                    break;
                // Both terminate outcomes raise the same Terminated event. The handler tells
                // success from failure through e.type.
                case Interop.CallBackType.WAS_EVENT_TERMINATE:
                    Log.Info(Tag, $"Interop.CallBackType.WAS_EVENT_TERMINATE", "/home/abuild/rpmbuild/BUILD/csapi-tv-downloadableapplications-1.1.9/Tizen.TV.DownloadableApplications/Tizen.TV.DownloadableApplications/Bridge.cs", "AppNotifyCallBack", 485);
                    Terminated?.Invoke(null, eventargs);
                    break;
                case Interop.CallBackType.WAS_EVENT_TERMINATE_FAILED:
                    Log.Info(Tag, $"Interop.CallBackType.WAS_EVENT_TERMINATE_FAILED", "/home/abuild/rpmbuild/BUILD/csapi-tv-downloadableapplications-1.1.9/Tizen.TV.DownloadableApplications/Tizen.TV.DownloadableApplications/Bridge.cs", "AppNotifyCallBack", 491);
                    Terminated?.Invoke(null, eventargs);
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Auto-update counterpart of SyncNotifyCallBack, raising AutoUpdateResultNotify.
        /// </summary>
        internal void AutoUpdateNotifyCallBack(String appId, global::Interop.CallBackType type, int progress, int result, IntPtr userData)
        {
            Log.Info(Tag, $"AutoUpdateNotifyCallBack in type {type}", "/home/abuild/rpmbuild/BUILD/csapi-tv-downloadableapplications-1.1.9/Tizen.TV.DownloadableApplications/Tizen.TV.DownloadableApplications/Bridge.cs", "AutoUpdateNotifyCallBack", 502);
            Log.Info(Tag, "appId="+appId + ", progress=" + progress.ToString() + ", result=" + result.ToString() + ", type=" + type.ToString(), "/home/abuild/rpmbuild/BUILD/csapi-tv-downloadableapplications-1.1.9/Tizen.TV.DownloadableApplications/Tizen.TV.DownloadableApplications/Bridge.cs", "AutoUpdateNotifyCallBack", 503);
            // StoreId and Progress are copied before the switch, so every auto-update event
            // carries them, including failures and completions. SyncNotifyCallBack, by contrast,
            // copies progress only for start and progress events.
            AppManager.AutoUpdateResultEventArgs eventargs = new AppManager.AutoUpdateResultEventArgs();
            eventargs.UserData = userData;
            eventargs.StoreId = appId;
            eventargs.Progress = progress;

            // As in SyncNotifyCallBack, download success, failure and cancel plus install failure
            // use the native result as ErrorCode; the other cases force ErrNone. With no default,
            // unlisted types, including uninstall events, raise nothing.
            switch(type)
            {
                case Interop.CallBackType.WAS_EVENT_INSTALL_START:
                    eventargs.Result = AppManager.AutoUpdateResult.InstallStart;
                    eventargs.ErrorCode = AppManager.ErrorCodeEnum.ErrNone;
                    AutoUpdateResultNotify?.Invoke(this, eventargs);
                    break;
                case Interop.CallBackType.WAS_EVENT_DOWNLOAD_PROGRESS:
                    eventargs.Result = AppManager.AutoUpdateResult.DownloadProgress;
                    eventargs.ErrorCode = AppManager.ErrorCodeEnum.ErrNone;
                    AutoUpdateResultNotify?.Invoke(this, eventargs);
                    break;
                case Interop.CallBackType.WAS_EVENT_DOWNLOAD_SUCCESS:
                    eventargs.Result = AppManager.AutoUpdateResult.DownloadSuccess;
                    eventargs.ErrorCode = (AppManager.ErrorCodeEnum)result;
                    AutoUpdateResultNotify?.Invoke(this, eventargs);
                    break;
                case Interop.CallBackType.WAS_EVENT_DOWNLOAD_FAILED:
                    eventargs.Result = AppManager.AutoUpdateResult.DownloadFailed;
                    eventargs.ErrorCode = (AppManager.ErrorCodeEnum)result;
                    AutoUpdateResultNotify?.Invoke(this, eventargs);
                    break;
                case Interop.CallBackType.WAS_EVENT_DOWNLOAD_CANCELED:
                    eventargs.Result = AppManager.AutoUpdateResult.DownloadCanceled;
                    eventargs.ErrorCode = (AppManager.ErrorCodeEnum)result;
                    AutoUpdateResultNotify?.Invoke(this, eventargs);
                    break;
                case Interop.CallBackType.WAS_EVENT_INSTALL_PROGRESS:
                    eventargs.Result = AppManager.AutoUpdateResult.InstallProgress;
                    eventargs.ErrorCode = AppManager.ErrorCodeEnum.ErrNone;
                    AutoUpdateResultNotify?.Invoke(this, eventargs);
                    break;
                case Interop.CallBackType.WAS_EVENT_INSTALL_SUCCESS:
                    eventargs.Result = AppManager.AutoUpdateResult.InstallSuccess;
                    eventargs.ErrorCode = AppManager.ErrorCodeEnum.ErrNone;
                    AutoUpdateResultNotify?.Invoke(this, eventargs);
                    break;
                case Interop.CallBackType.WAS_EVENT_INSTALL_FALIED:
                    eventargs.Result = AppManager.AutoUpdateResult.InstallFailed;
                    eventargs.ErrorCode = (AppManager.ErrorCodeEnum)result;
                    AutoUpdateResultNotify?.Invoke(this, eventargs);
                    break;

                // A sync install-completed notification on this path is reported as
                // AutoUpdateResult.InstallCompleted, separate from the final Success case below.
                case Interop.CallBackType.WAS_EVENT_APP_SYNC_INSTALL_COMPLETED:
                    eventargs.Result = AppManager.AutoUpdateResult.InstallCompleted;
                    eventargs.ErrorCode = AppManager.ErrorCodeEnum.ErrNone;
                    AutoUpdateResultNotify?.Invoke(this, eventargs);
                    break;
                case Interop.CallBackType.WAS_EVENT_APP_AUTO_UPDATE_COMPLETE:
                    eventargs.Result = AppManager.AutoUpdateResult.Success;
                    eventargs.ErrorCode = AppManager.ErrorCodeEnum.ErrNone;
                    AutoUpdateResultNotify?.Invoke(this, eventargs);
                    break;
                case Interop.CallBackType.WAS_EVENT_INSTALL_PLUGIN:
                    break;
                case Interop.CallBackType.WAS_EVENT_DOWNLOAD_PLUGIN_FAILED:
                    break;
                case Interop.CallBackType.WAS_EVENT_INSTALL_PLUGIN_SUCCESS:
                    break;
                case Interop.CallBackType.WAS_EVENT_INSTALL_PLUGIN_FAILED:
                    break;
            }

        }

        /// <summary>
        /// Reads a native array of listCount AppSyncListData structures laid out back to back,
        /// copying each into a managed MgrAppInfo. A count of 0 yields an empty list. A null
        /// pointer with a nonzero count is logged, the loop stops, and an empty list is returned.
        /// The method only reads the native memory.
        /// </summary>
        internal List<MgrAppInfo> MarshalSyncStructArrayToList(IntPtr app_list, uint listCount)
        {
            List<MgrAppInfo> outList = new List<MgrAppInfo>();
            Log.Info(Tag, "MarshalSyncStructArrayToList structSize " + Marshal.SizeOf<Interop.AppSyncListData>() + ", listCount " + listCount.ToString()+", app_list "+app_list, "/home/abuild/rpmbuild/BUILD/csapi-tv-downloadableapplications-1.1.9/Tizen.TV.DownloadableApplications/Tizen.TV.DownloadableApplications/Bridge.cs", "MarshalSyncStructArrayToList", 601);
            // Stride between elements. For a struct size of 200 and app_list at 0x1000, elements
            // are read at 0x1000, 0x10C8 and 0x1190 for a count of 3.
            long structSize = Marshal.SizeOf<Interop.AppSyncListData>();
            for (int i = 0; i < listCount; i++)
            {
                // app_list is advanced inside the loop, so this check only fails when the pointer
                // passed in was null; the stride is always added to a non-null address.
                if (IntPtr.Zero != app_list)
                {
                    Interop.AppSyncListData ap = Marshal.PtrToStructure<Interop.AppSyncListData>(app_list);
                    outList.Add(new MgrAppInfo(ap));

                    // The address is advanced as a 64-bit value, so the arithmetic does not
                    // truncate on 64-bit pointers.
                    app_list = new IntPtr(app_list.ToInt64() + structSize);
                    Log.Error(Tag, "app_list" + app_list.ToString() + "list count "+listCount.ToString(), "/home/abuild/rpmbuild/BUILD/csapi-tv-downloadableapplications-1.1.9/Tizen.TV.DownloadableApplications/Tizen.TV.DownloadableApplications/Bridge.cs", "MarshalSyncStructArrayToList", 610);
                }
                else
                {
                    Log.Error(Tag, "app_list is NULL,sync list count " + listCount.ToString(), "/home/abuild/rpmbuild/BUILD/csapi-tv-downloadableapplications-1.1.9/Tizen.TV.DownloadableApplications/Tizen.TV.DownloadableApplications/Bridge.cs", "MarshalSyncStructArrayToList", 614);
                    break;
                }
            }
            Log.Info(Tag, $"MarshalSyncStructArrayToList out", "/home/abuild/rpmbuild/BUILD/csapi-tv-downloadableapplications-1.1.9/Tizen.TV.DownloadableApplications/Tizen.TV.DownloadableApplications/Bridge.cs", "MarshalSyncStructArrayToList", 619);
            return outList;
        }

        /// <summary>
        /// Converts the native sync list and raises SyncListNotify. The native result is only
        /// written to the log; it is not passed on in the event args.
        /// </summary>
        internal void ListNotifyCallBack(IntPtr userData, int result, IntPtr appsinfo, uint count)
        {
            // Marshalled first so the log line below can report how many entries were actually
            // read next to the native count.
            List<MgrAppInfo> appsList = MarshalSyncStructArrayToList(appsinfo, count);
            int i = 0;
            Log.Error(Tag, "ListNotifyCallBack count " + count.ToString()+", result"+result.ToString() +", appsinfo "+ appsinfo.ToString() + ", userData  "+ userData.ToString() + ", count out" + appsList.Count.ToString(), "/home/abuild/rpmbuild/BUILD/csapi-tv-downloadableapplications-1.1.9/Tizen.TV.DownloadableApplications/Tizen.TV.DownloadableApplications/Bridge.cs", "ListNotifyCallBack", 628);
            for (i = 0; i < appsList.Count; i++)
            {
                Log.Info(Tag, "StoreId=" + appsList[i].StoreId + ", State="+appsList[i].State+", Title="+appsList[i].Title + ", AppIcon=" + appsList[i].AppIcon+ ", AppPanelIcon=" + appsList[i].AppPanelIcon + "" +
                     ",FirstScreenIcon=" + appsList[i].FirstScreenIcon + ",Version=" + appsList[i].Version + ", UpdateDate=" + appsList[i].UpdateDate + ", Size=" + appsList[i].Size + ", Featured=" + appsList[i].Featured +", IconClorPick="+ appsList[i].IconClorPick+ ", FontClorPick="+appsList[i].FontClorPick+", IsDisplay="+appsList[i].IsDisplay+
                    ", FirstScreenIconDir=" + appsList[i].FirstScreenIconDir+", HiddenInstall="+ appsList[i].IsHiddenInstall, "/home/abuild/rpmbuild/BUILD/csapi-tv-downloadableapplications-1.1.9/Tizen.TV.DownloadableApplications/Tizen.TV.DownloadableApplications/Bridge.cs", "ListNotifyCallBack", 632);
            }

            AppManager.MgrListEventArgs e = new AppManager.MgrListEventArgs();
            e.UserData = userData;
            e.AppsList = appsList;
            // Count reflects the entries actually marshalled. With a null appsinfo and count 5 it
            // is 0, matching AppsList.
            e.Count = (uint)appsList.Count;
            SyncListNotify?.Invoke(this, e);
            Log.Info(Tag, $"ListNotifyCallBack out", "/home/abuild/rpmbuild/BUILD/csapi-tv-downloadableapplications-1.1.9/Tizen.TV.DownloadableApplications/Tizen.TV.DownloadableApplications/Bridge.cs", "ListNotifyCallBack", 654);
        }

        /// <summary>
        /// Same flow as ListNotifyCallBack, but raises AutoUpdateListNotify. It does not log or
        /// forward the native result.
        /// </summary>
        internal void AutoUpdateListNotifyCallBack(IntPtr userData, int result, IntPtr appsinfo, uint count)
        {
            List<MgrAppInfo> appsList = MarshalSyncStructArrayToList(appsinfo, count);
            int i = 0;
            Log.Info(Tag, $"AutoUpdateListNotifyCallBack count {count}", "/home/abuild/rpmbuild/BUILD/csapi-tv-downloadableapplications-1.1.9/Tizen.TV.DownloadableApplications/Tizen.TV.DownloadableApplications/Bridge.cs", "AutoUpdateListNotifyCallBack", 664);

            for (i = 0; i < appsList.Count; i++)
            {
                Log.Info(Tag, "StoreId=" + appsList[i].StoreId + ", State="+appsList[i].State+", Title="+appsList[i].Title + ", AppIcon=" + appsList[i].AppIcon+ ", AppPanelIcon=" + appsList[i].AppPanelIcon + "" +", FirstScreenIcon=" + appsList[i].FirstScreenIcon + " Version=" + appsList[i].Version + ",UpdateDate=" + appsList[i].UpdateDate + ", Size=" + appsList[i].Size + ", Featured=" + appsList[i].Featured +", IconClorPick="+appsList[i].IconClorPick+ ", FontClorPick="+appsList[i].FontClorPick+", IsDisplay="+appsList[i].IsDisplay+", FirstScreenIconDir="+appsList[i].FirstScreenIconDir+", HiddenInstall="+ appsList[i].IsHiddenInstall, "/home/abuild/rpmbuild/BUILD/csapi-tv-downloadableapplications-1.1.9/Tizen.TV.DownloadableApplications/Tizen.TV.DownloadableApplications/Bridge.cs", "AutoUpdateListNotifyCallBack", 668);
            }

            AppManager.MgrListEventArgs e = new AppManager.MgrListEventArgs();
            e.UserData = userData;
            e.AppsList = appsList;
            // Unlike ListNotifyCallBack, this uses the native count as passed. If marshalling
            // stopped on a null pointer, Count can be 5 while AppsList is empty.
            e.Count = count;
            AutoUpdateListNotify?.Invoke(this, e);
            Log.Info(Tag, $"AutoUpdateListNotifyCallBack out", "/home/abuild/rpmbuild/BUILD/csapi-tv-downloadableapplications-1.1.9/Tizen.TV.DownloadableApplications/Tizen.TV.DownloadableApplications/Bridge.cs", "AutoUpdateListNotifyCallBack", 690);
        }

        #region For call back tranfer string
        /// <summary>
        /// One registration record. Each Store* method sets UserData and exactly one handler
        /// property, and every other handler stays null. The matching static notify callback reads
        /// only the property for its own kind.
        /// </summary>
        internal class StorCallBackInfo
        {
            public AppManager.InstallEventHandler InstallHandler { get; set; }
            public AppManager.RequestStoreidHandler StoreidHandler { get; set; }
            public AppManager.BuiltinAppServiceResetHandler BuiltinResetHandler { get; set; }
            public AppManager.AppInstallStatusHandler InstallStatusHandler { get; set; }
            public AppManager.RequestRemoveAppUserDataHandler RemoveUserDataHandler { get; set; }

            /// <summary>
            /// Read only by InstallNotifyCallBack to decide when the record is removed. Only
            /// StoreInstallCallBack sets it to something other than the constructor default.
            /// </summary>
            public TypeInstall Einstall { get; set; }

            public IntPtr UserData { get; set; }

            public AppDB.FactoryResetTypeChangeHandler FactoryResetTypeHandler { get; set; }
            public AppDB.AppsyncStartChangeHandler AppsyncStartHandler { get; set; }
            public AppDB.SmarthubResetChangeHandler SmarthubResetHandler { get; set; }
            public AppDB.InstalledAppIdChangeHandler InstalledAppIdHandler { get; set; }

            /// <summary>
            /// Defaults mean non-install registrations carry TypeInstallUninstall and a zero
            /// UserData unless the Store* method overwrites them.
            /// </summary>
            public StorCallBackInfo()
            {
                this.Einstall = TypeInstall.TypeInstallUninstall;
                this.UserData = IntPtr.Zero;
            }

        }

        /// <summary>
        /// Next index to hand out. It is static and shared with registerCallbacks, so the static
        /// native callbacks can resolve indexes without a Bridge reference.
        /// </summary>
        private static uint uIndex = 0;
        /// <summary>
        /// Live registrations keyed by index. Entries leave only through the notify callbacks'
        /// removal rules or the Remove* methods, so change-notification handlers stay until
        /// explicitly removed.
        /// </summary>
        private static Dictionary<uint, StorCallBackInfo> registerCallbacks = new Dictionary<uint, StorCallBackInfo>();
        /// <summary>
        /// Equals int.MaxValue (2147483647), so every index handed out fits in an int. This is what
        /// lets the (UInt32)(int)userData conversion in the notify callbacks turn the pointer back
        /// into the same index.
        /// </summary>
        private const uint uCallBackMaxIndex = (uint.MaxValue >> 1);

        /// <summary>
        /// Stores storeInfo under the current uIndex and returns that index. With uIndex 5, the
        /// entry goes in key 5, uIndex becomes 6, and 5 is returned. The indexer assignment
        /// overwrites any entry still held under a reused key.
        /// </summary>
        internal uint GetCallBackIndex(StorCallBackInfo storeInfo)
        {
            registerCallbacks[uIndex] = storeInfo;
            Log.Info(Tag, $"StoreCallBack {uIndex}, hashcode {uIndex.GetHashCode()}", "/home/abuild/rpmbuild/BUILD/csapi-tv-downloadableapplications-1.1.9/Tizen.TV.DownloadableApplications/Tizen.TV.DownloadableApplications/Bridge.cs", "GetCallBackIndex", 699);

            // Wrap-around. At uIndex 2147483647 the entry is stored under that key, uIndex resets
            // to 0, and 2147483647 is returned. The next registration then reuses key 0.
            if (uIndex >= uCallBackMaxIndex)
            {
                uint ret = uIndex;
                uIndex = 0;
                return ret;
            }

            // Post-increment written out: advance the counter, then return the slot just filled.
            uIndex = uIndex + 1;
            return uIndex - 1;
        }

        /// <summary>
        /// used for app install and uninstall
        /// </summary>
        internal uint StoreInstallCallBack(AppManager.InstallEventHandler eventNotify, IntPtr userData, TypeInstall eType)
        {
            // The returned index is what InstallNotifyCallBack expects to find in its userData.
            // eType chooses how long the entry lives: per request, per multi-request, or as a
            // monitor.
            StorCallBackInfo storeInfo = new StorCallBackInfo();
            storeInfo.Einstall = eType;
            storeInfo.UserData = userData;
            storeInfo.InstallHandler = eventNotify;
            return GetCallBackIndex(storeInfo);
        }

        /// <summary>
        /// One-shot registration: RequestStoreidNotifyCallBack removes it after the first
        /// notification.
        /// </summary>
        internal uint StoreRequestStoreidCallBack(AppManager.RequestStoreidHandler eventNotify, IntPtr userData)
        {
            StorCallBackInfo storeInfo = new StorCallBackInfo();
            storeInfo.UserData = userData;
            storeInfo.StoreidHandler = eventNotify;
            return GetCallBackIndex(storeInfo);
        }

        /// <summary>
        /// Kept across progress notifications; removed when WAS_EVENT_BUILTIN_APP_SERVICE_RESET_END
        /// arrives.
        /// </summary>
        internal uint StoreBuiltinServiceResetCallBack(AppManager.BuiltinAppServiceResetHandler eventNotify, IntPtr userData)
        {
            StorCallBackInfo storeInfo = new StorCallBackInfo();
            storeInfo.UserData = userData;
            storeInfo.BuiltinResetHandler = eventNotify;
            return GetCallBackIndex(storeInfo);
        }

        /// <summary>
        /// One-shot registration: AppInstallStatusNotifyCallBack removes it after the first status
        /// report.
        /// </summary>
        internal uint StoreAppInstallStatusCallBack(AppManager.AppInstallStatusHandler eventNotify, IntPtr userData)
        {
            StorCallBackInfo storeInfo = new StorCallBackInfo();
            storeInfo.UserData = userData;
            storeInfo.InstallStatusHandler = eventNotify;
            return GetCallBackIndex(storeInfo);
        }

        /// <summary>
        /// This and the next three register change listeners. Their notify callbacks never remove
        /// the entry, so it stays until the matching Remove* method is called.
        /// </summary>
        internal uint StoreFactoryResetTypeChangeCallBack(AppDB.FactoryResetTypeChangeHandler eventNotify, IntPtr userData)
        {
            StorCallBackInfo storeInfo = new StorCallBackInfo();
            storeInfo.UserData = userData;
            storeInfo.FactoryResetTypeHandler = eventNotify;
            return GetCallBackIndex(storeInfo);
        }

        internal uint StoreAppsyncStartChangeCallBack(AppDB.AppsyncStartChangeHandler eventNotify, IntPtr userData)
        {
            StorCallBackInfo storeInfo = new StorCallBackInfo();
            storeInfo.UserData = userData;
            storeInfo.AppsyncStartHandler = eventNotify;
            return GetCallBackIndex(storeInfo);
        }

        internal uint StoreSmarthubResetChangeCallBack(AppDB.SmarthubResetChangeHandler eventNotify, IntPtr userData)
        {
            StorCallBackInfo storeInfo = new StorCallBackInfo();
            storeInfo.UserData = userData;
            storeInfo.SmarthubResetHandler = eventNotify;
            return GetCallBackIndex(storeInfo);
        }

        internal uint StoreInstalledAppIdChangeCallBack(AppDB.InstalledAppIdChangeHandler eventNotify, IntPtr userData)
        {
            StorCallBackInfo storeInfo = new StorCallBackInfo();
            storeInfo.UserData = userData;
            storeInfo.InstalledAppIdHandler = eventNotify;
            return GetCallBackIndex(storeInfo);
        }

        /// <summary>
        /// Drops the registration whose FactoryResetTypeHandler equals the given delegate. Equality
        /// is delegate value equality, so the same method and target match. A null argument equals
        /// the unset field of every entry registered for another kind, so it matches those entries.
        /// </summary>
        internal void RemoveFactoryResetTypeChangeCallBack(AppDB.FactoryResetTypeChangeHandler FactoryResetTypeChangeEventNotify)
        {
            foreach (var item in registerCallbacks)
            {
                StorCallBackInfo removeItem = item.Value;
                if (FactoryResetTypeChangeEventNotify == removeItem.FactoryResetTypeHandler)
                {
                    Log.Info(Tag, $"devuser-x-RemoveFactoryResetTypeChangeCallBack index is {item.Key} ", "/home/abuild/rpmbuild/BUILD/csapi-tv-downloadableapplications-1.1.9/Tizen.TV.DownloadableApplications/Tizen.TV.DownloadableApplications/Bridge.cs", "RemoveFactoryResetTypeChangeCallBack", 787);
                    // Removal goes by key. Once an entry is removed, its index no longer resolves,
                    // and a later native callback carrying it only logs "no Index key".
                    registerCallbacks.Remove(item.Key);
                }
                Log.Info(Tag, $"registerCallbacks-item.Key = " + item.Key.ToString() + ", item.Value = " + item.Value?.ToString(), "/home/abuild/rpmbuild/BUILD/csapi-tv-downloadableapplications-1.1.9/Tizen.TV.DownloadableApplications/Tizen.TV.DownloadableApplications/Bridge.cs", "RemoveFactoryResetTypeChangeCallBack", 790);
            }
        }

        /// <summary>
        /// Appsync-start counterpart of RemoveFactoryResetTypeChangeCallBack, comparing
        /// AppsyncStartHandler. The same null-argument matching applies.
        /// </summary>
        internal void RemoveAppsyncStartStatusChangeCallBack(AppDB.AppsyncStartChangeHandler AppsyncStartChangeEventNotify)
        {
            foreach (var item in registerCallbacks)
            {
                StorCallBackInfo removeItem = item.Value;
                if (AppsyncStartChangeEventNotify == removeItem.AppsyncStartHandler)
                {
                    Log.Info(Tag, $"RemoveAppsyncStartStatusChangeCallBack index is {item.Key} ", "/home/abuild/rpmbuild/BUILD/csapi-tv-downloadableapplications-1.1.9/Tizen.TV.DownloadableApplications/Tizen.TV.DownloadableApplications/Bridge.cs", "RemoveAppsyncStartStatusChangeCallBack", 802);
                    registerCallbacks.Remove(item.Key);
                }
                Log.Info(Tag, $"registerCallbacks-item.Key = " + item.Key.ToString() + ", item.Value = " + item.Value?.ToString(), "/home/abuild/rpmbuild/BUILD/csapi-tv-downloadableapplications-1.1.9/Tizen.TV.DownloadableApplications/Tizen.TV.DownloadableApplications/Bridge.cs", "RemoveAppsyncStartStatusChangeCallBack", 805);
            }
        }

        /// <summary>
        /// Smarthub-reset counterpart, comparing SmarthubResetHandler by delegate equality.
        /// </summary>
        internal void RemoveSmarthubResetStatusChangeCallBack(AppDB.SmarthubResetChangeHandler SmarthubResetChangeEventNotify)
        {
            foreach (var item in registerCallbacks)
            {
                StorCallBackInfo removeItem = item.Value;
                if (SmarthubResetChangeEventNotify == removeItem.SmarthubResetHandler)
                {
                    Log.Info(Tag, $"RemoveSmarthubResetStatusChangeCallBack index is {item.Key} ", "/home/abuild/rpmbuild/BUILD/csapi-tv-downloadableapplications-1.1.9/Tizen.TV.DownloadableApplications/Tizen.TV.DownloadableApplications/Bridge.cs", "RemoveSmarthubResetStatusChangeCallBack", 817);
                    registerCallbacks.Remove(item.Key);
                }
                Log.Info(Tag, $"registerCallbacks-item.Key = " + item.Key.ToString() + ", item.Value = " + item.Value?.ToString(), "/home/abuild/rpmbuild/BUILD/csapi-tv-downloadableapplications-1.1.9/Tizen.TV.DownloadableApplications/Tizen.TV.DownloadableApplications/Bridge.cs", "RemoveSmarthubResetStatusChangeCallBack", 820);
            }
        }

        /// <summary>
        /// Installed-app-id counterpart, comparing InstalledAppIdHandler by delegate equality.
        /// </summary>
        internal void RemoveInstalledAppIdChangeCallBack(AppDB.InstalledAppIdChangeHandler InstalledAppIdChangeEventNotify)
        {
            foreach (var item in registerCallbacks)
            {
                StorCallBackInfo removeItem = item.Value;
                if (InstalledAppIdChangeEventNotify == removeItem.InstalledAppIdHandler)
                {
                    Log.Info(Tag, $"RemoveInstalledAppIdChangeCallBack index is {item.Key} ", "/home/abuild/rpmbuild/BUILD/csapi-tv-downloadableapplications-1.1.9/Tizen.TV.DownloadableApplications/Tizen.TV.DownloadableApplications/Bridge.cs", "RemoveInstalledAppIdChangeCallBack", 832);
                    registerCallbacks.Remove(item.Key);
                }
                Log.Info(Tag, $"registerCallbacks-item.Key = " + item.Key.ToString() + ", item.Value = " + item.Value?.ToString(), "/home/abuild/rpmbuild/BUILD/csapi-tv-downloadableapplications-1.1.9/Tizen.TV.DownloadableApplications/Tizen.TV.DownloadableApplications/Bridge.cs", "RemoveInstalledAppIdChangeCallBack", 835);
            }
        }

        /// <summary>
        /// One-shot registration: RemoveAppUserDataNotifyCallBack removes it once the result
        /// arrives.
        /// </summary>
        internal uint StoreRemoveAppUserDataCallBack(AppManager.RequestRemoveAppUserDataHandler eventNotify, IntPtr userData)
        {
            StorCallBackInfo storeInfo = new StorCallBackInfo();
            storeInfo.UserData = userData;
            storeInfo.RemoveUserDataHandler = eventNotify;
            return GetCallBackIndex(storeInfo);
        }

        /// <summary>
        /// Static native callback for install and uninstall requests. The userData pointer holds
        /// the index returned by StoreInstallCallBack. The stored handler is called with the
        /// caller's original UserData, not the index. The entry is removed afterwards according to
        /// its TypeInstall. Unknown indexes are logged and the event is dropped.
        /// </summary>
        internal static void InstallNotifyCallBack(String appId, global::Interop.CallBackType type, int progress, int result, IntPtr userData)
        {
            // Pointer to int, then to uint. Because indexes never exceed int.MaxValue, an index of
            // 7 passed as userData comes back as 7.
            UInt32 index = (UInt32)(int)userData;
            Log.Info(Tag, $"InstallNotifyCallBack in {appId}  type {type}, progress {progress}, result {result}, Index {index}, callback count {registerCallbacks.Count}", "/home/abuild/rpmbuild/BUILD/csapi-tv-downloadableapplications-1.1.9/Tizen.TV.DownloadableApplications/Tizen.TV.DownloadableApplications/Bridge.cs", "InstallNotifyCallBack", 851);
            if (registerCallbacks.ContainsKey(index))
            {
                // The handler runs before any removal. If it throws, the removal below is skipped
                // and the entry stays. Type and result are cast by numeric value into the
                // AppManager enums.
                registerCallbacks[index].InstallHandler(appId,
                (AppManager.CallBackEventType)type,
                progress,
                (AppManager.ErrorCodeEnum)result,
                registerCallbacks[index].UserData);

                // Single requests end on any terminal outcome, including download failure, cancel,
                // and cancel success or failure, so a failed download does not leave its entry
                // behind.
                if (registerCallbacks[index].Einstall == TypeInstall.TypeInstallUninstall)
                {
                    switch ((AppManager.CallBackEventType)type)
                    {
                        case AppManager.CallBackEventType.WAS_EVENT_DOWNLOAD_FAILED:
                        case AppManager.CallBackEventType.WAS_EVENT_DOWNLOAD_CANCELED:
                        case AppManager.CallBackEventType.WAS_EVENT_INSTALL_SUCCESS:
                        case AppManager.CallBackEventType.WAS_EVENT_INSTALL_FALIED:
                        case AppManager.CallBackEventType.WAS_EVENT_UNINSTALL_SUCCESS:
                        case AppManager.CallBackEventType.WAS_EVENT_UNINSTALL_FAILED:
                        case AppManager.CallBackEventType.WAS_EVENT_DOWNLOAD_CANCELED_SUCCESS:
                        case AppManager.CallBackEventType.WAS_EVENT_DOWNLOAD_CANCELED_FAILED:
                            registerCallbacks.Remove(index);
                            break;
                        default:
                            break;
                    }
                }
                else if (TypeInstall.TypeMultiInstallUninstall == registerCallbacks[index].Einstall)
                {
                    switch ((AppManager.CallBackEventType)type) //use this for status event, not include download start,progress and sucess, which is helpfull to give progress to caller
                    {
                        // For multi-item requests, only install or uninstall success or failure
                        // removes the entry; a download failure keeps it for the remaining
                        // notifications. TypeMonitor entries match neither branch and are never
                        // removed here.
                        case AppManager.CallBackEventType.WAS_EVENT_INSTALL_SUCCESS:
                        case AppManager.CallBackEventType.WAS_EVENT_INSTALL_FALIED:
                        case AppManager.CallBackEventType.WAS_EVENT_UNINSTALL_SUCCESS:
                        case AppManager.CallBackEventType.WAS_EVENT_UNINSTALL_FAILED:
                            registerCallbacks.Remove(index);
                            break;
                        default:
                            break;
                    }
                }
            }
            else
            {
                Log.Error(Tag, $"no Index key {index}", "/home/abuild/rpmbuild/BUILD/csapi-tv-downloadableapplications-1.1.9/Tizen.TV.DownloadableApplications/Tizen.TV.DownloadableApplications/Bridge.cs", "InstallNotifyCallBack", 896);
            }
        }

        /// <summary>
        /// One-shot store-id reply. The handler receives storeId, status cast to
        /// AppManager.AppStatus, and eTag, and the entry is removed right after the call.
        /// </summary>
        internal static void RequestStoreidNotifyCallBack(String storeId, global::Interop.WASManagerAPI.was_apps_status_e status, String eTag, IntPtr userData)
        {
            UInt32 index = (UInt32)(int)userData;
            Log.Info(Tag, $"RequestStoreidNotifyCallBack in storeId {storeId}, status {status}, eTag {eTag}, Index {index}, callback count {registerCallbacks.Count}", "/home/abuild/rpmbuild/BUILD/csapi-tv-downloadableapplications-1.1.9/Tizen.TV.DownloadableApplications/Tizen.TV.DownloadableApplications/Bridge.cs", "RequestStoreidNotifyCallBack", 904);
            if (registerCallbacks.ContainsKey(index))
            {
                registerCallbacks[index].StoreidHandler(storeId,
                (AppManager.AppStatus)status,
                eTag,
                registerCallbacks[index].UserData);
                // Because of this removal, a second reply with the same index finds no key and is
                // only logged.
                registerCallbacks.Remove(index);
            }
            else
            {
                Log.Error(Tag, $"no Index key {index}", "/home/abuild/rpmbuild/BUILD/csapi-tv-downloadableapplications-1.1.9/Tizen.TV.DownloadableApplications/Tizen.TV.DownloadableApplications/Bridge.cs", "RequestStoreidNotifyCallBack", 914);
            }
        }

        /// <summary>
        /// Relays built-in app service reset progress. The registration stays through intermediate
        /// notifications so the handler can see progress.
        /// </summary>
        internal static void BuiltinAppServiceResetNotifyCallBack(global::Interop.CallBackType type, int progress, IntPtr userData)
        {
            UInt32 index = (UInt32)(int)userData;
            Log.Info(Tag, $"BuiltinAppServiceResetNotifyCallBack in type {type}, progress {progress}, Index {index}, callback count {registerCallbacks.Count}", "/home/abuild/rpmbuild/BUILD/csapi-tv-downloadableapplications-1.1.9/Tizen.TV.DownloadableApplications/Tizen.TV.DownloadableApplications/Bridge.cs", "BuiltinAppServiceResetNotifyCallBack", 922);
            if (registerCallbacks.ContainsKey(index))
            {
                registerCallbacks[index].BuiltinResetHandler(
                    (AppManager.CallBackEventType)type,
                    progress,
                    registerCallbacks[index].UserData);

                // Only WAS_EVENT_BUILTIN_APP_SERVICE_RESET_END ends the registration; any other
                // type, including failures, keeps it.
                switch ((AppManager.CallBackEventType)type)
                {
                    case AppManager.CallBackEventType.WAS_EVENT_BUILTIN_APP_SERVICE_RESET_END:
                        Log.Info(Tag, $"BuiltinAppServiceResetNotifyCallBack remove Index {index}", "/home/abuild/rpmbuild/BUILD/csapi-tv-downloadableapplications-1.1.9/Tizen.TV.DownloadableApplications/Tizen.TV.DownloadableApplications/Bridge.cs", "BuiltinAppServiceResetNotifyCallBack", 933);
                        registerCallbacks.Remove(index);
                        break;
                    default:
                        break;
                }
            }
            else
            {
                Log.Error(Tag, $"no Index key {index}", "/home/abuild/rpmbuild/BUILD/csapi-tv-downloadableapplications-1.1.9/Tizen.TV.DownloadableApplications/Tizen.TV.DownloadableApplications/Bridge.cs", "BuiltinAppServiceResetNotifyCallBack", 944);
            }
        }

        /// <summary>
        /// One-shot install-status reply: status is cast to AppInstallStatusEnum, and the entry is
        /// removed after the handler returns.
        /// </summary>
        internal static void AppInstallStatusNotifyCallBack(String storeId, global::Interop.WASManagerAPI.was_app_install_status_e status, IntPtr userData)
        {
            UInt32 index = (UInt32)(int)userData;
            Log.Info(Tag, $"AppInstallStatusNotifyCallBack in store id {storeId}, status {status}, Index {index}, callback count {registerCallbacks.Count}", "/home/abuild/rpmbuild/BUILD/csapi-tv-downloadableapplications-1.1.9/Tizen.TV.DownloadableApplications/Tizen.TV.DownloadableApplications/Bridge.cs", "AppInstallStatusNotifyCallBack", 953);
            if (registerCallbacks.ContainsKey(index))
            {
                registerCallbacks[index].InstallStatusHandler(storeId,
                (AppManager.AppInstallStatusEnum)status,
                registerCallbacks[index].UserData);
                Log.Info(Tag, $"AppInstallStatusNotifyCallBack remove Index {index}", "/home/abuild/rpmbuild/BUILD/csapi-tv-downloadableapplications-1.1.9/Tizen.TV.DownloadableApplications/Tizen.TV.DownloadableApplications/Bridge.cs", "AppInstallStatusNotifyCallBack", 960);
                registerCallbacks.Remove(index);
            }
            else
            {
                Log.Error(Tag, $"no Index key {index}", "/home/abuild/rpmbuild/BUILD/csapi-tv-downloadableapplications-1.1.9/Tizen.TV.DownloadableApplications/Tizen.TV.DownloadableApplications/Bridge.cs", "AppInstallStatusNotifyCallBack", 965);
            }
        }

        /// <summary>
        /// Persistent listener: the entry is not removed, so every later factory-reset type change
        /// with the same index reaches the handler again.
        /// </summary>
        internal static void FactoryResetTypeChangeNotifyCallBack(global::Interop.WASDBAPI.was_factory_reset_type_e type, IntPtr userData)
        {
            UInt32 index = (UInt32)(int)userData;
            Log.Info(Tag, $"FactoryResetTypeChangeNotifyCallBack in Index {index}, callback count {registerCallbacks.Count}", "/home/abuild/rpmbuild/BUILD/csapi-tv-downloadableapplications-1.1.9/Tizen.TV.DownloadableApplications/Tizen.TV.DownloadableApplications/Bridge.cs", "FactoryResetTypeChangeNotifyCallBack", 974);
            if (registerCallbacks.ContainsKey(index))
            {
                registerCallbacks[index].FactoryResetTypeHandler(
                      (AppDB.FactoryResetType)type,
                     registerCallbacks[index].UserData);
            }
            else
            {
                Log.Error(Tag, $"no Index key {index}", "/home/abuild/rpmbuild/BUILD/csapi-tv-downloadableapplications-1.1.9/Tizen.TV.DownloadableApplications/Tizen.TV.DownloadableApplications/Bridge.cs", "FactoryResetTypeChangeNotifyCallBack", 982);
            }
        }

        /// <summary>
        /// Persistent listener for appsync start status; it stays registered until
        /// RemoveAppsyncStartStatusChangeCallBack.
        /// </summary>
        internal static void AppsyncStartChangeNotifyCallBack(global::Interop.WASDBAPI.was_appsync_start_status_e status, IntPtr userData)
        {
            UInt32 index = (UInt32)(int)userData;
            Log.Info(Tag, $"AppsyncTypeChangeNotifyCallBack in Index {index}, callback count {registerCallbacks.Count}", "/home/abuild/rpmbuild/BUILD/csapi-tv-downloadableapplications-1.1.9/Tizen.TV.DownloadableApplications/Tizen.TV.DownloadableApplications/Bridge.cs", "AppsyncStartChangeNotifyCallBack", 991);
            if (registerCallbacks.ContainsKey(index))
            {
                registerCallbacks[index].AppsyncStartHandler(
                      (AppDB.AppsyncStartStatus)status,
                     registerCallbacks[index].UserData);
            }
            else
            {
                Log.Error(Tag, $"no Index key {index}", "/home/abuild/rpmbuild/BUILD/csapi-tv-downloadableapplications-1.1.9/Tizen.TV.DownloadableApplications/Tizen.TV.DownloadableApplications/Bridge.cs", "AppsyncStartChangeNotifyCallBack", 999);
            }
        }

        /// <summary>
        /// Persistent listener for smarthub reset status; removed only by
        /// RemoveSmarthubResetStatusChangeCallBack.
        /// </summary>
        internal static void SmarthubResetChangeNotifyCallBack(global::Interop.WASDBAPI.was_smarthub_reset_status_e status, IntPtr userData)
        {
            UInt32 index = (UInt32)(int)userData;
            Log.Info(Tag, $"SmarthubResetChangeNotifyCallBack in Index {index}, callback count {registerCallbacks.Count}", "/home/abuild/rpmbuild/BUILD/csapi-tv-downloadableapplications-1.1.9/Tizen.TV.DownloadableApplications/Tizen.TV.DownloadableApplications/Bridge.cs", "SmarthubResetChangeNotifyCallBack", 1008);
            if (registerCallbacks.ContainsKey(index))
            {
                registerCallbacks[index].SmarthubResetHandler(
                       (AppDB.SmarthubResetStatus)status,
                     registerCallbacks[index].UserData);
            }
            else
            {
                Log.Error(Tag, $"no Index key {index}", "/home/abuild/rpmbuild/BUILD/csapi-tv-downloadableapplications-1.1.9/Tizen.TV.DownloadableApplications/Tizen.TV.DownloadableApplications/Bridge.cs", "SmarthubResetChangeNotifyCallBack", 1016);
            }
        }

        /// <summary>
        /// Persistent listener that passes the changed app_id string through unchanged, with the
        /// caller's UserData.
        /// </summary>
        internal static void InstalledAppIdChangeNotifyCallBack(string app_id, IntPtr userData)
        {
            UInt32 index = (UInt32)(int)userData;
            Log.Info(Tag, $"InstalledAppIdChangeNotifyCallBack in Index {index}, callback count {registerCallbacks.Count}", "/home/abuild/rpmbuild/BUILD/csapi-tv-downloadableapplications-1.1.9/Tizen.TV.DownloadableApplications/Tizen.TV.DownloadableApplications/Bridge.cs", "InstalledAppIdChangeNotifyCallBack", 1025);
            if (registerCallbacks.ContainsKey(index))
            {
                registerCallbacks[index].InstalledAppIdHandler(
                      app_id,
                     registerCallbacks[index].UserData);
            }
            else
            {
                Log.Error(Tag, $"no Index key {index}", "/home/abuild/rpmbuild/BUILD/csapi-tv-downloadableapplications-1.1.9/Tizen.TV.DownloadableApplications/Tizen.TV.DownloadableApplications/Bridge.cs", "InstalledAppIdChangeNotifyCallBack", 1033);
            }
        }

        /// <summary>
        /// One-shot reply for removing an app's user data. The native result is passed as a plain
        /// int, not cast to an error enum.
        /// </summary>
        internal static void RemoveAppUserDataNotifyCallBack(String storeId, int result, IntPtr userData)
        {
            UInt32 index = (UInt32)(int)userData;
            Log.Info(Tag, $"RemoveAppUserDataNotifyCallBack in store id {storeId}, result {result}, Index {index}, callback count {registerCallbacks.Count}", "/home/abuild/rpmbuild/BUILD/csapi-tv-downloadableapplications-1.1.9/Tizen.TV.DownloadableApplications/Tizen.TV.DownloadableApplications/Bridge.cs", "RemoveAppUserDataNotifyCallBack", 1042);
            if (registerCallbacks.ContainsKey(index))
            {
                registerCallbacks[index].RemoveUserDataHandler(storeId,
                result,
                registerCallbacks[index].UserData);
                Log.Info(Tag, $"RemoveAppUserDataNotifyCallBack remove Index {index}", "/home/abuild/rpmbuild/BUILD/csapi-tv-downloadableapplications-1.1.9/Tizen.TV.DownloadableApplications/Tizen.TV.DownloadableApplications/Bridge.cs", "RemoveAppUserDataNotifyCallBack", 1049);
                // Removed after the handler so each request's index is used once; later
                // notifications with it are logged as missing.
                registerCallbacks.Remove(index);
            }
            else
            {
                Log.Error(Tag, $"no Index key {index}", "/home/abuild/rpmbuild/BUILD/csapi-tv-downloadableapplications-1.1.9/Tizen.TV.DownloadableApplications/Tizen.TV.DownloadableApplications/Bridge.cs", "RemoveAppUserDataNotifyCallBack", 1054);
            }
        }
        #endregion
    }
}
