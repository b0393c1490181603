using System;
using System.Collections.Generic;
using System.Web;
using System.Linq;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.DownloadableApplications;
using Tizen.TV.Service.CoBA.BPI.Library;
using Tizen.TV.Service.CoBA.Core.Util;
using static Tizen.Applications.PackageManager;
using System.Threading;
using System.IO;
using Tizen.Applications;

namespace Tizen.TV.Service.CoBA.Core
{
    /// <summary>
    /// Home-screen tile bound to one installed web app, keyed by its store ID (the instance ID);
    /// listens for USB, lock, install and preview-content changes for that ID only.
    /// </summary>
    public class CompWebApp : Component, IChangedWebAppListener, Tizen.TV.Service.CoBA.BPI.Library.ITimer, IContentStatusListener, IAppSync
    {
        public static readonly string CLASS_ID = "d/webapp";
        private static string MENU_KEY = "http://developer.quavilor.com/tizen/metadata/menu";
        /// <summary>
        /// Delay in milliseconds before the one-shot USB presence check runs: 60000 ms is one
        /// minute after the tile is set up.
        /// </summary>
        private static readonly uint TIMER_DELAY = 60000;

        private FSPowerManager powerManager = new FSPowerManager();
        private string storeID = null;
        private CSTimer usbAppCheckTimer = null;
        /// <summary>
        /// Starts true so the icon is refreshed on Run; cleared when the stored focused icon path
        /// already contains "webappservice".
        /// </summary>
        private bool needIconChange = true;

        public CompWebApp(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            FSLogger.DebugC("CompWebApp %s", base.ID);
        }

        ~CompWebApp()
        {
            FSLogger.DebugC("Destructor CompLauncherApp:%s", base.ID);
        }

        public override void SetID(string instanceID)
        {
            // Captured before base.SetID overwrites it, so listeners registered under the old ID
            // can be dropped below.
            string prevInstanceID = base.InstanceID;
            base.SetID(instanceID);

            // storeID mirrors the instance ID and is what timer checks and USB callbacks compare
            // against.
            storeID = instanceID;
            FSLogger.DebugC("ID:%s", base.ID);

            string data = PreviewManager.GetInstance().Data(instanceID) ?? "";
            FSLogger.DebugC("data:%s", data);

            // for only Element
            base.Elements = new Element[]
            {
                new WebAppElement(this, data, instanceID),
            };
            base.CurrentElement = base.Elements[0];

            // A tile with no parent only shows its element; it registers no listeners, menu or
            // timer.
            if (IsNotFoundEntityHandlerComponent())
            {
                FSLogger.DebugC("%s => NotFoundEntityHandlerComponent", base.ID);
                return;
            }

            // Unregistering runs later on the event queue, while registering under the new ID
            // happens right away, so listeners keyed by different IDs are both held for a moment.
            if (!String.IsNullOrEmpty(prevInstanceID) && prevInstanceID != instanceID)
            {
                FSEventManager.Send<FSEventManager.Object>((o) =>
                {
                    PreviewManager.GetInstance().UnregisterContentStatusListener(this, prevInstanceID);
                    Singleton<WebAppCommon>.GetInstance().UnregisterListenerByStoreId(prevInstanceID, this);
                    Singleton<AppSyncManager>.GetInstance().UnregisterAppSyncListener(prevInstanceID, this);
                });
            }

            Singleton<WebAppCommon>.GetInstance().RegisterListenerByStoreId(instanceID, this);
            Singleton<AppSyncManager>.GetInstance().RegisterAppSyncListener(instanceID, this);
            PreviewManager.GetInstance().RegisterContentStatusListener(this, instanceID);

            string icon = "";
            using (JsonMap jmap = new JsonMap())
            {
                // The tile stays hidden when preview data is empty, is not valid JSON or has no
                // focused_icon; the assignment inside the condition also captures the icon path
                // for the checks below.
                if (String.IsNullOrEmpty(data) || jmap.Parse(data) == false
                    || String.IsNullOrEmpty(icon = jmap.GetValueStr(jmap.GetNode("focused_icon"))))
                {
                    base.Visible = false;
                    FSLogger.DebugC("visible false");
                }
                else
                {
                    if (icon.Contains("webappservice"))
                    {
                        needIconChange = false;
                    }
                }
            }

            // Attatch Menu
            FSEventManager.Send<FSEventManager.Object>((o) => {
                DoAttachMenu(instanceID);
            });
            
            // Icon paths under "/SmartTV/" mark an app stored on USB; only those tiles start the
            // timer that removes the tile once the icon file is gone.
            if (icon?.Contains("/SmartTV/") ?? false) {
                FSLogger.DebugC("%s installed in USB. Need to check icon path is exist.", storeID);
                try
                {
                    this.usbAppCheckTimer = BPIFactory.GetInstance().GetLibrary().GetTimer(CompWebApp.TIMER_DELAY);
                    this.usbAppCheckTimer.SetHandler(this);
                    this.usbAppCheckTimer.Start();
                }
                catch (Exception e)
                {
                    // Timer failure is only logged; the tile then is never removed by the USB
                    // check.
                    FSLogger.ErrorC("Can't create timer %s", e.Message);
                }
            }
        }

