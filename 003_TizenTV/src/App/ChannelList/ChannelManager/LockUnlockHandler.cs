/*
 * Drives locking, unlocking and time-locking of the channels checked in the channel manager
 * through a chain of events and popups. A lock/unlock button click snapshots the checked item
 * indices and then opens either a PIN popup or the time-lock popup. The PIN popup's validity event
 * and the time-lock popup's confirm event come back here. They apply the change to the channel
 * items, refresh their icons and, except for a time lock, write the new ServiceData to the TV
 * service. The apply steps end by hiding popups, storing lock/unlock counts in TTSLogic and moving
 * focus to the current channel. The snapshot in itemsToEdit is the state every step shares.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tizen.TV.App.ChannelList.ChannelManager;
using Tizen.TV.App.ChannelList.Common;
using Tizen.TV.Broadcast.TVService;
using Tizen.TV.Broadcast.TVService.API.Interface;
using Tizen.TV.Broadcast.TVService.Types;

using LOG = Tizen.TV.App.ChannelList.Logger;

namespace Tizen.TV.App.ChannelList.ChannelManager
{
    internal class LockUnlockHandler : AbstractHandler
    {
        List<UInt64> channelsIdsToEdit = new();
        /// <summary>
        /// Sorted indices into ChannelListViewModel.ChannelItems, copied from CheckedItems on each
        /// button click and read by every later callback. Being sorted lets Min pick the first
        /// selected channel and Max bound-check the whole set.
        /// </summary>
        SortedSet<int> itemsToEdit = new();

        /// <summary>
        /// Counts from the last time-lock confirmation; OnTimeLockFinished copies them into
        /// TTSLogic.
        /// </summary>
        int NumOfChannelsLocked = 0;
        int NumOfChannelsUnlocked = 0;

        /// <summary>
        /// Set only by ShowPinLockPopup and cleared by HidePinLockPopup, so Hide is called on the
        /// shared PopupManager only after this handler has shown a popup and not yet hidden it.
        /// </summary>
        bool popupShown = false;

        public LockUnlockHandler(IButtonHandlerController controller) : base(controller)
        {
            LOG.Debug();
            EventManager.Instance.RegisterEvent(Event.ChannelManagerShowTimeLockPopup, OnShowTimelockPopup);
            EventManager.Instance.RegisterEvent(Event.ChannelManagerLockUnlockButtonClicked, OnLockUnlockButtonClicked);
            EventManager.Instance.RegisterEvent(Event.PopupTimeLockConfirmed, OnTimeLockConfirmed);
            EventManager.Instance.RegisterEvent(Event.ChannelManagerOnPinIsValid, OnPinLockIsValid);
        }

        public override void Dispose()
        {
            LOG.Debug();
            EventManager.Instance.UnregisterEvent(Event.ChannelManagerOnPinIsValid, OnPinLockIsValid);
            EventManager.Instance.UnregisterEvent(Event.PopupTimeLockConfirmed, OnTimeLockConfirmed);
            EventManager.Instance.UnregisterEvent(Event.ChannelManagerLockUnlockButtonClicked, OnLockUnlockButtonClicked);
            EventManager.Instance.UnregisterEvent(Event.ChannelManagerShowTimeLockPopup, OnShowTimelockPopup);
            // Unregisters in reverse order of registration, then closes any popup this handler
            // still has open.
            HidePinLockPopup();
        }

        /// <summary>
        /// Used for both the PIN popup and the time-lock popup; additionalInfo is the PinPopupKind
        /// or LockedMode handed to the popup creator.
        /// </summary>
        private void ShowPinLockPopup(ICustomPopupCreator creator, object? additionalInfo)
        {
            LOG.Debug($"additionalInfo={additionalInfo}");
            ChannelManagerApp.PopupManager.CreateCustomPopup(creator, additionalInfo);
            ChannelManagerApp.PopupManager.Show();
            popupShown = true;
        }

        private void HidePinLockPopup()
        {
            LOG.Debug();
            if (popupShown)
            {
                LOG.Debug("Popup shown, hiding...");
                ChannelManagerApp.PopupManager.Hide();
                popupShown = false;
            }
        }

        /// <summary>
        /// Handles the PIN popup's validity event; eventData is the PinPopupKind the popup was
        /// opened with. PINTimeLock and PINConfirmDelete only close the popup, and PINTimeLock then
        /// opens the time-lock editor with showPopup true. Any other kind applies a plain lock
        /// (PINLock) or unlock to the snapshot. A non-PinPopupKind payload skips the apply step but
        /// still runs the closing steps below.
        /// </summary>
        private void OnPinLockIsValid(object? eventData, object? userData)
        {
            LOG.Debug($"{itemsToEdit.Count}");

            if (eventData is PinPopupKind command && command == PinPopupKind.PINTimeLock)
            {
                HidePinLockPopup();
                EventManager.Instance.SendEvent(Event.ChannelManagerShowTimeLockPopup, true);
                return;
            }
            if (eventData is PinPopupKind command2 && command2 == PinPopupKind.PINConfirmDelete)
            {
                HidePinLockPopup();
                EventManager.Instance.SendEvent(Event.HidePopup, null);
                return;
            }

            if (eventData is PinPopupKind command3)
            {
                var isLocked = command3 == PinPopupKind.PINLock;

                int? modifiedIndex = null;

                var services = new List<ServiceData>();

                foreach (var index in itemsToEdit)
                {
                    // Channels already in the wanted state are skipped, so their ServiceData is
                    // not resent. Example: unlocking indices {2,5,7} where only 5 and 7 are locked
                    // changes and sends two services.
                    if (ChannelListViewModel.ChannelItems[index].IsLocked != isLocked)
                    {
                        Logger.Debug("set channel " + ChannelListViewModel.ChannelItems[index].ChannelNumber + " to " + isLocked);

                        if (isLocked)
                        {
                            ChannelListViewModel.ChannelItems[index].LockedMode = LockedMode.ChannelLocked;
                        }
                        else
                        {
                            ChannelListViewModel.ChannelItems[index].LockedMode = LockedMode.ChannelUnLocked;
                        }

                        var singleChData = ChannelListViewModel.ChannelItems[index].ServiceData;

                        services.Add(singleChData);

                        var focusedItemIndex = ChannelListViewModel.GetChannelListFocusedItemIndex();

                        LOG.Debug($"index={index}, channelListfocusedItemIndex={focusedItemIndex}");

                        if (index == focusedItemIndex)
                        {
                            LOG.Debug("the lock state of focused channel has changed.");
                            modifiedIndex = index;
                        }

                        ChannelListViewModel.UpdateIcons(index);
                    }
                }
                using (var service = TVServiceAPI.Instance().CreateService())
                {
                    LOG.Debug();

                    // On failure this returns after closing the PIN popup.
                    // ChannelLockChangeRequested, the HidePopup event, the TTS counts and the
                    // focus reset below are all skipped, although items and icons were already
                    // changed in memory.
                    if (service == null)
                    {
                        LOG.Error("Create Service failed");
                        HidePinLockPopup();
                        return;
                    }

                    // A result above zero counts as success; either way the flow continues.
                    if (service.UpdateServiceList(services) > 0)
                    {
                        LOG.Info("update services successfully.");
                    }
                    else
                    {
                        LOG.Error("fail to update services");
                    }
                }

                if (modifiedIndex.HasValue)
                {
                    LOG.Debug("the lock state of focused channel has changed, tune to this channel again to mute/unmute");

                    LOG.Error("TODO: to be implemented - check if needed");
                }

                EventManager.Instance.SendEvent(Event.ChannelLockChangeRequested, null);
            }

            // Hide popup before resetting NumOfChannelsLocked/NumOfChannelsUnlocked because ChannelListView's OnChannelLockChangeRequested depends on it
            HidePinLockPopup();
            EventManager.Instance.SendEvent(Event.HidePopup, null);

            // These counts act as flags, not totals. A PINLock or PINUnlock sets its count to 1
            // however many channels changed, and every other kind leaves both at 0.
            TTSLogic.NumOfChannelsLocked = 0;
            TTSLogic.NumOfChannelsUnlocked = 0;

            if (eventData is PinPopupKind command4)
            {
                if (command4 == PinPopupKind.PINLock)
                {
                    TTSLogic.NumOfChannelsLocked = 1;
                }
                else if (command4 == PinPopupKind.PINUnlock)
                {
                    TTSLogic.NumOfChannelsUnlocked = 1;
                }
            }

            LOG.Debug($"TTSLogic.NumOfChannelsLocked={TTSLogic.NumOfChannelsLocked} TTSLogic.NumOfChannelsUnlocked={TTSLogic.NumOfChannelsUnlocked}");

            ChannelListViewModel.SetFocusToCurrentChannel();
            ChannelListViewModel.UpdateSelected();
        }

        private void OnShowTimelockPopup(object? eventData, object? userData)
        {
            // eventData must be a boxed bool or the cast throws. It is true when the editor
            // follows a valid PIN and false when OnLockClicked opens it directly.
            bool showPopup = (bool)eventData;

            // The lowest selected index stands for the whole selection: its item and LockedMode
            // seed the popup, and the count tells it how many channels are affected.
            var item = ChannelListViewModel.ChannelItems[itemsToEdit.Min];
            var vm = new TimeLockPopupViewModel(ChannelManagerApp.LayoutManager, item, itemsToEdit.Count, showPopup);
            ShowPinLockPopup(vm, item.LockedMode);
            vm.SetFocus();
        }

        private void OnLockUnlockButtonClicked(object? eventData, object? userData)
        {
            //instantiate this way to copy by value, not refence
            itemsToEdit = new SortedSet<int>(ChannelListViewModel.CheckedItems);
            LOG.Debug($"{itemsToEdit.Min} {ChannelListViewModel.ChannelItems.Count}");

            // The snapshot is taken before this check, so even a rejected click replaces
            // itemsToEdit. An empty selection, or one whose highest index is past the end of
            // ChannelItems, stops here.
            if (ChannelListViewModel.CheckedItems.Count == 0 || ChannelListViewModel.CheckedItems.Max >= ChannelListViewModel.ChannelItems.Count)
            {
                LOG.Error("No items selected");
                return;
            }

            // Remote channel mode takes a separate path from the PIN and time-lock flow.
            if (TVSUtil.IsRemoteChannelMode())
            {
                OnEditClicked();
            }
            else
            {
                OnLockClicked();
            }

        }

        private void OnLockClicked()
        {
            if (itemsToEdit.Count == 0)
            {
                LOG.Error("No items selected");
                return;
            }

            // In time-lock mode the PIN is asked for only when releasing an existing lock; setting
            // a new time lock goes straight to the editor.
            if (TVSUtil.GetLockMode() == LockMode.TIME)
            {
                List<UInt64> channelIds = new List<UInt64>();

                bool isLocked = false;
                foreach (var item in itemsToEdit)
                {
                    // isLocked latches: once any selected channel is locked it stays true.
                    // Example: lock states false, true, false give true, so the PIN popup opens.
                    if(isLocked == false)
                    {
                        isLocked = ChannelListViewModel.ChannelItems[item].IsLocked;
                    }
                    channelIds.Add(ChannelListViewModel.ChannelItems[item].ServiceId);
                }

                LOG.Debug($"isLocked={isLocked}");
                SetChannelsToEdit(channelIds);

                if (isLocked)
                {
                    // timer lock 해제는 pin code 입력 팝업 표시
                    var vm = new PinPopupViewModel();
                    // After a valid PIN, OnPinLockIsValid sees PINTimeLock and raises
                    // ChannelManagerShowTimeLockPopup with true.
                    ShowPinLockPopup(vm, PinPopupKind.PINTimeLock);
                    vm.SetFocusToPinView();
                }
                else
                {
                    // timer lock 설정은 날짜, 시간 설정 팝업 표시
                    EventManager.Instance.SendEvent(Event.ChannelManagerShowTimeLockPopup, false);
                }
                return;
            }

            //Lock & Unlock
            var isOneOrMoreSelectedChannelsAreUnlocked = ChannelManagerApp.AppStateArguments.OneOrMoreSelectedChannelsAreUnlocked;
            var vm2 = new PinPopupViewModel();
            // The choice comes from app state rather than from itemsToEdit. If any selected
            // channel is unlocked the action locks them all, otherwise it unlocks them all.
            // OnPinLockIsValid applies it once the PIN is accepted.
            if (isOneOrMoreSelectedChannelsAreUnlocked)
            {
                ShowPinLockPopup(vm2, PinPopupKind.PINLock);
            }
            else
            {
                ShowPinLockPopup(vm2, PinPopupKind.PINUnlock);
            }
            vm2.SetFocusToPinView();
        }

        private void SetChannelsToEdit(List<UInt64> channelIds)
        {
            channelsIdsToEdit = channelIds;
        }

        /// <summary>
        /// Handles the time-lock popup's confirm event with a TimeLockData payload; the counters
        /// restart at zero so each confirmation reports only its own channels.
        /// </summary>
        private void OnTimeLockConfirmed(object? eventData, object? userData)
        {
            NumOfChannelsLocked = 0;
            NumOfChannelsUnlocked = 0;

            LOG.Debug();
            // Checked again because this event arrives separately from the click; an empty or
            // out-of-range snapshot only closes the PIN popup.
            if (itemsToEdit.Count == 0 || ChannelListViewModel.ChannelItems.Count <= itemsToEdit.Max)
            {
                LOG.Error("No selected items");
                HidePinLockPopup();
                return;
            }

            TimeLockData? timeLockData = eventData as TimeLockData;
            // Any other payload type leaves channels, counts and popups untouched.
            if (timeLockData != null)
            {
                LOG.Debug();
                // A time lock stores its start and end on each item and counts every selected
                // channel as locked; this branch sends nothing to the TV service.
                if (timeLockData.lockedMode == LockedMode.ChannelTimeLocked)
                {
                    LOG.Debug();
                    // Apply this to every selected channel in the loop below:
                    foreach(var index in itemsToEdit)
                    {
                        ChannelListViewModel.ChannelItems[index].SetTimeLocked(timeLockData.LockedTimeStart, timeLockData.LockedTimeEnd);
                        ChannelListViewModel.UpdateIcons(index);
                    }

                    NumOfChannelsLocked = itemsToEdit.Count;
                }
                else
                {
                    LOG.Debug();
                    var services = new List<ServiceData>();
                    foreach (var index in itemsToEdit)
                    {
                        ChannelListViewModel.ChannelItems[index].LockedMode = timeLockData.lockedMode;
                      
                        services.Add(ChannelListViewModel.ChannelItems[index].ServiceData);

                        // Other modes are applied and sent but add to neither count. Example:
                        // three channels set to ChannelUnLocked give 0 locked and 3 unlocked.
                        if (timeLockData.lockedMode == LockedMode.ChannelLocked)
                        {
                            NumOfChannelsLocked++;
                        }
                        else if (timeLockData.lockedMode == LockedMode.ChannelUnLocked)
                        {
                            NumOfChannelsUnlocked++;
                        }
                    }
                    using (var service = TVServiceAPI.Instance().CreateService())
                    {
                        LOG.Debug();

                        if (service == null)
                        {
                            LOG.Error("Create Service failed");
                            // Returning here skips the icon refresh and OnTimeLockFinished, so the
                            // popups stay open and TTSLogic keeps its previous counts.
                            return;
                        }

                        if (service.UpdateServiceList(services) > 0)
                        {
                            LOG.Info("update services successfully.");
                        }
                        else
                        {
                            LOG.Error("fail to update services");
                        }
                    }
                }

                LOG.Debug($"LockUnlock.NumOfChannelsLocked, LockUnlock.NumOfChannelsUnlocked set to {NumOfChannelsLocked}, {NumOfChannelsUnlocked}");

                foreach (var index in itemsToEdit)
                {
                    ChannelListViewModel.UpdateIcons(index);
                }

                OnTimeLockFinished();
            }

            LOG.Debug();
        }

        private void OnEditClicked()
        {
            LOG.Error("TODO: to be implemented");
        }

        private void OnTimeLockFinished()
        {
            // Same bounds rule as OnTimeLockConfirmed: at least one index and none past the end of
            // ChannelItems.
            if (itemsToEdit.Count >= 1 && itemsToEdit.Max < ChannelListViewModel.ChannelItems.Count)
            {
                foreach (var index in itemsToEdit) 
                {
                    if (index == ChannelListViewModel.GetChannelListFocusedItemIndex())
                    {
                        LOG.Debug("focused channel is time lock channel. update info");
                        LOG.Error("TODO: to be implemented");
                    }
                }
            }

            // Hide popup before resetting NumOfChannelsLocked/NumOfChannelsUnlocked because ChannelListView's OnChannelLockChangeRequested depends on it
            EventManager.Instance.SendEvent(Event.HidePopup, null);
            HidePinLockPopup();

            // Publishes the totals counted in OnTimeLockConfirmed, unlike the 0/1 flags set after
            // a PIN lock or unlock.
            TTSLogic.NumOfChannelsLocked = NumOfChannelsLocked;
            TTSLogic.NumOfChannelsUnlocked = NumOfChannelsUnlocked;

            LOG.Debug($"TTSLogic.NumOfChannelsLocked, TTSLogic.NumOfChannelsUnlocked set to {TTSLogic.NumOfChannelsLocked}, {TTSLogic.NumOfChannelsUnlocked}");

            ChannelListViewModel.SetFocusToCurrentChannel();
        }

        public override void OnControllerDeactivated()
        {
            LOG.Debug();
            // Deactivation only closes the popup; itemsToEdit and the event registrations are
            // kept.
            HidePinLockPopup();
        }

        public override void OnControllerActivated()
        {
            LOG.Debug("EMPTY");
        }
    }
}
