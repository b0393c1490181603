/*
 * Removes the checked channels from the favorite list being previewed in the channel manager. A
 * button click opens a confirmation popup, and the popup's Remove and Cancel events come back
 * through the event manager to OnRemove and OnCancel. The constructor registers these events and
 * Dispose unregisters them. OnRemove collects the service IDs of the checked rows, updates the
 * favorites through TVSUtil and reloads the list. It then picks the row that gets focus and speaks
 * one announcement built from the toast text, the empty-list hints or the newly focused channel.
 */
using System.Collections.Generic;

using Tizen.TV.App.ChannelList.Common;
using Tizen.TV.FLUX.Component;

using ChannelManagerTextResources = Tizen.TV.App.ChannelList.ChannelManagerTextResources.TextResources;

namespace Tizen.TV.App.ChannelList.ChannelManager
{
    internal class RemoveFavoriteHandler : AbstractHandler
    {
        public RemoveFavoriteHandler(IButtonHandlerController controller) : base(controller)
        {
            Logger.Debug("");

            // All three subscriptions are made here and removed in Dispose in reverse order, so
            // the handler reacts to clicks only between construction and Dispose.
            EventManager.Instance.RegisterEvent(Event.ChannelManagerRemoveFavoriteButtonClicked, RemoveFavoritesButtonClicked, null);
            EventManager.Instance.RegisterEvent(Event.PopupRemoveFavoritesRemoveClicked, OnRemove, null);
            EventManager.Instance.RegisterEvent(Event.PopupRemoveFavoritesCancelClicked, OnCancel, null);
        }

        public override void Dispose()
        {
            Logger.Debug("");

            EventManager.Instance.UnregisterEvent(Event.PopupRemoveFavoritesCancelClicked, OnCancel, null);
            EventManager.Instance.UnregisterEvent(Event.PopupRemoveFavoritesRemoveClicked, OnRemove, null);
            EventManager.Instance.UnregisterEvent(Event.ChannelManagerRemoveFavoriteButtonClicked, RemoveFavoritesButtonClicked, null);
        }

        // Event.ChannelManagerRemoveFavoriteButtonClicked
        private void RemoveFavoritesButtonClicked(object eventData, object userData)
        {
            // The popup's buttons raise PopupRemoveFavoritesRemoveClicked or
            // PopupRemoveFavoritesCancelClicked, which reach OnRemove or OnCancel through the
            // registrations above.
            ChannelManagerApp.PopupManager.CreatePopup(PopupManager.PopupType.GenericPopup,
                FavoritesPopupsData.GetDataForPopup(FavoritesPopupKind.MessageDoYouWantToRemove, null));
            ChannelManagerApp.PopupManager.Show();
        }

        private void OnCancel(object eventData, object userData)
        {
            Logger.Debug("");
            ChannelManagerApp.PopupManager.Hide();
        }

