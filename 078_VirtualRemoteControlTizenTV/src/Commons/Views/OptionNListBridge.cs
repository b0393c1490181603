/*
 * Supplies a grouped row of option buttons to a FLUX list and runs a single hover tooltip that
 * names the button under the pointer. Callers pass nested lists of MenuItemId to UpdateItems. The
 * overridden bridge members read those groups to report counts, one fixed tile size and the
 * divider height. BindButton picks each tile's icons and color presets by id, and GetItemLabel
 * picks its caption. Sizing has an order: UpdateItems, then SetOrientation to choose the tile size
 * from the total item count, then CalculateNListSize for the width that FocusItem checks. The
 * tooltip is one shared Layout that CreateTextBox builds; ShowTextBox, UpdateTextBox, FocusItem
 * and hover handling all need it, and DestroyTextBox releases it.
 */
using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.FLUX.Component.Extension;
using VirtualRemoteControl.Core.Infrastructures;
using VirtualRemoteControl.Core.Shared;
using VirtualRemoteControl.TextResources;
using VirtualRemoteControl.TizenTV.Utils;

namespace VirtualRemoteControl.TizenTV.Commons.Views
{
    /// <summary>
    /// Keeps one layout state shared by every tile: a single tile size, one pair of gaps and a
    /// cached width. If the groups change and SetOrientation and CalculateNListSize are not run
    /// again, the sizes and width from the previous set stay in use.
    /// </summary>
    class OptionNListBridge : NListBridge
    {
        /// <summary>
        /// Divider between groups, in units. Its width counts once per boundary between groups in
        /// CalculateNListSize. SetOrientation keeps its height equal to the tile height, and
        /// GetGroupDividerProperty hands that height out.
        /// </summary>
        private UnitSize _dividerSize = new UnitSize(1, 7);
        /// <summary>
        /// Square size shared by every tile and returned by both expected-size overrides.
        /// SetOrientation sets it to 7 by 7, or to 6 by 6 when the groups hold 14 or more ids in
        /// total.
        /// </summary>
        private UnitSize _itemSize = new UnitSize(7, 7);
        /// <summary>
        /// Total list width in units, cached by CalculateNListSize. It is 0 until that method runs
        /// and goes stale when the groups or the tile size change afterwards. FocusItem compares it
        /// with 76 to choose the tooltip style.
        /// </summary>
        private int _nlistWidth = 0;
        /// <summary>
        /// Reported through NListGroupGap and reset to 2 by SetOrientation. It is not part of the
        /// width sum, which puts _itemGap next to each divider.
        /// </summary>
        private int _groupGap = 2;
        /// <summary>
        /// Spacing counted once per item and once per divider in CalculateNListSize, and reported
        /// through NListItemGap.
        /// </summary>
        private int _itemGap = 2;
        /// <summary>
        /// The one tooltip container. It is null until CreateTextBox runs, and the hover handler
        /// attaches this same instance to whichever tile is pressed.
        /// </summary>
        private Layout _textBoxLayout = null;
        /// <summary>
        /// Tooltip container size. Its width of 50 also feeds NListExtentStartEnd, so changing it
        /// shifts the list's start and end extent as well.
        /// </summary>
        private UnitSize _textBoxLayoutSize = new UnitSize(50, 13);
        /// <summary>
        /// Caption view inside the tooltip. FocusItem rewrites its text and horizontal alignment on
        /// every call.
        /// </summary>
        private TextBox _textBox = null;
        /// <summary>
        /// Caption area of 40 by 8 units, placed inside the 50 by 13 container.
        /// </summary>
        private UnitSize _textBoxSize = new UnitSize(40, 8);

        /// <summary>
        /// Ids grouped for display: the outer list holds the groups, and each inner list holds ids
        /// in display order. It is null until UpdateItems, and every count and lookup treats null
        /// as zero groups.
        /// </summary>
        private List<List<MenuItemId>> _groups = null;

        /// <summary>
        /// Services held for the bridge's lifetime. _sysMgr is read in FocusItem for the high
        /// contrast setting, and _logger records bad positions, unknown ids and hover states.
        /// </summary>
        private IServiceManager _svcMgr;
        private ISystemInfoManager _sysMgr;
        private ILogger _logger;
        private ITtsService _tts;

        /// <summary>
        /// Raised by the hover handler on pointer down with the hovered tile's view ID. It is a
        /// public delegate field, so subscribers assign or combine handlers on it directly. The
        /// null-conditional invoke means having no subscriber is fine.
        /// </summary>
        public Action<uint> TextBoxUpdateEvent;

        /// <summary>
        /// Reads the logger and TTS service from svcMgr once, at construction, so svcMgr must not
        /// be null. Services the manager returns later are not picked up by this instance. sysMgr
        /// is stored as given and is first used when FocusItem asks for the contrast mode.
        /// </summary>
        public OptionNListBridge(IServiceManager svcMgr, ISystemInfoManager sysMgr)
        {
            _svcMgr = svcMgr;
            _logger = _svcMgr.Logger;
            _tts = _svcMgr.TtsService;
            _sysMgr = sysMgr;
        }

        /// <summary>
        /// Resets the tile, divider and gap sizes to their defaults, then shrinks tiles to 6 units
        /// when GetGroupsItemCounts reports 14 or more ids. UpdateItems must run first for that
        /// count to mean anything. Run CalculateNListSize afterwards, because the cached width
        /// depends on the tile width set here. Example: 13 ids keep 7 by 7 tiles, while 14 ids give
        /// 6 by 6.
        /// </summary>
        public void SetOrientation(ContentPageOrientation orientation)
        {
            // The width is copied from the height so tiles stay square, and the divider height
            // follows the tile height so dividers match the row.
            _itemSize.Height = 7;
            _itemSize.Width = _itemSize.Height;
            _dividerSize.Height = _itemSize.Height;
            _itemGap = 2;
            _groupGap = 2;
            // The threshold applies to the sum over all groups, not to any one group: two groups
            // of 7, or groups of 5, 5 and 4, both reach 14.
            if (GetGroupsItemCounts() >= 14)
            {
                _itemSize.Height = 6;
                _itemSize.Width = _itemSize.Height;
                _dividerSize.Height = _itemSize.Height;

            }
        }

        /// <summary>
        /// Returns the cached value from CalculateNListSize without recomputing it, so it reads 0
        /// before the first calculation.
        /// </summary>
        public int NListWidth
        {
            get { return _nlistWidth; }
        }

        /// <summary>
        /// The list height equals the tile height, 7 or 6 units after SetOrientation.
        /// </summary>
        public int NListHeight
        {
            get { return _itemSize.Height; }
        }

        /// <summary>
        /// Fixed padding of 2 units. CalculateNListSize adds it at both ends, and
        /// NListExtentStartEnd subtracts it once.
        /// </summary>
        public int NListPadding
        {
            get { return 2; }
        }

        public int NListGroupGap
        {
            get { return _groupGap; }
        }

        public int NListItemGap
        {
            get { return _itemGap; }
        }

