using Tizen.TV.FLUX.Component;

namespace Tizen.TV.App.ChannelList.Common
{
    /// <summary>
    /// Callbacks by which a list item asks the app to show or hide a part of its tile
    /// </summary>
    public delegate void ParentOnOffHandler(CLViewType clViewType, Component tile, bool onOff);
    public delegate void ParentOnOffStringHandler(CLViewType clViewType, Component tile, bool onOff, string text);
    public delegate void ParentOnOffMainIconShadow(CLViewType clViewType, Component tile, bool isRealChannel, bool visible);
}
