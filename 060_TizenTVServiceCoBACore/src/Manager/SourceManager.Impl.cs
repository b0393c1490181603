/*
 * Serves the source list to the rest of SourceManager and answers questions about single sources.
 * Shared state is previousSourceInfoList plus the latest added, removed, modified and MBR-changed
 * lists, all guarded by sourceInfoLock. Most readers first block in WaitForReady until readyForUse
 * reaches Phase1, then copy the data they need under the lock. That way callers never hold the
 * lock or share the live collections. InitSourceList registers a SourceList change callback that
 * DeinitSourceList removes, and SaveSourceCache copies the current list into the cache only for
 * SourceList-originated changes. _SourceCategory and _MbrActivityMode query platform services
 * through FSTimeoutCall and fall back to fixed values on timeout or error.
 */
using System.Collections.Generic;
using Tizen.Applications;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.SourceList;
using System.Linq;
using System;
using System.Diagnostics;
using static Tizen.TV.Service.CoBA.Common.FSAssertion;

namespace Tizen.TV.Service.CoBA.Core.Manager
{
    public sealed partial class SourceManager : FSPowerManager.IListener
    {
        // Check Caller of this Method: Use this carefully, especially REMOTE CALL to prevent DEADLOCK
        private void WaitForReady(ReadyForUse checkFlag = ReadyForUse.Done)
        {
            // Records whether any waiting happened, so the stack trace is logged only for callers
            // that were actually blocked.
            bool waitingLog = false;
            // Relies on the declared order of ReadyForUse values: the loop ends once readyForUse
            // reaches or passes checkFlag. There is no timeout, so a caller blocks for as long as
            // readiness is not reached. Holding a lock or serving a remote call here can therefore
            // stall the thread that would advance readyForUse.
            while (readyForUse < checkFlag)
            {
                waitingLog = true;
                _D($"..w4r.. {_paramC(readyForUse)}|{_paramC(checkFlag)}");
                // Polls every 10 ms instead of waiting on a signal, so each pass only re-reads
                // readyForUse.
                global::System.Threading.Thread.Sleep(10);
            }
            if (waitingLog)
            {
                _I($"End of ..w4r.. : Check Caller -- {_paramC(readyForUse)}|{_paramC(checkFlag)}");
                _I(FSLogger.StackTrace);
            }
        }

        private void LoadSourceCache()
        {
            // Builds a new SourceCache each time, replacing any earlier instance; a null or empty
            // list is only logged and loading continues.
            sourceCache = new SourceCache();
            if (sourceCache.SourceInfoList == null || sourceCache.SourceInfoList.Count <= 0)
            {
                _D("No Cache Data");
            }
        }

        private void SaveSourceCache(SourceChangeEventType from)
        {
            // Nothing is saved before LoadSourceCache has created the cache.
            if (sourceCache == null)
            {
                _D("sourceCache is not created!!!");
            }
            else if (from != SourceChangeEventType.SourceList)
            {
                _D($"No SourceList event - from [{_paramC(from)}]");
            }
            else
            {
                _D("request from SourceList ---> Process CACHE!!!");
                lock (sourceInfoLock)
                {
                    // Stores a copy of the dictionary, taken under the lock, so later edits to
                    // previousSourceInfoList do not change the cached instance.
                    sourceCache.SourceInfoList = new Dictionary<string, SourceInfo>(previousSourceInfoList);
                }
            }
        }

        private void InitSourceList()
        {
            using (var t = new CheckTime("CT::SourceManager::InitSourceList"))
            {
                // Keeps the registered delegate in a field so DeinitSourceList can pass the same
                // delegate back to IgnoreSourceListChanged.
                sourceListEventCallback = DelegateSourceListChanged;
                SourceList.SourceList.NotifySourceListChanged(sourceListEventCallback);
            }
        }

        private void DeinitSourceList()
        {
            // The null check and the reset afterwards make repeated calls harmless: only a
            // registered callback is removed, and only once.
            if (sourceListEventCallback != null)
            {
                SourceList.SourceList.IgnoreSourceListChanged(sourceListEventCallback);
                sourceListEventCallback = null;
            }
        }

