/*
 * Decides where focus lands when the view is shown, by trying an ordered chain of handlers until
 * one reports success. SetFocusOnShow reads the shared app-control arguments from GUIDef. With no
 * control data, it tries a pending priority category and then the previous focus state. With
 * control data, it matches keys such as entry_point, appId, FocusToSystemByKey or switch_page in a
 * fixed order. Most handlers act by sending sidebar-focus, maintenance-view or key events through
 * ViewEventHandler, and two static fields carry focus state between shows.
 */
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.ViewPlugin.Page;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    internal static class FocusPosition
    {
        /// <summary>
        /// Tile that last held focus; SetFocusOnLastFocus compares its ID to the recent PIG tile to
        /// decide whether a partial show state becomes full.
        /// </summary>
        internal static Tile LastFocusComponent;
        /// <summary>
        /// One-shot category to open on the next show; when set, SetFocusOnShow tries the priority
        /// path even without app-control data, and SetFocusByPriority resets it to null on every
        /// call.
        /// </summary>
        internal static string CategoryIdByPriority;

        internal static void SetFocusOnShow()
        {
            // Scoped with using var, so it is disposed when the method leaves by any of its return
            // paths.
            using var ct = new CheckTime("SetFocusOnShow");
            // Captured before the null check, so arg may be null here; SetFocusByPriority guards
            // it with null-conditional access for exactly this branch.
            var arg = GUIDef.ArgsAppControl;
            if (GUIDef.ArgsAppControl == null || GUIDef.ArgsAppControl.control == null)
            {
                if (!string.IsNullOrEmpty(CategoryIdByPriority) || GUIDef.LITE_MEMORY_SUPPORT)
                {
                    if (SetFocusByPriority(arg))
                    {
                        return;
                    }
                }

                // SetFocusOnLastFocus returns true on every path, so the error log and default
                // focus at the end are reached only from the app-control branch.
                if (SetFocusOnLastFocus())
                {
                    return;
                }
            }
            else
            {
                // Order matters: the first handler that returns true wins. For example,
                // entry_point "quick_source" is matched by SetFocusOnCurrentSource first and
                // reaches SetFocusByQuickLauncher only if that earlier key event reports false.
                if (SetFocusByAppKey(arg))
                {
                    return;
                }

                if (SetFocusOnMovingTile(GUIDef.ArgsAppControl))
                {
                    return;
                }

                if (SetFocusOnComponentViaAppControlData(GUIDef.ArgsAppControl))
                {
                    return;
                }

                if (SetFocusByExit(GUIDef.ArgsAppControl))
                {
                    return;
                }

                if (SetFocusBySettingKeys(GUIDef.ArgsAppControl, true))
                {
                    return;
                }

                if (SetFocusOnCurrentSource(GUIDef.ArgsAppControl, true))
                {
                    return;
                }

                if (SetFocusByQuickLauncher(GUIDef.ArgsAppControl, true))
                {
                    return;
                }

                if (SetFocusByMultiViewKey(GUIDef.ArgsAppControl, true))
                {
                    return;
                }

                if (SetFocusOnSetting(GUIDef.ArgsAppControl, true))
                {
                    return;
                }

                if (SetFocusOnBixby(GUIDef.ArgsAppControl))
                {
                    return;
                }

                // A non-empty switch_page ends the chain here, so SetFocusByPriority below does
                // not run for that request.
                if (SetFocusBySwitchPage(GUIDef.ArgsAppControl))
                {
                    return;
                }

                // Last handler in the chain; with no pending category it may only send a sidebar
                // event and still return false, which falls through to the error log.
                if (SetFocusByPriority(arg))
                {
                    return;
                }
            }

            FSLogger.ErrorC("Set Focus Componet does not exist");
            SetDefaultFocus();
        }

        private static bool SetFocusOnMovingTile(AppControlEventArgs arg)
        {
            using var ct = new CheckTime("SetFocusOnMovingTile");
            // Succeeds when appId is non-empty, or, failing that, when addSource is exactly
            // "true"; e.g. appId empty and addSource "True" returns false because the comparison
            // is case-sensitive.
            var moveApp = arg.control.GetOrDefault("appId", default(string));
            if (string.IsNullOrEmpty(moveApp))
            {
                var newAppAdd = arg.control.GetOrDefault("addSource", default(string));
                if (string.IsNullOrEmpty(newAppAdd) || newAppAdd != "true")
                {
                    return false;
                }
            }

            ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.EVENT_SET_FOCUS_TO_SIDEBAR, new ViewEventArgs(null, true));
            return true;
        }

        private static void SetDefaultFocus()
        {
            FSLogger.DebugC("");
        }

        private static bool SetFocusOnComponentViaAppControlData(AppControlEventArgs arg)
        {
            // Requests without a caller app ID are not allowed to direct focus to a specific
            // component.
            if (string.IsNullOrEmpty(arg.CallerAppId))
            {
                FSLogger.DebugC("No callerAppID");
                return false;
            }

            // The explicit component ID is tried first; the group tag is used only if no tile
            // matches that ID, and both go through the same tile lookup.
            var componentId = arg.control.GetOrDefault("__COBA_REQUEST_FOCUS_ON__", default(string));
            if (SetFocusToTileUsingID(componentId))
            {
                return true;
            }

            var tagName = arg.control.GetOrDefault("__COBA_REQUEST_FOCUS_GROUPTAG__", default(string));
            if (!string.IsNullOrEmpty(tagName))
            {
                if (SetFocusToTileUsingID(tagName))
                {
                    return true;
                }
            }
            
            return false;
        }

        private static bool SetFocusToTileUsingID(string componentId)
        {
            // Null or empty IDs skip the model lookup. An ID whose tile is not in NewPageModel
            // sends no event and returns false, so the caller can try the next key.
            if (!string.IsNullOrEmpty(componentId))
            {
                var tile = NewPageModel.GetInstance().GetTile(componentId);
                if (tile != null)
                {
                    ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.EVENT_SET_FOCUS_TO_SIDEBAR, new ViewEventArgs(componentId, false));

                    return true;
                }
            }

            return false;
        }

        private static bool SetFocusOnLastFocus()
        {
            // With no selected page tile, the maintenance view is loaded on the sidebar's default
            // focus instead of restoring any previous focus.
            if (string.IsNullOrWhiteSpace(CurrentStateManager.SelectedPageTile?.ID))
            {
                FSLogger.InfoC("switch to page");
                ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.EVENT_LOAD_MAINTENANCEVIEW, Singleton<ViewPluginDataController>.GetInstance().GetSidebarDefaultFocus());
                return true;
            }

            if (CurrentState.IsFocused(FocusType.SystemPage))
            {
                FSLogger.InfoC("switch to system page");
                // No return here: after loading the system page's maintenance view, control falls
                // through to the sidebar focus event at the end.
                ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.EVENT_LOAD_MAINTENANCEVIEW, CurrentStateManager.SelectedPageTile?.ID);
            }
            else if (CurrentState.IsFocused(FocusType.SideBar))
            {
                FSLogger.InfoC("switch to sidebar");
                ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.EVENT_SET_FOCUS_TO_SIDEBAR, new ViewEventArgs(null));
                return true;
            }
            else if (CurrentState.ShownWithRecentApp == RecentAppSupportType.Partial)
            {
                // In a partial recent-app show, focus anywhere other than the recent PIG tile (or
                // no recorded focus) promotes a "partial" show state to "full".
                if (LastFocusComponent == null ||
                    LastFocusComponent.ID != "s/livetv.recent_pig@Recent")
                {
                    if (CurrentState.CurrentShowState == "partial")
                    {
                        FSLogger.InfoC("LastFocusComponent[%s1]", LastFocusComponent?.ID);
                        CurrentState.CurrentShowState = "full";
                    }
                }
            }

            ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.EVENT_SET_FOCUS_TO_SIDEBAR, new ViewEventArgs(null, false));
            FSLogger.DebugC("SetFocusOnLastFocus");
            return true;
        }

        private static bool SetFocusByExit(AppControlEventArgs arg)
        {
            // Only the exact entry point "exit_key" restores the previous focus; because
            // SetFocusOnLastFocus always returns true, this handler then always ends the chain.
            var entryPoint = arg.control.GetOrDefault("entry_point", default(string));
            if (string.IsNullOrEmpty(entryPoint) ||
                entryPoint != "exit_key")
            {
                return false;
            }

            FSLogger.DebugC("ByExit");
            return SetFocusOnLastFocus();
        }

        private static bool SetFocusBySettingKeys(AppControlEventArgs arg, bool checkEntryPoint)
        {
            // The only caller passes true; with false the method does nothing and returns false.
            if (checkEntryPoint)
            {
                string entryPoint = arg.control.GetOrDefault("entry_point" , default(string));
                FSLogger.DebugC("entry_point = %s1", entryPoint);

                if (string.IsNullOrEmpty(entryPoint) ||
                    (entryPoint != "androidmenu_key" &&
                     entryPoint != "quicksetting_key"))
                {
                    return false;
                }

                // The result is whatever SendViewEvent reports, so an unhandled key event returns
                // false and lets the next handler in SetFocusOnShow try.
                return ViewEventHandler.GetInstance()
                          .SendViewEvent(ViewEvent.EVENT_KEY, new ViewEventArgs(entryPoint, null));
            }

            return false;
        }

        private static bool SetFocusOnCurrentSource(AppControlEventArgs arg, bool checkEntryPoint)
        {
            FSLogger.DebugC("checkEntryPoint: %s1", checkEntryPoint ? "T" : "F");

            // FocusToSystemByKey takes precedence over entry_point and is honored even when
            // checkEntryPoint is false. FocusTileID is passed as the second event argument and may
            // be null.
            var focusSystemByKey = arg.control.GetOrDefault("FocusToSystemByKey", default(string));
            if (!string.IsNullOrEmpty(focusSystemByKey))
            {
                var systemTileID = arg.control.GetOrDefault("FocusTileID", default(string));
                FSLogger.ErrorC("tile id : %s1", systemTileID);

                ViewEventHandler.GetInstance()
                    .SendViewEvent(ViewEvent.EVENT_KEY,
                        new ViewEventArgs(focusSystemByKey, systemTileID));
                return true;
            }

            if (checkEntryPoint)
            {
                string entryPoint = arg.control.GetOrDefault("entry_point" , default(string));

                // Accepts three entry points; e.g. "no_sign_popup" sends EVENT_KEY with
                // ("no_sign_popup", null).
                if (string.IsNullOrEmpty(entryPoint) ||
                    (entryPoint != "source_key" &&
                     entryPoint != "no_sign_popup" &&
                     entryPoint != "quick_source"))
                {
                    return false;
                }

                return ViewEventHandler.GetInstance()
                          .SendViewEvent(ViewEvent.EVENT_KEY, new ViewEventArgs(entryPoint, null));
            }

            return false;
        }

        private static bool SetFocusByQuickLauncher(AppControlEventArgs arg, bool checkEntryPoint)
        {
            FSLogger.DebugC("checkEntryPoint: %s1", checkEntryPoint ? "T" : "F");

            if (checkEntryPoint)
            {
                string entryPoint = arg.control.GetOrDefault("entry_point" , default(string));

                // "quick_source" is also listed in SetFocusOnCurrentSource, which runs earlier in
                // the chain.
                if (string.IsNullOrEmpty(entryPoint) ||
                    (entryPoint != "quick_source" &&
                     entryPoint != "quick_setting"))
                {
                    return false;
                }

                return ViewEventHandler.GetInstance()
                          .SendViewEvent(ViewEvent.EVENT_KEY, new ViewEventArgs(entryPoint, null));
            }

            return false;
        }

      private static bool SetFocusByMultiViewKey(AppControlEventArgs arg, bool checkEntryPoint)
        {
            FSLogger.DebugC("checkEntryPoint: %s1", checkEntryPoint ? "T" : "F");

            if (checkEntryPoint)
            {
                string entryPoint = arg.control.GetOrDefault("entry_point" , default(string));

                if (string.IsNullOrEmpty(entryPoint) ||
                    (entryPoint != "multiview_key"))
                {
                    return false;
                }

                return ViewEventHandler.GetInstance()
                          .SendViewEvent(ViewEvent.EVENT_KEY, new ViewEventArgs(entryPoint, null));
            }

            return false;
        }


        private static bool SetFocusOnSetting(AppControlEventArgs arg, bool checkEntryPoint)
        {
            FSLogger.DebugC("checkEntryPoint: %s1", checkEntryPoint ? "T" : "F");

            if (checkEntryPoint)
            {
                string entryPoint = arg.control.GetOrDefault("entry_point" , default(string));

                // Only the exact value "settings" matches here.
                if (string.IsNullOrEmpty(entryPoint) ||
                    (entryPoint != "settings"))
                {
                    return false;
                }

                return ViewEventHandler.GetInstance()
                          .SendViewEvent(ViewEvent.EVENT_KEY, new ViewEventArgs(entryPoint, null));
            }

            return false;
        }

        private static bool SetFocusOnBixby(AppControlEventArgs arg)
        {
            // Only the two listed caller app IDs may use this path; any other caller returns false
            // at once.
            if (arg.CallerAppId != "org.tizen.voice-client" && arg.CallerAppId != "org.example.bixby_client_emulator")
            {
                return false;
            }

            // Reads the stored component ID from Vdb; a null or empty value means no request is
            // pending, and the handler returns false.
            string SetFocusCompID = Singleton<Vdb>.GetInstance().Data(Vdb.StringKey.FOCUS_BIXBY);
            FSLogger.DebugC("SetFocusCompID: %s1", SetFocusCompID);
            if (SetFocusCompID == null || SetFocusCompID == "")
            {
                return false;
            }

            Component component = null;
            if (component == null)
            {
                FSLogger.DebugC("%s1 does not exist", SetFocusCompID);
                return false;
            }

            SetFocus(component);
            // Clears the stored request so it is not applied again on a later show.
            Singleton<Vdb>.GetInstance().Set(Vdb.StringKey.FOCUS_BIXBY, "");
            FSLogger.DebugC("SetFocusOnBixby !!!");
            return true;
        }

        private static bool SetFocusBySwitchPage(AppControlEventArgs arg)
        {
            bool result = false;
            using var ct = new CheckTime("SetFocusBySwitchPage");

            var switchPage = arg.control.GetOrDefault("switch_page", default(string));
            FSLogger.DebugC("switchPage %s1", switchPage);
            // Any non-empty value counts as handled; no event is sent from here.
            if (!string.IsNullOrEmpty(switchPage))
            {
                FSLogger.ErrorC("Done - Switchpage");
                result = true;
            }

            return result;
        }

        private static bool SetFocusByPriority(AppControlEventArgs arg)
        {
            bool result = false;
            using var ct = new CheckTime("SetFocusByPriority");
            // A category set earlier is used as is. Otherwise one is chosen after UpdateRoot
            // refreshes the view-plugin data.
            if (string.IsNullOrEmpty(CategoryIdByPriority))
            {
                Singleton<ViewPluginDataController>.GetInstance().UpdateRoot();
                var entry_point = arg?.control?.GetOrDefault("entry_point", default(string));
                // A wizard caller with no entry point, or a state with no selected page tile, gets
                // the sidebar's default focus. Otherwise only a sidebar focus event is sent, the
                // category stays empty, and the method returns false.
                if (arg?.CallerAppId == "org.tizen.wizard" && string.IsNullOrEmpty(entry_point))
                {
                    CategoryIdByPriority = Singleton<ViewPluginDataController>.GetInstance().GetSidebarDefaultFocus();
                }
                else if (CurrentStateManager.SelectedPageTile == null)
                {
                    CategoryIdByPriority = Singleton<ViewPluginDataController>.GetInstance().GetSidebarDefaultFocus();
                }
                else
                {
                    ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.EVENT_SET_FOCUS_TO_SIDEBAR, new ViewEventArgs(null, true));
                }
            }

            if (!string.IsNullOrEmpty(CategoryIdByPriority))
            {
                // The maintenance view is loaded for the category before focus moves to the
                // sidebar.
                ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.EVENT_LOAD_MAINTENANCEVIEW, CategoryIdByPriority);
                ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.EVENT_SET_FOCUS_TO_SIDEBAR, new ViewEventArgs(null, true));
                result = true;
            }
            // Cleared on every call, whether or not it was used, so a priority request applies to
            // a single show only.
            CategoryIdByPriority = null;

            return result;
        }

        private static bool SetFocusByAppKey(AppControlEventArgs arg)
        {
            bool result = false;

            FSLogger.InfoC("");

            // Null-conditional access yields null for missing arguments, which never equals
            // "apps_key", so such input returns false.
            if (arg?.control?.GetOrDefault("entry_point", default(string)) == "apps_key")
            {
                // Sends focus to the media apps tile in the sidebar, with the same false flag used
                // by SetFocusToTileUsingID.
                ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.EVENT_SET_FOCUS_TO_SIDEBAR, new ViewEventArgs(GUIDef.MEDIA_APPS_TILE_ID, false));
                result = true;
            }

            return result;
        }

        private static void SetFocus(Component component)
        {
            FSLogger.DebugC("Node: %s1", component.Node?.ToString());
            FSLogger.DebugC("ID: %s1", component.ID);
            // Focus is applied to the component's underlying node through the BPI layer rather
            // than through a view event.
            BPIFactory.GetInstance().SetFocus(component.Node);
        }
    }
}
