/*
 * Defines the actions that show or hide the add-channels popup, and its two button indices: Add is
 * 0 and Cancel is 1.
 */
using Tizen.NUI;
using Tizen.NUI.Binding;
using Tizen.TV.App.ChannelList.ChannelManagerTextResources;
using Tizen.TV.App.ChannelList.Common;
using Tizen.TV.FLUX.Component;

namespace Tizen.TV.App.ChannelList.ChannelManager
{
    public enum HandlerAction
    {
        AddChannelsPopupShow = 0,
        AddChannelsPopupHide,
    };

    internal enum AddChannelsButtons
    {
        Add = 0,
        Cancel = 1,
    };
}
