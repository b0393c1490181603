// Stand-in for the TV's hybrid broadcast library (Tizen.TV.Broadcast.Hybridcast.HybridcastEvent): the events its
// callers subscribe to; no file gives their numbers (declared in the order the callers name them).
namespace Tizen.TV.Broadcast.Hybridcast
{
    public enum HybridcastEvent
    {
        APP_CONTENTSERVICE_COLLECTION_CHANGED,
        CHANNEL_LIST_CHANGED,
        ControllerVcstChanged,
        HYBRIDCAST_EVENT_SLIVE_CACHE_UPDATED,
        ITVSINFO_CHANGED,
        NetworkStatusChanged,
        ON_CHECK_INFO_TO_STORE_IN_DB_STOP,
        PlaybackStatusChange,
        SLiveChannelAvailableChanged,
        SLiveChannelInfoChanged,
    }
}
