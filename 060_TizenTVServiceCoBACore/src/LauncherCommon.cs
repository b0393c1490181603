/*
 * Static helpers shared by launcher tiles. They cover a tile count check that shows a "too many
 * items" popup at the limit, attaching the remove menu to a component's elements, and deciding
 * whether an app should be preloaded. Each public method begins with
 * FSPrivilegeUtil.PrivilegeChecker. Preload answers are cached per ID in cachePreloading, so the
 * app database and the installed package metadata are consulted again only while the stored answer
 * is Unknown or missing.
 */
using System;
using System.Collections.Generic;
using Tizen.Applications;
using Tizen.TV.DownloadableApplications;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Core
{
    public class LauncherCommon
    {
        public LauncherCommon()       
        {
        }

        /// <summary>
        /// Returns true and shows the popup when the tile limit is reached, and false when another
        /// tile may be added; launcherType is not read here.
        /// </summary>
        public static bool CheckMax(string id, string launcherType = null)
        {
            FSPrivilegeUtil.PrivilegeChecker();

            PreviewManager pm = new PreviewManager();

            // A web app tile whose preview contentId equals the special service value, and any ID
            // containing "s/livetv", return false before counting, so such tiles can be added even
            // past the limit.
            if (id.Contains(CompWebApp.CLASS_ID))
            {
                Component.SeperateComponentID(id, out string classId, out string instanceId);
                string contentID = "";
                pm.Get(instanceId, "contentId", ref contentID);
                if (contentID == "QUAVILOR_SERVICE1")
                {
                    FSLogger.DebugC("%s1 is ss1. Force Add", id);
                    return false; //Force grab ss1
                }
            }
            else if (id.Contains("s/livetv"))
            {
                return false;
            }

            int cnt = 0;
            int max = 0;
            List<string> appList = null;

            // Components gives the current tile IDs as strings, and MAX_TILE is the limit compared
            // against.
            appList = AppListManager.GetInstance().Components();
            max = AppListManager.MAX_TILE;

            // Counts the current tiles, leaving out the same two kinds that skip the check. For
            // example, with tiles [web app A, live TV, source B, web app C] and no special
            // contentId, cnt is 3; with MAX_TILE 3 the popup is shown.
            foreach (string item in appList)
            {
                Component.SeperateComponentID(item, out string classId, out string instanceId);
                if (classId == CompWebApp.CLASS_ID)
                {
                    string contentID = "";
                    pm.Get(instanceId, "contentId", ref contentID);
                    if (contentID != "QUAVILOR_SERVICE1")
                        cnt++;
                }
                else if (classId == "s/livetv")
                {
                    continue;
                }
                else
                {
                    cnt++;
                }
            }
            FSLogger.DebugC("%d1, %d2", cnt, max);
            // Reaching the limit exactly already counts as full.
            if (cnt >= max)
            {
                List<MessageBox.Button> btnList = new List<MessageBox.Button>();
                // The popup has only an OK button, and selecting it sends the max-popup KPI event.
                btnList.Add(new MessageBox.Button(ResourceBaseComponent.Text(ResourceBaseComponent.TextType.BtnOk), OnOkButtonSelected));
                List<MessageBox.Button> items = btnList;

                MessageBox msgbox = new MessageBox(ResourceBaseComponent.MessageBoxTitle(ResourceBaseComponent.MessageType.TooManyItems),
                                                    ResourceBaseComponent.MessageBoxContent(ResourceBaseComponent.MessageType.TooManyItems),
                                                    items,
                                                    0,
                                                    DimType.Default);
                msgbox.Show();
                return true;
            }
            return false;
        }

        private static void OnOkButtonSelected()
        {
            KPIManager.SendMaxPopup();
        }

        /// <summary>
        /// Returns false without attaching anything when the component or its Elements array is
        /// null; otherwise every element gets the same menu list instance and the method returns
        /// true.
        /// </summary>
        public static bool AttachMenu(Component comp, string launcherType = null)
        {
            FSPrivilegeUtil.PrivilegeChecker();

            if (comp == null)
            {
                return false;
            }

            FSLogger.DebugC("%s1, %s2", comp.InstanceID, FSLogger.GetEnumName(comp.MenuOption));      

            Element[] elements = comp.Elements;
            if (elements == null)
            {
                return false;
            }

            List<MenuItem> menu = new List<MenuItem>();
            PreviewManager pm = new PreviewManager();
            string contentID = "";
            pm.Get(comp.InstanceID, "contentId", ref contentID);

            // A null or empty launcherType falls back to "Media", and the remove item keeps that
            // value as its launcher type.
            string launcherTypeString = "Media"; // This is default value
            if (!string.IsNullOrEmpty(launcherType))
            {
                launcherTypeString = launcherType;
            }

            // Only MoveAndRemove and Remove add an item (the remove item in both cases); any other
            // MenuOption attaches an empty menu.
            switch (comp.MenuOption)
            {
                case Component.SubMenu.MoveAndRemove:
                case Component.SubMenu.Remove:
                    menu.Add(new LauncherMenuRemove(comp, launcherTypeString));
                    break;
                default:
                    break;
            }

            // When IsTheWall is set, the items stay attached but are hidden.
            if (FSSystemProperty.IsTheWall)
            {
                foreach (MenuItem item in menu)
                {
                    item.Visible = false;
                }
            }

            foreach (Element e in elements)
            {
                e.Menu = menu;
            }

            return true;
        }

        /// <summary>
        /// A static per-ID cache shared by all callers. Unknown entries are stored, but lookups
        /// treat them as misses and compute them again.
        /// </summary>
        private static Dictionary<string, Preloading> cachePreloading = new Dictionary<string, Preloading>();

        public enum Preloading
        {
            Unknown = 0,
            No,
            Always,
            Selected,
        }

        public static Preloading WantToPreload(string id)
        {
            FSPrivilegeUtil.PrivilegeChecker();

            using (CheckTime checkTime = new CheckTime("WantToPreload:" + id))
            {
                // Counts as a cache hit only when a stored value is not Unknown.
                if (cachePreloading.ContainsKey(id) && cachePreloading[id] != Preloading.Unknown)
                {
                    return cachePreloading[id];
                }

                // The config flag is read on every miss, but it only matters for one web app ID
                // below.
                int isOTN = 0;
                FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.CONFIG_ONETOUCHACCESS_FLAG, out isOTN);

                // Starting value that a successful lookup replaces. Any lookup failure stores and
                // returns Unknown, so the next call tries again.
                int appType = 65535;
                DownloadableApp app = null;
                try
                {
                    AppDB db = new AppDB();

                    app = db.GetDownloadableApp(id);
                    appType = (int)app.AppType;
                    FSLogger.DebugC("%s1 => %s2", id, FSLogger.GetEnumName(app.AppType));
                }
                catch (Exception e)
                {
                    FSLogger.Error(e.Message);
                    cachePreloading[id] = Preloading.Unknown;
                    return cachePreloading[id];
                }

                // Apps with either of these two run titles are treated as web apps, whatever their
                // stored type.
                switch (app.Runtitle)
                {
                    case "Netflix":
                    case "YouTube":
                        appType = (int)DownloadableApp.AppsType.WebApp;
                        break;
                    default:
                        break;
                }

                string value = "";

                switch ((DownloadableApp.AppsType)appType)
                {
                    case DownloadableApp.AppsType.Unknown: /* Unknown */
                        cachePreloading[id] = Preloading.No;
                        break;
                    case DownloadableApp.AppsType.NativeApp:
                        cachePreloading[id] = Preloading.No;
                        break;
                    case DownloadableApp.AppsType.WebApp: /* WebApp */
                        // Web apps preload only for the two listed IDs. The first always preloads.
                        // The second preloads when isOTN is above zero and otherwise stays
                        // Unknown, so it is checked again next time. Every other web app gets No.
                        switch (id)
                        {
                            case "3201907018807":
                                cachePreloading[id] = Preloading.Always;
                                break;
                            case "111299001912":
                                if (isOTN > 0)
                                {
                                    cachePreloading[id] = Preloading.Always;
                                }
                                else
                                {
                                    cachePreloading[id] = Preloading.Unknown;
                                }
                                break;
                            default:
                                cachePreloading[id] = Preloading.No;
                                break;
                        }
                        break;
                    // Wayland apps default to Selected; only a prelaunch metadata value of exactly
                    // "false" changes the answer to No.
                    case (DownloadableApp.AppsType)(WebAppCommon.AppType.Wayland):
                        if (GetPrelaunchSupport(id, ref value) == false)
                        {
                            cachePreloading[id] = Preloading.Selected;
                        }
                        else
                        {
                            if (value == "false")
                                cachePreloading[id] = Preloading.No;
                            else
                                cachePreloading[id] = Preloading.Selected;
                        }
                        break;
                    default:
                        cachePreloading[id] = Preloading.No;
                        break;
                }
                // Every branch above stores a value for id, so this lookup always finds the key.
                return cachePreloading[id];
            }
        }

        /// <summary>
        /// Returns true with value set only when the installed package's metadata has the prelaunch
        /// support key. An InvalidOperationException, a package that is not found, a missing key or
        /// any other exception (which is logged) all give false, and value is left unchanged.
        /// </summary>
        private static bool GetPrelaunchSupport(string id, ref string value)
        {
            ApplicationInfo packageInfo = null;

            try
            {
                packageInfo = Singleton<WebAppCommon>.GetInstance().GetInstalledApplicationByStoreId(id);
            }
            catch (InvalidOperationException op)
            {
                FSLogger.ErrorC("InstanceID:%s1, ERROR:%s2", id, op.Message);
                return false;
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }

            if (packageInfo != null)
            {
                foreach (var item in packageInfo.Metadata)
                {
                    FSLogger.DebugC("%s1 KEY:%s2, Value:%s3", id, item.Key, item.Value);
                }

                FSLogger.DebugC("Info:%s1", packageInfo.GetType().ToString());
                if (packageInfo.Metadata.ContainsKey("http://quavilor.com/tv/metadata/prelaunch.support"))
                {
                    value = packageInfo.Metadata["http://quavilor.com/tv/metadata/prelaunch.support"];
                    return true;
                }
                else
                    return false;
            }
            else
                return false;
        }
    }
}
