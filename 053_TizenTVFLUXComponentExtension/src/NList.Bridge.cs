/*
 * Binds NList to an NListBridge data source, tears that binding down, and leaves edit mode. The
 * constructor builds a view tree: clipRoot holds viewArea, and viewArea holds a title area, a
 * ScrollableView, a focus-following view and a 1x1 render request view. It then wires focus,
 * execute, window, hover and pan handlers before binding the bridge. Binding copies ListInfo
 * settings into the scrollable view, subscribes to the bridge's item and gesture events, rebuilds
 * the items, queues a BIND_BRIDGE render event and focuses the initial group and item. Unbinding
 * reverses these steps and returns the old bridge; a bound bridge must be unbound before a
 * different one is bound. Rendering requests go to the scrollable view as render events, and
 * MAIN.renderUID is incremented on every bind and unbind.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Extension;
using static Tizen.TV.FLUX.Component.Component;
using System.ComponentModel;
using View = Tizen.NUI.BaseComponents.View;


namespace Tizen.TV.FLUX.Component.Extension
{
    public partial class NList
        : Component, IGraphicZoomGeometryUpdater
    {
        /// <summary>
        /// 편집모드 종료
        /// </summary>
        /// <param name="submit"></param>
        /// <param name="exitByUser">유저입력에 의해 편집모드 종료, 종료 취소가 가능하다.</param>
        private void ExitEditModePrivate(bool submit, bool exitByUser = true)
        {
            // Exit proceeds when edit mode is only prepared, not yet enabled, so a half-started
            // edit mode still gets its teardown; without a scrollable view there is nothing to
            // tear down.
            if ((!editModeEnabled && !editModePrepared) || scrollableView == null)
            {
                return;
            }

            FluxExLogger.InfoP("[%d1][%d2][%s1] ExitEditMode submit:%d3 backupFocusIndex:%d4 hasFocus:%d5",
                       (long)ID, (long)scrollableView.ID,
                       Convert.ToInt32(submit),
                       backupFocusIndex,
                       Convert.ToInt32(scrollableView.FlagFocus),
                       Name);

            // param layout: slot 0 is the exit-by-user flag, slot 1 is submit, slot 2 is read back
            // as the cancel flag and slot 3 stays 0 here. Listeners get the same array instance,
            // so they can write into it.
            var args = new ListEventArgs()
            {
                EventType = ListEventType.EditModeExited,
                param =  new int[4]{Convert.ToInt32(exitByUser), Convert.ToInt32(submit), 0, 0}
            };
            ListEvent?.Invoke(this, args);

            // Only a system-triggered exit reads listener answers back. A nonzero param[1] turns
            // the exit into a submit, and a nonzero param[2] cancels the exit, which returns
            // before any state is reset and leaves edit mode fully active.
            if (!exitByUser)
            {
                // 시스템 조건에 의해 exit 된 경우라면 callback 결과를 확인하여 취소를 확인한다.
                submit = Convert.ToBoolean(args.param[1]);
                var isCancelExit = Convert.ToBoolean(args.param[2]);

                FluxExLogger.InfoP("[%d1][%d2][%s1] ExitEditMode submit:%d3 CancelExit:%d4",
                           (long)ID, (long)scrollableView.ID, args.param[1],
                           args.param[2], 9999999L, Name
                          );
                if (isCancelExit)
                {
                    return;
                }
            }

            // The touch-intercept handler is only unsubscribed when the window still exists; if
            // the list has left its window, this step is skipped.
            if (AutoEditModeExitEnabled && scrollableView.window != null)
            {
                FluxExLogger.DebugP("Removed InterceptTouchEvent callback");
                scrollableView.window.InterceptTouchEvent -= OnWindowInterceptTouchEvent;
            }
            currentEditModeInstance = null;
            // Submit keeps the new arrangement, so the saved pre-edit focus index is dropped. Any
            // other exit tries to move the item back.
            if (submit)
            {
                backupFocusIndex = -1;
            }
            else
            {
                int backupGroup, backupItem;
                // Splits linear focus indexes into group and item parts; the check below treats a
                // -1 in either backup part as nothing to restore.
                ConvertMultigroupIndex(backupFocusIndex, out backupGroup, out backupItem);
                int currentGroup, currentItem;
                ConvertMultigroupIndex(scrollableView.CurrentFocusIndex, out currentGroup, out currentItem);
                if (backupGroup != -1 && backupItem != -1)
                {
                    // Notifies listeners before telling the bridge about the move. The bridge call
                    // uses backupGroup together with the current item index, currentItem.
                    NotifiedMoveData(currentGroup, currentItem, backupItem);
                    ownBridge.OnItemMoved(backupGroup, currentItem, backupItem);
                    // After the item is moved back, focus returns to the linear index that was
                    // saved before editing.
                    UpdateFocus(backupFocusIndex);
                }
            }

            // The end-of-edit render event is queued before the flags and range are reset, and
            // this happens for both submit and cancel.
            scrollableView.PutRenderEvent(new RenderEvent()
            {
                requestType = RenderEvent.EType.EDIT_MODE_END
            });
            // -1 in both range fields means no edit range is active.
            editModeRangeStart =-1;
            editModeRangeEnd = -1;
            editModeEnabled = false;

            // Arrows, the prepared flag, any dragged item, drag timers and the drag gesture
            // detector are all cleared, so a later edit session starts with no drag state left
            // over.
            EditModeArrowController.DetachArrows();
            editModePrepared = false;
            DropDraggingItem();
            ClearDragTimers();
            ClearItemDragGestureDetector();
        }

        #region public member variables
        //----------------------------------
        // Member Variables
        //----------------------------------
        public float ItemFocusScaleValue
        {
            // Backed by a bindable property: values are stored through SetValue and cast back from
            // GetValue. The other properties in this region that use a *Property field follow the
            // same pattern.
            get => (float)GetValue(ItemFocusScaleValueProperty);
            set => SetValue(ItemFocusScaleValueProperty, value);
        }

        public float ItemEditModeSelectedScale
        {
            get => (float)GetValue(ItemEditModeSelectedScaleProperty);
            set => SetValue(ItemEditModeSelectedScaleProperty, value);
        }

        /// <summary>
        /// 편집모드 화살표 Prev
        /// </summary>
        public Component EditModeArrowPrev
        {
            get => (Component)GetValue(EditModeArrowPrevProperty);
            set => SetValue(EditModeArrowPrevProperty, value);
        }

        /// <summary>
        /// 편집모드 화살표 Next
        /// </summary>
        public Component EditModeArrowNext
        {
            get => (Component)GetValue(EditModeArrowNextProperty);
            set => SetValue(EditModeArrowNextProperty, value);
        }

        /// <summary>
        /// 편집모드 selected 된 아이템의 UnitGap
        /// </summary>
        public int EditModeFocusedItemUnitGap
        {
            get => (int)GetValue(EditModeFocusedItemUnitGapProperty);
            set => SetValue(EditModeFocusedItemUnitGapProperty, value);
        }

        /// <summary>
        /// 편집모드 인디케이터의 위아래 간격
        /// </summary>
        public int EditModeIndicatorUnitGap
        {
            get => (int)GetValue(EditModeIndicatorUnitGapProperty);
            set => SetValue(EditModeIndicatorUnitGapProperty, value);
        }

        /// <summary>
        /// 복수 디바이스를 지원하기 위한 Unit Padding
        /// </summary>
        public Tizen.NUI.Extents UnitPadding
        {
            get => (Tizen.NUI.Extents)GetValue(UnitPaddingProperty);
            set => SetValue(UnitPaddingProperty, value);
        }

        private global::System.Action<int, int> landingFinished = null;

        /// <summary>
        /// A plain auto-property starting at 1, unlike the bindable properties around it.
        /// </summary>
        public float EditModeOpacity
        {
            get;
            set;
        } = 1;

        /// <summary>
        /// Edit-mode가 spotlight에 의해 exit될 때, 자동으로 종료되는 기능을 사용할 지 여부입니다.
        /// </summary>
        public bool AutoEditModeExitEnabled { get; set; } = true;
        #endregion


        #region private member variables
        //----------------------------------
        // Member Variables
        //----------------------------------
        private int initGroupIndex = 0;
        /// <summary>
        /// Initial focus position used by InitListPosition; RestoreListInfo and InitListPosition
        /// both overwrite it from the bridge's ListInfo.
        /// </summary>
        private int initItemIndex = 0;

        /// <summary>
        /// A 1x1 component that Initialize attaches under viewArea.
        /// </summary>
        private Component renderRequestView = new Component();
        private Dictionary<int, int> GroupItemCount = null;
        private int groupCount = 0;
        private int totalItemCount = 0;

        /// <summary>
        /// Null while no bridge is bound. BindBridge throws if this is already set to a different
        /// bridge, and UnbindBridge sets it back to null.
        /// </summary>
        private NListBridge ownBridge = null;
        /// <summary>
        /// A ConcurrentQueue, so events can be enqueued through PutMainEvent by the scrollable view
        /// while they are drained elsewhere. Pending bind requests are also moved into it on
        /// resume.
        /// </summary>
        private readonly ConcurrentQueue<MainEvent> queueR2M = new ConcurrentQueue<MainEvent>();
        private readonly List<MainEvent> listM2M = new List<MainEvent>();

        /// <summary>
        /// One recycler for item views and one for group titles; UnbindBridge clears each of them
        /// of the old bridge's entries.
        /// </summary>
        private readonly Recycler localRecycler = new Recycler(Recycler.RecyclerType.ItemView);
        private readonly Recycler titleTextRecycler = new Recycler(Recycler.RecyclerType.GroupTitle);

        private ScrollableView scrollableView = null;

        /// <summary>
        /// Edit-mode state: editModePrepared and editModeEnabled gate ExitEditModePrivate.
        /// backupFocusIndex is the focus to restore on cancel, with -1 meaning none. The range
        /// fields use -1 for no range.
        /// </summary>
        private bool editModeEnabled = false;
        private int backupFocusIndex = -1;
        private int editModeRangeStart = -1;
        private int editModeRangeEnd = -1;
        private bool editModePrepared = false;

        private EditModeArrowController editModeArrowController = null;

        private bool needToMoveInFocus = false;

        /// <summary>
        /// Holds the item list (NItems), the per-group entries (GroupItems) and renderUID, which
        /// bind, unbind, reset and rebind all read or change.
        /// </summary>
        private readonly MainThreadItems MAIN = new MainThreadItems();
        private IVisibilityChecker visibilityChecker = new ListHVisibilityChecker();

        private int? focusableFromIndex;
        private int? focusableToIndex;
        private readonly bool GlobalRecyclerEnabled = false;
        private bool enableWheelScroll = false;

        // Property Cache
        private Gesture.StateType lastGestureStateType = Gesture.StateType.Finished;
        private bool hoverLeaved = true;
        /// <summary>
        /// -1 means no tap recorded yet.
        /// </summary>
        private int lastTappedIndex = -1;

        private UnitSize itemUnitSize = null;

        private Dictionary<string, object> groupDividerPropertyMap = null;
        private Dictionary<string, object> itemDividerPropertyMap = null;

        /// <summary>
        /// Bind requests held back, at most one per key. ResumeFrameUpdate re-queues them all.
        /// </summary>
        private readonly Dictionary<int, MainEvent> pendingBindRequest = new Dictionary<int, MainEvent>();

        private int mouseArrowVerticalOffset = 0;
        private int mouseArrowHorizontalOffset = 0;
        private bool isFirstFocusIn = false;
        #endregion
        
        #region Creator
        /// <summary>
        /// Starts with looping off. Initialize must run before BindBridge, because binding uses the
        /// scrollable view it creates. A null bridge only logs, leaving the list unbound until
        /// BindBridge is called.
        /// </summary>
        public NList(string preset = "P_NListH_01", NListBridge bridge = null)
            : base(preset)
        {
            Initialize(LoopMode.OFF);
            BindBridge(bridge);
        }

        /// <summary>
        /// Only LoopMode.AUTO turns on the scrollable view's AutoLoop; any other mode leaves it
        /// off.
        /// </summary>
        public NList(LoopMode mode, string preset = "P_NListH_01", NListBridge bridge = null)
            : base(preset)
        {
            Initialize(mode);
            BindBridge(bridge);
        }

        /// <summary>
        /// 등록된 브릿지를 UnbindBridge한다.
        /// </summary>
        /// <returns>이전에 등록되어 있던 브릿지</returns>
        public NListBridge UnbindBridge()
        {
            // With no bridge bound, this logs and returns null without touching any state.
            if (ownBridge == null)
            {
                FluxExLogger.ErrorP("[RECYCLER] UNBIND BRIDGE Name [%s1] Bridge is null",
                    9999999L, 9999999L, 9999999L, 9999999L, 9999999L, Name);
                return null;
            }

            // Starts a new render generation; the RESET_ITEMS and BIND_BRIDGE events sent later
            // carry the current MAIN.renderUID.
            MAIN.renderUID++;
            // Clear Tasks
            RenderEvent renderEvent = new RenderEvent
            {
                requestType = RenderEvent.EType.UNBIND_BRIDGE
            };
            // The UNBIND_BRIDGE event is queued before any handler is detached or any item is
            // released.
            scrollableView.PutRenderEvent(renderEvent);

            // Detaching the gesture handlers stops the old bridge's detector from calling into
            // this list once it is unbound.
            ownBridge.nListTouchGestureDetector.TapDetected -= OnTapGestureDetector;
            ownBridge.nListTouchGestureDetector.LongPressDetected -= OnLongPressGestureDetector;
            ownBridge.nListTouchGestureDetector.TouchDetected -= OnTouchDetected;

            FluxExLogger.ErrorP("UnbindBridge %s1 renderCallback.UpdateDelegator = null",
                9999999L, 9999999L, 9999999L, 9999999L, 9999999L, Name);

            // Clear event
            ownBridge.ItemEvent -= OnItemEvent;

            // The renderer is disconnected, and ClearEvent runs, before the items and groups are
            // released.
            scrollableView.DisconnectRenderer();
            ClearEvent();

            FluxExLogger.InfoP("UnbindBridge : %s1", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, Name);
            NListBridge oldBridge = null;
            FluxExLogger.DebugP("MODIFY UnbindBridge 1");
            // The loop runs over a copy, so it does not depend on MAIN.NItems staying unchanged
            // while items are unbound.
            var items = new List<NListItem>(MAIN.NItems);
            foreach (var item in items)
            {

                // Entries that are null or have no component have nothing to unbind and are
                // skipped.
                if (item?.comp == null)
                {
                    continue;
                }

                UnbindComponentUID(item.uid);
            }

            localRecycler.LocalBridgeClear(ownBridge);
            FluxExLogger.DebugP("MODIFY UnbindBridge 2");
            // GroupItems is enumerated directly, so the unbind calls must not add or remove keys.
            // It is cleared only after the loop.
            foreach (var gp in MAIN.GroupItems)
            {
                UnbindGroupTitle(gp.Key, false);
                UnbindGroupDivider(gp.Key);
            }
            MAIN.GroupItems.Clear();

            titleTextRecycler.LocalBridgeClear(ownBridge);
            SaveListInfo();
            // Clearing SizeChanged stops the old bridge from calling SizeChangedCallback on this
            // list.
            ownBridge.SizeChanged = null;
            oldBridge = ownBridge;
            ownBridge = null;
            FluxExLogger.DebugP("[RECYCLER] UNBIND BRIDGE Name [%s1] Make Own Bridge is null ",
                9999999L, 9999999L, 9999999L, 9999999L, 9999999L, Name);
            // The caller gets the detached bridge back, for example to bind it again later.
            return oldBridge;
        }

        /// <summary>
        /// NList는 전송된 Bridge에 의해서 구동되며 Bridge를 바인딩 하고 나서야 동작한다.
        /// </summary>
        /// <param name="bridge">NList전용 Bridge</param>
        public void BindBridge(NListBridge bridge)
        {
            FluxExLogger.InfoP("[%d1][%s1] BindBridge", (long)ID, 9999999L, 9999999L, 9999999L, 9999999L, Name);
            // Binding null or the already bound bridge is a logged no-op.
            if (bridge == null || ownBridge == bridge)
            {
                FluxExLogger.ErrorP("[NList] Name [%s1] Same Bridge was binded return !! %d1",
                    bridge == null ? -1 : bridge.GetHashCode(), 9999999L, 9999999L, 9999999L, 9999999L, Name);
                return;
            }
            FluxExLogger.DebugP("[NList] BindBridge START ");

            // The render generation is bumped before ListInfo settings are restored.
            // RestoreListInfo throws if the bridge has no ListInfo.
            MAIN.renderUID++;
            RestoreListInfo(bridge);

            

            // Binding a different bridge while one is still bound throws; UnbindBridge has to be
            // called first.
            if(ownBridge!=null)
            {
                throw new Exception("Please check this ");
            }

            ownBridge = bridge;
            // The bridge takes this list's ID and size-change callback, and the list subscribes to
            // the bridge's item events and gesture detector.
            ownBridge.ID = ID;
            ownBridge.SizeChanged = SizeChangedCallback;

            ownBridge.ItemEvent += OnItemEvent;

            // Gesture Detected
            ownBridge.nListTouchGestureDetector.TapDetected += OnTapGestureDetector;
            ownBridge.nListTouchGestureDetector.LongPressDetected += OnLongPressGestureDetector;
            ownBridge.nListTouchGestureDetector.TouchDetected += OnTouchDetected;
        

            // Items are rebuilt and the BIND_BRIDGE render event is queued before the initial
            // focus is set.
            RebindItems();
            InitListPosition();
        }

        public void InitListPosition()
        {
            // Reset scrolling status
            if (scrollableView != null)
            {
                // Resets the scroll position first, then focuses the stored initial group and
                // item.
                scrollableView.InitScrollPosition();
            }

            // Without a bridge, the last stored initial indexes are used, which are 0 and 0 if no
            // bridge was ever bound.
            if (ownBridge != null)
            {
                initGroupIndex = ownBridge.ListInfo.InitGroupIndex;
                initItemIndex = ownBridge.ListInfo.InitItemIndex;
            }
            SetFocusTo(initGroupIndex, initItemIndex);
        }
        #endregion


        #region public method
        // For focus over animation
        public ClippingArea ExpandingClippingArea
        {
            get => (ClippingArea)GetValue(ExpandingClippingAreaProperty);
            set => SetValue(ExpandingClippingAreaProperty, value);
        }

        internal override void UIDirectionChanged(object sender, FluxView.DirectionChangedEventArgs e)
        {
            // A UI direction change is handled by reapplying the direction to the list.
            ApplyUIDirection();
        }

        /// <summary>
        /// 특정 Row,Column을 morphing unit size에 맞게 리사이징 한다.
        /// </summary>
        /// <param name="unitSizeWidth">Morphing을 위한 width unitSize </param>
        /// <param name="unitSizeHeight">Morphing을 위한 height unitSize</param>
        public void PlayMorphing(int? unitSizeWidth, int? unitSizeHeight)
        {
            FluxLogger.InfoP("[%d1][%s1] linearIndex:[%d2]  unitSizeWidth:[%d3] unitSizeHeight:[%d4]",
                (long)ID, (long)scrollableView?.CurrentFocusIndex, (long)(unitSizeWidth ?? 0), (long)(unitSizeHeight ?? 0), 9999999L, Name);

            // Nothing happens when both sizes are null.
            if (!(unitSizeWidth.HasValue || unitSizeHeight.HasValue)) return;

            if (scrollableView == null)
            {
                return;
            }

            RenderEvent renderEvent = new RenderEvent
            {
                requestType = RenderEvent.EType.UPDATE
            };

            // Only the currently focused item is resized. A missing dimension is sent as -1: for
            // example, width 10 and height null give width UnitToPixel(10) and height -1.
            renderEvent.linearIndex = scrollableView.CurrentFocusIndex;
            renderEvent.update.width = unitSizeWidth.HasValue ? DisplayMetrics.Instance.UnitToPixel(unitSizeWidth.Value) : -1;
            renderEvent.update.height = unitSizeHeight.HasValue ? DisplayMetrics.Instance.UnitToPixel(unitSizeHeight.Value) : -1;
            renderEvent.update.morphingOn = true;

            // The view is marked dirty before the UPDATE event is queued, and then rendering is
            // requested.
            scrollableView.isDirty = true;
            scrollableView.PutRenderEvent(renderEvent);
            UpdateRendering(4000);
        }

        /// <summary>
        /// NList에 동기화되어 focus를 추적할 component를 연결한다.
        /// 화살표 컴포넌트에 의해서 outline 조정 인터벌이 존재하여 필요할 수 있으나
        /// list simple 컴포넌트 사용시 list 자체의 약간의 translate가 문제될 수 있으니 주의 필요
        /// </summary>
        /// <param name="attachingView">NList에 붙일 view 컴포넌트</param>
        public void AttachToFocusView(ComponentBase attachingView)
        {
            if (attachingView != null)
            {
                // The attached view is positioned by its pivot point and attached to
                // focusFollowingView. Initialize centered that view with zero unit size and made
                // the scrollable view follow it through FollowComponentID.
                attachingView.PositionUsesPivotPoint = true;
                focusFollowingView?.Attach(attachingView);
            }
        }

        /// <summary>
        /// NList가 마지막 Row를 만들었을 시, RowIndex값을 가지고 수행하는 이벤트이다.
        /// </summary>
        /// <param name="lastVisibleItemBindRequestedCallback">등록하는 이벤트</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void AddLastItemBindRequestedCallback(Action<NList> lastVisibleItemBindRequestedCallback)
        {
            if (ownBridge != null)
            {
                // Registering this after a bridge is bound still stores the callback, but only
                // logs a warning. The BIND_BRIDGE event built in RebindItems reads this callback
                // to set needCheckLastVisibleItemBindRequest, so the flag only takes effect on the
                // next rebind.
                FluxExLogger.WarnP("[%d1] Bridge is not null but AddLastItemBindRequestedCallback has been called", (long)ID);
            }
            FluxExLogger.InfoP("[%d1][%d2][%s1] AddLastItemBindRequestedCallback",
                (long)ID, (long)(scrollableView == null ? ulong.MaxValue : scrollableView.ID),
                9999999L, 9999999L, 9999999L, Name);

            // A null callback throws ArgumentNullException.
            LastItemBindRequestedCallback = lastVisibleItemBindRequestedCallback ??
                                            throw new ArgumentNullException(nameof(lastVisibleItemBindRequestedCallback));
        }

        public void DetachFromFocusView(ComponentBase attachingView)
        {
            if (attachingView != null)
            {
                // A null view is ignored; otherwise the view is detached from focusFollowingView,
                // if that view exists.
                focusFollowingView?.Detach(attachingView);
            }
        }

        /// <summary>
        /// NList에 아이템이 이펙트나 data state에도 불구하고 Update가 되지 않았을 때 Render Thread를 Resume 시킨다.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResumeFrameUpdate()
        {
            // A no-op when there is no scrollable view or it is not paused.
            if (scrollableView == null || scrollableView.Pause == false)
            {
                return;
            }

            FluxExLogger.WarnP("[%d1][%d2][%s1] Resume FrameUpdateCallback", (long)ID, (long)scrollableView.ID,
                9999999L, 9999999L, 9999999L, Name);
            scrollableView.Pause = false;

            // Unpausing also releases any bind requests that were held back while paused.
            ProcessPendingBindRequest();
        }

        /// <summary>
        /// 아이템의 Update 여부와 무관하게 Render Thread를 중지시킨다.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void PauseFrameUpdate()
        {
            // A no-op when there is no scrollable view or it is already paused.
            if (scrollableView == null || scrollableView.Pause == true)
            {
                return;
            }

            FluxExLogger.WarnP("[%d1][%d2][%s1] Pause FrameUpdateCallback", (long)ID, (long)scrollableView.ID,
                9999999L, 9999999L, 9999999L, Name);
            scrollableView.Pause = true;
        }
        #endregion

        #region private method
        private void ProcessPendingBindRequest()
        {
            // When requests are pending, all of them are moved into queueR2M in the dictionary's
            // enumeration order, the dictionary is cleared, and ProcessEvent runs once.
            if (pendingBindRequest.Count <= 0)
            {
                return;
            }

            FluxExLogger.WarnP("[%d1][%d2] process pending BIND requests", (long)ID, (long)scrollableView.ID);
            foreach (var msg in pendingBindRequest.Values)
            {
                queueR2M.Enqueue(msg);
            }
            pendingBindRequest.Clear();
            ProcessEvent();
        }

        private void ClearItems()
        {
            // With no items, this returns early: pending bind requests and group entries are left
            // as they are, and no RESET_ITEMS event is sent.
            if (MAIN.NItems.Count == 0)
            {
                return;
            }

            pendingBindRequest.Clear();

            foreach (var gp in MAIN.GroupItems)
            {
                UnbindGroupTitle(gp.Key, false);
                UnbindGroupDivider(gp.Key);
            }
            MAIN.GroupItems.Clear();

            foreach (var item in new List<NListItem>(MAIN.NItems))
            {
                if (item == null || item.comp == null)
                {
                    continue;
                }

                // A focused item component loses focus before it is unbound.
                if (item.comp.Focused)
                {
                    FluxExLogger.DebugP("[KILLFOCUS] KillFocus is called Comp ID [%d1]", (long)item.comp.ID);
                    item.comp.KillFocus();
                }

                UnbindComponentUID(item.uid);
            }

            MAIN.NItems.Clear();

            RenderEvent renderEvent = new RenderEvent
            {
                requestType = RenderEvent.EType.RESET_ITEMS
            };
            // RESET_ITEMS is stamped with the current render generation.
            renderEvent.bridge.renderUID = MAIN.renderUID;
            scrollableView.PutRenderEvent(renderEvent);
        }

        private void RebindItems()
        {
            // First Clear
            EventManager.ClearIdleEvents(ID);
            ClearItems();

            UpdateItemsCount();
            // Create Item With count
            InitializeItem();

            // Rebind items
            var renderEvent = new RenderEvent
            {
                requestType = RenderEvent.EType.BIND_BRIDGE,
                needCheckLastVisibleItemBindRequest = (LastItemBindRequestedCallback != null)
            };
            renderEvent.bridge.renderUID = MAIN.renderUID;
            scrollableView.PutRenderEvent(renderEvent);
        }

        private void SaveListInfo()
        {
            ;
        }

        private void RestoreListInfo(NListBridge bridge)
        {
            // A bridge without ListInfo is rejected with an exception. The scrollable view has to
            // exist already, because it is used below without a null check.
            if (bridge == null || bridge.ListInfo == null)
            {
                throw new Exception("bridge is abnormal");
            }

            FluxExLogger.InfoP("%s1 scrollableView.CurrentFocusIndex [%d1]", scrollableView.CurrentFocusIndex,
                9999999L, 9999999L, 9999999L, 9999999L, Name);
            // The render core is reset and the renderer reconnected before the bridge's settings
            // are copied in.
            scrollableView.ResetRenderCore();
            scrollableView.ConnectRenderer();

            localRecycler.LocalRecyclerCacheSize = bridge.ListInfo.LocalRecyclerCacheSize;
            scrollableView.FixedFocus = bridge.ListInfo.FixedFocus;
            // MoveDurationTime is cast to uint to become the scroll duration.
            scrollableView.ScrollDuration = (uint)bridge.ListInfo.MoveDurationTime;
            scrollableView.PushbackEnabled = bridge.ListInfo.PushBackEnabled;
            scrollableView.useLocalRecycler = bridge.ListInfo.UseLocalRecycler;

            // The initial focus indexes come from ListInfo; InitListPosition reads them again.
            initGroupIndex = bridge.ListInfo.InitGroupIndex;
            initItemIndex = bridge.ListInfo.InitItemIndex;
        }

        private void PutMainEvent(MainEvent e)
        {
            // Given to the scrollable view as PutEventAction, so its events reach queueR2M.
            queueR2M.Enqueue(e);
        }

        /// <summary>
        /// NList의 경우에는 Loop을 좀 더 세분화 하여 역할을 부여
        /// </summary>
        /// <param name="loopMode"></param>
        private void Initialize(LoopMode loopMode)
        {
            // Each instance gets a name from an incrementing debugIndex counter.
            Name = $"(DBG {debugIndex++})";

            // Initialize static member variable
            EventManager.Initialize();

            // Builds the view tree: clipRoot, then viewArea, then titleArea and the scrollable
            // view under viewArea.
            clipRoot = new ComponentBase
            {
                Name = "clipRoot"
            };
            Add(clipRoot);

            viewArea = new ComponentBase()
            {
                Name = "viewArea"
            };
            clipRoot.Add(viewArea);

            titleArea = new ComponentBase()
            {
                Name = "NListTitleArea!!"
            };
            viewArea.Add(titleArea);

            // The scrollable view calls back into this list for event processing, event posting
            // and focus changes.
            scrollableView = new ScrollableView(InitialDirection())
            {
                ProcessEventAction = ProcessEvent,
                PutEventAction = PutMainEvent,
                FocusChangeAction = OnFocusChanged
            };
            scrollableView.AutoLoop = (loopMode == LoopMode.AUTO);
            viewArea.Attach(scrollableView);

            // A zero-size view centered in the scrollable view, whose ID becomes FollowComponentID
            // so that attached views follow focus.
            focusFollowingView = new ComponentBase()
            {
                Name = "FocusFollowingView",
                UnitSizeWidth = 0,
                UnitSizeHeight = 0,
            };
            focusFollowingView.ParentOrigin = ParentOrigin.Center;
            focusFollowingView.PivotPoint = ParentOrigin.Center;
            scrollableView.Attach(focusFollowingView);
            scrollableView.FollowComponentID = focusFollowingView.ID;

            renderRequestView.SizeWidth = 1;
            renderRequestView.SizeHeight = 1;
            viewArea.Attach(renderRequestView);

            // The list itself takes focus, then focus, execute, long-press and window events are
            // wired up.
            Focusable = true;
            FocusGained += RTList_FocusGained;
            FocusLost += RTList_FocusLost;
            Execute += OnTileExecute;
            LongPressExecute += OnTileLongPressExecute;
            AddedToWindow += NList_AddedToWindow;
            RemovedFromWindow += NList_RemovedFromWindow;

            // Pan gestures are detected only horizontally, on the list itself.
            panGestureDetector = new PanGestureDetector();
            panGestureDetector.Detected += OnPanGestureDetected;
            panGestureDetector.AddDirection(PanGestureDetector.DirectionHorizontal);

            panGestureDetector.Attach(this);
            HoverEvent += OnHovered;
            // LeaveRequired lets the list receive leave events as well as hover events.
            LeaveRequired = true;
        }

        #endregion

        /// <summary>
        /// Graphic-zoom update state: last update time, a pending flag and a timer, all starting
        /// cleared.
        /// </summary>
        ulong lastGraphicZoomGeometryUpdateTime = 0;
        bool needGraphicZoomGeometryUpdate = false;
        Timer graphicZoomUpdateTimer = null;
    }
}
