/*
 * Builds and runs a TV list layer: a vertical layerBg holds flexHLayout, which carries the FSNList
 * either directly or beside a fixed-area column, with a description box below it. CreateLayerView
 * builds this tree, and the fixed-area events from the view model (subscribed in Start and removed
 * in Stop) rebuild it by moving the list between parents. The description box appears only while
 * the remote-key input device is active, and its content follows the last focused tile through a
 * 150 ms debounce timer. A polling timer keeps ticking until vm.LayerShown() reports true.
 * OnDestroy unsubscribes, then disposes the layouts in high-priority FSEventManager jobs.
 */
using System;
using System.Text.Json;
using Tizen.NUI;
using ServiceManager = Tizen.TV.Service.CoBA.Core.ServiceManager;
using Tizen.NUI.BaseComponents;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.FLUX.Component.Extension;
using static Tizen.TV.FLUX.Component.Extension.NList;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.ViewPlugin.Common;
using static Tizen.TV.FLUX.Component.ScrollView.ScrollItemLayout;
using ScrollTypes = Tizen.TV.FLUX.Component.ScrollView.ScrollItemLayout.ScrollTypes;
using Key = Tizen.NUI.Key;
using Touch = Tizen.NUI.Touch;


namespace Tizen.TV.Service.ViewPlugin.Page
{
    class CommonNListLayerView : NListBaseLayerView
    {
        /// <summary>
        /// Layer type string that GetLayerType returns for this view.
        /// </summary>
        public static readonly string TYPE = "list";

        /// <summary>
        /// Parent of the list when a fixed area is in use. It exists only while vm.UsingFixedArea
        /// is true and is disposed by UpdateContentBGLayout otherwise.
        /// </summary>
        private Layout layerListBackground = null;     // for scroll area
        /// <summary>
        /// Hosts the FSFixedArea. Its width is added to the description's left padding and
        /// subtracted from the description and title widths.
        /// </summary>
        private Layout fixedAreaBGLayout = null;
        /// <summary>
        /// Starting interval for the polling timer. SetOnShowTimerInterval switches between this
        /// value and 1000 ms depending on focus.
        /// </summary>
        private static readonly uint onShowInterval = VPGUIConfig.ONSHOW_INTERVAL;

        /// <summary>
        /// Horizontal row inside layerBg. Without a fixed area it parents the list directly; with
        /// one it holds fixedAreaBGLayout and then layerListBackground. BaseComponent returns it.
        /// </summary>
        protected Layout flexHLayout = null;

        // Description(Orange Info Box)
        protected Layout descriptionLayout = null;
        protected Description listDescription;
        /// <summary>
        /// True while the description box is attached and shown. ShowDescription and
        /// HideDescription flip it, and most focus handlers check it before touching the
        /// description.
        /// </summary>
        private bool informationVisible = false;
        private bool skipDescriptionByLongpressKey = false;
        /// <summary>
        /// Set only for the duration of OnRelayout. ListFocusGained and ListFocusLost read it to
        /// skip hiding the description and to pass false to ParentUpdateLayout while the layout is
        /// being redone.
        /// </summary>
        private bool changingAngle = false;

        private FSFixedArea fixedArea = null;
        /// <summary>
        /// One-shot flag: when set, the next ResetFirstFocusOnGroup call with a fixed area skips
        /// the base reset. That call always clears the flag, even if the focus move that set it
        /// failed.
        /// </summary>
        private bool skipResetFirstFocusOnGroup = false;
        /// <summary>
        /// Ensures the input-device handler is added once and removed only if it was added.
        /// </summary>
        private bool registInputDeviceEvent = false;

        private Layout layerTitleLayout = null;
        private TextBox layerTitle = null;
        /// <summary>
        /// Polling timer. Its tick handler returns false to stop as soon as vm.LayerShown() is
        /// true, and true to keep polling.
        /// </summary>
        private Timer onShowTimer = new Timer(onShowInterval);
        /// <summary>
        /// Debounce for description refreshes. Each restart pushes the update 150 ms further out,
        /// and DescriptionTimerTick returns false, so a burst of focus moves yields one update.
        /// </summary>
        private Timer descriptionTimer = new Timer(150);

        public CommonNListLayerView(MultiLayerViewModel vm, Description description) : base(vm)
        {
            listDescription = description;
            onShowTimer.Tick += (object source, Timer.TickEventArgs args) =>
            {
                FSLogger.DebugC("%s.onShowTimer", tag);
                try
                {
                    bool check = true;
                    // The loop body runs once per tick: a pass that does not return falls through
                    // to the retry below.
                    do
                    {
                        SetOnShowTimerInterval();
                        if (CurrentState.WindowFocused)
                        {
                            // While the window has focus, polling continues as long as KeyChecker
                            // reports a key event that has not yet arrived, so the layer is not
                            // treated as shown mid-navigation.
                            check = KeyChecker.GetInstance().CheckNotArrivedKeyEvent();
                            if (check)
                            {
                                return true;
                            }

                            // A focus mismatch between what this layer expects (LAYER vs GROUP)
                            // and what currently has focus also defers the check to a later tick.
                            if (FocusState.Type == FocusType.LAYER && CurrentState.IsFocused(FocusType.GROUP))
                            {
                                return true;
                            }
                            if (FocusState.Type == FocusType.GROUP && CurrentState.IsFocused(FocusType.LAYER))
                            {
                                return true;
                            }
                        }

                        // The only path that stops the timer: returning false from a Tick handler
                        // ends a Tizen.NUI.Timer.
                        if (vm.LayerShown())
                        {
                            return false;
                        }

                        // When this layer's focus type is not the current one, the interval has
                        // already been set to 1000 ms by SetOnShowTimerInterval above, so polling
                        // slows down.
                        if (!CurrentState.IsFocused(FocusState.Type))
                        {
                            FSLogger.DebugC("CurrentState.IsFocused != %s", FSLogger.GetEnumName(FocusState.Type));
                            return true;
                        }
                    } while (false);

                    return true;   // return true then onShowTimer repeat
                }
                catch (Exception e)
                {
                    // Exceptions are logged and the timer keeps running, so one failing tick does
                    // not end polling.
                    FSLogger.Exception(new Exception($"{e}"));
                    return true;
                }
            };
            if (!registInputDeviceEvent)
            {
                Singleton<FSInputDeviceManager>.GetInstance().InputDeviceChanged += InputDeviceChanged;
                registInputDeviceEvent = true;
            }
            descriptionTimer.Tick += DescriptionTimerTick;
        }

