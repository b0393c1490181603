/*
 * Tracks an app sync and single-app installs, and turns their progress into per-store-id UI state
 * for registered listeners. SyncStart re-arms a timer on the event thread. When the timer fires,
 * OnTimer creates the AppManager on first use, subscribes the sync callbacks and calls
 * AppSyncStart only if the system-ready config is 1. Otherwise the system-ready listener calls
 * SyncStart again once that value turns to 1. Sync callbacks pass through m_UpdateAppSync into
 * appSyncDic, which listeners join and leave by store id. Install requests are gated by
 * appInstallState, which InstallNotify updates on each install event; each dictionary is locked on
 * itself.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Tizen.TV.DownloadableApplications;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.BPI.Library;
using static Tizen.TV.Service.CoBA.Common.FSConfigAdapter;

namespace Tizen.TV.Service.CoBA.Core
{
    public sealed class AppSyncManager : Singleton<AppSyncManager>, IConfigStrListener, ITimer, IConfigIntListener
    {
        /// <summary>
        /// Delay handed to the library timer created in SyncStart; every SyncStart call restarts
        /// this wait.
        /// </summary>
        static readonly uint TIMER_DELAY = 5000;
        static readonly string LOADING_UI_COMMON_RES_PATH = "/usr/share/resources/image/component/c_progresscircle/circle_progress_black_s/circle_progress_blacks_";
        private CSTimer timer = null;
        /// <summary>
        /// Shared by the static CheckAppsSyncState, so it is static rather than per instance.
        /// </summary>
        static readonly AppDB appDB = new AppDB();
        /// <summary>
        /// Set just before AppManager.AppSync is called and cleared only if that call throws, so
        /// the sync is requested at most once unless it fails.
        /// </summary>
        bool appsyncRequested = false;
        /// <summary>
        /// UI state per store id (dim flag, progress, progress image, weak listeners); every read
        /// and write locks on this dictionary.
        /// </summary>
        Dictionary<string, AppSyncData> appSyncDic = new Dictionary<string, AppSyncData>();
        AppManager appManager = null;
        /// <summary>
        /// Starts at -1 so the first system-ready value reported is never treated as a repeat.
        /// </summary>
        private int prevValue = -1;

        /// <summary>
        /// Last install event seen per store id; it decides whether a new install request is
        /// allowed. Access is locked on this dictionary.
        /// </summary>
        private Dictionary<string, AppManager.CallBackEventType> appInstallState = new Dictionary<string, AppManager.CallBackEventType>();

        AppSyncManager()
        {
            // The value delivered for this key is used as a store id by OnAppInstallChange.
            FSConfigAdapter.GetInstance().RegisterConfigStrChanged(StrKey.KEY_SYSTEMCARE_TV_DEVICEID, this);
        }

        ~AppSyncManager()
        {
            FSConfigAdapter.GetInstance().UnregisterConfigStrChanged(StrKey.KEY_SYSTEMCARE_TV_DEVICEID, this);
        }

        /// <summary>
        /// Returns true only when the database reports the Allowed state; any other state or any
        /// exception gives false.
        /// </summary>
        public static bool CheckAppsSyncState()
        {
            try
            {
                appDB.GetDBSyncStatus(out WASDBSyncState state);
                FSLogger.DebugC("syncState:%s1", s1: FSLogger.GetEnumName(state));

                if (state == WASDBSyncState.Allowed)
                    return true;
                return false;
            }
            catch (Exception exp)
            {
                FSLogger.Error(exp);
                return false;
            }
        }

        void IConfigStrListener.OnChange(StrKey key, string changedValue)
        {
            switch (key)
            {
                case StrKey.KEY_SYSTEMCARE_TV_DEVICEID:
                    // The changed config value is passed on as the store id.
                    OnAppInstallChange(key, changedValue);
                    break;
            }
        }

        void IConfigIntListener.OnChange(IntKey key, int changedValue)
        {
            switch (key)
            {
                case IntKey.KEY_SYSTEMCARE_TV_SYSTEM_READY:
                    // Repeated reports of the same value are ignored, so SyncStart is triggered
                    // once per transition to 1, not once per notification.
                    if (prevValue == changedValue)
                        break;
                    prevValue = changedValue;

                    if (changedValue != 1)
                        break;

                    // Unregistered before SyncStart, so a later report of 1 cannot start another
                    // sync cycle from here.
                    FSConfigAdapter.GetInstance().UnregisterConfigIntChanged(IntKey.KEY_SYSTEMCARE_TV_SYSTEM_READY, this);

                    SyncStart();
                    break;
            }
        }

        internal void OnAppInstallChange(StrKey key, string storeId)
        {
            FSLogger.DebugC("OnAppInstallChange : %s1", s1: storeId);
            lock (appSyncDic)
            {
                if (appSyncDic.ContainsKey(storeId))
                {
                    // A progress of -1 is the failure marker written by CbSyncResult. A later
                    // install of the same id clears the dim state and notifies listeners before
                    // the completion callback runs.
                    if (appSyncDic[storeId].progress == -1)
                    {
                        FSLogger.ErrorC("%s1 is re-installed", s1: storeId);
                        appSyncDic[storeId].dim = false;
                        appSyncDic[storeId].InvokeListener();
                    }
                    appSyncDic[storeId].InvokeInstallcomplete();
                }
            }
        }

        internal void SyncStart()
        {
            // Timer creation and restart run as a high-priority event rather than on the caller's
            // thread, so calls from config callbacks and from OnTimer's worker are all handled
            // there.
            FSEventManager.Send<FSEventManager.Object>(
                (o) =>
                {
                    if (null == timer)
                    {
                        timer = BPIFactory.GetInstance().GetLibrary().GetTimer(TIMER_DELAY);
                        timer.SetHandler(this);
                    }
                    else
                    {
                        // An already running timer is stopped first, so repeated calls push the
                        // fire time back by another full delay instead of stacking timers.
                        timer.Stop(true);
                    }
                    timer.Start("SyncStart");
                }
                , null, FSEventManager.Priority.High);
        }

        public bool OnTimer()
        {
            FSParallelThread.Task((object o) =>
            {
                try
                {
                    using (new CheckTime("AppSyncManager:Start AppSync"))
                    {
                        // First run only: the system-ready listener and the two sync event
                        // handlers are attached once, together with the single AppManager that
                        // AppSyncStart uses.
                        if (null == appManager)
                        {
                            FSConfigAdapter.GetInstance().RegisterConfigIntChanged(IntKey.KEY_SYSTEMCARE_TV_SYSTEM_READY, this);
                            appManager = new AppManager();
                            appManager.SyncResultNotify += CbSyncResult;
                            appManager.SyncListNotify += CbSyncList;
                        }

                        FSConfigAdapter.GetInstance().GetConfigInt(IntKey.KEY_SYSTEMCARE_TV_SYSTEM_READY, out int isSystemReady);
                        FSLogger.ErrorC("SyncState %d1", isSystemReady);
                        // If the system is not ready yet, nothing else happens here; the
                        // system-ready listener registered above later calls SyncStart, which
                        // returns to this method.
                        if (isSystemReady == 1)
                        {
                            AppSyncStart();
                        }
                    }
                }
                catch (Exception exp)
                {
                    FSLogger.Exception(exp);
                }
                return null;
            }, null, false, 5 * 1000);
            return false;
        }

		/// <summary>
		/// The CheckTime scope covers only queueing the task, not the install itself, which
		/// continues on the thread pool.
		/// </summary>
		internal void AppInstallByStoredId(string storedId)
		{
			using (new CheckTime("AppSyncManager:AppInstall"))
			{
				FSLogger.DebugC("AppInstall");

				Task.Run(() =>
				{
                    // The check and the InstallStart state are set together under the lock, before
                    // Install is called. A second request for the same id is then refused.
                    bool available;
                    lock (appInstallState)
                    {
                        available = IsAvailableToInstallByStoredId(storedId);
                        if (available)
                            SetAppInstallState(storedId, AppManager.CallBackEventType.WAS_EVENT_INSTALL_START);
                    }
					if (available)
					{
						FSLogger.DebugC("AppInstall! storedId:%s1", s1: storedId);
						AppManager.InstallEventHandler cb = InstallNotify;
						InstallControl installControl = new InstallControl(storedId);
                        FSLogger.DebugC("=> installControl.Id:%s1", s1: installControl.Id);
                        // Each install request uses its own AppManager, separate from the one used
                        // for sync; its events arrive in InstallNotify.
                        AppManager managerApp = new AppManager();
						managerApp.Install(installControl, cb);
					}
				});
			}
		}

        private void CbSyncResult(object sender, AppManager.SyncResultEventArgs eventArgs)
        {
            // Download stages keep the item dimmed and install stages undim it. Either failure
            // stores progress -1, for which ProgressImg gives an empty image and
            // OnAppInstallChange later recognises a re-install.
            switch (eventArgs.Result)
            {
                case AppManager.SyncResult.SyncDownloadProgress:
                    // m_UpdateAppSync releases its lock when it returns, so listeners are invoked
                    // outside the appSyncDic lock.
                    m_UpdateAppSync(eventArgs.StoreId, true, eventArgs.Progress).InvokeListener();
                    break;

                case AppManager.SyncResult.SyncInstallProgress:
                    m_UpdateAppSync(eventArgs.StoreId, false, eventArgs.Progress).InvokeListener();
                    break;

                case AppManager.SyncResult.SyncDownloadFail:
                case AppManager.SyncResult.SyncInstallFail:
                    FSLogger.ErrorC("AppSync Fail: %s1", s1: eventArgs.StoreId);
                    m_UpdateAppSync(eventArgs.StoreId, true, -1).InvokeListener();
                    break;

                case AppManager.SyncResult.SyncInstallComplete:
                    m_UpdateAppSync(eventArgs.StoreId, false, eventArgs.Progress).InvokeInstallcomplete();
                    break;
            }
        }

        private void CbSyncList(object sender, AppManager.MgrListEventArgs eventArgs)
        {
            // Every app in the sync list is shown dimmed with progress 0, which gives the image
            // ending in "00.png", until progress events arrive.
            foreach (MgrAppInfo info in eventArgs.AppsList)
            {
                FSLogger.DebugC("StoreId%s1 / Title:%s2", s1: info.StoreId, s2: info.Title);
                m_UpdateAppSync(info.StoreId, true).InvokeListener();
            }
        }

		private void AppSyncStart()
		{
			// The guard is a plain field check, and on failure the flag is reset in the catch so a
			// later timer pass can retry.
			if (appsyncRequested)
			{
				FSLogger.ErrorC("AppSync already started");
			}
			else
			{
				using (new CheckTime("AppSyncManager:Start AppSync"))
				{
					try
					{
						appsyncRequested = true;
						appManager.AppSync(IntPtr.Zero);
					}
					catch (Exception exp)
					{
						appsyncRequested = false;
						FSLogger.Exception(exp);
					}
				}
			}
		}

        /// <summary>
        /// Maps progress to one of the progress-circle images: 7 becomes the prefix plus "07.png",
        /// 45 gives "45.png", 100 or more gives "100.png", and any negative value gives an empty
        /// string.
        /// </summary>
        internal void ProgressImg(int progress, out string progressImg)
        {
            FSLogger.DebugC("progress: %d1", progress);

            if (progress < 0)
            {
                FSLogger.ErrorC("Wrong progress value: %d1", progress);
                progressImg = "";
            }
            else
            {
                progressImg = "";
                if (progress < 100)
                    progressImg = LOADING_UI_COMMON_RES_PATH + progress.ToString("D2") + ".png";
                else
                    progressImg = LOADING_UI_COMMON_RES_PATH + "100.png";

                FSLogger.DebugC("progressImg:%s1", s1: progressImg);
            }
        }

		/// <summary>
		/// A new entry starts undimmed with progress 0 and an empty image, not the "00" image that
		/// m_UpdateAppSync would compute. Several listeners may share one store id.
		/// </summary>
		public void RegisterAppSyncListener(string storeId, IAppSync listener)
		{
			FSLogger.DebugC("");
			lock (appSyncDic)
			{
				if (!appSyncDic.ContainsKey(storeId))
				{
					FSLogger.DebugC("storeId:%s1 / listener:%s2", s1: storeId, s2: listener?.ToString());
					appSyncDic.Add(storeId,
                                   new AppSyncData(false, 0, "", appSyncDic));
				}
                // Listeners are held weakly, so the manager does not keep them alive; dead
                // references are pruned in UnregisterAppSyncListener.
                appSyncDic[storeId].listListener.Add(new WeakReference<IAppSync>(listener));
			}
		}

		public void UnregisterAppSyncListener(string storeId, IAppSync listener)
		{
			FSLogger.DebugC("");
			lock (appSyncDic)
			{
				if (!appSyncDic.ContainsKey(storeId))
				{
					return;
				}
				FSLogger.DebugC("InstanceID:%s1 / listener:%s2", s1: storeId, s2: listener?.ToString());
				appSyncDic[storeId].listListener.RemoveAll((item) => item.Get() == listener);
				// Entries whose listener has been collected are removed as well, so only live
				// listeners count toward keeping the entry.
				appSyncDic[storeId].listListener.RemoveAll((item) => item.Get() == null);
				if (appSyncDic[storeId].listListener.Count == 0)
				{
					// Dropping the entry also discards its progress state; a later sync event for
					// the id recreates it through m_UpdateAppSync.
					appSyncDic.Remove(storeId);
				}
			}
		}

        /// <summary>
        /// Creates or overwrites the entry for storeId under the lock and returns it, so the caller
        /// can notify its listeners. Omitted arguments mean undimmed at progress 0.
        /// </summary>
        private AppSyncData m_UpdateAppSync(string storeId, bool dim = false, int progress = 0)
        {
            lock (appSyncDic)
            {
                if (!appSyncDic.ContainsKey(storeId))
                {
                    ProgressImg(progress, out string progress_img);
                    appSyncDic.Add(storeId,
                                   new AppSyncData(dim, progress, progress_img, appSyncDic));
                }
                else
                {
                    appSyncDic[storeId].dim = dim;
                    appSyncDic[storeId].progress = progress;
                    ProgressImg(progress, out appSyncDic[storeId].progress_img);
                }
                return appSyncDic[storeId];
            }
        }

        /// <summary>
        /// The caller must hold the appInstallState lock. An id is refused when the app already
        /// exists. A tracked id is allowed again only after a terminal event, and an untracked id
        /// is always allowed.
        /// </summary>
        private bool IsAvailableToInstallByStoredId(string storedId)
        {
            if (FSWebApp.CheckExistApp(storedId))
            {
                return false;
            }
            else if (appInstallState.ContainsKey(storedId))
            {
                FSLogger.DebugC("appInstallState[storedId]:%s1", s1: FSLogger.GetEnumName(appInstallState[storedId]));
                return IsFailStatus(appInstallState[storedId]);
            }
            else
                return true;
        }

        /// <summary>
        /// True for the terminal events: download failed, download canceled, install success and
        /// install failed. Install success is only reached here when CheckExistApp found no such
        /// app.
        /// </summary>
        private bool IsFailStatus(AppManager.CallBackEventType callBackEventType)
        {
            switch (callBackEventType)
            {
                case AppManager.CallBackEventType.WAS_EVENT_DOWNLOAD_FAILED:
                case AppManager.CallBackEventType.WAS_EVENT_DOWNLOAD_CANCELED:
                case AppManager.CallBackEventType.WAS_EVENT_INSTALL_SUCCESS:
                case AppManager.CallBackEventType.WAS_EVENT_INSTALL_FALIED:
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Adds the id or overwrites its last event; callers hold the appInstallState lock.
        /// </summary>
        private void SetAppInstallState(string storedID, AppManager.CallBackEventType eventType)
        {
            if (appInstallState.ContainsKey(storedID))
            {
                appInstallState[storedID] = eventType;
            }
            else
            {
                appInstallState.Add(storedID, eventType);
            }
        }

        private void InstallNotify(string storeId, AppManager.CallBackEventType type, int progress, AppManager.ErrorCodeEnum errorcode, IntPtr userData)
        {
            string storedID = storeId;
            string eventType = "Install";
            AppManager.CallBackEventType callBackEventType = type;
            int progressValue = progress;
            AppManager.ErrorCodeEnum errorCodeEnum = errorcode;
            IntPtr data = userData;
            // The state is stored before logging, so each event, including progress, updates the
            // gate that IsAvailableToInstallByStoredId reads; non-terminal events keep refusing
            // repeat requests.
            lock (appInstallState)
                SetAppInstallState(storeId, type);
            switch (callBackEventType)
            {
                case AppManager.CallBackEventType.WAS_EVENT_INSTALL_START:
                    FSLogger.DebugC("Case [%s1]: %s2 install start", s1: eventType, s2: storedID);
                    break;
                case AppManager.CallBackEventType.WAS_EVENT_DOWNLOAD_PROGRESS:
                    FSLogger.DebugC("Case [%s1]: %s2 download progress = %d1", progressValue, s1: eventType, s2: storedID);
                    break;
                case AppManager.CallBackEventType.WAS_EVENT_DOWNLOAD_SUCCESS:
                    FSLogger.DebugC("Case [%s1]: %s2 download success", s1: eventType, s2: storedID);
                    break;
                case AppManager.CallBackEventType.WAS_EVENT_DOWNLOAD_FAILED:
                    FSLogger.DebugC("Case [%s1]: %s2 download failed, errorcode %s3", s1: eventType, s2: storedID, s3: FSLogger.GetEnumName(errorCodeEnum));
                    break;
                case AppManager.CallBackEventType.WAS_EVENT_DOWNLOAD_CANCELED:
                    FSLogger.DebugC("Case [%s1]: %s2 download canceled", s1: eventType, s2: storedID);
                    break;
                case AppManager.CallBackEventType.WAS_EVENT_INSTALL_PROGRESS:
                    FSLogger.DebugC("Case [%s1]: %s2 install progress = %d1", progressValue, s1: eventType, s2: storedID);
                    break;
                case AppManager.CallBackEventType.WAS_EVENT_INSTALL_SUCCESS:
                    FSLogger.DebugC("Case [%s1]: %s2 install success", s1: eventType, s2: storedID);
                    break;
                case AppManager.CallBackEventType.WAS_EVENT_INSTALL_FALIED:
                    FSLogger.DebugC("Case [%s1]: %s2 install failed, errorcode %s3", s1: eventType, s2: storedID, s3: FSLogger.GetEnumName(errorCodeEnum));
                    break;
            }
        }
	}
}
