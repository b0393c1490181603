/*
 * Looks up channel logos and service ids through the Hybridcast APIs. GetChannelLogo sends virtual
 * channels to the TVPlus logo lookup. Broadcast channels go through a service finder lookup, then
 * a thumbnail download into temporary storage. ChannelSourceIdToServiceId maps a program source id
 * to a service id with the same service finder. Failures give null for logos and ulong.MaxValue
 * when the service finder cannot be obtained.
 */
using System;
using System.Text.Json;
using Tizen.TV.Broadcast.Hybridcast;
using Tizen.TV.Broadcast.Hybridcast.Live;
using Tizen.TV.Broadcast.Hybridcast.Thumbnail;
using Tizen.TV.Broadcast.Hybridcast.TVPlus;
using Tizen.TV.Broadcast.Hybridcast.Types;

namespace Tizen.TV.App.ChannelList.Common
{
    /// <summary>
    /// TVS2025 extends TVS2024 with Hybridcast based channel logo and service id lookup
    /// </summary>
    public class TVS2025 : TVS2024
    {
        /// <inheritdoc/>
        public override string GetChannelLogo(ulong serviceId, bool isVirtual)
        {
            Logger.Debug($"serviceId={serviceId}, isVirtual={isVirtual}");
            // The flag alone picks the path, so a broadcast service id passed with isVirtual true
            // goes to the TVPlus lookup.
            return isVirtual ? GetVirtualChannelLogo(serviceId) : GetBroadcastLogo(serviceId);
        }

        private string GetVirtualChannelLogo(ulong serviceId)
        {
            Logger.Debug($"serviceId={serviceId}");
            var tvplus = HybridcastAPIFactory.GetTVPlusAPI();
            // The logo is requested at the 128 size. The returned path is passed back as is, and
            // the boolean result only goes to the log.
            bool ret = tvplus.GetChannelLogo(serviceId, ChannelLogoSize.Size128, out string path);
            Logger.Debug($"path={path}, ret={ret}");
            return path;
        }

        private string GetBroadcastLogo(ulong serviceID)
        {
            Logger.Debug($"serviceId={serviceID}");
            var live = HybridcastAPIFactory.GetLiveAPI();
            var activity = LiveContentActivity.Broadcast;
            var serviceFinder = HybridcastAPIFactory.GetServiceFinderAPI();
            if (serviceFinder == null)
            {
                Logger.Error("Fail to GetServiceFinderAPI");
                return null;
            }
            var thumbnail = HybridcastAPIFactory.GetThumbnailAPI();
            if (thumbnail == null)
            {
                Logger.Error("Fail to GetThumbnailAPI");
                return null;
            }
            // If the lookup leaves channelInfo null or without an icon URL, the check below
            // returns null before any download.
            serviceFinder.GetLiveChannelByServiceID(activity, serviceID, out LiveChannelAttribute channelInfo);
            if (channelInfo?.IconUrl == null)
            {
                Logger.Error("Current Channel have no logo!!");
                return null;
            }
            // The icon URL holds a "%02d" placeholder that is filled with UrlIndex. For example,
            // "logo_%02d.png" with UrlIndex "03" becomes "logo_03.png".
            string url = channelInfo?.IconUrl.Replace("%02d", channelInfo?.UrlIndex);
            Logger.Debug("iconUrl=" + url);
            int id;
            string path = "";
            // Starts as a value that is not Success, so when no download is requested the method
            // falls through to the null return.
            var ret = (DownloadStatus)(-1);
            if (thumbnail != null)
            {
                // The file is written to temporary storage, and path receives the local file
                // location that the caller gets back.
                ret = thumbnail.RequestDownloadItem(url, DownloadLocation.Temporary, out id, out path);
            }
            if (ret == DownloadStatus.Success)
            {
                Logger.Debug("Logo Path: " + path);
                return path;
            }
            else
            {
                Logger.Error("Down load not success!!");
                return null;
            }
        }

        /// <inheritdoc/>
        public override ulong ChannelSourceIdToServiceId(string channelSourceId)
        {
            Logger.Debug("channelSourceId=" + channelSourceId);
            var serviceFinder = HybridcastAPIFactory.GetServiceFinderAPI();
            if (serviceFinder == null)
            {
                Logger.Error("Fail to GetServiceFinderAPI");
                return ulong.MaxValue;
            }
            // The out value is returned without checking the lookup, so whatever the service
            // finder leaves in serviceID reaches the caller.
            serviceFinder.GetServiceIDByProgramSourceID(LiveContentActivity.Broadcast, channelSourceId, out ulong serviceID);
            Logger.Debug($"serviceID={serviceID}");
            return serviceID;
        }
    }
}
