// Stand-in for the TV's hybrid broadcast library (Tizen.TV.Broadcast.Hybridcast.HybridcastAPIFactory): the event
// subscriber keeps its handler and subscriptions (no hybrid broadcast here raises an event); TV Plus keeps its on/off.
using System.Collections.Generic;
using Tizen.TV.Broadcast.Hybridcast.TVPlus;

namespace Tizen.TV.Broadcast.Hybridcast
{
    public static partial class HybridcastAPIFactory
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

            public bool SetMyTvplus(bool on) => true;

            public bool SetDeepLink(string deeplink) => true;

            public bool LaunchTVPlusHomeScreen() => true;

            public bool CheckTVPlusRatingLock() => false;
        }
    }
}
