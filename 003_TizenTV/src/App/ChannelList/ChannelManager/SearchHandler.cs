/*
 * Connects the channel manager's search events to a search popup and to channel list filtering.
 * The constructor creates the popup view model and subscribes two handlers: a search button click
 * shows the popup, and a search event with satellite criteria turns them into service ids, looks
 * up cached channel items, filters the channel list and stores the results on TTSLogic. Dispose
 * releases the view model and unsubscribes both handlers. Deactivating the controller hides the
 * popup.
 */
using System.Collections.Generic;
using Tizen.TV.App.ChannelList.Common;

namespace Tizen.TV.App.ChannelList.ChannelManager
{
    internal class SearchHandler : AbstractHandler
    {
        private SearchPopupViewModel viewModel = null;

        public SearchHandler(IButtonHandlerController controller) : base(controller)
        {
            Logger.Debug("");
            viewModel = new SearchPopupViewModel(ChannelManagerApp.LayoutManager);
            EventManager.Instance.RegisterEvent(Event.ChannelManagerSearchButtonClicked, OnSearchButtonClicked);
            EventManager.Instance.RegisterEvent(Event.ChannelManagerOnSearch, OnSearchExecute);
        }

        void OnSearchExecute(object eventData, object userData)
        {
            Logger.Debug("");
            // Search events whose data is not SatelliteSearchInfo are ignored.
            if (eventData is SatelliteSearchInfo satSearchInfo)
            {
                List<ulong> serviceIds = TVSUtil.GetServicesForSearchCriteria(satSearchInfo);
                List<ChannelItemData> channelItemDatas = ChannelCache.GetChannelItemData(serviceIds);
                // The count is read before FilterChannelList is called, so FilteredChannelCount is
                // the number of cached items matched, not a count taken from the filter's result.
                int channelItemDataCount = channelItemDatas.Count;
                TTSLogic.FirstFilteredChannel = this.ChannelListViewModel.FilterChannelList(channelItemDatas);
                TTSLogic.FilteredChannelCount = channelItemDataCount;
            }
        }

        public override void Dispose()
        {
            Logger.Debug($"{viewModel}");
            viewModel.Dispose();
            // These calls remove the two handlers the constructor registered, so they stop firing
            // once the handler is disposed.
            EventManager.Instance.UnregisterEvent(Event.ChannelManagerOnSearch, OnSearchExecute);
            EventManager.Instance.UnregisterEvent(Event.ChannelManagerSearchButtonClicked, OnSearchButtonClicked);
        }
        void OnSearchButtonClicked(object eventData, object userData)
        {
            viewModel.ShowPopup();
        }

        public override void OnControllerDeactivated()
        {
            Logger.Debug("");
            viewModel.HidePopup();
        }

        public override void OnControllerActivated()
        {
            Logger.Debug("EMPTY");
        }
    }
    
}
