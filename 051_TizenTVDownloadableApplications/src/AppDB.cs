/*
 * Wraps a native app database library behind a managed class, so privileged callers can query and
 * update installed downloadable apps and watch reset, sync and boot states. The constructor checks
 * the platform privilege once and caches the result in AllowUse. Every public method checks that
 * flag first and throws before any native call when it is false. Each native call returns an int
 * in which 0 means success. Most wrappers turn a nonzero result into a DownLoadableAppException,
 * while the four Check methods return false instead. Native buffers are copied into managed
 * objects and then released with Interop.Libc.Free, and change callbacks are routed through the
 * shared Bridge object.
 */
using System;
using Tizen;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Tizen.TV.Application.Utility;
using Tizen.Applications;

namespace Tizen.TV.DownloadableApplications
{
    /// <summary>
    /// APIs to manage DownloadableApp in WASDB
    /// </summary>
    public class AppDB
    {
        /// <summary>
        /// Log tag passed to every Log.Info and Log.Error call in this class, so all of its
        /// messages can be filtered under one name.
        /// </summary>
        private const string Tag = "DownloadableApplications";

        /// <summary>
        /// Bridge object taken from Bridge.Instance in the constructor. The register and unregister
        /// methods store or remove managed delegates in it and hand its handler fields to the
        /// native layer.
        /// </summary>
        private Bridge bridge;

        /// <summary>
        /// Cached result of the privilege check. It is assigned only in the constructor, so a new
        /// AppDB must be created to see a change in the app's granted privileges.
        /// </summary>
        private bool AllowUse = false;

        /// <summary>
        /// It is an indicator of factory reset type.
        /// </summary>
        public enum FactoryResetType : uint
        {
            /// <summary>
            /// Don't the factory reset.
            /// </summary>
            None = 0,
            /// <summary>
            /// Smart Hub will be factory reset.
            /// </summary>
            FactoryReset = 1,
            /// <summary>
            /// The apps will be build-in and pre-installed app
            /// </summary>
            ServiceReset = 2
        }

        /// <summary>
        /// It indicates the time status for synchronizing the third-party apps.
        /// </summary>
        public enum AppsyncStartStatus : uint
        {
            /// <summary>
            /// Third-party App sync was not started.
            /// </summary>
            AppsyncNotStart = 0,
            /// <summary>
            /// Third-party App sync was started.
            /// </summary>
            AppsyncStart = 1,
            /// <summary>
            /// Third-party App sync was completed.
            /// </summary>
            AppsyncCompleted = 2
        }

        /// <summary>
        /// It is an indicator of building-in App sync type.
        /// </summary>
        public enum SmarthubResetStatus : uint
        {
            /// <summary>
            /// The building-in App sync was started.
            /// </summary>
            SmarthubResetStart = 0,
            /// <summary>
            /// The building-in App sync was completed.
            /// </summary>
            SmarthubResetComplete = 1
        }

        /// <summary>
        /// It indicates the steps at the time of boot.
        /// </summary>
        public enum BootStatus : uint
        {
            /// <summary>
            /// To initialize at the time of boot.
            /// </summary>
            BootInit = 0,
            /// <summary>
            /// The building-in apps was started synchronizing during smart hub booting.
            /// </summary>
            BootPreinstallStart = 1,
            /// <summary>
            /// The building-in apps was completed the smart hub booting.
            /// </summary>
            BootPreinstallComplete = 2,
            /// <summary>
            /// The third-party apps was started the smart hub booting.
            /// </summary>
            BootAppsyncStart = 3,
            /// <summary>
            /// The third-party apps was completed the smart hub booting.
            /// </summary>
            BootAppsyncComplete = 4,
            /// <summary>
            /// The icon was started to receive from the content provider.
            /// </summary>
            BootIconUpdateStart = 5,
            /// <summary>
            /// The icon was completed to receive from the content provider.
            /// </summary>
            BootIconUpdateComplete = 6,
            /// <summary>
            /// The auto update was started to connect the remote store.
            /// </summary>
            BootAutoUpdateStart = 7,
            /// <summary>
            /// The auto upate was completed to connect the remote store.
            /// </summary>
            BootAutoUpdateComplete = 8,
        }

        /// <summary>
        /// Builds the instance without touching the database. No native database call is made until
        /// a public method is invoked.
        /// </summary>
        public AppDB()
        {
            // The check runs once per instance and does not throw. A caller without the privilege
            // still gets an object, but every public method on it then throws
            // DownLoadableAppException.
            AllowUse = PrivilegeUtil.IsAllowedStatic("http://developer.quavilor.com/privilege/was.platform");
            // The constructor does not create the bridge, so all AppDB instances use whatever
            // single object Bridge.Instance returns, including any callbacks already stored in it.
            bridge = Bridge.Instance;
        }

        /// <summary>
        /// Get App database sync status.
        /// </summary>
        /// <param name="SyncState"> sync state</param>
        /// <exception cref="DownLoadableAppException">There is no information about app sync status</exception>
        public void GetDBSyncStatus(out WASDBSyncState SyncState)
        {
            // The privilege gate comes before logging and before the native call, so an
            // unprivileged caller causes no native traffic at all.
            if (!AllowUse)
            {
                throw new DownLoadableAppException("Only allowed for platform level privileged app");
            }
            Log.Info(Tag, string.Format("Have privilege"));

            // Native sync-state enum that the library fills in. It is read only when the call
            // returns 0.
            Interop.WASDBAPI.was_tv_sync_status_e outstate;
            int ret = Interop.WASDBAPI.WASGetTVSyncStatus(out outstate);
            // On failure the out parameter is set to SETUP_UNKNOWN before the throw, because C#
            // requires out parameters to be assigned on every path. Callers that catch the
            // exception still see that value only if they pass a variable they keep.
            if (ret != 0)
            {
                SyncState = WASDBSyncState.SETUP_UNKNOWN;
                Log.Info(Tag, string.Format("No sync state in WASDB, res {0}", ret));
                throw new DownLoadableAppException("No sync state in WASDB, ret is " + ret.ToString());
            }

            // Plain numeric cast from the native enum to WASDBSyncState. It works only while both
            // enums use the same numbers, and an unmatched number passes through as an unnamed
            // enum value.
            SyncState = (WASDBSyncState)outstate;
            Log.Info(Tag, string.Format("SyncState = {0} ", SyncState));
        }


        /// <summary>
        /// Get specified app rating information.
        /// </summary>
        /// <param name="storeid">the app id information</param>
        /// <param name="apprating">the app rating information</param>
        /// <exception cref="DownLoadableAppException">There is no information about app rating</exception>
        public void GetAppRating(string storeid, out int apprating)
        {
            // Same privilege gate as the other public methods. It throws before apprating is
            // assigned, and that is allowed because a throw leaves the out parameter unread.
            if (!AllowUse)
            {
                throw new DownLoadableAppException("Only allowed for platform level privileged app");
            }
            // The native call writes the rating straight into the caller's out parameter. The
            // storeid is passed as it is, with no managed check for null or empty.
            int ret = Interop.WASDBAPI.WASGetAppRating(storeid, out apprating);
            if (ret != 0)
            {
                // On a nonzero result the rating is overwritten with -1. This covers whatever
                // partial value the native side wrote, and the exception follows.
                apprating = -1;
                Log.Info(Tag, string.Format("{0} is not in WASDB, res {1}", storeid, ret));
                throw new DownLoadableAppException(storeid + " this app is not in WASDB, ret is " + ret.ToString());
            }

            Log.Info(Tag, string.Format("StoreId = {0} AppRating = {1} ", storeid, apprating));
        }

