using Tizen.TV.Prism.CH_Manager;
using Tizen.TV.App.ChannelList.Common;
using Tizen.TV.FLUX.Component;
using Tizen.NUI;

namespace Tizen.TV.App.ChannelList.ChannelManager
{
    /// <summary>
    /// The PIN popup: the bottom popup (title, message, buttons) and its PIN field under stable names.
    /// </summary>
    internal class PinPopupLayout : PopupPin
    {
        public PopupBottom PopupBottom => _componentP_PopupBasicBottom_01_892BEAD3;

        public PinBase Pin => _componentC_PIN1Line_01_89E44BBF;

        public PinPopupLayout(global::Tizen.NUI.Layer parent) : base(parent, LayoutTypes.Frame, false)
        {
            Logger.Debug("");
        }
    }
}
