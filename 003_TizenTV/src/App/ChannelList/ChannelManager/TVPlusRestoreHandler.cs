/*
 * Runs the restore of TV Plus channels from the channel manager, with a confirmation popup first.
 * A click on the restore button builds a generic popup from TVPlusPopupData and shows it. The
 * popup's cancel and OK events both hide it. OK also restores the virtual channels, shows a toast,
 * reloads channels and categories, and sends a refresh event. The constructor registers three
 * handlers and Dispose unregisters the same three. Deactivating the controller hides any open
 * popup.
 */
using TextResources = Tizen.TV.App.ChannelList.ChannelManagerTextResources.TextResources;
using Tizen.TV.App.ChannelList.Common;
using Tizen.TV.FLUX.Component;

namespace Tizen.TV.App.ChannelList.ChannelManager
{
    internal class TVPlusRestoreHandler : AbstractHandler
    {
        internal TVPlusRestoreHandler(IButtonHandlerController controller) : base(controller)
        {
            Logger.Debug("");
            EventManager.Instance.RegisterEvent(Event.ChannelManagerRestoreTVPlusButtonClicked, RestoreTVPlusButtonClicked);
            EventManager.Instance.RegisterEvent(Event.PopupRestoreTVPlusOKClicked, OnConfirmRestoreTVPlusChannel);
            EventManager.Instance.RegisterEvent(Event.PopupRestoreTVPlusCancelClicked, OnCancelRestoreTVPlusChannel);
        }

        public override void Dispose()
        {
            Logger.Debug("");
            EventManager.Instance.UnregisterEvent(Event.PopupRestoreTVPlusCancelClicked,OnCancelRestoreTVPlusChannel);
            EventManager.Instance.UnregisterEvent(Event.PopupRestoreTVPlusOKClicked, OnConfirmRestoreTVPlusChannel);
            EventManager.Instance.UnregisterEvent(Event.ChannelManagerRestoreTVPlusButtonClicked, RestoreTVPlusButtonClicked);
        }

        public override void OnControllerDeactivated()
        {
            Logger.Debug("");
            ChannelManagerApp.PopupManager.Hide();
        }

        public override void OnControllerActivated()
        {
            Logger.Debug("EMPTY");
        }

        void OnCancelRestoreTVPlusChannel(object eventData, object userData)
        {
            Logger.Debug("");
            ChannelManagerApp.PopupManager.Hide();
        }

        void OnConfirmRestoreTVPlusChannel(object eventData, object userData)
        {
            // The popup is hidden before the restore runs, so it is already gone while the work
            // and the reloads happen.
            ChannelManagerApp.PopupManager.Hide();
            Logger.Debug($"OnConfirmRestoreVirtualChannel called ");
            TVSUtil.RestoreVirtualChannels();
            var tvplus_restored = TextResources.Resources.TV_SID_QUAVILOR_TV_PLUS_CH_BEEN_RESTORED;
            // If the localized message resource is null, no toast is shown, but the restore and
            // reload still go ahead.
            if (null != tvplus_restored)
            {
                ToastUtil.BakeToast(tvplus_restored, 3000);
            }

            // The view model is invalidated first and then reloaded with true. After that the
            // categories are reloaded, so both the list and the category view reflect the restored
            // channels.
            this.ChannelListViewModel.Invalidate();
            this.ChannelListViewModel.LoadChannels(true);
            CategoryViewModel.LoadCategories();
            // Other listeners are told through the same event that follows a source scan, with no
            // event data.
            EventManager.Instance.SendEvent(Event.RefreshChannelsAfterSourceScan, null);
            Logger.Debug($"RestoreVirtualChannel Finished");
        }

        void RestoreTVPlusButtonClicked(object eventData, object userData)
        {
            ChannelManagerApp.PopupManager.CreatePopup(PopupManager.PopupType.GenericPopup, TVPlusPopupData.GetDataForPopup());
            ChannelManagerApp.PopupManager.Show();
        }
    }
}