        private void _GetSourceInfo(string sourceID, out SourceInfo sourceInfo)
        {
            AssertNotNull(nameof(sourceID), sourceID);
            WaitForReady(ReadyForUse.Phase1);

            // This empty dictionary is replaced inside the lock; the lookup then runs on the copy
            // outside the lock. The copy duplicates the entries but not the SourceInfo values they
            // point to.
            Dictionary<string, SourceInfo> currentSourceInfoList = new Dictionary<string, SourceInfo>();
            lock (sourceInfoLock)
            {
                currentSourceInfoList = new Dictionary<string, SourceInfo>(previousSourceInfoList);
            }
            if (currentSourceInfoList.ContainsKey(sourceID))
            {
                sourceInfo = currentSourceInfoList[sourceID];
            }
            else
            {
                // An unknown sourceID yields null rather than an exception, so callers must check
                // the out value.
                sourceInfo = null;
            }
        }

        private SourceType _SourceType(string sourceID)
        {
            AssertNotNull(nameof(sourceID), sourceID);
            WaitForReady(ReadyForUse.Phase1);

            lock (sourceInfoLock)
            {
                // Unlike _GetSourceInfo, this reads the shared dictionary directly inside the
                // lock, because it returns only one value. An unknown ID maps to Undefined.
                if (previousSourceInfoList.ContainsKey(sourceID))
                {
                    return previousSourceInfoList[sourceID].SourceType;
                }
                else
                {
                    return Tizen.TV.Service.CoBA.Core.Manager.SourceType.Undefined;
                }
            }
        }

        private void _GetLatestSourceListChangedData(out SourceListChangedEventArgs sourceListData)
        {
            using (var t = new CheckTime("SourceManager.GetLatestSourceListChangedData"))
            {
                WaitForReady(ReadyForUse.Phase1);

                // The event args hold copies taken under sourceInfoLock, so callers can enumerate
                // them without holding the lock.
                lock (sourceInfoLock)
                {
                    sourceListData = new SourceListChangedEventArgs()
                    {
                        sourceInfoList = new Dictionary<string, SourceInfo>(previousSourceInfoList),
                        addedList = latestAddedList.ToList<string>(),
                        removedList = latestRemovedList.ToList<string>(),
                        modifiedList = latestModifiedList.ToList<string>(),
                        mbrChangedList = new Dictionary<string, string>(latestMbrChangedList)
                    };
                }
            }
        }

        private void _GetCurrentList(out List<string> currentList)
        {
            using (var t = new CheckTime("SourceManager.GetCurrentList"))
            {
                WaitForReady(ReadyForUse.Phase1);

                lock (sourceInfoLock)
                {
                    // Each getter below returns a new list or dictionary built inside the lock.
                    // Callers may enumerate or modify the result while the change callback updates
                    // the shared collections.
                    currentList = previousSourceInfoList.Keys.ToList();
                }
            }
        }

        private void _GetCurrenstSourceInfoList(out Dictionary<string, SourceInfo> currentSourceInfoList)
        {
            WaitForReady(ReadyForUse.Phase1);

            lock (sourceInfoLock)
            {
                currentSourceInfoList = new Dictionary<string, SourceInfo>(previousSourceInfoList);
            }
        }

        private void _GetAddedList(out List<string> addedList)
        {
            WaitForReady(ReadyForUse.Phase1);

            lock (sourceInfoLock)
            {
                addedList = latestAddedList.ToList<string>();
            }
        }

        private void _GetRemovedList(out List<string> removedList)
        {
            WaitForReady(ReadyForUse.Phase1);

            lock (sourceInfoLock)
            {
                removedList = latestRemovedList.ToList<string>();
            }
        }

        private void _GetModifiedList(out List<string> modifiedList)
        {
            WaitForReady(ReadyForUse.Phase1);

            lock (sourceInfoLock)
            {
                modifiedList = latestModifiedList.ToList<string>();
            }
        }

        private void _GetMbrChangedList(out Dictionary<string, string> mbrChangedList)
        {
            WaitForReady(ReadyForUse.Phase1);

            lock (sourceInfoLock)
            {
                mbrChangedList = new Dictionary<string, string>(latestMbrChangedList);
            }
        }

