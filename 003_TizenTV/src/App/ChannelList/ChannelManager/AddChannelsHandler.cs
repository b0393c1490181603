/*
 * Runs the add-channels popup for a favorite category. The favorites button event records the
 * previewed category, loads all channels into popup-specific view models and opens the window. The
 * popup-closed event either writes the checked channels into that category's favorites or just
 * closes. The handler keeps two view-model sets: its overridden properties serve the popup, while
 * base.ChannelListViewModel reaches the controller's list, which is refreshed after adding. Event
 * subscriptions last from construction until Dispose.
 */
using System.Collections.Generic;
using Tizen.TV.App.ChannelList.Common;

namespace Tizen.TV.App.ChannelList.ChannelManager
{
    internal class AddChannelsHandler: AbstractHandler
    {
        /// <summary>
        /// Category captured when the popup opens; the close handler reads its subID and name, so
        /// AddFavoritesButtonClicked must run first.
        /// </summary>
        private Category currentCategory;
        /// <summary>
        /// Popup-only view models built with the popup view types; the overrides below return these
        /// instead of the controller's.
        /// </summary>
        private ChannelListViewModel channelListViewModel = new ChannelListViewModel(CLViewType.AddChannelsPopupChannel);
        private CategoryViewModel categoryViewModel = new CategoryViewModel(CLViewType.AddChannelsPopupCategory);
        override public ChannelListViewModel ChannelListViewModel
        {
            get { return channelListViewModel; }
        }
        override public Common.CategoryViewModel CategoryViewModel
        {
            get { return categoryViewModel; }
        }
        /// <summary>
        /// Set only while a popup window exists; the close handler does its teardown and refresh
        /// only when it is set.
        /// </summary>
        private AddChannelsPopupViewModel? addChannelsViewModel;

        public AddChannelsHandler(IButtonHandlerController controller): base(controller)
        {
            Logger.Debug("");

            // Both subscriptions are undone in Dispose with the same method groups, so the two
            // lists must stay in step.
            EventManager.Instance.RegisterEvent(Event.ChannelManagerAddFavoritesButtonClicked, AddFavoritesButtonClicked);
            EventManager.Instance.RegisterEvent(Event.AddChannelsPopupClosed, AddChannelsOnButtonClicked);
        }

        public override void Dispose()
        {
            Logger.Debug("");

            EventManager.Instance.UnregisterEvent(Event.ChannelManagerAddFavoritesButtonClicked, AddFavoritesButtonClicked);
            EventManager.Instance.UnregisterEvent(Event.AddChannelsPopupClosed, AddChannelsOnButtonClicked);

            if (addChannelsViewModel != null)
            {
                addChannelsViewModel!.DestroyWindow();
            }
        }

        void AddChannelsOnButtonClicked(object eventData, object userData)
        {
            Logger.Debug("");

            // Payloads other than AddChannelsButtons are ignored; any button other than Add only
            // closes the popup.
            if (eventData is AddChannelsButtons)
            {
                var adderfavoriteaction = (AddChannelsButtons)eventData;
                if (adderfavoriteaction == AddChannelsButtons.Add)
                {
                    // The base qualifier writes the popup's checked count to the controller's list
                    // view model; the unqualified ChannelListViewModel below is the popup's own.
                    base.ChannelListViewModel.AddedChannelsCount = channelListViewModel.CheckedItems.Count;

                    if (ChannelListViewModel.CheckedItems.Count > 0)
                    {
                        // log KPI Add to favorite & virtual channel
                        Logger.Debug($"ChannelListViewModel.PreviewCategory={ChannelListViewModel.PreviewCategory}");
                        Common.LogKPI.Instance.LogKPIEvent(LogKPI.Event.ADD_FAV_CH_LIST, "add", ChannelListViewModel.CheckedItems.Count.ToString(), ChannelListViewModel.PreviewCategory.id.ToString());

                        List<ulong> serviceIdList = new();
                        // CheckedItems holds indexes into ChannelItems; for example, checked {0,
                        // 3} collects the service ids of items 0 and 3 into one favorites update.
                        foreach (int index in ChannelListViewModel.CheckedItems)
                        {
                            ChannelItemData data = ChannelListViewModel.ChannelItems[index];
                            serviceIdList.Add(data.ServiceId);

                            if (data.IsVirtualChannel)
                            {
                                Common.LogKPI.Instance.LogKPIEvent(LogKPI.Event.ADD_VIRTUAL_CH, data.ChannelName, data.ChannelNumber);
                            }
                        }

                        Logger.Debug($"Update favorites {currentCategory.subID}");
                        // true adds the ids; subID is narrowed to ushort to pick the favorite
                        // list.
                        Common.TVSUtil.UpdateFavorites(true, serviceIdList, (ushort)currentCategory.subID);
                    }
                    else
                    {
                        Logger.Debug("No favorites to add");
                    }
                }

                // If the popup is already gone, nothing is closed, refreshed or refocused.
                if (addChannelsViewModel != null)
                {
                    addChannelsViewModel.DestroyWindow();
                    addChannelsViewModel = null;

                    Controller.SendHandlerEvent(HandlerAction.AddChannelsPopupHide);

                    if (adderfavoriteaction == AddChannelsButtons.Add)
                    {
                        Logger.Debug("Set category " + currentCategory.categoryName);
                        // For Add only, switching back to the edited category and then reloading
                        // and refocusing the controller's list shows the newly added channels.
                        Common.EventManager.Instance.SendEvent(Event.CategoryChanged, new CategoryEventArgs(currentCategory));

                        base.ChannelListViewModel.Invalidate();
                        base.ChannelListViewModel.LoadChannels(true);
                        base.ChannelListViewModel.SetFocusToCurrentChannel();
                    }

                    // Focus returns to the add-favorite button whichever button closed the popup.
                    Common.EventManager.Instance.SendEvent(Event.SetFocusToButton, ButtonType.AddFavorite);
                }
            }
        }

        void AddFavoritesButtonClicked(object eventData, object userData)
        {
            Logger.Debug("");

            // The category previewed in the main app becomes the target for the whole popup
            // session.
            currentCategory = ChannelManagerApp.PreviewCategory;
            Logger.Debug($"Current category: {currentCategory}");
            Controller.SendHandlerEvent(HandlerAction.AddChannelsPopupShow);

            // Because of the overrides, these setters act on the popup's view models, not the
            // controller's.
            ChannelListViewModel.AddChannelToFavoriteCategory = currentCategory;
            ChannelListViewModel.SetCallbacks(ChannelManagerApp.LayoutManager.SetFloatingChannelNumber,
                ChannelManagerApp.LayoutManager.SetSelectedIconOnOff, ChannelManagerApp.LayoutManager.SetMainIconShadow);
            CategoryViewModel.SetCallbacks(ChannelManagerApp.LayoutManager.SetSelectedIconOnOff);

            //Load all channel list
            Common.EventManager.Instance.SendEvent(Event.CategoryChanged, new CategoryEventArgs(Category.CategoryAll));

            // A new popup object replaces the reference each time; the window is built from the
            // popup view models after the all-channels category event has been sent.
            addChannelsViewModel = new AddChannelsPopupViewModel();
            addChannelsViewModel.CreateWindow(ChannelListViewModel, CategoryViewModel);
            addChannelsViewModel.Show();
        }

        override public void OnControllerDeactivated()
        {
            Logger.Debug("");
            // Deactivation destroys any open popup window.
            if (addChannelsViewModel != null)
            {
                addChannelsViewModel.DestroyWindow();
            }
        }

        override public void OnControllerActivated()
        {
            Logger.Debug("EMPTY");
        }
    }
}
