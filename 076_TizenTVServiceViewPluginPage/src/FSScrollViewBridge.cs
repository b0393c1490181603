/*
 * Adapts a MultiViewModel's grouped tile list to a FLUX scroll list. It creates LayerViewWrapper
 * item views, binds and unbinds tile data on them, and answers the list's per-item questions about
 * type, size, scroll type, offsets, focusability and visibility flags. For the first items bound,
 * it counts registered and completed "last item bind" callbacks. When they match, it raises
 * DPI06Finished; a fallback timer raises the same event if they never do. TabFocusChanged switches
 * which group is shown as active. Destroy detaches and disposes both timers.
 */
using System;
using Tizen.NUI.Components;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.ViewPlugin.Common;
using Tizen.TV.Service.ViewPlugin.Page;
using Tizen.TV.Service.ViewPlugin;
using Tizen.TV.UIFW.UIConfig;
using Tizen.TV.Broadcast.TVService;

using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component.Extension;

namespace Tizen.TV.Service.ViewPlugin.Page
{
    public class FSScrollViewBridge : ScrollViewBridge<TileViewModel, LayerViewWrapper>
    {
        private readonly MultiViewModel vm;
        /// <summary>
        /// Static counter shared by every instance, raised on each bind and lowered on each unbind;
        /// it is used only in log lines.
        /// </summary>
        private static int count = 0;
        /// <summary>
        /// Scratch style object reused by the layout queries: each query calls Update with the
        /// item's tile and then reads fields. If the item is null, the previous tile's values are
        /// returned.
        /// </summary>
        private LayerViewStyleData dummyData = new LayerViewStyleData();
        internal event Action OnFinishedBindData;
        //[frist boot][remote control]when Launch's removed
        private int currentTabGroup = 1;
        private readonly int FIXEDGROUP_USING_TAB = 0;

        //[DPI06]
        private Tizen.NUI.Timer onFinishedCallTimer = null;
        private Tizen.NUI.Timer dPI06FinishedTimer = null; //REF
        /// <summary>
        /// Number of binds still to be made in Request mode; it is lowered on every bind and can go
        /// below zero.
        /// </summary>
        private int requesetLastBindItemCallBackCount = 0; //REF
        /// <summary>
        /// Counts only binds whose RegisterLastBindItemCallback returned true;
        /// OnLastItemBindRequested compares it with the completed count.
        /// </summary>
        private int registerLastBindItemCallBackCount = 0; //REF
        private int completedLastBindItemCallBackCount = 0; //REF

        /// <summary>
        /// The base receives the data list once, so later changes to the view model's list are not
        /// seen here.
        /// </summary>
        public FSScrollViewBridge(MultiViewModel vm) : base(vm.GetDataList())
        {
            this.vm = vm;
            // Keeps one recycled view per type in the local cache.
            ListInfo.LocalRecyclerCacheSize = 1;
            onFinishedCallTimer = new Tizen.NUI.Timer(100);
            onFinishedCallTimer.Tick += OnFinishedTimerTick;

            //[DPI06]
            dPI06FinishedTimer = new Tizen.NUI.Timer(10000);
            dPI06FinishedTimer.Tick += OnDPI06FinishedTimerTick;

            // Caps the request count at the items in groups 0 and 1. Example: DPI range 6 with 2
            // and 3 items there gives a total of 5, so 5 is used.
            requesetLastBindItemCallBackCount = vm.GetDPIRange();
            int totalCount = 0;
            for(int i = 0; i < GetGroupCount(); i++)
            {
                totalCount += GetItemCount(i);
                if(i == 1)
                {
                    break;
                }
            }

            FSLogger.InfoC("[DPI06]GetTotalCount[%d1], requesetLastBindItemCallBackCount[%d2]", totalCount, requesetLastBindItemCallBackCount);
            if(totalCount <= requesetLastBindItemCallBackCount)
            {
                requesetLastBindItemCallBackCount = totalCount;
            }

            registerLastBindItemCallBackCount = 0;
            completedLastBindItemCallBackCount = 0;
            // Armed at construction: if no callback completes within 10 seconds, its tick sends
            // DPI06Finished anyway.
            dPI06FinishedTimer.Start();
        }