        private bool _IsSourceServiceReady()
        {
            // The method checks the ready marker once through ServiceReadyChecker. On success it
            // latches sourceServiceReady to true; a failed check never resets it to false.
            bool isServiceReady = ServiceReadyChecker.WaitServiceReady("/run/user/5001/source_service_ready", 0);
            if (isServiceReady == true)
            {
                _D("Ready to use SourceList");
                sourceServiceReady = true;
                return true;
            }
            else
            {
                _D("SourceList is not ready yet!!!");
                return false;
            }
        }

        private bool _IsMbrReady()
        {
            // Same check as _IsSourceServiceReady, applied to the MBR marker; mbrReady is only
            // ever set to true here.
            bool isMbrReady = ServiceReadyChecker.WaitServiceReady("/run/user/5001/mbr_service_ready", 0);
            if (isMbrReady == true)
            {
                _D("Ready to use Mbr");
                mbrReady = true;
                return true;
            }
            else
            {
                _D("Mbr is not ready yet!!!");
                return false;
            }
        }

        private SourceCategory _SourceCategory(SourceInfo sourceInfo)
        {
            AssertNotNull(nameof(sourceInfo), sourceInfo);

            // Before Phase1, the category already stored in sourceInfo is returned without
            // querying SourceList.
            if (readyForUse < ReadyForUse.Phase1)
            {
                _E($"{FSLogger.GetEnumName(readyForUse)} ===> use previous data [{_paramC(sourceInfo.SourceCategory)}]");
                return sourceInfo.SourceCategory;
            }

            // Starts at 0 and is written by the lambda, so a timeout (reset to 0 below) still
            // reaches the switch with device type 0.
            int sourceDeviceType = 0;
            try
            {
                // Passes SourceType and MbrActivityIndex as integers; FSTimeoutCall.Run reports
                // false if the call does not finish within 5000.
                bool isOK = FSTimeoutCall.Run<object>(
                    (o) => { SourceList.SourceList.GetSourceDeviceType(Convert.ToInt32(sourceInfo.SourceType), out sourceDeviceType, Convert.ToInt32(sourceInfo.MbrActivityIndex)); },
                    null, 5000);
                if (isOK == false)
                {
                    _E("Timeout - SourceList.GetSourceDeviceType");
                    sourceDeviceType = 0;
                }
            }
            catch (Exception e)
            {
                _Exception(e);
                // A failing query returns Invalid, which callers can tell apart from None for a
                // device type that has no category.
                return Tizen.TV.Service.CoBA.Core.Manager.SourceCategory.Invalid;
            }
            _I($"{FSLogger.GetEnumName(sourceInfo.SourceType)} - SourceDeviceType : {sourceDeviceType}");
            // Enum.Parse accepts the numeric string, so a value not named in DeviceType is logged
            // as its number instead of throwing.
            _I($"{_paramC(sourceInfo.SourceType)} - SourceDeviceType : {_paramC((DeviceType)Enum.Parse(typeof(DeviceType), sourceDeviceType.ToString()))}");

            SourceCategory sourceCategory = Tizen.TV.Service.CoBA.Core.Manager.SourceCategory.None;
            try
            {
                // Several device types fold into one category; for example CableSTB, SatiSTB and
                // PVRSTB all become CABLE_BOX. AVRCV, Cam, DVI, DVIDevices, TV, IPTV and every
                // unlisted value leave the category as None.
                switch ((DeviceType)sourceDeviceType)
                {
                    case DeviceType.STB:
                    case DeviceType.CableSTB:
                    case DeviceType.SatiSTB:
                    case DeviceType.PVRSTB:
                        sourceCategory = Tizen.TV.Service.CoBA.Core.Manager.SourceCategory.CABLE_BOX;
                        break;
                    case DeviceType.Game:
                        sourceCategory = Tizen.TV.Service.CoBA.Core.Manager.SourceCategory.GAME_CONSOLE;
                        break;
                    case DeviceType.PC:
                    case DeviceType.DVIPC:
                        sourceCategory = Tizen.TV.Service.CoBA.Core.Manager.SourceCategory.PC;
                        break;
                    case DeviceType.DVD:
                    case DeviceType.BluRay:
                    case DeviceType.HDDVD:
                    case DeviceType.VCR:
                    case DeviceType.BDDVR:
                        sourceCategory = Tizen.TV.Service.CoBA.Core.Manager.SourceCategory.DISC_PLAYER;
                        break;
                    case DeviceType.HTS:
                        sourceCategory = Tizen.TV.Service.CoBA.Core.Manager.SourceCategory.HOME_THEATER;
                        break;
                    case DeviceType.OTT:
                        sourceCategory = Tizen.TV.Service.CoBA.Core.Manager.SourceCategory.OTT;
                        break;
                    case DeviceType.AVRCV:
                    case DeviceType.Cam:
                    case DeviceType.DVI:
                    case DeviceType.DVIDevices:
                    case DeviceType.TV:
                    case DeviceType.IPTV:
                        break;
                    default:
                        break;
                }
            }
            catch (Exception e)
            {
                FSLogger.Error(e);
                return Tizen.TV.Service.CoBA.Core.Manager.SourceCategory.Invalid;
            }
            return sourceCategory;
        }

