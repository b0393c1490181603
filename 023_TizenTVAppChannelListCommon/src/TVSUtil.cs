using System;
using System.Collections.Generic;
using Tizen.TV.Application.Utility;
using Tizen.TV.Broadcast.TVService;
using Tizen.TV.Broadcast.BroadcastAppUtil;
using Tizen.TV.FLUX;

namespace Tizen.TV.App.ChannelList.Common
{
    /// <summary>
    /// Helper class that forwards all TVService requests to the current TVS implementation
    /// </summary>
    public class TVSUtil
    {
        /// <summary>
        /// Every static member delegates to this single instance, chosen when the type initializes.
        /// Changing the implementation class here changes every call site.
        /// </summary>
        static private ITVS tvs = new TVS2025();

        /// <summary>
        /// Get whether the channel list is supported
        /// </summary>
        /// <value>True if the channel list is supported, otherwise false</value>
        public static bool IsChannelListSupported()
        {
            // These methods add no logic of their own; return values and edge cases come entirely
            // from the TVS implementation.
            return tvs.IsChannelListSupported();
        }

        /// <summary>
        /// Get whether STB has be connected
        /// </summary>
        /// <value>True if the STB is connected</value>
        public static bool HasSetTopBoxConnected()
        {
            return tvs.HasSetTopBoxConnected();
        }

        /// <summary>
        /// Get the number of available services
        /// </summary>
        /// <value>Count for list</value>
        public static int GetAllCategoryServiceCount()
        {
            return tvs.GetAllCategoryServiceCount();
        }

        /// <summary>
        /// Get the channel number
        /// </summary>
        /// <value>Channel number</value>
        public static string GetChannelNumber(Broadcast.TVService.Types.ChannelType channelType, ushort major, ushort minor)
        {
            return tvs.GetChannelNumber(channelType, major, minor);
        }

        /// <summary>
        /// Get the serviceId from majorMinor
        /// </summary>
        /// <value>serviceId</value>
        public static UInt64 GetChannelByMajorMinor(ushort major, ushort minor, bool ignoreCateogry = false)
        {
            return tvs.GetChannelByMajorMinor(major, minor, ignoreCateogry);
        }

        /// <summary>
        /// Get the representation of ATSC3 major value (PHYSICAL_SOURCE_ID)
        /// </summary>
        /// <value>Channel number</value>
        public static string GetMajorDisplay(ushort major)
        {
            return tvs.GetMajorDisplay(major);
        }

        /// <summary>
        /// Get the channel logo
        /// </summary>
        /// <param name="ulong">ServiceId for iterator</param>
        /// <param name="bool">IsVitual for check virtual service</param>
        /// <returns>string path of logo</returns>
        public static string GetChannelLogo(UInt64 serviceId, bool isVirtualChannel)
        {
            // Virtual channels and broadcast channels are looked up by different paths in the
            // implementation, so the flag must match the channel's actual kind.
            return tvs.GetChannelLogo(serviceId, isVirtualChannel);
        }

        /// <summary>
        /// Get whether the antenna support
        /// </summary>
        /// <value>True if the antenna tunning is supported, otherwise false</value>
        public static bool IsAntennaSupported()
        {
            return tvs.IsAntennaSupported();
        }

        /// <summary>
        /// Get whether the sort is supported
        /// </summary>
        /// <value>True if the sorting functionality is supported, otherwise false</value>
        public static bool IsSortSupported()
        {
            return tvs.IsSortSupported();
        }

        /// <summary>
        /// Get whether the sort option is enabled
        /// </summary>
        /// <value>True if the sorting option can be changed, otherwise false</value>
        public static bool IsSortOptionEnabled()
        {
            return tvs.IsSortOptionEnabled();
        }

        /// <summary>
        /// Get whether the channel edit is supported
        /// </summary>
        /// <value>True if the channel editing is supported, otherwise false</value>
        public static bool IsEditingEnabled()
        {
            return tvs.IsEditingEnabled();
        }

        /// <summary>
        /// Play the channel
        /// </summary>
        /// <value>True if the request to tvs is succeeded, otherwise false</value>
        public static bool TuneChannel(ulong serviceId)
        {
            return tvs.TuneChannel(serviceId);
        }

        /// <summary>
        /// Get the maximum length of display number length
        /// </summary>
        /// <value>number</value>
        public static int GetMaxChannelNumberLength()
        {
            return tvs.GetMaxChannelNumberLength();
        }

        /// <summary>
        /// Check if the target is hospitality
        /// </summary>
        /// <value>True if the TV is hospitality TV</value>
        public static bool IsHospitality()
        {
            return tvs.IsHospitality();
        }