        /// <summary>
        /// Returning false makes the timer one-shot, so OnFinishedBindData fires once, 100 ms after
        /// the bind that started the timer.
        /// </summary>
        private bool OnFinishedTimerTick(object source, Tizen.NUI.Timer.TickEventArgs e)
        {
            OnFinishedBindData?.Invoke();
            return false;
        }

        /// <summary>
        /// Fallback path that sends the same event as the completed-callback path, so listeners
        /// cannot tell the two apart.
        /// </summary>
        private bool OnDPI06FinishedTimerTick(object source, Tizen.NUI.Timer.TickEventArgs e)
        {
            FSLogger.InfoC("[DPI06] FinishedTimerTick"); //TC030 defense code.
            ScrollViewEventHandler.GetInstance().SendDataEvent(ScrollViewEvent.DPI06Finished, true);
            return false;
        }
        /// <summary>
        /// Handlers are removed before the timers are disposed so a pending tick cannot reach this
        /// object. Layout queries read dummyData, so after this they cannot be answered.
        /// </summary>
        public void Destroy()
        {
            if(onFinishedCallTimer != null)
            {
                onFinishedCallTimer.Tick -= OnFinishedTimerTick;
            }

            if(dPI06FinishedTimer != null) //REF
            {
                dPI06FinishedTimer.Tick -= OnDPI06FinishedTimerTick; //REF
            }

            EraseUtil.DisposeAndEraseTimer(ref onFinishedCallTimer);
            EraseUtil.DisposeAndEraseTimer(ref dPI06FinishedTimer); //REF

            dummyData = null;
        }

        /// <summary>
        /// Every type gets the same wrapper class; the type string is only logged. The wrapper is
        /// not focusable itself.
        /// </summary>
        protected override LayerViewWrapper CreateViewForType(string type)
        {
            using (new CheckTime("CreateView"))
            {
                LayerViewWrapper layerViewWrapper = new LayerViewWrapper();
                FSLogger.DebugC("CreateViewForType = %s1", type);
                layerViewWrapper.Focusable = false;
                return layerViewWrapper;
            }
        }

        /// <summary>
        /// Items without a tile fall back to the default layer type instead of asking
        /// LayerTypeManager.
        /// </summary>
        protected override string GetItemType(TileViewModel data)
        {
            if(data?.Tile == null) return VPGUIConfig.DEFAULT_LAYER_TYPE;
            return Singleton<LayerTypeManager>.GetInstance().GetLayerType(data.Tile);
        }

        public override string GetItemViewType(int groupIndex, int itemIndex)
        {
            string type = GetItemType(GetDataItem(groupIndex, itemIndex));
            FSLogger.DebugC("(%d1, %d2 => type: %s1)", groupIndex, itemIndex, type);
            return type;
        }

        /// <summary>
        /// Items at index 2 or lower (lite memory) or 100 or lower stay bound. Example: with lite
        /// memory, index 3 may be unbound.
        /// </summary>
        public override bool IsItemUnbindable(int groupIndex, int itemIndex)
        {
            return itemIndex > (VPGUIConfig.LITE_MEMORY_SUPPORT ? 2 : 100);
        }


        /// <summary>
        /// Clears WrapperSizeChanged so a recycled view stops forwarding size changes for its old
        /// tile.
        /// </summary>
        public override void OnUnbindItem(string itemViewType, Tizen.TV.FLUX.Component.ComponentBase itemView)
        {
            FSLogger.InfoC("UnBindData[%d1] %s1", --count, itemViewType);

            base.OnUnbindItem(itemViewType, itemView);
            if(itemView is LayerViewWrapper layerView)
            {
                layerView.UnBindData();
                layerView.WrapperSizeChanged = null;
            }
        }

