/*
 * Keeps the ordered list of app-layer component ids in a cache named ".appLayerCache" and keeps
 * preview data (titles and icons) for those apps in step with it. The constructor seeds a default
 * list when no cache exists, loads the SmartHub app list unless an OS upgrade is running, loads
 * the apps, and on an upgrade registers config listeners whose OnChange starts
 * RestoreWebAppforOSU. A one-time SmartHub reset strips web apps from the list, and
 * RestorePreviewDB then fills in missing icon data on a background task. The edit methods change
 * applist in place and call Save after each change; IconResult writes downloaded icons back to
 * matching components.
 */
using Newtonsoft.Json;
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core.Util;
using Tizen.TV.DownloadableApplications;
using System.Threading.Tasks;
using static Tizen.TV.Service.CoBA.Common.FSFileDownloader;

namespace Tizen.TV.Service.CoBA.Core
{
    internal partial class AppLayerCache : LayerCache, MakeYourSmarthub.ISmartHubListener, IConfigIntListener
    {
        /// <summary>
        /// Primary SmartHub JSON source; FN_SMARTHUB2 is read only when this one yields an empty
        /// string.
        /// </summary>
        private static readonly string FN_SMARTHUB = "/home/owner/share/voltapps/firstscreen_data/FromSmarthubToFS.txt";
        private static readonly string FN_SMARTHUB2 = "/home/owner/share/voltapps/firstscreen_data/makeYourSmartDataAssist.txt";

        /// <summary>
        /// Shared preview store: LoadSmartHub and RestoreWebAppData write icon, title and id keys
        /// through it and then call pm.Save.
        /// </summary>
        private PreviewManager pm = new PreviewManager();

        private static readonly string FILENAME = ".appLayerCache";

        MakeYourSmarthub syncMYSH = new MakeYourSmarthub();
        ComponentAppLayer parent = null;

        /// <summary>
        /// Order matters: CheckFile seeds a default list when no cache file exists before
        /// LoadSmartHub and LoadApps run, and run titles are updated only after the final list is
        /// known.
        /// </summary>
        public AppLayerCache(ComponentAppLayer parent)
        {
            this.parent = parent;
            filename = FILENAME;
            this.CheckFile();

            // During an upgrade the SmartHub import is skipped and instead driven later by the
            // IsDisclaimerAgree and OSUpgradeStatus listeners registered below.
            bool isOSU = Common.Singleton<OSUpgradeUtil>.GetInstance().IsOSUpgrade();
            if (!isOSU)
            {
                // WebApp아이콘 다운로드까지  기다리기위해 여기서는 OSU가 구동되는경우 아이콘
                // 다운로드를 하지 않는다.
                LoadSmartHub();
            }

            LoadApps();

            if (isOSU)
            {
                FSConfigAdapter.GetInstance().RegisterConfigIntChanged(FSConfigAdapter.IntKey.IsDisclaimerAgree, this);
                FSConfigAdapter.GetInstance().RegisterConfigIntChanged(FSConfigAdapter.IntKey.OSUpgradeStatus, this);
            }
            Common.Singleton<RunTitleCache>.GetInstance().UpdateRuntitle(applist);
   
            int isSmartHubReset;
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.IsSmartHubReset, out isSmartHubReset);
            // IsSmartHubReset 0 marks a reset not yet handled; setting it to 1 below makes this
            // branch run once, and it never runs during an upgrade.
            if (isSmartHubReset == 0 && !isOSU)
            {
                // SmartHub Reset인경우, 모든 WebApp을 삭제한다.
                Common.Singleton<Vdb>.GetInstance().Set(Vdb.IntegerKey.TriggerSmartHubReset, 1);
                FSConfigAdapter.GetInstance().SetConfigInt(FSConfigAdapter.IntKey.IsSmartHubReset, 1);
                Common.Singleton<Vdb>.GetInstance().Set(Vdb.IntegerKey.TriggerSmartHubReset, 0);
                FSLogger.DebugC("Delete all webapps.");
                // Matching ids are gathered first and removed in a second loop, since removing
                // from applist while enumerating it would throw InvalidOperationException.
                List<String> lists = new List<string>();
                foreach (string id in applist)
                {
                    string type;
                    string localid;
                    Component.SeperateComponentID(id, out type, out localid);
                    // Selects web apps, the default browser entry and the TV Plus live TV entry
                    // for removal.
                    if (type == "d/webapp" || type == FSConstants.DEFAULT_BROWSER || id == "s/livetv@TVPLUS")
                    {
                        lists.Add(id);
                    }
                }
                foreach (String id in lists)
                {
                    FSLogger.DebugC($"RemoveComponent [{id}]");
                    applist.Remove(id);
                    if (id == FSConstants.DEFAULT_BROWSER)
                    {
                        FSLogger.DebugC("Change for empty value");
                        FSConfigAdapter.GetInstance().SetConfigStr(FSConfigAdapter.StrKey.TV_DefaultBrowser, "");
                    }
                }
                // Example: if "s/livetv@TVPLUS" was the only live TV entry, its removal leaves
                // none, so "s/livetv@RF" is put at index 0 when a tuner exists and the user has
                // not removed it.
                if (applist.Find(x => x.StartsWith("s/livetv")) == null && Common.FSSystemProperty.NumberOfTuner != 0 && !Common.Singleton<RemovedByUserCache>.GetInstance().CheckRemovedByUser("s/livetv@RF"))
                { // Setup TV가 태스크바에 없는 경우
                    string str = "s/livetv@RF";
                    FSLogger.DebugC($"[No LiveTV Component] Add {str} to show Setup TV.");
                    applist.Insert(0, str);
                }
                Save();
            }

