/*
 * Turns the channel manager's restore/delete button and the answers from the popups it opens into
 * service updates or deletions on the user's checked channels. The constructor subscribes seven
 * handlers on the shared EventManager, and Dispose removes the same seven. A click asks TVSUtil
 * which action fits the current app state, stores the selected row and branches into add, restore
 * or delete. A delete may pass through a confirmation popup and, for locked channels, a PIN popup
 * before OnChannelDelete removes the services, reloads the list, moves focus and speaks the
 * result. CheckedItems holds indices into ChannelListViewModel.ChannelItems.
 */
using Tizen.TV.Broadcast.TVService.Types;
using Tizen.TV.App.ChannelList.Common;
using TextResources = Tizen.TV.App.ChannelList.ChannelManagerTextResources.TextResources;
using Tizen.TV.Broadcast.TVService.API.Interface;
using Tizen.TV.Broadcast.TVService;
using Tizen.TV.FLUX.Component;
using System;

namespace Tizen.TV.App.ChannelList.ChannelManager
{
    /// <summary>
    /// Button handler whose controller goes to AbstractHandler; the two overrides at the end react
    /// to the controller being activated or deactivated.
    /// </summary>
    internal class RestoreDeleteHandler : AbstractHandler
    {
        /// <summary>
        /// Row selected at the last button click, stored by Execute before it branches.
        /// OnChannelDelete only compares it with the checked indices for logging, so it never
        /// changes which channels are deleted.
        /// </summary>
        private int focusedIndex;

        public RestoreDeleteHandler(IButtonHandlerController controller) : base(controller)
        {
            Logger.Debug("");
            // The PIN-valid event is shared with other PIN popups, so OnPinLockIsValid filters it
            // by popup kind.
            EventManager.Instance.RegisterEvent(Event.ChannelManagerOnPinIsValid, OnPinLockIsValid);
            EventManager.Instance.RegisterEvent(Event.ChannelManagerRestoreDeleteButtonClicked, RestoreDeleteButtonClicked);
            EventManager.Instance.RegisterEvent(Event.PopupRestoreDeleteOnConfirmDeleteOKClicked, HandleConfirmDeleteEvent);
            EventManager.Instance.RegisterEvent(Event.PopupRestoreDeleteOnConfirmDeleteLockedOKClicked, HandleConfirmDeleteLockedEvent);
            EventManager.Instance.RegisterEvent(Event.PopupRestoreDeleteOnRestoreNetworkChannelOKPressed, HandleOnRestoreNetworkChannelOKPressed);
            EventManager.Instance.RegisterEvent(Event.PopupRestoreDeleteCancelClicked, PopupRestoreDeleteCancelClicked);
            EventManager.Instance.RegisterEvent(Event.PopupNoChannelsConfirmClicked, PopupNoChannelsConfirmClicked);
        }

        public override void Dispose()
        {
            Logger.Debug("");
            // Mirrors the constructor's seven registrations one for one, with the same event and
            // method for each.
            EventManager.Instance.UnregisterEvent(Event.PopupNoChannelsConfirmClicked, PopupNoChannelsConfirmClicked);
            EventManager.Instance.UnregisterEvent(Event.PopupRestoreDeleteCancelClicked, PopupRestoreDeleteCancelClicked);
            EventManager.Instance.UnregisterEvent(Event.PopupRestoreDeleteOnRestoreNetworkChannelOKPressed, HandleOnRestoreNetworkChannelOKPressed);
            EventManager.Instance.UnregisterEvent(Event.PopupRestoreDeleteOnConfirmDeleteLockedOKClicked, HandleConfirmDeleteLockedEvent);
            EventManager.Instance.UnregisterEvent(Event.PopupRestoreDeleteOnConfirmDeleteOKClicked, HandleConfirmDeleteEvent);
            EventManager.Instance.UnregisterEvent(Event.ChannelManagerRestoreDeleteButtonClicked, RestoreDeleteButtonClicked);
            EventManager.Instance.UnregisterEvent(Event.ChannelManagerOnPinIsValid, OnPinLockIsValid);
        }

