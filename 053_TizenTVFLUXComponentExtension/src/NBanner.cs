/*
 * Shows a horizontally scrolling banner of images, with key, touchpad and timed auto-advance
 * navigation. NBannerBridge adapts a caller's list of BannerItemData into one group of BannerItem
 * views, giving each item the image URL from its data on bind. NBannerBase moves focus between
 * those items, keeps the pagination step in line with the focused item, and runs a repeating timer
 * that advances the banner only while it lacks focus and its layout loops. NBasicBanner supplies
 * the BannerScrollableLayout alias that the base needs, and handles the preset's ad text and the
 * clip area. BannerScrollableView must be assigned before EnableLoop is set.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using Tizen.Applications;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.FLUX.Component.Extension;


namespace Tizen.TV.FLUX.Component.Extension
{
    public class BannerItemData
    {
        public BannerItemData(int groupIndex, int itemIndex)
        {
            // Each index is zero-padded to at least two digits, so (3, 7) gives "03-07" and 123
            // stays "123".
            this.TextString = string.Format("{0:D2}-{1:D2}", groupIndex, itemIndex);
        }


        public string TextString { get; set; }

        /// <summary>
        /// The constructor does not set this, so it is null until assigned; OnBindItemView copies
        /// it into the item's image.
        /// </summary>
        public string ResourceURL { get; set; }


    }

    /// <summary>
    /// A banner tile holding one pressable ImageBox inside an absolute layout whose
    /// EnablePropagateState is set.
    /// </summary>
    internal class BannerItem : Component
    {
        private ImageBox mainImage = null;

        private Layout bannerLayout = null;


        public BannerItem()
        {
            Initialize();
        }


        /// <summary>
        /// Reads and writes the inner image directly; the bridge sets it on bind and clears it to
        /// null on unbind.
        /// </summary>
        public string ResourceUrl
        {
            get => mainImage.ResourceUrl;
            set => mainImage.ResourceUrl = value;
        }

        /// <summary>
        /// The item's unit size (219 by 69 from the bridge) is copied into the inner layout before
        /// it lays out, so the image area follows the tile size.
        /// </summary>
        public override void UpdateLayout()
        {
            bannerLayout.UnitSize = UnitSize;
            bannerLayout.UpdateLayout();
        }

        /// <summary>
        /// Only explicit disposal tears down the child views; the disposed check makes repeated
        /// calls return early.
        /// </summary>
        protected override void Dispose(DisposeTypes type)
        {
            if (disposed)
            {
                return;
            }

            if (type == DisposeTypes.Explicit)
            {
                DestroyUtility.DestroyView(ref mainImage);
                DestroyUtility.DestroyView(ref bannerLayout);
            }

            base.Dispose(type);
        }

        /// <summary>
        /// The layout is attached to this component before the image is added to the layout.
        /// </summary>
        private void Initialize()
        {
            bannerLayout = new Layout(LayoutTypes.Absolute)
            {
                EnablePropagateState = true
            };
            this.Add(bannerLayout);

            mainImage = new ImageBox()
            {
                PressedStateEnabled = true
            };
            bannerLayout.Add(mainImage);
        }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public class NBannerBase : ScrollableBase
    {
        /// <summary>
        /// Typed alias of scrollableView; it stays null until a subclass constructor assigns it, as
        /// NBasicBanner does.
        /// </summary>
        internal BannerScrollableLayout BannerScrollableView;

        /// <summary>
        /// Created lazily by SetAutoScrollTimer the first time auto-scroll is enabled.
        /// </summary>
        private Timer autoScrollTimer = null;
        private bool enableLoop = false;
        private bool enableAutoScroll = true;
        /// <summary>
        /// Tick period in milliseconds, so the banner advances every three seconds.
        /// </summary>
        private readonly uint autoScrollTimerInterval = 3000;
        /// <summary>
        /// Despite its name, this accumulates the horizontal displacement of the current pan; its
        /// sign picks the direction.
        /// </summary>
        private float pangestureStartX = 0;

        public NBannerBase(string preset) : base(preset)
        {
            // Removed again on explicit disposal.
            this.ListEvent += OnNBannerListEvent;

        }

        /// <summary>
        /// Number of items that NBanner can have.
        /// </summary>
        public int ItemCount => ownBridge == null ? 0 : ownBridge.GetItemCount(0);

        /// <summary>
        /// The layout flag can later be forced off by NBasicBanner.InitializeItems for two or fewer
        /// items, while this getter still returns true.
        /// </summary>
        public bool EnableLoop
        {
            get => enableLoop;
            set
            {
                enableLoop = value;
                BannerScrollableView.IsLooping = value;
            }
        }

        /// <summary>
        /// Left moves back and Right moves forward in LTR; RTL swaps them. At either end without
        /// looping, it returns false so the key is not consumed. Going back from item 0 wraps to
        /// the previous group modulo the group count. With the bridge's single group of 5 items,
        /// focus (0,0) becomes group (0-1+1)%1 = 0, item 4. Going forward from (0,4), item 5
        /// reaches the count, so focus becomes (0,0). Key-up events and other keys go to the base.
        /// </summary>
        public override bool OnKey(Key key)
        {
            if (key.State == Key.StateType.Down)
            {
                if ((key.KeyPressedName == "Left" && UIDirection == Tizen.TV.FLUX.UIDirection.LTR)
                    || (key.KeyPressedName == "Right" && UIDirection == Tizen.TV.FLUX.UIDirection.RTL))
                {
                    if (IsFirst(scrollableView.FocusedGroupIndex, scrollableView.FocusedItemIndex) &&
                        !BannerScrollableView.IsLooping)
                    {
                        return false;
                    }

                    int groupIndex = scrollableView.FocusedGroupIndex;
                    int itemIndex = scrollableView.FocusedItemIndex - 1;

                    if (itemIndex < 0)
                    {
                        groupIndex = (groupIndex - 1 + ownBridge.GetGroupCount()) % ownBridge.GetGroupCount();
                        itemIndex = ownBridge.GetItemCount(groupIndex) - 1;
                    }

                    UpdateFocus(groupIndex, itemIndex);
                    return true;
                }
                else if ((key.KeyPressedName == "Right" && UIDirection == Tizen.TV.FLUX.UIDirection.LTR)
                    || (key.KeyPressedName == "Left" && UIDirection == Tizen.TV.FLUX.UIDirection.RTL))
                {
                    if (IsLast(scrollableView.FocusedGroupIndex, scrollableView.FocusedItemIndex) &&
                        !BannerScrollableView.IsLooping)
                    {
                        return false;
                    }

                    int groupIndex = scrollableView.FocusedGroupIndex;
                    int itemIndex = scrollableView.FocusedItemIndex + 1;

                    if (itemIndex >= ownBridge.GetItemCount(groupIndex))
                    {
                        groupIndex = (groupIndex + 1) % ownBridge.GetGroupCount();
                        itemIndex = 0;
                    }

                    UpdateFocus(groupIndex, itemIndex);
                    return true;
                }
            }
            return base.OnKey(key);

        }

        protected override void Dispose(DisposeTypes type)
        {
            if (disposed)
            {
                return;
            }

            if (type == DisposeTypes.Explicit)
            {
                if (autoScrollTimer != null)
                {
                    // The handler is removed before the timer is destroyed, so no tick can reach a
                    // disposed banner.
                    autoScrollTimer.Tick -= OnAutoScrollTimerTick;
                    DestroyUtility.DestroyTimer(ref autoScrollTimer);
                }

                this.ListEvent -= OnNBannerListEvent;
            }
            base.Dispose(type);
        }

        /// <summary>
        /// When items exist, the layout's index range is set to 0 through ItemCount-1. The
        /// pagination total is set even when the count is 0.
        /// </summary>
        internal override void InitializeItems()
        {
            base.InitializeItems();

            if (BannerScrollableView != null && ItemCount > 0)
            {
                BannerScrollableView.FirstIndex = 0;
                BannerScrollableView.LastIndex = ItemCount - 1;
            }
            listPresetBase.Pagination.TotalStep = ItemCount;

        }

        /// <summary>
        /// The timer tick and NBasicBanner cast scrollableView to BannerScrollableLayout, so this
        /// factory must return that type.
        /// </summary>
        internal override ScrollableLayout CreateScrollableLayout()
        {
            return new BannerScrollableLayout();
        }

        /// <summary>
        /// Only touchpad pans are handled. A pan stops auto-scroll and sums the X displacement.
        /// When it finishes, a negative sum moves to the next item and a positive sum to the
        /// previous one; a zero sum does nothing. With looping and 4 items, next from 3 is (3+1)%4
        /// = 0, and previous from 0 is (0-1+4)%4 = 3. Without looping, the index stays put at the
        /// ends. Focus is taken first if the banner lacks it, and the group is unchanged.
        /// </summary>
        internal override void OnPanGestureDetected(object source, PanGestureDetector.DetectedEventArgs e)
        {
            if (InputDeviceManager.Instance.CurrentDevice != Tizen.TV.Application.Window.CursorMgrUtilExtension.DevClass.Touchpad)
            {
                return;
            }

            if (e.PanGesture.State == Gesture.StateType.Started)
            {
                // Auto-scroll is not re-enabled when the pan ends; only OnFocusLost turns it back
                // on.
                enableAutoScroll = false;
                SetAutoScrollTimer();

                pangestureStartX = 0;
            }
            else if (e.PanGesture.State == Gesture.StateType.Continuing)
            {
                pangestureStartX += e.PanGesture.ScreenDisplacement.X;
            }
            else if (e.PanGesture.State == Gesture.StateType.Finished)
            {
                pangestureStartX += e.PanGesture.ScreenDisplacement.X;
                if (pangestureStartX < 0)
                {
                    int next = scrollableView.FocusedItemIndex;
                    if (BannerScrollableView.IsLooping)
                    {
                        next = (scrollableView.FocusedItemIndex + 1) % ItemCount;
                    }
                    else if (scrollableView.FocusedItemIndex < ItemCount - 1)
                    {
                        next = scrollableView.FocusedItemIndex + 1;
                    }

                    if (!this.HasFocus())
                    {
                        FocusManager.Instance.SetCurrentFocusView(this);
                    }
                    UpdateFocus(scrollableView.FocusedGroupIndex, next);
                }
                else if (pangestureStartX > 0)
                {
                    int prev = scrollableView.FocusedItemIndex;
                    if (BannerScrollableView.IsLooping)
                    {
                        prev = (scrollableView.FocusedItemIndex - 1 + ItemCount) % ItemCount;
                    }
                    else if (scrollableView.FocusedItemIndex > 0)
                    {
                        prev = scrollableView.FocusedItemIndex - 1;
                    }

                    if (!this.HasFocus())
                    {
                        FocusManager.Instance.SetCurrentFocusView(this);
                    }
                    UpdateFocus(scrollableView.FocusedGroupIndex, prev);
                }
            }
        }

        internal override string GetNextKeyName()
        {
            return "Right";
        }

        /// <summary>
        /// Leaving the banner restarts the auto-advance timer.
        /// </summary>
        public override void OnFocusLost()
        {
            base.OnFocusLost();

            enableAutoScroll = true;
            SetAutoScrollTimer();



        }

        public override void OnFocusGained()
        {
            // The timer is stopped before the base focus handling runs.
            enableAutoScroll = false;
            SetAutoScrollTimer();


            base.OnFocusGained();



        }

        /// <summary>
        /// The Tick handler is attached only when the timer is created, so repeated enabling never
        /// subscribes twice. Disabling before any enable leaves the timer null and does nothing.
        /// </summary>
        internal void SetAutoScrollTimer()
        {
            if (enableAutoScroll)
            {
                if (autoScrollTimer == null)
                {
                    autoScrollTimer = new Timer(autoScrollTimerInterval);
                    autoScrollTimer.Tick += OnAutoScrollTimerTick;
                }
                autoScrollTimer?.Start();
            }
            else
            {
                autoScrollTimer?.Stop();
            }
        }

        /// <summary>
        /// The banner advances only while auto-scroll is enabled, the layout loops and there are at
        /// least two items; with 3 items, focus 2 becomes 0. It passes 1500 to UpdateRendering.
        /// Returning true keeps the timer repeating. Returning false stops it until
        /// SetAutoScrollTimer starts it again.
        /// </summary>
        private bool OnAutoScrollTimerTick(object source, EventArgs e)
        {
            if (enableAutoScroll && (scrollableView as BannerScrollableLayout)?.IsLooping == true && ItemCount >= 2)
            {
                // Start scrolling animation
                scrollableView.FocusedItemIndex = (scrollableView.FocusedItemIndex + 1) % (ItemCount);
                listPresetBase.Pagination.CurrentStep = scrollableView.FocusedItemIndex;
                UpdateRendering(1500);
                return true;
            }
            else
            {
                return false;
            }
        }

        private void OnNBannerListEvent(object sender, NList.ListEventArgs e)
        {
            if (e.EventType == NList.ListEventType.ItemFocusGained)
            {
                // The pagination step is taken from the event's second parameter.
                listPresetBase.Pagination.CurrentStep = e.param[1];
            }
        }


    }

    /// <summary>
    /// Single-group adapter over the list passed in, which it stores by reference, so the edits
    /// made here change the caller's list. Every group index argument is effectively treated as
    /// group 0.
    /// </summary>
    public class NBannerBridge : NListBridge
    {
        protected List<BannerItemData> mDatas;

        public NBannerBridge(List<BannerItemData> datas)
        {
            ListInfo.PushBackEnabled = true;
            mDatas = datas;
        }

        /// <summary>
        /// This also empties the caller's list. Afterwards, GetGroupCount reports 0.
        /// </summary>
        public void Clear()
        {
            //when the data changed(add/remove), do not use this funtion.
            ClearData(false);
            mDatas = null;
        }

        /// <summary>
        /// The view type is ignored, and tiles are not focusable, so focus stays on the banner,
        /// which tracks the focused index itself.
        /// </summary>
        public override Component OnCreateItemView(string viewType)
        {
            BannerItem tile = new BannerItem()
            {
                Focusable = false
            };
            return tile;
        }

        /// <summary>
        /// Only the item index is checked, against group 0; an invalid index returns before any
        /// handler is attached. A valid bind names the view, for example "Item03-07", and gives it
        /// the fixed 219 by 69 unit size that ExpectedItemUnitSize reports. It then lays the view
        /// out and raises SizeChanged with it. The focus handlers added on each bind are removed in
        /// OnUnBindItemView, which keeps one subscription per bound view.
        /// </summary>
        public override void OnBindItemView(Component itemView, int groupIndex, int itemIndex)
        {
            if (!IsValidItemIndex(0, itemIndex))
            {
                return;
            }
            BannerItemData data = mDatas[itemIndex];

            if (itemView is BannerItem banniner)
            {
                banniner.Name = "Item" + data.TextString;
                banniner.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Reserved;
                banniner.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
                banniner.ResourceUrl = data.ResourceURL;

            }

            itemView.UnitSizeWidth = 219;
            itemView.UnitSizeHeight = 69;
            itemView.UpdateLayout();
            SizeChanged?.Invoke(itemView);

            itemView.FocusGained += ItemView_FocusGained;
            itemView.FocusLost += ItemView_FocusLost;

        }

        private void ItemView_FocusLost(object sender, EventArgs e)
        {
        }

        private void ItemView_FocusGained(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The image URL is cleared so a recycled view does not keep showing the previous image.
        /// Removing a handler that was never added has no effect in C#.
        /// </summary>
        public override void OnUnBindItemView(string itemViewType, Component itemView)
        {
            if (itemView is BannerItem banniner)
            {
                banniner.ResourceUrl = null;
            }
            itemView.FocusGained -= ItemView_FocusGained;
            itemView.FocusLost -= ItemView_FocusLost;

        }

        public override void OnDestroyItemView(Component tile)
        {
            if (tile != null)
            {
                tile.Dispose();
            }

        }

        /// <summary>
        /// One group whenever a list is present, and none once Clear has dropped it.
        /// </summary>
        public override int GetGroupCount()
        {
            if (mDatas == null)
                return 0;
            else
                return 1; // all group is same
        }

        /// <summary>
        /// The group index is ignored; the count always comes from the one list.
        /// </summary>
        public override int GetItemCount(int groupIndex)
        {
            return mDatas.Count;
        }

        protected bool IsValidGroupIndex(int groupIndex)
        {
            if (groupIndex >= 0 && groupIndex < GetGroupCount())
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Valid means 0 &lt;= itemIndex &lt; item count, whatever group is passed.
        /// </summary>
        protected bool IsValidItemIndex(int groupIndex, int itemIndex)
        {
            if (itemIndex >= 0 && itemIndex < GetItemCount(groupIndex))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns null for an out-of-range index instead of throwing.
        /// </summary>
        internal BannerItemData GetData(int itemIndex)
        {
            if (!IsValidItemIndex(0, itemIndex))
            {
                return null;
            }

            return mDatas[itemIndex];
        }

        /// <summary>
        /// Replaces one entry in place and reports one changed item at that index.
        /// </summary>
        internal void UpdateData(int itemIndex, BannerItemData newData)
        {
            if (!IsValidItemIndex(0, itemIndex))
            {
                return;
            }

            mDatas[itemIndex] = newData;
            NotifyDataChanged(0, itemIndex, 1);
        }

        /// <summary>
        /// Appends to the end, passing group 0 and a count of 1 to NotifyDataAdded.
        /// </summary>
        internal void AddData(BannerItemData data)
        {
            mDatas.Add(data);
            NotifyDataAdded(0, 1);
        }

        internal void AddData(List<BannerItemData> datas)
        {
            mDatas.AddRange(datas);
            NotifyDataAdded(0, datas.Count);
        }

        /// <summary>
        /// The index must name an existing item, so inserting at Count is rejected; use AddData to
        /// append. With 3 items, index 3 returns with no change.
        /// </summary>
        internal void InsertData(int itemIndex, BannerItemData data)
        {
            if (!IsValidItemIndex(0, itemIndex))
            {
                return;
            }

            mDatas.Insert(itemIndex, data);
            NotifyDataInserted(0, itemIndex, 1);
        }

        /// <summary>
        /// Incrementing insertIndex keeps the given order: inserting [a,b] at 1 into [x,y,z] yields
        /// [x,a,b,y,z]. One notification covers the whole batch.
        /// </summary>
        internal void InsertDatas(int itemIndex, IList<BannerItemData> datas)
        {
            if (!IsValidItemIndex(0, itemIndex))
            {
                return;
            }

            int insertIndex = itemIndex;
            foreach (BannerItemData item in datas)
            {
                mDatas.Insert(insertIndex++, item);
            }
            NotifyDataInserted(0, itemIndex, datas.Count);
        }

        /// <summary>
        /// The whole range must fit. With 5 items, removing 2 from index 3 is allowed (3+2 = 5),
        /// while removing 3 is rejected.
        /// </summary>
        internal void RemoveData(int fromIndex, int removeNum)
        {
            if (!IsValidItemIndex(0, fromIndex) || fromIndex + removeNum > GetItemCount(0))
            {
                return;
            }

            mDatas.RemoveRange(fromIndex, removeNum);
            NotifyDataRemoved(0, fromIndex, removeNum);
        }

        /// <summary>
        /// A different list causes the old one to be emptied without notice before it is replaced.
        /// Passing the same list keeps its contents. Either way, exactly one reset is reported.
        /// </summary>
        internal void ResetData(List<BannerItemData> datas)
        {
            if (!ReferenceEquals(mDatas, datas))
            {
                ClearData(false);
            }
            mDatas = datas;
            NotifyDataReset();
        }

        internal void ClearData()
        {
            ClearData(true);
        }

        /// <summary>
        /// A null list is left alone and nothing is reported.
        /// </summary>
        private void ClearData(bool notify)
        {
            if (mDatas == null)
            {
                return;
            }

            mDatas.Clear();
            if (notify)
            {
                NotifyDataReset();
            }
        }

        /// <summary>
        /// Every item has the same 219 by 69 unit size; GetExpectedWidth returns that width in
        /// pixels.
        /// </summary>
        public override UnitSize ExpectedItemUnitSize(int groupIndex, int itemIndex)
        {
            return new UnitSize(219, 69);
        }

        public override int GetExpectedWidth(int groupIndex, int itemIndex)
        {
            return DisplayMetrics.Instance.UnitToPixel(219);
        }
    }

    /// <summary>
    /// Banner built from the PNBasicBanner01 preset, which adds an ad text label to NBannerBase.
    /// </summary>
    public class NBasicBanner : NBannerBase
    {
        private readonly PNBasicBanner01 pNBasicBanner;

        /// <summary>
        /// SetAutoScrollTimer runs first, while enableAutoScroll is still true, so the timer is
        /// created and started right away. Then the alias is set. A preset that is not
        /// PNBasicBanner01 throws ArgumentNullException with the preset name in the message. The
        /// preset's ad text ID is passed to the layout.
        /// </summary>
        public NBasicBanner(string preset = "P_NBasicBanner_01") : base(preset)
        {
            SetAutoScrollTimer();
            BannerScrollableView = scrollableView as BannerScrollableLayout;

            pNBasicBanner = listPresetBase as PNBasicBanner01 ?? throw new ArgumentNullException("preset was wrong : " + preset);
            BannerScrollableView.ADTextID = pNBasicBanner.ADText.ID;
        }

        /// <summary>
        /// Reads return null when the preset has no ad text, and writes are then ignored.
        /// </summary>
        public string ADText
        {
            get
            {
                var adText = pNBasicBanner.ADText;
                return adText?.Text;
            }
            set
            {
                var adText = pNBasicBanner.ADText;
                if (adText != null)
                {
                    adText.Text = value;
                }
            }
        }

        /// <summary>
        /// Set-only and relative, so each assignment adds to earlier ones. The clip root grows by
        /// the extents while the list area shifts back by Start and Top, keeping the content where
        /// it was. For Start 10, End 20, Top 5 and Bottom 5, the clip root moves by (-10, -5) and
        /// grows by 30 by 10, and the list area moves by (+10, +5). Nothing happens unless MainRoot
        /// is set and both roots are ComponentBase.
        /// </summary>
        public Extents ClippingArea
        {
            set
            {
                if (listPresetBase.MainRoot != null
                    && listPresetBase.ClipRoot is ComponentBase clipRoot
                    && listPresetBase.ListArea is ComponentBase listAreaRoot)
                {
                    clipRoot.PositionX -= value.Start;
                    clipRoot.PositionY -= value.Top;
                    clipRoot.SizeWidth += value.Start + value.End;
                    clipRoot.SizeHeight += value.Bottom + value.Top;

                    listAreaRoot.PositionX += value.Start;
                    listAreaRoot.PositionY += value.Top;

                }

            }
        }

        /// <summary>
        /// The ad text is pinned to the top-right, offset by half the difference between the
        /// focused item's unit width and the banner's. With an item 219 wide and a banner 200 wide,
        /// that is (219-200)/2 = 9 units (integer division), converted to pixels. The view is then
        /// scrolled so item (0,0) is centred. For a 1920-pixel-wide banner and a 1000-pixel item,
        /// that gives (1920-1000)/2 = 460.
        /// </summary>
        public override void UpdateLayout()
        {
            base.UpdateLayout();

            if (pNBasicBanner.ADText is TextBox adText)
            {
                adText.Position2D.Y = 0;
                adText.PositionUsesPivotPoint = true;
                int width = ownBridge.ExpectedItemUnitSize(scrollableView.FocusedGroupIndex, scrollableView.FocusedItemIndex).Width;

                int adTextMarginUnit = (width - this.UnitSizeWidth) / 2;
                adText.ParentOrigin = ParentOrigin.TopRight;
                adText.PivotPoint = ParentOrigin.TopRight;
                adText.Position2D.X = DisplayMetrics.Instance.UnitToPixel(adTextMarginUnit);

            }

            scrollableView.ScrollTo((Size2D.Width - DisplayMetrics.Instance.UnitToPixel(ownBridge.ExpectedItemUnitSize(0, 0).Width)) / 2, false);
        }

        internal override void InitializeItems()
        {
            base.InitializeItems();

            if (BannerScrollableView != null)
            {
                // Uses the same margin formula as UpdateLayout. Current, source and destination
                // are set equal so the ad text starts in place without animating.
                int width = ownBridge.ExpectedItemUnitSize(scrollableView.FocusedGroupIndex, scrollableView.FocusedItemIndex).Width;
                int adTextMarginUnit = (width - this.UnitSizeWidth) / 2;

                BannerScrollableView.AdTextPositionX.curr = DisplayMetrics.Instance.UnitToPixel(adTextMarginUnit);
                BannerScrollableView.AdTextPositionX.dest = BannerScrollableView.AdTextPositionX.sour = BannerScrollableView.AdTextPositionX.curr;
            }

            // Only the layout flag is cleared; EnableLoop still returns true. With looping off,
            // the timer tick stops advancing, and the keys and pans stop wrapping.
            if (ItemCount <= 2 && EnableLoop == true && BannerScrollableView != null)
            {
                BannerScrollableView.IsLooping = false;
            }

        }

    }
}
