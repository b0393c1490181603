/*
 * Backs one layer of a page: it observes a MultiLayerViewModel, passes the model's change
 * notifications to virtual hooks, and keeps the layer's last focus position, on-screen visibility
 * and placement of its background layout layerBg. Derived classes build layerBg in CreateLayerView
 * and override the hooks, many of which do nothing or return false or null here. Start registers
 * the view as an observer and Stop removes it, both guarded by vmStart, and UpdateViewModel swaps
 * models by calling Stop and then Start. UpdateParent moves layerBg between parent layouts and
 * records layerCount, which gates FocusGained and is reset to -1 by SwapOut. OnDestroy stops
 * observing and detaches layerBg at once, then sends the disposal of the dim overlay, key timer
 * and layerBg through FSEventManager at low priority.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.Application.Window;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.FLUX.Component.Extension;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.ViewPlugin.Common;
using Tizen.TV.UIFW.UIConfig;
using Tile = Tizen.TV.Service.CoBA.BPI.Tile;

namespace Tizen.TV.Service.ViewPlugin.Page
{
    public class LayerView : PageViewBase
    {
        /// <summary>
        /// Per-instance number taken from the shared static counter by post-increment, so the first
        /// LayerView gets 0 and the second gets 1; it is used in LogTag, for example
        /// "[LayerView_0]".
        /// </summary>
        internal readonly int Serial = lastSerial++;
        protected MultiLayerViewModel vm;
        protected string LogTag;
        public event Action<int, int, string, float> UpdateBackgroundOffset = null;
        public delegate void ParentUpdateLayoutDelegator(bool withAni);

        private const int NUM_OF_CREATE_REQUEST = 5;
        protected string tag = "LayerBase";
        /// <summary>
        /// Overlay created by SetDim(true) on top of parentLayout and disposed by SetDim(false) or
        /// OnDestroy; it stays null while no dim is shown.
        /// </summary>
        protected Layout dimLayout = null;
        /// <summary>
        /// Layout that currently holds layerBg; it is set by CreateViews and UpdateParent and
        /// cleared by SwapOut or by UpdateParent with a non-Layout parent.
        /// </summary>
        protected Layout parentLayout = null;
        /// <summary>
        /// Root layout of this layer, expected to be built by a derived CreateLayerView; touch,
        /// wheel, padding, height and parenting all act on it.
        /// </summary>
        protected Layout layerBg = null;
        /// <summary>
        /// Created lazily on the first primary-button press in outside-touch mode and used to
        /// throttle the fed "TouchOut" key; disposed when that mode is turned off and in OnDestroy.
        /// </summary>
        private Timer keyTimer = null;

        public LayerViewStyleData StyleData { get; protected set; }

        /// <summary>
        /// Position of this layer among the page's layers, as assigned by UpdateParent; -1 means
        /// unplaced, and LayerFocusGained raises nothing while it is negative.
        /// </summary>
        protected int layerCount = -1;
        protected int LastFocusItemIndex { get; private set; } = 0;
        protected int LastFocusGroupIndex { get; private set; } = 0;
        protected int LastFocusOffset { get; private set; } = 0;
        public bool Focused { get; protected set; } = false;
        public bool DisplayedOnScreen { get; protected set; } = false;
        public bool UseNulledResource { get; protected set; } = true;
        /// <summary>
        /// True at construction and after ResetLayerList; the base TrySetFocus clears it, and
        /// GetInitState reports it.
        /// </summary>
        protected bool isInitState = true;
        protected virtual FocusState FocusState => new FocusState(FocusType.Middle);
        protected virtual FocusState MenuFocusState => new FocusState(FocusType.Last);
        /// <summary>
        /// Highest group count seen by NotifyVisibilityChange while visibility stayed the same; it
        /// only ever grows from its starting value of 1.
        /// </summary>
        private int sectionCount = 1;
        public ParentUpdateLayoutDelegator ParentUpdateLayout = null;
        /// <summary>
        /// Records whether outside-touch mode is on, so the handler and the enlarged touch area are
        /// applied and removed only once each.
        /// </summary>
        private bool touchEnable = false;

        /// <summary>
        /// True while this view is registered as an observer of vm; it keeps Start from adding the
        /// observer twice and Stop from removing an observer that was never added.
        /// </summary>
        protected bool vmStart = false;
        private FluxAnimation opacityAni = null;

        /// <summary>
        /// Base hook: it only marks the view as past its initial state and reports failure; derived
        /// views perform the actual focus move and return whether it worked.
        /// </summary>
        internal virtual bool TrySetFocus(SetFocusType focusType, int preFocusPositionX = -1)
        {
            isInitState = false;
            return false;
        }
        public bool UseSimpleObject = false;

        public bool ForcedUrgent = false;
        public string ForcedLayerStyle { get; set; } = null;
        public bool SyncRow { get; set; } = false;

        protected bool bIsInEditMode = false;
        public bool IsLayerInEditMode()
        {
            return bIsInEditMode;
        }

        /// <summary>
        /// The constructor registers with the model, builds style data from the model's root tile
        /// when there is one, and prepares a 150 ms opacity animation that holds its final value
        /// when stopped.
        /// </summary>
        public LayerView(MultiLayerViewModel vm) : base()
        {
            LogTag = $"[LayerView_{Serial}]";
            FSLogger.DebugC("{0}.ctor", LogTag);
            this.vm = vm;

            vmStart = false;
            // vmStart was just cleared, so Start always adds this view as an observer here, unless
            // vm is null.
            Start();

            StyleData = new LayerViewStyleData();
            // Values from an object initializer are applied only after the constructor returns, so
            // ForcedLayerStyle is still null during this first Update; UpdateLayerStyleData uses
            // it later.
            if (vm?.GetRoot() != null)
            {
                StyleData.Update(vm.GetRoot(), ForcedLayerStyle);
            }

            this.opacityAni = new FluxAnimation(150)
            {
                DefaultAlphaFunction = VPGUIConfig.ALPHAFUNCTION_FLUX_BASIC,
                EndAction = Animation.EndActions.StopFinal
            };
        }
        protected virtual bool layerBg_WheelEvent(object source, View.WheelEventArgs e)
        {
            return false;
        }

        /// <summary>
        /// Restores the saved list position from the model, or re-applies the current one when the
        /// model has none, so callers can call it without checking first.
        /// </summary>
        private void LoadPosition()
        {
            // Example: with no LastPosition and current indices group 1, item 4, offset 0, the
            // fallback rebuilds (1, 4, 0) and SetLastFocusIndex writes the same values back.
            var listPosition = vm.LastPosition ?? new ListViewModel.Position(LastFocusGroupIndex, LastFocusItemIndex, LastFocusOffset);
            SetLastFocusIndex(listPosition.Group, listPosition.Item, listPosition.Offset);
            FSLogger.InfoC("lastFocusGroupIndex = {0}, lastFocusItemIndex = {1}, lastFocusOffset = {2}", LastFocusGroupIndex, LastFocusItemIndex, LastFocusOffset);
        }
        // Good hooking opportunity for derived class
        // Called to show up
        // Apply cached status to UI
        internal virtual void SwapIn()
        {
            using (new CheckTime("ContentLayerBaseView SwapIn"))
            {
                LoadPosition();
            }
        }

        internal int GetLayerGap()
        {
            return StyleData?.LayerGap ?? 0;
        }

        /// <summary>
        /// Replaces the observed model. When the new model differs, the view first stops observing
        /// the old one so no notifications from it arrive after the switch; Start then attaches to
        /// the current model, and it does nothing if the view is already attached.
        /// </summary>
        public void UpdateViewModel(MultiLayerViewModel updateModel)
        {
            if (vm != updateModel)
            {
                Stop(false);
                vm = updateModel;
            }

            Start();
        }

        public virtual ListViewModel.Position GetListPosition()
        {
            return new ListViewModel.Position(LastFocusGroupIndex, LastFocusItemIndex, LastFocusOffset);
        }
        // Good hooking opportunity for derived class
        internal virtual void SwapOut()
        {
            // A layerCount of -1 marks the layer as unplaced, so FocusGained stays silent until
            // UpdateParent assigns a new count; the focus position goes back to group 0, item 0,
            // offset 0.
            layerCount = -1;
            SetLastFocusIndex(0, 0, 0);
            parentLayout = null;
        }

        /// <summary>
        /// Consumes a key-down of "Up" so it goes no further, and lets every other key pass by
        /// returning false.
        /// </summary>
        private bool OnTopListKeyEvent(object sender, View.KeyEventArgs e)
        {
            if (e.Key.State == Key.StateType.Down)
            {
                if (e.Key.KeyPressedName == "Up")
                {
                    FSLogger.DebugC("Top list receive Up key");
                    return true;
                }
            }
            return false;
        }

        public override void CreateViews(object parent)
        {
            FSLogger.DebugC("{0}.CreateViews", this.tag);
            // A parent that is not a Layout, including null, is logged and nothing is created, so
            // CreateLayerView runs only when layerBg has somewhere to go.
            this.parentLayout = parent as Layout;
            if (this.parentLayout == null)
            {
                FSLogger.ErrorC("parent view is null");
                return;
            }
            // Derived classes build layerBg in this hook; the handlers below are attached only if
            // it produced one, and OnDestroy detaches the same two handlers.
            CreateLayerView();
            if (layerBg != null)
            {
                layerBg.WheelEvent += layerBg_WheelEvent;
                layerBg.TouchEvent += LayerBg_TouchEvent;
            }
        }

        /// <summary>
        /// Returning true consumes every touch on layerBg, so touches do not pass through the layer
        /// to the views behind it.
        /// </summary>
        private bool LayerBg_TouchEvent(object source, View.TouchEventArgs e)
        {
            FSLogger.InfoC("");
            return true;
        }

        /// <summary>
        /// Routes each model event to its matching virtual hook. Event types not listed here are
        /// ignored, and a reset rebuilds through ResetViews with its default arguments.
        /// </summary>
        public override void OnNotify(PageViewModelEventArgs args)
        {
            FSLogger.DebugC("{0}.OnNotify {1}", tag, args);
            switch (args.Type)
            {
                case PageViewModelEventArgs.PageEventType.ViewModelUpdateItem:
                    OnUpdateItem(args.GroupIndex, args.ItemIndex, args.Tile);
                    break;
                case PageViewModelEventArgs.PageEventType.ViewModelRemoveItem:
                    OnRemoveItem(args.GroupIndex, args.ItemIndex);
                    break;
                case PageViewModelEventArgs.PageEventType.ViewModelInsertItem:
                    OnInsertTile(args.GroupIndex, args.ItemIndex, args.Tile);
                    break;
                case PageViewModelEventArgs.PageEventType.ViewModelInsertGroup:
                    OnInsertGroup(args.GroupIndex, args.Tile);
                    break;
                case PageViewModelEventArgs.PageEventType.ViewModelRemoveGroup:
                    OnRemoveGroup(args.GroupIndex);
                    break;
                case PageViewModelEventArgs.PageEventType.ViewModelUpdateGroup:
                    OnUpdateGroup(args.GroupIndex, args.Tile);
                    break;
                case PageViewModelEventArgs.PageEventType.ViewModelReset:
                    ResetViews();
                    break;
                case PageViewModelEventArgs.PageEventType.CancelRequestMove:
                    OnCancelRequestMove();
                    break;
            }
        }

        public virtual bool AddLastItemBindRequestedCallback(Action<NList> onLastVisibleItemBindRequested)
        {
            return false;
        }

        #region show influence
        public virtual void ControlBridge(bool bind) { }
        #endregion

        protected virtual void OnCancelRequestMove() { }

        protected virtual void OnInsertTile(int groupIndex, int itemIndex, TileViewModel tile, bool isPrecreation = false) { }
        protected virtual void OnInsertGroup(int groupIndex, TileViewModel tile) { }
        protected virtual void OnRemoveGroup(int groupIndex) { }
        protected virtual void OnUpdateGroup(int groupIndex, TileViewModel tile) { }

        protected virtual void OnRemoveItem(int groupIndex, int itemIndex) { }
        protected virtual void OnUpdateItem(int groupIndex, int itemIndex, TileViewModel tile) { }
        public virtual void NeedUpdateLayout(bool enable)
        {
        }

        public virtual ComponentBase BaseComponent()
        {
            return null;
        }

        public virtual void SetMorphingWidth()
        {
        }

        internal virtual int GetFocusedItemPositionX()
        {
            return 0;
        }

        protected virtual void CreateLayerView()
        {
        }

        internal virtual void ListFocusChange(int groupIndex, int itemIndex)
        {
            this.FocusChanged?.Invoke(groupIndex, itemIndex);
        }

        /// <summary>
        /// FocusGained carries this layer's index, so it is raised only after UpdateParent has
        /// given the layer a non-negative count.
        /// </summary>
        internal virtual void LayerFocusGained()
        {
            if (this.layerCount >= 0)
            {
                FocusGained?.Invoke(this.layerCount);
            }
        }

        internal virtual void LongPressEnd()
        {
        }

        public event Action<int, int> FocusChanged = null;
        public event Action<int> FocusGained = null;

        protected virtual void ItemClick(int groupIndex, int itemIndex)
        {
            OnItemClicked?.Invoke(groupIndex, itemIndex);
        }

        #region IView<T> methods
        public event Action<int, int> OnItemClicked = null;

        public virtual void UnSelected()
        {
            // only for tab view
        }

        public virtual void OnSelected()
        {
            // only for tab view
        }

        public virtual UnitPosition GetSelectedItemPosition()
        {
            return null;
        }

        /// <summary>
        /// Logs the model's data list before the null check, then refreshes the style data only
        /// when a parent tile is given; with a null tile the style is left unchanged.
        /// </summary>
        public virtual void SetLayerProperty(Tile parentTile)
        {
            FSLogger.DebugC("{0}.SetBackground data={1}", this.tag, TileUtils.Describe(this.vm.GetDataList()));
            if (parentTile == null) { return; }

            this.UpdateLayerStyleData();

            FSLogger.DebugC("{0}.SetBackground done", tag);
        }

        public virtual void PaddingChanged()
        {
        }

        /// <summary>
        /// The base reset only reloads the saved list position; the arguments are for derived views
        /// that rebuild their items.
        /// </summary>
        public virtual void ResetViews(bool needDefaultFocus = true, TileViewModel defaultFocus = null, bool withControlBridge = false)
        {
            LoadPosition();
        }

        public override Tile GetFocusedTile()
        {
            return null;
        }

        /// <summary>
        /// Leaving the screen also turns off outside-touch mode, so a hidden layer no longer
        /// captures touches outside its bounds or feeds "TouchOut" keys.
        /// </summary>
        public override void OnHide()
        {
            FSLogger.DebugC("{0}.OnHide", this.tag);
            DisableOutsideTouchEvent();
        }

        public override void OnShow(bool withAni = false)
        {
            FSLogger.DebugC("{0}.OnShow, withAni = {1}", tag, withAni ? "T" : "F");
        }

        public Tile GetRootTile()
        {
            return vm?.GetRoot();
        }

        internal virtual void OnEnlargeChanged()
        {
            OnRelayout();
        }

        internal virtual void OnHighContrastChanged()
        {
            OnRelayout();
        }
        internal virtual void OnHideAfterAnimation()
        {
            FSLogger.DebugC("{0}.OnHideAfterAnimation", this.tag);
        }
        internal virtual void ResetLayerList()
        {
            FSLogger.DebugC("{0}.ResetLayerList", this.tag);
            isInitState = true;
        }
        /// <summary>
        /// Refreshes the style data and then calls SetLayerProperty with the root tile, which
        /// refreshes the style again when that tile is not null; the enlarge and high-contrast
        /// changes both come through here.
        /// </summary>
        internal virtual void OnRelayout()
        {
            this.UpdateLayerStyleData();
            this.SetLayerProperty(vm.GetRoot());
        }

        /// <summary>
        /// Shows or removes a dark overlay over this layer. Only one overlay exists at a time, and
        /// it is created only when the layer has a parent to hold it.
        /// </summary>
        internal virtual void SetDim(bool isDim)
        {
            if (isDim)
            {
                if (dimLayout == null && parentLayout != null)
                {

                    // The overlay covers the layer plus the gap below it: for example a layer 300
                    // units high with a LayerGap of 40 gets a 340-unit-high overlay, anchored at
                    // the parent's top centre.
                    dimLayout = new Layout(LayoutTypes.Linear)
                    {
                        Name = "Layer_dimLayout",
                        ThemeBackgroundColorChip = "CC_Dim50",
                        PositionUsesPivotPoint = true,
                        ParentOrigin = ParentOrigin.TopCenter,
                        PivotPoint = PivotPoint.TopCenter,
                        UnitSizeWidth = layerBg.UnitSize.Width,
                        UnitSizeHeight = (layerBg.UnitSize.Height + GetLayerGap()),
                    };
                    // The overlay passes no touch or gesture events on, and RaiseToTop puts it
                    // above the layer's other children in the parent.
                    dimLayout.DispatchTouchEvents = false;
                    dimLayout.DispatchGestureEvents = false;
                    dimLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
                    dimLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
                    parentLayout.Add(dimLayout);
                    dimLayout.RaiseToTop();

                    // The hover handler returns false, so hover events are not consumed; it is
                    // attached here so it can be detached before disposal.
                    dimLayout.HoverEvent += DimLayoutHoverEvent;
                    dimLayout.UpdateLayout();
                }
            }
            else
            {
                // The handler is detached before disposal; DisposeAndErase also sets the field to
                // null, so the next SetDim(true) builds a fresh overlay.
                if (dimLayout != null)
                {
                    dimLayout.HoverEvent -= DimLayoutHoverEvent;
                }

                EraseUtil.DisposeAndErase(ref dimLayout);
            }
        }

        private bool DimLayoutHoverEvent(object source, View.HoverEventArgs e)
        {
            return false;
        }

        /// <summary>
        /// Widens layerBg's touch area so presses outside the layer reach TouchLayoutTouchEvent,
        /// which then feeds a "TouchOut" key; the touchEnable flag keeps the handler from being
        /// attached twice.
        /// </summary>
        protected void EnableOutsideTouchEvent()
        {
            FSLogger.InfoC("");
            if (touchEnable == false)
            {
                FSLogger.InfoC("");
                layerBg.TouchEvent += TouchLayoutTouchEvent;

                var width = DisplayMetrics.Instance.UnitToPixel(VPGUIConfig.WINDOW_UNIT_WIDTH);
                var height = DisplayMetrics.Instance.UnitToPixel(VPGUIConfig.WINDOW_UNIT_HEIGHT);
                // Offsets of one full window width to the left and right and one full window
                // height up and down let touches anywhere on screen, beyond the layer's own
                // bounds, hit layerBg.
                layerBg.TouchAreaOffset = new Offset(-width, width, height, -height);
                // Gestures are kept from going up to the parent while outside-touch mode is on;
                // DisableOutsideTouchEvent turns this back on.
                layerBg.DispatchParentGestureEvents = false;
                touchEnable = true;
            }
        }
        /// <summary>
        /// Undoes EnableOutsideTouchEvent step for step and also disposes the throttle timer, so
        /// the next activation starts with no pending interval.
        /// </summary>
        protected void DisableOutsideTouchEvent()
        {
            if (touchEnable == true)
            {
                FSLogger.InfoC("");
                layerBg.TouchEvent -= TouchLayoutTouchEvent;
                layerBg.TouchAreaOffset = new Offset(0, 0, 0, 0);
                layerBg.DispatchParentGestureEvents = true;
                EraseUtil.DisposeAndEraseTimer(ref keyTimer);
                touchEnable = false;
            }
        }
        /// <summary>
        /// On a primary-button press it feeds a synthetic "TouchOut" key-down into the window, at
        /// most once per 300 ms quiet period, and always consumes the touch.
        /// </summary>
        private bool TouchLayoutTouchEvent(object source, View.TouchEventArgs e)
        {
            FSLogger.InfoC("");
            if (e.Touch.GetMouseButton(0) == MouseButton.Primary)
            {
                if (e.Touch.GetState(0) == PointStateType.Down)
                {
                    FSLogger.InfoC("TouchEvent");
                    if (keyTimer == null)
                    {
                        // The tick handler returns false, which stops a NUI Timer after its first
                        // tick, so the timer only marks a single 300 ms window after each press.
                        keyTimer = new Timer(300);
                        keyTimer.Tick += (object keySource, Timer.TickEventArgs keyEvent) =>
                        {
                            return false;
                        };
                    }
                    // A key is fed only when no window is running. Because Start below restarts
                    // the interval, presses that come within 300 ms of each other feed just one
                    // "TouchOut" key.
                    if (keyTimer.IsRunning() == false)
                    {
                        var key = new Key()
                        {
                            State = Key.StateType.Down,
                            KeyPressedName = "TouchOut"
                        };
                        Tizen.NUI.Window.Instance.FeedKey(key);
                    }
                    keyTimer.Start();
                }
            }

            return true;
        }

        internal int GetLayerCount()
        {
            return this.layerCount;
        }

        /// <summary>
        /// Tells callers whether the layer is still in its initial state, meaning no TrySetFocus
        /// has run since construction or the last ResetLayerList.
        /// </summary>
        internal bool GetInitState()
        {
            FSLogger.InfoC("isInitState {0}", isInitState ? "T" : "F");
            return this.isInitState;
        }

        internal virtual void UpdateDummyResource(bool useNulledResoure)
        {
            this.UseNulledResource = useNulledResoure;
        }

        /// <summary>
        /// Returns true only when visibility actually changes; the tile and every group tile then
        /// get a show or hide call. When visibility is unchanged, only the section count may grow.
        /// </summary>
        internal virtual bool NotifyVisibilityChange(Tile tile, bool visible)
        {
            // The count is -1 when the model or its group list is null, and -1 can never exceed
            // sectionCount, so that case changes nothing.
            int newSectionCount = this.vm?.GetGroupList()?.Count ?? -1;

            if (this.DisplayedOnScreen != visible)
            {
                FSLogger.InfoC("[{0}][{1}][{2}]", visible ? "Show" : "Hide", tile?.ID, tile?.CurrentElement?.Title);

                this.DisplayedOnScreen = visible;
                if (this.DisplayedOnScreen)
                {
                    tile?.InvokeShow();
                }
                else
                {
                    tile?.InvokeHide();
                }

                this.NotifyVisibilityChangeToSection(this.DisplayedOnScreen);

                return true;
            }
            else
            {
                // re-arrange section
                if (this.sectionCount < newSectionCount)
                {
                    // Example: sectionCount 1 and 3 groups gives 3; a later call with 2 groups
                    // leaves it at 3.
                    this.sectionCount = newSectionCount;
                }
                return false;
            }
        }

        /// <summary>
        /// Forwards the show or hide to each group's tile, skipping groups whose Tile is null; an
        /// empty or missing group list does nothing.
        /// </summary>
        private void NotifyVisibilityChangeToSection(bool isVisible)
        {
            var groupList = this.vm?.GetGroupList();
            if (groupList != null && groupList.Count > 0)
            {
                foreach (var groupTile in groupList)
                {
                    FSLogger.DebugC("{0} VisibilityChange : {1}", groupTile.Tile?.ID, isVisible ? "T" : "F");

                    if (isVisible == true)
                    {
                        groupTile.Tile?.InvokeShow();
                    }
                    else
                    {
                        groupTile.Tile?.InvokeHide();
                    }
                }
            }
        }

        internal virtual void ReloadView()
        {
        }

        /// <summary>
        /// Moves layerBg under a new parent when the index or the parent changes, detaches it when
        /// the parent is not a Layout, and always records the new index.
        /// </summary>
        internal void UpdateParent(object parent, int count)
        {
            using var checkTime = new CheckTime("UpdateParent");
            Layout updateLayoutParent = parent as Layout;
            // Example: same parent, layerCount 1, count 2, so the layer is re-added and layerCount
            // becomes 2. With the same parent and the same count, only the assignment at the end
            // runs.
            if (updateLayoutParent != null && (layerCount != count || parentLayout != updateLayoutParent))
            {
                // Possible Update depth change
                // 1) Top(Common) layer [A]-[B]
                // 2) Unfocused Layer [C]
                // 3) Case A) When layer to move, it's parent may at focused depen. sequence [A -> A+1]-[B +2] -> [C] ==> [C+1]
                // 4) Case B) Other case, sequence [C] -> [C+1] -> [A1, B+2]

                FSLogger.DebugC("Updateparent {0}", count);

                //Background == ContentLayerBackgroundLayout == parent 
                //layer == ContentLayerBaseView == layerBg
                var backgroundLayout = updateLayoutParent as ContentLayerBackgroundLayout;
                if (backgroundLayout != null)
                {
                    try
                    {
                        // Another layer still held by this background is looked up by name and
                        // removed before this one takes its place; a layer without a name is left
                        // in place, and any exception here is only logged.
                        var backgroundChildLayer = backgroundLayout.ChildLayout;
                        if (backgroundChildLayer != null && backgroundChildLayer != layerBg)
                        {       //부모에 다른 레이어가 있으면 메모리 걱정되니까 remove
                            FSLogger.InfoC("Find RemoveChild {0}", backgroundChildLayer.Name);
                            if (!string.IsNullOrWhiteSpace(backgroundChildLayer.Name) && backgroundLayout.FindChildByName(backgroundChildLayer.Name) is { } child)
                            {
                                backgroundLayout.Remove(child);
                                FSLogger.InfoC("RemoveChild - END {0}", child.Name);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        FSLogger.ErrorC("RemoveChild Exception, {0}", e.Message);
                    }
                    // The background now points at this layer whether or not the removal above
                    // worked.
                    backgroundLayout.ChildLayout = this.layerBg;
                }

                // Unparent comes before Add so that layerBg has a single parent, including when it
                // is re-added to the same layout.
                this.layerBg.Unparent();
                this.parentLayout = updateLayoutParent;
                this.parentLayout.Add(this.layerBg);
            }
            else if (updateLayoutParent == null)
            {
                // A non-Layout or null parent leaves the layer detached, but the count below is
                // still recorded.
                this.layerBg.Unparent();
                this.parentLayout = null;
            }
            this.layerCount = count;
        }

        internal virtual bool HasFocus()
        {
            return false;
        }
        internal int GetTotalChildCount()
        {
            return vm?.GetTotalChildCount() ?? 0;
        }

        internal int GetVisibleChildCount(int groupIndex)
        {
            return vm?.GetVisibleChildCount(groupIndex) ?? 0;
        }

        internal virtual string GetLayerType()
        {
            return VPGUIConfig.DEFAULT_LAYER_TYPE;
        }

        // LayerView.OnDestroy should call earlier than ScrollLayoutListable::ActivateLayer::RemoveFocusObserver, DetachScroller, Stop
        // ScrollLayoutListable::ActivateLayer::RemoveFocusObserver, DetachScroller, Stop should be unaffected with destroyed LayerView
        public override void OnDestroy()
        {
            FSLogger.DebugC("OnDestroy");
            // Stopping first removes this view from the model's observers, so no notifications
            // reach it while it is being torn down.
            this.Stop(false);

            layerBg?.Unparent();
            if (layerBg != null)
            {
                layerBg.WheelEvent -= layerBg_WheelEvent;
                layerBg.TouchEvent -= LayerBg_TouchEvent;
            }
            // The event handlers are removed before the animation is disposed; the remaining
            // disposal is handed to FSEventManager at low priority.
            EraseUtil.DisposeAndEraseAni(ref opacityAni);

            // Inside the callback, DisableOutsideTouchEvent reads layerBg, so it runs before
            // layerBg is disposed; the dim overlay loses its hover handler before its own
            // disposal.
            FSEventManager.Send<FSEventManager.Object>((FSEventManager.Object o) =>
            {
                DisableOutsideTouchEvent();
                if (dimLayout != null)
                {
                    dimLayout.HoverEvent -= DimLayoutHoverEvent;
                }
                EraseUtil.DisposeAndErase(ref dimLayout);
                EraseUtil.DisposeAndEraseTimer(ref keyTimer);
                EraseUtil.DisposeAndEraseLayout(ref layerBg);
            }, null, FSEventManager.Priority.Low);
        }
        /// <summary>
        /// Stores the position later returned by GetListPosition and reapplied by LoadPosition.
        /// </summary>
        protected void SetLastFocusIndex(int groupIndex, int itemIndex, int offset)
        {
            FSLogger.InfoC("{0}.SetLastFocusIndex[{1}x{2}]", tag, groupIndex, itemIndex);
            LastFocusGroupIndex = groupIndex;
            LastFocusItemIndex = itemIndex;
            this.LastFocusOffset = offset;
        }

        public virtual int GetMorphingHeight(out bool morphing)
        {
            morphing = false;
            return 0;
        }
        public virtual bool IsNeedDelayMorphingWithLongPress()
        {
            return true;
        }

        /// <summary>
        /// Puts layerBg back to the style's layer height, writing the size only when it differs,
        /// and always runs layout before returning that height.
        /// </summary>
        public int GetUnFocusedHeight()
        {
            if (this.layerBg.UnitSizeHeight != this.StyleData.LayerHeight)
            {
                this.layerBg.UnitSizeHeight = this.StyleData.LayerHeight;
            }
            this.layerBg.UpdateLayout();
            return this.StyleData.LayerHeight;
        }

        public virtual void ScrollStarted()
        {
        }

        public virtual void ScrollFinished()
        {
        }

        /// <summary>
        /// Registers with the model once. Repeated calls are harmless because vmStart blocks a
        /// second AddObserver, and with a null vm the flag is still set.
        /// </summary>
        public override void Start()
        {
            if (!vmStart)
            {
                vm?.AddObserver(this);
            }
            vmStart = true;
        }

        public virtual void OnItemClick(Tile tile)
        {
        }

        public override void OnFocusTransition(FocusState oldFocus, FocusState newFocus, bool animate)
        {
        }

        /// <summary>
        /// Removes the observer only if Start added it, then clears the flag so that a later Start
        /// registers again.
        /// </summary>
        public override void Stop(bool keepVM)
        {
            if (vmStart)
            {
                this.vm?.RemoveObserver(this);
            }
            vmStart = false;
        }

        /// <summary>
        /// Records the tile's group and item as the focus position, keeping the current offset. It
        /// returns false when the model cannot place the tile.
        /// </summary>
        public override bool SetFocus(bool defaultFocus, Tile tile, bool withAni)
        {
            var curr = vm.GetPosition(tile);
            if (curr != null)
            {
                FSLogger.InfoC("TrySetFocus Group(Tile focusTile, bool withAnimation) {0}, Item {1}", curr.Group, curr.Item);
                SetLastFocusIndex(curr.Group, curr.Item, this.LastFocusOffset);
                // With window focus the move is attempted now through TrySetFocus; otherwise only
                // the position is kept, to be applied later, and the call reports success.
                if (CurrentState.WindowFocused)
                {
                    return TrySetFocus(SetFocusType.AutoFocus);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// A layer counts as urgent if its style marks it urgent, if it has focus, or if
        /// ForcedUrgent was set from outside.
        /// </summary>
        protected bool GetUrgentLayer()
        {
            return StyleData.UrgentLayer || Focused || ForcedUrgent;
        }

        public override void OnStateChanged(string state, object param1, object param2 = null) { }

        /// <summary>
        /// Rebuilds style data from the root tile, tells listeners the layer's index, height,
        /// scroll type and scroll offset (as a float), and adjusts layerBg's left padding.
        /// </summary>
        protected virtual void UpdateLayerStyleData()
        {
            this.StyleData.Update(this.vm.GetRoot(), ForcedLayerStyle);

            this.UpdateBackgroundOffset?.Invoke(this.layerCount, this.StyleData.LayerHeight,
                this.StyleData.ScrollType, (float)this.StyleData.ScrollOffset);

            this.UpdateBackgroundColorChip();

            if(this.layerBg != null){
                // Full-content layers get no left padding, and others get the folded sidebar
                // width; layout is updated only when the padding actually changes.
                if ((this.layerBg.LayoutParam.Padding.Left == (this.StyleData.FullContent == true ? 0 : VPGUIConfig.SIDEBAR_FOLDED_WIDTH)) == false)
                {
                    this.layerBg.LayoutParam.Padding.Left = this.StyleData.FullContent == true ? 0 : VPGUIConfig.SIDEBAR_FOLDED_WIDTH;
                    this.layerBg.UpdateLayout();
                }
            }
        }

        private bool UpdateBackgroundColorChip()
        {
            return false;
        }

        public virtual bool TryStartMoveMode(int focusedLayerCount)
        {
            return false;
        }

        public override bool RequestMenu(Tile tile)
        {
            return false;
        }

        public override bool RequestMove(Tile tile, bool timeout = false)
        {
            return false;
        }

        public override bool CancelMoveMode()
        {
            return false;
        }

        public virtual bool SelectToEdit(Tile tile)
        {
            return false;
        }

        /// <summary>
        /// Shared by all LayerView instances, so serial numbers keep increasing across every layer
        /// created in the process.
        /// </summary>
        private static int lastSerial = 0;

    #endregion
    /// <summary>
    /// Static, so one TTSData instance is shared by all layers.
    /// </summary>
    public static TTSData ttsData = new TTSData();
    }
}