        /// <summary>
        /// Set app rating of specified app.
        /// </summary>
        /// <param name="storeid">the app id information</param>
        /// <param name="appRating">the app rating information to be set</param>
        /// <exception cref="DownLoadableAppException">Set app rating fail,may not in WASDB</exception>
        public void SetAppRating(string storeid, int appRating)
        {
            // Privilege gate. No check is made on the range of appRating here, so any int reaches
            // the native setter.
            if (!AllowUse)
            {
                throw new DownLoadableAppException("Only allowed for platform level privileged app");
            }

            // Result 0 means the rating was stored. Any other value is treated as failure, for
            // example when the store id is not in the database.
            int ret = Interop.WASDBAPI.WASSetAppRating(storeid, appRating);
            if (ret != 0)
            {
                Log.Error(Tag, string.Format("{0} set app rating fail, res {1}", storeid, ret));
                throw new DownLoadableAppException(storeid + " set app rating fail, ret is " + ret.ToString());
            }

            // The success log echoes the value that was requested, not a value read back from the
            // database.
            Log.Info(Tag, string.Format("StoreId = {0} AppRating = {1} ", storeid, appRating));

        }

        /// <summary>
        /// Get emanual store Id.
        /// </summary>
        /// <param name="storeid">the app id information</param>
        /// <exception cref="DownLoadableAppException">no emanual app is instllaed</exception>
        public void GetEmanualId(out string storeid)
        {
            // Privilege gate, applied before the out string is assigned.
            if (!AllowUse)
            {
                throw new DownLoadableAppException("Only allowed for platform level privileged app");
            }
            int ret;
            // The native side hands back a pointer to a string buffer that this method must
            // release after copying it.
            ret = Interop.WASDBAPI.WASGetEmanualID(out IntPtr outval);
            if (ret != 0)
            {
                // storeid is set to string.Empty before the throw to satisfy the out-parameter
                // rule. outval is not freed on this path.
                storeid = string.Empty;
                Log.Error(Tag, string.Format("Emanual is not installed in WASDB, res {0}", ret));
                throw new DownLoadableAppException("Emanual is not installed in WASDB, ret is " + ret.ToString());
            }
            // The text is copied into a managed string before the buffer is freed below, so this
            // order must be kept. If the library returns 0 with a null pointer, PtrToStringAuto
            // returns null and storeid is null.
            storeid = Marshal.PtrToStringAuto(outval);
            // A null pointer is skipped so that Free is only called on a buffer the native call
            // actually returned.
            if (outval != IntPtr.Zero)
            {
                Interop.Libc.Free(outval);
            }
            Log.Info(Tag, string.Format("GetEmanualId: {0}", storeid));
        }

        /// <summary>
        /// Marshal AppInfoData structure array to DownloadableApp list
        /// </summary>
        private List<DownloadableApp> MarshalAppInfoStructArrayToList(IntPtr app_list, int listCount)
        {
            // Converts a contiguous native array of AppInfoData records into DownloadableApp
            // objects. GetAppList, GetAllAppList and GetRecentlyUsedAppList share it. The result
            // is an empty list when listCount is 0 or negative.
            List<DownloadableApp> MarshalList = new List<DownloadableApp>();
            // The managed size of one record sets the step between elements. This assumes the
            // native array is laid out with exactly Marshal.SizeOf<AppInfoData>() bytes per
            // element.
            long structSize = Marshal.SizeOf<Interop.AppInfoData>();
            Log.Info(Tag, string.Format("size {0} listCount {1}", structSize, listCount));
            // Reads records in order. For example, with listCount 3 and a struct size S, it reads
            // at base, base+S and base+2S. Only this method's own copy of the pointer moves, so
            // the caller's base pointer is left unchanged for the later Free.
            for (int i = 0; i < listCount; i++)
            {
                // The pointer can only be zero here if the library returned a null base. Adding a
                // struct size to a non-null address does not produce zero in practice.
                if (IntPtr.Zero != app_list)
                {
                    // PtrToStructure copies the record's fields into a managed struct, and
                    // DownloadableApp is built from that copy.
                    Interop.AppInfoData data = Marshal.PtrToStructure<Interop.AppInfoData>(app_list);
                    MarshalList.Add(new DownloadableApp(data));
                    //jump to next node
                    app_list = new IntPtr(app_list.ToInt64() + structSize);
                }
                else
                {
                    // A null base with a positive count is logged and the loop stops, so the
                    // caller gets an empty list instead of an access through a null pointer.
                    Log.Error(Tag, "app_list is NULL,db list count " + listCount.ToString());
                    break;
                }
            }
            // The returned list holds managed copies only. The native block can be freed right
            // after this returns without affecting the list.
            return MarshalList;
        }

