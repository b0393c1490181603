/*
 * Subscribes a fixed set of menu IDs with native code and turns native blocked-menu notifications
 * into a .NET event. The constructor stores the IDs and immediately registers one native callback.
 * That callback converts the integer status to SettingsBlockedMenuListType, parses the JSON menu
 * list and raises BlockedMenuListChanged with a null sender. Adding or removing a handler requires
 * the platform privilege. Removing the last handler, or finalizing an instance that created a
 * listener, unsubscribes the callback from native code.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using Tizen.TV.Security.Privilege;

namespace Tizen.TV.Service.Settings
{
    /// <summary>
    /// The enumeration for SettingsBlockedMenu
    /// </summary>
    public enum SettingsBlockedMenuListType
    {
        /// <summary>
        /// SettingsBlockedMenu is disabled
        /// </summary>
        BLOCKED_MENU_ITEM_DISABLE,

        /// <summary>
        /// SettingsBlockedMenu is enabled
        /// </summary>
        BLOCKED_MENU_ITEM_ENABLE,
    }

    /// <summary>
    /// This class provides methods to generate callback if the menu is enabled/disabled.
    /// </summary>
    public class SettingsBlockedMenuEventHandler
    {
        const string logTag = "dotnet-settings-api";
        /// <summary>
        /// Private backing delegate for the public event; it is null when no handlers are attached.
        /// </summary>
        private event EventHandler<SettingsBlockedMenuListEventArgs> BlockedMenuListChangedHandlers;
        /// <summary>
        /// Holds the exact delegate given to native code, so it stays reachable while subscribed
        /// and the same instance can be passed to unsubscribe.
        /// </summary>
        private BlockedMenuListChangedCallback BlockedMenuListChangedEventListener;
        private string[] menuList;

        /// <summary>
        /// The Constructor for SettingsBlockedMenuEventHandler class
        /// </summary>
        /// <param name="menuList">
        /// List of Menu's for which the menu enabled/disable callback is to be received </param>
        public SettingsBlockedMenuEventHandler(string[] menuList)
        {
            this.menuList = menuList;

            // No handler can be attached inside the constructor, so this branch always runs. The
            // native subscription therefore starts before any handler is added, and notifications
            // arriving before then reach no one.
            if (BlockedMenuListChangedHandlers == null)
            {
                Tizen.Log.Info(logTag, "BlockedMenuListChangedHandlers is null");
                StartBlockedMenuListChangedOnEventListener();
            }
        }

        /// <summary>
        /// Destructor for SettingsBlockedMenuEventHandler class
        /// </summary>
        ~SettingsBlockedMenuEventHandler()
        {
            Log.Error(logTag, "Destructor");
            // The listener is set in every constructor call, so finalization always unsubscribes,
            // even if removing the last handler already did so.
            if (BlockedMenuListChangedEventListener != null)
            {
                Tizen.Log.Info(logTag, "BlockedMenuListChangedHandlers isn't null");
                StopBlockedMenuListChangedOnEventListener();
            }
        }

        /// <summary>
        /// SettingsBlockedMenuListChanged is triggered when the enable/disable state of a menu item changes in the request.
        /// </summary>
        /// <returns>The information on the changed function.</returns>
        public event EventHandler<SettingsBlockedMenuListEventArgs> BlockedMenuListChanged
        {
            add
            {
                if (!SettingsPrivilegeCheckUtil.IsAllowedStatic())
                {
                    throw new UnauthorizedAccessException("Required permission was not declared");
                }
                BlockedMenuListChangedHandlers += value;
            }
            remove
            {
                if (!SettingsPrivilegeCheckUtil.IsAllowedStatic())
                {
                    throw new UnauthorizedAccessException("Required permission was not declared");
                }
                BlockedMenuListChangedHandlers -= value;
                // Only the removal of the last handler stops the native subscription.
                if (BlockedMenuListChangedHandlers == null)
                {
                    StopBlockedMenuListChangedOnEventListener();
                }
            }
        }

        private void StartBlockedMenuListChangedOnEventListener()
        {
            Tizen.Log.Info(logTag, "StartBlockedMenuListChangedOnEventListener :");
            BlockedMenuListChangedEventListener = (int status, string menuIDList) =>
            {
                // The status is cast by value: 0 becomes BLOCKED_MENU_ITEM_DISABLE and 1 becomes
                // BLOCKED_MENU_ITEM_ENABLE.
                SettingsBlockedMenuListEventArgs eventArgs = new SettingsBlockedMenuListEventArgs()
                {
                    Status = (SettingsBlockedMenuListType)status,
                    MenuIDList = GetMenuIDList(menuIDList)
                };
                BlockedMenuListChangedHandlers?.Invoke(null, eventArgs);
            };

            Tizen.Log.Info(logTag, "StartBlockedMenuListChangedOnEventListener22 :");
            // menuList must be non-null here, or reading its Length throws NullReferenceException
            // from the constructor.
            Interop.SettingsAPI.CSharpSubscribeBlockedMenuListCallback(menuList, menuList.Length, BlockedMenuListChangedEventListener, global::System.IntPtr.Zero);
            Tizen.Log.Info(logTag, "StartBlockedMenuListChangedOnEventListener33 :");
        }

        private void StopBlockedMenuListChangedOnEventListener()
        {
            Interop.SettingsAPI.CSharpUnsubscribeBlockedMenuListCallback(BlockedMenuListChangedEventListener);
        }

        /// <summary>
        /// Reads the menuIDList property and splits its raw JSON text. For {"menuIDList":["a","b"]}
        /// the raw array text is ["a","b"]; removing the last '[' and the last ']' leaves "a","b",
        /// and splitting on ',' gives two items that keep their quotes. A missing property throws
        /// KeyNotFoundException, and malformed JSON throws JsonException.
        /// </summary>
        private string[] GetMenuIDList(string menuIDListJson)
        {
            Log.Info(logTag, "json : " + menuIDListJson);
            JsonDocument doc = JsonDocument.Parse(menuIDListJson);
            JsonElement element = doc.RootElement;
            Log.Info(logTag, "eleData : " + element.ToString());
            JsonElement proData = element.GetProperty("menuIDList");
            Log.Info(logTag, "proData : " + proData.ToString());
            Log.Info(logTag, "proData111: " + proData.ValueKind.ToString());
            string strmenuID = proData.ToString();
            Log.Info(logTag, "strmenuID : " + strmenuID);
            string menuIDsWithoutOpenBracket = strmenuID.Remove(strmenuID.LastIndexOf('['), 1);
            Log.Info(logTag, "strmenuID11 : " + menuIDsWithoutOpenBracket);
            string menuIDsWithoutBrackets = menuIDsWithoutOpenBracket.Remove(menuIDsWithoutOpenBracket.LastIndexOf(']'), 1);
            Log.Info(logTag, "strmenuID22 : " + menuIDsWithoutBrackets);
            string[] menuIDList = menuIDsWithoutBrackets.Split(',');
            Log.Info(logTag, "Length : " + menuIDList.Length);
            for (int i = 0; i < menuIDList.Length; i++)
            {
                Log.Info(logTag, "menuIDList : " + menuIDList[i]);
            }
            // The returned strings are copies, so disposing the document here does not affect
            // them.
            doc.Dispose();
            return menuIDList;
        }
    }
}