        /// <summary>
        /// A valid PIN of the delete's PIN popup counts as confirmation, so it takes the same path as
        /// the plain delete confirmation: hide the popup, then delete. (The lock's PIN comes as the
        /// same event, with its own kind.)
        /// </summary>
        private void OnPinLockIsValid(object eventData, object userData)
        {
            // Only a PinPopupKind other than PINConfirmDelete is ignored. A payload of any other
            // type, including null, fails the pattern match and goes on to the delete.
            if (eventData is PinPopupKind kind && kind != PinPopupKind.PINConfirmDelete)
            {
                return;
            }
            HandleConfirmDeleteEvent(eventData, userData);
        }

        private void RestoreDeleteButtonClicked(object eventData, object userData)
        {
            Logger.Debug("");
            Execute();
        }

        private void Execute()
        {
            Logger.Debug("");

            // The action depends on the current AppStateArguments. An action outside the three
            // cases below does nothing, but focusedIndex is still updated.
            AppAction action = TVSUtil.GetAction(AppActionFeature.OnRestoreDeleteButtonClicked, ChannelManagerApp.AppStateArguments);

            focusedIndex = ChannelListViewModel.GetSelectedItemIndex();
            Logger.Debug($"focused index: {focusedIndex}, action: {action}");

            switch (action)
            {
                case AppAction.CallOnRestoreRemoteClicked:
                    OnRestoreRemoteClicked();
                    break;
                case AppAction.CallOnAddClicked:
                    OnAddClicked();
                    break;
                case AppAction.CallOnDeleteClicked:
                    OnDeleteClicked();
                    break;
            }
        }

        private void HandleConfirmDeleteEvent(object eventData, object userData)
        {
            Logger.Debug("");
            // The confirmation is hidden before deleting, because OnChannelDelete may itself
            // create and show a popup when no channels remain.
            ChannelManagerApp.PopupManager.Hide();
            OnChannelDelete();
        }

        private void HandleConfirmDeleteLockedEvent(object eventData, object userData)
        {
            Logger.Debug("");
            // Locked variant: the confirmation is replaced by a PIN popup of kind
            // PINConfirmDelete. A correct PIN comes back through OnPinLockIsValid, which then runs
            // HandleConfirmDeleteEvent.
            ChannelManagerApp.PopupManager.Hide();

            PinPopupViewModel pinPopupVM = new PinPopupViewModel();

            ChannelManagerApp.PopupManager.CreateCustomPopup(pinPopupVM, PinPopupKind.PINConfirmDelete);
            ChannelManagerApp.PopupManager.Show();
            // Focus moves to the PIN view only after the popup has been shown.
            pinPopupVM.SetFocusToPinView();
        }

        private void HandleOnRestoreNetworkChannelOKPressed(object eventData, object userData)
        {
            Logger.Error("TODO: to be implemented");
        }

        private void PopupRestoreDeleteCancelClicked(object eventData, object userData)
        {
            // Cancel only hides the popup. The checked items stay checked, so the user can press
            // the button again.
            ChannelManagerApp.PopupManager.Hide();
        }

