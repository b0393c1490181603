/*
 * Provides the shared base for scrollable, grouped layouts that run inside a frame render
 * callback. The base keeps groups of items arranged in columns along the scroll axis, and
 * subclasses supply the geometry through the abstract methods. Requests enter through
 * PostRenderEvent into a concurrent queue, which ProcessRenderEvent drains for up to 10 ms per
 * call, changing groups, items and the dirty flags. RenderCallback then applies focus and
 * push-back changes, chooses a scroll destination, recomputes the on-screen column range widened
 * by BufferSize, and binds or unbinds items with MainEvent messages. UpdateItemsPos finally writes
 * positions, scales and divider state to renderCore. ConnectRenderer must run first, because it
 * hooks these methods into renderCore.
 */
using System;
using System.Linq;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using System.Collections.Generic;
using System.Collections.Concurrent;

namespace Tizen.TV.FLUX.Component.Extension
{
    internal abstract class ScrollableLayout : ComponentBase
    {
        /// <summary>
        /// Static, so one counter is shared by every ScrollableLayout instance. It is incremented
        /// before each MainEvent goes out and copied into the event's inc field, both in
        /// SendMainEvent and in the MOVE case of ProcessRenderEvent. Events from all layouts
        /// therefore carry one increasing sequence.
        /// </summary>
        protected static ulong inc = 0;
        internal const int FocusInDuration = 500;       // 500ms
        internal const int FocusOutDuration = 300;      // 300ms
        /// <summary>
        /// Besides the push-back motion, PushBackDuration is the default length of an animated
        /// ScrollTo and of the KeepBottom or KeepRight scroll adjustment in UnMorph.
        /// </summary>
        internal const int PushBackDuration = 1000;     // 1s
        public enum SideType
        {
            NONE = 0,
            START = 1,
            END = 2,
        };
        /// <summary>
        /// Holds the item that is being dragged together with the scroll position at drag start.
        /// Its two properties give the item's start and end on the owner's scroll axis, corrected
        /// for any scrolling that happened since the drag began.
        /// </summary>
        internal class DragContext
        {
            public ulong LastPositionCheckTime { get; set; } = 0;
            private readonly LinearScrollableLayout contextOwner = null;

            public DragContext(LinearScrollableLayout ctxOwner)
            {
                contextOwner = ctxOwner;
            }

            /// <summary>
            /// Uses Y when the owner is the vertical layout and X otherwise, adds the dragged
            /// distance and subtracts the scroll travelled since Set. Example: Y 300,
            /// DraggedDistance 50, ScrollStartPosition 1000 and current scroll 1200 give 300 + 50 +
            /// (1000 - 1200) = 150.
            /// </summary>
            internal float CurrentItemStart
            {
                get
                {
                    if (contextOwner is LinearScrollableLayoutV)
                    {
                        return Item.ItemRect.curr.Y + DraggedDistance + (ScrollStartPosition - contextOwner.renderCore.scrollPosition.curr);
                    }
                    else
                    {
                        return Item.ItemRect.curr.X + DraggedDistance + (ScrollStartPosition - contextOwner.renderCore.scrollPosition.curr);
                    }
                }
            }
            /// <summary>
            /// Adds the item's base Height (vertical owner) or base Width (horizontal owner) to
            /// CurrentItemStart. The morphing dest size is not used. For example, a start of 150
            /// with a Height of 400 gives 550.
            /// </summary>
            internal float CurrentItemEnd
            {
                get
                {
                    if (contextOwner is LinearScrollableLayoutV)
                    {
                        return CurrentItemStart + Item.ItemRect.Height;
                    }
                    else
                    {
                        return CurrentItemStart + Item.ItemRect.Width;
                    }
                }
            }
            public Item Item { get; private set; }
            public float ScrollStartPosition { get; private set; }
            public float DraggedDistance { get; set; }
            public bool IsDragHold { get; set; }
            public float DragStartPosition { get; set; }


            /// <summary>
            /// Clear runs first so that no dragged distance, hold flag or timestamp carries over
            /// from an earlier drag. A null item throws before any state is set. The current scroll
            /// position is captured as the baseline for CurrentItemStart.
            /// </summary>
            public void Set(Item item)
            {
                Clear();
                Item = item ?? throw new Exception("item cannot be null");
                ScrollStartPosition = contextOwner.renderCore.scrollPosition.curr;
            }

            /// <summary>
            /// Resets every drag field except DragStartPosition, which keeps its last value until a
            /// caller overwrites it.
            /// </summary>
            internal void Clear()
            {
                this.Item = null;
                ScrollStartPosition = 0;
                LastPositionCheckTime = 0;
                DraggedDistance = 0;
                IsDragHold = false;
            }
        }
        /// <summary>
        /// X, Y, Width and Height are the item's base layout rectangle in pixels. The three SRect
        /// snapshots drive animation: sour is where a motion starts, dest is where it ends, and
        /// curr is the interpolated value for the current frame. Morphing changes only dest.Width
        /// and dest.Height, and UnMorph later restores them from the base fields.
        /// </summary>
        internal class ItemRect
        {
            public const float OriginalScaleValue = 1f;
            public float X { get; set; } = 0;
            public float Y { get; set; } = 0;
            public float Width { get; set; } = 0;
            public float Height { get; set; } = 0;
            public struct SRect
            {
                public float X;
                public float Y;
                public float Width;
                public float Height;
                public float Scale;
            }
            public SRect curr;
            public SRect dest;
            public SRect sour;

            /// <summary>
            /// All three snapshots start at the origin with zero size and a Scale of 1, so an item
            /// that has not been set yet draws unscaled.
            /// </summary>
            internal ItemRect()
            {
                curr.X = curr.Y = curr.Width = curr.Height = 0;
                sour.X = sour.Y = sour.Width = sour.Height = 0;
                dest.X = dest.Y = dest.Width = dest.Height = 0;
                sour.Scale = dest.Scale = curr.Scale = OriginalScaleValue;
            }

            /// <summary>
            /// Overwrites the base rectangle and all three snapshots at once. Any motion in
            /// progress or any morph destination is discarded as a result, which is why the
            /// SCALE_FACTOR_CHANGED case reapplies the morph size after RearrangeGroups(true).
            /// Scale is left unchanged.
            /// </summary>
            public void Set(float x, float y, float w, float h)
            {
                X = x;
                Y = y;
                Width = w;
                Height = h;
                curr.X = sour.X = dest.X = x;
                curr.Y = sour.Y = dest.Y = y;
                curr.Width = sour.Width = dest.Width = w;
                curr.Height = sour.Height = dest.Height = h;
            }

            /// <summary>
            /// Applies only the arguments that are not null, and copies each one into the base
            /// field and all three snapshots. For example, SetChanges(y: 500) moves the rectangle
            /// vertically, while X, the sizes and any running horizontal motion stay as they were.
            /// </summary>
            public void SetChanges(float? x = null, float? y = null, float? w = null, float? h = null)
            {
                if (x != null)
                {
                    X = (float)x;
                    curr.X = sour.X = dest.X = X;
                }
                if (y != null)
                {
                    Y = (float)y;
                    curr.Y = sour.Y = dest.Y = Y;
                }
                if (w != null)
                {
                    Width = (float)w;
                    curr.Width = sour.Width = dest.Width = Width;
                }
                if (h != null)
                {
                    Height = (float)h;
                    curr.Height = sour.Height = dest.Height = Height;
                }
            }

            /// <summary>
            /// The four edge helpers truncate toward zero after adding. With X 10.7 and Width 20.6,
            /// Left returns 10 and Right returns (int)31.3, which is 31.
            /// </summary>
            public int Left()
            {
                return (int)X;
            }
            public int Right()
            {
                return (int)(X + Width);
            }
            public int Top()
            {
                return (int)Y;
            }
            public int Bottom()
            {
                return (int)(Y + Height);
            }

            public override string ToString()
            {
                return $"ORI[{X},{Y},{Width},{Height}] CURR[{curr.X},{curr.Y},{curr.Width},{curr.Height}] SOUR[{sour.X},{sour.Y},{sour.Width},{sour.Height}] DEST[{dest.X},{dest.Y},{dest.Width},{dest.Height}] ";
            }
        }

        /// <summary>
        /// Represents one bindable entry of a group. ComponentID and DividerID are 0 until the
        /// bind-complete events arrive, and UnloadItem sets them back to 0. GroupIndex and
        /// ItemIndex are read throughout as the item's position in groupList.
        /// </summary>
        internal class Item
        {
            public int UID { get; set; }
            public int GroupIndex { get; set; }
            public int ItemIndex { get; set; }
            public uint ComponentID { get; set; }
            public uint DividerID { get; set; }
            public int UnitWidth { get; set; }
            public int UnitHeight { get; set; }
            public int ColumnIndex { get; set; }

            public bool DividerVisible { get; set; } = true;
            /// <summary>
            /// When false, UnloadItem returns at once, so the item stays bound and in
            /// curLoadedItems even after it has scrolled out of range.
            /// </summary>
            public bool IsUnbindable = true;
            public ItemRect ItemRect = new ItemRect();
            public FocusPolicy FocusPolicy = FocusPolicy.None;
            public int FocusOffset = 0;
            public bool OnGoingMorphing = false;
            /// <summary>
            /// Set by SetItemsPositionPolicy for items after the focused one while a KeepBottom or
            /// KeepRight unmorph adjusts the scroll. It is cleared again on unload or when the
            /// policy is reset.
            /// </summary>
            public bool TempFixedScreenPosition = false;
            public bool IsDragging = false;

            /// <summary>
            /// Animation ratio for the focus scale. ItemFocusGained and ItemFocusLost set it, and
            /// CalculateCurrentScale reads it each frame.
            /// </summary>
            public SRatio ScaleMotion;

            public string MorphType;

            /// <summary>
            /// Writes the center of the dest rectangle into vector, with Z set to 0. It only ever
            /// sets bChanged to true and never back to false, so the caller clears the flag.
            /// Example: dest X 100 and Width 300 give a center X of 250.
            /// </summary>
            public void DestCenter(ref Vector3 vector, ref bool bChanged)
            {
                float x = ItemRect.dest.X + ItemRect.dest.Width / 2;
                float y = ItemRect.dest.Y + ItemRect.dest.Height / 2;
                if (vector.X != x || vector.Y != y) bChanged = true;
                vector.X = x;
                vector.Y = y;
                vector.Z = 0f;
            }
            /// <summary>
            /// The last visibility that CheckVisibility reported for this item. Only a change from
            /// this value produces an incoming or outgoing UID.
            /// </summary>
            public bool Visibility = false;

            public RenderEvent.VisibilityChangeOption visibilityChangeOption;

            /// <summary>
            /// A collapsed item is skipped by UpdateItemsPos and is never reported as visible by
            /// IsItemVisible. DoUpdate and the visibility-option update do not mark the layout
            /// dirty for it.
            /// </summary>
            public bool IsCollapsed = false;
        }

        /// <summary>
        /// One slice of a group along the scroll axis. It holds the inclusive item index range it
        /// contains, its pixel Position and its pixel Size. A value of -1 in both indices means no
        /// item has been assigned yet.
        /// </summary>
        internal class Column
        {
            public int StartItemIndex;
            public int EndItemIndex;
            public int Position;
            public int Size;

            public Column()
            {
                StartItemIndex = -1;
                EndItemIndex = -1;
                Position = 0;
                Size = 0;
            }
        }

        /// <summary>
        /// Offset is the group's start on the scroll axis and Size is its extent. In a reversed
        /// layout, Offset is the far edge and the group extends toward smaller values. TitleID,
        /// DividerID and BackgroundID are 0 while the matching component is not bound.
        /// </summary>
        internal class Group
        {
            public uint TitleID;
            public uint DividerID;
            public uint BackgroundID;
            public int TitleUnitWidth { get; set; }
            public int TitleUnitHeight { get; set; }
            public int TitleWidth
            {
                get { return DisplayMetrics.Instance.UnitToPixel(TitleUnitWidth); }
            }
            public int TitleHeight
            {
                get { return DisplayMetrics.Instance.UnitToPixel(TitleUnitHeight); }
            }

            public bool DividerVisible = true;
            public int Offset = 0;
            public int Size = 0;
            public List<Item> Items = new List<Item>();
            public List<Column> Columns = new List<Column>();
            /// <summary>
            /// Resets only the geometry. Items, columns and bound component IDs are kept.
            /// </summary>
            public void Reset()
            {
                Offset = 0;
                Size = 0;
            }
        }

        /// <summary>
        /// An inclusive span from a start group and column to an end group and column.
        /// RenderCallback fills it with the buffered on-screen area. Reset and unbind set all four
        /// values to -1, which makes GetItemsInRange return an empty set.
        /// </summary>
        protected class Range
        {
            public int StartGroupIndex;
            public int StartColumnIndex;
            public int EndGroupIndex;
            public int EndColumnIndex;

            public void Set(int startGroupIndex, int startColumnIndex, int endGroupIndex, int endColumnIndex)
            {
                StartGroupIndex = startGroupIndex;
                StartColumnIndex = startColumnIndex;
                EndGroupIndex = endGroupIndex;
                EndColumnIndex = endColumnIndex;
            }
        }

        /// <summary>
        /// Shared progress of the push-back motion of all loaded items. ConfigPushBackMotion starts
        /// it, and UpdateItemsPos passes its progress to CalculateItemCurrentPos.
        /// </summary>
        protected SRatio pushBackMotionRatio;
        internal DragContext DragItemInfo;
        internal bool IsDraggingMode;

