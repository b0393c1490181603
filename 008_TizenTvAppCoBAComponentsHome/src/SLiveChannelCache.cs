/*
 * Plain data holders for live channel details. A cache ties one source type, Undefined until it is
 * set, to a string-keyed map of entries, each holding a name, major and minor numbers, a service
 * ID, an icon URL and a program source ID.
 */
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.Core.Manager;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    public class SLiveChannelInfo
    {
        public string ChannelName { get; set; } = null;
        public int Major { get; set; } = 0;
        public int Minor { get; set; } = 0;
        public string ServiceID { get; set; } = null;
        public string IconUrl { get; set; } = null;
        public string ProgramSourceID { get; set; } = null;
    }

    public class SLiveChannelCache
    {
        public SourceType MSOSource { get; set; } = SourceType.Undefined;
        public Dictionary<string, SLiveChannelInfo> Entry { get; set; } = new Dictionary<string, SLiveChannelInfo>();
    }
}
