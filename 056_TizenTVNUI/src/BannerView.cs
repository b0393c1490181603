using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Binding;
using Tizen.TV.Security;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// The BannerView is a circular scrolling viewer.
    /// </summary>
    /// <since_tizen> 3 </since_tizen>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Obsolete("Please do not use! This will be deprecated! Please use Banner instead!")]
    public partial class BannerView : Control
    {
        /// <summary>
        /// Banner event types.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public enum BannerEventType
        {
            /// <summary>
            /// Focused item is changed in Banner.
            /// param[0]: Former item index
            /// param[1]: Focused/To be focused item index
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            FocusChange,
            /// <summary>
            /// Item is selected.
            /// param[0]: Focused item index
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            ItemSelected,
        }

        /// <summary>
        /// Banner event arguments.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public class BannerEventArgs : EventArgs
        {
            /// <summary>
            /// Banner event type.
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public BannerEventType EventType { get; set; }

            /// <summary>
            /// The parameters related to the event type.
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public int[] param = new int[4];
        }

        /// <summary>
        /// Banner attributes
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public new class Attributes : Control.Attributes
        {
            /// <summary>
            /// Banner's margin.
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public Vector4 Margin;
            /// <summary>
            /// Item spacing.
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public int? ItemSpacing;
            /// <summary>
            /// Auto plays the banner scroll with the time interval. (In millisecond)
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public uint ScrollTimeInterval;
            /// <summary>
            /// Whether banner scrolls in an endless loop.
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public bool? Loop;
            /// <summary>
            /// The animation attributes for scrolling. If you do not set this value, the default value is used.
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public AnimationAttributes ScrollAnimationAttrs;
            /// <summary>
            ///  The scale factor for the focused item.
            /// </summary>
            /// <since_tizen> 6 </since_tizen>
            public float FocusInScaleFactor;
            /// <summary>
            /// The animation attributes for item focus in.
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public AnimationAttributes FocusInScaleAnimationAttrs;
            /// <summary>
            /// The animation attributes for item focus out.
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public AnimationAttributes FocusOutScaleAnimationAttrs;
            /// <summary>
            /// Reminds animation timer interval. (In millisecond)
            /// This is the delay after the banner view gets focus.
            /// Default value is 15000, zero means no reminder.
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public uint RemindTimerInterval;
            /// <summary>
            /// Loop reminds animation timer interval. (In millisecond)
            /// This is the delay between two reminds.
            /// Default value is 5000, zero means no loop reminder.
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public uint LoopRemindTimerInterval;
            /// <summary>
            /// The duration of remind animation breathe out.
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public int RemindBreathOutDuration;
            /// <summary>
            /// The duration of remind animation breathe in.
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public int RemindBreathInDuration;
            /// <summary>
            /// The duration of remind animation interval between two breathes.
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public int RemindIntervalDuration;

            /// <summary>
            /// Constructs a new BannerView.Attributes.
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public Attributes() : base()
            {
                // Remind defaults in milliseconds. One remind animation is two breaths, so with
                // these values it lasts 500 + 668 + 83 + 500 + 668 = 2419 ms.
                RemindTimerInterval = 15000;
                LoopRemindTimerInterval = 5000;
                RemindBreathInDuration = 500;
                RemindBreathOutDuration = 668;
                RemindIntervalDuration = 83;
            }

            /// <summary>
            /// Constructs a new BannerView.Attributes by copying an existing BannerView.Attributes.
            /// </summary>
            /// <param name="attrs"> BannerView.Attributes to copy.</param>
            /// <since_tizen> 3 </since_tizen>
            public Attributes(BannerView.Attributes attrs) : base(attrs)
            {
                // With a null source the parameterless constructor is not run, so every field
                // keeps its type default. Both remind intervals are then 0 (no reminder) rather
                // than 15000 and 5000, and FocusInScaleFactor is 0.
                if (attrs == null) return;

                if (attrs.Margin != null)
                {
                    // The margin is copied into a new Vector4, so changing the clone's margin does
                    // not change the source.
                    Margin = new Vector4(attrs.Margin[0], attrs.Margin[1], attrs.Margin[2], attrs.Margin[3]);
                }
                ItemSpacing = attrs.ItemSpacing;
                ScrollTimeInterval = attrs.ScrollTimeInterval;
                Loop = attrs.Loop;
                FocusInScaleFactor = attrs.FocusInScaleFactor;
                if (attrs.ScrollAnimationAttrs != null)
                {
                    ScrollAnimationAttrs = attrs.ScrollAnimationAttrs.Clone();
                }
                if (attrs.FocusInScaleAnimationAttrs != null)
                {
                    FocusInScaleAnimationAttrs = attrs.FocusInScaleAnimationAttrs.Clone();
                    // A missing curve is filled in only when attributes are copied: Elastic for
                    // focus-in here and Out for focus-out below. The parameterless constructor
                    // leaves both animation attributes null.
                    if (!FocusInScaleAnimationAttrs.CurveType.HasValue)
                    {
                        FocusInScaleAnimationAttrs.CurveType = AnimationCurve.Elastic;
                    }
                }
                if (attrs.FocusOutScaleAnimationAttrs != null)
                {
                    FocusOutScaleAnimationAttrs = attrs.FocusOutScaleAnimationAttrs.Clone();
                    if (!FocusOutScaleAnimationAttrs.CurveType.HasValue)
                    {
                        FocusOutScaleAnimationAttrs.CurveType = AnimationCurve.Out;
                    }
                }
                RemindTimerInterval = attrs.RemindTimerInterval;
                LoopRemindTimerInterval = attrs.LoopRemindTimerInterval;
                RemindBreathOutDuration = attrs.RemindBreathOutDuration;
                RemindBreathInDuration = attrs.RemindBreathInDuration;
                RemindIntervalDuration = attrs.RemindIntervalDuration;
            }

            /// <summary>
            /// Clones itself.
            /// </summary>
            /// <returns>Returns a clone of BannerView.Attributes.</returns>
            /// <since_tizen> 3 </since_tizen>
            public override Control.Attributes Clone()
            {
                return new BannerView.Attributes(this);
            }
        }

        /// <summary>
        /// Constructor.
        /// <param name="attrs">Style of BannerView</param>
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public BannerView(BannerView.Attributes attrs = null) : base(attrs, "BannerView")
        {
            Initialize();
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="style">Style of BannerView</param>
        /// <since_tizen> 3 </since_tizen>
        public BannerView(string style) : base(style, "BannerView")
        {
            Initialize();
        }

        /// <summary>
        /// The item index which current focus on.
        /// The index is changed when focus changed. Otherwise, use <see cref="SetFocus"/> to set Focus and Index
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public int FocusItemIndex
        {
            get
            {
                return focusedItemIndex;
            }
            set
            {
                TNLog.I($"[{Name}] Set focus from {focusedItemIndex} to {value}");
                // Out-of-range values are ignored, so setting this on an empty banner has no
                // effect.
                if (!IsValidItemIndex(value)) return;

                // While focused, SetFocus re-centres the item, rescales it and raises FocusChange.
                // While not focused, only the index is stored, and layout and events wait until
                // focus is gained.
                if (IsFocused)
                {
                    SetFocus(value);
                }
                else
                {
                    focusedItemIndex = value;
                }
            }
        }

        /// <summary>
        /// Selects current focused item.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public void Select()
        {
            TNLog.I($"[{Name}] itemIndex: {focusedItemIndex}");
            if (!IsFocused)
            {
                TNLog.W("The BannerView is not current focused view.");
                return;
            }
            if (!IsValidItemIndex(focusedItemIndex))
            {
                TNLog.W("Current focused index is invalid!");
                return;
            }
            // A second select while the press animation is still running is ignored, so the event
            // fires at most once per 581 ms animation.
            if (selectedAni != null && selectedAni.State == AnimationPlayer.States.Playing)
            {
                TNLog.W("Already selected");
                return;
            }

            BannerItem focusItem = itemList.ElementAt(focusedItemIndex);
            if (focusItem.itemView != null)
            {
                // Any running focus-in scale is cancelled and the scale snapped to the focused
                // size, so the press animation always starts from the same scale.
                focusItem.StopScaleAni();
                AudioFeedback.Instance.Play(AudioFeedback.Pattern.Select);
                // FocusInScaleFactor has no default in either constructor, so it must be set for
                // the card to keep a visible size.
                float factor = 1.0f;
                BannerView.Attributes attrs = this.attrs as BannerView.Attributes;
                if (attrs != null)
                {
                    factor = attrs.FocusInScaleFactor;
                }
                focusItem.itemView.Scale = new Vector3(factor, factor, 1.0f);

                if (selectedAni == null)
                {
                    selectedAni = new AnimationPlayer(581, AnimatorType.NUIAnimator);
                    selectedAni.DefaultAnimationCurve = AnimationCurve.Basic;
                }
                // The timeline is 581 ms. In the first 167 ms the card dims to 0.8 opacity and
                // shrinks to 93% of the focused scale, then both return by 581 ms. With a factor
                // of 1.1 the low point is about 1.023.
                selectedAni.Clear();
                selectedAni.AnimateTo(focusItem.itemView, "Opacity", 0.8f, 0, 167);
                selectedAni.AnimateTo(focusItem.itemView, "Scale", new Vector3(factor*0.93f, factor*0.93f, 1.0f), 0, 167);
                selectedAni.AnimateTo(focusItem.itemView, "Opacity", 1f, 167, 581);
                selectedAni.AnimateTo(focusItem.itemView, "Scale", new Vector3(factor, factor, 1.0f), 167, 581);
                selectedAni.Play();

                // The event is raised after the animation has started, so handlers see it already
                // playing.
                BannerView.BannerEventArgs e = new BannerView.BannerEventArgs();
                e.EventType = BannerView.BannerEventType.ItemSelected;
                e.param[0] = focusedItemIndex;

                bannerEventHandlers?.Invoke(this, e);
            }
        }

        /// <summary>
        /// The number of items.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public int NumOfItem
        {
            get { return itemList.Count; }
        }

        /// <summary>
        /// Updates the view at the index with the same item.
        /// </summary>
        /// <param name="itemIndex">The item index of the view that will be updated.</param>
        /// <since_tizen> 3 </since_tizen>
        public void UpdateItem(int itemIndex)
        {
            TNLog.I($"Update {itemIndex}");
            if (!IsValidItemIndex(itemIndex))
            {
                TNLog.W($"Index {itemIndex} out of range, item count: {itemList.Count}");
                return;
            }

            BannerItem item = itemList[itemIndex];
            // Items whose view is not loaded yet are skipped. The bridge only refreshes an
            // existing view.
            if (item.itemView != null)
            {
                bridge.UpdateItem(itemIndex, item.itemView);
            }
        }

        /// <summary>
        /// Banner event will be triggered if focused item changed or focused item is selected.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public event EventHandler<BannerView.BannerEventArgs> BannerEvent
        {
            add
            {
                bannerEventHandlers += value;
            }
            remove
            {
                bannerEventHandlers -= value;
            }
        }

        /// <summary>
        /// Sets bridge
        /// </summary>
        /// <param name="bridge">Banner bridge.</param>
        /// <since_tizen> 3 </since_tizen>
        public void SetBridge(BannerBridge bridge)
        {
            if (bridge == null) return;

            if (this.bridge != null)
            {
                this.bridge.DataChangeEvent -= OnDataChange;
                foreach (BannerItem oldItem in itemList)
                {
                    UnloadItem(oldItem);
                }
            }

            this.bridge = bridge;
            itemList.Clear();

            int itemCount = bridge.GetCount();
            BannerItem item = null;

            TNLog.I($"[{Name}] BannerItem Count: {itemCount}");
            // Every item starts at Y 0 with the bridge's normal size. X is assigned later by
            // ResetItemsPosX.
            for (int i = 0; i < itemCount; ++i)
            {
                item = new BannerItem();
                itemList.Add(item);
                item.index = i;
                item.rect.Y = 0;

                Size normalSize = bridge.GetNormalSize(i);
                item.rect.Width = normalSize.Width;
                item.rect.Height = normalSize.Height;
            }

            // Layout needs margin and spacing from attrs. If they are not set yet, OnUpdate lays
            // out and loads when they arrive, so either call order gives the same result.
            if (attrs != null)
            {
                ResetItemsPosX(this.focusedItemIndex, null, true);
                Load();
            }
            bridge.DataChangeEvent += OnDataChange;
        }

        /// <summary>
        /// Gets Banner bridge
        /// Developer can call functions of bridge to update items etc.
        /// like NotifyItemUpdated/NotifyItemInserted etc.
        /// </summary>
        /// <returns>Banner bridge</returns>
        /// <since_tizen> 3 </since_tizen>
        public BannerBridge GetBridge()
        {
            return this.bridge;
        }

        /// <summary>
        /// Moves focus to next/previous item, or loops for next/previous
        /// cycle depends on banner's loop property.
        /// <param name="direction">Direction of the new focus, could be LEFT and RIGHT.</param>
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public void MoveFocus(Direction direction)
        {
            // With zero or one item there is nowhere to move, and no event is raised.
            if (NumOfItem <= 1) return;

            // In right-to-left layouts items run from right to left, so the key direction is
            // swapped. Left on screen then means the next index.
            if (SystemProperty.Instance.UIDirection == UIDirection.RTL)
            {
                if (direction == Direction.Left)
                {
                    direction = Direction.Right;
                }
                else if (direction == Direction.Right)
                {
                    direction = Direction.Left;
                }
            }

            if (Direction.Left == direction)
            {
                // Steps start from toFocusItemIndex, the last requested target, so key presses
                // made during a running scroll build on that target.
                if (IsValidItemIndex(toFocusItemIndex - 1))
                {
                    SetFocus(toFocusItemIndex - 1, direction);
                }
                else
                {
                    // Without loop, focus stops at the first and last item.
                    if (flagLoop)
                    {
                        SetFocus(itemList.Count - 1, direction);
                    }
                }
            }
            else if (Direction.Right == direction)
            {
                if (IsValidItemIndex(toFocusItemIndex + 1))
                {
                    SetFocus(toFocusItemIndex + 1, direction);
                }
                else
                {
                    if (flagLoop)
                    {
                        SetFocus(0, direction);
                    }
                }
            }
        }


        /// <summary>
        /// Indicates whether or not to auto scroll.
        /// If you set True, banner will run its auto scrol timer.
        /// Otherwise, banner will not run its auto scrol timer.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public bool EnableAutoScroll
        {
            get
            {
                return flagAutoScroll;
            }
            set
            {
                flagAutoScroll = value;
                TNLog.I($"[{Name}] value: {value}");
                // The timer exists only when ScrollTimeInterval is non-zero. Setting this before
                // attrs only stores the flag, and Load starts the timer later.
                if (scrollTimer != null)
                {
                    if (value)
                    {
                        scrollTimer.Start();
                    }
                    else
                    {
                        scrollTimer.Stop();
                    }
                }
            }
        }

        /// <summary>
        /// When focus is gained, It will call SetFocus with 0 value.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public override void OnFocusGained()
        {
            TNLog.I($">>>>>>>>> [{Name}] focusItemIndex: {focusedItemIndex}");
            // A negative index is treated as 0. No direction is passed, so focus jumps without a
            // scroll animation and the row is re-centred on the item.
            int itemIndex = focusedItemIndex < 0 ? 0 : focusedItemIndex;
            SetFocus(itemIndex);
        }

        /// <summary>
        /// When focus is lost, It will stop several animation and timer.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public override void OnFocusLost()
        {
            TNLog.I("[" + Name + "] <<<<<<<<<");
            // The scroll timer is not stopped here, so auto scroll keeps moving the banner while
            // it is unfocused.
            if (remindTimer != null)
            {
                remindTimer.Stop();
            }
            if (loopRemindTimer != null)
            {
                loopRemindTimer.Stop();
            }
            if (remindAni != null && remindAni.State == AnimationPlayer.States.Playing)
            {
                remindAni.Stop(AnimationPlayer.EndActions.Cancel);
            }
            if (selectedAni != null && selectedAni.State == AnimationPlayer.States.Playing)
            {
                selectedAni.Stop(AnimationPlayer.EndActions.Cancel);
            }
            if (IsValidItemIndex(this.focusedItemIndex))
            {
                BannerView.Attributes attrs = this.attrs as BannerView.Attributes;
                BannerItem item = itemList[this.focusedItemIndex];
                // When attrs or the focus-out animation are missing, ScaleItem does nothing and
                // the item keeps its enlarged scale.
                item.ScaleItem(new Vector3(1.0f, 1.0f, 1.0f), attrs != null ? attrs.FocusOutScaleAnimationAttrs : null);
                bridge.FocusChange(this.focusedItemIndex, item.itemView, false);
            }
        }

        /// <summary>
        /// Clean up Banner and itsâ€™ related memory like bridge and items.
        /// </summary>
        /// <param name="type">Dispose type. It can be either <see cref="DisposeTypes.Explicit"/>(call by user) or <see cref="DisposeTypes.Implicit"/>(call by finalizer).</param>
        /// <since_tizen> 3 </since_tizen>
        protected override void Dispose(DisposeTypes type)
        {
            if (disposed) return;

            // Managed cleanup only happens on explicit dispose. Each handler is detached before
            // its timer or animation is stopped, so a last tick or Finished event cannot call back
            // into the view being torn down.
            if (type == DisposeTypes.Explicit)
            {
                if (bridge != null)
                {
                    bridge.DataChangeEvent -= OnDataChange;
                }
                this.UIDirectionChangedEvent -= OnUIDirectionChagned;

                if (loopRemindTimer != null)
                {
                    loopRemindTimer.Tick -= OnLoopReminderTimer;
                    loopRemindTimer.Stop();
                    loopRemindTimer.Dispose();
                    loopRemindTimer = null;
                }
                if (remindTimer != null)
                {
                    remindTimer.Tick -= OnReminderTimer;
                    remindTimer.Stop();
                    remindTimer.Dispose();
                    remindTimer = null;
                }
                if (remindAni != null)
                {
                    remindAni.Finished -= OnRemindAniFinished;
                    remindAni.Stop(AnimationPlayer.EndActions.Cancel);
                    remindAni.Dispose();
                    remindAni = null;
                }
                if (scrollTimer != null)
                {
                    scrollTimer.Tick -= OnScrollTimerTick;
                    scrollTimer.Stop();
                    scrollTimer.Dispose();
                    scrollTimer = null;
                }
                if (itemGroupScrollAni != null)
                {
                    itemGroupScrollAni.Finished -= OnFocusMoveAniFinished;
                    itemGroupScrollAni.Stop(AnimationPlayer.EndActions.Cancel);
                    itemGroupScrollAni.Dispose();
                    itemGroupScrollAni = null;
                }

                // Items are unloaded before itemGroup is removed and nulled, because UnloadItem
                // removes each view from itemGroup and then passes it to the bridge.
                foreach (BannerItem item in itemList)
                {
                    UnloadItem(item);
                }

                if (itemGroup != null)
                {
                    this.Remove(itemGroup);
                    itemGroup.Dispose();
                    itemGroup = null;
                }
            }
            base.Dispose(type);
        }

        /// <summary>
        /// Updates Banner with new attributes.
        /// </summary>
        /// <param name="attrs">Banner's attributes.</param>
        /// <since_tizen> 3 </since_tizen>
        protected override void OnUpdate(Control.Attributes attrs)
        {
            TNLog.D($"[{Name}] Width: {SizeWidth} Height: {SizeHeight}");

            // Only the first attributes are applied. Later updates find this.attrs already set and
            // change nothing.
            if (this.attrs == null)
            {
                this.attrs = attrs;
                BannerView.Attributes bannerAttrs = attrs as BannerView.Attributes;
                if (bannerAttrs != null)
                {
                    if (bannerAttrs.Margin != null)
                    {
                        margin = bannerAttrs.Margin;
                        // Margin is read as left, top, right, bottom. A 1920 x 400 banner with
                        // margin (40, 20, 40, 20) gives an item group at (40, 20) of size 1840 x
                        // 360. The size is taken at this moment, so the banner needs its final
                        // size first.
                        itemGroupRect = new Rect(margin[0], margin[1], SizeWidth - margin[0] - margin[2], SizeHeight - margin[1] - margin[3]);
                        itemGroup.PositionX = itemGroupRect.X;
                        itemGroup.PositionY = itemGroupRect.Y;
                        itemGroup.SizeWidth = itemGroupRect.Width;
                        itemGroup.SizeHeight = itemGroupRect.Height;
                    }
                    TNLog.D($"...margin:{margin[0]}, {margin[1]}, {margin[2]}, {margin[3]}");

                    if (bannerAttrs.ItemSpacing != null)
                    {
                        spacing = bannerAttrs.ItemSpacing.Value;
                    }

                    // The timer is created at most once, and an interval of 0 means no auto scroll
                    // timer at all.
                    if (scrollTimer == null && bannerAttrs.ScrollTimeInterval != 0)
                    {
                        scrollTimer = new Tizen.NUI.Timer(bannerAttrs.ScrollTimeInterval);
                        scrollTimer.Tick += OnScrollTimerTick;
                    }

                    if (bannerAttrs.ScrollAnimationAttrs != null)
                    {
                        itemGroupScrollDuration = bannerAttrs.ScrollAnimationAttrs.Duration;
                    }

                    // When Loop is not set, wrap-around stays on.
                    if (bannerAttrs.Loop.HasValue)
                    {
                        flagLoop = bannerAttrs.Loop.Value;
                    }

                    // This mirrors SetBridge: if the bridge arrived first, layout and loading
                    // happen now.
                    if (bridge != null)
                    {
                        ResetItemsPosX(this.focusedItemIndex, null, true);
                        Load();
                    }
                }
            }
        }
    }
}