        /// <summary>
        /// Get DownloadableApp List.
        /// </summary>
        /// <param name="Feature">the APP featured filter used to discriminate</param>
        /// <param name="ViewMode">the view mode filter used to discriminate</param>
        /// <returns> the list of the DownloadableApp</returns>
        /// <exception cref="DownLoadableAppException">no app is instllaed</exception>
        public List<DownloadableApp> GetAppList(APPFeature Feature = APPFeature.FEATURED_ALL, APPViewMode ViewMode = APPViewMode.CUSTOM)
        {
            // Privilege gate before the filter is built or any native memory is requested.
            if (!AllowUse)
            {
                throw new DownLoadableAppException("Only allowed for platform level privileged app");
            }
            int outnum = 0;
            int i = 0;
            int ret = 0;
            // Filter struct passed by value to the native query. Only app_featured comes from the
            // caller's arguments.
            Interop.WASDBAPI.was_app_filter_s app_filter = new Interop.WASDBAPI.was_app_filter_s();
            // APPFeature is cast to int, so its numbers must match what the native filter expects.
            // The default FEATURED_ALL is used when the caller omits the argument.
            app_filter.app_featured = (int)Feature;
            // is_premium_game and app_type are both set to the fixed value 65535 on every call.
            // Callers cannot change these two filter fields through this method.
            app_filter.is_premium_game = 65535;
            app_filter.app_type = 65535;
            // The two launch options are always passed as 0. Like the two filter fields above,
            // they are not exposed to callers.
            int launch_option1 = 0;
            int launch_option2 = 0;
            // APPViewMode is cast straight to the native view-mode enum, with CUSTOM as the
            // default. Both enums must use the same numbering.
            Interop.WASDBAPI.was_app_viewmode_e x = (Interop.WASDBAPI.was_app_viewmode_e)ViewMode;
            IntPtr app_list;
            // On success the library returns a pointer to a contiguous record array and its
            // element count in outnum. The method then owns that block and must free it.
            ret = Interop.WASDBAPI.WASGetAppList(app_filter, x, launch_option1, launch_option2, out app_list, out outnum);
            if (ret != 0)
            {
                Log.Error(Tag, string.Format("NO app is installed in WASDB, res {0}", ret));
                throw new DownLoadableAppException("NO app is installed in WASDB, ret is " + ret.ToString());
            }
            // The base address is saved so the whole native block can be released after
            // marshalling.
            IntPtr visitptr = app_list;
            // Copies outnum records into managed objects. If the pointer is null, the list comes
            // back empty while the method still continues to the free check.
            List<DownloadableApp> allAppsList = MarshalAppInfoStructArrayToList(app_list, outnum);

            Log.Info(Tag, allAppsList.Count.ToString());
            // Diagnostic loop only. It logs every field of each app in two messages and does not
            // change the list.
            for (i = 0; i < allAppsList.Count; i++)
            {
                // First log message, covering identity, path, icon, type and state fields.
                Log.Info(Tag, string.Format("StoreId={0}, AppId={1}, Title={2}, Version={3}, IsLocked={4}, InstalledPath={5}\r\n" +
                             "IconPath={6}, AppsPanelIconPath={7}, InstallDate={8}, PackageName={9}, WidgetCategory={10}, Runtitle={11}, Type={12}, IconColorPick={13},\r\n" +
                             "TitleFontColorPick={14},FirstscreenIconPath={15}, Gamepad={16}, FirstscreenIconDir={17}, Size={18}, UseCount={19}, AppIndex={20}, Featured={21},\r\n" +
                             "AppType={22},InstallState={23}, IsHidden={24}", allAppsList[i].StoreId, allAppsList[i].AppId, allAppsList[i].Title, allAppsList[i].Version,
                             allAppsList[i].IsLocked, allAppsList[i].InstalledPath, allAppsList[i].IconPath, allAppsList[i].AppsPanelIconPath, allAppsList[i].InstallDate,
                             allAppsList[i].PackageName, allAppsList[i].WidgetCategory, allAppsList[i].Runtitle, allAppsList[i].Type, allAppsList[i].IconColorPick,
                             allAppsList[i].TitleFontColorPick, allAppsList[i].FirstscreenIconPath, allAppsList[i].Gamepad, allAppsList[i].FirstscreenIconDir, allAppsList[i].Size,
                             allAppsList[i].UseCount, allAppsList[i].AppIndex, allAppsList[i].Featured, allAppsList[i].AppType, allAppsList[i].InstallState, allAppsList[i].IsHidden));
                // Second log message, covering capability and launch flags. It repeats StoreId so
                // the two messages for one app can be matched up in the log.
                Log.Info(Tag, string.Format("StoreId={0},IsSupportVoice={1}, IsSupportGesture={2}, IsNetwork={3}, IsRemovable={4}, IsDisplay={5},\r\n" +
                             "IsMultiScreen={6},Rating={7}, IsPremiumGame={8}, IsNeedLogin={9}, IsNeedUpdate={10}, InstalledSourceType={11}, IsUpdated={12}, IsTicker={13},\r\n" +
                             "IsMultiScreen2={14},IsMultiTasking={15}, IsUSBApp={16}, IsAgeAuth={17}, AgeLimit={18}, IsNeedUninstall={19}, AmbientScreenSupport={20},\r\n" +
                             "IsIconMultilangSupport={21}, AmbientIconPath={22}, LaunchType={23}, HbbTV={24}, NativeID={25}, WaitingScreenType={26}, LaunchUserData={27},\r\n" +
                             "IsTransparentSupport={28}, IsPartialOverlaySupport={29}, IsWebsdiSupport={30}, IsDiskCache={31}, IsForceLaunchSupport={32},ContentID = {33}", allAppsList[i].StoreId,
                             allAppsList[i].IsSupportVoice, allAppsList[i].IsSupportGesture, allAppsList[i].IsNetwork, allAppsList[i].IsRemovable, allAppsList[i].IsDisplay,
                             allAppsList[i].IsMultiScreen, allAppsList[i].Rating, allAppsList[i].IsPremiumGame, allAppsList[i].IsNeedLogin, allAppsList[i].IsNeedUpdate,
                             allAppsList[i].InstalledSourceType, allAppsList[i].IsUpdated, allAppsList[i].IsTicker, allAppsList[i].IsMultiScreen2, allAppsList[i].IsMultiTasking,
                             allAppsList[i].IsUSBApp, allAppsList[i].IsAgeAuth, allAppsList[i].AgeLimit,
                             allAppsList[i].IsNeedUninstall, allAppsList[i].AmbientScreenSupport,
                             allAppsList[i].IsIconMultilangSupport, allAppsList[i].AmbientIconPath, allAppsList[i].LaunchType,
                             allAppsList[i].HbbTV, allAppsList[i].NativeID, allAppsList[i].WaitingScreenType,allAppsList[i].LaunchUserData,
                             allAppsList[i].IsTransparentSupport, allAppsList[i].IsPartialOverlaySupport,
                             allAppsList[i].IsWebsdiSupport, allAppsList[i].IsDiskCache, allAppsList[i].IsForceLaunchSupport,allAppsList[i].ContentID));
            }
            // The block is freed only after all records have been copied. Freeing it before the
            // marshal call would leave PtrToStructure reading released memory.
            if (visitptr != IntPtr.Zero)
            {
                Interop.Libc.Free(visitptr);
            }
            // The list returned is independent of the freed native block.
            return allAppsList;
        }



        /// <summary>
        /// Get DownloadableApp List including hidden apps.
        /// </summary>
        /// <returns> the list of the DownloadableApp</returns>
        /// <exception cref="DownLoadableAppException">no app is instllaed</exception>
        public List<DownloadableApp> GetAllAppList()
        {
            // Privilege gate. Unlike GetAppList, this method takes no filter or view mode
            // arguments.
            if (!AllowUse)
            {
                throw new DownLoadableAppException("Only allowed for platform level privileged app");
            }
            IntPtr app_list;

            int listCount = 0;
            // Native call for the full app list, hidden apps included, as the summary states. It
            // returns a record array and its count in the same format that GetAppList uses.
            int ret = Interop.WASDBAPI.WASGetAllAppList(out app_list, out listCount);
            if (ret != 0)
            {
                Log.Error(Tag, string.Format("NO app is installed in WASDB, res {0}", ret));
                throw new DownLoadableAppException("NO app is installed in WASDB, ret is " + ret.ToString());
            }
            // Base pointer kept for the single Free after marshalling.
            IntPtr visitptr = app_list;
            // Shares the same marshalling helper, so a zero count or null pointer gives an empty
            // list, not an exception.
            List<DownloadableApp> allAppsList = MarshalAppInfoStructArrayToList(app_list, listCount);

            Log.Info(Tag, allAppsList.Count.ToString());
            // Logs only the first group of fields for each app, not the capability group that
            // GetAppList also writes.
            for (int i = 0; i < allAppsList.Count; i++)
            {
                Log.Info(Tag, string.Format("StoreId={0}, AppId={1}, Title={2}, Version={3}, IsLocked={4}, InstalledPath={5}\r\n" +
                             "IconPath={6}, AppsPanelIconPath={7}, InstallDate={8}, PackageName={9}, WidgetCategory={10}, Runtitle={11}, Type={12}, IconColorPick={13},\r\n" +
                             "TitleFontColorPick={14},FirstscreenIconPath={15}, Gamepad={16}, FirstscreenIconDir={17}, Size={18}, UseCount={19}, AppIndex={20}, Featured={21},\r\n" +
                             "AppType={22},InstallState={23}, IsHidden={24}", allAppsList[i].StoreId, allAppsList[i].AppId, allAppsList[i].Title, allAppsList[i].Version,
                             allAppsList[i].IsLocked, allAppsList[i].InstalledPath, allAppsList[i].IconPath, allAppsList[i].AppsPanelIconPath, allAppsList[i].InstallDate,
                             allAppsList[i].PackageName, allAppsList[i].WidgetCategory, allAppsList[i].Runtitle, allAppsList[i].Type, allAppsList[i].IconColorPick,
                             allAppsList[i].TitleFontColorPick, allAppsList[i].FirstscreenIconPath, allAppsList[i].Gamepad, allAppsList[i].FirstscreenIconDir, allAppsList[i].Size,
                             allAppsList[i].UseCount, allAppsList[i].AppIndex, allAppsList[i].Featured, allAppsList[i].AppType, allAppsList[i].InstallState, allAppsList[i].IsHidden));
            }
            // Releases the native array once, after the managed copies exist.
            if (visitptr != IntPtr.Zero)
            {
                Interop.Libc.Free(visitptr);
            }
            return allAppsList;
        }


