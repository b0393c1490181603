/*
 * Wraps the PopupSearch screen so that callers reach its bottom popup and its criteria list
 * through PopupBottom and List. At construction it gives the list its single-line tile template,
 * taken from the base class's resources.
 */
using Tizen.TV.Prism.CH_Manager;
using Tizen.TV.App.ChannelList.Common;
using Tizen.TV.FLUX.Component;
using Tizen.NUI;

namespace Tizen.TV.App.ChannelList.ChannelManager
{
    /// <summary>
    /// The search popup: the bottom popup and its list of search criteria under stable names.
    /// </summary>
    internal class SearchPopupLayout : PopupSearch
    {
        public enum SearchPopupButtons
        {
            OK_BUTTON_INDEX = 0,
            CANCEL_BUTTON_INDEX = 1
        }

        public PopupBottom PopupBottom => _componentP_PopupBasicBottom_01_51BD946F;

        public ListV List => _patternsListP_ListV_01_EF3C411B;

        public SearchPopupLayout(global::Tizen.NUI.Layer parent, LayoutTypes type, bool enableDefaultBackground) : base(parent, type, enableDefaultBackground)
        {
            Logger.Debug("");
            // If the entry is not a DataTemplate, the as-cast gives null and the list is left
            // without a template.
            List.ItemTemplate = XamlResources["DataTemplate_componentC_TextTileSingleLine_03_0082B867"] as global::Tizen.NUI.Binding.DataTemplate;
        }
    }
}
