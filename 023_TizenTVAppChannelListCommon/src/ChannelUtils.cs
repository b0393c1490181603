/*
 * Provides static helpers for querying the broadcast service and for deciding how a channel tile
 * is shown. Service records are read through one shared navigation object. Each query starts from
 * the same field list, adds a service-id filter and the navigation criteria for all channels, and
 * passes the current category list type. Other helpers resolve localized service names, switch
 * picture-in-picture off through a vconf key, and colour low channel numbers differently under the
 * ASTRA192 service mode. They also combine lock, insecure and ATSC 3.0 watch status into a
 * LockVariant, and Dispose releases both shared service objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tizen.TV.Broadcast.TVService;
using Tizen.TV.Broadcast.TVService.Types;
using Tizen.TV.Broadcast.TVService.API.Interface;
using Tizen.TV.FLUX.Component;
using Tizen.TV.FLUX;
using Tizen.TV.System;
using Tizen.TV.UIFW.UIConfig.ColorManager;

namespace Tizen.TV.App.ChannelList.Common {
    public class ChannelUtils {
        /// <summary>
        /// Created once for the main profile when the class is first used; every caller shares
        /// them, and only Dispose releases them.
        /// </summary>
        private static IServiceDataUtility serviceDataUtility
            = TVServiceAPI.Instance().CreateServiceDataUtility(Profile.Main, 0);
        private static IServiceNavigation serviceNavigation 
            = TVServiceAPI.Instance().CreateServiceNavigation(Profile.Main);

        public const int PREDEFINED_RCN_MIN = 1;
        public const int PREDEFINED_RCN_MAX = 99;

        public static void Dispose()
        {
            Logger.Debug("");
            // Both fields are set to null, so any later query through them dereferences null;
            // Dispose must come after the last lookup.
            serviceDataUtility.Dispose();
            serviceDataUtility = null;
            serviceNavigation.Dispose();
            serviceNavigation = null;
        }


        static CriteriaHelper CriteriaFetch()
        {
            // A fresh helper is built each time because the lookups below add filters to the
            // helper they are given.
            CriteriaHelper criteria = new CriteriaHelper();
            criteria.Fetch(CriteriaItemEnum.ServiceId);
            criteria.Fetch(CriteriaItemEnum.ServiceType);
            criteria.Fetch(CriteriaItemEnum.ServiceNumber);
            criteria.Fetch(CriteriaItemEnum.ServiceRNum);
            criteria.Fetch(CriteriaItemEnum.ProviderRNum);
            criteria.Fetch(CriteriaItemEnum.ServiceFrequencyNumber);
            criteria.Fetch(CriteriaItemEnum.ServiceName);
            criteria.Fetch(CriteriaItemEnum.Major);
            criteria.Fetch(CriteriaItemEnum.Minor);
            criteria.Fetch(CriteriaItemEnum.LCN);
            criteria.Fetch(CriteriaItemEnum.Lock);
            criteria.Fetch(CriteriaItemEnum.ChannelUnstable);
            criteria.Fetch(CriteriaItemEnum.HiddenChannel);
            criteria.Fetch(CriteriaItemEnum.Favorite);
            criteria.Fetch(CriteriaItemEnum.ExternalInputType);
            criteria.Fetch(CriteriaItemEnum.ExternalInputNumber);
            return criteria;
        }

        internal static ServiceData GetServiceData(ulong serviceId) {

            CriteriaHelper criteria = CriteriaFetch();
            return GetServiceData(serviceId, criteria);
        }

        internal static ServiceData GetServiceData(ulong serviceId, CriteriaHelper criteria) {
            
            // Adds the id filter and the navigation criteria to the caller's helper, and the ref
            // call may replace it. A helper therefore should not be reused for a second id.
            criteria.Where(CriteriaItemEnum.ServiceId, serviceId);
            NavigationModeHelper.GetNavigationCriteria(NavigationMode.All, ref criteria);

            List<ServiceData> serviceDataCollection = new List<ServiceData>();
            Logger.Debug($"get...");
            serviceNavigation.GetServiceList(criteria, serviceDataCollection, new TvMode(), CategoryCache.ListType);
            Logger.Debug($"found {serviceDataCollection.Count} services");

            // Only the first match is returned, and null comes back when the id is unknown in the
            // current list type, so callers must check.
            if (serviceDataCollection.Count > 0) {
                return serviceDataCollection[0];
            }

            return null;
        }

        // When extra criterias are needed for view (additionally to criters item)
        internal static ServiceData GetAdditionalServiceData(ulong serviceId)
        {
            // Performs the same single-id lookup as GetServiceData(ulong), with the external-input
            // type and number requested explicitly.
            CriteriaHelper criteria = CriteriaFetch();
            criteria.Fetch(CriteriaItemEnum.ExternalInputType);
            criteria.Fetch(CriteriaItemEnum.ExternalInputNumber);
            return GetServiceData(serviceId, criteria);
        }

        // Note: Only used by cache to store services
        internal static List<ServiceData> GetServicesData(List<ulong> services) {
            // All ids go into one WhereIn query. The returned list follows the service's order and
            // count, and unknown ids are missing rather than null.
            CriteriaHelper criteria = CriteriaFetch();
            criteria.WhereIn(CriteriaItemEnum.ServiceId, services);
            NavigationModeHelper.GetNavigationCriteria(NavigationMode.All, ref criteria);

            List<ServiceData> serviceDataCollection 
                = new List<ServiceData>(services.Count);
            Logger.Debug("get...");
            serviceNavigation.GetServiceList(criteria, serviceDataCollection, new TvMode(), CategoryCache.ListType);
            Logger.Debug($"found {serviceDataCollection.Count} services");
            return serviceDataCollection;
        }

        internal static string GetMultilanguageServiceName(ServiceData serviceData) {
            Logger.Debug("CreateServiceDataUtility");

            // Starts empty so a failed call still returns a string; on failure, whatever the
            // utility left in the buffer is returned after trimming.
            string serviceName = "";
            Logger.Debug("GetMultilanguageServiceName start");
            if (!serviceDataUtility.GetMultilanguageServiceName(serviceData, ref serviceName,
                                                                    TVSUtil.GetPreferredLanguage())) {
                Logger.Error("Fail to get MultilanguageServiceName");
            }

            // Drops trailing NUL padding from the native buffer, so "News\0\0" becomes "News";
            // NULs inside the name are kept.
            serviceName = serviceName.TrimEnd('\0');
            Logger.Debug($"GetMultilanguageServiceName end");

            return serviceName;
        }


        /// <summary>
        /// The range 1 to 99 is inclusive: 0 and 100 are invalid, while 1 and 99 are valid.
        /// </summary>
        public static bool IsValidAstraChannel(int major)
        {
            if (major < PREDEFINED_RCN_MIN || major > PREDEFINED_RCN_MAX)
            {
                return false;
            }
            return true;
        }

        static readonly string PIPVconfKey = "db/menu/picture/pip/onoff";

        static class PIPSettings {
            public static readonly int Disable = 0;
            public static readonly int Enable = 1;
        }

        /// <summary>
        /// Writes Disable only when the key currently reads Enable, and any other stored value is
        /// left as is. A nonzero Vconf return counts as an error, and a failed read skips the
        /// write.
        /// </summary>
        public static void DisablePIP() {
            int pipState = 0;
            if (Vconf.GetInt(PIPVconfKey, out pipState) != 0) {
                Logger.Error("vconf get error");
            }
            else if (pipState == PIPSettings.Enable) {
                if (Vconf.SetInt(PIPVconfKey, PIPSettings.Disable) != 0) {
                    Logger.Error("vconf set error");
                }
            }
        }

        public static bool IsAstra192Operator()
        {
            // True only when the antenna is DVB-S and the service mode is ASTRA192; every other
            // combination gives false.
            TvMode mode = TVSUtil.GetAntenna();
            Logger.Debug($"tvmode=[{mode.antennaMode}, {mode.serviceMode}]");
            return (mode.antennaMode == AntennaMode.ANTENNA_MODE_DVBS
                    && mode.serviceMode == ServiceMode.SERVICE_MODE_ASTRA192);
        }

        /// <summary>
        /// Pairs the operator check with a five-second span, and IsVisualySeparated tests it
        /// directly as a bool.
        /// </summary>
        private static TimeLimitedValue<bool> isAstra192Operator
            = new TimeLimitedValue<bool>(IsAstra192Operator, TimeSpan.FromSeconds(5));

        /// <summary>
        /// True only under the ASTRA192 operator and for majors below 100: 5 and 99 are separated,
        /// but 100 is not. Every major gives false for other operators, and negative majors also
        /// pass the below-100 test.
        /// </summary>
        public static bool IsVisualySeparated(int major) {
            Logger.Debug($"major={major}");
            if (!isAstra192Operator) {
                Logger.Debug($"false");
                return false;
            }
            return major < 100;
        }

        public static void ConfigureColorPreset(TextTileBase tile,
                                                ChannelItemData itemData)
        {
            bool isVisualySeparated = ChannelUtils.IsVisualySeparated(itemData.Major);
            bool isDisabled = itemData.IsDisabled;
            // Separated channels get the point preset and all others the info preset, and the same
            // preset is applied to both text elements.
            string colorPreset = isVisualySeparated ? "CP_Point1100" : "CP_Info1100";
            Logger.Debug("colorPreset = " + colorPreset);

            tile.Disabled = isDisabled;
            // Elements that are missing or are not a TextBox are skipped, so a tile without a
            // subtitle is still configured.
            TextBox mainText = tile.GetElement("MainText") as TextBox;
            if (mainText != null) {
                mainText.ThemeColor["TextColor"].ColorPreset = colorPreset;
            }
            TextBox channelTitle = tile.GetElement("SubText1") as TextBox;
            if (channelTitle != null) {
                channelTitle.ThemeColor["TextColor"].ColorPreset = colorPreset;
            }
        }

        //Add NEW ServiceWatchStatus, ATSC3 Only
        //MISRA C# SUPPRESS ONCE 032020 BEGIN
        public static bool GetATSC3ServiceCertWatchStatus()
        {
            // Opens and disposes a new AV control on every call. The return code is only logged,
            // and isLocked stays false if the call does not set it.
            Logger.Debug("");
            bool isLocked = false;
            using (var avControl = TVServiceAPI.Instance().CreateAVControl(Profile.Main))
            {
                //receiverId use 0x01, 0x00 can not be used.
                int ret = avControl.GetATSC3ServiceCertWatchStatus(ref isLocked);
                Logger.Debug($"ret={ret}, isLocked={isLocked}");
            }
            return isLocked;
        }
        //MISRA C# SUPPRESS ONCE 032020 END

        public static LockVariant GetLockVariant(ChannelItemData channelItemData) {
            // Checks in priority order. The result is Locked when lock is supported for the
            // current category, the item is locked and the child lock is not temporarily unlocked.
            // Otherwise it is Insecure when insecure channels are supported, the item is insecure
            // and the ATSC 3.0 watch status is true. Otherwise, and for a null item, it is
            // Unlocked; for example, a locked item under a temporary unlock that is also insecure
            // with status true yields Insecure.
            Logger.Debug("");
            if (channelItemData != null) {
                bool isLocked = (TVSUtil.IsSupport(Feature.Lock, CategoryCache.CurrentCategory)) 
                                    ? channelItemData.IsLocked
                                    : false;
                bool isTempUnlockedChildLock = Utils.IsTempUnlockedChildLock();
                bool isInsecure = (TVSUtil.IsSupport(Feature.InsecureChannel, CategoryCache.CurrentCategory)) 
                                    ? channelItemData.IsInsecure
                                    : false;
                // The watch status is queried for every non-null item, even when the insecure flag
                // is false, so each call opens an AV control.
                bool isATSC3ServiceCertWatchStatus = GetATSC3ServiceCertWatchStatus();

                // Decide lock status of programme
                Logger.Debug($"isLocked={isLocked} isInsecure={isInsecure} isTempUnlockedChildLock={isTempUnlockedChildLock} IsATSC3ServiceCertWatchStatus={isATSC3ServiceCertWatchStatus}");
                if ((isLocked == true) && (isTempUnlockedChildLock == false))
                {
                    Logger.Debug("Locked");
                    return LockVariant.Locked;
                }
                else if ((isInsecure == true) && (isATSC3ServiceCertWatchStatus == true))
                {
                    Logger.Debug("Insecure");
                    return LockVariant.Insecure;
                }
            }
            Logger.Debug("Unlocked");
            return LockVariant.Unlocked;
        }
    }
}