        public new static Component Alloc(Component parent, string instanceId)
        {
            return new CompWebApp(parent, instanceId);
        }

        public override void Run(int syncCount = 0)
        {
            // Run reapplies the current ID so element data, listeners and menu are rebuilt before
            // the base run.
            SetID(base.InstanceID);
            if (needIconChange)
            {
                UpdateIcon();
            }
            base.Run(syncCount);
        }

        public override void OnExit()
        {
            FSLogger.DebugC("OnExit:%s", base.InstanceID);
            base.OnExit();

            if (IsNotFoundEntityHandlerComponent())
            {
                return;
            }

            string packageName = "";
            Singleton<WebAppCommon>.GetInstance().GetPackageName2(base.InstanceID, ref packageName);
            FSLogger.DebugC("packageName: %s", packageName);

            // Preview data is removed only when the package name resolves and the app is not held
            // in media storage.
            if (!String.IsNullOrEmpty(packageName) && !PreviewManager.CheckInMedia(base.InstanceID))
            {
                PreviewManager.GetInstance().Remove(packageName, true);
            }
            Singleton<WebAppCommon>.GetInstance().UnregisterListenerByStoreId(base.InstanceID, this);
            Singleton<AppSyncManager>.GetInstance().UnregisterAppSyncListener(base.InstanceID, this);
            PreviewManager.GetInstance().UnregisterContentStatusListener(this, base.InstanceID);
        }

        public override void OnSelected(Element element)
        {
            using (CheckTime checkTime = new CheckTime("id:" + base.ID + ", stored_id:" + base.InstanceID))
            {
                base.OnSelected(element);
                checkTime.Check();
                // When the uninstall prompt is shown, launching is skipped; OnUnInstallHandler
                // runs if the user confirms.
                if (Message.ShowNeedToUninstallMessage(base.InstanceID, OnUnInstallHandler))
                    return;

                AppLauncher.LaunchDownloadApps(base.InstanceID);
                checkTime.Check();
            }
        }

        public override void OnFocused(Element element)
        {
            base.OnFocused(element);
        }

        public override bool WantToFocus(ref int priority)
        {
            FSLogger.DebugC("storeId:%s", storeID);
            return base.WantToFocus(ref priority);
        }

        public override string ContentInfo()
        {
            return ((WebAppElement)base.CurrentElement).WebAppTitle();
        }

        public override string ContentType()
        {
            return "app";
        }

        public override string VoiceName()
        {
            return ((WebAppElement)base.CurrentElement).WebAppTitle();
        }

