// Stand-in for the TV's hybrid broadcast library (Tizen.TV.Broadcast.Hybridcast.HybridcastAPIFactory): the event
// subscriber keeps its handler and subscriptions (no hybrid broadcast here raises an event); TV Plus keeps its on/off;
// no internet live channel is received here (no channels, no programmes, no services); thumbnails are downloaded to files.
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using Tizen.TV.Broadcast.Hybridcast.Live;
using Tizen.TV.Broadcast.Hybridcast.Thumbnail;
using Tizen.TV.Broadcast.Hybridcast.TVPlus;
using Tizen.TV.Broadcast.Hybridcast.Types;

namespace Tizen.TV.Broadcast.Hybridcast
{
    public static class HybridcastAPIFactory
    {
        private static readonly Subscriber subscriber = new Subscriber();
        private static readonly TVPlusAPI tvPlus = new TVPlusAPI();

        public static IEventSubscriber GetEventSubscriber() => subscriber;

        public static ITVPlus GetTVPlusAPI() => tvPlus;

        private static readonly LiveAPI live = new LiveAPI();
        private static readonly ThumbnailAPI thumbnail = new ThumbnailAPI();

        public static ILive GetLiveAPI() => live;

        public static IServiceFinder GetServiceFinderAPI() => live;

        public static IThumbnail GetThumbnailAPI() => thumbnail;

        /// <summary>No internet live channel is received here: the lists are empty and no lookup finds anything.</summary>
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

            public bool GetLiveProgramByProgramSourceID(LiveContentActivity activity, string programSourceID, ulong time, out LiveProgramAttribute program)
            {
                program = null;
                return false;
            }

            public bool GetServiceIDByLiveChannel(LiveContentActivity activity, LiveChannelAttribute channel, out ulong serviceID)
            {
                serviceID = 0;
                return false;
            }

            public bool GetServiceIDByProgramSourceID(LiveContentActivity activity, string programSourceID, out ulong serviceID)
            {
                serviceID = 0;
                return false;
            }

            public bool GetLiveChannelByServiceID(LiveContentActivity activity, ulong serviceID, out LiveChannelAttribute channel)
            {
                channel = null;
                return false;
            }
        }

        /// <summary>
        /// Downloads a picture (an http(s) address, or a local file) into a folder per location under the temp folder
        /// (tv-hybridcast/Preload, tv-hybridcast/Temporary); each download has an id of its own.
        /// </summary>
        private class ThumbnailAPI : IThumbnail
        {
            private static readonly HttpClient http = new HttpClient();
            private readonly Dictionary<int, string> downloads = new Dictionary<int, string>();
            private int lastID;

            public DownloadStatus RequestDownloadItem(string url, DownloadLocation location, out int downloadID, out string path)
            {
                lock (downloads) downloadID = ++lastID;
                path = "";
                try
                {
                    string dir = Path.Combine(Path.GetTempPath(), "tv-hybridcast", location.ToString());
                    Directory.CreateDirectory(dir);
                    var uri = new global::System.Uri(url, global::System.UriKind.RelativeOrAbsolute);
                    string source = uri.IsAbsoluteUri ? uri.LocalPath : url;
                    string file = Path.Combine(dir, downloadID + "_" + Path.GetFileName(source));
                    if (uri.IsAbsoluteUri && (uri.Scheme == "http" || uri.Scheme == "https"))
                    {
                        File.WriteAllBytes(file, http.GetByteArrayAsync(uri).GetAwaiter().GetResult());
                    }
                    else
                    {
                        File.Copy(source, file, true);
                    }
                    path = file;
                    lock (downloads) downloads[downloadID] = file;
                    return DownloadStatus.Success;
                }
                catch (global::System.Exception e)
                {
                    Tizen.Log.Error("Hybridcast", $"thumbnail {url}: {e.Message}");
                    return DownloadStatus.Failed;
                }
            }

            public DownloadStatus GetDownloadedItem(int downloadID, out string path)
            {
                lock (downloads)
                {
                    if (downloads.TryGetValue(downloadID, out path) && File.Exists(path)) return DownloadStatus.Success;
                }
                path = "";
                return DownloadStatus.Failed;
            }
        }

        private class Subscriber : IEventSubscriber
        {
            private EventHandleFunc handler;
            private readonly HashSet<HybridcastEvent> events = new HashSet<HybridcastEvent>();

            public void SetEventHandler(EventHandleFunc handler) => this.handler = handler;

            public void SubscribeEvent(HybridcastEvent eventName)
            {
                lock (events) events.Add(eventName);
            }

            public void UnsubscribeEvent(HybridcastEvent eventName)
            {
                lock (events) events.Remove(eventName);
            }
        }

        private class TVPlusAPI : ITVPlus
        {
            private bool on;

            public bool SetTVPlusOnOff(bool on)
            {
                this.on = on;
                return true;
            }

            public bool IsTVPlusLaunched() => on;

            public bool GetGenreId(ulong bouquetId, out string genreId)
            {
                genreId = null;
                return false;
            }

            private bool myTvPlus;
            private string deepLink;

            /// <summary>Whether the TV Plus content is locked by its rating: no rated content plays here (false).</summary>
            public bool CheckTVPlusRatingLock() => false;

            public bool SetMyTvplus(bool on)
            {
                myTvPlus = on;
                return true;
            }

            /// <summary>Keeps the deep link TV Plus opens at its next launch.</summary>
            public bool SetDeepLink(string deepLink)
            {
                this.deepLink = deepLink;
                return true;
            }

            /// <summary>Launches TV Plus on its home screen: it counts as launched.</summary>
            public bool LaunchTVPlusHomeScreen()
            {
                on = true;
                return true;
            }

            /// <summary>A channel's logo file: no TV Plus channel has one here (false, no path).</summary>
            public bool GetChannelLogo(ulong serviceId, ChannelLogoSize size, out string path)
            {
                path = null;
                return false;
            }
        }
    }
}