        /// <summary>
        /// Get app id of specified store id.
        /// </summary>
        /// <param name="storeid">the Store id</param>
        /// <returns> the specified app id</returns>
        /// <exception cref="DownLoadableAppException">no specified app</exception>
        public string GetAppId(string storeid)
        {
            // This gate repeats the one inside GetDownloadableApp, so an unprivileged caller is
            // stopped here before the lookup.
            if (!AllowUse)
            {
                throw new DownLoadableAppException("Only allowed for platform level privileged app");
            }
            // Delegates the lookup. Any DownLoadableAppException for an unknown store id
            // propagates unchanged to the caller.
            DownloadableApp tempApp = GetDownloadableApp(storeid);
            Log.Info(Tag, string.Format("storeId {0} AppId {1}", storeid, tempApp.AppId));

            // Returns only AppId from the full record that was fetched.
            return tempApp.AppId;
        }

        /// <summary>
        /// Get a single DownloadableApp contained in the AppDB.
        /// </summary>
        /// <param name="id">the Store id</param>
        /// <returns>DownloadableApp</returns>
        /// <exception cref="DownLoadableAppException">no specified app</exception>
        public DownloadableApp GetDownloadableApp(string id)
        {
            // Privilege gate for the single-record lookup, which GetAppId also uses.
            if (!AllowUse)
            {
                throw new DownLoadableAppException("Only allowed for platform level privileged app");
            }
            Interop.AppInfoData data;
            // The record is returned by value through the out struct, so no native pointer is
            // handed back and nothing needs to be freed here.
            int ret = Interop.WASDBAPI.WASGetAppInfo(id, out data);

            if (ret != 0)
            {
                Log.Info(Tag, string.Format("{0} dose not exist in WASDB, res {1}", id, ret));
                throw new DownLoadableAppException(id + " this app dose not exist in WASDB, ret is " + ret.ToString());
            }
            // Wraps the copied struct. Nothing in the returned object refers to native memory
            // owned by this call.
            return new DownloadableApp(data);
        }

        /// <summary>
        /// Get the app id of specificied runtitle.
        /// </summary>
        /// <param name="runtitle">app runtitle information</param>
        /// <param name="storeid">app storeId information</param>
        /// <exception cref="DownLoadableAppException">no specified app</exception>
        public void GetStoreIdByRuntitle(string runtitle, out string storeid)
        {
            // Privilege gate before the lookup of a store id by run title.
            if (!AllowUse)
            {
                throw new DownLoadableAppException("Only allowed for platform level privileged app");
            }
            Log.Info(Tag, "GetStoreIdByRuntitle in");
            // Here the interop layer marshals the out string directly, so no pointer or Free step
            // is needed, unlike GetEmanualId.
            int ret = Interop.WASDBAPI.WASGetAppidByRuntitle(runtitle, out storeid);
            if (ret != 0)
            {
                // Assigns an empty store id on failure to meet the out-parameter rule before
                // throwing.
                storeid = string.Empty;
                Log.Info(Tag, string.Format("runtitle: {0} dose not exist in WASDB res {1}", runtitle, ret));
                throw new DownLoadableAppException(runtitle + " this app dose not exist in WASDB, ret is " + ret.ToString());
            }
            Log.Info(Tag, string.Format("runtitle: {0} storeid {1}", runtitle, storeid));
        }

        /// <summary>
        /// Set app lock mode.
        /// </summary>
        /// <param name="storeid">the app store id</param>
        /// <param name="isLock">app lock mode</param>
        /// <exception cref="DownLoadableAppException">set app lock fail</exception>
        public void SetAppLock(string storeid, AppLock isLock)
        {
            // Privilege gate, checked before the lock request is logged.
            if (!AllowUse)
            {
                throw new DownLoadableAppException("Only allowed for platform level privileged app");
            }
            Log.Info(Tag, string.Format("SetAppLock in {0} setlock {1}", storeid, isLock));

            // AppLock is passed as its int value, so the native side receives the enum's
            // underlying number.
            int ret = Interop.WASDBAPI.WASSetAppLock(storeid, (int)isLock);
            if (ret != 0)
            {
                Log.Error(Tag, string.Format("{0} set app lock fail , res {1}", storeid, ret));
                throw new DownLoadableAppException(storeid + " set app lock fail, ret is " + ret.ToString());
            }
            Log.Info(Tag, string.Format("SetAppLock out {0} setlock {1}", storeid, isLock));
        }

