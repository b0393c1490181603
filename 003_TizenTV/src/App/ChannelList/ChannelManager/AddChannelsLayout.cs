/*
 * Wraps the generated add-channels popup so callers reach its title, channel list, category list,
 * buttons, selection counter and Select All tile under stable names. The constructor copies the
 * generated members into private fields. It then hides the first button, sets the arrow icon,
 * installs template selectors on both lists and registers text-to-speech callbacks keyed by
 * component names. GetListOption builds a floating frame for the requested variant and positions
 * that frame's list option against the given parent. It returns the option together with the
 * variant's first-entry speech text.
 */
using System.Collections.Generic;
using Tizen.TV.Prism.CH_Manager;
using Tizen.TV.App.ChannelList.Common;
using NUI = Tizen.NUI;
using FLUX = Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;


namespace Tizen.TV.App.ChannelList.ChannelManager
{
    internal class AddChannelsLayout : PopupAddChannels, IPopupAddChannelsLayout, IChannelListViewModelBinding
    {
        private TextBox title;
        private ListBase list;
        private ListBase categoryList;
        private ButtonBasicText button1;
        private ButtonBasicText button2;
        private ButtonBasicText button3;
        private TextBox selectedTextBox;
        private TextTileSingleLine selectAllCheckBox;
        private PopupBottom popupBottom = new PopupBottom("P_PopupBasicBottom_01");

        public AddChannelsLayout(global::Tizen.NUI.Layer parent, LayoutTypes type, bool enableDefaultBackground) : base(parent, type, enableDefaultBackground)
        {
            Logger.Debug("");

            // These fields must be set before the ItemTemplate steps below, because the
            // CategoryList and List properties read them.
            title = _titleC_TextBoxSingleLine_01_FCD07889;
            list = _channelListP_ListV_01_47D05773;
            categoryList = _patternsListP_ListV_01_B9CA02AA;

            var parentButton = _buttonsL_FlexV_7C7658F0;

            // Only the second and third buttons are exposed as Add and Cancel; the first is hidden
            // here and no property returns it.
            button1 = _buttonC_ButtonBasicText_01_E130A1F4;
            button1.Hide();

            //b2=add
            button2 = _buttonC_ButtonBasicText_01_172055C8;

            //b3=cancel
            button3 = _buttonC_ButtonBasicText_01_C867966A;

            selectedTextBox = _componentC_TextBoxMultiLine_01_807854DA;

            // Must be set before the Select All speech callback is registered, since that
            // registration reads SelectAll.Name through this field.
            selectAllCheckBox = _componentC_TextTileSingleLine_02_06B0893E;

            // The landscape popup shows a downward arrow, where the portrait layout shows an
            // upward one.
            _componentC_ImageBox_01_16FB0AA1.ResourceUrl = CLResourceUtility.GetResourcePath(CLResourceUtility.Resources.ic_arrow_down);
        
            // The selector chooses the single- or double-line category tile for each item; a
            // missing resource key gives null through the as cast.
            CategoryList.ItemTemplate = new CategoryDataTemplateSelector()
            {
                SingleLineDataTemplate = XamlResources["DataTemplate_componentC_TextTileSingleLine_02_8076AC8A"] as global::Tizen.NUI.Binding.DataTemplate,
                DoubleLineDataTemplate = XamlResources["DataTemplate_componentC_TextTileDoubleLine_04_4261AD63"] as global::Tizen.NUI.Binding.DataTemplate
            };
             // Both line slots use the same single-line key, so channel items get the single-line
             // tile whichever slot is chosen; info tray items have their own template.
             List.ItemTemplate = new ChannelItemDataTemplateSelector()
            {
                SingleLineDataTemplate = XamlResources["DataTemplate_componentC_TextTileSingleLine_02_3E914D9E"] as global::Tizen.NUI.Binding.DataTemplate,
                DoubleLineDataTemplate = XamlResources["DataTemplate_componentC_TextTileSingleLine_02_3E914D9E"] as global::Tizen.NUI.Binding.DataTemplate,
                InfoTrayDataTemplate = XamlResources["DataTemplate_componentC_InfoTray_01_3EE4B224"] as global::Tizen.NUI.Binding.DataTemplate
            };   
              
            TTSManager.Instance.AddTTSCallback(SelectAll.Name, TTSLogic.SelectAllTTSCallback);

            // These keys repeat the component part of the template resource names above, so
            // renaming a template means changing its key here too.
            TTSManager.Instance.AddTTSCallback("_componentC_TextTileSingleLine_02_3E914D9E", TTSLogic.ChannelItemTTSCallback);
            TTSManager.Instance.AddTTSCallback("_componentC_TextTileDoubleLine_04_4261AD63", TTSLogic.CategoryItemTTSCallback);
            TTSManager.Instance.AddTTSCallback("_componentC_TextTileSingleLine_02_8076AC8A", TTSLogic.CategoryItemTTSCallback);
        }

        /// <summary>
        /// Each call creates a new floating frame and takes the list option embedded in it, so
        /// every call returns a separate option instance.
        /// </summary>
        public (ListOption, string) GetListOption(ListOptionVariant variant, FLUX.Component.ComponentBase parent)
        {
            ListOption option=null;
            switch(variant)
            {
                // landscape
                case ListOptionVariant.Genre:
                    floating1_L_Frame_E07B0BBC l1 = new floating1_L_Frame_E07B0BBC();
                    option = l1._componentP_ListOption_02_3AE94D50;
                    break;

                // portrait
                case ListOptionVariant.ChannelType:
                    floating2_L_Frame_4FA6F09C l2 = new floating2_L_Frame_4FA6F09C();
                    option = l2._componentP_ListOption_02_A92F2278;
                    break;

                // Any variant other than the two above logs an error, and the option half of the
                // result stays null.
                default:
                    Logger.Error($"Not valid variant={variant}");
                    break;
            }
            Utils.UpdateListOptionPosition(parent, option); 

            // The speech text depends only on the variant, not on the option built here.
            return (option, ChannelManagerApp.GetFirstEntryTTS(variant));
        }
        /// <summary>
        /// Get UI element Layout
        /// </summary>
        public Layout MainLayout => mPopupAddChannels;

        /// <summary>
        /// Get UI element channelList (main list)
        /// </summary>
        public ListBase List => list;

        /// <summary>
        /// Get UI element channelList (category list)
        /// </summary>
        public ListBase CategoryList => categoryList;

        /// <summary>
        /// UI element title
        /// </summary>
        public TextBox Title => title;

        /// <summary>
        /// Add button
        /// </summary>
        public ButtonBasicText ButtonAdd => button2;

        /// <summary>
        /// Cancel button
        /// </summary>
        public ButtonBasicText ButtonCancel => button3;

        /// <summary>
        /// List of Channels
        /// </summary>
        public ListBase ChannelListView => List;

        /// <summary>
        /// Text box with number of selected items
        /// </summary>
        public TextBox Selected => selectedTextBox;

        /// <summary>
        /// Check box Select All
        /// </summary>
        public TextTileSingleLine SelectAll => selectAllCheckBox;
    }
}
