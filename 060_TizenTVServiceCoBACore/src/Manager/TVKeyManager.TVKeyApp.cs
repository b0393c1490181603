/*
 * Lists the TV key applications, Home, Guide and ChannelList, that CheckTVKeyAppSupport and
 * LaunchTVKeyApplication take.
 */
using Tizen.Applications;
using Tizen.TV;
using Tizen.TV.Broadcast.Hybridcast;
using Tizen.TV.Broadcast.TVService;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Core.Manager
{
    public sealed partial class TVKeyManager
    {
        public enum TVKeyApp
        {
            Home = 0,
            Guide,
            ChannelList
        }
    }
}
