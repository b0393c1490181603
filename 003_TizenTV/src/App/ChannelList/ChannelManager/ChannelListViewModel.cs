/*
 * Keeps the checked state of a TV channel list in sync with its list view, its "select all" tile
 * and its "selected" counter, and turns remote keys and list events into move and selection
 * events. BindLayout must run before anything else: it attaches the list view, counter text box
 * and select-all tile, and then subscribes the handlers. Every change to the checked set goes
 * through UpdateSelected, which recomputes the select-all state and counter and broadcasts
 * ChannelListSelectionChanged. The view model does not reorder channels itself: moves and
 * confirmations are sent as EventManager events for another handler to apply.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.App.ChannelList.Common;
using Tizen.TV.App.ChannelList.ChannelManagerTextResources;
using Tizen.TV.FLUX.Component;
using View = Tizen.NUI.BaseComponents.View;

namespace Tizen.TV.App.ChannelList.ChannelManager
{

    public class ChannelListViewModel : ChannelViewModel
    {
        /// <summary>
        /// Guards SubscribeEvents and UnsubscribeEvents so handlers are attached at most once and
        /// detached only when attached, whatever order Mute/Unmute/BindLayout are called in.
        /// </summary>
        private bool subscribed = false;
        private TextBox selectedTextBox = null;

        private TextTileSingleLine selectedAllButton = null;

        /// <summary>
        /// Positions in channelItems, not channel ids, so the set only stays meaningful while the
        /// collection keeps its order; a Reset clears it and RearangeChannelList rebuilds it after
        /// reordering.
        /// </summary>
        private SortedSet<int> checkedItems = new SortedSet<int>();
        public SortedSet<int> CheckedItems { get => checkedItems; }

        public ChannelObservableCollection<ChannelItemData> ChannelItems { get => channelItems; }
        public int AddedChannelsCount { get; set; } = 0;
        public bool IsFilteredList { get; private set; } = false;

        /// <summary>
        /// Set when the select-all tile gains focus and cleared only by RemoveFocusedSelectAll, so
        /// it records the last focus target rather than the current one.
        /// </summary>
        private bool selectAllFocused = false;

        private TapGestureDetector selectAllDetector;

        /// <summary>
        /// The tap detector is created here but only attached to the select-all tile in
        /// SubscribeEvents, because the tile does not exist until BindLayout supplies it.
        /// </summary>
        public ChannelListViewModel(CLViewType channelViewType = CLViewType.MainLayoutChannel) : base(channelViewType)
        {
            HandleProgressBarVisibility = false;
            IsFilteredList = false;

            selectAllDetector = new TapGestureDetector();
            selectAllDetector.Detected += (s, e) =>
            {
                TriggerSelectAll();
            };
        }

        /// <summary>
        /// Detaches from the tile, list view, collection and EventManager registrations, which
        /// would otherwise keep calling into this instance.
        /// </summary>
        ~ChannelListViewModel()
        {
            UnsubscribeEvents();
        }

        public void MuteEvents()
        {
            UnsubscribeEvents();
        }

        public void UnmuteEvents()
        {
            SubscribeEvents();
        }

        /// <summary>
        /// Dereferences selectedAllButton and channelListView, so it can only run after BindLayout
        /// has set them.
        /// </summary>
        private void SubscribeEvents()
        {
            if (!subscribed)
            {
                Logger.Info("SubscribeEvents");
                selectedAllButton.KeyEvent += HandleKeyPressEvent;
                selectedAllButton.FocusGained += OnFocusSelectAllGained;
                selectAllDetector.Attach(selectedAllButton);

                channelListView.ItemClickEvent += ChannelListClickEvent;
                channelListView.ListEvent += ChannelListListEvent;
                channelItems.CollectionChanged += ChannelItemsCollectionChanged;

                subscribed = true;

                EventManager.Instance.RegisterEvent(Event.ChannelManagerUnselectAllItems, HandleUnselectAllItems);
                EventManager.Instance.RegisterEvent(Event.BixbyFavoriteListHasBeenChanged, BixbyFavoriteListHasBeenChanged);
            }
        }

        /// <summary>
        /// Rebuilds the list from scratch after the favourites list changes elsewhere, then puts
        /// focus back on the current channel.
        /// </summary>
        private void BixbyFavoriteListHasBeenChanged(object eventData, object userData)
        {
            Logger.Debug("bixby: reload channels");

            Invalidate();
            LoadChannels();
            SetFocusToCurrentChannel();
        }

        /// <summary>
        /// Detaches in reverse order of SubscribeEvents; BindLayout calls this before swapping
        /// views so no handler stays attached to a replaced view.
        /// </summary>
        private void UnsubscribeEvents()
        {
            if (subscribed)
            {
                Logger.Info("UnsubscribeEvents");

                EventManager.Instance.UnregisterEvent(Event.BixbyFavoriteListHasBeenChanged, BixbyFavoriteListHasBeenChanged);
                EventManager.Instance.UnregisterEvent(Event.ChannelManagerUnselectAllItems, HandleUnselectAllItems);

                channelItems.CollectionChanged -= ChannelItemsCollectionChanged;
                channelListView.ListEvent -= ChannelListListEvent;
                channelListView.ItemClickEvent -= ChannelListClickEvent;

                selectedAllButton.FocusGained -= OnFocusSelectAllGained;
                selectedAllButton.KeyEvent -= HandleKeyPressEvent;
                selectAllDetector.Detach(selectedAllButton);

                subscribed = false;
            }
        }

        private void HandleUnselectAllItems(object eventData, object userData)
        {
            UnselectAllItems();
        }

        /// <summary>
        /// Only key-down presses are handled; every other case returns false so the key keeps
        /// propagating.
        /// </summary>
        private bool HandleKeyPressEvent(object source, View.KeyEventArgs e)
        {
            if (e.Key.State == Key.StateType.Down)
            {
                Logger.Debug("key: " + e.Key.KeyPressedName);

                // Return toggles select-all only when the key came from the select-all tile
                // itself.
                if (e.Key.KeyPressedName == "Return")
                {
                    if (source == selectedAllButton)
                    {
                        TriggerSelectAll();
                        return true;
                    }
                }
                else if (Config.IsRTL() == false && e.Key.KeyPressedName == "Left")
                {
                    EventManager.Instance.SendEvent(Event.SetFocusOnButtons);
                    return true;
                }
                else if (Config.IsRTL() == true && e.Key.KeyPressedName == "Right")
                {
                    EventManager.Instance.SendEvent(Event.SetFocusOnButtons);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// A disabled tile ignores the toggle entirely, so no selection change and no KPI event
        /// happen.
        /// </summary>
        private void TriggerSelectAll()
        {
            if (selectedAllButton.Disabled == false)
            {
                selectedAllButton.Checked = !selectedAllButton.Checked;
                OnSelectAllChanged();
                UpdateSelected();

                // The KPI event name depends on both the new check state and whether this is the
                // main channel view or another one; the current category name goes with it.
                if (selectedAllButton.Checked)
                {
                    LogKPI.Instance.LogKPIEvent(
                                clViewType == CLViewType.MainLayoutChannel ? LogKPI.Event.MARK_ALL_FAVORITES_DETAILS_EXIT_KEY : LogKPI.Event.MARK_ALL_CHANNELS_DETAILS_EXIT_KEY,
                                Utils.GetTextFromSIDOrEnterSID(CategoryCache.CurrentCategory.categoryName),
                                /*supplementaryData=*/"",
                                /*supplementaryData2=*/"");
                }
                else
                {
                    LogKPI.Instance.LogKPIEvent(
                            clViewType == CLViewType.MainLayoutChannel ? LogKPI.Event.UNMARK_ALL_FROM_FAVORITES_DETAILS_EXIT_KEY : LogKPI.Event.UNMARK_ALL_FROM_CHANNEL_LIST_DETAILS_EXIT_KEY,
                            Utils.GetTextFromSIDOrEnterSID(CategoryCache.CurrentCategory.categoryName),
                            /*supplementaryData=*/"",
                            /*supplementaryData2=*/"");
                }
            }

        }

        /// <summary>
        /// Clears first so the set only holds what the new state selects; in the unchecked branch
        /// UnselectAllItems also calls UpdateSelected, and the caller calls it again afterwards.
        /// </summary>
        private void OnSelectAllChanged()
        {
            checkedItems.Clear();

            if (selectedAllButton.Checked == true)
                SelectAllItems();
            else
                UnselectAllItems();

            // Listeners get the new check state and the total item count, not the count actually
            // checked, which is lower when disabled favourites are skipped.
            EventManager.Instance.SendEvent(Event.SelectAllChanged,
                new Tuple<bool, int>(selectedAllButton.Checked/*isChecked*/, channelItems.Count));
        }

        /// <summary>
        /// In the favourites view disabled items stay unchecked; for example with five items where
        /// positions 1 and 3 are disabled, the set becomes {0, 2, 4}.
        /// </summary>
        private void SelectAllItems()
        {
            for (int i = 0; i < channelItems.Count; i++)
            {
                if (clViewType == CLViewType.FavoritesChannel
                    && channelItems[i].IsDisabled == true)
                    continue;

                channelItems[i].IsChecked = true;
                checkedItems.Add(i);
            }
        }

        /// <summary>
        /// Unchecks every item, disabled ones included, and refreshes the counter, so callers don't
        /// need a separate UpdateSelected.
        /// </summary>
        private void UnselectAllItems()
        {
            Logger.Info($"UnselectAllItems {channelItems.Count}");
            foreach (var item in channelItems)
                item.IsChecked = false;
            checkedItems.Clear();

            UpdateSelected();
        }

        public override int SetCategory(Category category)
        {
            return base.SetCategory(category);
        }

        /// <summary>
        /// Additions and removals only refresh the counter and keep existing indexes; a Reset drops
        /// all checked indexes because the positions no longer mean anything.
        /// </summary>
        private void ChannelItemsCollectionChanged(object sender, global::System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            Logger.Debug($"Action: {e.Action} - old: {e.OldItems?.Count}, new: {e.NewItems?.Count}");

            switch (e.Action)
            {
                case global::System.Collections.Specialized.NotifyCollectionChangedAction.Add:
                case global::System.Collections.Specialized.NotifyCollectionChangedAction.Remove:
                    UpdateSelected();
                    break;

                case global::System.Collections.Specialized.NotifyCollectionChangedAction.Reset:
                    checkedItems.Clear();
                    UpdateSelected();
                    break;
            }
        }

        /// <summary>
        /// A filtered list always forces a reload, so leaving a filter reloads even when the
        /// category has not changed.
        /// </summary>
        public override int SetPreviewCategory(Category category, bool force = false)
        {
            if (IsFilteredList == true)
            {
                IsFilteredList = false;
                force = true;
            }

            Logger.Debug($"event {category}, force={force}");

            // Same category without force returns 0 straight away and keeps the current checks.
            if (previewCategory == category && force == false)
            {
                Logger.Debug("already preview category");
                return 0;
            }

            // Checks are cleared and the collection emptied before the base class refills it, so
            // no index from the old category survives.
            UnselectAllItems();

            // Clear the channelItems collection before being filled with new
            // channels from in another Category
            if (channelItems.Count != 0)
                channelItems.Clear();
            var ret = base.SetPreviewCategory(category, force);
            // Both events go out after the base call, so listeners see the new category's items;
            // UpdateSelected then sends the selection event a second time with the final counts.
            EventManager.Instance.SendEvent(Event.ChannelListSelectionChanged, (checkedItems, channelItems));                
            EventManager.Instance.SendEvent(Event.ChannelListReloaded, previewCategory);

            UpdateSelected();

            return ret;
        }

        /// <summary>
        /// Attaches this model to a new set of views; with changeContext true all checks are
        /// dropped, otherwise the existing checked set is kept and shown on the new views.
        /// </summary>
        public void BindLayout(
            IChannelListViewModelBinding binding,
            bool changeContext = false)
        {
            Logger.Debug("BEGIN");

            // The list view is the only binding member asserted; Selected and SelectAll are
            // dereferenced later by UpdateSelected and SubscribeEvents.
            Debug.Assert(binding.ChannelListView != null, "layoutManager.ChannelListView is null");

            Logger.Debug("UnsubscribeEvents...");
            UnsubscribeEvents();

            Logger.Debug("Base...");
            base.SetListView(binding.ChannelListView);
            Logger.Debug("After Base...");

            //List
            channelListView = binding.ChannelListView;
            selectedTextBox = binding.Selected;
            selectedAllButton = binding.SelectAll;

            if (changeContext == true)
            {
                Logger.Debug("Unselecting all...");
                UnselectAllItems();
            }

            Logger.Debug("Updating selected...");
            UpdateSelected();

            Logger.Debug("Subscribing...");
            SubscribeEvents();

            Logger.Debug("END");
        }

        /// <summary>
        /// Redraws the icons of one row; when the row's view is not loaded, or the bridge is not a
        /// ChannelItemBridge, nothing happens.
        /// </summary>
        public void UpdateIcons(int index)
        {
            if (index < channelItems.Count)
            {
                Logger.Debug($"Update icon: {channelItems[index].ChannelNumber}");
            }

            BindableBridge bridge = channelListView.GetBridge();
            if (bridge != null)
            {
                if (bridge is ChannelItemBridge channelItemBridge)
                {
                    if (index < channelItems.Count)
                    {
                        var channelItemData = channelItems[index];
                        // Rows live in group 0 of the list view, the same group used by all
                        // SetFocusTo calls in this class.
                        var textTileBase = (channelListView.GetLoadedItemView(0, index) as TextTileBase);
                        if (textTileBase != null)
                        {
                            channelItemBridge.ShowIcons(textTileBase, channelItemData);
                        }
                    }
                    else
                    {
                        Logger.Error($"Can't update icons - wrong item index");
                    }
                }
            }
        }

        /// <summary>
        /// Returning true consumes the key; false or the base result lets the list handle it.
        /// </summary>
        protected override bool ChannelListKeyEvent(object source, View.KeyEventArgs e)
        {
            // Either edit flavour counts here; only manual edit mode (edit on, auto edit off)
            // moves items one step on Up/Down.
            bool isEditMode = IsAutoEditModeEnabled || IsEditModeEnabled;

            (channelListView as ListV).GetFocusedItemIndex(out int focusedGroupIndex, out int focusedItemIndex);
            // With nothing focused the key is left to others.
            if (focusedGroupIndex == -1 || focusedItemIndex == -1)
            {
                return false;
            }

            Logger.Debug($"focusedGroupIndex:{focusedGroupIndex}, focusedItemIndex:{focusedItemIndex} key:{e.Key.KeyPressedName} e.Key.State:{e.Key.State} IsEditModeEnabled:{IsEditModeEnabled} IsAutoEditModeEnabled:{IsAutoEditModeEnabled}");

            // Back leaves edit mode in any key state and tells the rest of the app through
            // SetEditModeOff.
            if (e.Key.KeyPressedName == "XF86Back" && isEditMode == true)
            {
                Logger.Debug("Back key pressed - edit mode disable");
                DisableEditMode();

                EventManager.Instance.SendEvent(Event.SetEditModeOff);
                return true;
            }
            else
            {
                if (e.Key.State == Key.StateType.Down)
                {
                    // Up and Down on key down are always consumed, and outside manual edit mode
                    // they do nothing, so the list's own focus movement does not see them here.
                    if (e.Key.KeyPressedName == "Up")
                    {
                        if (IsEditModeEnabled && !IsAutoEditModeEnabled)
                        {
                            Logger.Debug("Move to up");
                            MoveData(focusedItemIndex, focusedItemIndex - 1);
                        }

                        return true;
                    }
                    else if (e.Key.KeyPressedName == "Down")
                    {
                        if (IsEditModeEnabled && !IsAutoEditModeEnabled)
                        {
                            Logger.Debug("Move to down");
                            MoveData(focusedItemIndex, focusedItemIndex + 1);
                        }

                        return true;
                    }
                    else if (e.Key.KeyPressedName == "XF86RaiseChannel")
                    {
                        // Channel up/down switches an editing list into manual edit mode and jumps
                        // ten places; for example focus at 5 asks to move to -5, which MoveData
                        // rejects, so nothing moves.
                        if ((channelListView as ListV).EditModeEnabled)
                        {
                            Logger.Debug("Move channel up");
                            (channelListView as ListV).AutoEditModeEnabled = false;
                            (channelListView as ListV).EditModeEnabled = true;
                            MoveData(focusedItemIndex, focusedItemIndex - 10);
                            return true;
                        }
                    }
                    else if (e.Key.KeyPressedName == "XF86LowerChannel")
                    {
                        if ((channelListView as ListV).EditModeEnabled)
                        {
                            Logger.Debug("Move channel down");
                            (channelListView as ListV).AutoEditModeEnabled = false;
                            (channelListView as ListV).EditModeEnabled = true;
                            MoveData(focusedItemIndex, focusedItemIndex + 10);
                            return true;
                        }
                    }
                }

                // In edit mode Return, Right and Left are swallowed in any key state, so they can
                // neither toggle checks nor leave the list while a move is pending.
                if (e.Key.KeyPressedName == "Return" && isEditMode == true)
                {
                    Logger.Debug("Return key pressed - edit mode - consume key");
                    return true;
                }
                else if (e.Key.KeyPressedName == "Right" && isEditMode == true)
                {
                    Logger.Debug("Right key pressed - edit mode - consume key");
                    return true;
                }
                else if (e.Key.KeyPressedName == "Left" && isEditMode == true)
                {
                    Logger.Debug("Left key pressed - edit mode - consume key");
                    return true;
                }

                return base.ChannelListKeyEvent(source, e);
            }
        }

        /// <summary>
        /// Clears both list edit flags and the move mode together so no flag is left set.
        /// </summary>
        public void DisableEditMode()
        {
            Logger.Debug("disable Edit Mode");
            (channelListView as ListV).AutoEditModeEnabled = false;
            (channelListView as ListV).EditModeEnabled = false;

            moveMode = MoveMode.ModeNone;
        }

        /// <summary>
        /// Only validates the two positions and sends them as a Tuple&lt;int,int&gt; in
        /// ChannelManagerOnMove; the collection itself is not reordered here.
        /// </summary>
        public void MoveData(int fromIndex, int toIndex)
        {
            Logger.Debug($"Move from {fromIndex} to {toIndex}");

            // Both indexes must lie in [0, Count); for example with 10 items, 9 to 10 is dropped
            // without an event.
            if (fromIndex < 0 || toIndex < 0 || fromIndex >= ChannelItems.Count)
                return;
            if (toIndex >= ChannelItems.Count)
                return;

            var indexes = Tuple.Create(fromIndex, toIndex) as Object;
            EventManager.Instance.SendEvent(Event.ChannelManagerOnMove, indexes);
        }

        /// <summary>
        /// While the number-input banner is active the confirmation is ignored and edit mode stays
        /// on.
        /// </summary>
        private void EndEditMode(int itemIndex)
        {
            if (ChannelManagerApp.IsActiveNumberInput == true)
            {
                Logger.Debug("NumberInput banner is active, return");
                return;
            }

            Logger.Debug($"On click - confirm edit mode {itemIndex}");
            DisableEditMode();

            Logger.Debug($"send confirmed: {channelItems[itemIndex].ChannelName} index: {itemIndex} ");
            // The confirmed index is sent after edit mode is switched off.
            EventManager.Instance.SendEvent(Event.ChannelManagerOnMoveConfirmed, itemIndex);
        }

        private void ChannelListListEvent(object sender, ListBase.ListEventArgs arg)
        {
            Logger.Debug($"arg.EventType={arg.EventType}");
            Logger.Debug($"arg.param[0]={arg.param[0]}");
            Logger.Debug($"arg.param[1]={arg.param[1]}");
            Logger.Debug($"arg.param[2]={arg.param[2]}");
            Logger.Debug($"arg.param[3]={arg.param[3]}");

            // param[3] is the item index for both event types handled; param[2] gives the move
            // direction for ItemMoved.
            int itemIndex = arg.param[3];
            if (arg.EventType == ListBase.ListEventType.EditModeEnded)
            {
                EndEditMode(itemIndex);
            }
            else if (arg.EventType == ListBase.ListEventType.ItemMoved)
            {
                (channelListView as ListV).GetFocusedItemIndex(out int focusedGroupIndex, out int focusedItemIndex);
                Logger.Debug($"focusedGroupIndex:{focusedGroupIndex}, focusedItemIndex:{focusedItemIndex}  IsEditModeEnabled:{IsEditModeEnabled} IsAutoEditModeEnabled:{IsAutoEditModeEnabled}");
                if (focusedGroupIndex == -1 || focusedItemIndex == -1)
                {
                    return;
                }

                // Same rule as the Up/Down keys: only manual edit mode moves, 0 meaning one place
                // up and 1 one place down; other values are ignored.
                if (IsEditModeEnabled && !IsAutoEditModeEnabled)
                {
                    if (arg.param[2] == 0)
                    {
                        Logger.Debug("Move to up");
                        MoveData(focusedItemIndex, focusedItemIndex - 1);
                    }
                    else if (arg.param[2] == 1)
                    {
                        Logger.Debug("Move to down");
                        MoveData(focusedItemIndex, focusedItemIndex + 1);
                    }
                }
            }
        }

        /// <summary>
        /// Click and Execute either confirm a pending move or toggle the clicked row's check; other
        /// click types are ignored.
        /// </summary>
        private void ChannelListClickEvent(object sender, ListBase.ItemClickEventArgs arg)
        {
            Logger.Debug($"arg.ItemIndex = {arg.ItemIndex}, arg.Type={arg.Type}");
            Logger.Debug($"arg.ItemView. = {arg.ItemView.Checked}");

            if (arg.Type == "Click"
                    || arg.Type == "Execute")
            {
                if (IsAutoEditModeEnabled || IsEditModeEnabled)
                {
                    EndEditMode(arg.ItemIndex);
                }
                else
                {
                    // The toggle reads the row view's Checked state, not the data item, to decide
                    // which way to go.
                    if (arg.ItemView.Checked == true)
                    {
                        channelItems[arg.ItemIndex].IsChecked = false;
                        checkedItems.Remove(arg.ItemIndex);
                    }
                    else
                    {
                        // Unchecking is always allowed, but checking a disabled item is only
                        // allowed in the main channel view; in the favourites view the click then
                        // changes nothing but still speaks and refreshes.
                        if (clViewType == CLViewType.MainLayoutChannel
                            || channelItems[arg.ItemIndex].IsDisabled == false)
                        {
                            channelItems[arg.ItemIndex].IsChecked = true;
                            checkedItems.Add(arg.ItemIndex);
                        }
                    }

                    // The spoken text uses the item's state after the toggle and the new checked
                    // count out of all items.
                    TTSManager.Instance.Speak(TTSLogic.ChannelItemCheckedUncheckedAofBText(channelItems[arg.ItemIndex].IsChecked, checkedItems.Count, channelItems.Count));
                    UpdateSelected();

                    // Focus auto-advances only on a real Click with TTS off, and never past the
                    // last row.
                    if (TTSManager.Instance.IsTTSTurnedOn() == false
                         && arg.Type == "Click")               // Automatically move focus down to next channel after select/deselect
                    {
                        Logger.Debug("");
                        if (arg.ItemView.Checked != true
                            && arg.ItemIndex >= 0 && arg.ItemIndex < channelItems.Count)
                        {
                            if (arg.ItemIndex < channelItems.Count - 1)
                            {
                                channelListView.SetFocusTo(0, arg.ItemIndex + 1);
                            }

                        }
                    }
                }
            }
        }

        /// <summary>
        /// Focuses the first row whose major number matches; with no match focus stays where it is.
        /// </summary>
        internal void SetFocusToMajor(int nMajor)
        {
            for (int i = 0; i < channelItems.Count; i++)
            {
                Logger.Debug($"channel :{channelItems[i]}");

                if (channelItems[i].Major == nMajor)
                {
                    Logger.Debug($"Found it! Setting focus to :{channelItems[i]}");
                    channelListView.SetFocusTo(0, i);
                    break;
                }
            }

            Logger.Debug("END");
        }

        /// <summary>
        /// A negative result means no item has this service id; callers check for that.
        /// </summary>
        public int GetIndexByServiceId(ulong serviceId)
        {
            return channelItems.IndexOf(channelItems.Where(x => x.ServiceId == serviceId).FirstOrDefault());
        }

        /// <summary>
        /// Both numbers default to empty strings, so at the first row previousNumber stays "" and
        /// at the last row nextNumber stays "".
        /// </summary>
        internal ChannelItemData SetFocusToServiceId(ulong serviceId, out string previousNumber, out string nextNumber)
        {
            Logger.Debug($"{serviceId}");
            previousNumber = nextNumber = "";

            var itemIndex = GetIndexByServiceId(serviceId);
            if (itemIndex < 0)
            {
                Logger.Debug($"Not found index for serviceId {serviceId}");
                return null;
            }

            if (itemIndex > 0)
            {
                previousNumber = channelItems[itemIndex - 1].ChannelNumber;
            }
            if (itemIndex < channelItems.Count - 1)
            {
                nextNumber = channelItems[itemIndex + 1].ChannelNumber;
            }

            channelListView.SetFocusTo(0, itemIndex);

            return channelItems[itemIndex];
        }

        /// <summary>
        /// A disabled tile is always shown unchecked; otherwise it is checked only when every
        /// selectable item is checked, for example 3 of 3, while 2 of 3 leaves it unchecked.
        /// </summary>
        internal void UpdateSelectAllButtonCheckState(int checkedCount, int totalCount)
        {
            Logger.Debug($"{checkedCount}/{totalCount}");

            if (selectedAllButton.Disabled == true)
            {
                selectedAllButton.Checked = false;
            }
            else
            {
                selectedAllButton.Checked = checkedCount == totalCount;
            }
        }

        /// <summary>
        /// The denominator differs by view: all items in general, but only enabled items in the
        /// favourites view, where the tile is disabled when every item is disabled (including an
        /// empty list).
        /// </summary>
        internal void UpdateSelected()
        {
            Logger.Debug($"UpdateSelected  channelItems.Count: {channelItems.Count}");

            int countForSelected = channelItems.Count;
            if (clViewType == CLViewType.FavoritesChannel)
            {
                // In favorite list, non editable channels(high, middle) are not selectable and they are disabled. 
                selectedAllButton.Disabled = channelItems.All(item => item.IsDisabled);

                //  Count of selectable/enabled channels
                countForSelected = channelItems.Count(item => !item.IsDisabled);
            }
            else
            {
                selectedAllButton.Disabled = channelItems.Count == 0;
            }

            UpdateSelectAllButtonCheckState(checkedItems.Count, countForSelected);
            selectedTextBox.Text = $"{ChannelManagerTextResources.TextResources.Resources.COM_SELECTED_COLON} {checkedItems.Count}/{countForSelected}";
            EventManager.Instance.SendEvent(Event.ChannelListSelectionChanged, (checkedItems, channelItems));
        }

        /// <summary>
        /// An empty selection counts as all remembered, so callers get true when nothing is
        /// checked.
        /// </summary>
        private bool CheckAllSelectedChannelsAreRemembered()
        {
            if (checkedItems.Count == 0)
            {
                Logger.Debug("no selected items");
                return true;
            }
            foreach (var checkedItemIndex in checkedItems)
            {
                if (channelItems[checkedItemIndex].IsRemembered == false)
                {
                    return false;
                }

            }
            return true;
        }

        /// <summary>
        /// An empty selection also returns true; otherwise true as soon as one checked item is
        /// unlocked.
        /// </summary>
        private bool CheckOneOrMoreSelectedChannelsAreUnlocked()
        {
            if (checkedItems.Count == 0)
            {
                Logger.Debug("no selected items");
                return true;
            }
            foreach (var checkedItemIndex in checkedItems)
            {
                if (channelItems[checkedItemIndex].IsLocked == false)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Drops all checks, focuses the first item and limits editing to rows 0..lastRangeIndex of
        /// group 0 before switching manual edit mode on.
        /// </summary>
        internal void EnableMoveChannel(int firstItemIndex, int lastRangeIndex)
        {
            Logger.Debug($"EnableMoveChannel firsIndex{firstItemIndex}  lastRangeIndex:{lastRangeIndex}");
            ListV listV = channelListView as ListV;

            if (listV != null)
            {
                UnselectAllItems();
                channelListView.SetFocusTo(0, firstItemIndex);
                listV.SetEditableRange(0, 0, lastRangeIndex);
                listV.AutoEditModeEnabled = false;
                listV.EditModeEnabled = true;
            }

            Logger.Debug("Done");
        }

        /// <summary>
        /// Sends a move from the focused row to the row with the given major, narrowed to ushort
        /// for the comparison; nothing is sent when no row has it.
        /// </summary>
        public void MoveChannelNumber(int major)
        {
            int newIndex = channelItems.IndexOf(channelItems.Where(x => x.Major == (ushort)major).FirstOrDefault());
            if (newIndex < 0)
            {
                Logger.Debug($"Not found index for major {major}");
                return;
            }

            int focusIndex = GetChannelListFocusedItemIndex();
            Logger.Debug($"Found index {newIndex}, for major {major}, focusedItemIndex: {focusIndex}");

            EventManager.Instance.SendEvent(Event.ChannelManagerOnMove, Tuple.Create(focusIndex, newIndex));
        }

        /// <summary>
        /// Reloads the list in a new order and restores the checks at the given positions, then
        /// focuses the lowest checked position's channel by its major.
        /// </summary>
        internal void RearangeChannelList(SortedSet<int> checkedItems, List<ChannelItemData> channels)
        {
            Logger.Debug($"CheckedItemsCount:{checkedItems.Count}, channelsCount: {channels?.Count}");

            // The lowest index is read before the parameter is copied and the field cleared.
            int index = checkedItems.Min;
            // The copy matters because the caller may pass this.checkedItems itself, through
            // CheckedItems, and the Clear below would otherwise empty the set being restored.
            checkedItems = new SortedSet<int>(checkedItems);
            Logger.Debug($" index = {index}");

            this.checkedItems.Clear();

            channelItems.Clear();

            // On null channels the list and checks stay empty and UpdateSelected is not called.
            if (channels == null)
            {
                Logger.Error("channels is null");
                return;
            }

            foreach (var channel in channels)
            {
                Logger.Debug($"++ {channel}");
                // All selection markers are cleared so only the row at the lowest checked index
                // ends up marked selected.
                channel.IsSelected = false;
            }

            channelItems.AddRange(channels);

            foreach (var item in checkedItems)
            {
                this.checkedItems.Add(item);
                // Each restored index must be below the new list's count.
                channelItems[item].IsChecked = true;
            }

            var major = channelItems[index].Major;
            channelItems[index].IsSelected = true;

            Logger.Debug($"Update selected");
            UpdateSelected();

            Logger.Debug($"SetFocusToMajor {major}");
            SetFocusToMajor(major);

            Logger.Debug("END");
        }

        /// <summary>
        /// Replaces the list with a filtered subset and drops all checks; the IsFilteredList flag
        /// makes the next SetPreviewCategory reload even the same category.
        /// </summary>
        internal ChannelItemData FilterChannelList(List<ChannelItemData> channels)
        {
            Logger.Debug("");

            checkedItems.Clear();
            channelItems.Clear();

            channelItems.AddRange(channels);
            UpdateSelected();

            if (channels.Count > 0)
                SetFocusToCurrentChannel();

            IsFilteredList = true;

            // Returns the first filtered item, or null when the filter matched nothing.
            return (channelItems.Count > 0 ? channelItems[0] : null);
        }

        private void OnFocusSelectAllGained(object sender, EventArgs e)
        {
            Logger.Debug("");
            selectAllFocused = true;
        }
        public void RemoveFocusedSelectAll()
        {
            selectAllFocused = false;
        }

        public bool IsLastFocusedSelectAll()
        {
            return selectAllFocused;
        }

        /// <summary>
        /// Moves focus to the select-all tile, which also sets selectAllFocused through its
        /// FocusGained handler once subscribed.
        /// </summary>
        public void SetFocusOnSelectAll()
        {
            FocusManager.Instance.SetCurrentFocusView(selectedAllButton);
        }
    }
}