        /// <summary>
        /// Half the tooltip width, less half a tile and the padding, in integer units. With the
        /// 50-wide tooltip and a 7-wide tile this is 25 - 3 - 2 = 20, because 7 / 2 truncates to 3.
        /// A 6-wide tile also gives 25 - 3 - 2 = 20.
        /// </summary>
        public int NListExtentStartEnd
        {
            get { return _textBoxLayoutSize.Width / 2 - _itemSize.Width / 2 - NListPadding; }
        }

        /// <summary>
        /// Null before CreateTextBox runs, so readers must not assume a tooltip exists yet.
        /// </summary>
        public Layout TextBoxLayout
        {
            get { return _textBoxLayout; }
        }

        /// <summary>
        /// Stores the caller's list reference without copying it. Later edits to that list show up
        /// at once in counts, lookups and bound tiles. The tile size and cached width stay as last
        /// computed until SetOrientation and CalculateNListSize run again.
        /// </summary>
        public void UpdateItems(List<List<MenuItemId>> groups)
        {
            _groups = groups;
        }

        /// <summary>
        /// Sums, in units, one divider width plus one item gap per boundary between groups, one
        /// item gap plus one tile width per item, and the padding at both ends. Example with 7-wide
        /// tiles: groups of 3 and 4 items give (1 + 2) * 1 + (2 + 7) * 7 + 2 * 2 = 3 + 63 + 4 = 70.
        /// </summary>
        public void CalculateNListSize()
        {
            // Reset first, so a null group list yields 0 rather than keeping the previous width.
            _nlistWidth = 0;
            if (_groups != null)
            {
                // There is one fewer boundary than there are groups. An empty outer list gives -1
                // here, so the total comes to -3 + 0 + 4 = 1 rather than 0.
                int groupSpaceTotal = (_groups.Count - 1);
                int groupDividerTotal = (_dividerSize.Width + _itemGap) * groupSpaceTotal;
                _nlistWidth += groupDividerTotal;

                int itemCountTotal = 0;
                // Counts ids across all groups. An empty inner group adds nothing here but still
                // counts toward the boundaries above.
                foreach (var group in _groups)
                {
                    itemCountTotal += group.Count;
                }

                // Each item brings its own gap. For example, 14 items at width 6 add (2 + 6) * 14
                // = 112, and with two groups the full width is 3 + 112 + 4 = 119.
                _nlistWidth += (_itemGap + _itemSize.Width) * itemCountTotal;
                // Padding is added only when groups exist, which is why the null case stays at 0.
                _nlistWidth += NListPadding * 2;
            }
        }

        /// <summary>
        /// Builds the shared tooltip: a vertical flex layout holding one multi-line caption,
        /// anchored under its parent, given a background for the contrast flag passed in, and left
        /// hidden. Each call assigns new views to both fields, and DestroyTextBox releases whatever
        /// the fields hold at the time.
        /// </summary>
        public void CreateTextBox(bool isHighContrast)
        {
            // PositionY is a pixel offset of a quarter of 17 units below the anchor point. The
            // hover handler later replaces it with half a unit.
            _textBoxLayout = new Layout(LayoutTypes.FlexV)
            {
                Name = "ToolTip",
                UnitSize = _textBoxLayoutSize,
                UnitPositionX = 0,
                PositionY = (DisplayMetrics.Instance.UnitToPixel(17) / 4),
            };
            // Align and Padding.Left are overwritten by FocusItem on every focus, so the TopCenter
            // alignment and padding set here are only the starting values for the centered case.
            _textBoxLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            _textBoxLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            _textBoxLayout.LayoutParam.Padding.Top = 2;
            _textBoxLayout.LayoutParam.Align = Aligns.TopCenter;

            // Parent origin at bottom center, pivot at top center and PositionUsesPivotPoint on
            // together place the tooltip's top edge, centered, at the bottom edge of whatever it
            // is attached to.
            _textBoxLayout.ParentOrigin = ParentOrigin.BottomCenter;
            _textBoxLayout.PivotPoint = PivotPoint.TopCenter;
            _textBoxLayout.PositionUsesPivotPoint = true;

            // This starting text is shown only until FocusItem writes a label into the caption.
            _textBox = new TextBox("C_TextBoxMultiLine_01")
            {
                Text = "Recordings",
                UnitSize = _textBoxSize,
                PointSize = Constant.T20,
                TextWeight = "QuavilorOneUI_600",
                ThemeTextColorChip = "CC_Basic1100",
                VerticalAlign = VerticalAlignment.Top,
                PositionUsesPivotPoint = true,
            };
            // The caption's pivot is set to its top left after it is added. With
            // PositionUsesPivotPoint enabled in the initializer, that corner becomes its reference
            // point inside the container.
            _textBoxLayout.Add(_textBox);
            _textBox.PivotPoint = PivotPoint.TopLeft;

            // Lays the container out once with its child in place, before it is hidden.
            _textBoxLayout.UpdateLayout();

            // The background follows the flag passed to this method. FocusItem later asks the
            // system manager instead, so a contrast change is picked up on the next focus.
            _textBoxLayout.BackgroundImage = isHighContrast ? ImagePathUtility.GetFilePath("control_name_bg_hc.png") : ImagePathUtility.GetFilePath("control_name_bg.png");
            // Starts hidden. ShowTextBox or FocusItem makes it visible.
            _textBoxLayout.Hide();
        }

        /// <summary>
        /// Releases the tooltip container and then the caption through the FLUX destroy helper,
        /// checking each field separately. Any field that is null, for example before CreateTextBox
        /// has ever run, is skipped.
        /// </summary>
        public void DestroyTextBox()
        {
            if (_textBoxLayout != null)
            {
                FluxDestroyUtility.DestroyView(ref _textBoxLayout);
            }
            if (_textBox != null)
            {
                FluxDestroyUtility.DestroyView(ref _textBox);
            }
        }

        /// <summary>
        /// Shows the tooltip only when it is hidden. It reads _textBoxLayout without a null check,
        /// so CreateTextBox must have run first.
        /// </summary>
        public void ShowTextBox()
        {
            if (!_textBoxLayout.Visibility)
            {
                _textBoxLayout.Show();
            }
        }

        /// <summary>
        /// Logs and relays out the tooltip after outside changes. Like ShowTextBox, it needs
        /// CreateTextBox to have run first.
        /// </summary>
        public void UpdateTextBox()
        {
            _logger.Info("UpdateTextBox");
            _textBoxLayout.UpdateLayout();
        }