        /// <summary>
        /// Get recently DownloadableApp List.
        /// </summary>
        /// <param name="count">the number of returned recently used apps</param>
        /// <returns> the list of the DownloadableApp</returns>
        /// <exception cref="DownLoadableAppException">no app is instllaed</exception>
        public List<DownloadableApp> GetRecentlyUsedAppList(int count)
        {
            // Privilege gate. count is passed to the native call without any managed range check.
            if (!AllowUse)
            {
                throw new DownLoadableAppException("Only allowed for platform level privileged app");
            }
            int realCount = 0;
            IntPtr app_list;

            // count is the number of apps requested. realCount is the number actually returned,
            // which can be lower when fewer apps have been used.
            int ret = Interop.WASDBAPI.WASGetRecentlyUsedAppList(count, out app_list, out realCount);
            if (ret != 0)
            {
                Log.Error(Tag, string.Format("NO app is launched recently in WASDB, res {0}", ret));
                throw new DownLoadableAppException("NO app is launched recently in WASDB, ret is " + ret.ToString());
            }
            IntPtr visitptr = app_list;
            // The list length follows realCount, not the requested count.
            List<DownloadableApp> appList = MarshalAppInfoStructArrayToList(app_list, realCount);
            Log.Info(Tag, appList.Count.ToString());
            // Logs both field groups for each app, in the same format as GetAppList.
            for (int i = 0; i < appList.Count; i++)
            {
                Log.Info(Tag, string.Format("StoreId={0}, AppId={1}, Title={2}, Version={3}, IsLocked={4}, InstalledPath={5}\r\n" +
                             "IconPath={6}, AppsPanelIconPath={7}, InstallDate={8}, PackageName={9}, WidgetCategory={10}, Runtitle={11}, Type={12}, IconColorPick={13},\r\n" +
                             "TitleFontColorPick={14},FirstscreenIconPath={15}, Gamepad={16}, FirstscreenIconDir={17}, Size={18}, UseCount={19}, AppIndex={20}, Featured={21},\r\n" +
                             "AppType={22},InstallState={23}, IsHidden={24}", appList[i].StoreId, appList[i].AppId, appList[i].Title, appList[i].Version,
                             appList[i].IsLocked, appList[i].InstalledPath, appList[i].IconPath, appList[i].AppsPanelIconPath, appList[i].InstallDate,
                             appList[i].PackageName, appList[i].WidgetCategory, appList[i].Runtitle, appList[i].Type, appList[i].IconColorPick,
                             appList[i].TitleFontColorPick, appList[i].FirstscreenIconPath, appList[i].Gamepad, appList[i].FirstscreenIconDir, appList[i].Size,
                             appList[i].UseCount, appList[i].AppIndex, appList[i].Featured, appList[i].AppType, appList[i].InstallState, appList[i].IsHidden));
                Log.Info(Tag, string.Format("StoreId={0},IsSupportVoice={1}, IsSupportGesture={2}, IsNetwork={3}, IsRemovable={4}, IsDisplay={5},\r\n" +
                             "IsMultiScreen={6},Rating={7}, IsPremiumGame={8}, IsNeedLogin={9}, IsNeedUpdate={10}, InstalledSourceType={11}, IsUpdated={12}, IsTicker={13},\r\n" +
                             "IsMultiScreen2={14},IsMultiTasking={15}, IsUSBApp={16}, IsAgeAuth={17}, AgeLimit={18}, IsNeedUninstall={19}, AmbientScreenSupport={20},\r\n" +
                             "IsIconMultilangSupport={21}, AmbientIconPath={22}, LaunchType={23}, HbbTV={24}, NativeID={25}, WaitingScreenType={26}, LaunchUserData={27},\r\n" +
                             "IsTransparentSupport={28}, IsPartialOverlaySupport={29}, IsWebsdiSupport={30}, IsDiskCache={31}, IsForceLaunchSupport={32},ContentID = {33}", appList[i].StoreId,
                             appList[i].IsSupportVoice, appList[i].IsSupportGesture, appList[i].IsNetwork, appList[i].IsRemovable, appList[i].IsDisplay,
                             appList[i].IsMultiScreen, appList[i].Rating, appList[i].IsPremiumGame, appList[i].IsNeedLogin, appList[i].IsNeedUpdate,
                             appList[i].InstalledSourceType, appList[i].IsUpdated, appList[i].IsTicker, appList[i].IsMultiScreen2, appList[i].IsMultiTasking,
                             appList[i].IsUSBApp, appList[i].IsAgeAuth, appList[i].AgeLimit,
                             appList[i].IsNeedUninstall, appList[i].AmbientScreenSupport,
                             appList[i].IsIconMultilangSupport, appList[i].AmbientIconPath, appList[i].LaunchType,
                             appList[i].HbbTV, appList[i].NativeID, appList[i].WaitingScreenType,appList[i].LaunchUserData,
                             appList[i].IsTransparentSupport, appList[i].IsPartialOverlaySupport,
                             appList[i].IsWebsdiSupport, appList[i].IsDiskCache, appList[i].IsForceLaunchSupport,appList[i].ContentID));
            }

            // Frees the native array after copying. A null pointer, for example when nothing was
            // returned, skips the Free.
            if (visitptr != IntPtr.Zero)
            {
                Interop.Libc.Free(visitptr);
            }
            return appList;
        }

        /// <summary>
        /// Return whether the specified app is ISP app or not.
        /// </summary>
        /// <param name="storeid">the specified app</param>
        /// <returns>check result</returns>
        public bool CheckAppIsISP(string storeid)
        {
            // Privilege gate. This is the only way this method throws, because a native failure
            // gives false instead.
            if (!AllowUse)
            {
                throw new DownLoadableAppException("Only allowed for platform level privileged app");
            }
            // Result defaults to true and is cleared on any nonzero native result. Only 0 means
            // the app is an ISP app.
            var res = true;
            Log.Info(Tag, string.Format("CheckAppIsISP in storeid {0} ", storeid));
            // The native function returns a status code, not a boolean. Any nonzero value,
            // including error codes such as an unknown store id, maps to false.
            int ret = Interop.WASDBAPI.WASIsISPApp(storeid);
            if (ret != 0)
            {
                Log.Info(Tag, string.Format("{0} is not isp app, res {1}", storeid, ret));
                res = false;
            }
            Log.Info(Tag, string.Format("CheckAppIsISP out storeid {0} is {1} ", storeid, res));
            return res;
        }

        /// <summary>
        /// Return whether the specified app is hybrid app or not.
        /// </summary>
        /// <param name="storeid">the specified app</param>
        /// <returns>check result</returns>
        public bool CheckAppIsHybrid(string storeid)
        {
            if (!AllowUse)
            {
                throw new DownLoadableAppException("Only allowed for platform level privileged app");
            }
            // Same mapping as CheckAppIsISP: 0 gives true and any other code gives false, so a
            // missing app reads as not hybrid.
            var res = true;
            Log.Info(Tag, string.Format("CheckAppIsHybrid in storeid {0} ", storeid));
            // A lookup error and a genuine "not hybrid" answer both come back as nonzero and
            // cannot be told apart from the return value.
            int ret = Interop.WASDBAPI.WASIsHybridApp(storeid);
            if (ret != 0)
            {
                Log.Info(Tag, string.Format("{0} is not hybrid app, res {1}", storeid, ret));
                res = false;
            }
            Log.Info(Tag, string.Format("CheckAppIsHybrid out storeid {0} is {1} ", storeid, res));
            return res;
        }

        /// <summary>
        /// Return whether the specified app is installing or not.
        /// </summary>
        /// <param name="storeid">the specified app</param>
        /// <returns>check result</returns>
        public bool CheckAppIsInstalling(string storeid)
        {
            if (!AllowUse)
            {
                throw new DownLoadableAppException("Only allowed for platform level privileged app");
            }
            // Starts at true and falls to false on any nonzero code, so an unknown store id
            // reports that the app is not installing.
            var res = true;
            Log.Info(Tag, string.Format("CheckAppIsInstalling in storeid {0} ", storeid));
            // The native status code is reduced to a bool, and the raw code appears only in the
            // info log.
            int ret = Interop.WASDBAPI.WASCheckingIsInstalling(storeid);
            if (ret != 0)
            {
                Log.Info(Tag, string.Format("{0} is not installing app, res {1}", storeid, ret));
                res = false;
            }
            Log.Info(Tag, string.Format("CheckAppIsInstalling out storeid {0} is {1} ", storeid, res));
            return res;

        }

        /// <summary>
        /// Return whether the update popup check succeeds for the specified app.
        /// </summary>
        /// <param name="id">the store id of specified app</param>
        /// <returns>check result</returns>
        public bool CheckUpdatePopup(string id)
        {
            if (!AllowUse)
            {
                throw new DownLoadableAppException("Only allowed for platform level privileged app");
            }
            // true when the native check returns 0. Any nonzero code gives false, and the code is
            // logged with the id.
            var res = true;
            // The id is passed through unchanged. No null check is made in managed code.
            int ret = Interop.WASDBAPI.WASCheckUpdatePopup(id);
            if (ret != 0)
            {
                Log.Info(Tag, string.Format("Id = {0} call check update popup, res = {1}", id, ret));
                res = false;
            }
            Log.Info(Tag, string.Format("CheckUpdatePopup storeid {0} is {1} ", id, res));
            return res;
        }

