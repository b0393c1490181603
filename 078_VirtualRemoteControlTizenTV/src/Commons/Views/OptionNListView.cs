/*
 * Shows menu items, supplied as groups of MenuItemId, in a horizontal FLUX NList, and leaves
 * sizes, item data and a floating text box to an OptionNListBridge. UpdateItems sends the groups
 * to the bridge, re-runs the current orientation so the list is measured and its data reset, and
 * returns the list width. List focus events move, attach or detach the bridge's text box. A Return
 * key release or an "Execute" click turns the focused indices into a MenuItemId and passes it to
 * ItemClickedHandler. OnKey wraps Left/Right focus between the two ends, plays navigation sounds
 * and reads the focused label aloud when the key is released.
 */
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Accessibility;
using Tizen.NUI.Constants;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.FLUX.Component.Extension;
using VirtualRemoteControl.Core.Infrastructures;
using VirtualRemoteControl.Core.Shared;

namespace VirtualRemoteControl.TizenTV.Commons.Views
{
    class OptionNListView : NList
    {
        private IServiceManager _svcMgr;
        private ISystemInfoManager _sysMgr;
        private ILogger _logger;
        private ITtsService _tts;
        private IAudioFeedbackManager _audioMgr;
        /// <summary>
        /// Created in the constructor and set to null on explicit dispose; members use it with the
        /// null-forgiving operator, so they expect the view not to be disposed yet.
        /// </summary>
        private OptionNListBridge? _bridge;
        /// <summary>
        /// Set to true on every key release and cleared on a press that does not wrap, so wrapping
        /// and sounds in OnKey act only on the first Down after an Up, not on repeated Downs from a
        /// held key. It starts false, so the very first press never wraps.
        /// </summary>
        private bool _loop;
        /// <summary>
        /// Cached layout direction; under RTL, OnKey swaps which key wraps from which end.
        /// </summary>
        private UIDirection _direction;

        /// <summary>
        /// Called by ExecuteItem with the id resolved from the executed item's group and item
        /// indices.
        /// </summary>
        public Action<MenuItemId>? ItemClickedHandler;
        public Action<MenuItemId>? ItemFocusedHandler;
        public Action<MenuItemId>? ItemUnFocusedHandler;

        /// <summary>
        /// Callback from the bridge carrying an item id; the id is turned into the indices of the
        /// loaded item, and that position is passed back to the bridge's FocusItem.
        /// </summary>
        private void OnTextBoxUpdateEvent(uint id)
        {
            _logger.Info($"Item Id: {id}");
            GetLoadedItemIndexByID(id, out int groupIndex, out int itemIndex);
            _logger.Info($"hover to : [{groupIndex}, {itemIndex}]");
            _bridge!.FocusItem(groupIndex, itemIndex);
        }

        private void OnUIDirectionChanged(object? sender, FluxView.DirectionChangedEventArgs e)
        {
            _direction = this.UIDirection;
            _logger.Error($"UIDirection: {_direction}");
        }

        /// <summary>
        /// The orientation is re-applied after the bridge has the new groups, so the sizes are
        /// computed for the new items before the width is read and returned to the caller.
        /// </summary>
        public int UpdateItems(List<List<MenuItemId>> groups)
        {
            _logger.Info($"{groups.Count}");
            _bridge!.UpdateItems(groups);
            OnOrientationChanged(_sysMgr.GetOrientation());
            return _bridge.NListWidth;
        }

        /// <summary>
        /// If the item is not found in the bridge's groups, the current focus is left as it is.
        /// </summary>
        public void SetFocusedItem(MenuItemId item)
        {
            if (_bridge!.TryGetGroupAndItemIndex(item, out int groupIndex, out int itemindex))
            {
                this.SetFocusTo(groupIndex, itemindex);
            }
        }