        protected override bool ProcessKeyEvent(object source, View.KeyEventArgs e)
        {
            FSLogger.InfoC("ProcessKeyEvent State [%s] , KeyPressedName [%s]", FSLogger.GetEnumName(e.Key.State), e.Key.KeyPressedName);


            // Time != 0 excludes the key that this method re-feeds below with Time = 0. When that
            // key arrives again it goes straight to the base handler instead of invoking the
            // service a second time.
            if (e.Key.Time != 0 && e.Key.State == Key.StateType.Down && (e.Key.KeyPressedName == "Down" || e.Key.KeyPressedName == "Up"))
            {
                baseList.GetFocusedItemIndex(out int group, out int column);
                FSLogger.InfoC("GetFocusedItemIndex %d , %d", group, column);
                TileViewModel focusedTile = vm.GetTileViewModel(group, column);
                // The special handling applies only when the focused tile has this exact ID and
                // the VideoPositionChange service is ready. Otherwise the key takes the normal
                // base path.
                if (focusedTile?.Tile?.ID == "s/livetv.recent_pig@Recent")
                {
                    if (Singleton<ServiceManager>.GetInstance().IsServiceReady("VideoPositionChange"))
                    {
                        Singleton<ServiceManager>.GetInstance().InvokeService("VideoPositionChange", null);

                        // Copies the key's name and state and zeroes Time, so the replayed Up/Down
                        // is recognised as a re-feed by the check above.
                        Key feedKey = new Key();
                        feedKey.KeyPressedName = e.Key.KeyPressedName;
                        feedKey.State = e.Key.State;
                        feedKey.Time = 0;

                        // The replay goes through FSEventManager instead of being fed inline, and
                        // the original key is consumed by returning true.
                        FSEventManager.Send(delegate (FSEventManager.Object unused)
                        {
                            Window.Instance.FeedKey(feedKey);
                        }, null);

                        return true;
                    }
                }
            }

            return base.ProcessKeyEvent(source, e);
        }

        /// <summary>
        /// Remote-key input shows the description, but only while this view is focused. Any other
        /// device hides a visible description and asks the parent to relayout, because the layer
        /// height shrinks.
        /// </summary>
        protected virtual void InputDeviceChanged()
        {
            if (Singleton<FSInputDeviceManager>.GetInstance().CheckInputDeviceRemoteKey())
            {
                if (Focused)
                {
                    ShowInformation();
                }
            }
            else
            {
                if (informationVisible)
                {
                    HideInformation();
                    ParentUpdateLayout?.Invoke(true);
                }
            }
        }

        /// <summary>
        /// Factory that the page uses to create this layer type from a view model and a shared
        /// Description.
        /// </summary>
        public static LayerView Alloc(MultiLayerViewModel vm, Description description)
        {
            FSLogger.DebugC("Alloc");
            return new CommonNListLayerView(vm, description);
        }

        protected override void CreateLayerView()
        {
            using (CheckTime check = new CheckTime("CreateLayerView"))
            {
                // Order matters: layerBg must exist before UpdateContentBGLayout adds flexHLayout
                // to it. The list parent (flexHLayout or layerListBackground) must exist before
                // CheckListStatus creates the list and adds it there.
                base.CreateLayerView();

                layerBg = new Layout(LayoutTypes.FlexV)
                {
                    Name = "LayerBg",
                };
                layerBg.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
                layerBg.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Wrap;
                // Leaves room for the folded sidebar unless the style requests full-width content.
                layerBg.LayoutParam.Padding.Left = StyleData.FullContent ? 0 : VPGUIConfig.SIDEBAR_FOLDED_WIDTH;
                layerBg.LayoutParam.Padding.Right = 0;
                layerBg.LayoutParam.Padding.Top = 0;
                layerBg.LayoutParam.Padding.Bottom = 0;
                layerBg.LayoutParam.ItemGap = 0;

                UpdateContentBGLayout();
                CheckListStatus();

                // Added after flexHLayout, so the vertical layerBg places the description below
                // the list. It stays hidden until ShowDescription attaches the Description's root
                // layout.
                descriptionLayout = new Layout(LayoutTypes.FlexV)
                {
                    UnitSizeHeight = GetDescriptionSize(),
                    Name = "DescriptionArea",
                };
                descriptionLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
                descriptionLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Wrap;
                descriptionLayout.LayoutParam.Padding.Top = 0;
                descriptionLayout.LayoutParam.Padding.Bottom = 0;
                descriptionLayout.LayoutParam.Padding.Left = StyleData.ListLeftPadding;
                layerBg.Add(descriptionLayout);
                descriptionLayout.Hide();

                parentLayout.Add(layerBg);

                // CreateFixedArea relies on fixedAreaBGLayout, which UpdateContentBGLayout created
                // above only when UsingFixedArea is true.
                if (vm.UsingFixedArea)
                {
                    CreateFixedArea();
                }
                else
                {
                    DestroyFixedArea();
                }

                baseList.CreateListVisibilityTracker();

                layerBg.UpdateLayout();
            }
        }

