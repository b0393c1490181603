/*
 * Builds the media launcher tile list from the stored hub result. LoadSmartHub reads the result
 * file, or the raw data file if that is empty, and turns it into SmartHub entries. It filters
 * them, records preview metadata and icons through PreviewManager, and writes the ordered
 * component list with SetAppList. A forced reload comes from OnChange when KEY_MAKEYOURSMARTHUB
 * becomes "done", which MYSHManager writes after a successful request that OnTimer starts once an
 * access token exists. IconResult handles icon downloads for entries whose icons fail validation,
 * and RestorePreviewDB refills missing preview data on a parallel task.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;
using Tizen.Applications;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Util;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    internal partial class MediaLauncherManager
    {
        /// <summary>
        /// Deserialized shape of one entry of the loaded JSON list. Every field is a string, order
        /// included. LoadSmartHub only acts on appId, launcherApp, contentId, focusedIcon,
        /// normalIcon, icon and title; the rest are only logged.
        /// </summary>
        class SmartHub
        {
            public string appId { get; set; }
            public string appType { get; set; }
            public string focusedIcon { get; set; }
            public string icon { get; set; }
            public string icon_r { get; set; }
            public string launcherApp { get; set; }
            public string contentId { get; set; }
            public string normalIcon { get; set; }
            public string order { get; set; }
            public string title { get; set; }
            public string titleLang { get; set; }
            public string url { get; set; }
        }

        /// <summary>
        /// Download callback shared by the two icon requests made for one store ID. flag counts the
        /// downloads that finished, whether they succeeded or failed. While the d/webapp component
        /// is still hidden, each file path is written into the preview DB. On the second
        /// completion, a high-priority event makes the component visible.
        /// </summary>
        class IconResult : FSFileDownloader.FSResult
        {
            /// <summary>
            /// Number of finished downloads for this store ID; reaching 2 triggers the visibility
            /// event.
            /// </summary>
            private int flag = 0;
            private string storeId = "";

            private string focused = "";
            private string unfocused = "";

            public IconResult(string storeId)
            {
                this.storeId = storeId;
            }

            /// <summary>
            /// Results other than Success and Fail are ignored, including the base call. For each
            /// finished file the component is looked up again, and its path is stored only while
            /// the component exists and is hidden. File names containing 104X104.png or 304X304.png
            /// are stored as the unfocused icon, and any other name as the focused icon.
            /// </summary>
            public override void OnFSResult(FSDLResult result, FSDownloadManager.FSUrl url)
            {
                FSLogger.ErrorC("OnFSResult {0}, {1}, {2}, {3}", flag, url.srcUrl, url.fullfilename, FSLogger.GetEnumName(result));

                if (result == FSDLResult.Success ||
                    result == FSDLResult.Fail)
                {
                    flag++;
                    var listMgr = new AppListManager(null);
                    var resultList = new List<Component>();
                    var targetID = Component.ComponentID("d/webapp", storeId);
                    listMgr.GetComponents(targetID, ref resultList);
                    if (resultList != null && resultList.Count > 0 && resultList[0].Visible == false)
                    {
                        var previewMgr = new PreviewManager();
                        if (url.fullfilename.Contains("104X104.png") ||
                            url.fullfilename.Contains("304X304.png"))
                        {
                            previewMgr.Set(storeId, "unfocused_icon", url.fullfilename, true);
                        }
                        else
                        {
                            previewMgr.Set(storeId, "focused_icon", url.fullfilename, true);
                        }
                    }

                    // Both icon slots report to this one object, so the pair ends at flag 2
                    // whether each download succeeded or failed. The event handler looks the
                    // component up again when it runs and acts only if the component is still
                    // hidden.
                    if (flag == 2)
                    {
                        FSEventManager.Send(new FSEventManager.FunctionCallback<FSEventManager.Object>((obj) => {
                            var listMgr = new AppListManager(null);
                            var resultList = new List<Component>();
                            var targetID = Component.ComponentID("d/webapp", storeId);
                            listMgr.GetComponents(targetID, ref resultList);
                            if (resultList != null && resultList.Count > 0 && resultList[0].Visible == false)
                            {
                                resultList[0].Visible = true;
                                resultList[0].UpdateAll();
                            }
                        }), null, FSEventManager.Priority.High);
                    }

                    // Reached only for Success or Fail, after this class has done its own
                    // handling.
                    base.OnFSResult(result, url);
                }
            }
        }

        /// <summary>
        /// Issues a request through MakeNextHome and handles the completion callback. Success
        /// writes "done" to KEY_MAKEYOURSMARTHUB, which OnChange turns into a forced reload.
        /// Failure schedules another request only while the Vdb ChangeAppLayer value is 0, and each
        /// later failure under that condition schedules one more.
        /// </summary>
        private class MYSHManager : MakeYourSmarthub.ISmartHubListener
        {
            private MakeNextHome syncMYSH = new MakeNextHome();

            public void Start()
            {
                ((MakeYourSmarthub)syncMYSH).RequestMakeYourSmartHub(this);
            }

            public void OnComplete(bool success)
            {
                FSLogger.ErrorC("OnComplete:{0}", success ? "TRUE" : "FALSE");

                if (success)
                {
                    FSConfigAdapter.GetInstance().SetConfigStr(FSConfigAdapter.StrKey.KEY_MAKEYOURSMARTHUB, "done");
                }
                else
                {
                    FSLogger.ErrorC("ChangeAppLayer:{0}", Singleton<Vdb>.GetInstance().Data(Vdb.IntegerKey.ChangeAppLayer));
                    if (Singleton<Vdb>.GetInstance().Data(Vdb.IntegerKey.ChangeAppLayer) == 0)
                    {
                        // The retry is posted as a high-priority event that carries this listener.
                        // The handler adds a further one-second delay before requesting again.
                        FSEventManager.Send(new FSEventManager.FunctionCallback<FSEventManager.Object>(CbRetryMakeYourSmartHub), new FSEventManager.Object(this, null), FSEventManager.Priority.High);
                    }
                }
            }

            public void CbRetryMakeYourSmartHub(FSEventManager.Object obj)
            {
                RetryMakeYourSmartHub();
            }

            /// <summary>
            /// async void: control returns to the event handler at the await, and the request is
            /// issued about one second later from the continuation.
            /// </summary>
            public async void RetryMakeYourSmartHub()
            {
                await Task.Delay(1000);
                ((MakeYourSmarthub)syncMYSH).RequestMakeYourSmartHub(this);
            }
        }

        /// <summary>
        /// Config listener for the keys this class registers. For KEY_MAKEYOURSMARTHUB only "done"
        /// causes a forced reload; "finish" and "NotAgree", which LoadSmartHub writes itself, are
        /// ignored here. KEY_ATOKEN is one-shot: the first non-empty token unregisters the listener
        /// and then reloads. Any other key throws.
        /// </summary>
        public void OnChange(FSConfigAdapter.StrKey key, string changedValue)
        {
            switch (key)
            {
                case FSConfigAdapter.StrKey.KEY_MAKEYOURSMARTHUB:
                    if (changedValue == "done")
                    {
                        ReloadSmartHub();
                    }
                    break;
                case FSConfigAdapter.StrKey.KEY_ATOKEN:
                    if (!string.IsNullOrEmpty(changedValue))
                    {
                        FSConfigAdapter.GetInstance().UnregisterConfigStrChanged(FSConfigAdapter.StrKey.KEY_ATOKEN, this);
                        ReloadSmartHub();
                    }
                    break;
                case FSConfigAdapter.StrKey.KEY_NON_AGREE_WEB_APP:
                    OnAppUnInstallChange(key, changedValue);
                    break;
                default:
                    throw new Exception($"Unknown key:{key}");
            }
        }

        /// <summary>
        /// First deletes the reset flag file; a failure there is only logged. It then keeps every
        /// component except d/webapp entries and s/livetv@TVPLUS, preserving their order. Example:
        /// a list holding two webapps, that live TV entry and one source keeps only the source.
        /// </summary>
        public override void ClearLauncherList()
        {
            try
            {
                // With the flag gone, a later Init no longer clears the list, and LoadSmartHub's
                // not-agreed branch writes the list again.
                File.Delete(DB.PATH_DATA + SH_RESET_FLAG);
            }
            catch (Exception e)
            {
                FSLogger.Error(e);
            }

            FSLogger.DebugC("Delete all webapps");

            List<string> currentList = new List<string>(GetCurrentList());
            List<string> remainList = new List<string>();
            foreach (string item in currentList)
            {
                string type, id;
                Component.SeperateComponentID(item, out type, out id);
                if (type != "d/webapp" && item != "s/livetv@TVPLUS")
                {
                    remainList.Add(item);
                }
            }
            SetAppList(remainList.ToArray());
        }

        /// <summary>
        /// Sets retry to zero and restarts a 1000 ms timer that is created once and kept in the
        /// timer field, with this object as handler, so OnTimer runs on its ticks. Stopping it
        /// before Start lets a second call reuse the same timer instead of creating another.
        /// </summary>
        private void StartMYSHTimer()
        {
            retry = 0;
            if (timer == null)
            {
                timer = BPIFactory.GetInstance().GetLibrary().GetTimer(1000);
                timer.SetHandler(this);
            }
            timer.Stop(true);
            timer.Start();
        }

        /// <summary>
        /// Tick handler that waits for an access token; it returns true after counting a retry and
        /// false once it is finished. Trace without a token: ticks 1 to 4 raise retry from 0 to 4,
        /// and on tick 5 the test 4 &gt; 3 holds, so it gives up after about five seconds. Once a
        /// token is present it starts one MYSHManager request and returns false.
        /// </summary>
        public bool OnTimer()
        {
            FSLogger.DebugC("{0}", retry);

            FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.KEY_ATOKEN, out string atoken);
            if (string.IsNullOrEmpty(atoken))
            {
                if (retry > 3)
                {
                    FSLogger.ErrorC("atoken is null after retry done");
                    return false;
                }
                retry++;
                return true;
            }

            CheckMakeYourSmartHub();
            return false;
        }

        private void CheckMakeYourSmartHub()
        {
            MYSHManager myshManager = new MYSHManager();
            myshManager.Start();
        }
        
        /// <summary>
        /// Rebuilds the launcher list from the stored result. Without force it continues only when
        /// KEY_MAKEYOURSMARTHUB is "reset" or "done". If the upgrade disclaimer value is 1, it
        /// marks the key "finish", parses the entries and writes belowList followed by applyList.
        /// Otherwise it marks the key "NotAgree" and, unless the reset flag file exists, writes
        /// only what the reset listeners supply into an empty list.
        /// </summary>
        private void LoadSmartHub(bool force = false)
        {
            using (CheckTime mysh_check = new CheckTime(nameof(LoadSmartHub), nameof(LoadSmartHub)))
            {
                var state = FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.KEY_MAKEYOURSMARTHUB, out var buffer);
                FSLogger.DebugC("RET: {0} KEY_MAKE_YOUR_SMARTHUB:{1}->{2}", buffer?.Length ?? 0, state ? "TRUE" : "FALSE", buffer ?? "NULL");

                FSLogger.DebugC("force: {0}", force ? "TRUE" : "FALSE");

                // should be call only once in lifetime of smart rcu.
                if (buffer != "reset" && buffer != "done" && force == false)
                {
                    return;
                }

                PreviewManager previewManager = new PreviewManager();

                List<string> applyList = new List<string>();
                List<string> belowList = new List<string>();

                FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.UPGRADE_IS_AGREE_DISCLAIMER, out int isAgree);
                FSLogger.DebugC("isAgree:{0}", isAgree);
                if (isAgree == 1)
                {
                    List<String> syncedItems = new List<String>();
                    // "finish" is written before parsing, so a later non-forced call stops at the
                    // guard above, and OnChange takes no action on this value.
                    FSConfigAdapter.GetInstance().SetConfigStr(FSConfigAdapter.StrKey.KEY_MAKEYOURSMARTHUB, "finish");

                    FSLogger.DebugC("LoadSmartHub START");
                    string content = "";
                    try
                    {
                        // Load already turns a missing file or directory into "". Any other
                        // IOException gets one more try after 50 ms, and a second failure
                        // propagates out of LoadSmartHub.
                        content = Load(MYSH_RESULT_FILE);
                    }
                    catch (IOException e)
                    {
                        FSLogger.DebugC("> {0}", e.Message);
                        // make smarthub is SUCCESS with too long contents.
                        Thread.Sleep(50);
                        content = Load(MYSH_RESULT_FILE);
                    }
                    // An empty result file falls back to the raw data file. If that is empty too,
                    // the else branch below starts the token timer.
                    if (content == "")
                    {
                        content = Load(MYSH_RAW_DATA_FILE);
                    }
                    FSLogger.DebugC("DEBUG");

                    if (content != null && content != "")
                    {
                        try
                        {
                            FSLogger.DebugC("TEXT:{0}", content);
                            List<SmartHub> hubs = JsonMap.Deserialize<List<SmartHub>>(content);

                            int i = 0;
                            if (hubs != null)
                            {
                                foreach (var hub in hubs)
                                {
                                    i++;
                                    FSLogger.DebugC("----------------- {0}", i);
                                    FSLogger.DebugC("appId           : {0}", hub.appId);
                                    FSLogger.DebugC("appType         : {0}", hub.appType);
                                    FSLogger.DebugC("focusedIcon     : {0}", hub.focusedIcon);
                                    FSLogger.DebugC("icon_r          : {0}", hub.icon_r);
                                    FSLogger.DebugC("icon            : {0}", hub.icon);
                                    FSLogger.DebugC("launcherApp     : {0}", hub.launcherApp);
                                    FSLogger.DebugC("contentId       : {0}", hub.contentId);
                                    FSLogger.DebugC("normalIcon      : {0}", hub.normalIcon);
                                    FSLogger.DebugC("order           : {0}", hub.order);
                                    FSLogger.DebugC("title           : {0}", hub.title);
                                    FSLogger.DebugC("titleLang       : {0}", hub.titleLang);
                                    FSLogger.DebugC("url             : {0}", hub.url);

                                    // Entries are skipped when launcherApp contains "false", when
                                    // the appId check below matches, or when the ID is revoked. A
                                    // null launcherApp or appId throws inside the loop and ends
                                    // parsing at that entry. The entries gathered before it are
                                    // still written by the block after the catch.
                                    if (hub.launcherApp.Contains("false"))
                                    {
                                        continue;
                                    }

                                    if (hub.appId.Contains("TV_PLUS"))
                                    {
                                        continue;
                                    }

                                    // Check Rename or Remove without user agree
                                    if (Singleton<WebAppCommon>.GetInstance().IsRevoked(hub.appId))
                                    {
                                        continue;
                                    }

                                    var cid = hub.appId;

                                    var uniqueID = Component.ComponentID("d/webapp", cid);
                                    // "SS1" is treated as the same value as "QUAVILOR_SERVICE1".
                                    // Such entries go to belowList, which is placed ahead of the
                                    // other tiles.
                                    if (hub.contentId == "SS1")
                                    {
                                        hub.contentId = "QUAVILOR_SERVICE1";
                                    }

                                    // Duplicates are dropped within each list, but an ID can land
                                    // in both lists if its entries carry different contentId
                                    // values. Example: entries A with contentId X, then B with
                                    // SS1, then A again gives applyList [A] and belowList [B], and
                                    // the final list is [B, A].
                                    if (hub.contentId == "QUAVILOR_SERVICE1")
                                    {
                                        if (belowList.Contains(uniqueID) == false)
                                        {
                                            belowList.Add(uniqueID);
                                        }
                                    }
                                    else
                                    {
                                        if (applyList.Contains(uniqueID) == false)
                                        {
                                            applyList.Add(uniqueID);
                                        }
                                    }

                                    // Icon paths are stored directly only when both pass
                                    // ImageChecker. Otherwise RequestIcon downloads them, with the
                                    // first two Icon slots sharing one IconResult so that its
                                    // count can reach two, and the third slot given no callback.
                                    if (ImageChecker.GetImageInfo(hub.focusedIcon).Validation &&
                                        ImageChecker.GetImageInfo(hub.normalIcon).Validation)
                                    {
                                        previewManager.Set(cid, "focused_icon", hub.focusedIcon, false);
                                        previewManager.Set(cid, "unfocused_icon", hub.normalIcon, false);
                                    }
                                    else
                                    {
                                        IconResult fsRes = new IconResult(cid);

                                        FSWebApp.Icons icons = new FSWebApp.Icons(new FSWebApp.Icons.Icon(fsRes), new FSWebApp.Icons.Icon(fsRes), new FSWebApp.Icons.Icon(null));
                                        FSWebApp.RequestIcon(hub.appId, hub.icon, ref icons);
                                    }
                                    // The metadata is recorded for every kept entry, whichever
                                    // icon path was taken above.
                                    previewManager.Set(cid, "title", hub.title, false);
                                    previewManager.Set(cid, "stored_id", hub.appId, false);
                                    previewManager.Set(cid, "contentId", hub.contentId, false);
                                    previewManager.Set(cid, "type", "WebAppLauncher", false);
                                    previewManager.Set(cid, "default_focus", "true", true);
                                }
                            }

                            FSLogger.DebugC("AppLayerCache STEP3");
                        }
                        catch (Exception e)
                        {
                            // making smart hub needs reagreenment.
                            if (exception == false)
                            {
                                // The exception field is shared and nothing in these files resets
                                // it to false. So across the life of the manager, only the first
                                // parse failure is logged and starts the token timer.
                                FSLogger.Exception(e);
                                StartMYSHTimer();
                                exception = true;
                            }
                        }
                    }
                    else
                    {
                        // No content in either file starts the token-polling timer, which can
                        // later request a new result.
                        StartMYSHTimer();
                    }

                    // get latest smarthub items.
                    {
                        // Reset listeners may edit applyList in place before belowList is put at
                        // the front. Example: belowList [B] and applyList [A, C], with a listener
                        // appending D, gives [B, A, C, D].
                        applyList = applyList.Concat(syncedItems).ToList();
                        HandlerManager.GetInstance().InvokeResetListener(ref applyList);                        
                        applyList.InsertRange(0, belowList);

                        foreach (string item in applyList)
                        {
                            FSLogger.DebugC("name:{0}", item);
                        }
                        SetAppList(applyList.ToArray());
                        // Preview data is saved after the list is set, on the agreed branch only.
                        previewManager.Save();
                    }
                }
                else
                {
                    // Clear smart hub library. because no login
                    FSConfigAdapter.GetInstance().SetConfigStr(FSConfigAdapter.StrKey.KEY_MAKEYOURSMARTHUB, "NotAgree");

                    // While the reset flag file exists the list is not written here. Init then
                    // calls ClearLauncherList, which removes webapps and deletes the flag.
                    if (File.Exists(DB.PATH_DATA + SH_RESET_FLAG) == false)
                    {
                        HandlerManager.GetInstance().InvokeResetListener(ref applyList);
                        foreach (string item in applyList)
                        {
                            FSLogger.DebugC("name:{0}", item);
                        }
                        SetAppList(applyList.ToArray());
                    }
                }

                // The parameterless Load runs on both branches, not the file reader below. A call
                // that returns at the guard skips it.
                Load();
            }
        }

        /// <summary>
        /// For each ID, FSWebApp.AddToHome supplies the title and icon paths, and IDs it rejects
        /// get no preview entries. All writes go to one PreviewManager that is saved once at the
        /// end. The method always returns true.
        /// </summary>
        private bool RestoreWebAppData(List<string> lists)
        {
            using (CheckTime rewadt_check = new CheckTime($"RestoreWebAppData:count:{lists.Count}"))
            {
                PreviewManager previewManager = new PreviewManager();
                foreach (string id in lists)
                {
                    if (FSWebApp.AddToHome(id, out string title, out string focused, out string unfocused, out _))
                    {
                        FSLogger.DebugC("id:{0}, title:{1}, focus:{2}, unfocus:{3}", id, title, focused, unfocused);
                        previewManager.Set(id, "focused_icon", focused, false);
                        previewManager.Set(id, "unfocused_icon", unfocused, false);
                        previewManager.Set(id, "title", title, false);
                        previewManager.Set(id, "stored_id", id, false);
                        previewManager.Set(id, "type", "WebAppLauncher", false);
                        previewManager.Set(id, "default_focus", "true", true);
                    }
                }

                previewManager.Save();
                return true;
            }
        }

        /// <summary>
        /// Copies the current list on the calling thread. A parallel task then collects the IDs
        /// that have no focused_icon preview and rebuilds them through RestoreWebAppData, followed
        /// by Save.
        /// </summary>
        private void RestorePreviewDB()
        {
            List<string> storedLauncherCache = new List<string>(GetCurrentList());
            FSParallelThread.Task((object o) =>
            {
                using (CheckTime abc = new CheckTime(nameof(RestorePreviewDB), nameof(RestorePreviewDB)))
                {
                    List<string> restoreWebApps = new List<string>();
                    PreviewManager previewManager = new PreviewManager();

                    foreach (var key in storedLauncherCache)
                    {
                        FSLogger.DebugC("APPKEY:{0}", key);
                        // Process only WebApp and Toolbox
                        string type, id;
                        Component.SeperateComponentID(key, out type, out id);
                        // The browser key is used whole as the preview ID. Other keys need a
                        // non-empty ID part, and live TV entries are skipped. Other source types
                        // are not skipped, so any of them without a focused_icon are also passed
                        // to AddToHome.
                        if (key == "org.tizen.browser")
                        {
                            id = key;
                        }
                        else
                        {
                            if (string.IsNullOrEmpty(id))
                            {
                                continue;
                            }
                            if (type == "s/livetv")
                            {
                                continue;
                            }
                        }
                        string val = "";

                        // A true result means the preview already has a focused icon; only a miss
                        // queues the ID for restore.
                        if (previewManager.Get(id, "focused_icon", ref val))
                        {
                        }
                        else
                        {
                            restoreWebApps.Add(id);
                            FSLogger.DebugC("Restored ID: <{0}>", id);
                        }
                    }

                    if (restoreWebApps.Count > 0)
                    {
                        RestoreWebAppData(restoreWebApps);
                        Save();
                    }
                }
                return null;
            }, null, false, 5000);
        }

        /// <summary>
        /// Reads the whole file as text. StreamReader detects a BOM and otherwise decodes as UTF-8.
        /// A missing file or directory returns "", which the callers treat as no data. Any other
        /// error is logged and rethrown.
        /// </summary>
        private string Load(string filename)
        {
            FSLogger.DebugC("Load:{0}", filename);

            string content = null;
            try
            {
                FileInfo fileInfo = new FileInfo(filename);
                using (FileStream stream = fileInfo.Open(FileMode.Open))
                {
                    using (StreamReader reader = new StreamReader(stream))
                    {
                        content = reader.ReadToEnd();
                    }
                }
            }
            catch (DirectoryNotFoundException e)
            {
                FSLogger.DebugC("> {0}", e.Message);
                return "";
            }
            catch (FileNotFoundException e)
            {
                FSLogger.DebugC("> {0}", e.Message);
                return "";
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
                throw;
            }
            return content;
        }
    }
}