        /// <summary>
        /// Nothing happens for null data or when the view model has no layer view model for the
        /// tile; the latter is only logged, and no counter or timer changes.
        /// </summary>
        protected override void BindData(LayerViewWrapper view, TileViewModel data, int groupIndex, int itemIndex)
        {
            FSLogger.InfoC("BindData[C%d2][G%d3I%d1]%s1", itemIndex, ++count, groupIndex, data?.Tile?.ID);

            if(view is LayerViewWrapper layerView && data != null)
            {
                vm.SetParentTile(data.Tile, groupIndex, itemIndex);
                var viewModel = vm.GetLayerViewModel(data.Tile);
                if(viewModel != null)
                {
                    if(SizeChanged != null)
                    {
                        layerView.WrapperSizeChanged = SizeChanged;
                    }
                    // Set on every bind, Request mode or not, so any wrapper's callback lands in
                    // OnLastItemBindRequested.
                    layerView.OnLastItemBindRequested = OnLastItemBindRequested; //[DPI06]
                    var isSync = false;
                    if(vm.UsingTab)
                    {
                        // With tabs, items below SYNC_RANGE_USING_TAB in any group bind
                        // synchronously, and so do all items of group 0. Example: a range of 3
                        // makes items 0–2 synchronous.
                        isSync = vm.SYNC_RANGE_USING_TAB > itemIndex || groupIndex == FIXEDGROUP_USING_TAB;
                    }
                    else
                    {
                        isSync = vm.GetSyncRange() > itemIndex;
                    }

                    // Only the first N binds, with N from the constructor, request the last-item
                    // callback. Binds can come in any order, so these are the first binds made,
                    // not necessarily items 0..N-1.
                    if(requesetLastBindItemCallBackCount > 0)
                    {
                        layerView.BindData(data, viewModel, isSync, LastItemBindRequestedMode.Request);
                        if(layerView.RegisterLastBindItemCallback() == true) //REF
                        {
                            registerLastBindItemCallBackCount++;
                        }
                    }
                    else
                    {
                        layerView.BindData(data, viewModel, isSync, LastItemBindRequestedMode.None);
                    }
                    requesetLastBindItemCallBackCount--;
                    layerView.OnDestroy = OnLayerViewDestroy;
                    // Starts only if idle; binds made while it runs do not push the tick back.
                    if(!onFinishedCallTimer.IsRunning())
                    {
                        onFinishedCallTimer.Start();
                    }
                }
                else
                {
                    FSLogger.ErrorC("ViewModel is null");
                }
            }
        }

        /// <summary>
        /// Each completion restarts the fallback timer with a 5-second interval. When the completed
        /// count equals the registered count, it waits for the layout resource task (5000 timeout),
        /// then stops the fallback and sends DPI06Finished.
        /// </summary>
        private void OnLastItemBindRequested(Tizen.TV.FLUX.Component.Extension.NList sender)
        {
            completedLastBindItemCallBackCount++; //REF
            FSLogger.DebugC("[DPI06] register [%d1] completed[%d2]",
                registerLastBindItemCallBackCount, completedLastBindItemCallBackCount);

            if(dPI06FinishedTimer != null)
            {
                dPI06FinishedTimer.Stop();
                dPI06FinishedTimer.Interval = 5000;
                dPI06FinishedTimer.Start();
            }

            // An equality test, so the wait is scheduled only on the completion that makes the two
            // counts equal.
            if(registerLastBindItemCallBackCount == completedLastBindItemCallBackCount)
            {
                FluxApplication.AddResourceTaskCompletedCallback((uint id) =>
                {
                    FSLogger.DebugC("[DPI06] AddResourceTaskCompletedCallback");
                    if(dPI06FinishedTimer?.IsRunning() ?? false)
                    {
                        dPI06FinishedTimer.Stop();
                    }
                    ScrollViewEventHandler.GetInstance().SendDataEvent(ScrollViewEvent.DPI06Finished, true);

                }, 5000, FluxApplication.ResourceTaskType.ResourceTaskLayout);

            }
        }

        /// <summary>
        /// Focus defaults to true when the item or its current element is missing.
        /// </summary>
        public override bool IsItemFocusable(int groupIndex, int itemIndex)
        {
            var data = GetDataItem(groupIndex, itemIndex);
            if(data != null)
            {
                return data.CurrentElement?.TileFocusable ?? true;
            }
            return true;
        }