        /// <summary>
        /// Get the list of tvModes
        /// </summary>
        /// <value>List of tvModes</value>
        public static List<Broadcast.TVService.Types.TvMode> GetAntennaList()
        {
            return tvs.GetAntennaList();
        }

        /// <summary>
        /// Get the name of tvMode passed as a parameter
        /// </summary>
        /// <param name="Broadcast.TVService.Types.TvMode">tvmode</param>
        /// <returns>Name of tvmode to be displayed</returns>
        public static string GetAntennaName(Broadcast.TVService.Types.TvMode tvmode)
        {
            return tvs.GetAntennaName(tvmode);
        }

        /// <summary>
        /// Set the antenna with new one
        /// </summary>
        /// <param name="Broadcast.TVService.Types.TvMode">tvmode for antenna</param>
        public static void SetAntenna(Broadcast.TVService.Types.TvMode tvmode)
        {
            tvs.SetAntenna(tvmode);
        }

        /// <summary>
        /// Get the current antenna
        /// </summary>
        /// <returns>Broadcast.TVService.Types.TvMode for antenna</returns>
        public static Broadcast.TVService.Types.TvMode GetAntenna()
        {
            return tvs.GetAntenna();
        }

        /// <summary>
        /// Get the sorting method
        /// </summary>
        /// <value>Sorting type</value>
        public static SortMode GetSortMode()
        {
            return tvs.GetSortMode();
        }

        /// <summary>
        /// Set sort mode
        /// </summary>
        /// <value>void</value>
        public static void SetSortMode(SortMode s)
        {
            tvs.SetSortMode(s);
        }

        /// <summary>
        /// Get the current channel ID
        /// </summary>
        /// <value>Current channel ID</value>
        public static UInt64 GetCurrentServiceId()
        {
            return tvs.GetCurrentServiceId();
        }

        /// <summary>
        /// Tune a given serviceId.
        /// Normally the virtualchannel should be simply played but the service id of current virtualchannel
        /// is always the service id of the broadcasting channel in tvs.
        /// So the tvs api cannot distinguish the request is a broadcast or virtualchannel serviceId.
        /// </summary>
        /// <param name="ulong">service id to play</param>
        /// <param name="isVirtualChannel">If true it is a virtual service</param>
        public static void SetCurrentServiceId(UInt64 serviceId, bool isVirtualChannel, bool force = false)
        {
            // Virtual channels report the broadcast channel's service id, so the flag tells the
            // implementation which kind of channel the id refers to.
            tvs.SetCurrentServiceId(serviceId, isVirtualChannel, force);
        }

        /// <summary>
        /// Set the app context
        /// </summary>
        /// <param name="AppContext">app context for tvs</param>
        public static void SetContext(AppContext context)
        {
            tvs.SetContext(context);
        }

        /// <summary>
        /// Get the app context
        /// </summary>
        /// <returns>Instance of AppContext</returns>
        public static AppContext GetContext()
        {
            return tvs.GetContext();
        }

        /// <summary>
        /// Set the app feature
        /// </summary>
        /// <param name="AppContext.Feature">app context feature for tvs</param>
        /// <param name="bool">onOff flag</param>
        public static void SetFeature(AppContext.Feature feature, bool onOff)
        {
            tvs.SetFeature(feature, onOff);
        }

        /// <summary>
        /// Get all categories
        /// </summary>
        public static List<List<Category>> GetCategories()
        {
            return tvs.GetCategories();
        }

        /// <summary>
        /// Get languageCode for CC
        /// </summary>
        /// <returns>Preferred language code</returns>
        public static Broadcast.TVService.Types.LanguageCode GetPreferredLanguage()
        {
            return tvs.GetPreferredLanguage();
        }

        /// <summary>
        /// Get if minor value can be supported by set
        /// </summary>
        /// <returns>true if support else false</returns>
        public static bool CheckSupportMinor()
        {
            return tvs.CheckSupportMinor();
        }

        /// <summary>
        /// Get the separator character for minor
        /// </summary>
        /// <returns>separator character</returns>
        public static char GetMinorSeparator()
        {
            return tvs.GetMinorSeparator();
        }

        /// <summary>
        /// Change the external Source mode to connection mode
        /// </summary>
        /// <returns>true if support else false</returns>
        public static bool ChangeExtSourceToTv()
        {
            return tvs.ChangeExtSourceToTv();
        }

        /// <summary>
        /// Invalidate TV State
        /// to prepare move to ChannelList
        /// </summary>
        public static void InvalidateTVState()
        {
            tvs.InvalidateTVState();
        }

        /// <summary>
        /// Check whether the feature is supported or not
        /// </summary>
        /// <param name="feature"></param>
        /// <param name="category"></param>
        public static bool IsSupport(Feature feature, Category category)
        {
            return tvs.IsSupport(feature, category);
        }

