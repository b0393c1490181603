using System;
using System.Collections.Generic;
using System.Linq;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.Application.Window;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// @class LinearView
    /// @brief Lineview has a linear layout and can show a animation without delay between scrolling.
    /// @history @li [2017.10.17] Add doxygen. @li [2017.10.17] Add example code summary. @li
    /// [2017.10.17] version
    /// </summary>
    public partial class LinearView : Control
    {
        protected List<Group> groupList;
        protected LinearBridge itemBridge;

        protected View scrollArea;
        protected View itemGroup;
        protected Rect itemGroupRect;

        // The padding between groups
        protected int groupSpace = Constants.LIST_GROUP_SPACE;
        // The padding between items in same group
        protected int itemSpace = Constants.LIST_ITEM_SPACE;
        // The padding between items in same group
        protected int fixAreaItemSpace = Constants.LIST_FIXAREA_ITEM_SPACE;
        // The padding of list top
        protected int itemTopPad = Constants.LIST_ITEM_PADDING_TOP;

        protected int listLeftPadding = Constants.LIST_HORIZONTAL_PADDING;
        protected int listRightPadding = Constants.LIST_HORIZONTAL_PADDING;

        protected string groupDividerURL;
        protected string highContrastGroupDividerURL;
        protected Size groupDividerSize;
        protected float groupDividerPosY;

        protected string itemDividerURL;
        protected string highContrastItemDividerURL;
        protected Size itemDividerSize;
        protected float itemDividerPosY;

        // Settings for scroll animation
        protected int scrollAniDuration = Constants.CURVE_SCROLLBAR_SCROLL_DURATION;
        // Settings for Item's animation
        protected int itemAniDuration = LinearView.BASIC_DURATION;

        protected int bounceAniDelay = Constants.LIST_BOUNCING_DELAY;
        protected int bounceAniDuration = Constants.LIST_BOUNCING_ANI_DURATION;
        protected int floatingAniDuration = Constants.CURVE_LISTVIEW_HEADER_FLOATING_DURATION;

        protected uint remindTimerInterval = (uint)Constants.LIST_REMIND_TIMER_INTERVAL;
        protected int remindBreathOutDuration = Constants.LIST_REMIND_BREATHOUT_DURATION;
        protected int remindBreathInDuration = Constants.LIST_REMIND_BREATHIN_DURATION;
        protected int remindIntervalDuration = Constants.LIST_REMIND_INTERVAL_DURATION;

        protected string leftArrowURL;
        protected string rightArrowURL;
        protected string highContrastLeftArrowURL;
        protected string highContrastRightArrowURL;

        protected ImageView leftArrow;
        protected ImageView rightArrow;

        protected View movingIndicator;
        private bool isLastItemdividerEnable = false;

        protected int curFocusGroupIndex = INVALID_COUNT;
        protected int curFocusItemIndex = INVALID_COUNT;
        private int oldFocusGroupIndex = INVALID_COUNT;
        private int oldFocusItemIndex = INVALID_COUNT;

        protected int tagFocusGroupIndex = 0;
        protected int tagFocusItemIndex = 0;
        protected Item curFocusItem = null;

        /// Animation allow rect relative to residence. This is reletive rect.

        protected float focusRangeWidth;
        protected Rect scrollRange;

        protected float focusOffset;

        protected int clipOffset = 400;

        protected HashSet<Item> loadedItemSet;
        protected Range loadedItemsRange;

        protected List<View>[] recycledViews;
        protected int viewTypeCount;

        protected List<View> recycledDividers;

        protected float originalItemGroupPosX;

        /// <summary>
        /// to identify the state of items are being added or deleted, to lock action until it is stop
        /// </summary>
        protected int originalGroupIndex = 0;
        protected int originalItemIndex = 0;

        private bool isMoveEnabled;
        private bool hasFixArea;
        private bool isDisposed;
        private int pressCount;
        private bool isFlagShoveItemEnable;
        private bool isFlagFocusInScrollBarEnable;
        private bool isBreathAniEnable;
        private bool isBounceAniEnable;
        private bool isAnimationEnable;
        private bool isBouncePlaying;
        private bool hasFakeFocus;
        private bool isFakeFocusEnable;
        private bool isAppearAnimationPlayed;
        private TitleAnimationType titleAnimationType;
        private float appearOffset;
        private bool isClippingEnable;
        private View leftIndicator;
        private View rightIndicator;
        private AnimationPlayer scrollAni;
        private Animation itemAni;
        private AnimationPlayer bounceAni;
        private AnimationPlayer remindAni;
        private AnimationPlayer leadFloatingAni;
        private AnimationPlayer floatingAni;
        private AnimationPlayer scrollBarOpacityAni;
        private AnimationPlayer jumpFocusAni;
        private AnimationPlayer cancelMovingAni;
        private AnimationPlayer appearAnimation;
        private AnimationPlayer ambientAppearAnimation;
        private AnimationPlayer pressFeedbackAni;
        private AnimationPlayer indicatorAni;
        private AnimationPlayer deleteAnimation;
        private AnimationPlayer toHomeAnimation;
        private AnimationPlayer addItemAnimation;
        private AnimationPlayer parallaxAnimation;
        private ParallaxMotionType animationType;
        private int focusInDuration;
        private int focusOutDuration;
        private AlphaFunction focusInAlphaFunction;
        private AlphaFunction focusOutAlphaFunction;
        private Queue<Animation> animationQueue;
        private uint scrollBarTimerInterval;
        private int scrollBarOpacityAniDuration;
        private ScrollBar scrollBar;
        private Timer scrollBarTimer;
        private int jumpFocusAniDuration;
        private int cancelMovingAniDuration;
        private int deleteNextGroupIndex;
        private int deleteNextItemIndex;
        private View deleteAniView;
        private int deleteViewType;
        private Timer remindTimer;
        private Timer loopRemindTimer;
        private States currentState;
        private Item jumpToItem;
        private int itemCount;
        private float remindViewPosY;
        private PanGestureDetector panGestureDetector;
        private TapGestureDetector itemTapDetector;
        private Dictionary<View, Item> viewItemMap;
        private bool animationState;
        private ArrowArea arrowArea;
        private Timer longPressTimer;
        private ArrowArea.DirectionType longPressDirection;
        private int NextFocusGroupIndex;
        private int NextFocusItemIndex;
        private float itemGroupScrollOffset;
        private bool isPageMoved = false;
        private bool isNeedScrollAni = false;

        public int PreloadFrontItemSize { get; set; } = 1;

        public int PreloadBackItemSize { get; set; } = 1;

        /// @var stateLeftCircularEnable
        /// @brief Indicating whether list can enable circular state
        /// @skip Init the value to false when start app.
        public bool StateLeftCircularEnable { get; set; } = false;

        /// @var stateRightCircularEnable
        /// @brief Indicating whether list can enable circular state
        /// @skip Init the value to false when start app.
        public bool StateRightCircularEnable { get; set; } = false;

        /// @var stateBounceBackEnable
        /// @brief Indicating whether list can enable bounceback state
        /// @skip Init the value to false when start app.
        public bool StateBounceBackEnable { get; set; } = false;

        /// @var stateLastItemDividerEnable
        /// @brief Indicating whether list can enable the last divider state
        /// @brief Init the value to false when start app.
        public bool StateLastItemDividerEnable
        {
            set
            {
                isLastItemdividerEnable = value;
                ToggleLastItemDivider(isLastItemdividerEnable);
            }
            get
            {
                return isLastItemdividerEnable;
            }
        }

        /// @var              FocusRangeWidth
        /// @param    param   value of focusRangeWidth.
        /// @return           value of focusRangeWidth.
        /// @brief            This marks range to switch from jumping focus to sliding focus. It will jump focus between
        /// farthest and this border.<br>
        ///         Jumping focus will occur out of this border.<br>
        ///         Sliding focus will occur in this border.<br>
        /// @if TV_INTERNAL
        /// @privlevel        platform
        /// @privilege        http://tizen.org/privilege/tv.system
        /// @endif
        public float FocusRangeWidth
        {
            set
            {
                focusRangeWidth = value;
                // The scroll range is the scroll area less focusRangeWidth on each side; e.g.
                // width 1920 and range 300 give X 300 and width 1320. scrollArea must already
                // exist.
                scrollRange = new Rect(focusRangeWidth, 0f, scrollArea.SizeWidth - focusRangeWidth * 2f, scrollArea.SizeHeight);
            }
            get
            {
                return focusRangeWidth;
            }
        }

#pragma warning disable 1591
        public States CurrentState
        {
            internal set
            {
                // ListStateChanged fires only on a real change, so setting the same state twice
                // sends no event.
                if (currentState != value)
                {
                    currentState = value;
                    SendListEvent(ListEventType.ListStateChanged, curFocusGroupIndex, curFocusItemIndex, 0, 0);
                }
            }
            get
            {
                return currentState;
            }
        }

        public bool StateSelectEnable { get; set; }

        public bool StateMoveEnable
        {
            set
            {
                TNLog.I($"[Name : {Name}] CurrentState = {CurrentState}, value = {value}");
                if (isMoveEnabled != value)
                {
                    isMoveEnabled = value;
                    // During a jump-focus animation the flag is stored but the state-change
                    // handling is skipped.
                    if (jumpToItem == null)
                    {
                        OnMoveStateChange();
                    }
                }
            }
            get
            {
                return isMoveEnabled;
            }
        }

        public float BounceBackOffset { get; set; }

        public float MoveOffset { get; set; }

        public float FloatingOffset { get; set; }

        public bool StateFakeFocusEnable
        {
            set
            {
                // Fake focus calls the focus handlers before the flag is updated, so the handlers
                // still see the old value.
                if (hasFakeFocus != value)
                {
                    if (value)
                    {
                        OnFocusGained(this, null);
                    }
                    else
                    {
                        OnFocusLost(this, null);
                    }
                    hasFakeFocus = value;
                }
            }
            get
            {
                return hasFakeFocus;
            }
        }

        public bool StateAnimationEnable
        {
            set
            {
                if (isAnimationEnable != value)
                {
                    isAnimationEnable = value;
                }
            }
            get
            {
                return isAnimationEnable;
            }
        }

        public bool StatePressFeedbackEnable { get; set; }

        public AppearAnimationType AppearAnimation { get; set; }

        public bool StateClipEnable
        {
            set
            {
                if (value != isClippingEnable)
                {
                    isClippingEnable = value;
                    if (scrollArea != null)
                    {
                        scrollArea.ClippingMode = isClippingEnable ? ClippingModeType.ClipToBoundingBox : ClippingModeType.Disabled;
                    }
                }
            }
            get
            {
                return isClippingEnable;
            }
        }
#pragma warning restore 1591

        private bool isHeaderEnable = false;
        /// @var stateDecoratorEnable
        /// @brief Indicating whether list can enable header when list move(or scroll) or lose focus.
        /// @skip The value have to set as false for start app.
        public bool HeaderEnableState
        {
            set
            {
                if (isHeaderEnable != value)
                {
                    isHeaderEnable = value;
                    // With the header on, initial focus on item 0 of group 0 moves to group 1; the
                    // first group is then used as a header.
                    if (value && curFocusGroupIndex == 0 && curFocusItemIndex == 0 && GetGroupCount() > 1)
                    {
                        curFocusGroupIndex = 1;
                    }
                }
            }
            get
            {
                return isHeaderEnable;
            }
        }

        private bool mouseArrowEnable = false;
#pragma warning disable 1591
        public bool MouseArrowEnabled
        {
            set
            {
                // Arrows can be turned on only once and never off; a false value or a device
                // without pointing support is ignored.
                if (!value || (value == mouseArrowEnable) || Tizen.TV.UIFW.UIConfig.UIConfig.SupportPointingMode == Tizen.TV.UIFW.UIConfig.UIConfig.PointingMode.NotUse)
                {
                    return;
                }
                mouseArrowEnable = true;
                CreateArrow();
                CursorMgrUtilExtension.Instance.PointerStateChange += OnPointerStateChange;
                CursorMgrUtilExtension.Instance.EnableMouseInfo = true;
            }
            get
            {
                return mouseArrowEnable;
            }
        }
#pragma warning restore 1591

        public LinearView() : base()
        {
            TNLog.I("[Name : " + Name + "] ====================================");
            ApplyAttributes(new Attributes());
            Initialize();
        }

        /// @brief Constructor of LinearView which has attributes
        /// @since 3.0
        /// @param[in] attrs LinearView parameters
        /// @param[in] name The name of LinearView
        /// @skip  This constructor have to call RequestLayout after bridge set. 
        public LinearView(Attributes attrs, string name = null) : base(attrs, name)
        {
            ApplyAttributes(attrs);
            Initialize();
        }

        public LinearView(Attributes attrs, LinearBridge bridge, string name = null) : base(attrs, name)
        {
            ApplyAttributes(attrs);
            Initialize();
            SetBridge(bridge);
        }

        /// @brief Constructor of LinearView which has attributes
        /// @since 3.0
        /// @param[in] attrs LinearView parameters
        /// @param[in] name The name of LinearView
        /// @skip  This constructor have to call RequestLayout after bridge set. 
        public LinearView(string style, string name = null) : base(style, name)
        {
            // Initialize runs only when the style resolves to Attributes; otherwise the object
            // stays uninitialised.
            var attrs = StyleSet.GetAttribute(style, null, false, EnlargeType.TextOnly, false) as Attributes;
            if (attrs != null)
            {
                ApplyAttributes(attrs);
                Initialize();
            }
        }
        /// @brief Set Bridge 
        /// @since 2.3.2.0
        /// @param[in] bridge
        /// @skip  This setbridge have to call RequestLayout after bridge set.
        public void SetBridge(LinearBridge bridge)
        {
            TNLog.I($"[Name : {Name}] bridge = {bridge}");
            // Before a new bridge is taken, the old bridge's handler is removed and the view is
            // reset, so an earlier bridge cannot raise data events here.
            if (this.itemBridge != null)
            {
                this.itemBridge.DataChangeEvent -= OnDataChange;
                ResetLinearView();
            }

            itemBridge = bridge ?? throw new ArgumentNullException("[Invalid argument]Bridge is null.");
            bridge.DataChangeEvent += OnDataChange;

            // Without attributes there is no layout yet; the bridge is kept and the layout is
            // requested later.
            if (attrs == null)
            {
                TNLog.I("[Name : " + Name + "] List not initialized");
                return;
            }

            // An empty bridge is kept but nothing is laid out or loaded.
            if (bridge.GetGroupCount() == 0)
            {
                return;
            }
            RequestLayout();

            SetViewTypeCount(itemBridge.GetItemTypeCount());
            InitLoad();

            // A list that was focused or moving drops to Normal and then regains focus, so focus
            // moves onto the new data.
            if (CurrentState == States.Focused || CurrentState == States.Moving)
            {
                CurrentState = States.Normal;
                OnFocusGained(this, null);
            }
        }


        /// @brief Get current bridge of LinearView. This bridge correspond to itemBridge(It is alias). 
        /// @since 3.0
        /// @return Return adapter of LinearView
        public LinearBridge GetBridge()
        {
            return itemBridge;
        }

        /// @brief Move the LinearView focus.
        /// @param[in] keyName KeyName of key pressed.
        /// @skip  In previous sample, see Tizen.Tv.UIControl.TvHoverManager and Tizen.Tv.UIControl.TvFlipManager. 
        /// @skip  In this sample, three lines added at begining of original code, see variable UIControlMode.CustomMode declared at the beginning of code.
        public void MoveFocus(string keyName)
        {
            TNLog.I($"[Name : {Name}]  Key : {keyName} IsFocused : {HasFocused()}");

            // Key input is dropped while any blocking animation plays, so focus indexes cannot
            // change under a running animation.
            if (jumpToItem != null)
            {
                TNLog.I("[Name : " + Name + "] Ignore move focus when jump focus animation.");
                return;
            }
            if (isAppearAnimationPlayed)
            {
                TNLog.I("[Name : " + Name + "]Ignore move focus when appearAnimation.");
                return;
            }
            if (parallaxAnimation.State == AnimationPlayer.States.Playing)
            {
                TNLog.I("[Name : " + Name + "]Ignore move focus when parallaxAnimation.");
                return;
            }

            if (deleteAnimation.State == AnimationPlayer.States.Playing)
            {
                TNLog.I("[Name : " + Name + "] Ignore move focus when deleteAnimation.");
                return;
            }
            if (toHomeAnimation.State == AnimationPlayer.States.Playing)
            {
                TNLog.I("[Name : " + Name + "] Ignore move focus when toHomeAnimation.");
                return;
            }
            // With a fix area, keys are also ignored while scrolling with the tag on the first
            // item after the fix area.
            if (hasFixArea && scrollAni.State == AnimationPlayer.States.Playing && tagFocusGroupIndex == 1 && tagFocusItemIndex == 0)
            {
                TNLog.I($"[Name : {Name}] hasFixArea : {hasFixArea} scrollAni is playing : {scrollAni.State}");
                return;
            }

            pressCount++;

            // In right-to-left layouts Left and Right swap, so the same key moves in the visual
            // direction.
            if (IsRTL)
            {
                if (keyName == "Left")
                {
                    keyName = "Right";
                }
                else if (keyName == "Right")
                {
                    keyName = "Left";
                }
            }

            // Only the focused or moving state handles keys; the tag indexes, not the current
            // focus indexes, give the start point.
            if (CurrentState == States.Focused || CurrentState == States.Moving)
            {
                MoveFocus(keyName, tagFocusGroupIndex, tagFocusItemIndex);
            }
            else
            {
                TNLog.I($"[Name : {Name}] CurrentState : {CurrentState} IsFocused : {HasFocused()}");
            }
        }

        /// @brief Attach group title to the group at specific index
        /// @since 3.0
        /// @param[in] groupIndex The index of group.
        /// @param[in] title Group title view.
        public void AttachGroupTitle(int groupIndex, View title)
        {
            if (!IsGroupIndexValid(groupIndex))
            {
                throw new ArgumentException("Invalid group index.");
            }
            if (title == null)
            {
                TNLog.I("[Name : " + Name + "] group title view is null");
                return;
            }

            Group group = GetGroup(groupIndex);
            if (group != null)
            {
                // A title that was attached earlier is detached from its parent before the new one
                // is added.
                if (group.Title != null && group.Title.GetParent() != null)
                {
                    group.Title.GetParent()?.Remove(group.Title);
                }
                group.Title = title;
                title.PositionUsesPivotPoint = true;
                itemGroup.Add(title);
                if (title != null && title is TextLabel)
                {
                    (title as TextLabel).MatchSystemLanguageDirection = true;
                }
                group.ResetTitlePosition(0f, false, IsRTL);

                // Each new title gets its own position and focus animations.
                group.titlePosXAni = new Animation(BASIC_DURATION);
                group.titlePosXAni.DefaultAlphaFunction = new AlphaFunction(Constants.CURVE_BASIC_V1, Constants.CURVE_BASIC_V2);

                group.titleFocusAni = new Animation();
            }
        }

        /// @brief Get group title
        /// @since 3.0
        /// @param[in] groupIndex value of group index
        /// @return Return group title 
        public View GetGroupTitle(int groupIndex)
        {
            View titleView = null;

            Group group = GetGroup(groupIndex);
            if (group != null)
            {
                titleView = group.Title;
            }

            return titleView;
        }

        /// @brief Attach scrollbar to the LinearView
        /// @since 3.0
        /// @param[in] scrollBar The scroll bar.
        public void AttachScrollBar(ScrollBar scrollBar)
        {
            this.scrollBar = scrollBar;

            if (scrollBar != null)
            {
                // Range and value are zeroed before the bar is initialised; a null bar is stored
                // as is.
                scrollBar.MinValue = 0;
                scrollBar.MaxValue = 0;
                scrollBar.CurrentValue = 0;
            }

            InitScrollBar();
        }

        /// @brief Get group number of current LinearView.
        /// @since 3.0
        /// @return Return the group count whicn
        public int GetGroupCount()
        {
            return groupList.Count;
        }

        /// @brief Get item number of the group.
        /// @since 3.0
        /// @param[in] groupIndex value of group index
        /// @return Return item count
        public int GetItemCount(int groupIndex = 0)
        {
            if (!IsGroupIndexValid(groupIndex))
            {
                return INVALID_COUNT;
            }
            Group group = GetGroup(groupIndex);
            return group.ItemCount;
        }

        public bool IsFirst(int groupIndex, int itemIndex)
        {
            return groupIndex == 0 && itemIndex == 0;
        }

        /// @brief Indicate whether the item of index is last or not
        /// @since 3.0
        /// @param[in] groupIndex value of group index
        /// @param[in] itemIndex value of item index
        /// @return Return true if it is last
        public bool IsLast(int groupIndex, int itemIndex)
        {
            var groupCount = groupList.Count - 1;
            // GetGroup is called on the last index without a check, so an empty group list has no
            // valid result here.
            var itemCount = GetGroup(groupCount).LastItemIndex;
            return groupIndex == groupCount && itemIndex == itemCount;
        }

        /// @brief Set focused item with groupIndex and itemIndex
        /// @since 3.0
        /// @param[in] groupIndex value of group index
        /// @param[in] itemIndex value of item index
        public void SetCurFocusIndex(int groupIndex, int itemIndex)
        {
            TNLog.I($"[Name : {Name}] groupIndex = {groupIndex}, ItemIndex = {itemIndex},curFocusGroup = {curFocusGroupIndex}, curFocusItem = {curFocusItemIndex}");
            if (!IsItemIndexValid(groupIndex, itemIndex))
            {
                throw new ArgumentException("Group index or item index is invalid");
            }
            oldFocusGroupIndex = curFocusGroupIndex;
            oldFocusItemIndex = curFocusItemIndex;
            curFocusGroupIndex = groupIndex;
            curFocusItemIndex = itemIndex;
            curFocusItem = GetGroup(groupIndex).GetItem(itemIndex);
        }


        /// @brief Get current group index and item index
        /// @since 3.0
        /// @param[out] groupIndex value of group index
        /// @param[out] itemIndex value of item index
        public void GetFocusItemIndex(out int groupIndex, out int itemIndex)
        {
            groupIndex = this.curFocusGroupIndex;
            itemIndex = this.curFocusItemIndex;
        }

        /// @brief Check group index is valid or not
        ///        The valid index is larger than zero and lower than group count
        /// @since 3.0
        /// @param[in] groupIndex value of group index
        /// @return Return if it is valid
        public bool IsGroupIndexValid(int groupIndex)
        {
            return groupIndex >= 0 && groupList != null && groupIndex < groupList.Count;
        }

        /// @brief Check group and item index is valid or not
        ///        The valid index is larger than zero and lower than count
        /// @since 3.0
        /// @param[in] groupIndex value of group index
        /// @param[in] itemIndex value of item index
        /// @return Return if it is valid
        public bool IsItemIndexValid(int groupIndex, int itemIndex)
        {
            if (!IsGroupIndexValid(groupIndex))
            {
                return false;
            }

            Group group = GetGroup(groupIndex);
            return itemIndex >= 0 && group.ItemList != null && itemIndex < group.ItemCount;
        }

        

        /// @brief Check LinearView is enlarged state or not
        /// @since 3.0
        /// @return Return if it is enlarged state
        public bool IsEnlargeState()
        {
            return CurrentState != States.Normal;
        }

        /// @brief Check LinearView is focused in first item
        /// @since 3.0
        /// @return Return it is focused in first item or not
        public bool IsFocusInFirstItem()
        {
            return (curFocusGroupIndex == 0 && curFocusItemIndex == 0);
        }

        /// @cond PRIVATE
        /**
         * @brief Get the ScreenPosition of focused position  
         * @details   #include <LinearView.h>  <br>
         * @param   [groupIndex, ItemIndex] IN  
         * @return  Screen position of the item with groupIndex and itemIndex.
         */
        public Position2D GetItemScreenPosition(int groupIndex, int itemIndex)
        {
            if (!IsItemIndexValid(groupIndex, itemIndex))
            {
                throw new ArgumentException("Group index or item index is invalid");
            }
            Item item = GetItem(groupIndex, itemIndex);

            if (item == null)
            {
                throw new ArgumentException("Current item doesn't exist!");
            }

            // Offset comes from the current focus, not the queried item, since that focused item
            // pushes its neighbours.
            float moveOffset = GetPositionMoveOffset(curFocusGroupIndex, curFocusItemIndex);

            Position2D resultPos = new Position2D(scrollArea.ScreenPosition);
            TNLog.I($"[Name : {Name}] groupIndex = {groupIndex}, ItemIndex = {itemIndex},ScreenPosition.X = {ScreenPosition.X}, ScreenPosition.Y = {ScreenPosition.Y}");
            Position2D pos = new Position2D();

            float itemGroupPosX = itemGroupRect.X;
            bool isToLeft = IsFocusToLeft(curFocusGroupIndex, curFocusItemIndex, groupIndex, itemIndex);
            if (HasFocused())
            {
                bool isToLeftForClient = isToLeft;
                // When the focused item has scrolled past the left edge, the scroll is computed as
                // if moving left, so it comes back into view.
                if ((curFocusGroupIndex == groupIndex) && (curFocusItemIndex == itemIndex))
                {
                    if (item.rect.X + itemGroupRect.X < EPSINON)
                    {
                        isToLeftForClient = true;
                    }
                }
                Position newItemGroupPosition = new Position(0.0f, 0.0f, 0.0f);
                // Only computes where the item group would scroll to; nothing moves here.
                IsNeedScroll(isToLeftForClient, groupIndex, itemIndex, out newItemGroupPosition, false);
                itemGroupPosX = newItemGroupPosition.X;
            }
            else
            {
                itemGroupPosX = itemGroupRect.X;
            }

            itemGroupPosX = GetViewPositionX(itemGroup, itemGroupPosX);

            float pleft = 0f;
            // Items right of focus shift by the move offset; the focused item itself shifts by
            // half of it, since it grows both ways.
            if (isToLeft == false)
            {
                if ((curFocusGroupIndex == groupIndex) && (curFocusItemIndex == itemIndex))
                {
                    pleft = moveOffset / 2.0f;
                }
                else
                {
                    pleft = moveOffset;
                }
            }

            //top line globle geo-location 
            pos.X = (int)(((IsRTL ? (itemGroupRect.Width - item.rect.Width - (item.rect.X + pleft)) : item.rect.X + pleft)) + itemGroupPosX);
            pos.Y = (int)(item.rect.Y + itemGroupRect.Y);
            return resultPos + pos;
        }
        /// @endcond
        /// @brief Event that is triggered when LinearViewEvent empty.
        /// @since 3.0
        public event EventHandler<ListEventArgs> LinearViewEvent
        {
            add
            {
                this.LinearEventHandlers += value;
            }
            remove
            {
                this.LinearEventHandlers -= value;
            }
        }
        private EventHandler<ListEventArgs> LinearEventHandlers;


        /// @brief Move to a specified item with animation. 
        /// @since 3.0
        /// @param[in] index value of group and item index
        public void SetFocusTo(int groupIndex, int itemIndex, bool bAni = true)
        {
            MoveFocusTo(groupIndex, itemIndex, bAni);
        }

        /// @brief Move to a specified item with animation.
        ///        Move the item to center horizontal position. But the item can not move over lastindex or zero index
        /// @since 3.0
        /// @param[in] index value of group and item index
        public void ScrollTo(int groupIndex, int itemIndex, bool bAni = true)
        {
            ScrollTo(groupIndex, itemIndex, bAni, false);
        }

        /// @brief Paging move to Right
        /// @since 3.0
        public void MoveRightPage()
        {
            PageMove(true);
        }

        /// @brief Paging move to Left
        /// @since 3.0
        public void MoveLeftPage()
        {
            PageMove(false);
        }

        /// @brief Jump to the front of first item.
        /// @since 3.0
        public void MoveToFirst()
        {
            // A fix area in group 0 does not take a jump; otherwise the first movable item is item
            // 0 of group 1.
            if (hasFixArea && (curFocusGroupIndex == 0))
            {
                TNLog.I("[Name : " + Name + "] Fixed area don't support jump focus.");
                return;
            }
            if (hasFixArea)
            {
                SetFocusTo(1, 0);
            }
            else
            {
                SetFocusTo(0, 0);
            }
        }

        /// @brief Jump to the end of Last item.
        /// @since 3.0
        public void MoveToLast()
        {
            var lastGroupIndex = GetGroupCount() - 1;
            var lastGroup = GetGroup(lastGroupIndex);
            if (null != lastGroup)
            {
                var lastGroupLastItemIndex = lastGroup.LastItemIndex;
                SetFocusTo(lastGroup.index, lastGroupLastItemIndex);
            }
        }

        /// @brief Update an item at the specified position, without animation
        /// @since 3.0
        /// @param[in] groupIndex value of group index
        /// @param[in] itemIndex value of item index
        public void UpdateItem(int groupIndex, int itemIndex)
        {
            if (!IsItemIndexValid(groupIndex, itemIndex))
            {
                throw new ArgumentException("Group index or item index is invalid");
            }
            Item item = GetItem(groupIndex, itemIndex);

            // Only loaded items have a view, so an item that is not loaded gets no update.
            foreach (Item loadedItem in loadedItemSet)
            {
                if (item != null && loadedItem == item)
                {
                    itemBridge.UpdateItem(groupIndex, itemIndex, item.itemView);
                }
            }
        }

        /// @brief Update all items
        /// @since 4.0
        public void UpdateAllItems()
        {
            if (itemBridge != null)
            {
                foreach (Item item in loadedItemSet)
                {
                    if (item != null)
                    {
                        itemBridge.UpdateItem(item.groupIndex, item.index, item.itemView);
                    }
                }
            }
        }

        /// <summary>
        /// Cancels move mode when the moved item sits right of its original slot, walking views
        /// back toward the left.
        /// </summary>
        private void CancelMoveModeForLeft(ref Group curGroup)
        {
            Item moveItem = GetItem(curFocusGroupIndex, curFocusItemIndex);
            View tempView = null;
            float tempWidth = 0;
            if (moveItem != null)
            {
                tempView = moveItem.itemView;
                tempWidth = moveItem.rect.Width;
                moveItem.itemView = null;
                moveItem.IsScaled = false;
            }

            // Walks back from the focused slot to the original slot, shifting each item's view one
            // slot right; the moved view is held in tempView and placed at originalItemIndex after
            // the loop.
            for (int i = curFocusItemIndex; i > originalItemIndex; i--)
            {
                Item currentItem = curGroup.GetItem(i);
                Item previousItem = curGroup.GetItem(i - 1);
                currentItem.itemView = previousItem.itemView;
                // The slot takes the previous view's width, so X moves left by the width
                // difference; e.g. tempWidth 200 and previous width 300 moves X back by 100.
                currentItem.rect.X = currentItem.rect.X - (previousItem.rect.Width - tempWidth);
                currentItem.rect.Width = previousItem.rect.Width;

                Control control = currentItem.itemView as Control;
                if (control != null)
                {
                    control.VoiceIndex.IndexOfYAxis = currentItem.index;
                }

                // A slot that receives an unloaded view (null) is no longer loaded, so it leaves
                // loadedItemSet.
                if (previousItem.itemView == null)
                {
                    loadedItemSet.Remove(currentItem);
                }

                // Bridge data is swapped pair by pair in the same order as the views, so data and
                // views stay aligned at each index.
                itemBridge.SwapGroupData(curFocusGroupIndex, i, i - 1);
            }

            Item finalItem = curGroup.GetItem(originalItemIndex);
            finalItem.itemView = tempView;
            finalItem.IsScaled = true;
            finalItem.rect.Width = tempWidth;

            Control fcontrol = finalItem.itemView as Control;
            if (fcontrol != null)
            {
                fcontrol.VoiceIndex.IndexOfYAxis = finalItem.index;
            }

            // When the item actually moved, it sits just left of its new right neighbour: that
            // neighbour's X minus its own width minus itemSpace.
            if (originalItemIndex != curFocusItemIndex)
            {
                Item endItem = curGroup.GetItem(originalItemIndex + 1);
                finalItem.rect.X = (endItem.rect.X - tempWidth) - itemSpace;
            }

            // Focus and the tag index both return to the original slot, so the next key press
            // starts from there.
            SetCurFocusIndex(curFocusGroupIndex, originalItemIndex);
            tagFocusItemIndex = originalItemIndex;
        }

        /// <summary>
        /// Cancels move mode when the moved item sits at or left of its original slot; the loop
        /// walks forward and each slot takes the next item's view.
        /// </summary>
        private void CancelMoveModeForNotLeft(ref Group curGroup)
        {
            Item moveItem = GetItem(curFocusGroupIndex, curFocusItemIndex);
            View tempView = null;
            float tempWidth = 0;

            if (moveItem != null)
            {
                tempView = moveItem.itemView;
                tempWidth = moveItem.rect.Width;
                moveItem.itemView = null;
                moveItem.IsScaled = false;
            }
            for (int i = curFocusItemIndex; i < originalItemIndex; i++)
            {
                Item currentItem = curGroup.GetItem(i);
                Item nextItem = curGroup.GetItem(i + 1);
                currentItem.itemView = nextItem.itemView;
                currentItem.rect.Width = nextItem.rect.Width;
                // Each slot takes its right neighbour's X minus the moved width and itemSpace,
                // closing the gap the moved item leaves.
                currentItem.rect.X = (nextItem.rect.X - tempWidth) - itemSpace;

                Control control = currentItem.itemView as Control;
                if (control != null)
                {
                    control.VoiceIndex.IndexOfYAxis = currentItem.index;
                }

                if (nextItem.itemView == null)
                {
                    loadedItemSet.Remove(currentItem);
                }

                itemBridge.SwapGroupData(curFocusGroupIndex, i, i + 1);
            }

            Item finalItem = curGroup.GetItem(originalItemIndex);
            finalItem.itemView = tempView;
            finalItem.IsScaled = true;
            finalItem.rect.Width = tempWidth;
            Control fcontrol = finalItem.itemView as Control;
            if (fcontrol != null)
            {
                fcontrol.VoiceIndex.IndexOfYAxis = finalItem.index;
            }

            // Item 0 keeps its X; any other moved item is placed right after its left neighbour
            // plus itemSpace.
            if ((originalItemIndex > 0) && (originalItemIndex != curFocusItemIndex))
            {
                Item preItem = curGroup.GetItem(originalItemIndex - 1);
                finalItem.rect.X = (preItem.rect.X + preItem.rect.Width) + itemSpace;
            }
            SetCurFocusIndex(curFocusGroupIndex, originalItemIndex);
            tagFocusItemIndex = originalItemIndex;

            // Items before the new focus index reset their positions, and this animates only when
            // animation is enabled.
            for (int i = 0; i < curFocusItemIndex; i++)
            {
                curGroup.ItemList[i].ResetItemPosition(0f, isAnimationEnable, IsRTL);
            }
        }
    }
}
