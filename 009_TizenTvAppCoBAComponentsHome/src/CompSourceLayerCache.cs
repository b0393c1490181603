using System;
using System.Collections.Generic;
using System.Linq;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.System;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    /// <summary>
    /// Class to define ComponentCache
    /// </summary>
    internal class CompSourceLayerCache : ComponentCache
    {
        /// <summary>
        /// String of FMS for MVP. Applications Tile Support Position.
        /// </summary>
        private readonly string FMS_MULTIVIEW_APPS_SUPPOT_POSITION = "com.quavilor/featureconf/multiview.apps_support_position";

        /// <summary>
        /// String of FMS for MVP. Number of Views
        /// </summary>
        private static readonly string FMS_MULTIVIEW_NUM_OF_VIEWS = "com.quavilor/featureconf/multiview.num_of_views";

        /// <summary>
        /// Int value of _numOfViews. The number of Views of Multiview. 2 or 4
        /// </summary>
        private static int? _numOfViews = null;

        /// <summary>
        /// Whether the current source display config has already been set.
        /// </summary>
        private static bool init = false;

        /// <summary>
        /// Get Number of Views.
        /// </summary>
        public static int NumOfViews
        {
            get
            {
                // The value is read once and kept in a static field, so all instances share it.
                if (_numOfViews == null)
                {
                    try
                    {
                        _numOfViews = Config.system_info.GetCustomInt(FMS_MULTIVIEW_NUM_OF_VIEWS);
                        // A configured value of 0 is read as unset and falls back to 2 views.
                        if (_numOfViews == 0) _numOfViews = 2;
                        FSLogger.ErrorC($"[MVP] {FMS_MULTIVIEW_NUM_OF_VIEWS} is {_numOfViews}");
                    }
                    catch (global::System.Exception e)
                    {
                        FSLogger.ErrorC($"[MVP] Fail to get '{FMS_MULTIVIEW_NUM_OF_VIEWS}'. error {e.Message}");
                        // On failure the field stays null, so the lookup is tried again on the
                        // next read instead of caching the fallback.
                        return 2;
                    }
                }
                return _numOfViews.Value;
            }
        }

        /// <summary>
        /// String for DISPLAY_CURRENT_SOURCE
        /// </summary>
        private readonly string VCONF_DISPLAY_CURRENT_SOURCE = "memory/eden/display_current_source";

        /// <summary>
        /// Key : SourceID (POS|Index) -> for SW, HOME, SET, SEARCH, CEC
        /// </summary>
        Dictionary<string, Tuple<string, bool>> itemList = new Dictionary<string, Tuple<string, bool>>();

        /// <summary>
        /// Temporary list indicating the list of items to be returned.
        /// </summary>
        List<string> tempListForItemList = new List<string>();

        /// <summary>
        /// Check if app tile is not supported by way of support_feature key.
        /// Based on the check result can remove app category for feature layer such as FEX.
        /// </summary>
        private bool isNotSupportAppTileForExternalLayer = false;

        /// <summary>
        /// [MVP] Check if tvplus tile is supported by way of support_feature key.
        /// Based on the check result can add tvplus category for feature layer such as FEX.
        /// </summary>
        private bool isSupportTVPlusTileForExternalLayer = false;

        /// <summary>
        /// [MVP] Check if current Layer is Multiview(MS) Layer.
        /// This is for MVP, but it has different UI. Many code blocks use isSupportMSLayer for special handling.
        /// </summary>
        private bool isSupportMSLayer = false;

        /// <summary>
        /// [MVP] Check if multiview tile is supported by way of support_feature key.
        /// Used to distinguish the distribution model.
        /// This is for MVP.
        /// </summary>
        private bool isMultiviewSourceLayer = false;

        /// <summary>
        /// Member for LayerID
        /// </summary>
        private string layerID = null;

        /// <summary>Constructor of CompSourceLayerCache</summary>
        /// <param name="component">a parent Component of this CompSourceLayerCache</param>
        public CompSourceLayerCache(Component component) : base(component)
        {
            using (var checkTime = new CheckTime("CompSourceLayerCache:Constructor"))
            {
                isNotSupportAppTileForExternalLayer = CompSourceMultiviewCommon.HasSupportFeature(component.InstanceID, Globals.SUPPORT_FEATURE_NOAPP);
                isSupportTVPlusTileForExternalLayer = CompSourceMultiviewCommon.HasSupportFeature(component.InstanceID, Globals.SUPPORT_FEATURE_TVPLUS);
                isSupportMSLayer = CompSourceMultiviewCommon.HasSupportFeature(component.InstanceID, Globals.SUPPORT_FEATURE_MULTISCREEN_LAYER);
                layerID = component.ID;

                // Only layers running outside the multiscreen package count as the multiview
                // source layer, which changes the filtering and the caching in UpdateItemList.
                if (isSupportMSLayer && Tizen.TV.Service.CoBA.Common.DB.PACKAGE_NAME != Globals.APP_ID_MULTISCREEN)
                {
                    isMultiviewSourceLayer = true;
                }

                itemList.Clear();
                // The shared source cache takes the place of the fresh dictionary, so the default
                // items below are added to that shared instance.
                itemList = SourceData.GetInstance().GetSourceCache();
                checkTime.Check();
                SetDefaultItems();
            }
        }

        /// <summary>
        /// Load overridden ComponenntCache's method
        /// </summary>
        public override bool GetItems(out string[] items)
        {
            using (var _ = new CheckTime($"GetItems (Virtual: {m_component?.IsVirtual})"))
            {
                FSLogger.InfoC($"[CSL] layer ID : {layerID}");
                // The list is reloaded from the shared cache on every call, so changes made by
                // other layers are seen here.
                itemList = SourceData.GetInstance().GetSourceCache();

                SetDefaultItems();
                UpdateItemList();

                tempListForItemList.Clear();
                try
                {
                    tempListForItemList = itemList.Keys
                        .Where(item =>
                        {
                            Component.SeperateComponentID(item, out string classID, out string insID);
                            // Filtering happens only on the returned array; filtered keys stay in
                            // itemList and in the shared cache.
                            if (CheckNotSupportedFeature(classID))
                            {
                                FSLogger.DebugC($"{classID} is not support in this model");
                                return false;
                            }

                            // Layers flagged as having no app tiles drop app sources, and the
                            // multiscreen layer also drops the USB camera.
                            if (isNotSupportAppTileForExternalLayer)
                            {
                                if (Globals.appClassIDRefTable.Contains(classID))
                                {
                                    FSLogger.DebugC($"[MVP] {item} is APP Source!!!");
                                    return false;
                                }

                                if (isSupportMSLayer && classID == CompSourceUsbCam.CLASS_ID) // MV-USB cam should not exist in MSLayer
                                {
                                    FSLogger.DebugC($"[MVP] usb cam not support in mslayer");
                                    return false;
                                }
                            }
                            return CompSourceCommon.IsValidComponentID(item);
                        }).ToList();
                }
                catch (Exception e)
                {
                    FSLogger.ErrorC($"Cannot build itemList. EX : {e.Message}");
                    // On failure only the default tiles are returned, so the screen still shows a
                    // list.
                    itemList.Clear();
                    SetDefaultItems();
                    tempListForItemList = itemList.Keys.ToList();
                }
            }

            items = tempListForItemList.ToArray();
            foreach (string item in items)
            {
                FSLogger.InfoC($"  [CSL]: {item}");
            }

            // The flag is static and is set to the result of the write, so the
            // display-current-source setting is written once per process after it succeeds, except
            // on signage, where it is written on every call.
            if ((CompSourceCommon.IsSidebarMode && m_component?.IsVirtual == false && !init && !isSupportMSLayer) || FSSystemProperty.IsSignage)
            {
                init = FSConfigAdapter.GetInstance().SetConfigInt(VCONF_DISPLAY_CURRENT_SOURCE, 1);
            }

            return true;
        }

        /// <summary>
        /// Method to update ItemList
        /// </summary>
        private void UpdateItemList()
        {
            // A missing event or missing parts of one become empty collections, so every step
            // below runs without null checks.
            SourceManager.GetInstance().GetLatestSourceListChangedData(out var ev);
            List<string> currentList = ev?.sourceInfoList?.Keys.ToList() ?? new List<string>();
            List<string> addedList = ev?.addedList ?? new List<string>();
            List<string> removedList = ev?.removedList ?? new List<string>();
            List<string> modifiedList = ev?.modifiedList ?? new List<string>();
            Dictionary<string, string> mbrChangedList = ev?.mbrChangedList ?? new Dictionary<string, string>();

            // Stale entries must be dropped before the added and removed lists are applied, so
            // that the later steps compare against a list holding only live sources.
            RemoveNonExistItems(currentList, mbrChangedList);

            UpdateRemovedItems(removedList);
            UpdateAddedItems(addedList);
            // This runs after the removed and added lists are applied, so only sources the change
            // event did not report are filled in from the full current list.
            CheckAndUpdateNotInItemList(currentList, mbrChangedList);
            CheckTVForExternalLayer();
            CheckAndAddTVPlus();
            RemoveItemForMSLayer();

            // Connection state is updated after every add and remove, so tiles created on this
            // pass are also matched against their latest state.
            UpdateModifiedItems(modifiedList);
            // The soundbar check runs last before sorting, so a tile added by any earlier step can
            // still be hidden.
            CheckSoundbarVisible(ev?.sourceInfoList);

            using (new CheckTime("CP-B-SortItemList, SetSourceCache"))
            {
                // The list is sorted before it is cached, so the next GetSourceCache call starts
                // from sorted order.
                SourceData.GetInstance().SortSourceItemList(ref itemList);
                // The multiview source layer filters its own list, so it never writes that list
                // back to the shared cache.
                if (isMultiviewSourceLayer == false)
                {
                    SourceData.GetInstance().SetSourceCache(itemList);
                }
            }
        }

        /// <summary>
        /// Check SourceLayerItem is need to Remove If not supported feature
        /// </summary>
        /// <param name="classID">Source layer item class ID</param>
        private bool CheckNotSupportedFeature(string classID)
        {
            bool ret = false;

            // The USB camera and screen mirroring tiles are hidden when the model lacks that
            // feature, and every other class is kept.
            if (!CompSourceCommon.IsUSBCamSupported && classID == CompSourceUsbCam.CLASS_ID)
            {
                ret = true;
            }
            else if (!CompSourceCommon.IsScreenMirroringSupported && classID == CompSourceWIDI.CLASS_ID)
            {
                ret = true;
            }


            return ret;
        }

        /// <summary>
        /// Method check for Multiview(SourceLayer)
        /// TV item can be includes depending on condition if not exist.
        /// </summary>
        private void CheckTVForExternalLayer()
        {
            // Only layers that support the TV Plus feature add or remove the TV tile here.
            if (!isSupportTVPlusTileForExternalLayer)
                return;

            string tvKey = Component.ComponentID(Globals.CLASS_ID_TV, Globals.TV_TV);
            bool tvTileAvailable = CompSourceCommon.IsTVTileAvailableForExternalLayer();

            // The TV tile follows availability both ways: it is removed when unavailable and added
            // when available.
            if (itemList.ContainsKey(tvKey))
            {
                if (!tvTileAvailable)
                {
                    itemList.Remove(tvKey);
                }
            }
            else
            {
                if (tvTileAvailable)
                {
                    // Concatenating onto a new one-entry dictionary puts the TV tile first in
                    // enumeration order; ToDictionary throws only on duplicate keys, and the
                    // ContainsKey check above rules that out.
                    itemList = new Dictionary<string, Tuple<string, bool>>
                        {
                            {
                                tvKey,
                                new Tuple<string, bool>(Globals.classIDRefTable[SourceType.TV], true)
                            }
                        }.Concat(itemList).ToDictionary(k => k.Key, v => v.Value);
                }
            }
        }

        /// <summary>
        /// Check TVPlus tile if needed.
        /// </summary>
        private void CheckAndAddTVPlus()
        {
            string tvplusKey = Component.ComponentID(Globals.CLASS_ID_TV, Globals.TV_TVPLUS);

            if (!itemList.ContainsKey(tvplusKey))
            {
                if (isSupportTVPlusTileForExternalLayer)
                {
                    if (CompSourceCommon.IsTVPlusTileAvailableForExternalLayer())
                    {
                        // As with the TV tile, this places TV Plus first; the value holds the
                        // component ID itself rather than a class ID from the reference table.
                        itemList = new Dictionary<string, Tuple<string, bool>>
                            {
                                {
                                    tvplusKey,
                                    new Tuple<string, bool>(tvplusKey, true)
                                }
                            }.Concat(itemList).ToDictionary(k => k.Key, v => v.Value);
                    }
                    else
                    {
                        FSLogger.ErrorC("TVPlus count is 0. Do not add TVPlus tile");
                    }
                }
                else
                {
                    // Without the layer feature, TV Plus is still added on models that support
                    // only the virtual service.
                    if (CompSourceCommon.IsOnlySupportVirtualService)
                    {
                        itemList = new Dictionary<string, Tuple<string, bool>>
                            {
                                {
                                    tvplusKey,
                                    new Tuple<string, bool>(tvplusKey, true)
                                }
                            }.Concat(itemList).ToDictionary(k => k.Key, v => v.Value);
                    }
                }
            }
        }

        /// <summary>
        /// Method to check if the once condition is met after the Capture has been taken
        /// SoundBar Item Check is required after Capture taken check.
        /// Mechanism to prevent errors if Source is not detected by the Current App
        /// </summary>
        private void CheckSoundbarVisible(Dictionary<string, SourceInfo> sourceInfoList)
        {
            if (sourceInfoList == null)
                return;

            foreach (var source in sourceInfoList)
            {
                // Only valid HDMI sources have a soundbar state, so the other sources are skipped.
                if (!SourceManager.GetInstance().IsValidHdmiSource(source.Value.SourceType))
                    continue;

                SourceSoundbarManager.GetInstance()
                    .GetSoundbarState(source.Value.SourceType, out var soundbarState);

                if (soundbarState.SoundbarVisible == false)
                {
                    // The first key that contains the source ID is matched by substring, and
                    // FirstOrDefault yields a null key when nothing matches.
                    string removeKey = itemList.Where(item => item.Key.Contains(source.Key)).FirstOrDefault().Key;
                    if (removeKey != null && itemList.ContainsKey(removeKey))
                    {
                        FSLogger.InfoC($"[Remove] {removeKey} is invisible soundbar");
                        itemList.Remove(removeKey);
                    }
                }
            }
        }

        /// <summary>
        /// Method to reflect the appended list to the itemList
        /// </summary>
        private void UpdateAddedItems(List<string> addedList)
        {
            try
            {
                foreach (string sourceID in addedList)
                {
                    SourceManager.GetInstance().GetSourceInfo(sourceID, out var sourceInfo);
                    if (sourceInfo == null)
                    {
                        FSLogger.ErrorC($"sourceInfo is null! - sourceID : {sourceID}");
                        continue;
                    }

                    if (sourceInfo.SourceType == SourceType.Unknown)
                    {
                        FSLogger.ErrorC($"Undefined sourceType! - sourceID : {sourceID}");
                        continue;
                    }

                    string componentID = CompSourceCommon.GenerateComponentID(sourceInfo.SourceType, sourceID);
                    if (string.IsNullOrEmpty(componentID))
                    {
                        FSLogger.ErrorC($"could not generate componentID : [{sourceID}]");
                        continue;
                    }

                    // Duplicates are skipped, so an add event that repeats a known source changes
                    // nothing.
                    if (itemList.ContainsKey(componentID))
                    {
                        FSLogger.InfoC($"Already Exists : {componentID}");
                        continue;
                    }

                    // Types listed in checkOrderByIDRefTable sort by their own component ID, and
                    // the rest sort by their class reference name; the bool holds the connection
                    // state.
                    itemList.Add(componentID, new Tuple<string, bool>(Globals.checkOrderByIDRefTable.Contains(SourceIDConverter.SourceClassID(sourceInfo.SourceType)) ? componentID : Globals.classIDRefTable[sourceInfo.SourceType], sourceInfo.ConnectionState));
                    FSLogger.InfoC($"Add Item : {componentID} ({sourceID})");
                }
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
        }

        /// <summary>
        /// Method to reflect the removed list to the itemList
        /// </summary>
        private void UpdateRemovedItems(List<string> removedList)
        {
            try
            {
                foreach (string sourceID in removedList)
                {
                    FSLogger.InfoC($"Removed Item : {sourceID}");
                    // The removed list carries instance IDs, so the tile is found by splitting
                    // each key; only the first match is removed.
                    string removeItem = itemList.Keys.Where(key =>
                    {
                        Component.SeperateComponentID(key, out var cid, out var insid);
                        return sourceID == insid;
                    }).FirstOrDefault();

                    if (removeItem != null)
                    {
                        itemList.Remove(removeItem);
                        FSLogger.InfoC($"Remove Item : {removeItem} ({sourceID})");
                    }
                    else
                    {
                        FSLogger.InfoC($"Cannot Find Item : {sourceID}");
                    }
                }
            }
            catch (Exception e)
            {
                FSLogger.InfoC($"Exception: {e.Message}");
            }
        }

        /// <summary>
        /// Method to remove items that are not present in the sourceList
        /// </summary>
        private void RemoveNonExistItems(List<string> currentList, Dictionary<string, string> mbrChangedList)
        {
            try
            {
                FSLogger.InfoC($"ORG from SourceManager : {currentList.Count}");
                foreach (var sourceID in currentList)
                {
                    FSLogger.InfoC("  SourceID : " + sourceID);
                }

                // Keys without an instance part, such as default tiles added by SetDefaultItems,
                // yield null or empty and are left out, so they are never treated as stale
                // sources.
                List<string> cacheList = itemList.Keys.Select(kvp => CompSourceCommon.InstanceID(kvp)).Where(kvp => kvp != null && kvp.Length > 0).ToList();

                FSLogger.InfoC($"CacheList : {cacheList.Count}");
                foreach (var sourceID in cacheList)
                {
                    FSLogger.InfoC("  SourceID : " + sourceID);
                }

                // Cache entries whose instance ID is missing from the current source list are
                // removal candidates; entries with no instance ID were already filtered out above.
                List<string> toBeRemoved = cacheList.Except(currentList).ToList();
                if (toBeRemoved.Count > 0)
                {
                    // TV Plus keeps its tile under the same two conditions that CheckAndAddTVPlus
                    // uses to add it, so the two steps never undo each other on a single pass.
                    if (toBeRemoved.Contains(Globals.TV_TVPLUS))
                    {
                        if (isSupportTVPlusTileForExternalLayer)
                        {
                            if (CompSourceCommon.IsTVPlusTileAvailableForExternalLayer())
                            {
                                FSLogger.InfoC("Do not remove TVPLUS component! (isSupportTVPlusTileForExternalLayer)");
                                toBeRemoved.Remove(Globals.TV_TVPLUS);
                            }
                        }
                        else
                        {
                            if (CompSourceCommon.IsOnlySupportVirtualService)
                            {
                                FSLogger.InfoC("Do not remove TVPLUS component! (IsOnlySupportVirtualService)");
                                toBeRemoved.Remove(Globals.TV_TVPLUS);
                            }
                        }
                    }

                    FSLogger.InfoC($"To be Removed : {toBeRemoved.Count}");
                    foreach (var sourceID in toBeRemoved)
                    {
                        string removeItem = itemList.Keys.Where(key =>
                        {
                            Component.SeperateComponentID(key, out var cid, out var insid);
                            return sourceID == insid;
                        }).FirstOrDefault();

                        // A source that left the list because of an MBR change keeps its tile
                        // while the parent component still has a child under the old ID, so the
                        // tile is not dropped before the replacement is added.
                        if (mbrChangedList.ContainsKey(sourceID) && Exist(removeItem))
                        {
                            FSLogger.InfoC($"Mbr Changed ... SKIP!!! Old:[{sourceID}] ---> New:[{mbrChangedList[sourceID]}]");
                            continue;
                        }

                        if (removeItem != null)
                        {
                            FSLogger.InfoC("  SourceID : " + sourceID + " ---> convert to Component ID" );
                            FSLogger.InfoC("  remove Component ID : " + removeItem );
                            itemList.Remove(removeItem);
                        }
                        else
                        {
                            FSLogger.ErrorC("removeItem is null");
                        }
                    }

                    /** Check Source List AFTER remove **/
                    cacheList = itemList.Keys.Select(kvp => CompSourceCommon.InstanceID(kvp)).Where(kvp => kvp != null && kvp.Length > 0).ToList();

                    FSLogger.InfoC($"after removing - CacheList : {cacheList.Count}");
                    foreach (var sourceID in cacheList)
                    {
                        FSLogger.InfoC("  - SourceID : " + sourceID );
                    }
                }
            }
            catch (Exception e)
            {
                FSLogger.InfoC($"Exception: {e.Message}");
            }
        }

        /// <summary>
        /// Check if the current list and the cache list match.
        /// If they don't match, we're assumed to be in the middle of reordering, so we'll delay them.
        /// </summary>
        /// <param name="currentList">The source list</param>
        /// <param name="mbrChangedList">The MBR source on the ETC server only exists in the mbrChangedList.</param>
        private void CheckAndUpdateNotInItemList(List<string> currentList, Dictionary<string, string> mbrChangedList)
        {
            try
            {
                List<string> cacheList = itemList.Keys.Select(kvp => CompSourceCommon.InstanceID(kvp)).Where(kvp => kvp != null && kvp.Length > 0).ToList();

                foreach (var sourceID in currentList)
                {
                    FSLogger.InfoC($"--------Cur: [{sourceID}]");
                }

                // The USB list is updated before the MBR check can return early, so it always
                // reflects the current sources.
                SourceData.GetInstance().UpdateCurrentUSBList(currentList);
                foreach (var list in mbrChangedList)
                {
                    FSLogger.InfoC($"--------MbrChanged: [{list.Key}|{list.Value}]");
                    if (!currentList.Contains(list.Value))
                    {
                        FSLogger.InfoC("--------MbrChanged : Old Event ---> SKIP!");
                        // One stale MBR pair is enough to end the whole method here, so nothing
                        // from the current list is added on this pass; the remaining sources are
                        // picked up on a later call once the new ID shows up in the current list.
                        return;
                    }
                }

                List<string> toBeAdded = currentList.Except(cacheList).ToList();
                foreach (var sourceID in toBeAdded)
                {
                    FSLogger.InfoC($"--------ToBeAdded: [{sourceID}]");
                }

                foreach (var sourceID in toBeAdded)
                {
                    SourceManager.GetInstance().GetSourceInfo(sourceID, out var sourceInfo);
                    if (sourceInfo == null)
                    {
                        FSLogger.ErrorC($"sourceInfo is null! - sourceID : {sourceID}");
                        continue;
                    }

                    SourceType sourceType = sourceInfo.SourceType;
                    if(sourceType == SourceType.Unknown)
                    {
                        FSLogger.ErrorC($"Undefined sourceType! - sourceID : {sourceID}");
                        continue;
                    }

                    // When nothing matches, FirstOrDefault gives a default pair with null key and
                    // value, which is how a non-MBR source is told apart.
                    KeyValuePair<string, string> mbrSource = mbrChangedList.Where(kvp => kvp.Value == sourceID).FirstOrDefault();
                    if (!mbrSource.Equals(default(KeyValuePair<string, string>)))
                    {
                        string mbrOldID = CompSourceCommon.GenerateComponentID(sourceType, mbrSource.Key);
                        string mbrNewID = CompSourceCommon.GenerateComponentID(sourceType, mbrSource.Value);
                        // The new MBR tile is added only when no child exists for the old ID and
                        // neither the old nor the new key is already in the list; otherwise the
                        // old tile stands in for the source.
                        if (!Exist(mbrOldID) && !itemList.ContainsKey(mbrOldID) && !itemList.ContainsKey(mbrNewID))
                        {
                            FSLogger.InfoC($"Mbr Changed ... but need to add Component!  Old:[{mbrSource.Key}] ---> New:[{mbrSource.Value}]");
                            itemList.Add(mbrNewID, new Tuple<string, bool>(Globals.checkOrderByIDRefTable.Contains(SourceIDConverter.SourceClassID(sourceInfo.SourceType)) ? mbrNewID : Globals.classIDRefTable[sourceType], sourceInfo.ConnectionState));
                            FSLogger.InfoC($"Add Item : {mbrNewID} ({sourceID})");
                        }
                        else
                        {
                            FSLogger.InfoC($"Mbr Changed ... SKIP!!! Old:[{mbrSource.Key}] ---> New:[{mbrSource.Value}]");
                        }
                    }
                    else
                    {
                        FSLogger.InfoC($"  To be Added : [{sourceID}]");
                        string cid = CompSourceCommon.GenerateComponentID(sourceType, sourceID);
                        if (string.IsNullOrEmpty(cid))
                        {
                            FSLogger.ErrorC($"could not generate componentID : [{sourceID}]");
                            continue;
                        }
                        itemList.Add(cid, new Tuple<string, bool>(Globals.checkOrderByIDRefTable.Contains(SourceIDConverter.SourceClassID(sourceType)) ? cid : Globals.classIDRefTable[sourceType], sourceInfo.ConnectionState));
                        FSLogger.InfoC($"Add Item : {cid}, ({sourceID})");
                    }
                }
            }
            catch (Exception e)
            {
                FSLogger.InfoC($"Exception: {e.Message}");
            }
        }

        /// <summary>
        /// Method to remove items other than allowed items in MSLayer.
        /// </summary>
        private void RemoveItemForMSLayer()
        {
            FSLogger.InfoC("RemoveItemForMSLayer");
            if (isMultiviewSourceLayer)
            {
                try
                {
                    int MULTIVIEW_APPS_SUPPOT_POSITION_LEFT = 2;
                    // A value of 2 from the feature config means app tiles sit on the left, in
                    // which case only USB camera tiles are kept.
                    var idx = Config.system_info.GetCustomInt(FMS_MULTIVIEW_APPS_SUPPOT_POSITION);
                    bool isAppsTilesOnLeft = idx.Equals(MULTIVIEW_APPS_SUPPOT_POSITION_LEFT);
                    if (isAppsTilesOnLeft)
                    {
                        FSLogger.InfoC($"[MVP] {FMS_MULTIVIEW_APPS_SUPPOT_POSITION}: AppsSupportPosition.LEFT. Remove All tiles except {CompSourceUsbCam.CLASS_ID}.");
                        foreach (KeyValuePair<string, Tuple<string, bool>> item in itemList)
                        {
                            if (!item.Key.StartsWith(CompSourceUsbCam.CLASS_ID))
                            {
                                itemList.Remove(item.Key);
                            }
                        }
                    }

                    // With a two-view multiview, the TV template tiles are removed.
                    if (NumOfViews == 2)
                    {
                        foreach (KeyValuePair<string, Tuple<string, bool>> item in itemList)
                        {
                            //Remove MS Template TV tile
                            if (item.Key.StartsWith(CompSourceTV.CLASS_ID))
                            {
                                FSLogger.InfoC($"[MVP] Remove {item.Key}. (NumOfViews is 2)");
                                itemList.Remove(item.Key);
                            }
                        }
                    }
                }
                catch (global::System.Exception e)
                {
                    FSLogger.InfoC($"Exception: {e.Message}");
                }
            }
        }

        /// <summary>
        /// Method to update items that are usually falling well.
        /// </summary>
        private void UpdateModifiedItems(List<string> modifiedList)
        {
            // Connection state matters only on models that show unplugged sources; everywhere else
            // modified events are ignored.
            if (!FSSystemProperty.IsUnpluggedSourceDisplayed)
            {
                return;
            }

            try
            {
                foreach (string sourceID in modifiedList)
                {
                    SourceManager.GetInstance().GetSourceInfo(sourceID, out var sourceInfo);
                    if (sourceInfo == null)
                    {
                        FSLogger.ErrorC($"sourceInfo is null! - sourceID : {sourceID}");
                        continue;
                    }

                    string componentID = CompSourceCommon.GenerateComponentID(sourceInfo.SourceType, sourceID);
                    if (string.IsNullOrEmpty(componentID))
                    {
                        FSLogger.ErrorC($"could not generate componentID : [{sourceID}]");
                        continue;
                    }

                    if (!itemList.ContainsKey(componentID))
                    {
                        FSLogger.InfoC($"No Exists : {componentID}");
                        continue;
                    }

                    // The tuple is replaced only when the state actually changes, and the sort key
                    // in Item1 is kept as is.
                    if (itemList[componentID].Item2 != sourceInfo.ConnectionState)
                    {
                        var connectionState = itemList[componentID].Item2;
                        itemList[componentID] = new Tuple<string, bool>(itemList[componentID].Item1, sourceInfo.ConnectionState);
                        FSLogger.InfoC($"Modify Item : {componentID} ({(connectionState ? "T" : "F")} -> {(itemList[componentID].Item2 ? "T" : "F")})");
                    }
                }
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
        }

        /// <summary>
        /// Adds the default items to the item list when they are available.
        /// </summary>
        private void SetDefaultItems()
        {
            // Layers without app tiles get no default tiles at all.
            if (isNotSupportAppTileForExternalLayer)
            {
                FSLogger.ErrorC($"Doesn't support APP Tile --- [{m_component.InstanceID}]");
            }
            else
            {
                // The MLED multiview tile needs both 4-HDMI multiview support and an available
                // component class; the ContainsKey check keeps repeated calls from throwing on
                // Add.
                if (CompSourceMultiviewCommon.IsSupport4HdmiMultiView &&
                    ComponentManager.GetInstance().AvailableClassID(Globals.CLASS_ID_EXTERNAL_MLED_MULTIVIEW) &&
                    !itemList.ContainsKey(Globals.CLASS_ID_EXTERNAL_MLED_MULTIVIEW))
                {
                    itemList.Add(Globals.CLASS_ID_EXTERNAL_MLED_MULTIVIEW,
                    new Tuple<string, bool>(Globals.CLASS_ID_EXTERNAL_MLED_MULTIVIEW, true));
                }

                // The remote workspace tile is added once, and only while its component class is
                // available.
                if (ComponentManager.GetInstance().AvailableClassID("s/source.layer.remoteworkspace") &&
                    !itemList.ContainsKey("s/source.layer.remoteworkspace"))
                {
                    itemList.Add("s/source.layer.remoteworkspace", new Tuple<string, bool>("s/source.layer.remoteworkspace", true));
                }
            }
        }

        /// <summary>
        /// Method to check if the output component ID exists
        /// </summary>
        /// <param name="componentID">The item component ID</param>
        private bool Exist(string componentID)
        {
            // Exist checks child components of the parent, not keys in itemList.
            return m_component.Child(componentID) != null;
        }
    }
}
