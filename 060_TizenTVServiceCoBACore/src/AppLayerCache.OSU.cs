/*
 * Restores web app components after an OS upgrade by asking AppManager for the store id that
 * matches each listed app's run title, then renaming, replacing or removing that entry in the app
 * list. numOfCall counts open lookups: it rises once per id sent out in RestoreWebAppforOSU and
 * falls once per id in RestoreComponent, so FinishRestore and the icon download wait for the last
 * id. Native callbacks arrive in RequestStoreIdNotify, which retries failures and posts the
 * outcome through FSEventManager for RestoreComponent to apply.
 */
using System;
using Tizen.TV.Service.CoBA.Common;
using static Tizen.TV.Service.CoBA.Common.FSConstants;
using Tizen.TV.DownloadableApplications;
using System.Runtime.InteropServices;
using static Tizen.TV.Service.CoBA.Common.FSFileDownloader;
using System.Collections.Generic;
using System.Collections.Concurrent;

namespace Tizen.TV.Service.CoBA.Core
{
    internal partial class AppLayerCache
    {
        /// <summary>
        /// Run title per app id, read at the start of each restore; GetStoreIdByRunTitle indexes it
        /// directly, so only ids found here may be passed to it.
        /// </summary>
        Dictionary<string, string> runTitles = null;
        /// <summary>
        /// Failure count per old id, kept across retries for the life of this cache.
        /// </summary>
        ConcurrentDictionary<string, int> numOfRetry = new ConcurrentDictionary<string, int>();
        private void RestoreWebAppforOSU()
        {
            FSLogger.ErrorC("");
            Common.Singleton<OSUpgradeUtil>.GetInstance().StartRestore();

            try
            {
                runTitles = Common.Singleton<RunTitleCache>.GetInstance().GetRunTitles();

                //두벌로 작업해야 하는것을 방지하기 위함이다.
                var idlist = new List<string>(applist);
                // Exists with the ContainsKey method group is true once any listed id has a run
                // title; a null map or no match takes the else branch.
                if (runTitles != null && idlist.Exists(runTitles.ContainsKey))
                {
                    foreach (string oldId in idlist)
                    {
                        FSLogger.ErrorC("ITEM %s1", oldId);
                        if (runTitles.ContainsKey(oldId))
                        {
                            // Counted before the request goes out, so the id is already included
                            // when its RestoreComponent decrements.
                            numOfCall++;
                            FSLogger.DebugC("numOfCall: %d1", numOfCall);

                            GetStoreIdByRunTitle(oldId);
                        }
                    }
                }
                else
                {
                    // With no run title for any listed app, there is nothing to rename, so the
                    // restore finishes and only the icon downloads run.
                    Common.Singleton<OSUpgradeUtil>.GetInstance().FinishRestore();
                    DownloadRestoredIcon apm = new DownloadRestoredIcon();
                    apm.RequestDownloadRestoredIcon(applist);
                }
            }
            catch (Exception e)
            {
                FSLogger.DebugC($"Exception: {e.Message}");
            }
        }

        private void GetStoreIdByRunTitle(string oldId)
        {
            FSLogger.DebugC("Call API: %s1, %s2", oldId, runTitles[oldId]);
            // When offline, nothing is requested, and the id is counted done as a failed lookup.
            if (!FSNetworkUtil.FlagNetworkConnected())
            {
                FSEventManager.Send(delegate (FSEventManager.Object obj)
                {
                    RestoreComponent(oldId, null, AppManager.AppStatus.FAILURE);
                });
                return;
            }
            AppManager api = new AppManager();
            AppManager.RequestStoreidHandler notify = new AppManager.RequestStoreidHandler(RequestStoreIdNotify);
            // The old id reaches the native callback as an unmanaged ANSI string, read back in
            // RequestStoreIdNotify.
            IntPtr p = Marshal.StringToHGlobalAnsi(oldId);
            api.RequestStoreidByRuntitle(runTitles[oldId], "", notify, p);
        }

        private void RequestStoreIdNotify(string storeId, AppManager.AppStatus appStatus, string eTag, IntPtr userData)
        {
            string oldId = Marshal.PtrToStringAnsi(userData);
            FSLogger.ErrorC("oldId: %s1, newId: %s2, %s3", oldId, storeId, appStatus.ToDebugString());

            // AddOrUpdate returns the new count: failures 1 to 3 re-request, and the fourth (count
            // 4) falls through to RestoreComponent with FAILURE, so an id is requested at most
            // four times.
            if (appStatus == AppManager.AppStatus.FAILURE && numOfRetry.AddOrUpdate(oldId, 1, (id, n) => n + 1) <= 3)
            {
                // On failure, the same id is requested again, at most 3 times and with no delay.
                GetStoreIdByRunTitle(oldId);
                return;
            }

            FSEventManager.Send(delegate (FSEventManager.Object obj)
            {
                RestoreComponent(oldId, storeId, appStatus);
            });
        }

        private void RestoreComponent(string oldId, string storeId, AppManager.AppStatus appStatus)
        {
            AppListManager apm = new AppListManager(null);
            if (!String.IsNullOrEmpty(storeId))
            {
                var newId = Component.ComponentID("d/webapp", storeId);
                if (oldId.Equals(DEFAULT_BROWSER))
                {
                    // The browser entry is replaced by a new component inserted after its
                    // predecessor; with the browser at index 0 or absent, previous stays empty.
                    var index = applist.FindIndex(n => n == oldId);
                    var previous = "";
                    if (index > 0)
                    {
                        previous = applist[index - 1];
                    }
                    apm.InsertComponent(previous, newId, true, null);
                    apm.RemoveComponent(oldId);
                }
                else
                {
                    // An id that already equals its store-based id is left as it is.
                    if (!newId.Equals(oldId))
                    {
                        apm.RenameComponent(oldId, newId);
                    }
                }
            }
            else if (appStatus != AppManager.AppStatus.FAILURE)
            {
                // When no store id comes back, the old component is removed; after a failed
                // lookup it keeps its old id.
                apm.RemoveComponent(oldId);
            }

            numOfCall--;
            // Zero means every id counted in RestoreWebAppforOSU has been settled, so the restore
            // ends and icons for applist are requested.
            if (numOfCall == 0)
            {
                Common.Singleton<OSUpgradeUtil>.GetInstance().FinishRestore();

                DownloadRestoredIcon apm2 = new DownloadRestoredIcon();
                apm2.RequestDownloadRestoredIcon(applist);
            }
        }

    } // class
} // namespace