        /// <summary>
        /// Idempotent builder for the row under layerBg: it creates only missing layouts and
        /// disposes the fixed-area layouts when they are no longer needed. It finishes by adding
        /// the list to whichever layout GetListBgLayout now returns.
        /// </summary>
        private void UpdateContentBGLayout()
        {
            if (flexHLayout == null)
            {
                flexHLayout = new Layout(LayoutTypes.Linear)
                {
                    Name = "flexHLayout"
                };
                flexHLayout.LayoutParam.Rearrange = RearrangeRules.ShownOnly;
                flexHLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
                flexHLayout.UnitSizeHeight = StyleData.LayerHeight;
                flexHLayout.LayoutParam.Padding.Left = 0;
                flexHLayout.LayoutParam.Padding.Right = 0;
                flexHLayout.LayoutParam.Padding.Top = 0;
                flexHLayout.LayoutParam.Padding.Bottom = 0;
                flexHLayout.LayoutParam.ItemGap = 0;

                layerBg.Add(flexHLayout);

            }

            // Adding fixedAreaBGLayout before layerListBackground puts the fixed column first in
            // the linear row, ahead of the list.
            if (vm.UsingFixedArea)
            {
                if (fixedAreaBGLayout == null)
                {
                    fixedAreaBGLayout = new Layout(LayoutTypes.FlexV)
                    {
                        Name = "fixedAreaBGLayout"
                    };
                    fixedAreaBGLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Wrap;
                    fixedAreaBGLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
                    fixedAreaBGLayout.UnitSizeHeight = StyleData.LayerHeight;

                    fixedAreaBGLayout.LayoutParam.Padding.Left = 0;
                    fixedAreaBGLayout.LayoutParam.Padding.Right = 0;
                    fixedAreaBGLayout.LayoutParam.Padding.Top = 0;
                    fixedAreaBGLayout.LayoutParam.Padding.Bottom = 0;
                    fixedAreaBGLayout.LayoutParam.ItemGap = 0;
                    flexHLayout.Add(fixedAreaBGLayout);
                }

                if (layerListBackground == null)
                {
                    layerListBackground = new Layout(LayoutTypes.FlexV)
                    {
                        Name = "LayerListBackground"
                    };
                    layerListBackground.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Reserved;
                    layerListBackground.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
                    layerListBackground.UnitSizeHeight = StyleData.LayerHeight;

                    layerListBackground.LayoutParam.Padding.Left = 0;
                    layerListBackground.LayoutParam.Padding.Right = 0;
                    layerListBackground.LayoutParam.Padding.Top = 0;
                    layerListBackground.LayoutParam.Padding.Bottom = 0;
                    layerListBackground.LayoutParam.ItemGap = 0;

                    // Key events handled at the list background drive the start-side arrow jump
                    // into the fixed area; see LayerListBackgroundKeyEvent.
                    layerListBackground.KeyEvent += LayerListBackgroundKeyEvent;

                    flexHLayout.Add(layerListBackground);
                }
            }
            else
            {
                if (layerListBackground != null)
                {
                    // The handler is removed before disposal so the disposed layout no longer
                    // holds a delegate to this view.
                    layerListBackground.KeyEvent -= LayerListBackgroundKeyEvent;
                }
                EraseUtil.DisposeAndErase(ref layerListBackground);
                EraseUtil.DisposeAndErase(ref fixedAreaBGLayout);
            }
            Layout bg;
            if (baseList != null && (bg = GetListBgLayout()) != null)
            {
                bg.Add(baseList);
            }
        }

        /// <summary>
        /// Moves focus from the list into the fixed area on the start-side arrow key: Left in LTR,
        /// Right in RTL. For example, Right in RTL matches, while Right in LTR falls through and
        /// returns false, leaving the key unhandled.
        /// </summary>
        private bool LayerListBackgroundKeyEvent(object source, View.KeyEventArgs e)
        {
            if (e.Key.State == Key.StateType.Down)
            {
                FSLogger.InfoC("keyname = %s", e.Key.KeyPressedName);
                switch (e.Key.KeyPressedName)
                {
                    case "Right":
                    case "Left":
                        if ((SystemProperty.Instance.UIDirection == UIDirection.LTR && e.Key.KeyPressedName == "Left") ||
                            (SystemProperty.Instance.UIDirection == UIDirection.RTL && e.Key.KeyPressedName == "Right")
                            )
                        {
                            if (vm.UsingFixedArea)
                            {
                                // Set before the attempt so that the list's focus loss does not
                                // reset its first focus. If TrySetFocus fails, the flag remains
                                // until the next ResetFirstFocusOnGroup call clears it.
                                skipResetFirstFocusOnGroup = true;
                                if (fixedArea?.TrySetFocus() ?? false)
                                {
                                    // Remembered so that TrySetFocus sends later focus back to the
                                    // fixed area instead of the list.
                                    LastFocusToFixedArea = true;
                                    return true;
                                }
                            }
                        }
                        break;
                }
            }

            return false;
        }

        internal override bool TrySetFocus(SetFocusType focusType, int preFocusPositionX = -1)
        {
            // The fixed area gets focus first on the initial state or when it held focus last, but
            // only if it exists and accepts focus. Otherwise the list's normal focus logic runs.
            if ((GetInitState() || LastFocusToFixedArea) && vm.UsingFixedArea && (fixedArea?.TrySetFocus() ?? false))
            {
                return true;
            }

            return base.TrySetFocus(focusType, preFocusPositionX);
        }

        /// <summary>
        /// Handler for the fixed area's return key. It calls the base TrySetFocus directly, so the
        /// override above cannot bounce focus back into the fixed area, and sets the flag so the
        /// group's first focus is not reset.
        /// </summary>
        private void ReturnKey()
        {
            skipResetFirstFocusOnGroup = true;
            base.TrySetFocus(SetFocusType.AutoFocus);
        }

        private void ChangedFixedAreaData(MultiLayerViewModel.FixedAreaEvent fixedAreaEvent)
        {
            switch (fixedAreaEvent)
            {
                case MultiLayerViewModel.FixedAreaEvent.Destroy:
                case MultiLayerViewModel.FixedAreaEvent.Add:
                    // The list is detached first because its parent changes: layerListBackground
                    // is disposed on Destroy and newly created on Add.
                    baseList?.Unparent();
                    if (fixedAreaEvent == MultiLayerViewModel.FixedAreaEvent.Destroy)
                    {
                        // Destroy runs before UpdateContentBGLayout disposes fixedAreaBGLayout,
                        // which the fixed area was built on.
                        DestroyFixedArea();
                        UpdateContentBGLayout();
                    }
                    else
                    {
                        // For Add the order is reversed: UpdateContentBGLayout must create
                        // fixedAreaBGLayout before CreateFixedArea uses it.
                        UpdateContentBGLayout();
                        CreateFixedArea();
                    }
                    Layout bg;
                    if (baseList != null && (bg = GetListBgLayout()) != null)
                    {
                        bg.Add(baseList);
                    }
                    break;
                case MultiLayerViewModel.FixedAreaEvent.Update:
                    UpdateFixedArea();
                    break;
                case MultiLayerViewModel.FixedAreaEvent.Relayout:
                    RelayoutFixedArea();
                    break;
            }
        }

