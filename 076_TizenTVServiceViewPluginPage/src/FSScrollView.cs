/*
 * Drives a vertical scrolling list of layer views whose group 0 stays fixed, while each later
 * group holds the layers of one tab; only the fixed group and the current tab count as visible.
 * List focus events flow into ItemFocusGained, which pushes a remembered tile or focus type into
 * the focused layer, plays its morphing and reports the focused index to IPCManager. TrySetFocus,
 * ReturnFocus and PrepareForRequest route outside requests through the shared CurrentFocusData
 * into SetFocusTo, and the resulting list event completes them. Visibility events maintain a set
 * of on-screen indices that ControlAllLayer uses to tell each loaded layer whether it is visible
 * and whether to drop its resources. A tab switch can fade the old tab out first, then a 100 ms
 * one-shot timer swaps the new tab in; handlers attached in the constructor stay attached until
 * DestroyScrollView runs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Tizen.Applications;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.FLUX.Component.Extension;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;

using Tizen.TV.Service.ViewPlugin.Common;
using Tizen.NUI.Binding;
using Window = Tizen.NUI.Window;
using Color = Tizen.NUI.Color;
using View = Tizen.NUI.BaseComponents.View;
using Layout = Tizen.TV.FLUX.Component.Layout;
using ScrollableBase = Tizen.TV.FLUX.Component.Extension.ScrollableBase;

namespace Tizen.TV.Service.ViewPlugin.Page
{
    /// <summary>
    /// Also implements IChangeValue so the Vdb singleton can deliver "media_control" changes to
    /// OnChangeValue.
    /// </summary>
    public class FSScrollView : NScrollViewV, IChangeValue
    {
        /// <summary>
        /// Invoked when a bottom layer of the shown group comes on screen and the group has enough
        /// items; the hide callback below is invoked in every other case the logo check reaches.
        /// </summary>
        public Action ShowKnoxLogo { get; set; }
        public Action HideKnoxLogo { get; set; }
        /// <summary>
        /// Raised by ScrollViewOffsetChanged only when the bridge reports a scroll type different
        /// from the stored one.
        /// </summary>
        internal event Action<ScrollTypes> ScrollTypeChanged = null;

        // String Tag
        // Focused: FocusMoveIn 할 경우 TRUE, OnItemFocusLost(FocusMoveOut) 할 경우 FALSE
        // CurrentLayerview: layerView Item이 Focus Gain 될 경우 Gain 시킨 layerView item,OnItemFocusLost(FocusMoveOut) 할 경우 NULL
        public string Tag { get; set; } = null;

        /// <summary>
        /// Gates list focus events: ItemFocusGained from the list is ignored while this is false,
        /// so FocusMoveIn must run before the list can hand focus to a layer.
        /// </summary>
        public bool Focused = false;
        public LayerViewWrapper CurrentLayerview { get; set; } = null;
        private LayerViewWrapper morphingLayerView = null;
        private bool skipShowDescription = false;
        private bool onShow = false;
        /// <summary>
        /// One-shot focus target set by InitStateIndex; the next TrySetFocus applies it and clears
        /// it back to null.
        /// </summary>
        private ListViewModel.Position defaultIndex = null;

        // bgLayout: Constructor 시 argument 로 전달
        public FocusData CurrentFocusData { get; private set; } = null;
        /// <summary>
        /// Pending menu or move request; ItemFocusGained hands it to the layer when focus lands on
        /// its index and clears it in every case, so a focus change to another index drops it.
        /// </summary>
        private RequestModeData requestModeData = null;
        /// <summary>
        /// Last scroll type reported; starting at the enum default means a first type equal to that
        /// default raises no event.
        /// </summary>
        private ScrollTypes scrollTypes = default;


        private readonly Layout bgLayout = null;

        // TAB에서 사용되는 속성은 여기서 0을 가진다
        private readonly int FIXED_GROUP = 0;

        // list of visible layerView
        private HashSet<(int group, int item)> visibleLayerIndexList = new HashSet<(int group, int item)>();

        // list of Focused Visible Layer
        private HashSet<(int group, int item)> focusedVisibleLayer = new HashSet<(int group, int item)>();

        /// <summary>
        /// Group index of the current tab, which is always tab index plus one because group 0 is
        /// the fixed group; preTabGroup holds the tab being swapped out.
        /// </summary>
        private int currentTabGroup = 1;
        private int preTabGroup = -1;
        /// <summary>
        /// Runs only during an animated tab swap, so IsRunning tells whether a swap is half done.
        /// </summary>
        private Timer swapoutAniTimer = null;
        private bool usingTab = false;
        /// <summary>
        /// Set when focus lands on a layer of a folded tab; SwapOutAniFinished then moves focus to
        /// the first layer of the new tab.
        /// </summary>
        public bool skipSetFocustobyCollapsed = false;

        /// <summary>
        /// ctor
        /// </summary>
        public FSScrollView(Layout bgLayout, bool usingTab = false) : base("C_NScrollViewV_01")
        {
            Name = "NScrollView";
            LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            ScrollBarEnabled = true;
            UseVisibilityChange = true;
            GroupUnitGap = 0;
            ColumnUnitGap = 0;
            GroupDividerUnitSize = 0;

            // DestroyScrollView removes these handlers with newly built delegates, which match
            // these ones because delegate equality compares target and method.
            ItemVisibilityChanged += new ScrollableBase.ItemVisiblityChangedEventHandler(ScrollViewVisibilityChanged);
            ListEvent += new EventHandler<NList.ListEventArgs>(ScrollViewListEvent);

            KeyEvent += OnKeyEvent;
            this.bgLayout = bgLayout;
            // Constructing the view attaches it as a child of bgLayout, so bgLayout must not be
            // null here.
            this.bgLayout.Add(this);
            this.usingTab = usingTab;
            // Only left, right and top padding are zeroed, and only when the style provides an
            // element named RootLayout; bottom padding stays as styled.
            Layout rootLayout = GetElement("RootLayout") as Layout;
            if (rootLayout != null)
            {
                rootLayout.LayoutParam.Padding.Left = 0;
                rootLayout.LayoutParam.Padding.Right = 0;
                rootLayout.LayoutParam.Padding.Top = 0;
            }
            swapoutAniTimer = new Timer(100);
            // The tick returns false so the timer stops after one tick; each swap restarts it from
            // TabFocusChanged.
            swapoutAniTimer.Tick += (keySource, keyEvent) =>
            {
                SwapOutAniFinished();
                return false;
            };

            // Default target is AutoFocus at (0,0) with no tile; the "none" key event marks it as
            // a direct index request for TrySetFocus.
            CurrentFocusData = new FocusData(false, SetFocusType.AutoFocus, 0, 0, null, "none");

            // These singleton subscriptions keep a reference to this view until DestroyScrollView
            // removes them.
            Singleton<FSInputDeviceManager>.GetInstance().InputDeviceChanged += InputDeviceChangedEvent;
            FLUX.Component.RepeatKeyManager.Instance.RepeatKeyEvent += OnRepeatKeyEvent;
            Singleton<Vdb>.GetInstance().RegisterListener("media_control", this);

            Opacity = 0f;
        }

        /// <summary>
        /// Acts only when the current input device is not the remote key. With focus on (0,0) the
        /// list keeps morphing; anywhere else morphing is released and the (0,0) layer, if loaded,
        /// stops its immersive banner, with any exception logged and swallowed.
        /// </summary>
        private void InputDeviceChangedEvent()
        {
            FSLogger.InfoC("");
            if (Singleton<FSInputDeviceManager>.GetInstance().CheckInputDeviceRemoteKey() == false)
            {
                GetFocusedItemIndex(out int groupIndex, out int itemIndex);
                FSLogger.InfoC($"groupIndex : {groupIndex}, itemIndex : {itemIndex}");
                if (groupIndex == 0 && itemIndex == 0)
                {
                    KeepItemMorphing = true;
                }
                else
                {
                    KeepItemMorphing = false;
                    try
                    {
                        LayerViewWrapper lv = GetLoadedItemView<LayerViewWrapper>(0, 0);
                        if (lv != null)
                        {
                            lv.StopImmersiveBanner();
                        }
                    }
                    catch
                    {
                        FSLogger.ErrorC("InputDeviceChangedEvent");
                    }
                }
                FSLogger.DebugC("KeepItemMorphing : " + KeepItemMorphing);
            }
        }

        /// <summary>
        /// Picks the horizontal offset for the swap animation from the tab direction and layout
        /// direction. Example: moving from group 1 to group 2 in LTR gives -10 for the outgoing tab
        /// and 10 for the incoming one; RTL or moving to a lower group flips both signs.
        /// </summary>
        private int GetAnimationPosition(bool swapIn)
        {
            if (currentTabGroup > preTabGroup)
            {
                if (SystemProperty.Instance.UIDirection == UIDirection.RTL)
                {
                    return swapIn ? -10 : 10;
                }
                else
                {
                    return swapIn ? 10 : -10;
                }
            }
            else
            {
                if (SystemProperty.Instance.UIDirection == UIDirection.RTL)
                {
                    return swapIn ? 10 : -10;
                }
                else
                {
                    return swapIn ? -10 : 10;
                }
            }
        }

        /// <summary>
        /// Second half of an animated tab swap: place the new tab at its entry offset without
        /// animation, tell the bridge, refresh visibility, reset the old tab's layers, then animate
        /// the new tab to full opacity at offset 0. The order matters because the reset and
        /// visibility pass must see the new currentTabGroup before the fade-in starts.
        /// </summary>
        private void SwapOutAniFinished()
        {
            SetLayerViewForAni(currentTabGroup, 0, GetAnimationPosition(true), false, true);                         // next swap in direct setting
            (GetBridge() as FSScrollViewBridge)?.TabFocusChanged(preTabGroup, currentTabGroup);
            ControlAllLayer(Command.CheckVisibility, new CommandArgs(onShow), -1, -1);  // visibility
            ControlAllLayer(Command.Reset, null, preTabGroup); // reset layer include item size, api data, dummy resource, set color 
            SetLayerViewForAni(currentTabGroup, 1, 0, true, true);
            if(skipSetFocustobyCollapsed == true) SetFocusTo(currentTabGroup, 0);
        }

        /// <summary>
        /// Scans loaded layers group by group, item by item, and returns the first one in select
        /// mode; unloaded positions are skipped and null comes back when none matches.
        /// </summary>
        public LayerViewWrapper GetSelectModeLayer()
        {
            for (int group = 0; group < GetBridge().GetGroupCount(); group++)
            {
                for (int item = 0; item < GetBridge().GetItemCount(group); item++)
                {
                    LayerViewWrapper lv = GetLoadedItemView<LayerViewWrapper>(group, item);
                    if (lv != null)
                    {
                        if (lv.IsSelectMode() == true)
                        {
                            FSLogger.InfoC("Find SelectMode Layer");
                            return lv;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Applies a command to every loaded layer, optionally limited to one group (currentGroup)
        /// and, for Reset only, sparing one item position. Both the empty-list early exit and the
        /// normal end return false.
        /// </summary>
        public bool ControlAllLayer(Command command, CommandArgs commandArgs = null, int currentGroup = -1, int currentItem = -1)
        {
            if ((GetBridge()?.GetGroupCount() ?? 0) <= 0)
            {
                return false;
            }
            int lastVisibleItemIndex = -1;
            int lastVisibleGroupIndex = -1;
            int firstVisibleGroupIndex = -1;
            int firstVisibleItemIndex = -1;

            // Builds the set of positions that keep their resources even when not on screen: the
            // focused item with its neighbours and the first four items of each group. Indices
            // below zero or past a group's end are harmless because they never match a real
            // position.
            if (command == Command.CheckVisibility)
            {
                focusedVisibleLayer.Clear();
                GetFocusedItemIndex(out int focusGroupIndex, out int focusItemIndex);

                focusedVisibleLayer.Add((focusGroupIndex, focusItemIndex));
                // Neighbour reach is one item each side in lite memory mode and three otherwise;
                // focus at (1,5) in normal mode adds (1,2) through (1,8).
                for (int j = 1; j <= (VPGUIConfig.LITE_MEMORY_SUPPORT ? 1 : 3); j++)
                {
                    focusedVisibleLayer.Add((focusGroupIndex, focusItemIndex - j));
                    focusedVisibleLayer.Add((focusGroupIndex, focusItemIndex + j));
                }

                for (int j = 0; j < GetBridge().GetGroupCount(); j++)
                {
                    // In lite memory mode only the current tab and the fixed group keep their
                    // first four items.
                    if (VPGUIConfig.LITE_MEMORY_SUPPORT && currentTabGroup != j && !(this.FIXED_GROUP == j))
                    {
                        continue;
                    }
                    for (int i = 0; i <= 3; i++)
                    {
                        focusedVisibleLayer.Add((j, i));
                    }
                }

                // The first and last visible positions here are the items just outside the
                // on-screen range, found by the two helpers below.
                GetFirstVisibleIndex(out firstVisibleGroupIndex, out firstVisibleItemIndex);
                GetLastVisibleIndex(out lastVisibleGroupIndex, out lastVisibleItemIndex);

                FSLogger.InfoC($"firstVisibleIndex[{firstVisibleGroupIndex}x{firstVisibleItemIndex}]lastVisibleIndex:[{lastVisibleGroupIndex}x{lastVisibleItemIndex}]");
            }

            int lvCount = 0;
            for (int i = 0; i < GetBridge().GetGroupCount(); i++)
            {
                if (currentGroup != -1 && i != currentGroup)
                {
                    continue;
                }
                for (int j = 0; j < GetBridge().GetItemCount(i); j++)
                {
                    bool isVisibleLayer = false;
                    // A layer counts as visible only if it is on screen and belongs to the fixed
                    // group or the current tab, so layers of other tabs read as hidden even while
                    // the list reports them.
                    if ((i == FIXED_GROUP || currentTabGroup == i) && visibleLayerIndexList.Contains((i, j)))
                    {
                        lvCount++;
                        isVisibleLayer = true;
                    }
                    // The skip compares only the item index, so with currentGroup -1 the same item
                    // position is spared in every group.
                    if (currentItem != -1 && command == Command.Reset)
                    {
                        if (currentItem == j)
                        {
                            continue;
                        }
                    }
                    LayerViewWrapper lv = GetLoadedItemView<LayerViewWrapper>(i, j);
                    if (lv != null)
                    {
                        switch (command) {
                            case Command.CheckVisibility: {
                                // A null commandArgs reads as false, hiding every layer; callers
                                // pass onShow, so the whole list reads as hidden while onShow is
                                // false.
                                bool tmpVisibility = (bool)(commandArgs?.param1 ?? false) && isVisibleLayer;
                                bool isLastAndFirstVisibleItems = (lastVisibleGroupIndex != -1 && i == lastVisibleGroupIndex && j == lastVisibleItemIndex) || (firstVisibleItemIndex != -1 && i == firstVisibleGroupIndex && j == firstVisibleItemIndex);
                                lv.ControlLayer(command, new CommandArgs(tmpVisibility, isLastAndFirstVisibleItems));

                                var allVisible = (bool)(commandArgs?.param1 ?? false);
                                // Layers that are visible, next to the visible range or in the
                                // focused set keep their resources; all others get
                                // UpdateDummyResource(true). Example: with onShow false every
                                // layer gets true.
                                var onScreen = allVisible && (focusedVisibleLayer.Contains((i, j)) || tmpVisibility || isLastAndFirstVisibleItems);

                                lv.ControlLayer(Command.UpdateDummyResource, new CommandArgs(!onScreen));
                            }
                            break;

                            default:
                                {
                                    lv.ControlLayer(command, commandArgs);
                                }
                                break;
                        }
                    }
                    
                }
            }

            return false;

        }
        /// <summary>
        /// Scans backwards for the last on-screen position and returns the position just after it,
        /// but only when that one is in the same group. Example: group 1 with items 0..4 and items
        /// 1 and 2 visible gives (1,3); if item 4 were the last visible, the answer stays (-1,-1).
        /// </summary>
        private void GetLastVisibleIndex(out int lastVisibleGroupIndex, out int lastVisibleItemIndex)
        {
            lastVisibleGroupIndex = -1;
            lastVisibleItemIndex = -1;

            int preGroup = -1;
            int preItem = -1;
            for (int i = GetBridge().GetGroupCount() - 1; i >= 0; i--)
            {
                for (int j = GetBridge().GetItemCount(i) - 1; j >= 0; j--)
                {
                    if (visibleLayerIndexList.Contains((i, j)))
                    {
                        if (preGroup != -1 && i == preGroup)
                        {
                            lastVisibleGroupIndex = preGroup;
                            lastVisibleItemIndex = preItem;
                        }
                        return;
                    }
                    preGroup = i;
                    preItem = j;
                }
            }
        }

        /// <summary>
        /// Mirror of GetLastVisibleIndex: returns the position just before the first on-screen one
        /// when both share a group. Example: items 2 and 3 of group 0 visible gives (0,1); if item
        /// 0 is the first visible the answer stays (-1,-1).
        /// </summary>
        private void GetFirstVisibleIndex(out int firstVisibleGroupIndex, out int firstVisibleItemIndex)
        {
            firstVisibleGroupIndex = -1;
            firstVisibleItemIndex = -1;

            int preGroup = -1;
            int preItem = -1;

            for (int i = 0; i < GetBridge().GetGroupCount(); i++)
            {
                for (int j = 0; j < GetBridge().GetItemCount(i); j++)
                {
                    if (visibleLayerIndexList.Contains((i, j)))
                    {
                        if (preGroup != -1 && i == preGroup)
                        {
                            firstVisibleGroupIndex = preGroup;
                            firstVisibleItemIndex = preItem;
                        }
                        return;
                    }
                    preGroup = i;
                    preItem = j;
                }
            }
        }
        /// Get LayerView
        /// Call function [OnItemFocusGained, OnItemFocusLost, OnFocusMoveOut, OnFocusMoveIn] is activity
        private void ScrollViewListEvent(object sender, NList.ListEventArgs e)
        {
            // Every list event carries the layer in data[0] and the group and item index in
            // param[0] and param[1].
            object data = e.data[0];
            FSLogger.InfoC(FSLogger.GetEnumName(e.EventType) + ", Focus to :(" + e.param[0] + ", " + e.param[1] + ")");

            // Set on every list event before dispatch, whatever its type.
            VPGUIConfig.BeingScrolled = true;
            FSLogger.InfoC("BeingScrolled = true");

            switch (e.EventType)
            {
                case NList.ListEventType.ItemFocusLost:
                    {
                        ItemFocusLost(data as LayerViewWrapper);
                    }
                    break;
                case NList.ListEventType.ItemFocusGained:
                    {
                        // Events arriving while the list is not focused, or without a layer view,
                        // are dropped.
                        if (Focused == true && data as LayerViewWrapper != null)
                        {
                            // With tabs, focus that lands outside the fixed group and the current
                            // tab has reached a layer of a folded tab and is not treated as a real
                            // focus change.
                            if (usingTab == true && (e.param[0] != FIXED_GROUP && e.param[0] != currentTabGroup))
                            {
                                FSLogger.ErrorC("skipSetFocusToOnCollapsed - [" + currentTabGroup + "][" + 0 + "]");
                                skipSetFocustobyCollapsed = true;
                                // With no swap under way a key moved the focus onto a folded layer: it passes
                                // over them, up from the tab's first layer to the tab row, down from the tab
                                // row to the tab's first layer.
                                if (swapoutAniTimer.IsRunning() == false)
                                {
                                    // Example for the upward case: current focus (2,0) and the
                                    // event reports group 1, so ReturnFocus(2,0) sends focus to
                                    // the last item of group 0.
                                    if (CurrentFocusData.GroupIndex == currentTabGroup && e.param[0] < currentTabGroup)
                                    {
                                        ReturnFocus(currentTabGroup, 0);
                                    }
                                    else if (CurrentFocusData.GroupIndex == FIXED_GROUP)
                                    {
                                        SetFocusTo(currentTabGroup, 0);
                                    }
                                }
                            }
                            else
                            {
                                // Order matters: the index reaches IPC first, then the layer takes
                                // focus, and only then is visibility rechecked around the new
                                // focused position.
                                skipSetFocustobyCollapsed = false;
                                UpdateFocusedLayerIndex(e.param[0], e.param[1]);
                                ItemFocusGained(data as LayerViewWrapper, e.param[0], e.param[1]);
                                ControlAllLayer(Command.CheckVisibility, new CommandArgs(onShow), -1, -1);
                            }
                        }
                    }
                    break;
                case  NList.ListEventType.FocusMoveOut:
                    {
                        FocusMoveOut();
                    }
                    break;
                case  NList.ListEventType.FocusMoveIn:
                    {
                        FocusMoveIn();
                        ControlAllLayer(Command.CheckVisibility, new CommandArgs(onShow), -1, -1);
                    }
                    break;
                case NList.ListEventType.TouchScrollStarted:
                        // Touch scrolling notifies every loaded layer through the default command
                        // branch.
                        ControlAllLayer(Command.ScrollStarted);
                        break;
                case NList.ListEventType.TouchScrollFinished:
                        break;
                case NList.ListEventType.ItemFocusLostForCall:
                        break;
                default:
                        break;
            }
        }

        /// <summary>
        /// After scroll completed, need to update focused item index for passing index to helper
        /// </summary>
        /// <param name="group">the focused item group index </param>
        /// <param name="item">the focused item item index </param>
        private void UpdateFocusedLayerIndex(int group, int item)
        {
            // Packs the flat layer position and the count of layers in the fixed group plus one
            // tab group into one integer. Example: group 1, item 2, with 3 items in group 0 and 5
            // in group 1, gives idx 5 and count 8, sent as 50008.
            int idx = item;
            int itemCount = GetBridge().GetItemCount(0);
            if (group != 0)
            {
                idx += GetBridge().GetItemCount(0);
                itemCount += GetBridge().GetItemCount(group);
            }
            else
            {
                // Focus in the fixed group pairs its count with the current tab's count, so the
                // total still spans the shown layers.
                itemCount += GetBridge().GetItemCount(currentTabGroup);
            }

            FSLogger.InfoC($"layer count = {itemCount}, layerIndex={idx}");
            idx = idx * 10000 + itemCount;
            Singleton<IPCManager>.GetInstance().FocusedLayerIndex(idx);
        }

        private void UpdateKnoxLogoVisiblity(int groupIndex, int itemIndex, bool isVisible)
        {
            // More than one group means tabs are used; without tabs one item of the single group
            // is left out of the count.
            bool useTab = GetBridge().GetGroupCount() == 1 ? false : true;
            int itemCount = useTab ? GetBridge().GetItemCount(groupIndex) : GetBridge().GetItemCount(groupIndex) - 1;
            LayerViewWrapper lv = GetLoadedItemView<LayerViewWrapper>(groupIndex, itemIndex);
            if (lv != null)
            {
                bool isKnoxWindow = true;
                // The logo stays hidden for short lists: two items or fewer in landscape, six or
                // fewer in portrait. Example: no tabs and 3 items gives a count of 2, so in
                // landscape the hide callback fires.
                if ((Tizen.TV.Service.ViewPlugin.Page.CurrentState.PortraitMode == false && itemCount <= 2) || (Tizen.TV.Service.ViewPlugin.Page.CurrentState.PortraitMode == true && itemCount <= 6))
                {
                    isKnoxWindow = false;
                }
                // Only the bottom layer of the single group or of the current tab drives the logo;
                // other layers coming and going leave it unchanged.
                if ((useTab == false || (useTab == true && currentTabGroup == groupIndex)) && lv.CheckBottomLayer() == true)
                {
                    if (isVisible == true && isKnoxWindow == true)
                    {
                        ShowKnoxLogo?.Invoke();
                    }
                    else
                    {
                        HideKnoxLogo?.Invoke();
                    }
                } 
            }
        }
        /// <summary>
        /// Updates the on-screen set from both lists and rechecks the logo only for positions whose
        /// membership actually changed, so repeated reports cause no extra calls; one visibility
        /// pass then runs for all layers.
        /// </summary>
        private void ScrollViewVisibilityChanged(object sender, IList<(int groupIndex, int itemIndex)> incomingItemIndex, IList<(int groupIndex, int itemIndex)> outgoingItemIndex)
        {
            FSLogger.InfoC("");

            // Find newly layers by DrawOrder : TOP to BOTTOM order
            foreach ((int groupIndex, int itemIndex) item in incomingItemIndex)
            {
                int group = item.groupIndex;
                int layer = item.itemIndex;
                FSLogger.DebugC($"OnShow[{group}][{layer}]");
                if (visibleLayerIndexList.Contains((group, layer)) == false)
                {
                    visibleLayerIndexList.Add((group, layer));
                    UpdateKnoxLogoVisiblity(group, layer, true);
                }
            }

            // Find layers by DrawOrder : BOTTOM to TOP order
            foreach ((int groupIndex, int itemIndex) item in outgoingItemIndex)
            {
                int group = item.groupIndex;
                int layer = item.itemIndex;
                FSLogger.DebugC($"OnHide[{group}][{layer}]");
                if (visibleLayerIndexList.Contains((group, layer)) == true)
                {
                    visibleLayerIndexList.Remove((group, layer));
                    UpdateKnoxLogoVisiblity(group, layer, false);
                }
            }
            ControlAllLayer(Command.CheckVisibility, new CommandArgs(onShow), -1, -1);
        }


        /// <summary>
        /// Turns wheel Left/Right presses into jumps to the last or first item and consumes them;
        /// other keys, key releases and non-wheel Left/Right return false.
        /// </summary>
        protected bool OnKeyEvent(object sender, View.KeyEventArgs e)
        {                        
            if (e.Key.State == Key.StateType.Down)
            {
                FSLogger.DebugC("Key : " + e.Key.KeyPressedName);
                switch (e.Key.KeyPressedName)
                {
                    case "Left":
                    case "Right":
                        if (e.Key.IsWheelEvent())
                        {
                            Tizen.TV.Service.ViewPlugin.Page.CurrentState.SetWindowHintLimitFPS(false);
                            SetFocusType setFocusType;
                            string keyEvent;
                            // LTR Left or RTL Right jumps to the last item; the other direction
                            // jumps to the first.
                            if ((SystemProperty.Instance.UIDirection == UIDirection.RTL && e.Key.KeyPressedName == "Right")
                                    || (SystemProperty.Instance.UIDirection == UIDirection.LTR && e.Key.KeyPressedName == "Left"))
                            {
                                setFocusType = SetFocusType.LastItem;
                                keyEvent = "Down";
                            }
                            else
                            {
                                setFocusType = SetFocusType.FirstItem;
                                keyEvent = "Up";
                            }
                            // Because the key event is not "none", TrySetFocus keeps the stored
                            // indices and ignores the 0,0 given here, so only the focus type
                            // changes.
                            TrySetFocus(new FocusData(true, setFocusType, 0, 0, null, keyEvent));
                            return true;
                        }
                        break;
                }
            }
            return false;
        }
        /// <summary>
        /// Buffer area is 2000 units while shown and 0 otherwise.
        /// </summary>
        private int GetBufferSize()
        {
            if(onShow == true)
            {
                return 2000;
            }
            else
            {
                return 0;
            }
        }

        public void UpdateCurrentScrollView(bool onShow)
        {
            // onShow also feeds every visibility pass and gates OnChangeValue, so calling this
            // changes what later ControlAllLayer calls do.
            this.onShow = onShow;
            int size = GetBufferSize();
            // The property is written only when the size changes.
            if (this.BufferAreaUnitSize != size)
            {
                this.BufferAreaUnitSize = size;
            }
            FSLogger.DebugC($"UpdateCurrentScrollView[{(onShow == true ? "T" : "F")}][{BufferAreaUnitSize}]");
        }

        /// <summary>
        /// Undoes every subscription made in the constructor and disposes the swap timer; until
        /// this runs the singletons keep this view alive.
        /// </summary>
        public void DestroyScrollView()
        {
            Singleton<FSInputDeviceManager>.GetInstance().InputDeviceChanged -= InputDeviceChangedEvent;
            FLUX.Component.RepeatKeyManager.Instance.RepeatKeyEvent -= OnRepeatKeyEvent;
            ListEvent -= new EventHandler<NList.ListEventArgs>(ScrollViewListEvent);
            KeyEvent -= OnKeyEvent;
            ItemVisibilityChanged -= new ScrollableBase.ItemVisiblityChangedEventHandler(ScrollViewVisibilityChanged);
            Singleton<Vdb>.GetInstance().UnregisterListener("media_control", this);

            EraseUtil.DisposeAndEraseTimer(ref swapoutAniTimer);
        }


        /// <summary>
        /// 화면 진입 시 최초 레이어가 없이 일 경우 포커스 없이 올려 주는 함수
        /// 리스트가 생성되는 상황에 호출
        /// </summary>
        /// <param name="defaultIndex"></param>
        public void InitState(ListViewModel.Position defaultIndex)
        {
            // Scrolls to the top only while unfocused, so a focused list keeps its position, but
            // the scroll type is always recomputed for (0,0).
            if (Focused == false)
            {
                ScrollTo(0,0);
            }
            ScrollViewOffsetChanged(0, 0);
            FSLogger.InfoC("InitState Index[" + defaultIndex.Group + ":" + defaultIndex.Item + "]");
        }
        public void InitStateIndex(ListViewModel.Position defaultIndex)
        {
            FSLogger.InfoC("InitState Index[" + defaultIndex.Group + ":" + defaultIndex.Item + "]");
            InitState(defaultIndex);
            // Stored after InitState so the next TrySetFocus applies it as the initial focus.
            this.defaultIndex = defaultIndex;
        }

        public void ScrollViewOffsetChanged(int groupIndex, int itemIndex)
        {
            // Only a ScrollViewBridge can report scroll types; with any other bridge nothing
            // happens.
            if (GetBridge() is ScrollViewBridge)
            {
                ScrollViewBridge scrollViewBridge = GetBridge() as ScrollViewBridge;
                ScrollTypes tmpScrollTypes = scrollViewBridge.GetScrollType(groupIndex, itemIndex);
                if (scrollTypes != tmpScrollTypes)
                {
                    scrollTypes = tmpScrollTypes;
                    ScrollTypeChanged?.Invoke(scrollTypes);
                }
            }
        }

        /// <summary>
        /// Moves focus one step back from the given position. Example: (0,0) goes to (0,1); (2,0)
        /// goes to the last item of group 0; (2,3) goes to (2,2). It always returns false.
        /// </summary>
        public bool ReturnFocus(int groupIndex, int itemIndex)
        {
            FSLogger.DebugC($"ReturnFocus[{groupIndex}][{itemIndex}]");
            if (itemIndex == 0)
            {
                if (groupIndex == 0)
                {
                    TrySetFocus(new FocusData(false, SetFocusType.AutoFocus, groupIndex, itemIndex + 1, null, "none"));
                }
                else
                {
                    // With no groups nothing is requested.
                    if(GetBridge().GetGroupCount() > 0)
                    {
                        TrySetFocus(new FocusData(false, SetFocusType.AutoFocus, 0, GetBridge().GetItemCount(0) - 1, null, "none"));
                    }
                }
            }
            else
            {
                TrySetFocus(new FocusData(false, SetFocusType.AutoFocus, groupIndex, itemIndex - 1, null, "none"));
            }
            return false;
        }

        /// <summary>
        /// Resolves the requested focus against pending state and stores it in CurrentFocusData,
        /// then either re-applies focus to the already focused layer or asks the list to move. It
        /// always returns true.
        /// </summary>
        public bool TrySetFocus(FocusData focusData)
        {
            // While the page is moving, any request becomes an AutoFocus on the last focus with no
            // tile.
            if (Tizen.TV.Service.ViewPlugin.Page.CurrentState.MovingState == true)
            {
                focusData.LastFocus = true;
                focusData.FocusedTile = null;
                focusData.FocusType = SetFocusType.AutoFocus;
            }
            // A pending default index wins over the moving-state override above: without a tile
            // the request becomes InitFocus at the default position, and the stored indices take
            // the default either way.
            if (defaultIndex != null)
            {
                FSLogger.DebugC("DefaultIndex : [" + defaultIndex.Group + "][" + defaultIndex.Item + "]");
                if (focusData.FocusedTile == null)
                {
                    focusData.LastFocus = false;
                    focusData.GroupIndex = defaultIndex.Group;
                    focusData.ItemIndex = defaultIndex.Item;
                    focusData.FocusType = SetFocusType.InitFocus;
                    focusData.FocusedTile = null;
                }
                CurrentFocusData.GroupIndex = defaultIndex.Group;
                CurrentFocusData.ItemIndex = defaultIndex.Item;
                defaultIndex = null;
            }
            // Indices are copied only for direct requests; key-driven or last-focus requests keep
            // the stored indices.
            if (focusData.KeyEvent == "none" && focusData.LastFocus == false)
            {
                CurrentFocusData.GroupIndex = focusData.GroupIndex;
                CurrentFocusData.ItemIndex = focusData.ItemIndex;
            }
            // Tile and focus type are always copied, so a null tile clears any remembered one.
            CurrentFocusData.FocusedTile = focusData.FocusedTile;
            CurrentFocusData.FocusType = focusData.FocusType;

            FSLogger.InfoC("Index[" + CurrentFocusData.GroupIndex + "," + CurrentFocusData.ItemIndex + "]" +
                           "Type[" + FSLogger.GetEnumName(CurrentFocusData.FocusType) + "]FocusTile[" + CurrentFocusData.FocusedTile?.ID + "]");
            GetFocusedItemIndex(out int group, out int item);
            // returnFocusedItem
            // OnItemFocusGained
            if (group == CurrentFocusData.GroupIndex && item == CurrentFocusData.ItemIndex && CurrentLayerview != null)
            {
                // Focus already sits on the target: the same layer gets its tile focus re-applied
                // directly; a different loaded view there goes through SetFocusTo, and an unloaded
                // position does nothing.
                LayerViewWrapper lv = GetLoadedItemView<LayerViewWrapper>(CurrentFocusData.GroupIndex, CurrentFocusData.ItemIndex);
                if (lv != null)
                {
                    if (lv == CurrentLayerview)
                    {
                        ItemFocusGained(CurrentLayerview, CurrentFocusData.GroupIndex, CurrentFocusData.ItemIndex);
                    }
                    else
                    {
                        SetFocusTo(CurrentFocusData.GroupIndex, CurrentFocusData.ItemIndex);
                    }
                }
            }
            else
            {
                SetFocusTo(CurrentFocusData.GroupIndex, CurrentFocusData.ItemIndex);
            }
            return true;
        }

        /// <summary>
        /// Leaving the list clears the remembered tile and current layer only if it was focused, so
        /// a later move in starts from AutoFocus.
        /// </summary>
        public void FocusMoveOut()
        {
            if (Focused == true)
            {
                CurrentFocusData.FocusedTile = null;
                CurrentFocusData.FocusType = SetFocusType.AutoFocus;
                CurrentLayerview = null;
            }
            Focused = false;
            UpdateLayerOrder();
        }

        public void FocusMoveIn()
        {
            Focused = true;
            UpdateLayerOrder();
        }

        /// <summary>
        /// Ignores null or None requests. When focus is already on the requested layer the request
        /// is applied at once; otherwise it stays pending and is applied by ItemFocusGained when
        /// focus arrives.
        /// </summary>
        public void PrepareForRequest(RequestModeData requestData)
        {
            if (requestData == null || requestData.Mode == RequestMode.None)
            {
                return;
            }

            // Stores a copy, so later changes to the caller's object do not affect the pending
            // request.
            requestModeData = new RequestModeData(requestData.Tile, requestData.GroupIndex, requestData.ItemIndex, requestData.Mode, requestData.Timeout);
            GetFocusedItemIndex(out int groupIndex, out int itemIndex);
            if (itemIndex == requestData.ItemIndex && groupIndex == requestData.GroupIndex)
            {
                RequestToLayer(groupIndex, itemIndex);
                requestModeData = null;
                return;
            }
            TrySetFocus(new FocusData(false, SetFocusType.AutoFocus, requestData.GroupIndex, requestData.ItemIndex, requestData.Tile, "none"));

        }

        /// <summary>
        /// Focuses the request's tile inside the layer, then opens a menu or starts a move with the
        /// request's timeout. It returns true whenever the tile focus succeeds, even for a mode
        /// that is neither menu nor move.
        /// </summary>
        private bool RequestToLayer(int groupIndex, int itemIndex)
        {
            LayerViewWrapper lv = GetLoadedItemView<LayerViewWrapper>(groupIndex, itemIndex);
            if (lv != null && requestModeData != null)
            {
                if (lv.SetFocus(false, requestModeData.Tile, false))
                {
                    if (requestModeData != null && requestModeData.Mode != RequestMode.None)
                    {
                        if (requestModeData.Mode == RequestMode.MenuMode)
                        {
                            lv.RequestMenu(requestModeData.Tile);
                        }
                        else if (requestModeData.Mode == RequestMode.MoveMode)
                        {
                            lv.RequestMove(requestModeData.Tile, requestModeData.Timeout);
                        }
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Fixes the draw order after focus and tab changes.
        /// </summary>
        public void UpdateLayerOrder()
        {
            if (usingTab)
            {
                // Item 1 is lowered before item 0, so with both matching, item 0 ends up lowest.
                for (int layer = 1; layer >= 0; layer -= 1)
                {
                    LayerViewWrapper lv = GetLoadedItemView<LayerViewWrapper>(0, layer);
                    if (lv != null && lv.GetRootTile()?.ID != null)
                    {
                        if (lv.GetRootTile().ID.Contains("d/topbanner") || lv.GetRootTile().ID.Contains("d/tabs"))
                        {
                            lv.LowerToBottom();
                        }
                    }
                }
            }

            // Any loaded layer in edit mode is raised above all others, including the layers just
            // lowered.
            for (int group = 0; group < GetBridge().GetGroupCount(); group++)
            {
                for (int item = 0; item < GetBridge().GetItemCount(group); item++)
                {
                    LayerViewWrapper lv = GetLoadedItemView<LayerViewWrapper>(group, item);
                    if (lv != null && lv.GetRootTile()?.ID != null)
                    {
                        if (lv.IsLayerInEditMode())
                        {
                            lv.RaiseToTop();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only acts while focused with a current layer; scrolls to the stored indices and replays
        /// that layer's morphing.
        /// </summary>
        public void RquestChildOnScreen()
        {
            if (Focused == true && CurrentFocusData != null && CurrentLayerview != null)
            {
                ScrollTo(CurrentFocusData.GroupIndex, CurrentFocusData.ItemIndex);
                PlayFocusedItemMorphing(CurrentLayerview);
            }
        }

        /// <summary>
        /// Handles focus arriving at a layer: applies the remembered tile, the pending request or
        /// the stored focus type; resets layers after an initial focus; plays morphing; then clears
        /// the one-shot focus state.
        /// </summary>
        public bool ItemFocusGained(LayerViewWrapper layerView, int groupIndex, int itemIndex)
        {
            skipShowDescription = false;
            Tizen.TV.Service.ViewPlugin.Page.CurrentState.SetWindowHintLimitFPS(false);
            FSLogger.InfoC("[" + itemIndex + "][" + FSLogger.GetEnumName(CurrentFocusData.FocusType) + "][" + CurrentFocusData.FocusedTile?.ID + "]");
            bool ret;
            // Arriving where CurrentFocusData points means this focus was asked for, so a
            // remembered tile or pending request applies; arriving elsewhere adopts the new index
            // and uses only the focus type.
            if (CurrentFocusData.GroupIndex == groupIndex && CurrentFocusData.ItemIndex == itemIndex)
            {
                if (requestModeData == null)
                {
                    if (CurrentFocusData.FocusedTile != null)
                    {
                        ret = layerView.SetFocus(false, CurrentFocusData.FocusedTile, false);
                    }
                    else
                    {
                        ret = layerView.TrySetFocus(CurrentFocusData.FocusType, -1);
                    }
                }
                else
                {
                    ret = RequestToLayer(groupIndex, itemIndex);
                }
            }
            else
            {
                CurrentFocusData.GroupIndex = groupIndex;
                CurrentFocusData.ItemIndex = itemIndex;
                ret = layerView.TrySetFocus(CurrentFocusData.FocusType, -1);
            }

            // After an initial focus, layers are reset: all of them when no tile was given,
            // otherwise all but the focused position.
            if (CurrentFocusData.FocusType == SetFocusType.InitFocus)
            {
                if (CurrentFocusData.FocusedTile == null)
                {
                    ControlAllLayer(Command.Reset);
                }
                else
                {
                    // With tabs only the current tab is reset, sparing the focused item only when
                    // focus is in that tab; without tabs that item index is spared in every group.
                    if(usingTab)
                    {
                        ControlAllLayer(Command.Reset, null, currentTabGroup, currentTabGroup == CurrentFocusData.GroupIndex ? CurrentFocusData.ItemIndex : -1); // reset
                    }
                    else
                    {
                        ControlAllLayer(Command.Reset, null, -1, CurrentFocusData.ItemIndex); // reset
                    }
                }
            }

            // Morphing runs at once for remote keys unless a long press is active; a layer that
            // asks to delay during long press sets skipShowDescription, so LongPressEnd replays
            // it.
            if (Singleton<FSInputDeviceManager>.GetInstance().CheckInputDeviceRemoteKey() == true)
            {
                if (Tizen.TV.Service.ViewPlugin.Page.CurrentState.LongPressed == false)
                {
                    PlayFocusedItemMorphing(layerView);
                }
                else
                {
                    if (layerView.IsNeedDelayMorphingWithLongPress() == true)
                    {
                        skipShowDescription = true;
                    }
                    else
                    {
                        skipShowDescription = false;
                        PlayFocusedItemMorphing(layerView);
                    }
                }
            }

            ScrollViewOffsetChanged(groupIndex, itemIndex);
            // Tile and type are one-shot: the next focus arrival defaults to AutoFocus unless
            // something stores new ones.
            CurrentFocusData.FocusedTile = null;
            CurrentFocusData.FocusType = SetFocusType.AutoFocus;
            CurrentLayerview = layerView;
            requestModeData = null;
            UpdateLayerOrder();
            return ret;
        }

        public bool ItemFocusLost(LayerViewWrapper layerView)
        {
            if (layerView == null)
            {
                return false;
            }
            // Re-runs the input device check so morphing is released once focus leaves (0,0), then
            // hides the layer's information.
            InputDeviceChangedEvent();
            layerView.ControlLayer(Command.HideInformation);
            return true;
        }

        public void TryPlayFocusedItemMorphing(int groupIndex, int itemIndex)
        {
            FSLogger.InfoC("");
            LayerViewWrapper lv = GetLoadedItemView<LayerViewWrapper>(groupIndex, itemIndex);
            if (lv != null)
            {
                PlayFocusedItemMorphing(lv);
            }
        }

        /// <summary>
        /// Shows the layer's information and starts morphing with the layer's height anchored at
        /// the top, but only when the layer reports that morphing applies.
        /// </summary>
        private void PlayFocusedItemMorphing(LayerViewWrapper layerView)
        {
            if (layerView != null)
            {
                layerView.ControlLayer(Command.ShowInformation);
                int height = layerView.GetMorphingHeight(out bool setMorphing); 
                FSLogger.InfoC("height[" + height + "]");
                if(setMorphing)
                {
                    PlayFocusedItemMorphing(height, "KeepTop");
                }
            }
        }


        /// <summary>
        /// Plays the morphing deferred during a long press, once, on the layer focused at the time
        /// the press ends.
        /// </summary>
        public void LongPressEnd()
        {
            FSLogger.DebugC("");
            if (skipShowDescription == true && CurrentLayerview != null)
            {
                skipShowDescription = false;
                PlayFocusedItemMorphing(CurrentLayerview);
            }
        }


        private void OnRepeatKeyEvent(object sender, FLUX.Component.RepeatKeyManager.RepeatKeyEventArgs repeatKeyEventArgs)
        {
            FSLogger.InfoC("OnRepeatKeyEvent[" + FSLogger.GetEnumName(repeatKeyEventArgs.EventType) + "]");
            switch (repeatKeyEventArgs.EventType)
            {
                case FLUX.Component.RepeatKeyManager.EventType.Start:
                    Tizen.TV.Service.ViewPlugin.Page.CurrentState.LongPressed = true;
                    break;

                // Up ends a long press only if Start was seen, so short presses never call
                // LongPressEnd.
                case FLUX.Component.RepeatKeyManager.EventType.Up:
                    if (Tizen.TV.Service.ViewPlugin.Page.CurrentState.LongPressed == true)
                    {
                        Tizen.TV.Service.ViewPlugin.Page.CurrentState.LongPressed = false;
                        LongPressEnd();
                    }
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Switches the shown tab to group tabIndex + 1, optionally with the two-stage swap
        /// animation, and always fixes the layer order at the end.
        /// </summary>
        public void TabFocusChanged(int tabIndex, bool withAni = false)
        {
            using (new CheckTime("TabFocusChanged"))
            {
                // A swap still running is cancelled: currentTabGroup goes back to the tab that was
                // fading out, which fades back in. Example: group 1 to 2 then tab 2 within 100 ms
                // leaves pre 1 and current 3.
                if (swapoutAniTimer.IsRunning())
                {
                    swapoutAniTimer.Stop();
                    currentTabGroup = preTabGroup;
                    SetLayerViewForAni(currentTabGroup, 1, 0, true);   // change stop group op data
                    ControlAllLayer(Command.CheckVisibility, new CommandArgs(onShow), -1, -1);  // restore visibility
                }

                // Selecting the tab already shown changes nothing but the layer order.
                if (currentTabGroup != tabIndex + 1)
                {
                    preTabGroup = currentTabGroup;
                    currentTabGroup = tabIndex + 1;
                    FSLogger.DebugC($"TabFocusChanged[{preTabGroup}]->[{currentTabGroup}]");
                    ControlAllLayer(Command.CheckVisibility, new CommandArgs(onShow), -1, -1);  // set visibility
                    // With animation the old tab fades out now and the timer finishes the swap;
                    // without it the bridge, reset and new tab's full opacity happen at once.
                    if (withAni)
                    {
                        SetLayerViewForAni(preTabGroup, 0, GetAnimationPosition(false), true);
                        swapoutAniTimer.Start();
                    }
                    else
                    {
                        (GetBridge() as FSScrollViewBridge)?.TabFocusChanged(preTabGroup, currentTabGroup);
                        ControlAllLayer(Command.Reset, null, preTabGroup);  // reset pre tab
                        SetLayerViewForAni(currentTabGroup, 1, 0, false);
                    }
                }

                UpdateLayerOrder();
            }
        }

        /// <summary>
        /// groupCount is used as a group index here; -1 or an index past the last group is ignored,
        /// and unloaded items are skipped.
        /// </summary>
        private void SetLayerViewForAni(int groupCount, float opacityValue, int unitPositionX, bool withAni, bool swapIn = false)
        {
            if (groupCount != -1 && GetBridge().GetGroupCount() > groupCount)
            {
                for (int item = 0; item < GetBridge().GetItemCount(groupCount); item++)
                {
                    LayerViewWrapper lv = GetLoadedItemView<LayerViewWrapper>(groupCount, item);
                    if (lv != null)
                    {
                        lv.SetSwapAnimation(opacityValue, unitPositionX, withAni, swapIn);
                    }
                }
            }
        }

        /// <summary>
        /// Only "media_control" changes while shown and with a current layer act; a "setMedia"
        /// control re-measures that layer's morphing width, and compId is only logged.
        /// </summary>
        public void OnChangeValue(string key, object value)
        {
            if (key == "media_control")
            {
                if (CurrentLayerview != null && onShow == true)
                {
                    Dictionary<string, string> keyValue = value as Dictionary<string, string>;
                    if (keyValue != null)
                    {
                        keyValue.TryGetValue("compId", out string compId);
                        keyValue.TryGetValue("control", out string control);

                        FSLogger.InfoC($"compId: {compId}, control: {control}");

                        if (control == "setMedia")
                        {
                            CurrentLayerview.SetMorphingWidth();
                        }
                    }
                }
            }
        }

        public void OnChangeValue(Vdb.StringKey key, string value)
        {
            return;
        }

        public void OnChangeValue(Vdb.IntegerKey key, int value)
        {
            return;
        }
    }
}