        private void OnDeleteClicked()
        {
            // A second, delete-specific action query. It leads to DeleteRemoteChannel, to
            // OnConfirmDelete, or, under SpecificationDVB, to a message popup chosen from the
            // checked items. Any other action is only logged.
            AppAction action = TVSUtil.GetAction(AppActionFeature.OnDeleteClicked, ChannelManagerApp.AppStateArguments);
            Logger.Debug($"{TVSUtil.IsRemoteChannelMode()}");
            if (action == AppAction.CallDeleteRemoteChannel)
            {
                Logger.Debug("");
                DeleteRemoteChannel();
            }
            else if (action == AppAction.CallOnConfirmDelete)
            {
                Logger.Debug("");
                OnConfirmDelete();
            }
            else if (action == AppAction.SpecificationDVB)
            {
                Logger.Debug("");
                // This check runs before the lock scan and returns early, so the can-not-delete
                // message wins over every other message below.
                if (IsInvalidAstraDelete())
                {
                    Logger.Debug("");
                    ChannelManagerApp.PopupManager.CreatePopup(PopupManager.PopupType.GenericPopup, RestoreDeletePopupData.GetDataForPopup(RestoreDeletePopupKind.MessageCanNotDelete));
                    ChannelManagerApp.PopupManager.Show();
                    return;
                }
                int checkedCount = ChannelListViewModel.CheckedItems.Count;
                bool hasLockedChannel = false;
                // Locks are looked at only when the Lock feature is supported for the preview
                // category; otherwise every channel counts as unlocked. The scan stops at the
                // first locked channel.
                if (TVSUtil.IsSupport(Feature.Lock, ChannelListViewModel.PreviewCategory))
                {
                    Logger.Debug("");
                    foreach (int idx in ChannelListViewModel.CheckedItems)
                    {
                        if (ChannelListViewModel.ChannelItems[idx].IsLocked)
                        {
                            hasLockedChannel = true;
                            break;
                        }
                    }
                }

                // Popup choice: virtual and locked gives the locked-virtual DVB message, virtual
                // alone gives the virtual DVB message, locked alone gives the locked message, and
                // otherwise the plain delete message. Example: row 2 locked and row 5 virtual
                // gives MessageDeleteVirtualLockedChannelDVB.
                if (VirtualChannelsExistInSelectedItems())
                {
                    Logger.Debug("");
                    if (hasLockedChannel)
                    {
                        Logger.Debug("show delete lock virtual channel message box for dvb/isdb");
                        ChannelManagerApp.PopupManager.CreatePopup(PopupManager.PopupType.GenericPopup, RestoreDeletePopupData.GetDataForPopup(RestoreDeletePopupKind.MessageDeleteVirtualLockedChannelDVB));
                        ChannelManagerApp.PopupManager.Show();
                    }
                    else
                    {
                        Logger.Debug("show delete virtual channel message box for dvb/isdb");
                        ChannelManagerApp.PopupManager.CreatePopup(PopupManager.PopupType.GenericPopup, RestoreDeletePopupData.GetDataForPopup(RestoreDeletePopupKind.MessageDeleteVirtualChannelDVB));
                        ChannelManagerApp.PopupManager.Show();
                    }
                }
                else if (hasLockedChannel)
                {
                    Logger.Debug("show delete channel locked message box");
                    ChannelManagerApp.PopupManager.CreatePopup(PopupManager.PopupType.GenericPopup, RestoreDeletePopupData.GetDataForPopup(RestoreDeletePopupKind.MessageDeleteLockedChannel));
                    ChannelManagerApp.PopupManager.Show();
                }
                else
                {
                    // With nothing checked, no popup is shown and only an error is logged.
                    if (checkedCount >= 1)
                    {
                        Logger.Debug("show delete channel message box");
                        ChannelManagerApp.PopupManager.CreatePopup(PopupManager.PopupType.GenericPopup, RestoreDeletePopupData.GetDataForPopup(RestoreDeletePopupKind.MessageDeleteChannel));
                        ChannelManagerApp.PopupManager.Show();
                    }
                    else
                    {
                        Logger.Debug("");
                        Logger.Error("no channels to be deleted");
                    }
                }
            }
            else
            {
                Logger.Error("unsupported action");
            }
        }

        private void OnRestoreRemoteClicked()
        {
            // This check logs but does not return. A count of zero then fails the test below and
            // reaches the else branch, so the can-not-delete popup appears for zero checked
            // channels as well as for two or more.
            if (ChannelListViewModel.CheckedItems.Count == 0)
            {
                Logger.Error("no channels selected");
            }

            if (ChannelListViewModel.CheckedItems.Count == 1)
            {
                foreach (int idx in ChannelListViewModel.CheckedItems)
                {
                    Logger.Debug("show WidgetId::MessageRestoreNetworkChannel widget");
                    Logger.Error("//TODO: to be implemented");
                }
                // For exactly one checked channel, a success toast is shown. The same text is
                // spoken, followed by the selected row's description when a row is selected (index
                // >= 0).
                string message = TextResources.Resources.TV_SID_VG_RESTORED_SUCCESSFULLY;
                if (message != null)
                {
                    ToastUtil.BakeToast(message);
                    string ttsMessage = message;
                    int index = ChannelListViewModel.GetSelectedItemIndex();
                    if (index >= 0)
                    {
                        ttsMessage += TTSLogic.ChannelItemText(ChannelListViewModel.ChannelItems[index], true);
                    }
                    TTSManager.Instance.Speak(ttsMessage);
                }
            }
            else
            {
                Logger.Error("//TODO: to be implemented");
                ChannelManagerApp.PopupManager.CreatePopup(PopupManager.PopupType.GenericPopup,
                            RestoreDeletePopupData.GetDataForPopup(RestoreDeletePopupKind.MessageCanNotDelete));
                ChannelManagerApp.PopupManager.Show();
            }
        }

