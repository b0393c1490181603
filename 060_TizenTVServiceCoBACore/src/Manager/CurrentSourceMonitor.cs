/*
 * Tracks whether one input source, given as a source ID such as a type optionally followed by "/"
 * and an identifier, is the one currently on screen, and tells a listener when that changes. The
 * constructor registers vconf key watchers and a Vdb refresh listener. Each relevant change or
 * refresh goes through UpdateCurrentSource, which runs one check at a time on a parallel thread
 * and coalesces calls that arrive while a check is running into a single re-run. A check first
 * matches the full-screen app ID against the interest app IDs, then, where needed, reads the
 * current_source vconf value and compares it per source type, using TV service and MBR queries
 * under a timeout. Each result is written into the CurrentSourceInfo registry, and the listener is
 * called through FSEventManager only when the result changed; Dispose undoes every registration.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Linq;

using Tizen.TV.Broadcast.TVService;
using Tizen.TV.Broadcast.TVService.Types;
using Tizen.TV.Broadcast.TVService.API.Interface;

using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.System;
using SourceEvent = Tizen.TV.Broadcast.TVService.Types.Source;

namespace Tizen.TV.Service.CoBA.Core.Manager
{
    /// <summary>
    /// Each instance keeps one entry keyed by its source ID in the CurrentSourceInfo registry, from
    /// construction until Dispose.
    /// </summary>
    sealed class CurrentSourceMonitor : CurrentSourceInfo, IDisposable, IChangeValue
    {
        /// <summary>
        /// Result of the latest Process run; it stays false until the first check completes,
        /// because the constructor does not start one.
        /// </summary>
        public bool IsCurrent { get; private set; } = false;
        /// <summary>
        /// Set only when the TV source is current and last_service reads "vc-service"; a change in
        /// this flag alone also counts as an update for the listener.
        /// </summary>
        private bool isVCService = false;

        // vconf information
        private const string VCONF_VS_TOP_APP_ID = "memory/visualcontroller/vs_top_app_id";
        /// <summary>
        /// Read on every GetFullScreenVconf call; the value "conflict" switches the full-screen key
        /// back to the app framework key.
        /// </summary>
        private const string VCONF_VS_RUNNING_STATE = "memory/visualcontroller/running_state";

        private const string VCONF_FULLSCREEN_APPID = "memory/appfw/current_fullscreen_appid";
        private const string VCONF_LAST_SERVICE = "memory/volt/last_service";
        private const string VCONF_CURRENT_SOURCE = "memory/eden/source/current_source";
        /// <summary>
        /// Integer key, so OnVconfCallback reads its intValue instead of its string value.
        /// </summary>
        private const string VCONF_CURRENT_MBR_ACTIVITY_INDEX = "db/mbr/activityindex";
        private const string REQUEST_TO_REFRESH = "refresh";
        private const int TIME_1SEC_TO_MSEC = 1000;
        /// <summary>
        /// 5 × 1000 = 5000 ms, used as the wait for the worker task and as the limit for the TV
        /// service and MBR calls.
        /// </summary>
        private const int TIMEOUT_MSEC = TIME_1SEC_TO_MSEC * 5; // 5 sec

        /// <summary>
        /// Vdb key whose notifications trigger a refresh in OnChangeValue when several monitors
        /// share a source type.
        /// </summary>
        private const string VDB_CUSTOM_REFRESH = "refresh_CurrentSourceMonitor";
        /// <summary>
        /// File name of the creator, taken from CallerFilePath and used only in log text.
        /// </summary>
        public string Caller
        {
            get { return caller; }
            private set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    // Keeps the part after the last slash or backslash, e.g. "a/b\\Foo.cs" becomes
                    // "Foo.cs"; a null or empty value leaves the previous name in place.
                    caller = value.Split('\\', '/').Last();
                }
            }
        }

        /// <summary>
        /// running and retry are read and written only under autolock; together they allow at most
        /// one check plus one pending re-run.
        /// </summary>
        private bool running = false;
        private bool retry = false;
        private Object autolock = new Object();

        /// <summary>
        /// Set by SetInterestInformation; it stays null if that call rejects its arguments.
        /// </summary>
        private Source interestSource = null;
        private List<string> interestAppIDs = new List<string>();
        /// <summary>
        /// App IDs that do not make the source current on their own but send the check on to
        /// current_source; null until SetAdditionalAppIDs succeeds.
        /// </summary>
        private List<string> additionalAppIDs = null;

        /// <summary>
        /// Guards listener so that Dispose cannot clear it while a queued event is calling it.
        /// </summary>
        private readonly Object lockForCurrentSource = new Object();
        private ICurrentSource listener = null;

        private string caller = null;
        // Info
        private class Source
        {
            public SourceType Type { get; private set; } = SourceType.Undefined;
            public string UID { get; private set; } = null;
            public string SourceID { get; private set; } = null;

            public Source(string sourceID) 
            {
                UpdateSourceID(sourceID);
            }

            /// <summary>
            /// Splits the ID at the first "/": "HDMI2/1" gives type HDMI2 and UID "1", and "USB"
            /// gives type USB with a null UID.
            /// </summary>
            public void UpdateSourceID(string sourceID)
            {
                SourceID = sourceID;
                var pos = sourceID.IndexOf('/');
                var strType = sourceID;
                if (-1 != pos)
                {
                    strType = sourceID.Substring(0, pos);
                    UID = sourceID.Substring(pos + 1);
                }
                else
                {
                    UID = null;
                }
                // Lets "TVPLUS" IDs share the TV checks, so "TVPLUS/x" parses as type TV with UID
                // "x".
                if (strType.Equals("TVPLUS"))
                {
                    strType = "TV";
                }
                SourceType type;
                // Parsing ignores case, so "hdmi1" also yields HDMI1; an unknown prefix yields
                // Undefined and is reported.
                if (Enum.TryParse<SourceType>(strType, true, out type))
                {
                    Type = type;
                }
                else
                {
                    Type = SourceType.Undefined;
                    FSLogger.Exception(new Exception("Unsupported SourceType: " + strType));
                }
                FSLogger.DebugC("[%s1] Source Info : %s2|%s3|%s4",
                FSLogger.GetEnumName(Type), SourceID, FSLogger.GetEnumName(Type), UID);
            }

            /// <summary>
            /// Uses the parsed type, so "TVPLUS/x" prints as "TV/x" rather than as the stored
            /// SourceID.
            /// </summary>
            public override string ToString()
            {
                if (string.IsNullOrEmpty(UID))
                {
                    return Type.ToString();
                }
                else
                {
                    return $"{Type}/{UID}";
                }
            }
        }

        /// <summary>
        /// The interest source must be set before CurrentSourceInfo.Add, because Add uses its
        /// SourceID. The full-screen watchers are registered before the cache is seeded.
        /// </summary>
        public CurrentSourceMonitor(string sourceID, List<string> appIDs, ICurrentSource listener, [global::System.Runtime.CompilerServices.CallerFilePath] string filepath = null)
        {
            this.Caller = filepath;
            if (listener == null)
            {
                FSLogger.Exception(new Exception($"[{interestSource?.Type}] listener cannot be NULL (from:{Caller}|{sourceID})"));
            }
            this.listener = listener;

            SetInterestInformation(sourceID, appIDs);

            CurrentSourceInfo.Add(interestSource.SourceID);

            Vconf.NotifyKeyChanged(VCONF_FULLSCREEN_APPID, OnVconfCallback, IntPtr.Zero);

            if (FSSystemProperty.IsVisualControllerSupport)
            {
                Vconf.NotifyKeyChanged(VCONF_VS_TOP_APP_ID, OnVconfCallback, IntPtr.Zero);
            }

            // Seeds the shared full-screen app ID only when no monitor has set it yet.
            UpdateFullScreenAppID("");

            Vconf.NotifyKeyChanged(VCONF_LAST_SERVICE, OnVconfCallback, IntPtr.Zero);
            Vconf.NotifyKeyChanged(VCONF_CURRENT_SOURCE, OnVconfCallback, IntPtr.Zero);
            Vconf.NotifyKeyChanged(VCONF_CURRENT_MBR_ACTIVITY_INDEX, OnVconfCallback, IntPtr.Zero);

            // Joins the custom refresh broadcast, which OnChangeValue handles.
            Singleton<Vdb>.GetInstance().RegisterListener(VDB_CUSTOM_REFRESH, this);
        }

        ~CurrentSourceMonitor()
        {
        }
        /// <summary>
        /// Unregisters every watcher the constructor added. It then clears the listener under the
        /// lock, so an event already queued by a worker finds null and calls nothing.
        /// </summary>
        public void Dispose()
        {
            FSLogger.DebugC("[%s1]", interestSource.SourceID);
            Singleton<Vdb>.GetInstance().UnregisterListener(VDB_CUSTOM_REFRESH, this);
            Vconf.IgnoreKeyChanged(VCONF_FULLSCREEN_APPID, OnVconfCallback);

            if (FSSystemProperty.IsVisualControllerSupport)
            {
                Vconf.IgnoreKeyChanged(VCONF_VS_TOP_APP_ID, OnVconfCallback);
            }

            Vconf.IgnoreKeyChanged(VCONF_LAST_SERVICE, OnVconfCallback);
            Vconf.IgnoreKeyChanged(VCONF_CURRENT_SOURCE, OnVconfCallback);
            Vconf.IgnoreKeyChanged(VCONF_CURRENT_MBR_ACTIVITY_INDEX, OnVconfCallback);

            lock (lockForCurrentSource)
            {
                listener = null;
            }

            // Done last, so the registry keeps this source until all notifications are stopped.
            CurrentSourceInfo.Remove(interestSource.SourceID);
        }

        /// <summary>
        /// Runs on vconf change. Source-state keys trigger a check unless the active full-screen
        /// key holds a blacklisted app. Full-screen keys count only when they match the key
        /// GetFullScreenVconf picks now. For example, with the visual controller in "conflict",
        /// changes to the top-app key are logged and skipped. Errors are logged and not rethrown.
        /// </summary>
        public void OnVconfCallback(IntPtr node, IntPtr userData)
        {
            try
            {
                VconfKeyNode keyNodeStruct = Marshal.PtrToStructure<VconfKeyNode>(node);
                string keyPath = Marshal.PtrToStringAnsi(keyNodeStruct.keyname);
                // The MBR activity index arrives as an integer, so it is turned into text just for
                // logging.
                string value = keyPath == VCONF_CURRENT_MBR_ACTIVITY_INDEX ? keyNodeStruct.intValue.ToString() : Marshal.PtrToStringAnsi(keyNodeStruct.strValue);
                FSLogger.DebugC("[%s1] Changed: %s2|%s3", FSLogger.GetEnumName(interestSource.Type), keyPath, value);
                string currentSourceVconf = GetFullScreenVconf();
                string currentSourceVconfValue;
                // Reads the app ID currently held by the active full-screen key; it is used for
                // the blacklist test of source-state changes.
                FSConfigAdapter.GetInstance().GetConfigStr(currentSourceVconf, out currentSourceVconfValue);
                switch (keyPath)
                {
                    case VCONF_LAST_SERVICE:
                    case VCONF_CURRENT_SOURCE:
                    case VCONF_CURRENT_MBR_ACTIVITY_INDEX:
                    {
                        if (!currentSourceMonitorBlackList.Contains(currentSourceVconfValue))
                            UpdateCurrentSource();
                        break;
                    }
                    case VCONF_VS_TOP_APP_ID:
                    case VCONF_FULLSCREEN_APPID:
                    {
                        if (keyPath == currentSourceVconf)
                        {
                            // An empty or blacklisted app ID leaves the cached value and the last
                            // result unchanged.
                            if (!string.IsNullOrEmpty(value) && !currentSourceMonitorBlackList.Contains(value))
                            {
                                // The cache is updated before the check is started, so the worker
                                // compares against the new app ID.
                                UpdateFullScreenAppID(value);
                                UpdateCurrentSource();
                            }
                        }
                        else
                        {
                            FSLogger.DebugC("%s1 is not valid fullscreen key", keyPath);
                        }
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                FSLogger.Error(e);
            }
        }

        /// <summary>
        /// Rejects an empty ID or an empty or null list without changing state. On success it
        /// stores the caller's list object itself and replaces the Source instance, but it does not
        /// touch the CurrentSourceInfo registry.
        /// </summary>
        public void SetInterestInformation(string sourceID, List<string> appIDs)
        {
            if (string.IsNullOrEmpty(sourceID) || appIDs == null || appIDs.Count <= 0)
            {
                FSLogger.Exception(new Exception("Invalid type or appIDs!!!"));
                return;
            }

            FSLogger.DebugC("[%s1] Interest Source", sourceID);
            foreach (var appid in appIDs)
            {
                FSLogger.DebugC("[%s1]  APP ID: %s2", sourceID, appid);
            }

            interestSource = new Source(sourceID);
            interestAppIDs = appIDs;
        }

        /// <summary>
        /// Keeps the registry keyed by the live ID by removing the old key, reparsing in place and
        /// adding the new key; it does not start a new check.
        /// </summary>
        public void UpdateInterestSourceID(string sourceID)
        {
            if (!string.IsNullOrEmpty(sourceID) && interestSource != null) 
            {
                FSLogger.InfoC("Update InterestSourceID - Old : [%s1] -> New : [%s2]", interestSource.SourceID, sourceID);
                CurrentSourceInfo.Remove(interestSource.SourceID);
                interestSource.UpdateSourceID(sourceID);
                CurrentSourceInfo.Add(interestSource.SourceID);
            }
        }

        /// <summary>
        /// A null or empty list is reported and leaves any earlier additional IDs in place.
        /// </summary>
        public void SetAdditionalAppIDs(List<string> appIDs)
        {
            if (appIDs == null || appIDs.Count <= 0)
            {
                FSLogger.Exception(new Exception($"[{interestSource.SourceID}] Wrong Addition appIDs!!!"));
                return;
            }

            FSLogger.DebugC("[%s1] Interest Source", interestSource.SourceID);

            foreach (var appid in appIDs)
            {
                FSLogger.DebugC("[%s1]  Addition APP ID: %s2", interestSource.SourceID, appid);
            }

            additionalAppIDs = appIDs;
        }

        /// <summary>
        /// Goes through the same coalescing path as vconf changes, so it may only mark a re-run if
        /// a check is already running.
        /// </summary>
        public void Refresh()
        {
            UpdateCurrentSource();
        }

        /// <summary>
        /// Static, so every monitor reads and writes one full-screen app ID cache under one lock.
        /// </summary>
        private static object lockForFullscreenAppID = new Object();
        private static string fullscreenAppID = "";

        /// <summary>
        /// Uses the visual controller top-app key when the platform supports it and its running
        /// state is not "conflict"; otherwise it uses the app framework key.
        /// </summary>
        private string GetFullScreenVconf()
        {
            if (FSSystemProperty.IsVisualControllerSupport && !IsVirtualControllerConfict()) {
                return VCONF_VS_TOP_APP_ID;
            } else {
                return VCONF_FULLSCREEN_APPID;
            }
        }

        private bool IsVirtualControllerConfict()
        {
            string vcRunningState;
            FSConfigAdapter.GetInstance().GetConfigStr(VCONF_VS_RUNNING_STATE, out vcRunningState);
            FSLogger.InfoC("%s1 : %s2", VCONF_VS_RUNNING_STATE, vcRunningState);
            return vcRunningState == "conflict";
        }

        /// <summary>
        /// A non-empty argument always replaces the cache. An empty argument reads the active key
        /// only while the cache is empty, so once filled, the cache changes only through callbacks.
        /// </summary>
        private void UpdateFullScreenAppID(string changedValue = "")
        {
            lock (lockForFullscreenAppID)
            {
                if (!string.IsNullOrEmpty(changedValue))
                {
                    FSLogger.DebugC("Update fullscreenAppID [%s1->%s2]", fullscreenAppID, changedValue);
                    fullscreenAppID = changedValue;
                }
                else if (string.IsNullOrEmpty(fullscreenAppID))
                {
                    string currentFullScreenVconf = GetFullScreenVconf();
                    string currentFullScreenAppID;
                    FSConfigAdapter.GetInstance().GetConfigStr(currentFullScreenVconf, out currentFullScreenAppID);
                    fullscreenAppID = currentFullScreenAppID;
                    FSLogger.DebugC("Set fullscreenAppID [%s1|%s2]", fullscreenAppID, currentFullScreenVconf);
                }
                FSLogger.DebugC("fullscreenAppID[%s1]", fullscreenAppID);
            }
        }

        /// <summary>
        /// If a check is running, only retry is set. For example, three calls during one check lead
        /// to exactly one re-run after it finishes.
        /// </summary>
        private void UpdateCurrentSource()
        {
            lock (autolock)
            {
                FSLogger.DebugC("[%s1] UpdateCurrentSource:: running[%s2] retry[%s3]", FSLogger.GetEnumName(interestSource.Type), running ? "T" : "F", retry ? "T" : "F");
                if (running)
                {
                    retry = true;
                    return;
                }
                running = true;
            }
            // start parallel thread
            FSParallelThread.Task((o) =>
            {
                try
                {
                    // Runs outside autolock, so new calls can mark a retry while the check is in
                    // progress.
                    CurrentSourceCheckThread();
                }
                catch (Exception e)
                {
                    FSLogger.Exception(e);
                }
                return null;
            },null, waitMs: TIMEOUT_MSEC);
        }

        private void CurrentSourceCheckThread()
        {
            try
            {
                // CheckTime wraps the whole check, including the listener dispatch.
                using (var checkTime = new CheckTime($"[{interestSource.Type}] Caller: {Caller}|{interestSource.SourceID}"))
                {
                    // The listener is reached through FSEventManager and only when Process reports
                    // a change in IsCurrent or the vc-service flag.
                    bool updated = Process();
                    if (updated)
                        FSEventManager.Send<FSEventManager.Object>(o => {
                            lock(lockForCurrentSource)
                            {
                                listener?.OnCurrentSourceChanged(IsCurrent);
                            }
                        }, new FSEventManager.Object(null));

                    FSLogger.InfoC("Caller: [%s1|%s2] isCurrent[%s3] updated[%s4]", Caller, interestSource.SourceID, IsCurrent ? "T" : "F", updated ? "T" : "F");
                }
            }
            catch (Exception e)
            {
                FSLogger.ErrorC("[%s1] Exception: %s2", FSLogger.GetEnumName(interestSource.Type), e.Message);
            }
            finally
            {
                // Always runs, so running is reset even after an exception and no check can stay
                // blocked.
                bool doUpdateCurrentSource = false;
                lock (autolock)
                {
                    doUpdateCurrentSource = retry;
                    retry = false;
                    running = false;
                }
                if (doUpdateCurrentSource)
                {
                    // The follow-up run starts only after running is cleared; otherwise it would
                    // just set retry again.
                    UpdateCurrentSource();
                }
            }
        }

        /// <summary>
        /// Returns true when IsCurrent or isVCService differs from the previous run. The registry
        /// entry is written on every run: current with vc-service gives Selected_TVPlus, current
        /// alone gives Selected, and otherwise None.
        /// </summary>
        private bool Process()
        {
            var isCurrent = false;
            var prevVCService = isVCService;
            // Only the TV branch of CheckCurrentSourceWithSourceType can set the flag again, so
            // every other outcome clears it.
            isVCService = false;
            bool ret;

            try
            {
                var needToCheckMore = CheckInterestAPPIDs(out isCurrent);

                FSLogger.DebugC("[%s1] %s2", FSLogger.GetEnumName(interestSource.Type),isCurrent ? "T" : "F");

                // When the app ID check asks for more, its own found value is discarded and
                // current_source decides.
                if (needToCheckMore)
                {
                    isCurrent = CheckCurrentSource();
                }
            }
            catch (Exception e)
            {
                FSLogger.ErrorC("[%s1] Exception: %s2", FSLogger.GetEnumName(interestSource.Type), e.Message);
            }
            FSLogger.DebugC("[%s1]:: IsCurrent[%s2->%s3] VCService[%s4 -> %s5]", FSLogger.GetEnumName(interestSource.Type),IsCurrent ? "T" : "F", isCurrent ? "T" : "F", prevVCService ? "T" : "F", isVCService ? "T" : "F");
            ret = (IsCurrent != isCurrent) || (prevVCService != isVCService);
            IsCurrent = isCurrent;
            CurrentSourceInfo.Update(interestSource.SourceID,isCurrent ? (isVCService ? Status.Selected_TVPlus : Status.Selected) : Status.None);
            return ret;
        }
        
        /// <summary>
        /// Returns whether current_source must be checked. An interest app on screen with a type of
        /// Undefined, HDMIPBP or REMOTEWORKSPACE is current at once. An interest app with any other
        /// type, or an additional app, needs the check. Any other app means not current.
        /// </summary>
        private bool CheckInterestAPPIDs(out bool found)
        {
            found = false;
            UpdateFullScreenAppID();
            // A local copy, so both list lookups compare against one value even if a callback
            // replaces the shared cache.
            string currentFullscreenAppID = fullscreenAppID;
            if (interestAppIDs.Any((id) => id == currentFullscreenAppID))
            {
                if (!NeedToCheckMore())
                {
                    found = true;
                    return false;
                }
            }
            else
            {
                if (additionalAppIDs != null && additionalAppIDs.Any((id) => id == currentFullscreenAppID))
                {
                    return true;
                }
                FSLogger.DebugC("[%s1] NONE --- %s2", FSLogger.GetEnumName(interestSource.Type), currentFullscreenAppID);
                return false;
            }
            return true;
        }

        /// <summary>
        /// These three types are decided by the app ID alone.
        /// </summary>
        private bool NeedToCheckMore()
        {
            switch (interestSource.Type)
            {
                case SourceType.Undefined:
                case SourceType.HDMIPBP:
                case SourceType.REMOTEWORKSPACE:
                    return false;
                default:
                    break;
            }
            return true;
        }

        /// <summary>
        /// True only for a TV interest source while last_service reads "vc-service".
        /// </summary>
        private bool CheckLastService()
        {
            FSLogger.DebugC("[%s1] check last_service", FSLogger.GetEnumName(interestSource.Type));
            string retStr;
            FSConfigAdapter.GetInstance().GetConfigStr(VCONF_LAST_SERVICE, out retStr);
            return (retStr == "vc-service") && (interestSource.Type == SourceType.TV);
        }

        /// <summary>
        /// Any failure during parsing or matching is logged and counts as not current.
        /// </summary>
        private bool CheckCurrentSource()
        {
            FSLogger.DebugC("[%s1] check current_source", FSLogger.GetEnumName(interestSource.Type));
            bool retVal = false;
            try
            {
                string value;
                FSConfigAdapter.GetInstance().GetConfigStr(VCONF_CURRENT_SOURCE, out value);
                string sourceType = null;
                string uuid = null;
                string mountPath = null;
                string addr = null;
                // A value starting with "{" is parsed as JSON, and its source_type is upper-cased.
                // Any other value is treated as the type name itself, so no uuid, mount path or
                // address is available.
                if (value.StartsWith("{"))
                {
                    using (var jsonMap = new JsonMap())
                    {
                        jsonMap.Parse(value);
                        sourceType = jsonMap.GetValueStr(jsonMap.GetNode("source_type"))?.ToUpperInvariant();
                        uuid = jsonMap.GetValueStr(jsonMap.GetNode("uuid"));
                        if (sourceType == "USB")
                        {
                            mountPath = jsonMap.GetValueStr(jsonMap.GetNode("mount_path"));
                        }
                        if (sourceType == "PTP")
                        {
                            addr = jsonMap.GetValueStr(jsonMap.GetNode("address_number"));
                        }
                    }
                }
                else
                {
                    sourceType = value.ToUpperInvariant();
                }
                FSLogger.DebugC("[%s1] Current:%s2|%s3|%s4|%s5", FSLogger.GetEnumName(interestSource.Type), sourceType, uuid, mountPath, addr);
                FSLogger.DebugC("[%s1] Interest:%s2|%s3", FSLogger.GetEnumName(interestSource.Type), FSLogger.GetEnumName(interestSource.Type), interestSource.UID);

                var curType = SourceType.Undefined;

                // The comparison is exact against upper-case names, so types that are not listed
                // fall to default and give false.
                switch (sourceType)
                {
                    case "TV-SERVICE":
                        {
                            // Without a resolvable type, the source counts as not current.
                            if (!GetSourceTypeFromUUID(uuid, out curType))
                            {
                                retVal = false;
                                break;
                            }
                            retVal = CheckCurrentSourceWithSourceType(curType, ref isVCService);
                            break;
                        }
                    case "DLNA":
                    case "USBCAM":
                        {
                            // Parsing ignores case; a name without a matching enum member throws
                            // and is caught below as not current.
                            curType = (SourceType)Enum.Parse(typeof(SourceType), sourceType, true);
                            retVal = (interestSource.Type == curType) && (interestSource.UID == uuid);
                            break;
                        }
                    case "PTP":
                        {
                            curType = (SourceType)Enum.Parse(typeof(SourceType), sourceType, true);
                            retVal = (interestSource.Type == curType) && (interestSource.UID == addr);
                            break;
                        }
                    case "USB":
                        {
                            curType = (SourceType)Enum.Parse(typeof(SourceType), sourceType, true);
                            // The trailing dot stops "sda1" from matching a UID containing
                            // "sda10", since "sda1." does not occur in it.
                            string mountPathWithDot = mountPath + ".";
                            retVal = (interestSource.Type == curType) && ((interestSource.UID == uuid) || (interestSource.UID.Contains(mountPathWithDot)));
                            break;
                        }
                    case "REMOTEWORKSPACE":
                        {
                            curType = (SourceType)Enum.Parse(typeof(SourceType), sourceType, true);
                            retVal = interestSource.Type == curType;
                            break;
                        }
                    default:
                        break;
                }
            }
            catch (Exception e)
            {
                FSLogger.ErrorC("[%s1] Exception: %s2", FSLogger.GetEnumName(interestSource.Type), e.Message);
            }
            return retVal;
        }

        #region check logic with source type

        /// <summary>
        /// Strips "SOURCE_TYPE_" and converts the rest, e.g. "SOURCE_TYPE_HDMI1" gives HDMI1. If
        /// that yields Undefined, it asks the TV service for the main profile's current source
        /// under the timeout. It returns whether a type other than Undefined was found.
        /// </summary>
        private bool GetSourceTypeFromUUID(string uuid, out SourceType sourceType)
        {
            sourceType = SourceType.Undefined;
            try
            {
                if (!string.IsNullOrEmpty(uuid))
                {
                    //Remove SOURCE_TYPE_ string from uuid like below
                    //SOURCE_TYPE_USB -> USB
                    string sourceName = uuid.Replace("SOURCE_TYPE_", "");
                    sourceType = ConvertSourceNameToSourceType(sourceName);
                    FSLogger.DebugC("[%s1] SourceType from UUID: %s2", FSLogger.GetEnumName(interestSource.Type), FSLogger.GetEnumName(sourceType));
                }

                if (sourceType == SourceType.Undefined)
                {
                    // from TVS
                    SourceEvent source = SourceEvent.Undefined;
                    int result = 0;
                    FSTimeoutCall.Run((o) =>
                    {
                        using (ISourceControl sourceControl = TVServiceAPI.Instance().CreateSourceControl(Profile.Main, 0))
                        {
                            result = sourceControl.GetCurrentSourceInfo(ref source);
                        }
                    }, timeoutMs: TIMEOUT_MSEC);

                    if (result != (int)Tv_Result.TV_SUCCESS)
                    {
                        FSLogger.ErrorC("[%s1] Cannot get current source type from GetCurrentSourceInfo!!! result : %d1", FSLogger.GetEnumName(interestSource.Type), result);
                    }
                    else
                    {
                        // The TV service value is cast by number, so the two enums are taken to
                        // share values.
                        sourceType = (SourceType)source;
                        FSLogger.DebugC("[%s1] SourceType from TVS: %s2", FSLogger.GetEnumName(interestSource.Type), FSLogger.GetEnumName(sourceType));
                    }
                }
            }
            catch (Exception e)
            {
                FSLogger.ErrorC("[%s1] Exception: %s2", FSLogger.GetEnumName(interestSource.Type), e.Message);
            }
            return sourceType != SourceType.Undefined;
        }

        /// <summary>
        /// Maps "DISPLAY_PORT" by hand and parses other names without regard to case; a name
        /// without a member is logged and yields Undefined.
        /// </summary>
        private SourceType ConvertSourceNameToSourceType(string sourceName)
        {
            SourceType sourceType = SourceType.Undefined;
            try
            {
                /*
                 * DISPLAY_PORT is used in source list, while
                 * DISPLAYPORT is used in source type
                 * So the naming's not matched and we need to map DISPLAY_PORT to the SourceType DISPLAYPORT
                 */
                switch (sourceName)
                {
                    case "DISPLAY_PORT":
                        sourceType = SourceType.DISPLAYPORT;
                        break;
                    default:
                        sourceType = (SourceType)Enum.Parse(typeof(SourceType), sourceName, true);
                        break;
                }
            }
            catch(ArgumentException e)
            {
                FSLogger.Error(e);
            }
            return sourceType;
        }

        /// <summary>
        /// True only when the current type equals the interest type and, for HDMI, the MBR activity
        /// index fits the interest UID. For TV it also writes the vc-service flag through the ref
        /// argument.
        /// </summary>
        private bool CheckCurrentSourceWithSourceType(SourceType sourceType, ref bool isVCService)
        {
            FSLogger.DebugC("[%s1] Current:%s2 Interest:%s3|%s4", FSLogger.GetEnumName(interestSource.Type), FSLogger.GetEnumName(sourceType), FSLogger.GetEnumName(interestSource.Type), interestSource.UID);

            switch (sourceType)
            {
                case SourceType.TV:
                    {
                        if (interestSource.Type == sourceType)
                        {
                            //check VC
                            isVCService = CheckLastService();
                            return true;
                        }
                        break;
                    }
                case SourceType.AV1:
                case SourceType.AV2:
                case SourceType.AV3:
                case SourceType.COMP1:
                case SourceType.COMP2:
                case SourceType.COMP3:
                case SourceType.DISPLAYPORT:
                case SourceType.USB_C:
                    {
                        if (interestSource.Type == sourceType)
                        {
                            return true;
                        }
                        break;
                    }
                case SourceType.HDMI1:
                case SourceType.HDMI2:
                case SourceType.HDMI3:
                case SourceType.HDMI4:
                case SourceType.HDMI5:
                case SourceType.HDMI6:
                case SourceType.HDMI7:
                case SourceType.HDMI8:
                    {
                        if (interestSource.Type != sourceType) break;
                        // Queried only after the type matched, so other HDMI inputs do not trigger
                        // an MBR call.
                        int activityIndex = GetMbrCurrentActivityIndex();

                        // Interest "HDMI2" with index -2 is current; the same interest with index
                        // 0 falls through and is not current.
                        if (string.IsNullOrEmpty(interestSource.UID) && activityIndex == -2) return true; //hdmi is current and not multisource
                        // Interest "HDMI2/1" is current at index 1 but not at 0; a negative index
                        // or a non-numeric UID also means not current.
                        if (activityIndex >= 0 && int.TryParse(interestSource.UID, global::System.Globalization.NumberStyles.Any, global::System.Globalization.CultureInfo.InvariantCulture, out int interestActivityIndex))
                        {
                            if (interestActivityIndex == activityIndex)
                            {
                                return true;
                            }
                        }
                        break;
                    }
                default:
                    break;
            }

            return false;
        }

        /// <summary>
        /// Starts at -2, which is returned unless the call run through FSTimeoutCall assigns a
        /// value first.
        /// </summary>
        private int GetMbrCurrentActivityIndex()
        {
            int activityIndex = -2;
            FSTimeoutCall.Run((o) =>
            {
                activityIndex = (int)Tizen.TV.System.Mbr.Mbr.GetActivityIndex();
            }, timeoutMs: TIMEOUT_MSEC);
            FSLogger.DebugC("[%s1] CurrentActivityIndex:%d1", interestSource.SourceID, activityIndex);
            return activityIndex;
        }
        #endregion

        /// <summary>
        /// Typed Vdb keys are not used by this monitor.
        /// </summary>
        public void OnChangeValue(Vdb.StringKey key, string value)
        {
        }

        public void OnChangeValue(Vdb.IntegerKey key, int value)
        {
        }

        /// <summary>
        /// Acts only on the custom refresh key and only when GetCount reports at least two registry
        /// entries of this type, e.g. two HDMI1 monitors with different UIDs; a count of 1 does
        /// nothing.
        /// </summary>
        public void OnChangeValue(string key, object value)
        {
            if (key == VDB_CUSTOM_REFRESH)
            {
                var count = CurrentSourceInfo.GetCount(interestSource.Type);
                FSLogger.DebugC("[%s1] same:%d1", interestSource.SourceID,count);
                if (count >= 2)
                {
                    Refresh();
                }
            }
        }

        /// <summary>
        /// While one of these apps is full screen, vconf changes do not start a check, so the last
        /// result stands.
        /// </summary>
        readonly static List<string> currentSourceMonitorBlackList = new List<string>
        {
            "com.quavilor.tv.csfs", //CoBA Framework (External apps cannot launch this app)
        };
    }
}
