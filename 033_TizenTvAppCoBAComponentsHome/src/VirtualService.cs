/*
 * Keeps a cached count of TV Plus channels in the broadcast database and decides whether TV Plus
 * is switched off and can be switched back on. The constructor registers for changes to the TV
 * Plus service-type config value and for the Hybridcast event that ends storing info in the DB,
 * then starts a background refresh of the cache. The cache uses -1 for "not known". A config
 * change that flips between zero and non-zero channels resets it, and so does the DB event, which
 * also starts a new background refresh. All counts come from GetVirtualServiceCount, which runs
 * the TV service query under a timeout call with a limit of 5000.
 */
using System;
using System.Threading;
using Tizen.TV.Broadcast.Hybridcast;
using Tizen.TV.Broadcast.Hybridcast.TVPlus;
using Tizen.TV.Broadcast.TVService;
using Tizen.TV.Broadcast.TVService.API.Interface;
using Tizen.TV.Broadcast.TVService.Types;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core.Manager;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    public class VirtualService : Singleton<VirtualService>, IConfigIntListener, IHybridcastEventListener
    {
        /// <summary>
        /// Holds -1 until a count has been fetched, and is reset to -1 by the config and event
        /// listeners.
        /// </summary>
        private int allTVPlusChannelsInDB = -1;
        /// <summary>
        /// Non-null while a refresh thread runs; it is read and written only under SyncLock, so at
        /// most one refresh thread is started at a time.
        /// </summary>
        private Thread syncThread = null;
        private readonly object SyncLock = new object();

        private VirtualService()
        {
            FSConfigAdapter.GetInstance().RegisterConfigIntChanged(FSConfigAdapter.IntKey.TV_PLUS_SUPPORTED_SVCTYPE,
                this);
            Singleton<HybridcastEventSubscriber>.GetInstance()
                .Subscribe(HybridcastEvent.ON_CHECK_INFO_TO_STORE_IN_DB_STOP, this);
            SyncCache();
        }

        ~VirtualService()
        {
            FSConfigAdapter.GetInstance().UnregisterConfigIntChanged(FSConfigAdapter.IntKey.TV_PLUS_SUPPORTED_SVCTYPE,
                this);
            Singleton<HybridcastEventSubscriber>.GetInstance()
                .Unsubscribe(HybridcastEvent.ON_CHECK_INFO_TO_STORE_IN_DB_STOP, this);
        }

        /// <summary>
        /// When the cache is -1 the count is fetched synchronously on the caller's thread. The
        /// return value tells whether the value handed back is something other than -1.
        /// </summary>
        public bool GetAllTVPlusChannelsInDB(ref int count)
        {
            if (allTVPlusChannelsInDB == -1)
            {
                UpdateAllTVPlusChannelsInDB();
            }

            count = allTVPlusChannelsInDB;
            return allTVPlusChannelsInDB != -1;
        }

        public bool IsTVPlusDisabled()
        {
            // TV Plus is only reported as disabled in a supported country; NotSupported and
            // Unknown both give false here.
            if (HomeCommon.IsTVPlusSupportedCountry() != HomeCommon.TVPlusSupport.Supported)
            {
                return false;
            }

            int currVirtualServiceCountInDB = -1;
            // Passing true counts only TV Plus channels flagged as scanned. The return value is
            // ignored, so a failed query reads as 0 here.
            GetVirtualServiceCount(true, ref currVirtualServiceCountInDB);
            int tvPlusTypeValue;
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.TV_PLUS_SUPPORTED_SVCTYPE,
                out tvPlusTypeValue);
            FSLogger.InfoC(
                "TVPlus Channels  [vconf: %d1] [Remembered DB: %d2]", tvPlusTypeValue,
                currVirtualServiceCountInDB);

            // Disabled means no scanned TV Plus channels and a config value of 0; for example, a
            // config value of 0 with 3 scanned channels gives false.
            return currVirtualServiceCountInDB == 0 && tvPlusTypeValue == 0;
        }

        public bool EnableTVPlus()
        {
            int tvPlusTypeValue;
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.TV_PLUS_SUPPORTED_SVCTYPE,
                out tvPlusTypeValue);
            int currVirtualServiceCountInDB = -1;
            GetVirtualServiceCount(true, ref currVirtualServiceCountInDB);
            FSLogger.InfoC(
                "TVPlus Channels [vconf: %d1] [Remembered DB: %d2]", tvPlusTypeValue,
                currVirtualServiceCountInDB);

            // Uses the same condition as IsTVPlusDisabled but skips the country check. True is
            // returned only when SetTVPlusOnOff(true) succeeds.
            if (tvPlusTypeValue == 0 && currVirtualServiceCountInDB == 0)
            {
                ITVPlus TVPlusAPI = HybridcastAPIFactory.GetTVPlusAPI();
                if (TVPlusAPI == null)
                {
                    FSLogger.ErrorC("HybridcastAPIFactory.GetTVPlusAPI() returned NULL");
                    return false;
                }

                if (TVPlusAPI.SetTVPlusOnOff(true) == false)
                {
                    FSLogger.ErrorC("Failed to SetTVPlusOnOff");
                    return false;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// This function is to handle the value changed
        /// </summary>
        ///
        /// <param name="key">changed key of the <see cref="Tizen.TV.Service.CoBA.Common.FSConfigAdapter.IntKey"/></param>
        /// <param name="changedValue">changed value</param>
        public void OnChange(FSConfigAdapter.IntKey key, int changedValue)
        {
            FSLogger.InfoC("OnChange : %s1, %d1", changedValue, s1: FSLogger.GetEnumName(key));
            switch (key)
            {
                case FSConfigAdapter.IntKey.TV_PLUS_SUPPORTED_SVCTYPE:
                    // The cache is reset only when the zero/non-zero state disagrees. With a cache
                    // of 12 and a new value of 0 it resets; with 12 and 5 it is kept; a cache of
                    // -1 matches neither branch.
                    if ((allTVPlusChannelsInDB > 0 && changedValue == 0) || (allTVPlusChannelsInDB == 0 && changedValue > 0))
                    {
                        FSLogger.InfoC("Clear TVPlus DB Cache. (db cache: %d1, vconf: %d2)", allTVPlusChannelsInDB, changedValue);
                        allTVPlusChannelsInDB = -1;
                    }
                    return;
            }
        }

        public void OnHybridcastEvent(HybridcastEventArgs args)
        {
            FSLogger.Error($"Event Received [EVENT] {args.EventName}, param1: {args.param1}, param2: {args.param2}, param3: {args.param3}");
            switch (args.EventName)
            {
                case HybridcastEvent.ON_CHECK_INFO_TO_STORE_IN_DB_STOP:
                    // If a refresh thread is already running, SyncCache starts no new one, and the
                    // cache is filled by that running thread's result.
                    allTVPlusChannelsInDB = -1;
                    SyncCache();
                    break;
            }
        }

        private void SyncCache()
        {
            lock (SyncLock)
            {
                if (syncThread == null)
                {
                    FSLogger.Debug("Start sync thread");
                    syncThread = new Thread(
                        new ThreadStart(Update));
                    // A background thread does not keep the process alive if it is still querying
                    // at shutdown.
                    syncThread.IsBackground = true;
                    syncThread.Start();
                }
                else
                {
                    FSLogger.Debug("syncThread is currently running.");
                }
            }
        }

        private void Update()
        {
            UpdateAllTVPlusChannelsInDB();

            // The thread reference is cleared under the lock so that a later SyncCache call can
            // start a fresh refresh.
            lock (SyncLock)
            {
                syncThread = null;
            }
        }

        private void UpdateAllTVPlusChannelsInDB()
        {
            int count = -1;
            // Passing false counts every TV Plus channel, whatever its scanned flag.
            if (GetVirtualServiceCount(false, ref count) == false)
            {
                FSLogger.Error("Failed to GetVirtualServiceCount");
            }

            // On a failed query the count is 0 here, because the callee zeroes it before trying.
            // The cache therefore holds 0 rather than -1 and is not refetched until a listener
            // resets it.
            allTVPlusChannelsInDB = count;
            FSLogger.Debug("allTVPlusChannelsInDB: " + allTVPlusChannelsInDB);
        }

        private bool GetVirtualServiceCount(bool remembered, ref int serviceCount)
        {
            // Zeroing the output first means every failure path leaves 0 in the caller's variable.
            serviceCount = 0;
            try
            {
                int ret = 0;
                int count = 0;
                bool timeoutRet;
                // The service query runs inside this delegate; timeoutRet is false when the call
                // does not complete within the limit of 5000.
                timeoutRet = FSTimeoutCall.Run(delegate (object o)
                {
                    using (IService broadcast = TVServiceAPI.Instance().CreateService())
                    {
                        CriteriaHelper criteria = new CriteriaHelper();
                        criteria.Where(CriteriaItemEnum.ChannelType,
                            (int)ChannelType.TVPlus);
                        if (remembered)
                        {
                            // The scanned filter is added only for remembered queries; otherwise
                            // the only criterion is the TV Plus channel type.
                            criteria.Where(CriteriaItemEnum.Scanned,
                                remembered);
                        }

                        // The scan and initial count types are combined with a bitwise OR into a
                        // single fetch flag.
                        const int countType = (int)
                            ServiceCountTypeContext.SERVICE_COUNT_TYPE_SCAN | (int)
                            ServiceCountTypeContext.SERVICE_COUNT_TYPE_INITIAL;
                        criteria.Fetch(countType);
                        using (new CheckTime("IService::GetServiceCount"))
                        {
                            ret = broadcast.GetServiceCount(criteria, ref count);
                        }
                    }
                }, null, 5000);

                // A negative result from GetServiceCount or a timeout both count as failure, and
                // the fetched count is then not copied out.
                if (ret < 0 || timeoutRet == false)
                {
                    count = 0;
                    FSLogger.ErrorC("Fail to GetServiceCount. ret: %d1, timeoutRet: %s1", ret, s1: timeoutRet ? "T" : "F");
                    return false;
                }

                serviceCount = count;
                FSLogger.ErrorC("TVPlus(remembered: %s1) serviceCount[%d1]", serviceCount,
                    s1: remembered ? "T" : "F");
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
                return false;
            }

            return true;
        }

    }
}
