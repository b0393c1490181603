/*
 * Builds the current list of input sources from the platform and works out how it differs from the
 * list published last time. GetLatestSourceInfoList reads the raw items and drops unplugged ones
 * when they are not to be shown. It enriches each item by source type and keys it by a generated
 * source ID. It returns null when the hash string is unchanged and the call is not forced.
 * MakeSourceListChangedEventArgs compares that dictionary with previousSourceInfoList to build
 * added, removed, modified and MBR-changed key lists. It then stores the new dictionary and those
 * lists in the shared fields under sourceInfoLock, so it needs the non-null result of the first
 * method.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.System;
using Tizen.TV.Service.CoBA.BPI.Resource;
using TizenSSO = Tizen.TV.Service.Sso;
using Tizen.TV.Service.CoBA2.BPI;

namespace Tizen.TV.Service.CoBA.Core.Manager
{
    public sealed partial class SourceManager : FSPowerManager.IListener
    {
        /// <summary>
        /// The out dictionary becomes null in two cases: the platform list could not be fetched, or
        /// nothing changed and force is false. Otherwise it maps each source ID to its enriched
        /// SourceInfo.
        /// </summary>
        private void GetLatestSourceInfoList(out Dictionary<string, SourceInfo> sourceInfoList, bool force = false)
        {
            sourceInfoList = new Dictionary<string, SourceInfo>();
            List<Tizen.TV.Service.SourceList.SourceItem> srcList = null;
            List<string> mbrChangedKeyList = new List<string>();

            // Both checks are needed because a true result alone does not guarantee that srcList
            // was filled.
            if (SourceListHelper.GetLatestSourceList(ref srcList) && (srcList != null))
            {
                Dictionary<SourceType, int> hdmiDepth2List;
                // These second-depth HDMI entries are only used by the MBR-changed check in the
                // HDMI branch below.
                SourceListHelper.GetSecondDepthHdmi(srcList, out hdmiDepth2List);

                Dictionary<string, SourceInfo> previousList;
                // Copies the previous list under the lock, so the lookups below read a stable
                // snapshot without holding the lock.
                lock (sourceInfoLock)
                {
                    previousList = new Dictionary<string, SourceInfo>(previousSourceInfoList);
                }
                // The hash string comes from the raw list before any filtering, and USB items add
                // more text below. A change in USB details therefore also counts as a change.
                string strToHash = SourceListHelper.BuildHashString(srcList);
                int pcCount = 0;

                foreach (Tizen.TV.Service.SourceList.SourceItem src in srcList)
                {
                    if (src == null)
                    {
                        continue;
                    }

                    // When unplugged sources are hidden, each disconnected item is logged and
                    // skipped; connected items fall through unchanged.
                    if (false == FSSystemProperty.IsUnpluggedSourceDisplayed)
                    {
                        if (true == src.connectionState)
                        {
                            // do nothing.
                        }
                        else
                        {
                        FSLogger.Error("SKIP -- [CS:" + (src.connectionState ? "T" : "F") + "|DN:" + src.detectedName + "|EN:" + src.editName + "|IP:" + src.iconPath + "|LIP:" + src.launcherFocusedIconPath + "]");
                        FSLogger.Error("SKIP -- [LUIP:" + src.launcherUnfocusedIconPath + "|MAI:" + src.mbrActivityIndex + "|SM:" + src.settingMethod + "|PS:" + src.powerState + "|ST:" + src.sourceType + "|UK:" + src.uniqueKey + "]");
                        continue;
                        }
                    }
                    SourceInfo source = SourceListHelper.BuildSourceInfo(src);

                    // Types not listed here keep the SourceInfo exactly as BuildSourceInfo made
                    // it.
                    switch (source.SourceType)
                    {
                        case Manager.SourceType.AV1:
                        case Manager.SourceType.AV2:
                        case Manager.SourceType.AV3:
                        case Manager.SourceType.COMP1:
                        case Manager.SourceType.COMP2:
                        case Manager.SourceType.COMP3:
                        case Manager.SourceType.DISPLAYPORT:
                            SourceListHelper.BuildSourceCondition(ref source);
                            source.SourceCategory = _SourceCategory(source);
                            source.MbrActivityMode = _MbrActivityMode(source);
                            break;

                        case Manager.SourceType.HDMI1:
                        case Manager.SourceType.HDMI2:
                        case Manager.SourceType.HDMI3:
                        case Manager.SourceType.HDMI4:
                        case Manager.SourceType.HDMI5:
                        case Manager.SourceType.HDMI6:
                        case Manager.SourceType.USB_C:
                        case Manager.SourceType.HDMI7:
                        case Manager.SourceType.HDMI8:
                            SourceListHelper.BuildSourceCondition(ref source);
                            // The dictionary built so far is passed in as well, so whether an HDMI
                            // item is marked MBR-changed can depend on items earlier in srcList.
                            SourceListHelper.BuildMbrChangedCondition(ref source, ref mbrChangedKeyList, previousList, sourceInfoList, hdmiDepth2List);
                            source.SourceCategory = _SourceCategory(source);
                            source.MbrActivityMode = _MbrActivityMode(source);
                            break;

                        case Manager.SourceType.USB:
                            SourceListHelper.UpdateUSBInfo(ref source, src.uniqueKey);
                            strToHash += SourceListHelper.BuildHashStringForUSB(source);
                            break;

                        case Manager.SourceType.DLNA:
                            // A DLNA icon path that is missing or points to an empty file is
                            // cleared. Throwing sends that case into the same catch as real I/O
                            // errors.
                            if (false == string.IsNullOrEmpty(source.IconPath))
                            {
                                try
                                {
                                    FileInfo iconFile = new FileInfo(source.IconPath);
                                    if (false == iconFile.Exists || 0 >= iconFile.Length)
                                    {
                                        throw new FileNotFoundException("Cannot find " + source.IconPath);
                                    }
                                }
                                catch (Exception e)
                                {
                                    FSLogger.Error("Use Default Icon --> Exception: " + e.Message);
                                    source.IconPath = null;
                                }
                            }
                            break;
                    }

                    // An item whose ID is empty, or whose ID generation throws, is logged and left
                    // out of the result.
                    string sourceID = null;
                    try
                    {
                        sourceID = GenerateSourceID(source);
                        if (string.IsNullOrEmpty(sourceID))
                        {
                            FSLogger.Error("Cannot get SourceID");
                            continue;
                        }
                    }
                    catch (Exception e)
                    {
                        FSLogger.Error("Cannot get SourceID : " + e.Message);
                        continue;
                    }

                    // Edits and name-replacement state from the previous entry with the same ID
                    // carry over, so a refresh keeps user changes.
                    SourceListHelper.UpdateEditedSourceInfo(ref source, sourceID, previousList);
                    SourceListHelper.UpdateSourceNameReplacedCondition(ref source, sourceID, previousList);

                    // Cached mounted items are only pruned while sourceUpdateReady is still false.
                    if (false == sourceUpdateReady)
                    {
                        SourceListHelper.RemoveCachedMountedItem(sourceID, source);
                    }

                    if (source.SourceCategory == Manager.SourceCategory.PC)
                    {
                        ++pcCount;
                        FSLogger.Info(sourceID + " is PC. [pcCount: " + pcCount + "]");
                    }

                    // If two items produce the same ID, Add throws. The first item stays and the
                    // later one is dropped with a debug log.
                    try
                    {
                        sourceInfoList.Add(sourceID, source);
                    }
                    catch (Exception e)
                    {
                        FSLogger.Debug("Exception: " + e.Message);
                        continue;
                    }
                }
                FSLogger.Info("Total PC Count : " + pcCount);
                // With two or more PCs, every entry gets IsSourceNameReplaced, not only the PC
                // ones. For example, pcCount 2 flags all entries, while pcCount 1 flags none.
                if (pcCount > 1)
                {
                    // setting IsSourceNameReplaced
                    foreach (var kvp in sourceInfoList)
                    {
                        FSLogger.Info(kvp.Key + " set SourceCondition.IsSourceNameReplaced [PC Count: " + pcCount + "]");
                        kvp.Value.Conditions |= SourceCondition.IsSourceNameReplaced;
                    }
                }

                // The stored hash only advances when a list is returned. With force, a list is
                // returned even if the hash matches.
                if (true == force || strToHash != this.previousStringToHash)
                {
                    this.previousStringToHash = strToHash;
                }
                else
                {
                    FSLogger.Error("No Change!!!");
                    sourceInfoList = null;
                }
            }
            else
            {
                sourceInfoList = null;
            }
        }

        /// <summary>
        /// Needs a non-null latestSourceInfoList. The args it returns share the same list instances
        /// that are stored in the latest* fields.
        /// </summary>
        private void MakeSourceListChangedEventArgs(Dictionary<string, SourceInfo> latestSourceInfoList, out SourceListChangedEventArgs args)
        {
            Dictionary<string, SourceInfo> previousList = new Dictionary<string, SourceInfo>();
            lock (sourceInfoLock)
            {
                previousList = new Dictionary<string, SourceInfo>(previousSourceInfoList);
            }

            List<string> latestKeyList = new List<string>(latestSourceInfoList.Keys);
            foreach (var key in latestKeyList)
            {
                FSLogger.Debug("Latest SourceID : " + key);
            }

            List<string> previousKeyList = new List<string>(previousList.Keys);
            foreach (var key in previousKeyList)
            {
                FSLogger.Debug("Previous SourceID : " + key);
            }

            // removed list
            List<string> removedList = new List<string>(previousKeyList).Except(latestKeyList).ToList();
            // Removed means keys that were in the previous list and are not in the latest one.
            FSLogger.Debug("RemovedList : " + removedList.Count);
            foreach (var key in removedList)
            {
                FSLogger.Debug("  Removed SourceID : " + key);
            }

            // added list
            List<string> addedList = new List<string>(latestKeyList).Except(previousKeyList).ToList();
            FSLogger.Debug("AddedList : " + addedList.Count);
            foreach (var key in addedList)
            {
                FSLogger.Debug("  Added SourceID : " + key);
            }

            // modified list
            List<string> modifiedList = new List<string>();
            // Legacy keys are in both lists, so previousList[key] below always exists. A change is
            // detected through SourceInfo.Equals.
            List<string> legacyList = new List<string>(latestKeyList).Except(addedList).ToList();
            FSLogger.Debug("Legacy List : " + legacyList.Count);
            foreach (var key in legacyList)
            {
                if (true == latestSourceInfoList[key].Equals(previousList[key]))
                {
                    FSLogger.Debug("  No Change - SourceID : " + key);
                    continue;
                }
                else
                {
                    FSLogger.Debug("  Modified - SourceID : " + key);
                    modifiedList.Add(key);
                }
            }

            // mbrChanged list
            Dictionary<string, string> mbrChangedList = new Dictionary<string, string>();
            try
            {
                /// get mbr changed keys
                List<string> tempMbrChangedKeyList = latestSourceInfoList.Where(kvp => (kvp.Value.Conditions & SourceCondition.MbrChanged) == SourceCondition.MbrChanged).Select(kvp => kvp.Key).ToList();
                // Each MBR-changed entry names its old ID in ExtraPreSourceID. For example, entry
                // B with ExtraPreSourceID A gives mbrChangedList[A] = B.
                if (0 < tempMbrChangedKeyList.Count)
                {
                    FSLogger.Debug("MbrChanged List exists --- Count:[" + tempMbrChangedKeyList.Count + "]");
                    List<string> oldKeyList = new List<string>();
                    foreach (var mbrChangedKey in tempMbrChangedKeyList)
                    {
                        string oldKey = latestSourceInfoList[mbrChangedKey].ExtraPreSourceID;
                        oldKeyList.Add(oldKey);
                        FSLogger.Debug("  Old:[" + oldKey + "] --->>> New:[" + mbrChangedKey + "]");
                        // A repeated or null old key makes Add throw. The catch below then ends
                        // MBR handling, and the lists stay as far as they got.
                        mbrChangedList.Add(oldKey, mbrChangedKey);
                    }

                    /// exception handling for mbrChanged
                    foreach (var mbrChangedKey in tempMbrChangedKeyList)
                    {
                        // A new key that was also in the previous list, and is not itself the old
                        // key of another change, is moved to removed and taken out of modified.
                        if (true == previousList.ContainsKey(mbrChangedKey) && false == mbrChangedList.ContainsKey(mbrChangedKey))
                        {
                            FSLogger.Info("[" + mbrChangedKey + "] should be removed!");
                            removedList.Add(mbrChangedKey);
                            modifiedList.Remove(mbrChangedKey);
                        }
                    }
                    // Old keys are reported through mbrChangedList and not as removals. In the
                    // example above, A leaves removedList.
                    removedList = removedList.Except(oldKeyList).ToList();
                    foreach (var key in removedList)
                    {
                        FSLogger.Debug("  -- Removed SourceID : " + key);
                    }

                    // New MBR keys are not reported as added; the next step reports them as
                    // modified instead.
                    addedList = addedList.Except(tempMbrChangedKeyList).ToList();
                    foreach (var key in addedList)
                    {
                        FSLogger.Debug("  ++ Added SourceID : " + key);
                    }

                    modifiedList.AddRange(tempMbrChangedKeyList);
                    foreach (var key in modifiedList)
                    {
                        FSLogger.Debug("  ** Modified SourceID : " + key);
                    }
                    // Distinct drops new keys that the Equals comparison had already put into
                    // modified.
                    modifiedList = modifiedList.Distinct().ToList();
                    foreach (var key in modifiedList)
                    {
                        FSLogger.Debug("  **** Modified SourceID : " + key);
                    }
                }
            }
            catch (Exception e)
            {
                FSLogger.Debug("Exception: " + e.Message);
            }

            /// special case handling when SourceBrowser is cts-view-source-list
            if (false == sourceUpdateReady)
            {
                // Before sourceUpdateReady is set, this helper may change both removedList and the
                // latest dictionary, since both are passed by ref.
                SourceListHelper.CheckRemovedUSBList(ref removedList, ref latestSourceInfoList, previousList);
            }

            /// special case handling when SourceBrowser is cts-view-source-list
            if (0 < notDetectedRemovedList.Count)
            {
                foreach (var key in notDetectedRemovedList)
                {
                    if (string.IsNullOrEmpty(key))
                    {
                        continue;
                    }

                    if ((false == addedList.Contains(key))
                        && (false == removedList.Contains(key))
                        && (false == modifiedList.Contains(key))
                        && (false == mbrChangedList.ContainsKey(key)))
                    {
                        if (false == mbrChangedList.ContainsValue(key))
                        {
                            FSLogger.Error("Cannot find [" + key + "] from all lists ==> remove");
                            removedList.Add(key);
                        }
                    }
                }
                notDetectedRemovedList.Clear();
            }

            // Reconciles the three lists after every other step has added to them, so it sees
            // their final contents.
            SourceListHelper.CoordinateList(ref mbrChangedList, ref removedList, ref modifiedList);

            // Under the lock, latestSourceInfoList becomes the new previous baseline, and the same
            // list objects go into both args and the latest* fields. Because of that, any later
            // change to the args lists also changes those fields.
            lock (sourceInfoLock)
            {
                args = new SourceListChangedEventArgs()
                {
                    sourceInfoList = (previousSourceInfoList = latestSourceInfoList),
                    addedList = latestAddedList = addedList,
                    removedList = latestRemovedList = removedList,
                    modifiedList = latestModifiedList = modifiedList,
                    mbrChangedList = latestMbrChangedList = mbrChangedList
                };
            }
        }
    }
}
