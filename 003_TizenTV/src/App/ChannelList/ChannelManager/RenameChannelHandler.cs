/*
 * Lets the user rename the single checked channel through an on-screen input layout that allows up
 * to five characters. A button click creates the layout and hooks its Accepted and Canceled
 * events. Acceptance, cancel, deactivation and Dispose all end in Hide, which unhooks and disposes
 * the layout and returns focus to the current channel. The imeLayout field holds the open layout
 * between these calls and is null when none is shown.
 */
using Tizen.TV.App.ChannelList.Common;

using ChannelManagerTextResources = Tizen.TV.App.ChannelList.ChannelManagerTextResources.TextResources;

namespace Tizen.TV.App.ChannelList.ChannelManager
{
    internal class RenameChannelHandler : AbstractHandler
    {
        private const int maxInputLength = 5;
        private InputFieldLayout imeLayout = null;

        public RenameChannelHandler(IButtonHandlerController controller) : base(controller)
        {
            Logger.Debug("");
            EventManager.Instance.RegisterEvent(Event.ChannelManagerRenameButtonClicked, OnRenameButtonClicked, null);
        }

        public override void Dispose()
        {
            Logger.Debug("");
            EventManager.Instance.UnregisterEvent(Event.ChannelManagerRenameButtonClicked, OnRenameButtonClicked, null);
            Hide();
        }

        // Event.ChannelManagerRenameButtonClicked
        private void OnRenameButtonClicked(object eventData, object userData)
        {
            Logger.Debug("channelListViewModel.CheckedItems.Count == " + ChannelListViewModel.CheckedItems.Count);

            // Renaming needs exactly one checked row. With one, CheckedItems.Min is that row's
            // index.
            if (ChannelListViewModel.CheckedItems.Count != 1)
            {
                Logger.Error("Only 1 item can be selected to rename channel");
                return;
            }
            var channel = ChannelListViewModel.ChannelItems[ChannelListViewModel.CheckedItems.Min];
            // A new layout is built on each click, prefilled with the current name. The label is
            // formatted with the channel number and the length limit.
            imeLayout = new InputFieldLayout(maxInputLength);
            imeLayout.Accepted += AcceptedEvent;
            imeLayout.Canceled += CanceledEvent;
            imeLayout.SetInputText(channel.ChannelName);
            imeLayout.SetLabelText(string.Format(ChannelManagerTextResources.TextResources.Resources.TV_SID_MIX_ENTER_NEW_NAME_CH_MAX_MSG, channel.ChannelNumber, maxInputLength));
            imeLayout.ShowLayout();
        }

        private void Hide()
        {
            Logger.Debug("");
            // The null check lets Hide run more than once, for example from Dispose after a
            // cancel, without unhooking or moving focus again.
            if (imeLayout != null)
            {
                imeLayout.HideInputFieldLayout();
                imeLayout.Accepted -= AcceptedEvent;
                imeLayout.Canceled -= CanceledEvent;
                imeLayout.CallDispose();
                imeLayout = null;
                ChannelListViewModel.SetFocusToCurrentChannel();
            }
        }

        private void AcceptedEvent(string message)
        {
            Logger.Debug("message=" + message);
            // The channel is looked up again from the checked index, so the checked selection must
            // still point at the same row when the text is accepted.
            var channel = ChannelListViewModel.ChannelItems[ChannelListViewModel.CheckedItems.Min];
            // UpdateServiceName gets the message as typed, and the cached ChannelName then gets
            // the trimmed text so ChannelItems shows the new name.
            channel.UpdateServiceName(message);
            // Update channelName of channel in ChannelItems
            channel.ChannelName = message.Trim();
            EventManager.Instance.SendEvent(Event.ChannelRenamed, null);
            // The typed name is stored for TTSLogic before Hide moves focus back to the current
            // channel.
            TTSLogic.RenamedChannel = message;
            Hide();
        }

        private void CanceledEvent(object sender, global::System.EventArgs e)
        {
            Logger.Debug("");
            Hide();
        }

        public override void OnControllerDeactivated()
        {
            Logger.Debug("");
            Hide();
        }

        public override void OnControllerActivated()
        {
            Logger.Debug("EMPTY");
        }
    }
}
