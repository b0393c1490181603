/*
 * Keeps one shared ChannelItemData per service id in a process-wide concurrent dictionary. It
 * fills misses from the broadcast service through ChannelUtils.GetServicesData and marks the
 * currently tuned channel as selected. The list lookup serves hits from the dictionary, fetches
 * all misses in one query, and rebuilds the result in request order from the dictionary. It then
 * clears every cached selection flag and sets the flag only on the entry that matches
 * TVSUtil.GetCurrentServiceId. The single-id lookup wraps the list lookup, and Invalidate drops
 * all entries or just the given ids so the next lookup fetches them again.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Tizen.TV.Broadcast.TVService.Types;

namespace Tizen.TV.App.ChannelList.Common {
    public class ChannelCache {
        /// <summary>
        /// The dictionary has concurrency level 2 and initial capacity 500. Entries stay until
        /// Invalidate removes them and are handed out by reference, so every caller holding one
        /// sees later IsSelected changes.
        /// </summary>
        private static ConcurrentDictionary<ulong, ChannelItemData>
            channelItemCache = new ConcurrentDictionary<ulong, ChannelItemData>(2, 500);

        public class NoChannelFound : Exception {
            public NoChannelFound()
            {
            }

            public NoChannelFound(string message) : base(message)
            {
            }
        }

        /// <summary>
        /// Throws NoChannelFound instead of returning null when the id is neither cached nor found
        /// by the broadcast query.
        /// </summary>
        public static ChannelItemData GetChannelItemData(ulong serviceId) {
            Logger.Debug($"serviceId={serviceId}");
            List<ulong> list = new List<ulong>();
            list.Add(serviceId);
            List<ChannelItemData> itemData = GetChannelItemData(list);
            Logger.Debug($"count = {itemData.Count}");
            if (itemData.Count > 0) {
                return itemData[0];
            }
            Logger.Error("No channels found");
            throw new NoChannelFound($"No channel found for serviceId={serviceId}");
        }

        public static List<ChannelItemData> GetChannelItemData(List<ulong> services) {
            Logger.Performance("[BEGIN] GetChannelItemData");
            Logger.Debug($"services={services}");
            List<ulong> servicesNotInCache = new List<ulong>();
            List<ChannelItemData> result = new List<ChannelItemData>();

            // Get **from cache** those ChannelItemDatas that we do have
            ChannelItemData cid = null;
            foreach (ulong sid in services) {
                if (channelItemCache.TryGetValue(sid, out cid)) {
                    cid.IsSelected = false;
                    result.Add(cid);
                } else {
                    servicesNotInCache.Add(sid);
                }
            }

            // Ids the broadcast query does not return are absent from the result, so result.Count
            // can be smaller than services.Count. For example, requesting ids 1, 2 and 3 when 2 is
            // unknown yields entries for 1 and 3, in that order.
            if (servicesNotInCache.Count != 0) {
                Logger.Debug($"Not all items are in cache. Missing {servicesNotInCache.Count} items");
                List<ServiceData> serviceDataFromBroadcast = ChannelUtils.GetServicesData(servicesNotInCache);

                Logger.Debug($"new ServiceData start for {serviceDataFromBroadcast.Count}");
                foreach (ServiceData serviceData in serviceDataFromBroadcast) {
                    var icd = new ChannelItemData(serviceData);
                    // Indexer assignment overwrites any entry already stored under the id the new
                    // item reports, including one added by a concurrent call.
                    channelItemCache[icd.ServiceId] = icd;
                }
                Logger.Debug($"new ServiceData end");

                // Now we can finally form our result again from the cache
                result.Clear();
                // Walking services again keeps the caller's order; appending the fetched entries
                // after the hits would have put every miss last.
                foreach (ulong sid in services) {
                    if (channelItemCache.TryGetValue(sid, out cid)) {
                        result.Add(cid);
                    }
                }
            }

            // Entries are shared, so a previously selected one outside this result is cleared too.
            foreach (ChannelItemData cached in channelItemCache.Values) {
                cached.IsSelected = false;
            }

            // Finally, now it's the time to mark currently selected channel in our result
            var cidSearch = new ChannelItemDataSearch(TVSUtil.GetCurrentServiceId());
            // At most one cached entry ends up selected, and only if the current service is in
            // this result. ChannelDataMonitor depends on this when it stops at the first selected
            // item.
            ChannelItemData current = result.Find(cidSearch.ByServiceId);

            Logger.Debug($"current={current}");
            if (current == null) {
                Logger.Debug("No current channel in here.");
            }
            else {
                Logger.Debug("Selecting " + current.ChannelNumber);
                current.IsSelected = true;
            }

            Logger.Debug($"service.Count={services.Count}, result.Count={result.Count}");
            Logger.Performance("[END] GetChannelItemData");
            return result;
        }

        public static void Invalidate() {
            Logger.Debug("INVALIDATING CACHE");
            channelItemCache.Clear();
        }

        /// <summary>
        /// Ids that are not cached are skipped, so duplicate or unknown ids have no effect.
        /// </summary>
        public static void Invalidate(List<ulong> services) {
            Logger.Performance("[BEGIN]");
            Logger.Debug($"services to clear ={services}");
            ChannelItemData cid;
            foreach (ulong service in services) {
                if (channelItemCache.TryRemove(service, out cid)) {
                    Logger.Debug($"removed id: {service}");
                }
            }
            Logger.Performance("[END]");
        }
    }
}