        /// <summary>
        /// Get the action state with passed feature and arguments from AppState
        /// </summary>
        /// <param name="action"></param>
        /// <param name="AppStateArguments"></param>
        public static AppAction GetAction(AppActionFeature appActionFeature, AppStateArguments appStateArguments)
        {
            return tvs.GetAction(appActionFeature, appStateArguments);
        }

        /// <summary>
        /// Get the state of button with passed feature and arguments from AppState
        /// </summary>
        /// <param name="action"></param>
        /// <param name="AppStateArguments"></param>
        public static ButtonState GetButtonState(Feature feature, AppStateArguments arguments)
        {
            return tvs.GetButtonState(feature, arguments);
        }

        /// <summary>
        /// Get current TV status is remote channel mode or not
        /// </summary>
        /// <returns>boolean for remote channel mode status </returns>
        public static bool IsRemoteChannelMode()
        {
            return tvs.IsRemoteChannelMode();
        }

        /// <summary>
        /// Returns the lock mode reported by the TVS implementation.
        /// </summary>
        public static LockMode GetLockMode()
        {
            return tvs.GetLockMode();
        }

        /// <summary>
        /// Get current program info
        /// </summary>
        /// <returns> program info in jason</returns>
        public static string GetCurrentProgramInfo(UInt64 serviceId)
        {
            return tvs.GetCurrentProgramInfo(serviceId);
        }

        /// <summary>
        /// Get program info from Json
        /// </summary>
        /// <param name="string">jason string</param>
        /// <returns>programinfo with name and description </returns>
        public static ProgramInfo GetCurrentProgramInfo(string json)
        {
            return tvs.GetCurrentProgramInfo(json);
        }

        /// <summary>
        /// Delete reminder items for channels
        /// </summary>
        /// <param name="List<UInt64>">serviceIds for delete</param>
        public static void DeleteReminderItemsForChannels(List<UInt64> channelsToDelete, Category category)
        {
            // Reminders are removed only for the given services within the given category.
            tvs.DeleteReminderItemsForChannels(channelsToDelete, category);
        }

        /// <summary>
        /// Update Favorite with mode and serviceIds
        /// </summary>
        /// <param name="mode">True: Favorite, False:unFavorite</param>
        /// <param name="List<UInt64>">serviceIds for Update</param>
        /// <param name="UInt16">favorite for which list</param>
        /// <returns>True of favorite update was succeeded</returns>
        public static bool UpdateFavorites(bool mode, List<UInt64> serviceIds, UInt16 favoriteId)
        {
            // The mode selects the direction: true adds the services to the favorite list and
            // false removes them.
            return tvs.UpdateFavorites(mode, serviceIds, favoriteId);
        }

        /// <summary>
        /// Move Favorites with position and serviceIds
        /// </summary>
        /// <param name="List<UInt64>">serviceIds for move</param>
        /// <param name="UInt16">pos to move</param>
        /// <param name="UInt16">favorite for which list</param>
        /// <returns>True if favorite move service was succeeded</returns>
        public static bool MoveFavorites(List<UInt64> serviceIds, UInt16 position, UInt16 favoriteId)
        {
            return tvs.MoveFavorites(serviceIds, position, favoriteId);
        }

        /// <summary>
        /// Delete channels
        /// </summary>
        /// <param name="List<UInt64>">serviceIds for delete</param>
        /// <param name="Int" >int id for display reorder serviceid start index</param>
        public static void DeleteChannels(List<UInt64> channelsToDelete, int startMajor)
        {
            // The start value sets where renumbering begins for the remaining channels.
            tvs.DeleteChannels(channelsToDelete, startMajor);
        }

        /// <summary>
        /// Copy channels
        /// </summary>
        /// <param name="List<UInt64>">serviceIds for copy</param>
        /// <param name="Int" >int id for display start index</param>
        public static void CopyChannels(List<UInt64> channelsToCopy, int newMajor)
        {
            // The copied channels receive numbers starting from newMajor.
            tvs.CopyChannels(channelsToCopy, newMajor);
        }

        /// <summary>
        /// Reorder digital services if needed
        /// </summary>
        /// <param name="startMajor">display start index</param>
        public static void ReorderDigitalServiceIfNeeded(UInt16 startMajor)
        {
            tvs.ReorderDigitalServiceIfNeeded(startMajor);
        }

        /// <summary>
        /// Restore virtual channels
        /// </summary>
        public static void RestoreVirtualChannels()
        {
            tvs.RestoreVirtualChannels();
        }


