/*
 * Subscribes to four TV service signals when constructed and turns each one into an application
 * event posted to the UI thread. Aspect changes become a picture size event, and the ATSC3
 * insecure flag becomes its own event. Service list and tunerless program updates both become a
 * service list event.
 */
using Tizen.TV.Broadcast.TVService;
using Tizen.TV.Broadcast.TVService.API.Interface;
using Tizen.TV.Broadcast.TVService.Types;

namespace Tizen.TV.App.ChannelList.Common
{
    public class TVSMonitor
    {
        private ISignalSubscriber tvsSignalSubscriber;

        public TVSMonitor()
        {
            Logger.Debug("");
            // Subscribing happens in the constructor, so creating a TVSMonitor is all it takes to
            // start receiving these signals.
            tvsSignalSubscriber = TVServiceAPI.Instance().CreateSignalSubscriber(new SignalCallbackObject(OnTvsSignalCallback));
            tvsSignalSubscriber.Subscribe(SignalType.IsAtsc3InsecureFlag, this);
            tvsSignalSubscriber.Subscribe(SignalType.Aspect, this);
            tvsSignalSubscriber.Subscribe(SignalType.TunerlessProgramUpdated, this);
            tvsSignalSubscriber.Subscribe(SignalType.ServiceListUpdated, this);
        }

        /// <summary>
        /// Returns 0 for the four subscribed signal types and -1 for any other. The events are
        /// posted with ToUIThreadPost, so EventManager is only called on the UI thread.
        /// </summary>
        private int OnTvsSignalCallback(SignalType type, Profile profile, ushort screenid, SignalData signaldata, object userdata)
        {
            Logger.Debug($"type={type}");
            switch (type)
            {
                case SignalType.IsAtsc3InsecureFlag:
                    TVSUtil.GetApplication().ToUIThreadPost(() =>
                    {
                        EventManager.Instance.SendEvent(Event.ATSC3InsecureFlagChanged, null);
                    });
                    return 0;
                case SignalType.Aspect:
                    TVSUtil.GetApplication().ToUIThreadPost(() =>
                    {
                        EventManager.Instance.SendEvent(Event.SignalPictureSizeChange, null);
                    });
                    return 0;
                // Both signals fall through to one event, so listeners cannot tell a service list
                // update from a tunerless program update.
                case SignalType.ServiceListUpdated:
                case SignalType.TunerlessProgramUpdated:
                    TVSUtil.GetApplication().ToUIThreadPost(() =>
                    {
                        EventManager.Instance.SendEvent(Event.SignalServiceListChanged, null);
                    });
                    return 0;
            }
            Logger.Debug("Not supported signal");
            return -1;
        }
    }
}