        /// <summary>
        /// Pushes new view-model data into the fixed area, then keeps the description aligned past
        /// it. For example, ListLeftPadding 60 and fixed width 300 give a left padding of 360.
        /// layerBg is relaid out only when that value changed.
        /// </summary>
        private void UpdateFixedArea()
        {
            if (fixedArea != null)
            {
                fixedArea.Update(vm.FixedAreaItemTVM, vm.FixedAreaGroupTVM);
                if (descriptionLayout.LayoutParam.Padding.Left != StyleData.ListLeftPadding + fixedAreaBGLayout.UnitSizeWidth)
                {
                    descriptionLayout.LayoutParam.Padding.Left = StyleData.ListLeftPadding + fixedAreaBGLayout.UnitSizeWidth;
                    layerBg.UpdateLayout();
                }
            }
        }

        /// <summary>
        /// Unlike UpdateFixedArea, this always relays out layerBg after the fixed area rebuilds
        /// from the group tile, even when the padding did not change.
        /// </summary>
        private void RelayoutFixedArea()
        {
            if (fixedArea != null)
            {
                fixedArea.Relayout(vm.FixedAreaGroupTVM?.Tile, tileAttr);
                if (descriptionLayout.LayoutParam.Padding.Left != StyleData.ListLeftPadding + fixedAreaBGLayout.UnitSizeWidth)
                {
                    descriptionLayout.LayoutParam.Padding.Left = StyleData.ListLeftPadding + fixedAreaBGLayout.UnitSizeWidth;
                }
                layerBg.UpdateLayout();
            }
        }

        /// <summary>
        /// Does nothing if a fixed area already exists. Otherwise it requires fixedAreaBGLayout,
        /// shows it and builds the fixed area inside it. The description is then shifted right by
        /// the fixed column's width.
        /// </summary>
        private void CreateFixedArea()
        {
            if (fixedArea == null)
            {
                fixedAreaBGLayout.Show();
                fixedArea = new FSFixedArea(fixedAreaBGLayout, vm.FixedAreaGroupTVM?.Tile, tileAttr);
                fixedArea.ReturnKey += ReturnKey;
                fixedArea.FocusGained += FixedAreaTileFocusGained;
                fixedArea.FocusLost += FixedAreaTileFocusLost;
                fixedArea.Update(vm.FixedAreaItemTVM, vm.FixedAreaGroupTVM);

                descriptionLayout.LayoutParam.Padding.Left = StyleData.ListLeftPadding + fixedAreaBGLayout.UnitSizeWidth;
                layerBg.UpdateLayout();
            }
        }

        private void FixedAreaTileFocusGained(TileView fixedItemTileView, TileViewModel tvm)
        {
            string groupTitle = fixedArea?.getTitle();
            // The fixed tile is reported to the bridge as group 0, item 0, together with whether
            // the bridge has any groups and the fixed area's title.
            bridge.TileViewFocused(fixedItemTileView, 0, 0, tvm, (bridge.GetGroupCount() > 0) ? true : false, groupTitle);
        }

        private void FixedAreaTileFocusLost(TileView fixedItemTileView, TileViewModel tvm)
        {
            bridge.TileViewUnFocused(fixedItemTileView, tvm);
            ResetFirstFocusOnGroup();
        }

        /// <summary>
        /// With a fixed area, one reset is skipped after a deliberate focus hand-off (ReturnKey or
        /// the arrow jump). Without one, the base reset always runs. The flag is cleared in every
        /// case.
        /// </summary>
        protected override void ResetFirstFocusOnGroup()
        {
            if (vm.UsingFixedArea)
            {
                if (!skipResetFirstFocusOnGroup)
                {
                    base.ResetFirstFocusOnGroup();
                }
            }
            else
            {
                base.ResetFirstFocusOnGroup();
            }


            skipResetFirstFocusOnGroup = false;
        }

        /// <summary>
        /// Events are detached before Dispose. The layout and padding steps are null-checked
        /// because this runs from CreateLayerView, ResetViews and the destroy job, where some
        /// layouts may already be gone.
        /// </summary>
        private void DestroyFixedArea()
        {
            if (fixedArea != null)
            {
                fixedArea.ReturnKey -= ReturnKey;
                fixedArea.FocusGained -= FixedAreaTileFocusGained;
                fixedArea.FocusLost -= FixedAreaTileFocusLost;
                fixedArea.Dispose();
                fixedArea = null;
                fixedAreaBGLayout?.Hide();
                if (descriptionLayout != null)
                {
                    // Undoes the fixed-width shift that CreateFixedArea applied to the
                    // description.
                    descriptionLayout.LayoutParam.Padding.Left = StyleData.ListLeftPadding;
                }
                layerBg?.UpdateLayout();
            }
        }

        /// <summary>
        /// Polls at the configured interval while this layer's focus type is current, and at 1000
        /// ms otherwise. The interval is assigned only when it differs from the current value.
        /// </summary>
        private void SetOnShowTimerInterval()
        {
            if (CurrentState.IsFocused(FocusState.Type))
            {
                if (onShowTimer.Interval != VPGUIConfig.ONSHOW_INTERVAL)
                {
                    onShowTimer.Interval = VPGUIConfig.ONSHOW_INTERVAL;
                }

            }
            else
            {
                if (onShowTimer.Interval != 1000)
                {
                    onShowTimer.Interval = 1000;
                }
            }
        }

        public override void ControlBridge(bool bind)
        {
            base.ControlBridge(bind);
            if (bind)
            {
                OnShowTimerStart();
            }
        }

        private void OnShowTimerStart()
        {
            // Starts polling when the list is bound to the bridge, or when no list exists yet
            // (null counts as true).
            if (baseList?.BindingBridge ?? true)
            {
                SetOnShowTimerInterval();
                onShowTimer.Start();
            }
        }

