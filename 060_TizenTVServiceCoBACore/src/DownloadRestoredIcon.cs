/*
 * Restores launcher icons for web apps, and only on the Eden profile. RequestDownloadRestoredIcon
 * takes one of two paths. When CheckAppsSyncState returns true, SetWASIcon reads icon paths per
 * app. Otherwise RequestIconPath builds one GET request covering every web app store id, and
 * DoHttpAsync sends it without the caller waiting. The per-instance validIds and Icons hold the
 * requested ids and the parsed response entries. DownloadIcon starts three icon downloads per
 * entry, and RestoreIconResult calls UpdateIcon after the third of them reports back.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.Json;

using Tizen.TV.Service.CoBA.Common;
using Newtonsoft.Json;
using Tizen.TV.Service.CoBA.Common.HttpRequest;
using Tizen.TV.Network.Curl;

namespace Tizen.TV.Service.CoBA.Core
{
    internal partial class DownloadRestoredIcon : IUpdateIcon
    {
        /// <summary>
        /// Static, so it is shared by every instance; RestoreIconResult looks entries up by store
        /// id, and Add throws if the same key is added twice.
        /// </summary>
        internal static Dictionary<String, FSWebApp.Icons> IconDic = new Dictionary<string, FSWebApp.Icons>();

        /// <summary>
        /// Stores the icon paths and the launcher type in preview data for the store id, then
        /// refreshes each launcher component built from the matching web app id. All of this runs
        /// inside the callback handed to FSEventManager.Send rather than directly in the caller.
        /// </summary>
        public void UpdateIcon(String storeId, String focused, String normal)
        {
            FSEventManager.Send((FSEventManager.Object obj) =>
            {
                PreviewManager p = new PreviewManager();
                p.Set(storeId, "focused_icon", focused);
                p.Set(storeId, "unfocused_icon", normal);
                p.Set(storeId, "stored_id", storeId);
                p.Set(storeId, "type", "WebAppLauncher", true);

                AppListManager a = new AppListManager();
                List<Component> components = new List<Component>();
                string dataId = Component.ComponentID("d/webapp", storeId);
                a.GetComponents(dataId, ref components);
                FSLogger.DebugC("Update " + dataId);
                // If GetComponents finds no component, only the preview data changes.
                foreach (var component in components)
                {
                    FSLogger.DebugC(component.ID);
                    // A component is made visible only when a focused path is given; an empty path
                    // still refreshes it but leaves visibility as it was.
                    if (!String.IsNullOrEmpty(focused))
                    {
                        component.Visible = true;
                    }
                    component.UpdateAll();
                }
            });
        }

        public void RequestDownloadRestoredIcon(List<String> applist)
        {
            // Outside the Eden profile the call returns before any lookup or request.
            if(!FSSystemProperty.IsEdenProfile)
            {
                FSLogger.DebugC("It is not Eden profile, ignore it");
                return;
            }

            if (AppSyncManager.CheckAppsSyncState())
            {
                SetWASIcon(applist);
            }
            else
            {
                RequestIconPath(applist);
            }
        }

        private void SetWASIcon(List<String> applist)
        {
            foreach (String item in applist)
            {
                string classId;
                string storeId;
                Component.SeperateComponentID(item, out classId, out storeId);
                
                FSLogger.DebugC("item: " + item + ", classID: " + classId + ", storeId: " + storeId);

                // The id is split before this filter runs, so ids without "d/webapp" are logged
                // and then skipped.
                if (!item.Contains("d/webapp"))
                    continue;

                // A failure for one app is logged, and the loop moves on to the next app.
                try
                {
                    DownloadableApplications.DownloadableApp Downloadableapp = FSWebApp.GetAppInfoByStoreIdOrAppId(storeId);

                    if (Downloadableapp == null)
                    {
                        FSLogger.DebugC("downloadableApp is null! return");
                        continue;
                    }

                    string FocusedIconFullPath = FSWebApp.GetWasIcon(Downloadableapp, FSWebApp.WasIconType.WasLauncherNormalSize);
                    string NormalIconFullPath = FSWebApp.GetWasIcon(Downloadableapp, FSWebApp.WasIconType.WasLauncherFocusedSize);

                    FSLogger.DebugC(FocusedIconFullPath + ", " + NormalIconFullPath);

                    UpdateIcon(storeId, NormalIconFullPath, FocusedIconFullPath);
                }
                catch (Exception e)
                {
                    FSLogger.DebugC("MESSAGE:" + e.Message);
                }
            }
        }

        /// <summary>
        /// Maps each requested store id to whether a parsed response entry matched it; entries
        /// still false are the ones RemoveInvalidComponent removes. Nothing in this class clears it
        /// between calls.
        /// </summary>
        global::System.Collections.Generic.Dictionary<String, bool> validIds = new global::System.Collections.Generic.Dictionary<String, bool>();
        /// <summary>
        /// Filled by ProcessApps and walked by DownloadIcon, which keys IconDic and
        /// RestoreIconResult by these keys.
        /// </summary>
        global::System.Collections.Generic.Dictionary<String, String> Icons = new global::System.Collections.Generic.Dictionary<String, String>();

        private void RequestIconPath(List<String> applist)
        {
            try
            {
                FSLogger.DebugC("");

                var inputData = new RequestDataPackage();
                inputData.API = "/store/firstscreen/v1/restore";

                string ModelId = "";
                string CountryCode = "";

                FSConfigAdapter cfg = FSConfigAdapter.GetInstance();
                cfg.GetConfigStr(FSConfigAdapter.StrKey.PLATFORM_MODEL_CODE, out ModelId);
                cfg.GetConfigStr(FSConfigAdapter.StrKey.COUNTRY_CODE, out CountryCode);

                StringBuilder firmcode = null;
                StringBuilder firmcodeout = null;
                CurlManager.GetInfoLinkFirmcodeout(out firmcode, out firmcodeout);
                string timestamp = DateTimeOffset.Now.ToUnixTimeMilliseconds().ToString();
                // Reads the resolution from config; if the read fails, 1080 is used.
                var ret = FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.MAKE_NEXT_HOME_RESOLUTION, out int resolution);
                if (!ret)
                {
                    resolution = 1080;

                }
                string final_resolution = resolution.ToString();

                string appids = "";
                foreach (String item in applist)
                {
                    string classId;
                    string storeId;
                    Component.SeperateComponentID(item, out classId, out storeId);
                    FSLogger.DebugC("item: " + item + ", classID: " + classId + ", storeId: " + storeId);

                    //1. filtering except wgt
                    if (!item.Contains("d/webapp"))
                        continue;

                    // Add throws on a store id already present, including one left from an earlier
                    // call on this instance. The outer catch then logs it, and no request is sent.
                    validIds.Add(storeId, false);

                    // Joins the ids with commas and no trailing separator, e.g. store ids A then B
                    // give "A,B".
                    if (appids == "")
                    {
                        appids += storeId;
                    }
                    else
                    {
                        appids = appids + "," + storeId;
                    }
                }

                // SortedDictionary keeps the query parameters in key order rather than insertion
                // order.
                inputData.Parameter = new SortedDictionary<string, string>
                {
                    {"modelid", ModelId},
                    {"countrycode", CountryCode},
                    {"firmcode", firmcodeout.ToString()},
                    {"timestamp", timestamp},
                    {"resolution", final_resolution},
                    {"appids", appids}
                };

                // DoHttpAsync is async void, so this returns once the request starts; errors after
                // that point are handled inside DoHttpAsync, not by this catch.
                DoHttpAsync(inputData);
            }
            catch (Exception e)
            {
                FSLogger.DebugC("Exception occur: " + e.Message);
            }
        }

        private async void DoHttpAsync(RequestDataPackage inputData)
        {
            bool ret = false;
            string jsonData = "";
            FSLogger.DebugC("DoHttpAsync");

            try
            {
                var httpRequest = new HttpRequest();
                // Each caught failure is logged and leaves jsonData empty, so the method stops at
                // the empty check below.
                jsonData = await httpRequest.RequestData(inputData, RequestMethodType.GET);
            }
            catch (WebException webException)
            {
                FSLogger.ErrorC("Status: " + FSLogger.GetEnumName(webException.Status));
                FSLogger.ErrorC("Message: " + webException.Message);
                webException?.Response?.Close();
            }
            catch (UriFormatException e)
            {
                FSLogger.Error(e);
            }
            catch (global::System.Threading.Tasks.TaskCanceledException e)
            {
                FSLogger.Error(e);
            }
            catch (OperationCanceledException e)
            {
                FSLogger.Error(e);
            }
            catch (InvalidOperationException e)
            {
                FSLogger.Error(e);
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }

            if (String.IsNullOrEmpty(jsonData)) return; 
            FSLogger.DebugC("JSON DATA // : " + jsonData);

            try
            {
                // Only an IOException from parsing is caught here.
                ret = ParseJson(jsonData);
            }
            catch (IOException e)
            {
                if (e != null) FSLogger.Error(e);
            }
        }

        /// <summary>
        /// Reads icon and appId from one response entry; if either is blank, it logs and drops the
        /// entry. Otherwise it marks the validIds entry whose key equals the icon value as matched,
        /// and adds the pair to Icons; a repeated icon value makes Add throw.
        /// </summary>
        private void ProcessApps(string json)
        {
            FSLogger.DebugC("json:" + json);
            using (var jsonMap = new JsonMap())
            {
                jsonMap.Parse(json);
                string icon = jsonMap.GetValueStr(jsonMap.GetNode("icon"));
                string appId = jsonMap.GetValueStr(jsonMap.GetNode("appId"));

                if (string.IsNullOrWhiteSpace(icon))
                {
                    FSLogger.Exception(new ArgumentNullException("No icon info"));
                    return;
                }

                if (string.IsNullOrWhiteSpace(appId))
                {
                    FSLogger.Exception(new ArgumentNullException("No id info"));
                    return;
                }

                FSLogger.DebugC("appid : " + icon + ", icon: " + appId);
                if (validIds.ContainsKey(icon))
                {
                    validIds[icon] = true;
                }
                Icons.Add(icon, appId);
            }
        }

        /// <summary>
        /// Each entry gets three Icon slots sharing one RestoreIconResult, so their three callbacks
        /// add up to a single UpdateIcon. The set is recorded in IconDic under the entry key after
        /// RequestIcon is called.
        /// </summary>
        private void DownloadIcon()
        {
            foreach (var item in Icons)
            {
                FSLogger.DebugC(item.Key + ", " + item.Value);
                RestoreIconResult fs = new RestoreIconResult(item.Key, this);

                FSWebApp.Icons icons = new FSWebApp.Icons(
                    new FSWebApp.Icons.Icon(fs),
                    new FSWebApp.Icons.Icon(fs),
                    new FSWebApp.Icons.Icon(fs)
                    );

                FSWebApp.RequestIcon(item.Key, item.Value, ref icons);
                IconDic.Add(item.Key, icons);
            }
        }

        /// <summary>
        /// Each id still marked false has the removal of its "d/webapp" component posted through
        /// FSEventManager.
        /// </summary>
        private void RemoveInvalidComponent()
        {
            foreach (var item in validIds)
            {
                if (item.Value == false)
                {
                    FSLogger.DebugC(item.Key + ", " + (item.Value ? "T" : "F"));
                    FSEventManager.Send((FSEventManager.Object obj) =>
                    {
                        AppListManager a = new AppListManager();
                        String dataId = Component.ComponentID("d/webapp", item.Key);
                        a.RemoveComponent(dataId);
                    });
                }
            }
        }

        /// <summary>
        /// Counts download callbacks for one store id and pushes the icon paths to the updater once
        /// all three have reported.
        /// </summary>
        class RestoreIconResult : FSFileDownloader.FSResult
        {
            private int flag = 0;
            private string storeId = "";
            private IUpdateIcon updater = null;

            public RestoreIconResult(string storeId, IUpdateIcon updater)
            {
                this.storeId = storeId;
                this.updater = updater;
            }

            public override void OnFSResult(FSDLResult result, FSDownloadManager.FSUrl url)
            {
                // Counts callbacks of any result, success or not: three icons reporting once each
                // take flag to 1, 2 and 3, and only the third triggers an update, while any later
                // callback does not.
                flag++;
                FSLogger.DebugC("OnFSResult " + url.srcUrl + ", " + url.fullfilename + ", " + FSLogger.GetEnumName(result) + ", " + flag);

                if (flag == 3)
                {
                    // Passes the focused and normal paths from the IconDic entry; a store id
                    // missing from IconDic throws KeyNotFoundException here.
                    updater.UpdateIcon(storeId, IconDic[storeId].focused.icon, IconDic[storeId].normal.icon);
                }

                base.OnFSResult(result, url);
            }
        }
    }
}