        /// <summary>
        /// Each call opens one service object, which the using block disposes. A result above zero
        /// counts as success; a failure is only logged, and callers go on refreshing the list
        /// either way.
        /// </summary>
        private void UpdateServices(global::System.Collections.Generic.List<ServiceData> servicesToUpdate)
        {
            using (IService service = TVServiceAPI.Instance().CreateService())
            {
                if (service.UpdateServiceList(servicesToUpdate) > 0)
                {
                    Logger.Info("update services successfully.");
                }
                else
                {
                    Logger.Error("fail to update services");
                }
            }
        }

        #region callbacks
        private void OnAddClicked()
        {
            Logger.Debug("");
            // Remote channel mode takes its own path, and AddRemoteChannel does its own empty
            // check.
            if (TVSUtil.IsRemoteChannelMode())
            {
                AddRemoteChannel();
            }
            else if (ChannelListViewModel.CheckedItems.Count == 0)
            {
                Logger.Error("no channels selected");
            }
            else
            {
                // Both lists are sized to the checked count. Each checked channel contributes its
                // service id and its ServiceData, and USER_HIDDEN is set to true on that
                // ServiceData before the list is written.
                global::System.Collections.Generic.List<ServiceData> updateData = new global::System.Collections.Generic.List<ServiceData>(ChannelListViewModel.CheckedItems.Count);
                global::System.Collections.Generic.List<ulong> changedServiceIds = new global::System.Collections.Generic.List<ulong>(ChannelListViewModel.CheckedItems.Count);
                foreach (int i in ChannelListViewModel.CheckedItems)
                {
                    changedServiceIds.Add(ChannelListViewModel.ChannelItems[i].ServiceId);
                    updateData.Add(ChannelListViewModel.ChannelItems[i].ServiceData);
                    ChannelListViewModel.ChannelItems[i].ServiceData.Set(ServiceDataTag.USER_HIDDEN, true);
                }

                if (updateData.Count == 0)
                {
                    Logger.Error("no channels to be added");
                    return;
                }

                // Order: write the services, send StartServiceUpdate, invalidate only the changed
                // ids, reload, refocus the current channel, update the selection, then send
                // EndServiceUpdate.
                UpdateServices(updateData);
                EventManager.Instance.SendEvent(Event.StartServiceUpdate, null);
                ChannelListViewModel.Invalidate(changedServiceIds);
                ChannelListViewModel.LoadChannels();
                ChannelListViewModel.SetFocusToCurrentChannel();
                ChannelListViewModel.UpdateSelected();

                EventManager.Instance.SendEvent(Event.EndServiceUpdate, null);
            }
        }

        private void AddRemoteChannel()
        {
            Logger.Debug("");
            if (ChannelListViewModel.CheckedItems.Count == 0)
            {
                Logger.Error("no channels selected");
                return;
            }
            global::System.Collections.Generic.List<ServiceData> updateData = new global::System.Collections.Generic.List<ServiceData>();
            foreach (int i in ChannelListViewModel.CheckedItems)
            {
                // Only checked channels that are not yet remembered are marked and written;
                // remembered ones are left as they are.
                if (!ChannelListViewModel.ChannelItems[i].IsRemembered)
                {
                    ChannelListViewModel.ChannelItems[i].ServiceData.Set(ServiceDataTag.USER_HIDDEN, true);
                    ServiceData serviceData = ChannelListViewModel.ChannelItems[i].ServiceData;
                    updateData.Add(serviceData);
                }
            }

            UpdateServices(updateData);
            EventManager.Instance.SendEvent(Event.StartServiceUpdate, null);
            // A full invalidate and LoadChannels(true), unlike the id-based invalidate in
            // OnAddClicked.
            ChannelListViewModel.Invalidate();
            ChannelListViewModel.LoadChannels(true);
            EventManager.Instance.SendEvent(Event.EndServiceUpdate, null);
        }

