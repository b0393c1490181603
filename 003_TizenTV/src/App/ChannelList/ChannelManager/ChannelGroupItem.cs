using System.Collections.Generic;
using Tizen.TV.App.ChannelList.Common;

namespace Tizen.TV.App.ChannelList.ChannelManager
{
    /// <summary>
    /// A row of the change-number list that stands for the channels moved together: it shows the first of them
    /// (number, name, service) and hands them all over when the change is committed.
    /// </summary>
    internal class ChannelGroupItem : ChannelItemData
    {
        private List<ChannelItemData> groupItems = new List<ChannelItemData>();

        public ChannelGroupItem()
        {
        }

        public void SetGroupItems(List<ChannelItemData> items)
        {
            groupItems = items ?? new List<ChannelItemData>();
        }

        public List<ChannelItemData> GetGroupItems()
        {
            return groupItems;
        }

        private ChannelItemData First => groupItems.Count > 0 ? groupItems[0] : null;

        public override ulong ServiceId => First?.ServiceId ?? 0;

        public override string ChannelName => First?.ChannelName ?? "";

        public override string? ChannelNumber => First?.ChannelNumber ?? "";

        public override ushort Major
        {
            get => First?.Major ?? 0;
            set { }
        }
    }

    /// <summary>
    /// A row of the change-number list for a channel number that no channel holds: it shows only its number.
    /// </summary>
    internal class ChannelPlaceHolderItem : ChannelItemData
    {
        private readonly ushort major;

        public ChannelPlaceHolderItem(int major)
        {
            this.major = (ushort)major;
        }

        public override ulong ServiceId => 0;

        public override string ChannelName => "";

        public override string? ChannelNumber => major.ToString();

        public override ushort Major
        {
            get => major;
            set { }
        }

        public override bool IsRealChannel => false;
    }
}
