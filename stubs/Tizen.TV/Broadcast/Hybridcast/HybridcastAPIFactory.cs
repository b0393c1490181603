// Stand-in for the TV's hybrid broadcast library (Tizen.TV.Broadcast.Hybridcast.HybridcastAPIFactory): the event
// subscriber keeps its handler and subscriptions (no hybrid broadcast here raises an event); TV Plus keeps its on/off.
using System.Collections.Generic;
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