            // When the service is ready it receives the two numbered cache file names, keyed "0"
            // and "1"; OnChange deletes the same two files.
            if (Common.Singleton<ServiceManager>.GetInstance().IsServiceReady(ServiceClass.NO_DELETE_ON_SMARTHUB_RESET))
            {
                Common.Singleton<ServiceManager>.GetInstance().InvokeService(ServiceClass.NO_DELETE_ON_SMARTHUB_RESET, new Dictionary<string, string>() { { "0", (FILENAME + ".1") }, { "1", (FILENAME + ".2") } });
            }

            RestorePreviewDB();
        }

        /// <summary>
        /// For each store id, FSWebApp.AddToHome supplies the title and both icons; those and the
        /// id are written to the preview store and a Notify is posted per id. Ids for which
        /// AddToHome returns false are skipped, the store is saved once at the end, and the result
        /// is always true.
        /// </summary>
        private bool RestoreWebAppData(List<string> lists) //Find Webapp data from somewhere...
        {
            using (new CheckTime("RestoreWebAppData:count:" + lists.Count))
            {
                foreach (string storeId in lists)
                {
                    string title, focus, unfocus, extra;
                    if (FSWebApp.AddToHome(storeId, out title, out focus, out unfocus, out extra))
                    {
                        FSLogger.DebugC($"id:{storeId} title:{title}, focus:{focus}, unfocus:{unfocus}");
                        pm.Set(storeId, PreviewDB.KEY_FOCUSED_ICON, focus);
                        pm.Set(storeId, PreviewDB.KEY_UNFOCUSED_ICON, unfocus);
                        pm.Set(storeId, PreviewDB.KEY_TITLE, title);
                        pm.Set(storeId, PreviewDB.KEY_STORED_ID, storeId);
                        FSEventManager.Send(delegate (FSEventManager.Object o)
                        {
                            pm.Notify(storeId);
                        });
                    }
                }
                pm.Save();
                return true;
            }
        }