        /// <summary>
        /// Checks if the ATSC3 is supported by Certificate
        /// </summary>
        public static bool IsATSC3CertificateSupported()
        {
            return tvs.IsATSC3CertificateSupported();
        }
        
        /// <summary>
        /// Returns whether the product is tunerless
        /// </summary>
        public static bool IsTunerless()
        {
            return tvs.IsTunerless();
        }

        /// <summary>
        /// Retrieves the satellite search criteria from the data pointer
        /// </summary>
        /// ///<param name="IntPtr">data that needs to be deserialized</param>
        public static List<SearchCriteria> DeserializeSearchCriteria(IntPtr intPtr)
        {
            // The pointer must refer to data in the layout the implementation expects.
            return tvs.DeserializeSearchCriteria(intPtr);

        }
        /// <summary>
        /// Gets the Satellites list
        /// </summary>
        public static List<SearchCriteria> GetSatellitesForSearchCriteria()
        {
            return tvs.GetSatellitesForSearchCriteria();
        }

        /// <summary>
        /// Gets the Providers list for a particular satellite
        /// </summary>
        /// <param name="int">Satellite id</param>
        public static List<SearchCriteria> GetProvidersForSearchCriteria(int satelliteId)
        {
            return tvs.GetProvidersForSearchCriteria(satelliteId);
        }

        /// <summary>
        /// Gets the Transponder list for a particular satellite
        /// </summary>
        /// <param name="int">Satellite id</param>
        public static List<SearchCriteria> GetTranspondersForSearchCriteria(int satelliteId)
        {
            return tvs.GetTranspondersForSearchCriteria(satelliteId);
        }

        /// <summary>
        /// Gets the ServicesForSearchCriteria list
        /// </summary>
        /// <param name="SatelliteSearchInfo">SatelliteSearchInfor that contains details about searchcriteria.satelliteId,searchCriteria.providerId, searchCriteria.transponderId and servicesCriteria.serviceId</param>
        public static List<ulong> GetServicesForSearchCriteria(SatelliteSearchInfo criteria)
        {
            return tvs.GetServicesForSearchCriteria(criteria);
        }

        /// <summary>
        /// Update the name of a favorite category
        /// </summary>
        public static bool UpdateFavoriteName(Category category, string newName)
        {
            return tvs.UpdateFavoriteName(category, newName);
        }

        /// <summary>
        /// To check whether Tw Tunerless or Not
        /// </summary>
        /// <returns>return the status</returns>
        public static bool IsTaiwanTunerlessProduct()
        {
            return tvs.IsTaiwanTunerlessProduct();
        }

        /// <summary>
        /// To check whether ServiceId is there in favorite or Not
        /// </summary>
        /// <returns>return the status</returns>
        public static bool IsServiceIdInFavorite(ulong serviceId, ushort favoriteId)
        {
            return tvs.IsServiceIdInFavorite(serviceId, favoriteId);
        }

        /// <summary>
        /// To get minimum channel number to move up/down using key
        /// </summary>
        /// <returns>return number</returns>
        public static int GetMinChannelNumber()
        {
            return tvs.GetMinChannelNumber();
        }

        /// <summary>
        /// To get maximum channel number to move up/down using key
        /// </summary>
        /// <returns>return number</returns>
        public static int GetMaxChannelNumber(bool isAnalog)
        {
            return tvs.GetMaxChannelNumber(isAnalog);
        }

        /// <summary>
        /// To get serviceId from channel source id
        /// </summary>
        /// <returns>return serviceId</returns>
        public static ulong ChannelSourceIdToServiceId(string channelSourceId)
        {
            // With the current implementation, ulong.MaxValue is returned when no service finder
            // is available.
            return tvs.ChannelSourceIdToServiceId(channelSourceId);
        }

        /// <summary>
        /// Tells TVService that the application changed the service list. The result code comes
        /// from the implementation.
        /// </summary>
        public static int NotifyServiceListUpdateByApp()
        {
            return tvs.NotifyServiceListUpdateByApp();
        }

        public static bool OnFirstFavoriteList(ulong serviceId)
        {
            return tvs.OnFirstFavoriteList(serviceId);
        }

        public static string GetFavoriteName(ushort favoriteId)
        {
            return tvs.GetFavoriteName(favoriteId);
        }

        public static void SetApplication(FluxApplication application)
        {
            // The application set here is what TVSMonitor uses to post signals to the UI thread,
            // so it has to be set before any signal arrives.
            tvs.SetApplication(application);
        }

        public static FluxApplication GetApplication()
        {
            return tvs.GetApplication();
        }

        public static void ApplyBoosting(uint timeout)
        {
            // The timeout is passed straight to the implementation.
            tvs.ApplyBoosting(timeout);
        }
    }

}