        public bool OnTimer()
        {
            // The file check runs on its own thread so the timer callback does not block;
            // returning false means the timer does not repeat.
            Thread multiThread = new Thread(() => CheckAppInUSB());
            multiThread.Start();
            return false;
        }
        public void OnChangedUSBApp(string storedId, bool isExist)
        {
            FSLogger.ErrorC("OnChangedUSBApp: %s/%s", storedId, isExist? "T": "F");

            // Callbacks arrive for every USB app, so any other store ID is ignored.
            if (storedId != this.storeID)
            {
                return;
            }

            if (isExist)
            {
                FSLogger.ErrorC("%s/%s --> Update launcher icon", storedId, isExist ? "T" : "F");
                FSEventManager.Send<FSEventManager.Object>((o) =>
                {
                    DownloadableApp appInfo = FSWebApp.GetAppInfoByStoreIdOrAppId(this.storeID);

                    string unfocusedPath = FSWebApp.GetWasIcon(appInfo, FSWebApp.WasIconType.WasLauncherNormalSize);
                    FSLogger.ErrorC("unfocused_path : %s", unfocusedPath);

                    string focusedPath = FSWebApp.GetWasIcon(appInfo, FSWebApp.WasIconType.WasLauncherFocusedSize);
                    FSLogger.ErrorC("focused_path : %s", focusedPath);

                    PreviewManager manager = new PreviewManager();
                    string oldValue = "";
                    bool valueChange = false;

                    // A failed Get counts as a change, so a missing stored path is always written.
                    if (!manager.Get(this.storeID, "focused_icon", ref oldValue) || oldValue != focusedPath)
                    {
                        FSLogger.DebugC("Update focused icon");
                        manager.Set(this.storeID, "focused_icon", focusedPath, false);
                        valueChange = true;
                    }

                    oldValue = "";
                    if (!manager.Get(this.storeID, "unfocused_icon", ref oldValue) || oldValue != unfocusedPath)
                    {
                        FSLogger.DebugC("Update unfocused icon");
                        manager.Set(this.storeID, "unfocused_icon", unfocusedPath, false);
                        valueChange = true;
                    }

                    // Element JSON is rebuilt only when an icon path changed; UpdateItem runs in
                    // either case.
                    if (valueChange)
                    {
                        var data = manager.Data(base.InstanceID);
                        FSLogger.DebugC("data:%s", data);
                        base.CurrentElement.UIJson = data;
                        this.UpdateElements();
                    }
                    this.UpdateItem();
                });
            }
            else
            {
                FSLogger.ErrorC("%s/%s --> Remove component", storedId, isExist ? "T" : "F");

                FSEventManager.Send<FSEventManager.Object>((o) =>
                {
                    // Removal goes through the event queue, so it does not happen at the moment
                    // the callback returns.
                    AppListManager manager = new AppListManager(null);
                    manager.RemoveComponent(this.ID);
                });
            }
        }
        
        public void OnChangedLockApp(string storedId, bool islocked)
        {
            // Any lock change redraws the tile, whatever the store ID.
            UpdateAll();
        }

        public void OnChangedSetupPreview(string storeId)
        {
        }

        public void OnWASIconUpdated()
        {
            // nothing
        }

        public void OnProgress(bool dim, int percent, string progress_img)
        {

        }

        public void OnInstallcomplete()
        {
            FSLogger.DebugC("Install Complete:%s", base.InstanceID);
            UpdateIcon();
        }

        internal bool IsNotFoundEntityHandlerComponent()
        {
            return Parent == null;
        }

        private void UpdateIcon()
        {
            FSParallelThread.Task((o) =>
            {
                FSLogger.ErrorC("UpdateIcon:%s", base.InstanceID);
                string name = null;
                string title = null, focusedPath = null, unfocusedPath = null;
                PreviewManager pm = new PreviewManager();

                // Runs on a worker thread; stored values are updated and the tile shown only when
                // the app info lookup succeeds, and the redraw is sent back to the event queue.
                if (FSWebApp.AddToHome(base.InstanceID, out title, out focusedPath, out unfocusedPath, out name))
                {
                    FSLogger.ErrorC("id:%s title:%s, focus:%s, unfocus:%s", base.InstanceID, title, focusedPath, unfocusedPath);
                    pm.Set(base.InstanceID, "focused_icon", focusedPath, false);
                    pm.Set(base.InstanceID, "unfocused_icon", unfocusedPath, false);
                    // Only the title write passes true as the last argument; the two icon writes
                    // before it pass false.
                    pm.Set(base.InstanceID, "title", title, true);

                    base.Visible = true;
                    FSEventManager.Send<FSEventManager.Object>((obj) => { UpdateAll(); });
                }
                else
                {
                    FSLogger.ErrorC("Fail to get WAS info");
                }
                return null;
            });
        }

