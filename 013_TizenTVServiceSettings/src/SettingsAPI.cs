/*
 * Exposes the native settings library to managed callers as static methods that read and change
 * the enabled, visible and value state of menu items identified by menu ID. Every public Settings
 * method first asks SettingsPrivilegeCheckUtil whether the calling process holds the platform
 * privilege. If it does not, the method throws UnauthorizedAccessException; otherwise it forwards
 * to one extern in Interop.SettingsAPI. List and path results come back from native code as
 * ';'-separated text in a StringBuilder of capacity 512 and are split here into lists or
 * dictionaries. One SettingsPrivilegeCheckUtil instance, created when that class is first used,
 * serves every check.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;
using System.Text;
using System.Text.Json;
using Tizen.TV.Security.Privilege;

namespace Tizen.TV.Service.Settings
{
    /// <summary>
    /// Native entry points of the shared library named in Libraries; each public Settings method
    /// wraps exactly one of them, and the event handler uses the subscribe and unsubscribe pair.
    /// </summary>
    internal static class Interop
    {
        internal static class Libraries
        {
            public const string SettingsAPI = "libsettings-api.so";
        }

        internal static class SettingsAPI
        {
            [DllImport(Libraries.SettingsAPI)]
            internal static extern int CSharpSubscribeBlockedMenuListCallback(string[] menuIDList, int size, BlockedMenuListChangedCallback cb, IntPtr data);

            [DllImport(Libraries.SettingsAPI)]
            internal static extern int CSharpUnsubscribeBlockedMenuListCallback(BlockedMenuListChangedCallback cb);

            [DllImport(Libraries.SettingsAPI)]
            internal static extern bool CSharpGetItemVisibleAsync(string menuID, OnCompleteGetItemVisibleAsync cb, IntPtr data);

            [DllImport(Libraries.SettingsAPI)]
            internal static extern bool CSharpGetItemPathEnableAsync(string menuID, OnCompleteGetItemPathEnableAsync cb, IntPtr data);

            [DllImport(Libraries.SettingsAPI)]
            internal static extern bool CSharpGetItemDataList(string menuID, StringBuilder itemList);

            [DllImport(Libraries.SettingsAPI)]
            internal static extern bool CSharpGetItemDataListEnable(string menuID, string value, out bool bEnable);

            [DllImport(Libraries.SettingsAPI)]
            internal static extern bool CSharpGetItemDataListVisible(string menuID, string value, out bool bVisible);

            [DllImport(Libraries.SettingsAPI)]
            internal static extern bool CSharpSetItemValue(string menuID, string value);

            [DllImport(Libraries.SettingsAPI)]
            internal static extern bool CSharpGetItemValue(string menuID, out string valueName, out string value);

            [DllImport(Libraries.SettingsAPI)]
            internal static extern void CSharpDisableItem(string menuID, string appName);

            [DllImport(Libraries.SettingsAPI)]
            internal static extern void CSharpEnableItem(string menuID, string appName);

            [DllImport(Libraries.SettingsAPI)]
            internal static extern void CSharpDisableItemsByList(string[] menuID, int nLenght, string appName);

            [DllImport(Libraries.SettingsAPI)]
            internal static extern void CSharpRemoveDisabledItemsByAppname(string appName);

            [DllImport(Libraries.SettingsAPI)]
            internal static extern void CSharpGetDisabledItemsList(StringBuilder itemList);

            [DllImport(Libraries.SettingsAPI)]
            internal static extern bool CSharpIsItemEnabled(string menuID);

            [DllImport(Libraries.SettingsAPI)]
            internal static extern bool CSharpGetItemEnable(string menuID, out bool bItemEnable);

            [DllImport(Libraries.SettingsAPI)]
            internal static extern bool CSharpGetItemPathEnable(string menuID, out bool bItemEnable);

            [DllImport(Libraries.SettingsAPI)]
            internal static extern bool CSharpGetItemVisible(string menuID, out bool bItemVisible);

            [DllImport(Libraries.SettingsAPI)]
            internal static extern bool CSharpGetItemPathVisible(string menuID, out bool bItemVisible);

            [DllImport(Libraries.SettingsAPI)]
            internal static extern bool CSharpFlagServiceReady();

            [DllImport(Libraries.SettingsAPI)]
            internal static extern bool CSharpGetItemPath(string menuID, StringBuilder itemPathList);

            [DllImport(Libraries.SettingsAPI)]
            internal static extern bool CSharpGetFirstVisibleSubItemByParentId(string menuID, StringBuilder itemPathList);
        }
    }

    /// <summary>
    /// Native code calls this with a status that maps by value onto SettingsBlockedMenuListType,
    /// and with a JSON text whose menuIDList property holds the affected IDs.
    /// </summary>
    public delegate void BlockedMenuListChangedCallback(int status, string menuIDList);
    public delegate void OnCompleteGetItemVisibleAsync(bool result, string menuID);
    public delegate void OnCompleteGetItemPathEnableAsync(bool result, string menuID);

    /// <summary>
    /// Wraps one Cynara session and answers whether this process, identified by its SMACK label and
    /// user ID, holds one fixed privilege.
    /// </summary>
    internal class SettingsPrivilegeCheckUtil
    {
        /// <summary>
        /// Created during type initialization. If the constructor throws, the first IsAllowedStatic
        /// call fails with TypeInitializationException, and every later use of this type fails the
        /// same way.
        /// </summary>
        static SettingsPrivilegeCheckUtil privUtil = new SettingsPrivilegeCheckUtil();
        const string logTag = "dotnet-settings-api";
        string smackLabel;
        string uid;
        string clientSession;
        string privilege;

        /// <summary>
        /// Cynara is initialized first so that later CynaraCheck calls have a session. A failed
        /// initialization throws before the label or uid is read.
        /// </summary>
        internal SettingsPrivilegeCheckUtil()
        {
            if (Cynara.CynaraInitialize(false) != (int)CynaraResult.CYNARA_API_SUCCESS)
            {
                Tizen.Log.Info(logTag, "Cynara Initialiaze Fail");
                throw new Exception("Cynara Initialization Fail");
            }
            else
            {
                Tizen.Log.Info(logTag, "Initialiaze Success");
            }
            string path = "/proc/self/attr/current";

            // read the location of /proc/self/attr/current. It is the SMACK label.
            smackLabel = File.ReadAllText(path);
            // The user ID comes from Cynara itself and is reused for every check.
            uid = Cynara.GetUid();
            // Every check passes an empty client session.
            clientSession = "";
            privilege = "http://tizen.org/privilege/internal/default/platform";
        }

        /// <summary>
        /// The static instance stays reachable through privUtil, so this finalizer runs no earlier
        /// than the end of the process, if at all.
        /// </summary>
        ~SettingsPrivilegeCheckUtil()
        {
            Cynara.CynaraFinish();
        }

        /// <summary>
        /// Any CynaraCheck result other than CYNARA_API_ACCESS_ALLOWED counts as denied, including
        /// error codes.
        /// </summary>
        public bool IsAllowed()
        {
            if (Cynara.CynaraCheck(smackLabel, clientSession, uid, privilege) == (int)CynaraResult.CYNARA_API_ACCESS_ALLOWED)
            {
                Tizen.Log.Info(logTag, "Cynara Check Success");
                return true;
            }
            else
            {
                Tizen.Log.Info(logTag, "Cynara Check Fail");
                return false;
            }
        }

        /// <summary>
        /// Called before every Settings operation and every event add or remove. Each call runs a
        /// fresh CynaraCheck, and no result is cached.
        /// </summary>
        public static bool IsAllowedStatic()
        {
            return privUtil.IsAllowed();
        }
    }

    public class Settings
    {
        const string logTag = "dotnet-settings-api";
        /// <summary>
        /// These static fields hold the callbacks handed to native async calls, so the delegates
        /// stay reachable and are not garbage-collected while native code may still invoke them.
        /// </summary>
        private static OnCompleteGetItemVisibleAsync RefOnCompleteGetItemVisibleAsyncCallback;
        private static OnCompleteGetItemPathEnableAsync RefOnCompleteGetItemPathEnableAsyncCallback;
        public static void DisableItem(string menuID, string appName)
        {
            if (!SettingsPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new UnauthorizedAccessException("Required permission was not declared");
            }
            Interop.SettingsAPI.CSharpDisableItem(menuID, appName);
        }

        public static void EnableItem(string menuID, string appName)
        {
            if (!SettingsPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new UnauthorizedAccessException("Required permission was not declared");
            }
            Interop.SettingsAPI.CSharpEnableItem(menuID, appName);
        }

        public static void DisableItemsByList(string[] menuIDs, int nItemNum, string appName)
        {
            if (!SettingsPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new UnauthorizedAccessException("Required permission was not declared");
            }
            Interop.SettingsAPI.CSharpDisableItemsByList(menuIDs, nItemNum, appName);
        }

        public static void RemoveDisabledItemsByAppname(string appName)
        {
            if (!SettingsPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new UnauthorizedAccessException("Required permission was not declared");
            }
            Interop.SettingsAPI.CSharpRemoveDisabledItemsByAppname(appName);
        }

        /// <summary>
        /// The text is split on ';' and the last piece is dropped, which matches text that ends in
        /// ';'. For example, "a;b;" splits into a, b and an empty string and yields [a, b]. Empty
        /// text splits into one empty string and yields an empty list.
        /// </summary>
        public static void GetDisabledItemsList(out List<string> itemsList)
        {
            if (!SettingsPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new UnauthorizedAccessException("Required permission was not declared");
            }
            StringBuilder ret = new StringBuilder(512);
            Interop.SettingsAPI.CSharpGetDisabledItemsList(ret);

            string itemsText = ret.ToString();
            string[] items = itemsText.Split(';');
            int iDisableItemCount = items.Length;
            Console.WriteLine(iDisableItemCount);
            List<string> disableItemsList = new List<string>();
            // Exclude last value from the list
            for (int iDisableItemCounter = 0; iDisableItemCounter < (iDisableItemCount - 1); iDisableItemCounter++)
            {
                disableItemsList.Add(items[iDisableItemCounter]);
            }
            itemsList = disableItemsList;
        }

        public static bool IsItemEnabled(string menuID)
        {
            if (!SettingsPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new UnauthorizedAccessException("Required permission was not declared");
            }
            return Interop.SettingsAPI.CSharpIsItemEnabled(menuID);
        }

        /// <summary>
        /// The return value is the native call's result, reported separately from the enable state
        /// delivered in bItemEnable.
        /// </summary>
        public static bool GetItemEnable(string menuID, out bool bItemEnable)
        {
            if (!SettingsPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new UnauthorizedAccessException("Required permission was not declared");
            }
            bool tempBool = false;
            bool res = Interop.SettingsAPI.CSharpGetItemEnable(menuID, out tempBool);
            bItemEnable = tempBool;
            return res;
        }

        /// <summary>
        /// Same contract as GetItemEnable, but it queries the path variant. It also logs the thread
        /// ID and the elapsed time around the native call; a 12 ms call logs ",ExecutionTime:12".
        /// </summary>
        public static bool GetItemPathEnable(string menuID, out bool bItemEnable)
        {
            if (!SettingsPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new UnauthorizedAccessException("Required permission was not declared");
            }
            bool tempBool = false;
            int tId = Thread.CurrentThread.ManagedThreadId;
            Tizen.Log.Info(logTag, "T:"+ tId.ToString()+",menuId : " + menuID);
            Stopwatch stopWatch = new Stopwatch();
            stopWatch.Start();

            bool res = Interop.SettingsAPI.CSharpGetItemPathEnable(menuID, out tempBool);
            bItemEnable = tempBool;
            stopWatch.Stop();
            Tizen.Log.Info(logTag, "T:" + tId.ToString()+","+ menuID + ":" + bItemEnable + ",ExecutionTime:" + stopWatch.ElapsedMilliseconds);
            return res;
        }

        /// <summary>
        /// The return value is the native call's result, and the visibility itself arrives through
        /// bItemVisible.
        /// </summary>
        public static bool GetItemVisible(string menuID, out bool bItemVisible)
        {
            if (!SettingsPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new UnauthorizedAccessException("Required permission was not declared");
            }
            bool tempBool = false;
            bool res = Interop.SettingsAPI.CSharpGetItemVisible(menuID, out tempBool);
            bItemVisible = tempBool;
            return res;
        }

        public static bool GetItemPathVisible(string menuID, out bool bItemVisible)
        {
            if (!SettingsPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new UnauthorizedAccessException("Required permission was not declared");
            }
            bool tempBool = false;
            bool res = Interop.SettingsAPI.CSharpGetItemPathVisible(menuID, out tempBool);
            bItemVisible = tempBool;
            return res;
        }

        /// <summary>
        /// Returns the native result after the privilege check and adds no state of its own.
        /// </summary>
        public static bool FlagServiceReady()
        {
            if (!SettingsPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new UnauthorizedAccessException("Required permission was not declared");
            }
            return Interop.SettingsAPI.CSharpFlagServiceReady();
        }

        /// <summary>
        /// Method to get the visibility of a menu Item identified by the menu ID asynchronously.
        /// </summary>
        /// <param name="menuID"> The unique Menu Id</param>
        /// <param name="onCompleteGetItemVisibleAsync"> Callback to handle request result.</param>
        public static void GetItemVisibleAsync(string menuID, OnCompleteGetItemVisibleAsync onCompleteGetItemVisibleAsync)
        {
            if (!SettingsPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new UnauthorizedAccessException("Required permission was not declared");
            }

            // Removing before adding keeps at most one copy of a delegate that is passed in
            // repeatedly, while still holding a reference to it for as long as native code may
            // call it.
            RefOnCompleteGetItemVisibleAsyncCallback -= onCompleteGetItemVisibleAsync;
            RefOnCompleteGetItemVisibleAsyncCallback += onCompleteGetItemVisibleAsync;

            // Only the delegate goes to native code, and the user-data pointer is always zero. The
            // native bool result is discarded, so failures are not reported to the caller.
            Interop.SettingsAPI.CSharpGetItemVisibleAsync(menuID, onCompleteGetItemVisibleAsync, global::System.IntPtr.Zero);
        }

        /// <summary>
        /// Method to get the enable/disable state of a menu item with path identified by the menu ID asynchronously.
        /// </summary>
        /// <param name="menuID"> The unique Menu Id</param>
        /// <param name="onCompleteGetItemPathEnableAsync"> Callback to handle request result.</param>
        public static void GetItemPathEnableAsync(string menuID, OnCompleteGetItemPathEnableAsync onCompleteGetItemPathEnableAsync)
        {
            if (!SettingsPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new UnauthorizedAccessException("Required permission was not declared");
            }

            // Same remove-then-add step as in GetItemVisibleAsync, applied to the path-enable
            // callback field.
            RefOnCompleteGetItemPathEnableAsyncCallback -= onCompleteGetItemPathEnableAsync;
            RefOnCompleteGetItemPathEnableAsyncCallback += onCompleteGetItemPathEnableAsync;

            Interop.SettingsAPI.CSharpGetItemPathEnableAsync(menuID, onCompleteGetItemPathEnableAsync, global::System.IntPtr.Zero);
        }

        /// <summary>
        /// Returns true whatever the native call reports. The list is built exactly as in
        /// GetDisabledItemsList, so "x;y;" yields [x, y] and each item is logged.
        /// </summary>
        public static bool GetItemDataList(string menuID, out List<string> vDataList)
        {
            if (!SettingsPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new UnauthorizedAccessException("Required permission was not declared");
            }
            StringBuilder ret = new StringBuilder(512);
            Interop.SettingsAPI.CSharpGetItemDataList(menuID, ret);

            string itemsText = ret.ToString();
            string[] items = itemsText.Split(';');
            int iListItemCount = items.Length;
            Console.WriteLine(iListItemCount);
            List<string> listItemsList = new List<string>();
            // Exclude last value from the list
            for (int iListItemCounter = 0; iListItemCounter < (iListItemCount - 1); iListItemCounter++)
            {
                Log.Info(logTag, "GetItemDataList,item : " + items[iListItemCounter]);
                listItemsList.Add(items[iListItemCounter]);
            }
            vDataList = listItemsList;
            return true;
        }

        /// <summary>
        /// Asks whether one value in the item's data list is enabled. The native result and the
        /// state come back separately, and only the result is logged.
        /// </summary>
        public static bool GetItemDataListEnable(string menuID, string value, out bool bEnable)
        {
            if (!SettingsPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new UnauthorizedAccessException("Required permission was not declared");
            }
            bool tempBool = false;
            bool res = Interop.SettingsAPI.CSharpGetItemDataListEnable(menuID, value, out tempBool);
            Log.Info(logTag, "MenuID" + menuID + "value" + value + "GetItemDataListEnable : " + res);
            bEnable = tempBool;
            return res;
        }

        public static bool GetItemDataListVisible(string menuID, string value, out bool bVisible)
        {
            if (!SettingsPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new UnauthorizedAccessException("Required permission was not declared");
            }
            bool tempBool = false;
            bool res = Interop.SettingsAPI.CSharpGetItemDataListVisible(menuID, value, out tempBool);
            Log.Info(logTag, "MenuID" + menuID + "value" + value + "GetItemDataListVisible : " + res);
            bVisible = tempBool;
            return res;
        }

        /// <summary>
        /// Returns the native success flag and logs the ID and value after the call, whether it
        /// succeeded or not.
        /// </summary>
        public static bool SetItemValue(string menuID, string value)
        {
            if (!SettingsPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new UnauthorizedAccessException("Required permission was not declared");
            }
            bool res = Interop.SettingsAPI.CSharpSetItemValue(menuID, value);
            Log.Info(logTag, "MenuID" + menuID + "value" + value + "SetItemValue");
            return res;
        }

        public static bool GetItemValue(string menuID, out string valueName, out string value)
        {
            if (!SettingsPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new UnauthorizedAccessException("Required permission was not declared");
            }
            string sValueName;
            string sValue;
            // Both out strings are marshaled from native strings into managed strings before being
            // copied to the caller's out parameters.
            bool res = Interop.SettingsAPI.CSharpGetItemValue(menuID, out sValueName, out sValue);
            Log.Info(logTag, "MenuID" + menuID + "name: " + sValueName + " value:" + sValue);
            valueName = sValueName;
            value = sValue;
            return res;
        }

        /// <summary>
        /// Each ';'-separated entry is split on ':' into a key and a value, so "k1:v1;k2:v2;" gives
        /// {k1: v1, k2: v2}. An entry without ':' throws IndexOutOfRangeException, and a repeated
        /// key throws ArgumentException from Dictionary.Add. Text after a second ':' in an entry is
        /// dropped. Returns true whatever the native call reports.
        /// </summary>
        public static bool GetItemPath(string menuID, out Dictionary<string, string> pathDictionary)
        {
            if (!SettingsPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new UnauthorizedAccessException("Required permission was not declared");
            }
            StringBuilder ret = new StringBuilder(512);
            Interop.SettingsAPI.CSharpGetItemPath(menuID, ret);

            string itemsText = ret.ToString();
            string[] items = itemsText.Split(';');
            int iItemCount = items.Length;
            Console.WriteLine(iItemCount);
            Dictionary<string, string> itemPathList = new Dictionary<string, string>();
            // Exclude last value from the list
            for (int iItemCounter = 0; iItemCounter < (iItemCount - 1); iItemCounter++)
            {
                Log.Info(logTag, "GetItemPath,item : " + items[iItemCounter]);
                string[] kvp = items[iItemCounter].Split(':');
                itemPathList.Add(kvp[0], kvp[1]);
            }
            pathDictionary = itemPathList;
            return true;
        }

        /// <summary>
        /// The whole buffer text becomes subitemId without any splitting. Returns true whatever the
        /// native call reports.
        /// </summary>
        public static bool GetFirstVisibleSubItemByParentId(string menuID, out string subitemId)
        {
            if (!SettingsPrivilegeCheckUtil.IsAllowedStatic())
            {
                throw new UnauthorizedAccessException("Required permission was not declared");
            }
            StringBuilder ret = new StringBuilder(512);
            Interop.SettingsAPI.CSharpGetFirstVisibleSubItemByParentId(menuID, ret);
            subitemId = ret.ToString();
            Log.Info(logTag, "GetFirstVisibleSubItemByParentId,subitemId : " + subitemId);
            return true;
        }
    }
}