        /// <summary>
        /// Gets factory reset type.
        /// </summary>
        public void GetFactoryResetType(out FactoryResetType factoryResetType)
        {
            if (!AllowUse)
            {
                throw new DownLoadableAppException("Only allowed for platform level privileged app");
            }

            // Privilege gate passed. From here a nonzero native result throws instead of returning
            // a default value.
            int ret = 0;
            // The inline out variable receives the native enum, which is read only after a 0
            // result.
            ret = Interop.WASDBAPI.WASGetFactoryResetType(out Interop.WASDBAPI.was_factory_reset_type_e type);
            if (ret != 0)
            {
                Log.Error(Tag, string.Format("Get factory reset type failure, res {0}", ret));
                throw new DownLoadableAppException("Get factory reset type failure, res is " + ret.ToString());
            }

            // Cast relies on FactoryResetType using the same numbers as the native enum: 0 None, 1
            // FactoryReset, 2 ServiceReset.
            factoryResetType = (FactoryResetType)type;

            Log.Info(Tag, string.Format("Factory reset type = {0} ", factoryResetType));
        }

        /// <summary>
        /// Gets app sync start status.
        /// </summary>
        public void GetAppsyncStartStatus(out AppsyncStartStatus appsyncStartStatus)
        {
            if (!AllowUse)
            {
                throw new DownLoadableAppException("Only allowed for platform level privileged app");
            }

            // Same pattern as the other state getters: call, throw on nonzero, then cast.
            int ret = 0;
            ret = Interop.WASDBAPI.WASGetAppsyncStartStatus(out Interop.WASDBAPI.was_appsync_start_status_e outAppsyncStartStatus);
            if (ret != 0)
            {
                Log.Error(Tag, string.Format("Get appsync start status failure, res {0}", ret));
                throw new DownLoadableAppException("Get appsync start status failure, res is " + ret.ToString());
            }

            // Numbers 0, 1 and 2 map to AppsyncNotStart, AppsyncStart and AppsyncCompleted. Any
            // other native number passes through the cast unnamed.
            appsyncStartStatus = (AppsyncStartStatus)outAppsyncStartStatus;

            Log.Info(Tag, string.Format("Appsync start status = {0} ", appsyncStartStatus));
        }

        /// <summary>
        /// Gets smarthub reset status.
        /// </summary>
        public void GetSmarthubResetStatus(out SmarthubResetStatus smarthubResetStatus)
        {
            if (!AllowUse)
            {
                throw new DownLoadableAppException("Only allowed for platform level privileged app");
            }

            // Queries the reset status. Only 0 is accepted as success.
            int ret = 0;
            ret = Interop.WASDBAPI.WASGetSmarthubResetStatus(out Interop.WASDBAPI.was_smarthub_reset_status_e type);
            if (ret != 0)
            {
                Log.Error(Tag, string.Format("Get smarthub reset status failure, res {0}", ret));
                throw new DownLoadableAppException("Get smarthub reset status failure, res is " + ret.ToString());
            }

            // Native 0 and 1 map to SmarthubResetStart and SmarthubResetComplete by direct numeric
            // cast.
            smarthubResetStatus = (SmarthubResetStatus)type;

            Log.Info(Tag, string.Format("Smarthub reset status = {0} ", smarthubResetStatus));
        }

        /// <summary>
        /// Gets was boot status.
        /// </summary>
        public void GetWasBootStatus(out BootStatus bootStatus)
        {
            if (!AllowUse)
            {
                throw new DownLoadableAppException("Only allowed for platform level privileged app");
            }

            // Boot-step query. The result is cast onto BootStatus, which has values 0 to 8.
            int ret = 0;
            ret = Interop.WASDBAPI.WASGetWasBootStatus(out Interop.WASDBAPI.was_boot_status_e type);
            if (ret != 0)
            {
                Log.Error(Tag, string.Format("Get was boot status failure, res {0}", ret));
                throw new DownLoadableAppException("Get was boot status failure, res is " + ret.ToString());
            }

            // Direct cast. For example, a native 4 becomes BootAppsyncComplete. The steps are
            // ordered, so a larger number means a later boot step.
            bootStatus = (BootStatus)type;

            Log.Info(Tag, string.Format("Was boot status = {0} ", bootStatus));
        }

        /// <summary>
        /// Gets installed app id.
        /// </summary>
        public void GetInstalledAppId(out string appId)
        {
            if (!AllowUse)
            {
                throw new DownLoadableAppException("Only allowed for platform level privileged app");
            }

            // Privilege gate passed. The app id comes back as a native buffer, the same way as in
            // GetEmanualId.
            int ret = 0;
            // On success the native call returns an allocated string pointer that this method must
            // free.
            ret = Interop.WASDBAPI.WASGetInstalledAppId(out IntPtr installed_appId);
            if (ret != 0)
            {
                Log.Error(Tag, string.Format("Get installed appId failure, res {0}", ret));
                throw new DownLoadableAppException("Get was boot status failure, res is " + ret.ToString());
            }

            // Copies the string before releasing the buffer. A null pointer gives a null appId.
            appId = Marshal.PtrToStringAuto(installed_appId);
            // Free is skipped for a null pointer. On the failure path above, the pointer is not
            // freed.
            if (installed_appId != IntPtr.Zero)
            {
                Interop.Libc.Free(installed_appId);
            }

            Log.Info(Tag, string.Format("Get Installed AppId = {0} ", appId));
        }

        /// <summary>
        /// Callback type for factory reset changes. userData is the pointer the caller supplied
        /// when registering.
        /// </summary>
        public delegate void FactoryResetTypeChangeHandler(FactoryResetType type, IntPtr userData);

        /// <summary>
        /// Callback type for changes in the app sync start status.
        /// </summary>
        public delegate void AppsyncStartChangeHandler(AppsyncStartStatus status, IntPtr userData);

        /// <summary>
        /// Callback type for changes in the reset status.
        /// </summary>
        public delegate void SmarthubResetChangeHandler(SmarthubResetStatus status, IntPtr userData);

        /// <summary>
        /// Callback type for changes in the installed app id, which is passed as a managed string.
        /// </summary>
        public delegate void InstalledAppIdChangeHandler(string app_id, IntPtr userData);

        /// <summary>
        /// Registers the factory reset type changed callback.
        /// </summary>
        public void RegisterFactoryResetTypeChangedCB(FactoryResetTypeChangeHandler FactoryResetTypeChangeEventNotify, IntPtr userData)
        {
            // Privilege gate, checked before anything is stored in the shared bridge.
            if (!AllowUse)
            {
                throw new DownLoadableAppException("Only allowed for platform level privileged app");
            }
            Log.Info(Tag,"FactoryResetTypeChanged");
            // Stays 0 if the bridge rejects the delegate, and in that case 0 is what the native
            // registration below receives.
            uint index = 0;
            try
            {
                // The bridge keeps the managed delegate and userData and returns an index for
                // them.
                index = bridge.StoreFactoryResetTypeChangeCallBack(FactoryResetTypeChangeEventNotify, userData);
                Log.Info(Tag, string.Format("StoreFactoryResetTypeChangeCallBack, Index = {0}", index));
            }
            catch (ArgumentException)
            {
                // An ArgumentException from the bridge, logged as a duplicate registration, is
                // swallowed. The method then goes on to register natively anyway.
                Log.Info(Tag, string.Format("callback was already registered with same callback"));
            }
            // Registers the bridge's own handler field with the native layer, not the caller's
            // delegate. The index is cast to a pointer and passed as the native user data.
            int ret = Interop.WASDBAPI.WASRegisterFactoryResetTypeChangedCB(bridge.factoryResetTypeChangehandler, (IntPtr)index);
            Log.Info(Tag, ret.ToString());
            // A nonzero result throws. Whatever the bridge stored above stays stored, because this
            // path does not remove it.
            if (ret != 0)
            {
                Log.Error(Tag, string.Format("Call factory reset type change fail, res {0}", ret));
                throw new DownLoadableAppException("Send factory reset type change to webappservice module fail, res = " + ret.ToString());
            }
            else
            {
                Log.Info(Tag, string.Format("Call factory reset type change api ok "));
            }
        }