        private bool _IsMbrSupported()
        {
            // The config value is returned as read, with no caching, so each call consults
            // FSConfigAdapter again.
            FSConfigAdapter.GetInstance().GetConfigBool(FSConfigAdapter.BoolKey.CoBA_MBR_Support, out bool retVal);
            _D($"MBR Support : {(retVal == true ? "T" : "F")}");
            return retVal;
        }

        private SourceMbrActivityMode _MbrActivityMode(SourceInfo sourceInfo)
        {
            AssertNotNull(nameof(sourceInfo), sourceInfo);

            // Before Phase1, the mode already stored in sourceInfo is returned without asking MBR,
            // mirroring _SourceCategory.
            if (readyForUse < ReadyForUse.Phase1)
            {
                _E($"[{_paramC(sourceInfo.SourceType)}] {FSLogger.GetEnumName(readyForUse)} ===> use previous data [{_paramC(sourceInfo.MbrActivityMode)}]");
                return sourceInfo.MbrActivityMode;
            }
            // An Invalid index could never match an activity entry, so the MBR query is skipped
            // and None is returned.
            if (sourceInfo.MbrActivityIndex == SourceMbrActivityIndex.Invalid)
            {
                _E($"[{_paramC(sourceInfo.SourceType)}] Invalid Activity Index");
                return SourceMbrActivityMode.None;
            }
            try
            {
                Tizen.TV.System.Mbr.ActivityInfo activityInfoList = null;
                bool isOK = FSTimeoutCall.Run<object>(
                    (o) => { Tizen.TV.System.Mbr.Mbr.GetActivityInfo(out activityInfoList); },
                    null, 5000);
                // A timeout and a null result both yield None, the same value used when no entry
                // matches.
                if (isOK == false)
                {
                    _E($"[{_paramC(sourceInfo.SourceType)}] Timeout - Mbr.GetActivityInfo");
                    return SourceMbrActivityMode.None;
                }
                if (activityInfoList == null)
                {
                    _E($"[{_paramC(sourceInfo.SourceType)}] activityInfoList is null");
                    return SourceMbrActivityMode.None;
                }
                // Scans only the first activityNumber entries and compares indices as integers.
                // For example, MbrActivityIndex 2 matches the entry whose activityIndex converts
                // to 2, and that entry's mode is returned. Without a match, the method falls
                // through to None.
                for (int i = 0; i < activityInfoList.activityNumber; i++)
                {
                    if (Convert.ToInt32(activityInfoList.activityInfoUnit[i].activityIndex) == Convert.ToInt32(sourceInfo.MbrActivityIndex))
                    {
                        // The mode is converted through its integer value, so it must use the same
                        // numbering as SourceMbrActivityMode.
                        SourceMbrActivityMode activityMode = (SourceMbrActivityMode)Convert.ToInt32(activityInfoList.activityInfoUnit[i].activityMode);
                        _I($"[{_paramC(sourceInfo.SourceType)}] MbrActivityMode : {_paramC(activityMode)} {Convert.ToInt32(activityMode)}");
                        return activityMode;
                    }
                }
            }
            catch (NullReferenceException nre)
            {
                _E($"[{_paramC(sourceInfo.SourceType)}] GetActivityInfo does not exist: {nre.Message}");
            }
            catch (Exception e)
            {
                _Exception(e);
            }
            return SourceMbrActivityMode.None;
        }
    }
}
