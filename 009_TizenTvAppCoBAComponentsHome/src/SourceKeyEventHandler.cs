/*
 * Cycles the TV input source on each source-key press and, after a short idle delay, switches to
 * the source whose tile got focus. The constructor registers with BPIFactory so that OnBPIEvent
 * receives key and GUI-hide events. On a source key, OnProcessSourceKey works out the current
 * source, the focused tile and the next tile in the sorted visible list. SetFocus then launches
 * the source-key handling package with that tile ID. A later SetAutoSourceChange with the same ID
 * starts a polling timer thread; if nothing stops it within about two seconds, DoSourceChange is
 * posted to FSEventManager. toBeSetFocusedComponentID, timerEnable and the thread field are shared
 * between these calls and the timer thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
// using Tizen.TV.Service.CoBA.Common.DataModel; (no file declares this namespace; nothing in it is used here)
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.Service.CoBA.Core.Util;

using System.Threading;

using Config = Tizen.TV.System.Config;
using Vconf = Tizen.TV.System.Vconf;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    public class SourceKeyEventHandler : IChangeApp, OnBPIListener
    {
        /// <summary>
        /// Process-wide cache of the package name read by SourceKeyHandlingPackageName; it stays
        /// null or empty until a read succeeds, so a failed read is retried on the next access.
        /// </summary>
        private static string sourceKeyHandlingPackageName = null;

        /// <summary>
        /// Idle time in milliseconds that the timer thread waits before it posts the source change.
        /// </summary>
        private static readonly int AUTO_SOURCE_CHANGE_ELAPSEDTIME = 2 * 1000; // 2 sec
        /// <summary>
        /// Polling step in milliseconds; the timer loop sleeps this long and then adds it to its
        /// elapsed count.
        /// </summary>
        private static readonly int DELAY_FOR_LOOP = 10;

        /// <summary>
        /// Custom system-info key whose value names the package that SetFocus launches.
        /// </summary>
        private static readonly string FMS_SOURCEKEY_HANDLING_PACKAGE = "com.quavilor/featureconf/eden.source_key_handling_package";

        /// <summary>
        /// Source layer whose direct children are the source tiles; focus checks compare parent IDs
        /// against its ID.
        /// </summary>
        Component sourceLayerComponent;
        AppListManager alm;
        /// <summary>
        /// Fills a caller-supplied list with the layer's child IDs in display order; both the
        /// first-source fallback and next-source cycling rely on that order.
        /// </summary>
        DelegateGetSortedVisibleChildList delegateGetSortedVisibleChildList = null;

        bool isSupportTVPlusTileForExternalLayer = false;

        Thread autoSourceChangeTimerThread = null;
        bool timerEnable = false;
        /// <summary>
        /// Tile ID that SetFocus asked to focus with auto change armed; SetAutoSourceChange starts
        /// the timer only for a matching ID, and hide events, stops and failures clear it.
        /// </summary>
        string toBeSetFocusedComponentID = null;

        /// <summary>
        /// Null when no tile has focus or the focused tile's class cannot auto-change;
        /// CurrentFocusedComponent treats null as focus outside the source tiles.
        /// </summary>
        string focusedSourceTileID = null;

        public SourceKeyEventHandler(Component sourceLayerComponent, DelegateGetSortedVisibleChildList getChildList, bool supportTVPlusForExternalLayer)
        {
            using (new CheckTime("SourceKeyEventHandler:Constructor"))
            {
                this.sourceLayerComponent = sourceLayerComponent;
                delegateGetSortedVisibleChildList = getChildList;
                isSupportTVPlusTileForExternalLayer = supportTVPlusForExternalLayer;

                // Passes this handler as the IChangeApp receiver; SourceComponent later resolves
                // component IDs through this manager.
                alm = new AppListManager(this);

                timerEnable = false;

                // Without this registration OnBPIEvent is never called, so source-key presses are
                // ignored.
                BPIFactory.GetInstance().RegisterEvent(this);
            }
        }

        ~SourceKeyEventHandler()
        {
            FSLogger.DebugC();
            // Unregisters and stops any running timer so that no further events or a pending
            // source change reach a finalized handler.
            BPIFactory.GetInstance().UnregisterEvent(this);

            RequestStopTimer();

            alm = null;
            sourceLayerComponent = null;
        }

        public void SetFocusedChildID(string focusedSourceTileID)
        {
            FSLogger.DebugC("Focus Changed %s1 -> %s2", this.focusedSourceTileID, focusedSourceTileID);

            // A tile whose class is in autoSourceChangeNotSupportedList is stored as null, so the
            // next source key is handled as a first entry and not as cycling.
            if (focusedSourceTileID != null)
            {
                string classId, instanceId;
                Component.SeperateComponentID(focusedSourceTileID, out classId, out instanceId);

                if (Globals.autoSourceChangeNotSupportedList.Contains(classId))
                {
                    focusedSourceTileID = null;
                }
            }

            this.focusedSourceTileID = focusedSourceTileID;
        }

        public void OnBPIEvent(BPIEvent e)
        {
            // Events are dropped while the source layer component is no longer valid.
            if (!CompSourceCommon.IsValidComponent(sourceLayerComponent.ID, sourceLayerComponent))
                return;

            if (e == BPIEvent.SOURCE_KEY)
            {
                FSLogger.InfoC("Source key pressed");
                OnProcessSourceKey();
            }
            else if (e == BPIEvent.EVENT_GUI_HIDE)
            {
                // Hiding the GUI cancels the pending target, so a later SetAutoSourceChange for
                // that ID returns false and no timer starts.
                toBeSetFocusedComponentID = null;
                FSLogger.Info("BPIEvent Hide : toBeSetFocusedComponentID: " + toBeSetFocusedComponentID + ")");
            }
        }

        void OnProcessSourceKey()
        {
            using (new CheckTime("SourceKeyEventHandler:OnProcessSourceKey"))
            {
                try
                {
                    // Null when the current source cannot be read; the first visible tile that
                    // supports auto change is then used as the current source.
                    string currentSourceComponentID = CurrentSourceComponentID();

                    // init with First
                    if (currentSourceComponentID == null)
                    {
                        FSLogger.InfoC("currentSourceComponentID is null ---> Set To 1st source on Source Preview!!!");
                        List<string> fullChildList = new List<string>();
                        // The delegate fills the list by reference; an empty result makes
                        // FirstOrDefault return null, and SourceComponent then falls back to the
                        // first visible source item.
                        delegateGetSortedVisibleChildList(ref fullChildList);

                        var visibleChildList = fullChildList.Where(x =>
                        {
                            string classId, instanceId;
                            Component.SeperateComponentID(x, out classId, out instanceId);
                            return !Globals.autoSourceChangeNotSupportedList.Contains(classId);
                        }).ToList();

                        currentSourceComponentID = visibleChildList.FirstOrDefault();
                    }

                    Component focusedComponent = CurrentFocusedComponent();
                    // With focus outside the source tiles this returns the current source itself,
                    // so the first press only moves focus to the active source's tile.
                    string nextSourceComponentID = NextSourceComponentID(currentSourceComponentID, focusedComponent);
                    Component nextSourceComponent = SourceComponent(nextSourceComponentID);

                    // Any running timer from an earlier press is cancelled and its pending ID
                    // cleared before a new target is chosen.
                    RequestStopTimer();

                    if (nextSourceComponent == null)
                        throw new NullReferenceException("Cannot find [" + nextSourceComponentID + "] Component");

                    bool autoSourceChange = true;

                    // Focus that is null or under another parent means the user is entering the
                    // source list, so the new focus must not trigger an automatic source change.
                    if (focusedComponent == null || (focusedComponent.Parent != null && focusedComponent.Parent.ID != sourceLayerComponent.ID))
                    {
                        // Entering Source Listing
                        FSLogger.InfoC("Source Key is pressed for first entering. (curFocusedComponent: %s1)", focusedComponent?.ID);

                        autoSourceChange = false;
                    }

                    SetFocus(nextSourceComponent, autoSourceChange);
                }
                catch (Exception e)
                {
                    FSLogger.InfoC("Exception: %s1", e.Message);
                }
            }
        }

        /**
         * Get Current Source info
         * Other plugin extension SourceID must be Primary SourceType("t")
         * but tv source itself is not, so made it with classID("s/tv")
         * @return ID("s#t") of current source
         */
        string CurrentSourceComponentID()
        {
            // Maps the active source to its tile ID. When TV Plus tiles are supported and the
            // source is EXTERNAL, the ID uses the TV class with the TV Plus or TV instance, chosen
            // by the reported status; otherwise the ID comes from the source's type. Returns null
            // when no current source is reported.
            string currentSourceID;
            CurrentSourceInfo.Status status;
            CurrentSourceInfo.GetCurrentSource(out currentSourceID, out status);
            if (currentSourceID == null)
            {
                FSLogger.InfoC("Cannot get Current Source ID");
                return null;
            }

            string currentSourceComponentID;

            if (isSupportTVPlusTileForExternalLayer && currentSourceID == SourceType.EXTERNAL.ToString())
            {
                currentSourceComponentID = Component.ComponentID(Globals.CLASS_ID_TV,
                    status == CurrentSourceInfo.Status.Selected_TVPlus ? Globals.TV_TVPLUS : Globals.TV_TV
                );
            }
            else
            {
                SourceType type = SourceManager.GetInstance().SourceType(currentSourceID);
                currentSourceComponentID = CompSourceCommon.GenerateComponentID(type, currentSourceID);
            }

            FSLogger.InfoC("  current sourceID : %s1", currentSourceComponentID);
            return currentSourceComponentID;
        }

        /**
         * Check current focused component
         * If source preview is entered first, return null
         */
        Component CurrentFocusedComponent()
        {
            // Reads the last focused component as a JSON string and takes its "id" member, then
            // looks that ID up among the source layer control's components; a missing control or
            // list yields null.
            string prevFocusedCompInfo = Vconf.GetString("memory/boot/dyboost/eden_onfocus");
            JsonMap jsonMapPrevFocusedCompInfo = new JsonMap();
            jsonMapPrevFocusedCompInfo.Parse(prevFocusedCompInfo);
            string focusedCompID = jsonMapPrevFocusedCompInfo.GetValueStr(jsonMapPrevFocusedCompInfo.GetNode("id"));

            Component focusedComp = sourceLayerComponent.m_control?.listComponent?.Find(item => item.ID.Equals(focusedCompID));

            // A match is discarded when no supported source tile is recorded as focused, so a
            // stale stored ID cannot pass as focus inside the source list.
            if (this.focusedSourceTileID == null && focusedComp != null)
            {
                FSLogger.ErrorC("[memory/boot/dyboost/eden_onfocus] %s1, But it is not original source layer's child", focusedComp?.ID);
                focusedComp = null;
            }

            FSLogger.InfoC("focused component ID : %s1", focusedComp?.ID);

            // The JsonMap is disposed here, after use; this point is reached only when no earlier
            // call throws.
            jsonMapPrevFocusedCompInfo.Dispose();
            return focusedComp;
        }

        /**
         * Get Next SourceID
         */
        string NextSourceComponentID(string currentSourceComponentID, Component focusedComponent)
        {
            // Null or empty input returns null, which SourceComponent treats as a request for the
            // first visible source item.
            if (String.IsNullOrEmpty(currentSourceComponentID))
            {
                FSLogger.InfoC("No current sourceID!");
                return null;
            }

            List<string> fullChildList = new List<string>();
            delegateGetSortedVisibleChildList(ref fullChildList);

            foreach (string source in fullChildList)
            {
                FSLogger.InfoC("  source  : %s1", source);
            }

            string result;

            // Cycling happens only when focus is on a direct child of the source layer whose class
            // supports auto change; any other case keeps the current source.
            if (focusedComponent != null
                && focusedComponent.Parent != null
                && focusedComponent.Parent.ID == sourceLayerComponent.ID
                && !Globals.autoSourceChangeNotSupportedList.Contains(focusedComponent.ClassID))
            {
                List<string> visibleChildList = fullChildList.Where(x =>
                {
                    string classId, instanceId;
                    Component.SeperateComponentID(x, out classId, out instanceId);
                    return !Globals.autoSourceChangeNotSupportedList.Contains(classId);
                }).ToList();

                foreach (string source in visibleChildList)
                {
                    FSLogger.InfoC("  source only : %s1", source);
                }

                int totalSourcesCount = visibleChildList.Count;
                int currentSourceComponentIDIndex = visibleChildList.IndexOf(currentSourceComponentID);
                // The focused tile's index wins over the current source's index, so repeated
                // presses walk forward from focus even before the source changes.
                int focusedComponentIndex = visibleChildList.IndexOf(focusedComponent.ID);

                FSLogger.InfoC("   total : %d1    current source index: %d2   focused component index: %d3",
                    totalSourcesCount, currentSourceComponentIDIndex, focusedComponentIndex);

                if (focusedComponentIndex >= 0)
                {
                    FSLogger.InfoC("    valid focusedComponentIndex:[%d1]", focusedComponentIndex);
                    currentSourceComponentIDIndex = focusedComponentIndex;
                }

                // Advances with wrap-around. Example: list [A,B,C] with focus on C gives index 2,
                // equal to count-1, so A is returned. If neither the current nor the focused ID is
                // in the list, the index is -1, so with three items index 0 (A) is returned.
                if (currentSourceComponentIDIndex == totalSourcesCount - 1)
                {
                    result = visibleChildList[0];
                }
                else
                {
                    result = visibleChildList[currentSourceComponentIDIndex + 1];
                }

            }
            else
            {
                result = currentSourceComponentID;
            }

            FSLogger.InfoC("    Next Source Component ID:[%s1]", result);

            return result;
        }

        /// <summary>
        /// Resolves a tile ID to its Component, accepting only a candidate whose parent has the
        /// source layer's class ID.
        /// </summary>
        Component SourceComponent(string sourceComponentID)
        {
            List<Component> siblings = new List<Component>();
            Component result = null;

            if (String.IsNullOrEmpty(sourceComponentID))
            {
                // In case of source key for the first time after home activity starts, sourceID is null.
                FSLogger.InfoC("    sourceComponentID is null. Find first source item");

                // With no ID, takes the first "s/source" component and scans its visible children
                // in order, returning the first visible grandchild found; null if there is none.
                alm.GetComponents("s/source", ref siblings);

                Component sourceAppComponent = siblings.Where(comp => comp.ClassID == "s/source").FirstOrDefault();

                List<Component> applicationComponents = sourceAppComponent?.ChildAll() ?? new List<Component>();


                foreach (Component child in applicationComponents)
                {
                    if (!child.Visible)
                    {
                        continue;
                    }

                    // Found the first application component
                    result = child.ChildAll().Where(comp => comp.Visible).FirstOrDefault();  // TV, HDMI etc
                    if (result != null)
                    {
                        break;
                    }
                }
            }
            else
            {
                alm.GetComponents(sourceComponentID, ref siblings);
                foreach (var comp in siblings)
                {
                    FSLogger.InfoC("  Source Candidates : %s1", comp.ClassID);
                }
                // Several components can share an ID; only the one placed under the source layer
                // counts as the source tile.
                result = siblings.Where(comp => comp.Parent?.ClassID == Globals.CLASS_ID_SOURCE_LAYER).FirstOrDefault();
            }

            FSLogger.InfoC("  Found:[%s1] Source Component : %s2", (result != null) ? "T" : "F", result?.ID);
            return result;
        }

        void SetFocus(Component component, bool autoSourceChange)
        {
            try
            {
                FSLogger.InfoC("SetFocus to %s1. (autoSourceChange: %s2)", component.ID, autoSourceChange ? "T" : "F");

                if (autoSourceChange)
                {
                    // Recorded before the launch so that the SetAutoSourceChange call for this ID
                    // can start the timer; the catch clears it again if the launch fails.
                    toBeSetFocusedComponentID = component.ID;
                }

                // Extras tell the launched package to focus the given tile because of the source
                // key.
                var extras = new Dictionary<string, string> {
                    { "FocusToSystemByKey", "source_key" },
                    { "FocusTileID", component.ID }
                };

                string pkgName = SourceKeyHandlingPackageName;
                // The system-info custom string takes precedence; the FSConfigAdapter value is
                // used only when that is null or empty.
                if (String.IsNullOrEmpty(pkgName))
                {
                    FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.SOURCEKEY_HANDLING_PACKAGE, out pkgName);
                }

                AppLauncher.LaunchApp(pkgName, extras);
            }
            catch (Exception error)
            {
                toBeSetFocusedComponentID = null;

                FSLogger.ErrorC("Cannot set focus to %s1 - Exception : %s2", component.ID, error.Message);
            }
        }


        /// <summary>
        /// Returns true only when the ID matches the pending target and is not already the current
        /// source. Every other path, including exceptions, clears the pending ID and returns false,
        /// so an ID starts the timer at most once.
        /// </summary>
        public bool SetAutoSourceChange(string ID)
        {
            FSLogger.InfoC("SetAutoSourceChange --- ID:[%s1]", ID);

            try
            {
                // Do Not Change, if current source is same as request.
                string currentSource = CurrentSourceComponentID();
                FSLogger.InfoC("Current Source:[%s1]  New ID:[%s2]", currentSource, ID);
                if (currentSource == ID)
                {
                    FSLogger.InfoC("  Current Source Component ID was requested... ID:[%s1] ---> need to stop!!!", ID);
                    toBeSetFocusedComponentID = null;
                    return false;
                }

                // Change if ID is valid
                if (toBeSetFocusedComponentID == ID)
                {
                    autoSourceChangeTimerThread = null;
                    timerEnable = true;

                    // The thread receives the ID as its start argument, so it keeps its target
                    // even if the shared field is cleared later.
                    autoSourceChangeTimerThread = new Thread(AutoSourceChangeTimerThread);
                    autoSourceChangeTimerThread.Start(toBeSetFocusedComponentID);

                    return true;
                }
            }
            catch (Exception e)
            {
                FSLogger.ErrorC("%s1", e.Message);
            }

            toBeSetFocusedComponentID = null;
            return false;
        }

        public void ResetAutoSourceChange(string ID)
        {
            FSLogger.InfoC("ResetAutoSourceChange - Next:[%s1], Request:[%s2]", toBeSetFocusedComponentID, ID);

            // Stops the timer but keeps the pending ID, so a later SetAutoSourceChange with the
            // same ID can start it again.
            RequestStopTimer(true);
        }

        private void AutoSourceChangeTimerThread(object obj)
        {
            try
            {
                FSThread.SetName("AutoSrcChange");

                // The thread exits without any change when the ID is missing or TTS is on.
                string setFocusID = obj as string;
                if (String.IsNullOrEmpty(setFocusID))
                {
                    FSLogger.InfoC("setFocusID is null! --> Stop Thread");
                    return;
                }

                if (FlagTtsEnable())
                {
                    FSLogger.InfoC("TTS is ON - Do Not Change Source : [%s1]", setFocusID);
                    return;
                }

                int elapsedTime = 0;

                bool isTimerTimeout = false;
                // Polls timerEnable every 10 ms; elapsedTime reaches 2010 after 201 steps, the
                // first value above 2000, which sets the timeout flag.
                while (timerEnable)
                {
                    Thread.Sleep(DELAY_FOR_LOOP);
                    elapsedTime += DELAY_FOR_LOOP;

                    if (elapsedTime > AUTO_SOURCE_CHANGE_ELAPSEDTIME)
                    {
                        isTimerTimeout = true;
                        break;
                    }
                }

                // timerEnable is checked again so a stop request that arrives right after the
                // timeout still suppresses the change; the change itself is posted through
                // FSEventManager and not run on this thread.
                if (timerEnable && isTimerTimeout)
                {
                    FSLogger.InfoC("Time to Source Change : [%s1]", setFocusID);
                    FSEventManager.Send<FSEventManager.Object>(DoSourceChange, new FSEventManager.Object(this, new object[] { setFocusID }), FSEventManager.Priority.High);
                }

                FSLogger.InfoC("Timer is successfully stopped!!!");
            }
            catch (ThreadInterruptedException)
            {
                FSLogger.DebugC("Timer thread is interrupted! - [%s1]", obj?.ToString());
            }
        }


        private void RequestStopTimer(bool keepID = false)
        {
            // Cleared before Interrupt so that a thread that is between sleeps also leaves its
            // loop on the next check.
            timerEnable = false;
            try
            {
                autoSourceChangeTimerThread?.Interrupt();

                FSLogger.InfoC("Timer is successfully stopped!!! -- [%s1]", toBeSetFocusedComponentID);

                autoSourceChangeTimerThread = null;
                if (!keepID)
                {
                    toBeSetFocusedComponentID = null;
                }
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
        }

        private bool FlagTtsEnable()
        {
            bool isTTSEnabled;
            FSConfigAdapter.GetInstance().GetConfigBool(FSConfigAdapter.BoolKey.FLAG_TTS_ENABLE, out isTTSEnabled);
            return isTTSEnabled;
        }

        /// <summary>
        /// Posted callback that receives the handler as userdata and the ID as the first element of
        /// an object array. It resolves the tile and asks it to change source; a missing tile is
        /// skipped, and a tile that is not a CompSourceBase raises an exception that is logged.
        /// </summary>
        private static void DoSourceChange(FSEventManager.Object context)
        {
            try
            {
                var receiver = context.userdata as SourceKeyEventHandler;
                if (receiver != null)
                {
                    string id = ((object[])context.param)[0].ToString();

                    string classId, instanceId;
                    Component.SeperateComponentID(id, out classId, out instanceId);

                    Component component = receiver.SourceComponent(id);
                    if (component == null)
                    {
                        FSLogger.ErrorC("Not Exist:[%s1] ... SKIP!", id);
                        return;
                    }

                    CompSourceBase sourceBase = component as CompSourceBase;
                    if (sourceBase != null)
                    {
                        sourceBase.DoSourceChange();
                    }
                    else
                    {
                        throw new Exception("Invalid Source Component!");
                    }
                }
            }
            catch (Exception e)
            {
                FSLogger.ErrorC("Exception: %s1", e.Message);
            }
        }

        /// <summary>
        /// Read lazily from system info on first access. On an exception it returns null and leaves
        /// the cache empty, so the read is tried again next time.
        /// </summary>
        public static string SourceKeyHandlingPackageName
        {
            get
            {
                if (String.IsNullOrEmpty(sourceKeyHandlingPackageName))
                {
                    try
                    {
                        sourceKeyHandlingPackageName = Config.system_info.GetCustomString(FMS_SOURCEKEY_HANDLING_PACKAGE);
                        FSLogger.DebugC("[%s1|%s2]", FMS_SOURCEKEY_HANDLING_PACKAGE, sourceKeyHandlingPackageName);
                    }
                    catch (Exception e)
                    {
                        FSLogger.ErrorC("Exception:[%s1] - %s2", FMS_SOURCEKEY_HANDLING_PACKAGE, e.Message);
                        return null;
                    }
                }

                return sourceKeyHandlingPackageName;
            }
        }

        /// <summary>
        /// Application list changes are ignored; these members only satisfy IChangeApp, which the
        /// AppListManager constructor takes.
        /// </summary>
        public void OnAddApp(string id)
        {
        }

        public void OnRemoveApp(string id)
        {
        }

        public void OnMoveApp(string id)
        {
        }
    }
}
