/*
 * Keeps the single MediaLauncherManager for the media category and connects it to system events.
 * The constructor posts Init as an event, so setup runs after construction. Init loads the hub
 * list unless an OS upgrade is in progress, clears webapps if the reset flag file exists, and asks
 * a service to keep the two numbered cache files. It then restores preview data and registers for
 * config, disclaimer and source-list changes. Source-list events rename or insert tiles whose
 * source changed and remove source tiles that are no longer connected.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using Tizen.Applications;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.BPI.Library;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Manager;
using Manager = Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.Service.CoBA.Core.Util;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    internal partial class MediaLauncherManager : LauncherManagerBase, IConfigStrListener, IDisclaimerChangedListener, IServiceReady, Tizen.TV.Service.CoBA.BPI.Library.ITimer
    {
        private static readonly string MYSH_RESULT_FILE = "/home/owner/share/voltapps/firstscreen_data/FromSmarthubToFS.txt";
        private static readonly string MYSH_RAW_DATA_FILE = "/home/owner/share/voltapps/firstscreen_data/makeYourSmartDataAssist.txt";
        /// <summary>
        /// File name joined to DB.PATH_DATA. While the file exists, Init clears webapps and
        /// LoadSmartHub's not-agreed branch leaves the list alone.
        /// </summary>
        private static readonly string SH_RESET_FLAG = ".SHResetflag";
        public static readonly string MEDIA_CACHE = ".appLayerCache";  // separate launcher and webapp+toolbox from old launcher

        private static readonly string CATEGORY_ID = "d/media.category";
        /// <summary>
        /// Stays null in sidebar mode, because GetInstance creates nothing there.
        /// </summary>
        private static MediaLauncherManager instance = null;

        /// <summary>
        /// timer and retry serve the token polling in OnTimer. exception limits LoadSmartHub's
        /// parse-failure handling to the first failure. registerServiceReady holds the registration
        /// that the finalizer undoes.
        /// </summary>
        CSTimer timer = null;
        int retry = 0;
        bool exception = false;
        object registerServiceReady = null;

        Manager.SourceManager.SourceListChangedEvent delegateSourceListChangedEvent = null;

        /// <summary>
        /// Init is posted through FSEventManager rather than called here, so it runs later from the
        /// event queue, after GetInstance has returned the object.
        /// </summary>
        private MediaLauncherManager(string categoryID, string cachePath) : base(categoryID, cachePath)
        {
            if (instance == null)
            {
                instance = this;
                FSLogger.ErrorC("MeidaLauncherManager is created");
            }
            FSEventManager.Send(new FSEventManager.FunctionCallback<FSEventManager.Object>((obj) =>
            {
                Init();
            }), new FSEventManager.Object(null));
        }

        /// <summary>
        /// Undoes the service-ready registration, if Init made one, and removes the source-list
        /// handler.
        /// </summary>
        ~MediaLauncherManager()
        {
            if (registerServiceReady != null)
            {
                Singleton<ServiceManager>.GetInstance().UnregisterServiceReady("no_delete_on_smarthub_reset", registerServiceReady);
            }

            Manager.SourceManager.GetInstance().UnregisterEventHandler(delegateSourceListChangedEvent);
            delegateSourceListChangedEvent = null;
        }

        /// <summary>
        /// Creates the instance on first use outside sidebar mode, and returns the same object on
        /// every later call. In sidebar mode it returns null while no instance exists.
        /// </summary>
        public static MediaLauncherManager GetInstance()
        {
            if (instance == null &&
                TVSystemInfo.IsSideBarMode == false)
            {
                FSLogger.ErrorC("Create {0}, {1}", CATEGORY_ID, MEDIA_CACHE);
                instance = new MediaLauncherManager(CATEGORY_ID, MEDIA_CACHE);
            }
            return instance;
        }

        private void Init()
        {
            FSLogger.ErrorC("Init");

            // During an OS upgrade, both LoadSmartHub and the reset-flag clear below are skipped.
            bool upgradeState = Singleton<OSUpgradeUtil>.GetInstance().IsOSUpgrade();
            if (upgradeState == false)
            {
                LoadSmartHub();
            }

            // The order matters. LoadSmartHub runs first, and its not-agreed branch skips the list
            // write while the flag exists. ClearLauncherList then removes the webapps and deletes
            // the flag.
            if (File.Exists(DB.PATH_DATA + SH_RESET_FLAG))
            {
                if (upgradeState == false)
                {
                    ClearLauncherList();
                }
            }

            // If the service is ready now, it is invoked at once with the two numbered cache
            // names. Otherwise OnServiceReady sends the same request once the service reports
            // ready.
            if (Singleton<ServiceManager>.GetInstance().IsServiceReady("no_delete_on_smarthub_reset"))
            {
                Singleton<ServiceManager>.GetInstance().InvokeService("no_delete_on_smarthub_reset", new Dictionary<string, string>()
                {
                    { "0", MEDIA_CACHE + ".1" },
                    { "1", MEDIA_CACHE + ".2" }
                }, null);
            }
            else
            {
                registerServiceReady = Singleton<ServiceManager>.GetInstance().RegisterServiceReady("no_delete_on_smarthub_reset", this);
            }

            RestorePreviewDB();

            // KEY_ATOKEN is not registered here. OnDisclaimerChanged registers it only when a
            // reload has to wait for a token.
            FSConfigAdapter.GetInstance().RegisterConfigStrChanged(FSConfigAdapter.StrKey.KEY_MAKEYOURSMARTHUB, this);
            FSConfigAdapter.GetInstance().RegisterConfigStrChanged(FSConfigAdapter.StrKey.KEY_NON_AGREE_WEB_APP, this);
            Singleton<Disclaimer>.GetInstance().RegisterEventHandler(this);

            // append for refresh App Tiles
            delegateSourceListChangedEvent = new Manager.SourceManager.SourceListChangedEvent(OnSourceListChangedEvent);
            Manager.SourceManager.GetInstance().RegisterEventHandler(delegateSourceListChangedEvent, false);
        }

        /// <summary>
        /// Exposes the base Notify under this type through new. A call made through a base-typed
        /// reference binds to the base declaration.
        /// </summary>
        public new void Notify(ChangeType type, string id = null, bool move = false)
        {
            base.Notify(type, id, move);
        }

        /// <summary>
        /// Acts only when the default disclaimer is agreed and the last load ended in "NotAgree".
        /// With a token present it reloads at once. Without one it registers for KEY_ATOKEN, and
        /// OnChange reloads on the first non-empty token.
        /// </summary>
        public void OnDisclaimerChanged(object arg)
        {
            bool isAgree = Singleton<Disclaimer>.GetInstance().IsDisclaimerAgreeDefault();
            if (isAgree == false)
            {
                return;
            }

            using (CheckTime disclaimer_check = new CheckTime($"DefaultDisclaimerAgree: {isAgree}"))
            {
                FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.KEY_MAKEYOURSMARTHUB, out string state);
                if (state == "NotAgree")
                {
                    FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.KEY_ATOKEN, out string atoken);
                    if (!string.IsNullOrEmpty(atoken))
                    {
                        ReloadSmartHub();
                    }
                    else
                    {
                        FSConfigAdapter.GetInstance().RegisterConfigStrChanged(FSConfigAdapter.StrKey.KEY_ATOKEN, this);
                    }
                }
            }
        }

        /// <summary>
        /// Sends the same cache-keeping request that Init sends when the service was already ready.
        /// </summary>
        public void OnServiceReady(string command)
        {
            FSLogger.DebugC(command);

            if (command == "no_delete_on_smarthub_reset")
            {
                Singleton<ServiceManager>.GetInstance().InvokeService("no_delete_on_smarthub_reset", new Dictionary<string, string>()
                {
                    { "0", MEDIA_CACHE + ".1" },
                    { "1", MEDIA_CACHE + ".2" }
                }, null);
            }
        }

        /// <summary>
        /// force = true skips LoadSmartHub's state guard, so the list is rebuilt whatever the
        /// config state.
        /// </summary>
        internal void ReloadSmartHub()
        {
            LoadSmartHub(true);
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// A null or empty value does nothing. Each tile from GetOtherLauncherList is added in
        /// turn, and an exception stops at that tile and is logged while earlier additions stay.
        /// </summary>
        public void OnEosCategory(string category, string value)
        {
            FSLogger.DebugC("{0} : {1}", category, value);

            if (string.IsNullOrEmpty(value))
            {
                return ;
            }

            try
            {
                List<string> otherLauncherList = GetOtherLauncherList(value, true);
                
                var curList = GetCurrentList();
                foreach (var tile in otherLauncherList)
                {
                    FSLogger.ErrorC("otherLauncherList {0}", tile);
                    AddFromOtherLauncher(tile);
                }
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
        }

        private void OnSourceListChangedEvent(object sender, Manager.SourceListChangedEventArgs e)
        {
            FSLogger.InfoC("MediaLauncherManager - SourceListChanged");

            UpdateSourceItems(e);
        }

        /// <summary>
        /// Both steps work on the same list. |= evaluates its right side every time, so the removal
        /// step runs even when the rename step already reported a change. SetAppList is called once
        /// if either step changed anything.
        /// </summary>
        private bool UpdateSourceItems(Manager.SourceListChangedEventArgs args)
        {
            FSLogger.InfoC("MediaLauncherManager - SourceListChanged");

            if (args == null)
            {
                FSLogger.InfoC("SourceListChangedEventArgs is null");
                return false;
            }

            List<string> cacheLauncherList = GetCurrentList();
            foreach (var ele in cacheLauncherList)
            {
                FSLogger.DebugC("    [ORG launcher tile] {0}", ele);
            }

            PrintSourceListChangedEventArgs(args);

            bool update = false;
            update |= ProcessMbrChangedList(args, ref cacheLauncherList);
            update |= RemoveNonExistItems(args, ref cacheLauncherList);

            if (update)
            {
                foreach (var ele in cacheLauncherList)
                {
                    FSLogger.InfoC("    [UPDATED launcher tile] {0}", ele);
                }
                SetAppList(cacheLauncherList.ToArray());
            }
            else
            {
                FSLogger.InfoC("    [NOT UPDATED]");
            }

            return update;
        }

        /// <summary>
        /// Logging only. Any exception, such as a null list inside args, is caught and logged as a
        /// message.
        /// </summary>
        void PrintSourceListChangedEventArgs(Manager.SourceListChangedEventArgs args)
        {
            FSLogger.DebugC("PrintSourceListChangedEventArgs");

            try
            {
                FSLogger.DebugC("  AddedList : {0}", args.addedList.Count);
                foreach (var ele in args.addedList)
                {
                    FSLogger.DebugC("    SourceID : {0}", ele);
                }
                FSLogger.DebugC("  RemovedList : {0}", args.removedList.Count);
                foreach (var ele in args.removedList)
                {
                    FSLogger.DebugC("    SourceID : {0}", ele);
                }
                FSLogger.DebugC("  ModifiedList : {0}", args.modifiedList.Count);
                foreach (var ele in args.modifiedList)
                {
                    FSLogger.DebugC("    SourceID : {0}", ele);
                }
                FSLogger.DebugC("  MbrChangedList : {0}", args.mbrChangedList.Count);
                foreach (var ele in args.mbrChangedList)
                {
                    FSLogger.DebugC("    SourceID : {0} -> {1}", ele.Key, ele.Value);
                }
            }
            catch (Exception e)
            {
                FSLogger.DebugC("Exception: {0}", e.Message);
            }
        }

        /// <summary>
        /// For each old-to-new source pair, it finds the first tile whose ID contains the old key.
        /// A live TV tile whose new source has a valid activity index and is not a cable box gets
        /// the new component inserted in front of it, and the live TV tile stays. That insert is
        /// skipped if the new source was auto-detected or is already listed. A source.layer tile is
        /// replaced in place and renamed in AppListManager.
        /// </summary>
        bool ProcessMbrChangedList(Manager.SourceListChangedEventArgs args, ref List<string> cacheLauncherList)
        {
            bool update = false;
            foreach (var candidate in args.mbrChangedList)
            {
                // Contains is a substring test, so an old key that is part of a longer tile ID
                // also matches that tile.
                var indexOfItem = cacheLauncherList.FindIndex(item => item.Contains(candidate.Key));
                if (indexOfItem < 0)
                {
                    FSLogger.InfoC("mbr changed item is not exitst : {0}", candidate.Key);
                    continue;
                }

                var oldItem = cacheLauncherList[indexOfItem];
                Manager.SourceInfo list;
                if (args.sourceInfoList.TryGetValue(candidate.Value, out list))
                {
                    if (list != null)
                    {
                        var newComponent = Component.ComponentID(Manager.SourceIDConverter.SourceClassID(list.SourceType), candidate.Value);
                        if (list.MbrActivityIndex != Manager.SourceMbrActivityIndex.Invalid &&
                            list.SourceCategory != Manager.SourceCategory.CABLE_BOX &&
                            oldItem.Contains("s/livetv"))
                        {
                            FSLogger.InfoC("Changed from STB(LiveTV: {1}) to Other(Source: {2})", FSLogger.GetEnumName(list.SourceType), oldItem, newComponent);
                            if (list.SettingMethod == Manager.SourceSettingMethod.AutoDetection)
                            {
                                FSLogger.ErrorC("No need to rename component. {0} is auto detected and will be added automatically.", newComponent);
                                continue;
                            }
                            if (cacheLauncherList.Contains(newComponent))
                            {
                                FSLogger.ErrorC("{0} is exist in launcher", newComponent);
                            }
                            else
                            {
                                // The insert sets update, so it reaches SetAppList even when
                                // nothing else in this event changes the list.
                                update = true;
                                // Example: with the live TV tile at index 1, the new component
                                // takes index 1 and the live TV tile moves to index 2.
                                cacheLauncherList.Insert(indexOfItem, newComponent);
                            }
                        }
                        else if (oldItem.Contains("s/source.layer"))
                        {
                            update = true;
                            // Change only ID. We never sync on MakeYourSmartHub
                            cacheLauncherList[indexOfItem] = newComponent;
                            FSLogger.InfoC("Mbr changed {0} -> {1}", oldItem, newComponent);
                            AppListManager.GetInstance().RenameComponent(oldItem, newComponent);
                        }
                    }
                }
            }

            return update;
        }

        /// <summary>
        /// Removes live TV and source.layer tiles whose ID part names a SourceType but is missing
        /// from SourceManager's current list. Parsing uses the text before the first '/', while the
        /// lookup uses the whole ID part. Example: for "N/2" only "N" must parse, but "N/2" itself
        /// must be in the current list for the tile to stay.
        /// </summary>
        bool RemoveNonExistItems(Manager.SourceListChangedEventArgs args, ref List<string> cacheLauncherList)
        {
            bool update = false;

            Manager.SourceManager.GetInstance().GetCurrentList(out List<string> currentSourceList);

            List<string> removedCandidateList = cacheLauncherList.FindAll(delegate (string id)
            {
                // Is source ID
                string dumy, sourceID;
                Component.SeperateComponentID(id, out dumy, out sourceID);
                if (string.IsNullOrEmpty(sourceID))
                {
                    return false;
                }
                if (!(dumy.Contains("s/livetv") ||
                    dumy.Contains("s/source.layer")))
                {
                    return false;
                }

                // If not source ID, return false
                try
                {
                    // Enum.Parse here is case-sensitive and also accepts numeric strings, so an ID
                    // part such as "5" counts as a source type.
                    var outEnum = (Manager.SourceType)Enum.Parse(typeof(Manager.SourceType), sourceID.Contains("/") ? sourceID.Substring(0, sourceID.IndexOf("/")) : sourceID);
                }
                catch (ArgumentException e)
                {
                    FSLogger.DebugC(e.Message);
                    FSLogger.DebugC("   [not source component] id: {0}", id);
                    return false;
                }

                // Is exist
                if (currentSourceList.Contains(sourceID))
                {
                    FSLogger.DebugC("   [connected source] id: {0}", id);
                    return false;
                }

                return true;
            });

            if (removedCandidateList != null)
            {
                foreach (var item in removedCandidateList)
                {
                    FSLogger.InfoC("[Remove item]: {0}", item);
                    update = true;
                    cacheLauncherList.Remove(item);
                }
            }

            return update;
        }

        /// <summary>
        /// The changed value is a store ID. Its d/webapp tile is removed only when
        /// CheckUninstallState allows it.
        /// </summary>
        void OnAppUnInstallChange(FSConfigAdapter.StrKey key, string storeId)
        {
            FSLogger.DebugC("changedValue:{0}", storeId);

            if (string.IsNullOrEmpty(storeId))
            {
                return;
            }

            bool state = CheckUninstallState();
            if (state == true)
            {
                AppListManager.GetInstance().RemoveComponent(Component.ComponentID("d/webapp", storeId));
            }
        }

        /// <summary>
        /// Returns false when the default disclaimer is not agreed. When apps sync is not finished,
        /// a device returns false, and an emulator returns false unless LAUNCHER_APPSYNC_MODE is
        /// set. Every other case returns true. Example: sync unfinished, emulator, mode true gives
        /// true.
        /// </summary>
        bool CheckUninstallState()
        {
            bool isSetupPage = Singleton<Disclaimer>.GetInstance().IsDisclaimerAgreeDefault();
            if (isSetupPage == false)
            {
                FSLogger.DebugC("This is setup page, return!");
                return false;
            }

            bool appsSyncState = AppSyncManager.CheckAppsSyncState();
            bool isEmul = FSSystemProperty.IsSdkEmulator;
            FSConfigAdapter.GetInstance().GetConfigBool(FSConfigAdapter.BoolKey.LAUNCHER_APPSYNC_MODE, out bool isForCP);
            FSLogger.DebugC("appsSyncState:{0} / isEmul:{1} / isForCP:{2}", appsSyncState ? "T" : "F", isEmul ? "T" : "F", isForCP ? "T" : "F");

            if (appsSyncState == false)
            {
                if (isEmul == false)
                {
                    FSLogger.DebugC("AppsSync ~ing, uninstall return!");
                    return false;
                }

                else
                {
                    if (isForCP == false)
                    {
                        FSLogger.DebugC("Emulator, uninstall return");
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Replaces the whole list with the given order, with no filtering or merging.
        /// </summary>
        public void ReloadAppLayer(List<string> list)
        {
            SetAppList(list.ToArray());
        }
    }
}
