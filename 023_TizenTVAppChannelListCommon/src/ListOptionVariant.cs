namespace Tizen.TV.App.ChannelList.Common
{
    /// <summary>
    /// Which option list the app is asked to make
    /// </summary>
    public enum ListOptionVariant
    {
        Genre,
        ChannelType,
        Sort,
        Watch,
        Move,
        Favorite,
        EditFavorites,
        EditChannels,
        Antenna,
    }
}