        private void DeleteRemoteChannel()
        {
            Logger.Debug("");
            if (ChannelListViewModel.CheckedItems.Count == 0)
            {
                Logger.Error("no items are selected");
                return;
            }
            EventManager.Instance.SendEvent(Event.StartServiceUpdate, null);
            var updateData = new global::System.Collections.Generic.List<ServiceData>();

            foreach (int i in ChannelListViewModel.CheckedItems)
            {
                // Counterpart of AddRemoteChannel: only remembered channels are taken, and
                // USER_HIDDEN is set to false on each.
                if (ChannelListViewModel.ChannelItems[i].IsRemembered)
                {
                    Logger.Debug("channel " + ChannelListViewModel.ChannelItems[i].ChannelNumber + " to be deleted");
                    ChannelListViewModel.ChannelItems[i].ServiceData.Set(ServiceDataTag.USER_HIDDEN, false);
                    var serviceData = ChannelListViewModel.ChannelItems[i].ServiceData;
                    updateData.Add(serviceData);
                }
            }

            UpdateServices(updateData);
            EventManager.Instance.SendEvent(Event.StartServiceUpdate, null);
            ChannelListViewModel.Invalidate();
            ChannelListViewModel.LoadChannels(true);
            EventManager.Instance.SendEvent(Event.EndServiceUpdate, null);
        }

        private void OnConfirmDelete()
        {
            Logger.Debug("");
            bool hasLockedChannel = false;

            if (ChannelListViewModel.CheckedItems.Count == 0)
            {
                Logger.Error("no channels to be deleted");
                return;
            }

            // Same lock scan as the DVB path. A locked channel leads straight to the PIN popup
            // with no confirmation popup first; otherwise the delete runs at once.
            if (TVSUtil.IsSupport(Feature.Lock, ChannelListViewModel.PreviewCategory))
            {
                foreach (int index in ChannelListViewModel.CheckedItems)
                {
                    if (ChannelListViewModel.ChannelItems[index].IsLocked)
                    {
                        hasLockedChannel = true;
                        break;
                    }
                }
            }

            if (hasLockedChannel)
            {
                PinPopupViewModel pinPopupVM = new PinPopupViewModel();

                ChannelManagerApp.PopupManager.CreateCustomPopup(pinPopupVM, PinPopupKind.PINConfirmDelete);
                ChannelManagerApp.PopupManager.Show();
                pinPopupVM.SetFocusToPinView();
            }
            else
            {
                Logger.Debug("");
                OnChannelDelete();
            }
        }
        #endregion

        #region misc
        private bool IsInvalidAstraDelete()
        {
            // The check applies only when the antenna is in Cable mode with the Astra service
            // mode. In every other setup the delete is allowed.
            if (TVSUtil.GetAntenna().antennaMode != AntennaMode.Cable || TVSUtil.GetAntenna().serviceMode != ServiceMode.Astra)
            {
                return false;
            }

            if (ChannelListViewModel.CheckedItems.Count == 0)
            {
                Logger.Error("no selected items");
                return false;
            }

            // Virtual channels are exempt. The first non-virtual checked channel whose Major (cast
            // to int) fails ChannelUtils.IsValidAstraChannel makes the whole delete invalid.
            foreach (int index in ChannelListViewModel.CheckedItems)
            {
                if (!ChannelListViewModel.ChannelItems[index].IsVirtualChannel && !ChannelUtils.IsValidAstraChannel((int)ChannelListViewModel.ChannelItems[index].Major))
                {
                    return true;
                }
            }
            return false;
        }

        private bool VirtualChannelsExistInSelectedItems()
        {
            // With nothing checked, the answer is false without scanning.
            if (ChannelListViewModel.CheckedItems.Count == 0)
            {
                return false;
            }

            foreach (int idx in ChannelListViewModel.CheckedItems)
            {
                if (ChannelListViewModel.ChannelItems[idx].IsVirtualChannel)
                {
                    return true;
                }
            }
            return false;
        }

