/*
 * Wraps the numeric-pad bridge in a horizontal NList that reports executed items through
 * ItemClickedHandler and wraps focus around its ends. The constructor wires the bridge, padding,
 * clipping and focus scale, and subscribes to direction and click events. UpdateItems or
 * OnOrientationChanged then hand groups and orientation to the bridge, copy its computed sizes
 * onto the list and reset the data so items are rebuilt. OnKey layers end-to-end focus wrapping,
 * mirrored for right-to-left layouts, on top of the base key handling.
 */
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component.Extension;
using VirtualRemoteControl.Core.Infrastructures;
using VirtualRemoteControl.Core.Shared;
using static Tizen.TV.FLUX.Component.Extension.NList;
using View = Tizen.NUI.BaseComponents.View;


namespace VirtualRemoteControl.TizenTV.Views
{
    internal class NumericNListView : NList
    {
        private ILogger _logger;
        private ISystemInfoManager _sysMgr;

        private NumericNListBridge _bridge;
        /// <summary>
        /// Invoked with the executed item, or with MenuItemId.None if the event indices fall
        /// outside the bridge data.
        /// </summary>
        public System.Action<MenuItemId> ItemClickedHandler;
        /// <summary>
        /// True only after a key release has been seen, so OnKey wraps focus on a fresh press but
        /// not on the repeated key-down events of a held key.
        /// </summary>
        bool _loop = false;
        private UIDirection _direction;

        /// <summary>
        /// Reads groups.Count for logging, so a null list throws here. It then reapplies the
        /// current system orientation, which recomputes sizes and resets the list, and returns the
        /// width just calculated.
        /// </summary>
        public int UpdateItems(List<List<MenuItemId>> groups)
        {
            _logger.Info($"{groups.Count}");

            _bridge.UpdateItems(groups);
            OnOrientationChanged(_sysMgr.GetOrientation());
            return _bridge.NListWidth;
        }

        /// <summary>
        /// Ids absent from the bridge leave focus where it is.
        /// </summary>
        public void SetFocusedItem(MenuItemId item)
        {
            if (_bridge.TryGetGroupAndItemIndex(item, out var group, out var index))
            {
                SetFocusTo(group, index);
            }
        }

        /// <summary>
        /// Order matters: the bridge must take the new gap before CalculateNListSize runs, and the
        /// sizes must be on the list before NotifyDataReset rebuilds items.
        /// </summary>
        public void OnOrientationChanged(ContentPageOrientation orientation)
        {
            _bridge.SetOrientation(orientation);
            UpdateNListWidth();
            _bridge.NotifyDataReset();
        }

        public void ResetBridgeData()
        {
            _bridge.NotifyDataReset();
        }

        void UpdateNListWidth()
        {
            _bridge.CalculateNListSize();
            UnitSizeWidth = _bridge.NListWidth;
            UnitSizeHeight = _bridge.NListHeight;
            ColumnUnitGap = _bridge.NListItemGap;
            GroupUnitGap = _bridge.NListGroupGap;
            UpdateLayout();
        }

        /// <summary>
        /// Padding comes from the bridge so it matches the padding term in CalculateNListSize;
        /// Extents takes start, end, top and bottom.
        /// </summary>
        public NumericNListView(ILogger logger, ISystemInfoManager sysMgr) : base("P_NListH_01", null)
        {
            _logger = logger;
            _sysMgr = sysMgr;

            _direction = this.UIDirection;

            _bridge = new NumericNListBridge();
            _bridge.ListInfo.FixedFocus = false;
            SetBridge(_bridge);
            IsItemForFastScroll = true;
            
            UnitPadding = new Extents((ushort)_bridge.NListPadding, (ushort)_bridge.NListPadding, 0, 0);
            ExpandingClippingArea = new ClippingArea() { ExpandingType = "Fixed", ClippingUnitArea = new Extents(10, 10, 20, 20) };
            
            ItemFocusScaleValue = 1.2f;

            UIDirectionChangedEvent += OnUIDirectionChanged;
            ItemClickEvent += OnNListItemClickEvent;
        }

        private void OnUIDirectionChanged(object sender, DirectionChangedEventArgs e)
        {
            _direction = this.UIDirection;
            _logger.Error($"UIDirection: {_direction}");
        }