        internal override void SwapOut()
        {
            // Polling is halted while swapped out. SwapIn restarts it only when vm.GetShowInterval
            // is set.
            onShowTimer.Stop();
            base.SwapOut();
        }

        internal override void SwapIn()
        {
            base.SwapIn();
            if (vm.GetShowInterval)
            {
                FSLogger.DebugC("%s.onShowTimer(onShowInterval) Start", tag);
                OnShowTimerStart();
            }
            parentLayout.UpdateLayout();
        }

        internal override void LongPressEnd()
        {
            base.LongPressEnd();
        }

        /// <summary>
        /// Reports the height the layer would have with the description: LayerHeight + description
        /// size + layer gap. For example, 400 + 120 + 40 = 560. With no description size it reports
        /// 0 and no morphing, and morphing is true only under remote-key input.
        /// </summary>
        public override int GetMorphingHeight(out bool morphing)
        {
            if (GetDescriptionSize() == 0)
            {
                morphing = false;
                return 0;
            }

            if (Singleton<FSInputDeviceManager>.GetInstance().CheckInputDeviceRemoteKey())
            {
                morphing = true;
            }
            else
            {
                morphing = false;
            }

            return StyleData.LayerHeight + GetDescriptionSize() + GetLayerGap();
        }

        /// <summary>
        /// Public entry that shows the description only under remote-key input. With any other
        /// input device it does nothing.
        /// </summary>
        public void ShowInformation(bool withAni = true)
        {
            if (Singleton<FSInputDeviceManager>.GetInstance().CheckInputDeviceRemoteKey())
            {
                ShowDescription(withAni);
            }
        }

        /// <summary>
        /// The first call attaches the Description's root layout into descriptionLayout, shows it,
        /// asks the parent for a relayout and fills the content. Later calls while visible only
        /// restart the 150 ms debounce, so the content follows focus without rebuilding the box.
        /// </summary>
        protected virtual void ShowDescription(bool withAni = true)
        {
            FSLogger.InfoC("[%s][type=%s]", tag, StyleData.DescriptionType);
            if (listDescription != null && (StyleData.DescriptionType != "off"))
            {
                if (!informationVisible)
                {
                    descriptionLayout.UnitSizeHeight = GetDescriptionSize();

                    listDescription.HideDescription(false);
                    // The Description instance is passed in and shared, so its root layout is
                    // detached from any previous parent before being added here.
                    listDescription.GetRootLayout().Unparent();
                    descriptionLayout.Add(listDescription.GetRootLayout());

                    descriptionLayout.Show();
                    informationVisible = true;
                    ParentUpdateLayout?.Invoke(true);
                    UpdateDescription(withAni);
                }
                else
                {
                    listDescription.StopAppearAnimation();
                    descriptionTimer.Stop();
                    descriptionTimer.Start();
                }
            }
        }

        /// <summary>
        /// Reads the last focused tile's ContentDetailObject JSON. A null or empty string produces
        /// a null ContentDetail instead of a deserialization attempt. The final argument is true
        /// only for UIVersion above 23.
        /// </summary>
        private void UpdateDescription(bool withAni = true)
        {
            if (informationVisible)
            {
                string data = GetTileViewModel(LastFocusGroupIndex, LastFocusItemIndex)?.Tile?.CurrentElement?.ContentDetailObject;
                ContentDetail contentDetail = !string.IsNullOrEmpty(data) ? JsonSerializer.Deserialize<ContentDetail>(data) : null;

                listDescription.UpdateDescription(contentDetail, StyleData.DescriptionType,
                                            GetDescriptionUnitSizeWidth(), withAni, (StyleData.UIVersion > 23));

                descriptionLayout.UpdateLayout();
                layerBg.UpdateLayout();
                FSLogger.InfoC("Update[title:%s]", contentDetail?.content_title);
            }
        }
        /// <summary>
        /// Returning false makes the debounce one-shot: it fires once per restart.
        /// </summary>
        private bool DescriptionTimerTick(object source, Timer.TickEventArgs e)
        {
            UpdateDescription();
            return false;
        }

        /// <summary>
        /// Width available to the description. For example, 1920 - 60 - 300 - 100 = 1460, with the
        /// fixed area counted as 0 when its layout is null and the sidebar term 0 for full-content
        /// styles.
        /// </summary>
        private int GetDescriptionUnitSizeWidth()
        {
            return VPGUIConfig.CONTENT_WIDTH - StyleData.ListLeftPadding - (fixedAreaBGLayout?.UnitSizeWidth ?? 0) - (StyleData.FullContent ? 0 : VPGUIConfig.SIDEBAR_FOLDED_WIDTH);
        }

        public void HideInformation(bool withAni = true)
        {
            HideDescription(withAni);
        }

        protected virtual void HideDescription(bool withAni = true)
        {
            // The timer is stopped even when nothing is visible, so a pending refresh cannot run
            // after a hide. Callers decide whether to notify the parent layout.
            descriptionTimer.Stop();
            if (informationVisible)
            {
                listDescription.HideDescription(true);
                descriptionLayout?.Hide();
                informationVisible = false;
                layerBg.UpdateLayout();
            }
        }

        protected int GetDescriptionSize()
        {
            // Returns 0 when there is no Description. GetMorphingHeight and ShowDescription use
            // that zero to mean no description area.
            return listDescription?.GetDescriptionSize(StyleData.DescriptionType, (StyleData.UIVersion > 23)) ?? 0;
        }

        internal override void OnRelayout()
        {
            // Marks the relayout window for the focus handlers. A visible description is refreshed
            // without animation, which goes through ShowDescription's debounce branch because
            // informationVisible is already true.
            changingAngle = true;
            base.OnRelayout();
            RelayoutFixedArea();
            if (informationVisible)
            {
                ShowInformation(false);
            }
            changingAngle = false;
        }

