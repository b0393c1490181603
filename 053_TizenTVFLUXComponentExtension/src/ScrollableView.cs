  /*
   * Runs a single-row horizontal list and keeps its own model of every item's rectangle, the
   * scroll position and the focus, pushback, edit and drag animation state in RENDER.Items and
   * RENDER.GroupItems. Requests come in as RenderEvent objects through PutRenderEvent into a
   * concurrent queue. ProcessRenderEvent, handed to renderCore as its ProcessRenderer delegate,
   * drains that queue for about 10 ms per call and rebuilds the layout through RearrangeItemList.
   * RenderCallback, handed over as ProcessScroll, updates the focus-driven destinations;
   * UpdateItemPos then interpolates each item's X, width and scale, pushes them to renderCore, and
   * asks for components to be bound or unbound as items enter or leave a buffer zone around the
   * container. Outgoing requests go back as MainEvent objects through SendEvent, and the
   * needUpdate, isDirty and focusChanged flags carry pending work from one step to the next.
   */
  using System;
  using System.Collections.Concurrent;
  using System.Collections.Generic;
  using System.Linq;
  using Tizen.NUI;
  using Tizen.NUI.BaseComponents;
  using Tizen.TV.FLUX;

  namespace Tizen.TV.FLUX.Component.Extension
  {
    /// <summary>
    /// Horizontal list component: its layout state lives in RENDER and is advanced by the
    /// render-side delegates wired up in ConnectRenderer.
    /// </summary>
    internal class ScrollableView : ComponentBase
    {
      /// <summary>
      /// Linear index into RENDER.Items of the focused item. RenderCallback reads it every frame,
      /// and ProcessEventBindBridge sets it when a bridge bind carries moveFocus.
      /// </summary>
      internal int CurrentFocusIndex { get; set; } = 0;
      internal int TotalItemCount { get; set; } = 0;
      internal bool AutoLoop { get; set; } = false;
      /// <summary>
      /// Copied into each new item's ItemFocusScale in DoInsert. GetGroupNameScalePosition also
      /// uses it to lift group titles by half of the focused item's extra height, e.g. a 200 px
      /// high item at 1.4 lifts the title by 40 px.
      /// </summary>
      internal float FocusedScale { get; set; } = 1.4f;
      /// <summary>
      /// Destination scale that UnbindFocusMotion gives an item when it is lowered with bSelect
      /// set, instead of the usual 1.
      /// </summary>
      internal float EditModeSelectedScale { get; set; } = 1f;
      internal bool IsAppPaused { get; set; } = false;
      /// <summary>
      /// PutRenderEvent drops every incoming event while this is true. It becomes true when the
      /// queue overflows while IsAppPaused is set.
      /// </summary>
      internal bool IsResetRequired { get; set; } = false; /// using when AppPause
      /// <summary>
      /// Scratch vector reused by CalculateGroupNamePosition and CalculateDividerPosition, so no
      /// new Vector3 is made per item per frame.
      /// </summary>
      private readonly Vector3 vCalculatePos = new Vector3();
      /// <summary>
      /// Shared by every ScrollableView. SendEvent increments it before stamping, so the first
      /// event sent by any instance gets 1 and later events get increasing numbers across all
      /// instances.
      /// </summary>
      private static ulong inc = 0;

      /// <summary>
      /// Padding in pixels, derived from listPaddingUnitOriginal by UpdatePixel and the
      /// ListPaddingUnitOriginal setter. Left and Right are swapped by ListUIDirection when the
      /// direction changes.
      /// </summary>
      internal Padding ListPadding { get; set; } = new Padding();
      private Extents listPaddingUnitOriginal = new Extents(0, 0, 0, 0);
      /// <summary>
      /// Gap sizes kept in display units. UpdatePixel and the matching property setters convert
      /// them to the *Pixel fields that layout and divider code read.
      /// </summary>
      private int columnGapUnitOriginal = 1;
      private int groupGapUnitOriginal = 6;
      private int titleGapUnitOriginal = 1;
      internal int dividerWidthUnitOriginal = 1;

      /// <summary>
      /// The container always starts at X 0, so ContainerPixelWidth only moves containerRight. The
      /// initial width is 1920 px until that setter runs.
      /// </summary>
      private readonly int containerLeft = 0;
      private int containerRight = 1920;

      /// <summary>
      /// Extra pixels past each container edge inside which items stay bound (see OutWindow and
      /// IsItemInBindableRange). With a 0..1920 container, an item is still in range while its left
      /// edge, after scrolling, is below 2620.
      /// </summary>
      private const int BufferSize = 700;
      private int columnGapPixel;
      internal int groupGapPixel;
      private int titleGapPixel;
      private int dividerWidthPixel;
      /// <summary>
      /// Duration, in the units CurveFunction uses, of the item scale, group title and shift
      /// motions started in this class.
      /// </summary>
      private const int FocusDuration = 300;
      /// <summary>
      /// One shared progress clock for the X and width interpolation of every item.
      /// UpdateItemDestination and RearrangeItemList restart it, and RenderCallback treats its
      /// completion as the end of an edit-mode move.
      /// </summary>
      private SRatio shiftMotionRatio;
      /// <summary>
      /// Signed shift applied to the items after the focused one, as last computed by
      /// UpdateItemDestination. GetFinalDestination adds it to the page width in LTR and subtracts
      /// it in RTL, where the shift is negative.
      /// </summary>
      private float PushbackDelta = 0f;
      internal bool flagLooping = true;
      /// <summary>
      /// When true, UpdateItemPos asks for components to be unbound once their items leave the
      /// buffer zone, and it cancels pending binds for items that have left it.
      /// </summary>
      internal bool useLocalRecycler = true;
      /// <summary>
      /// Set by removals and container width changes. RenderCallback then recomputes item
      /// destinations and the scroll target, and clears it again.
      /// </summary>
      internal bool isDirty = false;
      /// <summary>
      /// Forces the next RenderCallback to rerun UpdateItemDestination even when the focus index is
      /// unchanged; UpdateItemDestination clears it.
      /// </summary>
      private bool focusChanged;
      internal Window window = null;
      internal int windowID;
      private const float normalOpacity = 1f;
      /// <summary>
      /// When set, the scroll follows focus so that the focused item's leading edge sits on the
      /// padding edge. When clear, it scrolls only when the item would cross a padding edge.
      /// </summary>
      private bool fixedFocus = false;
      private bool frameUpdateCallbackAdded = false;
      private bool needUpdate = false;
      private int preFocusIndex = 0;
      /// <summary>
      /// Created in Initialize and disposed in Dispose. Most methods test it for null before use.
      /// </summary>
      private FrameRenderCallbackRT renderCore = null;
      private float backgroundViewPos = 0f;
      /// <summary>
      /// Bounding rectangle of all items in content coordinates, refreshed by UpdatePageRect. Its
      /// width drives the clamping in GetFinalDestination.
      /// </summary>
      private readonly NListItemRect pageRect = new NListItemRect();
      /// <summary>
      /// Render-side model: Items is ordered by linear index, GroupItems is keyed by group index,
      /// and renderUID identifies the current bridge binding.
      /// </summary>
      private readonly RenderThreadItems RENDER = new RenderThreadItems();
      /// <summary>
      /// Set when a bridge bind moves the focus. The next RenderCallback snaps the scroll to the
      /// current position, marks the scroll motion done and clears the flag, so the jump is not
      /// animated.
      /// </summary>
      private bool flagDisableScrollMotion = false;
      /// <summary>
      /// No component or divider bind requests and no recycling unbinds are made until BIND_BRIDGE
      /// has been processed; UNBIND_BRIDGE clears it again.
      /// </summary>
      private bool bindBridgeCompleted = false;

      /// <summary>
      /// Invoked through EventManager by SendEvent after each event is handed to PutEventAction.
      /// </summary>
      internal global::System.Action ProcessEventAction = null;
      internal global::System.Action<MainEvent> PutEventAction = null;
      /// <summary>
      /// Render-event queue filled by PutRenderEvent and drained by ProcessRenderEvent. It is
      /// concurrent because the producer and consumer sides are separate entry points;
      /// PutRenderEvent may replace it on overflow.
      /// </summary>
      private ConcurrentQueue<RenderEvent> queueM2R = new ConcurrentQueue<RenderEvent>();

      internal bool PushbackEnabled { get; set; } = false;
      internal bool MouseArrowEnabled{ get; set; } = true;

      private readonly Vector3 posVector = new Vector3();
      private readonly Vector3 sizeVector = new Vector3();


      /// <summary>
      /// In this mode RenderCallback recomputes the scroll destination only in edit mode without
      /// dragging or after an orientation change, rather than on every focus change.
      /// </summary>
      internal bool GestureScrollMode = false;
      internal global::System.Action<int> FocusChangeAction = null;
      internal global::System.Action<int, int, int> ShiftMotionAtion = null;
      /// <summary>
      /// Duration passed to renderCore for scrolls that follow the focus.
      /// </summary>
      internal uint ScrollDuration { get; set; } = 1000; /// backKey speed

      /// <summary>
      /// Component moved to the focused item's destination centre by UpdateItemPos whenever
      /// SetFocusFollowViewPosition records a change.
      /// </summary>
      internal uint FollowComponentID { get; set; } = 0;
      /// <summary>
      /// Cached results of IsCompletelyVisible for the first and last items. UpdateItemPos sends
      /// VISIBILITY_CHANGED only when either one flips.
      /// </summary>
      internal bool firstItemVisible = false;
      internal bool lastItemVisible = false;

      /// <summary>
      /// Pixel gap opened in edit mode. UpdateItemDestination adds it to the shift of the items
      /// after the focused one, and CalculateDividerPosition adds it to dividers of the edit group
      /// and later groups.
      /// </summary>
      private int editModeGap = 0;
      /// <summary>
      /// Set by EDIT_MODE_END so that one more pushback pass lays items back out without the gap;
      /// UpdateItemDestination clears it after that pass.
      /// </summary>
      private bool outEditMode = false;
      private bool inEditMode = false;
      /// <summary>
      /// Set by EDIT_MODE_PREPARE. EDIT_MODE_START enters edit mode only when this is already set.
      /// </summary>
      private bool preEditMode = false;


      /// <summary>
      /// The direction is stored before Initialize because ApplyDirection reads it to pick the left
      /// or right baseline.
      /// </summary>
      public ScrollableView(Tizen.TV.FLUX.UIDirection direction)
      {
        uiDirection = direction;
        Initialize();
      }

      /// <summary>
      /// Explicit disposal removes the frame callback from the window before renderCore is disposed
      /// and released; base disposal runs in every case that is not already disposed.
      /// </summary>
      protected override void Dispose(DisposeTypes type)
      {
        if (Disposed) {
          return;
        }
        if (type == DisposeTypes.Explicit) {
          DisconnectRenderer();
          renderCore.Dispose();
          renderCore = null;
          window = null;
        }
        base.Dispose(type);
      }

      /// <summary>
      /// Reapplies the direction baseline to an existing render core; does nothing before
      /// Initialize.
      /// </summary>
      internal void ResetRenderCore()
      {
        if( renderCore == null )
          return;
        ApplyDirection();
      }

      /// <summary>
      /// Registers renderCore with the window only once and only when a window is set, then wires
      /// its scroll, landing and event-processing delegates to this instance.
      /// </summary>
      internal void ConnectRenderer()
      {
        if (!frameUpdateCallbackAdded && window != null)
        {
          FluxExLogger.DebugP ("ConnectRenderer");
          window.AddFrameUpdateCallback (renderCore, GetParent() as Tizen.NUI.BaseComponents.View);
          renderCore.ProcessScroll = RenderCallback;
          renderCore.FinishDelegator = LandingFinished;
          renderCore.ProcessRenderer = ProcessRenderEvent;
          frameUpdateCallbackAdded = true;
        }
      }

      /// <summary>
      /// Mirrors ConnectRenderer: it acts only when the callback was added and a window is still
      /// set, so repeated calls are harmless.
      /// </summary>
      internal void DisconnectRenderer()
      {
        if (frameUpdateCallbackAdded && window != null)
        {
          FluxExLogger.DebugP ("DisconnectRenderer");
          window.RemoveFrameUpdateCallback(renderCore);
          renderCore.ProcessScroll = null;
          renderCore.FinishDelegator = null;
          frameUpdateCallbackAdded = false;
        }
      }

      internal int PreviousFocusIndex { get => preFocusIndex; set => preFocusIndex = value; }
      internal bool NeedUpdate { get => needUpdate; set => needUpdate = value; }
      internal bool FocusChanged { get => focusChanged; set => focusChanged = value; }
      internal bool FixedFocus { get => fixedFocus; set => fixedFocus = value; }
      internal global::System.Nullable<bool> FlagFocus { get; set; } = null;

      /// <summary>
      /// Proxies renderCore.PauseRender and reads false when there is no render core. UpdateItemPos
      /// does nothing while it is true.
      /// </summary>
      internal bool Pause
      {
        get
        {
          if (renderCore == null)
          {
            return false;
          }
          return renderCore.PauseRender;
        }

        set
        {
          if (renderCore != null)
          {
            renderCore.PauseRender = value;
          }
        }
      }

      internal Extents ListPaddingUnitOriginal
      {
        get => listPaddingUnitOriginal;
        // Start and End map to the pixel Left and Right padding. needUpdate makes the next frame
        // redraw with the new values.
        set
        {
          listPaddingUnitOriginal = value;
          ListPadding.Left = DisplayMetrics.Instance.UnitToPixel(listPaddingUnitOriginal.Start);
          ListPadding.Right = DisplayMetrics.Instance.UnitToPixel(listPaddingUnitOriginal.End);
          ListPadding.Top = DisplayMetrics.Instance.UnitToPixel(listPaddingUnitOriginal.Top);
          ListPadding.Bottom = DisplayMetrics.Instance.UnitToPixel(listPaddingUnitOriginal.Bottom);
          needUpdate = true;
        }
      }
      internal int ColumnGapUnitOriginal
      {
        get => columnGapUnitOriginal;
        set
        {
          columnGapUnitOriginal = value;
          columnGapPixel = DisplayMetrics.Instance.UnitToPixel(value);
          needUpdate = true;
        }
      }
      internal int GroupGapUnitOriginal
      {
        get => groupGapUnitOriginal;
        set
        {
          groupGapUnitOriginal = value;
          groupGapPixel = DisplayMetrics.Instance.UnitToPixel(value);
          needUpdate = true;
        }
      }
      internal int TitleGapUnitOriginal
      {
        get => titleGapUnitOriginal;
        set
        {
          titleGapUnitOriginal = value;
          titleGapPixel = DisplayMetrics.Instance.UnitToPixel(value);
          needUpdate = true;
        }
      }

      internal int ContainerPixelWidth
      {
        get => containerRight - containerLeft;
        // Only containerRight moves. For example, 1920 set to 1280 rebases an RTL list to 1280 and
        // marks the view dirty; setting the same width again changes nothing.
        set
        {
          FluxExLogger.DebugP ("[%s1] containerLeft [%d1] containerRight [%d2] new width [%d3]",
            containerLeft, containerRight, value, s1: Name);
          int curWidth = containerRight;
          containerRight = containerLeft + value;
          if (curWidth != containerRight)
          {
            ApplyDirection();
            isDirty = true;
            needUpdate = true;
          }
        }
      }

      /// <summary>
      /// Width of the laid-out content, without padding or pushback.
      /// </summary>
      internal float TotalPageWidth
      {
        get
        {
          if (pageRect == null)
          {
            return 0;
          }
          return pageRect.Width;
        }
      }

      /// <summary>
      /// Adds diffX to the current scroll destination and clamps it. It returns false for a zero
      /// amount, no render core, or when clamping leaves the destination unchanged. jump snaps at
      /// once; otherwise it animates from the current position over duration, or 1000 when none is
      /// given.
      /// </summary>
      internal bool Scroll(int diffX = 0, int diffY = 0, bool jump = true, uint? duration = null)
      {
        if (diffX == 0 || renderCore == null)
        {
          return false;
        }
        float dest = ClampScrollAmount(diffX);
        if (renderCore.scrollPosition.dest == dest)
        {
          return false;
        }

        // PositionX moves the view itself to the new destination as well as the render core's
        // scroll state.
        PositionX = dest;
        if (jump)
        {
          renderCore.SetCurrent((int)dest);
        }
        else
        {
          if (duration != null)
          {
            renderCore.UpdateDestination(renderCore.scrollPosition.curr, (int)dest, duration.Value);
          }
          else
          {
            renderCore.UpdateDestination(renderCore.scrollPosition.curr, (int)dest, (uint)1000);
          }
        }
        return true;
      }

      /// <summary>
      /// Runs the same tests as Scroll without moving anything, so callers can ask whether a scroll
      /// of this size would have any effect.
      /// </summary>
      internal bool CanScroll(int scrollAmountX)
      {
        if (scrollAmountX == 0 || renderCore == null)
        {
          return false;
        }
        float dest = ClampScrollAmount(scrollAmountX);
        if (renderCore.scrollPosition.dest == dest)
        {
          return false;
        }
        return true;
      }

      /// <summary>
      /// Adds diffX to the scroll destination and keeps it in range. In LTR, scroll values are zero
      /// or negative; in RTL they start at containerRight and grow.
      /// </summary>
      private float ClampScrollAmount(int diffX)
      {
        ScrollableItem last = RENDER.Items.LastOrDefault();
        float dest = renderCore.scrollPosition.dest + diffX;

        // RTL: the destination never drops below containerRight. With fixed focus, the last item's
        // right edge may not pass containerRight minus the right padding.
        if (UIDirection == UIDirection.RTL){
          if (dest < containerRight){
            dest = containerRight;
          }
          if (last != null){
            if (fixedFocus){
              if (last.ItemRect.dest.X + last.ItemRect.Width + dest > containerRight - ListPadding.Right){
                dest = containerRight - ListPadding.Right - last.ItemRect.dest.X - last.ItemRect.Width;
              }
            }
            else if (containerLeft + ListPadding.Left <= last.ItemRect.dest.X + dest){
              dest = containerLeft + ListPadding.Left - last.ItemRect.dest.X;
            }
          }
        }
        else{
          // LTR example: destination 0 and diffX 100 give 100, which is clamped back to 0, so the
          // list cannot be pulled past its start.
          if (dest > 0){
            dest = 0;
          }
          if (last != null){
            if (fixedFocus){
              // With fixed focus, the last item may be scrolled as far as the left padding edge
              // but no further.
              if (last.ItemRect.dest.X + dest < ListPadding.Left){
                dest = ListPadding.Left - last.ItemRect.dest.X;
              } 
            }
            else{
              
              // Only a leftward move is limited here. For example, a last item at 2800 wide 200,
              // right padding 60, and destination -1500 gives 1500 <= 1860, so the destination
              // becomes 1860 - 3000 = -1140.
              if (diffX < 0){
                if (last.ItemRect.dest.X + last.ItemRect.Width + dest <= containerRight - ListPadding.Right){
                  dest = containerRight - ListPadding.Right - (last.ItemRect.dest.X + last.ItemRect.Width);
                }
              }
            }
          }
        }
        return dest;
      }

      internal void StopScrollMotion()
      {
      }

      private void MovePageScroll(bool nextPage, bool needSetFocus = true)
      {
        if (nextPage){
          MoveNextPageItemToFirstVisible (needSetFocus);
        }else{
          MovePreviousPageItemToLastVisible (needSetFocus);
        }
      }
      
      /// <summary>
      /// Scrolls so that the item after the last fully visible one (or the last item itself) lands
      /// on the leading padding edge. LTR example: X 2000, padding 60, destination -100 gives
      /// leftSpace 160 and an amount of -1840, which leaves the item at screen X 60.
      /// </summary>
      private void MoveNextPageItemToFirstVisible(bool setFocus = true)
      {
        int lastCompleteVisibleItemIndex = GetLastCompleteVisibleItemIndex();
        int moveToIndex = (lastCompleteVisibleItemIndex == RENDER.Items.Count - 1) ? lastCompleteVisibleItemIndex : lastCompleteVisibleItemIndex + 1;

        ScrollableItem itemToMove = RENDER.Items.ElementAtOrDefault(moveToIndex);
        if(itemToMove == null){
          return;
        }
        float xPosition = UIDirection == UIDirection.RTL? itemToMove.ItemRect.dest.X + itemToMove.ItemRect.Width:
                                           itemToMove.ItemRect.dest.X;
        float leftSpace = UIDirection == UIDirection.RTL? containerRight - ListPadding.Right : containerLeft + ListPadding.Left;
        leftSpace = leftSpace - renderCore.scrollPosition.dest;
        int scrollAmountX = (int)-Math.Round(xPosition - leftSpace);
        // setFocusFirst asks the receiver to move focus before scrolling; with setFocus false the
        // index -1 carries no focus request.
        RequestScroll(scrollAmountX, setFocus? moveToIndex : -1, motionEnabled:true, setFocusFirst:true);
      }
      /// <summary>
      /// Scrolls back one page. Starting at the item just before the first fully visible one, it
      /// walks toward index 0. Each step adds the distance needed to bring item i's leading edge to
      /// the padding edge, and it stops once that would push the target item out of view.
      /// </summary>
      private void MovePreviousPageItemToLastVisible(bool needSetFocus)
      {
        int firstVisibleItemIndex = GetFirstVisibleItemIndex();
        // When the first item is already fully visible there is nothing before it to reveal.
        if (firstVisibleItemIndex <= 0){
          return;
        }
        int moveToIndex = (firstVisibleItemIndex == 0) ? firstVisibleItemIndex : firstVisibleItemIndex - 1;
        ScrollableItem itemToMove = RENDER.Items.ElementAtOrDefault(moveToIndex);
        float diffValue = 0;
        int movedToFocusIndex = 0;
        for (int i = moveToIndex; i >= 0; i--){
          ScrollableItem item = RENDER.Items.ElementAtOrDefault(i);
          if (item == null){
            continue;
          }

          float x;
          float width;
          if(UIDirection == UIDirection.RTL){
            x = item.ItemRect.Right + renderCore.scrollPosition.dest + diffValue;
            width = containerRight - ListPadding.Right - x;
          }else{
            x = item.ItemRect.X + renderCore.scrollPosition.dest + diffValue;
            width = containerLeft + ListPadding.Left - x;
          }

          /// The left-hand width is short compared to the width of the item to be moved. It doesn't work well. Just move the first item of the page.
          bool itemVisible = IsItemVisible(diffValue + width + itemToMove.ItemRect.X,
                                           itemToMove.ItemRect.Width, true);
          if (!itemVisible){
            break;
          }
          firstVisibleItemIndex = i;
          diffValue += width;
        }

        // With fixed focus, the focus goes to the earliest item the page reached; otherwise it
        // goes to the item just before the old first visible one.
        movedToFocusIndex = FixedFocus ? firstVisibleItemIndex : moveToIndex;
        RequestScroll((int)Math.Round(diffValue), needSetFocus? movedToFocusIndex : -1);
      }

      /// <summary>
      /// Builds a SCROLL event for the main side. A focusIndex of -1 is what callers pass when no
      /// focus change is wanted, and the current item count and drag mode are sent along.
      /// </summary>
      private void RequestScroll(int scrollX, int focusIndex = -1, bool motionEnabled = true, bool setFocusFirst = false)
      {
        MainEvent evtSend = new MainEvent(RENDER.renderUID, MainEvent.EType.SCROLL);
        evtSend.scroll.motionEnabled = motionEnabled;
        evtSend.scroll.setFocusFirst = setFocusFirst;
        evtSend.scroll.scrollAmountX = scrollX;
        evtSend.scroll.requestedFocusIndex = focusIndex;
        evtSend.scroll.currentItemCount = RENDER.Items.Count;
        evtSend.scroll.isDraggingMode = isDraggingMode;
        SendEvent(evtSend);
      }
      /// <summary>
      /// Hands the focus change to EventManager.Send together with the renderUID current now. If
      /// the binding has changed by the time the callback runs, the request is logged and dropped
      /// instead of calling FocusChangeAction.
      /// </summary>
      private void RequestMoveFocus(int focusIndex, EventManager.Priority priority = EventManager.Priority.Low)
      {
        EventManager.Send(uid => {
          if (uid != RENDER.renderUID)
          {
            FluxExLogger.ErrorP("[%s1][%d1] Failed to change the focus to %d2. the current renderUID(%d3) does not match the context(%d4)", ID, focusIndex, uid, RENDER.renderUID, s1: Name);
          }
          else
          {
            FocusChangeAction?.Invoke(focusIndex);
          }
        }, RENDER.renderUID, priority);
      }
      /// <summary>
      /// Asks the main side to move an item. Nothing is sent when the indexes are equal or the
      /// source slot is empty, and the item's UID identifies it.
      /// </summary>
      private void RequestMoveItem(int fromIndex, int toIndex)
      {
        ScrollableItem item = RENDER.Items.ElementAtOrDefault(fromIndex);
        if (item == null || fromIndex == toIndex){
          return;
        }
        FluxExLogger.InfoP ("[%d1][RENDER] Request move the item(UID:%d2) (%d3)->(%d4)", ID, item.UID, fromIndex, toIndex);
        MainEvent evtSend = new MainEvent(RENDER.renderUID, MainEvent.EType.RQ_MOVE, item.UID);
        evtSend.move.from = fromIndex;
        evtSend.move.to = toIndex;
        SendEvent(evtSend);
      }

      /// <summary>
      /// x is in content coordinates and is shifted by the destination scroll. Complete means both
      /// edges lie inside the container; partial means any overlap. For example, x 1800, width 200
      /// and scroll 0 are partly visible but not completely.
      /// </summary>
      private bool IsItemVisible (float x, float width, bool completeVisible)
      {
        if (completeVisible)
        {
          return containerLeft <= x + renderCore.scrollPosition.dest && x + width + renderCore.scrollPosition.dest <= containerRight;
        }
        else
        {
          return containerLeft <= x + width + renderCore.scrollPosition.dest && x + renderCore.scrollPosition.dest < containerRight;
        }
      }

      /// <summary>
      /// Sends a focus request for the first item, in list order, whose leading edge is inside the
      /// container at the view's PositionX: left edge above 0 in LTR, right edge below
      /// containerRight in RTL.
      /// </summary>
      internal void ResetFocus()
      {
        int index = 0;
        foreach (ScrollableItem item in RENDER.Items)
        {
          if (item != null){
            if (UIDirection == Tizen.TV.FLUX.UIDirection.RTL ){
              if (item.ItemRect.Right + PositionX < containerRight){
                RequestMoveFocus(index);
                break;
              }
            }else{
              if (item.ItemRect.X + PositionX > 0){
                RequestMoveFocus(index);
                break;
              }
            }
          }
          index++;
        }
      }
      /// <summary>
      /// Snaps both the render core's scroll and the view's PositionX to the baseline,
      /// containerRight for RTL and containerLeft otherwise.
      /// </summary>
      internal void InitScrollPosition()
      {
        if (renderCore == null){ 
          return;
        }

        if (uiDirection == Tizen.TV.FLUX.UIDirection.RTL ){
          FluxExLogger.DebugP ("[%s1] SetCurrent to containerRight [%d1]", containerRight, s1: Name);
          renderCore.SetCurrent (containerRight);
          PositionX = containerRight; // For SetPosition
        } else {
          FluxExLogger.DebugP ("[%s1] SetCurrent to containerLeft [%d1]", containerLeft, s1: Name);
          renderCore.SetCurrent (containerLeft);
          PositionX = containerLeft; // For SetPosition
        }
      }

      private Tizen.TV.FLUX.UIDirection uiDirection = UIDirection.LTR;
      internal Tizen.TV.FLUX.UIDirection ListUIDirection
      {
        get => uiDirection;
        private set
        {
          // On a real change, the pixel paddings are swapped so each keeps its side, and the
          // baseline is reapplied with directionChanged set.
          bool directionChanged = (uiDirection != value) ? true : false;
          uiDirection = value;
          if (directionChanged){
            int pad = ListPadding.Right;
            ListPadding.Right = ListPadding.Left;
            ListPadding.Left = pad;
            ApplyDirection(true);
          }
        }
      }

      /// <summary>
      /// State of the item being dragged in edit mode, measured in content coordinates.
      /// </summary>
      private class DragContext{
        private readonly ScrollableView nList = null;
        public DragContext(ScrollableView nList){
          this.nList = nList;
        }
        public float DraggingItemX{
          // The item's current X plus the pointer travel, corrected by how far the list has
          // scrolled since the drag began. Example: curr.X 500, dragged 120, start scroll 0, now
          // -300 gives 920, which is screen X 620 under the pointer.
          get => DraggingItem.ItemRect.curr.X + DraggedDistanceX + (ScrollStartPositionX - nList.renderCore.scrollPosition.dest);
        }
        public float DraggingItemRight{
          get => DraggingItemX + DraggingItem.ItemRect.Width;
        }

        public ScrollableItem DraggingItem{
          get; private set;
        }
        public float ScrollStartPositionX{
          get; private set;
        }
        public float DraggedDistanceX{
          get; set;
        }
        /// <summary>
        /// Captures the scroll position at drag start, which DraggingItemX later uses to cancel out
        /// scrolling.
        /// </summary>
        public void Set(ScrollableItem item){
          Clear();
          DraggingItem = item ?? throw new Exception("item cannot be null");
          ScrollStartPositionX = nList.renderCore.scrollPosition.curr;
        }
        public void Clear(){
          DraggingItem = null;
          ScrollStartPositionX = 0;
          DraggedDistanceX = 0;
        }

        /// <summary>
        /// A page move is wanted when the dragged item's right edge passes the visible right edge
        /// (next) or its left edge passes the visible left edge (previous). RTL swaps next and
        /// previous, and the move is cancelled when the end item in that direction is already fully
        /// visible.
        /// </summary>
        public void CheckNeedMovePage(out bool needPageMove, out bool nextPage) {
          if (nList.containerRight - nList.renderCore.scrollPosition.dest < DraggingItemRight) {
            needPageMove = true;
            nextPage = true;
          }
          else if (DraggingItemX < nList.containerLeft - nList.renderCore.scrollPosition.dest) {
            needPageMove = true;
            nextPage = false;
          }
          else {
            needPageMove = false;
            nextPage = false;
          }

          if (nList.UIDirection == UIDirection.RTL){
            nextPage = !nextPage;
          }

          if (needPageMove){
            if (nextPage) {
              needPageMove = !nList.IsCompletelyVisible(nList.RENDER.Items.Count - 1);
            }
            else {
              needPageMove = !nList.IsCompletelyVisible(0);
            }
          }
        }
      }
      private DragContext currentDragContext;
      /// <summary>
      /// Created on first use; DoDragEnd drops it so the next drag starts fresh.
      /// </summary>
      private DragContext CurrentDragContext{
        get{
          if (currentDragContext == null){
            currentDragContext = new DragContext(this);
          }
          return currentDragContext;
        }
      }

      /// <summary>
      /// Builds the horizontal render core tagged with this component's ID, takes its name,
      /// converts unit sizes to pixels and sets the baseline.
      /// </summary>
      private void Initialize()
      {
        renderCore = new FrameRenderCallbackRT(LayoutOrientation.Horizontal)
        {
          ContainerID = ID,
          Name = "NList-sView-" + ID
        };

        Name = renderCore.Name;
        UpdatePixel();
        ApplyDirection();
      }
      /// <summary>
      /// Baseline is containerRight for RTL and containerLeft otherwise. isOrientationChanged lets
      /// the next RenderCallback recompute the scroll target once, even in gesture or drag mode.
      /// </summary>
      private void ApplyDirection(bool directionChanged = false)
      {
        FluxExLogger.InfoP("[%s1] ApplyDirection is called UIDirection [%s2]", s1: Name, s2: FluxExLogger.EnumToString(uiDirection));
        if (uiDirection == Tizen.TV.FLUX.UIDirection.RTL ){
          FluxExLogger.DebugP ("[%s1] SetBaseline to containerRight [%d1]", containerRight, s1: Name);
          renderCore.SetPositionBaseline(containerRight, directionChanged);
        } else {
          FluxExLogger.DebugP ("[%s1] SetBaseline to containerLeft [%d1]", containerLeft, s1: Name);
          renderCore.SetPositionBaseline(containerLeft, directionChanged);
        }
        isOrientationChanged = true;
      }
      private bool isOrientationChanged;
      /// <summary>
      /// Passes a callback to EventManager that switches the window to render only when required.
      /// </summary>
      private void StopRendering()
      {
        EventManager.Send<EventManager.Object>((lval) =>
        {
          window.RenderingBehavior = Tizen.NUI.RenderingBehaviorType.IfRequired;
          FluxExLogger.DebugP ("RenderingBehaviorType.IfRequired");
        });
      }
      /// <summary>
      /// Render-core scroll callback that receives the current scroll position. It first applies
      /// any pending snap, then either recomputes item destinations and the scroll target or only
      /// advances positions, and finally reports a finished edit-mode move.
      /// </summary>
      private void RenderCallback(float currentPos)
      {
        int focusIndex = CurrentFocusIndex;
        if (flagDisableScrollMotion){
          renderCore.SetCurrent(currentPos);
          renderCore.scrollPosition.ratio.SetDone();
          flagDisableScrollMotion = false;
        }

        if (isDirty || focusChanged)
        {
          // With no valid focus and no pending redraw, only isDirty is cleared; focusChanged stays
          // set for a later frame.
          if ((focusIndex < 0 || preFocusIndex < 0) && !needUpdate)
          {
            isDirty = false;
            return;
          }
          // A focus index past the end returns without clearing isDirty, so the work is retried
          // once the inserted items arrive.
          if (focusIndex >= RENDER.Items.Count)
          {
            return;
          }
          // Destinations are computed before UpdateItemPos so this frame already interpolates
          // toward them.
          UpdateItemDestination(focusIndex, FlagFocus);
          UpdateItemPos (focusIndex);

          ScrollableItem item = RENDER.Items.ElementAtOrDefault(focusIndex);
          if (item == null)
          {
            FluxExLogger.ErrorP ("[%s1] focusIndex[%d1] is not in RENER.Items count[%d2]", focusIndex, RENDER.Items.Count, s1: Name);
            return;
          }

          if (GestureScrollMode || isDraggingMode)
          {
            // The test is true when the list is in edit mode and not dragging, or when the
            // orientation has just changed.
            if ( !( !inEditMode || isDraggingMode ) || isOrientationChanged )
            {
              UpdateScrollDestinationForCurrentFocusedView( currentPos, item );
              isOrientationChanged = false;
            }
          }
          else
          {
            UpdateScrollDestinationForCurrentFocusedView( currentPos, item );
          }
          isDirty = false;
        }
        else
        {
          UpdateItemPos (focusIndex);
        }
        // Sent once after the shift started by a MOVE event finishes, with the group index and the
        // from and to item indexes recorded in DoMove.
        if( editModeItemMoving && shiftMotionRatio.FlagDone() )
        {
          MainEvent evtSend = new MainEvent(RENDER.renderUID, MainEvent.EType.EDIT_MODE_ITEM_MOVED, editModeGroupIndex, editModeFromIndex, editModeToIndex);
          SendEvent(evtSend);
          editModeItemMoving = false;
        }

      }

      /// <summary>
      /// Picks the scroll destination for the focused item and starts the scroll. With fixed focus,
      /// the item's leading edge goes to the padding, e.g. dest.X 900 and padding 60 give -840.
      /// Otherwise it scrolls only when the item crosses a padding edge, then clamps through
      /// GetFinalDestination.
      /// </summary>
      private float UpdateScrollDestinationForCurrentFocusedView(float currentPos, ScrollableItem item)
      {
        float calcPosition;
        if (fixedFocus)
        {
          // With the pushback focus effect shown, the scaled X is used so the enlarged item, not
          // its resting box, meets the padding.
          if (FlagFocus == true && this.PushbackEnabled && InputDeviceManager.Instance.FocusEffectEnabled){
            if (uiDirection == UIDirection.RTL){
              float scaledW = (FlagFocus == true) ? item.ItemRect.ScaledX + item.ItemRect.ScaledDestWidth : item.ItemRect.dest.X + item.ItemRect.Width;
              calcPosition = containerRight - (int)scaledW - ListPadding.Right;
            }else{
              calcPosition = -(item.ItemRect.ScaledX - ListPadding.Left);
            }

          }else{
            if (uiDirection == UIDirection.RTL){
              float scaledW = (FlagFocus == true) ? item.ItemRect.ScaledX + item.ItemRect.ScaledDestWidth : item.ItemRect.dest.X + item.ItemRect.Width;
              calcPosition = containerRight - (int)scaledW - ListPadding.Right;
            }else{
              calcPosition = (int)-(item.ItemRect.dest.X - ListPadding.Left);
            }
          }
          FluxExLogger.DebugP ("[%s1] XPos [%f1]=>[%d1] Fixed Focus", s1: Name, f1: currentPos, f2: calcPosition);
          renderCore.UpdateDestination(currentPos, calcPosition, ScrollDuration);
          backgroundViewPos = calcPosition;
        }
        else
        {
          bool needUpdateAfterResetScroll = false;

          if (base.UIDirection == Tizen.TV.FLUX.UIDirection.RTL)
          {
            calcPosition = (int)(FlagFocus == true ? item.ItemRect.ScaledDestX : item.ItemRect.dest.X) + renderCore.scrollPosition.dest;
            if (calcPosition <= containerLeft + ListPadding.Left)
            {
              calcPosition = containerLeft + ListPadding.Left - item.ItemRect.ScaledDestX;
              FluxExLogger.ErrorP($"item {item.LinearIndex} The left side is outside the screen. need to move the scroll to Right");
              renderCore.UpdateDestination(currentPos, (int)calcPosition, 1000);
              backgroundViewPos = calcPosition;
              needUpdateAfterResetScroll = true;
            }
            else
            {
              // Screen X of the item's left edge plus the mean of its scaled and resting widths.
              // If that passes the right padding edge, the list scrolls so the item's right edge
              // sits on it.
              calcPosition = (int)(containerLeft + item.ItemRect.dest.X + (item.ItemRect.ScaledDestWidth + item.ItemRect.dest.Width) / 2 + renderCore.scrollPosition.dest);
              if (calcPosition > containerRight - ListPadding.Right)
              {
                calcPosition = (int)(containerRight - ListPadding.Right - ((FlagFocus == true) ? item.ItemRect.ScaledDestX + item.ItemRect.ScaledDestWidth : item.ItemRect.dest.X + item.ItemRect.dest.Width));
                FluxExLogger.DebugP ("[%s1] XPos [%f1]=>[%f2] Moved Focus to LEFT~~", s1: Name, f1: currentPos, f2: calcPosition);
                renderCore.UpdateDestination(currentPos, calcPosition, ScrollDuration);
                backgroundViewPos = calcPosition;
                needUpdateAfterResetScroll = true;
              }
            }
          }
          else
          {
            // LTR example: dest.X 1800, width 200, scaled width 280, scroll 0 gives 2040. That is
            // past 1860 with padding 60, so without the focus flag the new destination is 1860 -
            // 2000 = -140.
            calcPosition = (int)(containerLeft + item.ItemRect.dest.X + (item.ItemRect.ScaledDestWidth + item.ItemRect.dest.Width) / 2 + renderCore.scrollPosition.dest);
            FluxExLogger.DebugP("[%s1] dst[%d1] containerLeft[%f3] containerRight[%f4] P.Left[%d2] P.Right[%d3] DestX[%f1],Width[%f2] curPos[%d5]",
              (int)calcPosition, ListPadding.Left, ListPadding.Right, d5: (int)currentPos, s1: Name,
              f1: item.ItemRect.dest.X, f2: item.ItemRect.dest.Width, f3: containerLeft, f4: containerRight);
            if (calcPosition > containerRight - ListPadding.Right)
            {
              float itemRight = (FlagFocus == true) ? item.ItemRect.ScaledDestX + item.ItemRect.ScaledDestWidth : item.ItemRect.dest.X + item.ItemRect.dest.Width;
              FluxExLogger.DebugP("[%s1] item=[%d2] item.ItemRect.ScaledX[%d1] item.ItemRect.ScaledDestWidth[%f3] item.ItemRect.dest.X[%f4] DestX[%f1] itemRight=[%f2]",
                (long)item.ItemRect.ScaledDestX, item.ComponentID, s1: Name,
                f1: item.ItemRect.dest.Width, f2: itemRight, f3: item.ItemRect.ScaledDestWidth, f4: item.ItemRect.dest.X);
              calcPosition = (int)(containerRight - ListPadding.Right - itemRight);
              FluxExLogger.DebugP ("[%s1] XPos [%f1]=>[%f2] Moved Focus to LEFT", s1: Name, f1: currentPos, f2: calcPosition);
              renderCore.UpdateDestination(currentPos, calcPosition, ScrollDuration);
              backgroundViewPos = calcPosition;
              needUpdateAfterResetScroll = true;
            }
            else
            {
              calcPosition = (int)(item.ItemRect.dest.X + renderCore.scrollPosition.dest);

              // The item starts at or before the left padding, so the list scrolls right to bring
              // its left edge to the padding.
              if (calcPosition <= containerLeft + ListPadding.Left)
              {
                calcPosition = (int)(containerLeft + ListPadding.Left - item.ItemRect.dest.X);
                FluxExLogger.DebugP ("[%s1] XPos [%f1]=>[%f2] Moved Focus to RIGHT", s1: Name, f1: currentPos, f2: calcPosition);
                // A very long distance, such as more than 2420 px with a 1920 px container, is
                // jumped at once instead of animated.
                if (Math.Abs(calcPosition - renderCore.scrollPosition.dest) > (containerRight + 500))
                {
                  renderCore.SetCurrent(calcPosition);
                }
                else
                {
                  renderCore.UpdateDestination(currentPos, calcPosition, ScrollDuration);
                }
                backgroundViewPos = calcPosition;
                needUpdateAfterResetScroll = true;
              }
            }
          }

          // Clamps from the new destination when a scroll was started, otherwise from the current
          // position. Half of the scale growth is passed in so the enlarged item still fits at the
          // ends.
          int setCurrent = (int)currentPos;
          if (needUpdateAfterResetScroll)
          {
            setCurrent = (int)calcPosition;
          }
          int final = GetFinalDestination (setCurrent, ((int)(item.ItemRect.ScaledDestWidth - item.ItemRect.Width) / 2));
          if (final != setCurrent){ // pushback effect
            renderCore.SetCurrent(final);
          }
        }
        return calcPosition;
      }

      /// <summary>
      /// Clamps a scroll destination to the content. fullWidth is the page plus pushback, paddings
      /// and scale growth. Content narrower than the container stays at the baseline. Example LTR:
      /// page 3000, paddings 60+60, growth 40 give 3160, so with 1920 the range is -1240..0 and
      /// -1500 becomes -1240.
      /// </summary>
      private int GetFinalDestination(int candidateDest, int focusScaleDiff = 0 /* Pushback effect */)
      {
        int dst = candidateDest;
        int curListWidth = containerRight - containerLeft;
        int fullWidth = (int)(pageRect.Width+ ((uiDirection == UIDirection.LTR )?PushbackDelta:-PushbackDelta) + ListPadding.Left + ListPadding.Right) + focusScaleDiff;

        if (fullWidth < curListWidth){
          dst = renderCore.GetPositionBaseline ();
        }else{
          if (uiDirection == UIDirection.RTL){
            if (candidateDest < containerRight){
              dst = containerRight;
            }else if (candidateDest > containerLeft + fullWidth){
              dst = containerLeft + fullWidth;
            }
          }else{
            if (candidateDest > containerLeft){
              dst = containerLeft;
            }else if (candidateDest < containerRight - fullWidth){
              dst = containerRight - fullWidth;
            }
          }
        }
        int listPadding = ListPadding.Left + ListPadding.Right;
        FluxExLogger.DebugP ("[%s1] FINAL[%d5] dest[%d1] page.w[%f1] list.w[%d3] paddings[%d4] pushback[%f2]",
          d1: candidateDest, d3: containerRight - containerLeft, d4: listPadding, d5: dst, s1: Name, f1: pageRect.Width, f2: PushbackDelta);

        return dst;
      }

      /// <summary>
      /// Uses the on-screen scroll position, so the test reflects what is drawn now. Example: x
      /// 2700 with scroll -50 is at 2650, which is beyond 1920 + 700 and therefore out.
      /// </summary>
      private bool OutWindow(float x, float width)
      {
        var isOut =  (x + renderCore.scrollPosition.curr) > containerRight + BufferSize ||
               (containerLeft - BufferSize) > (x + width + renderCore.scrollPosition.curr);
        return isOut;
      }

      /// <summary>
      /// Uses the destination scroll, so the answer describes where the item will settle rather
      /// than where it is drawn now.
      /// </summary>
      private bool CompletelyVisible(float x, float width)
      {
        return containerLeft <= x + renderCore.scrollPosition.dest && x + width + renderCore.scrollPosition.dest <= containerRight;
      }

      /// <summary>
      /// Advances an item's X along the shared shift motion. Dragged items are skipped because
      /// DragContext positions them. When the motion completes, sour catches up with dest so the
      /// next motion starts from there.
      /// </summary>
      private void CalculateX(ScrollableItem item, float progress)
      {
        if( item.IsDragging ){
          return;
        }

        if (item.ItemRect.curr.X == item.ItemRect.dest.X) {
          return;
        }

        float currX = item.ItemRect.sour.X;
        if (progress <= 0) {
          currX = item.ItemRect.sour.X;
          // Unstarted or running motions keep needUpdate set so that later frames keep drawing.
          needUpdate = true;
        } else if (progress >= 1) {
          currX = item.ItemRect.dest.X;
          item.ItemRect.sour.X = currX;
        } else {
          currX = CurveFunction.CalculateCurrentFloatFixed(item.ItemRect.sour.X, item.ItemRect.dest.X, progress, shiftMotionRatio.curveType);
          needUpdate = true;
        }
        item.ItemRect.curr.X = currX;
      }
      /// <summary>
      /// Same interpolation as CalculateX, applied to width; morphing items grow this way toward
      /// their target width.
      /// </summary>
      private void CalculateWidth(ScrollableItem item, float progress) {
        if (item.ItemRect.curr.Width == item.ItemRect.dest.Width) {
          return;
        }

        float currWidth = item.ItemRect.sour.Width;
        if (progress <= 0) {
          currWidth = item.ItemRect.sour.Width;
          needUpdate = true;
        } else if (progress >= 1) {
          currWidth = item.ItemRect.sour.Width = item.ItemRect.dest.Width;
        } else {
          currWidth = CurveFunction.CalculateCurrentFloatFixed(item.ItemRect.sour.Width, item.ItemRect.dest.Width, progress, shiftMotionRatio.curveType);
          needUpdate = true;
        }
        item.ItemRect.curr.Width = currWidth;
      }
      private void CalculateScale(ScrollableItem item) {
        if (item.ItemRect.curr.Scale == item.ItemRect.dest.Scale - 0.000001f) {
          item.ItemRect.curr.Scale = item.ItemRect.dest.Scale;
          item.FocusMotion.SetDuration (0, CurveType.Normal);
        } else {
          // Each item has its own FocusMotion, so scale animates on its own clock rather than the
          // shared shift motion.
          float progress = CurveFunction.CurrentProgress (ref item.FocusMotion);
          float currScale = item.ItemRect.sour.Scale;
          if (progress <= 0) {
            currScale = item.ItemRect.sour.Scale;
            needUpdate = true;
          } else if (progress >= 1) {
            currScale = item.ItemRect.dest.Scale;
          } else {
            currScale = CurveFunction.CalculateCurrentFloatFixed (item.ItemRect.sour.Scale, item.ItemRect.dest.Scale, progress, item.FocusMotion.curveType);
            needUpdate = true;
          }
          item.ItemRect.curr.Scale = currScale;
        }
      }
      /// position the groupname and additionally handles its width scale effect
      private void CalculateGroupNamePosition(ScrollableItem item)
      {
        // Runs once per group, driven by the group's first item. The title's Y lift and X offset
        // follow the group title motion, and its X may be pinned at the padding or shifted with
        // pushback.
        if( item.ItemIndex != 0 )
        {
          // calculate position only for the first item of a group
          // the rest is just hidden behind the first item
          return;
        }

        ScrollableItem groupName = null;
        if (!RENDER.GroupItems.TryGetValue(item.GroupIndex, out groupName)){
          return;
        }
        float progress = CurveFunction.CurrentProgress (ref groupName.GroupNameMotion);

        float currX;
        float currY = 0f;

        ScrollableItem curFocusedItem = RENDER.Items.ElementAtOrDefault(CurrentFocusIndex);
        float sourY;
        float destY;
        float sourX;
        float destX;
        GetGroupNameScalePosition(curFocusedItem ?? item, groupName.groupTitleHeight, out sourY, out destY, out sourX, out destX);

        // With no motion or a "down" motion, the title moves from the lifted offset back to rest,
        // so the Y ends are swapped and the X runs from the scale offset to 0.
        if( groupName.GroupNameMotion.motionName == null 
            || groupName.GroupNameMotion.motionName == "down" ){
          // exchange sourY, destY
          float tmp = sourY;
          sourY = destY;
          destY = tmp;

          sourX = destX;
          destX = 0;
        }

        if (progress <= 0) {
          currX = sourX;
          currY = sourY;
          needUpdate = true;
        } else if (progress >= 1) {
          currX = destX;
          currY = destY;
        } else {
          currX = CurveFunction.CalculateCurrentFloatFixed (sourX, destX, progress, CurveType.Normal);
          currY = CurveFunction.CalculateCurrentFloatFixed (sourY, destY, progress, CurveType.Normal);
          needUpdate = true;
        }

        // The title is pinned at the padding edge when fixed focus is inside this group or there
        // is only one group.
        bool isFixedPositionX = ( ( fixedFocus && curFocusedItem?.GroupIndex == item.GroupIndex ) || RENDER.GroupItems.Count == 1 );
        float groupNamePositionX = GetGroupNamePositionX(groupName, isFixedPositionX);
        float positionX = groupNamePositionX;

        float currOpacity = 1f;
        if (FixedFocus){
          currOpacity = GetGroupTitleOpacitiyForPosition (groupName, curFocusedItem);
        }

        // While focus is in another group, the title follows its first item's pushback shift, but
        // never moves before its resting X. The shift is stored in the title's curr.X, which
        // CalculateDividerPosition reads for the previous group's divider.
        if ( PushbackEnabled && InputDeviceManager.Instance.FocusEffectEnabled){
          if (RENDER.GroupItems.Count > 1){
          //calculate for pushback effect
            float focusedWidthDiff = (item.ItemRect.curr.X - item.ItemRect.X);
            if ( curFocusedItem != null && curFocusedItem.GroupIndex != item.GroupIndex ){
              positionX = positionX + focusedWidthDiff;
              if (curFocusedItem.ItemIndex == 0){
                positionX -= currX;
              }
            }
            if ((UIDirection == UIDirection.LTR) ? positionX < groupNamePositionX : positionX > groupNamePositionX){
              positionX = groupNamePositionX;
            }
            groupName.ItemRect.curr.X = focusedWidthDiff;
          }
        }

        vCalculatePos.X = positionX;
        vCalculatePos.Y = currY;
        vCalculatePos.Z = 0;

        // Group titles keep their own size and a scale of 1; only position and opacity change.
        renderCore?.UpdateComponentProperty(groupName.GroupNameComponentID, vCalculatePos, null, 1, currOpacity);
      }

      /// <summary>
      /// Opacity of a group title under fixed focus with several groups. In gesture mode the title
      /// fades as the next group's title approaches it; with key focus, titles of earlier groups
      /// are hidden and the focused group's title fades in or out with its motion.
      /// </summary>
      private float GetGroupTitleOpacitiyForPosition (ScrollableItem groupName, ScrollableItem curFocusedItem)
      {
        if (!FixedFocus || RENDER.GroupItems.Count == 1){
          return 1;
        }

        float opacity = 1f;
        if (GestureScrollMode){
          if (base.UIDirection == Tizen.TV.FLUX.UIDirection.LTR){
            float groupNameEndPos = groupName.ItemRect.X + groupName.ItemRect.Width + renderCore.scrollPosition.curr;
            if (groupNameEndPos < containerLeft){
              opacity = 0f;
            }else{
              bool result = RENDER.GroupItems.TryGetValue(groupName.GroupIndex + 1, out ScrollableItem nextGroupObject);
              if (result){
                float nextGroupNameX = nextGroupObject.ItemRect.X + renderCore.scrollPosition.curr;
                // LTR example: padding 60 and title width 200 give the range 260..60. The next
                // title at 160 is halfway, so the opacity is 0.5; it is 1 at 260 and 0 at 60.
                float minOpacityPos = ListPadding.Left + groupName.groupTitleWidth;
                float maxOpacityPos = ListPadding.Left;
                float distance = maxOpacityPos - minOpacityPos;
                float currentOpacityPos = nextGroupNameX - minOpacityPos;
                float progress = (float)currentOpacityPos / (float)distance;
                opacity = 1f - progress;
              }
            }
          } else{
            float groupNameStartPos = groupName.ItemRect.X + renderCore.scrollPosition.curr;
            int containerRight = this.containerRight;
            if (groupNameStartPos > containerRight){
              opacity = 0f;
            }else{
              bool result = RENDER.GroupItems.TryGetValue(groupName.GroupIndex + 1, out ScrollableItem nextGroupObject);
              if (result){
                float nextGroupNameEndPos = nextGroupObject.ItemRect.X + nextGroupObject.ItemRect.Width + renderCore.scrollPosition.curr;
                float minOpacityPos = containerRight - groupName.groupTitleWidth;
                float maxOpacityPos = containerRight;
                float distance = maxOpacityPos - minOpacityPos;
                float currentOpacityPos = nextGroupNameEndPos - minOpacityPos;
                float progress = (float)currentOpacityPos / (float)distance;
                opacity = 1f - progress;
              }
            }
          }
        }
        else{
          if (curFocusedItem != null){
            /// up > 0ms , down > 300ms , Now > 300ms
            if (groupName.GroupIndex < curFocusedItem.GroupIndex){
              // An earlier group's title fades three times faster than the motion, e.g. progress
              // 0.2 gives 0.4, and it is fully hidden once a third of the motion has run.
              if (!groupName.GroupNameMotion.FlagDone() && groupName.GroupNameMotion.motionName == "down"){
                float progress = CurveFunction.CurrentProgress (ref groupName.GroupNameMotion);
                opacity = 1f - (progress * 3);
                if (opacity < 0) opacity = 0;
              }else{
                opacity = 0f;
              }
            }else if (groupName.GroupIndex == curFocusedItem.GroupIndex){
              // When moving back into this group, the title opacity follows the motion progress
              // unless the title is going down.
              if (CurrentFocusIndex < PreviousFocusIndex){
                if (groupName.GroupNameMotion.motionName != "down"){
                  opacity = CurveFunction.CurrentProgress (ref groupName.GroupNameMotion);
                }
              }
            }else if (groupName.GroupIndex == curFocusedItem.GroupIndex + 1){
              if (groupName.GroupNameMotion.motionName == "down"){
                opacity = 1f;
              }
            }
          }
        }
        return opacity;
      }
      /// <summary>
      /// Screen X of a group title. In LTR it is the group's X plus the current scroll. When
      /// pinned, or with fixed focus when it would pass the left padding, it is held there, e.g.
      /// group X 100 and scroll -300 give 60 rather than -200. RTL mirrors this against limitRight.
      /// </summary>
      private float GetGroupNamePositionX(ScrollableItem groupName, bool isFixedPositionX)
      {
        float positionX;
        if (base.UIDirection == Tizen.TV.FLUX.UIDirection.RTL){
          float nameToRightEdge = groupName.ItemRect.X + groupName.ItemRect.Width - groupName.groupTitleWidth + renderCore.scrollPosition.curr;
          int limitRight = containerRight - ListPadding.Left - groupName.groupTitleWidth;
          positionX = (isFixedPositionX)
                                    ? ((nameToRightEdge > limitRight)
                                        ? limitRight
                                        : nameToRightEdge)
                                    : (FixedFocus && limitRight < nameToRightEdge)
                                      ? limitRight /* Overlapping rendering */
                                      : nameToRightEdge;
        }else{
          float nameToLeftEdge = groupName.ItemRect.X + renderCore.scrollPosition.curr;
          positionX = (isFixedPositionX)
                                    ? ((nameToLeftEdge < ListPadding.Left)
                                        ? ListPadding.Left
                                        : nameToLeftEdge)
                                    : (FixedFocus && nameToLeftEdge < ListPadding.Left)
                                      ? ListPadding.Left /* Overlapping rendering */
                                      : nameToLeftEdge;
        }
        return positionX;
      }

      /// <summary>
      /// Offsets for the title's lift motion, based on the focused item in edit mode and the given
      /// item otherwise. sourY puts the title above the items by the title gap. destY lifts it by
      /// half the focused height growth, and destX moves it by half the width growth, e.g. width
      /// 300 at scale 1.4 gives -60.
      /// </summary>
      private void GetGroupNameScalePosition(ScrollableItem item,  int groupTitleHeight, out float sourY, out float destY, out float sourX, out float destX)
      {
        ScrollableItem focusedItem = null;
        if( inEditMode ){
          focusedItem = RENDER.Items.ElementAtOrDefault(CurrentFocusIndex);
        }

        if( focusedItem == null ){
          focusedItem = item;
        }

        // Y
        sourY = ListPadding.Top - groupTitleHeight - titleGapPixel;
        destY =
            sourY
            -0 /*focusDiffY*/
            -(InputDeviceManager.Instance.FocusEffectEnabled? focusedItem.ItemRect.Height * (FocusedScale - 1) / 2: 0);

        sourX = 0;
        destX = -focusedItem.ItemRect.Width * (focusedItem.ItemRect.dest.Scale - 1) / 2;
      }

      /// position the divider and additionally handles its width scale effect
      private void CalculateDividerPosition(int groupIndex, ScrollableItem groupItem)
      {
        // Groups without a bound divider are not positioned.
        if( groupItem.groupDividerID == 0 )
        {
          return;
        }

        float positionX = 0;
        if (uiDirection == Tizen.TV.FLUX.UIDirection.RTL){
          positionX = groupItem.ItemRect.X - (this.columnGapPixel / 2 + this.dividerWidthPixel / 2 + this.groupGapPixel / 2);
          if (inEditMode && groupIndex >= editModeGroupIndex){
            positionX -= editModeGap;
          }
        }else{
          // The divider is centred in the gap after the group. Example: group right 1000, column
          // gap 10, divider 2, group gap 60 gives 1000 + 5 - 1 + 30 = 1034, using integer halves.
          positionX = groupItem.ItemRect.X + groupItem.ItemRect.Width + this.columnGapPixel / 2 - this.dividerWidthPixel / 2 + this.groupGapPixel / 2;
          if (inEditMode && groupIndex >= editModeGroupIndex){
            positionX += editModeGap;
          }
        }

        // as size remains consistent we can run position updates regardless of the scale needed
        if ( PushbackEnabled && InputDeviceManager.Instance.FocusEffectEnabled){
          // When focus is in this group or an earlier one, the divider moves with the next group's
          // title shift so it stays between the pushed groups.
          ScrollableItem curFocusedItem = RENDER.Items.ElementAtOrDefault(CurrentFocusIndex);

          bool gotItem = RENDER.GroupItems.TryGetValue(groupIndex + 1, out ScrollableItem nextGroup);
          if (gotItem && nextGroup != null)
          {
            if (curFocusedItem != null && groupIndex >= curFocusedItem.GroupIndex){
              float focusedWidthDiff = nextGroup.ItemRect.curr.X;
              positionX = positionX + focusedWidthDiff;
            }
          }
        }
        vCalculatePos.X = positionX;
        vCalculatePos.Y = groupItem.ItemRect.Y;
        vCalculatePos.Z = 0;

        renderCore?.UpdatePosition(groupItem.groupDividerID, vCalculatePos);
      }

      /// <summary>
      /// Linear index of the item whose focus motion was last bound, -1 when none.
      /// RearrangeItemList moves it along with the raised item when items are reordered.
      /// </summary>
      private int MotionUpIndex = -1;
      /// <summary>
      /// Recomputes item destinations for a focus index. It runs only when the index differs from
      /// the last one or focusChanged is set. It either relays out every X for pushback, edit or
      /// drag, or only swaps the focus scale between items.
      /// </summary>
      private void UpdateItemDestination(int focusIndex, bool? flagFocus)
      {
        if ((MotionUpIndex != focusIndex || focusChanged) && focusIndex < RENDER.Items.Count)
        {
          // True when pushback is enabled, edit mode is entering or leaving, morphing is running,
          // or a drag is active.
          if (!(!PushbackEnabled && !inEditMode && !outEditMode && !onGoingMorphing) || isDraggingMode)
          {
            float totalDiff = 0f;
            float pushbackDelta = 0f;
            int itemIndex = 0;

            // Items before the focused one get a zero shift, the focused item moves by half its
            // growth, and later items move by the whole growth. For example, width 300 scaled to
            // 420 adds 60 to the focused item and 120 to every item after it. Hidden focus returns
            // all items to rest.
            foreach (ScrollableItem iter in RENDER.Items)
            {
              if (iter != null)
              {
                NListItemRect itemRect = iter.ItemRect;
                // Each new shift starts from where the item is drawn now, so a change in
                // mid-motion does not jump.
                iter.ItemRect.sour.X = iter.ItemRect.curr.X;
                iter.ItemRect.sour.Width = iter.ItemRect.curr.Width;
                if ((flagFocus == true || preEditMode) && itemIndex == focusIndex)
                {
                  FluxExLogger.DebugP ("RETURN FocusIndex [%d1] UID [%d2] inEditMode[%s1] editModeExit[%s2]",
                    focusIndex, iter.UID,
                    s1: (inEditMode) ? "TRUE" : "FALSE",
                    s2: (outEditMode) ? "TRUE" : "FALSE");
                  {
                    float focusWidthDiff = 0;
                    // Adding the edit gap here opens that gap after the focused item for all
                    // following items.
                    if( inEditMode || outEditMode ){
                      totalDiff += editModeGap;
                    }
                    // for oversize pushback
                    float oversize = 0;
                    if (iter.ongoingMorphing){
                      oversize = itemRect.dest.Width - itemRect.Width;
                    }

                    if (PushbackEnabled && InputDeviceManager.Instance.FocusEffectEnabled)
                    {
                      float widthDiff = 0;
                      if (iter.ongoingMorphing){
                        widthDiff = itemRect.ScaledDestWidth - itemRect.dest.Width;
                      }else{
                        widthDiff = itemRect.ScaledWidth - itemRect.Width;
                      }
                      totalDiff += widthDiff;
                      // the whole styff here essentially boils down to adding
                      // width changes of the item in our case of the diff
                      // to all following items (which is rest in the loop)
                      // if direction is rtl
                      // this is obviously reversed sign
                      if (uiDirection == Tizen.TV.FLUX.UIDirection.RTL)
                      {
                          pushbackDelta = -(totalDiff + oversize);
                          focusWidthDiff = -(totalDiff / 2 + oversize);
                      }
                      // if direction is ltr
                      else
                      {
                        focusWidthDiff = totalDiff / 2;
                        pushbackDelta = totalDiff + oversize;
                      }
                    }
                    else if (iter.ongoingMorphing){
                      totalDiff += oversize;
                      if (uiDirection == Tizen.TV.FLUX.UIDirection.RTL){
                        pushbackDelta = -totalDiff;
                        focusWidthDiff = pushbackDelta;
                      }else{
                        pushbackDelta = totalDiff;
                      }
                    }
                    else{
                      pushbackDelta = totalDiff;
                      focusWidthDiff = totalDiff / 2;
                      // this is the reversed sign 
                      // if direction is rtl
                      if (uiDirection == Tizen.TV.FLUX.UIDirection.RTL)
                      {
                        pushbackDelta = -pushbackDelta;
                        focusWidthDiff = -focusWidthDiff;
                      }
                    }
                    iter.ItemRect.dest.X = iter.ItemRect.X + focusWidthDiff;
                    BindFocusMotion(iter, focusIndex);
                  }
                }
                else
                {
                  iter.ItemRect.dest.X = iter.ItemRect.X + pushbackDelta;

                  // A morph ends as soon as the morphing item is no longer the focused one: its
                  // target width goes back to its layout width.
                  if( iter.ongoingMorphing ){
                    iter.ItemRect.dest.Width = iter.ItemRect.Width;
                    iter.ongoingMorphing = false;
                    onGoingMorphing = false;
                  }
                }
              }
              itemIndex++;
            }
            // Kept for GetFinalDestination, so the clamped scroll range includes the pushed
            // content.
            PushbackDelta = pushbackDelta;
            // When focus is hidden, the previously raised item is lowered, to the edit-mode
            // selected scale when preparing edit mode outside gesture mode.
            if (flagFocus == false && MotionUpIndex >= 0)
            {
              var motionUpItem = RENDER.Items.ElementAtOrDefault(MotionUpIndex);
              if (motionUpItem != null)
              {
                UnbindFocusMotion(motionUpItem, (!GestureScrollMode)? preEditMode : false);
              }
              else
              {
                FluxExLogger.ErrorP ("[%s1] MotionUpIndex[%d1] is not in RENER.Items count[%d2]", MotionUpIndex, RENDER.Items.Count, s1: Name);
              }
            }
            var item = RENDER.Items.ElementAtOrDefault(focusIndex);
            if (item != null)
            {
              SetFocusFollowViewPosition(item, 4);
            }
            // The closing edit-mode layout runs only once, and the shared shift motion restarts
            // toward the new destinations.
            outEditMode = false;
            shiftMotionRatio.SetDuration (FocusDuration, CurveType.Basic);
          }
          else
          {
            // Without pushback, only the focus scale moves: a shown focus raises the focused item,
            // a hidden focus lowers the old one, and a null flag changes no scale.
            if (flagFocus == true)
            {
              var item = RENDER.Items.ElementAtOrDefault(focusIndex);
              if(item != null)
              {
                SetFocusFollowViewPosition(item, 2);
                BindFocusMotion(item, focusIndex);
              }
              else
              {
                FluxExLogger.ErrorP ("[%s1] focusIndex[%d1] is not in RENER.Items count[%d2]", focusIndex, RENDER.Items.Count, s1: Name);
              }
            }
            else if (flagFocus != null)
            {
              if (MotionUpIndex >= 0)
              {
                var motionUpItem = RENDER.Items.ElementAtOrDefault(MotionUpIndex);
                if(motionUpItem != null)
                {
                  UnbindFocusMotion(motionUpItem);
                }
                else
                {
                  FluxExLogger.ErrorP("[%s1] MotionUpIndex[%d1] is not in RENER.Items count[%d2]", MotionUpIndex, RENDER.Items.Count, s1: Name);
                }
              }
              var item = RENDER.Items.ElementAtOrDefault(focusIndex);
              if (item != null)
              {
                SetFocusFollowViewPosition(item, 3);
              }

            }
          }
          // Recorded even when nothing was bound, so the same index is not processed again until
          // focusChanged is set.
          MotionUpIndex = focusIndex;
          needUpdate = true;
          focusChanged = false;
        }
        else
        {
          FluxExLogger.DebugP ("RETURN MotionUpIndex[%d3] focusIndex[%d1] focusChanged[%s1] ItemCount[%d2]",
            focusIndex, RENDER.Items.Count, MotionUpIndex, s1: focusChanged ? "TRUE" : "FALSE");
        }
      }


      private Vector3 focusFollowViewPosition = new Vector3();
      private bool focusPosChanged = false;
      /// <summary>
      /// Stores the item's destination centre for FollowComponentID. UpdateItemPos applies it on
      /// the next frame when focusPosChanged is set. debugTag only labels the log line.
      /// </summary>
      private void SetFocusFollowViewPosition(ScrollableItem item, int debugTag)
      {
        item.ItemRect.DestCenter(ref focusFollowViewPosition, ref focusPosChanged);

        FluxExLogger.DebugP ("[%s1]-item[%d1] CHANGE focusFollowViewPosition PosX [%d2] (tag:%d3) ",
          item.LinearIndex, (int)focusFollowViewPosition.X, debugTag, s1: Name, tag: "T2");
      }

      private void BindFocusMotion(ScrollableItem item, int focusIndex)
      {
        // Starts the "up" scale only if the item is not already at, or heading to, its focus
        // scale; the scale target changes only when the focus effect is enabled.
        if (item.ItemRect.curr.Scale != item.ItemRect.ItemFocusScale
            || item.ItemRect.dest.Scale != item.ItemRect.ItemFocusScale)
        {
          if (item.FocusMotion.motionName != "up")
          {
            item.ItemRect.sour.Scale = item.ItemRect.curr.Scale;
            if( InputDeviceManager.Instance.FocusEffectEnabled ){
              item.ItemRect.dest.Scale = item.ItemRect.ItemFocusScale;
              item.FocusMotion.SetDuration(FocusDuration, CurveType.FocusIn);
              item.FocusMotion.motionName = "up";
            }
            FluxExLogger.DebugP ("MOTION UP sour[%f1] , dest[%f2]", f1: item.ItemRect.sour.Scale, f2: item.ItemRect.dest.Scale);
          }
        }
        BindGroupNameFocusMotion(item.GroupIndex, focusIndex);

        // The previously raised item is sent back to scale 1 unless it is already going down.
        if (MotionUpIndex >= 0 && MotionUpIndex != focusIndex){
          ScrollableItem motionDownItem = RENDER.Items.ElementAtOrDefault(MotionUpIndex);
          if (motionDownItem == null){
            return;
          }
          if (motionDownItem.ItemRect.dest.Scale != 1){
            if (motionDownItem.FocusMotion.motionName != "down"){
              motionDownItem.ItemRect.sour.Scale = motionDownItem.ItemRect.curr.Scale;
              motionDownItem.ItemRect.dest.Scale = 1;
              motionDownItem.FocusMotion.SetDuration(FocusDuration, CurveType.FocusOut);
              motionDownItem.FocusMotion.motionName = "down";
              FluxExLogger.DebugP ("MOTION DOWN sour[%f1] , dest[%f2]", f1: item.ItemRect.sour.Scale, f2: item.ItemRect.dest.Scale);
            }
          }
        }
      }
      /// item.GroupIndex  and  gourpNameItem.GroupIndex shuld be matched
      private void BindGroupNameFocusMotion(int groupIndex, int focusIndex)
      {
        // The group entry must already exist in RENDER.GroupItems. A title is lifted only when it
        // is bound and CheckGroupNameMoveUp agrees.
        var groupNameItem = RENDER.GroupItems[groupIndex];
        bool checkMoveUp = (groupNameItem.GroupNameComponentID != 0) ? CheckGroupNameMoveUp(focusIndex, groupNameItem) : false;
        if (groupNameItem.GroupNameMotion.motionName != "up" && checkMoveUp){
          groupNameItem.GroupNameMotion.SetDuration(FocusDuration, CurveType.Normal);
          groupNameItem.GroupNameMotion.motionName = "up";
        }
        if (MotionUpIndex >= 0 && MotionUpIndex != focusIndex){
          ScrollableItem motionDownItem = RENDER.Items.ElementAtOrDefault(MotionUpIndex);
          if (motionDownItem == null){
            return;
          }
          bool gotItem = RENDER.GroupItems.TryGetValue(motionDownItem.GroupIndex, out ScrollableItem groupName);
          if (gotItem && groupName != null)
          {
            // The previous item's group title is lowered when focus left that group or this title
            // no longer needs lifting.
            if (motionDownItem.GroupIndex != groupIndex || !checkMoveUp)
            {
              if (groupName.GroupNameMotion.motionName == "up")
              {
                groupName.GroupNameMotion.SetDuration(FocusDuration, CurveType.Normal);
                groupName.GroupNameMotion.motionName = "down";
                FluxExLogger.DebugP ("GroupNameMotion down");
              }
            }
          }
        }
      }

      /// <summary>
      /// With fixed focus, a title is lifted when the focused item belongs to its group. Otherwise
      /// it is lifted only when it overlaps the focused item horizontally, e.g. a title at 60 and
      /// 200 wide ends at 260 and is lifted for an item starting at 240 but not at 300. A missing
      /// item counts as lifted.
      /// </summary>
      private bool CheckGroupNameMoveUp(int focusIndex, ScrollableItem groupItem)
      {
        ScrollableItem focusedItem = RENDER.Items.ElementAtOrDefault(focusIndex);
        if (fixedFocus){
          if (focusedItem != null) {
            return (focusedItem.GroupIndex == groupItem.GroupIndex);
          } else {
            return true;
          }
        } else{
          if (focusedItem != null) {
            float groupNameX = GetGroupNamePositionX(groupItem, (RENDER.GroupItems.Count == 1));
            float groupNameToX = groupNameX + groupItem.groupTitleWidth;
            float focusPositionX = focusedItem.ItemRect.ScaledX + renderCore.scrollPosition.curr;
            float focusPositionToX = focusPositionX + focusedItem.ItemRect.Width;
            return (base.UIDirection == Tizen.TV.FLUX.UIDirection.LTR ? groupNameToX > focusPositionX : focusPositionToX > groupNameX);
          }else{
            return true;
          }
        }
      }

      /// <summary>
      /// Lowers an item's scale, to 1 or to the selected scale, and lowers group title motions. It
      /// relies on MotionUpIndex still being a valid index into RENDER.Items.
      /// </summary>
      private void UnbindFocusMotion(ScrollableItem item, bool bSelect = false)
      {
        if (item.ItemRect.dest.Scale != 1)
        {
          if (item.FocusMotion.motionName != "down")
          {
            item.ItemRect.sour.Scale = item.ItemRect.curr.Scale;
            item.ItemRect.dest.Scale =  bSelect ? EditModeSelectedScale : 1f;
            item.FocusMotion.SetDuration(FocusDuration, CurveType.FocusOut);
            item.FocusMotion.motionName = bSelect ? "selected_down" : "down";
            FluxExLogger.DebugP ("MOTION DOWN sour[%f1] , dest[%f2]", f1: item.ItemRect.sour.Scale, f2: item.ItemRect.dest.Scale);
          }
        }
        if (item.GroupNameMotion.motionName != "down")
        {
          if (RENDER.Items[MotionUpIndex].GroupIndex != item.GroupIndex)
          {
            item.GroupNameMotion.SetDuration(FocusDuration, CurveType.FocusOut);
            item.GroupNameMotion.motionName = "down";
            FluxExLogger.DebugP ("GroupNameMotion down");
          }
        }
        if (RENDER.GroupItems[item.GroupIndex].GroupNameMotion.motionName == "up")
        {
          if (RENDER.Items[MotionUpIndex].GroupIndex == item.GroupIndex)
          {
            RENDER.GroupItems[item.GroupIndex].GroupNameMotion.SetDuration(FocusDuration, CurveType.FocusOut);
            RENDER.GroupItems[item.GroupIndex].GroupNameMotion.motionName = "down";
          }
        }
      }

      /// <summary>
      /// Per-frame step: interpolates every item, pushes its position, size, scale and opacity to
      /// renderCore, binds or unbinds components around the visible window, places dividers and
      /// titles, and reports visibility changes. It runs its full work only when needUpdate is set.
      /// </summary>
      private void UpdateItemPos(int focusIndex)
      {
        if (renderCore == null || renderCore.PauseRender)
        {
          return;
        }
        // A scroll that is still running keeps needUpdate set so positions are redrawn every frame
        // until it lands.
        if (renderCore.scrollPosition.ratio.FlagDone() == false)
        {
          FluxExLogger.DebugP ("scrollPosition.ratio is FALSE make needUpdate true");
          needUpdate = true;
        }

        if (focusPosChanged){
          // focusPosChanged is cleared only when the update succeeds, so a failed move is retried
          // next frame.
          if (renderCore.UpdatePosition(FollowComponentID, focusFollowViewPosition)){
            focusPosChanged = false;
            FluxExLogger.DebugP ("[%s1] UPDATE focusFollowViewPosition PosX [%d1] ",
              (int)focusFollowViewPosition.X, s1: Name);
          }
        }
        if (!needUpdate)
        {
          return;
        }
        needUpdate = false;

        if (!(RENDER.Items.Count > 0))
        {
          FluxExLogger.DebugP ("[%s1] RENDER.Items.Count is zero return false", s1: Name);
          return;
        }
        int i = 0;
        var shiftProgress = CurveFunction.CurrentProgress(ref shiftMotionRatio);
        FluxExLogger.DebugP ("[%s1] shiftProgress [%f1]", s1: Name, f1: shiftProgress);
        for (int index = 0; index < RENDER.Items.Count; index++)
        {
          var item = RENDER.Items.ElementAtOrDefault(index);
          if (item == null){
            continue;
          }
          // Items without a component have nothing to animate, so their current and source values
          // snap to the destination.
          if(item.ComponentID == 0){ // Empty component
            item.ItemRect.curr.X = item.ItemRect.sour.X = item.ItemRect.dest.X;
            item.ItemRect.curr.Width = item.ItemRect.sour.Width = item.ItemRect.dest.Width;
          } else { // Bind component
            CalculateX(item, shiftProgress);
            CalculateWidth(item, shiftProgress);
          }
          CalculateScale(item);
          CalculateGroupNamePosition(item);
          // The next item tells the bind request whether this item is the last one of its group.
          ScrollableItem nextItem = RENDER.Items.ElementAtOrDefault(item.LinearIndex + 1);
          if (item.ComponentID != 0)
          {
            // A bound item that has left the buffer zone gives its component back, except the
            // focused one; its divider id is dropped with it.
            if (bindBridgeCompleted && useLocalRecycler && OutWindow(item.ItemRect.curr.X, item.ItemRect.Width) && i != focusIndex)
            {
              item.ComponentID = 0;
              item.groupDividerID = 0;
              FluxExLogger.InfoP ("[%s1][%d1] Request UnbindComponent UID:%d2", ID, item.UID, s1: Name);
              MainEvent evtSend = new MainEvent(RENDER.renderUID, MainEvent.EType.UNBIND_COMPONENT, item.UID);
              SendEvent(evtSend);
            }
            else
            {
              Vector3 currentPos = posVector;
              // The dragged item is drawn at the pointer-driven X rather than at its interpolated
              // position.
              currentPos.X = ( !item.IsDragging ||  currentDragContext?.DraggingItem == null ) ? item.ItemRect.curr.X : CurrentDragContext.DraggingItemX;
              currentPos.Y = item.ItemRect.Y;
              currentPos.Z = 0f;
              Vector3 currentSize = sizeVector;
              currentSize.Width = item.ItemRect.curr.Width;
              currentSize.Height = item.ItemRect.Height;
              float opacity = 1f;
              // During edit mode, items outside the editable range are dimmed, except the focused
              // one. Opacity is sent only when it differs from the last value.
              if( ( inEditMode || preEditMode ) && focusIndex != i && editModeStartIndex != -1 && editModeEndIndex != -1 
                  && ( i < editModeStartIndex || editModeEndIndex < i ) )
              {
                opacity = editModeOpacity;
              }
              if( item.ItemRect.Opacity != opacity )
              {
                if (!renderCore.UpdateComponentProperty(item.ComponentID, currentPos, currentSize, item.ItemRect.curr.Scale, opacity))
                {
                  // A failed property update keeps needUpdate set so the item is pushed again next
                  // frame.
                  needUpdate = true;
                }
              }
              else
              {
                if (!renderCore.UpdateComponentProperty(item.ComponentID, currentPos, currentSize, item.ItemRect.curr.Scale))
                {
                  needUpdate = true;
                }
              }
              item.ItemRect.Opacity = opacity;
            }
          }
          // Items without a component: those beyond the right buffer are skipped, those in range
          // get one bind request, guarded by requestBindComponent until COMPLETE_BIND_COMPONENT
          // arrives, and those out of range have their pending bind cancelled.
          if (item.ComponentID == 0) {
            item.ItemRect.curr.X = item.ItemRect.dest.X;
            if (item.ItemRect.curr.X + renderCore.scrollPosition.curr >= containerRight + BufferSize)
            {
              i++;
              continue;
            }
            else if (bindBridgeCompleted && IsItemInBindableRange(item))
            {
              if (!item.requestBindComponent)
              {
                int uid = item.UID;
                FluxExLogger.InfoP ("[%s1][%d1] Request BindComponent uid [%d2]", ID, item.UID, s1: Name);
                item.requestBindComponent = true;
                bool isLastVisibleItemOfGroup = false;
                if (nextItem != null && nextItem.GroupIndex != item.GroupIndex) {
                  isLastVisibleItemOfGroup = true;
                }

                MainEvent evtSend = new MainEvent(RENDER.renderUID, MainEvent.EType.BIND_COMPONENT,
                  uid, item.ItemRect.curr.Scale, isLastVisibleItemOfGroup);

                // When the bridge asked for it, the last item still in range is flagged on its
                // bind request; the flag is then cleared so only one request carries it.
                if( needCheckLastBindRequest && (nextItem == null || ( !IsItemInBindableRange( nextItem )) ) ){ // need to rearrange binding range
                  needCheckLastBindRequest = false;
                  evtSend.isLastBindRequest = true;
                  FluxExLogger.InfoP ("[%d1] item.UID(%d2) Index(%d3) is last visible item",
                    ID, item.UID, item.LinearIndex);
                }
                SendEvent(evtSend);
              }
            }
            else{ /// Now the component is not created, and the item is not in the visiable area. not need unbind
              if (item.requestBindComponent){
                if (useLocalRecycler){ /// set false option in SelectableList
                  item.requestBindComponent = false;
                  item.ComponentID = 0;
                  FluxExLogger.InfoP ("[%s1] Need UnbindComponent. Request UnbindComponent [%d1] ", item.UID, s1: Name);
                  MainEvent evtSend = new MainEvent(RENDER.renderUID, MainEvent.EType.UNBIND_COMPONENT, item.UID);
                  SendEvent(evtSend);
                }
              }
            }
          }
          i++;
        } /// for (int index = 0; index < RENDER.Items.Count; index++)
        // Dividers and group titles are updated after the items because they read the items'
        // current positions.
        foreach  (var list in RENDER.GroupItems)
        {
          var groupIndex = list.Key;
          var groupItem = list.Value;
          if (groupItem == null)
          {
            continue;
          }
          CalculateDividerPosition(groupIndex, groupItem);

          CheckGroupNameInOut(groupIndex, groupItem);
        }
        // Can Scroll
        var isFirstItemVisible = IsCompletelyVisible(0);
        var isLastItemVisible = IsCompletelyVisible(RENDER.Items.Count - 1);
        if (isFirstItemVisible != firstItemVisible || isLastItemVisible  != lastItemVisible)
        {
          firstItemVisible = isFirstItemVisible;
          lastItemVisible  = isLastItemVisible;
          SendEvent(new MainEvent(RENDER.renderUID, MainEvent.EType.VISIBILITY_CHANGED));
        }
      }

      /// <summary>
      /// Set by a bridge bind that asks for the last visible item's bind to be marked, and cleared
      /// once a request carries the mark.
      /// </summary>
      private bool needCheckLastBindRequest = false;

      /// <summary>
      /// Guards the index lookups in MoveScrollTo.
      /// </summary>
      internal object testLock = new Object ();
      /// <summary>
      /// Overlap test against the container widened by BufferSize on each side, using the on-screen
      /// scroll. Example: container 0..1920, an item at 2500 with scroll 0 is in range, and at 2700
      /// it is not.
      /// </summary>
      private bool IsItemInBindableRange(ScrollableItem item)
      {
        return (containerLeft - BufferSize) < (item.ItemRect.curr.X + item.ItemRect.Width + renderCore.scrollPosition.curr) &&
               (item.ItemRect.curr.X + renderCore.scrollPosition.curr) < containerRight + BufferSize;
      }
      /// <summary>
      /// Binds or unbinds group title components as groups enter or leave the buffer zone; this is
      /// done only when there are several groups. A bind is requested once until it completes, and
      /// the focused group's pinned title stays bound under fixed focus.
      /// </summary>
      private void CheckGroupNameInOut(int groupIndex, ScrollableItem groupItem)
      {
        if (groupItem == null || RENDER.GroupItems.Count <= 1){
          return;
        }
        bool groupOutWindow = OutWindow(groupItem.ItemRect.X, groupItem.ItemRect.Width);
        ScrollableItem curFocusedItem = RENDER.Items.ElementAtOrDefault(CurrentFocusIndex);
        if (!groupOutWindow && groupItem.GroupNameComponentID == 0 && !groupItem.requestBindComponent)
        {
          FluxLogger.DebugP("SendEvent BIND_GROUPNAME comp:%d1 groupIndex:%d2", groupItem.GroupNameComponentID, groupIndex);
          groupItem.requestBindComponent = true;
          MainEvent evt = new MainEvent(RENDER.renderUID, MainEvent.EType.BIND_GROUPNAME, 0, false);
          evt.groupIndex = groupItem.GroupIndex;
          SendEvent(evt);
        }
        else if (groupOutWindow && groupItem.GroupNameComponentID != 0)
        {
          if (FixedFocus && curFocusedItem != null && groupIndex == curFocusedItem.GroupIndex){
            return;
          }
          FluxLogger.DebugP("SendEvent UNBIND_GROUPNAME comp:%d1 groupIndex:%d2", groupItem.GroupNameComponentID, groupIndex);


          groupItem.GroupNameComponentID = 0;
          groupItem.requestBindComponent = false;

          MainEvent evt = new MainEvent(RENDER.renderUID, MainEvent.EType.UNBIND_GROUPNAME, (int)groupItem.GroupNameComponentID , false);
          evt.groupIndex = groupIndex;
          SendEvent(evt);

        }

      }

      /// <summary>
      /// Render-core landing callback: reports the focused item's group and item index, with the
      /// drag state, when a scroll finishes.
      /// </summary>
      private void LandingFinished()
      {
        ScrollableItem curFocusedItem = RENDER.Items.ElementAtOrDefault(CurrentFocusIndex);
        if (curFocusedItem != null) {
          MainEvent e = new MainEvent (RENDER.renderUID, MainEvent.EType.LANDING_FINISH, curFocusedItem.GroupIndex, curFocusedItem.ItemIndex);
          e.scroll.isDraggingMode = isDraggingMode;
          SendEvent (e);
        }
      }

      /// <summary>
      /// This function is execting on Logiccore thred.
      /// </summary>
      /// <returns></returns>
      private void SendEvent(MainEvent e)
      {

        // Each event is numbered from the shared counter before PutEventAction takes it, and each
        // call schedules ProcessEventAction once through EventManager.
        inc++;
        e.inc = inc;
        PutEventAction?.Invoke (e);
        FluxExLogger.DebugP ("Send Event >> ");
        EventManager.Send<EventManager.Object>
        (
          (EventManager.Object obj) => {
            ProcessEventAction?.Invoke();
          }
        );
      }

      /// <summary>
      /// Recomputes item X positions from checkLinearIndex to the end, renumbers item and linear
      /// indexes, resizes group rectangles and the page rectangle, and restarts the shift motion.
      /// LTR example: previous right 500, column gap 10, group gap 60 puts the first item of a new
      /// group at 570.
      /// </summary>
      private void RearrangeItemList(int checkLinearIndex, int requestGroupIndex, int requestItemIndex, float diffWidth = 0, bool enableMotion = true)
      {
        FluxExLogger.DebugP ("[%d4][%s1] Rearrange START linear[%d1] GROUP[%d2] ITEM[%d3] enableMotion[%d5]",checkLinearIndex,requestGroupIndex,requestItemIndex, ID, enableMotion ? 1 : 0, s1: Name);
        ScrollableItem pre = RENDER.Items.ElementAtOrDefault(checkLinearIndex);
        if (pre == null || pre?.ItemRect == null){
          FluxExLogger.WarnP ("[%d1] Item is null", checkLinearIndex);
          return;
        }
        ScrollableItem curr;
        int currLinearIndex = checkLinearIndex;               /// item.LinearIndex
        int currItemIndex = requestItemIndex;                 /// item.ItemIndex
        int currGroupIndex = requestGroupIndex;               /// item.GroupIndex
        float height = pre == null ? 0 : pre.ItemRect.Height; /// for Page
        // Only an RTL rebuild from index 0 needs a seed position, so the first item's right edge
        // sits at minus the right padding; every later item is placed from its predecessor.
        float posX = ListPadding.Left;
        if (uiDirection == Tizen.TV.FLUX.UIDirection.RTL){
          if(checkLinearIndex == 0){
            posX = -ListPadding.Right - pre.ItemRect.Width;
          }
        }
        while (currLinearIndex < RENDER.Items.Count) {
          bool groupChanged = false;
          curr = RENDER.Items.ElementAtOrDefault(currLinearIndex);
          if (curr == null){
            FluxExLogger.DebugP ("[%d1] curr is null", ID);
            currLinearIndex++;
            continue;
          }
          // Items are kept on the top padding line in every rectangle state.
          if(curr.ItemRect.Y != ListPadding.Top){ // Vertical position
            curr.ItemRect.Y = curr.ItemRect.curr.Y = curr.ItemRect.sour.Y = curr.ItemRect.dest.Y = ListPadding.Top;
          }
          if(currLinearIndex != 0){ // More than 0
            pre = RENDER.Items.ElementAtOrDefault(currLinearIndex - 1);
            int preIndex = pre.GroupIndex;
            int currIndex = curr.GroupIndex;

            int interval = 0;
            // A group change adds the group gap and restarts item numbering at 0 for the new
            // group.
            if(preIndex != currIndex){ // Group change event
              interval = groupGapPixel;
              groupChanged = true;
              if ( currGroupIndex != currIndex ){
                currGroupIndex  = currIndex;
                currItemIndex = 0;
              }
            }

            if (uiDirection == Tizen.TV.FLUX.UIDirection.RTL){
              posX = pre.ItemRect.Left - ( columnGapPixel + interval + curr.ItemRect.Width );
            }else{
              posX = pre.ItemRect.Right + columnGapPixel + interval;
            }

            if (groupChanged){ // For GroupName
              ScrollableItem preGroupItem = GetGroupItem(preIndex);
              ScrollableItem currGroupItem = GetGroupItem(currIndex);
              if (preGroupItem.GroupIndex == 0){
                ScrollableItem firstItem = RENDER.Items.ElementAtOrDefault(0);
                if (firstItem != null){
                  preGroupItem.ItemRect.X = firstItem.ItemRect.Left; /// for focus motion
                  preGroupItem.ItemRect.Y = ListPadding.Top;
                }
              }
              // In LTR, group rectangles are closed and opened here as boundaries are crossed; RTL
              // group rectangles are rebuilt afterwards in UpdateGroupRect.
              if (uiDirection != Tizen.TV.FLUX.UIDirection.RTL){
                preGroupItem.ItemRect.SetChanges(null, null, pre.ItemRect.Right - preGroupItem.ItemRect.X, height);
                currGroupItem.ItemRect.SetChanges(posX, ListPadding.Top/*requestY*/, null, null);
              }
            }
          }
          // For a size update the computed posX is not used: following items shift by the width
          // change, in LTR excluding the resized item, whose left edge stays put, and in RTL
          // including it, in the negative direction.
          if( diffWidth != 0 ){
            if (uiDirection == Tizen.TV.FLUX.UIDirection.RTL){
              FluxExLogger.DebugP ("UPDATE DIFF RTL >>>>>>>> item-[%d1] diffWidth [%f1]",curr.LinearIndex, f1: diffWidth);
              curr.ItemRect.ApplyDiff (-diffWidth, 0); // In case of updating, X changes too
            }else{
              if ( currLinearIndex != checkLinearIndex ) {
                FluxExLogger.DebugP ("UPDATE DIFF LTR >>>>>>>> item-[%d1] diffWidth [%f1]",curr.LinearIndex, f1: diffWidth);
                // Except for the first one -> header box size changes
                curr.ItemRect.ApplyDiff (diffWidth, 0);
              }
            }
          }else{
            // Layout X and target move at once while the source is taken from the drawn position,
            // so CalculateX animates from where the item is now.
            if (enableMotion) // to use when resume app
            {
              // Set current
              curr.ItemRect.X = posX;
              curr.ItemRect.dest.X = posX;
              curr.ItemRect.sour.X = curr.ItemRect.curr.X;
            }else{
              curr.ItemRect.SetChanges(posX, null, null, null);
            }
          }
          // Keeps MotionUpIndex pointing at the raised item after reordering.
          if (curr.FocusMotion.motionName == "up"){
            MotionUpIndex = currLinearIndex;
          }
          // Only items of the group being renumbered get new item indexes, counting up from the
          // requested start.
          if (curr.GroupIndex == currGroupIndex){
            curr.ItemIndex = currItemIndex++;
          }
          if (curr.ItemRect.Height > height){
            height = curr.ItemRect.Height;
          }
          // The tracked height is the tallest item so far and becomes the group and page height.
          curr.LinearIndex = currLinearIndex;
          pre = curr;
          currLinearIndex++;
        }

        if (pre != null) {
          ScrollableItem lastItem = GetGroupItem(pre.GroupIndex);
          if (lastItem != null){
            if (uiDirection != Tizen.TV.FLUX.UIDirection.RTL){
              lastItem.ItemRect.SetChanges(null, null, pre.ItemRect.Right - lastItem.ItemRect.X, height); 
            }
          }
        }

        if ( uiDirection == Tizen.TV.FLUX.UIDirection.RTL ){
          UpdateGroupRect (); /// must be called after calucation of last item
        }
        /// Set pageWdith
        ScrollableItem firstItem0 = RENDER.Items.ElementAtOrDefault(0);
        UpdatePageRect(firstItem0, pre);
        pageRect.SetChanges(null, null, null, height);
        shiftMotionRatio.SetDuration (300, CurveType.Basic);
      }

      /// <summary>
      /// Tells the main side the content width changed, e.g. after an insert, removal or resize.
      /// </summary>
      private void NotifyPageWidthChange()
      {
        MainEvent evtSend = new MainEvent(RENDER.renderUID, MainEvent.EType.PAGE_SIZE_CHANGED);
        SendEvent(evtSend);
      }

      /// It's not concept of direction here. Simply Calculate
      private void UpdatePageRect (ScrollableItem first, ScrollableItem last)
      {
        // LTR width is the last item's right edge minus the first item's X, e.g. 60 to 3060 gives
        // 3000. RTL measures from the first item's right edge down to the last item's left edge.
        float preW = pageRect.Width;

        if (uiDirection == Tizen.TV.FLUX.UIDirection.RTL)
        {
          pageRect.SetChanges(first.ItemRect.Right, first.ItemRect.Y, first.ItemRect.Right - last.ItemRect.X, 0);
        }
        else
        {
          pageRect.SetChanges(first.ItemRect.X, first.ItemRect.Y, last.ItemRect.Right - first.ItemRect.X, 0);
        }

        if (pageRect.Width != preW)
        {
          NotifyPageWidthChange();
        }
      }

      /// <summary>
      /// Rebuilds RTL group rectangles. It walks items in order, and at each group boundary the
      /// finished group spans from its last item's left edge to destX, which starts at minus the
      /// right padding and then moves to each new group's first right edge.
      /// </summary>
      private void UpdateGroupRect()
      {
        int destX = - ListPadding.Right;
        ScrollableItem curItem = null;
        ScrollableItem nextItem = null;

        nextItem = RENDER.Items.ElementAtOrDefault(0);
        float height = nextItem is null ? 0 : nextItem.ItemRect.Height;
        for (int index = 0; index < RENDER.Items.Count; ++index)
        {
          curItem = RENDER.Items.ElementAtOrDefault(index);
          if (nextItem != null && curItem != null)
          {
            if (nextItem.GroupIndex != curItem.GroupIndex) {
              ScrollableItem tmpItem = GetGroupItem(nextItem.GroupIndex);
              tmpItem.ItemRect.SetChanges(nextItem.ItemRect.Left, null, destX - nextItem.ItemRect.Left, height);
              destX = curItem.ItemRect.Right;
            }
            if (curItem.ItemRect.Height > height) {
              height = curItem.ItemRect.Height;
            }

          }
          nextItem = curItem;
        }

        if (nextItem != null)
        {
          ScrollableItem lastItem = GetGroupItem(nextItem.GroupIndex);
          lastItem.ItemRect.SetChanges(nextItem.ItemRect.Left, null, destX - nextItem.ItemRect.Left, height);
        }
      }

      /// <summary>
      /// Creates insertCount items from the event's per-index UID, width and height arrays. A count
      /// of zero or less is treated as one, and an index past the end is rejected. Items start at
      /// the padding edge, and the RearrangeItemList that follows places them.
      /// </summary>
      private void DoInsert(RenderEvent req)
      {
        int insertCount = req.insert.count;
        FluxExLogger.DebugP ("INSERT ITEM %s1 - %d1 insertCount[%d2]",req.linearIndex, req.insert.count, s1: Name);

        if (req.linearIndex > RENDER.Items.Count) {
          FluxExLogger.ErrorP ("Exception !! - req.linearIndex [%d1] is greater than Items.Count [%d2]", req.linearIndex, RENDER.Items.Count);
          return;
        }
        if (insertCount <= 0) {
          insertCount = 1;
          FluxExLogger.ErrorP ("Exception !! - Insert Count is zero");
        }

        for (int index = 0; index < insertCount; index++) {
          ScrollableItem newItem = new ScrollableItem{
            UID = req.insert.uid[index],
            GroupIndex = req.indexGroup,
            ItemIndex = req.indexItem + index,
            LinearIndex = req.linearIndex + index
          };

          newItem.ItemRect.ItemFocusScale = FocusedScale;

          if( uiDirection == Tizen.TV.FLUX.UIDirection.RTL ) {
            // Widths arrive in units. In RTL the pixel width is subtracted so the right edge
            // starts at minus the right padding.
            newItem.ItemRect.InitRectWithUnitWH(-ListPadding.Right - DisplayMetrics.Instance.UnitToPixel(req.insert.width[index]), ListPadding.Top, req.insert.width[index], req.insert.height[index]);
          } else {
            newItem.ItemRect.InitRectWithUnitWH(ListPadding.Left, ListPadding.Top, req.insert.width[index], req.insert.height[index]);
          }
          // An index equal to the count appends, and a smaller index shifts later items up.
          int addPosition = RENDER.Items.Count;
          if (newItem.LinearIndex == addPosition){
            RENDER.Items.Add (newItem);
          } 
          else if (newItem.LinearIndex < addPosition) {
            RENDER.Items.Insert (newItem.LinearIndex, newItem);
          }

        }
        // Makes the next RenderCallback recompute destinations including the new items.
        focusChanged = true;
      }

      /// <summary>
      /// Removes one item by linear index. The next item inherits the removed item index when it is
      /// in the same group, and the group entry is dropped when the event removes the whole group.
      /// </summary>
      private void DoRemove(RenderEvent req)
      {
        int linearIndex = req.linearIndex;
        FluxExLogger.DebugP ("ProcessUpdateEvent : %s1, index:%d1, dicItemCount:%d2, removeGroup:%d3",
          linearIndex, RENDER.Items.Count, Convert.ToInt32(req.remove.removeGroup), s1: FluxExLogger.EnumToString(req.requestType));

        ScrollableItem removeItem = RENDER.Items.ElementAtOrDefault(linearIndex);
        if (removeItem == null){
          FluxExLogger.DebugP ("RENDER.Items[%d1] is null", linearIndex);
          return;
        }
        RENDER.Items.RemoveAt (linearIndex);
        isDirty = true;
        ScrollableItem nextItem = RENDER.Items.ElementAtOrDefault(linearIndex);
        if (nextItem != null){
          if (nextItem.GroupIndex == removeItem.GroupIndex )
          {
            nextItem.ItemIndex = removeItem.ItemIndex;
          }
        }
        if (req.remove.removeGroup)
        {
          bool rGroup = RENDER.GroupItems.TryGetValue(req.indexGroup, out ScrollableItem groupItem);
          if ( rGroup && groupItem != null)
          {
            groupItem.GroupNameComponentID = 0;
            groupItem.requestBindComponent = false;
            RENDER.GroupItems.Remove(req.indexGroup);
          }
        }
        if (PushbackEnabled && InputDeviceManager.Instance.FocusEffectEnabled){
          focusChanged = true;
        }
      }

      /// <summary>
      /// Moves one item from slot from to slot to, shifting the items between by one. Each shifted
      /// item takes over the group, item and linear index of the slot it enters. Example: from 2 to
      /// 5 moves items 3, 4 and 5 down to 2, 3 and 4 and puts item 2 in slot 5.
      /// </summary>
      private bool DoMove(RenderEvent req, out int sLinearIndex, out int sGroupIndex, out int sItemIndex)
      {
        int from = req.move.from;
        int to = req.move.to;

        ScrollableItem toItem = RENDER.Items.ElementAtOrDefault(to);
        ScrollableItem fromItem = RENDER.Items.ElementAtOrDefault(from);
        if (toItem == null || fromItem == null)
        {
          FluxExLogger.ErrorP("DoMove failed. , MOVE:[%d1]->[%d2] Items.COUNT[%d3]", req.move.from, req.move.to, RENDER.Items.Count, s1: Name);
          sItemIndex = sGroupIndex = sLinearIndex = -1;
          return false;
        }

        editModeFromIndex = fromItem.ItemIndex;
        editModeToIndex = toItem.ItemIndex;

        // change the index informations for all other items first
        int gIndex = toItem.GroupIndex;
        int iIndex = toItem.ItemIndex;
        int llIndex = toItem.LinearIndex;
        if (from < to)
        {
          // The out values give the lowest slot that changed, which is where RearrangeItemList
          // restarts layout.
          sLinearIndex = fromItem.LinearIndex;
          sGroupIndex = fromItem.GroupIndex;
          sItemIndex = fromItem.ItemIndex;
          for (int i = from; i < to; ++i)
          {
            ScrollableItem nextItem = RENDER.Items.ElementAtOrDefault(i + 1);
            if (nextItem == null)
            {
              continue;
            }
            nextItem.GroupIndex = RENDER.Items[i].GroupIndex;
            nextItem.ItemIndex = RENDER.Items[i].ItemIndex;
            nextItem.LinearIndex = RENDER.Items[i].LinearIndex;

            RENDER.Items[i] = nextItem;
          }
        }
        else
        {
          sLinearIndex = toItem.LinearIndex;
          sGroupIndex = toItem.GroupIndex;
          sItemIndex = toItem.ItemIndex;
          for (int i = from; i > to; --i)
          {
            ScrollableItem preItem = RENDER.Items.ElementAtOrDefault(i - 1);
            if (preItem != null)
            {
              preItem.GroupIndex = RENDER.Items[i].GroupIndex;
              preItem.ItemIndex = RENDER.Items[i].ItemIndex;
              preItem.LinearIndex = RENDER.Items[i].LinearIndex;
            }
            RENDER.Items[i] = preItem;
          }
        }
        fromItem.GroupIndex = gIndex;
        fromItem.ItemIndex = iIndex;
        fromItem.LinearIndex = llIndex;
        RENDER.Items[to] = fromItem;
        focusChanged = true;
        return true;
      }

      /// <summary>
      /// Morphing applies only to the focused item. It sets a new target width, and
      /// UpdateItemDestination uses the morph flags to push following items by the extra width.
      /// </summary>
      private bool DoMorphing(RenderEvent req)
      {
         int linearIndex = req.linearIndex;
         if (linearIndex != CurrentFocusIndex ){
            return false;
         }
         int width = req.update.width;
        int height = req.update.height;
        FluxExLogger.DebugP ("Enter MORPHING index[%d1] WH[%d2,%d3]", linearIndex,
          req.update.width, req.update.height);

        ScrollableItem item = RENDER.Items.ElementAtOrDefault(linearIndex);
        item.ItemRect.sour.Width = item.ItemRect.Width;
        item.ItemRect.dest.Width = width;
        onGoingMorphing = true;
        item.ongoingMorphing = true;
        focusChanged = true;

        return true;
      }
      /// <summary>
      /// Finds the item whose component matches the event and whose unit size differs, stores the
      /// new size, and grows its group rectangle by the pixel width difference. It returns that
      /// difference and the item's indexes for RearrangeItemList, or false and -1 values when
      /// nothing changed.
      /// </summary>
      private bool DoUpdate(RenderEvent req, out int updateLinearIndex, out int groupIndex, out int itemIndex, out float outDiffW)
      {
        FluxExLogger.DebugP ("Enter UPDATE ComponentID[%d1] WH[%d2,%d3]", req.update.compId,
          req.update.width, req.update.height);
        float diffW = 0;
        float diffH = 0;
        foreach (ScrollableItem item in RENDER.Items)
        {
          if (item != null){
            if (item.ComponentID == req.update.compId){
              if (item.ItemRect.UnitWidth != req.update.width || item.ItemRect.UnitHeight != req.update.height){
                // The difference is converted from units, e.g. 100 to 120 units gives
                // UnitToPixel(20).
                diffW = DisplayMetrics.Instance.UnitToPixel(req.update.width - item.ItemRect.UnitWidth);
                diffH = DisplayMetrics.Instance.UnitToPixel(req.update.height - item.ItemRect.UnitHeight);
                item.ItemRect.SetUnitWH (req.update.width, req.update.height);

                outDiffW = diffW;
                updateLinearIndex = item.LinearIndex;
                groupIndex = item.GroupIndex;
                itemIndex = item.ItemIndex;
                ScrollableItem groupItem = RENDER.GroupItems[groupIndex];
                if ( groupItem != null ){
                  groupItem.ItemRect.Width += diffW;
                }
                FluxExLogger.DebugP ("UPDATE index[%d1] diffW[%f1]", item.LinearIndex, f1: diffW);
                needUpdate = true;
                if (PushbackEnabled && InputDeviceManager.Instance.FocusEffectEnabled){
                  focusChanged = true;
                }
                return true;
              }
            }
          }
        }
        outDiffW = 0;
        updateLinearIndex = -1;
        groupIndex = -1;
        itemIndex = -1;
        return false;
        
      }

      /// <summary>
      /// Returns the group entry, creating it on first use with a zero-size rectangle at the
      /// leading padding edge.
      /// </summary>
      private ScrollableItem GetGroupItem(int groupIndex)
      {
        bool result = RENDER.GroupItems.TryGetValue(groupIndex, out ScrollableItem groupItem);
        if (result == false)
        {
          RENDER.GroupItems[groupIndex] = new ScrollableItem{
            GroupIndex = groupIndex
          };
          int x = (uiDirection == Tizen.TV.FLUX.UIDirection.RTL) ? -ListPadding.Right : ListPadding.Left;
          RENDER.GroupItems[groupIndex].ItemRect.InitRectWithUnitWH(x, ListPadding.Top, 0, 0);
        }
        return RENDER.GroupItems[groupIndex];
      }

      /// <summary>
      /// Stores the bound component id on the item found by UID and clears its pending flag.
      /// needUpdate draws it on the next frame; a missing UID is logged and ignored.
      /// </summary>
      private void ProcessEventCompleteBindComponent(RenderEvent req)
      {
        if(!useLocalRecycler){
          FluxExLogger.InfoP ("[%s1] ProcessEventCompleteBindComponent uid[%d1], compID[%d2]", req.uid, req.connectComponent.componentId, s1: Name);
        }else{
          FluxExLogger.DebugP("[%s1] ProcessEventCompleteBindComponent uid[%d1], compID[%d2]", req.uid, req.connectComponent.componentId, s1: Name);
        }
        ScrollableItem item = GetItem (req.uid);
        if (item == null)
        {
          FluxExLogger.ErrorP("[%s1] UID[%d1]'s item in REDNER.Items not found", req.uid, s1: Name);
        }
        else
        {
          item.ComponentID = req.connectComponent.componentId;
          item.requestBindComponent = false;
        }
        needUpdate = true;
      }

      /// <summary>
      /// Records the bound title component and its size in units and pixels. If the title has no
      /// motion yet and focus is shown, it re-evaluates whether the title should be lifted for the
      /// current focus.
      /// </summary>
      private void ProcessEventCompleteBindGroupName(RenderEvent req)
      {
        FluxExLogger.DebugP ("[%s1] ProcessEventCompleteBindGroupName uid[%d1], GroupIndex:%d2 compID[%d3]", req.uid, req.indexGroup, req.connectComponent.componentId, s1: Name);
        ScrollableItem groupItem = GetGroupItem(req.indexGroup);
        if( groupItem.GroupNameComponentID != 0 ){
          FluxExLogger.WarnP("[%s1][%d1] CHECK GroupItem.ComponentID has been changed! GroupIndex:[%d2] comp(%d3)->(%d4)",
            ID, req.indexGroup, groupItem.GroupNameComponentID, req.connectComponent.componentId, s1: Name);
        }
        groupItem.GroupNameComponentID = req.connectComponent.componentId;
        groupItem.groupTitleWidthUnitOriginal = req.connectComponent.width;
        groupItem.groupTitleHeightUnitOriginal = req.connectComponent.height;
        groupItem.groupTitleWidth = DisplayMetrics.Instance.UnitToPixel(groupItem.groupTitleWidthUnitOriginal);
        groupItem.groupTitleHeight = DisplayMetrics.Instance.UnitToPixel(groupItem.groupTitleHeightUnitOriginal);

        groupItem.requestBindComponent = false;
        needUpdate = true;
        if (groupItem.FocusMotion.motionName == null && FlagFocus == true){
          BindGroupNameFocusMotion (req.indexGroup, CurrentFocusIndex);
        }
      }

      private void ProcessEventRemoveGroupName(RenderEvent req)
      {
        ScrollableItem groupItem = GetGroupItem(req.indexGroup);

        FluxExLogger.InfoP ("[%s1] ProcessEventRemoveGroupName uid[%d1], GroupIndex:%d2 curCompID:%d3 rqCompID:%d4",
          req.uid, req.indexGroup, groupItem.ComponentID, req.connectComponent.componentId, s1: Name);
        // A removal for a different component id is ignored, so a late removal cannot clear a
        // title that has been bound again.
        if (groupItem.GroupNameComponentID != req.connectComponent.componentId) {
          return;
        }

        groupItem.GroupNameComponentID = 0;
        groupItem.groupTitleWidthUnitOriginal = 0;
        groupItem.groupTitleHeightUnitOriginal = 0;
        groupItem.groupTitleWidth = 0;
        groupItem.groupTitleHeight = 0;
        groupItem.requestBindComponent = false;
      }

      /// <summary>
      /// Adopts the bridge's renderUID and clears every item and group binding, so UpdateItemPos
      /// rebinds everything in range on the next frame. If the event moves focus, the next frame
      /// snaps the scroll instead of animating.
      /// </summary>
      private void ProcessEventBindBridge(RenderEvent req)
      {
        FluxExLogger.DebugP ("[%s1] ProcessEventBindBridge requestUID[%d1], renderUID[%d2]",
          req.bridge.renderUID, RENDER.renderUID, s1: Name);
        RENDER.renderUID = req.bridge.renderUID;
        bindBridgeCompleted = true;
        foreach (ScrollableItem item in RENDER.Items)
        {
          if (item == null)
          {
            continue;
          }
          item.ComponentID = 0;
          item.requestBindComponent = false;
        }
        foreach (ScrollableItem groupItem in RENDER.GroupItems.Values)
        {
          ClearGroupItem(groupItem);
        }

        if (req.moveFocus){
          flagDisableScrollMotion = true;
          if (CurrentFocusIndex != req.linearIndex)
          {
            PreviousFocusIndex = CurrentFocusIndex;
            CurrentFocusIndex = req.linearIndex;
            RequestMoveFocus( req.linearIndex );
          }
        } else {
          // Without a focus move, any pending snap from an earlier bind is cancelled.
          if (flagDisableScrollMotion){
            // move focus if the view has been empty before binding
            flagDisableScrollMotion = false;
          }
        }

        // set flag on the bridge
        if( req.needCheckLastVisibleItemBindRequest ){
          needCheckLastBindRequest = true;
        }
        needUpdate = true;
      }

      /// <summary>
      /// Clears all component and title bindings and stops binding until the next BIND_BRIDGE;
      /// renderUID 0 makes queued focus requests from the old binding stale.
      /// </summary>
      private void ProcessEventUnbindBridge(RenderEvent req)
      {
        FluxExLogger.DebugP ("[%s1] ProcessEventUnbindBridge ", s1: Name);
        foreach (ScrollableItem item in RENDER.Items)
        {
          if (item == null){
            continue;
          }
          item.ComponentID = 0;
          item.requestBindComponent = false;
        }
        foreach (ScrollableItem groupItem in RENDER.GroupItems.Values)
        {
          ClearGroupItem(groupItem);
        }
        RENDER.renderUID = 0;
        bindBridgeCompleted = false;
      }

      /// <summary>
      /// Empties the model and forgets the raised item; an active drag is ended so it does not
      /// point at a removed item.
      /// </summary>
      private void ProcessResetItems()
      {
        FluxExLogger.DebugP ("[%s1] ProcessResetItems ", s1: Name);
        RENDER.Items.Clear();
        RENDER.GroupItems.Clear();
        RENDER.renderUID = 0;
        MotionUpIndex = -1;
        if( isDraggingMode && currentDragContext != null ){
          DoDragEnd();
        }
      }

      /// <summary>
      /// Drains queued render events until the queue is empty or about 10 ms (10,000,000 ns) have
      /// passed, so one frame is not stalled. It returns false if an UNBIND_BRIDGE was handled
      /// during this call.
      /// </summary>
      private bool ProcessRenderEvent()
      {
        bool result = true;
        ulong startTime = SteadyClock.GetNanoseconds();
        do {
          if (queueM2R.Count == 0) {
            break;
          }
          if (!queueM2R.TryDequeue(out RenderEvent req)) {
            break;
          }
          if (req == null) {
            FluxExLogger.InfoP ("queueM2R.Get(ref req) returns true but req is null");
            break;
          }

          switch( req.requestType )
          {
            case RenderEvent.EType.INSERT: DoInsert(req);
                        RearrangeItemList(req.linearIndex, req.indexGroup, req.indexItem, 0, req.enableMotion);
                        break;
            case RenderEvent.EType.REMOVE:
                        DoRemove(req);

                        // Layout is rebuilt only when items remain after the removed index: from
                        // that index with pushback, otherwise from the start.
                        if (req.linearIndex < RENDER.Items.Count)
                        {
                          if (PushbackEnabled){
                            RearrangeItemList(req.linearIndex, req.indexGroup, req.indexItem, 0, req.enableMotion);
                          }else{
                            RearrangeItemList(0, 0, 0, 0, req.enableMotion);
                          }
                          needUpdate = true;
                        }
                        break;
            case RenderEvent.EType.MOVE:
                        // RenderCallback sends EDIT_MODE_ITEM_MOVED once the shift started by this
                        // move completes.
                        editModeItemMoving = true;
                        if( DoMove(req, out int linearIndex, out int groupIndex, out int itemIndex) ){
                          RearrangeItemList(linearIndex, groupIndex, itemIndex, 0, true);
                        }
                        break;
            case RenderEvent.EType.UPDATE:
                        if (req.update.morphingOn) {
                          DoMorphing(req);
                        } else {
                          // A size update rearranges only when the width changed; a height-only
                          // change just redraws.
                          if (DoUpdate(req, out int uLinearIndex, out int uGroupIndex, out int uItemIndex, out float outDiffW)){
                              if ( outDiffW != 0 ){
                                FluxExLogger.DebugP (">>>>> UPDATE is called Item[%d1] diffW[%f1]", uLinearIndex, f1: outDiffW);
                                RearrangeItemList (uLinearIndex, uGroupIndex, uItemIndex, outDiffW);
                              }
                          }
                        }
                        break;
            case RenderEvent.EType.UI_DIRECTION_CHANGED:
                        FluxExLogger.DebugP ("UI_DIRECTION_CHANGED is called [%s1]", s1: FluxExLogger.EnumToString(req.uiDirection));
                        // The setter swaps the paddings and rebases; the full rebuild that follows
                        // is applied without motion.
                        ListUIDirection = req.uiDirection;
                        RearrangeItemList(0, 0, 0, 0, false);
                        if( PushbackEnabled && InputDeviceManager.Instance.FocusEffectEnabled) {
                          focusChanged = true;
                        }
                        needUpdate = true;
                        break;
            case RenderEvent.EType.SCALE_FACTOR_CHANGED:
                        DoScaleFactorChanged();
                        RearrangeItemList(0, 0, 0, 0, true);
                        needUpdate = true;
                        break;
            case RenderEvent.EType.COMPLETE_BIND_COMPONENT:
                        ProcessEventCompleteBindComponent(req);
                        break;
            case RenderEvent.EType.COMPLETE_BIND_GROUP_NAME:
                        ProcessEventCompleteBindGroupName(req);
                        break;
            case RenderEvent.EType.BIND_BRIDGE:
                        ProcessEventBindBridge(req);
                        break;
            case RenderEvent.EType.UNBIND_BRIDGE:
                        ProcessEventUnbindBridge(req);
                        result = false; /// clear queueM2R
                        break;
            case RenderEvent.EType.UPDATE_GROUPNAME:
                        if (req.remove.removeGroup)
                        {
                          ProcessEventRemoveGroupName(req);
                        }
                        else
                        {
                          ProcessEventUpdateGroupName(req);
                        }
                        break;
            case RenderEvent.EType.COMPLETE_BIND_GROUPDIVIDER:
                        ProcessEventUpdateGroupDivider (req);
                        break;
            case RenderEvent.EType.RESET_ITEMS:
                        ProcessResetItems();
                        break;
            case RenderEvent.EType.EDIT_MODE_PREPARE:
                        DoEditModePrepare(req);
                        break;
            case RenderEvent.EType.EDIT_MODE_START:
                        DoEditMode(req, true);
                        break;
            case RenderEvent.EType.EDIT_MODE_END:
                        DoEditMode(req, false);
                        break;
            case RenderEvent.EType.DRAG_PREPARE:
                        DoDragPrepare(req);
                        break;
            case RenderEvent.EType.DRAG_MOVED:
                        DoDragMoved(req);
                        break;
            case RenderEvent.EType.DRAG_IDLE:
                        DoDragIdle();
                        break;
            case RenderEvent.EType.DRAG_END:
                        DoDragEnd();
                        break;
            case RenderEvent.EType.REQUEST_PAGE_MOVE:
                        MovePageScroll(req.flagBool);
                        break;
            case RenderEvent.EType.LAYOUT_CHANGED:
                        RearrangeItemList(0, 0, 0, 0, false);
                        break;
            case RenderEvent.EType.REFRESH_ITEMS:
                        RearrangeItemList(0, 0, 0, 0, false);
                        // After a refresh, the scroll jumps straight to the focused item's
                        // destination, and divider binds are requested for groups now in range.
                        var focusedItem = RENDER.Items.ElementAtOrDefault(CurrentFocusIndex);
                        if( focusedItem != null ){
                          UpdateScrollDestinationForCurrentFocusedView( renderCore.scrollPosition.curr, focusedItem );
                          renderCore.SetCurrent(renderCore.scrollPosition.dest);
                        }
                        LoadGroupDividers();
                        break;
          }
          if (startTime == 0){
            startTime = SteadyClock.GetNanoseconds();
          }
        } while ((SteadyClock.GetNanoseconds() - startTime) < 10000000 /* vblank is 16 millisecond */);

        return result;
      }
    
      /// <summary>
      /// Requests a divider for each group boundary in range that has none yet; a boundary is an
      /// item whose next item belongs to another group. At least two items are needed.
      /// </summary>
      private void LoadGroupDividers()
      {
        if (!(RENDER.Items.Count > 1))
        {
          return;
        }

        for (int i = 0; i < RENDER.Items.Count; i++)
        {
          ScrollableItem item = RENDER.Items.ElementAtOrDefault(i);
          if (item == null)
          {
            continue;
          }
          ScrollableItem nextItem = RENDER.Items.ElementAtOrDefault(item.LinearIndex + 1);
          if( nextItem == null ){
            break;
          }
          if (item.GroupIndex == nextItem.GroupIndex)
          {
            continue;
          }
          ScrollableItem groupItem = GetGroupItem(item.GroupIndex);
          if ( groupItem.groupDividerID == 0 && IsItemInBindableRange(item)){
            FluxExLogger.InfoP ("[%s1][%d1] Request BIND_GROUPDIVIDER groupIndex:(%d2)~(%d3) uid:[%d4]",
            ID, item.GroupIndex, nextItem.GroupIndex, item.UID, s1: Name);

            MainEvent evt = new MainEvent(RENDER.renderUID, MainEvent.EType.BIND_GROUPDIVIDER);
            evt.groupIndex = item.GroupIndex;
            evt.uid = item.UID;
            SendEvent(evt);
          }
        }
      }

      private void ProcessEventUpdateGroupDivider(RenderEvent req)
      {
        ScrollableItem groupItem = GetGroupItem(req.indexGroup);
        groupItem.groupDividerID = req.groupDivider.componentId;
        groupItem.groupDividerWidthUnitOriginal = req.groupDivider.width;
        groupItem.groupDividerHeightUnitOriginal = req.groupDivider.height;
        groupItem.groupDividerWidth = DisplayMetrics.Instance.UnitToPixel(groupItem.groupDividerWidthUnitOriginal);
        groupItem.groupDividerHeight = DisplayMetrics.Instance.UnitToPixel(groupItem.groupDividerHeightUnitOriginal);
        // The last bound divider's width becomes the shared divider width that
        // CalculateDividerPosition uses to centre every divider.
        dividerWidthUnitOriginal = req.groupDivider.width;
        dividerWidthPixel = DisplayMetrics.Instance.UnitToPixel(dividerWidthUnitOriginal);
        needUpdate = true;
      }

      /// <summary>
      /// Title size changes arrive in units and are converted to pixels; needUpdate repositions the
      /// title on the next frame.
      /// </summary>
      private void ProcessEventUpdateGroupName(RenderEvent req)
      {
        ScrollableItem groupItem = GetGroupItem(req.indexGroup);
        groupItem.groupTitleWidthUnitOriginal = req.update.width;
        groupItem.groupTitleHeightUnitOriginal = req.update.height;
        groupItem.groupTitleWidth = DisplayMetrics.Instance.UnitToPixel(groupItem.groupTitleWidthUnitOriginal);
        groupItem.groupTitleHeight = DisplayMetrics.Instance.UnitToPixel(groupItem.groupTitleHeightUnitOriginal);
        needUpdate = true;
      }

      /// <summary>
      /// Recomputes every pixel size from its unit value; it runs at start and after a scale factor
      /// change.
      /// </summary>
      private void UpdatePixel()
      {
        ListPadding.Left = DisplayMetrics.Instance.UnitToPixel(listPaddingUnitOriginal.Start);
        ListPadding.Right = DisplayMetrics.Instance.UnitToPixel(listPaddingUnitOriginal.End);
        ListPadding.Top = DisplayMetrics.Instance.UnitToPixel(listPaddingUnitOriginal.Top);
        ListPadding.Bottom = DisplayMetrics.Instance.UnitToPixel(listPaddingUnitOriginal.Bottom);
        columnGapPixel = DisplayMetrics.Instance.UnitToPixel(columnGapUnitOriginal);
        groupGapPixel = DisplayMetrics.Instance.UnitToPixel(groupGapUnitOriginal);
        titleGapPixel = DisplayMetrics.Instance.UnitToPixel(titleGapUnitOriginal);
        dividerWidthPixel = DisplayMetrics.Instance.UnitToPixel(dividerWidthUnitOriginal);
      }

      /// <summary>
      /// Pixel fields are refreshed first, then every item and group rectangle rescales.
      /// focusChanged reapplies the pushback when focus is shown.
      /// </summary>
      private void DoScaleFactorChanged()
      {
        UpdatePixel();
        foreach (ScrollableItem item in RENDER.Items)
        {
          item.DoScaleFactorChanged();
          item.ItemRect.DoScaleFactorChanged();
        }
        foreach (ScrollableItem item in RENDER.GroupItems.Values) {
          item.DoScaleFactorChanged();
          item.ItemRect.DoScaleFactorChanged();
        }
        if( PushbackEnabled && InputDeviceManager.Instance.FocusEffectEnabled && FlagFocus == true ){
          focusChanged = true;
        }
      }

      /// <summary>
      /// True between DRAG_PREPARE and the end of a drag; UpdateItemDestination treats it like
      /// pushback and relays out all items.
      /// </summary>
      internal bool isDraggingMode = false;
      /// <summary>
      /// Accumulates pointer travel. Reordering waits while the item sits past a visible edge,
      /// because DoDragIdle then turns the page instead.
      /// </summary>
      private void DoDragMoved(RenderEvent req)
      {
        if (currentDragContext == null){
          return;
        }

        CurrentDragContext.DraggedDistanceX += req.drag.x;
        needUpdate = true;

        CurrentDragContext.CheckNeedMovePage(out bool needPageMove, out _);
        if (needPageMove){
          return;
        }

        MoveDraggingItem();
      }

      /// <summary>
      /// When the pointer rests, the list turns a page if the item is past an edge, without moving
      /// focus; otherwise the item is reordered.
      /// </summary>
      private void DoDragIdle()
      {
        if (currentDragContext == null || CurrentDragContext.DraggingItem == null){
          return;
        }

        CurrentDragContext.CheckNeedMovePage(out bool needPageMove, out bool moveNext);
        FluxExLogger.InfoP ("[%d1][RENDER] DragIdle NeedPageMove:%d2 MoveToNext:%d3",ID, Convert.ToInt32(needPageMove), Convert.ToInt32(moveNext));
        if (needPageMove){
          MovePageScroll(moveNext, false);
        }
        else {
          MoveDraggingItem();
        }
      }

      /// <summary>
      /// Marks the item as dragged so CalculateX leaves it alone, records the start scroll, and
      /// forces a destination pass in drag mode.
      /// </summary>
      private void DoDragPrepare(RenderEvent req)
      {
        ScrollableItem requestedItem = RENDER.Items.ElementAtOrDefault(req.linearIndex);

        requestedItem.IsDragging = true;
        CurrentDragContext.Set(requestedItem);
        isDraggingMode = true;
        focusChanged = true;
      }

      private void DoDragEnd()
      {
        if (currentDragContext == null)
        {
          return;
        }

        // The dropped item's current and source X take its dragged position, so the next shift
        // animates from the drop point to its slot.
        if( CurrentDragContext.DraggingItem != null ){
          // snap back
          // restore movement for dropped item
          CurrentDragContext.DraggingItem.ItemRect.sour.X = CurrentDragContext.DraggingItem.ItemRect.curr.X = CurrentDragContext.DraggingItemX;
          CurrentDragContext.DraggingItem.IsDragging = false;
        }

        CurrentDragContext.Clear();
        currentDragContext = null;

        isDraggingMode = false;
        needUpdate = true;
      }
      /// <summary>
      /// Requests a reorder to the farthest slot, within the same group and the edit range, whose
      /// midpoint the dragged item's leading edge has passed. While a scroll is in its first half
      /// it waits, unless forced. LTR example: right edge 820 passes the next item's midpoint 800
      /// but not 1010.
      /// </summary>
      private bool MoveDraggingItem(bool force = false)
      {
        if (CurrentDragContext.DraggingItem == null){
          return false;
        }
        if ( force == false && renderCore.scrollPosition.ratio.bWorking && CurveFunction.CurrentProgress(ref renderCore.scrollPosition.ratio) < 0.5 ){
          return false;
        }
        int currentIndex = CurrentDragContext.DraggingItem.LinearIndex;

        int requestedIndex = -1;
        // Compared with the item's destination X, so the direction is relative to its slot, not to
        // the last frame.
        float directionDiff = CurrentDragContext.DraggingItemX - CurrentDragContext.DraggingItem.ItemRect.dest.X;     /* right > 0, left < 0 */
        bool movingToRight = directionDiff > 0 ;
        movingToRight = (UIDirection == UIDirection.RTL)? !movingToRight : movingToRight;

        if (movingToRight){
          for (int i = currentIndex + 1; i <= editModeEndIndex; i++) {
            ScrollableItem nextItem = RENDER.Items.ElementAtOrDefault(i);
            if (nextItem == null || nextItem.GroupIndex != CurrentDragContext.DraggingItem.GroupIndex) {
              break;
            }
            if (UIDirection == UIDirection.LTR) {
              if (CurrentDragContext.DraggingItemRight < nextItem.ItemRect.dest.X + nextItem.ItemRect.Width / 2){
                break;
              }
              requestedIndex = i;
            }else{
              if (CurrentDragContext.DraggingItemX > nextItem.ItemRect.dest.X + nextItem.ItemRect.Width / 2){
                break;
              }
              requestedIndex = i;
            }
          }
        }else{
          for (int i = currentIndex - 1; i >= editModeStartIndex; i--) {
            ScrollableItem preItem = RENDER.Items.ElementAtOrDefault(i);
            if (preItem == null || preItem.GroupIndex != CurrentDragContext.DraggingItem.GroupIndex) {
              break;
            }
            if (UIDirection == UIDirection.LTR) {
              if (CurrentDragContext.DraggingItemX >= preItem.ItemRect.dest.X + preItem.ItemRect.Width / 2){
                break;
              }
              requestedIndex = i;
            }else{
              if (CurrentDragContext.DraggingItemRight <= preItem.ItemRect.dest.X + preItem.ItemRect.Width / 2){
                break;
              }
              requestedIndex = i;
            }
          }
        }
        if (requestedIndex != -1 && requestedIndex != currentIndex) {
          RequestMoveItem (currentIndex, requestedIndex);
        }

        return true;
      }

      // For EditMode
      private int editModeGroupIndex = -1;
      /// <summary>
      /// Linear-index bounds of the editable range, -1 outside edit mode. They limit drag
      /// reordering and mark which items stay fully opaque.
      /// </summary>
      private int editModeStartIndex = -1;
      private int editModeEndIndex = -1;
      private int editModeFromIndex = -1;
      private int editModeToIndex = -1;
      /// <summary>
      /// Set by a MOVE event and cleared by RenderCallback when it reports the finished move.
      /// </summary>
      private bool editModeItemMoving = false;

      /// <summary>
      /// Opacity given to items outside the editable range while edit mode is prepared or active.
      /// </summary>
      private float editModeOpacity = 1.0f;

      /// <summary>
      /// True while the focused item morphs to a new width; cleared once the morph stops applying
      /// to the focused item.
      /// </summary>
      private bool onGoingMorphing = false;

      /// <summary>
      /// First step of edit mode: stores the editable range and dim opacity, and redraws so the
      /// dimming shows before edit mode starts.
      /// </summary>
      private void DoEditModePrepare(RenderEvent req)
      {
        preEditMode = true;
        editModeStartIndex = req.editModeStartIndex;
        editModeEndIndex = req.editModeEndIndex;
        editModeOpacity = req.editModeOpacity;
        needUpdate = true;
        FluxExLogger.InfoP ("DoEditModePrepare is called start[%d1] end[%d2] opacity[%f1]", editModeStartIndex, editModeEndIndex, f1: editModeOpacity);
      }

      /// <summary>
      /// Start takes effect only after a prepare and records the gap and the edit group. End resets
      /// all edit state, sets outEditMode for one closing layout pass, and ends any drag. Both
      /// force a destination pass through focusChanged.
      /// </summary>
      private void DoEditMode(RenderEvent req, bool enableEditMode)
      {
        if (enableEditMode)
        {
          if( preEditMode ){
            editModeGap = req.editModeGap;

            inEditMode = true;
            outEditMode = false;

            editModeGroupIndex = req.indexGroup;

            FluxExLogger.DebugP ("is called start[%d1] end[%d2] opacity[%f1]", editModeStartIndex, editModeEndIndex, f1: editModeOpacity);
          }

          focusChanged = true;
        }
        else
        {
          editModeGap = 0;

          inEditMode = false;
          outEditMode = true;
          preEditMode = false;


          editModeGroupIndex = -1;
          editModeStartIndex = -1;
          editModeEndIndex = -1;

          editModeOpacity = 1.0f;

          focusChanged = true;

          if( isDraggingMode ){
            DoDragEnd();
          }
        }
      }

      /// <summary>
      /// Producer side of the render-event queue. Events are dropped while a reset is pending. Past
      /// 2048 queued events while the app is paused, the queue is replaced with an empty one and a
      /// reset is flagged; when not paused, nothing is dropped.
      /// </summary>
      internal void PutRenderEvent(RenderEvent e)
      {
        if (IsResetRequired)
        {
          return;
        }
        queueM2R.Enqueue(e);
        if (queueM2R.Count > 2048)
        {
          if (IsAppPaused)
          {
            FluxExLogger.ErrorP ("[%s1] The number of events in QueueM2R has exceed the capacity!! (%d1)", queueM2R.Count, s1: Name);
            queueM2R = new ConcurrentQueue<RenderEvent>();
            IsResetRequired = true;
          }
        }
      }

      /// <summary>
      /// Debug dump of the model. The group loop assumes group keys run from 0 to Count - 1 and
      /// reports any key it does not find.
      /// </summary>
      private void PrintItemInfo()
      {
        FluxExLogger.DebugP ("[%d1][%s1] >>>>>>>>>>>>> Begin ", ID, s1: Name);

        int index = 0;
        FluxExLogger.DebugP ("    RENDER.Items count=%d1", RENDER.Items.Count);
        if (RENDER.Items.Count != 0)
          foreach (ScrollableItem item in RENDER.Items){
            
            if (item != null && item.ItemRect != null){
              FluxExLogger.DebugP ("         ITEM-[%d1]  GROUP[%d2] Item.X[%f1]/Width[%f2]", index, item.GroupIndex, f1: item.ItemRect.X, f2: item.ItemRect.Width);
            }else{
              FluxExLogger.DebugP ("         ITEM-[%d1] is NULL", index);
            }

            index++;
          }

        FluxExLogger.DebugP ("    RENDER.GroupItems count=%d1",RENDER.GroupItems.Count);
        if (RENDER.GroupItems.Count != 0)
          for (int i=0; i < RENDER.GroupItems.Count; i++) {
            ScrollableItem groupItem;
            if (RENDER.GroupItems.TryGetValue (i, out groupItem)) {
              FluxExLogger.DebugP("         GroupItem[%d1] Rect[%f1,%f2,%f3,%f4]", i,
                              f1: groupItem.ItemRect.X, f2: groupItem.ItemRect.Y, f3: groupItem.ItemRect.Width, f4: groupItem.ItemRect.Height);
            } else {
              FluxExLogger.DebugP ("         GroupItem[%d1] is not found", i);
            }
          }

        FluxExLogger.DebugP ("    pageRect[%f1,%f2,%f3,%f4]", f1: pageRect.X, f2: pageRect.Y, f3: pageRect.Width, f4: pageRect.Height);

        FluxExLogger.DebugP ("[%d1][%s1] >>>>>>>>>>>>> End ", ID, s1: Name);
      }

      /// <summary>
      /// Scrolls so that the next item past the last fully visible one, or the previous item before
      /// the first, comes into view with a margin of two column gaps, plus the group gap at a group
      /// boundary. Example next: right edge 2100, container 1920, gap 10 gives -200, or -260 with a
      /// 60 px group gap.
      /// </summary>
      internal void MoveScrollTo(bool flagNextItem)
      {
        ScrollableItem selectedItem = null;
        lock (testLock) {
          if (flagNextItem) {
            selectedItem = RENDER.Items.ElementAtOrDefault (GetLastCompleteVisibleItemIndex () + 1);
          } else {
            selectedItem = RENDER.Items.ElementAtOrDefault (GetFirstVisibleItemIndex () - 1);
          }
        }

        if (selectedItem == null) {
          return;
        }

        float posX = selectedItem.ItemRect.dest.X + renderCore.scrollPosition.dest;
        float posXR = posX + selectedItem.ItemRect.Width;

        int baseLine = containerRight;
        float move = 0f;
        if (flagNextItem) {
          move = baseLine - posXR - columnGapPixel * 2;
          ScrollableItem preItem = RENDER.Items.ElementAtOrDefault (selectedItem.LinearIndex - 1);
          if (preItem?.GroupIndex != selectedItem.GroupIndex) {
            move -= groupGapPixel;
          }
        } else {
          move = containerLeft + columnGapPixel * 2 - posX;
          ScrollableItem nextItem = RENDER.Items.ElementAtOrDefault (selectedItem.LinearIndex + 1);
          if (nextItem?.GroupIndex != selectedItem.GroupIndex) {
            move += groupGapPixel;
          }
        }
        Scroll ((int)move, 0, false);
      }

      /// <summary>
      /// Returns Items.Count when no item is fully visible.
      /// </summary>
      internal int GetFirstVisibleItemIndex()
      {
        int index = 0;
        for (; index < RENDER.Items.Count; index++) {
          if (IsCompletelyVisible (index)) {
            break;
          }
        }
        return index;
      }

      /// <summary>
      /// Returns -1 when no item is fully visible, which makes callers adding 1 start at index 0.
      /// </summary>
      internal int GetLastCompleteVisibleItemIndex()
      {
        int index = RENDER.Items.Count - 1;
        for (; index >= 0; index--) {
          if (IsCompletelyVisible (index)) {
            break;
          }
        }
        return index;
      }

      /// <summary>
      /// Uses destination X and destination scroll, so it reports the settled state; a missing
      /// index counts as not visible.
      /// </summary>
      private bool IsCompletelyVisible(int linearIndex)
      {
        ScrollableItem checkItem = RENDER.Items.ElementAtOrDefault(linearIndex);
        if (checkItem == null)
        {
          return false;
        }
        return CompletelyVisible(checkItem.ItemRect.dest.X, checkItem.ItemRect.Width);
      }

      /// <summary>
      /// Drops a group's title binding and size and its focus motion name, but keeps its rectangle
      /// and divider.
      /// </summary>
      private void ClearGroupItem(ScrollableItem groupItem)
      {
        groupItem.GroupNameComponentID = 0;
        groupItem.requestBindComponent = false;
        groupItem.groupTitleWidth = 0;
        groupItem.groupTitleHeight = 0;
        groupItem.FocusMotion.motionName = null;
      }
      /// <summary>
      /// Linear search by UID; returns null when no item has it.
      /// </summary>
      private ScrollableItem GetItem(int uid)
      {
        for (int i = 0; i < RENDER.Items.Count; ++i) { // simple linear search
          ScrollableItem item = RENDER.Items[i];
          if (item.UID == uid)
            return item;
        }
        return null;
      }
    }
  }