        /// <summary>
        /// Changed only by SPAN_COUNT_CHANGED, which also rearranges every group.
        /// </summary>
        public int SpanCount { get; private set; } = 1;
        public int ColUnitGap { get; set; } = 1;
        public int RowUnitGap { get; set; } = 0;
        /// <summary>
        /// The Unit-suffixed sizes are converted to pixels through DisplayMetrics each time the
        /// matching pixel property is read, so a change of scale factor is picked up without
        /// touching these values.
        /// </summary>
        public int TitleUnitHeight { get; set; } = 6;
        public int TitleUnitGap { get; set; } = 1;
        public int GroupUnitGap { get; set; } = 1;
        public int GroupDividerUnitSize { get; set; } = 1;
        public bool GroupBackgroundEnabled { get; set; } = false;
        public Extents GroupBackgroundUnitPadding { get; set; } = new Extents(1, 1, 1, 1);
        public string TitleMotionType { get; set; } = "None";
        /// <summary>
        /// Pixels added on both sides of the visible boundary in GetOnScreenRange. Items within
        /// this margin are bound before they scroll into view. RenderCallback also uses it as part
        /// of the threshold for jumping directly to a far scroll destination.
        /// </summary>
        public int BufferSize { get; set; } = 200;
        /// <summary>
        /// When false, RenderCallback never unloads items that leave the range, and curLoadedItems
        /// only grows until a reset or removal.
        /// </summary>
        public bool UseLocalRecycler { get; set; } = true;

        /// <summary>
        /// FocusedGroupIndex and FocusedItemIndex hold the requested focus. RenderCallback compares
        /// them with curFocusGroupIndex and curFocusItemIndex to detect a change, then copies them
        /// over.
        /// </summary>
        internal int FocusedGroupIndex { get; set; } = 0;
        internal int FocusedItemIndex { get; set; } = 0;
        internal bool PushBackEnabled { get; set; } = true;
        internal bool ItemDividerEnabled { get; set; } = false;
        internal bool GroupDividerEnabled { get; set; } = true;
        internal bool IsEditMode { get; set; } = false;
        /// <summary>
        /// When true, groups and columns advance toward smaller positions. GetGroupOffset,
        /// CalculateGroupSize, FindColumn and ApplyDirection all branch on it.
        /// </summary>
        internal virtual bool ShouldReverseLayout { get; } = false;
        internal bool UseVisibilityChange { get; set; } = false;
        internal bool UseScrollBar { get; set; } = false;
        /// <summary>
        /// When not 0, RenderCallback tracks the center of the focused item's destination, and
        /// UpdateItemsPos sends it to renderCore for this component.
        /// </summary>
        internal uint FollowComponentID { get; set; } = 0;

        /// <summary>
        /// Stamped onto outgoing MainEvents. It is taken from the bridge on reset or bind, and set
        /// to 0 on unbind.
        /// </summary>
        private int renderUID = 0;
        /// <summary>
        /// ConcurrentQueue lets PostRenderEvent enqueue from a thread other than the one that
        /// drains the queue in ProcessRenderEvent.
        /// </summary>
        private readonly ConcurrentQueue<RenderEvent> queueM2R = new ConcurrentQueue<RenderEvent>();
        protected FrameRenderCallbackRT renderCore = null;
        private bool frameUpdateCallbackAdded = false;

        /// <summary>
        /// Starts at int.MinValue so that the first RenderCallback always differs from it and
        /// computes the range. Afterwards it holds the position of the last range refresh.
        /// </summary>
        private float previousPos = int.MinValue;

        /// <summary>
        /// needUpdate asks UpdateItemsPos to push properties on the next frame. isDirty forces
        /// RenderCallback to recompute the range and the bindings even when the scroll position has
        /// not moved.
        /// </summary>
        protected bool needUpdate = false;
        protected bool isDirty = false;

        protected List<Group> groupList = new List<Group>();
        /// <summary>
        /// Items that have been bound through LoadItem and not yet unloaded. Per-frame updates,
        /// position policies and lookups by UID iterate this set instead of the whole group list.
        /// </summary>
        protected HashSet<Item> curLoadedItems = new HashSet<Item>();
        /// <summary>
        /// PutEventAction receives each outgoing MainEvent. ProcessEventAction is then scheduled
        /// through EventManager so the receiver can process what was put.
        /// </summary>
        internal Action ProcessEventAction = null;
        internal Action<MainEvent> PutEventAction = null;

        /// <summary>
        /// focusMovedIn and focusMovedOut are one-shot flags. RenderCallback consumes them in a
        /// single frame and clears them once ChangeFocus has run.
        /// </summary>
        internal bool isFocused = false;
        internal bool focusMovedIn = false;
        internal bool focusMovedOut = false;
        internal bool KeepMorphing = false;

        /// <summary>
        /// These two flags are raised by events and focus changes and consumed by RenderCallback,
        /// which clears both after each frame.
        /// </summary>
        protected bool needUpdatePushDestination = false;
        protected bool needUpdateScrollDestination = false;

        /// <summary>
        /// Defaults to the container height. RenderCallback returns early while it is 0, so nothing
        /// is laid out before a size arrives.
        /// </summary>
        internal virtual int ContainerSize { get => containerPixelHeight; }
        protected int TitleHeight { get => DisplayMetrics.Instance.UnitToPixel(TitleUnitHeight); }
        protected int TitleGap { get => DisplayMetrics.Instance.UnitToPixel(TitleUnitGap); }
        protected int GroupGap { get => DisplayMetrics.Instance.UnitToPixel(GroupUnitGap); }
        protected int GroupDividerSize { get => DisplayMetrics.Instance.UnitToPixel(GroupDividerUnitSize); }
        protected int RowGap { get => DisplayMetrics.Instance.UnitToPixel(RowUnitGap); }
        protected int ColGap { get => DisplayMetrics.Instance.UnitToPixel(ColUnitGap); }
        /// <summary>
        /// In a reversed layout the position baseline is the container width, so a width change
        /// reapplies the direction before subclasses are notified. Setting the same value does
        /// nothing.
        /// </summary>
        internal int ContainerPixelWidth
        {
            get
            {
                return containerPixelWidth;
            }
            private set
            {
                if (containerPixelWidth == value)
                    return;

                containerPixelWidth = value;
                ApplyDirection(false);

                OnContainerWidthChanged();
            }
        }
        internal int ContainerPixelHeight
        {
            get
            {
                return containerPixelHeight;
            }
            private set
            {
                if (containerPixelHeight == value)
                    return;

                containerPixelHeight = value;

                OnContainerHeightChanged();
            }
        }

        protected int containerPixelHeight = 0;
        protected int containerPixelWidth = 0;

        protected int GroupBackgroundPaddingTop { get => DisplayMetrics.Instance.UnitToPixel((int)GroupBackgroundUnitPadding.Top); }
        protected int GroupBackgroundPaddingBottom { get => DisplayMetrics.Instance.UnitToPixel((int)GroupBackgroundUnitPadding.Bottom); }
        protected int GroupBackgroundPaddingStart { get => DisplayMetrics.Instance.UnitToPixel((int)GroupBackgroundUnitPadding.Start); }
        protected int GroupBackgroundPaddingEnd { get => DisplayMetrics.Instance.UnitToPixel((int)GroupBackgroundUnitPadding.End); }

        internal bool needUpdateComponentSize = false;

        /// <summary>
        /// Edit-mode state. The gap and the index range come from EDIT_MODE_START. The from and to
        /// indices are recorded by DoMove, and editModeItemMoving makes RenderCallback report
        /// EDIT_MODE_ITEM_MOVED once the push-back motion is done.
        /// </summary>
        protected int editItemGap = 8;
        protected int editModeGroupIndex = -1;
        protected int editModeStartIndex = -1;
        protected int editModeEndIndex = -1;
        private int editModeFromIndex = -1;
        private int editModeToIndex = -1;
        private bool editModeItemMoving = false;

        internal SideType DragToSideType = SideType.NONE;
        internal Action<bool> DragHoldAction = null;

        /// <summary>
        /// Scratch vectors reused for every component update and size query instead of being
        /// allocated per item.
        /// </summary>
        private Vector3 posVector = new Vector3();
        private Vector3 sizeVector = new Vector3();
        /// <summary>
        /// The focus that has actually been applied. Starting at -1 makes the first RenderCallback
        /// treat any focus as a change. REMOVE sets the item index to -1 when the focused item is
        /// deleted.
        /// </summary>
        private int curFocusGroupIndex = -1;
        private int curFocusItemIndex = -1;
        private bool fixedFocus = false;
        /// <summary>
        /// Cleared by RearrangeGroups so that the next RenderCallback jumps to its destinations
        /// without animation. RenderCallback sets it back to true at its end.
        /// </summary>
        private bool motionEnabled = true;
        internal bool FixedFocus
        {
            get { return fixedFocus; }
            set { fixedFocus = value; }
        }

        protected Range currentRange = new Range();
        private float focusScaleFactor = 1.2f;

        /// <summary>
        /// Returns the configured factor (1.2 by default) only while InputDeviceManager has the
        /// focus effect enabled, and 1.0 otherwise, so focus scaling disappears without the stored
        /// value changing.
        /// </summary>
        internal float FocusScaleFactor
        {
            get
            {
                return InputDeviceManager.Instance.FocusEffectEnabled ? focusScaleFactor : 1.0f;
            }
            set
            {
                focusScaleFactor = value;
            }
        }
        /// <summary>
        /// pushing is true while a push-back motion is between 0 and 1 progress, so that
        /// OnPushBackMotionFinished fires once at the end. The morph fields remember the focused
        /// item's requested unit size, so it can be reapplied after a scale-factor change.
        /// </summary>
        private bool pushing = false;
        private bool onMorphing = false;
        private int morphItemUID = 0;
        private int morphItemUnitWidth = -1;
        private int morphItemUnitHeight = -1;

        /// <summary>
        /// Reused buffers for visibility reporting. CheckVisibility copies them into arrays and
        /// clears them after each send.
        /// </summary>
        private List<int> incomingTargets = new List<int>(200);
        private List<int> outgoingTargets = new List<int>(200);
        private HashSet<Item> nextLoadedItems = new HashSet<Item>();

        public abstract void MovePage(bool nextPage);
        public abstract void Scroll(int offset, bool flagAni, uint? duration = null);
        protected abstract void RearrangeItems(int groupIndex, int itemStart, bool flagMotion);
        protected abstract void OffsetItem(Item item, int offset, bool flagMotion);
        protected abstract void CalculateItemCurrentPos(Item item, float progress);
        protected virtual void GetItemDividerCurrentPos(Item item, ref Vector3 pos) { }
        protected abstract void GetGroupTitleCurrentPos(int groupIndex, ref Vector3 pos);
        protected abstract void GetGroupDividerCurrentPos(int groupIndex, ref Vector3 pos);
        protected abstract int GetGroupTitleWidth(int groupIndex);
        protected virtual void GetItemDividerSize(Item item, ref Vector3 size) { }
        protected abstract void GetGroupDividerSize(int groupIndex, ref Vector3 size);
        /// <summary>
        /// Subclasses compute new dest positions for items around the focused one. Passing -1, -1
        /// as the previous focus is used when only the current focus matters, as after insert,
        /// remove or a flag-driven refresh.
        /// </summary>
        protected abstract void UpdateItemsPushDestination(int prevFocusGroupIndex, int prevFocusItemIndex, int currFocusGroupIndex, int currFocusItemIndex);
        /// <summary>
        /// Converts a scroll position into the pixel start and end of the visible area.
        /// IsColumnVisible, IsItemVisible and RenderCallback all depend on it.
        /// </summary>
        protected abstract void GetVisibleBoundary(float currentPos, out int start, out int end);
        /// <summary>
        /// Returns the scroll position that places the given item on screen, starting from
        /// currentPos. RenderCallback calls it whenever needUpdateScrollDestination is set.
        /// </summary>
        protected abstract float GetItemOnScreenScrollDestination(int groupIndex, int itemIndex, float currentPos);

        /// <summary>
        /// Set when SetItemsPositionPolicy(true) has frozen items. The next ScrollTo, or the next
        /// UpdateItemsPos with nothing to update, restores the normal policy.
        /// </summary>
        private bool needClearItemsPositionPolicy = false;
        
        /// <summary>
        /// Reused center of the focused item's destination. focusedItemPosChanged stays true until
        /// renderCore accepts the position in UpdateItemsPos.
        /// </summary>
        private Vector3 focusFollowViewPosition = new Vector3();
        private bool focusedItemPosChanged = false;
      
        /// <summary>
        /// Creates the render core for the given orientation and tags it with this component's ID.
        /// ApplyDirection then sets the initial position baseline. Callbacks are attached only
        /// later, by ConnectRenderer.
        /// </summary>
        public ScrollableLayout(LayoutOrientation orientation)
        {
            renderCore = new FrameRenderCallbackRT(orientation)
            {
                ContainerID = ID
            };
            ApplyDirection(false);
        }

        /// <summary>
        /// Only enqueues the event. Nothing changes until ProcessRenderEvent dequeues it.
        /// </summary>
        public void PostRenderEvent(RenderEvent e)
        {
            queueM2R.Enqueue(e);
        }

        /// <summary>
        /// Stamps the shared sequence number, hands the event to PutEventAction, then schedules
        /// ProcessEventAction on EventManager with the given priority. Both actions are
        /// null-checked, so with no receiver attached the event is dropped.
        /// </summary>
        protected void SendMainEvent(MainEvent e, EventManager.Priority priority = EventManager.Priority.Low)
        {
            inc++;
            e.inc = inc;
            PutEventAction?.Invoke(e);
            EventManager.Send<EventManager.Object>(_ => ProcessEventAction?.Invoke(), null, priority);
        }

        /// <summary>
        /// These four base versions return 0. Without an override, all items look the same size to
        /// IsItemVisible and to the focus-preserving logic in INSERT and REMOVE.
        /// </summary>
        protected virtual int GetItemDestinationStart(Item item)
        {
            return 0;
        }
        protected virtual int GetItemDestinationEnd(Item item)
        {
            return 0;
        }
        protected virtual int GetItemCurrentStart(Item item)
        {
            return 0;
        }
        protected virtual int GetItemCurrentEnd(Item item)
        {
            return 0;
        }
        /// <summary>
        /// Hook for subclasses. ConnectRenderer sets OnLandingFinished as renderCore's
        /// FinishDelegator.
        /// </summary>
        protected virtual void LandingFinished() { }
        void OnLandingFinished()
        {
            LandingFinished();
        }

        /// <summary>
        /// Appends a new column when columnIndex equals the current count, so callers can grow the
        /// list one index at a time. A larger index returns null, and so does a negative one.
        /// </summary>
        protected virtual Column GetColumn(Group group, int columnIndex)
        {
            if (columnIndex == group.Columns.Count)
            {
                Column newCol = new Column();
                group.Columns.Add(newCol);
                return newCol;
            }
            return group.Columns.ElementAtOrDefault(columnIndex);
        }

