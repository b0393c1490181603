/*
 * Lets callers check whether a downloadable app is installed and start its installation by store
 * id, reporting download and install progress to registered listeners. Every FSPackageInstaller
 * instance forwards to one shared FSPackageInstallerST. The first constructor creates it, and it
 * is released when the last instance is finalized, so listeners and in-flight installs are shared
 * across instances. The shared object keeps a list of store ids being installed so it can drop
 * duplicate requests. It translates AppManager callback events into EventType values before
 * passing them to each listener.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.DownloadableApplications;
using AppDB = Tizen.TV.DownloadableApplications.AppDB;
using AppManager = Tizen.TV.DownloadableApplications.AppManager;
using DownLoadableAppException = Tizen.TV.DownloadableApplications.DownLoadableAppException;

namespace Tizen.TV.Service.CoBA.Common
{
    public sealed class FSPackageInstaller
    {
        /// <summary>
        /// Shared backend and the count of live FSPackageInstaller instances using it; both are
        /// changed only while holding stLock.
        /// </summary>
        private static FSPackageInstallerST st = null;
        private static int stCnt = 0;
        private static readonly object stLock = new object();

        public enum EventType
        {
            Success,
            InProgress,
            Failed,
            Downloading,
        }

        public interface IListener
        {
            void OnInstallEvent(EventType e, int progress, string storeId);
        }

        public FSPackageInstaller()
        {
            FSPrivilegeUtil.PrivilegeChecker();
            // stLock is shared by all instances, so stCnt updates are serialised between instances.
            lock (stLock)
            {
                $"FSPackageInstaller new: %d1".DebugC(stCnt);
                // The backend is created only when the count goes from 0 to 1. An instance made
                // after all earlier ones were finalized therefore gets a fresh backend with no
                // listeners and no pending ids.
                if (stCnt == 0)
                {
                    st = new FSPackageInstallerST();
                }
                stCnt++;
            }
        }

        /// <summary>
        /// The count drops when the garbage collector finalizes an instance, not when the caller
        /// stops using it, so the backend lives on until the last instance is collected.
        /// </summary>
        ~FSPackageInstaller()
        {
            lock (stLock)
            {
                $"FSPackageInstaller destroy: %d1".DebugC(stCnt);
                stCnt--;
                if (stCnt == 0)
                {
                    st = null;
                }
            }
        }

        /// <summary>
        /// Listeners are held by the shared backend, so one added through any instance receives
        /// events for installs started through every instance.
        /// </summary>
        public void AddListener(IListener listener)
        {
            st.AddListener(listener);
        }

        public void RemoveListener(IListener listener)
        {
            st.RemoveListener(listener);
        }

        public bool IsInstalled(string storeId)
        {
            "IsInstalled : %s1".DebugC(storeId);
            return st.IsInstalled(storeId);
        }

        public void Install(string storeId)
        {
            "Install : %s1".DebugC(storeId);
            st.Install(storeId);
        }

        /// <summary>
        /// Holds the state shared by all FSPackageInstaller instances: the listener list and
        /// progressList, each of which is used as its own lock object.
        /// </summary>
        internal class FSPackageInstallerST
        {
            private List<IListener> listListener = new List<IListener>();
            private AppManager appManager = null;
            private AppDB appDB = null;
            private List<string> progressList = new List<string>();
            public FSPackageInstallerST()
            {
                "FSPackageInstallerST new".DebugC();
                appManager = new AppManager();
                appDB = new AppDB();
            }
            ~FSPackageInstallerST()
            {
                "FSPackageInstallerST destroy".DebugC();
                appManager = null;
                appDB = null;
                listListener.Clear();
                lock (progressList)
                {
                    progressList.Clear();
                }
            }
            public void AddListener(IListener listener)
            {
                "AddListener".DebugC();
                lock (listListener)
                {
                    listListener.Add(listener);
                }
            }
            public void RemoveListener(IListener listener)
            {
                "RemoveListener".DebugC();
                lock (listListener)
                {
                    listListener.Remove(listener);
                }
            }

            /// <summary>
            /// An app counts as installed when AppDB returns a record for storeId. A null record, a
            /// DownLoadableAppException or any other exception gives false.
            /// </summary>
            public bool IsInstalled(string storeId)
            {
                var flagInstalled = false;

                try
                {
                    var pkg = appDB.GetDownloadableApp(storeId);
                    "AppId:%s1, storedId:%s2".DebugC(pkg?.AppId, storeId);
                    flagInstalled = pkg != null;
                }
                catch (DownLoadableAppException e)
                {
                    "Exception:%s1".DebugC(e.Message);
                }
                catch (Exception e)
                {
                    e.Exception();
                }
                return flagInstalled;
            }

            public void Install(string storeId)
            {
                "Install: %s1".DebugC(storeId);
                lock (progressList)
                {
                    // A second Install for an id still in progressList returns without starting
                    // anything or notifying listeners. For example, two quick calls for the same
                    // id start only one installation.
                    if (progressList.Contains(storeId))
                    {
                        "Install Request for %s1 in progress !!!".DebugC(storeId);
                        return;
                    }
                    progressList.Add(storeId);
                }
                InstallControl ic = new InstallControl(storeId);
                // The id is removed again by a completion or failure callback, or here if the
                // install call throws; otherwise later installs of this id stay blocked.
                try
                {
                    appManager.Install(ic, InstallNotify);
                }
                catch
                {
                    lock (progressList)
                    {
                        progressList.Remove(storeId);
                    }
                    // The exception is rethrown after the id is released, so the caller sees the
                    // failure and a later Install of the same id is not blocked.
                    throw;
                }
            }
            /// <summary>
            /// Translates AppManager events into EventType values. Install success and download or
            /// install failure end the request and release its id, while progress events keep it
            /// pending. Any other event type returns without notifying anyone.
            /// </summary>
            private void InstallNotify(string storeId, AppManager.CallBackEventType type, int progress,
                AppManager.ErrorCodeEnum errorcode, IntPtr userData)
            {
                "%s1 / %s2 / %d1 / %s3".DebugC(storeId, type.GetEnumName(), progress, errorcode.GetEnumName());
                EventType e = EventType.Failed;
                switch (type)
                {
                    case AppManager.CallBackEventType.WAS_EVENT_INSTALL_SUCCESS:
                        e = EventType.Success;
                        lock (progressList)
                        {
                            progressList.Remove(storeId);
                        }
                        break;
                    case AppManager.CallBackEventType.WAS_EVENT_INSTALL_PROGRESS:
                        e = EventType.InProgress;
                        break;
                    case AppManager.CallBackEventType.WAS_EVENT_DOWNLOAD_FAILED:
                    case AppManager.CallBackEventType.WAS_EVENT_INSTALL_FALIED:
                        e = EventType.Failed;
                        lock (progressList)
                        {
                            progressList.Remove(storeId);
                        }
                        break;
                    case AppManager.CallBackEventType.WAS_EVENT_DOWNLOAD_PROGRESS:
                        e = EventType.Downloading;
                        break;
                    default:
                        $"Unhanded Event : %s1".DebugC(type.GetEnumName());
                        return;
                }

                // Listeners run on the callback's thread; they are notified from a copy of
                // listListener taken under its lock.
                IListener[] listeners;
                lock (listListener)
                {
                    listeners = listListener.ToArray();
                }
                // Each listener is called in turn with the same event, progress and store id. An
                // exception from one listener leaves the remaining listeners in this round
                // uncalled.
                foreach (var x in listeners)
                {
                    "listener:BEGIN:%s1".ErrorC(x.GetType().Name);
                    x.OnInstallEvent(e, progress, storeId);
                    "listener:END:%s1".ErrorC(x.GetType().Name);
                }
            }
        }
    }
}
