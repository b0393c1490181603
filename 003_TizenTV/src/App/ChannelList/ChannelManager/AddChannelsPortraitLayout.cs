/*
 * Wraps the generated portrait add-channels popup and exposes the same named members as the
 * landscape layout, so callers can treat either orientation the same way. The constructor maps the
 * generated members to private fields, hides the first button and sets an upward arrow icon. It
 * also attaches template selectors to the category and channel lists and registers speech
 * callbacks for the Select All tile and for the list item components. GetListOption builds a
 * floating frame for Genre or ChannelType, positions its list option against the given parent and
 * returns it with that variant's first-entry speech text.
 */
using System.Collections.Generic;
using Tizen.TV.Prism.CH_Manager;
using Tizen.TV.FLUX.Component;
using NUI = Tizen.NUI;
using Tizen.TV.App.ChannelList.Common;
using FLUX = Tizen.TV.FLUX;

namespace Tizen.TV.App.ChannelList.ChannelManager
{
    internal class AddChannelsPortraitLayout : PopupAddChannelsForPorstrait, IPopupAddChannelsLayout, IChannelListViewModelBinding
    {
        private TextBox title;
        private ListBase list;
        private ListBase categoryList;
        private ButtonBasicText button1;
        private ButtonBasicText button2;
        private ButtonBasicText button3;
        private TextTileSingleLine selectedCheckBox;
        private TextBox selectedLabel;

        public AddChannelsPortraitLayout(global::Tizen.NUI.Layer parent, LayoutTypes type, bool enableDefaultBackground) : base(parent, type, enableDefaultBackground)
        {
            Logger.Debug("");

            // The list fields must be assigned before CategoryList and List are used for
            // ItemTemplate below, as those properties return these fields.
            title = _titleC_TextBoxSingleLine_01_0D7CA1BF;
            list = _channelListP_ListV_01_528F0EAA;
            categoryList = _patternsListP_ListV_01_B6289B5B;

            var parentButton = _buttonsL_FlexV_AB34F8DE;

            // The first button is hidden and has no property; Add and Cancel map to the second and
            // third buttons.
            button1 = _buttonC_ButtonBasicText_01_19C56292;
            button1.Hide();

            //b2=add
            button2 = _buttonC_ButtonBasicText_01_665D6354;

            //b3=cancel
            button3 =_buttonC_ButtonBasicText_01_B01E1A02;

            selectedLabel = _componentC_TextBoxMultiLine_01_3055CD0C;

            // Assigned ahead of the speech registration, which reads SelectAll.Name through this
            // field.
            selectedCheckBox = _componentC_TextTileSingleLine_02_89123823;

            _componentC_ImageBox_01_20D84CD7.ResourceUrl = CLResourceUtility.GetResourcePath(CLResourceUtility.Resources.ic_arrow_up);

            // Category items pick either the single- or double-line tile from the generated XAML
            // resources.
            CategoryList.ItemTemplate = new CategoryDataTemplateSelector()
            {
                SingleLineDataTemplate = XamlResources["DataTemplate_componentC_TextTileSingleLine_02_7EE302BB"] as global::Tizen.NUI.Binding.DataTemplate,
                DoubleLineDataTemplate = XamlResources["DataTemplate_componentC_TextTileDoubleLine_04_C2AB25FF"] as global::Tizen.NUI.Binding.DataTemplate
            };
              // As in the landscape layout, the single- and double-line slots share one key, so
              // every channel item uses the single-line tile unless it is an info tray item.
              List.ItemTemplate = new ChannelItemDataTemplateSelector()
            {
                SingleLineDataTemplate = XamlResources["DataTemplate_componentC_TextTileSingleLine_02_1D020518"] as global::Tizen.NUI.Binding.DataTemplate,
                DoubleLineDataTemplate = XamlResources["DataTemplate_componentC_TextTileSingleLine_02_1D020518"] as global::Tizen.NUI.Binding.DataTemplate,
                InfoTrayDataTemplate = XamlResources["DataTemplate_componentC_InfoTray_01_601790F4"] as global::Tizen.NUI.Binding.DataTemplate
            };

            TTSManager.Instance.AddTTSCallback(SelectAll.Name, TTSLogic.SelectAllTTSCallback);

            // Each key matches the component part of a template resource name above, so the two
            // must be renamed together.
            TTSManager.Instance.AddTTSCallback("_componentC_TextTileSingleLine_02_1D020518", TTSLogic.ChannelItemTTSCallback);
            TTSManager.Instance.AddTTSCallback("_componentC_TextTileSingleLine_02_7EE302BB", TTSLogic.CategoryItemTTSCallback);
            TTSManager.Instance.AddTTSCallback("_componentC_TextTileDoubleLine_04_C2AB25FF", TTSLogic.CategoryItemTTSCallback);
        }
        /// <summary>
        /// Get UI element Layout
        /// </summary>
        public Layout MainLayout => mPopupAddChannelsForPorstrait;

        /// <summary>
        /// Get UI element channelList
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
        public TextBox Selected => selectedLabel;

        /// <summary>
        /// Check box Select All
        /// </summary>
        public TextTileSingleLine SelectAll => selectedCheckBox;

        /// <summary>
        /// A new floating frame is created on every call and its embedded list option is taken, so
        /// each call yields its own option.
        /// </summary>
        public (ListOption, string) GetListOption(ListOptionVariant variant, FLUX.Component.ComponentBase parent)
        {
            ListOption option = null;
            switch (variant)
            {
                // landscape
                case ListOptionVariant.Genre:
                    floating1_L_Frame_7F443B9F l1 = new floating1_L_Frame_7F443B9F();
                    option = l1._componentP_ListOption_02_8C1FD811;
                    break;

                // portrait
                case ListOptionVariant.ChannelType:
                    floating2_L_Frame_5EDE9BF5 l2 = new floating2_L_Frame_5EDE9BF5();
                    option = l2._componentP_ListOption_02_B8777A76;
                    break;

                // Any other variant logs an error and leaves the returned option null.
                default:
                    Logger.Error($"Not valid variant={variant}");
                    break;
            }

            Utils.UpdateListOptionPosition(parent, option);

            // The speech text is looked up from the variant alone.
            return (option, ChannelManagerApp.GetFirstEntryTTS(variant));
        }
    }
}
