using Tizen.TV.Broadcast.TVService.Types;

namespace Tizen.TV.App.ChannelList.Common
{
    /// <summary>
    /// A channel item of the add-channels popup, for the favourites list it is added to
    /// </summary>
    public class ChannelItemDataForAddChannels : ChannelItemData
    {
        public int FavoriteId { get; }

        public ChannelItemDataForAddChannels(ServiceData d, int favoriteId) : base(d)
        {
            FavoriteId = favoriteId;
        }
    }
}