        /// <summary>
        /// Resets the item to position 0 with its unit size converted to pixels, and clears any
        /// morph size in dest. The layout pass places it afterwards.
        /// </summary>
        protected virtual void InitItemRect(Item item)
        {
            item.ItemRect.Set(0, 0, DisplayMetrics.Instance.UnitToPixel(item.UnitWidth), DisplayMetrics.Instance.UnitToPixel(item.UnitHeight));
        }

        /// <summary>
        /// Adds req.insert.count items at indexItem, lets RearrangeItems lay out the group from
        /// that point, and shifts later groups by the change in size. Example: a group growing from
        /// 800 to 1100 moves every later group by 300.
        /// </summary>
        protected virtual void Insert(RenderEvent req, bool enableMotion)
        {
            int groupIndex = req.indexGroup;
            int itemStart = req.indexItem;
            // groupIndex may equal the group count, which appends a new group. Any larger or
            // negative index is only logged and ignored.
            if (groupIndex < 0 || groupIndex > groupList.Count)
            {
                FluxLogger.Warn($"Warnning!! groupIndex: {groupIndex} groupInfoList.Count: {groupList.Count}");
                return;
            }
            if (groupIndex == groupList.Count)
            {
                // The new group's offset follows the last group's offset, size, gap and divider
                // through GetGroupOffset.
                groupList.Add(new Group()
                {
                    Offset = GetGroupOffset(groupList.Count)
                });
            }
            Group group = groupList[groupIndex];
            if (itemStart < 0 || itemStart > group.Items.Count)
            {
                FluxLogger.Warn($"Warnning!! itemStart: {itemStart} group.Items.Count: {group.Items.Count}");
                return;
            }
            // Per-item visibility options are used only when the array holds exactly one option
            // per inserted item. Otherwise each new item keeps the default option.
            bool enableVisibilityChange = (req.visibilityChangeOptions != null) && (req.visibilityChangeOptions.Length == req.insert.count);
            for (int i = 0; i < req.insert.count; i++)
            {
                Item newItem = new Item()
                {
                    UID = req.insert.uid[i],
                    UnitWidth = req.insert.width[i],
                    UnitHeight = req.insert.height[i],
                    IsUnbindable = req.insert.unbindable[i],
                    IsCollapsed = req.insert.isCollapsed[i]
                };
                if (enableVisibilityChange)
                {
                    newItem.visibilityChangeOption = req.visibilityChangeOptions[i];
                }
                InitItemRect(newItem);
                group.Items.Insert(itemStart + i, newItem);
            }

            // Size must be read before RearrangeItems updates it, because the difference is what
            // moves the later groups.
            int oldSize = group.Size;
            RearrangeItems(groupIndex, itemStart, enableMotion);
            OffsetGroups(groupIndex + 1, group.Size - oldSize, enableMotion);
        }
        /// <summary>
        /// Deletes count items starting at itemStart. Removed items also leave curLoadedItems, so
        /// later frames stop updating them. The group is relaid out and later groups are shifted by
        /// the change in size.
        /// </summary>
        protected virtual void Remove(int groupIndex, int itemStart, int count, bool enableMotion)
        {
            if (groupIndex < 0 || groupIndex >= groupList.Count)
            {
                FluxLogger.Warn($"Warnning!! groupIndex: {groupIndex} groupInfoList.Count: {groupList.Count}");
                return;
            }
            Group group = groupList[groupIndex];
            if (itemStart < 0 || itemStart >= group.Items.Count)
            {
                FluxLogger.Warn($"Warnning!! itemStart: {itemStart} group.Items.Count: {group.Items.Count}");
                return;
            }
            for (int i = 0; i < count; i++)
            {
                Item item = group.Items.ElementAtOrDefault(itemStart + i);
                if (item != null)
                {
                    curLoadedItems.Remove(item);
                }
            }
            group.Items.RemoveRange(itemStart, count);
            int oldSize = group.Size;
            RearrangeItems(groupIndex, itemStart, enableMotion);
            int offset = group.Size - oldSize;
            // A group left empty no longer spans any space, so the next group is moved to this
            // group's offset instead of only by the size difference. Example: this Offset 0 and
            // next Offset 540 give an offset of -540.
            if (group.Size == 0)
            {
                Group nextGroup = groupList.ElementAtOrDefault(groupIndex + 1);
                if(nextGroup != null)
                {
                    offset = group.Offset - nextGroup.Offset;
                }
            }
            OffsetGroups(groupIndex + 1, offset, enableMotion);
        }

        protected virtual void AddGroup(int groupStart, int count)
        {

        }

        protected virtual void RemoveGroup(int groupStart, int count)
        {

        }

        /// <summary>
        /// Drops all groups with their columns and items. Callers clear curLoadedItems and
        /// currentRange themselves.
        /// </summary>
        protected virtual void Clear()
        {
            for (int i = 0; i < groupList.Count; ++i)
            {
                Group group = groupList[i];
                group.Columns.Clear();
                group.Items.Clear();
            }
            groupList.Clear();
        }

        // for resolution changes, layout change, etc...
        protected virtual void RearrangeGroups(bool initItemRect = false)
        {
            // Groups must be processed in ascending order. GetGroupOffset reads the previous
            // group's Offset and Size, which the previous iteration has just recomputed. With
            // initItemRect set, every item first returns to its unit size.
            for (int gi = 0; gi < groupList.Count; gi++)
            {
                Group group = groupList[gi];
                group.Offset = GetGroupOffset(gi);
                if (initItemRect)
                {
                    for (int j = 0; j < group.Items.Count; j++)
                    {
                        InitItemRect(group.Items[j]);
                    }
                }
                RearrangeItems(gi, 0, false);
            }
            // Disabling motion makes the next RenderCallback jump to the new push-back and scroll
            // destinations instead of animating from the old layout.
            motionEnabled = false;
        }

        /// <summary>
        /// Drag hooks, empty in the base. ProcessRenderEvent calls them for the DRAG_PREPARE,
        /// DRAG_MOVED, DRAG_IDLE and DRAG_END requests.
        /// </summary>
        protected virtual void DoDragStart(RenderEvent req) { }
        protected virtual void DoDragging(RenderEvent req) { }
        protected virtual void DoDragEnd(RenderEvent req) { }
        protected virtual void DoDragIdle() { }

        /// <summary>
        /// Places a group right after the previous one. A gap follows the previous group, and when
        /// dividers have a size, a divider and a second gap follow as well. Example: previous
        /// Offset 100, Size 400, GroupGap 20 px and divider 2 px give 100 + 400 + 20 + 2 + 20 =
        /// 542. An empty previous group adds nothing, and a reversed layout subtracts the same
        /// amounts.
        /// </summary>
        protected int GetGroupOffset(int groupIndex)
        {
            int groupOffset = 0;
            Group prevGroup = groupList.ElementAtOrDefault(groupIndex - 1);
            if (prevGroup != null)
            {
                groupOffset = prevGroup.Offset;
                if (prevGroup.Size > 0)
                {
                    if (!ShouldReverseLayout)
                    {
                        groupOffset += prevGroup.Size + GroupGap;
                        if (GroupDividerSize > 0)
                        {
                            groupOffset += GroupDividerSize + GroupGap;
                        }
                    }
                    else
                    {
                        groupOffset -= prevGroup.Size + GroupGap;
                        if (GroupDividerSize > 0)
                        {
                            groupOffset -= GroupDividerSize + GroupGap;
                        }
                    }
                }
            }
            return groupOffset;

        }

        /// <summary>
        /// Measures the group from its offset to the far edge of its last column. Example: Offset
        /// 542 with a last column at Position 900 and Size 200 gives 900 + 200 - 542 = 558. In
        /// reverse, Offset minus the last column's Position is used. A group without columns has
        /// size 0.
        /// </summary>
        protected void CalculateGroupSize(Group group)
        {
            if (group.Columns.Count == 0)
            {
                group.Size = 0;
                return;
            }

            Column lastCol = group.Columns.OptimizedLast();
            if (!ShouldReverseLayout)
            {
                group.Size = lastCol.Position + lastCol.Size - group.Offset;
            }
            else
            {
                group.Size = group.Offset - lastCol.Position;
            }
        }

        /// <summary>
        /// Takes the last group with a nonzero size and adds its absolute offset to its size.
        /// Trailing empty groups are ignored, and with no sized group the total is 0.
        /// </summary>
        protected virtual int GetTotalSize()
        {
            int count = groupList.Count;
            for (int i = count - 1; i >= 0; i--)
            {
                Group group = groupList[i];
                if (group.Size > 0)
                {
                    return Math.Abs(group.Offset) + group.Size;
                }
            }
            return 0;
        }
        /// <summary>
        /// Spacing between two groups, matching what GetGroupOffset adds. Example: gap 20 and
        /// divider 2 give 42, and without a divider the result is 20.
        /// </summary>
        protected int GetGroupGap()
        {
            return GroupDividerSize > 0 ? GroupGap * 2 + GroupDividerSize : GroupGap;
        }

        /// <summary>
        /// Widens the visible boundary by BufferSize on each side and finds the column at each end.
        /// Example: 1000..2920 with a buffer of 200 becomes 800..3120. In a reversed layout the
        /// larger boundary is the start, so the two lookups are swapped.
        /// </summary>
        protected virtual void GetOnScreenRange(int boundaryStart, int boundaryEnd, out int startGroupIndex, out int startColumnIndex, out int endGroupIndex, out int endColumnIndex)
        {
            boundaryStart -= BufferSize;
            boundaryEnd += BufferSize;

            FindColumn(((!ShouldReverseLayout) ? boundaryStart : boundaryEnd), out startGroupIndex, out startColumnIndex);
            FindColumn(((!ShouldReverseLayout) ? boundaryEnd : boundaryStart), out endGroupIndex, out endColumnIndex);
        }
        /// <summary>
        /// Returns -1, -1 for an empty list. Otherwise it picks the first group with columns whose
        /// far edge reaches the boundary and binary-searches its columns.
        /// </summary>
        protected void FindColumn(int boundary, out int groupIndex, out int columnIndex)
        {
            groupIndex = columnIndex = -1;
            if (groupList.Count == 0)
                return;

            for (int gi = 0; gi < groupList.Count; ++gi)
            {
                Group group = groupList[gi];
                if (group.Columns.Count == 0)
                    continue;

                // Skips groups that end before the boundary. For example, a group at 0 with size
                // 500 is skipped for boundary 600 but used for boundary 450.
                if (((!ShouldReverseLayout) && (group.Offset + group.Size < boundary))
                    || (ShouldReverseLayout && (group.Offset - group.Size > boundary)))
                    continue;

                groupIndex = gi;

                List<Column> columnList = group.Columns;
                columnIndex = FindRoughColumn(columnList, 0, columnList.Count - 1, boundary);

                return;
            }

            // If no group reaches the boundary, the last column of the last group is used,
            // clamping the range to the end. When that group has no columns, columnIndex becomes
            // -1.
            groupIndex = groupList.Count - 1;
            columnIndex = groupList[groupIndex].Columns.Count - 1;
        }
        /// <summary>
        /// Binary search for the column that contains position. When the range narrows to one
        /// index, that index is returned, clamped to at least 0, so a position between or beyond
        /// the columns yields a nearby column instead of a miss. Example: columns at 0, 220 and
        /// 440, each 200 wide, with position 300: the middle is 1, and 220 ≤ 300 ≤ 420 returns 1.
        /// </summary>
        private int FindRoughColumn(List<Column> columnList, int startColumnIndex, int endColumnIndex, int position)
        {
            if (startColumnIndex >= endColumnIndex)
            {
                return (endColumnIndex >= 0) ? endColumnIndex : 0;
            }

            int midColumnIndex = (startColumnIndex + endColumnIndex) / 2;

            // Columns with zero size have no reliable position, so the probe moves to the nearest
            // sized column before comparing.
            if (columnList[midColumnIndex].Size == 0)
            {
                midColumnIndex = FindMidumnColumnIndex(columnList, midColumnIndex);
            }

            Column midColumn = columnList[midColumnIndex];

            if (((!ShouldReverseLayout) && (position < midColumn.Position))
                || (ShouldReverseLayout && (position > midColumn.Position + midColumn.Size)))
            {
                return FindRoughColumn(columnList, startColumnIndex, midColumnIndex - 1, position);
            }
            else if (((!ShouldReverseLayout) && (position > midColumn.Position + midColumn.Size))
                || (ShouldReverseLayout && (position < midColumn.Position)))
            {
                return FindRoughColumn(columnList, midColumnIndex + 1, endColumnIndex, position);
            }
            else
            {
                return midColumnIndex;
            }
        }

        /// <summary>
        /// Looks outward from index, checking above first and then below, one step further each
        /// round, for a column with nonzero size. Example: sizes [200, 0, 0, 200, 200] with index 2
        /// find index 3 on the first step. If none is found within the search window, 0 is
        /// returned.
        /// </summary>
        private int FindMidumnColumnIndex(List<Column> columns, int index)
        {
            for (int i = 1; i < columns.Count / 2; i++)
            {
                if (index + i < columns.Count && columns[index + i].Size != 0)
                    return index + i;
                if (index - i >= 0 && columns[index - i].Size != 0)
                    return index - i;
            }
            return 0;
        }

        internal void Debug()
        {
            for (int gi = 0; gi < groupList.Count; gi++)
            {
                Group group = groupList[gi];
                for (int ci = 0; ci < group.Columns.Count; ci++)
                {
                    Column col = group.Columns[ci];
                }
                for (int ii = 0; ii < group.Items.Count; ii++)
                {
                    Item item = group.Items[ii];
                }
            }
        }

        /// <summary>
        /// Counts columns across all groups. ItemFocusGained reports this total with the scroll-bar
        /// event.
        /// </summary>
        private int GetTotalColumnCount()
        {
            int ret = 0;
            for (int gi = 0; gi < groupList.Count; gi++)
            {
                ret += groupList[gi].Columns.Count;
            }
            return ret;
        }

