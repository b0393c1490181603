// Stand-in for the TV's hybrid broadcast library (Tizen.TV.Broadcast.Hybridcast.Live.ILive): the internet live channels and their programmes.
using System.Collections.Generic;
using Tizen.TV.Broadcast.Hybridcast.Types;

namespace Tizen.TV.Broadcast.Hybridcast.Live
{
    public interface ILive
    {
        bool GetFeaturedChannels(LiveContentActivity activity, out List<LiveChannelAttribute> channels);

        bool GetTunableChannelList(LiveContentActivity activity, out List<LiveChannelAttribute> channels);

        /// <summary>The programme of a channel (its program source id) at a time (epoch seconds).</summary>
        bool GetLiveProgramByProgramSourceID(LiveContentActivity activity, string programSourceID, ulong time, out LiveProgramAttribute program);
    }
}