        protected override void OnUpdateItem(int groupIndex, int itemIndex, TileViewModel tile)
        {
            base.OnUpdateItem(groupIndex, itemIndex, tile);
            // Only an update to the tile that currently drives the description matters. The
            // pending debounce is cancelled and the content is refreshed immediately, without
            // animation.
            if (informationVisible && groupIndex == LastFocusGroupIndex && itemIndex == LastFocusItemIndex)
            {
                descriptionTimer?.Stop();
                string data = GetTileViewModel(LastFocusGroupIndex, LastFocusItemIndex)?.Tile?.CurrentElement?.ContentDetailObject;
                ContentDetail contentDetail = !string.IsNullOrEmpty(data) ? JsonSerializer.Deserialize<ContentDetail>(data) : null;
                listDescription.UpdateDescription(contentDetail, StyleData.DescriptionType,
                                                            GetDescriptionUnitSizeWidth(), false, (StyleData.UIVersion > 23));
            }
        }

        public override void PaddingChanged()
        {
            base.PaddingChanged();
            UpdateListPadding(Focused);
        }

        /// <summary>
        /// Rebuilds the list padding only when the top or start edge differs. Start and end both
        /// use ListLeftPadding, and the bottom is always 0. With skipUpdateLayout the caller is
        /// responsible for the list layout pass.
        /// </summary>
        private void UpdateListPadding(bool focused, bool skipUpdateLayout = false)
        {
            var ret = GetTopPadding(focused);
            if (baseList.UnitPadding.Top != ret || baseList.UnitPadding.Start != StyleData.ListLeftPadding)
            {
                FSLogger.DebugC("%s.UpdateTopPadding %d", tag, ret);
                baseList.UnitPadding = new Extents((ushort)StyleData.ListLeftPadding,
                                                   (ushort)StyleData.ListLeftPadding,
                                                   ret,
                                                   0);
                if (!skipUpdateLayout)
                {
                    baseList.UpdateLayout();
                }
            }
        }

        /// <summary>
        /// Top padding is the list top padding + title gap + title height, plus the subtitle height
        /// for "layerwithsub"/"groupwithsub", or the layer title height and its bottom padding for
        /// "layerwithgroup". For example, "layerwithsub" with 30 + 20 + 10 + 40 gives 100.
        /// </summary>
        private ushort GetTopPadding(bool focused)
        {
            int ret = 0;
            if (StyleData.TitleData.Type == "layerwithsub" ||
                StyleData.TitleData.Type == "groupwithsub")
            {
                ret += StyleData.SubtitleData.Height;
            }
            if (StyleData.TitleData.Type == "layerwithgroup")
            {
                ret += StyleData.LayerTitleData.Height + StyleData.LayerTitleData.BottomPadding;
            }

            ret += (StyleData.ListTopPadding + StyleData.TitleGap + StyleData.TitleData.Height);

            return (ushort)ret;
        }

        private bool CheckPaddingChangedLayer()
        {
            return layerCount == 3 && CurrentState.CurrentScrollType == ScrollTypes.FOCUS &&
                                !string.IsNullOrEmpty(CurrentStateManager.SelectedPageTile?.ID) &&
                                CurrentStateManager.SelectedPageTile.ID.Equals("d/media.category") &&
                                !CurrentState.PortraitMode;
        }

        public override void OnDestroy()
        {
            // The description timer and the input-device handler are released before base
            // destruction. The remaining layouts are disposed in queued high-priority jobs.
            descriptionTimer?.Stop();
            EraseUtil.DisposeAndEraseTimer(ref descriptionTimer);
            if (registInputDeviceEvent)
            {
                Singleton<FSInputDeviceManager>.GetInstance().InputDeviceChanged -= InputDeviceChanged;
                registInputDeviceEvent = false;
            }
            base.OnDestroy();
            DestroyLayerTitle();
            // Queued before the job that disposes fixedAreaBGLayout, because the fixed area was
            // built on that layout. The description layout is disposed here as well.
            FSEventManager.Send(delegate (FSEventManager.Object o)
            {
                DestroyFixedArea();
                EraseUtil.DisposeAndEraseLayout(ref descriptionLayout);
            }, null, FSEventManager.Priority.High);

            FSEventManager.Send(delegate (FSEventManager.Object o)
            {
                // The key handler is detached before the list background is disposed.
                if (layerListBackground != null)
                {
                    layerListBackground.KeyEvent -= LayerListBackgroundKeyEvent;
                }
                EraseUtil.DisposeAndEraseLayout(ref layerListBackground);
            }, null, FSEventManager.Priority.High);

            FSEventManager.Send(delegate (FSEventManager.Object o)
            {
                EraseUtil.DisposeAndEraseLayout(ref fixedAreaBGLayout);
                EraseUtil.DisposeAndEraseLayout(ref flexHLayout);
                // The polling timer is disposed last, together with the row that hosted everything
                // else.
                EraseUtil.DisposeAndEraseTimer(ref onShowTimer);
            }, null, FSEventManager.Priority.High);
        }

        private void DerstroyBaseList()
        {
            if (baseList != null)
            {
                baseList.ControlBridge(false);
                baseList.KeyEvent -= OnKeyEvent;
                baseList.ListEvent -= OnListEvent;
                baseList.ItemClickEvent -= OnItemClickEvent;
                EraseUtil.DisposeAndEraseComponent(ref baseList);
            }
        }

        public override void OnNotify(PageViewModelEventArgs args)
        {
            FSLogger.DebugC("%s.OnNotify %s", tag, args.ToString());
            base.OnNotify(args);
            switch (args.Type)
            {
                case PageViewModelEventArgs.PageEventType.EnteredContent:
                    // Entering content restarts polling if it had stopped, for example after the
                    // layer was reported shown.
                    if (!onShowTimer.IsRunning())
                    {
                        OnShowTimerStart();
                    }
                    break;
            }
        }

        public override void SetLayerProperty(Tile parentTile)
        {
            FSLogger.DebugC("%s.SetBackground data=%s", tag, TileUtils.Describe(vm.GetDataList()));

            // A null parent tile skips the base call as well, so nothing is applied.
            if (parentTile == null)
            {
                return;
            }

            base.SetLayerProperty(parentTile);
            UpdateProperty(parentTile);

            FSLogger.DebugC("%s.SetBackground done", tag);
        }

