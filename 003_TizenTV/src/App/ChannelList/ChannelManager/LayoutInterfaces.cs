using System;
using System.Collections.Generic;
using Tizen.TV.App.ChannelList.Common;
using Tizen.TV.FLUX.Component;

namespace Tizen.TV.App.ChannelList.ChannelManager
{
    /// <summary>The channel manager's main layout (landscape or portrait), as the layout manager uses it.</summary>
    public interface IChannelManagerLayout
    {
    }

    /// <summary>The PIG (picture-in-graphics) info area of a layout.</summary>
    public interface IPIGInfoLayout
    {
    }

    /// <summary>The programme info area of a layout.</summary>
    public interface IProgramInfoLayout
    {
    }

    /// <summary>The add-channels popup's layout.</summary>
    internal interface IPopupAddChannelsLayout
    {
    }

    /// <summary>A layout whose channel and category lists the channel list view model binds.</summary>
    public interface IChannelListViewModelBinding
    {
    }
}
