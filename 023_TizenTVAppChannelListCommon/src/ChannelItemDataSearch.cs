namespace Tizen.TV.App.ChannelList.Common
{
    /// <summary>
    /// Predicate finding the channel item of one service id
    /// </summary>
    public class ChannelItemDataSearch
    {
        private readonly ulong serviceId;

        public ChannelItemDataSearch(ulong serviceId)
        {
            this.serviceId = serviceId;
        }

        public bool ByServiceId(ChannelItemData item)
        {
            return item.ServiceId == serviceId;
        }
    }
}
