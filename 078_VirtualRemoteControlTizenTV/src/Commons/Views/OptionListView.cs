/*
 * Shows a horizontal row of option buttons split into up to three groups, with vertical dividers
 * between them, and moves one focus across all buttons with the Left and Right keys. UpdateItems
 * clears the row and fills it from a list of id groups. Each id is recorded in a per-group list,
 * in a flat list that sets the focus order, and in an id-to-button map. The focused position is an
 * index into that flat list, and ChangeFocus moves the visual focus and reattaches one shared text
 * box under the focused button to show its label. Selections reach callers through
 * ItemClickedHandler, either from a button's Execute event or from releasing the Return key.
 * Callers set the focus index with SetFocusedItem and then apply it with SetFakeFocus.
 */
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.NUI.BaseComponents;
using Aligns = Tizen.TV.FLUX.Component.Aligns;
using View = Tizen.NUI.BaseComponents.View;
using VirtualRemoteControl.Core.Infrastructures;
using VirtualRemoteControl.Core.Shared;
using VirtualRemoteControl.TizenTV.Utils;
using TextRes = VirtualRemoteControl.TextResources.Resources;
using NuiView = Tizen.NUI.BaseComponents.View;

namespace VirtualRemoteControl.TizenTV.Commons.Views
{
    internal class OptionListView : Layout
    {
        /// <summary>
        /// Number of groups. It fixes the sizes of _idGroups and _layouts, and _dividers holds one
        /// fewer because dividers only sit between groups.
        /// </summary>
        private const int GROUP_SIZE_MAX = 3;

        private ILogger _logger;

        private OptionButtonFactory _btnFactory;
        /// <summary>
        /// When false, Left at the first item or Right at the last item stays put; when true, those
        /// moves wrap. It starts false, is set true on every key release, and is set false when a
        /// press lands on an end item.
        /// </summary>
        private bool _loop;
        private bool _isPortrait;

        /* groups */
        private List<MenuItemId>[] _idGroups = new List<MenuItemId>[GROUP_SIZE_MAX];
        /// <summary>
        /// One horizontal layout per group. CreateGroups interleaves these with _dividers inside
        /// this view.
        /// </summary>
        private Layout[] _layouts = new Layout[GROUP_SIZE_MAX];
        private Divider[] _dividers = new Divider[GROUP_SIZE_MAX - 1];
        private UnitSize _dividerUnitSize = new UnitSize(1, 7);
        /// <summary>
        /// Initial gap between groups and dividers. The GroupGap setter writes LayoutParam directly
        /// and does not update this field.
        /// </summary>
        private int _groupGap = 7;
        private int _itemGap = 5;

        /* items */
        private Dictionary<MenuItemId, Component> _idToBtnMap = new Dictionary<MenuItemId, Component>();
        /// <summary>
        /// Ids of all groups in display order, group 0 first. _focusedIndex and the Left/Right
        /// arithmetic index into this list, so index 0 is the leftmost button and Count - 1 the
        /// rightmost.
        /// </summary>
        private List<MenuItemId> _idList = new List<MenuItemId>();
        private int _focusedIndex;

        /* TextBox */
        private TextBox _textBox;

        /* Event Handler */
        public System.Action<MenuItemId> ItemClickedHandler;

        /// <summary>
        /// Spacing between groups and dividers in this outer layout. It is write-only.
        /// </summary>
        public int GroupGap { set => LayoutParam.ItemGap = value; }
        public int ItemGap { set { foreach (Layout layout in _layouts) { layout.LayoutParam.ItemGap = value; } } }

        /* Public APIs */

