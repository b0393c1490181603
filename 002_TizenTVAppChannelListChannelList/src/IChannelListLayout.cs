using Tizen.TV.FLUX.Component;
using Tizen.TV.App.ChannelList.Common;

namespace Tizen.TV.App.ChannelList.ChannelList
{
    /// <summary>
    /// A screen of the channel list (landscape MainChannelListLayout, portrait PortraitChannelListLayout): its lists,
    /// headers and buttons, the no-channel view, the option lists, the antenna row, the preview and the floating marks
    /// over the tiles.
    /// </summary>
    public interface IChannelListLayout
    {
        RootLayout RootLayout { get; }
        TextBox CategoryHeader { get; }
        ListBase CategoryList { get; }
        Layout FavoriteFrame { get; }
        ListBase FavoriteList { get; }
        ListBase ChannelList { get; }
        ButtonBasicText EditButton { get; }
        ButtonDropDown AntennaButton { get; }
        ButtonBasicIcon SortButton { get; }

        void CallDispose();
        void SetVisibility(bool visible);
        void SetNoChannelsView();
        void SetChannelsView();
        NoChannelLayout GetNoChannelLayout();
        bool IsNoChannelLayout();
        (ListOption, string) GetListOption(ListOptionVariant variant, ComponentBase parent);
        void SetAntennaLayout(AntennaLayoutVariant variant);
        void ShowPIG(LockVariant variant, ChannelItemData data);
        void HidePIG();
        Layout CreateFloatingTextBox(CLViewType clViewType, ComponentBase parent);
        Layout GetFloatingTextBox(CLViewType clViewType, ComponentBase parent);
        Layout CreateFloatingCheckBox(CLViewType clViewType);
        string GetFloatingCheckBoxClassName(CLViewType clViewType);
        Layout CreateFloatingShadow(CLViewType clViewType, bool circle);
        string GetFloatingShadowClassName(CLViewType clViewType, bool circle);
    }
}