        /// <summary>
        /// Writes the label of the id at the given position into the caption, picks the tooltip's
        /// alignment, horizontal offset and background, then shows it and lays it out. An out of
        /// range position makes GetItem log and return MenuItemId.None. GetItemLabel has no case
        /// for None, so the caption becomes a single space.
        /// </summary>
        public void FocusItem(int groupIndex, int itemIndex)
        {
            var item = GetItem(groupIndex, itemIndex);
            _textBox.Text = GetItemLabel(item);

            // Edge styling applies only when the cached width is over 76 units and the focus is on
            // the very first item. Example: one group of 8 tiles at width 7 gives 8 * 9 + 4 = 76,
            // which is not over, so the tooltip stays centered. Nine tiles give 85, so item (0, 0)
            // gets the edge style.
            if ((_nlistWidth > 76) && (groupIndex == 0) && (itemIndex == 0))
            {
                // Caption text starts at the left, the container gets 2 units of left padding and
                // aligns left center, replacing the centered setup of the other branch.
                _textBox.HorizontalAlign = HorizontalAlignment.Begin;
                _textBoxLayout.LayoutParam.Padding.Left = 2;
                _textBoxLayout.LayoutParam.Align = Aligns.LeftCenter;
                // Right-to-left direction flips the sign of the shift and uses the rightmost
                // background. Left-to-right shifts the same distance the other way and uses the
                // leftmost background.
                if (SystemProperty.Instance.UIDirection == UIDirection.RTL)
                {
                    // The shift is half the pixel value of 37 units, written to PositionX in
                    // pixels.
                    _textBoxLayout.PositionX = -(DisplayMetrics.Instance.UnitToPixel(37) / 2);
                    _textBoxLayout.BackgroundImage = _sysMgr.IsHighContrast() ? ImagePathUtility.GetFilePath("control_name_bg_rightmost_hc.png") : ImagePathUtility.GetFilePath("control_name_bg_rightmost.png");
                }
                else
                {
                    _textBoxLayout.PositionX = (DisplayMetrics.Instance.UnitToPixel(37) / 2);
                    _textBoxLayout.BackgroundImage = _sysMgr.IsHighContrast() ? ImagePathUtility.GetFilePath("control_name_bg_leftmost_hc.png") : ImagePathUtility.GetFilePath("control_name_bg_leftmost.png");
                }
            }
            else
            {
                // Centered case. UnitPositionX goes back to 0 so a shift from an earlier
                // first-item focus does not carry over, and the plain background returns.
                _textBox.HorizontalAlign = HorizontalAlignment.Center;
                _textBoxLayout.LayoutParam.Padding.Left = 0;
                _textBoxLayout.LayoutParam.Align = Aligns.TopCenter;
                _textBoxLayout.UnitPositionX = 0;
                // The contrast mode is read from the system manager on every focus change, not
                // from the flag passed to CreateTextBox.
                _textBoxLayout.BackgroundImage = _sysMgr.IsHighContrast() ? ImagePathUtility.GetFilePath("control_name_bg_hc.png") : ImagePathUtility.GetFilePath("control_name_bg.png");
            }
            // Shown only if hidden, then laid out so the new text, alignment and padding take
            // effect together.
            if (!_textBoxLayout.Visibility)
            {
                _textBoxLayout.Show();
            }
            _textBoxLayout.UpdateLayout();
        }


        /// <summary>
        /// Every tile reports the same width at any position, taken from the current tile size.
        /// </summary>
        public override int GetExpectedWidth(int groupIndex, int itemIndex)
        {
            return _itemSize.Width;
        }

        /// <summary>
        /// The same tile size is reported for every position, matching what OnCreateItemView gives
        /// each tile.
        /// </summary>
        public override UnitSize ExpectedItemUnitSize(int groupIndex, int itemIndex)
        {
            return _itemSize;
        }

        /// <summary>
        /// Dictionary.Add throws when the key already exists, so the map passed in must not already
        /// contain UnitSizeHeight. The value equals the tile height after SetOrientation.
        /// </summary>
        public override void GetGroupDividerProperty(int groupIndex, Dictionary<string, object> propertyMap)
        {
            // Only the height is supplied here; the divider width is used only in the width sum.
            propertyMap.Add("UnitSizeHeight", _dividerSize.Height);
        }

        /// <summary>
        /// Zero when no groups have been given, which makes the list empty.
        /// </summary>
        public override int GetGroupCount()
        {
            if (_groups != null)
            {
                return _groups.Count;
            }
            return 0;
        }

        /// <summary>
        /// An out of range group index, or having no groups, gives 0 instead of throwing.
        /// IsValidItemIndex relies on this.
        /// </summary>
        public override int GetItemCount(int groupIndex)
        {
            if (!IsValidGroupIndex(groupIndex))
            {
                return 0;
            }
            return _groups[groupIndex].Count;
        }

        /// <summary>
        /// Looks up the id and styles the tile. An out of range position binds MenuItemId.None,
        /// which falls to BindButton's default case and is logged. The hard cast throws if the view
        /// is not an ImageTileBasic, so views must come from OnCreateItemView.
        /// </summary>
        public override void OnBindItemView(Component itemView, int groupIndex, int itemIndex)
        {
            var item = GetItem(groupIndex, itemIndex);
            BindButton(item, (ImageTileBasic)itemView);
        }

        /// <summary>
        /// Creates a bare rounded tile of the current tile size for any viewType; its icons and
        /// colors come later from BindButton. Focusable is false and the default focus and select
        /// motions are off, so the tile does not take key focus by itself.
        /// </summary>
        public override Component OnCreateItemView(string viewType)
        {
            var item = new ImageTileBasic("C_ImageTileBasic_03")
            {
                UnitSize = _itemSize,
                BackgroundPlateType = "Round",
                DefaultFocusMotionEnabled = false,
                DefaultSelectMotionEnabled = false,
                Focusable = false,
            };
            // Hover drives the tooltip. LeaveRequired asks NUI to deliver the Leave state when the
            // pointer leaves the tile, which the handler needs in order to detach the tooltip.
            item.HoverEvent += OnItemHoverEvent;
            item.LeaveRequired = true;

            return item;
        }

        /// <summary>
        /// Reads the state of the first hover point. Down attaches the shared tooltip to the
        /// hovered tile, sets its vertical offset to half a unit in pixels and reports the tile's
        /// ID. Leave detaches the tooltip again. The other listed states are ignored, and any state
        /// outside the list is logged. Returning true marks the event as consumed.
        /// </summary>
        private bool OnItemHoverEvent(object source, Tizen.NUI.BaseComponents.View.HoverEventArgs e)
        {
            // Only point 0 is read, so any further points in the same event are ignored.
            var state = e.Hover.GetState(0);
            _logger.Info($"state : {state}");

            switch (state)
            {
                case PointStateType.Down:
                    {
                        // The as cast yields null for a source that is not an ImageTileBasic,
                        // which skips all tooltip work.
                        var itemView = source as ImageTileBasic;
                        if (itemView != null)
                        {
                            // There is one tooltip, so every Down attaches the same instance.
                            // PositionY replaces the quarter of 17 units set in CreateTextBox.
                            itemView.Attach(_textBoxLayout);
                            _textBoxLayout.PositionY = (DisplayMetrics.Instance.UnitToPixel(1) / 2);
                            // Subscribers receive the NUI view ID, not group or item indices. The
                            // caption text is not changed here.
                            TextBoxUpdateEvent?.Invoke(itemView.ID);
                        }
                    }
                    break;
                case PointStateType.Leave:
                    {
                        var itemView = source as ImageTileBasic;
                        // The null-conditional call skips sources that are not tiles.
                        itemView?.Detach(_textBoxLayout);
                    }
                    break;
                // These states need no action. Only states outside this list reach the logging
                // default.
                case PointStateType.Up:
                case PointStateType.Motion:
                case PointStateType.Stationary:
                case PointStateType.Interrupted:
                    break;
                default:
                    _logger.Info($"hover state : {state}");
                    break;
            }
            return true;
        }

