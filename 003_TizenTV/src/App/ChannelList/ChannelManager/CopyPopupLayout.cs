/*
 * Wraps the generated copy-channels popup and exposes its flex layout, right-side popup and copy
 * list under stable names. The constructor maps the generated members to fields, gives the list
 * one item template from the XAML resources and registers the copy-item speech callback under that
 * template's component name.
 */
using System.Collections.Generic;
using Tizen.TV.Prism.CH_Manager;
using Tizen.TV.App.ChannelList.Common;
using FLUX = Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.NUI;
using Tizen.NUI.Binding;

namespace Tizen.TV.App.ChannelList.ChannelManager
{
    internal class CopyPopupLayout : PopupCopyChannels
    {
        /// <summary>
        /// Main layout
        /// </summary>
        public Layout MainLayout => mainLayout;

        /// <summary>
        /// Popup
        /// </summary>
        public PopupRight Popup => popup;

        /// <summary>
        /// Copy list from Source to Destination
        /// </summary>
        public ListBase List => list;

        private Layout mainLayout = null;
        private PopupRight popup = null;
        private ListBase list = null;

        public CopyPopupLayout(global::Tizen.NUI.Layer parent, LayoutTypes type, bool enableDefaultBackground = false, bool isDoubleLine = false) : base(parent, type, enableDefaultBackground)
        {
            Logger.Debug("");

            mainLayout = _componentL_FlexH_EB13D9AF;
            Logger.Debug("");

            popup = _componentP_PopupBasicRight_01_37C2C4F3;
            Logger.Debug("");

            list = _patternsListP_ListV_01_E238EE92;
            Logger.Debug("");

            // Every item uses this single template, with no selector as in the add-channels
            // layouts.
            list.ItemTemplate = XamlResources["DataTemplate_componentC_TextTileSingleLine_02_BE01AA58"] as global::Tizen.NUI.Binding.DataTemplate;

            // The key repeats the component part of the template resource name, so the two must be
            // renamed together.
            TTSManager.Instance.AddTTSCallback("_componentC_TextTileSingleLine_02_BE01AA58", TTSLogic.CopyItemTTSCallback);
        }
    }
}