        public OptionListView(OptionButtonFactory factory, ILogger logger) :
            base(LayoutTypes.FlexH)
        {
            _btnFactory = factory;
            _logger = logger;
            _loop = false;

            // Each group's id list must exist before UpdateItems or Clear iterates it.
            for (int i = 0; i < _idGroups.Length; ++i)
            {
                _idGroups[i] = new List<MenuItemId>();
            }

            /* Design Targets */
            Name = "_1GroupContainer";
            LayoutParam.Align = Aligns.LeftCenter;
            LayoutParam.ItemGap = _groupGap;
            LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            LayoutParam.Rearrange = RearrangeRules.ShownOnly;
            LayoutParam.EnableRTL = false;

            // Groups and dividers are built before any UpdateItems or Clear call, because both
            // index _layouts and _dividers directly.
            CreateGroups();
            CreateTextBox();
            KeyEvent += OnListHKeyEvent;
        }

        protected override void Dispose(DisposeTypes type)
        {
            if (Disposed)
            {
                return;
            }

            // Child views and the key handler are released only on explicit disposal. base.Dispose
            // runs in both cases.
            if (type == DisposeTypes.Explicit)
            {
                KeyEvent -= OnListHKeyEvent;
                DestroyTextBox();
                DestroyGroups();
            }

            base.Dispose(type);
        }

        public void UpdateItems(List<List<MenuItemId>> idGroups)
        {
            // More than three groups is rejected before Clear, so the current buttons and focus
            // stay as they were. For example, four groups logs "4 > 3" and returns.
            if (idGroups.Count > _layouts.Length)
            {
                _logger.Error($"{idGroups.Count} > {_layouts.Length}");
                return;
            }

            // Clear must run first: it uses each group's recorded ids to remove and unsubscribe
            // the old buttons, and it empties the map so that re-adding the same ids does not
            // throw.
            Clear();

            for (int i = 0; i < idGroups.Count; ++i)
            {
                AddButtonsToGroup(i, idGroups[i]);
                // Divider i - 1 sits between group i - 1 and group i. With two groups only divider
                // 0 is shown, and divider 1 stays hidden from Clear. A group given an empty list
                // still gets its divider shown.
                if (i >= 1)
                {
                    _dividers[i - 1].Show();
                }
            }
        }

        /// <summary>
        /// Only records the index; nothing changes on screen until SetFakeFocus or a key moves
        /// focus. An id not in the current list logs an error and leaves the previous index.
        /// </summary>
        public void SetFocusedItem(MenuItemId focusedItem)
        {
            int index = _idList.IndexOf(focusedItem);
            if (index == -1)
            {
                _logger.Error($"{focusedItem} is not in List");
                return;
            }

            // Handle Focus
            _focusedIndex = index;
        }

        /// <summary>
        /// Applies _focusedIndex on screen by giving the button NUI focus. Passing the same index
        /// twice makes ChangeFocus skip the un-focus step and only focus the button and attach the
        /// label.
        /// </summary>
        public void SetFakeFocus()
        {
            Component btn = GetButton(_focusedIndex);
            FocusManager.Instance.SetCurrentFocusView(btn);
            ChangeFocus(_focusedIndex, _focusedIndex);
        }

        /* Constructor's Helper */

        private void ChangeFocus(int fromIndex, int toIndex)
        {
            // Equal indexes, as from SetFakeFocus or a blocked move at an end, skip releasing a
            // previous button.
            if (fromIndex != toIndex)
            {
                var prevBtn = GetButton(fromIndex);
                prevBtn.KillFocus();
                // The single text box follows focus, so it is detached from the old button before
                // being attached to the new one.
                prevBtn.Detach(_textBox);
                _focusedIndex = toIndex;
            }
                
            var currBtn = GetButton(toIndex);
            currBtn.SetFocus();
            /* Text Handling */
            _textBox.Text = GetItemLabelById(_idList[toIndex]);
            // For the first item of a portrait list with 14 or more items, the label is
            // left-aligned and hangs from the button's bottom-left, extending right. Otherwise it
            // is centered under the button. Because PositionUsesPivotPoint was set at creation,
            // ParentOrigin picks the point on the button and PivotPoint picks the point on the
            // text box that meet.
            if (_isPortrait && _idList.Count >= 14 && toIndex == 0)
            {
                _textBox.HorizontalAlign = Tizen.NUI.HorizontalAlignment.Begin;
                _textBox.ParentOrigin = ParentOrigin.BottomLeft;
                _textBox.PivotPoint = PivotPoint.TopLeft;
            }
            else
            {
                _textBox.HorizontalAlign = Tizen.NUI.HorizontalAlignment.Center;
                _textBox.ParentOrigin = ParentOrigin.BottomCenter;
                _textBox.PivotPoint = PivotPoint.TopCenter;
            }

            currBtn.Attach(_textBox);
        }