        /// <summary>
        /// Handlers are detached only on explicit disposal; the Disposed check makes repeat calls
        /// return early.
        /// </summary>
        protected override void Dispose(DisposeTypes type)
        {
            if (Disposed)
            {
                return;
            }
            if (type == DisposeTypes.Explicit)
            {
                UIDirectionChangedEvent -= OnUIDirectionChanged;
                ItemClickEvent -= OnNListItemClickEvent;
                _bridge = null;
            }
            base.Dispose(type);
        }

        /// <summary>
        /// Only Execute reaches ItemClickedHandler; Click and LongPressExecute are logged and
        /// otherwise ignored.
        /// </summary>
        private void OnNListItemClickEvent(object source, ItemClickEventArgs e)
        {
            _logger.TraceBegin();
            var groupIndex = e.GroupIndex;
            var itemIndex = e.ItemIndex;
            _logger.Info($"{e.Type} [{groupIndex},{itemIndex}]");

            switch (e.Type)
            {
                case "Click":
                    break;
                case "Execute":
                    ExecuteItem(groupIndex, itemIndex);
                    break;
                case "LongPressExecute":
                    break;
                default:
                    break;
            }
            _logger.TraceEnd();
        }

        public void ExecuteItem(int groupIndex, int itemIndex)
        {
            var item = GetItem(groupIndex, itemIndex);
            ItemClickedHandler?.Invoke(item);
        }

        public MenuItemId GetItem(int groupIndex, int itemIndex)
        {
            return _bridge.GetItem(groupIndex, itemIndex);
        }

        bool IsFirstIndex(int groupIndex, int itemIndex)
        {
            return (groupIndex == 0 && itemIndex == 0);
        }

        bool IsLastIndex(int groupIndex, int itemIndex)
        {
            return groupIndex == GetBridge().GetGroupCount() - 1 && itemIndex == GetBridge().GetItemCount(groupIndex) - 1;
        }

        void MoveToFirst()
        {
            _logger.TraceBegin();
            SetFocusTo(0, 0);
            _logger.TraceEnd();
        }

        void MoveToLast()
        {
            _logger.TraceBegin();
            var groupIndex = GetBridge().GetGroupCount() - 1;
            SetFocusTo(groupIndex, GetBridge().GetItemCount(groupIndex) - 1);
            _logger.TraceEnd();
        }

        /// <summary>
        /// On a key-down at the first item, the key pointing before the start (Left, or Right in
        /// RTL) jumps to the last item; at the last item, the opposite key jumps to the first. Such
        /// wraps return true and skip base handling. Any other key-down clears _loop, so a held key
        /// stops at the ends, and a key-up sets it again.
        /// </summary>
        public override bool OnKey(Key key)
        {
            bool result;

            _logger.Info($"{key.KeyPressedName} {key.State}");

            if (key.State == Key.StateType.Down)
            {
                if (_loop)
                {
                    GetFocusedItemIndex(out int groupIndex, out int itemIndex);
                    _logger.Info($"[{groupIndex}, {itemIndex}]");

                    // With a single item, IsFirstIndex matches first, so only the first-item
                    // branch applies.
                    if (IsFirstIndex(groupIndex, itemIndex))
                    {
                        if (_direction != UIDirection.RTL)
                        {
                            // On the left side of the first item, move the focus to the last item.
                            if (key.KeyPressedName == "Left")
                            {
                                MoveToLast();
                                return true;
                            }
                        }
                        else
                        {
                            // On the right side of the first item, move the focus to the last item.
                            if (key.KeyPressedName == "Right")
                            {
                                MoveToLast();
                                return true;
                            }
                        }
                    }
                    else if (IsLastIndex(groupIndex, itemIndex))
                    {
                        if (_direction != UIDirection.RTL)
                        {
                            // On the right side of the last item, move the focus to the first item.
                            if (key.KeyPressedName == "Right")
                            {
                                MoveToFirst();
                                return true;
                            }
                        }
                        else
                        {
                            // On the left side of the last item, move the focus to the first item.
                            if (key.KeyPressedName == "Left")
                            {
                                MoveToFirst();
                                return true;
                            }
                        }
                    }
                }

                _loop = false;
            }
            else if (key.State == Key.StateType.Up)
            {
                _loop = true;
            }
            
            result = base.OnKey(key);
            return result;
        }
    }
}