        private void OnRemove(object eventData, object userData)
        {
            Logger.Debug("");

            // With nothing checked there is nothing to remove, so the method returns before the
            // KPI event is logged or the favorites are touched.
            if (ChannelListViewModel.CheckedItems.Count == 0)
            {
                Logger.Error("no items are selected");
                return;
            }
            LogKPI.Instance.LogKPIEvent(LogKPI.Event.ADJUSTMENT, "del", ChannelListViewModel.CheckedItems.Count.ToString(), "del");

            Category currentCategory = ChannelManagerApp.PreviewCategory;
            // Removal applies only to a favorite list, and the category's subID, cast to ushort
            // below, selects which favorite list is updated.
            if (currentCategory.id != Category.ID.Favorite)
            {
                Logger.Error("It is not favorite category - fail to remove selected favorites");
                return;
            }

            // The focused channel's index is taken before the removal because the list is reloaded
            // afterwards and indices shift. A service ID of 0 counts as no focus and gives -1.
            var lastFocusedServiceId = TTSLogic.lastFocusedChannelServiceId;
            Logger.Debug($"lastFocusedChannelServiceId={lastFocusedServiceId}");

            int indexOfLastFocusedChannelItem = lastFocusedServiceId != 0 ?
                ChannelListViewModel.GetIndexByServiceId(lastFocusedServiceId) :
                -1;
            Logger.Debug($"indexOfLastFocusedChannelItem={indexOfLastFocusedChannelItem}");

            List<ulong> serviceIds = new List<ulong>();
            // CheckedItems holds indices into ChannelItems. Each index is mapped to its service
            // ID, and each virtual channel also gets its own KPI event.
            foreach (var index in ChannelListViewModel.CheckedItems)
            {
                ChannelItemData channel = ChannelListViewModel.ChannelItems[index];
                Logger.Debug("channel " + channel.ChannelNumber + " to be removed");
                serviceIds.Add(channel.ServiceId);
                if (channel.IsVirtualChannel)
                {
                    LogKPI.Instance.LogKPIEvent(LogKPI.Event.CHANNEL, channel.ChannelName, channel.ChannelNumber, "");
                }
            }
            // The result res controls both the reload below and the toast and speech that follow.
            bool res = TVSUtil.UpdateFavorites(false, serviceIds, (ushort)currentCategory.subID);
            if (res)
            {
                Logger.Debug("count: " + ChannelListViewModel.ChannelItems.Count);
                // The preview category is set again and CategoryChanged is sent so the list is
                // rebuilt from the updated favorites. The count is logged before and after to show
                // the change.
                ChannelListViewModel.SetPreviewCategory(currentCategory, true);
                Logger.Debug("count: " + ChannelListViewModel.ChannelItems.Count);
                EventManager.Instance.SendEvent(Event.CategoryChanged, new CategoryEventArgs(currentCategory));

                base.ChannelListViewModel.Invalidate();
                // reload channels
                base.ChannelListViewModel.LoadChannels(true);
                // Set the focus on the Channel List page.
                base.ChannelListViewModel.SetFocusToCurrentChannel();
            }

            // This check runs whether or not the update succeeded: an empty list makes the cached
            // current category fall back to the all-channels category.
            if (ChannelListViewModel.ChannelItems.Count == 0)
            {
                CategoryCache.CurrentCategory = Category.CategoryAll;
            }

            // The popup is hidden on both the success and the failure path.
            ChannelManagerApp.PopupManager.Hide();
            if (res)
            {
                // title gathers every part of the spoken announcement, joined with ". ". It starts
                // empty, so a null toast string is simply left out.
                string title = string.Empty;
                string toastMessage = ChannelManagerTextResources.TextResources.Resources.COM_REMOVED_SUCCESSFULLY;
                if (toastMessage != null)
                {
                    ToastUtil.BakeToast(toastMessage, 3000);
                    title += toastMessage;
                }

                // With an empty list, focus moves to the add-favorite button and the announcement
                // reads out the no-channel hints and the text box message.
                if (ChannelListViewModel.ChannelItems.Count == 0)
                {
                    // With no channels left, the focus goes to the add-favourite button.
                    EventManager.Instance.SendEvent(Event.SetFocusToButton, ButtonType.AddFavorite);
                    title += ". " + ChannelManagerTextResources.TextResources.Resources.TV_SID_NO_CHANNELS +
                        ", " + ChannelManagerTextResources.TextResources.Resources.TV_SID_CH_ADD_CHANNELS +
                        ", " + ChannelManagerTextResources.TextResources.Resources.TV_SID_BUTTON;
                    title += ". " + ChannelManagerApp.LayoutManager.MainLayout.NoChannelTextBox.Text;
                }
                else
                {
                    int indexOfLastFocusedChannelItemAfterDelete = ChannelListViewModel.GetIndexByServiceId(lastFocusedServiceId);
                    indexOfLastFocusedChannelItemAfterDelete = lastFocusedServiceId != 0 ?
                        ChannelListViewModel.GetIndexByServiceId(lastFocusedServiceId) :
                        -1;
                    Logger.Debug($"indexOfLastFocusedChannelItemAfterDelete={indexOfLastFocusedChannelItemAfterDelete}");

                    int newIndex;
                    // Focus goes to the last focused channel's new index if it survived. Otherwise
                    // it goes to its old index, now holding the row that moved up, and otherwise
                    // to the last row. For example, if focus was on row 5 of 8 and rows 5 and 6
                    // are removed, 6 rows remain and focus stays at index 5. If only 4 rows
                    // remain, focus goes to index 3.
                    if (indexOfLastFocusedChannelItemAfterDelete >= 0 &&
                        indexOfLastFocusedChannelItemAfterDelete < ChannelListViewModel.ChannelItems.Count)
                    {
                        newIndex = indexOfLastFocusedChannelItemAfterDelete;
                    }
                    else
                    {
                        if (indexOfLastFocusedChannelItem >= 0 &&
                            indexOfLastFocusedChannelItem < ChannelListViewModel.ChannelItems.Count)
                        {
                            newIndex = indexOfLastFocusedChannelItem;
                        }
                        else
                        {
                            newIndex = ChannelListViewModel.ChannelItems.Count - 1;
                        }
                    }
                    Logger.Debug($"newIndex={newIndex}");
                    // When no channel comes back, nothing about the focused channel is added to
                    // the announcement.
                    var newFocusedChannel = ChannelListViewModel.SetFocusOnChannelListItemByIndex(newIndex);
                    if (newFocusedChannel != null)
                    {
                        title += ". " + TTSLogic.ChannelItemText(newFocusedChannel, true);
                    }
                }
                // The announcement is spoken once, after all of its parts are collected.
                TTSManager.Instance.Speak(title);
            }
        }

        public override void OnControllerDeactivated()
        {
            Logger.Debug("");

            // Deactivation closes the popup the same way the Cancel button does.
            OnCancel(null, null);
        }

        public override void OnControllerActivated()
        {
            Logger.Debug("EMPTY");
        }
    }
}
