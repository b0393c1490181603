// Stand-in for the TV's hybrid broadcast library (Tizen.TV.Broadcast.Hybridcast.HybridcastAPIFactory): the live, service finder and
// thumbnail APIs; no broadband live channel, programme or operator config exists here, and no logo is downloaded.
using System.Collections.Generic;
using Tizen.TV.Broadcast.Hybridcast.Live;
using Tizen.TV.Broadcast.Hybridcast.Thumbnail;
using Tizen.TV.Broadcast.Hybridcast.Thumbnail.Data;
using Tizen.TV.Broadcast.Hybridcast.Types;

namespace Tizen.TV.Broadcast.Hybridcast
{
    public static partial class HybridcastAPIFactory
    {
        private static readonly LiveAPI live = new LiveAPI();
        private static readonly ThumbnailAPI thumbnail = new ThumbnailAPI();

        public static ILive GetLiveAPI() => live;

        public static IServiceFinder GetServiceFinderAPI() => live;

        public static IThumbnail GetThumbnailAPI() => thumbnail;

        private class LiveAPI : ILive, IServiceFinder
        {
            public bool GetFeaturedChannels(LiveContentActivity activity, out List<LiveChannelAttribute> channels)
            {
                channels = new List<LiveChannelAttribute>();
                return true;
            }

            public bool GetTunableChannelList(LiveContentActivity activity, out List<LiveChannelAttribute> channels)
            {
                channels = new List<LiveChannelAttribute>();
                return true;
            }

            public bool GetLiveProgramByProgramSourceID(LiveContentActivity activity, string programSourceID, ulong utcTime, out LiveProgramAttribute program)
            {
                program = null;
                return false;
            }

            public bool GetLiveContentConfig(LiveContentActivity activity, out LiveMSOConfigAttribute config)
            {
                config = null;
                return false;
            }

            public bool GetServiceIDByLiveChannel(LiveContentActivity activity, LiveChannelAttribute channel, out ulong serviceID)
            {
                serviceID = 0;
                return false;
            }
        }

        private class ThumbnailAPI : IThumbnail
        {
            public DownloadStatus RequestDownloadItem(string url, DownloadLocation location, out int downloadID, out string path)
            {
                downloadID = -1;
                path = null;
                return DownloadStatus.None;
            }

            public DownloadStatus GetDownloadedItem(int downloadID, out string path)
            {
                path = null;
                return DownloadStatus.None;
            }
        }
    }
}
