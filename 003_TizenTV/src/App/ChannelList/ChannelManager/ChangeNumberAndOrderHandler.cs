/*
 * Runs the channel manager's change-number and change-order editing session over the shared
 * ChannelListViewModel. A button event snapshots the checked channels and rebuilds ChannelItems
 * into a working list suited to the mode, then turns edit mode on. Move events rearrange that list
 * and exchange Major values between items. A confirm event works out which services changed,
 * writes them through the TV service (or moves favourites), reloads and refocuses the list, and
 * turns edit mode off. Cancel, controller deactivation and Dispose restore the snapshot instead.
 * The move, confirm and cancel handlers depend on channelsToMove, firstSelectedIndex, moveMode and
 * the working list that the button handler sets up, so a session must start with that click.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tizen.TV.App.ChannelList.Common;
using Tizen.TV.Broadcast.TVService;
using Tizen.TV.Broadcast.TVService.Types;
using TextResources = Tizen.TV.App.ChannelList.ChannelManagerTextResources.TextResources;

namespace Tizen.TV.App.ChannelList.ChannelManager
{
    /// <summary>
    /// Built with an IButtonHandlerController; the constructor subscribes to the four
    /// channel-manager events and Dispose removes the same four subscriptions.
    /// </summary>
    internal class ChangeNumberAndOrderHandler : AbstractHandler
    {
        /// <summary>
        /// Working list produced by the Prepare methods and loaded into ChannelItems; the swap
        /// confirm reads it by index, and none of this class's move handlers reorder it, so its
        /// indices stay those of the prepared order.
        /// </summary>
        private List<ChannelItemData> channelItemsForChangeNumberMode;

        /// <summary>
        /// Shortcut to the view model's collection; every move, swap and confirm walk in this class
        /// acts on it directly.
        /// </summary>
        public ChannelObservableCollection<ChannelItemData> Items { get => ChannelListViewModel.ChannelItems; }
        /// <summary>
        /// Taken from the button event's data; when that data is not a ChangeMode the previous
        /// value stays in force.
        /// </summary>
        private ChangeMode ChangeMode = ChangeMode.ChangeNumber;
        /// <summary>
        /// Recomputed only when a ChangeNumber session starts, so a ChangeOrder session keeps
        /// whatever value the last number session left, and the TTS code still branches on it.
        /// </summary>
        private MoveMode moveMode = MoveMode.ModeNone;
        /// <summary>
        /// Sorted copy of the checked indices taken at the click; cancel passes it with
        /// channelsBeforeMove to restore the list, and confirm clears it.
        /// </summary>
        private SortedSet<int> checkedItems = new SortedSet<int>();
        /// <summary>
        /// The checked items, in the order the checked indices enumerate; when it is empty, confirm
        /// does nothing.
        /// </summary>
        private List<ChannelItemData> channelsToMove = new List<ChannelItemData>();
        /// <summary>
        /// Copy of ChannelItems taken before a Prepare method clears and refills the collection, so
        /// cancel can put the original items back.
        /// </summary>
        private List<ChannelItemData> channelsBeforeMove = new List<ChannelItemData>();
        /// <summary>
        /// Accumulates the services whose Major is to be written; UpdateServices sends it, and
        /// confirm clears it after using it to invalidate just those services.
        /// </summary>
        private ChannelChangeList channelChangeList = new ChannelChangeList();
        /// <summary>
        /// Service to focus after confirm; reset to null at each click, and confirm falls back to
        /// the first moved channel when it is still null.
        /// </summary>
        private ulong? focusOnServiceId = null;
        /// <summary>
        /// Position of the moving item in the prepared list; the click seeds it with the lowest
        /// checked index, and the Prepare methods then overwrite it with the item's position in the
        /// rebuilt list.
        /// </summary>
        private int firstSelectedIndex = 0;
        /// <summary>
        /// True between Activate and Deactivate; Dispose and OnControllerDeactivated check it to
        /// decide whether an open session must be cancelled.
        /// </summary>
        private bool isHandlerActive = false;

        public ChangeNumberAndOrderHandler(IButtonHandlerController controller) : base(controller)
        {
            Logger.Debug();
            EventManager.Instance.RegisterEvent(Event.ChannelManagerChangeNumberOrderButtonClicked, OnChangeNumberOrderClicked);
            EventManager.Instance.RegisterEvent(Event.ChannelManagerOnMoveCancel, OnChangeNumberCancel);
            EventManager.Instance.RegisterEvent(Event.ChannelManagerOnMoveConfirmed, OnMoveConfirmed);
            EventManager.Instance.RegisterEvent(Event.ChannelManagerOnMove, OnChangeOrderClicked);
        }

        /// <summary>
        /// Unsubscribes in reverse order of registration. If a session is still open, it leaves
        /// edit mode and restores the list through the cancel path.
        /// </summary>
        public override void Dispose()
        {
            Logger.Debug();
            EventManager.Instance.UnregisterEvent(Event.ChannelManagerOnMove, OnChangeOrderClicked);
            EventManager.Instance.UnregisterEvent(Event.ChannelManagerOnMoveConfirmed, OnMoveConfirmed);
            EventManager.Instance.UnregisterEvent(Event.ChannelManagerOnMoveCancel, OnChangeNumberCancel);
            EventManager.Instance.UnregisterEvent(Event.ChannelManagerChangeNumberOrderButtonClicked, OnChangeNumberOrderClicked);
            if (isHandlerActive)
            {
                ChannelListViewModel.DisableEditMode();
                OnChangeNumberCancel(null, null);
            }
        }

        private void Activate(object param)
        {
            // The param is the item at firstSelectedIndex in the rebuilt list, forwarded with
            // SetEditModeOn.
            Logger.Debug($"{param}");
            isHandlerActive = true;
            EventManager.Instance.SendEvent(Event.SetEditModeOn, param);
        }

        private void Deactivate()
        {
            // Clears the active flag before announcing edit mode off; each confirm and cancel path
            // ends here.
            Logger.Debug();
            isHandlerActive = false;
            EventManager.Instance.SendEvent(Event.SetEditModeOff);
        }
		
        private void OnChangeNumberCancel(object eventData, object userData)
        {
            // Puts the snapshot back and then leaves edit mode; Dispose and
            // OnControllerDeactivated call this with null arguments.
            Logger.Debug("BEGIN");
            Logger.Debug("restore checked...");
            RestoreCheckedItems();
            Logger.Debug("Deactivating...");
            Deactivate();
			Logger.Debug("END");
        }

        /// <summary>
        /// Event handler for confirm number or order.
        /// </summary>
        /// <param name="eventData"></param>
        /// <param name="userData"></param>
        private void OnMoveConfirmed(object eventData, object userData)
        {
            // Commits the session: writes the changes for the active mode, refreshes the view
            // model, restores focus and speaks the result; without a session from the click it
            // returns early.
            Logger.Debug();
            if (channelsToMove.Count == 0)
            {
                Logger.Error("No services to move");
                return;
            }

            // The event data must be the target index as an int; any other type leaves edit mode
            // on and nothing written.
            if (eventData is int index)
            {
                Logger.Debug($"index = {index}");
                Logger.Debug("firstSelectedIndex: " + firstSelectedIndex);

                // Swap, analog and digital numbering each have their own commit routine; all of
                // them append to channelChangeList and then call UpdateServices.
                if (ChangeMode == ChangeMode.ChangeNumber)
                {
                    switch (moveMode)
                    {
                        case MoveMode.ModeSwap:
                            UpdateChannelListAfterSwap(index);
                            break;
                        case MoveMode.ModeAnalog:
                            UpdateChannelListAfterAnalogChange();
                            break;
                        case MoveMode.ModeDigital:
                        case MoveMode.ModeDigitalAstra:
                            UpdateChannelListAfterChange(index);
                            break;
                        default:
                            Logger.Error($"Unsupported mode: {moveMode}");
                            break;
                    }
                }
                else if (ChangeMode == ChangeMode.ChangeOrder)
                {
                    // Order mode writes only in the Favorite category; in other categories the
                    // confirm just reloads and refocuses.
                    var cat = CategoryCache.CurrentCategory;
                    if (cat.id == Category.ID.Favorite)
                    {
                        // Service ids are collected in channelsToMove order and handed to
                        // MoveFavorites with the target index and the favourite list's subID, both
                        // narrowed to ushort.
                        List<ulong> in_serviceIdList = new List<ulong>();
                        foreach (var ch in channelsToMove)
                        {
                            in_serviceIdList.Add(ch.ServiceId);
                        }
                        TVSUtil.MoveFavorites(
                            in_serviceIdList,
                            (ushort)index,
                            (ushort)cat.subID);

                        Logger.Debug($"focus on: focusOnServiceId={focusOnServiceId} {channelsToMove[0]}");
                    }
                }

                // When nothing set a focus target, focus goes to the first moved channel.
                if (focusOnServiceId == null)
                {
                    focusOnServiceId = channelsToMove[0].ServiceId;
                    Logger.Error($"Nothing change, Set default focus on major focusOnServiceId={focusOnServiceId} - {channelsToMove[0]}");
                }
                checkedItems.Clear();

                // When specific services were written, only those are invalidated; otherwise the
                // whole list is invalidated.
                if (channelChangeList.Count > 0)
                {
                    var channels = new List<ulong>();
                    foreach (var x in channelChangeList.ChangedServiceData)
                    {
                        channels.Add(x.GetServiceId());
                    }
                    ChannelListViewModel.Invalidate(channels);
                    channelChangeList.Clear();
                }
                else
                {
                    ChannelListViewModel.Invalidate();
                }
                // This is required because sometimes invalidate not update all channels.
                ChannelListViewModel.LoadChannels(true);

                Logger.Debug($"Focus to: focusOnServiceId={focusOnServiceId}");
                // The cast cannot see null here because of the fallback above; the out values are
                // the neighbouring channel numbers used by the spoken confirmation.
                var channel = ChannelListViewModel.SetFocusToServiceId((ulong)focusOnServiceId, out var previousNumber, out var nextNumber);
                if (channel != null)
                {
                    SayTTSChangeOrderCommitText(channel, previousNumber, nextNumber);
                }

                // Edit mode turns off only after the reload and focus change; the cancel path is
                // not taken, so the snapshot is not restored.
                Deactivate();
            }
        }

        /// <summary>
        /// Writes the accumulated services in one UpdateServiceList call; an empty list returns
        /// without creating a service.
        /// </summary>
        private void UpdateServices(ChannelChangeList channelChangeList)
        {
            Logger.Debug($"ServicesToUpdate COUNT: {channelChangeList.Count} ");
            if (channelChangeList.Count == 0)
            {
                Logger.Debug("Update not needed, channelChangeList is empty");
                return;
            }
            // The service object is disposed by the using block even on the early return when
            // creation yields null.
            using (var service = TVServiceAPI.Instance().CreateService())
            {
                if (service == null)
                {
                    Logger.Error("Create Service failed");
                    return;
                }
                // A positive result counts as success and is followed by a digital reorder
                // request; on failure it only logs, and the list is still cleared by the caller.
                if (service.UpdateServiceList(channelChangeList.ChangedServiceData) > 0)
                {
                    Logger.Info("Update services successfully.");
                    TVSUtil.ReorderDigitalServiceIfNeeded(1);
                }
                else
                {
                    Logger.Error("Fail to update services");
                }
            }
        }

        /// <summary>
        /// Event handler when user click change number.
        /// </summary>
        /// <param name="eventData">ChangeMode</param>
        /// <param name="userData"></param>
        private void OnChangeNumberOrderClicked(object eventData, object userData)
        {
            // Starts a session. It resolves the mode, snapshots the checked channels and the
            // current list, rebuilds the list for the mode, and then enables edit mode and the
            // move range.
            Logger.Debug("focusOnServiceId=null");
            focusOnServiceId = null;

            if (eventData is ChangeMode mode)
            {
                ChangeMode = mode;
            }

            // Only number changes consult the app action; ModeNone from an unknown action reaches
            // the default branch below and ends the click without activating.
            if (ChangeMode == ChangeMode.ChangeNumber)
            {
                moveMode = GetChangeChannelMode();
            }

            Logger.Debug($"Change number button clicked. ChangeMode[{ChangeMode}] moveMode[{moveMode}]");

            // With nothing checked the handler returns before any state is snapshotted or edit
            // mode is entered.
            if (ChannelListViewModel.CheckedItems.Count == 0)
            {
                Logger.Debug("No channels selected");
                return;
            }

            // Copied so that later changes to the view model's checked set do not alter what
            // cancel restores.
            checkedItems = new SortedSet<int>(ChannelListViewModel.CheckedItems);
            // Focus defaults to the service at the first checked index in the original list.
            focusOnServiceId = ChannelListViewModel.ChannelItems[ChannelListViewModel.CheckedItems.FirstOrDefault()].ServiceId;
            Logger.Debug($"focusOnServiceId={focusOnServiceId}");

            // This snapshot must be taken here, because the Prepare methods below clear
            // ChannelItems.
            channelsBeforeMove = new List<ChannelItemData>(ChannelListViewModel.ChannelItems);
            channelsToMove.Clear();
            foreach (var index in ChannelListViewModel.CheckedItems)
            {
                Logger.Debug("Add channel to move: " + ChannelListViewModel.ChannelItems[index].ChannelName);
                channelsToMove.Add(ChannelListViewModel.ChannelItems[index]);
            }

            if (channelsToMove.Count == 0)
            {
                Logger.Debug("No channels selected");
                return;
            }

            // Lowest checked index in the original list; the Prepare calls replace it with the
            // position in the rebuilt list.
            firstSelectedIndex = ChannelListViewModel.CheckedItems.Min;
            Logger.Debug($"First selected index: {firstSelectedIndex}");

            if (ChangeMode == ChangeMode.ChangeOrder)
            {
                PrepareListForInsertDigitalFav();
            }
            else
            {
                switch (moveMode)
                {
                    case MoveMode.ModeSwap:
                        // Swap exchanges exactly one channel; with more than one checked, the
                        // click ends before Activate, so edit mode stays off.
                        if (channelsToMove.Count > 1)
                        {
                            Logger.Error("For SWAP only one service can be move");
                            return;
                        }
                        PrepareListForSwapOrInsertAnalog(channelsToMove[0].ServiceId);
                        break;
                    case MoveMode.ModeAnalog:
                        PrepareListForSwapOrInsertAnalog(channelsToMove[0].ServiceId);
                        break;
                    case MoveMode.ModeDigital:
                    case MoveMode.ModeDigitalAstra:
                        PrepareListForInsertDigital();
                        break;
                    default:
                        Logger.Error($"Unsupported mode: {moveMode}");
                        return;
                }
            }
            // Activation and the move range use the rebuilt list, so the range runs from the
            // moving item to the last placeholder or channel.
            Activate(ChannelListViewModel.ChannelItems[firstSelectedIndex]);
            var nLastIndex = ChannelListViewModel.ChannelItems.Count - 1;
            ChannelListViewModel.EnableMoveChannel(firstSelectedIndex, nLastIndex);
            // Passing the same index as source and target with sayCount true announces the
            // starting position, prefixed with the count when several channels move.
            SayTTSChangeOrderText(firstSelectedIndex, firstSelectedIndex, true);
        }

        private void RestoreCheckedItems()
        {
            Logger.Debug();
            // Passes the saved checked indices together with the pre-edit item list to the view
            // model to rebuild its collection.
            ChannelListViewModel.RearangeChannelList(checkedItems, channelsBeforeMove);
        }

        private MoveMode GetChangeChannelMode()
        {
            // Maps the configured app action for the change-number button to a move mode; any
            // unmatched action gives ModeNone. ModeMove is returned only when ChangeMode is not
            // ChangeNumber, and the click handler never calls this in that case.
            Logger.Debug($"ChangeMode: {ChangeMode}");
            if (ChangeMode == ChangeMode.ChangeNumber)
            {
                var action = TVSUtil.GetAction(AppActionFeature.OnChangeNumberButtonClicked,
                                                ChannelManagerApp.AppStateArguments);
                switch (action)
                {
                    case AppAction.ChangeNumberAstra:
                        Logger.Debug("ChangeChannelMode.Astra");
                        return MoveMode.ModeDigitalAstra;
                    case AppAction.ChangeNumberSwap:
                        Logger.Debug("ChangeChannelMode.Swap");
                        return MoveMode.ModeSwap;
                    case AppAction.ChangeNumberDigital:
                        Logger.Debug("ChangeChannelMode.Digital");
                        return MoveMode.ModeDigital;
                    case AppAction.ChangeNumberAnalog:
                        Logger.Debug("ChangeChannelMode.Analog");
                        return MoveMode.ModeAnalog;
                    default:
                        Logger.Debug("ChangeChannelMode.Unknown");
                        return MoveMode.ModeNone;
                }
            }
            Logger.Debug("ChangeChannelMode.Favorites");
            return MoveMode.ModeMove; /* Favorite */
        }

        private void PrepareListForSwapOrInsertAnalog(ulong serviceId)
        {
            // Builds a list with one row per channel number between the range start and the
            // maximum, using ChannelPlaceHolderItem rows for unused numbers, so a row's index
            // tracks its number. Example: for analog with a minimum of 1, majors 1, 2 and 5 and a
            // maximum of 7, the rows are 1, 2, [3], [4], 5, [6], [7]. Gaps are filled only when
            // services arrive in ascending Major order.
            Logger.Debug();

            bool bForAnalog = (moveMode == MoveMode.ModeAnalog);
            var all = CategoryCache.GetServices(Category.CategoryAll);
            channelItemsForChangeNumberMode =
                ChannelCache.GetChannelItemData(all)
                    .Select(channel => new ChannelItemData(new ServiceData(channel.ServiceData)))
                    .ToList();
	    Logger.Debug($"load {channelItemsForChangeNumberMode.Count} elements.");
            // pre-filtering
            if (bForAnalog)
            {
                // Analog mode keeps only channels that are neither digital nor virtual; swap mode
                // keeps everything except analog channels.
                Logger.Debug("filtering for ANALOG");
                var removed = channelItemsForChangeNumberMode.RemoveAll(x => x.IsDigital || x.IsVirtualChannel);
                Logger.Debug($"removed count={removed} elements.");
            }
            else
            {
                Logger.Debug("filtering for SWAP");
                var removed = channelItemsForChangeNumberMode.RemoveAll(x => x.IsAnalogChannel);
                Logger.Debug($"removed count={removed} elements.");
            }

            var vChannels = new List<ChannelItemData>();

            // Swap starts from 0 so numbering begins at 1; analog starts one below the minimum
            // channel number, so the first gap starts at that minimum.
            int nPreMajor = bForAnalog ? TVSUtil.GetMinChannelNumber() - 1 : 0;
            Logger.Debug($"nPreMajor={nPreMajor}");

            foreach (var channel in channelItemsForChangeNumberMode)
            {
                Logger.Debug($"append Major={channel.Major}");
                int nMajor = channel.Major;
                if (nMajor - nPreMajor > 1)
                {
                    Logger.Debug("Insert empty");
                    InsertEmptyChannels(nPreMajor + 1, nMajor - 1, vChannels);
                }
                vChannels.Add(channel);
                nPreMajor = nMajor;

                // Marks the channel being moved for the analog commit and records its row; if the
                // service is not found, firstSelectedIndex keeps the value from the click.
                if (vChannels.Last().ServiceId == serviceId)
                {
                    vChannels.Last().ActiveItemForReorder = true;
                    firstSelectedIndex = vChannels.Count - 1;
                    Logger.Debug($"update firstSelectedIndex={firstSelectedIndex}");
                }
            }

            /* Check for ending */
            int nMaxMajor = TVSUtil.GetMaxChannelNumber(bForAnalog);
            Logger.Debug($"nMaxMajor={nMaxMajor}");
            // Pads placeholders after the last real channel up to the mode's maximum number.
            if (nPreMajor < nMaxMajor)
            {
                InsertEmptyChannels(nPreMajor + 1, nMaxMajor, vChannels);
            }

            channelItemsForChangeNumberMode = vChannels;
            /* Create new list */

            Logger.Debug("Fill channel list");
            // Replaces the view model's items with the padded list.
            ChannelListViewModel.ChannelItems.Clear();
            ChannelListViewModel.ChannelItems.AddRange(channelItemsForChangeNumberMode, false);

        }
        private void PrepareListForInsertDigital()
        {
            // Renumbers the digital list consecutively from 1 and collapses every channel that
            // shares a Major with a moved channel into one ChannelGroupItem. The group sits where
            // the first of those channels appears. Example: majors 3, 5, 8, 9 with 8 moved give 1,
            // 2, group{3}, 4, and firstSelectedIndex becomes 2.
            var all = CategoryCache.GetServices(Category.CategoryAll);
            channelItemsForChangeNumberMode =
                ChannelCache.GetChannelItemData(all)
                    .Select(channel => new ChannelItemData(new ServiceData(channel.ServiceData)))
                    .ToList();
	    Logger.Debug($"load {channelItemsForChangeNumberMode.Count} elements.");
            
            // Astra keeps only non-analog channels whose Major is in the valid Astra range; other
            // digital modes drop only analog channels.
            if (moveMode == MoveMode.ModeDigitalAstra)
            {
                Logger.Debug("Removing unchangable channels for astra");
                var removed = channelItemsForChangeNumberMode.RemoveAll(
                    x => !ChannelUtils.IsValidAstraChannel(x.Major) || x.IsAnalogChannel);
                Logger.Debug($"removed count={removed} elements.");
            }
            else
            {
                Logger.Debug("Removing analog channels");
                var removed = channelItemsForChangeNumberMode.RemoveAll(x => x.IsAnalogChannel);
                Logger.Debug($"removed count={removed} elements.");
            }

            var mergedChannels = new List<ChannelItemData>();
            var processedChannels = new List<ChannelItemData>();
            // The group item is placed in the list while still empty, at the first match, and is
            // filled once the loop has collected all its members.
            var mergedItem = new ChannelGroupItem();

            ushort mergedChannelNumber = 1;
            foreach (var channel in channelItemsForChangeNumberMode)
            {
                // Matching is by Major, not by service id, so services sharing a number with a
                // moved channel move with it.
                if(channelsToMove.Any(x => x.Major == channel.Major))
                {
                    if(mergedChannels.Count == 0)
                    {
                        processedChannels.Add(mergedItem);
                        Logger.Debug("add empty GroupItem");
                        firstSelectedIndex = processedChannels.Count - 1;
                        Logger.Debug($"firstSelectedIndex={firstSelectedIndex}");
                    }

                    // Grouped channels still consume consecutive numbers, so numbering has no gaps
                    // around the group.
                    UpdateDigitalChannelNumber(channel, mergedChannelNumber++);

                    Logger.Debug($"add merged Items {channel} ");

                    mergedChannels.Add(channel);
                }
                else
                {
                    UpdateDigitalChannelNumber(channel, mergedChannelNumber++);
                    Logger.Debug($"add processed Channels {channel} ");
                    processedChannels.Add(channel);
                }
            }

            // The group receives its members only when at least one channel matched.
            if (mergedChannels.Count > 0)
            {
                mergedItem.SetGroupItems(mergedChannels);
            }

            Logger.Debug($"processedChannels={processedChannels.Count}");
            channelItemsForChangeNumberMode = processedChannels;
            Logger.Debug($"channelItemsForChangeNumberMode={channelItemsForChangeNumberMode.Count}");

            /* Create new list */

            Logger.Debug("Fill channel list");
            ChannelListViewModel.ChannelItems.Clear();
            ChannelListViewModel.ChannelItems.AddRange(channelItemsForChangeNumberMode, false);
            Logger.Debug("END");
        }

        private void PrepareListForInsertDigitalFav()
        {
            // Same grouping as the digital preparation, but it takes the current Items without
            // filtering or renumbering and matches moved channels by ServiceId.
            Logger.Debug();

            var mergedChannels = new List<ChannelItemData>();
            var processedChannels = new List<ChannelItemData>();
            var mergedItem = new ChannelGroupItem();

            foreach (var channel in Items)
            {
                if(channelsToMove.Any(x => x.ServiceId == channel.ServiceId))
                {
                    if(mergedChannels.Count == 0)
                    {
                        processedChannels.Add(mergedItem);
                        Logger.Debug("add empty GroupItem");
                        firstSelectedIndex = processedChannels.Count - 1;
                        Logger.Debug($"firstSelectedIndex={firstSelectedIndex}");
                    }

                    Logger.Debug($"add merged Items {channel} ");

                    mergedChannels.Add(channel);
                }
                else
                {
                    Logger.Debug($"add processed Channels {channel} ");
                    processedChannels.Add(channel);
                }
            }

            if (mergedChannels.Count > 0)
            {
                mergedItem.SetGroupItems(mergedChannels);
            }

            Logger.Debug($"processedChannels={processedChannels.Count}");
            channelItemsForChangeNumberMode = processedChannels;
            Logger.Debug($"channelItemsForChangeNumberMode={channelItemsForChangeNumberMode.Count}");

            /* Create new list */

            Logger.Debug("Fill channel list");
            ChannelListViewModel.ChannelItems.Clear();
            ChannelListViewModel.ChannelItems.AddRange(channelItemsForChangeNumberMode, false);
        }

        private void InsertEmptyChannels(int nFromMajor, int nToMajor, List<ChannelItemData> vChannels)
        {
            // Appends one placeholder per number in the inclusive range; for example, 3 to 4 adds
            // two rows.
            Logger.Debug($"InsertEmptyChannels FromMajor={nFromMajor} nToMajor={nToMajor}");
            // A start above the end means the numbers are adjacent, so there is no gap to fill.
            if (nFromMajor > nToMajor)
            {
                return; /* It`s ok: some channel missing in original list */
            }

            for (int i = nFromMajor; i <= nToMajor; i++)
            {
                var channel = new ChannelPlaceHolderItem(i);
                vChannels.Add(channel);
            }
        }
		
        private void UpdateChannelListAfterChange(int index)
        {
            // Walks Items in their final order and renumbers from 1, expanding the group in place,
            // and queues every item for writing whether or not its number changed. Example: after
            // moving group{8, 9} to the top of 1, 2, group, 4, the members get 1 and 2, and the
            // former 1, 2 and 4 become 3, 4 and 5.
            Logger.Debug();
            ushort nMajor = 1;

            foreach (var item in Items)
            {
                if (item is ChannelGroupItem group)
                {
                    var groupItems = group.GetGroupItems();
                    Logger.Error($"Found ChannelGroupItem size {groupItems.Count}");
                    // An empty group stops the walk before UpdateServices, so nothing is written
                    // to the TV service.
                    if (groupItems.Count == 0)
                    {
                        Logger.Error($"groupItems is empty!");
                        return;
                    }

                    foreach (var x in groupItems)
                    {
                        // In Astra mode, an item whose current Major is outside the Astra range
                        // keeps its number but still uses up a counter value.
                        UpdateDigitalChannelNumber(x, nMajor++);
                        Logger.Debug($"Add group item {x} to update");
                        channelChangeList.Append(x, ChannelChangeList.UpdateMajor.Yes);
                    }
                }
                else
                {
                    UpdateDigitalChannelNumber(item, nMajor++);
                    Logger.Debug($"Add item {item} to update");
                    channelChangeList.Append(item, ChannelChangeList.UpdateMajor.Yes);
                }
            }

            UpdateServices(channelChangeList);
        }

        /// <summary>
        /// Update Channel number in SWAP mode.
        /// </summary>
        /// <param name="index"></param>
        private void UpdateChannelListAfterSwap(int index)
        {
            // Commits a swap by queueing the entries at the selected row and the target row of the
            // prepared list; a target equal to the selected row changes nothing.
            Logger.Debug();
            if (firstSelectedIndex == index)
            {
                Logger.Debug("No swap needed. Click on selected item");
                return;
            }

            var majorItem = channelItemsForChangeNumberMode.ElementAt(firstSelectedIndex);
            var minorItem = channelItemsForChangeNumberMode.ElementAt(index);

            Logger.Debug($"Swap {majorItem.Major}-{majorItem.ChannelName} with {minorItem.Major}-{minorItem.ChannelName}");

            // Placeholders are not real channels and are never written; swapping into an empty
            // number writes only the moved channel.
            if (majorItem.IsRealChannel)
            {
                Logger.Debug($"Add to swap {majorItem.Major}-{majorItem.ChannelName} to update");
                channelChangeList.Append(majorItem, ChannelChangeList.UpdateMajor.Yes);
                Logger.Debug($"focus on: {focusOnServiceId} {minorItem}");
            }

            if (minorItem.IsRealChannel)
            {
                Logger.Debug($"Add to swap {minorItem.Major}-{minorItem.ChannelName} to update");
                channelChangeList.Append(minorItem, ChannelChangeList.UpdateMajor.Yes);
            }

            UpdateServices(channelChangeList);
        }

        private void UpdateChannelListAfterAnalogChange()
        {
            // Writes only channels flagged during preparation or while moving whose Major now
            // differs from OriginMajor; channels that ended up with their old number are skipped.
            Logger.Debug();
            foreach(var channel in Items)
            {
                if (!channel.ActiveItemForReorder)
                {
                    continue;
                }

                Logger.Debug($"Active Item For Reorder {channel} ");
                if (channel.OriginMajor != channel.Major)
                {
                    Logger.Debug($"Add {channel.Major}-{channel} to update");
                    channelChangeList.Append(channel, ChannelChangeList.UpdateMajor.Yes);
                }
            }

            UpdateServices(channelChangeList);
        }
		
        private void OnChangeOrderClicked(object eventData, object userData)
        {
            // Applies one move step from the UI. The event data is a Tuple of source and target
            // index.
            Logger.Debug();
            if (!(eventData is Tuple<int, int> data))
            {
                Logger.Error("unexpected eventData format");
                return;
            }

            var fromIndex = data.Item1;
            var toIndex = data.Item2;
            // Both indices must lie inside Items, or the event is ignored.
            if (fromIndex < 0 || toIndex < 0 || fromIndex >= Items.Count || toIndex >= Items.Count)
            {
                Logger.Error($"Incorrect index {fromIndex},{toIndex}");
                return;
            }

            // The position is spoken before the list changes, so the TTS index arithmetic refers
            // to the order before the move.
            SayTTSChangeOrderText(fromIndex, toIndex, false);

            // Favourite ordering only reorders rows; numbers are not touched until confirm.
            if (ChangeMode == ChangeMode.ChangeOrder)
            {
                Logger.Debug($"change order favorite, from = {fromIndex} to: {toIndex}");
                Items.Move(fromIndex, toIndex);
                return;
            }

            Logger.Debug($"change order from = {fromIndex} to: {toIndex}");

            switch (moveMode)
            {
                case MoveMode.ModeAnalog:
                case MoveMode.ModeDigital:
                case MoveMode.ModeDigitalAstra:
                    Move(fromIndex, toIndex);
                    break;
                case MoveMode.ModeSwap:
                    SwapData(fromIndex, toIndex);
                    break;
                default:
                    Logger.Error($"Unsupported mode: {moveMode}");
                    return;
            }
        }

        private void Move(int fromIndex, int toIndex)
        {
            // Moves a row so that numbers stay in positional order. The moving item trades Major
            // with each row it passes, and each real channel passed is flagged for the analog
            // commit. Example: with Majors 10, 11, 12, 13 at rows 2 to 5, moving 2 to 5 leaves
            // rows 2 to 4 at 10, 11, 12 and the moved item at 5 with 13.
            Logger.Debug($"Move from {fromIndex} to {toIndex}");

            // In Astra mode, a target whose number is outside the Astra range rejects the whole
            // move.
            if(moveMode == MoveMode.ModeDigitalAstra && !ChannelUtils.IsValidAstraChannel(Items[toIndex].Major))
            {
                Logger.Debug($"channel number {Items[toIndex].Major} out of range");
                return;
            }

            int step = fromIndex < toIndex ? +1 : -1;
            for(int i = fromIndex; i != toIndex; i += step)
            {
                int index = i + step;

                var item = Items[index];
                if(item.IsRealChannel)
                {
                    Logger.Debug($"item with Major : {item.Major} is Valid channel");
                    item.ActiveItemForReorder = true;
                }

                Logger.Debug($"Swap {i} item with [{index}]");

                // The swap always uses fromIndex, because the moving item does not change position
                // until the Move below.
                SwapMajor(fromIndex, index);
            }

            Items.Move(fromIndex, toIndex);
        }

        private void SwapData(int fromIndex, int toIndex)
        {
            // Moves the single swap item while keeping the original order except for two rows: the
            // selected item, and the one item it displaced, which waits at firstSelectedIndex. A
            // zero step does nothing.
            int step = Math.Abs(fromIndex - toIndex);
            Logger.Debug($"step {step} ");
            if (step == 0)
                return;

            int driection = (fromIndex < toIndex) ? +1 : -1;

            if (step == 1)
            {
                int swapIndex = fromIndex + driection;
                Logger.Debug($"swap from {fromIndex} to {swapIndex}, {driection}");

                // Distance 0 means no item has been displaced yet, so a plain exchange with the
                // neighbour is enough.
                var distance = Math.Abs(fromIndex - firstSelectedIndex);
                Logger.Debug($"Distance {distance}");
                if (distance == 0)
                {
                    SwapMajor(fromIndex, swapIndex);
                    Items.Move(fromIndex, swapIndex);
                }
                else
                {
                    // Otherwise the neighbour is first swapped into the home row, which sends the
                    // waiting item to swapIndex. The following move then returns that item to
                    // fromIndex, where it belongs.
                    SwapMajor(firstSelectedIndex, swapIndex);
                    Items.Swap(firstSelectedIndex, swapIndex);

                    SwapMajor(fromIndex, swapIndex);
                    Items.Move(fromIndex, swapIndex);
                }
            }
            else
            {
                // For a jump, the item originally at toIndex ends next to it after the Move and is
                // reinserted at fromIndex, so the two rows simply exchange places.
                Logger.Debug($"move from {fromIndex} to {toIndex}, {driection}");
                Items.Move(fromIndex, toIndex);

                int prevIndex = toIndex - driection;
                var temp = Items[prevIndex];
                Items.RemoveAt(prevIndex);

                // 3 Insert 4 into 1 position
                Items.Insert(fromIndex, temp);
                
                SwapMajor(fromIndex, toIndex);
                Logger.Debug($"Remove {temp} from index:{prevIndex}, and insert to index:{fromIndex}");

                // When neither end is the home row, the item just brought to fromIndex is
                // exchanged with the one waiting at home. Example: home 2, selected at 5 and
                // jumping to 8: the item from 8 goes to row 2, and the item from row 5 returns to
                // row 5.
                if ((fromIndex != firstSelectedIndex) &&
                    (toIndex != firstSelectedIndex))
                {
                    Logger.Debug($"Swap items {firstSelectedIndex} with {fromIndex}");
                    SwapMajor(firstSelectedIndex, fromIndex);
                    Items.Swap(firstSelectedIndex, fromIndex);
                }
            }
        }

        /// <summary>
        /// Exchanges only the Major values of the items at the two rows; positions are left
        /// unchanged.
        /// </summary>
        private void SwapMajor(int from, int to)
        {
            var itemTo = Items[to];
            var itemFrom = Items[from];
            var fromMajor = Items[from].Major;
            var toMajor = Items[to].Major;
            fromMajor = itemTo.Major = fromMajor;
            toMajor = itemFrom.Major = toMajor;
        }

        /// <summary>
        /// Update digital channel number
        /// </summary>
        /// <param name="ChannelItem"></param>
        /// <param name="nMajor"></param>
        private bool UpdateDigitalChannelNumber(ChannelItemData ChannelItem, ushort nMajor)
        {
            // Sets the item's Major to nMajor when they differ and reports whether it did; in
            // Astra mode, items whose current Major is outside the Astra range keep their number.
            // Callers here ignore the result.
            Logger.Debug();
            /*find, and update channel */
            var itemMajor = ChannelItem.Major;
            if (nMajor != itemMajor)
            {
                if (moveMode != MoveMode.ModeDigitalAstra || ChannelUtils.IsValidAstraChannel(itemMajor))
                {
                    Logger.Debug($"update major {ChannelItem.Major} to {nMajor}");
                    ChannelItem.Major = nMajor;
                    return true;
                }
            }
            return false; /* Not updated */
        }

        /// <summary>
        /// Overriding
        /// </summary>
        public override void OnControllerDeactivated()
        {
            // Closing the controller mid-session takes the same path as Dispose: leave edit mode
            // and restore the snapshot.
            Logger.Debug();
            if (isHandlerActive)
            {
                ChannelListViewModel.DisableEditMode();
                OnChangeNumberCancel(null, null);
            }
        }

        /// <summary>
        /// Overriding
        /// </summary>
        public override void OnControllerActivated()
        {
            // Nothing is needed on activation, because each session starts from the button event.
            Logger.Debug("EMPTY");
        }

        private static string TTSBetweenText(string previousNumber, string nextNumber)
        {
            // An empty previous number means the slot is at the top and an empty next number means
            // it is at the bottom; when both are empty, the top wording wins.
            if (previousNumber == string.Empty)
            {
                // "Between First and Next number"
                return TextResources.Resources.TV_SID_CH_FIRST;
            }
            else if (nextNumber == string.Empty)
            {
                // "Between Previous and Last number"
                return TextResources.Resources.COM_IDS_CALENDAR_LAST;
            }
            else
            {
                // "Between {0} and {1}"
                return string.Format(TextResources.Resources.TV_SID_VG_MIX_BETWEEN_A_AND_B, previousNumber, nextNumber);
            }
        }

        private void SayTTSChangeOrderCommitText(ChannelItemData channelItemData, string previousNumber, string nextNumber)
        {
            if (!TTSManager.Instance.IsTTSOn) return;
            // Non-swap modes speak the new slot relative to its neighbours, followed by the
            // channel text; swap speaks the channel's number and name, its checkbox state, and the
            // number and name again.
            if (moveMode != MoveMode.ModeSwap)
            {
                // "Channel changed to {0},"
                TTSManager.Instance.Speak(string.Format(TextResources.Resources.TV_SID_MIX_CHANGED_TO, TTSBetweenText(previousNumber, nextNumber))
                    + ", " + TTSLogic.ChannelItemText(channelItemData, false));
            }
            else
            {
                TTSManager.Instance.Speak(TextResources.Resources.TV_SID_MIX_CHANGED_TO
                    + TTSLogic.ChannelItemNumberAndName(channelItemData) + ", "
                    + TTSLogic.ChannelItemCheckoxCheckedUncheckedText(channelItemData.IsChecked) + ", "
                    + TTSLogic.ChannelItemNumberAndName(channelItemData));
            }
        }

        private void SayTTSChangeOrderText(int fromIndex, int toIndex, bool sayCount)
        {
            try
            {
                // Speech failures are caught and logged, so they never interrupt a move.
                if (!TTSManager.Instance.IsTTSOn) return;
                Logger.Debug($"firstSelectedIndex={firstSelectedIndex} fromIndex={fromIndex} toIndex={toIndex}");
                if (moveMode != MoveMode.ModeSwap)
                {
                    // Change order mode, or insert mode
                    int indexPrevious;
                    int indexNext;
                    // Number modes read the neighbours on either side of the target row. Order
                    // mode adjusts by the direction relative to the home row. Example: home 2 with
                    // target 5 reads rows 5 and 6, target 1 reads rows 0 and 1, and target 2 reads
                    // rows 1 and 3.
                    if (ChangeMode == ChangeMode.ChangeNumber)
                    {
                        indexPrevious = toIndex - 1;
                        indexNext = toIndex + 1;
                    }
                    else
                    {
                        indexPrevious = toIndex > firstSelectedIndex ? toIndex : toIndex - 1;
                        indexNext = toIndex < firstSelectedIndex ? toIndex : toIndex + 1;
                    }

                    // The channel count is spoken only when the session starts and more than one
                    // channel is moving.
                    string prefixChannels = (sayCount && channelsToMove.Count > 1) ?
			string.Format(TextResources.Resources.COM_TV_SID_MIX_CHANNELS, channelsToMove.Count) + ", " : string.Empty;
                    // A neighbour index outside the list yields an empty number, which
                    // TTSBetweenText turns into the first or last wording.
                    string previousNumberStr = (indexPrevious >= 0 && indexPrevious < ChannelListViewModel.ChannelItems.Count) ? ChannelListViewModel.ChannelItems.ElementAt(indexPrevious).ChannelNumber : string.Empty;
                    string nextNumberStr = (indexNext >= 0 && indexNext < ChannelListViewModel.ChannelItems.Count) ? ChannelListViewModel.ChannelItems.ElementAt(indexNext).ChannelNumber : string.Empty;
                    TTSManager.Instance.Speak(prefixChannels + TTSBetweenText(previousNumberStr, nextNumberStr));
                }
                else
                {
                    // Swap mode
                    TTSManager.Instance.Speak(TTSLogic.ChannelItemNumberAndName(ChannelListViewModel.ChannelItems.ElementAt(toIndex)));
                }
            }
            catch (Exception e)
            {
                Logger.Error(e.Message);
            }
        }
    }
}