        private Component GetButton(int index)
        {
            // With an empty _idList, as after Clear or before UpdateItems, this indexing throws
            // ArgumentOutOfRangeException.
            MenuItemId id = _idList[_focusedIndex];
            _logger.Info($"{_focusedIndex}, {id}");
            return _idToBtnMap[id];
        }

        /// <summary>
        /// Public so callers can empty the row; it is also the first step of UpdateItems.
        /// </summary>
        public void Clear()
        {
            // Must run before _idToBtnMap.Clear below, because removal looks each recorded id up
            // in the map.
            for (int i = 0; i < _layouts.Length; ++i)
            {
                RemoveButtonsFromGroup(i);
            }

            // Dividers are hidden here and shown again by UpdateItems only between filled groups.
            foreach (Divider divider in _dividers)
            {
                divider.Hide();
            }

            _idToBtnMap.Clear();
            _idList.Clear();
            _focusedIndex = 0;
        }

        private void CreateGroups()
        {
            for (int i = 0; i < _layouts.Length; ++i)
            {
                _layouts[i] = new Layout(LayoutTypes.FlexH);
                _layouts[i].LayoutParam.Align = Aligns.LeftCenter;
                _layouts[i].LayoutParam.ItemGap = _itemGap;
                _layouts[i].LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
                _layouts[i].LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
                // Groups and dividers are hidden and shown rather than removed, so the row is
                // arranged from the shown children only.
                _layouts[i].LayoutParam.Rearrange = RearrangeRules.ShownOnly;
                _layouts[i].LayoutParam.EnableRTL = false;
                // Adding each group and then its divider gives the left-to-right order group 0,
                // divider 0, group 1, divider 1, group 2. The last group has no divider after it.
                this.Add(_layouts[i]);

                if (i < _dividers.Length)
                {
                    _dividers[i] = new Divider("I_DividerV")
                    {
                        UnitSize = _dividerUnitSize,
                    };
                    this.Add(_dividers[i]);
                }
            }
        }

        private void DestroyGroups()
        {
            for (int i = 0; i < _layouts.Length; ++i)
            {
                if (i < _dividers.Length)
                {
                    FluxDestroyUtility.DestroyView(ref _dividers[i]);
                }
                FluxDestroyUtility.DestroyView(ref _layouts[i]);
            }
        }

        /// <summary>
        /// Adds one factory-made button per id to the group's layout and records the id in
        /// _idToBtnMap, _idList and the group's id list, in list order.
        /// </summary>
        private void AddButtonsToGroup(int groupIndex, List<MenuItemId> ids)
        {
            var layout = _layouts[groupIndex];
            var confIds = _idGroups[groupIndex];

            foreach (var id in ids)
            {
                _logger.Info($"{id}");
                ImageTileBasic btn = _btnFactory.GetButton(id);
                // Clicks on the button reach ItemClickedHandler through OnButtonExecute.
                // RemoveButtonsFromGroup removes this subscription.
                btn.Execute += OnButtonExecute;

                layout.Add(btn);
                // Throws ArgumentException if the id is already in the map, for example when the
                // same id is listed in two groups.
                _idToBtnMap.Add(id, btn);
                _idList.Add(id);
                confIds.Add(id);
            }
            // Shown again because RemoveButtonsFromGroup hid it. Groups that UpdateItems does not
            // fill stay hidden.
            layout.Show();
        }

