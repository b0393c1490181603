using Tizen.TV.Prism.CH_Manager;
using Tizen.TV.App.ChannelList.Common;
using Tizen.TV.FLUX.Component;
using Tizen.NUI;

namespace Tizen.TV.App.ChannelList.ChannelManager
{
    /// <summary>
    /// The time lock popup: its main layout, the bottom popup and the list of its settings under stable names.
    /// </summary>
    internal class TimeLockPopupLayout : PopupLock
    {
        public Layout MainLayout => _componentL_FlexH_0F82FD0F;

        public PopupBottom PopupBottom => _componentP_PopupBasicBottom_01_755684C6;

        public ListV List => _patternsListP_ListV_01_7ECD34DC;

        public TimeLockPopupLayout(global::Tizen.NUI.Layer parent, LayoutTypes type) : base(parent, type, false)
        {
            Logger.Debug("");
        }
    }
}