        /// <summary>
        /// Runs on a parallel task over a copy of applist, so later list changes do not disturb the
        /// loop. It gathers ids whose focused icon is missing from the preview store and restores
        /// only those; an exception is logged and ends the task.
        /// </summary>
        private void RestorePreviewDB()
        {
            var copiedList = new List<string>(applist);
            FSParallelThread.Task(
                o =>
                {
                    try
                    {
                        using (new CheckTime("RestorePreviewDB"))
                        {
                            var urls = new List<string>();
                            var webapp = new PreviewManager();
                            foreach (var data in copiedList)
                            {
                                FSLogger.DebugC($"APPKEY:{data}");
                                string groupid;
                                string storeId;

                                Component.SeperateComponentID(data, out groupid, out storeId);
                                //Preview DB에는 org.tizen.browser의 그룹ID가 d/webapp이기 때문에 위의 SeperateComponentID함수에서 storeId가 null로 추출된다. 그래서 추가함.
                                if (data == "org.tizen.browser")
                                {
                                    storeId = data;
                                }
                                else
                                {
                                    // Entries with no local id part carry no store id to look up
                                    // and are skipped.
                                    if (string.IsNullOrEmpty(storeId))
                                        continue;

                                    //LiveTV 컴포넌트는 storeId 값이 없으므로 무시한다.
                                    if (groupid == "s/livetv")
                                        continue;
                                }

                                var value = "";
                                // Get returning true means a focused icon is already stored, so
                                // this id needs no restore.
                                if (webapp.Get(storeId, PreviewDB.KEY_FOCUSED_ICON, ref value))
                                {
                                    continue;
                                }
                                urls.Add(storeId);
                                FSLogger.DebugC($"Restored ID: <{storeId}>");
                            }

                            if (urls.Count > 0)
                            {
                                RestoreWebAppData(urls);
                                Save();
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        FSLogger.Exception(e);
                    }
                    return null;
                }, null, false, 5000);
        }

        /// <summary>
        /// Deletes the cache file under DB.PATH_DATA; a failure is logged, not thrown.
        /// </summary>
        public static void Clear()
        {
            try
            {
                FSFile.Remove(DB.PATH_DATA + FILENAME);
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
        }

        /// <summary>
        /// Same order as the constructor: SmartHub import, app load, then run titles from the
        /// resulting list.
        /// </summary>
        public void ReloadSmartHub(bool force = false)
        {
            LoadSmartHub(force);
            LoadApps();
            Common.Singleton<RunTitleCache>.GetInstance().UpdateRuntitle(applist);
        }

        /// <summary>
        /// Lookups still pending during an OS-upgrade restore, shared with the restore code in the
        /// OSU part of this class.
        /// </summary>
        private int numOfCall = 0; 
        void CheckMakeYourSmartHub(FSEventManager.Object obj)
        {
            syncMYSH.RequestMakeYourSmartHub(this);
        }

        /// <summary>
        /// A success stores "done", which LoadSmartHub accepts as a reason to import. A failure
        /// schedules another request through FSEventManager only while ChangeAppLayer is 0, so
        /// repeated failures keep retrying one second apart.
        /// </summary>
        public void OnComplete(bool success)
        {
            FSLogger.ErrorC("OnComplete:%s1", success ? "T" : "F");
            if (success)
            {
                // 성공하면 상태변경
                FSConfigAdapter.GetInstance().SetConfigStr(FSConfigAdapter.StrKey.SmartHubInfo, "done");
            }
            else
            {
                // 실패하면 다시한번 체크
                FSLogger.ErrorC("ChangeAppLayer:%d1", Singleton<Vdb>.GetInstance().Data(Vdb.IntegerKey.ChangeAppLayer));
                if (Singleton<Vdb>.GetInstance().Data(Vdb.IntegerKey.ChangeAppLayer) == 0)
                {
                    FSEventManager.Send(CbRetryMakeYourSmartHub, new FSEventManager.Object(this, null));
                }
            }
        }

        public void CbRetryMakeYourSmartHub(FSEventManager.Object obj)
        {
            RetryMakeYourSmartHub();
        }

        /// <summary>
        /// async void: the caller does not wait, and the request is sent about one second after the
        /// retry event runs.
        /// </summary>
        public async void RetryMakeYourSmartHub()
        {
            await Task.Delay(1000);
            syncMYSH.RequestMakeYourSmartHub(this);
        }

        /// <summary>
        /// Does nothing outside the Eden profile. Imports only when SmartHubInfo is "done" or
        /// "reset" or force is set; the import writes "finish", so a later unforced call skips it.
        /// Without disclaimer agreement it writes "NotAgree" and applies only entries that reset
        /// listeners add.
        /// </summary>
        protected void LoadSmartHub(bool force = false)
        {
            if (!Common.FSSystemProperty.IsEdenProfile)
            {
                FSLogger.DebugC("It is not Eden profile, ignore it");
                return;
            }

            using (new CheckTime(nameof(LoadSmartHub)))
            {
                string info;
                bool ret = FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.SmartHubInfo, out info);

                FSLogger.DebugC("RET: %s1 KEY_MAKE_YOUR_SMARTHUB:%d1->%s2.", info?.Length ?? 0, ret ? "T" : "F", info ?? "NULL");

                var file = new FileInfo(DB.PATH_DATA + filename);

                FSLogger.DebugC("file Path: %s1%s2", DB.PATH_DATA, filename);
                FSLogger.DebugC("file.Exists: %s1", file.Exists ? "T" : "F");
                FSLogger.DebugC("force:  %s1", force ? "T" : "F");
                var list = new List<string>();
                var smartHubList = new List<string>();
                var tvPlusList = new List<string>();

                // OSU 기간동안 SmartHub Reset설정 방어 코드 추가
                if (info == "done" || info == "reset" || force == true)
                {
                    int isAgree;
                    FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.IsDisclaimerAgree, out isAgree);
                    FSLogger.DebugC("isAgree:%d1", isAgree);
                    if (isAgree == 1)
                    {
                        FSConfigAdapter.GetInstance().SetConfigStr(FSConfigAdapter.StrKey.SmartHubInfo, "finish");
                        FSLogger.DebugC("LoadSmartHub START");
                        // A null result does not trigger the fallback file; only an empty string
                        // does, and the check below treats null and empty alike.
                        string text = Load(FN_SMARTHUB);
                        if(text == "")
                        {
                            text = Load(FN_SMARTHUB2);
                        }
                        FSLogger.DebugC("DEBUG");
                        if (text != null && text != "")
                        {
                            FSLogger.DebugC("DEBUG prev JsonConvert.DeserializeObject<List<SmartHub>>(text);");
                            try
                            {
                                FSLogger.DebugC("TEXT:%s1", text);
                                List<SmartHub> shlist = JsonMap.Deserialize<List<SmartHub>>(text);
                                FSLogger.DebugC("DEBUG next JsonConvert.DeserializeObject<List<SmartHub>>(text);");
                                int item = 0;
                                
                                if (shlist != null)
                                {
                                    foreach (SmartHub sh in shlist)
                                    {
                                        item++;
                                        FSLogger.DebugC($"----------------- {item}");
                                        FSLogger.DebugC($"appId           : {sh.appId}");
                                        FSLogger.DebugC($"appType         : {sh.appType}");
                                        FSLogger.DebugC($"focusedIcon     : {sh.focusedIcon}");
                                        FSLogger.DebugC($"icon_r          : {sh.icon_r}");
                                        FSLogger.DebugC($"icon            : {sh.icon}");
                                        FSLogger.DebugC($"launcherApp     : {sh.launcherApp}");
                                        FSLogger.DebugC($"contentId       : {sh.contentId}");
                                        FSLogger.DebugC($"normalIcon      : {sh.normalIcon}");
                                        FSLogger.DebugC($"order           : {sh.order}");
                                        FSLogger.DebugC($"title           : {sh.title}");
                                        FSLogger.DebugC($"titleLang       : {sh.titleLang}");
                                        FSLogger.DebugC($"url             : {sh.url}");



                                        // Entries whose launcherApp contains "false" or whose
                                        // appId contains "TV_PLUS" are dropped. A null launcherApp
                                        // or appId throws here; the catch below logs it and the
                                        // entries gathered so far are still applied.
                                        if (sh.launcherApp.Contains("false"))
                                            continue;
                                        if (sh.appId.Contains("TV_PLUS"))
                                            continue;
                                        var appId = sh.appId;
                                        var componentId = appId;
                                        // The default browser keeps its raw id; every other app
                                        // becomes a CompWebApp.CLASS_ID component id, while
                                        // preview keys below stay on the raw appId.
                                        if (appId != FSConstants.DEFAULT_BROWSER)
                                        {
                                            componentId = Component.ComponentID(CompWebApp.CLASS_ID, appId);
                                        }
                                        // SS1 is treated the same as QUAVILOR_SERVICE1, so both
                                        // land in tvPlusList.
                                        if (sh.contentId == "SS1")
                                            sh.contentId = "QUAVILOR_SERVICE1";

                                        // Each list holds a component id once even if the JSON
                                        // repeats it.
                                        if (sh.contentId == "QUAVILOR_SERVICE1")
                                        {
                                            if (!tvPlusList.Contains(componentId))
                                                tvPlusList.Add(componentId);
                                        }
                                        else
                                        {
                                            if (!smartHubList.Contains(componentId))
                                                smartHubList.Add(componentId);
                                        }


                                        // FSFile.Exists체크 오류 수정, ref #7108 OSU 이후 Browser아이콘 표기 되는것 #7108
                                        if (ImageChecker.GetImageInfo(sh.focusedIcon).Validation && ImageChecker.GetImageInfo(sh.normalIcon).Validation )
                                        {
                                            pm.Set(appId, PreviewDB.KEY_FOCUSED_ICON, sh.focusedIcon, false);
                                            pm.Set(appId, PreviewDB.KEY_UNFOCUSED_ICON, sh.normalIcon, false);
                                        }
                                        else
                                        {
                                            var iconResult = new IconResult(appId);

                                            var icons = new FSWebApp.Icons(
                                                new FSWebApp.Icons.Icon(iconResult),
                                                new FSWebApp.Icons.Icon(iconResult),
                                                new FSWebApp.Icons.Icon(null));

                                            FSWebApp.RequestIcon(sh.appId, sh.icon, ref icons);
                                        }

                                        pm.Set(appId, PreviewDB.KEY_TITLE, sh.title, false);
                                        pm.Set(appId, PreviewDB.KEY_STORED_ID, sh.appId, false);
                                        pm.Set(appId, PreviewDB.KEY_CONTENT_ID, sh.contentId, false);
                                        // Add type key to distingush WebApp in the SmartHub
                                        pm.Set(appId, "type", "WebAppLauncher", true);
                                    }
                                }
                                FSLogger.DebugC("AppLayerCache STEP3");
                            }
                            catch (Exception e)
                            {
                                FSLogger.Exception(e);
                            }
                        }
                        else
                        {
                            // With no SmartHub text, the MakeYourSmartHub request is posted; its
                            // result comes back through OnComplete.
                            FSEventManager.Send(CheckMakeYourSmartHub, new FSEventManager.Object(this, null));
                        }
                        // list is still empty here, so this is a copy of smartHubList.
                        list = list.Concat(smartHubList).ToList();

                        // Reset listeners may add, remove or reorder entries through the ref list
                        // before it is applied.
                        HandlerManager.GetInstance().InvokeResetListener(ref list);

                        // 서비스가 Remove되지 않는 현상 개선
                        list.InsertRange(0, tvPlusList);

                        foreach (var name in list)
                        {
                            FSLogger.DebugC($"name:{name}");
                        }
                        this.SetAppList(list.ToArray());
                        pm.Save();
                    }
                    else
                    {
                        FSConfigAdapter.GetInstance().SetConfigStr(FSConfigAdapter.StrKey.SmartHubInfo, "NotAgree");
                        int count = list.Count(); //OSU라면 이미 앱리스트가 구성되었을 수도 있으니 이를 보존해야한다.
                        HandlerManager.GetInstance().InvokeResetListener(ref list);
                        // list started empty, so a changed count means listeners added entries;
                        // with none, the existing app list is left as it is.
                        if (count != list.Count())
                        {
                            // 서비스가 Remove되지 않는 현상 개선
                            list.InsertRange(0, tvPlusList);

                            foreach (var name in list)
                            {
                                FSLogger.DebugC($"name:{name}");
                            }
                            this.SetAppList(list.ToArray());
                            pm.Save();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Appends at the end of the list.
        /// </summary>
        public void AddComponent(string id)
        {
            FSLogger.DebugC("AddComponent : %s1", id);
            applist.Add(id);
            Save();
        }

        public void InsertComponent(string previous, string id)
        {
            FSLogger.DebugC("InsertComponent : %s1 / %s2", previous, id);
            // Example: a previous id not in the list gives index -1, so the new id is inserted at
            // position 0.
            var index = applist.FindIndex(p => p == previous);
            applist.Insert(index + 1, id);
            Save();
        }

        public void RemoveComponent(string id)
        {
            FSLogger.DebugC("RemoveComponent %s1", id);
            // Only the first occurrence is removed; an absent id leaves the list unchanged but
            // Save still runs.
            applist.Remove(id);
            Save();
        }
        public void RenameComponent(string oldname, string newname)
        {
            // The new name takes the old entry's position; Save runs only when the old name is
            // found.
            int index = applist.FindIndex(n => n == oldname);
            if (index >= 0)
            {
                applist[index] = newname;
                this.Save();
            }
            else
            {
                FSLogger.DebugC("Can't find %s1", oldname);
            }
        }

        /// <summary>
        /// from must be an existing index and to is applied after removal: moving 0 to 2 in [a, b,
        /// c] gives [b, c, a].
        /// </summary>
        public void MoveComponent(int from, int to)
        {
            FSLogger.DebugC("MoveComponent from:%d1, to:%d2", from, to);
            string id = applist[from];
            applist.RemoveAt(from);
            applist.Insert(to, id);
            Save();
        }

        public void Print()
        {
            foreach (string id in this.applist)
            {
                FSLogger.DebugC($"Print applist id:{id}");
            }
        }
        /// <summary>
        /// Shape of one SmartHub JSON entry; every field, order included, is read as a string.
        /// </summary>
        protected class SmartHub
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

            public SmartHub()
            {
            }
        }
        /// <summary>
        /// Collects the download results for one store id's icons and, on the second result, writes
        /// both paths to the preview store and shows and refreshes the matching components.
        /// </summary>
        class IconResult : FSResult
        {
            int resultCount = 0;
            string storeId = "";
            string focused = "";
            string unfocused = "";

            public IconResult(string storeId)
            {
                this.storeId = storeId;
            }

            public override void OnFSResult(FSDLResult result, FSDownloadManager.FSUrl url)
            {
                resultCount++;
                FSLogger.DebugC("OnFSResult %s1, %s2, %s3, %d1", url.srcUrl, url.fullfilename, result.ToDebugString(), resultCount);
                // Example: a file name ending in "304X304.png" is taken as the unfocused icon; any
                // other name becomes the focused one.
                if (url.fullfilename.Contains("104X104.png") || url.fullfilename.Contains("304X304.png"))
                {
                    unfocused = url.fullfilename;
                }
                else
                {
                    focused = url.fullfilename;
                }

                // The update runs only on exactly the second result; a third result does not
                // repeat it.
                if (resultCount == 2)
                {
                    FSEventManager.Send(delegate (FSEventManager.Object obj)
                    {
                        AppListManager apm = new AppListManager(null);
                        List<Component> comp = new List<Component>();
                        // Components are looked up by the "d/webapp" id built from the store id.
                        var id = Component.ComponentID("d/webapp", storeId);
                        apm.GetComponents(id, ref comp);
                        FSLogger.DebugC("Update %s1", id);
                        foreach (Component c in comp)
                        {
                            FSLogger.DebugC(c.ID);
                            PreviewManager pm = new PreviewManager();
                            pm.Set(storeId, PreviewDB.KEY_FOCUSED_ICON, focused);
                            pm.Set(storeId, PreviewDB.KEY_UNFOCUSED_ICON, unfocused);
                            c.Visible = true;
                            c.UpdateAll();
                        }
                    });
                }
                base.OnFSResult(result, url);
            }
        }

        /// <summary>
        /// Called only for the two keys registered during an OS upgrade. Disclaimer agreement
        /// starts the web app restore; upgrade status 0 stops listening and, unless the disclaimer
        /// is agreed by default, deletes the numbered cache files, reseeds the list and reloads the
        /// parent layer. Any other key throws.
        /// </summary>
        public void OnChange(FSConfigAdapter.IntKey key, int changedValue)
        {
            FSLogger.ErrorC($"key: %s1, changedValue : %d1", key.ToDebugString(), changedValue);
            switch (key)
            {
                case FSConfigAdapter.IntKey.IsDisclaimerAgree:
                    {
                        if (changedValue == 1)
                        {
                            FSConfigAdapter.GetInstance().SetConfigStr(FSConfigAdapter.StrKey.SmartHubInfo, "finish");
                            RestoreWebAppforOSU();
                        }
                    }
                    break;
                case FSConfigAdapter.IntKey.OSUpgradeStatus:
                    {
                        if (changedValue == 0)
                        {
                            FSConfigAdapter.GetInstance().UnregisterConfigIntChanged(FSConfigAdapter.IntKey.IsDisclaimerAgree, this);
                            FSConfigAdapter.GetInstance().UnregisterConfigIntChanged(FSConfigAdapter.IntKey.OSUpgradeStatus, this);
                            if (!Common.Singleton<Util.Disclaimer>.GetInstance().IsDisclaimerAgreeDefault())
                            {
                                FSConfigAdapter.GetInstance().SetConfigStr(FSConfigAdapter.StrKey.SmartHubInfo, "NotAgree");
                                File.Delete(DB.PATH_DATA + FILENAME + ".1");
                                File.Delete(DB.PATH_DATA + FILENAME + ".2");
                                this.CheckFile();
                                parent.ReloadChild();
                            }
                        }
                    }
                    break;
                default:
                    throw new Exception($"Unknown key:{key}");
            }
        }

        /// <summary>
        /// The local applist here is a new list, not the field. With no cache file it holds
        /// "s/livetv@RF" when a tuner exists and the user has not removed it, otherwise nothing.
        /// </summary>
        private void CheckFile()
        {
            if (!Common.FSFile.Exists(DB.PATH_DATA + filename))
            {
                var applist = new List<string>();
                if (Common.FSSystemProperty.NumberOfTuner != 0 && !Common.Singleton<RemovedByUserCache>.GetInstance().CheckRemovedByUser("s/livetv@RF"))
                {
                    applist.Add("s/livetv@RF");
                }
                this.SetAppList(applist.ToArray());
            }
        }

    }
}