        /// <summary>
        /// Flattens the position into one column index over all groups: the column counts of
        /// earlier groups plus the item's own ColumnIndex. Example: groups with 3 and 4 columns and
        /// an item in column 1 of group 2 give 3 + 4 + 1 = 8. Both indices must be valid.
        /// </summary>
        private int GetColumnLinearIndex(int groupIndex, int itemIndex)
        {
            int ret = 0;
            for (int i = 0; i < groupIndex; i++)
            {
                ret += groupList[i].Columns.Count;
            }
            ret += groupList[groupIndex].Items[itemIndex].ColumnIndex;
            FluxExLogger.InfoP($"[{ID}] groupIndex:{groupIndex} itemIndex:{itemIndex} columnIndex:{ret} ");
            return ret;
        }

        /// <summary>
        /// Returns null instead of throwing for an index outside the group list or outside the
        /// group.
        /// </summary>
        protected Item GetItem(int groupIndex, int itemIndex)
        {
            if (!IsValidItemIndex(groupIndex, itemIndex))
                return null;

            return groupList[groupIndex].Items[itemIndex];
        }

        /// <summary>
        /// The indices may be stale when events race with inserts or removals, so the UID decides.
        /// The search checks the indexed item first, then the loaded items, then the given group,
        /// then every group. The result is null only when no item has that UID.
        /// </summary>
        protected Item GetItem(int groupIndex, int itemIndex, int uid)
        {
            Item item = null;
            item = GetItem(groupIndex, itemIndex);
            if (item != null && item.UID == uid)
                return item;

            item = curLoadedItems.FirstOrDefault(o => o.UID == uid);
            if (item != null)
                return item;

            if (IsValidGroupIndex(groupIndex))
            {
                item = groupList[groupIndex].Items.FirstOrDefault(o => o.UID == uid);
                if (item != null)
                    return item;
            }

            for (int gi = 0; gi < groupList.Count; gi++)
            {
                item = groupList[gi].Items.FirstOrDefault(o => o.UID == uid);
                if (item != null)
                    break;
            }
            return item;
        }

        /// <summary>
        /// Routes renderCore's callbacks to this layout: ProcessRenderer drains the event queue,
        /// ProcessScroll runs RenderCallback and FinishDelegator reports landing. The window is set
        /// to render only when required. A null window makes the call do nothing.
        /// </summary>
        internal void ConnectRenderer(Window window)
        {
            // 이미 콜백이 추가되었다면 추가하지 않음
            if (frameUpdateCallbackAdded || (BaseHandle)window == null)
                return;

            FluxExLogger.DebugP($"");
            window.AddFrameUpdateCallback(renderCore);
            window.RenderingBehavior = RenderingBehaviorType.IfRequired;
            renderCore.ProcessScroll = new Action<float>(RenderCallback);
            renderCore.FinishDelegator = new Action(OnLandingFinished);
            renderCore.ProcessRenderer = new Func<bool>(ProcessRenderEvent);
            frameUpdateCallbackAdded = true;
        }
        /// <summary>
        /// Mirror of ConnectRenderer. It detaches the callback and clears all three delegates, so
        /// queued events remain unprocessed until the layout is connected again.
        /// </summary>
        internal void DisconnectRenderer(Window window)
        {
            if (!frameUpdateCallbackAdded || (BaseHandle)window == null)
                return;

            FluxExLogger.DebugP($"");
            window.RemoveFrameUpdateCallback(renderCore);
            renderCore.ProcessScroll = null;
            renderCore.FinishDelegator = null;
            renderCore.ProcessRenderer = null;
            frameUpdateCallbackAdded = false;
        }

        /// <summary>
        /// Forces the next RenderCallback to recompute the on-screen range and bindings even
        /// without scrolling.
        /// </summary>
        internal void MakeDirty()
        {
            isDirty = true;
        }

        internal virtual float GetItemPostion(int groupIndex, int itemIndex)
        {
            return 0;
        }

        /// <summary>
        /// Frozen screen positions from a keep-style unmorph are released first, so items follow
        /// the new scroll. An animated scroll starts from the current position with the given
        /// duration, or with PushBackDuration when none is given. Without animation, the position
        /// is set directly.
        /// </summary>
        internal void ScrollTo(float destination, bool flagAni, uint? duration = null)
        {
            if(needClearItemsPositionPolicy)
            {
                SetItemsPositionPolicy(false);
            }
            if (flagAni)
            {
                if (duration != null)
                {
                    renderCore.UpdateDestination(renderCore.scrollPosition.curr, destination, (uint)duration, CurveType.Normal);
                }
                else
                {
                    renderCore.UpdateDestination(renderCore.scrollPosition.curr, destination, ScrollableLayout.PushBackDuration, CurveType.Normal);
                }
            }
            else
            {
                renderCore.SetCurrent(destination);
            }
        }
        /// <summary>
        /// Moves the groups from groupStart to the end by offset pixels, with their columns and,
        /// through OffsetItem, their items. An offset of 0 returns immediately.
        /// </summary>
        private void OffsetGroups(int groupStart, int offset, bool enableMotion)
        {
            if (offset == 0)
                return;

            for (int gi = groupStart; gi < groupList.Count; gi++)
            {
                Group group = groupList[gi];
                group.Offset += offset;
                for (int i = 0; i < group.Columns.Count; i++)
                {
                    Column ci = group.Columns[i];
                    ci.Position += offset;
                }

                for (int i = 0; i < group.Items.Count; i++)
                {
                    Item item = group.Items[i];
                    OffsetItem(item, offset, enableMotion);
                }
            }
        }

        /// <summary>
        /// Takes the new bridge's renderUID, forgets every loaded item and group, resets the range
        /// to -1 and the scroll to 0, and marks the layout dirty so the next frame rebinds from
        /// scratch.
        /// </summary>
        private void ProcessResetItems(RenderEvent req)
        {
            FluxExLogger.InfoP($"[{ID}] ProcessResetItems ");
            renderUID = req.bridge.renderUID;
            curLoadedItems.Clear();
            Clear();
            currentRange.Set(-1, -1, -1, -1);
            renderCore.SetCurrent(0f);
            isDirty = true;
        }

        /// <summary>
        /// Only adopts the bridge's renderUID. The layout data is kept.
        /// </summary>
        private void ProcessBindBridge(RenderEvent req)
        {
            FluxExLogger.InfoP($"[{ID}] ProcessBindBridge ");
            renderUID = req.bridge.renderUID;
        }

        /// <summary>
        /// Same teardown as a reset, but renderUID becomes 0, so events sent afterward carry no
        /// bridge.
        /// </summary>
        private void ProcessUnbindBridge(RenderEvent req)
        {
            FluxExLogger.InfoP($"[{ID}] ProcessUnbindBridge ");
            curLoadedItems.Clear();
            Clear();
            currentRange.Set(-1, -1, -1, -1);
            renderCore.SetCurrent(0f);
            isDirty = true;
            renderUID = 0;
        }

        /// <summary>
        /// Completes LoadItem's BIND_COMPONENT request. Until ComponentID is set here,
        /// UpdateItemsPos skips the item. A UID no longer in curLoadedItems is logged, but
        /// needUpdate is still raised.
        /// </summary>
        private void ProcessCompleteBindComponent(RenderEvent req)
        {
            Item item = curLoadedItems.FirstOrDefault(o => o.UID == req.uid);
            if (item == null)
            {
                FluxExLogger.ErrorP($"NPattern [{base.Name}] UID[{req.uid}]'s item in curLoadedItems not found");
            }
            else
            {
                item.ComponentID = req.connectComponent.componentId;
                item.DividerID = req.connectComponent.dividerId;
                item.DividerVisible = true;
            }
            needUpdate = true;
        }
        /// <summary>
        /// The group bind completions below store the new component ID and request a property
        /// update. A group index that no longer exists is ignored.
        /// </summary>
        private void ProcessCompleteBindGroupBackground(RenderEvent req)
        {
            Group group = groupList.ElementAtOrDefault(req.indexGroup);
            if (group == null)
                return;
            group.BackgroundID = req.connectComponent.componentId;
            needUpdate = true;
        }

        private void ProcessCompleteBindGroupTitle(RenderEvent req)
        {
            Group group = groupList.ElementAtOrDefault(req.indexGroup);
            if (group == null)
                return;
            group.TitleID = req.connectComponent.componentId;
            // The title's unit size comes from the bind reply, so TitleWidth and TitleHeight
            // reflect the bound component.
            group.TitleUnitWidth = req.connectComponent.width;
            group.TitleUnitHeight = req.connectComponent.height;
            needUpdate = true;
        }

        private void ProcessEventUpdateGroupName(RenderEvent req)
        {
            Group group = groupList.ElementAtOrDefault(req.indexGroup);
            if (group == null)
                return;
            group.TitleUnitWidth = req.update.width;
            group.TitleUnitHeight = req.update.height;
            needUpdate = true;
        }

        private void ProcessCompleteBindGroupDivider(RenderEvent req)
        {
            Group group = groupList.ElementAtOrDefault(req.indexGroup);
            if (group == null)
                return;
            group.DividerID = req.groupDivider.componentId;
            group.DividerVisible = true;
            needUpdate = true;
        }

        /// <summary>
        /// Handles a size update that is not a morph. UpdateItemSize decides whether the size
        /// changed, and its out value is the amount by which later groups move. The base version
        /// reports no change, so nothing happens without an override. Only the first visibility
        /// option is applied.
        /// </summary>
        private void DoUpdate(RenderEvent req)
        {
            Item item = GetItem(req.indexGroup, req.indexItem, req.uid);
            if (item == null)
            {
                FluxExLogger.ErrorP($"[{ID}][{base.Name}] UpdateItem is null. UID:[{req.uid}] reqGI:[{req.indexGroup}] reqII:[{req.indexItem}] reqW:[{req.update.width}] reqH:[{req.update.height}]");
                return;
            }
            if (req.visibilityChangeOptions != null && req.visibilityChangeOptions.Length > 0)
            {
                item.visibilityChangeOption.offsetStart = req.visibilityChangeOptions[0].offsetStart;
                item.visibilityChangeOption.offsetEnd = req.visibilityChangeOptions[0].offsetEnd;
            }
            int oldSize;
            if (UpdateItemSize(item, req.update.width, req.update.height, out oldSize))
            {
                // A collapsed item takes up no layout space, so its new size is stored without
                // reflowing or scrolling.
                if (!item.IsCollapsed)
                {
                    RearrangeItems(item.GroupIndex, item.ItemIndex, false);
                    OffsetGroups(item.GroupIndex + 1, oldSize, false);
                    needUpdatePushDestination = CheckIfUpdatePushDestinationNeeded();
                    needUpdateScrollDestination = true;
                    needUpdate = true;
                }
            }
        }

        /// <summary>
        /// The item is located by UID with the indices as a hint. The return value is not used by
        /// ProcessRenderEvent.
        /// </summary>
        private bool DoRevert(RenderEvent req)
        {
            FluxExLogger.InfoP($"[{ID}] request unMorph item index :[{req.indexGroup}],[{req.indexItem}]");

            Item item = GetItem(req.indexGroup, req.indexItem, req.uid);

            if (item == null)
            {
                FluxExLogger.ErrorP($"[{ID}] Get revert item failed !!! index :[{req.indexGroup}],[{req.indexItem}] , uid: [{req.uid}]");
                return false;
            }
            UnMorph(item);
            return true;
        }

        /// <summary>
        /// Does nothing unless a morph is in progress. For KeepBottom and KeepRight, items after
        /// the focused one are frozen on screen, and the scroll destination moves by the amount the
        /// morph added. Example: dest Height 600 against a base Height of 400 moves the destination
        /// by +200. The dest size then returns to the base size and the morph state is cleared.
        /// </summary>
        private void UnMorph(Item morphItem, string morphType = "None")
        {
            FluxExLogger.InfoP($"[{ID}] UnMorph item ID: [{{{morphItem.ComponentID}}}] index :[{morphItem.GroupIndex}],[{morphItem.ItemIndex}] OnGoingMorphing: [{(morphItem.OnGoingMorphing ? "True" : "False")}] morphType: [{morphType}]");
            if (morphItem.OnGoingMorphing)
            {
                if (morphType == "KeepBottom" || morphType == "KeepRight")
                {
                    morphItem.FocusPolicy = FocusPolicy.None;
                    SetItemsPositionPolicy(true);
                    if (morphType == "KeepBottom")
                        renderCore.UpdateDestination(renderCore.scrollPosition.curr, renderCore.scrollPosition.dest + morphItem.ItemRect.dest.Height - morphItem.ItemRect.Height, ScrollableLayout.PushBackDuration, CurveType.Normal);
                    else
                        renderCore.UpdateDestination(renderCore.scrollPosition.curr, renderCore.scrollPosition.dest + morphItem.ItemRect.dest.Width - morphItem.ItemRect.Width, ScrollableLayout.PushBackDuration, CurveType.Normal);
                }
                morphItem.ItemRect.dest.Width = morphItem.ItemRect.Width;
                morphItem.ItemRect.dest.Height = morphItem.ItemRect.Height;
                morphItem.OnGoingMorphing = false;
                onMorphing = false;
                morphItemUID = 0;
                morphItemUnitWidth = -1;
                morphItemUnitHeight = -1;
                needUpdatePushDestination = true;
            }
        }

