/*
 * Turns the tile tree under a chosen root into a two-level list for a view. Visible children of
 * the root become groups, and each kept group's visible children that have a current element
 * become its row of items. SetRoot rebuilds the lists and announces a full reset. A
 * ModelDataChanged notification that touches the root, a shown group or a hidden group rebuilds
 * the lists again and compares them with backups taken just before the rebuild. That comparison
 * walks the groups first and then each group's items, emitting insert, remove and update events by
 * index, and ends with a diff-finished event.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.ViewPlugin.Page
{
    public class ListViewModel : PageViewModelBase
    {
        /// <summary>
        /// Built in the constructor from the runtime type name and prefixed to log lines so
        /// subclasses can be told apart.
        /// </summary>
        protected string LogTag;
        /// <summary>
        /// Groups kept by the last refresh; in the base generator groups[i] is the header for the
        /// row items[i].
        /// </summary>
        protected List<TileViewModel> groups { get; private set; } = new List<TileViewModel>();
        /// <summary>
        /// One list of item view models per kept group, parallel to groups; RefreshViewModel
        /// replaces both lists rather than editing them.
        /// </summary>
        protected List<List<TileViewModel>> items { get; private set; } = new List<List<TileViewModel>>();

        /// <summary>
        /// Parent whose visible children form the groups; null yields no groups at all.
        /// </summary>
        protected Tile root = null;

        // Backup of old property values to compare, and report changes to event handler
        private List<TileViewModel> groupsBackup = null;
        /// <summary>
        /// Non-null only while UpdateAndNotifyViewChange runs; GetTileViewModel uses that to tell
        /// it is being called during a diff.
        /// </summary>
        private List<List<TileViewModel>> itemsBackup = null;

        /// <summary>
        /// Refilled on every refresh with the root's children that did not become a group
        /// (invisible, or empty while KeepEmptyGroups is false), so OnNotify still reacts when one
        /// of them gains visible items.
        /// </summary>
        private List<Tile> hiddenGroups = new List<Tile>(); // this is only for checking whether the change is happening in hidden group

        /// <summary>
        /// Order matters: ExecuteDiff advances with level + 1, so Group leads to Item and Item
        /// leads to None, where RecursiveDiff does nothing and recursion stops.
        /// </summary>
        private enum DiffLevel
        {
            Group, Item, None
        }

        /// <summary>
        /// When false, a group with no visible items is left out of groups and items and lands in
        /// hiddenGroups instead.
        /// </summary>
        protected bool KeepEmptyGroups { get; set; } = false; // whether show Tile tha has no children

        /// <summary>
        /// When true (the default), equal-length item lists that differ are reported as in-place
        /// updates, with no remove/insert move detection.
        /// </summary>
        protected bool UseBridgeMove { get; set; } = true;
        /// <summary>
        /// When false, any change in the number of groups produces a full reset instead of
        /// group-level insert and remove events.
        /// </summary>
        protected bool NeedNotifyGroup { get; set; } = false;

        public ListViewModel(PageModelBase model) : base(model)
        {
            var name = GetType().Name;
            // Drops the last nine characters of the type name, so ListViewModel gives "[List]".
            LogTag = "[" + name.Substring(0, name.Length - 9) + "]";
        }

        /// <summary>
        /// Replaces the root, rebuilds groups and items at once, then tells listeners to reset
        /// instead of sending a diff.
        /// </summary>
        public void SetRoot(Tile rootTile)
        {
            if (rootTile == null)
            {
                FSLogger.DebugC($"rootTile is null");
            }
            else
            {
                FSLogger.DebugC($"rootTile ID: {rootTile.ID}");
            }
            FSLogger.DebugC(LogTag);

            root = rootTile;
            RefreshViewModel();

            FSLogger.DebugC($"{LogTag} resetting...");
            Notify(new PageViewModelEventArgs(PageEventArgs.PageEventType.ViewModelReset));
            FSLogger.DebugC($"{LogTag} done");
        }

        public Tile GetRoot()
        {
            return root;
        }

        /// <summary>
        /// Only forgets the root; the lists keep their contents and no listener is notified until
        /// the next refresh.
        /// </summary>
        public void Clear()
        {
            root = null;
        }

        /// <param name="parent">the parent of tile whose TVMList you want to get</param>
        /// <returns>List of TVM in with the given tile's child</returns>
        protected virtual IReadOnlyList<TileViewModel> GetVisibleChildren(Tile parent, bool allowNullElement)
        {
            // A null parent is treated as having no children, so the result is an empty list.
            IReadOnlyList<Tile> tiles = parent == null ? null : refModel.GetChildren(parent);
            if (tiles == null)
            {
                tiles = new List<Tile>();
            }

            var tvmList = new List<TileViewModel>(tiles.Count);

            // Locks on the child list instance while iterating it, so the scan agrees with other
            // code that locks the same list.
            lock (tiles)
            {
                foreach (var tile in tiles)
                {
                    if (tile?.IsVisible() == true)
                    {
                        // Groups pass allowNullElement true and are kept without an element; items
                        // need a CurrentElement, and a missing one is logged and skipped.
                        if (allowNullElement || tile.CurrentElement != null)
                        {
                            tvmList.Add(new TileViewModel(tile));
                        }
                        else
                        {
                            FSLogger.ErrorC($"Null CurrentElement for tile: {tile.ID}");
                        }
                    }
                }
            }

            // The difference counts both invisible tiles and visible ones dropped for a null
            // element, so the logged invisible figure includes both.
            var invisibleCnt = tiles.Count - tvmList.Count;
            var invisibleString = tiles.Count > tvmList.Count ? $" invisible {invisibleCnt} items" : "";

            FSLogger.DebugC($"{LogTag} {parent?.ID} : visible {tvmList.Count} items {invisibleString}");
            return tvmList;
        }

        /// <summary>
        /// Similar with function GetTVMList, return the number of visible tile of a parent without creating TVM
        /// </summary>
        /// <param name="parent">the parent of tile whose TVMList you want to get</param>
        /// <returns>Num of visible tile of a parent</returns>
        protected int CountVisibleChildren(Tile parent)
        {
            // Uses the same rule as item rows (visible and with a CurrentElement) but builds no
            // view models; a null parent or null child list gives 0.
            var cnt = 0;
            IReadOnlyList<Tile> children = parent == null ? null : refModel.GetChildren(parent);
            if (children == null)
            {
                return cnt;
            }

            lock (children)
            {
                foreach (var child in children)
                {
                    if (child != null && child.IsVisible() && child.CurrentElement != null)
                    {
                        cnt++;
                    }
                }
            }
            return cnt;
        }

        protected virtual (List<TileViewModel>, List<List<TileViewModel>>) GenerateGroupsAndItems()
        {
            // For example, root children G1 with two visible items and G2 with none give groups
            // [G1] and items [[x, y]] when KeepEmptyGroups is false, and G2 then goes into
            // hiddenGroups.
            IReadOnlyList<TileViewModel> breadCrumb = GetVisibleChildren(root, true /* allowNullElement */);

            var newItems = new List<List<TileViewModel>>();
            var newGroups = new List<TileViewModel>();
            foreach (var group in breadCrumb)
            {
                var groupItems = GetVisibleChildren(group.Tile, false);
                if (groupItems.Count > 0 || KeepEmptyGroups)
                {
                    // Rows are added in the same order that groups are added, which keeps the two
                    // lists parallel.
                    GenerateItems(group.Tile.ID, groupItems, ref newItems);
                    newGroups.Add(group);
                }
                FSLogger.DebugC($"{LogTag} Group {group.Tile.ID}, Item count = {groupItems.Count}");
            }
            return (newGroups, newItems);
        }

        /// <summary>
        /// Hook for subclasses to reshape a group's row; the base version appends one copied list
        /// per group.
        /// </summary>
        protected virtual void GenerateItems(string groupID, IReadOnlyList<TileViewModel> tileList, ref List<List<TileViewModel>> items)
        {
            items.Add(tileList.ToList());
        }

        private void RefreshViewModel()
        {
            FSLogger.DebugC($"{LogTag} with root = {(root == null ? "root is null" : root.ID)}");

            // Reads the root's current children before regenerating, so they can be compared with
            // the groups that survive filtering.
            IReadOnlyList<Tile> oldGroups = refModel.GetChildren(root) ?? new List<Tile>(); // Avoid OnEnd being invoked

            (groups, items) = GenerateGroupsAndItems();

            // Matching is by Tile reference.
            hiddenGroups = oldGroups.Where(group => groups.Find(vm => vm.Tile == group) == null).ToList(); // Get invisible groups

            FSLogger.DebugC($"{LogTag}groups= {TileUtils.Describe(groups)} items = {TileUtils.Describe(items)}");
        }

        public int GetTotalCount()
        {
            // Counts only rows actually held, so tiles filtered out as invisible or without an
            // element are not included.
            return items.Sum(sublist => sublist.Count);
        }

        /// <summary>
        /// Asks the PageModel for the group tile's child count, which may include tiles filtered
        /// out of items; a model of another type or an out-of-range index gives 0.
        /// </summary>
        public int GetChildCount(int groupIndex)
        {
            var pageModel = refModel as PageModel ;
            if (pageModel != null)
            {
                if (groupIndex >= 0 && groupIndex < groups.Count)
                {
                    return pageModel.GetChildCount(groups[groupIndex].Tile) ;
                }
            }
            return 0;
        }

        /// <summary>
        /// Returns the current list object; a refresh assigns a new one, so a reference kept by the
        /// caller goes on showing the older snapshot.
        /// </summary>
        public IReadOnlyList<IReadOnlyList<TileViewModel>> GetDataList()
        {
            return items;
        }

        public IReadOnlyList<TileViewModel> GetGroupList()
        {
            return groups;
        }

        /// <summary>
        /// Compares Tile references and returns -1 when the tile is not a shown group, which
        /// OnNotify relies on.
        /// </summary>
        public int FindGroupIndex(Tile group)
        {
            return groups.FindIndex(vm => vm.Tile == group);
        }

        /// <summary>
        /// Group and row index pair; Offset defaults to -1 when not given.
        /// </summary>
        public class Position
        {
            public int Group { get; private set; }
            public int Item { get; private set; }
            public int Offset { get; private set; }

            public Position(int group, int item, int offset = -1)
            {
                Group = group;
                Item = item;
                Offset = offset;
            }

            public override string ToString()
            {
                return $"[group={Group} item={Item} offset={Offset}]";
            }

        }
        /// <summary>
        /// Row-by-row scan that returns the first entry whose Tile is the same reference, or null
        /// if none matches.
        /// </summary>
        public virtual Position FindChildPosition(Tile tile)
        {
            for (var i = 0; i < items.Count; i++)
            {
                for (var j = 0; j < items[i].Count; j++)
                {
                    if (items[i][j].Tile == tile)
                    {
                        return new Position(i, j);
                    }
                }
            }
            return null;
        }

  
        /// <summary>
        /// Clamps a position into the filled area. With row sizes [3, 2, 0], (2, 1) gives (1, 1)
        /// because the last non-empty row is 1, and (0, 7) gives (0, 2). It returns null when every
        /// row is empty.
        /// </summary>
        public Position GetMaxBoundPosition(int groupIndex, int itemIndex)
        {
            var group = Math.Min(groupIndex, items.FindLastIndex(it => it.Count > 0));
            if (group == -1)
            {
                return null;
            }

            int item;
            if (group == groupIndex)
            {
                item = Math.Min(itemIndex, items[groupIndex].Count - 1);
            }
            else
            {
                item = items[group].Count - 1;
            }
            return new Position(group, item);
        }

        /// <summary>
        /// Scans in group then item order; an entry with no CurrentElement counts as not focusable,
        /// and null means nothing is focusable.
        /// </summary>
        public Position GetInitialFocusPosition()
        {
            for (var i = 0; i < items.Count; i++)
            {
                for (var j = 0; j < items[i].Count; j++)
                {
                    if (items[i][j].CurrentElement?.TileFocusable == true)
                    {
                        FSLogger.DebugC($"tile({i},{j}) is first focusable!");
                        return new Position(i, j);
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// The previous tile is not consulted; the result is the first focusable position from the
        /// top.
        /// </summary>
        public Position GetNextFocusablePosition(Tile prevFocusTile)
        {
            return GetInitialFocusPosition();
        }
        public Position GetPosition(Tile tile)
        {
            return FindChildPosition(tile);
        }

        public TileViewModel GetTileViewModel(int groupIndex, int itemIndex)
        {
            // Negative indices are rejected before any list access, so the checks below can index
            // safely.
            if (groupIndex < 0 || itemIndex < 0)
            {
                FSLogger.ErrorC($"{LogTag} Shouldn't get TileViewModel for item ({groupIndex}:{itemIndex})");
                return null;
            }

            if (groupIndex >= items.Count)
            {
                FSLogger.ErrorC($"{LogTag} Avoid beyond upper bound: group={groupIndex} item={itemIndex} groupCount={items.Count}");
                return null;
            }

            // While a diff is running, listeners may ask for indices of the old shape. An item
            // index past the end is then clamped to the last item, so index 5 in a three-item row
            // reads item 2.
            if (itemIndex >= items[groupIndex].Count)
            {
                // Workaround, should not happen
                if (itemsBackup != null)
                {
                    itemIndex = items[groupIndex].Count - 1;
                }
            }

            // Also catches a clamp to -1 when the row is empty.
            if (itemIndex >= items[groupIndex].Count || itemIndex < 0)
            {
                FSLogger.ErrorC($"{LogTag} Avoid beyond upper bound: group={groupIndex} item={itemIndex} itemCount={items[groupIndex].Count}");
                return null;
            }

            return items[groupIndex][itemIndex];
        }

        /// <summary>
        /// Lets the base class handle the event first; only ModelDataChanged can lead to a rebuild
        /// here.
        /// </summary>
        public override void OnNotify(PageModelEventArgs args)
        {
            FSLogger.DebugC($"{LogTag} {args.ToString()}");
            base.OnNotify(args);
            switch (args.Type)
            {
                case PageEventArgs.PageEventType.ModelDataChanged:
                    {
                        // Only changes that can change this list trigger a refresh: changes under the
                        // root, under a shown group, or under a hidden group.
                        if (root == args.Parent || FindGroupIndex(args.Parent) != -1 || hiddenGroups.Contains(args.Parent))
                        {
                            FSLogger.DebugC($"{LogTag} at parent = {(args.Parent == null ? "Parent is null" : args.Parent.ID)}");
                            // Just update after finish all data inserting/removing as list insert/remove could happen very often
                            OnDataChanged();
                        }
                        break;
                    }
                default:
                    {
                        break;
                    }
            }
        }

        /// <summary>
        /// Together these fields make OnDataChanged reentrant: a change that arrives while
        /// listeners are being notified only sets a flag, and the running loop then does one more
        /// pass.
        /// </summary>
        bool updateRequested = false;
        bool updateInProgress = false;
        int consequentUpdateCount = 0;
        protected virtual void OnDataChanged()
        {
            // The count rises once per pass, so this logs when a new change arrives while the
            // second or a later pass of one burst is running.
            if (consequentUpdateCount >= 2)
            {
                FSLogger.ErrorC("Too many update iteration, please check the logs");
            }

            updateRequested = true;
            if (updateInProgress)
            {
                // Skip, just wait this round end
            }
            else
            {
                // Keeps rebuilding until a pass ends without a new request, then resets the pass
                // counter for the next burst.
                while (updateRequested)
                {
                    updateRequested = false;
                    updateInProgress = true;
                    consequentUpdateCount++;
                    UpdateAndNotifyViewChange();
                    updateInProgress = false;
                }
                consequentUpdateCount = 0;
            }
        }

        /// <summary>
        /// Update ViewModel first, then notify the diff between the old and new values
        /// </summary>

        protected void UpdateAndNotifyViewChange()
        {
            // Order matters. Backups must be taken before RefreshViewModel replaces the lists,
            // because RecursiveDiff compares backup with current. Clearing them afterwards turns
            // off the index clamp in GetTileViewModel.
            FSLogger.DebugC($"{LogTag}");
            groupsBackup = groups;
            itemsBackup = items;

            RefreshViewModel();
            RecursiveDiff();

            groupsBackup = null;
            itemsBackup = null;
            Notify(new PageViewModelEventArgs(PageEventArgs.PageEventType.ViewModelDiffFinished));
        }

        private void NotifyReset()
        {
            Notify(new PageViewModelEventArgs(PageEventArgs.PageEventType.ViewModelReset));
        }

        private void NotifyInsertChild(TileViewModel tile, int groupIndex, int itemIndex)
        {
            // Item events carry the new view model and both indices; remove events carry indices
            // only.
            Notify(new PageViewModelEventArgs(PageEventArgs.PageEventType.ViewModelInsertItem, null, null, null, tile, null, groupIndex, itemIndex));
        }

        private void NotifyInsertGroup(TileViewModel group, int groupIndex)
        {
            // Group events use -1 as the item index.
            Notify(new PageViewModelEventArgs(PageEventArgs.PageEventType.ViewModelInsertGroup, null, null, null, group, null, groupIndex, -1));
        }

        private void NotifyRemoveChild(int groupIndex, int itemIndex)
        {
            Notify(new PageViewModelEventArgs(PageEventArgs.PageEventType.ViewModelRemoveItem, null, null, null, null, null, groupIndex, itemIndex));
        }

        private void NotifyRemoveGroup(int groupIndex)
        {
            Notify(new PageViewModelEventArgs(PageEventArgs.PageEventType.ViewModelRemoveGroup, null, null, null, null, null, groupIndex, -1));
        }

        private void NotifyUpdateChild(TileViewModel tile, int groupIndex, int itemIndex)
        {
            Notify(new PageViewModelEventArgs(PageEventArgs.PageEventType.ViewModelUpdateItem, null, null, null, tile, null, groupIndex, itemIndex));
        }

        private void NotifyUpdateGroup(TileViewModel tile, int groupIndex)
        {
            Notify(new PageViewModelEventArgs(PageEventArgs.PageEventType.ViewModelUpdateGroup, null, null, null, tile, null, groupIndex, -1));
        }
        /// <summary>
        /// Forwards the click to whichever model type refModel is. The indices must be valid,
        /// because a List indexer out of range throws.
        /// </summary>
        public virtual void OnItemClick(int groupIndex, int itemIndex)
        {
            (refModel as PageModel)?.OnItemClick(items[groupIndex][itemIndex].Tile);
            (refModel as NewPageModel)?.OnItemClick(items[groupIndex][itemIndex].Tile);
        }

        /// <summary>
        /// Insert and update callbacks get the new view model and its index; remove callbacks get
        /// null and the old index.
        /// </summary>
        private delegate void DiffAction(TileViewModel tile = null, int itemIndex = -1);

        /// <summary>
        /// Compares two lists by tile identity and emits events per index. It keeps the matching
        /// head and tail, handles the changed middle as updates, removals, insertions or a single
        /// move, and recurses one level down into every pair it keeps or updates.
        /// </summary>
        private void ExecuteDiff(List<TileViewModel> beforeItems, List<TileViewModel> afterItems, DiffAction insertCallback, DiffAction removeCallback, DiffAction updateCallback,
            DiffLevel level)
        {
            // At group level this becomes Item, so each group pair also diffs its rows; at item
            // level it becomes None and recursion stops.
            DiffLevel nextLevel = level + 1;

            int beforeCount = beforeItems.Count;
            int afterCount = afterItems.Count;

            // Heads and tails are matched with SameTile, which compares identity, while
            // HasSameVersion decides whether an identical tile still needs an update event.
            int commonHeadLen = beforeItems.FindCommonHeadLength(afterItems, (tile1, tile2) => tile1.SameTile(tile2));
            int commonTailLen = beforeItems.FindCommonTailLength(afterItems, (tile1, tile2) => tile1.SameTile(tile2));

            // Logging only; it runs unless the lists are the same length with every entry matched
            // from the head.
            if (commonHeadLen != beforeCount || beforeCount != afterCount)
            {
                FSLogger.DebugC($"{LogTag} Diff between:");
                FSLogger.DebugC($"{LogTag} Diff between:");
                FSLogger.DebugC($"                before= {TileUtils.Describe(beforeItems)}");
                FSLogger.DebugC($"                 after= {TileUtils.Describe(afterItems)}");
                FSLogger.DebugC($"Keeping head {TileUtils.Describe(beforeItems, 0, commonHeadLen)}");
                FSLogger.DebugC($"Keeping tail {TileUtils.Describe(beforeItems, beforeItems.Count - commonTailLen, commonTailLen)}");
            }

            // Process head
            for (var i = 0; i < commonHeadLen; i++)
            {
                // Update current idx
                if (!beforeItems[i].HasSameVersion(afterItems[i]))
                {
                    // A kept head entry whose version changed is updated at the same index, which
                    // is unchanged before and after.
                    FSLogger.DebugC($"{LogTag} Replacing {beforeItems[i].ToString()} with {afterItems[i].ToString()}");
                    updateCallback.Invoke(afterItems[i], i);
                }

                // Idx could be any group or same group, so diff both
                RecursiveDiff(i, i, nextLevel);
            }

            // No more
            if (commonHeadLen == beforeCount && beforeCount == afterCount)
            {
                // Both lists fully matched, so no tail work is left.
                return;
            }

            // Move detection for item rows only, when bridge moves are off and the length is
            // unchanged.
            if (!UseBridgeMove && beforeCount == afterCount && level == DiffLevel.Item)
            {
                // True when exactly two entries lie between head and tail. For example, [A, B, C,
                // D] to [A, C, B, D] gives head 1 and tail 1, and 4 - 1 - 1 - 1 = 1.
                var needReverseSwap = afterCount - commonTailLen - 1 - commonHeadLen == 1;
                if (needReverseSwap && beforeItems[commonHeadLen].Tile == afterItems[commonHeadLen + 1].Tile
                  && beforeItems[commonHeadLen + 1].Tile == afterItems[commonHeadLen].Tile)
                {
                    if (beforeItems[commonHeadLen].HasSameVersion(afterItems[commonHeadLen + 1]))
                    {
                        FSLogger.InfoC($"{LogTag} Removing {beforeItems[commonHeadLen + 1].ToString()}");
                        // B is unchanged, so C is treated as the mover: remove C at index 2 and
                        // insert it at index 1.
                        removeCallback.Invoke(null, commonHeadLen + 1);
                        FSLogger.InfoC($"{LogTag} Inserting {afterItems[commonHeadLen].ToString()} to {commonHeadLen}");
                        insertCallback.Invoke(afterItems[commonHeadLen], commonHeadLen);
                        RecursiveDiff(-1, commonHeadLen, nextLevel);
                    }
                    else if (beforeItems[commonHeadLen + 1].HasSameVersion(afterItems[commonHeadLen]))
                    {
                        FSLogger.InfoC($"{LogTag} Removing {beforeItems[commonHeadLen].ToString()}");
                        removeCallback.Invoke(null, commonHeadLen);
                        FSLogger.InfoC($"{LogTag} Inserting {afterItems[commonHeadLen + 1].ToString()} to {commonHeadLen + 1}");
                        insertCallback.Invoke(afterItems[commonHeadLen + 1], commonHeadLen + 1);
                        RecursiveDiff(-1, commonHeadLen + 1, nextLevel);
                    }
                    else
                    {
                        // I could try to Notify but UI wise it is not good
                        for (var i = commonHeadLen; i < afterCount - commonTailLen; i++)
                        {
                        // Neither swapped tile kept its version, so both slots are updated in
                        // place.
                        FSLogger.InfoC($"{LogTag} Replacing {beforeItems[i].ToString()} with {afterItems[i].ToString()}");
                            updateCallback.Invoke(afterItems[i], i);
                            RecursiveDiff(i, i, nextLevel);
                        }
                    }
                }
                else
                {
                    // Checks whether the last tile of the old middle moved to the front. For [A,
                    // B, C, D] to [A, D, B, C], head 1 and tail 0 make before[3] == after[1].
                    if (afterItems[commonHeadLen].Tile == beforeItems[afterCount - commonTailLen - 1].Tile)
                    {
                        var needMove = true;
                        // The rest of the middle must have shifted right by one with unchanged
                        // versions; otherwise the change is not a clean single move.
                        for (var i = commonHeadLen; i < afterCount - commonTailLen - 1; i++)
                        {
                            if (!beforeItems[i].HasSameVersion(afterItems[i + 1]))
                            {
                                needMove = false;
                                break;
                            }
                        }

                        if (needMove)
                        {
                            FSLogger.InfoC($"{LogTag} Removing {beforeItems[afterCount - commonTailLen - 1].ToString()}");
                            // Removing first at the old index and then inserting at the head keeps
                            // every event index valid for the list as listeners hold it.
                            removeCallback.Invoke(null, afterCount - commonTailLen - 1);
                            FSLogger.InfoC($"{LogTag} Inserting {afterItems[commonHeadLen].ToString()} to {commonHeadLen}");
                            insertCallback.Invoke(afterItems[commonHeadLen], commonHeadLen);
                            RecursiveDiff(-1, commonHeadLen, nextLevel);
                        }
                        else
                        {
                            for (var i = commonHeadLen; i < afterCount - commonTailLen; i++)
                            {
                                FSLogger.InfoC($"{LogTag} Replacing {beforeItems[i].ToString()} with {afterItems[i].ToString()}");
                                updateCallback.Invoke(afterItems[i], i);
                                RecursiveDiff(i, i, nextLevel);
                            }
                        }
                    }
                    else if (beforeItems[commonHeadLen].Tile == afterItems[afterCount - commonTailLen - 1].Tile)
                    {
                        // Mirror case: the first tile of the old middle moved to the end, and the
                        // others must have shifted left by one with unchanged versions.
                        var needMove = true;
                        for (var i = commonHeadLen + 1; i < afterCount - commonTailLen; i++)
                        {
                            if (!beforeItems[i].HasSameVersion(afterItems[i - 1]))
                            {
                                needMove = false;
                                break;
                            }
                        }

                        if (needMove)
                        {
                            FSLogger.InfoC($"{LogTag} Removing {beforeItems[commonHeadLen].ToString()}");
                            removeCallback.Invoke(null, commonHeadLen);
                            FSLogger.InfoC($"{LogTag} Inserting {afterItems[afterCount - commonTailLen - 1].ToString()} to {afterCount - commonTailLen - 1}");
                            insertCallback.Invoke(afterItems[afterCount - commonTailLen - 1], afterCount - commonTailLen - 1);
                            RecursiveDiff(-1, afterCount - commonTailLen - 1, nextLevel);
                        }
                        else
                        {
                            for (var i = commonHeadLen; i < afterCount - commonTailLen; i++)
                            {
                                FSLogger.InfoC($"{LogTag} Replacing {beforeItems[i].ToString()} with {afterItems[i].ToString()}");
                                updateCallback.Invoke(afterItems[i], i);
                                RecursiveDiff(i, i, nextLevel);
                            }
                        }
                    }
                    else
                    {
                        // No single move explains the change, so every middle slot is replaced in
                        // place.
                        for (var i = commonHeadLen; i < afterCount - commonTailLen; i++)
                        {
                            FSLogger.InfoC($"{LogTag} Replacing {beforeItems[i].ToString()} with {afterItems[i].ToString()}");
                            updateCallback.Invoke(afterItems[i], i);
                            RecursiveDiff(i, i, nextLevel);
                        }
                    }
                }
            }
            // Handle removal
            else if (beforeCount >= afterCount)
            {
                // Shrinking, or equal length when move detection is skipped: slots present in both
                // lists are updated, and the surplus old slots are removed.
                for (var i = commonHeadLen; i < afterCount - commonTailLen; i++)
                {
                    FSLogger.DebugC($"{LogTag} Replacing {beforeItems[i].ToString()} with {afterItems[i].ToString()}");
                    updateCallback.Invoke(afterItems[i], i);
                    RecursiveDiff(i, i, nextLevel);
                }
                // Removes from the highest index down, so each earlier index is still valid when
                // its removal is reported. [A, B, C] to [A, C] gives head 1 and tail 1 and removes
                // only index 1.
                for (var i = beforeCount - commonTailLen - 1; i >= afterCount - commonTailLen; i--)
                {
                    FSLogger.DebugC($"{LogTag} Removing {beforeItems[i].ToString()}");
                    removeCallback.Invoke(null, i);
                }
            }
            // Handle insertion
            else
            {
                // Growing: overlapping middle slots are updated, then new entries are inserted in
                // ascending order.
                for (var i = commonHeadLen; i < beforeCount - commonTailLen; i++)
                {
                    FSLogger.DebugC($"{LogTag} Replacing {beforeItems[i].ToString()} with {afterItems[i].ToString()}");
                    updateCallback.Invoke(afterItems[i], i);
                    RecursiveDiff(i, i, nextLevel);
                }
                // Inserted rows are diffed against an empty list (before index -1), so all their
                // items arrive as inserts. [A, C] to [A, B, C] inserts B at 1.
                for (var i = beforeCount - commonTailLen; i < afterCount - commonTailLen; i++)
                {
                    FSLogger.DebugC($"{LogTag} Inserting {afterItems[i].ToString()} to {i}");
                    insertCallback.Invoke(afterItems[i], i);
                    RecursiveDiff(-1, i, nextLevel);
                }
            }

            // Fix for UI chaining
            for (int i = commonTailLen; i > 0; i--)
            {
                // Tail entries are paired from the end, so their indices shift by the change in
                // length. A version change is reported at the new index, and every pair still
                // recurses into its rows.
                if (!beforeItems[beforeCount - i].HasSameVersion(afterItems[afterCount - i]))
                {
                    updateCallback.Invoke(afterItems[afterCount - i], afterCount - i);
                }
                RecursiveDiff(beforeCount - i, afterCount - i, nextLevel);
            }

        }

        /// <summary>
        /// Entry point with no arguments diffs groups; item-level calls name a backup row (or -1
        /// for none) and a current row.
        /// </summary>
        private void RecursiveDiff(int beforeIndex = -1, int afterIndex = -1, DiffLevel level = DiffLevel.Group)
        {
            if (level == DiffLevel.Group)
            {
                // Needs groupsBackup, so it may only run while UpdateAndNotifyViewChange holds the
                // backups.
                if (groupsBackup.Count != groups.Count && !NeedNotifyGroup)
                {
                    // group changed
                    NotifyReset();
                }
                else
                    ExecuteDiff(groupsBackup, groups, (TileViewModel tile, int index) => NotifyInsertGroup(tile, index),
                    (TileViewModel tile, int index) => NotifyRemoveGroup(index), (TileViewModel tile, int index) => NotifyUpdateGroup(tile, index), level);
            }
            else if (level == DiffLevel.Item)
            {
                // Item events are tagged with the new group index, because listeners see groups in
                // their post-diff order.
                ExecuteDiff(
                   beforeIndex != -1 ? itemsBackup[beforeIndex] : new List<TileViewModel>(),
                   items[afterIndex],
                   (TileViewModel tile, int index) => NotifyInsertChild(tile, afterIndex, index),
                   (TileViewModel tile, int index) => NotifyRemoveChild(afterIndex, index),
                   (TileViewModel tile, int index) => NotifyUpdateChild(tile, afterIndex, index),
                   level);
            }
        }
    }
}