        /// <summary>
        /// Registers the appsync start status changed callback.
        /// </summary>
        public void RegisterAppsyncStartChangedCB(AppsyncStartChangeHandler AppsyncStartChangeEventNotify, IntPtr userData)
        {
            if (!AllowUse)
            {
                throw new DownLoadableAppException("Only allowed for platform level privileged app");
            }
            Log.Info(Tag,"AppsyncStartChanged");
            // Index returned by the bridge. It stays 0 if storing the delegate throws
            // ArgumentException.
            uint index = 0;
            try
            {
                // The caller's delegate and userData are kept in the bridge. Only the index
                // travels through native code.
                index = bridge.StoreAppsyncStartChangeCallBack(AppsyncStartChangeEventNotify, userData);
                Log.Info(Tag, string.Format("StoreAppsyncStartChangeCallBack, Index = {0}", index));
            }
            catch (ArgumentException)
            {
                // A duplicate delegate is logged and the native registration still proceeds with
                // index 0.
                Log.Info(Tag, string.Format("callback was already registered with same callback"));
            }
            // Passes the bridge's appsync handler field to native code, with the index as its
            // user-data pointer.
            int ret = Interop.WASDBAPI.WASRegisterAppsyncStartChangedCB(bridge.appsyncStartChangehandler, (IntPtr)index);
            Log.Info(Tag, ret.ToString());
            if (ret != 0)
            {
                Log.Error(Tag, string.Format("Call appsync start change api fail, res {0}", ret));
                throw new DownLoadableAppException("Send appsync start change to webappservice module fail, res = " + ret.ToString());
            }
            else
            {
                Log.Info(Tag, string.Format("Call appsync start change api ok "));
            }
        }

        /// <summary>
        /// Registers the smarthub reset status changed callback.
        /// </summary>
        public void RegisterSmarthubResetChangedCB(SmarthubResetChangeHandler SmarthubResetChangeEventNotify, IntPtr userData)
        {
            if (!AllowUse)
            {
                throw new DownLoadableAppException("Only allowed for platform level privileged app");
            }
            Log.Info(Tag,"SmarthubResetChanged");
            // Index sent to native code as user data. It is 0 when the bridge refused the
            // delegate.
            uint index = 0;
            try
            {
                // Stores the reset-status delegate and userData in the shared bridge.
                index = bridge.StoreSmarthubResetChangeCallBack(SmarthubResetChangeEventNotify, userData);
                Log.Info(Tag, string.Format("StoreSmarthubResetChangeCallBack, Index = {0}", index));
            }
            catch (ArgumentException)
            {
                Log.Info(Tag, string.Format("callback was already registered with same callback"));
            }
            // The native layer is given the bridge's handler field. The index identifies the
            // stored managed callback.
            int ret = Interop.WASDBAPI.WASRegisterSmarthubResetStatusChangedCB(bridge.smarthubResetChangehandler, (IntPtr)index);
            Log.Info(Tag, ret.ToString());
            if (ret != 0)
            {
                Log.Error(Tag, string.Format("Call smarthub reset change api fail, res {0}", ret));
                throw new DownLoadableAppException("Send smarthub reset change to webappservice module fail, res = " + ret.ToString());
            }
            else
            {
                Log.Info(Tag, string.Format("Call smarthub reset change api ok "));
            }
        }

        /// <summary>
        /// Registers the installed appid changed callback.
        /// </summary>
        public void RegisterInstalledAppIdChangedCB(InstalledAppIdChangeHandler InstalledAppIdChangeEventNotify, IntPtr userData)
        {
            if (!AllowUse)
            {
                throw new DownLoadableAppException("Only allowed for platform level privileged app");
            }
            Log.Info(Tag,"InstalledAppIdChange");
            // Index for the installed-app-id callback, with 0 as the default if storing it fails.
            uint index = 0;
            try
            {
                // Stores the caller's delegate in the bridge before the native side is told about
                // the handler.
                index = bridge.StoreInstalledAppIdChangeCallBack(InstalledAppIdChangeEventNotify, userData);
                Log.Info(Tag, string.Format("StoreInstalledAppIdChangeCallBack, Index = {0}", index));
            }
            catch (ArgumentException)
            {
                Log.Info(Tag, string.Format("callback was already registered with same callback"));
            }
            // Registers the bridge's installed-app-id handler natively, passing the index as the
            // user-data pointer.
            int ret = Interop.WASDBAPI.WASRegisterInstalledAppIdChangedCB(bridge.installedAppIdChangehandler, (IntPtr)index);
            Log.Info(Tag, ret.ToString());
            if (ret != 0)
            {
                Log.Error(Tag, string.Format("Call installed appId change api fail, res {0}", ret));
                throw new DownLoadableAppException("Send installed appId change to webappservice module fail, res = " + ret.ToString());
            }
            else
            {
                Log.Info(Tag, string.Format("Call installed appId change api ok "));
            }
        }

        /// <summary>
        /// Unregisters the factory reset type changed callback.
        /// </summary>
        public void UnRegisterFactoryResetTypeChangedCB(FactoryResetTypeChangeHandler FactoryResetTypeChangeEventNotify)
        {
            if (!AllowUse)
            {
                throw new DownLoadableAppException("Only allowed for platform level privileged app");
            }
            // The delegate is removed from the bridge first and the native handler is unregistered
            // second.
            Log.Info(Tag,"UnRegisterFactoryResetTypeChangedCB invoked.");
            try
            {
                // Removes this caller's delegate from the bridge. An ArgumentException, meaning it
                // was not there, is logged and ignored.
                bridge.RemoveFactoryResetTypeChangeCallBack(FactoryResetTypeChangeEventNotify);
            }
            catch (ArgumentException)
            {
                Log.Info(Tag, string.Format("callback was already unRegistered"));
            }
            // The native unregister takes the shared bridge handler, not the caller's delegate, so
            // native notifications for this event stop for the handler as a whole.
            int ret = Interop.WASDBAPI.WASUnRegisterFactoryResetTypeChangedCB(bridge.factoryResetTypeChangehandler);
            Log.Info(Tag, ret.ToString());
            if (ret != 0)
            {
                Log.Error(Tag, string.Format("Call builtin app service reset api fail, res {0}", ret));
                throw new DownLoadableAppException("Send unregister factory reset type change callback to Webappservice module fail, res = " + ret.ToString());
            }
            else
            {
                Log.Info(Tag, string.Format("Call unregister factory reset type change api ok "));
            }
        }

