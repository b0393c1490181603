namespace Tizen.TV.Broadcast.TVService.Types
{
    /// <summary>
    /// The sub ids of the broadcast service's navigations (019 opens the EPG's virtual channels with one). No file gives
    /// their numbers: declared in the order the callers name them.
    /// </summary>
    public enum ServiceId
    {
        VIRTUAL_CHANNEL_EPG,
    }
}
