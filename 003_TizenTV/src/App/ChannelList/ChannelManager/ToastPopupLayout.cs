using Tizen.TV.Prism.CH_Manager;
using Tizen.TV.App.ChannelList.Common;
using Tizen.TV.FLUX.Component;
using Tizen.NUI;

namespace Tizen.TV.App.ChannelList.ChannelManager
{
    /// <summary>
    /// The toast: the toast popup of the layout under a stable name.
    /// </summary>
    internal class ToastPopupLayout : Tizen.TV.Prism.CH_Manager.PopupToast
    {
        public Tizen.TV.FLUX.Component.PopupToast PopupToast => _componentP_PopupToast_01_AAF97637;

        public ToastPopupLayout(global::Tizen.NUI.Layer parent) : base(parent, LayoutTypes.Frame, false)
        {
            Logger.Debug("");
        }
    }
}