        private void OnChannelDelete()
        {
            Logger.Debug("");
            var channelItemsToDelete = new global::System.Collections.Generic.List<ChannelItemData>();
            var serviceIdsToDelete = new global::System.Collections.Generic.List<ulong>();

            // Nothing checked means nothing is deleted and no update events are sent.
            if (ChannelListViewModel.CheckedItems.Count == 0)
            {
                Logger.Error("no items are selected");
                return;
            }

            ChannelItemData previousChannelItem = null;
            int previousIndex = ChannelListViewModel.GetSelectedItemIndex();
            Logger.Debug($"previousIndex={previousIndex}");

            //get minimum index from checked items
            ChannelItemData item = ChannelListViewModel.ChannelItems[ChannelListViewModel.CheckedItems.Min];
            // The lowest checked row is compared by reference with row 0. Example: checked {0, 3}
            // switches item to row 3; checked {4, 7} sets previousIndex to 3, the row just above
            // the lowest checked one.
            if (item == ChannelListViewModel.ChannelItems[0])
            {
                Logger.Debug("first element selected");
                item = ChannelListViewModel.ChannelItems[ChannelListViewModel.CheckedItems.Max];
                if (ChannelListViewModel.ChannelItems.Count < (ChannelListViewModel.CheckedItems.Max + 1))
                {
                    previousIndex = ChannelListViewModel.CheckedItems.Max + 1;
                }
            }
            else
            {
                Logger.Debug("NOT first element selected");
                previousChannelItem = ChannelListViewModel.ChannelItems[ChannelListViewModel.CheckedItems.Min - 1];
                previousIndex = ChannelListViewModel.CheckedItems.Min - 1;
            }


            global::System.Collections.Generic.List<int> checkedItems = new global::System.Collections.Generic.List<int>();
            // Starts at 9999 and ends as the smallest Major among the checked channels, which is
            // passed to DeleteChannels as the start major. Example: majors 12, 5 and 30 give 5.
            int delBaseMajor = 9999;

            // One pass collects the items, their service ids and the minimum major, and logs a KPI
            // event for each virtual channel.
            foreach (int index in ChannelListViewModel.CheckedItems)
            {
                ChannelItemData it = ChannelListViewModel.ChannelItems[index];
                Logger.Debug("channel " + it.ChannelNumber + " to be deleted");
                channelItemsToDelete.Add(it);
                delBaseMajor = Math.Min((int)it.Major, delBaseMajor);
                serviceIdsToDelete.Add(it.ServiceId);

                if (it.IsVirtualChannel)
                {
                    LogKPI.Instance.LogKPIEvent(LogKPI.Event.CM_DELETE_VIRTUAL_CHANNEL, it.ChannelName, it.ChannelNumber);
                }
                //one of the selected items may be focused
                if (index == focusedIndex)
                {
                    Logger.Debug("focused item was: " + it.ChannelName);
                }
                checkedItems.Add(index);
            }

            // The indices are copied first and removed in a second loop, because removing entries
            // from CheckedItems while a foreach runs over it would throw
            // InvalidOperationException.
            foreach (int index in checkedItems)
            {
                ChannelListViewModel.CheckedItems.Remove(index);
            }

            EventManager.Instance.SendEvent(Event.StartServiceUpdate, null);
            // Reminders for the same service ids in the preview category are removed before the
            // channels themselves are deleted.
            TVSUtil.DeleteReminderItemsForChannels(serviceIdsToDelete, ChannelListViewModel.PreviewCategory);
            bool channelsDeleted = DeleteChannels(serviceIdsToDelete, delBaseMajor);
            ChannelListViewModel.Invalidate();
            // LoadChannels returns how many channels remain in the reloaded list, which decides
            // the branches below.
            int channelsCount = ChannelListViewModel.LoadChannels();
            Logger.Debug($"channelsCount={channelsCount}, channelsDeleted={channelsDeleted}");
            if (channelsDeleted)
            {
                int currentIndex = ChannelListViewModel.GetSelectedItemIndex();
                Logger.Debug($"currentIndex={currentIndex}");
                // If nothing is selected after the reload and channels remain, row 0 is chosen.
                // The chosen row is forced as the current service through the third argument of
                // SetCurrentServiceId.
                if (currentIndex == -1)
                {
                    Logger.Debug($"currentIndex is -1 (no focus?), checking channelsCount {channelsCount}");
                    if (channelsCount > 0)
                    {
                        Logger.Debug("Setting currentIndex to 0");
                        currentIndex = 0;
                    }
                }

                if (currentIndex >= 0)
                {
                    ChannelItemData chItem = ChannelListViewModel.ChannelItems[currentIndex];
                    Logger.Debug($"Force setting current service to {chItem}");
                    TVSUtil.SetCurrentServiceId(chItem.ServiceId, chItem.IsVirtualChannel, true);
                }
            }

            // With channels left, focus returns to the current channel and "deleted successfully"
            // is spoken with that channel's text. The index is bounds-checked first, since
            // SetFocusToCurrentChannel can return a value outside the list.
            if (channelsCount > 0)
            {
                Logger.Debug("Still got the channels, focus to current");
                int index = ChannelListViewModel.SetFocusToCurrentChannel();
                ChannelListViewModel.UpdateSelected();
                if (index >= 0 && index < ChannelListViewModel.ChannelItems.Count)
                {
                    string ttsMessage = TextResources.Resources.TV_SID_DELETED_SUCCESSFULLY_KR_ED + " ";
                    ChannelItemData it = ChannelListViewModel.ChannelItems[index];
                    ttsMessage += TTSLogic.ChannelItemText(it);
                    TTSManager.Instance.Speak(ttsMessage);
                }
            }
            else
            {
                // The preview category is now empty. If no service is left in any category, a
                // tunerless set minimizes the app and any other set shows the no-channel popup,
                // and ChannelManagerNoChannels is sent in both cases.
                if (TVSUtil.GetAllCategoryServiceCount() == 0)
                {
                    Logger.Debug("No channels");
                    if (TVSUtil.IsTunerless())
                    {
                        EventManager.Instance.SendEvent(Event.AppMinimalize, ButtonType.Exit);
                    }
                    else
                    {
                        ChannelManagerApp.PopupManager.CreatePopup(PopupManager.PopupType.GenericPopup,
                            RestoreDeletePopupData.GetDataForPopup(RestoreDeletePopupKind.MessageNoChannel));
                        ChannelManagerApp.PopupManager.Show();
                    }
                    EventManager.Instance.SendEvent(Event.ChannelManagerNoChannels, null);
                    return;
                }
                else
                {
                    Logger.Debug("Set category to all");
                    // Order: move focus to the All category, reload the categories, make All the
                    // preview category, announce CategoryChanged, then update the selection.
                    EventManager.Instance.SendEvent(Event.SetFocusOnCategory, new CategoryEventArgs(Category.CategoryAll));
                    CategoryViewModel.LoadCategories();
                    ChannelListViewModel.SetPreviewCategory(Category.CategoryAll);
                    EventManager.Instance.SendEvent(Event.CategoryChanged, Category.CategoryAll);
                    ChannelListViewModel.UpdateSelected();
                    return;
                }
            }
            EventManager.Instance.SendEvent(Event.EndServiceUpdate, null);

            Logger.Debug($"focused index: {focusedIndex}");
            return;
        }

