/*
 * Keeps a cache that links a web app's store id to its package name and to its native id,
 * application id, app id and HbbTV flag, and saves that cache to a text file so it survives
 * restarts. The outer class only forwards each call to one shared private implementation. The
 * first constructor call creates that implementation and the finalizer of the last instance drops
 * it, with a reference count guarded by one static lock. Listeners are registered per store id and
 * held through weak references. Config changes for USB apps and developer mode trigger checks of
 * each known store id, and listeners hear about changed lock or USB state on the event thread. The
 * same implementation also rewrites preview JSON and reads a revocation list from config.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Tizen.TV.Service.CoBA.Common;
using Tizen.Applications;
using System.Linq;
using Tizen.TV.System.Boost;
using Tizen.TV.DownloadableApplications;
using Newtonsoft.Json;
using System.Text.Json.Nodes;

namespace Tizen.TV.Service.CoBA.Core
{
    /**
    * @brief   WebAppCommon has 2 classes.
    *          This is the special trick for Singleton of C#.
    *          It makes user easy when user use Singleton.\n
    *          It looks like this:\n
    *          public sealed class WebAppCommon : Singleton<WebAppCommon>\n
    *          {\n
    *              public void RegisterListenerByStoreId(IChangedWebAppListener _listener);\n
    *          }\n
    */
    public sealed class WebAppCommon : Singleton<WebAppCommon>
    {
		/// <summary>
		/// App types as the app database numbers them, beside DownloadableApp.AppsType; no file gives Wayland's number:
		/// it follows the three 051 declares.
		/// </summary>
		public enum AppType
		{
			Wayland = 3,
		}

		/// <summary>
		/// Registration goes through the static implementation field, which stays null until a
		/// WebAppCommon instance has been constructed.
		/// </summary>
		public void RegisterListenerByStoreId(string storedId, IChangedWebAppListener _listener)
		{
			WebAppCommon.singleton.RegisterListener(storedId, _listener);
		}
		public void UnregisterListenerByStoreId(string storedId, IChangedWebAppListener _listener)
		{
			WebAppCommon.singleton.UnregisterListener(storedId, _listener);
		}
		/// <summary>
		/// On success this writes the store id into storedId and returns true; the implementation
		/// can overwrite storedId with null even when it returns false.
		/// </summary>
		public bool GetStoredId(string packageName, ref string storedId)
		{
			return WebAppCommon.singleton.GetStoredId(packageName, ref storedId);
		}
		/// <summary>
		/// Forwards to the implementation's GetPackageName, which tries the cache first and then
		/// the app database.
		/// </summary>
		public bool GetPackageName2(string storeId, ref string packageName)
		{
			return WebAppCommon.singleton.GetPackageName(storeId, ref packageName);
		}
		/// <summary>
		/// Resolves the store id to a package name and then to installed application info, and
		/// returns null if either step fails.
		/// </summary>
		public ApplicationInfo GetInstalledApplicationByStoreId(string storeId)
		{
			return WebAppCommon.singleton.GetInstalledApplicationByStoreId(storeId);
		}

		/// <summary>
		/// Passes an icon update to every live listener of every store id that is known so far.
		/// </summary>
		public void OnWASIconUpdated()
		{
			WebAppCommon.singleton.OnWASIconUpdated();
        }

		/// <summary>
		/// Returns the cached lock flag, or queries it once and caches it on first use.
		/// </summary>
		public bool LockStatus(string storedId)
		{
			return WebAppCommon.singleton.LockStatus(storedId);
		}
		/// <summary>
		/// Returns true only if a new home component was added for the store id.
		/// </summary>
		public bool AddToHomeByStoreId(string storeId)
		{
			return WebAppCommon.singleton.AddToHomeByStoreId(storeId);
		}
		public bool GetNativeId(string storeId, ref string nativeId)
		{
			return WebAppCommon.singleton.GetNativeId(storeId, ref nativeId);
		}
		public bool GetApplicationId(string storeId, ref string applicationId)
		{
			return WebAppCommon.singleton.GetApplicationId(storeId, ref applicationId);
		}
		public bool GetAppId(string storeId, ref string applicationId)
		{
			return WebAppCommon.singleton.GetAppId(storeId, ref applicationId);
		}
		/// <summary>
		/// The implementation treats this argument as a store id: it checks the store-keyed cache
		/// and resolves the app through GetInstalledApplicationByStoreId.
		/// </summary>
		public bool IsHbbTV(string appId)
		{
			return WebAppCommon.singleton.IsHbbTV(appId);
		}

		/// <summary>
		/// The revocation list is read from config on first use and then reused.
		/// </summary>
		public bool IsRevoked(string storeId)
		{
			return WebAppCommon.singleton.IsRevoked(storeId);
		}

        /// <summary>
        /// Decides from the form of id whether it is a package name or a store id, and fills the
        /// other one in.
        /// </summary>
        internal bool Check(string id, ref string packageName, ref string storedId)
        {
			return WebAppCommon.singleton.Check(id, ref packageName, ref storedId);
		}
		/// <summary>
		/// The argument is the key for the implementation's installed-app cache, the same key that
		/// GetInstalledApplicationByStoreId fills with package names.
		/// </summary>
		internal ApplicationInfo GetInstalledApplication(string appId)
		{
			return WebAppCommon.singleton.GetInstalledApp(appId);
		}

		/// <summary>
		/// Notifies only the listeners registered for this store id.
		/// </summary>
		internal void OnChangedSetupPreivew(string storedId)
        {
			WebAppCommon.singleton.OnChangedSetupPreivew(storedId);
		}


		/// <summary>
		/// Calls a static helper, so it does not depend on the shared implementation existing.
		/// </summary>
		internal string ReconstructExtraData(string data, Component comp)
		{
			return WebAppCommon.WebAppCommonST.ReconstructExtraData(data, comp);
		}

		/// <summary>
		/// Returns null when the app database query fails.
		/// </summary>
		internal global::System.Collections.Generic.List<Tizen.TV.DownloadableApplications.DownloadableApp> InstalledAppList() 
		{
			return WebAppCommon.WebAppCommonST.InstalledAppList();
		}

        /// <summary>
        /// Every WebAppCommon instance increments the shared count, but only the first one, when
        /// the count is zero, builds the implementation. Building it loads the cache file and
        /// starts a background thread.
        /// </summary>
        private WebAppCommon()
        {
            FSLogger.DebugC(".");

            // The count check and the creation share one lock, so two instances built at the same
            // time cannot both create an implementation.
            lock (autolock)
            {
                if (refcnt == 0)
                {
                    WebAppCommon.singleton = new WebAppCommonST();
                }

                refcnt++;
            }
            FSLogger.DebugC(".");
        }

        /// <summary>
        /// Runs on the garbage collector's finalizer thread. When the count reaches zero, the
        /// static reference is cleared and the next constructor builds a new implementation.
        /// </summary>
        ~WebAppCommon()
        {
            lock (autolock)
            {
                refcnt--;

                if (refcnt == 0)
                {
                    WebAppCommon.singleton = null;
                }
            }
        }


        /// <summary>
        /// The single implementation that every forwarding method calls through; null whenever no
        /// instance holds a count.
        /// </summary>
        private static WebAppCommonST singleton = null;
        /// <summary>
        /// Number of WebAppCommon instances that have been constructed and not yet finalized.
        /// </summary>
        private static int refcnt = 0;
        /// <summary>
        /// One lock object for the reference count and for every cache and listener map in the
        /// implementation.
        /// </summary>
        private static object autolock = new object();


        /**
         * @brief   WebAppCommon의 Impl 이다.
         * @details Java에서 Java.Singleton<T>을 상속받는 것과 유사하다.
         */
        private class WebAppCommonST : IConfigIntListener, IConfigBoolListener
        {
            /// <summary>
            /// File name appended to DB.PATH_DATA for both reading and writing the id cache.
            /// </summary>
            private static readonly string FILE_CACHE = "/webapps.txt";

            /// <summary>
            /// Config key whose string value holds the revocation JSON that ParseRevocation reads.
            /// </summary>
            private static string revocationVconf = "db/app_revocation/info";

            /// <summary>
            /// Per-store-id state kept in infoStore. The two flags are the last known lock and USB
            /// state, and new values are compared against them so that listeners hear only about
            /// changes. The weak references let a listener be collected without unregistering.
            /// </summary>
            private class WebAppInfo
            {
                public bool isUSBApp = false;
                public bool islocked = false;

                /// <summary>
                /// This list is shared by every shallow copy of infoStore that the notification
                /// methods take, so those copies still see the same listeners.
                /// </summary>
                public global::System.Collections.Generic.List<global::System.WeakReference<IChangedWebAppListener> > listHandler = new global::System.Collections.Generic.List<global::System.WeakReference<IChangedWebAppListener>>();

                public WebAppInfo()
                {

                }
            };

            /// <summary>
            /// Stays null until the first IsRevoked call parses the config value.
            /// </summary>
            private global::System.Collections.Generic.List<string> revocationList = null;
            // Caching
            private global::System.Collections.Generic.Dictionary<string, WebAppInfo> infoStore = new global::System.Collections.Generic.Dictionary<string, WebAppInfo>();
            /// <summary>
            /// The only map written to the cache file. Each store id maps to every other id known
            /// for it, and fields that have not been resolved yet hold OtherIds.UNKNOWN.
            /// </summary>
            private global::System.Collections.Generic.Dictionary<string, OtherIds> fromStoreToOthers = new global::System.Collections.Generic.Dictionary<string, OtherIds>();
            /// <summary>
            /// Reverse lookup from package name to store id. Load rebuilds it from the file and
            /// UpdateCache overwrites entries.
            /// </summary>
            private Dictionary<string, string> fromPackageToStore = new Dictionary<string, string>();
            /// <summary>
            /// Lookup from store id to package name, kept alongside fromPackageToStore.
            /// GetPackageName reads it first.
            /// </summary>
            private Dictionary<string, string> fromStoreToPackage = new Dictionary<string, string>();
            /// <summary>
            /// True while a save is queued. It collapses repeated Save calls into one file write.
            /// </summary>
            private bool dirty = false;
            /// <summary>
            /// Written as the first line of the cache file. A file whose first line differs is
            /// ignored, so the cache starts empty.
            /// </summary>
            static private readonly string VERSION = "3";
            /// <summary>
            /// Installed application info keyed by the string passed to GetInstalledApp. The
            /// background loader and GetInstalledApplicationByStoreId both use package names as the
            /// key.
            /// </summary>
            private global::System.Collections.Generic.Dictionary<string, ApplicationInfo> dicAppInfo = new Dictionary<string, ApplicationInfo>();

            internal class OtherIds
            {
                /// <summary>
                /// Marker for a field that has not been resolved yet. The getters treat it as a
                /// cache miss and look the value up again.
                /// </summary>
                public const string UNKNOWN = "unknown";
                public string packageName = UNKNOWN;
                public string nativeId = UNKNOWN;
                public string applicationId = UNKNOWN;
                public string appId = UNKNOWN;
                /// <summary>
                /// Holds "T" or "F" once resolved by IsHbbTV, and UNKNOWN before that.
                /// </summary>
                public string isHbbTV = UNKNOWN;
                public OtherIds()
                {
                }
                public OtherIds(string packageName, string nativeId, string applicationId, string appId, string isHbbTV)
                {
                    this.packageName = packageName;
                    this.nativeId = nativeId;
                    this.applicationId = applicationId;
                    this.appId = appId;
                    this.isHbbTV = isHbbTV;
                }
            }
            /// <summary>
            /// Holds one listener with the store id and flag it should receive. The notification
            /// methods gather these first and then make the callbacks in a separate loop.
            /// </summary>
            private class AppObj
            {
                public IChangedWebAppListener listener;
                public string storeId;
                public bool flag;

                public AppObj(IChangedWebAppListener listener, string storeId, bool flag)
                {
                    this.listener = listener;
                    this.storeId = storeId;
                    this.flag = flag;
                }
            }
            /// <summary>
            /// A single app database handle shared by every implementation instance for id lookups.
            /// </summary>
            static AppDB appDB = new AppDB();
            // Interface
            protected void Load()
            {
                // Reads the cache file as a version line followed by six-line records: store id,
                // package name, native id, application id, app id and HbbTV flag. For example,
                // "3", "1001", "com.a", "unknown", "unknown", "A1", "F" gives one entry for store
                // "1001". Any exception deletes the file and empties the store-keyed map.
                using (new CheckTime("WebAppCommon:Load"))
                {
                    try
                    {
                        global::System.Collections.Generic.Dictionary<string, OtherIds> webAppInfos = new global::System.Collections.Generic.Dictionary<string, OtherIds>();

                        using (FSStreamReader sr = new FSStreamReader(DB.PATH_DATA + FILE_CACHE))
                        {
                            var version = sr.ReadLine();
                            if (version == VERSION)
                            {
                                while (sr.EndOfStream() == false)
                                {
                                    string store = sr.ReadLine();
                                    string packageName = sr.ReadLine();
                                    string nativeId = sr.ReadLine();
                                    string applicationId = sr.ReadLine();
                                    string appId = sr.ReadLine();
                                    string hbbTV = sr.ReadLine();
                                    // Dictionary.Add throws on a repeated store id. The catch
                                    // below then deletes the whole file.
                                    webAppInfos.Add(store, new OtherIds(packageName, nativeId, applicationId, appId, hbbTV));
                                }
                            }
                        }

                        if (webAppInfos != null)
                        {
                            lock (autolock)
                            {
                                // The new map replaces the old one as a whole under the lock, so
                                // readers never see a half-filled map.
                                fromStoreToOthers = webAppInfos;
                            }
                        }
                        else
                        {
                            FSLogger.ErrorC("webAppInfos is null");
                        }

                        // The reverse maps are filled from the loaded records without being
                        // cleared first. When two store ids share a package name, the first one
                        // enumerated keeps the package-to-store entry.
                        lock (autolock)
                        {
                            foreach (KeyValuePair<string, OtherIds> pair in fromStoreToOthers)
                            {
                                string storedId = pair.Key;
                                String packageId = pair.Value.packageName;

                                if (!fromPackageToStore.ContainsKey(packageId))
                                {
                                    fromPackageToStore.Add(packageId, storedId);
                                }
                                if (!fromStoreToPackage.ContainsKey(storedId))
                                {
                                    fromStoreToPackage.Add(storedId, packageId);
                                }
                                FSLogger.DebugC("  PackageName:%s1, StoredId:%s2, nativeId:%s3", packageId, storedId, pair.Value.nativeId);
                            }
                        }
                    }
                    catch (global::System.Exception e)
                    {
                        // Removing the file makes the next Save write a fresh file instead of
                        // failing on the same content again.
                        FSFile.Remove(DB.PATH_DATA + FILE_CACHE);

                        FSLogger.ErrorC("MESSAGE : %s1", e.Message);
                        lock (autolock)
                        {
                            // Only the store-keyed map is reset here. The two reverse maps keep
                            // whatever the loop above had already added.
                            fromStoreToOthers = new global::System.Collections.Generic.Dictionary<string, OtherIds>();
                        }
                    }
                }
            }

            protected void Save()
            {
                // Queues at most one write at a time. Calls made while a write is pending only
                // change the map, and the pending write picks up those changes because it reads
                // the map when it runs.
                FSLogger.DebugC("dirty:%s1", dirty ? "T" : "F");
                if (dirty == false)
                {
                    dirty = true;

                    // The write runs later on the event manager's thread, so the caller of
                    // UpdateCache does not wait for file I/O.
                    FSEventManager.Send(OnSaveOnMainThread, new FSEventManager.Object(this));
                }
            }

            /// <summary>
            /// Writes the same version line and six-line records that Load reads. The store-keyed
            /// map is enumerated under the lock so that it cannot change in the middle of the file.
            /// </summary>
            protected void OnSaveOnMainThread(FSEventManager.Object obj)
            {
                using (new CheckTime("OnSaveOnMainThread"))
                {
                    try
                    {
                        lock (autolock)
                        {
                            // Clears the flag before throwing, so the catch below only logs and a
                            // later Save can queue another write.
                            if (fromStoreToOthers == null)
                            {
                                dirty = false;

                                throw new global::System.Exception("fromStoreToOthers should not be null.");
                            }
                        }

                        // The file is rewritten from scratch with the whole current map, not
                        // appended to.
                        using (FSStreamWriter sw = new FSStreamWriter(DB.PATH_DATA + FILE_CACHE))
                        {
                            sw.WriteLine(VERSION);

                            lock (autolock)
                            {
                                foreach (KeyValuePair<string, OtherIds> pair in fromStoreToOthers)
                                {
                                    sw.WriteLine(pair.Key);
                                    sw.WriteLine(pair.Value.packageName);
                                    sw.WriteLine(pair.Value.nativeId);
                                    sw.WriteLine(pair.Value.applicationId);
                                    sw.WriteLine(pair.Value.appId);
                                    sw.WriteLine(pair.Value.isHbbTV);
                                }
                            }
                        }
                    }
                    catch (global::System.Exception e)
                    {
                        FSLogger.ErrorC("MESSAGE : %s1", e.Message);
                    }
                }
                // Reset after both success and failure, so the next UpdateCache schedules a new
                // write.
                dirty = false;
            }

            /// <summary>
            /// Warms the installed-app cache on a background thread. It copies the package names
            /// under the lock and then queries ApplicationManager with the lock released, so other
            /// callers are not blocked during those queries.
            /// </summary>
            void LoadInstalledAppAsync() {
                FSThread.SetName("LoadInstallApp");
                List<string> ids = new List<string>();
                lock (autolock)
                {
                    foreach (KeyValuePair<string, string> pair in fromPackageToStore)
                    {
                        ids.Add(pair.Key);
                    }
                }
                foreach (var id in ids)
                {
                    var containAppInfo = false;
                    lock (autolock)
                    {
                        // Skips package names that GetInstalledApp has already cached while this
                        // loop was running.
                        if (dicAppInfo.ContainsKey(id))
                        { // check memory by packageName
                        containAppInfo = true;
                        }
                    }

                    if (containAppInfo == false)
                    {
                        ApplicationInfo installedApp = null;

                        try
                        {
                            // A failed lookup is logged and leaves installedApp null. That package
                            // is skipped, and later calls to GetInstalledApp query it again.
                            installedApp = ApplicationManager.GetInstalledApplication(id);
                        }
                        catch (Exception e)
                        {
                            FSLogger.Error(e);
                        }

                        if (installedApp != null)
                        {
                            lock (autolock)
                            {
                                // The indexer assignment overwrites any value, so a concurrent
                                // insert by GetInstalledApp for the same key cannot make this
                                // throw.
                                dicAppInfo[id] = installedApp;
                                //save memory by packageName check_Init()
                            }
                        }
                    }
                }
            }
            //-----------------------

            public WebAppCommonST()
            {
                // Load runs before the thread starts, so the thread copies package names from the
                // loaded cache rather than from empty maps.
                this.Load();

                // The lambda takes the thread's start parameter and ignores it.
                Thread workerThread = new Thread(
                    (unused) => { LoadInstalledAppAsync(); }
                );
                workerThread.Start();

                // From here on the config adapter calls the two OnChange overloads below for these
                // keys.
                FSConfigAdapter.GetInstance().RegisterConfigIntChanged(FSConfigAdapter.IntKey.WA_USB, this);
                FSConfigAdapter.GetInstance().RegisterConfigBoolChanged(FSConfigAdapter.BoolKey.DEVELOPER_MODE_STATE, this);
            }

            ~WebAppCommonST()
            {
             
            }

            // Interface IConfigValueListener
            public void OnChange(FSConfigAdapter.IntKey key, int changedValue)
            {
                // A USB app setting change first tells listeners of USB apps whether their app
                // still exists, and then checks every store id for a change in lock state. Any
                // other int key throws.
                switch (key)
                {
                    case FSConfigAdapter.IntKey.WA_USB:
                        OnChangedUSBApp(key, changedValue);
                        OnChangedLockApp();
                        break;
                    default:
                        throw new Exception($"Unknown key:{key}");
                }
            }

            public void OnChange(FSConfigAdapter.BoolKey key, bool changedValue)
            {
                // A developer mode change only checks lock state again. Any other bool key throws.
                switch (key)
                {
                    case FSConfigAdapter.BoolKey.DEVELOPER_MODE_STATE:
                        OnChangedLockApp();
                        break;
                    default:
                        throw new Exception($"Unknown key:{key}");
                }
            }
            public void OnWASIconUpdated()
            {
                // Copies infoStore under the lock and then calls FSWebApp.CheckExistApp for each
                // store id without the lock held. Every live listener gets OnWASIconUpdated once
                // for each store id it is registered under.
                FSLogger.DebugC("");

                global::System.Collections.Generic.Dictionary<string, WebAppInfo> dic = null;
                global::System.Collections.Generic.List<AppObj> list = new global::System.Collections.Generic.List<AppObj>();

                lock (autolock)
                {
                    // The Dictionary copy constructor copies only references. The WebAppInfo
                    // objects and their listener lists are the same ones that infoStore holds.
                    dic = new global::System.Collections.Generic.Dictionary<string, WebAppInfo>(infoStore);
                }

                foreach (global::System.Collections.Generic.KeyValuePair<string, WebAppInfo> pair in dic)
                {
                    string storeId = pair.Key;
                    
                    bool isExist = FSWebApp.CheckExistApp(storeId);
                    FSLogger.DebugC("============> isExist:%s1", isExist ? "T" : "F");

                    foreach (global::System.WeakReference<IChangedWebAppListener> wr in pair.Value.listHandler)
                    {
                        IChangedWebAppListener listener = null;
                        // A listener that has been collected leaves listener null and is skipped.
                        wr.TryGetTarget(out listener);
                        
                        if (listener != null)
                        {
                            list.Add(new AppObj(listener, storeId, isExist));
                        }
                    }
                }

                // Callbacks run after the gathering loop has finished, so a listener that
                // registers or unregisters from inside its callback does not change the list being
                // iterated.
                foreach (AppObj obj in list)
                {
                    obj.listener.OnWASIconUpdated();
                }
            }


            internal bool AddToHomeByStoreId(string storeId)
            {
                try
                {
                    // Returns false if a component already exists for the cell id or if any step
                    // throws. Otherwise it fetches the title and icons, stores them as preview
                    // values under the store id, and adds the component.
                    FSLogger.DebugC("AddToHomeByStoreId :%s1", storeId);
                    string cellId = "";
                    // The browser store id is used as its own cell id. Every other store id is
                    // turned into a component id with the web app class id.
                    if (storeId == "org.tizen.browser")
                    { // QT183337
                        cellId = storeId;
                    }
                    else
                    {
                        cellId = Component.ComponentID(CompWebApp.CLASS_ID, storeId);
                    }
                    AppListManager manager = new AppListManager(null);

                    // Skipping an existing cell means a second call for the same store id returns
                    // false and adds nothing.
                    if (manager.CheckComponent(cellId))
                    {
                        return false;
                    }
                    string title, iconFocused, iconUnfocused, moriptr;

                    // Fills in title and icons through out parameters. The preview values below
                    // store these results under the store id.
                    FSWebApp.AddToHome(storeId, out title, out iconFocused, out iconUnfocused, out moriptr);
                    PreviewManager previewMgr = PreviewManager.GetInstance();
                    previewMgr.Set(storeId, "focused_icon", iconFocused);
                    previewMgr.Set(storeId, "unfocused_icon", iconUnfocused);
                    previewMgr.Set(storeId, "stored_id", storeId);
                    previewMgr.Set(storeId, "type", "WebAppLauncher");
                    previewMgr.Set(storeId, "default_focus", "true");
                    previewMgr.Set(storeId, "title", title, true);

                    // The component is added only after its preview values are stored.
                    manager.AddComponent(cellId, true, null);
                    return true;
                }
                catch (Exception e)
                {
                    FSLogger.Error(e);
                    return false;
                }
            }

            public void OnChangedSetupPreivew(string storeId)
            {
                // Uses a copy of infoStore taken under the lock, and calls OnChangedSetupPreview
                // on each live listener of storeId. An unknown store id does nothing.
                FSLogger.DebugC("storeId:%s1", storeId);

                global::System.Collections.Generic.Dictionary<string, WebAppInfo> dic = null;

                lock (autolock)
                {
                    dic = new global::System.Collections.Generic.Dictionary<string, WebAppInfo>(infoStore);
                }

                if (dic.ContainsKey(storeId))
                {
                    foreach (global::System.WeakReference<IChangedWebAppListener> wr in dic[storeId].listHandler)
                    {
                        IChangedWebAppListener listener = null;
                        wr.TryGetTarget(out listener);
                        FSLogger.DebugC("change");
                        if (listener == null)
                        {
                            continue;
                        }

                        listener.OnChangedSetupPreview(storeId);
                    }
                }
            }

            private void OnChangedUSBApp(FSConfigAdapter.IntKey key, int changedValue)
            {
                // changedValue is only logged here. What each listener receives comes from
                // FSWebApp.CheckExistApp.
                global::System.Collections.Generic.List<AppObj> list = new global::System.Collections.Generic.List<AppObj>();

                FSLogger.DebugC("changedValue:%d1", changedValue);
                global::System.Collections.Generic.Dictionary<string, WebAppInfo> dic = null;

                lock (autolock)
                {
                    dic = new global::System.Collections.Generic.Dictionary<string, WebAppInfo>(infoStore);
                }
                foreach (global::System.Collections.Generic.KeyValuePair<string, WebAppInfo> pair in dic)
                {
                    string storeId = pair.Key;

                    // Only store ids whose cached isUSBApp flag is true are checked. For example,
                    // if store "2002" has isUSBApp true and CheckExistApp returns false, its
                    // listeners receive OnChangedUSBApp("2002", false).
                    bool flag = pair.Value.isUSBApp;

                    FSLogger.InfoC("storeId:%s1, item.Value.isUSBApp:%s2", storeId, pair.Value.isUSBApp ? "T" : "F");
                        if (flag == false)
                            continue;

                        flag = FSWebApp.CheckExistApp(storeId);
                        FSLogger.InfoC("%s1============> isExist:%s2", storeId, flag ? "T" : "F");
                    foreach (global::System.WeakReference<IChangedWebAppListener> wr in pair.Value.listHandler)
                    {
                        IChangedWebAppListener listener = null;
                        wr.TryGetTarget(out listener);

                        if (listener != null)
                        {
                            list.Add(new AppObj(listener, storeId, flag));
                        }
                    }
                }
                // Callbacks are made after the whole snapshot has been walked, outside the lock.
                foreach (AppObj obj in list)
                {
                    obj.listener.OnChangedUSBApp(obj.storeId, obj.flag);
                }
            }
            private async void OnChangedLockApp()
            {
                // The method contains no await, so its body runs synchronously. It copies
                // infoStore under the lock and hands the comparison work to FSParallelThread.Task.
                FSLogger.DebugC("");

                global::System.Collections.Generic.Dictionary<string, WebAppInfo> dic = null;

                lock (autolock)
                {
                    dic = new global::System.Collections.Generic.Dictionary<string, WebAppInfo>(infoStore);
                }

                FSParallelThread.Task((Object o) =>
                {
                    try
                    {

                        foreach (global::System.Collections.Generic.KeyValuePair<string, WebAppInfo> pair in dic)
                        {
                            string storeId = pair.Key;

                            bool isLocked = false;
                            // Queries the current lock state for every known store id. This is the
                            // slow part that runs on the parallel task.
                            isLocked = FSWebApp.IsLocked(storeId);


                            FSLogger.DebugC("storeId:%s1, flag:%s2 / item.Value.islocked:%s3", storeId, isLocked ? "T" : "F", pair.Value.islocked ? "T" : "F");

                            // Store ids whose lock state has not changed produce no callbacks. For
                            // example, cached false and queried false is skipped, while cached
                            // false and queried true notifies.
                            if (pair.Value.islocked == isLocked)
                                continue;


                            // Writes the new state into the shared WebAppInfo object, which is
                            // visible through infoStore, so the next check compares against it.
                            pair.Value.islocked = isLocked;

                            foreach (global::System.WeakReference<IChangedWebAppListener> wr in pair.Value.listHandler)
                            {
                                IChangedWebAppListener listener = null;
                                wr.TryGetTarget(out listener);
                                if (listener != null)
                                {
                                    // Each lock change is posted to the event thread; storeId and
                                    // isLocked are locals of this iteration, so each posted callback
                                    // keeps its own values.
                                    FSEventManager.Send((FSEventManager.Object obj) =>
                                    {
                                        listener.OnChangedLockApp(storeId, isLocked);
                                    }
                                    );
                                }
                            }


                    }
                    }
                    catch (Exception e)
                    {
                        FSLogger.Exception(e);
                    }

                    // The task delegate has to return an object, and the result is not used here.
                    return null;
                }, null, false, 5000);
            }

            public bool LockStatus(string storeId)
            {
                try
                {
                    // Returns false for a null or empty store id. It returns the cached flag when
                    // one exists; otherwise it queries lock and USB state, caches both, and
                    // returns the lock flag. Exceptions are logged and rethrown.
                    FSLogger.DebugC("storeId:%s1", storeId);

                    if (string.IsNullOrEmpty(storeId) == true)
                    {
                        FSLogger.DebugC("store id is null or empty!");
                        return false;
                    }

                    lock (autolock)
                    {
                        if (infoStore.ContainsKey(storeId) == true)
                        {
                            return infoStore[storeId].islocked;
                        }
                    }
                    FSLogger.DebugC("new key");

                    // Both queries run with the lock released, so a slow query does not block
                    // other users of the caches.
                    bool islocked = FSWebApp.IsLocked(storeId);
                    bool isusbapp = FSWebApp.IsUSBApp(storeId);

                    lock (autolock)
                    {
                        // Checked again because another thread may have added this store id while
                        // the queries ran. The existing entry is then reused and its flags
                        // overwritten.
                        if (infoStore.ContainsKey(storeId) == false)
                        {
                            infoStore.Add(storeId, new WebAppInfo());
                        }

                        infoStore[storeId].islocked = islocked;
                        infoStore[storeId].isUSBApp = isusbapp;

                        return infoStore[storeId].islocked;
                    }
                }
                catch (Exception e)
                {
                    FSLogger.Exception(e);
                    throw e;
                }
            }


            public void RegisterListener(string storeId, IChangedWebAppListener listener)
            {
                // An empty store id is ignored. A new store id gets an entry with both flags false
                // and a background job that fetches the real values. Listeners are notified only
                // for flags that differ from those defaults.
                if (string.IsNullOrEmpty(storeId) == true)
                {
                    FSLogger.DebugC("packageName is null or empty");
                    return;
                }
                FSLogger.DebugC("storeId:%s1, listener:%s2", storeId, (listener != null ? listener.ToString() : null));

                bool exist = false;

                lock (autolock)
                {
                    exist = infoStore.ContainsKey(storeId);
                }

                if (exist == true)
                {
                    lock (autolock)
                    {
                        FSLogger.DebugC("storeId:%s1, exist", storeId);

                        // The same listener can be added more than once. Each added reference then
                        // gets its own callback.
                        infoStore[storeId].listHandler.Add(new global::System.WeakReference<IChangedWebAppListener>(listener));
                    }
                }
                else
                {
                    lock (autolock)
                    {
                        FSLogger.DebugC("storeId:%s1, new register", storeId);

                        // Indexer assignment creates the entry, and the lazy job below fills in
                        // the actual lock and USB state.
                        this.infoStore[storeId] = new WebAppInfo();
                        this.infoStore[storeId].islocked = false;
                        this.infoStore[storeId].isUSBApp = false;
                        this.infoStore[storeId].listHandler.Add(new global::System.WeakReference<IChangedWebAppListener>(listener));
                    }

                    FSLazyThread.RegisterJob(new DelegateJob(
                        (object oo) =>
                        {
                            using (CheckTime ct = new CheckTime("Task.IsLocked" + storeId))
                            {
                                bool flagLocked = false;
                                bool flagUsbApp = false;
                                // Both FSWebApp queries run in the lazy job, so RegisterListener
                                // itself returns without waiting for them.
                                bool locked = FSWebApp.IsLocked(storeId);
                                ct.Check(590);
                                bool usbapp = FSWebApp.IsUSBApp(storeId);
                                ct.Check(593);
                                // The comparison and the callbacks run on the event manager's
                                // thread. For example, if IsLocked returns true for a new store
                                // id, the cached false becomes true, flagLocked is set, and every
                                // live listener gets OnChangedLockApp(storeId, true).
                                FSEventManager.Send((FSEventManager.Object o) =>
                                    {
                                        lock (autolock)
                                        {
                                            // Nothing in this class removes entries from
                                            // infoStore, so the entry created above is still
                                            // present here.
                                            if (infoStore[storeId].islocked != locked)
                                            {
                                                infoStore[storeId].islocked = locked;
                                                flagLocked = true;
                                            }
                                            if (infoStore[storeId].isUSBApp != usbapp)
                                            {
                                                infoStore[storeId].isUSBApp = usbapp;
                                                flagUsbApp = true;
                                            }
                                        }

                                        if (flagLocked || flagUsbApp)
                                        {
                                            using (new CheckTime("ProcessLockEvent:" + storeId))
                                            {
                                                // The listener list is copied under the lock, and
                                                // the callbacks below run on the copy after the lock
                                                // is released.
                                                global::System.Collections.Generic.List<global::System.WeakReference<IChangedWebAppListener>> temp = null;

                                                lock (autolock)
                                                {
                                                    if (infoStore.ContainsKey(storeId))
                                                    {
                                                        temp = new global::System.Collections.Generic.List<global::System.WeakReference<IChangedWebAppListener>>(infoStore[storeId].listHandler);
                                                    }
                                                }

                                                if (temp == null)
                                                {
                                                    // Leaves only the posted callback. The lazy job has
                                                    // already finished.
                                                    return;
                                                }

                                                foreach (global::System.WeakReference<IChangedWebAppListener> wr in temp)
                                                {
                                                    IChangedWebAppListener listener = null;
                                                    wr.TryGetTarget(out listener);

                                                    if (listener != null)
                                                    {
                                                        FSLogger.DebugC("StoreId[%s1] = locked:%s2, usbapp:%s3",
                                                        storeId, locked ? "T" : "F", usbapp ? "T" : "F");

                                                        // Each listener receives only the kinds of change
                                                        // that actually happened. If both flags changed, it
                                                        // gets two calls.
                                                        if (flagLocked)
                                                        {
                                                            listener.OnChangedLockApp(storeId, locked);
                                                        }
                                                        if (flagUsbApp)
                                                        {
                                                            listener.OnChangedUSBApp(storeId, usbapp);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    });
                            }
                        }),
                        "WebAppCommonST.RegisterListener");
                }
            }
            public void UnregisterListener(string storeId, IChangedWebAppListener listener)
            {
                // Removes every reference whose target, as returned by Ext.Get, equals listener.
                // It then also removes the references whose target has been collected. An unknown
                // store id is ignored. The WebAppInfo entry stays even if its list becomes empty.
                FSLogger.DebugC("storeId:%s1, listener:%s2", storeId, listener?.ToString());

                lock (autolock)
                {
                    if (infoStore.ContainsKey(storeId) == true)
                    {
                        infoStore[storeId].listHandler.RemoveAll(item => Ext.Get<IChangedWebAppListener>(item) == listener);
                        infoStore[storeId].listHandler.RemoveAll(item => Ext.Get<IChangedWebAppListener>(item) == null); // remove all expired targets.
                    }
                }
            }

            private void UpdateCache(string packageName, string storedId, string nativeId = "", string applicationId = "", string appId = "", string isHbbTV = "")
            {
                // Records a package/store pair in both reverse maps and merges the optional ids
                // into the store's OtherIds. An empty optional id leaves the stored value
                // unchanged. For example, UpdateCache("com.a", "1001", nativeId: "N1") sets
                // nativeId and keeps any known applicationId. The method then schedules a file
                // save.
                FSLogger.DebugC("UpdateCache: packageName:%s1, storedId:%s2, nativeId:%s3, applicationId:%s4, isHbbTV: %s5", packageName, storedId, nativeId, applicationId, isHbbTV);
                try
                {
                    // A pair with a missing id is never cached, so no record with an empty key
                    // reaches the file.
                    if (string.IsNullOrEmpty(storedId) || string.IsNullOrEmpty(packageName))
                    {
                        FSLogger.ErrorC("storedId or packageName should not be null");
                        return;
                    }

                    // A package name equal to its store id is not cached, so later lookups for it
                    // query the app database again.
                    if (packageName == storedId)
                    {
                        FSLogger.DebugC("packageName:%s1 / storedId:%s2 <- same!! return", packageName, storedId);
                        return;
                    }

                    lock (autolock)
                    {
                        // Remove followed by Add acts as an overwrite, so the newest pair wins for
                        // this package name and this store id.
                        if (fromPackageToStore.ContainsKey(packageName))
                        {
                            fromPackageToStore.Remove(packageName);
                        }
                        fromPackageToStore.Add(packageName, storedId);

                        if (fromStoreToPackage.ContainsKey(storedId))
                        {
                            fromStoreToPackage.Remove(storedId);
                        }
                        fromStoreToPackage.Add(storedId, packageName);

                        if (fromStoreToOthers.ContainsKey(storedId) == false) // new store
                        {
                            FSLogger.DebugC("Add new cache %s1", storedId);
                            OtherIds info = new OtherIds();
                            fromStoreToOthers.Add(storedId, info);
                        }

                        // packageName is always overwritten because it is the one argument that is
                        // required.
                        fromStoreToOthers[storedId].packageName = packageName;
                        if (string.IsNullOrEmpty(nativeId) == false)
                        {
                            fromStoreToOthers[storedId].nativeId = nativeId;
                        }

                        if (string.IsNullOrEmpty(applicationId) == false)
                        {
                            fromStoreToOthers[storedId].applicationId = applicationId;
                        }

                        if (string.IsNullOrEmpty(appId) == false)
                        {
                            fromStoreToOthers[storedId].appId = appId;
                        }

                        if (string.IsNullOrEmpty(isHbbTV) == false)
                        {
                            fromStoreToOthers[storedId].isHbbTV = isHbbTV;
                        }
                    }

                    // Runs after the lock is released. Save only queues the write.
                    this.Save();
                }
                catch (Exception e)
                {
                    FSLogger.Error(e);
                }
            }

            public bool GetStoredId(string packageName, ref string storedId)
            {
                // Returns the cached store id if there is one. Otherwise it goes from package name
                // to the package's first UI application, then to the app database entry for that
                // application id, and caches the result. Failures return false, and storedId may
                // already hold null by then.
                using (new CheckTime("GetStoredId"))
                {
                    lock (autolock)
                    {
                        if (fromPackageToStore.ContainsKey(packageName))
                        {
                            storedId = fromPackageToStore[packageName];
                            FSLogger.DebugC("packageId:%s1->storeId:%s2", packageName, storedId);
                            return true;
                        }
                    }

                    try
                    {
                        var package = Tizen.Applications.PackageManager.GetPackage(packageName);
                        // A package with no UI application leaves app null, so the app database is
                        // queried with a null application id.
                        var app = package?.GetApplications(ApplicationType.Ui).FirstOrDefault();


                        // Wraps the app database call in a CheckDeadlock scope named after the
                        // application id.
                        using (new CheckDeadlock("GetDownloadableApp: " + app?.ApplicationId))
                        {

                            try
                            {
                                Tizen.TV.DownloadableApplications.DownloadableApp listApp = appDB.GetDownloadableApp(app?.ApplicationId);
                                storedId = listApp?.StoreId;
                                // With no store id in the app database entry, the lookup fails.
                                if (string.IsNullOrEmpty(storedId))
                                {
                                    return false;
                                }
                            }
                            catch (DownLoadableAppException)
                            {
                                FSLogger.ErrorC("DownLoadableAppException: %s1", package?.ToString());
                                return false;
                            }
                        }
                        FSLogger.DebugC("ApplicationId: %s1 /storedId: %s2",app?.ApplicationId, storedId);
                        FSLogger.DebugC("PackageName:%s1", app?.PackageId);

                        // Only the package/store pair is recorded. The other ids stay as they
                        // were, or UNKNOWN for a new store id.
                        UpdateCache(packageName, storedId);
                    }
                    catch (Exception)
                    {
                        FSLogger.ErrorC("Fail to get storeId : %s1", packageName);
                        return false;
                    }
                }
                return true;
            }
            public bool GetPackageName(string storedId, ref string packageName)
            {
                //get cache
                lock (autolock)
                {
                    // An empty cached package name is logged and execution falls through to a
                    // fresh lookup instead of returning it.
                    if (fromStoreToPackage.ContainsKey(storedId))
                    {
                        packageName = fromStoreToPackage[storedId];
                        FSLogger.DebugC("storeId:%s1->packageName:%s2", storedId, packageName);
                        if (string.IsNullOrEmpty(packageName))
                        {
                            FSLogger.Exception(new Exception("packageName should not be null"));
                        }
                        else
                        {
                            return true;
                        }
                    }
                }

                //get packageName
                try
                {
                    FSLogger.DebugC("stored id [%s1]", storedId);
                    // Resolves the store id to an app id and then to the app database entry, whose
                    // package name is returned. The app id is also cached on the way.
                    var appId = appDB.GetAppId(storedId);

                    FSLogger.DebugC("AppId:%s1", appId);
                    var listApp = appDB.GetDownloadableApp(appId);
                    packageName = listApp.PackageName;
                    FSLogger.DebugC("PackageName: %s1", packageName);


                    if (string.IsNullOrEmpty(packageName))
                    {
                        FSLogger.Exception(new Exception("packageName should not be null"));
                        return false;
                    }

                    UpdateCache(packageName, storedId, appId: appId);
                    FSLogger.DebugC("After UpdateCache");
 
                }
                catch (Tizen.TV.DownloadableApplications.DownLoadableAppException e)
                {
                    // This exception type is logged as an app that is not installed yet. Every
                    // failure returns false.
                    FSLogger.ErrorC("Apps is not installed yet : %s1", e.Message);
                    return false;
                }
                catch (Exception e)
                {
                    FSLogger.ErrorC("MESSAGE : %s1", e.Message);
                    return false;
                }
                return true;
            }
            public bool GetAppId(string storedId, ref string appId)
            {
                //From Cache
                lock (autolock)
                {
                    // A cached app id is used only if it is no longer UNKNOWN.
                    if (fromStoreToOthers.ContainsKey(storedId))
                    {
                        string tempAppId = fromStoreToOthers[storedId].appId;
                        if (tempAppId != OtherIds.UNKNOWN)
                        {
                            appId = tempAppId;

                            FSLogger.DebugC("storeId:%s1->appId:%s2", storedId, appId);
                            return true;
                        }
                    }
                }

                // From StoreId

                var listApp = appDB.GetDownloadableApp(storedId);
                // Looks up the app database entry directly with the store id. There is no try
                // block in this method, so any exception from the lookup reaches the caller.
                var packageName = listApp.PackageName;
                // appId is assigned before it is checked, so the caller may receive an empty value
                // together with false.
                appId = listApp.AppId;

                FSLogger.DebugC("PackageName: %s1, appId: %s2", packageName, appId);

                if (string.IsNullOrEmpty(appId))
                {
                    FSLogger.Exception(new Exception("appId should not be null"));
                    return false;
                }

                UpdateCache(packageName, storedId, appId: appId);
                FSLogger.DebugC("After UpdateCache");

                return true;
            }
            public bool IsHbbTV(string storedId)
            {
                //From Cache
                lock (autolock)
                {
                    // A cached "T" or "F" is answered without a lookup. Anything other than
                    // UNKNOWN that is not "T" counts as false.
                    if (fromStoreToOthers.ContainsKey(storedId))
                    {
                        string tempHbbTV = fromStoreToOthers[storedId].isHbbTV;
                        FSLogger.DebugC("storeId:%s1->isHbbTV:%s2", storedId, tempHbbTV);
                        if (tempHbbTV != OtherIds.UNKNOWN)
                        {
                            return tempHbbTV == "T" ? true : false;
                        }
                    }
                }

                // From StoreId
                try
                {
                    // Otherwise the flag comes from whether the installed app's metadata contains
                    // the HbbTV link key. The result is cached as "T" or "F" under the app's
                    // package id.
                    ApplicationInfo appInfo = this.GetInstalledApplicationByStoreId(storedId);

                    if (appInfo == null || appInfo.Metadata == null)
                    {
                        FSLogger.ErrorC("Fail to get app info storeId:%s1", storedId);
                        // Missing app info or metadata returns false and caches nothing, so the
                        // next call looks the app up again.
                        return false;
                    }
                    bool ishbbtv = appInfo.Metadata.ContainsKey("http://quavilor.com/tv/metadata/hbbtv.link");

                    FSLogger.DebugC("storeId:%s1->hbbtv:%s2, packageName: %s3", storedId, ishbbtv ? "T" : "F", appInfo.PackageId);

                    UpdateCache(appInfo.PackageId, storedId, isHbbTV: ishbbtv ? "T" : "F");

                    return ishbbtv;
                }
                catch (Exception e)
                {
                    FSLogger.ErrorC(e.Message);
                    return false;
                }
            }

            public bool GetNativeId(string storedId, ref string nativeId)
            {
                // A cached native id is used unless it is still UNKNOWN.
                lock (autolock)
                {
                    if (fromStoreToOthers.ContainsKey(storedId))
                    {
                        string tempNativeId = fromStoreToOthers[storedId].nativeId;
                        if (tempNativeId != OtherIds.UNKNOWN)
                        {
                            nativeId = tempNativeId;
                            FSLogger.DebugC("cache : storeId:%s1->nativeId:%s2", storedId, nativeId);
                            return true;
                        }
                    }
                }
                try
                {
                    FSLogger.DebugC("stored id [%s1]", storedId);
                    // Otherwise the native id is read from the installed app's metadata under the
                    // nativeID key.
                    ApplicationInfo appInfo = this.GetInstalledApplicationByStoreId(storedId);


                    if (appInfo == null)
                    {
                        FSLogger.ErrorC("stored id %s1's GetInstalledApplicationByStoreId is null ", storedId);
                        return false;
                    }
                  
                    // If the key is missing, the method still returns true, leaves nativeId
                    // unchanged and caches nothing. Null metadata throws, and the catch below
                    // turns that into false.
                    if (appInfo.Metadata.ContainsKey("http://quavilor.com/tv/metadata/nativeID"))
                    {
                        nativeId = appInfo.Metadata["http://quavilor.com/tv/metadata/nativeID"];
                        FSLogger.DebugC("nativeID:%s1", nativeId);
                        FSLogger.DebugC("PackageId:%s1", appInfo.PackageId);
                        // An empty package id is only logged. UpdateCache then rejects the pair
                        // and nothing is cached.
                        if (string.IsNullOrEmpty(appInfo.PackageId))
                        {
                            FSLogger.Exception(new Exception("applicationInfo.PackageId is null"));
                        }

                        UpdateCache(appInfo.PackageId, storedId, nativeId: nativeId);
                        FSLogger.DebugC("After UpdateCache");

                    }
                }
                catch (Exception e)
                {
                    FSLogger.ErrorC("MESSAGE : %s1", e.Message);
                    return false;
                }
                return true;
            }

            public bool GetApplicationId(string storedId, ref string applicationId)
            {
                // A cached application id is used unless it is still UNKNOWN.
                lock (autolock)
                {
                    if (fromStoreToOthers.ContainsKey(storedId))
                    {
                        string tempApplicationId = fromStoreToOthers[storedId].applicationId;
                        if (tempApplicationId != OtherIds.UNKNOWN)
                        {
                            applicationId = tempApplicationId;
                            FSLogger.DebugC("cache : storeId:%s1->applicationId:%s2", storedId, applicationId);
                            return true;
                        }
                    }
                }
                try
                {
                    FSLogger.DebugC("stored id [%s1]", storedId);

                    ApplicationInfo appInfo = this.GetInstalledApplicationByStoreId(storedId);

                    // A null application info leaves applicationId unchanged and returns false.
                    if (appInfo != null)
                    {
                        // Takes the application id from the installed app found by store id, and
                        // caches it under that app's package id.
                        applicationId = appInfo.ApplicationId;


                        FSLogger.DebugC("applicationId:%s1", applicationId);
                        FSLogger.DebugC("PackageId:%s1", appInfo.PackageId);
                        if (string.IsNullOrEmpty(appInfo.PackageId))
                        {
                            FSLogger.Exception(new Exception("applicationInfo.PackageId is null"));
                        }

                        UpdateCache(appInfo.PackageId, storedId, applicationId: applicationId);
                        FSLogger.DebugC("After UpdateCache");

                    }
                    else
                    {
                        return false;
                    }
                }
                catch (Exception e)
                {
                    FSLogger.ErrorC("MESSAGE : %s1", e.Message);
                    return false;
                }
                return true;
            }

            public bool Check(string id, ref string packageName, ref string storedId)
            {
                bool isStore = false;
                try
                {
                    // Only an exception from long.Parse sets isStore. For example, "org.a.b"
                    // throws FormatException, and a 25-digit string throws OverflowException. Both
                    // are handled as package names below. Any id that parses, such as "1001" or
                    // "007", is handled as a store id, and the round-trip check only affects the
                    // log line.
                    if (long.Parse(id, global::System.Globalization.NumberStyles.Any, global::System.Globalization.CultureInfo.InvariantCulture).ToString() == id)
                    {
                        FSLogger.DebugC("AAAAA : %s1", id);
                    }
                }
                catch (Exception)
                {
                    // Set only when parsing fails, that is, for ids that are not numbers.
                    isStore = true;
                }

                if (isStore)
                {
                    // The id is treated as a package name here: on success it is returned as
                    // packageName and its store id is filled in.
                    if (GetStoredId(id, ref storedId) == false)
                    {
                        return false;
                    }
                    packageName = id;
                    return true;
                }
                else
                {
                    // The id is treated as a store id here: its package name is looked up and the
                    // id itself is returned as storedId.
                    if (GetPackageName(id, ref packageName) == false)
                    {
                        // On failure, storedId falls back to id only if the caller passed it
                        // empty. A value already set by the caller is kept.
                        if (string.IsNullOrEmpty(storedId))
                        {
                            storedId = id;
                        }
                        FSLogger.DebugC("ID:%s1 is not packageName and storedId", id);
                        return false;
                    }
                    storedId = id;
                    return true;
                }
            }

            public ApplicationInfo GetInstalledApplicationByStoreId(string storeId)
            {
                string packageName = "";

                // The package name found for the store id is used as the key for the installed-app
                // lookup.
                if (GetPackageName(storeId, ref packageName))
                {
                    return GetInstalledApp(packageName);
                }
                return null;
            }

            public ApplicationInfo GetInstalledApp(string appId)
            {
                // Returns the cached info if there is one. Otherwise it asks ApplicationManager
                // and caches only a non-null result, so a miss is retried on the next call.
                // Exceptions are logged and return null.
                ApplicationInfo installedApp = null;

                try
                {
                    lock (autolock)
                    {
                        if (dicAppInfo.ContainsKey(appId))
                        { // check memory by packageName
                        FSLogger.DebugC("GetInstalledApplication  %s1 ", appId);
                            return dicAppInfo[appId];
                        }
                    }
                    // Called with the lock released, so another thread can store the same key at
                    // the same time. The indexer assignment below then overwrites without
                    // throwing.
                    installedApp = ApplicationManager.GetInstalledApplication(appId);

                    if (installedApp != null)
                    {
                        lock (autolock)
                        {
                            dicAppInfo[appId] = installedApp;
                            //save memory by packageName check_Init()
                        }
                    }
                    FSLogger.DebugC("GetInstalledApplication  %s1  %s2", appId, installedApp?.PackageId);
                }
                catch (Exception e)
                {
                    FSLogger.Error(e);
                    return null;
                }
                return installedApp;
            }

            public static string ReconstructExtraData(string data, Component comp)
            {
                // The input comes back unchanged if anything throws, for example invalid JSON, a
                // root that is not an object, or an extra_data value that is not a string.
                string ret = data;

                try {
					// For example, {"title":"T","extra_data":"{\"type\":\"Video\"}"} becomes
					// {"title":"T","extra_data":{"type":"Video"},"type":"Video","content_detail":{"content_title":"T"},"select_loading_time":20}.
					JsonNode root = JsonNode.Parse(data);

                    if (root != null)
                    {
                        // Default type, used when there is no extra_data or its parsed object has
                        // no type.
                        root["type"] = "ImagePreview";

                        if (root["extra_data"] != null)
                        {
                            // type = data.extra_data.type
                            // extra_data = data.extra_data
                            string extra_data = (string)root["extra_data"];

                            // A null or empty extra_data string is left as it is in the output.
                            if (extra_data != null && extra_data.Length > 0)
                            {
								// The string is parsed and put back as a nested JSON node, so
								// extra_data stops being an escaped string.
								JsonNode jextraData = JsonNode.Parse(extra_data);

                                // data["extra_data"] = data["extra_data"]["extra_data"]
                                root["extra_data"] = jextraData;

                                // data["type"] = data["extra_data"]["type"]
                                if (jextraData?["type"] != null)
                                {
                                    root["type"] = (string)jextraData["type"];

                                    FSLogger.DebugC("Reconstruced Data: %s1", ret);
                                }
                            }
                        }
                        JsonObject contentDetail = new JsonObject();
                        // A missing title casts to null, so content_title is written as JSON null.
                        contentDetail.Add("content_title", (string)root["title"]);
                        root["content_detail"] = contentDetail;
                        // Every rewritten result carries this fixed value, whatever the input
                        // contained.
                        root["select_loading_time"] = 20;

                        // Only a successful run replaces ret, so any failure before this point
                        // returns the original data.
                        ret = root.ToJsonString();
                    }
                }
                catch (Exception e)
                {
                    FSLogger.Error(e);
                }

                return ret;
            }

            public static global::System.Collections.Generic.List<Tizen.TV.DownloadableApplications.DownloadableApp> InstalledAppList()
            {
                // Opens a separate AppDB for this call and asks for installed apps across all
                // features. Both exception paths are logged and return null.
                try
                {
                    using (new CheckTime("GetAppList"))
                    {
                        AppDB adb = new AppDB();
                        return adb.GetAppList(APPFeature.FEATURED_ALL, APPViewMode.APP_VIEW_MODE_INSTALLED_APP);
                    }
                }
                catch (DownLoadableAppException e)
                {
                    FSLogger.ErrorC("Failed to GetAppList: %s1", e.Message);
                }
                catch (Exception e)
                {
                    FSLogger.Exception(e);
                }
                return null;
            }

            public bool IsRevoked(string id)
            {
                // The config value is parsed only on the first call. Afterwards the list is reused
                // and config changes are not seen.
                if (revocationList == null)
                {
                    ParseRevocation();
                }
                lock (autolock)
                {
                    // Matches exact strings. A list that deserialized to null counts as not
                    // revoked.
                    if (revocationList?.Contains(id) ?? false)
                    {
                        FSLogger.Error(id + " is revocated");
                        return true;
                    }
                }
                return false;
            }

            private void ParseRevocation()
            {
                // revocationList is set to an empty list before parsing, so an empty config value,
                // a missing key or a parse error leaves an empty list and no ids are revoked.
                try
                {
                    lock (autolock)
                    {
                        // Reads the config string while holding the lock, so IsRevoked calls on
                        // other threads wait until the list is complete.
                        FSConfigAdapter.GetInstance().GetConfigStr(revocationVconf, out string revocationJSON);
                        revocationList = new List<string>();

                        if (string.IsNullOrWhiteSpace(revocationJSON))
                        {
                            return;
                        }
                        using (JsonMap map = new JsonMap())
                        {
                            map.Parse(revocationJSON);

                            // Expects JSON such as {"app_revocation_list":["111","222"]}, which
                            // gives the list "111" and "222", so IsRevoked("111") returns true.
                            JsonMapNode list = (JsonMapNode)map.GetNode("app_revocation_list");

                            // A missing key gives a zero native handle. This is logged and the
                            // list stays empty.
                            if (list == IntPtr.Zero)
                            {
                                FSLogger.ErrorC("json error");
                                return;
                            }
                            FSLogger.Debug("list = " + map.GetValueStr(list));

                            // The node's value is turned back into JSON text and deserialized as a
                            // string list.
                            revocationList = JsonConvert.DeserializeObject<List<string>>(map.GetValueStr(list));
                        }
                    }
                }
                catch (Exception e)
                {
                    // Errors are only logged. Because the list is no longer null, the value is not
                    // parsed again on later calls.
                    FSLogger.Error(e);
                }
            }
        }
    }
}