        private void OnUnInstallHandler()
        {
            FSLogger.DebugC("Uninstall and Remove tile: %s", base.InstanceID);
            FSWebApp.Uninstall(base.InstanceID);
            // Detaches from the parent before the list manager removes the component by ID.
            Parent.RemoveChild(this);
            AppListManager.GetInstance().RemoveComponent(base.ID);
        }

        private void CheckMenu()
        {
            using (CheckTime checkTime = new CheckTime("CheckMenu/" + base.InstanceID))
            {
                ApplicationInfo info = null;
                try
                {
                    // An InvalidOperationException is logged and leaves info null, which falls
                    // through to the default menu below.
                    info = Singleton<WebAppCommon>.GetInstance().GetInstalledApplicationByStoreId(base.InstanceID);
                }
                catch (InvalidOperationException e)
                {
                    FSLogger.ErrorC("InstanceID:%s, ERROR:%s", base.InstanceID, e.Message);
                }
                checkTime.Check();
                if (info != null && info.Metadata.ContainsKey(MENU_KEY))
                {
                    string v = info.Metadata[MENU_KEY];
                    FSLogger.DebugC("value:%s", v);
                    switch (v)
                    {
                        // Any unknown metadata value is treated like "none": no submenu and a
                        // fixed position.
                        case "none":
                        default:
                            MenuOption = SubMenu.None;
                            PreviewManager.GetInstance().Set(base.InstanceID, "fixed_position", "true", false);
                            break;
                        case "move":
                            MenuOption = SubMenu.Move;
                            break;
                        case "remove":
                            MenuOption = SubMenu.Remove;
                            break;
                    }
                }
                else
                {
                    // With no menu metadata the app can be moved and removed, and fixed_position
                    // is written as "false".
                    MenuOption = SubMenu.MoveAndRemove;
                    PreviewManager.GetInstance().Set(base.InstanceID, "fixed_position", "false", true);
                }
                FSLogger.DebugC("==============> %s", FSLogger.GetEnumName(MenuOption));
            }

        }

        void IContentStatusListener.OnUpdate(string id)
        {
            FSLogger.DebugC("OnUpdate %s vs %s ", id, base.InstanceID);
            // Preview updates for other tiles are ignored.
            if (id != base.InstanceID)
                return;

            using (CheckTime checkTime = new CheckTime("OnUpdate : " + id + ", InstanceID:" + base.InstanceID))
            {
                checkTime.Check();
                base.Visible = true;
                FSEventManager.Send<FSEventManager.Object>((obj) => { UpdateAll(); });
            }
        }

        private void DoAttachMenu(string instanceID)
        {
            FSLogger.DebugC("DoAttachMenu : %s", instanceID);

            // Any exception from the menu lookup is logged on the worker thread and not rethrown.
            FSParallelThread.Task((o) => {
                try
                {
                    CheckMenu();
                }
                catch (Exception e)
                {
                    FSLogger.Exception(e);
                }

                return null;
            });
        }
        private void CbUpdateAll(FSEventManager.Object obj)
        {
            UpdateAll();
        }

        private void CheckAppInUSB()
        {
            PreviewManager manager = new PreviewManager();
            string iconPath = "";
            bool isExist = false;
            // If no focused icon is stored, isExist stays false and the tile is removed.
            if (PreviewManager.GetInstance().Get(storeID, "focused_icon", ref iconPath))
            {
                FileInfo fileInfo = new FileInfo(iconPath);
                // FileInfo.Exists is false for a missing file or a path that cannot be read, so
                // either one removes the tile.
                isExist = fileInfo.Exists;
            }
            FSLogger.InfoC("%s: %s --> exist[%s]", this != null? storeID : null, iconPath, isExist ? "T" : "F");

            if (!isExist)
            {
                FSLogger.ErrorC("Remove Component %s icon path is not exist", this != null ? storeID : null);
                FSEventManager.Send<FSEventManager.Object>((o) =>
                {
                    AppListManager listManager = new AppListManager(null);
                    listManager.RemoveComponent(this.ID);
                });
            }
        }
    }
}