        /// <summary>
        /// A requested size equal to the item's base pixel size, in either dimension, is treated as
        /// a request to go back. Otherwise only the focused item may morph. Example: a request of
        /// 50 units that converts to the item's current 400 px height unmorphs instead of morphing.
        /// </summary>
        private bool DoMorphing(RenderEvent req)
        {
            FluxExLogger.InfoP($"NPattern [{ID}]request morph item index :[{req.indexGroup}],[{req.indexItem}] , current focus index: [{FocusedGroupIndex}],[{FocusedItemIndex}]");

            Item item = GetItem(req.indexGroup, req.indexItem, req.uid);

            if (item == null)
            {
                FluxExLogger.ErrorP($"[{ID}] Get morph item failed !!! index :[{req.indexGroup}],[{req.indexItem}] , uid: [{req.uid}]");
                return false;
            }

            FluxExLogger.InfoP($"[{ID}] request morph unit size: {req.update.width}, {req.update.height}, morph item source size: {item.ItemRect.Width},{item.ItemRect.Height}");

            if ((req.update.height > 0 && DisplayMetrics.Instance.UnitToPixel(req.update.height) == (int)item.ItemRect.Height) ||
                (req.update.width > 0 && DisplayMetrics.Instance.UnitToPixel(req.update.width) == (int)item.ItemRect.Width))
            {
                UnMorph(item, req.update.morphType);
                return true;
            }

            if (FocusedGroupIndex != req.indexGroup || FocusedItemIndex != req.indexItem)
            {
                return false;
            }

            if (req.update.width > 0)
            {
                item.ItemRect.dest.Width = DisplayMetrics.Instance.UnitToPixel(req.update.width);
            }
            if (req.update.height > 0)
            {
                item.ItemRect.dest.Height = DisplayMetrics.Instance.UnitToPixel(req.update.height);
            }
            // The unit size is kept in addition to the pixel dest, so that SCALE_FACTOR_CHANGED
            // can convert it again after RearrangeGroups(true) resets dest.
            item.OnGoingMorphing = true;
            item.MorphType = req.update.morphType;
            onMorphing = true;
            morphItemUID = req.uid;
            morphItemUnitWidth = req.update.width;
            morphItemUnitHeight = req.update.height;
            needUpdatePushDestination = true;
            return true;
        }

        /// <summary>
        /// With true, every loaded item after the focused one, in group and then item order, gets a
        /// fixed screen position. Earlier items and the focused item do not. With false, all loaded
        /// items are released. The flag remembers whether a release is still pending.
        /// </summary>
        protected void SetItemsPositionPolicy(bool fixedScreenPosition)
        {
            FluxExLogger.InfoP($"[{ID}] fixedScreenPosition: [{(fixedScreenPosition ? "True" : "False")}]");
            foreach (Item loadedItem in curLoadedItems)
            {
                if (fixedScreenPosition && (loadedItem.GroupIndex > FocusedGroupIndex || (loadedItem.GroupIndex == FocusedGroupIndex && loadedItem.ItemIndex > FocusedItemIndex)))
                {
                    loadedItem.TempFixedScreenPosition = true;
                }
                else
                {
                    loadedItem.TempFixedScreenPosition = false;
                }

            }
            needClearItemsPositionPolicy = fixedScreenPosition;
        }

        /// <summary>
        /// Only the start request carries parameters. The end request only forces a
        /// push-destination refresh, and the previous gap and range stay stored.
        /// </summary>
        private void DoEditMode(bool isEditMode, RenderEvent req)
        {
            needUpdatePushDestination = true;
            if (isEditMode)
            {
                editItemGap = req.editModeGap;
                editModeStartIndex = req.editModeStartIndex;
                editModeEndIndex = req.editModeEndIndex;
                editModeGroupIndex = req.indexGroup;
            }
        }
        /// <summary>
        /// Moves one item within a group and relays out from the lower of the two indices. Example:
        /// from 2 to 5 shifts items 3 to 5 back by one and puts the moved item at 5, so layout
        /// restarts at 2. Equal or invalid indices do nothing. Focus follows the moved item.
        /// </summary>
        internal void DoMove(int groupIndex, int fromItemIndex, int toItemIndex)
        {
            if ((toItemIndex == fromItemIndex) || !IsValidItemIndex(groupIndex, fromItemIndex) || !IsValidItemIndex(groupIndex, toItemIndex))
                return;

            Group group = groupList[groupIndex];
            Item fromItem = group.Items[fromItemIndex];
            group.Items.Remove(fromItem);
            group.Items.Insert(toItemIndex, fromItem);
            editModeFromIndex = fromItemIndex;
            editModeToIndex = toItemIndex;
            int oldSize = group.Size;
            RearrangeItems(groupIndex, Math.Min(fromItemIndex, toItemIndex), true);
            OffsetGroups(groupIndex + 1, group.Size - oldSize, true);
            FocusedItemIndex = toItemIndex;
            needUpdatePushDestination = true;
        }

        /// <summary>
        /// Drains queued requests until the queue is empty or about 10 ms have passed since the
        /// first one, measured with SteadyClock in nanoseconds. Requests left over wait for the
        /// next call. It returns true on every path.
        /// </summary>
        private bool ProcessRenderEvent()
        {
            ulong time = SteadyClock.GetNanoseconds();

            do
            {
                RenderEvent req;
                if (queueM2R.Count == 0)
                    break;

                if (!queueM2R.TryDequeue(out req))
                    break;

                if (req == null)
                {
                    FluxExLogger.InfoP("queueM2R.Get(ref req) returns true but req is null");
                    break;
                }

                switch (req.requestType)
                {
                    case RenderEvent.EType.INSERT:
                        {
                            Item newFocusItem = null;
                            float newFocusItemNewPos = 0f;
                            // While focused, an insertion before the first fully visible item
                            // would push the visible content away. Its start plus the scroll
                            // destination is recorded so the scroll can be moved to keep that sum
                            // unchanged.
                            if (isFocused)
                            {
                                Item firstCompletelyVisibleItem = FindFirstCompletelyVisibleItem();
                                if (firstCompletelyVisibleItem != null && Compare(req.indexGroup, req.indexItem, firstCompletelyVisibleItem.GroupIndex, firstCompletelyVisibleItem.ItemIndex) < 0)
                                {
                                    newFocusItem = firstCompletelyVisibleItem;
                                    newFocusItemNewPos = GetItemDestinationStart(firstCompletelyVisibleItem) + renderCore.scrollPosition.dest;
                                }
                            }

                            FluxExLogger.InfoP($"[{ID}] INSERT from:[{req.indexGroup},{req.indexItem}] count:{req.insert.count}");
                            Insert(req, req.enableMotion);
                            // Keeps the applied focus pointing at the same item. Example: focus at
                            // 5 and 2 items inserted at 3 give 7.
                            if (req.indexGroup == curFocusGroupIndex && req.indexItem <= curFocusItemIndex)
                                curFocusItemIndex += req.insert.count;

                            // Example: the item's start was 400 with destination 1000, so the sum
                            // is 1400. After the insert its start is 700, and the current position
                            // is set to 1400 - 700 = 700.
                            if (newFocusItem != null)
                            {
                                UpdateItemsPushDestination(-1, -1, FocusedGroupIndex, FocusedItemIndex);
                                renderCore.SetCurrent(newFocusItemNewPos - GetItemDestinationStart(newFocusItem));
                            }
                            else
                            {
                                needUpdatePushDestination = CheckIfUpdatePushDestinationNeeded();
                            }
                            isDirty = true;
                            needUpdate = true;
                        }
                        break;
                    case RenderEvent.EType.REMOVE:
                        {
                            Item newFocusItem = null;
                            float newFocusItemNewPos = 0f;
                            // The same anchoring as for INSERT. The last removed index is
                            // compared, so only removals entirely before the first fully visible
                            // item adjust the scroll.
                            if (isFocused)
                            {
                                Item firstCompletelyVisibleItem = FindFirstCompletelyVisibleItem();
                                if (firstCompletelyVisibleItem != null && Compare(req.indexGroup, req.indexItem + req.remove.count - 1, firstCompletelyVisibleItem.GroupIndex, firstCompletelyVisibleItem.ItemIndex) < 0)
                                {
                                    newFocusItem = firstCompletelyVisibleItem;
                                    newFocusItemNewPos = GetItemDestinationStart(firstCompletelyVisibleItem) + renderCore.scrollPosition.dest;
                                }
                            }
                            FluxExLogger.InfoP($"[{ID}] REMOVE from:[{req.indexGroup},{req.indexItem}] count:{req.remove.count}");
                            Remove(req.indexGroup, req.indexItem, req.remove.count, req.enableMotion);
                            // Example with focus at 5: removing 2 items at 3 gives 3, while
                            // removing 3 items at 4 includes the focus and gives -1. The next
                            // RenderCallback then sees a focus change.
                            if (req.indexGroup == curFocusGroupIndex && req.indexItem <= curFocusItemIndex)
                                curFocusItemIndex = (curFocusItemIndex < req.indexItem + req.remove.count) ? -1 : curFocusItemIndex - req.remove.count;

                            if (newFocusItem != null)
                            {
                                UpdateItemsPushDestination(-1, -1, FocusedGroupIndex, FocusedItemIndex);
                                renderCore.SetCurrent(newFocusItemNewPos - GetItemDestinationStart(newFocusItem));
                            }
                            else
                            {
                                needUpdatePushDestination = CheckIfUpdatePushDestinationNeeded();
                            }
                            isDirty = true;
                            needUpdate = true;
                        }
                        break;
                    case RenderEvent.EType.RESET_ITEMS:
                        ProcessResetItems(req);
                        break;
                    case RenderEvent.EType.BIND_BRIDGE:
                        ProcessBindBridge(req);
                        break;
                    case RenderEvent.EType.UNBIND_BRIDGE:
                        ProcessUnbindBridge(req);
                        break;
                    case RenderEvent.EType.COMPLETE_BIND_COMPONENT:
                        ProcessCompleteBindComponent(req);
                        break;
                    case RenderEvent.EType.COMPLETE_BIND_GROUPBACKGROUND:
                        ProcessCompleteBindGroupBackground(req);
                        break;
                    case RenderEvent.EType.COMPLETE_BIND_GROUP_NAME:
                        ProcessCompleteBindGroupTitle(req);
                        break;
                    case RenderEvent.EType.UPDATE_GROUPNAME:
                        ProcessEventUpdateGroupName(req);
                        break;
                    case RenderEvent.EType.COMPLETE_BIND_GROUPDIVIDER:
                        ProcessCompleteBindGroupDivider(req);
                        break;
                    // The baseline is applied again, signalling a change only when the requested
                    // direction differs from the component's current UIDirection. All groups are
                    // then relaid out with motion off.
                    case RenderEvent.EType.UI_DIRECTION_CHANGED:
                        FluxExLogger.InfoP($"[{ID}] UI_DIRECTION_CHANGED is called [{FluxExLogger.EnumToString(req.uiDirection)}]");
                        ApplyDirection(req.uiDirection != this.UIDirection);
                        RearrangeGroups();
                        needUpdatePushDestination = CheckIfUpdatePushDestinationNeeded();
                        needUpdate = true;
                        break;
                    // New container size and unit-to-pixel conversion. Every item returns to its
                    // converted unit size, and already-bound components are told their new sizes
                    // on the next frame through needUpdateComponentSize.
                    case RenderEvent.EType.SCALE_FACTOR_CHANGED:
                        FluxExLogger.InfoP($"[{ID}] SCALE_FACTOR_CHANGED is called");
                        ContainerPixelWidth = req.update.width;
                        ContainerPixelHeight = req.update.height;
                        RearrangeGroups(true);
                        // RearrangeGroups(true) has just overwritten dest with the base size, so
                        // the remembered morph unit size is converted again to keep the focused
                        // item morphed.
                        if (onMorphing && morphItemUID > 0)
                        {
                            Item item = GetItem(FocusedGroupIndex, FocusedItemIndex, morphItemUID);
                            if (item != null)
                            {
                                FluxExLogger.InfoP($"[{ID}] morphItem:[{item.GroupIndex},{item.ItemIndex}] morph UnitSize:{morphItemUnitWidth}, {morphItemUnitHeight}");
                                if (morphItemUnitWidth > 0)
                                {
                                    item.ItemRect.dest.Width = DisplayMetrics.Instance.UnitToPixel(morphItemUnitWidth);
                                }
                                if (morphItemUnitHeight > 0)
                                {
                                    item.ItemRect.dest.Height = DisplayMetrics.Instance.UnitToPixel(morphItemUnitHeight);
                                }
                            }
                        }

                        needUpdateComponentSize = true;
                        needUpdatePushDestination = CheckIfUpdatePushDestinationNeeded();
                        needUpdateScrollDestination = true;

                        isDirty = true;
                        needUpdate = true;
                        break;
                    // An unchanged span count is ignored, which avoids a full relayout.
                    case RenderEvent.EType.SPAN_COUNT_CHANGED:
                        FluxExLogger.InfoP($"[{ID}] SPAN_COUNT_CHANGED is called, SpanCount: {SpanCount} => {req.spanCount}");
                        if (req.spanCount != SpanCount)
                        {
                            SpanCount = req.spanCount;
                            RearrangeGroups();
                            isDirty = true;
                            needUpdate = true;
                        }
                        break;

                    case RenderEvent.EType.UPDATE:
                        if (req.update.morphingOn)
                        {
                            if (req.update.morphType == "Revert")
                            {
                                DoRevert(req);
                            }
                            else
                            {
                                DoMorphing(req);
                            }
                        }
                        else
                        {
                            DoUpdate(req);
                        }
                        break;
                    // Applies the new policy and offset to the focused item only, whatever the
                    // request's indices.
                    case RenderEvent.EType.UPDATE_FOCUSPOLICY:
                        if (IsValidItemIndex(FocusedGroupIndex, FocusedItemIndex))
                        {
                            Item item = GetItem(FocusedGroupIndex, FocusedItemIndex);
                            if (item != null)
                            {
                                item.FocusPolicy = req.update.focusPolicy;
                                item.FocusOffset = req.update.focusOffset;
                            }
                        }
                        break;
                    case RenderEvent.EType.EDIT_MODE_START:
                        DoEditMode(true, req);
                        break;
                    case RenderEvent.EType.EDIT_MODE_END:
                        DoEditMode(false, req);
                        break;
                    // editModeItemMoving is set even when the move is skipped, so RenderCallback
                    // still reports EDIT_MODE_ITEM_MOVED. Only a move of the focused item is
                    // applied.
                    case RenderEvent.EType.MOVE:
                        editModeItemMoving = true;
                        if (req.move.from != FocusedItemIndex)
                            break;

                        DoMove(req.move.groupIndex, req.move.from, req.move.to);
                        if (req.move.from == req.move.to)
                            break;

                        // Built and sent like SendMainEvent, but with the request passed as the
                        // event data and Immediate priority.
                        MainEvent ev = new MainEvent(renderUID, MainEvent.EType.RQ_MOVE, 0, false);
                        ev.move.from = req.move.from;
                        ev.move.to = req.move.to;
                        ev.groupIndex = req.move.groupIndex;
                        inc++;
                        ev.inc = inc;
                        PutEventAction?.Invoke(ev);
                        EventManager.Send(_ => ProcessEventAction?.Invoke(), ev, EventManager.Priority.Immediate);
                        break;
                    case RenderEvent.EType.DRAG_PREPARE:
                        DoDragStart(req);
                        break;
                    case RenderEvent.EType.DRAG_MOVED:
                        DoDragging(req);
                        break;
                    case RenderEvent.EType.DRAG_IDLE:
                        DoDragIdle();
                        break;
                    case RenderEvent.EType.DRAG_END:
                        DoDragEnd(req);
                        break;
                    case RenderEvent.EType.Collapse:
                        ProcessCollapseEvent(req);
                        break;
                    // Only the container size changes here. The width setter reapplies the
                    // baseline, and the range and destinations are refreshed on the next frame.
                    case RenderEvent.EType.LAYOUT_CHANGED:
                        FluxExLogger.InfoP($"[{ID}] LAYOUT_CHANGED is called, containerPixelWidth: {containerPixelWidth} => {req.update.width}, containerPixelHeight: {containerPixelHeight} => {req.update.height}");
                        ContainerPixelWidth = req.update.width;
                        ContainerPixelHeight = req.update.height;

                        needUpdatePushDestination = CheckIfUpdatePushDestinationNeeded();
                        needUpdateScrollDestination = true;

                        isDirty = true;
                        needUpdate = true;
                        break;
                    // Replaces the option object of each listed item. Invalid indices are skipped,
                    // and collapsed items do not trigger a refresh.
                    case RenderEvent.EType.UPDATE_VISIBILITYCHANGE_OPTION:
                        foreach (RenderEvent.VisibilityChangeOption option in req.visibilityChangeOptions)
                        {
                            Item item = GetItem(req.indexGroup, option.itemIndex);
                            if (item != null)
                            {
                                item.visibilityChangeOption = option;
                                if (!item.IsCollapsed)
                                    isDirty = true;
                            }
                        }
                        break;
                }

                if (time == 0)
                {
                    time = SteadyClock.GetNanoseconds();
                }
            } while (SteadyClock.GetNanoseconds() - time < 10 * 1000 * 1000);

            return true;
        }