        /// <summary>
        /// The orientation must reach the bridge first, because UpdateNListWidth measures with it;
        /// the data reset then follows so items are rebound at the new size.
        /// </summary>
        public void OnOrientationChanged(ContentPageOrientation orientation)
        {
            _bridge!.SetOrientation(orientation);
            UpdateNListWidth();
            _bridge.NotifyDataReset();
        }

        public void ResetBridgeData()
        {
            _bridge!.NotifyDataReset();
        }

        /// <summary>
        /// Copies the bridge's measured width, height, item gap and group gap onto the list's unit
        /// properties, then lays the list out again. CalculateNListSize must run first or stale
        /// values are applied.
        /// </summary>
        private void UpdateNListWidth()
        {
            _bridge!.CalculateNListSize();
            UnitSizeWidth = _bridge.NListWidth;
            UnitSizeHeight = _bridge.NListHeight;
            ColumnUnitGap = _bridge.NListItemGap;
            GroupUnitGap = _bridge.NListGroupGap;
            UpdateLayout();
        }

        public OptionNListView(ISystemInfoManager sysMgr, IServiceManager svcMgr)
            : base("P_NListH_01")
        {
            _sysMgr = sysMgr;
            _svcMgr = svcMgr;
            _logger = _svcMgr.Logger;
            _tts = _svcMgr.TtsService;
            _audioMgr = _svcMgr.AudioFeedbackManager;
            _direction = this.UIDirection;

            _bridge = new OptionNListBridge(_svcMgr, _sysMgr);
            // The text-box callback is wired before SetBridge so the bridge can report ids from
            // the start.
            _bridge.TextBoxUpdateEvent = OnTextBoxUpdateEvent;
            _bridge.ListInfo.FixedFocus = false;

            SetBridge(_bridge);
            IsItemForFastScroll = true;
            // The bridge's padding is cast to ushort for the left and right sides, so it must be
            // in the range 0 to 65535; top and bottom padding are 0.
            UnitPadding = new Extents((ushort)_bridge.NListPadding, (ushort)_bridge.NListPadding, 0, 0);

            ClippingArea clippingArea = new ClippingArea();
            clippingArea.ExpandingType = "Fixed";
            // A fixed clipping area that reaches NListExtentStartEnd units past the list on each
            // side and 20 units above and below.
            clippingArea.ClippingUnitArea = new Extents((ushort)_bridge.NListExtentStartEnd, (ushort)_bridge.NListExtentStartEnd, 20, 20);
            ExpandingClippingArea = clippingArea;
            ItemFocusScaleValue = 1.2f;

            ListEvent += OnNListEvent;
            KeyEvent += OnNListKeyEvent;
            UIDirectionChangedEvent += OnUIDirectionChanged;
            ItemClickEvent += OnNListItemClickEvent;

            // The text box is created last, once the bridge is attached, using the high-contrast
            // setting read at this point.
            _bridge.CreateTextBox(_sysMgr!.IsHighContrast());
        }
        /// <summary>
        /// Returns at once if already disposed. Only an explicit dispose detaches and destroys the
        /// text box, removes the four handlers and drops the bridge; the text box is detached from
        /// the focus view before it is destroyed.
        /// </summary>
        protected override void Dispose(DisposeTypes type)
        {
            if (Disposed)
            {
                return;
            }

            if (type == DisposeTypes.Explicit)
            {
                DetachFromFocusView(_bridge!.TextBoxLayout!);
                _bridge.DestroyTextBox();
                ListEvent -= OnNListEvent;
                KeyEvent -= OnNListKeyEvent;
                UIDirectionChangedEvent -= OnUIDirectionChanged;
                ItemClickEvent -= OnNListItemClickEvent;
                _bridge = null;
            }

            base.Dispose(type);
        }

