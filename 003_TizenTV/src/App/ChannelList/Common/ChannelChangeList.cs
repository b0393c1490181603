/*
 * Gathers the service data of changed channels and tracks the lowest major number among them.
 * Append can first copy an item's current major into its origin major, then adds the item's
 * service data. Clear empties the list.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.Broadcast.TVService.Types;

namespace Tizen.TV.App.ChannelList.Common
{
    internal class ChannelChangeList
    {
        public enum UpdateMajor
        {
            No = 0,
            Yes = 1
        }

        private List<ServiceData> changedServiceData = new List<ServiceData>();

        private ushort startMajor;
        public ushort StartMajor => startMajor;
        public List<ServiceData> ChangedServiceData => changedServiceData;
        public int Count => changedServiceData.Count;

        internal void Append(ChannelItemData item, UpdateMajor updateMajor = UpdateMajor.Yes)
        {
            // With the default UpdateMajor.Yes, an item whose origin major differs from its major
            // gets its origin updated. UpdateMajor.No leaves the item untouched.
            if (updateMajor == UpdateMajor.Yes && item.OriginMajor != item.Major)
            {
                item.UpdateOriginMajor();
            }

            // StartMajor keeps the lowest major seen since the list was last empty.
            this.startMajor = this.Count == 0 ? item.Major : Math.Min(item.Major, this.startMajor);
            this.ChangedServiceData.Add(item.ServiceData);
        }

        /// <summary>
        /// Clear leaves startMajor as it was, but the next Append resets it because Count is zero.
        /// For example, majors 12, 5 and 9 give 5, and after Clear, appending 20 gives 20.
        /// </summary>
        public void Clear()
        {
            changedServiceData.Clear();
        }
    }
}