        /// <summary>
        /// Hides the group, then unsubscribes and removes only the buttons recorded for this group
        /// and forgets those ids. The map and flat list are left for Clear to empty.
        /// </summary>
        private void RemoveButtonsFromGroup(int groupIndex)
        {
            var layout = _layouts[groupIndex];
            var confIds = _idGroups[groupIndex];

            layout.Hide();
            foreach (var id in confIds)
            {
                var btn = _idToBtnMap[id];
                btn.Execute -= OnButtonExecute;

                layout.Remove(btn);
            }
            confIds.Clear();
        }

        /* Event Handler */
        private void OnButtonExecute(object sender, ExecuteEventArgs e)
        {
            // Finds the id by comparing the sender with each mapped button by reference. A sender
            // not in the map raises nothing.
            foreach (var pair in _idToBtnMap)
            {
                if (pair.Value == sender as Component)
                {
                    ItemClickedHandler?.Invoke(pair.Key);
                    return;
                }
            }
        }

        private bool OnListHKeyEvent(object source, View.KeyEventArgs e)
        {
            _logger.Info($"{e.Key.KeyPressedName}, {e.Key.State}");
            string keyPressedName = e.Key.KeyPressedName;
            bool consumed = false;
            int currIndex = _focusedIndex;
            int nextIndex = currIndex;

            // Presses move focus; releases re-enable wrapping and trigger selection with Return.
            if(e.Key.State == Key.StateType.Down)
            {
                switch (keyPressedName)
                {
                // Return is consumed on press with no action. The selection is sent on release
                // below.
                case "Return":  // OK Key at Remote Controller
                    consumed = true;
                    break;
                case "Left":
                    nextIndex = GetNextIndex(FocusMoveDirection.Left, currIndex);
                    ChangeFocus(currIndex, nextIndex);

                    // Landing on the first item disables wrapping until the key is released, so a
                    // held key stops there. For example, with 5 items, pressing Left at 1 moves to
                    // 0 and clears _loop, and repeated presses stay at 0. After release, the next
                    // Left wraps to 4.
                    if (nextIndex == 0)
                    {
                        _loop = false;
                    }
                    consumed = true;
                    break;
                case "Right":
                    nextIndex = GetNextIndex(FocusMoveDirection.Right, currIndex);
                    ChangeFocus(currIndex, nextIndex);

                    // Same rule at the last item: with 5 items, a held Right stops at 4, and after
                    // release the next Right wraps to 0.
                    if (nextIndex == _idList.Count - 1)
                    {
                        _loop = false;
                    }
                    consumed = true;
                    break;
                }
            }
            else if(e.Key.State == Key.StateType.Up)
            {
                // Every release, of any key, re-enables wrapping.
                _loop = true;

                switch (keyPressedName)
                {
                case "Return":  // OK Key at Remote Controller
                    // Sends the focused id, which needs a non-empty list.
                    ItemClickedHandler?.Invoke(_idList[_focusedIndex]);
                    consumed = true;
                    break;
                case "Left":
                    consumed = true;
                    break;
                case "Right":
                    consumed = true;
                    break;
                }
            }

            return consumed;
        }

        /// <summary>
        /// Moves one step in _idList, wrapping only when _loop is set or curr is not at that end.
        /// Adding Count before % keeps the left move non-negative, because C# % keeps the sign of
        /// the dividend: with 5 items, curr 0 gives (0 - 1 + 5) % 5 = 4. On an empty list, a Right
        /// move or a wrapping Left move throws DivideByZeroException.
        /// </summary>
        public int GetNextIndex(FocusMoveDirection dir, int curr)
        {
            bool loop = _loop;
            int next = curr;
            switch(dir)
            {
            case FocusMoveDirection.Left:
                if (loop || curr != 0)
                {
                    next = (curr - 1 + _idList.Count) % _idList.Count;
                }
                else
                {
                    next = curr;
                }
                break;
            case FocusMoveDirection.Right:
                if (loop || curr != _idList.Count - 1)
                {
                    next = (curr + 1) % _idList.Count;
                }
                else
                {
                    next = curr;
                }
                break;
            // Any other direction logs an error and returns curr unchanged.
            default:
                _logger.Error($"{curr} is out of range");
                break;
            }
            _logger.Info($"dir={dir}, curr={curr}, next={next}, loop={loop}");
            return next;
        }