        private void OnNListEvent(object? sender, ListEventArgs e)
        {
            // param holds [old group, old item, new group, new item].
            int groupIndex = e.param[0];
            int itemIndex = e.param[1];
            int newGroupIndex = e.param[2];
            int newItemIndex = e.param[3];
            _logger.Info($"{e.EventType} from [{groupIndex},{itemIndex}] to [{newGroupIndex},{newItemIndex}], focusEffectEnabled : {InputDeviceManager.Instance.FocusEffectEnabled}");
            switch (e.EventType)
            {
                case ListEventType.FocusChange:
                    // An index of -1 means there is no target item; the text box follows focus
                    // only while the focus effect is enabled.
                    if ((newGroupIndex != -1) && (newItemIndex != -1) && InputDeviceManager.Instance.FocusEffectEnabled)
                    {
                        _bridge!.FocusItem(newGroupIndex, newItemIndex);
                    }
                    break;
                case ListEventType.FocusMoveOut:
                    // When focus leaves the list, the text box is taken out of the focus view.
                    DetachFromFocusView(_bridge!.TextBoxLayout!);
                    break;
                case ListEventType.FocusMoveIn:
                    if (InputDeviceManager.Instance.FocusEffectEnabled)
                    {
                        AttachToFocusView(_bridge!.TextBoxLayout!);
                        // The offset is a quarter of the pixel size of 17 units (4 * 4 + 1).
                        _bridge!.TextBoxLayout!.PositionY = DisplayMetrics.Instance.UnitToPixel(4 * 4 + 1) / 4;
                        _bridge!.UpdateTextBox();
                    }
                    break;
            }
        }

        /// <summary>
        /// Return is consumed on press so nothing else reacts to it, and the item is executed only
        /// on release, using the item focused at that moment. Every other key returns false and is
        /// left to other handlers.
        /// </summary>
        private bool OnNListKeyEvent(object source, Tizen.NUI.BaseComponents.View.KeyEventArgs e)
        {
            _logger.Info($"{e.Key.KeyPressedName}, {e.Key.State}");
            string keyName = e.Key.KeyPressedName;
            bool handled = false;

            if (e.Key.State == Key.StateType.Down)
            {
                if (keyName == "Return")
                {
                    handled = true;
                }
            }
            else if (e.Key.State == Key.StateType.Up)
            {
                if (keyName == "Return")
                {
                    this.GetFocusedItemIndex(out int groupIndex, out int itemIndex);
                    ExecuteItem(groupIndex, itemIndex);
                    handled = true;
                }
            }
            return handled;
        }

        private void OnNListItemClickEvent(object source, ItemClickEventArgs e)
        {
            _logger.TraceBegin();
            int groupIndex = e.GroupIndex;
            int itemIndex = e.ItemIndex;
            _logger.Info($"{e.Type} [{groupIndex},{itemIndex}]");

            // Only "Execute" runs the item; "Click" and "LongPressExecute" are only logged.
            if (e.Type == "Click")
            {
            }
            else if (e.Type == "Execute")
            {
                ExecuteItem(groupIndex, itemIndex);
            }
            else if (e.Type == "LongPressExecute")
            {
            }

            _logger.TraceEnd();
        }

        /// <summary>
        /// Maps the indices to a MenuItemId through the bridge; if no handler is set, nothing
        /// happens.
        /// </summary>
        private void ExecuteItem(int groupIndex, int itemIndex)
        {
            MenuItemId id = _bridge!.GetItem(groupIndex, itemIndex);
            ItemClickedHandler?.Invoke(id);
        }
        /// <summary>
        /// Does nothing while the focus effect is disabled; otherwise it attaches the text box to
        /// the focus view, refreshes it and then shows it.
        /// </summary>
        public void ShowTextBox()
        {
            bool focus_effect_enabled = InputDeviceManager.Instance.FocusEffectEnabled;
            _logger.Info($"{focus_effect_enabled}");
            if (focus_effect_enabled)
            {
                AttachToFocusView(_bridge!.TextBoxLayout!);
                _bridge.UpdateTextBox();
                _bridge.ShowTextBox();
            }
        }

        private bool IsFirstIndex(int groupIndex, int itemIndex)
        {
            return groupIndex == 0 && itemIndex == 0;
        }

