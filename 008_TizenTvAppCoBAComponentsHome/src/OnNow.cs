/*
 * Keeps an ordered list of component ids for a home "On Now" area and reports rebuilds to a
 * callback. Preview updates, TV plus channel count changes, live service list changes, disclaimer
 * changes and Hybridcast info events feed into Rebuild, some only on a zero/non-zero change.
 * Rebuild restarts a timer, so a burst of events ends in one pass. The timer's OnTimer starts a
 * background thread that runs BindLayer, which refills onNowSections under the list's lock and
 * then posts the callback through FSEventManager. A request that arrives while a pass is running
 * sets retryFlag, so one more pass runs after it.
 */
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.BPI.Library;
using Tizen.TV.Service.CoBA.BPI.Window;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.Service.CoBA.Core.Util;
using System;
using System.Collections.Generic;
using System.Linq;

using OperationResult = Tizen.TV.Service.CoBA.BPI.OperationResult;

using static Tizen.TV.Service.CoBA.Core.Vdb;

using System.Threading;
using Tizen.TV.Broadcast.Pvr;
using Tizen.Applications;
using Tizen.TV.Application.Utility;


using Application = Tizen.Applications.CoreApplication;
using Tizen.TV.Broadcast.TVService;
using Tizen.TV.Broadcast.Hybridcast;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    public class OnNow : IContentStatusListener,
        Tizen.TV.Service.CoBA.BPI.Library.ITimer,
        IConfigIntListener,
        IServiceListChangedListener,
        IDisclaimerChangedListener,
        IHybridcastEventListener
    {
        /// <summary>
        /// Passed to the timer library. Because each Rebuild stops and restarts the timer, the
        /// build runs only once this delay passes with no new request.
        /// </summary>
        private static readonly uint rebuildTimerDelay = 500;
        /// <summary>
        /// Component ids in display order. The list is also its own lock object, shared between the
        /// build thread and GetComponents.
        /// </summary>
        private List<string> onNowSections = new List<string>();
        /// <summary>
        /// Last known TV plus channel count. OnChange uses it to spot a change between zero and
        /// non-zero, and BindLayer uses it to choose the TV plus sections.
        /// </summary>
        private int numOfTvPlus = 0;

        public delegate void UpdateCallback(object obj);
        private UpdateCallback callback = null;
        private CSTimer rebuildTimer = null;
        /// <summary>
        /// RF live channel count, set by AddDefaultLayer and by OnServiceListChanged. If it is zero
        /// and TV plus is disabled, GetComponents returns only the banner layer.
        /// </summary>
        private int numOfLiveTV = 0;
        /// <summary>
        /// Set by OnUpdate before Rebuild, then read and reset to None by BindLayer, which hands it
        /// to the callback.
        /// </summary>
        private OnNowUpdateReason updateReason = OnNowUpdateReason.None;
        /// <summary>
        /// Non-null while a build pass is running. It is read and written only under
        /// updateThreadLock, together with retryFlag.
        /// </summary>
        private Thread updateThread = null;
        private object updateThreadLock = new object();
        private bool retryFlag = false;
        /// <summary>
        /// Registers all listeners, asks for a fresh tvplus preview and seeds numOfTvPlus from
        /// config. It then starts the first build at once, without waiting for the timer.
        /// </summary>
        public OnNow(UpdateCallback callback)
        {
            this.callback = callback;
            Singleton<Disclaimer>.GetInstance().RegisterEventHandler(this);
            PreviewManager.GetInstance().RegisterContentStatusListener(this, "tvplus");
            PreviewManager.GetInstance().Update("tvplus");
            FSConfigAdapter.GetInstance().RegisterConfigIntChanged(FSConfigAdapter.IntKey.CONFIG_INT_TVPLUS_CHANNEL_COUNT, this);
            int tvplus = 0;
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.CONFIG_INT_TVPLUS_CHANNEL_COUNT, out tvplus);
            numOfTvPlus = tvplus;
            Singleton<HybridcastEventSubscriber>.GetInstance().Subscribe(HybridcastEvent.ITVSINFO_CHANGED, this);
            Singleton<TVServiceManager>.GetInstance().RegisterServiceListChangedHandler(this);
            StartBindLayerThread();
        }

        /// <summary>
        /// Unregisters each of the five listeners that the constructor registered.
        /// </summary>
        ~OnNow()
        {
            Singleton<HybridcastEventSubscriber>.GetInstance().Unsubscribe(HybridcastEvent.ITVSINFO_CHANGED, this);
            Singleton<TVServiceManager>.GetInstance().UnregisterServiceListChangedHandler(this);
            PreviewManager.GetInstance().UnregisterContentStatusListener(this, "tvplus");
            FSConfigAdapter.GetInstance().UnregisterConfigIntChanged(FSConfigAdapter.IntKey.CONFIG_INT_TVPLUS_CHANNEL_COUNT, this);
            Singleton<Disclaimer>.GetInstance().UnregisterEventHandler(this);
        }
        /// <summary>
        /// Returns a new list, so callers never hold onNowSections itself.
        /// </summary>
        public List<string> GetComponents()
        {
            List<string> components = new List<string>();
            // When TV plus is disabled and no RF channel is known, the built sections are ignored
            // and only the banner layer is shown.
            if (Singleton<VirtualService>.GetInstance().IsTVPlusDisabled() && numOfLiveTV == 0)
            {
                components.Add(CompTVPlusBannerLayer.CLASS_ID);
            }
            else
            {
                lock (onNowSections)
                {
                    components.AddRange(onNowSections);
                }
            }

            foreach (var item in components)
            {
                FSLogger.DebugC("   [Add] %s1", item);
            }
            return components;
        }

        public void OnUpdate(string id)
        {
            FSLogger.InfoC("id: %s1", id);
            // Only the tvplus preview marks the reason. Other ids still rebuild, but the reason
            // stays unchanged.
            if (id == "tvplus")
            {
                updateReason = OnNowUpdateReason.TVPlusPreviewUpdate;
            }
            Rebuild();
        }

        public void OnHybridcastEvent(HybridcastEventArgs args)
        {
            FSLogger.InfoC("Event Received [EVENT] %s1, param1: %d1, param2: %d2, param3: %d3",
                (int)args.param1, (int)args.param2, (int)args.param3, FSLogger.GetEnumName(args.EventName));

            switch (args.EventName)
            {
                case HybridcastEvent.ITVSINFO_CHANGED:
                    Rebuild();
                    break;
                default:
                    break;
            }
        }

        public void OnChange(FSConfigAdapter.IntKey key, int changedValue)
        {
            FSLogger.DebugC("OnChange : %s1/%d1", FSLogger.GetEnumName(key), changedValue);
            switch (key)
            {
                case FSConfigAdapter.IntKey.CONFIG_INT_TVPLUS_CHANNEL_COUNT:
                    {
                        // Rebuilds only when the count crosses zero. For example, 3 to 0 rebuilds,
                        // 3 to 5 does not, and the new value is stored in both cases.
                        if (numOfTvPlus > 0 && changedValue == 0 || (numOfTvPlus == 0 && changedValue > 0))
                        {
                            Rebuild();
                        }
                        numOfTvPlus = changedValue;
                        break;
                    }
                default:
                    break;
            }
        }

        public void OnServiceListChanged(ServiceListChangedEventArgs args)
        {
            FSLogger.DebugC("OnServiceListChanged : numOfLiveTV(%d1), LiveTVServiceCount(%d2)",
                numOfLiveTV, args.LiveTVServiceCount);

            // The live count is tracked only while the disclaimer is not in its default-agreed
            // state, the state in which BindLayer builds the default live section.
            if (!Singleton<Disclaimer>.GetInstance().IsDisclaimerAgreeDefault())
            {
                if (numOfLiveTV > 0 && args.LiveTVServiceCount == 0 || (numOfLiveTV == 0 && args.LiveTVServiceCount > 0))
                {
                    Rebuild();
                }
                numOfLiveTV = args.LiveTVServiceCount;
            }
        }

        public void OnDisclaimerChanged(object arg)
        {
            FSLogger.ErrorC("OnDisclaimerChanged. Reload On Now");
            Rebuild();
        }

        /// <summary>
        /// Hands the build to a background thread instead of doing it in the timer handler.
        /// </summary>
        public bool OnTimer()
        {
            StartBindLayerThread();
            return false;
        }

        private void StartBindLayerThread()
        {
            FSLogger.InfoC("StartBindLayerThread");
            // Only one build thread exists at a time. A second request just raises retryFlag, and
            // BindLayer starts a new thread once it clears updateThread.
            lock (updateThreadLock)
            {
                if (updateThread != null)
                {
                    FSLogger.InfoC("updateThread is running");
                    retryFlag = true;
                    return;
                }
                updateThread = new Thread(() =>
                {
                    BindLayer(true);
                });
                updateThread.IsBackground = true;
                updateThread.Start();
            }
        }

        /// <summary>
        /// Rebuilds onNowSections from scratch. The optional EPG section goes first, then either
        /// the default live section or the TV plus preview sections, depending on the disclaimer
        /// state and numOfTvPlus.
        /// </summary>
        private void BindLayer(bool notify = false)
        {
            // onNowSections is cleared and refilled on the build thread while GetComponents may
            // read it from another thread, so both hold the list's lock.
            lock (onNowSections)
            {
            onNowSections.Clear();

            // The EPG live layer is added as its own section only when the EPG has no TV plus
            // genre support.
            if (!HomeCommon.IsEPGTVPlusGenreSupport)
            {
                onNowSections.Add(Component.ComponentID(CompLiveLayer.CLASS_ID, "EPG"));
            }

            if (!Singleton<Disclaimer>.GetInstance().IsDisclaimerAgreeDefault())
            {
                SetDefaultSection();
            }
            else
            {
                if (numOfTvPlus != 0)
                {
                    SetTVPlusSections();
                }
                else
                {
                    SetDefaultSection();
                }
            }
            // Update the recommended preview sections
            if (updateReason == OnNowUpdateReason.TVPlusPreviewUpdate)
            {
                foreach (string str in onNowSections)
                {
                    if (str.Contains($"{CompPIGLayer.CLASS_ID}@{PIGType.Recommended}"))
                    {
                        FSLogger.Error("Update preview. " + str);
                        Singleton<Vdb>.GetInstance().SetCustomKey("PM.OnUpdate", str);
                    }
                    else
                    {
                        FSLogger.Error("No preview. " + str);
                    }
                }
            }

            }
            // The reason is copied before the reset so that the queued callback receives this
            // pass's reason, even if it runs later.
            OnNowUpdateReason reason = updateReason;
            updateReason = OnNowUpdateReason.None;

            if (notify)
            {
                FSEventManager.Send<FSEventManager.Object>((o) =>
                {
                    callback(reason);
                });
            }
            bool retry = false;
            // Reading retryFlag and clearing updateThread in one lock means every request that
            // arrives during a pass is handled. Either it was seen here as a retry, or it comes
            // after the clear and starts its own thread.
            lock (updateThreadLock)
            {
                retry = retryFlag;
                updateThread = null;
                retryFlag = false;
            }
            if (retry)
            {
                StartBindLayerThread();
            }
        }
        private void SetDefaultSection()
        {
            AddDefaultLayer(10);
        }

        /// <summary>
        /// Adds one live PIG section only when RF channels exist. For maxChNum 10 the key is
        /// "Default.TV.10". A second call does not add a duplicate id.
        /// </summary>
        private void AddDefaultLayer(int maxChNum)
        {
            // This call also refreshes numOfLiveTV, which GetComponents reads.
            numOfLiveTV = Singleton<TVServiceManager>.GetInstance().GetRFChannelCount();
            // Display Live-TV only if there is an RF channel in the channel list
            if (numOfLiveTV > 0)
            {
                string TVKey = $"Default.{SourceType.TV}.{maxChNum}";
                string id = Component.ComponentID("s/livetv.pig_layer", TVKey);

                if (!onNowSections.Contains(id))
                {
                    onNowSections.Add(id);
                }
            }
        }
        /// <summary>
        /// Re-reads the count from config rather than trusting the field, then stores it back.
        /// Preview ids already in the list are dropped before they are appended.
        /// </summary>
        private void SetTVPlusSections()
        {
            List<string> previewSections = new List<string>();

            // Display TV plus preview
            int numOfTvPlus;
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.CONFIG_INT_TVPLUS_CHANNEL_COUNT, out numOfTvPlus);
            this.numOfTvPlus = numOfTvPlus;
            if (numOfTvPlus > 0)
            {
                AddPreviewDBSections("tvplus", ref previewSections);
            }

            previewSections = previewSections.Where(id => !onNowSections.Contains(id)).ToList() ?? new List<string>();

            if (previewSections != null && previewSections.Count > 0)
            {
                onNowSections.AddRange(previewSections);
            }
        }

        /// <summary>
        /// Builds recommended PIG ids from the preview children of the package. A single child is
        /// added directly. Several children are ordered by their JSON "position" value.
        /// </summary>
        private void AddPreviewDBSections(string packageName, ref List<string> idList)
        {
            PreviewManager manager = new PreviewManager();
            string[] childArray = manager.Childs(packageName);
            if (null == childArray || childArray.Length == 0)
            {
                FSLogger.ErrorC("[Sections] %s1 Count 0", packageName);
            }
            else
            {
                FSLogger.ErrorC("[Sections] %s1 Count %d1", packageName, (int)childArray.Length);
                if (childArray.Length == 1)
                {
                    string id = Component.ComponentID("s/livetv.pig_layer",
                        $"{PIGType.Recommended}.{childArray[0]}");
                    idList.Add(id);
                    FSLogger.ErrorC("[Add Section] Position : 0, ID: %s1", id);
                }
                else
                {
                    SortedDictionary<string, string> sortedData = new SortedDictionary<string, string>();

                    foreach (string itemNumber in childArray)
                    {
                        try
                        {
                            string data = manager.Data(itemNumber);
                            FSLogger.DebugC("[%s1] %s2", itemNumber, data);
                            // A missing or unparsable position leaves position at 0, so that item
                            // sorts first.
                            int.TryParse(LiveTVUtil.GetJsonValue(data, "position"), global::System.Globalization.NumberStyles.Any, global::System.Globalization.CultureInfo.InvariantCulture, out int position);
                            // Zero-padding makes the string order match the numeric order, so
                            // "00003,a" sorts before "00012,b". Adding the item number keeps equal
                            // positions apart.
                            string key = string.Format("{0:D5}", position) + "," + itemNumber;
                            // If childArray holds the same item number twice, Add throws, and the
                            // catch below skips that entry.
                            sortedData.Add(key, itemNumber);
                        }
                        catch (Exception e)
                        {
                            FSLogger.ErrorC("Can't add preview section. %s1", e.Message);
                        }
                    }

                    foreach (KeyValuePair<string, string> item in sortedData)
                    {
                        string id = Component.ComponentID("s/livetv.pig_layer",
                            $"{PIGType.Recommended}.{item.Value}");

                        if (!idList.Contains(id))
                        {
                            idList.Add(id);
                        }

                        FSLogger.ErrorC("[Add Section] PositionKey : %s1, ID: %s2", item.Key, id);
                    }
                }
            }
        }
        /// <summary>
        /// Debounces every rebuild request through one reused timer. If the timer cannot be
        /// created, the error is logged and that request is dropped.
        /// </summary>
        private void Rebuild()
        {
            try
            {
                if (null == rebuildTimer)
                {
                    rebuildTimer = BPIFactory.GetInstance().GetLibrary().GetTimer(rebuildTimerDelay);
                    rebuildTimer.SetHandler(this);
                }
                else
                {
                    rebuildTimer.Stop(true);
                }
                rebuildTimer.Start();
            }
            catch (Exception e)
            {
                FSLogger.ErrorC("Can't create timer %s1", e.Message);
            }
        }
    }
}
