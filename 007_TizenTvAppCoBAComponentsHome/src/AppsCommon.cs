/*
 * Helper singleton for the Home apps components. It maps an apps-changed JSON payload to a store
 * ID, and it gates uninstall and store-mode behaviour on disclaimer, sync and config flags. It
 * also lists the launcher entries that belong to web apps or the browser. Most methods read
 * FSConfigAdapter values or the Disclaimer singleton on each call instead of caching them, so
 * results follow the current configuration. LauncherAppListByStoreId builds a fresh list from
 * AppListManager each time, and CheckLauncherDuplicate searches that list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.Service.CoBA.Core.Util;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    public class AppsCommon : Singleton<AppsCommon>
    {
        public AppsCommon()
        {
        }

        ~AppsCommon()
        {
        }

        /// <summary>
        /// Returns the store ID of the app named by the "app_id" field of the JSON in changedValue.
        /// It returns an empty string when the wizard is in a setup mode, the input is empty, the
        /// app is unknown or has no store ID, or parsing throws. For example, {"app_id":"X"} yields
        /// the StoreId that FSWebApp finds for X, looked up by store ID or app ID.
        /// </summary>
        internal string GetStoreIdByAppsReentChanged(string changedValue)
        {
            FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.WizardMode, out string wizardMode);
            FSLogger.DebugC("wizardMode:%s1 / chagneValue:%s2", s1: wizardMode, s2: changedValue);

           // Both setup wizard modes return before any parsing, so no lookup happens during Smart
           // Hub or PnP setup.
           if (wizardMode.Equals("SMARTHUB_SETUP") || wizardMode.Equals("PNP_SETUP"))
                return "";

            if (string.IsNullOrEmpty(changedValue))
            {
                return "";
            }

            try
            {
                var changedJsonMap = new JsonMap();
                changedJsonMap.Parse(changedValue);
                var appId = changedJsonMap.GetValueStr(changedJsonMap.GetNode("app_id"));
                // The map is disposed as soon as app_id is read; the rest of the method works only
                // with the extracted string.
                changedJsonMap.Dispose();

                if (!string.IsNullOrEmpty(appId))
                {
                    FSLogger.DebugC("obj[applicationId]:%s1", s1: appId);
                    var wasAppInfo = FSWebApp.GetAppInfoByStoreIdOrAppId(appId);

                    if (string.IsNullOrEmpty(wasAppInfo?.StoreId))
                    {
                        FSLogger.DebugC("wasAppInfo.storedId : null or empty");
                        return "";
                    }

                    FSLogger.DebugC("wasAppInfo.storedId : %s1", s1: wasAppInfo.StoreId);
                    return wasAppInfo.StoreId;
                }
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
            return "";
        }

        /// <summary>
        /// Returns false during setup, when the disclaimer is not agreed. When AppSyncManager
        /// reports no valid sync state, it also returns false if the stored sync state is 0 or the
        /// CheckEmul flag is false. Every other case returns true.
        /// </summary>
        internal bool CheckUninstallState()
        {
            if (!Singleton<Disclaimer>.GetInstance().IsDisclaimerAgreeDefault())
            {
                FSLogger.DebugC("This is setup page, return!");
                return false;
            }

            bool isAppsSyncState = AppSyncManager.CheckAppsSyncState();
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.AppsSyncState, out int syncState);
            FSConfigAdapter.GetInstance().GetConfigBool(FSConfigAdapter.BoolKey.CheckEmul, out bool isEmul);
            FSLogger.DebugC("appsSyncState:%s1 / isEmul:%d1 / isForCP:%s2",
                d1: syncState,
                s1: isAppsSyncState ? "TRUE" : "FALSE",
                s2: isEmul ? "TRUE" : "FALSE");

            //Valid AppsState, Is not emul
            if (!isAppsSyncState)
            {
                // A stored sync state of 0 is treated as sync still in progress.
                if (syncState == 0)
                {
                    FSLogger.DebugC("AppsSync ~ing, uninstall return!");
                    return false;
                }
                else if (!isEmul)
                {
                    FSLogger.DebugC("Emulator, uninstall return");
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Collects, in AppListManager order, one ID for each launcher component whose class is
        /// "d/webapp" or "org.tizen.browser". It adds the instance ID when one is present and
        /// otherwise the class ID itself. A null component list leaves the out list empty rather
        /// than null.
        /// </summary>
        public static void LauncherAppListByStoreId(out List<string> appsDataList)
        {
            appsDataList = new List<string>();
            AppListManager appListManager = new AppListManager();
            var            appList        = appListManager.Components();
            if (appList == null)
            {
                FSLogger.DebugC("LauncherAppList is null");
                return;
            }

            foreach (var data in appList)
            {
                Component.SeperateComponentID(data, out string classId, out string instanceId);
                FSLogger.DebugC("appsData:%s1 / classId:%s2 / instanceId:%s3", s1: data, s2: classId, s3: instanceId);
                if(classId == "d/webapp" || classId == "org.tizen.browser")
                {
                    //classId로 Component 생성시 instanceId가 없더라도 생성하도록 변경.
                    if (string.IsNullOrEmpty(instanceId))
                    {
                        appsDataList.Add(classId);
                    }
                    else
                    {
                        appsDataList.Add(instanceId);
                    }
                }
            }
        }

        /// <summary>
        /// True only when StoreDemoValue is 1 and the disclaimer is not yet agreed; a value of 1
        /// with the disclaimer agreed returns false.
        /// </summary>
        internal bool IsStoreMode()
        {
            FSLogger.DebugC("GetIsStoreMode");
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.StoreDemoValue, out int intOfStoreMode);
            var disclaimerAgree = Singleton<Disclaimer>.GetInstance().IsDisclaimerAgreeDefault();
            FSLogger.DebugC("disclaimerAgree:%s1 StoreMode :%d1", d1: intOfStoreMode, s1: disclaimerAgree ? "TRUE": "FALSE");
            if (intOfStoreMode == 1 && !disclaimerAgree)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// True when storeId equals any entry from LauncherAppListByStoreId by exact string
        /// comparison; an empty launcher list gives false.
        /// </summary>
        private bool CheckLauncherDuplicate(string storeId)
        {
            List<string> appList             = null;
            LauncherAppListByStoreId(out appList);
            foreach (var data in appList)
            {
                if (data == storeId)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Looks up the components for id, takes the first one, and logs the position index,
        /// position ID and count that PositionIndex fills in. With no match, only the entry line is
        /// logged, and exceptions are logged rather than rethrown.
        /// </summary>
        internal void SendKPIAddToHome(string id)
        {
            try
            {
                FSLogger.DebugC("");
                Component component = null;
                var components = new List<Component>();
                AppListManager.GetInstance().GetComponents(id, ref components);

                component = components.FirstOrDefault();
                if(component != null)
                {
                    // These defaults of -1, empty and 0 are what gets logged if PositionIndex
                    // leaves them unchanged.
                    int positionIndex = -1;
                    string positionId = "";
                    int count = 0;

                    component.PositionIndex(ref positionIndex, ref positionId, ref count);
                    FSLogger.DebugC("comp:%s1, positionIndex:%d1, positionId:%s2, count:%d2", d1: positionIndex, d2: count, s1: component.ID, s2: positionId);
                }
            }
            catch (Exception ex)
            {
                FSLogger.Error(ex);
            }
        }
    }
}
