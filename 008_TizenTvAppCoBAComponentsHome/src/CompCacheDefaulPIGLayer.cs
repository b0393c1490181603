/*
 * Keeps the child list of a live-TV picture-in-graphic layer for one source, and reloads that
 * layer when channel data changes. GetItems builds up to maxDefaultChNum child IDs: context-aware
 * channels (most-watched or recent) go in first, and default or MSO-provider channels fill the
 * remaining slots. Recent channels and duplicate keys are skipped. The constructor parses its
 * arguments and then subscribes to service-list, context-aware, recent-source, current-channel and
 * SLive events. Each of those events can ask the owning CompPIGLayer to reload its layers, and
 * some pass through CheckToReloadChild first. Dispose releases those subscriptions.
 */
using System.Collections.Generic;
using System;
using System.Globalization;
using Tizen.TV.ContextAware;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Broadcast.Hybridcast;
using Tizen.TV.Service.CoBA.Core.Manager;
using static Tizen.TV.Service.CoBA.Core.Util.Disclaimer;
using static Tizen.TV.Service.CoBA.Core.Vdb;
using Tizen.TV.Broadcast.TVService;
using Tizen.TV.Service.CoBA.Core.Util;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    public class CompCacheDefaulPIGLayer : ComponentCache, ISLiveEventListener, IContextAwareEventListener, IServiceListChangedListener, IChangeValue
    {
        /// <summary>
        /// Filled in by the constructor from the part of sourceID before the first '/'. It decides
        /// which events are acted on and which channel sources are used.
        /// </summary>
        private SourceType sourceType = SourceType.Undefined;
        private string sourceID = "";
        /// <summary>
        /// Upper bound on the number of children. Both list builders stop adding once the
        /// dictionary holds this many entries, and CheckToReloadChild compares its count against
        /// it.
        /// </summary>
        private int maxDefaultChNum = 0;

        private CompPIGLayer pigComponent = null;
        /// <summary>
        /// Stored so that UnregisterEvent passes the same delegate instance that RegisterEvent gave
        /// to CurrentChannelChecker.
        /// </summary>
        private CurrentChannelChanged delegateCurrentChannelChanged = null;

        //
        // public functions
        //
        public CompCacheDefaulPIGLayer(Tizen.TV.Service.CoBA.Core.Component component, string sourceID, string maxChNum) : base(component)
        {
            this.sourceID = sourceID;

            try
            {
                // NumberStyles.Any accepts things like surrounding spaces or a leading sign. Any
                // parse failure, including null or overflow, falls back to 3 children.
                maxDefaultChNum = Int32.Parse(maxChNum, NumberStyles.Any, CultureInfo.InvariantCulture);
            }
            catch (Exception e)
            {
                FSLogger.ErrorC("[%s] Failed to parse max channel number. Use minimum num (%d)", e.Message, 3);
                maxDefaultChNum = 3;
            }

            // Stays null when the component is not a CompPIGLayer. Every reload call is
            // null-conditional, and CheckToReloadChild then returns false.
            pigComponent = component as CompPIGLayer;

            // For example, "TV/abc" yields "TV" and plain "TV" is parsed whole. A name that is not
            // a SourceType member makes Enum.Parse throw, and the constructor then fails before
            // any event is registered.
            if (sourceID.Contains("/"))
            {
                string[] arraySrcID = sourceID.Split('/');
                sourceType = (SourceType)Enum.Parse(typeof(SourceType), arraySrcID[0]);
            }
            else
            {
                sourceType = (SourceType)Enum.Parse(typeof(SourceType), sourceID);
            }

            // This must run after sourceType is set, because the context-aware registration is
            // keyed by sourceType.
            RegisterEvent();
        }

        /// <summary>
        /// The finalizer does nothing, so the constructor's registrations stay in place until
        /// Dispose is called.
        /// </summary>
        ~CompCacheDefaulPIGLayer()
        {
        }


        public void Dispose()
        {
            UnregisterEvent();
        }

        /// <summary>
        /// Each child ID is built as "{sourceID}.{chType}.{key}". For example, sourceID "TV",
        /// MostWatched and key "0-0.123" give "TV.MostWatched.0-0.123", which is then wrapped as a
        /// "s/livetv.default_pig" component ID. The method always returns true.
        /// </summary>
        public override bool GetItems(out string[] items)
        {
            Dictionary<string, ParamDefChType> dicChannels = new Dictionary<string, ParamDefChType>();
            // Context-aware channels are added first, so they take priority. The default list only
            // fills whatever slots remain below maxDefaultChNum.
            AddContextAwareChannles(ref dicChannels);
            AddDefaultChannelList(ref dicChannels);

            List<string> listItems = new List<string>();
            string serviceID;

            foreach (KeyValuePair<string, ParamDefChType> item in dicChannels)
            {
                serviceID = $"{sourceID}.{item.Value}.{item.Key}";
                listItems.Add(Tizen.TV.Service.CoBA.Core.Component.ComponentID("s/livetv.default_pig", serviceID));
                FSLogger.DebugC("[CA Child] %s", serviceID);
            }

            items = listItems.ToArray();

            FSLogger.DebugC("Children [%s] [Count %d]", m_component.InstanceID, items.Length);
            foreach (string item in items)
                FSLogger.DebugC("Child: %s", item);

            return true;
        }

        public void OnChangeValue(StringKey key, string value)
        {
        }

        public void OnChangeValue(IntegerKey key, int value)
        {
        }

        public void OnChangeValue(string key, object value)
        {
            FSLogger.DebugC("OnChangeValue key: %s", key);

            // Other keys, and non-TV sources, are ignored.
            if (key == "RecentSourceInfo" && sourceType == SourceType.TV)
            {
                // reload childs due to recent channel can be added or removed while using live tv
                ReloadChild();
            }
        }

        /// <summary>
        /// Callback registered with CurrentChannelChecker. Even when it gets past the checks below,
        /// ReloadChild reloads only if CheckToReloadChild reports that the current children are out
        /// of date.
        /// </summary>
        public void OnCurrentChannelChanged(string curServiceID)
        {
            FSLogger.DebugC("curServiceID : %s", curServiceID);

            if (sourceType != SourceType.TV)
                return;

            if (LiveTVUtil.IsHomeShowState())       // home is showing, activied child recent channel widget
                return;

            // reload childs due to recent channel can be added or removed while using live tv
            ReloadChild();
        }

        //
        // ISLiveEventListener
        //
        public void OnSLiveEvent(SLiveEventArgs eventArgs)
        {
            FSLogger.DebugC("[%s] EventName %s", sourceID, FSLogger.GetEnumName(eventArgs.EventName));

            // Only a cache-updated event causes a reload, and that reload skips
            // CheckToReloadChild.
            if (eventArgs.EventName == HybridcastEvent.HYBRIDCAST_EVENT_SLIVE_CACHE_UPDATED)
            {
                pigComponent?.OnReloadLayers(new FSEventManager.Object(null));
            }
        }

        //
        // IContextAwareEventListener
        //
        public void OnContextAwareEvent(ContextAwareEventType eventType, SourceType source)
        {
            FSLogger.DebugC("[%s][Event Received] %s/%s", pigComponent?.ID, FSLogger.GetEnumName(eventType), FSLogger.GetEnumName(source));

            // Events for other sources are ignored. A matching event reloads unconditionally.
            if (source != sourceType)
                return;

            //
            // reload childs
            //
            pigComponent?.OnReloadLayers(new FSEventManager.Object(null));
        }

        //
        // IServiceListChangedListener
        //
        public void OnServiceListChanged(ServiceListChangedEventArgs eventArgs)
        {
            // Fires for any source type and goes through the CheckToReloadChild filter.
            FSLogger.DebugC("[%s] LiveTVServiceCount: %d", pigComponent?.ID, eventArgs.LiveTVServiceCount);
            // reload childs
            ReloadChild();
        }

        private void ReloadChild()
        {
            if (CheckToReloadChild())
            {
                FSLogger.InfoC("Reload children for updating channel list");
                pigComponent?.OnReloadLayers(new FSEventManager.Object(null));
            }
        }

        /// <summary>
        /// Walks the layer's children in order and counts the leading ones that are CompPIGDefault
        /// with action data, still present in the TVService cache and not recent channels. It stops
        /// at the first child that fails. A reload is requested unless the count equals
        /// maxDefaultChNum. For example, with a max of 3, if the second child has no service data
        /// the count is 1 and the method returns true. With four valid children the count is 4,
        /// which also returns true.
        /// </summary>
        private bool CheckToReloadChild()
        {
            if (pigComponent == null)
                return false;

            int nExistChild = 0;
            foreach (Tizen.TV.Service.CoBA.Core.Component child in pigComponent.m_control.listComponent)
            {
                string actionData = (child as CompPIGDefault)?.GetActionData();
                // Non-CompPIGDefault children and missing action data end the count here.
                if (actionData == null)
                    break;

                if (Singleton<TVServiceManager>.GetInstance().GetServiceData(actionData) == null)
                {
                    // NotExist Service ID in TVService Cache (maybe channel list has changed)
                    FSLogger.InfoC("%s no service data", child.ID);
                    break;
                }
                FSLogger.InfoC("%s is exist in tvservice cache", child.ID);

                // Check that is it recent channel or not
                if (LiveTVUtil.IsRecentChannel(SourceType.TV, actionData))
                {
                    // recent channel is included
                    FSLogger.InfoC("%s recent channel", child.ID);
                    break;
                }

                ++nExistChild;
                FSLogger.InfoC("%s is valid child", child.ID);
            }

            // True means the children no longer match a full valid list.
            return (nExistChild == maxDefaultChNum) ? false : true;
        }

        /// <summary>
        /// Each registration here is undone by UnregisterEvent, which must receive the same
        /// sourceType and delegate.
        /// </summary>
        private void RegisterEvent()
        {
            // check and inform the exception cases of this pig which is related with pvr recording
            Singleton<PvrManager>.GetInstance().SetRecordingExceptionCase();

            Singleton<TVServiceManager>.GetInstance().RegisterServiceListChangedHandler(this);

            Singleton<ContextAwareChManager>.GetInstance().RegisterEventHandler(this, sourceType);

            // get event for changed recent channel
            Singleton<Vdb>.GetInstance().RegisterListener("RecentSourceInfo", this);

            // connect to CurrentChannelChecker to get event of chanel changed
            delegateCurrentChannelChanged = OnCurrentChannelChanged;
            Singleton<CurrentChannelChecker>.GetInstance().RegisterEventHandler(delegateCurrentChannelChanged);

            // get event for SLive channel
            Singleton<SLiveManager>.GetInstance().RegisterEventHandler(this);
        }

        /// <summary>
        /// Mirrors RegisterEvent step for step and clears the stored delegate afterwards.
        /// </summary>
        private void UnregisterEvent()
        {
            Singleton<PvrManager>.GetInstance().UnsetRecordingExceptionCase();

            Singleton<TVServiceManager>.GetInstance().UnregisterServiceListChangedHandler(this);

            Singleton<ContextAwareChManager>.GetInstance().UnregisterEventHandler(this, sourceType);

            Singleton<Vdb>.GetInstance().UnregisterListener("RecentSourceInfo", this);

            Singleton<CurrentChannelChecker>.GetInstance().UnregisterEventHandler(delegateCurrentChannelChanged);
            delegateCurrentChannelChanged = null;

            Singleton<SLiveManager>.GetInstance().UnregisterEventHandler(this);
        }

        /// <summary>
        /// The channel type is MostWatched when the viewing disclaimer is agreed and Recent
        /// otherwise. Only TV sources add entries here, so for other sources the context-aware list
        /// is read but nothing is added.
        /// </summary>
        private void AddContextAwareChannles(ref Dictionary<string, ParamDefChType> channelList)
        {
            ParamDefChType chType = ParamDefChType.Recent;
            if (Singleton<Disclaimer>.GetInstance().IsDisclaimerAgreeViewing())
            {
                chType = ParamDefChType.MostWatched;
            }
            else
            {
                chType = ParamDefChType.Recent;
            }

            List<ContextAwareChannel> listCA = Singleton<ContextAwareChManager>.GetInstance().GetContextAwareChannelList(sourceType);
            if (listCA != null)
            {
                foreach (ContextAwareChannel item in listCA)
                {
                    // The cap is checked before each item, so at most maxDefaultChNum entries
                    // exist after this loop.
                    if (channelList.Count >= maxDefaultChNum)
                        break;

                    if (sourceType == SourceType.TV)
                    {
                        // Service IDs that are not in the TVService cache are skipped, so no child
                        // is created for a channel that is not in the current channel list.
                        if (Singleton<TVServiceManager>.GetInstance().GetServiceData(item.ServiceID) == null)
                        {
                            FSLogger.ErrorC("Skip %s - %s becase of NOT exist service ID", FSLogger.GetEnumName(chType), item.ServiceID);
                            continue;
                        }

                        if (LiveTVUtil.IsRecentChannel(SourceType.TV, item.ServiceID))
                        {
                            FSLogger.ErrorC("Skip %s - %s becase it is recent channel", FSLogger.GetEnumName(chType), item.ServiceID);
                            continue;
                        }

                        AddToChannelList(ref channelList, chType, item.ChMajor, item.ChMinor, item.ServiceID);
                    }
                }
            }
        }

        /// <summary>
        /// Fills the slots left by the context-aware channels. TV sources take channels from the
        /// TVService list in the order GetAllServiceData returns them. MSO-provider channels are
        /// then added only when the default disclaimer is agreed and this source is the provider
        /// source.
        /// </summary>
        private void AddDefaultChannelList(ref Dictionary<string, ParamDefChType> channelList)
        {
            if (sourceType == SourceType.TV)
            {
                FSLogger.DebugC("Add default channel by TVService");
                List<Tizen.TV.Broadcast.TVService.Types.ServiceData> listTVChannels = Singleton<TVServiceManager>.GetInstance().GetAllServiceData();
                foreach(Tizen.TV.Broadcast.TVService.Types.ServiceData item in listTVChannels)
                {
                    if (channelList.Count >= maxDefaultChNum)
                        break;

                    if (item.GetChannelType() != Tizen.TV.Broadcast.TVService.Types.ChannelType.HybridTV) {
                        /* 9 is hyuTV. It should not be added */
                        string serviceID = item.GetServiceId().ToString();
                        // Recent channels are excluded because they are handled elsewhere; the
                        // same check appears in AddContextAwareChannles and CheckToReloadChild.
                        if (LiveTVUtil.IsRecentChannel(SourceType.TV, serviceID))
                        {
                            FSLogger.ErrorC("Skip %s - becase it is recent channel", serviceID);
                            continue;
                        }

                        AddToChannelList(ref channelList, ParamDefChType.Default, item.GetMajor(), item.GetMinor(), serviceID);
                    }
                }
            }

            //
            // Add SLive channel for MSO
            //
            if (Singleton<Disclaimer>.GetInstance().IsDisclaimerAgreeDefault())
            {
                SourceManager.GetInstance().GetProviderSourceType(out SourceType providerType);
                FSLogger.DebugC("Check this source (%s) is MSO Source (%s)", FSLogger.GetEnumName(providerType), FSLogger.GetEnumName(sourceType));
                // MSO channels are added only for the source that matches the provider source.
                if (providerType == sourceType)
                {
                    FSLogger.DebugC("Add default channel by SLive-Provider");
                    List<string> listMSOChannels = Singleton<SLiveManager>.GetInstance().GetMsoChannelList(sourceType);
                    if (listMSOChannels != null)
                    {
                        foreach (string item in listMSOChannels)
                        {
                            if (channelList.Count >= maxDefaultChNum)
                                break;

                            // A TV provider item is used as a service ID. For other providers the
                            // item is decoded to a major/minor pair and added without a service
                            // ID.
                            if (providerType == SourceType.TV)
                            {
                                AddToChannelList(ref channelList, ParamDefChType.Default, 0, 0, item);
                            }
                            else
                            {
                                LiveTVUtil.DecodeChToMajorMinor(item, out int major, out int minor);
                                AddToChannelList(ref channelList, ParamDefChType.Default, major, minor);
                            }
                        }
                    }
                }
            }

        }
        /// <summary>
        /// Builds the dictionary key and adds it only if that key is not already present, so the
        /// same channel from both lists produces one child. Whichever list added it first decides
        /// its type. The method returns the resulting count.
        /// </summary>
        private int AddToChannelList(ref Dictionary<string, ParamDefChType> channelList, ParamDefChType chType, int major, int minor, string serviceID = null)
        {
            bool addFlag = true;
            string key = null;

            // With no service ID the key is "major-minor.", for example 7 and 1 give "7-1.". With
            // a service ID, major and minor are ignored and the key is "0-0." followed by the ID,
            // for example "0-0.123".
            if (string.IsNullOrEmpty(serviceID))
            {
                key = $"{major}-{minor}.{serviceID}";
            }
            else
            {
                key = "0-0." + serviceID;
            }

            if (channelList.ContainsKey(key))
            {
                addFlag = false;
            }

            if (addFlag)
            {
                channelList.Add(key, chType);
                FSLogger.InfoC("    [Add Child]  %s.%s", FSLogger.GetEnumName(chType), key);
            }
            else
            {
                FSLogger.InfoC("    [Skip Child]  %s.%s", FSLogger.GetEnumName(chType), key);
            }

            return channelList.Count;
        }
    }
}