        /// <summary>
        /// True only for the last item of the last group, e.g. (1, 4) when group 1 has 5 items.
        /// </summary>
        private bool IsLastIndex(int groupIndex, int itemIndex)
        {
            return groupIndex == GetBridge().GetGroupCount() - 1
                && itemIndex == GetBridge().GetItemCount(groupIndex) - 1;
        }

        private void MoveToFirst()
        {
            _logger.TraceBegin();
            this.SetFocusTo(0, 0);
            _logger.TraceEnd();
        }

        /// <summary>
        /// With two groups where the second holds 5 items, focus goes to (1, 4).
        /// </summary>
        private void MoveToLast()
        {
            _logger.TraceBegin();
            int lastGroupIndex = GetBridge().GetGroupCount() - 1;
            this.SetFocusTo(lastGroupIndex, GetBridge().GetItemCount(lastGroupIndex) - 1);
            _logger.TraceEnd();
        }

        public override bool OnKey(Key key)
        {
            int groupIndex = 0;
            int itemIndex = 0;
            _logger.Info($"{key.KeyPressedName} {key.State}");
            // Read before the base class handles the key, so on a press these are the indices
            // before focus moves, and on a release they are where the press left focus.
            this.GetFocusedItemIndex(out groupIndex, out itemIndex);
            _logger.Info($"[{groupIndex}, {itemIndex}]");

            if (key.State == Key.StateType.Down)
            {
                if (_loop)
                {
                    // In LTR, Left at (0, 0) jumps to the last item; in RTL, Left at the last item
                    // jumps to (0, 0). A wrap returns true and skips base.OnKey, so the list's own
                    // navigation does not also run.
                    if (key.KeyPressedName == "Left")
                    {
                        _audioMgr.PlaySoundForNavigation();
                        if (_direction == UIDirection.RTL)
                        {
                            if (IsLastIndex(groupIndex, itemIndex))
                            {
                                MoveToFirst();
                                // This early return skips clearing _loop, so it stays set until a
                                // later press that does not wrap.
                                return true;
                            }
                        }
                        else if (IsFirstIndex(groupIndex, itemIndex))
                        {
                            MoveToLast();
                            return true;
                        }
                    }
                    else if (key.KeyPressedName == "Right")
                    {
                        _audioMgr.PlaySoundForNavigation();
                        if (_direction == UIDirection.RTL)
                        {
                            if (IsFirstIndex(groupIndex, itemIndex))
                            {
                                MoveToLast();
                                return true;
                            }
                        }
                        else if (IsLastIndex(groupIndex, itemIndex))
                        {
                            MoveToFirst();
                            return true;
                        }
                    }
                    else if (key.KeyPressedName == "Return")
                    {
                        _audioMgr.PlaySoundForSelect();
                    }
                    else if (key.KeyPressedName == "Up")
                    {
                        _audioMgr.PlaySoundForNavigation();
                    }
                }
                // Every press that does not wrap disarms wrapping until the next release.
                _loop = false;
            }
            else if (key.State == Key.StateType.Up)
            {
                _loop = true;
                // On release of Left or Right, the label of the item the press moved focus to is
                // read through TTS, inside the shared button text format.
                if (key.KeyPressedName == "Left" || key.KeyPressedName == "Right")
                {
                    MenuItemId id = _bridge!.GetItem(groupIndex, itemIndex);
                    string text = string.Format(TextResources.Resources.COM_SID_CONTROLUI_MIX_CCOCT_BUTTON, _bridge.GetItemLabel(id));
                    // RedA gets a dedicated resource text instead of the label from the bridge.
                    if (id == MenuItemId.RedA)
                    {
                        text = string.Format(TextResources.Resources.COM_SID_CONTROLUI_MIX_CCOCT_BUTTON, TextResources.Resources.TV_SID_CONTROL_CDNOV_RED_A);
                    }
                    _tts.Read(text);
                }
            }
            // Every key that does not wrap, pressed or released, still goes to the base list for
            // normal handling.
            return base.OnKey(key);
        }
    }
}
