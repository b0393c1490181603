/*
 * Wraps the no-channel view's text box and scan and cancel buttons, and forwards the buttons' key
 * events to EventManager as scan or cancel events. AddCallbacks subscribes both handlers and
 * Dispose removes them. The button fields must be set before either call.
 */
using Tizen.NUI.BaseComponents;
using Tizen.NUI;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.App.ChannelList.Common;
namespace Tizen.TV.App.ChannelList.ChannelList
{
    public class NoChannelLayout
    {
        public TextBox TextBox;
        public ButtonBasicText ScanButton;
        public ButtonBasicText CancelButton;

        internal void Dispose()
        {
            Logger.Debug("");
            this.ScanButton.KeyEvent -= ScanButtonClicked;
            this.CancelButton.KeyEvent -= CancelButtonClicked;
        }

        /// <summary>
        /// The EventManager result is returned as this key event handler's return value.
        /// </summary>
        private bool ScanButtonClicked(object sender, View.KeyEventArgs e)
        {
            Logger.Debug("");
            return EventManager.Instance.SendEventOnButtonClicked(sender, e, Common.Event.NoChannelsLayoutScanButtonClicked);
        }

        private bool CancelButtonClicked(object sender, View.KeyEventArgs e)
        {
            Logger.Debug("");
            return EventManager.Instance.SendEventOnButtonClicked(sender, e, Common.Event.NoChannelsLayoutCancelButtonClicked);
        }

        public void AddCallbacks()
        {
            Logger.Debug("");
            this.ScanButton.KeyEvent += ScanButtonClicked;
            this.CancelButton.KeyEvent += CancelButtonClicked;
        }
    }
}