        private void OnLayerViewDestroy(Tile tile)
        {
            vm.RemovePageViewModel(tile);
        }

        /// <summary>
        /// Width is always the default content width. Height is LayerHeight plus BottomPadding from
        /// the tile's style.
        /// </summary>
        public override UnitSize ExpectedItemUnitSize(int groupIndex, int itemIndex)
        {
            var data = GetDataItem(groupIndex, itemIndex);
            if(data != null)
            {
                dummyData.Update(data.Tile);
            }

            return new UnitSize(VPGUIConfig.DEFAULT_CONTENT_VIEW_UNITSIZE.Width, dummyData.LayerHeight + dummyData.BottomPadding);
        }

        /// <summary>
        /// Maps the style's scroll type string. Unknown or empty values use Intelligent when the
        /// remote key check is true, otherwise Center.
        /// </summary>
        public override Tizen.TV.FLUX.Component.Extension.ScrollTypes GetScrollType(int groupIndex, int itemIndex)
        {
            var data = GetDataItem(groupIndex, itemIndex);
            if(data != null)
            {
                dummyData.Update(data.Tile);
            }

            switch(dummyData.ScrollType)
            {
                case "top":
                    return Tizen.TV.FLUX.Component.Extension.ScrollTypes.Start;
                case "bottom":
                    return Tizen.TV.FLUX.Component.Extension.ScrollTypes.NearEnd;
                case "fit":
                    return Tizen.TV.FLUX.Component.Extension.ScrollTypes.Center;
                default:
                    if(Singleton<FSInputDeviceManager>.GetInstance().CheckInputDeviceRemoteKey() == false)
                    {
                        return Tizen.TV.FLUX.Component.Extension.ScrollTypes.Center;
                    }
                    else
                    {
                        return Tizen.TV.FLUX.Component.Extension.ScrollTypes.Intelligent;
                    }
            }
        }

        /// <summary>
        /// Returns the style's ScrollOffset; with null data, it is whatever the last updated tile
        /// left in dummyData.
        /// </summary>
        public override int GetUnitOffset(int groupIndex, int itemIndex)
        {
            var data = GetDataItem(groupIndex, itemIndex);
            if(data != null)
            {
                dummyData.Update(data.Tile);
                FSLogger.InfoC("[%d1x%d2][%s1]-[offset : %d3]",
                groupIndex,
                itemIndex,
                dummyData.ScrollOffset,
                data.Tile?.ID);
            }

            return dummyData.ScrollOffset;
        }

        /// <summary>
        /// Lets the wrapper release its content before the view itself is disposed.
        /// </summary>
        public override void DisposeItem(LayerViewWrapper layerView)
        {
            if(layerView != null)
            {
                layerView.DisposeItem();
                layerView.Dispose();
                layerView = null;
            }
        }

