/*
 * Keeps a lock-guarded cache of mounted USB source IDs and turns source-list items into SourceInfo
 * records that are compared against an earlier snapshot. GetLatestSourceList fetches the items.
 * BuildSourceInfo converts each item, and UpdateUSBInfo and BuildSourceCondition add USB fields
 * and condition flags. UpdateEditedSourceInfo reads the Edited flag that BuildSourceCondition
 * sets, and BuildMbrChangedCondition reads the per-port counts from GetSecondDepthHdmi.
 * CheckRemovedUSBList and CoordinateList then rewrite the removed, modified and MBR-changed ID
 * lists in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.SourceList;

namespace Tizen.TV.Service.CoBA.Core.Manager
{
    static class SourceListHelper
    {
        /// <summary>
        /// Holds the cached IDs and is also the lock object for every method that touches the
        /// cache, so it must keep the same instance and not be reassigned.
        /// </summary>
        private static List<string> cachedMountedList = new List<string>();

        /// <summary>
        /// Rebuilds the cache from scratch with only the entries that are USB and mounted. A null
        /// dictionary or any exception leaves the cache empty rather than partly filled.
        /// </summary>
        public static void BuildCachedMountedList(Dictionary<string, SourceInfo> sourceInfoList)
        {
            lock (cachedMountedList)
            {
                try
                {
                    // Clearing happens before the null check, so passing null also empties the
                    // cache.
                    cachedMountedList.Clear();

                    if (null == sourceInfoList)
                    {
                        FSLogger.ErrorC("sourceInfoList is null");
                        return;
                    }

                    foreach (var sourceInfo in sourceInfoList)
                    {
                        if (SourceType.USB == sourceInfo.Value.SourceType && sourceInfo.Value.mounted)
                        {
                            cachedMountedList.Add(sourceInfo.Key);
                            FSLogger.InfoC("Cached USB List: %s1", sourceInfo.Key);
                        }
                    }
                }
                catch (Exception ex)
                {
                    FSLogger.ErrorC("Exception: %s1", ex.Message);
                    // Drops any IDs already added before the failure, so the cache never holds a
                    // partial scan.
                    cachedMountedList.Clear();
                }
            }
        }

        public static void ClearCachedMountedList()
        {
            FSLogger.InfoC("");
            lock (cachedMountedList)
            {
                cachedMountedList.Clear();
            }
        }

        /// <summary>
        /// Removes the ID only when the given SourceInfo is a mounted USB. For an unmounted or
        /// non-USB info, an ID already cached stays. Removing an ID that is absent does nothing.
        /// </summary>
        public static void RemoveCachedMountedItem(string sourceID, SourceInfo sourceInfo)
        {
            lock (cachedMountedList)
            {
                if (SourceType.USB == sourceInfo.SourceType && sourceInfo.mounted)
                {
                    cachedMountedList.Remove(sourceID);
                    FSLogger.InfoC("Remove Cached USB: %s1", sourceID);
                }
            }
        }

        public static bool HasCachedMountedItem(string sourceID)
        {
            lock (cachedMountedList)
            {
                return cachedMountedList.Contains(sourceID);
            }
        }

        /// <summary>
        /// Returns true only when a non-null list was obtained. The ref argument is overwritten on
        /// every path: with the fetched list, or with null when the service is not ready or
        /// anything throws.
        /// </summary>
        public static bool GetLatestSourceList(ref List<SourceItem> latestSourceList)
        {
            List<SourceItem> sourceList = null;

            try
            {
                if (false == SourceManager.GetInstance().IsSourceServiceReady())
                {
                    // Throwing here sends the not-ready case through the catch block, which nulls
                    // the result and logs it.
                    throw new Exception("Source Serivce is not ready yet!!! ===> ABNORMAL OPERATION!!!");
                }

                // The lambda writes the captured local. If the call never assigns it, sourceList
                // stays null and the method reports false.
                FSTimeoutCall.Run((o) =>
                {
                    SourceList.SourceList.GetSourceList(out sourceList);
                }
                , null, 5000, true, "SourceList.GetSourceList");

                // Assigned before the null check, so a null list from the service reaches the
                // caller as null together with a false return.
                latestSourceList = sourceList;
                if (null == sourceList)
                {
                    FSLogger.ErrorC("SourceList.GetSourceList returns NULL");
                }
                else
                {
                    FSLogger.ErrorC("SourceList: [%d1]", sourceList.Count);
                }
            }
            catch (Exception ex)
            {
                latestSourceList = null;
                FSLogger.Error(ex);
            }

            return (null != latestSourceList);
        }

        /// <summary>
        /// Counts the items on each of the ports HDMI1 to HDMI8. A count above 1 means several
        /// items share one port, and such ports are logged as second depth. For example, items
        /// HDMI2, HDMI2, HDMI3 give HDMI2=2 and HDMI3=1, so only HDMI2 is logged. Other source
        /// types fall through the switch and are not counted.
        /// </summary>
        public static void GetSecondDepthHdmi(List<SourceItem> sourceList, out Dictionary<SourceType, int> secondDepthHdmi)
        {
            secondDepthHdmi = new Dictionary<SourceType, int>
            {
               {SourceType.HDMI1, 0},
               {SourceType.HDMI2, 0},
               {SourceType.HDMI3, 0},
               {SourceType.HDMI4, 0},
               {SourceType.HDMI5, 0},
               {SourceType.HDMI6, 0},
               {SourceType.HDMI7, 0},
               {SourceType.HDMI8, 0},
            };

            foreach (var item in sourceList)
            {
                string itemPrintLog = GetSourceItemPrintLog(item);
                FSLogger.ErrorC("SLI  [%s1]", itemPrintLog);

                switch(item.sourceType)
                {
                    case (int)SourceType.HDMI1:
                    case (int)SourceType.HDMI2:
                    case (int)SourceType.HDMI3:
                    case (int)SourceType.HDMI4:
                    case (int)SourceType.HDMI5:
                    case (int)SourceType.HDMI6:
                    case (int)SourceType.HDMI7:
                    case (int)SourceType.HDMI8:
                        // The indexer cannot miss, because all eight HDMI keys are preseeded with
                        // zero above.
                        secondDepthHdmi[(SourceType)item.sourceType]++;
                        break;
                }
            }

            foreach (var kvpair in secondDepthHdmi)
            {
                if (kvpair.Value > 1)
                {
                    FSLogger.ErrorC("%s1 is 2nd depth device", FSLogger.GetEnumName(kvpair.Key));
                }
            }
        }

        /// <summary>
        /// Appends the decimal hash of each item's descriptor string with no separator, so the
        /// result depends on item order. For example, hashes 123 and -45 give "123-45". An empty
        /// list gives "".
        /// </summary>
        public static string BuildHashString(List<SourceItem> sourceList)
        {
            string ret = "";

            foreach (var item in sourceList)
            {
                string itemPrintLog = GetSourceItemPrintLog(item);

                ret += itemPrintLog.GetHashCode().ToString();
            }

            return ret;
        }

        /// <summary>
        /// Which fields appear here, and in what order, determines the hashes BuildHashString
        /// produces. Changing the format changes every hash string.
        /// </summary>
        private static string GetSourceItemPrintLog(SourceItem item)
        {
            return $"CS:{item.connectionState}|DN:{item.detectedName}|EN:{item.editName}|IP:{item.iconPath}|" +
                   $"LIP:{item.launcherFocusedIconPath}|LUIP:{item.launcherUnfocusedIconPath}|MAI:{item.mbrActivityIndex}|" +
                   $"SM:{item.settingMethod}|PS:{item.powerState}|ST:{item.sourceType}|UK:{item.uniqueKey}";
        }
        /// <summary>
        /// Used both for logging and as the input to BuildHashStringForUSB, so the same fields
        /// define USB identity for hashing.
        /// </summary>
        private static string GetUSBInfoPrintLog(SourceInfo sourceInfo)
        {
            return $"DN:{sourceInfo.UsbDeviceName}|Ven:{sourceInfo.UsbVendorName}|" +
                   $"UK:{sourceInfo.UniqueKey}|Vol:{sourceInfo.UsbVolumeName}|" +
                   $"DP:{sourceInfo.UsbDevicePath}";
        }

        public static string BuildHashStringForUSB(SourceInfo sourceInfo)
        {
            string usbInfo = GetUSBInfoPrintLog(sourceInfo);

            return usbInfo.GetHashCode().ToString();
        }

        /// <summary>
        /// Empty strings are turned into null so that later null checks, such as the DetectedName
        /// test in BuildSourceCondition, treat empty and missing alike. Numeric fields are cast to
        /// the enums without range checks.
        /// </summary>
        public static SourceInfo BuildSourceInfo(SourceItem item)
        {
            SourceInfo sourceInfo = new SourceInfo()
            {
                SourceType = (SourceType)item.sourceType,
                EditName = item.editName?.Length > 0 ? item.editName : null,
                DetectedName = item.detectedName?.Length > 0 ? item.detectedName : null,
                IconPath = item.iconPath?.Length > 0 ? item.iconPath : null,
                LauncherFocusedIconPath = item.launcherFocusedIconPath?.Length > 0 ? item.launcherFocusedIconPath : null,
                LauncherUnfocusedIconPath = item.launcherUnfocusedIconPath?.Length > 0 ? item.launcherUnfocusedIconPath : null,
                UniqueKey = item.uniqueKey?.Length > 0 ? item.uniqueKey : null,
                ConnectionState = item.connectionState,
                PowerState = (SourcePowerState)item.powerState,
                MbrActivityIndex = (SourceMbrActivityIndex)item.mbrActivityIndex,
                SettingMethod = (SourceSettingMethod)item.settingMethod,
                DeviceTypeEditState = item.editState,
            };

            return sourceInfo;
        }

        /// <summary>
        /// Fetches USB details by unique key and copies them onto sourceInfo. If the fetch yields
        /// null or throws, the error is logged and the USB fields are left as they were.
        /// </summary>
        public static void UpdateUSBInfo(ref SourceInfo sourceInfo, string usbUniqueKey)
        {
            USBData usbData = null;

            try
            {
                bool success = FSTimeoutCall.Run((o) =>
                {
                    SourceList.SourceList.GetUsbData(usbUniqueKey, out usbData);
                }
                , null);

                if (null == usbData)
                {
                    throw new InvalidOperationException("GetUsbData returns NULL");
                }

                sourceInfo.UsbCalledApp = usbData.calledApp?.Length > 0 ? usbData.calledApp : null;
                sourceInfo.UsbDeviceType = usbData.deviceType?.Length > 0 ? usbData.deviceType : null;
                sourceInfo.UsbDeviceName = usbData.deviceName?.Length > 0 ? usbData.deviceName : null;
                sourceInfo.UsbVendorName = usbData.vendorName?.Length > 0 ? usbData.vendorName : null;
                sourceInfo.UsbVolumeName = usbData.volumeName?.Length > 0 ? usbData.volumeName : null;
                sourceInfo.UsbDevicePath = usbData.devicePath?.Length > 0 ? usbData.devicePath : null;
                // This flag is what the mounted-USB cache methods filter on, so it depends on
                // UsbDevicePath being set just above.
                sourceInfo.mounted = USBInfo.IsValidMountPath(sourceInfo.UsbDevicePath);

                string usbInfo = GetUSBInfoPrintLog(sourceInfo);
                FSLogger.ErrorC("SLI    [%s1]", usbInfo);
            }
            catch (Exception ex)
            {
                FSLogger.ErrorC("Error: SourceList.GetUsbData [%s1]", ex.Message);
            }
        }

        /// <summary>
        /// Only ORs flags in and never clears any, so flags already on sourceInfo survive. Edited
        /// needs a non-empty EditName that differs from DetectedName; for example, EditName "Game"
        /// with DetectedName null counts as Edited. BrandLogo needs a DetectedName and both
        /// launcher icon paths.
        /// </summary>
        public static void BuildSourceCondition(ref SourceInfo sourceInfo)
        {
            if (Globals.ULTRA_HD_BD_WITH_FUNCTIONS == sourceInfo.DetectedName)
            {
                sourceInfo.Conditions |= SourceCondition.UltraHD;
            }

            if (sourceInfo.MbrActivityIndex != SourceMbrActivityIndex.Invalid)
            {
                sourceInfo.Conditions |= SourceCondition.Mbr;
            }

            if (sourceInfo.EditName?.Length > 0 && sourceInfo.EditName != sourceInfo.DetectedName)
            {
                sourceInfo.Conditions |= SourceCondition.Edited;
            }

            if (sourceInfo.DetectedName != null && false == string.IsNullOrEmpty(sourceInfo.LauncherFocusedIconPath) && !string.IsNullOrEmpty(sourceInfo.LauncherUnfocusedIconPath))
            {
                sourceInfo.Conditions |= SourceCondition.BrandLogo;
            }

            int iDevType;
            // The device type is queried by the numeric source type, and only an HDBT result adds
            // a flag.
            SourceList.SourceList.GetSourceDeviceType(Convert.ToInt32((sourceInfo.SourceType)), out iDevType);
            if ((int)DeviceType.HDBT == iDevType)
            {
                sourceInfo.Conditions |= SourceCondition.HDBT;
            }
        }

        /// <summary>
        /// Searches the previous snapshot for an HDMI entry that has disappeared and whose MBR data
        /// shows it changed into the current source. Keys already claimed in mbrChangedSourceIDs
        /// are skipped, as are keys still present in the new list. The search stops at the first
        /// match, or at the first entry IsSameMbr reports as the same.
        /// </summary>
        public static void BuildMbrChangedCondition(ref SourceInfo sourceInfo, ref List<string> mbrChangedSourceIDs,
            Dictionary<string, SourceInfo> prevSourceInfoList,
            Dictionary<string, SourceInfo> newSourceInfoList,
            Dictionary<SourceType, int> secondDepthHdmi)
        {
            foreach (var cachedSourceInfo in prevSourceInfoList.Where(kvp => kvp.Key.Contains("HDMI")))
            {
                if (mbrChangedSourceIDs.Contains(cachedSourceInfo.Key))
                {
                    FSLogger.InfoC("[%s1] exists in mbrChangedSourceIDs", cachedSourceInfo.Key);
                    continue;
                }

                if (newSourceInfoList.ContainsKey(cachedSourceInfo.Key))
                {
                    FSLogger.InfoC("[%s1] exists in newSourceInfoList", cachedSourceInfo.Key);
                    continue;
                }

                // This test looks only at the current source and not at the candidate. A
                // second-depth port with an invalid MBR index therefore stops the whole search at
                // the first candidate, and no match is recorded.
                if (true == secondDepthHdmi.ContainsKey(sourceInfo.SourceType) &&
                    secondDepthHdmi[sourceInfo.SourceType] > 1 &&
                    sourceInfo.MbrActivityIndex == SourceMbrActivityIndex.Invalid)
                {
                    FSLogger.InfoC("Second Depth Device : [%s1|%s2] ==> SKIP",
                        FSLogger.GetEnumName(sourceInfo.SourceType),
                        FSLogger.GetEnumName(sourceInfo.MbrActivityIndex));
                    break;
                }

                if (Globals.IsMbrChanged(cachedSourceInfo.Value, sourceInfo))
                {
                    sourceInfo.ExtraPreSourceID = cachedSourceInfo.Key;
                    sourceInfo.Conditions |= SourceCondition.MbrChanged;
                    FSLogger.InfoC("FOUND - [%s1|%s2|%s3|%s4] ==>> [-|%s5|-|-]",
                        FSLogger.GetEnumName(sourceInfo.SourceType),
                        FSLogger.GetEnumName(cachedSourceInfo.Value?.MbrActivityIndex),
                        sourceInfo.EditName,
                        sourceInfo.DetectedName,
                        FSLogger.GetEnumName(sourceInfo.MbrActivityIndex));
                    // Claiming the old key makes later calls for other sources skip it, so one
                    // vanished entry links to at most one new source.
                    mbrChangedSourceIDs.Add(cachedSourceInfo.Key);
                    break;
                }

                if (true == Globals.IsSameMbr(cachedSourceInfo.Value, sourceInfo))
                {
                    FSLogger.InfoC("[%s1] is same", cachedSourceInfo.Key);
                    break;
                }
            }
        }

        /// <summary>
        /// For an edited source with a cached entry, the cached original icon is kept, and the icon
        /// for the current EditName is reused from the cache or else taken from the current
        /// IconPath. Otherwise the current icon becomes the original and the edit-icon map is
        /// emptied.
        /// </summary>
        public static void UpdateEditedSourceInfo(ref SourceInfo sourceInfo, string sourceID, Dictionary<string, SourceInfo> cachedSourceInfoList)
        {
            bool bFoundCachedInfo = cachedSourceInfoList.ContainsKey(sourceID);

            if ((sourceInfo.Conditions & SourceCondition.Edited) == SourceCondition.Edited && bFoundCachedInfo)
            {
                sourceInfo.OrgIconPath = cachedSourceInfoList[sourceID].OrgIconPath;

                if (true == cachedSourceInfoList[sourceID].EditIconPath.ContainsKey(sourceInfo.EditName))
                {
                    // Dictionary.Add throws if EditName is already a key, so this expects an
                    // EditIconPath that does not yet hold that name. EditName is non-empty here
                    // because BuildSourceCondition sets Edited only in that case.
                    sourceInfo.EditIconPath.Add(sourceInfo.EditName, cachedSourceInfoList[sourceID].EditIconPath[sourceInfo.EditName]);
                }
                else
                {
                    sourceInfo.EditIconPath.Add(sourceInfo.EditName, sourceInfo.IconPath);
                }
            }
            else
            {
                sourceInfo.OrgIconPath = sourceInfo.IconPath;
                sourceInfo.EditIconPath.Clear();
            }

            // EditDeviceType is set only when a cached entry exists. A source ID seen for the
            // first time keeps whatever value it already had.
            if (bFoundCachedInfo)
            {
                if ((int)DeviceTypeEdit.EDITED == sourceInfo.DeviceTypeEditState)
                {
                    sourceInfo.EditDeviceType = sourceInfo.SourceCategory.ToString();
                }
                else
                {
                    sourceInfo.EditDeviceType = null;
                }
            }

            foreach (var kvpair in sourceInfo.EditIconPath)
            {
                FSLogger.DebugC("EDT NEW----- [%s1|%s2]", kvpair.Key, kvpair.Value);
            }
            if (bFoundCachedInfo)
            {
                foreach (var kvpair in cachedSourceInfoList[sourceID].EditIconPath)
                {
                    FSLogger.DebugC("EDT OLD----- [%s1|%s2]", kvpair.Key, kvpair.Value);
                }
            }
        }

        /// <summary>
        /// Carries the IsSourceNameReplaced flag over from the cached entry with the same ID. The
        /// flag is only added here, never removed.
        /// </summary>
        public static void UpdateSourceNameReplacedCondition(ref SourceInfo sourceInfo, string sourceID, Dictionary<string, SourceInfo> cachedSourceInfoList)
        {
            if (cachedSourceInfoList.ContainsKey(sourceID) && (cachedSourceInfoList[sourceID].Conditions & SourceCondition.IsSourceNameReplaced) == SourceCondition.IsSourceNameReplaced)
            {
                sourceInfo.Conditions |= SourceCondition.IsSourceNameReplaced;
            }
        }

        /// <summary>
        /// Every ID in removedList must exist in prevSourceInfoList, or the indexer throws. A
        /// removed USB is put back into the latest list unless a USB at the same mount path is
        /// already there, in which case the removal stands. A removed USB camera is always put back
        /// and replaces any other camera entry. Other source types stay removed.
        /// </summary>
        public static void CheckRemovedUSBList(ref List<string> removedList, ref Dictionary<string, SourceInfo> latestSourceInfoList, Dictionary<string, SourceInfo> prevSourceInfoList)
        {
            var tobeKept = new List<string>();

            foreach (var sourceInfoID in removedList)
            {
                if (prevSourceInfoList[sourceInfoID].SourceType == SourceType.USB)
                {
                    string mountPath = prevSourceInfoList[sourceInfoID].UsbDevicePath;
                    // The node name is only logged. A null result from GetUSBNodeInfo does not
                    // change the decision.
                    string USBNodeInfo = GetUSBNodeInfo(mountPath);
                    KeyValuePair<string, SourceInfo> removedUsb = latestSourceInfoList.Where(item => item.Value.SourceType == SourceType.USB && item.Value.UsbDevicePath == mountPath).FirstOrDefault();

                    // A miss from FirstOrDefault is the default pair with a null key, so comparing
                    // to the default means a match was found.
                    if (false == removedUsb.Equals(default(KeyValuePair<string, SourceInfo>)))
                    {
                        FSLogger.ErrorC("Remove USB Node: [%s1|%s2] Same Mountpath USB (%s3)", mountPath, sourceInfoID, removedUsb.Key);
                        continue;
                    }

                    FSLogger.ErrorC("Keep USB Node: [%s1|%s2|%s3]", USBNodeInfo, mountPath, sourceInfoID);
                    // Add throws if the ID is already in the latest list, so removed IDs are
                    // expected to be absent from it.
                    latestSourceInfoList.Add(sourceInfoID, prevSourceInfoList[sourceInfoID]);
                    tobeKept.Add(sourceInfoID);
                }
                else if (prevSourceInfoList[sourceInfoID].SourceType == SourceType.USBCAM)
                {

                    // usbcam only has one instance, so remove another entry if it exists
                    KeyValuePair<string, SourceInfo> usbcam = latestSourceInfoList.Where(item => item.Value.SourceType == SourceType.USBCAM).FirstOrDefault();
                    if (false == usbcam.Equals(default(KeyValuePair<string, SourceInfo>)))
                    {
                        FSLogger.ErrorC("Keep USBCam: [%s1 (Remove:%s2)]", sourceInfoID, usbcam.Key);
                        latestSourceInfoList.Remove(usbcam.Key);
                    }
                    latestSourceInfoList.Add(sourceInfoID, prevSourceInfoList[sourceInfoID]);
                    tobeKept.Add(sourceInfoID);
                }
                else
                {
                    FSLogger.DebugC("NOT USB or USBCAM : %s1", sourceInfoID);
                }
            }

            // IDs are dropped from removedList only after the loop, because changing a List while
            // enumerating it throws InvalidOperationException.
            foreach (string sourceInfoID in tobeKept)
            {
                removedList.Remove(sourceInfoID);
            }
        }

        /// <summary>
        /// For each MBR-changed pair whose value appears in both removedList and modifiedList, the
        /// pair is dropped and that value in removedList is replaced by the pair's key. For
        /// example, {"A":"B"} with removed ["B"] and modified ["B"] becomes {} and removed ["A"].
        /// Pairs whose value appears in only one list, or in neither, stay unchanged.
        /// </summary>
        public static void CoordinateList(ref Dictionary<string, string> mbrChangedList, ref List<string> removedList, ref List<string> modifiedList)
        {
            var removeMbrChangedList = new Dictionary<string, string>();
            foreach (var kvp in mbrChangedList)
            {
                if (removedList.Any(item => item == kvp.Value) &&
                    modifiedList.Any(item => item == kvp.Value))
                {
                    removeMbrChangedList.Add(kvp.Key, kvp.Value);
                    FSLogger.DebugC("Found - coordinated source [%s1|%s2]", kvp.Key, kvp.Value);
                }
            }

            // Removal is done in a second loop because mbrChangedList cannot be changed while it
            // is being enumerated.
            foreach (var kvp in removeMbrChangedList)
            {
                mbrChangedList.Remove(kvp.Key);
                // IndexOf finds only the first occurrence, so only one copy of a duplicated ID is
                // replaced.
                removedList[removedList.IndexOf(kvp.Value)] = kvp.Key;
            }
        }

        static readonly string USB_PREFIX = "USBDrive";
        /// <summary>
        /// Takes the character right after the last "USBDrive" in the path and lowercases "/dev/sd"
        /// plus that character. For example, "/media/USBDriveA1" gives "/dev/sda". A null path, or
        /// a path where nothing follows the prefix, throws inside the try and returns null.
        /// </summary>
        private static string GetUSBNodeInfo(string mountPath)
        {
            try
            {
                int index = mountPath.LastIndexOf(USB_PREFIX);
                string usbNodeInfo = "/dev/sd" + mountPath[index + USB_PREFIX.Length].ToString();
                usbNodeInfo = usbNodeInfo.ToLowerInvariant();

                FSLogger.InfoC("%s1 Node Info: [%s2]", mountPath, usbNodeInfo);

                return usbNodeInfo;
            }
            catch(Exception ex)
            {
                FSLogger.ErrorC("Exception: %s1", ex.Message);
            }

            return null;
        }
    }
}
