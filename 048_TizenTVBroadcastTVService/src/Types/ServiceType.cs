namespace Tizen.TV.Broadcast.TVService.Types
{
    /// <summary>
    /// The delivery type of a service (the channel table's service type column). No file gives the service's numbers:
    /// they count up from 0 in the order their users first name them.
    /// </summary>
    public enum ServiceType
    {
        DVBT,
        ATSC,
        DVBS,
        DVBS2,
        DVBC,
        OTA,
    }
}