        /// <summary>
        /// Copies style values onto the list and layouts, assigning only those that differ. It then
        /// resizes for the current focus state and runs one layerBg layout pass at the end.
        /// </summary>
        private void UpdateProperty(Tile parentTile)
        {
            if (baseList.GroupUnitGap != StyleData.GroupGap)
            {
                baseList.GroupUnitGap = StyleData.GroupGap;
            }

            if (baseList.ColumnUnitGap != StyleData.ItemGap)
            {
                baseList.ColumnUnitGap = StyleData.ItemGap;
            }

            if (baseList.ItemFocusScaleValue != StyleData.FocusedScale)
            {
                baseList.ItemFocusScaleValue = StyleData.FocusedScale;
            }

            if (baseList.ItemEditModeSelectedScale != StyleData.SelectedScale)
            {
                baseList.ItemEditModeSelectedScale = StyleData.SelectedScale;
            }

            if (baseList.TitleUnitGap != StyleData.TitleGap)
            {
                baseList.TitleUnitGap = StyleData.TitleGap;
            }

            if (descriptionLayout.UnitSizeHeight != GetDescriptionSize())
            {
                descriptionLayout.UnitSizeHeight = GetDescriptionSize();
            }

            if (flexHLayout.UnitSizeHeight != StyleData.LayerHeight)
            {
                flexHLayout.UnitSizeHeight = StyleData.LayerHeight;
            }

            UpdateRotationSize(Focused);

            layerBg.UpdateLayout();
        }

        /// <summary>
        /// The title layout is detached from flexHLayout before it is disposed. The text box is
        /// erased whether or not the layout existed.
        /// </summary>
        private void DestroyLayerTitle()
        {
            if (layerTitleLayout != null)
            {
                flexHLayout?.Detach(layerTitleLayout);
                EraseUtil.DisposeAndErase(ref layerTitleLayout);
            }
            EraseUtil.DisposeAndErase(ref layerTitle);
        }
        /// <summary>
        /// The title spans the description width plus the left padding, meaning the content width
        /// minus the fixed column and folded sidebar. For example, 1460 + 60 = 1520. Its height is
        /// the title height plus its bottom padding and the list top padding.
        /// </summary>
        private void UpdateLayerTitle()
        {
            int defaultWidth = GetDescriptionUnitSizeWidth() + StyleData.ListLeftPadding;
            int defaultHeight = StyleData.LayerTitleData.Height;
            int layerTitleHeight = StyleData.LayerTitleData.Height + StyleData.LayerTitleData.BottomPadding + StyleData.ListTopPadding;

            if (layerTitleLayout == null)
            {
                layerTitleLayout = new Layout(LayoutTypes.Linear)
                {
                    UnitSize = new UnitSize(defaultWidth, layerTitleHeight),
                    PositionUsesPivotPoint = true,
                    ParentOrigin = ParentOrigin.TopLeft,
                    PivotPoint = PivotPoint.TopLeft,
                };
                layerTitleLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
                layerTitleLayout.UpdateLayout();

                if (flexHLayout != null)
                {
                    // The title layout is attached to flexHLayout only if the row exists. If it
                    // does not, the title layout is built but left unattached.
                    flexHLayout.Attach(layerTitleLayout);
                    flexHLayout.UpdateLayout();
                }
            }

            if (layerTitleLayout.UnitSizeWidth != defaultWidth)
            {
                layerTitleLayout.UnitSizeWidth = defaultWidth;
            }
            if (layerTitleLayout.UnitSizeHeight != layerTitleHeight)
            {
                layerTitleLayout.UnitSizeHeight = layerTitleHeight;
            }
            if (layerTitleLayout.LayoutParam.Padding.Left != StyleData.ListLeftPadding)
            {
                layerTitleLayout.LayoutParam.Padding.Left = StyleData.ListLeftPadding;
            }
            if (layerTitleLayout.LayoutParam.Padding.Top != StyleData.ListTopPadding)
            {
                layerTitleLayout.LayoutParam.Padding.Top = StyleData.ListTopPadding;
            }

            layerTitleLayout.UpdateLayout();

            if (layerTitle == null)
            {
                // The text box is inset by ListLeftPadding from the title layout width and uses
                // the title height itself.
                layerTitle = new TextBox("C_TextBoxSingleLine_01")
                {
                    UnitSize = new UnitSize(defaultWidth - StyleData.ListLeftPadding, defaultHeight),
                    PointSize = Constant.T24,
                    HorizontalAlign = HorizontalAlignment.Begin,
                    VerticalAlign = VerticalAlignment.Center,
                };
                layerTitle.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;

                layerTitleLayout.Add(layerTitle);
                layerTitleLayout.UpdateLayout();
            }

            if (layerTitle.Text != StyleData.LayerTitleData.Title)
            {
                layerTitle.Text = StyleData.LayerTitleData.Title;
                layerTitle.UpdateLayout();
            }

            if (layerTitle.UnitSizeHeight != defaultHeight)
            {
                layerTitle.UnitSizeHeight = defaultHeight;
            }

            FSLogger.InfoC("Title:[%s]", layerTitle.Text);
        }

        /// <summary>
        /// Refreshes padding without a layout pass and shows or removes the layer title according
        /// to the title type. It returns true only when the list height differed from LayerHeight,
        /// after resizing the row, both backgrounds and the list. Callers use that result to decide
        /// whether to relay out.
        /// </summary>
        private bool UpdateRotationSize(bool focused)
        {
            UpdateListPadding(focused, true);
            if (StyleData.TitleData?.Type == "layerwithgroup")
            {
                UpdateLayerTitle();
            }
            else
            {
                DestroyLayerTitle();
            }

            if (baseList.UnitSizeHeight != StyleData.LayerHeight)
            {
                FSLogger.DebugC("UpdateRotationSize = %s", focused ? "T" : "F");
                flexHLayout.UnitSizeHeight = StyleData.LayerHeight;
                if (layerListBackground != null)
                {
                    layerListBackground.UnitSizeHeight = StyleData.LayerHeight;
                }
                if (fixedAreaBGLayout != null)
                {
                    fixedAreaBGLayout.UnitSizeHeight = StyleData.LayerHeight;
                }
                baseList.UnitSizeHeight = StyleData.LayerHeight;
                return true;
            }
            return false;
        }