        /* TextBox Creator */
        private void CreateTextBox()
        {
            // The text box is not added to any view here. ChangeFocus attaches it under the
            // focused button and replaces this initial text with the item label.
            this._textBox = new TextBox("C_TextBoxSingleLine_01")
            {
                Text = "Recordings",
                UnitSize = new UnitSize(40, 5),
                PointSize = Constant.T24,
                TextWeight = "QuavilorOneUI_600",
                ThemeTextColorChip = "CC_Basic170",
                VerticalAlign = Tizen.NUI.VerticalAlignment.Center,
                PositionUsesPivotPoint = true,
                UnitPositionX = 0,
                UnitPositionY = 1,
            };
        }

        private void DestroyTextBox()
        {
            FluxDestroyUtility.DestroyView(ref _textBox);
        }

        /// <summary>
        /// Maps each id to its localized label. A few ids return fixed strings, Text returns an
        /// empty label, and any unlisted id logs an error and also returns empty, so the text box
        /// shows nothing.
        /// </summary>
        private string GetItemLabelById(MenuItemId id)
        {
            switch (id)
            {
            // Option_Antenna and Option_TVKey_Antenna_Type share one label, as do DMR_LIST and
            // Option_Recordings.
            case MenuItemId.Option_Antenna:            return TextRes.TV_SID_ANTENNA_TYPE_KR_TYPE;
            case MenuItemId.Option_BDPower:                 return TextRes.COM_SID_VG_BLU_RAY_PLAYER_POWER_ABBR_W20;
            case MenuItemId.Option_BDSettings:        return TextRes.SID_SETTINGS;
            case MenuItemId.Option_BSCS4K:             return "BSCS4K";
            case MenuItemId.Option_CableBoxPower:              return TextRes.COM_SID_VG_CABLE_BOX_POWER_ABBR_W20;
            case MenuItemId.Option_CableBoxMenu:         return TextRes.TV_SID_CONTROL_CBDEC_CABLE_BOX_MENU;
            case MenuItemId.Option_ChannelFilter:          return TextRes.TV_SID_TTS_CHANNEL_FILTER;
            case MenuItemId.Option_CIMenu:       return TextRes.SID_CI_MENU;
            case MenuItemId.Option_CS:                 return "CS";
            case MenuItemId.Option_D:                  return "D";
            case MenuItemId.Option_Dash:               return TextRes.TV_SID_DASH;
            case MenuItemId.Option_Data:               return TextRes.TV_SID_DEVICE_DATA;
            case MenuItemId.Option_DiscMenu:          return TextRes.COM_STR_DISC_MENU;
            case MenuItemId.Option_DiskTray:          return TextRes.COM_SID_VG_DISC_TRAY;
            case MenuItemId.DMR_LIST:           return TextRes.COM_TV_SID_RECORDINGS;
            case MenuItemId.Option_Enter:              return TextRes.COM_SID_VG_ENTER;
            case MenuItemId.Option_Fastforward:                 return TextRes.COM_TV_SID_FAST_FORWARD_KR_BLANK;
            case MenuItemId.Option_Home:               return TextRes.COM_HOME;
            case MenuItemId.Option_HTSPower:                return TextRes.COM_SID_VG_HOME_THEATER_POWER_ABBR_W20;
            case MenuItemId.Option_HTSSource:         return TextRes.OM_TV_SID_ONSCREEN_REMOTE_HOME_THEATER_SOURCE_ABBR_W20;
            case MenuItemId.Option_Info:               return TextRes.SID_INFO_CASE;
            case MenuItemId.Option_Last:               return TextRes.COM_SID_VG_LAST;
            case MenuItemId.Option_Minus12Hours:     return TextRes.TV_SID_ONSCREEN_REMOTE_MINUS_12_HOURS;
            case MenuItemId.Option_Next:               return TextRes.COM_SID_NEXT;
            case MenuItemId.Option_Options:            return TextRes.COM_SID_OPTIONS;
            case MenuItemId.Option_PlayDisc:           return TextRes.COM_BDP_SID_HOME_PLAY_DISC_TEXT;
            case MenuItemId.Option_Plus12Hours:      return TextRes.TV_SID_ONSCREEN_REMOTE_PLUS_12_HOURS;
            case MenuItemId.Option_Power:              return TextRes.SID_POWER;
            case MenuItemId.Option_Previous:           return TextRes.COM_SID_PREVIOUS;
            case MenuItemId.Option_Recall:             return TextRes.COM_SID_VG_RECALL;
            case MenuItemId.Option_Record:             return TextRes.SID_RECORD_KR_REC;
            case MenuItemId.Option_Recordings:         return TextRes.COM_TV_SID_RECORDINGS;
            case MenuItemId.Option_RelatedMenus:       return TextRes.COM_SID_VG_RELATED_MENUS;
            case MenuItemId.Option_Rewind:             return TextRes.TV_SID_REWIND_KR_PLAYER;
            case MenuItemId.Option_ScheduleManager:   return TextRes.TV_SID_SCHEDULE_MANAGER;
            case MenuItemId.Option_SelectDevice:             return TextRes.SID_SELECT_DEVICE;
            case MenuItemId.Option_SignalInfo:        return TextRes.TV_SID_ONSCREEN_REMOTE_SIGNAL_INFO;
            case MenuItemId.Option_SoundMode:         return TextRes.SID_SOUND_MODE;
            case MenuItemId.Option_Stop:               return TextRes.SID_STOP;
            case MenuItemId.Option_Teletext:           return TextRes.COM_SID_VG_TELETEXT;
            case MenuItemId.Text:               return "";
            case MenuItemId.Option_TimeShift:          return TextRes.TV_SID_TIMESHIFT;
            case MenuItemId.Option_TitleMenu:         return TextRes.SID_TITLE_MENU;
            case MenuItemId.Option_Tools:              return TextRes.COM_SID_TOOLS;
            case MenuItemId.RedA:        return TextRes.COM_SID_VG_RED_A;
            case MenuItemId.GreenB:      return TextRes.COM_SID_VG_GREEN_B;
            case MenuItemId.COLOR_YELLOW_D:     return TextRes.COM_SID_VG_YELLOW_D;
            case MenuItemId.BlueD:       return TextRes.COM_SID_VG_BLUE_D;
            case MenuItemId.Red:                return TextRes.SID_RED;
            case MenuItemId.Green:              return TextRes.SID_GREEN;
            case MenuItemId.Yellow:             return TextRes.SID_YELLOW;
            case MenuItemId.Blue:               return TextRes.SID_BLUE;
            case MenuItemId.RedB:        return TextRes.TV_SID_ONSCREEN_REMOTE_RED_B;
            case MenuItemId.GreenA:      return TextRes.TV_SID_ONSCREEN_REMOTE_GREEN_A;
            case MenuItemId.YellowY:     return TextRes.TV_SID_ONSCREEN_REMOTE_YELLOW_Y;
            case MenuItemId.BlueX:       return TextRes.TV_SID_ONSCREEN_REMOTE_BLUE_X;
            case MenuItemId.RedC:        return TextRes.COM_SID_VG_RED_C;
            case MenuItemId.GreenD:     return TextRes.COM_SID_VG_GREEN_D;
            case MenuItemId.YellowA:     return TextRes.COM_SID_VG_YELLOW_A;
            case MenuItemId.BlueB:       return TextRes.COM_SID_VG_BLUE_B;
            case MenuItemId.Option_Provider_menu:      return TextRes.TV_SID_CONTROL_CBDEC_PROVIDER_MENU;
            case MenuItemId.Option_TVKey_Antenna_Type:               return TextRes.TV_SID_ANTENNA_TYPE_KR_TYPE;
            case MenuItemId.Option_Playback:     return TextRes.COM_TV_SID_PLAYBACK;
            default:
                _logger.Error($"{id}");
                return "";
            }
        }
    }
}
