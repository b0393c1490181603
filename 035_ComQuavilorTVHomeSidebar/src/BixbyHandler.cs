/*
 * Handles Bixby voice requests for the TV home sidebar: it matches each request's item and action,
 * opens or hides home screens through LaunchUtil, and sends a result code back to BixbyManager.
 * Requests that come in while power is not On are stored in bixbyCategoryId or bixbyOpenCSFS, and
 * OnPowerChange replays them. Opening a tab works in two steps: it looks up the tab id in a table
 * read from config JSON, then keeps that id in bixbyTabId until the BPI focus event arrives or the
 * home page is already current. Init creates pm and registers every listener, so the open paths
 * that read power state depend on Init having run first. Finish removes those registrations.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.Service.CoBA.BPI;

namespace Com.Quavilor.TV.Home.Sidebar
{
    /// <summary>
    /// One instance, reached through Singleton, receives Bixby actions, power changes, config
    /// string changes and BPI events, and they all share the pending-request fields below.
    /// </summary>
    class BixbyHandler: Singleton<BixbyHandler>, IBixbyHandler, FSPowerManager.IListener, IConfigStrListener, OnBPIListener
    {
        /// <summary>
        /// Item names compared with the request's "item" parameter; Init registers each one against
        /// one or two action ids.
        /// </summary>
        private const string bixbyItemCSFS = "com.quavilor.tv.csfs";
        private const string bixbyItemContents = "ContentsBrowser";
        private const string bixbyItemSettings = "QuickSettings";
        private const string bixbyItemQS = "settings";
        private const string bixbyItemSource = "ConnectedDevices";
        private const string bixbyItemRecent = "Recent";
        private const string bixbyItemForYou = "Foryou";
        private const string bixbyItemDiscover = "Discover";
        private const string bixbyItemLive = "Live";
        private const string bixbyItemApps = "Apps";

        /// <summary>
        /// Page id used both to switch the home page and to check TV_KEY_HOME_PAGE_ID before
        /// focusing a tab.
        /// </summary>
        private string mediaId = "d/media.category";
        /// <summary>
        /// Action ids declared to BixbyManager in Init; open, close and open-tab are paired with
        /// items when the handlers are registered.
        /// </summary>
        private string bixbyActionIdOpen = "tvLauncher.Open";
        private string bixbyActionIdClose = "tvLauncher.Close";
        private string bixbyActionIdOpenCategory = "tvLauncher.OpenHomeCategory";
        private string bixbyActionIdCloseCategory = "tvLauncher.CloseHomeCategory";
        private string bixbyActionIdOpenTab = "tvLauncher.OpenHomeTab";
        /// <summary>
        /// Pending content-browser request, set while power is not On and consumed by
        /// OnPowerChange.
        /// </summary>
        private string bixbyCategoryId = null;
        /// <summary>
        /// Pending sidebar-open request; the CSFS close action clears it, so a later power change
        /// will not open the sidebar.
        /// </summary>
        private bool bixbyOpenCSFS = false;
        /// <summary>
        /// Tab id waiting for focus; SetFocusTab clears it, so each OpenTab focuses at most once.
        /// </summary>
        private string bixbyTabId = null;
        private FSPowerManager pm = null;
        /// <summary>
        /// Maps tab id (key) to Bixby item name (value); loaded lazily from NTI_IPH_RUNNING_APPS
        /// and stays null when parsing fails.
        /// </summary>
        private Dictionary<string, string> tabMappingTable = null;

        /// <summary>
        /// Sends a result code only for known item/action pairs; an unknown item or action is just
        /// logged, and the request gets no completion from this method.
        /// </summary>
        public void OnBixbyAction(BixbyActionRequestEventArgs param)
        {
            string item = param.Parameters.GetItem<string>("item");
            string action = param.Parameters.GetItem<string>("action");
            FSLogger.InfoC("item:%s1 action:%s2", item, action);

            switch (item)
            {
                case bixbyItemCSFS:
                    switch(action)
                    {
                        case "open":
                            OpenCSFS();
                            SendBixbyResultCode(param.ActionHandlerKey, "SUCCESS");
                            break;
                        case "close":
                            // Dropping the pending flag cancels an open that was deferred for
                            // power, even though the reply is UNSUPPORTED.
                            bixbyOpenCSFS = false;
                            SendBixbyResultCode(param.ActionHandlerKey, "UNSUPPORTED");
                            break;
                        default:
                            FSLogger.Debug("invalid bixby parameters action:" + action);
                            break;
                    }
                    break;
                // Contents and Recent share one path, and both open the content browser on the
                // media page.
                case bixbyItemContents:
                case bixbyItemRecent:
                    switch(action)
                    {
                        case "open":
                            OpenContentsBrowser();
                            SendBixbyResultCode(param.ActionHandlerKey, "SUCCESS");
                            break;
                        case "close":
                            SendBixbyResultCode(param.ActionHandlerKey, "UNSUPPORTED");
                            break;
                        default:
                            FSLogger.Debug("invalid bixby parameters action:" + action);
                            break;
                    }
                    break;
                case bixbyItemSettings:
                case bixbyItemQS:
                    switch(action)
                    {
                        case "open":
                            OpenQuickSetting();
                            SendBixbyResultCode(param.ActionHandlerKey, "SUCCESS");
                            break;
                        case "close":
                            // Close hides the whole sidebar whichever panel was asked for, and it
                            // reports SUCCESS even when HideCSFS returns early because nothing was
                            // shown.
                            HideCSFS();
                            SendBixbyResultCode(param.ActionHandlerKey, "SUCCESS");
                            break;
                        default:
                            FSLogger.Debug("invalid bixby parameters action:" + action);
                            break;
                    }
                    break;
                case bixbyItemSource:
                    switch(action)
                    {
                        case "open":
                            OpenConnectedDevices();
                            SendBixbyResultCode(param.ActionHandlerKey, "SUCCESS");
                            break;
                        case "close":
                            HideCSFS();
                            SendBixbyResultCode(param.ActionHandlerKey, "SUCCESS");
                            break;
                        default:
                            FSLogger.Debug("invalid bixby parameters action:" + action);
                            break;
                    }
                    break;
                // These items ignore the action value; SUCCESS is sent whatever OpenTab does,
                // including when the tab is not in the mapping or the focus is deferred.
                case bixbyItemForYou:
                case bixbyItemDiscover:
                case bixbyItemLive:
                case bixbyItemApps:
                    OpenTab(item);
                    SendBixbyResultCode(param.ActionHandlerKey, "SUCCESS");
                    break;
                default:
                    FSLogger.Debug("invalid bixby parameters item:" + item);
                    break;
            }
        }

        /// <summary>
        /// The using block keeps a CheckTime object alive around the work and disposes it on every
        /// exit, including the early return. If power is not On, the flag lets OnPowerChange call
        /// this again later.
        /// </summary>
        private void OpenCSFS()
        {
            using (new CheckTime("OpenCSFS")) {
                if (pm.PowerState() == FSPowerManager.State.On) {
                    if (IsCSFSOnScreen()) {
                        FSLogger.Error("CSFS is aleady shown.");
                        return;
                    }
                    LaunchUtil.LaunchHome();
                } else {
                    FSLogger.Error("current power state is not On.");
                    bixbyOpenCSFS = true;
                }
            }
        }

        /// <summary>
        /// Hides the sidebar by calling Pause on the BPIFactory instance; if the on-screen flag
        /// reads 0, it does nothing.
        /// </summary>
        private void HideCSFS()
        {
            using (new CheckTime("HideCSFS")) {
                if (!IsCSFSOnScreen()) {
                    FSLogger.Error("CSFS is NOT shown.");
                    return;
                }

                FSLogger.Info("Hide CSFS");
                BPIFactory.GetInstance().Pause();
            }
        }

        /// <summary>
        /// If the config value is exactly 1, the sidebar is treated as shown and focus moves to
        /// settings with FocusToSystemByKey; any other value launches home with settings as the
        /// entry point and __NO_RAISE_WINDOW. For a value of 2, IsCSFSOnScreen would report the
        /// sidebar as shown, but this method takes the entry_point branch.
        /// </summary>
        private void OpenQuickSetting()
        {
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.TV_KEY_IS_SIDEBAR_GLOBAL_ON_SCREEN, out int onScreen);
            Dictionary<string, string> param = new Dictionary<string, string>();
            if (onScreen == 1) {
                param.Add("FocusToSystemByKey", bixbyItemQS);
            } else {
                param.Add("entry_point", bixbyItemQS);
                param.Add("__NO_RAISE_WINDOW", "enable");
            }

            LaunchUtil.LaunchHome(param);
        }

        /// <summary>
        /// Same choice as OpenQuickSetting, but with "source_key" as the focus or entry target.
        /// </summary>
        private void OpenConnectedDevices()
        {
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.TV_KEY_IS_SIDEBAR_GLOBAL_ON_SCREEN, out int onScreen);
            Dictionary<string, string> param = new Dictionary<string, string>();
            if (onScreen == 1) {
                param.Add("FocusToSystemByKey", "source_key");
            } else {
                param.Add("entry_point", "source_key");
                param.Add("__NO_RAISE_WINDOW", "enable");
            }

            LaunchUtil.LaunchHome(param);
        }

        /// <summary>
        /// Wraps the code as the JSON object's result_code property and completes the request that
        /// the handler key identifies.
        /// </summary>
        private void SendBixbyResultCode(int ActionHandlerKey, string code)
        {
            JObject param = new JObject();
            param["result_code"] = code;
            Singleton<BixbyManager>.GetInstance().CompleteExecutionRequestHandler(ActionHandlerKey, param.ToString());
        }

        /// <summary>
        /// Switches to the media page first, then launches home with contentbrowser=1. If power is
        /// not On, it only records mediaId as pending.
        /// </summary>
        private void OpenContentsBrowser()
        {
            using (new CheckTime("OpenContentsBrowser")) {
                if (pm.PowerState() == FSPowerManager.State.On) {
                    LaunchUtil.LaunchSwitchPage(mediaId, true);
                    Dictionary<string, string> param = new Dictionary<string, string>();
                    param.Add("contentbrowser", "1");

                    LaunchUtil.LaunchHome(param);
                } else {
                    bixbyCategoryId = mediaId;
                }
            }
        }

        /// <summary>
        /// Reloads the mapping only if none is cached, then finds the tab id by reverse lookup on
        /// the values.
        /// </summary>
        private void OpenTab(string item)
        {
            SetTabMappingTable();
            if (tabMappingTable == null) {
                FSLogger.ErrorC("%s1, No tab", item);
                return;
            }
            // Takes the first key whose value equals item; with no match, FirstOrDefault yields a
            // default pair whose Key is null. Example: table {"t1":"Live"} with item "Live" gives
            // "t1", and item "Apps" gives null.
            bixbyTabId = tabMappingTable.FirstOrDefault(x => x.Value == item).Key;
            FSLogger.ErrorC("%s1", bixbyTabId);
            if (string.IsNullOrWhiteSpace(bixbyTabId)) {
                FSLogger.ErrorC("%s1 is not supported", item);
                return;
            }
            FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.TV_KEY_HOME_PAGE_ID, out string currenttab);
            // If home is on a different page, switching pages is the only step here, and
            // bixbyTabId stays set until the BPI focus event calls SetFocusTab. string.Equals also
            // accepts a null currenttab.
            if (!string.Equals(currenttab, mediaId)) {
                LaunchUtil.LaunchSwitchPage(mediaId, true);
            } else {
                SetFocusTab();
            }
        }

        /// <summary>
        /// Clears bixbyTabId before launching, so repeated focus events after the first one do
        /// nothing.
        /// </summary>
        private void SetFocusTab()
        {
            if (bixbyTabId == null)
                return;

            Dictionary<string, string> parameters = new Dictionary<string, string>();
            FSLogger.ErrorC("%s1", bixbyTabId);
            parameters.Add("setfocusto", bixbyTabId);
            bixbyTabId = null;
            LaunchUtil.LaunchHome(parameters);
        }

        /// <summary>
        /// Runs on any power change and ignores both state arguments. Each replay checks power
        /// again through OpenContentsBrowser or OpenCSFS, so a request is stored again until power
        /// is On.
        /// </summary>
        public void OnPowerChange(FSPowerManager.State current, FSPowerManager.State previous)
        {
            if (!string.IsNullOrEmpty(bixbyCategoryId)) {
                // The id is cleared before OpenContentsBrowser. That way, if the TV is still off,
                // OpenContentsBrowser can set it again and the request stays pending.
                bixbyCategoryId = null;
                OpenContentsBrowser();
            }
            if (bixbyOpenCSFS) {
                FSLogger.Info("Request to launch csfs");
                bixbyOpenCSFS = false;
                OpenCSFS();
            }
        }

        /// <summary>
        /// Any nonzero config value counts as shown.
        /// </summary>
        private bool IsCSFSOnScreen()
        {
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.TV_KEY_IS_SIDEBAR_GLOBAL_ON_SCREEN, out int show);
            return (show != 0);
        }


        /// <summary>
        /// The new value is not used directly; a forced reload reads the config again, so the next
        /// OpenTab uses the updated mapping.
        /// </summary>
        public void OnChange(FSConfigAdapter.StrKey key, string changedValue)
        {
            switch (key) {
                case FSConfigAdapter.StrKey.NTI_IPH_RUNNING_APPS:
                    SetTabMappingTable(true);
                    break;
            }
        }

        /// <summary>
        /// Completes a tab request that OpenTab deferred after it switched pages.
        /// </summary>
        public void OnBPIEvent(BPIEvent e)
        {
            switch (e) {
                case BPIEvent.BPIEVENT_FOCUS_REQUESTED:
                    SetFocusTab();
                    break;
            }
        }

        /// <summary>
        /// Declares five action ids, then registers this object for open and close on six panel
        /// items and for open-tab on four tab items. The power manager is created last, and
        /// OpenCSFS and OpenContentsBrowser depend on it.
        /// </summary>
        internal void Init()
        {
            FSConfigAdapter.GetInstance().RegisterConfigStrChanged(FSConfigAdapter.StrKey.NTI_IPH_RUNNING_APPS, this);
            BPIFactory.GetInstance().RegisterEvent(this);
            Singleton<BixbyManager>.GetInstance().SetAction(bixbyActionIdOpen);
            Singleton<BixbyManager>.GetInstance().SetAction(bixbyActionIdClose);
            Singleton<BixbyManager>.GetInstance().SetAction(bixbyActionIdOpenCategory);
            Singleton<BixbyManager>.GetInstance().SetAction(bixbyActionIdCloseCategory);
            Singleton<BixbyManager>.GetInstance().SetAction(bixbyActionIdOpenTab);
            Singleton<BixbyManager>.GetInstance().RegisterHandler(bixbyActionIdOpen, bixbyItemCSFS, this);
            Singleton<BixbyManager>.GetInstance().RegisterHandler(bixbyActionIdClose, bixbyItemCSFS, this);
            Singleton<BixbyManager>.GetInstance().RegisterHandler(bixbyActionIdOpen, bixbyItemContents, this);
            Singleton<BixbyManager>.GetInstance().RegisterHandler(bixbyActionIdClose, bixbyItemContents, this);
            Singleton<BixbyManager>.GetInstance().RegisterHandler(bixbyActionIdOpen, bixbyItemSettings, this);
            Singleton<BixbyManager>.GetInstance().RegisterHandler(bixbyActionIdClose, bixbyItemSettings, this);
            Singleton<BixbyManager>.GetInstance().RegisterHandler(bixbyActionIdOpen, bixbyItemQS, this);
            Singleton<BixbyManager>.GetInstance().RegisterHandler(bixbyActionIdClose, bixbyItemQS, this);
            Singleton<BixbyManager>.GetInstance().RegisterHandler(bixbyActionIdOpen, bixbyItemSource, this);
            Singleton<BixbyManager>.GetInstance().RegisterHandler(bixbyActionIdClose, bixbyItemSource, this);
            Singleton<BixbyManager>.GetInstance().RegisterHandler(bixbyActionIdOpen, bixbyItemRecent, this);
            Singleton<BixbyManager>.GetInstance().RegisterHandler(bixbyActionIdClose, bixbyItemRecent, this);
            Singleton<BixbyManager>.GetInstance().RegisterHandler(bixbyActionIdOpenTab, bixbyItemForYou, this);
            Singleton<BixbyManager>.GetInstance().RegisterHandler(bixbyActionIdOpenTab, bixbyItemDiscover, this);
            Singleton<BixbyManager>.GetInstance().RegisterHandler(bixbyActionIdOpenTab, bixbyItemLive, this);
            Singleton<BixbyManager>.GetInstance().RegisterHandler(bixbyActionIdOpenTab, bixbyItemApps, this);
            pm = new FSPowerManager();
            pm.SetListener(this);
        }

        /// <summary>
        /// Undoes each registration made in Init; pm keeps its instance and only its listener is
        /// removed.
        /// </summary>
        internal void Finish()
        {
            BPIFactory.GetInstance().UnregisterEvent(this);
            FSConfigAdapter.GetInstance().UnregisterConfigStrChanged(FSConfigAdapter.StrKey.NTI_IPH_RUNNING_APPS, this);
            Singleton<BixbyManager>.GetInstance().UnregisterHandler(bixbyActionIdOpen, bixbyItemCSFS);
            Singleton<BixbyManager>.GetInstance().UnregisterHandler(bixbyActionIdClose, bixbyItemCSFS);
            Singleton<BixbyManager>.GetInstance().UnregisterHandler(bixbyActionIdOpen, bixbyItemContents);
            Singleton<BixbyManager>.GetInstance().UnregisterHandler(bixbyActionIdClose, bixbyItemContents);
            Singleton<BixbyManager>.GetInstance().UnregisterHandler(bixbyActionIdOpen, bixbyItemSettings);
            Singleton<BixbyManager>.GetInstance().UnregisterHandler(bixbyActionIdClose, bixbyItemSettings);
            Singleton<BixbyManager>.GetInstance().UnregisterHandler(bixbyActionIdOpen, bixbyItemQS);
            Singleton<BixbyManager>.GetInstance().UnregisterHandler(bixbyActionIdClose, bixbyItemQS);
            Singleton<BixbyManager>.GetInstance().UnregisterHandler(bixbyActionIdOpen, bixbyItemSource);
            Singleton<BixbyManager>.GetInstance().UnregisterHandler(bixbyActionIdClose, bixbyItemSource);
            Singleton<BixbyManager>.GetInstance().UnregisterHandler(bixbyActionIdOpen, bixbyItemRecent);
            Singleton<BixbyManager>.GetInstance().UnregisterHandler(bixbyActionIdClose, bixbyItemRecent);
            Singleton<BixbyManager>.GetInstance().UnregisterHandler(bixbyActionIdOpenTab, bixbyItemForYou);
            Singleton<BixbyManager>.GetInstance().UnregisterHandler(bixbyActionIdOpenTab, bixbyItemDiscover);
            Singleton<BixbyManager>.GetInstance().UnregisterHandler(bixbyActionIdOpenTab, bixbyItemLive);
            Singleton<BixbyManager>.GetInstance().UnregisterHandler(bixbyActionIdOpenTab, bixbyItemApps);
            pm.RemoveListener(this);
        }

        /// <summary>
        /// Returns the cached table unless force is set. A parse exception sets the table to null,
        /// and a JSON text of null gives null too; in both cases OpenTab logs "No tab", and because
        /// the table is null the next call tries again.
        /// </summary>
        private void SetTabMappingTable(bool force = false)
        {
            if (tabMappingTable != null && !force)
                return;

            string tabMapping = null;
            try {
                FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.NTI_IPH_RUNNING_APPS, out tabMapping);
                tabMappingTable = JsonConvert.DeserializeObject<Dictionary<string, string>>(tabMapping);
            } catch (Exception ex) {
                FSLogger.ErrorC("%s1, %s2:", tabMapping, ex.Message);
                tabMappingTable = null;
            }
        }
    }
}
