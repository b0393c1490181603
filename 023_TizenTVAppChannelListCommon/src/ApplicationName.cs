/*
 * Holds application identifiers as compile-time constants, so callers can name the channel list,
 * channel manager, search, EPG, menu and viewer apps.
 */
namespace Tizen.TV.App.ChannelList.Common
{
    public static class ApplicationName
    {
        public const string ChannelList = "com.quavilor.tv.channel-list";
        public const string ChannelManager = "com.quavilor.tv.channel-manager";
        public const string ChannelSearch = "org.tizen.channel-search";
        public const string EPG = "org.tizen.epg";
        public const string Menu = "org.tizen.menu";
        public const string TVViewer = "org.tizen.tv-viewer";
    }
}