        /// <summary>
        /// A reversed layout measures positions from the container width, and a normal one from 0.
        /// Only the normal branch passes on whether the direction changed.
        /// </summary>
        protected virtual void ApplyDirection(bool bDirectionChanged = false)
        {
            if (ShouldReverseLayout)
            {
                renderCore.SetPositionBaseline(containerPixelWidth, false);
            }
            else
            {
                renderCore.SetPositionBaseline(0, bDirectionChanged);
            }
        }

        protected virtual void ConfigInsertMotion(int insertGroupIndex, int insertItemIndex)
        {

        }

        protected virtual void ConfigRemoveMotion()
        {

        }

        /// <summary>
        /// Tested against the scroll destination, not the current position, so the answer describes
        /// where scrolling will land. Example with visible area 1000..2920: a column at 900 of size
        /// 200 is partly visible but not completely.
        /// </summary>
        protected virtual bool IsColumnVisible(Column column, bool completelyVisible)
        {
            int visibleBoundaryStart, visibleBoundaryEnd;
            GetVisibleBoundary(renderCore.scrollPosition.dest, out visibleBoundaryStart, out visibleBoundaryEnd);
            if (completelyVisible)
            {
                return (column.Position >= visibleBoundaryStart)
                    && (column.Position + column.Size <= visibleBoundaryEnd);
            }
            else
            {
                return ((column.Position + column.Size >= visibleBoundaryStart) && (column.Position <= visibleBoundaryEnd));
            }
        }

        /// <summary>
        /// Uses either the destination geometry or the current geometry, depending on the item's
        /// option. The start and end are widened or narrowed by the option's offsets before the
        /// test. Example: item 100..300 with offsetStart -50 is tested as 50..300. Collapsed items
        /// are never visible.
        /// </summary>
        protected virtual bool IsItemVisible(Item item)
        {
            if (item.IsCollapsed)
                return false;
            int itemStart;
            int itemEnd;
            int visibleBoundaryStart;
            int visibleBoundaryEnd;
            if (item.visibilityChangeOption.ConsiderVisibilityBasedOnAnimationCompletion)
            {
                itemStart = GetItemDestinationStart(item);
                itemEnd = GetItemDestinationEnd(item);
                GetVisibleBoundary(renderCore.scrollPosition.dest, out visibleBoundaryStart, out visibleBoundaryEnd);
            }
            else
            {
                itemStart = GetItemCurrentStart(item);
                itemEnd = GetItemCurrentEnd(item);
                GetVisibleBoundary(renderCore.scrollPosition.curr, out visibleBoundaryStart, out visibleBoundaryEnd);
            }
            itemStart += item.visibilityChangeOption.offsetStart;
            itemEnd += item.visibilityChangeOption.offsetEnd;

            if (item.visibilityChangeOption.ConsiderVisibleWhenFullyVisible)
            {
                return (itemStart >= visibleBoundaryStart)
                && (itemEnd <= visibleBoundaryEnd);
            }
            else
            {
                return (itemEnd >= visibleBoundaryStart)
                && (itemStart <= visibleBoundaryEnd);
            }
        }

        /// <summary>
        /// Maps the first completely visible column to its first item. The second pair of helpers
        /// does the same for partly visible columns, and the end versions take the column's last
        /// item. itemIndex stays -1 when no column qualifies.
        /// </summary>
        internal void GetFirstCompletelyVisibleItem(out int groupIndex, out int itemIndex)
        {
            itemIndex = -1;
            GetFirstCompletelyVisibleColumn(true, out groupIndex, out int columnIndex);
            if(groupList.ElementAtOrDefault(groupIndex) is Group group 
                && group.Columns.ElementAtOrDefault(columnIndex) is Column column)
            {
                itemIndex = column.StartItemIndex;
            }
        }

        internal void GetLastCompletelyVisibleItem(out int groupIndex, out int itemIndex)
        {
            itemIndex = -1;
            GetLastCompletelyVisibleColumn(true, out groupIndex, out int columnIndex);
            if(groupList.ElementAtOrDefault(groupIndex) is Group group 
                && group.Columns.ElementAtOrDefault(columnIndex) is Column column)
            {
                itemIndex = column.EndItemIndex;
            }
        }

        internal void GetFirstVisibleItem(out int groupIndex, out int itemIndex)
        {
            itemIndex = -1;
            GetFirstCompletelyVisibleColumn(false, out groupIndex, out int columnIndex);
            if(groupList.ElementAtOrDefault(groupIndex) is Group group 
                && group.Columns.ElementAtOrDefault(columnIndex) is Column column)
            {
                itemIndex = column.StartItemIndex;
            }
        }

        internal void GetLastVisibleItem(out int groupIndex, out int itemIndex)
        {
            itemIndex = -1;
            GetLastCompletelyVisibleColumn(false, out groupIndex, out int columnIndex);
            if(groupList.ElementAtOrDefault(groupIndex) is Group group 
                && group.Columns.ElementAtOrDefault(columnIndex) is Column column)
            {
                itemIndex = column.EndItemIndex;
            }
        }

        /// <summary>
        /// Push destinations matter while the layout is focused with push-back on, or while a morph
        /// is active.
        /// </summary>
        private bool CheckIfUpdatePushDestinationNeeded()
        {
            return (PushBackEnabled && isFocused) || onMorphing;
        }

        /// <summary>
        /// Wraps GetFirstCompletelyVisibleItem and returns null when either index does not resolve
        /// to an item.
        /// </summary>
        private Item FindFirstCompletelyVisibleItem()
        {
            GetFirstCompletelyVisibleItem(out int gi, out int ii);
            if(groupList.ElementAtOrDefault(gi) is Group group 
                && group.Items.ElementAtOrDefault(ii) is Item item)
            {
                return item;
            }
            return null;
        }

        private Item FindLastCompletelyVisibleItem()
        {
            GetLastCompletelyVisibleItem(out int gi, out int ii);
            if(groupList.ElementAtOrDefault(gi) is Group group 
                && group.Items.ElementAtOrDefault(ii) is Item item)
            {
                return item;
            }
            return null;
        }

