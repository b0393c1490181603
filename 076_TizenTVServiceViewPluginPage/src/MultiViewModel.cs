/*
 * Builds a list view model for a page root whose rows are regrouped into one dummy fixed-position
 * group plus, when tabs are used, one group per tab row found under the tab layer.
 * GenerateGroupsAndItems walks the visible tile tree to produce those groups; while
 * limitRowsEachTab is set it caps the rows it emits, and the first focus change or the row loading
 * timer after Start clears the flag and regenerates the full set. Per-row layer view models live
 * in layerDic keyed by their parent tile, are registered as observers of the page model, and are
 * recycled through unusedLayers instead of being rebuilt. Model data change notifications are
 * merged through a 100 ms timer before the view is updated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using Tizen.NUI;
using Tizen.NUI.Components;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.ViewPlugin.Common;
using Tizen.TV.System;
using static Tizen.TV.Service.ViewPlugin.Page.PageEventArgs;
using static Tizen.TV.Service.ViewPlugin.Page.TileViewModel;
using static Tizen.TV.Service.ViewPlugin.Page.ListViewModel;

namespace Tizen.TV.Service.ViewPlugin.Page
{
    /// <summary>
    /// List view model with support for tabs.
    /// </summary>
    public class MultiViewModel : ListViewModel
    {
        /// <summary>
        /// Default number of groups loaded in advance; it is the fallback in GetRootSyncRange and
        /// the default of ViewModelExtension.sync_range.
        /// </summary>
        private static readonly int SYNC_RANGE = 3;

        /// <summary>
        /// Property names mirror the keys that GetRootSyncRange and GetRootDPIRange read from a
        /// tile's UI extension JSON; -1 stands for "not set", the same sentinel those methods test
        /// for.
        /// </summary>
        public class ViewModelExtension
        {
            public int sync_range { get; set; } = SYNC_RANGE;
            public int dpi_range { get; set; } = -1;
            public int portrait_dpi_range { get; set; } = 4;

            public int portrait_sync_range { get; set; } = -1;

            public bool no_move_mode { get; set; } = false;
        }

        /// <summary>
        /// One layer view model per parent tile; each entry is added as an observer of edenModel
        /// when created or on Start, and removed on Stop, RemovePageViewModel or Destroy.
        /// </summary>
        Dictionary<Tile, MultiLayerViewModel> layerDic = new Dictionary<Tile, MultiLayerViewModel>();
        /// <summary>
        /// Pool of cleared layers; PreloadParentTile takes from the end and RemovePageViewModel
        /// appends to the end, so the most recently released layer is reused first.
        /// </summary>
        LinkedList<MultiLayerViewModel> unusedLayers = new LinkedList<MultiLayerViewModel>();

        /// <summary>
        /// The same page model handed to the base class; kept to register layer observers and to
        /// query children and focus priority tiles.
        /// </summary>
        readonly NewPageModel edenModel;
#pragma warning disable
        /// <summary>
        /// Raised by GenerateGroupsAndItems when the previous generation recorded zero tab rows and
        /// the current one finds some.
        /// </summary>
        public Action TabDataReset { get; set; }
#pragma warning restore
        /// <summary>
        /// Selects the generation mode: with tabs, only fixed-position groups plus tab rows are
        /// emitted; without tabs, any group with visible content is emitted, capped by the DPI
        /// range.
        /// </summary>
        public bool UsingTab { get; set; } = false;


        /// <summary>
        /// The maximum group count that can show at a single RootTile
        /// </summary>

        int maxGroupCount = 3;

        /// <summary>
        /// The number of groups in advance to be loaded
        /// </summary>
        int syncRange = SYNC_RANGE;

        /// <summary>
        /// Maximum row count that can be created on a tab
        /// </summary>
        int dpiRange = 4;

        /// <summary>
        /// Debounce timer for ModelDataChanged; its tick regenerates the groups once and then
        /// stops.
        /// </summary>
        Timer updateTimer = new Timer(100);
        /// <summary>
        /// Started by Start while rows are still limited; its single tick lifts the limit 300 ms
        /// later.
        /// </summary>
        Timer rowLoadingTimer = new Timer(300);

        /// <summary>
        /// Dummy group that heads every row collected in the fixed element list; it is always
        /// present as output group 0 whenever that list is non-empty.
        /// </summary>
        TileViewModel fixedPositionGroup = null;
        /// <summary>
        /// Last fixed-position group of type MultiTabLayer seen during generation; it is not
        /// cleared between generations, so a later generation keeps using it.
        /// </summary>
        TileViewModel tabLayerViewModel = null;

        /// <summary>
        /// True until the first focus change, the row loading tick or Stop; while true the
        /// generated row count is capped.
        /// </summary>
        bool limitRowsEachTab = true;

        /// <summary>
        /// Starts at -1 so TabDataReset cannot fire on the first generation; only a generation that
        /// actually recorded zero tab rows can trigger it.
        /// </summary>
        int preTabCount = -1;

        /// <summary>
        /// Item indexes at or above this value are treated as asynchronously created rows by
        /// IsAsyncRow.
        /// </summary>
        public readonly int SYNC_RANGE_USING_TAB = 2;

        /// <summary>
        /// Group index at which apps rows are expected; recomputed during generation from the
        /// position of the "d/apps.tab" tab row.
        /// </summary>
        int appsTabGroupIndex = 3;

        public MultiViewModel(NewPageModel model, bool usingTab = false) : base(model)
        {
            edenModel = model;
            UsingTab = usingTab;
            limitRowsEachTab = true;
            UseBridgeMove = false;

            // A visible dummy tile keeps the fixed group independent of any real tile in the
            // model.
            fixedPositionGroup = new TileViewModel(CreateDummyTile("fixedPositionGroup"));

            // The sync range is only overridden when the root carries a non-empty UI extension
            // string; otherwise it stays at SYNC_RANGE.
            if (!string.IsNullOrEmpty(root?.CurrentElement?.UiExtensionObject))
            {
                syncRange = GetRootSyncRange(root?.CurrentElement?.UiExtensionObject);
            }

            // Both tick handlers return false, so each Start produces exactly one tick.
            updateTimer.Tick += (_s, _a) =>
            {
                using (new CheckTime("UpdateAndNotifyViewChange " + root?.ID))
                {
                    UpdateAndNotifyViewChange();
                }
                return false;
            };

            rowLoadingTimer.Tick += (_s, _a) =>
            {
                using (new CheckTime("LimitRowsOnEachTab " + root?.ID))
                {
                    LimitRowsOnEachTab();
                }
                return false;
            };

            // FocusChanged unsubscribes itself, so only the first focus change lifts the row
            // limit.
            CurrentState.FocusChanged += FocusChanged;
        }

        /// <summary>
        /// Get the layer view model of the parent tile, creating or reusing one if needed.
        /// </summary>
        /// <param name="parentTile">Layer level of tile</param>
        /// <param name="usingShowInterval">Whether the layer shows its items at intervals</param>
        public MultiLayerViewModel PreloadParentTile(Tile parentTile, bool usingShowInterval = false)
        {
            FSLogger.DebugC("Preloading %s1", parentTile?.ID);

            // A tile that already has a layer is reused; a new one is assigned only on the first
            // preload or after RemovePageViewModel.
            var layer = layerDic.GetOrDefault(parentTile);
            if (layer == null)
            {
                FSLogger.DebugC("Preloading %s1 reinitializing", parentTile?.ID);
                try
                {
                    // When the pool is empty a fresh layer is put in it first, so the take below
                    // always has something to remove.
                    if (unusedLayers.Count == 0)
                    {
                        unusedLayers.AddFirst(new MultiLayerViewModel(edenModel));
                    }

                    layer = unusedLayers.Last.Value;
                    unusedLayers.RemoveLast();
                    layerDic.Add(parentTile, layer);
                    // The layer must observe the page model to receive data changes for its rows
                    // until it is removed or Stop detaches it.
                    edenModel.AddObserver(layer);

                    // Top full banner rows always get an interval of 1, regardless of the
                    // usingShowInterval argument; other rows pass -1 with the caller's flag.
                    if (IsTopFullBannerRow(parentTile))
                    {
                        layer.SetShowInterval(true, 1);
                    }
                    else
                    {
                        layer.SetShowInterval(usingShowInterval, -1);
                    }

                    layer.SetRoot(parentTile);
                }
                catch (InvalidOperationException e)
                {
                    // An InvalidOperationException from the steps above is only logged; the layer
                    // assigned so far, possibly null, is still returned.
                    FSLogger.Exception(e);
                }
            }
            else if (parentTile != null)
            {
                // An existing layer gets its root set again on every preload so it reflects the
                // tile's current state.
                layer.SetRoot(parentTile);
            }

            FSLogger.DebugC("Preloading %s1 done", parentTile?.ID);
            return layer;
        }

        /// <summary>
        /// Creating AllRow
        /// </summary>
        private void LimitRowsOnEachTab()
        {
            // Runs at most once: the flag is cleared before regenerating so GenerateGroupsAndItems
            // no longer truncates rows; later calls do nothing.
            if (limitRowsEachTab)
            {
                FSLogger.InfoC("Create AllRow");
                limitRowsEachTab = false;
                UpdateAndNotifyViewChange();
            }
        }

        /// <summary>
        /// At the time of focus change, create all models of the tabs indicated by focus and notify the view of the change.
        /// </summary>
        private void FocusChanged()
        {
            FSLogger.DebugC("FocusChanged - START");
            // Focus change is the earliest trigger; the row loading timer covers the case where
            // focus never moves.
            LimitRowsOnEachTab();
            CurrentState.FocusChanged -= FocusChanged;
            FSLogger.DebugC("FocusChanged - END");
        }

        private int GetRootSyncRange(string extension)
        {
            // Example: {"sync_range":2} gives 2 in landscape; in portrait without
            // portrait_sync_range it gives 2 + 4 = 6, and with portrait_sync_range 5 it gives 5. A
            // null or unparsable string gives 3.
            var syncRange = SYNC_RANGE;
            var json = new JsonMap();
            if (extension != null && json.Parse(extension))
            {
                syncRange = json.GetValueInt(json.GetNode("sync_range")) ?? syncRange;

                if (CurrentState.PortraitMode)
                {
                    var portraitSyncRange = json.GetValueInt(json.GetNode("portrait_sync_range")) ?? -1;
                    syncRange = (portraitSyncRange == -1) ? syncRange + 4 : portraitSyncRange;
                }
            }
            json.Dispose();
            return syncRange;
        }

        private int GetRootDPIRange(string extension)
        {
            // If the string is null or unparsable the result stays 4.
            var dpiRange = 4;

            var json = new JsonMap();
            if (extension != null && json.Parse(extension))
            {
                // With no dpi_range, or dpi_range -1, the value depends on the root ID: 3 for the
                // lifeplus and art categories, otherwise 4.
                if ((json.GetValueInt(json.GetNode("dpi_range")) ?? -1) == -1)
                {
                    switch (root?.ID)
                    {
                        case "d/game.category":
                            dpiRange = 4;
                            break;
                        case "d/lifeplus.category":
                            dpiRange = 3;
                            break;
                        case "d/art.category":
                            dpiRange = 3;
                            break;
                        default:
                            dpiRange = 4;
                            break;
                    }
                }
                else
                {
                    // An explicit dpi_range is used as is; in portrait it is replaced by
                    // portrait_dpi_range when that key is present and not -1.
                    dpiRange = json.GetValueInt(json.GetNode("dpi_range")) ?? -1;

                    if (CurrentState.PortraitMode)
                    {
                        var portraitSyncRange = json.GetValueInt(json.GetNode("portrait_dpi_range")) ?? -1;
                        dpiRange = (portraitSyncRange == -1) ? dpiRange : portraitSyncRange;
                    }
                    FSLogger.InfoC("syncRange [%d1]", dpiRange);
                }
            }
            json.Dispose();
            return dpiRange;
        }

        /// <summary>
        /// Get Layer Count
        /// </summary>
        public int GetLayerCount()
        {
            // Reports the number of items in the first group, which is the fixed group whenever
            // any fixed rows were collected.
            if (groups.Count > 0)
            {
                return items[0].Count;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Find the tile index corresponding to the range of items.
        /// </summary>
        /// <param name="tile"></param>
        public override Position FindChildPosition(Tile tile)
        {
            // Linear scan returning the first match; unlike FindLayerCount it returns null when
            // the tile is absent.
            for (var gInd = 0; gInd < items.Count; gInd++)
            {
                for (var iInd = 0; iInd < items[gInd].Count; iInd++)
                {
                    if (items[gInd][iInd].Tile == tile)
                    {
                        return new Position(gInd, iInd);
                    }
                }
            }

            return null;
        }

        public int GetDPIRange()
        {
            // Parses the root's extension JSON on every call; GenerateGroupsAndItems calls it once
            // per qualifying group while rows are limited.
            return GetRootDPIRange(root?.CurrentElement?.UiExtensionObject);
        }

        public int GetSyncRange()
        {
            // Value computed once in the constructor; CreateViewModel does not change it.
            return syncRange;
        }

        public void RemovePageViewModel(Tile parentTile)
        {
            if (parentTile == null)
            {
                FSLogger.ErrorC("ParentTile is null");
                return;
            }

            FSLogger.DebugC("RemovePageViewModel %s1", parentTile.ID);

            if (layerDic.GetOrDefault(parentTile) is MultiLayerViewModel layer)
            {
                // The layer is cleared and detached from the model before pooling, and the tile
                // must be preloaded again to get a layer back.
                layer.Clear();

                unusedLayers.AddLast(layer);
                edenModel.RemoveObserver(layer);

                layerDic.Remove(parentTile);
            }
        }

        /// <summary>
        /// SetParentTile and create the necessary ViewModels at aside of focus for smooth change.
        /// </summary>
        /// <param name="parentTile">Layer level of tile</param>
        /// <param name="groupIndex">The index of the row where the layer exists</param>
        /// <param name="itemIndex">Layer index</param>
        public void SetParentTile(Tile parentTile, int groupIndex, int itemIndex)
        {
            if (parentTile == null)
            {
                FSLogger.ErrorC("parent tile is null");
                return;
            }

            // The show interval flag is set only for apps rows at an async index; for example
            // groupIndex 3, an ID containing "apps.tab.content" and itemIndex 2 gives true, while
            // itemIndex 1 gives false.
            FSLogger.DebugC("SetParentTile %s1", parentTile.ID);

            // Preload Parent
            PreloadParentTile(parentTile, (IsAppsRow(groupIndex, parentTile) && IsAsyncRow(itemIndex)));

            FSLogger.DebugC("SetParentTile %s1 done", parentTile.ID);
        }

        /// <summary>
        /// Determine whether itemindex is an asynchronously created row.
        /// </summary>
        private bool IsAsyncRow(int itemIndex)
        {
            // With SYNC_RANGE_USING_TAB at 2, indexes 0 and 1 are synchronous and 2 onward
            // asynchronous.
            return itemIndex >= SYNC_RANGE_USING_TAB;
        }

        /// <summary>
        /// Determine whether the row is the topfullbanner row
        /// </summary>
        /// <param name="parentTile"></param>
        /// <returns></returns>
        private bool IsTopFullBannerRow(Tile parentTile)
        {
            // Only tiles whose UI extension JSON has layer_type equal to "topfullbanner" qualify;
            // tiles without an extension never do.
            if (parentTile?.CurrentElement?.UiExtensionObject == null) return false;

            var json = new JsonMap();
            json.Parse(parentTile.CurrentElement.UiExtensionObject);
            bool isTypeTopFullBanner = json.CheckValueStr(json.GetNode("layer_type"), "topfullbanner");
            json.Dispose();
            return isTypeTopFullBanner;
        }

        /// <summary>
        /// Whether a Apps-Row exists
        /// </summary>
        private bool IsAppsRow(int groupIndex, Tile parentTile)
        {
            // Both the group index and the ID substring must match; appsTabGroupIndex is only
            // meaningful after a generation has set it.
            if (groupIndex == appsTabGroupIndex && parentTile != null
                && parentTile.ID != null && parentTile.ID.Contains("apps.tab.content"))
            {
                FSLogger.InfoC("IsAppsRow[%s1]", parentTile.ID);
                return true;
            }

            return false;
        }

        public void Stop()
        {
            // Clearing the flag here means a later Start will not restart the row loading timer;
            // layers stay in layerDic but stop observing the model.
            limitRowsEachTab = false;
            rowLoadingTimer?.Stop();
            updateTimer?.Stop();
            foreach (var layerModel in layerDic)
            {
                edenModel.RemoveObserver(layerModel.Value);
            }
        }

        public void Start()
        {
            // Reattaches exactly the layers that Stop detached.
            foreach (var layerModel in layerDic)
            {
                edenModel.AddObserver(layerModel.Value);
            }

            if (limitRowsEachTab)
            {
                // Stopping before starting restarts the 300 ms countdown if the timer was already
                // running.
                rowLoadingTimer.Stop();
                rowLoadingTimer.Start();
            }
        }

        public void RemoveViewModel()
        {
        }

        public void CreateViewModel()
        {
            // Stores the root's sync range, computed the same way as in the constructor, into
            // maxGroupCount.
            maxGroupCount = GetRootSyncRange(root?.CurrentElement?.UiExtensionObject);
        }

        public MultiLayerViewModel GetLayerViewModel(Tile parentTile)
        {
            // Does not create a layer; only tiles already preloaded and not removed have one.
            return layerDic.GetOrDefault(parentTile);
        }

        public override void OnNotify(PageModelEventArgs args)
        {
            FSLogger.DebugC("%s1.OnNotify %s2 %s3", LogTag, args.ToString(), args.Parent?.ToString());
            // The base class handles the notification first; only ModelDataChanged schedules a
            // regeneration here.
            base.OnNotify(args);

            var type = args.Type;

            switch (type)
            {
                case PageEventType.DataInitialized:
                    break;
                case PageEventType.ModelDataChanged:
                    {
                        // start the timer only when it does not start yet. wait 0.1 sec to merge view change events
                        if (!updateTimer.IsRunning())
                        {
                            FSLogger.DebugC("Start updateTimer. loadCount : %d1, visibleCount : %d3", maxGroupCount, edenModel.GetChildren(root).Count);
                            updateTimer.Start();
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Reset all models on the rows, tabs, and tab data provider.
        /// </summary>
        public void Reset()
        {
            // Base data is reset first, then every active layer; pooled layers were already
            // cleared when released.
            OnDataChanged();

            foreach (var layer in layerDic)
            {
                layer.Value.Reset();
            }
        }

        /// <summary>
        /// Generating models one level lower than row
        /// </summary>
        /// <returns>A tuple consisting of group and item tile models used when onFocus is out, enter, and move changes.</returns>
        protected override (List<TileViewModel>, List<List<TileViewModel>>) GenerateGroupsAndItems()
        {
            // Top-level visible children of the root are the candidate rows.
            var groups = GetVisibleChildren(root, true);
            var items = new List<List<TileViewModel>>();

            var outputGroups = new List<TileViewModel>();
            var fixedElementGroup = new List<TileViewModel>();

            for (var gi = 0; gi < groups?.Count; gi++)
            {
                var visibleItems = GetVisibleChildren(groups[gi].Tile, false);
                // A group missing its element counts as not fixed.
                var isFixedPosition = groups[gi].Tile.CurrentElement?.FixedPosition ?? false;

                // Empty groups pass only when KeepEmptyGroups is set or the group is
                // fixed-position.
                if ((visibleItems.Count > 0 || KeepEmptyGroups) || isFixedPosition)
                {
                    var visibleItemCount = 0;
                    foreach (var item in visibleItems)
                    {
                        // Content is counted two levels down, so a group whose items have no
                        // visible children counts as empty.
                        visibleItemCount += CountVisibleChildren(item.Tile);
                    }

                    FSLogger.InfoC("ContentLayer itemCount : %d1, isFixedPosition[%s1]", visibleItemCount, isFixedPosition ? "true" : "false");

                    // In tab mode non-fixed groups are dropped entirely; the tab rows are built
                    // from the tab layer below.
                    if (UsingTab)
                    {
                        if (isFixedPosition)
                        {
                            fixedElementGroup.Add(groups[gi]);
                            if (groups[gi].Tile.CurrentElement?.Type == "MultiTabLayer")
                            {
                                FSLogger.DebugC("TabLayer[%s1]", groups[gi].Tile?.ID);
                                tabLayerViewModel = groups[gi];
                            }
                            FSLogger.InfoC("%s1 Group %s2, Item count = %d1", visibleItems.Count, LogTag, groups[gi].Tile.ID);
                        }
                    }
                    else
                    {
                        if (visibleItemCount > 0 || isFixedPosition)
                        {
                            // Example: with a DPI range of 4 the loop breaks right after the
                            // fourth qualifying group is added, so the fixed group holds four rows
                            // until the limit is lifted.
                            fixedElementGroup.Add(groups[gi]);

                            // Stop once the DPI range of rows is reached
                            if (limitRowsEachTab && fixedElementGroup.Count >= GetDPIRange())
                            {
                                FSLogger.InfoC("limitRowsEachTab[%d1]", fixedElementGroup.Count);
                                break;
                            }
                            else
                            {
                                FSLogger.InfoC("%s1 Group %s2, Item count = %d1", visibleItems.Count, LogTag, groups[gi].Tile.ID);
                            }
                        }
                    }

                }
            }

            // All collected rows become items of the single dummy group, which is output as group
            // 0.
            if(fixedElementGroup?.Count > 0)
            {
                GenerateItems(fixedPositionGroup.Tile.ID, fixedElementGroup, ref items);
                outputGroups.Add(fixedPositionGroup);
            }

            // Only the first visible child of the tab layer is read; its visible children are the
            // tab rows, each becoming its own output group.
            if (UsingTab && tabLayerViewModel != null)
            {
                // Obtain layer-level data for TabProvider data
                var tabLayerGroup = GetVisibleChildren(tabLayerViewModel.Tile, false); // item

                if (tabLayerGroup.Count > 0)
                {
                    FSLogger.InfoC("Tab GroupCount[%d1]", tabLayerGroup.Count);
                    var tabRows = GetVisibleChildren(tabLayerGroup[0].Tile, false);
                    FSLogger.InfoC("Tab ItemCount[%d1]", tabRows.Count);
                    for (var rowInd = 0; rowInd < tabRows.Count; rowInd++)
                    {
                        var tabItems = GetVisibleChildren(tabRows[rowInd].Tile, false);
                        var visibleItems = new List<TileViewModel>();
                        FSLogger.InfoC("[%s1]'s Count[%d1]", tabRows[rowInd].Tile?.ID, tabItems.Count);

                        // fixedPositionGroup is assigned in the constructor, so the apps tab index
                        // is the tab row index plus one to account for the fixed group at position
                        // 0.
                        if(tabRows[rowInd].Tile?.ID == "d/apps.tab")
                        {
                            appsTabGroupIndex = (fixedPositionGroup != null) ? rowInd + 1 : rowInd;
                        }

                        // Each tab keeps rows whose contents have at least one visible child;
                        // while limited, the loop breaks once the third such row is added, so a
                        // tab holds at most three rows.
                        for (var itemInd = 0; itemInd < tabItems?.Count; itemInd++)
                        {
                            var rowContents = GetVisibleChildren(tabItems[itemInd].Tile, false);
                            if (rowContents.Count > 0 || KeepEmptyGroups)
                            {
                                var rowItemCount = 0;
                                foreach (var rowContent in rowContents)
                                {
                                    rowItemCount += CountVisibleChildren(rowContent.Tile);
                                }

                                if(rowItemCount > 0)
                                {
                                    visibleItems.Add(tabItems[itemInd]);
                                }
                            }
                            // Stop once more than 2 rows are collected on each tab
                            if (limitRowsEachTab && visibleItems.Count > 2)
                            {
                                FSLogger.InfoC("limitRowsEachTab[%d1]", visibleItems.Count);
                                break;
                            }
                        }
                        // A tab with no qualifying rows produces no group, so later output group
                        // indexes shift down by one.
                        if (visibleItems.Count > 0)
                        {
                            GenerateItems(tabRows[rowInd].Tile.ID, visibleItems, ref items);
                            outputGroups.Add(tabRows[rowInd]);
                        }
                    }

                    // Fires only on a transition from an empty tab set to a non-empty one;
                    // preTabCount is updated only when the tab layer had a visible child.
                    if(preTabCount == 0 && 0 != tabRows.Count)
                    {
                        TabDataReset?.Invoke();
                    }

                    preTabCount = tabRows.Count;
                }
            }
            FSLogger.InfoC("MaxGroup = %d1, CurrentGroupCount = %d2, visibleGroupCount = %d3", maxGroupCount, outputGroups.Count);
            return (outputGroups, items);
        }

        /// <summary>
        /// Release memory.
        /// </summary>
        public void Destroy()
        {
            // dispose timer
            EraseUtil.DisposeAndEraseTimer(ref updateTimer);
            // Timers are disposed first so no tick can regenerate groups while layers are being
            // destroyed.
            EraseUtil.DisposeAndEraseTimer(ref rowLoadingTimer);

            // Active layers are detached from the model before being destroyed; pooled layers were
            // detached when they were released.
            foreach (var layer in layerDic)
            {
                edenModel.RemoveObserver(layer.Value);
                layer.Value.Destroy();
            }
            layerDic.Clear();

            foreach (var layer in unusedLayers)
            {
                layer.Destroy();
            }
            unusedLayers.Clear();

            // clear data
            Clear();
            // The base data and the generated groups and items are all emptied, leaving nothing
            // for a later lookup.
            groups.Clear();
            items.Clear();
        }

        public bool HasVisibleLayer()
        {
            // Regenerates synchronously first, so the answer reflects the current model rather
            // than the last timer tick.
            UpdateAndNotifyViewChange();
            if (groups.Count > 0 && items[0].Count > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public Position FindLayerCount(Tile tile, out bool focusToLayer)
        {
            // A direct match among row items sets focusToLayer; a match found among the
            // grandchildren of a row item returns that item's position with focusToLayer left
            // false.
            focusToLayer = false;
            for (var gInd = 0; gInd < groups.Count; gInd++)
            {
                for (var iInd = 0; iInd < items[gInd].Count; iInd++)
                {
                    if (items[gInd][iInd].Tile == tile && items[gInd][iInd].Tile.IsVisible()) // first layer
                    {
                        focusToLayer = true;
                        return new Position(gInd, iInd);
                    }

                    // Deeper levels are read through refModel, so visibility of the intermediate
                    // tiles is not checked, only of the matched tile.
                    var refItems = refModel.GetChildren(items[gInd][iInd].Tile); // second layer
                    for (var j = 0; j < refItems?.Count; j++)
                    {
                        var subRefItems = refModel.GetChildren(refItems[j]); // third layer
                        for (var k = 0; k < subRefItems?.Count; k++)
                        {
                            if (subRefItems[k] == tile && subRefItems[k].IsVisible()) // last layer
                            {
                                FSLogger.DebugC("ref Item : %s1 == FocusTile: %s2, GroupCount : %d1", iInd, subRefItems[k].ID, tile.ID);
                                return new Position(gInd, iInd);
                            }
                        }
                    }
                }
            }

            // (-1, -1) marks a tile that is not reachable within three levels of any generated
            // item.
            return new Position(-1, -1);
        }

        public Position GetDefaultFocusIndex()
        {
            // A priority tile qualifies only if it is visible and has a visible child with at
            // least one visible child of its own.
            var focusPriorityTileList = edenModel.FindFocusPriorityChildList(root);
            if (focusPriorityTileList != null && focusPriorityTileList.Count > 0)
            {
                foreach (var focusPriorityTile in focusPriorityTileList)
                {
                    if (focusPriorityTile == null || !focusPriorityTile.IsVisible()) continue;

                    var tabs = edenModel.GetChildren(focusPriorityTile);
                    if (tabs == null) continue;

                    foreach (var tabPriorityTile in tabs)
                    {
                        if (!tabPriorityTile.IsVisible()) continue;

                        var tabChildren = edenModel.GetChildren(tabPriorityTile);
                        if (tabChildren == null) continue;

                        foreach (var tabChild in tabChildren)
                        {
                            if(tabChild.IsVisible()) 
                            {
                                // The first qualifying priority tile decides the result; if it is
                                // not found among the generated items, focus falls back to (0, 0).
                                var findout = FindLayerCount(focusPriorityTile, out var dummy);
                                FSLogger.InfoC("GetDefaultFocus : [%d1][%d2]-%s1", findout.Group, findout.Item, focusPriorityTile.ID);
                                if(findout.Item < 0)
                                {
                                    return new Position(0, 0);
                                }
                                return findout;
                            }
                        }
                    }
                }
            }
            // default second tab
            return new Position(0, 1);
        }

        // Create Dummy Tile always Visible
        private Tile CreateDummyTile(string id)
        {
            // The dummy flag and a TileElement built from nulls give the tile no data; Visible is
            // set so the fixed group it heads stays shown.
            var tile = new Tile(null) { Visible = true, LoadError = false, NoImage = false, ID = id, Dummy = true};
            tile.CurrentElement = new TileElement(null, null);
            return tile;
        }
    }
}
