/*
 * Declares the contracts that channel manager code uses to reach its screens without knowing which
 * orientation's class is behind them. They cover the main layout with its headers, lists and
 * floating-mark factories, the PIG and programme info areas, and the add-channels popup.
 * IChannelListViewModelBinding is the shared part that lets one view model bind the channel list,
 * the selected-count text and the select-all tile of any layout that implements it, the
 * add-channels popup among them.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.App.ChannelList.Common;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;

namespace Tizen.TV.App.ChannelList.ChannelManager
{
    /// <summary>The channel manager's main layout (landscape or portrait), as the layout manager uses it.</summary>
    public interface IChannelManagerLayout
    {
        RootLayout RootLayout { get; }
        Header MainHeader { get; }
        TextBox CategoryHeader { get; }
        TextBox FavoriteHeader { get; }
        Layout PIGInfoAreaLayout { get; }
        Layout ProgramInfoAreaLayout { get; }
        ListBase CategoryList { get; }
        ListBase FavoriteList { get; }
        Layout NoChannelLayout { get; }
        TextBox NoChannelTextBox { get; }
        ListBase ChannelList { get; }
        TextBox selectedTextBox { get; }
        TextTileSingleLine selectAllCheckBox { get; }
        List<ButtonBasicText> ButtonList { get; }
        VideoCanvasView PIG { get; }
        void CallDispose();
        void SetVisibility(bool visible);
        (ListOption, string) GetListOption(ListOptionVariant variant, ComponentBase parent);
        /// <summary>
        /// The text box is found by the layout's own lookup under a parent. The check box and the
        /// shadow are matched by class name, and the circle flag picks the shadow variant for both
        /// the create call and the name call, so the two calls must be given the same flag.
        /// </summary>
        Layout CreateFloatingTextBox(CLViewType clViewType, ComponentBase parent);
        Layout GetFloatingTextBox(CLViewType clViewType, ComponentBase parent);
        Layout CreateFloatingCheckBox(CLViewType clViewType);
        string GetFloatingCheckBoxClassName(CLViewType clViewType);
        Layout CreateFloatingShadow(CLViewType clViewType, bool circle);
        string GetFloatingShadowClassName(CLViewType clViewType, bool circle);
    }

    /// <summary>The PIG (picture-in-graphics) info area of a layout.</summary>
    public interface IPIGInfoLayout
    {
        string LayoutName { get; }
        bool SetLayout(Layout layout);
        ImageBox LockIcon { get; }
        MediaComponent MediaComponent { get; }
        Layout GetLayout();
        void ConnectMediaComponent(VideoCanvasView PIGCtrlView);
        void DisconnectMediaComponent();
    }

    /// <summary>The programme info area of a layout.</summary>
    public interface IProgramInfoLayout
    {
        Layout InfoAreaLayout { get; }
        TextBox ProgramTitle { get; }
        TextBox ProgramDescription { get; }
        TextBox ProgramInfoArea { get; }
        ImageBox ImageBoxVirtualIcon { get; }
        List<ImageBox> Icons { get; }
        int NumberOfIcons { get; }
        ProgressBarWide ProgressBar { get; }
        /// <summary>
        /// Both SetLayout and UpdateProgramInfoArea take the main layout, so the info area follows
        /// whichever orientation's layout is passed in.
        /// </summary>
        bool SetLayout(IChannelManagerLayout layout);
        void UpdateProgramInfoArea(IChannelManagerLayout layout, uint variant);
    }

    /// <summary>The add-channels popup's layout (its channel list bound by the channel list view model).</summary>
    internal interface IPopupAddChannelsLayout : IChannelListViewModelBinding
    {
        Layout MainLayout { get; }
        ListBase List { get; }
        ListBase CategoryList { get; }
        TextBox Title { get; }
        ButtonBasicText ButtonAdd { get; }
        ButtonBasicText ButtonCancel { get; }
        TextTileSingleLine SelectAll { get; }
        (ListOption, string) GetListOption(ListOptionVariant variant, ComponentBase parent);
    }

    /// <summary>A layout whose channel list, selected-count text and select-all tile the channel list view model binds.</summary>
    public interface IChannelListViewModelBinding
    {
        ListBase ChannelListView { get; }
        TextBox Selected { get; }
        TextTileSingleLine SelectAll { get; }
    }
}