        /// <summary>
        /// Searches the current range from its start. While the scroll is still animating, the
        /// range is recomputed for the destination, so the answer matches where the view will stop.
        /// An invalid range leaves both indices at -1.
        /// </summary>
        private void GetFirstCompletelyVisibleColumn(bool completelyVisible, out int groupIndex, out int columnIndex)
        {
            groupIndex = -1;
            columnIndex = -1;
            int curGroupIndex = currentRange.StartGroupIndex;
            int curColumnIndex = currentRange.StartColumnIndex;
            int curEndGroupIndex = currentRange.EndGroupIndex;
            int curEndColumnIndex = currentRange.EndColumnIndex;
            if (!renderCore.scrollPosition.curr.Equals(renderCore.scrollPosition.dest))
            {
                int visibleBoundaryStart;
                int visibleBoundaryEnd;
                GetVisibleBoundary(renderCore.scrollPosition.dest, out visibleBoundaryStart, out visibleBoundaryEnd);
                GetOnScreenRange(visibleBoundaryStart, visibleBoundaryEnd, out curGroupIndex, out curColumnIndex, out curEndGroupIndex, out curEndColumnIndex);
            }

            if (!IsValidGroupIndex(curGroupIndex) || !IsValidGroupIndex(curEndGroupIndex))
                return;

            for (int gi = curGroupIndex; gi <= curEndGroupIndex; gi++)
            {
                Group group = groupList[gi];
                int startColumnIndex = (gi == curGroupIndex) ? curColumnIndex : 0;
                int endColumnIndex = (gi == curEndGroupIndex) ? curEndColumnIndex : group.Columns.Count - 1;
                for (int ci = startColumnIndex; ci <= endColumnIndex; ci++)
                {
                    Column column = group.Columns.ElementAtOrDefault(ci);
                    if (column == null)
                        continue;

                    if (IsColumnVisible(column, completelyVisible))
                    {
                        groupIndex = gi;
                        columnIndex = ci;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// The same search as GetFirstCompletelyVisibleColumn, walking backward from the end of the
        /// range.
        /// </summary>
        private void GetLastCompletelyVisibleColumn(bool completelyVisible, out int groupIndex, out int columnIndex)
        {
            groupIndex = -1;
            columnIndex = -1;
            int curGroupIndex = currentRange.StartGroupIndex;
            int curColumnIndex = currentRange.StartColumnIndex;
            int curEndGroupIndex = currentRange.EndGroupIndex;
            int curEndColumnIndex = currentRange.EndColumnIndex;
            if (!renderCore.scrollPosition.curr.Equals(renderCore.scrollPosition.dest))
            {
                int visibleBoundaryStart;
                int visibleBoundaryEnd;
                GetVisibleBoundary(renderCore.scrollPosition.dest, out visibleBoundaryStart, out visibleBoundaryEnd);
                GetOnScreenRange(visibleBoundaryStart, visibleBoundaryEnd, out curGroupIndex, out curColumnIndex, out curEndGroupIndex, out curEndColumnIndex);
            }

            if (!IsValidGroupIndex(curGroupIndex) || !IsValidGroupIndex(curEndGroupIndex))
                return;

            for (int gi = curEndGroupIndex; gi >= curGroupIndex; gi--)
            {
                Group group = groupList[gi];
                int startColumnIndex = (gi == curGroupIndex) ? curColumnIndex : 0;
                int endColumnIndex = (gi == curEndGroupIndex) ? curEndColumnIndex : group.Columns.Count - 1;
                for (int ci = endColumnIndex; ci >= startColumnIndex; ci--)
                {
                    Column column = group.Columns.ElementAtOrDefault(ci);
                    if (column == null)
                        continue;

                    if (IsColumnVisible(column, completelyVisible))
                    {
                        groupIndex = gi;
                        columnIndex = ci;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Collects every item of every column in the range into itemSet, after clearing it. A
        /// missing group or column ends the walk early. A range of -1 values produces an empty set.
        /// </summary>
        protected virtual void GetItemsInRange(Range range, ref HashSet<Item> itemSet)
        {
            itemSet.Clear();

            for (int gi = range.StartGroupIndex; gi <= range.EndGroupIndex; gi++)
            {
                Group group = groupList.ElementAtOrDefault(gi);
                if (group == null)
                    return;

                int startColumnIndex = (gi == range.StartGroupIndex) ? range.StartColumnIndex : 0;
                int endColumnIndex = (gi == range.EndGroupIndex) ? range.EndColumnIndex : group.Columns.Count - 1;

                for (int ci = startColumnIndex; ci <= endColumnIndex; ci++)
                {
                    Column column = group.Columns.ElementAtOrDefault(ci);
                    if (column == null)
                        return;

                    for (int ii = column.StartItemIndex; ii <= column.EndItemIndex; ii++)
                    {
                        Item item = group.Items.ElementAtOrDefault(ii);
                        if (item != null)
                            itemSet.Add(item);
                    }
                }
            }
        }

        protected bool IsValidGroupIndex(int groupIndex)
        {
            return groupIndex >= 0 && groupIndex < groupList.Count;
        }
        protected bool IsValidItemIndex(int groupIndex, int itemIndex)
        {
            if (!IsValidGroupIndex(groupIndex))
                return false;

            return itemIndex >= 0 && itemIndex < groupList[groupIndex].Items.Count;
        }

        protected bool IsValidColumnIndex(int groupIndex, int columnIndex)
        {
            if (!IsValidGroupIndex(groupIndex))
                return false;
            return columnIndex >= 0 && columnIndex < groupList[groupIndex].Columns.Count;
        }

        protected bool IsFirstItemInGroup(Item item)
        {
            return item.ItemIndex == 0;
        }

        protected bool IsLastItemInGroup(Item item)
        {
            return item.ItemIndex == groupList[item.GroupIndex].Items.Count - 1;
        }

        /// <summary>
        /// Orders positions by group first, then item. Example: (1, 9) against (2, 0) gives -1, and
        /// (2, 3) against (2, 1) gives 1.
        /// </summary>
        internal int Compare(int groupIndex1, int itemIndex1, int groupIndex2, int itemIndex2)
        {
            if (groupIndex1 == groupIndex2)
            {
                if (itemIndex1 == itemIndex2)
                    return 0;
                return (itemIndex1 < itemIndex2) ? -1 : 1;
            }

            return (groupIndex1 < groupIndex2) ? -1 : 1;
        }

        /// <summary>
        /// Once the scale motion is done, the destination scale is copied. Otherwise the scale is
        /// interpolated from sour to dest by the curve's current progress.
        /// </summary>
        private void CalculateCurrentScale(Item item)
        {
            if (item.ScaleMotion.FlagDone())
            {
                item.ItemRect.curr.Scale = item.ItemRect.dest.Scale;
                return;
            }

            float progress = CurveFunction.CurrentProgress(ref item.ScaleMotion);

            item.ItemRect.curr.Scale = CurveFunction.CalculateCurrentFloatFixed(item.ItemRect.sour.Scale, item.ItemRect.dest.Scale, progress, item.ScaleMotion.curveType);
        }

        /// <summary>
        /// The source is taken from the current position, so a new push-back animates from where
        /// items are now. UpdateItemsSourToDest instead makes the source equal the destination, so
        /// items land at once.
        /// </summary>
        private void UpdateItemsSourToCurr()
        {
            foreach (var item in curLoadedItems)
            {
                item.ItemRect.sour.X = item.ItemRect.curr.X;
                item.ItemRect.sour.Y = item.ItemRect.curr.Y;
            }
        }
        private void UpdateItemsSourToDest()
        {
            foreach (var item in curLoadedItems)
            {
                item.ItemRect.sour.X = item.ItemRect.dest.X;
                item.ItemRect.sour.Y = item.ItemRect.dest.Y;
            }
        }

        protected virtual void GetItemCurrPos(Item item, out float x, out float y)
        {
            x = item.ItemRect.curr.X;
            y = item.ItemRect.curr.Y;
        }

        /// <summary>
        /// Keeps needUpdate raised while the scroll or push-back motion is running, while dragging,
        /// or while the focused item is still scaling. Other changes raise it directly.
        /// </summary>
        private void IsUpdateNeeded()
        {
            if ((!renderCore.scrollPosition.ratio.FlagDone() || !pushBackMotionRatio.FlagDone()) || IsDraggingMode)
            {
                needUpdate = true;
            }
            else
            {
                Item focusedItem = GetItem(curFocusGroupIndex, curFocusItemIndex);
                if (focusedItem != null && !focusedItem.ScaleMotion.FlagDone())
                {
                    needUpdate = true;
                }
            }
        }

        /// <summary>
        /// Runs after the range refresh in each RenderCallback. When nothing is pending, it only
        /// releases a pending position freeze.
        /// </summary>
        protected virtual void UpdateItemsPos()
        {
            IsUpdateNeeded();
            if (!needUpdate)
            {
                if (needClearItemsPositionPolicy)
                {
                    SetItemsPositionPolicy(false);
                }
                return;
            }

            needUpdate = false;

            // Progress strictly between 0 and 1 marks a running push-back, so the finish hook at
            // the end of this method fires once.
            float pushBackProgress = CurveFunction.CurrentProgress(ref pushBackMotionRatio);
            if (pushBackProgress > 0 && pushBackProgress < 1)
                pushing = true;
            if (focusedItemPosChanged)
            {
                // The follow position is retried every update until renderCore accepts it.
                bool focusFollow = renderCore.UpdatePosition(FollowComponentID, focusFollowViewPosition);
                if (focusFollow)
                {
                    focusedItemPosChanged = false;
                }
            }

            foreach (var loadedItem in curLoadedItems)
            {
                if (loadedItem.IsCollapsed)
                    continue;

                // Items still waiting for COMPLETE_BIND_COMPONENT have ComponentID 0 and cannot be
                // moved yet. A rejected update raises needUpdate, so the next frame retries.
                if (loadedItem.ComponentID != 0)
                {
                    CalculateItemCurrentPos(loadedItem, pushBackProgress);
                    float newPosX;
                    float newPosY;
                    GetItemCurrPos(loadedItem, out newPosX, out newPosY);
                    posVector.X = newPosX;
                    posVector.Y = newPosY;
                    posVector.Z = 0;
                    CalculateCurrentScale(loadedItem);
                    if (!renderCore.UpdateComponentProperty(loadedItem.ComponentID, posVector, null, loadedItem.ItemRect.curr.Scale))
                    {
                        needUpdate = true;
                    }
                }

                // Titles are positioned through the first item of their group, so a title moves
                // only while that item is loaded.
                if (TitleHeight > 0 && IsFirstItemInGroup(loadedItem))
                {
                    uint titleID = groupList[loadedItem.GroupIndex].TitleID;
                    if (titleID != 0)
                    {
                        GetGroupTitleCurrentPos(loadedItem.GroupIndex, ref posVector);
                        if (!renderCore.UpdateComponentProperty(titleID, posVector, null))
                        {
                            needUpdate = true;
                        }
                    }
                }

                if (ItemDividerEnabled && loadedItem.DividerID != 0)
                {
                    // The last item of a group has no divider after it. Opacity is changed only on
                    // a real change, and the recorded state is updated only when renderCore
                    // accepts it, so a failed change is retried.
                    bool itemDividerVisible = !IsLastItemInGroup(loadedItem);
                    if (itemDividerVisible)
                    {
                        GetItemDividerCurrentPos(loadedItem, ref posVector);
                        if (!renderCore.UpdateComponentProperty(loadedItem.DividerID, posVector, null))
                        {
                            needUpdate = true;
                        }
                    }
                    if (itemDividerVisible != loadedItem.DividerVisible)
                    {
                        FluxExLogger.InfoP($"[{ID}] loadedItem: {loadedItem.GroupIndex}, {loadedItem.ItemIndex}  loadedItem.DividerVisible: {(loadedItem.DividerVisible ? "True" : "False")} => {(itemDividerVisible ? "True" : "False")}");
                        if (!renderCore.UpdateOpacity(loadedItem.DividerID, itemDividerVisible ? 1 : 0))
                        {
                            needUpdate = true;
                        }
                        else
                        {
                            loadedItem.DividerVisible = itemDividerVisible;
                        }
                    }
                }
                if (GroupDividerEnabled && IsLastItemInGroup(loadedItem))
                {
                    Group group = groupList[loadedItem.GroupIndex];
                    uint groupDividerId = group.DividerID;
                    if (groupDividerId != 0)
                    {
                        // The last group has no divider after it. It follows the same
                        // retry-on-failure opacity handling as item dividers.
                        bool groupDividerVisible = loadedItem.GroupIndex < groupList.Count - 1;
                        if (groupDividerVisible)
                        {
                            GetGroupDividerCurrentPos(loadedItem.GroupIndex, ref posVector);
                            if (!renderCore.UpdateComponentProperty(groupDividerId, posVector, null))
                            {
                                needUpdate = true;
                            }
                        }
                        if (groupDividerVisible != group.DividerVisible)
                        {
                            FluxExLogger.InfoP($"[{ID}] group: {loadedItem.GroupIndex}  group.DividerVisible: {(group.DividerVisible ? "True" : "False")} => {(groupDividerVisible ? "True" : "False")}");
                            if (!renderCore.UpdateOpacity(groupDividerId, groupDividerVisible ?
                                1 : 0))
                            {
                                needUpdate = true;
                            }
                            else
                            {
                                group.DividerVisible = groupDividerVisible;
                            }

                        }
                    }
                }
            }

            if (GroupBackgroundEnabled)
            {
                // Backgrounds are updated for groups in the current range. When the range is -1,
                // the loop does not run.
                for (int gi = Math.Max(currentRange.StartGroupIndex, 0); gi <= currentRange.EndGroupIndex; gi++)
                {
                    uint backgroundId = groupList[gi].BackgroundID;
                    if (backgroundId != 0)
                    {
                        GetGroupBackgroundCurrentProperty(gi, ref posVector, ref sizeVector);
                        renderCore.UpdateComponentProperty(backgroundId, posVector, sizeVector, 1);
                    }
                }
            }

            if (pushing && pushBackProgress.Equals(1.0f))
            {
                pushing = false;
                OnPushBackMotionFinished();
            }
        }

        /// <summary>
        /// Snaps the current and source position to the destination so that a newly bound item
        /// appears in place without animating in. It then requests the component, plus the title
        /// for a group's first item and a missing group divider for its last item. Bound IDs arrive
        /// later through the COMPLETE_BIND events.
        /// </summary>
        private void LoadItem(Item item)
        {
            item.ItemRect.sour.X = item.ItemRect.curr.X = item.ItemRect.dest.X;
            item.ItemRect.sour.Y = item.ItemRect.curr.Y = item.ItemRect.dest.Y;

            MainEvent ev = new MainEvent(renderUID, MainEvent.EType.BIND_COMPONENT, item.UID, item.GroupIndex, item.ItemIndex, false)
            {
                width = (int)item.ItemRect.sour.Width,
                height = (int)item.ItemRect.sour.Height,
                divider = ItemDividerEnabled,
            };
            if (ItemDividerEnabled)
            {
                GetItemDividerSize(item, ref sizeVector);
                ev.dividerWidth = (int)sizeVector.Width;
                ev.dividerHeight = (int)sizeVector.Height;
            }
            SendMainEvent(ev);
            if (TitleHeight > 0 && IsFirstItemInGroup(item))
            {
                ev = new MainEvent(renderUID, MainEvent.EType.BIND_GROUPNAME,
                    item.GroupIndex, item.ItemIndex,
                    GetGroupTitleWidth(item.GroupIndex), TitleHeight
                );
                SendMainEvent(ev);
            }
            if (GroupDividerEnabled && IsLastItemInGroup(item) && groupList[item.GroupIndex].DividerID == 0)
            {
                GetGroupDividerSize(item.GroupIndex, ref sizeVector);
                ev = new MainEvent(renderUID, MainEvent.EType.BIND_GROUPDIVIDER,
                    item.GroupIndex, item.ItemIndex,
                    (int)sizeVector.Width, (int)sizeVector.Height);
                SendMainEvent(ev);
            }
            curLoadedItems.Add(item);
        }

        /// <summary>
        /// Items that cannot be unbound, and the focused item while editing, stay loaded. Otherwise
        /// the item is unbound and snapped to its destination, and its group's title and divider
        /// are unbound when Compare places the group outside currentRange.
        /// </summary>
        private void UnloadItem(Item item)
        {
            if (!item.IsUnbindable || (item.GroupIndex == FocusedGroupIndex && item.ItemIndex == FocusedItemIndex && IsEditMode))
            {
                return;
            }
            MainEvent ev = new MainEvent(renderUID, MainEvent.EType.UNBIND_COMPONENT, item.UID, false);
            SendMainEvent(ev);
            item.ComponentID = 0;
            item.DividerID = 0;
            item.DividerVisible = false;
            item.ItemRect.curr = item.ItemRect.sour = item.ItemRect.dest;

            item.TempFixedScreenPosition = false;

            Group group = groupList[item.GroupIndex];

            if (group.TitleID != 0 && (Compare(item.GroupIndex, 0, currentRange.StartGroupIndex, currentRange.StartColumnIndex) < 0 || Compare(item.GroupIndex, 0, currentRange.EndGroupIndex, currentRange.EndColumnIndex) > 0))
            {
                ev = new MainEvent(renderUID, MainEvent.EType.UNBIND_GROUPNAME, item.GroupIndex, item.ItemIndex);
                SendMainEvent(ev);
                group.TitleID = 0;
            }
            if (group.DividerID != 0 && (Compare(item.GroupIndex, group.Columns.Count - 1, currentRange.StartGroupIndex, currentRange.StartColumnIndex) < 0 || Compare(item.GroupIndex, group.Columns.Count - 1, currentRange.EndGroupIndex, currentRange.EndColumnIndex) > 0))
            {
                ev = new MainEvent(renderUID, MainEvent.EType.UNBIND_GROUPDIVIDER, item.GroupIndex, item.ItemIndex);
                SendMainEvent(ev);
                group.DividerID = 0;
                group.DividerVisible = false;
            }
            curLoadedItems.Remove(item);
        }
        /// <summary>
        /// Animates the scale back to the original over FocusOutDuration, or settles it at once
        /// when it is already there. A running morph is undone unless KeepMorphing is set.
        /// </summary>
        private void ItemFocusLost(int groupIndex, int itemIndex)
        {
            Item item = GetItem(groupIndex, itemIndex);
            if (item != null)
            {
                if (!item.ItemRect.curr.Scale.Equals(Constant.SCALE_ORIGINAL))
                {
                    item.ScaleMotion.SetDuration(ScrollableLayout.FocusOutDuration, CurveType.FocusOut);
                    item.ItemRect.sour.Scale = item.ItemRect.curr.Scale;
                    item.ItemRect.dest.Scale = Constant.SCALE_ORIGINAL;
                }
                else
                {
                    item.ScaleMotion.SetDone();
                    item.ItemRect.sour.Scale = item.ItemRect.dest.Scale = Constant.SCALE_ORIGINAL;
                }
                FluxExLogger.InfoP($"[{ID}] prevFocusItem:[{item.GroupIndex}],[{item.ItemIndex}] , OnGoingMorphing: [{(item.OnGoingMorphing ? "True" : "False")}] KeepMorphing: [{(KeepMorphing ? "True" : "False")}]");
                if (item.OnGoingMorphing && !KeepMorphing)
                {
                    UnMorph(item);
                }
            }
        }
        /// <summary>
        /// Applies only while the layout is focused. It animates to FocusScaleFactor over
        /// FocusInDuration, and a morphing item needs a push refresh. With a scroll bar, the total
        /// column count and the focused column are reported.
        /// </summary>
        private void ItemFocusGained(int groupIndex, int itemIndex)
        {
            Item item = GetItem(groupIndex, itemIndex);
            if (item != null && isFocused)
            {
                if (!item.ItemRect.curr.Scale.Equals(FocusScaleFactor))
                {
                    item.ScaleMotion.SetDuration(ScrollableLayout.FocusInDuration, CurveType.FocusIn);
                    item.ItemRect.sour.Scale = item.ItemRect.curr.Scale;
                    item.ItemRect.dest.Scale = FocusScaleFactor;
                }
                else
                {
                    item.ScaleMotion.SetDone();
                    item.ItemRect.sour.Scale = item.ItemRect.dest.Scale = FocusScaleFactor;
                }
                needUpdatePushDestination |= item.OnGoingMorphing;
                if (UseScrollBar)
                {
                    MainEvent ev = new MainEvent(0, MainEvent.EType.FOCUSED_COLUMN_CHANGED);
                    ev.totalColumnCount = GetTotalColumnCount();
                    ev.focusedColumnIndex = GetColumnLinearIndex(groupIndex, itemIndex);
                    SendMainEvent(ev);
                }
            }
        }
        /// <summary>
        /// A real focus move while focused swaps the scale between the two items. Without a move, a
        /// focus entering or leaving the layout only gains or only loses.
        /// </summary>
        protected virtual void ChangeFocus(int prevFocusGroupIndex, int prevFocusItemIndex, int currFocusGroupIndex, int currFocusItemIndex)
        {
            if ((currFocusItemIndex != prevFocusItemIndex || currFocusGroupIndex != prevFocusGroupIndex) && isFocused)
            {
                ItemFocusLost(prevFocusGroupIndex, prevFocusItemIndex);
                ItemFocusGained(currFocusGroupIndex, currFocusItemIndex);
            }
            else if (focusMovedIn)
            {
                ItemFocusGained(currFocusGroupIndex, currFocusItemIndex);
            }
            else if (focusMovedOut)
            {
                ItemFocusLost(prevFocusGroupIndex, prevFocusItemIndex);
            }
        }
        /// <summary>
        /// Animates the scroll over 1000 ms with the normal curve. Subclasses may override the
        /// motion.
        /// </summary>
        protected virtual void UpdateRenderCoreDestination(float currentPos, float destPos)
        {
            renderCore.UpdateDestination(currentPos, destPos, 1000, CurveType.Normal);
        }
        /// <summary>
        /// Skipped when visibility change is off, or when neither position, layout, push
        /// destination nor push motion has changed. Otherwise every item in every group is tested,
        /// and the changes go out in one VISIBILITY_CHANGED event.
        /// </summary>
        private void CheckVisibility(float currentPos)
        {
            if (!UseVisibilityChange ||
                    (currentPos == previousPos && isDirty == false && needUpdatePushDestination == false && pushBackMotionRatio.FlagDone()))
            {
                return;
            }
            foreach (Group group in groupList)
            {
                foreach (Item item in group.Items)
                {
                    bool currVisibility = IsItemVisible(item);
                    if (item.Visibility == currVisibility)
                        continue;
                    if (item.Visibility == false && currVisibility == true)
                    {
                        item.Visibility = true;
                        incomingTargets.Add(item.UID);
                        continue;
                    }
                    if (item.Visibility == true && currVisibility == false)
                    {
                        item.Visibility = false;
                        outgoingTargets.Add(item.UID);
                        continue;
                    }
                }
            }
            if (incomingTargets.Count > 0 || outgoingTargets.Count > 0)
            {
                MainEvent ev = new MainEvent(renderUID, MainEvent.EType.VISIBILITY_CHANGED);
                ev.visibilityChangeItems.incomingUID = incomingTargets.ToArray();
                ev.visibilityChangeItems.outgoingUID = outgoingTargets.ToArray();
                SendMainEvent(ev);
                incomingTargets.Clear();
                outgoingTargets.Clear();
            }
        }

        /// <summary>
        /// Base version: reports no change and a diff of 0, so DoUpdate does nothing unless a
        /// subclass overrides it.
        /// </summary>
        protected virtual bool UpdateItemSize(Item item, int newSizeWidth, int newSizeHeight, out int diff)
        {
            diff = 0;

            return false;
        }

        /// <summary>
        /// With motion, items animate from where they are over PushBackDuration. Without it, a
        /// zero-length motion starts at the destination.
        /// </summary>
        private void ConfigPushBackMotion(bool motionEnabled)
        {
            if (motionEnabled)
            {
                UpdateItemsSourToCurr();
                pushBackMotionRatio.SetDuration(ScrollableLayout.PushBackDuration, CurveType.Normal);
            }
            else
            {
                UpdateItemsSourToDest();
                pushBackMotionRatio.SetDuration(0, CurveType.Normal);
            }
        }

        /// <summary>
        /// Per-frame driver. It applies focus and push changes, picks the scroll destination,
        /// refreshes bindings when the position moved or the layout is dirty, then updates
        /// component properties. It does nothing while the container size is 0.
        /// </summary>
        private void RenderCallback(float currentPos)
        {
            if (ContainerSize == 0)
                return;

            if (FocusedGroupIndex != curFocusGroupIndex || FocusedItemIndex != curFocusItemIndex || focusMovedIn || focusMovedOut)
            {
                ChangeFocus(curFocusGroupIndex, curFocusItemIndex, FocusedGroupIndex, FocusedItemIndex);
                // Push destinations are recomputed when push-back is on and the focused layout
                // shows the focus effect, or when focus moves out, or when a flag requests it.
                if ((PushBackEnabled && ((isFocused && InputDeviceManager.Instance.FocusEffectEnabled) || focusMovedOut)) || needUpdatePushDestination)
                {
                    UpdateItemsPushDestination(curFocusGroupIndex, curFocusItemIndex, FocusedGroupIndex, FocusedItemIndex);
                    ConfigPushBackMotion(motionEnabled);
                }
                needUpdateScrollDestination = true;
                curFocusGroupIndex = FocusedGroupIndex;
                curFocusItemIndex = FocusedItemIndex;
                needUpdate = true;

                focusMovedIn = false;
                focusMovedOut = false;
            }
            else if (needUpdatePushDestination && IsValidItemIndex(FocusedGroupIndex, FocusedItemIndex))
            {
                UpdateItemsPushDestination(-1, -1, FocusedGroupIndex, FocusedItemIndex);
                ConfigPushBackMotion(motionEnabled);
                needUpdateScrollDestination = true;
            }
            if (IsValidItemIndex(FocusedGroupIndex, FocusedItemIndex))
            {
                Group group = groupList[FocusedGroupIndex];
                Item item = group.Items[FocusedItemIndex];
                if (FollowComponentID != 0 && item != null)
                {
                    item.DestCenter(ref focusFollowViewPosition, ref focusedItemPosChanged);
                }
            }

            if (needUpdateScrollDestination)
            {
                float newScrollPosition = GetItemOnScreenScrollDestination(FocusedGroupIndex, FocusedItemIndex, renderCore.scrollPosition.dest);
                // A far destination would animate through many unbound items, so the current
                // position jumps to one container short of it. Example: destination 0, target
                // 5000, container 1080 and buffer 200: 5000 exceeds 1280, so the current position
                // becomes 5000 - 1080 = 3920.
                if (Math.Abs(newScrollPosition - renderCore.scrollPosition.dest) > ContainerSize + BufferSize)
                {
                    int direction = (newScrollPosition > renderCore.scrollPosition.dest) ? -1 : 1;
                    renderCore.scrollPosition.sour = renderCore.scrollPosition.curr = newScrollPosition + ContainerSize * direction;
                    currentPos = renderCore.scrollPosition.curr;
                }
                FluxExLogger.InfoP($"[{ID}] currentPos: {currentPos} renderCore.scrollPosition.dest: {renderCore.scrollPosition.dest} => {newScrollPosition}");
                if (motionEnabled)
                {
                    UpdateRenderCoreDestination(currentPos, newScrollPosition);
                }
                else
                {
                    renderCore.SetCurrent(newScrollPosition);
                    currentPos = renderCore.scrollPosition.curr;
                }
            }

            CheckVisibility(currentPos);

            // Both flags are cleared after the visibility check, because CheckVisibility reads
            // needUpdatePushDestination.
            needUpdatePushDestination = false;
            needUpdateScrollDestination = false;
            if (currentPos != previousPos || isDirty)
            {
                int visibleBoundaryStart, visibleBoundaryEnd;
                GetVisibleBoundary(currentPos, out visibleBoundaryStart, out visibleBoundaryEnd);
                int startGroupIndex;
                int startColumnIndex;
                int endGroupIndex;
                int endColumnIndex;
                GetOnScreenRange(visibleBoundaryStart, visibleBoundaryEnd, out startGroupIndex, out startColumnIndex, out endGroupIndex, out endColumnIndex);

                currentRange.Set(startGroupIndex, startColumnIndex, endGroupIndex, endColumnIndex);

                if (GroupBackgroundEnabled)
                {
                    UpdateGroupBackground(startGroupIndex, endGroupIndex);
                }

                GetItemsInRange(currentRange, ref nextLoadedItems);

                if (UseLocalRecycler)
                {
                    // Items outside the new range are unbound first, so LoadItem only handles what
                    // newly entered.
                    foreach (Item loadedItem in curLoadedItems.OptimizedExcept(nextLoadedItems))
                    {
                        if (loadedItem == null)
                            continue;

                        UnloadItem(loadedItem);
                    }
                }

                // After a scale change, components that stay bound get their new pixel size, and
                // titles on first items get the new title size.
                if (needUpdateComponentSize)
                {
                    foreach (Item item in nextLoadedItems.OptimizedIntersect(curLoadedItems))
                    {
                        if (item == null)
                            continue;

                        MainEvent ev = new MainEvent(renderUID, MainEvent.EType.UPDATE_ITEM_SIZE, item.UID)
                        {
                            width = (int)item.ItemRect.Width,
                            height = (int)item.ItemRect.Height
                        };
                        if (ItemDividerEnabled)
                        {
                            GetItemDividerSize(item, ref sizeVector);
                            ev.dividerWidth = (int)sizeVector.Width;
                            ev.dividerHeight = (int)sizeVector.Height;
                        }
                        SendMainEvent(ev);
                        if (IsFirstItemInGroup(item) && groupList[item.GroupIndex].TitleID != 0)
                        {
                            ev = new MainEvent(renderUID, MainEvent.EType.UPDATE_GROUPNAME_SIZE,
                            item.GroupIndex, -1,
                            GetGroupTitleWidth(item.GroupIndex), TitleHeight
                        );
                            SendMainEvent(ev);
                        }
                    }
                }
                int incomingCount = 0;
                // Newly entered items are bound, and a single LOAD_ITEMS_FINISHED event follows
                // when at least one was loaded.
                foreach (Item item in nextLoadedItems.OptimizedExcept(curLoadedItems))
                {
                    if (item == null)
                       continue;

                    LoadItem(item);
                    incomingCount++;
                }

                if (incomingCount > 0)
                {
                    MainEvent ev = new MainEvent(renderUID, MainEvent.EType.LOAD_ITEMS_FINISHED);
                    SendMainEvent(ev);
                }

                previousPos = currentPos;
                isDirty = false;
            }

            UpdateItemsPos();

            // The edit move is reported only after the push-back motion has settled.
            if (editModeItemMoving && pushBackMotionRatio.FlagDone())
            {
                MainEvent ev = new MainEvent(renderUID, MainEvent.EType.EDIT_MODE_ITEM_MOVED, editModeGroupIndex, editModeFromIndex, editModeToIndex);
                SendMainEvent(ev);
                editModeItemMoving = false;
            }

            needUpdateComponentSize = false;
            motionEnabled = true;
        }

        /// <summary>
        /// Groups in the range that have items get a background bind request while no background is
        /// bound. Groups outside the range or without items are unbound. The ID is stored only when
        /// COMPLETE_BIND_GROUPBACKGROUND arrives.
        /// </summary>
        private void UpdateGroupBackground(int startGroupIndex, int endGroupIndex)
        {
            for (int gi = 0; gi < groupList.Count; gi++)
            {
                if (gi < startGroupIndex || gi > endGroupIndex || groupList[gi].Items.Count == 0)
                {
                    if (groupList[gi].BackgroundID != 0)
                    {
                        MainEvent ev = new MainEvent(renderUID, MainEvent.EType.UNBIND_GROUPBACKGROUND, gi, 0);
                        SendMainEvent(ev);
                        groupList[gi].BackgroundID = 0;
                    }
                }
                else
                {
                    if (groupList[gi].BackgroundID == 0)
                    {
                        MainEvent ev = new MainEvent(renderUID, MainEvent.EType.BIND_GROUPBACKGROUND, gi, 0);
                        SendMainEvent(ev);
                    }
                }
            }
        }
        protected virtual void GetGroupBackgroundCurrentProperty(int groupIndex, ref Vector3 pos, ref Vector3 size) { }
        protected virtual void OnPushBackMotionFinished() { }
        internal virtual void OnContainerWidthChanged() { }
        internal virtual void OnContainerHeightChanged() { }
        /// <summary>
        /// isCollapsed runs parallel to itemIndex. Unknown items are logged and skipped, and then
        /// all groups are relaid out without motion.
        /// </summary>
        private void ProcessCollapseEvent(RenderEvent req)
        {
            FluxLogger.Info($"[RENDER] num of collapsed item : {req.collapse.itemIndex.Length}");
            for (int i = 0; i < req.collapse.itemIndex.Length; i++)
            {
                int itemIndex = req.collapse.itemIndex[i];
                Item item = GetItem(req.collapse.groupIndex, itemIndex);
                if (item == null)
                {
                    FluxLogger.Error($"[RENDER] cannot find matched item");
                    continue;
                }
                item.IsCollapsed = req.collapse.isCollapsed[i];
                FluxLogger.Info($"[RENDER] Item({req.collapse.groupIndex}-{itemIndex}).isCollapsed has been changed to ({Convert.ToInt32(item.IsCollapsed)})");
            }
            RearrangeGroups();
            needUpdatePushDestination = CheckIfUpdatePushDestinationNeeded();
            needUpdateScrollDestination = true;

            isDirty = true;
            needUpdate = true;
        }
    }
}