        public override ComponentBase BaseComponent()
        {
            return flexHLayout;
        }

        public override void ResetViews(bool needDefaultFocus = true, TileViewModel defaultFocus = null, bool withControlBridge = false)
        {
            // The poll timer is paused across the base reset and restarted only if it was running
            // beforehand.
            bool timerRunning = false;
            if (onShowTimer.IsRunning())
            {
                timerRunning = true;
                onShowTimer.Stop();
            }
            base.ResetViews(needDefaultFocus, defaultFocus, withControlBridge);
            FSLogger.InfoC("UsingFixedArea %s , fixedArea %s", vm.UsingFixedArea ? "T" : "F", fixedArea == null ? "is null" : "not null");
            // Three cases: create a fixed area that is needed but missing, refresh an existing
            // one, or tear it down and dispose its layouts.
            if (vm.UsingFixedArea && fixedArea == null)
            {
                UpdateContentBGLayout();
                CreateFixedArea();
            }
            else if (vm.UsingFixedArea && fixedArea != null)
            {
                UpdateFixedArea();
                RelayoutFixedArea();
            }
            else
            {
                DestroyFixedArea();
                UpdateContentBGLayout();
            }
            if (timerRunning)
            {
                OnShowTimerStart();
            }
        }

        /// <summary>
        /// Creates the list only once. It is skipped when base.CreateLayerView already provided
        /// baseList.
        /// </summary>
        private void CheckListStatus()
        {
            if (baseList == null)
            {
                CreateList();
                baseList.CreateListVisibilityTracker();
            }
        }

        internal override string GetLayerType()
        {
            return TYPE;
        }

        internal override void ListFocusGained()
        {
            skipDescriptionByLongpressKey = false;
            // Relayout happens only when the focus resize changed the height. The parent animates
            // unless an angle change is in progress.
            if (UpdateRotationSize(true))
            {
                layerBg.UpdateLayout();
                ParentUpdateLayout?.Invoke(!changingAngle);
            }

            base.ListFocusGained();
        }

        internal override void ListFocusLost(bool byHide = false)
        {
            skipDescriptionByLongpressKey = false;
            var result = UpdateRotationSize(false);

            if (result)
            {
                layerBg.UpdateLayout();
            }

            // On focus loss a visible description is hidden, unless the layout is being redone for
            // an angle change. The parent is notified only when the loss is not caused by hiding
            // the layer.
            if (informationVisible && !changingAngle)
            {
                HideInformation();
                if (!byHide)
                {
                    ParentUpdateLayout?.Invoke(true);
                }
            }
            else
            {
                // Without a description to hide, the parent is told only when the height actually
                // changed.
                if (!byHide & result)
                {
                    ParentUpdateLayout?.Invoke(!changingAngle);
                }
            }

            base.ListFocusLost(byHide);
        }

        internal override void ListFocusChange(int groupIndex, int itemIndex)
        {
            skipDescriptionByLongpressKey = false;

            if (listDescription != null)
            {
                // The current content is hidden without animation on every focus move. If the box
                // is open, ShowInformation restarts the debounce so new content appears after 150
                // ms of quiet.
                listDescription.HideDescription(false);
            }

            if (informationVisible)
            {
                ShowInformation();
            }

            TileViewModel focusTvm = bridge.GetDataItem(groupIndex, itemIndex);
            if (focusTvm != null)
            {
                ViewPluginBase plugin = focusTvm.ViewPlugObj as ViewPluginBase;
                if ((plugin?.NoListEffect ?? false) || (plugin?.NoScale ?? false))
                {
                    ListEffectEnable(false);
                }
                else
                {
                    ListEffectEnable(true);
                }
            }

            base.ListFocusChange(groupIndex, itemIndex);
        }

        /// <summary>
        /// Parent of the list: layerListBackground with a fixed area, flexHLayout without. It can
        /// be null before UpdateContentBGLayout has run.
        /// </summary>
        private Layout GetListBgLayout()
        {
            if (vm.UsingFixedArea)
            {
                return layerListBackground;
            }
            else
            {
                return flexHLayout;
            }
        }

        private void ListEffectEnable(bool enable)
        {
        }

        private void CreateList()
        {
            // Fixed-focus looping is used only when the style asks for it. Sizes and gaps come
            // from StyleData, and UpdateProperty resyncs them later.
            baseList = new FSNList(bridge, StyleData.FixedFocus ? LoopMode.FIXED_FOCUS : LoopMode.OFF)
            {
                Name = LogTag + ".list",
                UnitSizeHeight = StyleData.LayerHeight,
                GroupUnitGap = StyleData.GroupGap,
                ColumnUnitGap = StyleData.ItemGap,
                TitleUnitGap = StyleData.TitleGap,
                IsItemForFastScroll = true,
            };

            baseList.ExpandingClippingArea = new ClippingArea
            {
                ExpandingType = "Fixed",
                ClippingUnitArea = new Extents(0, 0, 37, 37)
            };
            // Padding is set without a layout pass because the list is not yet added to a parent.
            UpdateListPadding(Focused, true);
            baseList.LayoutParam.ExpandWidthToUIArea = true;
            baseList.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            baseList.ItemClickEvent += OnItemClickEvent;
            baseList.ListEvent += OnListEvent;
            baseList.KeyEvent += OnKeyEvent;
            baseList.ItemFocusScaleValue = StyleData.FocusedScale;
            baseList.ItemEditModeSelectedScale = StyleData.SelectedScale;

            Layout bg;
            if ((bg = GetListBgLayout()) != null)
            {
                bg.Add(baseList);
            }
            // A new list starts with its last focus at the first group and item.
            SetLastFocusIndex(0, 0, 0);
        }

        public override void Start()
        {
            base.Start();
            if (vm != null)
            {
                // Fixed-area change events are handled only between Start and Stop. Stop removes
                // this same handler.
                vm.ChangedFixedAreaData += ChangedFixedAreaData;
            }
        }
        public override void Stop(bool keepVM)
        {
            base.Stop(keepVM);
            if (vm != null)
            {
                vm.ChangedFixedAreaData -= ChangedFixedAreaData;
            }
        }
    }
}