        /// <summary>
        /// Disposes the tile when one is given. A null view is ignored.
        /// </summary>
        public override void OnDestroyItemView(Component itemView)
        {
            if (itemView != null)
            {
                itemView.Dispose();
            }
        }

        /// <summary>
        /// True only for 0 up to the group count minus one. With null groups the count is 0, so
        /// every index fails.
        /// </summary>
        private bool IsValidGroupIndex(int groupIndex)
        {
            if ((groupIndex >= 0) && (groupIndex < GetGroupCount()))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Calls GetItemCount, which returns 0 for a bad group index, so this check also rejects
        /// invalid groups. Example: with 2 groups, position (5, 0) fails because 0 &lt; 0 is false.
        /// </summary>
        private bool IsValidItemIndex(int groupIndex, int itemIndex)
        {
            if ((itemIndex >= 0) && (itemIndex < GetItemCount(groupIndex)))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns the id at the position. Otherwise it logs both indices as an error and returns
        /// MenuItemId.None, which callers must treat as no item.
        /// </summary>
        public MenuItemId GetItem(int groupIndex, int itemIndex)
        {
            if (!IsValidItemIndex(groupIndex, itemIndex))
            {
                _logger.Error($"[{groupIndex}, {itemIndex}]");
                return MenuItemId.None;
            }
            return _groups[groupIndex][itemIndex];
        }

        /// <summary>
        /// Scans every group in order and returns true with the id's position, or false with both
        /// outputs left at -1. The break leaves only the inner loop, so the scan carries on through
        /// later groups. When an id appears in several groups, the result is its first slot in the
        /// last such group. Example: finding A in [[A], [B, A]] gives (1, 1).
        /// </summary>
        public bool TryGetGroupAndItemIndex(MenuItemId menuItemId, out int groupIndex, out int itemIndex)
        {
            // Outputs are set before the scan, so a miss, or null groups, leaves -1 and -1.
            groupIndex = -1;
            itemIndex = -1;
            bool find = false;
            if (_groups != null)
            {
                for (int gIndex = 0; gIndex < _groups.Count; gIndex++)
                {
                    var nlistGroup = _groups[gIndex];
                    for (int iIndex = 0; iIndex < nlistGroup.Count; iIndex++)
                    {
                        MenuItemId item = nlistGroup[iIndex];
                        // The enum values are compared directly, so MenuItemId.None is found only
                        // if a group actually holds it.
                        if (menuItemId == item)
                        {
                            groupIndex = gIndex;
                            itemIndex = iIndex;
                            find = true;
                            break;
                        }
                    }
                }
            }
            return find;
        }


        /// <summary>
        /// Sets the tile's plane color preset, its main image for each state and its overlay preset
        /// from the id, then lays the tile out. The presets are cleared first, so a tile bound
        /// again keeps nothing from an earlier id. An id with no case keeps them cleared and is
        /// logged. Each call also writes an error-level log line naming the id.
        /// </summary>
        private void BindButton(MenuItemId menuItemId, ImageTileBasic tile)
        {
            // Clearing before the switch means each case needs to set only what it uses.
            tile.ThemeColor["PlaneColorInternal"].ColorPreset = null;
            // Overlay coloring is turned on for every id; the overlay preset chosen below decides
            // the tint.
            tile.MainImageUseOverlayColor = true;
            tile.MainImageThemeOverlayColorPreset = null;
            // The cases fall into three styles. Most use CP_Control_Option for both plane and
            // overlay, with one icon for every state. The recordings and settings ids use
            // CP_Plane110, separate _f icons for focus and hover, and the resource change overlay.
            // Menu-style ids use CP_Plane110 with the CP_Info1100 overlay.
            switch (menuItemId)
            {
                // Uses the same icon and presets as Option_TVKey_Antenna_Type further down, so the
                // two tiles look identical.
                case MenuItemId.Option_Antenna:
                    tile.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Control_Option";
                    // Normal, Focused and Hovered each get an image URL built by ImagePathUtility
                    // from the icon folder path and file name.
                    tile.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_antenna.svg"));
                    tile.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_antenna.svg"));
                    tile.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_antenna.svg"));
                    // The overlay preset matches the plane preset in this default option style.
                    tile.MainImageThemeOverlayColorPreset = "CP_Control_Option";
                    break;
                case MenuItemId.Option_BDPower:
                    tile.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Control_Option";
                    tile.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_bd_power.svg"));
                    tile.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_bd_power.svg"));
                    tile.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_bd_power.svg"));
                    tile.MainImageThemeOverlayColorPreset = "CP_Control_Option";
                    break;
                // Settings style: plane CP_Plane110, the _n icon for normal, the _f icon for
                // focused and hovered, and the resource change overlay.
                case MenuItemId.BlackBoxSettings:
                    tile.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Plane110";
                    tile.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_bdplayersettings_n.svg"));
                    tile.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_bdplayersettings_f.svg"));
                    tile.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_bdplayersettings_f.svg"));
                    // This overlay preset is shared only with the recordings cases.
                    tile.MainImageThemeOverlayColorPreset = "CP_Control_Resource_Change_Option";
                    break;
                // Color key buttons each map to their own icon file. Lettered variants add a
                // suffix such as _b, _d or _x.
                case MenuItemId.Blue:
                    tile.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Control_Option";
                    tile.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_blue.svg"));
                    tile.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_blue.svg"));
                    tile.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_blue.svg"));
                    tile.MainImageThemeOverlayColorPreset = "CP_Control_Option";
                    break;
                case MenuItemId.BlueB:
                    tile.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Control_Option";
                    tile.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_blue_b.svg"));
                    tile.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_blue_b.svg"));
                    tile.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_blue_b.svg"));
                    tile.MainImageThemeOverlayColorPreset = "CP_Control_Option";
                    break;
                case MenuItemId.BlueD:
                    tile.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Control_Option";
                    tile.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_blue_d.svg"));
                    tile.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_blue_d.svg"));
                    tile.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_blue_d.svg"));
                    tile.MainImageThemeOverlayColorPreset = "CP_Control_Option";
                    break;
                case MenuItemId.BlueX:
                    tile.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Control_Option";
                    tile.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_blue_x.svg"));
                    tile.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_blue_x.svg"));
                    tile.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_blue_x.svg"));
                    tile.MainImageThemeOverlayColorPreset = "CP_Control_Option";
                    break;
                // Option style with an icon named for the id; the same pattern repeats for the
                // power, menu and filter buttons that follow.
                case MenuItemId.Option_BSCS4K:
                    tile.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Control_Option";
                    tile.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_bscs4k.svg"));
                    tile.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_bscs4k.svg"));
                    tile.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_bscs4k.svg"));
                    tile.MainImageThemeOverlayColorPreset = "CP_Control_Option";
                    break;
                case MenuItemId.Option_CableBoxPower:
                    tile.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Control_Option";
                    tile.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_cablebox_power.svg"));
                    tile.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_cablebox_power.svg"));
                    tile.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_cablebox_power.svg"));
                    tile.MainImageThemeOverlayColorPreset = "CP_Control_Option";
                    break;
                case MenuItemId.Option_CableBoxMenu:
                    tile.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Control_Option";
                    tile.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_cableboxmenu.svg"));
                    tile.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_cableboxmenu.svg"));
                    tile.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_cableboxmenu.svg"));
                    tile.MainImageThemeOverlayColorPreset = "CP_Control_Option";
                    break;
                case MenuItemId.Option_ChannelFilter:
                    tile.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Control_Option";
                    tile.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_cf.svg"));
                    tile.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_cf.svg"));
                    tile.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_cf.svg"));
                    tile.MainImageThemeOverlayColorPreset = "CP_Control_Option";
                    break;
                // Option style; the icon file name keeps its upper-case CI exactly, because the
                // path is passed as written.
                case MenuItemId.Option_CIMenu:
                    tile.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Control_Option";
                    tile.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_CI_menu.svg"));
                    tile.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_CI_menu.svg"));
                    tile.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_CI_menu.svg"));
                    tile.MainImageThemeOverlayColorPreset = "CP_Control_Option";
                    break;
                case MenuItemId.Option_CS:
                    tile.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Control_Option";
                    tile.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_cs.svg"));
                    tile.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_cs.svg"));
                    tile.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_cs.svg"));
                    tile.MainImageThemeOverlayColorPreset = "CP_Control_Option";
                    break;
                // Short letter id in the default option style; its caption in GetItemLabel is
                // fixed text rather than a resource.
                case MenuItemId.Option_D:
                    tile.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Control_Option";
                    tile.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_d.svg"));
                    tile.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_d.svg"));
                    tile.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_d.svg"));
                    tile.MainImageThemeOverlayColorPreset = "CP_Control_Option";
                    break;
                case MenuItemId.Option_Dash:
                    tile.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Control_Option";
                    tile.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_dash.svg"));
                    tile.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_dash.svg"));
                    tile.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_dash.svg"));
                    tile.MainImageThemeOverlayColorPreset = "CP_Control_Option";
                    break;
                case MenuItemId.Option_Data:
                    tile.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Control_Option";
                    tile.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_data.svg"));
                    tile.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_data.svg"));
                    tile.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_data.svg"));
                    tile.MainImageThemeOverlayColorPreset = "CP_Control_Option";
                    break;
                // Menu style. The overlay preset is set before the plane here, which gives the
                // same result because the preset values are independent.
                case MenuItemId.Option_DiscMenu:
                    tile.MainImageThemeOverlayColorPreset = "CP_Info1100";
                    tile.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Plane110";
                    tile.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_discmenu.svg"));
                    tile.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_discmenu.svg"));
                    tile.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_discmenu.svg"));
                    break;
                case MenuItemId.Option_DiskTray:
                    tile.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Control_Option";
                    tile.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_disktray.svg"));
                    tile.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_disktray.svg"));
                    tile.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_disktray.svg"));
                    tile.MainImageThemeOverlayColorPreset = "CP_Control_Option";
                    break;
                // Recordings style, shared with Option_Recordings and RoadyRecordings below:
                // CP_Plane110, separate _f images for focus and hover, and the resource change
                // overlay.
                case MenuItemId.DriverRecordings:
                    tile.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Plane110";
                    tile.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_livetv_recordings.svg"));
                    tile.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_livetv_recordings_f.svg"));
                    tile.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_livetv_recordings_f.svg"));
                    // The resource change overlay is applied over the livetv recordings icons.
                    tile.MainImageThemeOverlayColorPreset = "CP_Control_Resource_Change_Option";
                    break;
                case MenuItemId.Option_Enter:
                    tile.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Control_Option";
                    tile.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_enter.svg"));
                    tile.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_enter.svg"));
                    tile.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_enter.svg"));
                    tile.MainImageThemeOverlayColorPreset = "CP_Control_Option";
                    break;
                // Uses the same icon file as Option_Plus12Hours.
                case MenuItemId.Option_Fastforward:
                    tile.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Control_Option";
                    tile.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_ff.svg"));
                    tile.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_ff.svg"));
                    tile.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_ff.svg"));
                    tile.MainImageThemeOverlayColorPreset = "CP_Control_Option";
                    break;
                // Plain color key in the default option style.
                case MenuItemId.Green:
                    tile.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Control_Option";
                    tile.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_green.svg"));
                    tile.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_green.svg"));
                    tile.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_green.svg"));
                    tile.MainImageThemeOverlayColorPreset = "CP_Control_Option";
                    break;
                case MenuItemId.GreenA:
                    tile.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Control_Option";
                    tile.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_green_a.svg"));
                    tile.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_green_a.svg"));
                    tile.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_green_a.svg"));
                    tile.MainImageThemeOverlayColorPreset = "CP_Control_Option";
                    break;
                case MenuItemId.GreenB:
                    tile.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Control_Option";
                    tile.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_green_b.svg"));
                    tile.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_green_b.svg"));
                    tile.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_green_b.svg"));
                    tile.MainImageThemeOverlayColorPreset = "CP_Control_Option";
                    break;
                case MenuItemId.GreenD:
                    tile.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Control_Option";
                    tile.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_green_d.svg"));
                    tile.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_green_d.svg"));
                    tile.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_green_d.svg"));
                    tile.MainImageThemeOverlayColorPreset = "CP_Control_Option";
                    break;
                // Menu style with the stbhome icon.
                case MenuItemId.Option_Home:
                    tile.MainImageThemeOverlayColorPreset = "CP_Info1100";
                    tile.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Plane110";
                    tile.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_stbhome.svg"));
                    tile.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_stbhome.svg"));
                    tile.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_stbhome.svg"));
                    break;
                case MenuItemId.Option_HTSPower:
                    tile.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Control_Option";
                    tile.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_hts_power.svg"));
                    tile.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_hts_power.svg"));
                    tile.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_hts_power.svg"));
                    tile.MainImageThemeOverlayColorPreset = "CP_Control_Option";
                    break;
                // Option style; the source and power buttons for this device differ only in icon
                // file.
                case MenuItemId.Option_HTSSource:
                    tile.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Control_Option";
                    tile.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_hts_source.svg"));
                    tile.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_hts_source.svg"));
                    tile.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_hts_source.svg"));
                    tile.MainImageThemeOverlayColorPreset = "CP_Control_Option";
                    break;
                case MenuItemId.Option_Info:
                    tile.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Control_Option";
                    tile.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_info.svg"));
                    tile.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_info.svg"));
                    tile.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_info.svg"));
                    tile.MainImageThemeOverlayColorPreset = "CP_Control_Option";
                    break;
                // Uses the prev icon, the same file as Option_Previous.
                case MenuItemId.Option_Last:
                    tile.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Control_Option";
                    tile.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_prev.svg"));
                    tile.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_prev.svg"));
                    tile.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_prev.svg"));
                    tile.MainImageThemeOverlayColorPreset = "CP_Control_Option";
                    break;
                // Uses the rew icon, the same file as Option_Rewind.
                case MenuItemId.Option_Minus12Hours:
                    tile.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Control_Option";
                    tile.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_rew.svg"));
                    tile.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_rew.svg"));
                    tile.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_rew.svg"));
                    tile.MainImageThemeOverlayColorPreset = "CP_Control_Option";
                    break;
                case MenuItemId.Option_Next:
                    tile.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Control_Option";
                    tile.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_next.svg"));
                    tile.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_next.svg"));
                    tile.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_next.svg"));
                    tile.MainImageThemeOverlayColorPreset = "CP_Control_Option";
                    break;
                // The generic option button in the default option style.
                case MenuItemId.Option:
                    tile.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Control_Option";
                    tile.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_option.svg"));
                    tile.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_option.svg"));
                    tile.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_option.svg"));
                    tile.MainImageThemeOverlayColorPreset = "CP_Control_Option";
                    break;
                case MenuItemId.Option_PlayDisc:
                    tile.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Control_Option";
                    tile.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_playdisc.svg"));
                    tile.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_playdisc.svg"));
                    tile.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_playdisc.svg"));
                    tile.MainImageThemeOverlayColorPreset = "CP_Control_Option";
                    break;
                // Shares the ff icon with Option_Fastforward.
                case MenuItemId.Option_Plus12Hours:
                    tile.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Control_Option";
                    tile.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_ff.svg"));
                    tile.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_ff.svg"));
                    tile.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_ff.svg"));
                    tile.MainImageThemeOverlayColorPreset = "CP_Control_Option";
                    break;
                case MenuItemId.Option_Power:
                    tile.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Control_Option";
                    tile.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_power.svg"));
                    tile.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_power.svg"));
                    tile.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_power.svg"));
                    tile.MainImageThemeOverlayColorPreset = "CP_Control_Option";
                    break;
                case MenuItemId.Option_Previous:
                    tile.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Control_Option";
                    tile.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_prev.svg"));
                    tile.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_prev.svg"));
                    tile.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_prev.svg"));
                    tile.MainImageThemeOverlayColorPreset = "CP_Control_Option";
                    break;
                case MenuItemId.Option_Recall:
                    tile.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Control_Option";
                    tile.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_recall.svg"));
                    tile.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_recall.svg"));
                    tile.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_recall.svg"));
                    tile.MainImageThemeOverlayColorPreset = "CP_Control_Option";
                    break;
                case MenuItemId.Option_Record:
                    tile.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Control_Option";
                    tile.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_record.svg"));
                    tile.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_record.svg"));
                    tile.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_record.svg"));
                    tile.MainImageThemeOverlayColorPreset = "CP_Control_Option";
                    break;
                // Two ids share this case and so get identical styling; they share a label in
                // GetItemLabel as well.
                case MenuItemId.Option_Recordings:
                case MenuItemId.RoadyRecordings:
                    tile.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Plane110";
                    tile.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_livetv_recordings.svg"));
                    tile.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_livetv_recordings_f.svg"));
                    tile.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_livetv_recordings_f.svg"));
                    // Same overlay preset as DriverRecordings, so all three recordings ids look
                    // alike.
                    tile.MainImageThemeOverlayColorPreset = "CP_Control_Resource_Change_Option";
                    break;
                case MenuItemId.Option_RelatedMenus:
                    tile.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Control_Option";
                    tile.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_relatedmenu.svg"));
                    tile.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_relatedmenu.svg"));
                    tile.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_relatedmenu.svg"));
                    tile.MainImageThemeOverlayColorPreset = "CP_Control_Option";
                    break;
                case MenuItemId.Option_Rewind:
                    tile.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Control_Option";
                    tile.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_rew.svg"));
                    tile.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_rew.svg"));
                    tile.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_rew.svg"));
                    tile.MainImageThemeOverlayColorPreset = "CP_Control_Option";
                    break;
                // Menu style with the schedule manager icon.
                case MenuItemId.Option_ScheduleManager:
                    tile.MainImageThemeOverlayColorPreset = "CP_Info1100";
                    tile.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Plane110";
                    tile.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_schedulemanager.svg"));
                    tile.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_schedulemanager.svg"));
                    tile.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_schedulemanager.svg"));
                    break;
                // Menu style with the select device icon.
                case MenuItemId.Option_SelectDevice:
                    tile.MainImageThemeOverlayColorPreset = "CP_Info1100";
                    tile.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Plane110";
                    tile.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_selectdevice.svg"));
                    tile.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_selectdevice.svg"));
                    tile.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_selectdevice.svg"));
                    break;
                case MenuItemId.Option_SignalInfo:
                    tile.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Control_Option";
                    tile.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_signalInfo.svg"));
                    tile.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_signalInfo.svg"));
                    tile.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_signalInfo.svg"));
                    tile.MainImageThemeOverlayColorPreset = "CP_Control_Option";
                    break;
                // Option style for the sound mode button.
                case MenuItemId.Option_SoundMode:
                    tile.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Control_Option";
                    tile.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_soundmode.svg"));
                    tile.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_soundmode.svg"));
                    tile.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_soundmode.svg"));
                    tile.MainImageThemeOverlayColorPreset = "CP_Control_Option";
                    break;
                case MenuItemId.Option_Stop:
                    tile.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Control_Option";
                    tile.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_stop.svg"));
                    tile.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_stop.svg"));
                    tile.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_stop.svg"));
                    tile.MainImageThemeOverlayColorPreset = "CP_Control_Option";
                    break;
                case MenuItemId.Option_Teletext:
                    tile.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Control_Option";
                    tile.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_teletext.svg"));
                    tile.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_teletext.svg"));
                    tile.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_teletext.svg"));
                    tile.MainImageThemeOverlayColorPreset = "CP_Control_Option";
                    break;
                case MenuItemId.Option_Terrestrial:
                    tile.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Control_Option";
                    tile.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_telestrial.svg"));
                    tile.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_telestrial.svg"));
                    tile.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_telestrial.svg"));
                    tile.MainImageThemeOverlayColorPreset = "CP_Control_Option";
                    break;
                // Option style for the time shift button.
                case MenuItemId.Option_TimeShift:
                    tile.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Control_Option";
                    tile.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_timeshift.svg"));
                    tile.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_timeshift.svg"));
                    tile.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_timeshift.svg"));
                    tile.MainImageThemeOverlayColorPreset = "CP_Control_Option";
                    break;
                // Menu style with the title menu icon.
                case MenuItemId.Option_TitleMenu:
                    tile.MainImageThemeOverlayColorPreset = "CP_Info1100";
                    tile.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Plane110";
                    tile.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_titlemenu.svg"));
                    tile.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_titlemenu.svg"));
                    tile.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_titlemenu.svg"));
                    break;
                case MenuItemId.Option_Tools:
                    tile.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Control_Option";
                    tile.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_tools.svg"));
                    tile.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_tools.svg"));
                    tile.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_tools.svg"));
                    tile.MainImageThemeOverlayColorPreset = "CP_Control_Option";
                    break;
                // Lettered color keys; their order among the cases does not matter because the
                // switch matches by value.
                case MenuItemId.RedA:
                    tile.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Control_Option";
                    tile.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_red_a.svg"));
                    tile.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_red_a.svg"));
                    tile.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_red_a.svg"));
                    tile.MainImageThemeOverlayColorPreset = "CP_Control_Option";
                    break;
                case MenuItemId.YellowC:
                    tile.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Control_Option";
                    tile.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_yellow_c.svg"));
                    tile.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_yellow_c.svg"));
                    tile.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_yellow_c.svg"));
                    tile.MainImageThemeOverlayColorPreset = "CP_Control_Option";
                    break;
                case MenuItemId.Red:
                    tile.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Control_Option";
                    tile.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_red.svg"));
                    tile.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_red.svg"));
                    tile.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_red.svg"));
                    tile.MainImageThemeOverlayColorPreset = "CP_Control_Option";
                    break;
                // Plain yellow key in the default option style.
                case MenuItemId.Yellow:
                    tile.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Control_Option";
                    tile.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_yellow.svg"));
                    tile.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_yellow.svg"));
                    tile.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_yellow.svg"));
                    tile.MainImageThemeOverlayColorPreset = "CP_Control_Option";
                    break;
                case MenuItemId.RedC:
                    tile.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Control_Option";
                    tile.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_red_c.svg"));
                    tile.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_red_c.svg"));
                    tile.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_red_c.svg"));
                    tile.MainImageThemeOverlayColorPreset = "CP_Control_Option";
                    break;
                case MenuItemId.YellowA:
                    tile.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Control_Option";
                    tile.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_yellow_a.svg"));
                    tile.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_yellow_a.svg"));
                    tile.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_yellow_a.svg"));
                    tile.MainImageThemeOverlayColorPreset = "CP_Control_Option";
                    break;
                case MenuItemId.RedB:
                    tile.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Control_Option";
                    tile.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_red_b.svg"));
                    tile.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_red_b.svg"));
                    tile.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_red_b.svg"));
                    tile.MainImageThemeOverlayColorPreset = "CP_Control_Option";
                    break;
                case MenuItemId.YellowY:
                    tile.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Control_Option";
                    tile.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_yellow_y.svg"));
                    tile.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_yellow_y.svg"));
                    tile.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_yellow_y.svg"));
                    tile.MainImageThemeOverlayColorPreset = "CP_Control_Option";
                    break;
                // Reuses the cable box menu icon of Option_CableBoxMenu, but in menu style with
                // CP_Plane110 and the CP_Info1100 overlay instead of CP_Control_Option.
                case MenuItemId.VirtualTVMenu:
                    tile.MainImageThemeOverlayColorPreset = "CP_Info1100";
                    tile.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Plane110";
                    tile.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_cableboxmenu.svg"));
                    tile.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_cableboxmenu.svg"));
                    tile.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_cableboxmenu.svg"));
                    break;
                // Same icon and presets as Option_Antenna.
                case MenuItemId.Option_TVKey_Antenna_Type:
                    tile.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Control_Option";
                    tile.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_antenna.svg"));
                    tile.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_antenna.svg"));
                    tile.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_antenna.svg"));
                    tile.MainImageThemeOverlayColorPreset = "CP_Control_Option";
                    break;
                // Option style with the play and pause icon.
                case MenuItemId.VirtualPlaybackMenu:
                    tile.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Control_Option";
                    tile.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_playpause.svg"));
                    tile.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_playpause.svg"));
                    tile.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", ImagePathUtility.GetFilePath("option_color_buttons/control_icon_playpause.svg"));
                    tile.MainImageThemeOverlayColorPreset = "CP_Control_Option";
                    break;
                // Unknown ids, including MenuItemId.None from an out of range GetItem, keep the
                // cleared presets, get no image update and are logged.
                default:
                    _logger.Error($"{menuItemId}");
                    break;
            }
            // Runs for every id, whether or not it matched a case.
            _logger.Error($"BindButton: {menuItemId}");
            // A layout pass applies the new presets and images to the tile.
            tile.UpdateLayout();
        }

        /// <summary>
        /// Sums GetItemCount over all groups, giving 0 when groups are null. Example: groups of 5,
        /// 5 and 4 give 14, which makes SetOrientation pick 6-unit tiles.
        /// </summary>
        public int GetGroupsItemCounts()
        {
            int tottal = 0;
            // GetGroupCount is evaluated on every pass, so the loop follows the current group
            // list.
            for (int gIndex = 0; gIndex < GetGroupCount(); gIndex++)
            {
                tottal += GetItemCount(gIndex);
            }
            return tottal;
        }

        /// <summary>
        /// Maps an id to the caption shown in the tooltip, mostly as localized strings from
        /// Resources. A few ids use fixed text, and unknown ids are logged and get a single space.
        /// </summary>
        public string GetItemLabel(MenuItemId id)
        {
            string label;
            switch (id)
            {
                // Option_Antenna and Option_TVKey_Antenna_Type return the same resource, so their
                // tooltips read the same.
                case MenuItemId.Option_Antenna:
                    label = Resources.TV_SID_ANTENNA_TYPE_KR_TYPE;
                    break;
                case MenuItemId.Option_BDPower:
                    label = Resources.COM_SID_VG_BLU_RAY_PLAYER_POWER_ABBR_W20;
                    break;
                case MenuItemId.BlackBoxSettings:
                    label = Resources.SID_SETTINGS;
                    break;
                // Fixed untranslated captions are used for BSCS4K here, and for CS and D below.
                case MenuItemId.Option_BSCS4K:
                    label = "BSCS4K";
                    break;
                case MenuItemId.Option_CableBoxPower:
                    label = Resources.COM_SID_VG_CABLE_BOX_POWER_ABBR_W20;
                    break;
                case MenuItemId.Option_CableBoxMenu:
                    label = Resources.TV_SID_CONTROL_CBDEC_CABLE_BOX_MENU;
                    break;
                case MenuItemId.Option_ChannelFilter:
                    label = Resources.TV_SID_TTS_CHANNEL_FILTER;
                    break;
                case MenuItemId.Option_CIMenu:
                    label = Resources.SID_CI_MENU;
                    break;
                case MenuItemId.Option_CS:
                    label = "CS";
                    break;
                case MenuItemId.Option_D:
                    label = "D";
                    break;
                case MenuItemId.Option_Dash:
                    label = Resources.TV_SID_DASH;
                    break;
                case MenuItemId.Option_Data:
                    label = Resources.TV_SID_DEVICE_DATA;
                    break;
                case MenuItemId.Option_DiscMenu:
                    label = Resources.COM_STR_DISC_MENU;
                    break;
                case MenuItemId.Option_DiskTray:
                    label = Resources.COM_SID_VG_DISC_TRAY;
                    break;
                // DriverRecordings shares this resource with Option_Recordings and
                // RoadyRecordings.
                case MenuItemId.DriverRecordings:
                    label = Resources.COM_TV_SID_RECORDINGS;
                    break;
                case MenuItemId.Option_Enter:
                    label = Resources.COM_SID_VG_ENTER;
                    break;
                case MenuItemId.Option_Fastforward:
                    label = Resources.COM_TV_SID_FAST_FORWARD_KR_BLANK;
                    break;
                case MenuItemId.Option_Home:
                    label = Resources.COM_HOME;
                    break;
                case MenuItemId.Option_HTSPower:
                    label = Resources.COM_SID_VG_HOME_THEATER_POWER_ABBR_W20;
                    break;
                case MenuItemId.Option_HTSSource:
                    label = Resources.OM_TV_SID_ONSCREEN_REMOTE_HOME_THEATER_SOURCE_ABBR_W20;
                    break;
                case MenuItemId.Option_Info:
                    label = Resources.SID_INFO_CASE;
                    break;
                case MenuItemId.Option_Last:
                    label = Resources.COM_SID_VG_LAST;
                    break;
                case MenuItemId.Option_Minus12Hours:
                    label = Resources.TV_SID_ONSCREEN_REMOTE_MINUS_12_HOURS;
                    break;
                case MenuItemId.Option_Next:
                    label = Resources.COM_SID_NEXT;
                    break;
                // The generic option button shows the options resource.
                case MenuItemId.Option:
                    label = Resources.COM_SID_OPTIONS;
                    break;
                case MenuItemId.Option_PlayDisc:
                    label = Resources.COM_BDP_SID_HOME_PLAY_DISC_TEXT;
                    break;
                case MenuItemId.Option_Plus12Hours:
                    label = Resources.TV_SID_ONSCREEN_REMOTE_PLUS_12_HOURS;
                    break;
                case MenuItemId.Option_Power:
                    label = Resources.SID_POWER;
                    break;
                case MenuItemId.Option_Previous:
                    label = Resources.COM_SID_PREVIOUS;
                    break;
                case MenuItemId.Option_Recall:
                    label = Resources.COM_SID_VG_RECALL;
                    break;
                case MenuItemId.Option_Record:
                    label = Resources.SID_RECORD_KR_REC;
                    break;
                case MenuItemId.Option_Recordings:
                case MenuItemId.RoadyRecordings:
                    label = Resources.COM_TV_SID_RECORDINGS;
                    break;
                case MenuItemId.Option_RelatedMenus:
                    label = Resources.COM_SID_VG_RELATED_MENUS;
                    break;
                case MenuItemId.Option_Rewind:
                    label = Resources.TV_SID_REWIND_KR_PLAYER;
                    break;
                case MenuItemId.Option_ScheduleManager:
                    label = Resources.TV_SID_SCHEDULE_MANAGER;
                    break;
                case MenuItemId.Option_SelectDevice:
                    label = Resources.SID_SELECT_DEVICE;
                    break;
                case MenuItemId.Option_SignalInfo:
                    label = Resources.TV_SID_ONSCREEN_REMOTE_SIGNAL_INFO;
                    break;
                case MenuItemId.Option_SoundMode:
                    label = Resources.SID_SOUND_MODE;
                    break;
                case MenuItemId.Option_Stop:
                    label = Resources.SID_STOP;
                    break;
                case MenuItemId.Option_Teletext:
                    label = Resources.COM_SID_VG_TELETEXT;
                    break;
                case MenuItemId.Option_Terrestrial:
                    label = "";
                    break;
                case MenuItemId.Option_TimeShift:
                    label = Resources.TV_SID_TIMESHIFT;
                    break;
                case MenuItemId.Option_TitleMenu:
                    label = Resources.SID_TITLE_MENU;
                    break;
                case MenuItemId.Option_Tools:
                    label = Resources.COM_SID_TOOLS;
                    break;
                // Each lettered color key maps to its own resource entry.
                case MenuItemId.RedA:
                    label = Resources.COM_SID_VG_RED_A;
                    break;
                case MenuItemId.GreenB:
                    label = Resources.COM_SID_VG_GREEN_B;
                    break;
                case MenuItemId.YellowC:
                    label = Resources.COM_SID_VG_YELLOW_D;
                    break;
                case MenuItemId.BlueD:
                    label = Resources.COM_SID_VG_BLUE_D;
                    break;
                // Plain color keys use the plain color name resources.
                case MenuItemId.Red:
                    label = Resources.SID_RED;
                    break;
                case MenuItemId.Green:
                    label = Resources.SID_GREEN;
                    break;
                case MenuItemId.Yellow:
                    label = Resources.SID_YELLOW;
                    break;
                case MenuItemId.Blue:
                    label = Resources.SID_BLUE;
                    break;
                case MenuItemId.RedB:
                    label = Resources.TV_SID_ONSCREEN_REMOTE_RED_B;
                    break;
                case MenuItemId.GreenA:
                    label = Resources.TV_SID_ONSCREEN_REMOTE_GREEN_A;
                    break;
                case MenuItemId.YellowY:
                    label = Resources.TV_SID_ONSCREEN_REMOTE_YELLOW_Y;
                    break;
                case MenuItemId.BlueX:
                    label = Resources.TV_SID_ONSCREEN_REMOTE_BLUE_X;
                    break;
                case MenuItemId.RedC:
                    label = Resources.COM_SID_VG_RED_C;
                    break;
                case MenuItemId.GreenD:
                    label = Resources.COM_SID_VG_GREEN_D;
                    break;
                case MenuItemId.YellowA:
                    label = Resources.COM_SID_VG_YELLOW_A;
                    break;
                case MenuItemId.BlueB:
                    label = Resources.COM_SID_VG_BLUE_B;
                    break;
                // The provider menu caption goes with the cable box menu icon that BindButton
                // gives this id.
                case MenuItemId.VirtualTVMenu:
                    label = Resources.TV_SID_CONTROL_CBDEC_PROVIDER_MENU;
                    break;
                case MenuItemId.Option_TVKey_Antenna_Type:
                    label = Resources.TV_SID_ANTENNA_TYPE_KR_TYPE;
                    break;
                case MenuItemId.VirtualPlaybackMenu:
                    label = Resources.COM_TV_SID_PLAYBACK;
                    break;
                // A single space, which is also what FocusItem shows for an out of range position.
                default:
                    _logger.Error($"{id}");
                    label = " ";
                    break;
            }
            return label;
        }


    }
}
