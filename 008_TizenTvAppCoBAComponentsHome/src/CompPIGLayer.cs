/*
 * Runs one home-screen PIG layer whose kind (Recent, Recommended or Default) is read from the
 * dot-separated instance ID in the constructor. That kind decides which component cache is built,
 * what Run sets up and what OnExit tears down. Every kind gets a 500 ms reload timer;
 * OnReloadLayers restarts it, and its OnTimer reloads children, elements and the item. A
 * Recommended layer also gets a one-minute UpdateTimer that reloads children when tiles time out
 * or new ones appear. It also listens for "PM.OnUpdate" notices naming this layer, and these
 * refresh the shared RecommendedData.
 */
using System;
using System.Collections.Generic;
using Component = Tizen.TV.Service.CoBA.Core.Component;
using Tizen.TV.Service.CoBA.BPI;
using FSLogger = Tizen.TV.Service.CoBA.Common.FSLogger;
using CSTimer = Tizen.TV.Service.CoBA.BPI.Library.CSTimer;
using Tizen.TV.Service.CoBA.BPI.Library;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    public class CompPIGLayer : Component, Tizen.TV.Service.CoBA.BPI.Library.ITimer, Tizen.TV.Service.CoBA.Core.IChangeValue
    {
        /// <summary>
        /// Stays None when the first ID token matches no kind; CreateComponentCache then throws, so
        /// the constructor fails.
        /// </summary>
        public PIGType Type { get; private set; }= PIGType.None;
        /// <summary>
        /// Delay for reloadTimer, in the same unit as CHANNEL_UPDATE_INTERVAL below, whose comment
        /// marks 60000 as one minute.
        /// </summary>
        private static readonly uint TIMER_DELAY = 500;
        public const string CLASS_ID = "s/livetv.pig_layer";

        /// <summary>
        /// sectionID is set only for Recommended IDs with exactly two tokens; otherwise it keeps
        /// this empty default.
        /// </summary>
        string sectionID = "";
        string sourceID = "";
        /// <summary>
        /// sourceID and maxChNum are filled only from three-token Default IDs; otherwise they stay
        /// at these defaults.
        /// </summary>
        string maxChNum = "0";
        /// <summary>
        /// Created only for Recommended layers in Run and destroyed in OnExit.
        /// </summary>
        UpdateTimer tileUpdateTimer = null;
        CSTimer reloadTimer = null;

        /// <summary>
        /// Matches ReloadChildWithMainThread, so that method can be passed to UpdateChildList as
        /// its follow-up step.
        /// </summary>
        public delegate void ReloadChildAction(FSEventManager.Priority priority, string ipControlType);
        /// <summary>
        /// Built only for Recommended layers and shared with their cache; every other kind leaves
        /// it null, so UpdateChildList and CheckTileUpdate bail out.
        /// </summary>
        RecommendedData recData = null;
        ComponentCache compCache = null;

        public CompPIGLayer(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            // Must run before CreateComponentCache, which picks the cache from Type and the parsed
            // IDs.
            ParseInstanceID();
            compCache = CreateComponentCache();
            m_control = new Tizen.TV.Service.CoBA.Core.ComponentControl(this, compCache);
            Elements = new Tizen.TV.Service.CoBA.BPI.Element[] { new CompPIGLayerElement(this) };
            CurrentElement = Elements[0];
        }

        /// <summary>The layer's title: the recent layer's "Recent"; the others have none.</summary>
        public string GetTitle()
        {
            return Type == PIGType.Recent ? ResourceLiveTV.Text(ResourceLiveTV.TextType.TV_SID_UNIVERSAL_RECENT) : null;
        }

        public static Tizen.TV.Service.CoBA.Core.Component Alloc(Component parent, string instanceId)
        {
            return new CompPIGLayer(parent, instanceId);
        }

        public override void OnExit()
        {
            FSLogger.DebugC(ID);

            // The base exit runs first; the kind-specific cache and the timers are released after
            // it.
            base.OnExit();


            // Each cast names the cache class CreateComponentCache made for that kind; with `as`,
            // a mismatch yields null and Dispose is skipped.
            if (Type == PIGType.Recent)
            {
                (compCache as CompCacheRecentPIGLayer)?.Dispose();
            }
            else if (Type == PIGType.Recommended)
            {
                // Undoes the listener registration made in Run, so later notices no longer reach
                // OnChangeValue.
                Singleton<Vdb>.GetInstance().UnregisterListener("PM.OnUpdate", this);
                tileUpdateTimer?.Destroy();
                tileUpdateTimer = null;
                recData = null;
                (compCache as CompCacheRecommendedPIGLayer)?.Dispose();
            }
            else if(Type == PIGType.Default)
            {
                (compCache as CompCacheDefaulPIGLayer)?.Dispose();
            }

            // Reached for every kind, since Run creates the reload timer whatever the Type.
            reloadTimer?.Stop();
            reloadTimer = null;
        }

        public override void Run(int syncCount = 0)
        {
            // Recent layers always run with a sync count of 1, overriding the argument.
            if (Type == PIGType.Recent) syncCount = 1;
            FSLogger.DebugC("Run Start %s1 (syncCount: %d1)", syncCount, ID);

            try
            {
                // If creating a timer throws, the error is logged, the rest of the Recommended
                // setup is skipped and base.Run still runs.
                reloadTimer = BPIFactory.GetInstance().GetLibrary().GetTimer(TIMER_DELAY);
                reloadTimer.SetHandler(this);

                if (Type == PIGType.Recommended)
                {
                    (compCache as CompCacheRecommendedPIGLayer)?.Run();
                    // The UpdateTimer constructor starts the one-minute timer itself.
                    tileUpdateTimer = new UpdateTimer(this);
                    Singleton<Vdb>.GetInstance().RegisterListener("PM.OnUpdate", this);
                }
            }
            catch (Exception e)
            {
                FSLogger.ErrorC("Can't create timer %s1", e.Message);
            }

            base.Run(syncCount);
        }


        /// <summary>
        /// Callback of reloadTimer. Order: children are reloaded first, then the elements and the
        /// item are refreshed. Both paths return false.
        /// </summary>
        public bool OnTimer()
        {
            using (new CheckTime("Reload child layers:" + ID))
            {
                // An invalid component is not reloaded.
                if (Valid == false)
                {
                    FSLogger.ErrorC("%s1 is invalid component", ID);
                    return false;
                }

                ReloadChild();
                UpdateElements();
                UpdateItem();
            }
            return false;
        }

        /// <summary>
        /// Left empty: only the string-keyed overload below acts on notices.
        /// </summary>
        public void OnChangeValue(Vdb.StringKey key, string value)
        {

        }

        public void OnChangeValue(Vdb.IntegerKey key, int value)
        {
        }

        /// <summary>
        /// Only a "PM.OnUpdate" whose value's text equals this layer's ID counts. It refreshes the
        /// cache alone: no action is passed, so nothing is reloaded.
        /// </summary>
        public void OnChangeValue(string key, object value)
        {
            if (key == "PM.OnUpdate")
            {
                if (value != null && value.ToString() == ID)
                {
                    FSLogger.InfoC("[%s1] %s2", key, ID);
                    UpdateChildList(null);
                }
            }
        }

        /// <summary>
        /// Refreshes recData's cache, then calls the action on the same thread. Without recData,
        /// meaning any non-Recommended layer, it logs and returns before the action.
        /// </summary>
        public void UpdateChildList(ReloadChildAction action, FSEventManager.Priority priority = FSEventManager.Priority.High, string ipControlType = null)
        {
            if (recData == null)
            {
                FSLogger.ErrorC("recData is null!!!");
                return;
            }

            recData.UpdateCache();

            if (action != null)
                action(priority, ipControlType);
        }


        public void ReloadChildWithMainThread(FSEventManager.Priority priority, string ipControlType)
        {
            // The reload and the IP-control update run inside the delegate sent through
            // FSEventManager at the given priority, not on the calling thread.
            FSEventManager.Send(delegate (FSEventManager.Object obj)
            {
                ReloadChild();

                // A null or empty type leaves the children's IP control type unchanged.
                if ( string.IsNullOrEmpty(ipControlType) == false)
                {
                    CheckAndUpdateIPControlType(ipControlType);
                }
            }, null, priority);
        }

        /// <summary>
        /// The cache refresh runs as a parallel task. Only after it finishes is the reload posted
        /// back through FSEventManager; when recData is null, nothing is posted.
        /// </summary>
        public void UpdateChildListAndReloadChild(FSEventManager.Priority priority = FSEventManager.Priority.High, string ipControlType = null)
        {
            FSParallelThread.Task(delegate (object o)
            {
                UpdateChildList(ReloadChildWithMainThread, priority, ipControlType);
                return null;
            });
        }

        /// <summary>
        /// True when this layer is the first sibling, or the second after a Recent layer or after a
        /// non-PIG component. Example: [Recent…, this] and [other class, this] give true. Index 1
        /// is read whenever index 0 is not this layer.
        /// </summary>
        private bool IsFirstSection(List<Component> siblings)
        {
            if (siblings == null)
            {
                FSLogger.ErrorC("[%s1] siblings list is null", ID);
                return false;
            }
            else
            {
                if (siblings[0].InstanceID.Contains(PIGType.Recent.ToString()) && siblings[1].ID == ID)
                    return true;
                else if (siblings[0].ClassID != CLASS_ID && siblings[1].ID == ID)
                    return true;
                else if (siblings[0].ID == ID)
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// Examples: "Recent" gives Recent; "Recommended.42" gives sectionID "42";
        /// "Default.src.100" gives sourceID "src" and maxChNum "100". Any other token count keeps
        /// the field defaults.
        /// </summary>
        private void ParseInstanceID()
        {
            string[] tokens = InstanceID.Split('.');

            if (tokens != null)
            {
                switch (tokens[0])
                {
                    case nameof(PIGType.Recent):
                        {
                            Type = PIGType.Recent;
                            FSLogger.DebugC("Type[%s1]", FSLogger.GetEnumName(Type));
                            break;
                        }
                    case nameof(PIGType.Recommended):
                        {
                            Type = PIGType.Recommended;
                            if (tokens.Length == 2)
                            {
                                sectionID = tokens[1];
                            }
                            FSLogger.DebugC("Type[%s1], sectionID[%s2]", FSLogger.GetEnumName(Type), sectionID);
                            break;
                        }
                    case nameof(PIGType.Default):
                        {
                            Type = PIGType.Default;
                            if (tokens.Length == 3)
                            {
                                sourceID = tokens[1];
                                maxChNum = tokens[2];
                            }
                            FSLogger.DebugC("Type[%s1], sourceID[%s2], maxChNum[%s3], ", FSLogger.GetEnumName(Type), sourceID, maxChNum);
                            break;
                        }
                    default:
                        {
                            FSLogger.ErrorC("Invalid Type[%s1]", FSLogger.GetEnumName(Type));
                            break;
                        }

                }
            }
        }

        /// <summary>
        /// Recommended also creates recData here, keyed by section and parent instance ID. A null
        /// parent passes a null instance ID.
        /// </summary>
        private ComponentCache CreateComponentCache()
        {
            switch (Type)
            {
                case PIGType.Recent:
                    {
                        return new CompCacheRecentPIGLayer(this, Type);
                    }
                case PIGType.Recommended:
                    {
                        recData = new RecommendedData(sectionID, Parent?.InstanceID);
                        return new CompCacheRecommendedPIGLayer(this, sectionID, recData);
                    }
                case PIGType.Default:
                    {
                        return new CompCacheDefaulPIGLayer(this, sourceID, maxChNum);
                    }
                default:
                    // Reached when Type is still None; the exception escapes the constructor.
                    throw new Exception($"[{ID}] Invalid PIG Type {Type}");
            }
        }

        /// <summary>
        /// Decides whether the one-minute check should reload children. It is true as soon as any
        /// Recommended child's progress bar has timed out at the current timestamp. Otherwise it
        /// asks recData whether new tiles are due at that time.
        /// </summary>
        public bool CheckTileUpdate()
        {
            if (m_control == null)
            {
                FSLogger.DebugC("m_conitrol of %s1 is null", ID);
                return false;
            }

            long currentTimeStamp = LiveTVUtil.GetCurrentTimeStamp(true);
            foreach (Component child in m_control.listComponent)
            {
                if (child is CompPIGRecommended comp && comp.IsProgressBarTimeOut((ulong)currentTimeStamp))
                {
                    FSLogger.DebugC(" ...%s1 is timeout)", child.ID);
                    return true;
                }
            }
            FSLogger.DebugC("No Timeout tiles");

            if (recData == null)
            {
                FSLogger.DebugC("recData is null");
                return false;
            }

            if (recData.CheckNewTiles(currentTimeStamp))
            {
                FSLogger.DebugC("Find new added tile");
                return true;
            }

            FSLogger.DebugC("No to be added tiles");
            return false;
        }


        /// <summary>
        /// Event handler that makes each Recommended child recompute its rating lock; other
        /// children are skipped by the `as` cast.
        /// </summary>
        public void OnUpdateTileForLock(FSEventManager.Object obj)
        {
            if (m_control == null)
            {
                FSLogger.DebugC("m_conitrol of %s1 is null", ID);
                return;
            }

            foreach (Component child in m_control.listComponent)
            {
                FSLogger.DebugC("%s1 update lock state", child.ID);
                (child as CompPIGRecommended)?.UpdateRatingLock();
            }
        }

        /// <summary>
        /// Stopping before starting resets the countdown, so a request made while a reload is
        /// pending waits a full TIMER_DELAY from the latest call.
        /// </summary>
        public void OnReloadLayers(FSEventManager.Object obj)
        {
            reloadTimer?.Stop();
            reloadTimer?.Start();
        }

        /// <summary>
        /// Pushes the type to every Recommended child; other children are skipped.
        /// </summary>
        public void CheckAndUpdateIPControlType(string ipControlType)
        {
            if (m_control == null)
            {
                FSLogger.DebugC("m_conitrol of %s1 is null", ID);
                return;
            }

            FSLogger.DebugC("UpdateIPControlType (%s1)", ipControlType);
            foreach (Component child in m_control.listComponent)
            {
                (child as CompPIGRecommended)?.UpdateIPControlType(ipControlType);
            }
        }

        /// <summary>
        /// Per-layer timer for Recommended layers that fires every CHANNEL_UPDATE_INTERVAL and asks
        /// the parent whether tiles need a reload.
        /// </summary>
        private class UpdateTimer : Tizen.TV.Service.CoBA.BPI.Library.ITimer
        {
            public const int CHANNEL_UPDATE_INTERVAL = 60000; // 1min

            CompPIGLayer parent = null;
            CSTimer updateTimer = null;

            public UpdateTimer(CompPIGLayer parentComp)
            {
                parent = parentComp;
                StartTimer();
            }

            /// <summary>
            /// Only logs; the timer is stopped by Destroy, which OnExit calls.
            /// </summary>
            ~UpdateTimer()
            {
                FSLogger.InfoC("Stop channel update timer [%s1]", parent.ID);
            }

            /// <summary>
            /// Creates the timer on first use and otherwise stops the existing one, so Start always
            /// begins a fresh interval. Errors are logged, not thrown.
            /// </summary>
            public void StartTimer()
            {
                try
                {
                    FSLogger.InfoC("Starting channel update timer [%s1] Interval: %d1", parent.ID, CHANNEL_UPDATE_INTERVAL);
                    if (updateTimer == null)
                    {
                        updateTimer = BPIFactory.GetInstance().GetLibrary().GetTimer(Convert.ToUInt32(CHANNEL_UPDATE_INTERVAL));
                        updateTimer.SetHandler(this);
                    }
                    else
                    {
                        updateTimer.Stop();
                    }
                    updateTimer.Start();
                }
                catch (Exception e)
                {
                    FSLogger.Error(e);
                }
            }

            public void Destroy()
            {
                updateTimer?.Stop();
                updateTimer = null;
            }

            /// <summary>
            /// The reload is called directly from the timer callback, not posted through
            /// FSEventManager. This handler returns true, whereas the reload timer's returns false.
            /// </summary>
            public bool OnTimer()
            {
                if (parent.CheckTileUpdate())
                {
                    FSLogger.DebugC("[%s1] Reload child", parent.ID);
                    parent.ReloadChild();
                }

                return true;
            }
        }
    }
}