        /// <summary>
        /// Unregisters the appsync start status changed callback.
        /// </summary>
        public void UnRegisterAppsyncStartChangedCB(AppsyncStartChangeHandler AppsyncStartChangeEventNotify)
        {
            if (!AllowUse)
            {
                throw new DownLoadableAppException("Only allowed for platform level privileged app");
            }
            // Same two steps as the factory reset version: remove from the bridge, then unregister
            // natively.
            Log.Info(Tag,"UnRegisterAppsyncStartChangedCB invoked.");
            try
            {
                // Removal failures from the bridge are absorbed by the catch, so unregistering
                // twice reaches the native call both times.
                bridge.RemoveAppsyncStartStatusChangeCallBack(AppsyncStartChangeEventNotify);
            }
            catch (ArgumentException)
            {
                Log.Info(Tag, string.Format("callback was already unRegistered"));
            }
            // Unregisters the shared appsync handler field. A nonzero result throws after the
            // delegate has already been removed from the bridge.
            int ret = Interop.WASDBAPI.WASUnRegisterAppsyncStartChangedCB(bridge.appsyncStartChangehandler);
            Log.Info(Tag, ret.ToString());
            if (ret != 0)
            {
                Log.Error(Tag, string.Format("Call builtin app service reset api fail, res is {0}", ret));
                throw new DownLoadableAppException("Send unregister appsync start status change callback to Webappservice module fail, res = " + ret.ToString());
            }
            else
            {
                Log.Info(Tag, string.Format("Call unregister appsync start status api ok "));
            }
        }

        /// <summary>
        /// Unregisters the smarthub reset status changed callback.
        /// </summary>
        public void UnRegisterSmarthubResetChangedCB(SmarthubResetChangeHandler SmarthubResetChangeEventNotify)
        {
            if (!AllowUse)
            {
                throw new DownLoadableAppException("Only allowed for platform level privileged app");
            }
            // Removes the reset-status delegate, then unregisters the bridge's handler from native
            // code.
            Log.Info(Tag,"UnRegisterSmarthubResetChangedCB invoked.");
            try
            {
                // An ArgumentException, for a delegate that was never or no longer registered, is
                // only logged.
                bridge.RemoveSmarthubResetStatusChangeCallBack(SmarthubResetChangeEventNotify);
            }
            catch (ArgumentException)
            {
                Log.Info(Tag, string.Format("callback was already unRegistered"));
            }
            // Native unregistration of the shared handler. It fails with an exception on a nonzero
            // result.
            int ret = Interop.WASDBAPI.WASUnRegisterSmarthubResetStatusChangedCB(bridge.smarthubResetChangehandler);
            Log.Info(Tag, ret.ToString());
            if (ret != 0)
            {
                Log.Error(Tag, string.Format("Call builtin app service reset api fail, res is {0}", ret));
                throw new DownLoadableAppException("Send unregister smarthub reset status change callback to Webappservice module fail, res = " + ret.ToString());
            }
            else
            {
                Log.Info(Tag, string.Format("Call unregister smarthub reset status api ok "));
            }
        }

        /// <summary>
        /// Unregisters the installed app id changed callback.
        /// </summary>
        public void UnRegisterInstalledAppIdChangedCB(InstalledAppIdChangeHandler InstalledAppIdChangeEventNotify)
        {
            if (!AllowUse)
            {
                throw new DownLoadableAppException("Only allowed for platform level privileged app");
            }
            // Same sequence as the other unregister methods, here for installed-app-id changes.
            Log.Info(Tag,"UnRegisterInstalledAppIdChangedCB invoked.");
            try
            {
                // The delegate is removed from the bridge even if the native unregistration below
                // later fails.
                bridge.RemoveInstalledAppIdChangeCallBack(InstalledAppIdChangeEventNotify);
            }
            catch (ArgumentException)
            {
                Log.Info(Tag, string.Format("callback was already unRegistered"));
            }
            // Unregisters the bridge's installed-app-id handler. Only 0 counts as success.
            int ret = Interop.WASDBAPI.WASUnRegisterInstalledAppIdChangedCB(bridge.installedAppIdChangehandler);
            Log.Info(Tag, ret.ToString());
            if (ret != 0)
            {
                Log.Error(Tag, string.Format("Call installed appId change api fail, res is {0}", ret));
                throw new DownLoadableAppException("Send unregister installed appId change callback to Webappservice module fail, res = " + ret.ToString());
            }
            else
            {
                Log.Info(Tag, string.Format("Call unregister installed appId api ok "));
            }
        }

        /// <summary>
        /// Gets the app info description in string.
        /// </summary>
        public string GetDownloadableAppJson(string id)
        {
            // Privilege gate for the JSON form of a single app's record.
            if (!AllowUse)
            {
                throw new DownLoadableAppException("Only allowed for platform level privileged app");
            }

            // Returns a native string buffer holding the app's description, which must be freed
            // after copying.
            int ret = Interop.WASDBAPI.WASGetAppInfoJson(id, out IntPtr val);
            if (ret != 0)
            {
                Log.Info(Tag, string.Format("{0} dose not exist in WASDB, res {1}", id, ret));
                throw new DownLoadableAppException(id + " this app dose not exist in WASDB, ret is " + ret.ToString());
            }
            // Copies the JSON text before the free. A null pointer on success gives a null result.
            string result = Marshal.PtrToStringAuto(val);
            // Releases the native buffer only when one was returned. The failure path above throws
            // without freeing val.
            if (val != IntPtr.Zero)
            {
                Interop.Libc.Free(val);
            }
            return result;
        }

        /// <summary>
        /// Gets the app list description in string.
        /// </summary>
        public string GetAppListJson(AppControl appControl)
        {
            // Privilege gate. appControl is used without a null check, so a null argument causes a
            // NullReferenceException on the next call.
            if (!AllowUse)
            {
                throw new DownLoadableAppException("Only allowed for platform level privileged app");
            }

            // The AppControl's safe handle is passed to the native query, and the app list comes
            // back as one string buffer.
            int ret = Interop.WASDBAPI.WASGetAppListJson(appControl.SafeAppControlHandle, out IntPtr app_list);
            if (ret != 0)
            {
                Log.Info(Tag, string.Format("can not get applist, res {0}", ret));
                throw new DownLoadableAppException("can not get applist, ret is " + ret.ToString());
            }
            // The text is copied into a managed string first so the buffer can be freed right
            // after.
            string result = Marshal.PtrToStringAuto(app_list);
            // Frees the list buffer once, and only when it is non-null.
            if (app_list != IntPtr.Zero)
            {
                Interop.Libc.Free(app_list);
            }
            return result;
        }

        /// <summary>
        /// Notifies that the app information has changed.
        /// </summary>
        public void SetAppChange()
        {
            // Privilege gate for the change notification. Nothing is read back from the database.
            if (!AllowUse)
            {
                throw new DownLoadableAppException("Only allowed for platform level privileged app");
            }

            // Takes no arguments and reports only success as 0. Any other value is thrown as an
            // exception.
            int ret = Interop.WASDBAPI.WASSetAppChange();
            if (ret != 0)
            {
                Log.Info(Tag, string.Format("can not set app change {0}", ret));
                throw new DownLoadableAppException("can not set app change, ret is " + ret.ToString());
            }
        }

    }
}
