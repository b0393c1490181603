/*
 * FSNList is a horizontal NList that keeps an optional FSNListBridge and binds or unbinds it on
 * request. It restores focus to a remembered or fallback position and toggles layout flags on the
 * bridge's ListInfo. It also owns an NListVisibilityTracker. List events and focus changes start a
 * 300 ms one-shot timer in the tracker; on the tick, the tracker rebuilds the set of on-screen
 * tiles, compares it with the previous set by Tile reference, and raises events. FSNList turns
 * those events into show/hide, resource and dummy-resource calls on tile views.
 * CreateListVisibilityTracker must run before NotifyVisibilityChange or NotifyDataChanged, because
 * both call the tracker without a null check.
 */
using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.Application;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.FLUX.Component.Extension;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.ViewPlugin.Page
{
    /// <summary>
    /// List subclass that forwards tracker events to its loaded TileView items and keeps the last
    /// requested focus position for restoring focus.
    /// </summary>
    public class FSNList : NList
    {
        /// <summary>Whether the list lays itself out again on changes (kept; the layer view sets it).</summary>
        public bool NeedUpdateLayout { get; set; } = true;

        /// <summary>
        /// Only stores the bridge; it is bound later by ControlBridge(true), which TrySetFocus
        /// calls. A null bridge means ControlBridge(true) never binds.
        /// </summary>
        public FSNList(FSNListBridge bridge = null, LoopMode loopMode = LoopMode.OFF) : base(loopMode, "P_NListH_01")
        {
            this.bridge = bridge;
        }
        /// <summary>
        /// Hides the base Tag; in this class it is only used as a prefix in log lines.
        /// </summary>
        public new string Tag { get; set; } = null;
        /// <summary>
        /// Written by TrySetFocus and by every FindFocusIndex probe, so after a failed TrySetFocus
        /// both fields hold (0,0), the last probed position.
        /// </summary>
        private int lastFocusGroupIndex = 0;
        private int lastFocusItemIndex = 0;
        /// <summary>
        /// Public flag set from outside; TileVisibilityChanged and UpdateDummyResource read it to
        /// decide whether dummy resources are refreshed.
        /// </summary>
        public bool Focused = false;
        /// <summary>
        /// Guards ControlBridge so BindBridge and UnbindBridge each run once per state change.
        /// </summary>
        public bool BindingBridge { get; protected set; } = false;

        private FSNListBridge bridge = null;
        /// <summary>
        /// Stays null until CreateListVisibilityTracker runs, and returns to null after
        /// DestroyListVisibilityTracker.
        /// </summary>
        protected NListVisibilityTracker listVisibilityTracker = null;
        public bool NoUpdateDummyResource = false;

        /// <summary>
        /// Calling it twice does nothing the second time, so handlers are never subscribed twice.
        /// </summary>
        public void CreateListVisibilityTracker()
        {
            if (listVisibilityTracker == null)
            {
                listVisibilityTracker = new NListVisibilityTracker(this);
                listVisibilityTracker.ItemVisibilityChanged += TileVisibilityChanged;
                listVisibilityTracker.ItemEntirelyVisibilityChanged += TileEntirelyVisibilityChanged;
            }
        }

        /// <summary>
        /// Forces an immediate hidden check before it unsubscribes. If the tracker last saw the
        /// list as visible, every tracked tile gets a final hide event, and entirely visible ones
        /// get InvokeHide.
        /// </summary>
        public void DestroyListVisibilityTracker()
        {
            if (listVisibilityTracker != null)
            {
                listVisibilityTracker.SetListVisibilityWithoutTimer(false);
                listVisibilityTracker.ItemVisibilityChanged -= TileVisibilityChanged;
                listVisibilityTracker.ItemEntirelyVisibilityChanged -= TileEntirelyVisibilityChanged;
                listVisibilityTracker.Dispose();
                listVisibilityTracker = null;
            }
        }

        /// <summary>
        /// Runs the comparison at once, without the timer. Passing the value the tracker already
        /// holds does nothing.
        /// </summary>
        public void NotifyVisibilityChange(bool isVisible)
        {
            FSLogger.DebugC($"NotifyVisibilityChange = {(isVisible ? "T" : "F")}");
            listVisibilityTracker.SetListVisibilityWithoutTimer(isVisible);
        }

        /// <summary>
        /// Returns true only when the bind state actually changed. Binding needs a non-null bridge
        /// and an unbound state, and unbinding needs a bound state, so repeated calls with the same
        /// argument return false.
        /// </summary>
        public bool ControlBridge(bool binding)
        {
            if (binding)
            {
                if (bridge != null && BindingBridge == false)
                {
                    BindingBridge = true;
                    BindBridge(bridge);
                    FSLogger.InfoC($"BindBridge [{(binding ? "bind" : "unbind")}]");
                    return true;
                }
            }
            else
            {
                if (BindingBridge == true)
                {
                    {
                        BindingBridge = false;
                        UnbindBridge();
                        FSLogger.InfoC($"BindBridge [{(binding ? "bind" : "unbind")}]");
                        return true;
                    }
                }
            }

            return false;
        }

        private void OnHideItemView()
        {
        }

        /// <summary>
        /// A false argument skips the update. Otherwise the tracker only schedules a delayed check,
        /// so visibility events arrive up to one timer interval later.
        /// </summary>
        public void NotifyDataChanged(bool isVisible = true)
        {
            if (isVisible == false) return;
            listVisibilityTracker.NotifyDataChanged();
        }

        /// <summary>
        /// Writes straight into bridge.ListInfo, so the bridge passed to the constructor must be
        /// non-null.
        /// </summary>
        public void SetInitFocus(int groupIndex, int itemIndex)
        {
            bridge.ListInfo.InitGroupIndex = groupIndex;
            bridge.ListInfo.InitItemIndex = itemIndex;
        }


        /// <summary>
        /// Binds the bridge first, then searches for a usable position with FindFocusIndex and
        /// moves both list focus and FocusManager focus there. preFocusPositionX and closest are
        /// not read.
        /// </summary>
        public bool TrySetFocus(int groupIndex, int itemIndex, int preFocusPositionX, bool closest)
        {
            ControlBridge(true);
            lastFocusGroupIndex = groupIndex;
            lastFocusItemIndex = itemIndex;
            // The tile ID of the last focused tile is FindFocusIndex's second fallback when the
            // stored indexes no longer point at a focusable view.
            var currentLastFocusedItemTileId = bridge?.GetLastFocusedTileID();
            FSLogger.DebugC(
                $"lastFocusGroupIndex: {lastFocusGroupIndex}, lastFocusItemIndex: {lastFocusItemIndex}, lastFocusItileID: {currentLastFocusedItemTileId}");

            if (FindFocusIndex(lastFocusGroupIndex, lastFocusItemIndex, currentLastFocusedItemTileId) == false)
            {
                FSLogger.InfoC($"{Tag}.can't SetFocus. lastPosition : ({lastFocusGroupIndex},{lastFocusItemIndex})");
                return false;
            }

            FSLogger.InfoC($"{Tag}.SetFocus. lastPosition : ({lastFocusGroupIndex},{lastFocusItemIndex})");
            SetFocusTo(lastFocusGroupIndex, lastFocusItemIndex);
            FocusManager.Instance.SetCurrentFocusView(this);
            return true;
        }

        /// <summary>
        /// Does nothing without a bridge or ListInfo, and writes only when the value differs.
        /// </summary>
        public void ListInfoNeedUpdate(bool enable)
        {
            if (bridge?.ListInfo == null) return;
            if (bridge.ListInfo.NeedUpdate != enable) bridge.ListInfo.NeedUpdate = enable;
        }

        /// <summary>
        /// A real change also sets NeedUpdate, so the list picks up the new setting on its next
        /// update.
        /// </summary>
        public void ListInfoPushBackEnabled(bool enable)
        {
            if (bridge?.ListInfo == null) return;
            if (bridge.ListInfo.PushBackEnabled != enable)
            {
                FSLogger.InfoC($"PushBackEnabled[{(enable ? "T" : "F")}]");
                bridge.ListInfo.PushBackEnabled = enable;
                bridge.ListInfo.NeedUpdate = true;
            }
        }

        public void ListInfoLocalRecycler(bool enable)
        {
            if (bridge?.ListInfo == null) return;
            if (bridge.ListInfo.UseLocalRecycler != enable)
            {
                FSLogger.InfoC($"UseLocalRecycler[{(enable ? "T" : "F")}]");
                bridge.ListInfo.UseLocalRecycler = enable;
                // The recycler cache holds 5 items when enabled and is reset to 0 when disabled.
                bridge.ListInfo.LocalRecyclerCacheSize = enable ? 5 : 0;
                bridge.ListInfo.NeedUpdate = true;
            }
        }

        /// <summary>
        /// 리스트 정보를 업데이트이 필요함
        /// </summary>
        /// <returns></returns>
        public bool GetListInfoNeedUpdate() => bridge?.ListInfo != null ? bridge.ListInfo.NeedUpdate : false;

        /// <summary>
        /// 리스트의 중앙 고정 여부
        /// </summary>
        /// <param name="enable"></param>
        public void ListInfoFixedFocus(bool enable)
        {
            // Same change-only pattern as the other ListInfo setters; a real change also marks
            // NeedUpdate.
            if (bridge?.ListInfo == null) return;
            if (bridge.ListInfo.FixedFocus != enable)
            {
                FSLogger.InfoC($"FixedFocus[{(enable ? "T" : "F")}]");
                bridge.ListInfo.FixedFocus = enable;
                bridge.ListInfo.NeedUpdate = true;
            }
        }

        /// <summary>
        /// Handles the partial-or-full visibility event for one tile, and only when a TileView is
        /// loaded at that position.
        /// </summary>
        private void TileVisibilityChanged(Tile tile, int groupIndex, int itemIndex, bool tileVisible)
        {
            if (GetLoadedItemView(groupIndex, itemIndex) is TileView tileView)
            {
                if (tile == null) return;
                var item = (GetBridge() as FSNListBridge)?.GetDataItem(groupIndex, itemIndex);
                // Skips dummy tiles and stale snapshot tiles that are no longer the data item's
                // current Tile. Only the live tile drives the view's visibility state and
                // dummy-resource refresh.
                if ((tile.Dummy == false) && (tile == item?.Tile))
                {
                    tileView.EntirelyVisibilityChanged(tileVisible);
                    if (tileView is TileViewWrapper wrapper)
                    {
                        // Dummy resources are cleared when the list has focus or the tile has just
                        // become visible, so a hidden tile in an unfocused list keeps its state.
                        if (Focused || tileVisible)
                        {
                            wrapper.UpdateDummyResource(false);
                        }
                    } 
                }

                // Runs for any visible event, even when the tile did not match; item may be null
                // here if the bridge is not an FSNListBridge.
                if (tileVisible)
                    (tileView as ViewPluginWrapper)?.CheckResource(item);
            }
        }

        /// <summary>
        /// Maps the entirely-visible flag onto the tile's own show and hide callbacks; a null tile
        /// is only logged.
        /// </summary>
        private void TileEntirelyVisibilityChanged(Tile tile, int groupIndex, int itemIndex, bool tileVisible)
        {
            if (tileVisible)
            {
                FSLogger.DebugC($"{Tag}.Tile.Show: d:{(tile?.Dummy == true ? "T" : "F")} id:{tile?.ID} ({tile?.CurrentElement?.Title})");
                tile?.InvokeShow();
            }
            else
            {
                FSLogger.DebugC($"{Tag}.Tile.Hide: d:{(tile?.Dummy == true ? "T" : "F")} id:{tile?.ID} ({tile?.CurrentElement?.Title})");
                tile?.InvokeHide();
            }
        }
        //Update thumbnail/video on dummy ondemand carousel and onnow
        //if focused.
        //param useNulledResource : remove thumbnail/video on tile
        public void UpdateDummyResource(bool useNulledResource)
        {
            // With focus or a false argument, only the visible range is refreshed with real
            // resources. Otherwise every item the bridge reports is switched to dummy resources.
            using (new CheckTime("UpdateResource"))
            {
                if (Focused || !useNulledResource)
                {
                    FSLogger.InfoC($"BindingBridge {BindingBridge}");
                    GetFirstVisibleItemIndex(out var fg, out var fi);
                    GetLastVisibleItemIndex(out var lg, out var li);
                    // Any index of -1 means the list has no visible range yet, so nothing is
                    // refreshed.
                    if (fg == -1 || fi == -1 || lg == -1 || li == -1)
                    {
                        FSLogger.ErrorC($"fG:{fg},fI:{fi},lG:{lg},lI:{li}");
                        return;
                    }

                    for (var g = fg; g <= lg; g++)
                    {
                        // Middle groups are walked from their first item to their last. For
                        // example, first (0,3), last (1,2), and six items in group 0 give items
                        // 3..5 of group 0 and 0..2 of group 1.
                        int si = (g == fg) ? fi : 0;
                        int ei = (g == lg) ? li : (bridge.GetItemCount(g) - 1);
                        for (var i = si; i <= ei; i++)
                        {
                            if (GetLoadedItemView(g, i) is TileViewWrapper item)
                            {
                                item.UpdateDummyResource(false);
                            }
                        }
                    }
                }
                else
                {
                    // Walks every group and item the bridge reports. Positions whose view is not
                    // loaded fail the type test and are skipped.
                    for (var g = 0; g < bridge.GetGroupCount(); g++)
                        for (var i = 0; i < bridge.GetItemCount(g); i++)
                        {
                            if (GetLoadedItemView(g, i) is TileView item)
                            {
                                if (item is TileViewWrapper wrapper)
                                {
                                    wrapper.UpdateDummyResource(dummyResource: true);
                                }
                            }
                        }
                }
            }
        }

        /// <summary>
        /// Returns the position last stored by TrySetFocus or its fallback probes, not the list's
        /// live focus.
        /// </summary>
        public void GetCurrentLastFocusIndex(out int groupIndex, out int itemIndex)
        {
            groupIndex = lastFocusGroupIndex;
            itemIndex = lastFocusItemIndex;
        }

        /// <summary>
        /// Tries, in order: the requested position if its loaded plugin view reports focusable; the
        /// position of the remembered tile ID; the requested position again, now accepting a
        /// position with no loaded plugin view; and finally (0,0) on the same terms.
        /// </summary>
        private bool FindFocusIndex(int local_lastFocusGroupIndex, int local_lastFocusItemIndex,
       string lastFocusItemTileID)
        {
            if (CheckFocusableItem(local_lastFocusGroupIndex, local_lastFocusItemIndex, false))
                return true;

            // On success the bridge's indexes replace the stored position, so TrySetFocus focuses
            // where the tile now is.
            if (bridge != null && bridge.FindIndexFromTileID(lastFocusItemTileID, out var groupIndex, out var itemIndex))
            {
                lastFocusGroupIndex = groupIndex;
                lastFocusItemIndex = itemIndex;
                return true;
            }

            // Differs from the first probe only when no ViewPluginWrapper is loaded there; a
            // loaded but unfocusable plugin view still yields false.
            if (CheckFocusableItem(local_lastFocusGroupIndex, local_lastFocusItemIndex, true))
                return true;
            return CheckFocusableItem(0, 0, true);
        }

        /// <summary>
        /// Stores the position before testing it, so a failed probe still leaves its indexes in the
        /// last-focus fields.
        /// </summary>
        private bool CheckFocusableItem(int groupIndex, int itemIndex, bool returnValue)
        {
            lastFocusGroupIndex = groupIndex;
            lastFocusItemIndex = itemIndex;
            return GetFocusable(groupIndex, itemIndex, returnValue);
        }
        /// <summary>
        /// returnValue is the answer for positions without a loaded ViewPluginWrapper; loaded
        /// plugin views answer for themselves.
        /// </summary>
        private bool GetFocusable(int groupIndex, int itemIndex, bool returnValue)
        {
            if (GetLoadedItemView(groupIndex, itemIndex) is ViewPluginWrapper vp)
            {
                FSLogger.InfoC($"vp.GetFocusable() - [{(vp.GetFocusable() ? "T" : "F")}]");
                return vp.GetFocusable();
            }
            else
            {
                return returnValue;
            }
        }

        /// <summary>
        /// Focused Item Position 값을 받아옴
        /// </summary>
        /// <param name="groupIndex"></param>
        /// <param name="itemIndex"></param>
        public int GetFocusedItemPositionX(int groupIndex, int itemIndex)
        {
            // Always returns 0; the parameters are not read.
            try
            {
                return 0;
            }
            catch (Exception e)
            {
                FSLogger.Error(e);
                return 0;
            }
        }
        /// <summary>
        /// Widens only the two video preview tile types, and only when their unit width is below
        /// the focused width for the current orientation.
        /// </summary>
        public void SetMorphingWidth()
        {
            GetFocusedItemIndex(out var groupIndex, out var itemIndex);
            if (GetLoadedItemView(groupIndex, itemIndex) is TileView tileView)
            {
                if (tileView.TileType == "HomeVideoPreview"
                    || tileView.TileType == "HomeVideoRecentPreview")
                {
                    FSLogger.InfoC($"view - [{tileView.UnitSizeWidth}]x[{tileView.UnitSizeHeight}], focusedwidth - [{GetFocusedWidth()}]");
                    if (tileView.UnitSizeWidth < GetFocusedWidth())
                    {
                        PlayMorphing(GetFocusedWidth(), tileView.UnitSizeHeight);
                    }
                }
            }
        }
        /// <summary>
        /// Picks the portrait or landscape tile width from VPGUIConfig according to
        /// CurrentState.PortraitMode.
        /// </summary>
        private int GetFocusedWidth()
        {
            return Tizen.TV.Service.ViewPlugin.Page.CurrentState.PortraitMode ? VPGUIConfig.DEFAULT_ONNOW_TILE_WIDTH_PORTRAIT : VPGUIConfig.DEFAULT_ONNOW_TILE_WIDTH;
        }
    }

    /// <summary>
    /// Keeps a snapshot of the tiles behind the list's visible items and diffs each new snapshot
    /// against the previous one. It reports tiles that appear or disappear and tiles that gain or
    /// lose full visibility.
    /// </summary>
    public class NListVisibilityTracker : IDisposable
    {
        /// <summary>
        /// 보이는 아이템의 타일이 변경 되었거나, infinity scroll 로 들어간 타일의 경우에 발생
        /// </summary>
        public event Action<Tile, int, int, bool> ItemVisibilityChanged;

        /// <summary>
        /// 전체 타일 Layout중 부분만 타일이 보이는 경우에도 발생, 리스트의 InfinityScroll 등에 의한 Disappear 타일은 포함되지 않음.
        /// </summary>
        public event Action<Tile, int, int, bool> ItemEntirelyVisibilityChanged;

        /// <summary>
        /// item 1개가 상대적으로 다른 item 의 영역 침범시 true 
        /// (DownButton) enlargeUp이나 right에 해당
        /// </summary>
        public class EntirelyVisibleTiles
        {
            /// <summary>
            /// Identity key for the diff: entries are matched by Tile reference, not by index.
            /// </summary>
            public Tile VisibleTiles { get; set; } = null;
            public int Groupindex { get; set; } = -1;
            public int Itemindex { get; set; } = -1;
            /// <summary>
            /// True for items inside the completely visible range, false for the partly visible
            /// first or last item.
            /// </summary>
            public bool IsEntirely { get; set; } = true;
        }

        private readonly NList list;
        private readonly Timer updateTimer;
        /// <summary>
        /// Starts false, so nothing is reported until SetListVisibility or
        /// SetListVisibilityWithoutTimer turns it on.
        /// </summary>
        private bool listVisible = false;
        private List<EntirelyVisibleTiles> visibleTiles = new List<EntirelyVisibleTiles>();
        /// <summary>
        /// Reentrancy guard; a check started from inside an event handler of a running check is
        /// logged and dropped.
        /// </summary>
        private bool onCheckingVisibility = false;

        public NListVisibilityTracker(NList list)
        {
            this.list = list;

            list.FocusGained += OnListFocusChanged;
            list.FocusLost += OnListFocusChanged;
            list.ListEvent += OnListEvent;

            // The timer is created with a 300 ms interval but not started;
            // CheckVisibilityChangeDelayed starts it on demand.
            updateTimer = new Timer(300);
            updateTimer.Tick += UpdateTimerOnTick;
        }

        /// <summary>
        /// Stops the timer and unhooks the list, but raises no events; FSNList hides the tracker
        /// before disposing it so tiles still get hide notifications.
        /// </summary>
        public void Dispose()
        {
            updateTimer.Stop();
            updateTimer.Tick -= UpdateTimerOnTick;
            updateTimer.Dispose();

            visibleTiles.Clear();
            list.FocusGained -= OnListFocusChanged;
            list.FocusLost -= OnListFocusChanged;
            list.ListEvent -= OnListEvent;
        }

        /// <summary>
        /// Returns the live list. The next check replaces it and clears this instance, so a caller
        /// holding it will see it emptied.
        /// </summary>
        public List<EntirelyVisibleTiles> GetVisibleTiles()
        {
            return visibleTiles;
        }

        public void NotifyDataChanged()
        {
            CheckVisibilityChangeDelayed();
        }

        //-------------------------------
        // Events
        //-------------------------------
        private bool UpdateTimerOnTick(object source, Timer.TickEventArgs tickEventArgs)
        {
            CheckVisibilityChange();
            // must be false
            return false;
        }

        private void OnListEvent(object sender, NList.ListEventArgs listEventArgs)
        {
            // Only list event types ordered at or before ItemVisibilityChanged schedule a check;
            // later enum values are ignored.
            if (listEventArgs.EventType > NList.ListEventType.ItemVisibilityChanged)
                return;

            CheckVisibilityChangeDelayed();
        }

        private void OnListFocusChanged(object sender, EventArgs eventArgs)
        {
            CheckVisibilityChangeDelayed();
        }

        //-------------------------------
        // Public Function
        //-------------------------------
        public void SetListVisibility(bool newVisible)
        {
            var oldVisible = listVisible;
            listVisible = newVisible;

            if (oldVisible != newVisible)
            {
                CheckVisibilityChangeDelayed();
            }
        }

        /// <summary>
        /// Timer Stop && 바로 체크
        /// </summary>
        /// <param name="newVisible"></param>
        public void SetListVisibilityWithoutTimer(bool newVisible)
        {
            var oldVisible = listVisible;
            listVisible = newVisible;

            if (oldVisible != newVisible)
            {
                if (updateTimer.IsRunning())
                {
                    updateTimer.Stop();
                }

                CheckVisibilityChange();
            }
        }

        //-------------------------------
        // Private Function
        //-------------------------------
        private void CheckVisibilityChangeDelayed()
        {
            // Repeated triggers while the timer runs merge into the one pending tick.
            if (!updateTimer.IsRunning())
            {
                updateTimer.Start();
            }
        }

        private void CheckVisibilityChange()
        {
            if (onCheckingVisibility)
            {
                FSLogger.ErrorC("onCheckingVisibility");
                return;
            }

            onCheckingVisibility = true;

            // The previous snapshot is kept so it can be diffed against the new one and cleared
            // afterwards.
            var oldVisibleTiles = visibleTiles;
            #region CheckTime
            using (new CheckTime($"CheckVisibilityChange {list.Name}"))
            #endregion
            {
                // A hidden list yields an empty snapshot, so every previously tracked tile is
                // reported as gone.
                visibleTiles = listVisible ? GetGenerateVisibleTiles() : new List<EntirelyVisibleTiles>();
            }

            var foundTile = false;
            // 전체 안의 리스트 비교
            foreach (var visibleTile in visibleTiles)
            {
                foundTile = false;

                // 비교하려는 리스트 비교
                foreach (var oldVisibleTile in oldVisibleTiles)
                {
                    // 일치하면 Skip
                    if (visibleTile.VisibleTiles == oldVisibleTile.VisibleTiles)
                    {
                        foundTile = true;
                        if (visibleTile.IsEntirely && visibleTile.IsEntirely != oldVisibleTile.IsEntirely)
                        {
                            ItemEntirelyVisibilityChanged?.Invoke(visibleTile.VisibleTiles, visibleTile.Groupindex,
                                visibleTile.Itemindex, true);
                        }

                        break;
                    }
                }

                // oldVisibleTiles 안에 없으면
                if (!foundTile)
                {
                    if (visibleTile.IsEntirely)
                    {
                        ItemEntirelyVisibilityChanged?.Invoke(visibleTile.VisibleTiles, visibleTile.Groupindex,
                            visibleTile.Itemindex, true);
                    }

                    ItemVisibilityChanged?.Invoke(visibleTile.VisibleTiles, visibleTile.Groupindex, visibleTile.Itemindex,
                        true);
                }
            }

            // 비교하려는 리스트 다시 비교
            foreach (var oldVisibleTile in oldVisibleTiles)
            {
                foundTile = false;

                // 전체 안의 리스트 비교
                foreach (var visibleTile in visibleTiles)
                {
                    // 일치하면 Skip
                    if (visibleTile.VisibleTiles == oldVisibleTile.VisibleTiles)
                    {
                        foundTile = true;
                        if (oldVisibleTile.IsEntirely && visibleTile.IsEntirely != oldVisibleTile.IsEntirely)
                        {
                            ItemEntirelyVisibilityChanged?.Invoke(oldVisibleTile.VisibleTiles, oldVisibleTile.Groupindex,
                                oldVisibleTile.Itemindex, false);
                        }

                        break;
                    }
                }

                // VisibleTiles에 타일이 없을경우
                if (!foundTile)
                {
                    if (oldVisibleTile.IsEntirely)
                    {
                        ItemEntirelyVisibilityChanged?.Invoke(oldVisibleTile.VisibleTiles, oldVisibleTile.Groupindex,
                            oldVisibleTile.Itemindex, false);
                    }

                    ItemVisibilityChanged?.Invoke(oldVisibleTile.VisibleTiles, oldVisibleTile.Groupindex,
                        oldVisibleTile.Itemindex, false);
                }
            }

            // Clears the old snapshot only after both passes have read it.
            oldVisibleTiles.Clear();
            onCheckingVisibility = false;
        }

        /// <summary>
        /// Adds one entry per tile of the item's TileViewModel, all sharing the item's indexes.
        /// Items that are not TileViewModels, or a bridge that is not an FSNListBridge, add
        /// nothing.
        /// </summary>
        private void AddTiles(List<EntirelyVisibleTiles> visibleList, NList list, int groupIndex, int itemIndex,
            bool isEntirely)
        {
            {
                var item = (list.GetBridge() as FSNListBridge)?.GetDataItem(groupIndex, itemIndex);

                List<Tile> tileList = null;
                if (item is TileViewModel tileViewModel)
                {
                    tileList = tileViewModel.GetTiles();
                }

                if (tileList != null)
                {
                    foreach (var tile in tileList)
                    {
                        var visibleTiles = new EntirelyVisibleTiles
                        {
                            VisibleTiles = tile, Groupindex = groupIndex, Itemindex = itemIndex,
                            IsEntirely = isEntirely
                        };
                        visibleList.Add(visibleTiles);
                    }
                }
            }
        }

        private void GenerateVisibleTileList(List<EntirelyVisibleTiles> visibleList, NList list)
        {
            var bridge = list.GetBridge();
            if (bridge == null)
            {
                return;
            }

            list.GetFirstVisibleItemIndex(out var fg, out var fi);
            list.GetLastVisibleItemIndex(out var lg, out var li);
            list.GetFirstCompleteVisibleItemIndex(out var fcg, out var fci);
            list.GetLastCompleteVisibleItemIndex(out var lcg, out var lci);

            // If any boundary is -1, for example when no item is completely visible, the snapshot
            // stays empty and the diff reports every old tile as hidden.
            if (fg == -1 || fi == -1 || lg == -1 || li == -1 || fcg == -1 || fci == -1 || lcg == -1 || lci == -1)
            {
                FSLogger.Error($"fG:{fg},fI:{fi},lG:{lg},lI:{li},fCG:{fcg},fCI:{fci},lCG:{lcg},lCI:{lci}");
                return;
            }

            // The first and last visible items are added as partial only when they differ from the
            // complete boundaries. For example, first visible (0,2) and first complete (0,3) add
            // item 2 as partial.
            if (fg != fcg || fi != fci)
                AddTiles(visibleList, list, fg, fi, false);
            if (lg != lcg || li != lci)
                AddTiles(visibleList, list, lg, li, false);
            // Every item from the first to the last completely visible position is added as
            // entire. In the example above with last complete (0,7), items 3..7 of group 0 are
            // added.
            for (var g = fcg; g <= lcg; g++)
            {
                var si = (g == fcg) ? fci : 0;
                var ei = (g == lcg) ? lci : (bridge.GetItemCount(g) - 1);
                for (var i = si; i <= ei; i++)
                    AddTiles(visibleList, list, g, i, true);
            }
        }

        private List<EntirelyVisibleTiles> GetGenerateVisibleTiles()
        {
            var visibleList = new List<EntirelyVisibleTiles>();
            GenerateVisibleTileList(visibleList, list);
            return visibleList;
        }
    }
}
