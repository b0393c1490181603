/*
 * Broadcast standards numbered from 0, with INVALID set to -1.
 */
namespace Tizen.TV.App.ChannelList.Common
{
    public enum BroadcastTVStandard
{
    INVALID = -1,
    ATSC,
    ISDB,
    DVB
}
}
