namespace Tizen.TV.App.ChannelList.Common
{
    /// <summary>
    /// Identifies which view a list item belongs to.
    /// </summary>
    public enum CLViewType
    {
        MainLayoutCategory = 0,
        MainLayoutChannel,
        AddChannelsPopupCategory,
        AddChannelsPopupChannel,
        PIGLayout,
        // The channel manager's (003) favourites channel list.
        FavoritesChannel,
    }
}
