/*
 * Reshapes the tile groups and items produced by the base list view model for a layered page, then
 * tracks and applies tile moves and focus navigation over the result. GenerateGroupsAndItems runs
 * three steps in order. It pulls out the first fixed-position group as a separate fixed area and
 * reports the change through ChangedFixedAreaData. It can fold every row into the first one when
 * the root's layer_style contains "webappline". Finally it either places the moving tiles as one
 * shifted entry (move mode) or trims the rows to maxItems (show interval). Move mode runs
 * AddMoveTile, then ItemMoved for each step, then FinishMoving, which writes the order back to
 * refModel and clears the shared move state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tizen.TV.FLUX;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.ViewPlugin.Common;

namespace Tizen.TV.Service.ViewPlugin.Page;

public class MultiLayerViewModel : ListViewModel
{
    /// <summary>
    /// Shared counter across all instances; each new instance takes the next value as its Serial,
    /// which LogTag uses to tell layers apart in logs.
    /// </summary>
    private static int lastSerial;
    internal readonly int Serial = lastSerial++;

    public Position LastPosition = null;

    /// <summary>
    /// Tiles selected for moving, in selection order; the first one still present in the moving
    /// group acts as the origin, and a non-empty list means move mode is active.
    /// </summary>
    private List<Tile> movingTiles = new List<Tile>();

    private Action ReturnFocus = null;

    /// <summary>
    /// Raised by CheckFixedArea with Add, Update or Destroy; Relayout is never raised in this
    /// class.
    /// </summary>
    public Action<FixedAreaEvent> ChangedFixedAreaData = null;

    /// <summary>
    /// Offset of the moving entry from movingItemInitialIndex within group movingGroupIndex; -1 in
    /// both index fields means no move is in progress.
    /// </summary>
    private int moveShift = 0;
    private int movingGroupIndex = -1;
    private int movingItemInitialIndex = -1;

    /// <summary>
    /// Item count before trimming, recorded by the last show-interval pass and compared against
    /// maxItems by LayerShown.
    /// </summary>
    private int totalVisibleItemCount = 0;
    /// <summary>
    /// Cap on items left visible across all groups while usingShowInterval is on; the first groups
    /// are filled first.
    /// </summary>
    private int maxItems = 4;
    /* in some pages using MultiLayerViewModel, the items are not displayed at the same time
     * but loaded and displayed gradually.
     * when the flag below is true, the number of items in MultiLayerViewModel will gradually
     * increase, or it will drop down to 1.
     * this is used to minic media layer in cfs.
     */
     public TileViewModel FixedAreaGroupTVM = null;
     /// <summary>
     /// First item of the fixed group; a non-null value is what UsingFixedArea reports as an active
     /// fixed area.
     /// </summary>
     public TileViewModel FixedAreaItemTVM = null;
    private bool usingShowInterval = false;

    public MultiLayerViewModel(NewPageModel model) : base(model)
    {
        // Built in the constructor so every later log line carries this instance's serial.
        LogTag = $"[Media_Layer {Serial}]";
        FSLogger.DebugC("%s1.ctor", LogTag);
    }

    public enum FixedAreaEvent
    {
        Destroy,
        Add,
        Update,
        Relayout
    }


    public void PrepareLoading(Position position)
    {
    }

    /*
     * note : caller of GetTotalChildCount is in layout,
     * which is in UI thread. child count check will be done later.
     */
    public virtual int GetTotalChildCount()
    {
        // Sums GetVisibleChildCount over every group, so out-of-range or childless groups add
        // zero.
        int childCount = 0;
        for (int i = 0; i < groups.Count; i++)
        {
            childCount += GetVisibleChildCount(i);
        }
        return childCount;
    }

    public bool LayerShown()
    {
        // Without show interval the layer counts as fully shown on the first call.
        if (!usingShowInterval)
        {
            return true;
        }

        // Raises the cap by one per call; e.g. with total 10 and cap 4 the call gives 5 and
        // returns false, and calls continue until the cap reaches 10. With total 20, reaching 13
        // jumps straight to 20.
        maxItems++;
        if (maxItems >= totalVisibleItemCount)
        {
            maxItems = totalVisibleItemCount;
        }
        else if (maxItems >= 13/*MaxVisualCount*/)
        {
            maxItems = totalVisibleItemCount;
        }

        FSLogger.DebugC("%s1.%d1th...", LogTag, maxItems);
        UpdateAndNotifyViewChange();
        // True tells the caller that no further stepping is needed.
        return maxItems == totalVisibleItemCount;
    }

    /*
     * maxItems parameter should be set when usingShowInterval is true,
     * and set as a minimum values that is needed for operation of launcher.
     * undertermined value can cause unused too much memory consumption.
     */
    public void SetShowInterval(bool usingShowInterval, int maxItems = -1)
    {
        FSLogger.InfoC("usingShowInterval = %s1, maxItems = %d1",
            usingShowInterval ? "T" : "F", this.maxItems);
        this.usingShowInterval = usingShowInterval;
        // The default -1, or any value of zero or less, keeps the current cap and only toggles the
        // flag.
        if (maxItems > 0)
        {
            this.maxItems = maxItems;
        }
    }

    public void Reset()
    {
        // Re-running OnDataChanged also raises MoveCancel when move mode has lost all of its
        // tiles.
        OnDataChanged();
    }

    public bool GetShowInterval => usingShowInterval;
    public bool UsingFixedArea => FixedAreaItemTVM != null;

    /*
     * note : caller of GetVisibleChildCount is in layout,
     * which is in UI thread. child count check will be done later.
     */
    public virtual int GetVisibleChildCount(int groupIndex)
    {
        // A negative or too-large index, or a null child list, yields 0 rather than throwing.
        if (groupIndex >= 0 && groups.Count > groupIndex)
        {
            var children = GetVisibleChildren(groups[groupIndex].Tile, false);
            if (children != null)
            {
                return children.Count;
            }
        }
        return 0;
    }

    /// <summary>
    /// Only the first group whose element has FixedPosition set is handled. It is removed from both
    /// lists so it never appears as a normal row, and its first item becomes FixedAreaItemTVM. Add
    /// is raised when no fixed area existed before, and Update when one did. If that group has no
    /// items, it is still removed, both fields are cleared, and Destroy is raised if a fixed area
    /// existed before.
    /// </summary>
    private void CheckFixedArea(ref List<TileViewModel> groups, ref List<List<TileViewModel>> items)
    {
        bool isNewFixedArea = false;
        var oldFixedArea = FixedAreaItemTVM;
        for (int i = 0; i < groups.Count; i++)
        {
            /* Fixed : means whether that tile is supposed to always be focused or not */
            if (groups[i].CurrentElement?.FixedPosition == true)
            {
                FixedAreaGroupTVM = groups[i];
                if (items[i].Count > 0)
                {
                    FixedAreaItemTVM = items[i][0];
                    isNewFixedArea = true;
                    if (oldFixedArea != null)
                    {
                        ChangedFixedAreaData?.Invoke(FixedAreaEvent.Update);
                    }
                    else
                    {
                        ChangedFixedAreaData?.Invoke(FixedAreaEvent.Add);
                    }
                }
                // Removing inside the loop is safe only because the break follows immediately.
                groups.RemoveAt(i);
                items.RemoveAt(i);
                break;
            }
        }
        if (isNewFixedArea == false)
        {
            FixedAreaGroupTVM = null;
            FixedAreaItemTVM = null;
            if (oldFixedArea != null)
            {
                ChangedFixedAreaData?.Invoke(FixedAreaEvent.Destroy);
            }
        }
    }

    /// <summary>
    /// Reads layer_style from the root element's UI extension JSON. When it contains "webappline",
    /// the items of every later group are appended to group 0 in order and those groups are
    /// dropped; e.g. groups of 3, 2 and 4 items become one group of 9. This runs after
    /// CheckFixedArea, so the fixed group is never merged in.
    /// </summary>
    private void CheckWebAppRow(ref List<TileViewModel> groups, ref List<List<TileViewModel>> items)
    {
        string layerStyle = null;
        if (root?.CurrentElement?.UiExtensionObject != null)
        {
            JsonMap uixObj = new JsonMap();
            if (uixObj.Parse(root.CurrentElement.UiExtensionObject))
            {
                layerStyle = uixObj.GetValueStr(uixObj.GetNode("layer_style"));
            }
            // Disposed whether or not parsing succeeded.
            uixObj.Dispose();
        }
        if (layerStyle != null && layerStyle.Contains("webappline"))
        {
            int groupCount = groups.Count;
            if (groupCount > 1)
            {
                for(int i=1; i < groupCount; i++)
                {
                    items[0].AddRange(items[i]);
                    items[i].Clear();
                }
                groups.RemoveRange(1, groupCount - 1);
                items.RemoveRange(1, groupCount - 1);
            }
        }
    }

    protected override (List<TileViewModel>, List<List<TileViewModel>>) GenerateGroupsAndItems()
    {
        var result = base.GenerateGroupsAndItems();
        List<TileViewModel> groups = result.Item1;
        List<List<TileViewModel>> items = result.Item2;

        FSLogger.DebugC("original:%s1", TileUtils.Describe(items));

        // The order matters: fixed-area extraction and row merging change group indexes, and
        // movingGroupIndex and the truncation refer to the lists after both steps.
        CheckFixedArea(ref groups, ref items);

        CheckWebAppRow(ref groups, ref items);

        if (movingGroupIndex != -1)
        {
            try
            {
                // Lifts the cap to the last recorded total, so items counted before the move stay
                // visible once show interval trimming resumes.
                this.maxItems = this.totalVisibleItemCount;
                // If the moving group no longer exists, the lists are returned without any move
                // placement.
                if (items.Count <= movingGroupIndex)
                {
                    FSLogger.ErrorC("items.Count <= movingGroupIndex, will cancel move mode");
                    return (groups, items);
                }

                var movingGroupItems = items[movingGroupIndex];
                FSLogger.DebugC("movingGroupItems = %s1", TileUtils.Describe(movingGroupItems));
                FSLogger.DebugC("movingTiles = %s1", TileUtils.Describe(movingTiles));

                // Drops selected tiles that are no longer in the moving group; the first one left
                // becomes the origin.
                movingTiles.RemoveAll(tile => movingGroupItems.Find(tvm => tvm.Tile == tile) == null);
                Tile movingOrigin = movingTiles.FirstOrDefault<Tile>();
                FSLogger.DebugC("Moving origin = %s1", movingOrigin?.ID);
                if (movingOrigin == null)
                {
                    FSLogger.DebugC("No movable tiles, will cancel move mode");
                    return (groups, items);
                }
                // Removes the other selected tiles, leaving only the origin as the placeholder for
                // the whole selection.
                movingGroupItems.RemoveAll(tvm => movingTiles.Contains(tvm.Tile) && tvm.Tile != movingOrigin);

                int unmovedPosition = movingGroupItems.FindIndex(tvm => tvm.Tile == movingOrigin);
                FSLogger.DebugC("unmovedPosition = %d1", unmovedPosition);

                // Example: group [A,B,C,D,E] with moving tiles [B,D] and moveShift 2. Removing D
                // gives [A,B,C,E], so unmovedPosition is 1 and movedPosition is 3, which is within
                // 0..3.
                movingItemInitialIndex = unmovedPosition;
                // if moveShift is changed to invalid value, set it to the fartest position 
                int movedPosition = unmovedPosition + moveShift;
                // Clamping example: with the same group and moveShift 5, movedPosition 6 becomes 3
                // and moveShift is rewritten to 2.
                if (movedPosition < 0)
                {
                    movedPosition = 0;
                }
                if (movedPosition >= movingGroupItems.Count)
                {
                    movedPosition = movingGroupItems.Count - 1;
                }
                // Keeps moveShift equal to the clamped offset, so that GetMovingPosition and
                // FinishMoving use the index where the entry actually sits.
                moveShift = movedPosition - unmovedPosition;

                FSLogger.DebugC("movedPosition = %d1", movedPosition);
                // A multi-tile selection is shown as one combined entry; continuing the example,
                // [A,C,E] gains it at index 3, giving [A,C,E,(B,D)].
                TileViewModel movingTile = movingTiles.Count > 1 ?
                    new MultiTileViewModel(movingTiles) : new TileViewModel(movingOrigin);

                movingGroupItems.RemoveAt(unmovedPosition);
                movingGroupItems.Insert(movedPosition, movingTile);

                FSLogger.DebugC("movingGroupItems = %s1", TileUtils.Describe(movingGroupItems));
            }
            catch (Exception e)
            {
                // Any failure returns the lists as they stand, which may already be partly
                // rearranged.
                FSLogger.ErrorC("%s1, will cancel move mode", e?.Message);
                return (groups, items);
            }
        }
        else if (usingShowInterval)
        { // some page should show item not all, but gradually
            FSLogger.DebugC("%s1 Before = %s2", LogTag, TileUtils.Describe(items));
            // Example with cap 5 and groups of 3, 4 and 2 items: the groups keep 3, 2 and 0 items,
            // and totalCountVisible becomes 9 because it adds each group's size before trimming.
            int totalCountVisible = 0, endCount = maxItems;
            foreach (List<TileViewModel> groupItems in items)
            {
                var removedTileCount = Math.Max(0, groupItems.Count - endCount);
                endCount -= groupItems.Count - removedTileCount;
                totalCountVisible += groupItems.Count;
                if (removedTileCount > 0)
                {
                    groupItems.RemoveRange(groupItems.Count - removedTileCount, removedTileCount);
                }
            }
            totalVisibleItemCount = totalCountVisible;
            FSLogger.DebugC("%s1 total : %d1, %d2 : After = %s2", LogTag,
                totalVisibleItemCount, maxItems, TileUtils.Describe(items));
            return (groups, items);
        }
        else
        {
            return (groups, items);
        }

        // Reached only after a successful move placement.
        FSLogger.DebugC("returning:%s1", TileUtils.Describe(items));
        return (groups, items);

    }

    internal IReadOnlyList<IReadOnlyList<TileViewModel>> GetDataList(int groupIndex)
    {
        // Wraps the one group's live list; an index outside items throws.
        return new List<List<TileViewModel>>() { items[groupIndex] };
    }

    /// <summary>
    /// Apply move mode
    /// </summary>
    internal void AddMoveTile(Tile tile)
    {
        // The first tile added fixes the moving group and resets the shift. Later tiles from
        // another group are kept in movingTiles but dropped during regeneration, and a tile
        // already present is not added again.
        Position position = FindChildPosition(tile);
        if (position != null)
        {
            if (movingTiles.Count == 0)
            {
                moveShift = 0;
                movingGroupIndex = position.Group;
            }
            if (!movingTiles.Contains(tile))
            {
                movingTiles.Add(tile);
            }
            UpdateAndNotifyViewChange();

            // Logged after the view update so the reported index reflects any clamping of the
            // shift.
            var movingPos = GetMovingPosition(false);
            FSLogger.DebugC("movingGroupIndex=%d1 movingItemIndex=%d2",
                movingPos?.Group ?? -1, movingPos?.Item ?? -1);
        }
        else
        {
            FSLogger.ErrorC("Couldn't find movable tile %s1 in launcher: %s2",
                tile?.ID, TileUtils.Describe(items));
        }
    }

    internal bool IsExistMovingTile()
    {
        return movingTiles.Count > 0;
    }

    /// <summary>
    /// Searches group by group and then item by item, returning the first match, or null when the
    /// tile is absent.
    /// </summary>
    public override Position FindChildPosition(Tile tile)
    {
        for (int i = 0; i < items.Count; i++)
        {
            for (int j = 0; j < items[i].Count; j++)
            {
                if (items[i][j].Tile == tile)
                {
                    return new Position(i, j);
                }
            }
        }
        return null;
    }

    protected override void OnDataChanged()
    {
        base.OnDataChanged();
        // A move group still set while no tiles remain means the selection vanished from the data,
        // so listeners are told to cancel the move.
        if (movingTiles.Count == 0 && movingGroupIndex != -1)
        {
            FSLogger.DebugC("Moving tiles count became 0, cancelling move mode");
            Notify(new PageViewModelEventArgs(PageEventArgs.PageEventType.MoveCancel));
        }
    }

    void MoveTile(Tile parent, Tile prev, Tile curr)
    {
        refModel.MoveItem(parent, prev, curr);
    }

    /// <summary>
    /// Apply the changed items to model. (Compare, Update, add, remove)
    /// </summary>
    internal Position FinishMoving(int groupIndex, int itemIndex, MoveMode moveMode)
    {
        FSLogger.InfoC("Finishing RequestMove groupIndex=%d1 itemIndex=%d2 moveMode=%s1",
            groupIndex, itemIndex, FSLogger.GetEnumName(moveMode));

        // A group mismatch returns null and leaves the move state untouched.
        if (movingTiles.Count != 0 && groupIndex != movingGroupIndex)
        {
            FSLogger.Exception(new Exception(
                $"Inconsistency detected: movingGroup={movingGroupIndex}, but moved item appeared at group={groupIndex}"));
            return null;
        }

        if (movingGroupIndex == -1)
        {
            FSLogger.ErrorC("movingGroupIndex is already -1");
            return null;
        }

        List<TileViewModel> movingItems =
            new List<TileViewModel>(items[movingGroupIndex]);
        FSLogger.DebugC("Items = %s1", TileUtils.Describe(movingItems));

        if (movingTiles.Count > 0)
        {
            // Works on a copy with the placeholder removed, so itemIndex counts only the tiles
            // that stay. In the example, [A,C,E,(B,D)] loses index 3, giving [A,C,E].
            movingItems.RemoveAt(movingItemInitialIndex + moveShift);
        }

        Queue<Tile> movingTilesQueue = new Queue<Tile>(movingTiles);
        // The move state is cleared before the model is changed, so the view update afterwards
        // regenerates plain lists without the move placement.
        movingTiles.Clear();

        movingGroupIndex = -1;
        movingItemInitialIndex = -1;
        moveShift = 0;

        // Store before modification
        Tile lastMovingTile = movingTilesQueue.LastOrDefault();
        // A null previous tile is passed when the target is the first slot; with itemIndex 3 in
        // the example, the previous tile is E.
        Tile previousData = itemIndex == 0 ? null : movingItems[itemIndex - 1].Tile;
        FSLogger.DebugC("previousData = %s1", previousData?.ID);

        // Move tiles in launcher's model sequentially
        while (movingTilesQueue.Count > 0)
        {
            // Each tile is placed after the one placed before it, which keeps the selection order;
            // the example ends as A,C,E,B,D.
            Tile movingTile = movingTilesQueue.Dequeue();
            FSLogger.DebugC("FinishMoving item=%s1 previous=%s2",
                movingTile?.ID, previousData?.ID);

            var movingGroupList = GetGroupList();
            MoveTile(movingGroupList[groupIndex].Tile, previousData, movingTile);
            previousData = movingTile;          // move
        }

        UpdateAndNotifyViewChange();

        // Find moved last tile's updated position
        if (lastMovingTile != null)
        {
            Position movedTilePosition = FindChildPosition(lastMovingTile);
            if (movedTilePosition != null)
            {
                return movedTilePosition;
            }
            else
            {
                FSLogger.ErrorC("Movable item %s1 disappeared from launcher" +
                    " when move state is finished, items = %s2",
                    lastMovingTile.ID, TileUtils.Describe(items));
            }
        }

        // Return default focus position
        var position = GetMaxBoundPosition(groupIndex, itemIndex);
        if (position == null)
        {
            FSLogger.Exception(new Exception("Can't have empty position in launcher"));
        }
        else
        {
            FSLogger.ErrorC("No Moving Tile, Return default focus position: group=%d1 item=%d2",
                position.Group, position.Item);
        }
        return position;
    }

    internal Position GetMovingPosition(bool origin = false)
    {
        // With origin true this gives the entry's starting index; otherwise it gives the index
        // after the current shift. It returns null outside move mode.
        if (movingTiles.Any())
        {
            return new Position(movingGroupIndex,
                movingItemInitialIndex + (origin ? 0 : this.moveShift));
        }
        return null;
    }

    internal void ItemMoved(int groupIndex, int from, int to)
    {
        FSLogger.DebugC("ItemMoved in group %d1 from %d2 to %d3",
            groupIndex, from, to);
        // Steps in any group other than the moving one throw instead of corrupting the shift.
        if (movingGroupIndex != groupIndex)
        {
            throw new Exception(
                $"ItemMoved in group={groupIndex}, but not same as current moving group={movingGroupIndex}");
        }
        // The shift accumulates across steps; e.g. moving from 3 to 1 lowers it by 2, while the
        // live list is reordered to match.
        this.moveShift += to - from;
        TileViewModel itemMoved = this.items[groupIndex][from];
        this.items[groupIndex].RemoveAt(from);
        this.items[groupIndex].Insert(to, itemMoved);

        FSLogger.DebugC("moveShift = %d1, movingItemOriginalIndex = %d2 current group = %s1",
            this.moveShift, movingItemInitialIndex, TileUtils.Describe(items[groupIndex]));
    }

    /// <summary>
    /// Returns the next tile that should be focused based
    /// on the direction and id of the current tile.
    /// </summary>
    internal Tile GetNextTile(int currentGroupIndex, int currentItemIndex,
        out int nextGroupIndex, out int nextItemIndex, string direction)
    {
        nextGroupIndex = currentGroupIndex;
        // Steps within the row first; past either end it falls back to the last item of the
        // previous group or the first item of the next. An empty or missing neighbour group gives
        // -1, -1 and null.
        nextItemIndex = GetNextItemIndex(currentItemIndex, direction);
        if (0 <= nextItemIndex && nextItemIndex < this.items[currentGroupIndex].Count)
        {
            return this.items[nextGroupIndex][nextItemIndex].Tile;
        }
        else
        {
            if (nextItemIndex < 0)
            {
                if (currentGroupIndex > 0 &&
                    this.items[currentGroupIndex - 1].Count > 0)
                {
                    nextGroupIndex = currentGroupIndex - 1;
                    nextItemIndex = this.items[currentGroupIndex - 1].Count - 1;
                    return this.items[nextGroupIndex][nextItemIndex].Tile;
                }
            }
            else if (nextItemIndex == this.items[currentGroupIndex].Count)
            {
                // Both the group count and the item list of the next group are checked before
                // indexing into it.
                if (this.groups.Count > currentGroupIndex + 1 &&
                    this.items[currentGroupIndex + 1].Count > 0)
                {
                    nextGroupIndex = currentGroupIndex + 1;
                    nextItemIndex = 0;
                    return this.items[nextGroupIndex][nextItemIndex].Tile;
                }
            }

            nextGroupIndex = -1;
            nextItemIndex = -1;
            return null;
        }
    }

    public void Destroy()
    {
        // The moving tiles are dropped along with the base data and both lists, so no move state
        // outlives the layer.
        movingTiles.Clear();
        Clear();
        this.groups.Clear();
        this.items.Clear();
    }

    /*
     * if LanguageDirection is smh like arab, left and right should be reverse
     */
    internal int GetNextItemIndex(int itemIndex, string direction)
    {
        int increaseInterval = itemIndex;
        // Example: at item 2 in a left-to-right layout, "Left" gives 3; in a right-to-left layout
        // it gives 1. Any other direction string is treated as the opposite of "Left".
        if (SystemProperty.Instance.UIDirection == UIDirection.RTL)
        { //UIDirection.RTL means Arabic Language 
            increaseInterval += (direction == "Left" ? -1 : 1);
        }
        else
        {
            increaseInterval += (direction == "Left" ? 1 : -1);
        }
        return increaseInterval;
    }

    internal bool MoveableList()
    {
        // Moving stays allowed unless the root's UI extension JSON sets no_move_mode; a missing
        // extension, a parse failure or a missing key all count as allowed.
        bool noMoveMode = false;
        if (root?.CurrentElement?.UiExtensionObject != null)
        {
            JsonMap uixObj = new JsonMap();
            if (uixObj.Parse(root.CurrentElement.UiExtensionObject))
            {
                noMoveMode = uixObj.GetValueBool(uixObj.GetNode("no_move_mode")).GetValueOrDefault();
            }
            uixObj.Dispose();
        }
        return !noMoveMode;
    }

    internal void SetReturnFocus(Action returnFocus)
    {
    }

    internal void InvokeReturnFocus()
    {
        ReturnFocus?.Invoke();
    }

    public Position GetFocusPosition(SetFocusType focusType)
    {
        FSLogger.DebugC("Finding checked %s1 focus item",
            FSLogger.GetEnumName(focusType));

        // InitFocus looks for a DefaultFocus item, FirstItem for the first focusable one, and
        // LastItem takes the final slot; any other type falls back to (0,0).
        switch (focusType)
        {
            case SetFocusType.InitFocus:
                return GetFirstFocusPosition(true);
            case SetFocusType.FirstItem:
                return GetFirstFocusPosition(false);
            case SetFocusType.LastItem:
                return GetLastFocusPosition();
            default:
                FSLogger.DebugC("Not found!");
                return new Position(0,0);
        }
    }

    public Position GetLastFocusPosition()
    {
        FSLogger.DebugC("Finding checked last focus item");

        if (items.Count > 0)
        {
            // When the last group is empty, the item index here is -1.
            return new Position(items.Count - 1, items[items.Count - 1].Count-1);
        }
        // Return default position(0,0)
        return new Position(0,0);
    }

    public Position GetFirstFocusPosition(bool defaultFocus)
    {
        FSLogger.DebugC("Finding checked First(default : %s1) focus item",
            defaultFocus ? "T" : "F");

        // Scans in group-then-item order and returns the first match. If nothing matches, it falls
        // back to (0,0) even when that slot does not exist.
        for (int i = 0; i < items.Count; i++)
        {
            for (int j = 0; j < items[i].Count; j++)
            {
                if (defaultFocus == true && items[i][j]?.CurrentElement?.DefaultFocus == true)
                {
                    FSLogger.InfoC("Found default focus item at group=%d1 item=%d2",
                            i, j);
                    return new Position(i, j);
                }
                
                if (defaultFocus == false && items[i][j]?.CurrentElement?.TileFocusable == true)
                {
                    FSLogger.InfoC("Found First focus item at group=%d1 item=%d2",
                            i, j);
                    return new Position(i, j);
                }
            }
        }
        
        FSLogger.DebugC("Not found!");
        // Return default position(0,0)
        return new Position(0,0);
    }
}