        /// <summary>
        /// Inactive groups (not current, not 0) keep IsInTimingRange but lose IsEnabled; only their
        /// first SYNC_RANGE_USING_TAB items stay visible. In the active group, group 0 gets every
        /// flag, and other items get IsVisible only below the sync or DPI range.
        /// </summary>
        public override Tizen.TV.FLUX.Component.Extension.NListBridge.ItemFlags GetItemFlagsAt(int groupIndex, int itemIndex)
        {
            var showFlagInvisble = (currentTabGroup != groupIndex) && !(FIXEDGROUP_USING_TAB == groupIndex);

            FSLogger.DebugC("[%d1]: %s1", groupIndex, showFlagInvisble == true ? "InVisible" : "Visible");
            if(showFlagInvisble == true)
            {
                if(itemIndex < vm.SYNC_RANGE_USING_TAB)
                {
                    return Tizen.TV.FLUX.Component.Extension.NListBridge.ItemFlags.IsHeader |
                    Tizen.TV.FLUX.Component.Extension.NListBridge.ItemFlags.IsInTimingRange |
                    Tizen.TV.FLUX.Component.Extension.NListBridge.ItemFlags.IsVisible;
                }
                return Tizen.TV.FLUX.Component.Extension.NListBridge.ItemFlags.IsHeader |
                    Tizen.TV.FLUX.Component.Extension.NListBridge.ItemFlags.IsInTimingRange;
            }
            else
            {
                if(vm.UsingTab)
                {
                    if(groupIndex == FIXEDGROUP_USING_TAB)
                    {
                        return Tizen.TV.FLUX.Component.Extension.NListBridge.ItemFlags.IsHeader |
                        Tizen.TV.FLUX.Component.Extension.NListBridge.ItemFlags.IsInTimingRange |
                        Tizen.TV.FLUX.Component.Extension.NListBridge.ItemFlags.IsVisible |
                        Tizen.TV.FLUX.Component.Extension.NListBridge.ItemFlags.IsEnabled;
                    }

                    if(itemIndex < vm.SYNC_RANGE_USING_TAB)
                    {
                        return Tizen.TV.FLUX.Component.Extension.NListBridge.ItemFlags.IsHeader |
                            Tizen.TV.FLUX.Component.Extension.NListBridge.ItemFlags.IsVisible;
                    }
                }
                else
                {
                    // Without tabs, visibility uses the DPI range rather than the tab sync range.
                    if(itemIndex < vm.GetDPIRange())
                    {
                        return Tizen.TV.FLUX.Component.Extension.NListBridge.ItemFlags.IsHeader |
                            Tizen.TV.FLUX.Component.Extension.NListBridge.ItemFlags.IsVisible;
                    }
                }
                return Tizen.TV.FLUX.Component.Extension.NListBridge.ItemFlags.IsHeader;
            }
        }

        /// <summary>
        /// Stores the new group first because GetItemFlagsAt reads it during the notifications. A
        /// value of -1 or an out-of-range index skips that group's refresh.
        /// </summary>
        public void TabFocusChanged(int preTabGroup, int currentTabGroup)
        {
            using(new CheckTime("NotifyItemFlagsChanged"))
            {
                this.currentTabGroup = currentTabGroup;

                if(preTabGroup != -1 && GetGroupCount() > preTabGroup)
                {
                    NotifyItemFlagsChanged(preTabGroup, 0, GetItemCount(preTabGroup));
                }

                if(currentTabGroup != -1 && GetGroupCount() > currentTabGroup)
                {
                    NotifyItemFlagsChanged(currentTabGroup, 0, GetItemCount(currentTabGroup));
                }
            }
        }

        /// <summary>
        /// Both offsets stay 0 when the item is null. Example: TopPadding 10, ListTopPadding 5,
        /// title 30 and TitleGap 8 give a start of 53. With LayerHeight 300, ContentHeight 200 and
        /// LayerGap 20, the end is -(300-53-200+20) = -67.
        /// </summary>
        public override void GetItemVisibleRectUnitOffset(int groupIndex, int itemIndex, out int itemStartUnitOffset, out int itemEndUnitOffset)
        {
            itemStartUnitOffset = 0;
            itemEndUnitOffset = 0;
            var data = GetDataItem(groupIndex, itemIndex);
            if(data != null)
            {
                dummyData.Update(data.Tile);
                var _dummyData = dummyData;
                if(_dummyData != null)
                {
                    itemStartUnitOffset = _dummyData.TopPadding + _dummyData.ListTopPadding + (_dummyData.TitleData.Height == 0 ? 0 : _dummyData.TitleData.Height + _dummyData.TitleGap);
                    itemEndUnitOffset = -(_dummyData.LayerHeight - itemStartUnitOffset - _dummyData.ContentHeight + _dummyData.LayerGap);
                }
            }
        }

        /// <summary>
        /// Overridden to do nothing, so tile focus changes trigger no base behavior here.
        /// </summary>
        protected override void Tile_FocusLost(object sender, EventArgs e)
        {
            return;
        }

        protected override void Tile_FocusGained(object sender, EventArgs e)
        {
            return;
        }
    }
}