        private bool DeleteChannels(global::System.Collections.Generic.List<ulong> serviceIdsToDelete, int startMajor)
        {
            // An empty list returns false, so OnChannelDelete then skips forcing a new current
            // service.
            if (serviceIdsToDelete.Count == 0)
            {
                Logger.Error("no channels to be deleted");
                return false;
            }

            TVSUtil.DeleteChannels(serviceIdsToDelete, startMajor);
            Logger.Error("//TODO: check this");
            // Whether the success toast appears depends on the app-state action. The method
            // returns true whenever the id list is non-empty.
            AppAction action = TVSUtil.GetAction(AppActionFeature.DeleteChannelsToast, ChannelManagerApp.AppStateArguments);

            Logger.Debug($"{action}");
            if (action == AppAction.ShowToast)
            {
                string message = TextResources.Resources.TV_SID_DELETED_SUCCESSFULLY_KR_ED;
                if (message != null)
                {
                    ToastUtil.BakeToast(message);
                }
            }
            return true;
        }
        #endregion

        private void PopupNoChannelsConfirmClicked(object eventData, object userData)
        {
            Logger.Debug("Exiting to channel search");
            // Confirming the no-channels popup exits the app with the variant that launches
            // channel search.
            EventManager.Instance.SendEvent(Event.AppExit, ExitEventVariant.LaunchChannelSearch);
        }

        public override void OnControllerDeactivated()
        {
            Logger.Debug("");
            // When the controller is deactivated, any popup this handler opened is hidden;
            // activation does nothing.
            ChannelManagerApp.PopupManager.Hide();
        }

        public override void OnControllerActivated()
        {
            Logger.Debug("EMPTY");
        }
    }
}
