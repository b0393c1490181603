// Stand-in for the TV's hybrid broadcast library (Tizen.TV.Broadcast.Hybridcast.Live.IServiceFinder): a live channel's broadcast service id and back.
using Tizen.TV.Broadcast.Hybridcast.Types;

namespace Tizen.TV.Broadcast.Hybridcast.Live
{
    public interface IServiceFinder
    {
        bool GetServiceIDByLiveChannel(LiveContentActivity activity, LiveChannelAttribute channel, out ulong serviceID);

        bool GetServiceIDByProgramSourceID(LiveContentActivity activity, string programSourceID, out ulong serviceID);

        bool GetLiveChannelByServiceID(LiveContentActivity activity, ulong serviceID, out LiveChannelAttribute channel);
    }
}
