/*
 * Declares the whole set of TV service operations the channel list relies on. They cover feature
 * and capability checks, channel numbering and lookup, antenna and sort settings, and the current
 * service and app context. They also cover categories, actions and button states decided from
 * AppStateArguments, favourite and channel editing, satellite search criteria, and the hosting
 * FluxApplication. Service ids are 64-bit unsigned values throughout. Several calls report success
 * only as a bool, and the void ones report nothing.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.Broadcast.BroadcastAppUtil;
using Tizen.TV.FLUX;

namespace Tizen.TV.App.ChannelList.Common
{
    /// <summary>
    /// The TVService back end that TVSUtil forwards every request to
    /// </summary>
    public interface ITVS
    {
        bool IsChannelListSupported();
        bool HasSetTopBoxConnected();
        int GetAllCategoryServiceCount();
        /// <summary>
        /// Builds the number text from the channel type and the major and minor parts.
        /// </summary>
        string GetChannelNumber(Broadcast.TVService.Types.ChannelType channelType, ushort major, ushort minor);
        /// <summary>
        /// Returns a service id; the category flag, under its own spelling, defaults to false.
        /// </summary>
        UInt64 GetChannelByMajorMinor(ushort major, ushort minor, bool ignoreCateogry = false);
        string GetMajorDisplay(ushort major);
        string GetChannelLogo(UInt64 serviceId, bool isVirtualChannel);
        bool IsAntennaSupported();
        bool IsSortSupported();
        bool IsSortOptionEnabled();
        bool IsEditingEnabled();
        bool TuneChannel(ulong serviceId);
        int GetMaxChannelNumberLength();
        bool IsHospitality();
        List<Broadcast.TVService.Types.TvMode> GetAntennaList();
        string GetAntennaName(Broadcast.TVService.Types.TvMode tvmode);
        void SetAntenna(Broadcast.TVService.Types.TvMode tvmode);
        Broadcast.TVService.Types.TvMode GetAntenna();
        SortMode GetSortMode();
        void SetSortMode(SortMode s);
        UInt64 GetCurrentServiceId();
        /// <summary>
        /// force defaults to false; the virtual-channel flag travels with the id.
        /// </summary>
        void SetCurrentServiceId(UInt64 serviceId, bool isVirtualChannel, bool force = false);
        void SetContext(AppContext context);
        AppContext GetContext();
        void SetFeature(AppContext.Feature feature, bool onOff);
        /// <summary>
        /// Returned nested, as a list of Category lists.
        /// </summary>
        List<List<Category>> GetCategories();
        Broadcast.TVService.Types.LanguageCode GetPreferredLanguage();
        bool CheckSupportMinor();
        char GetMinorSeparator();
        bool ChangeExtSourceToTv();
        void InvalidateTVState();
        bool IsSupport(Feature feature, Category category);
        /// <summary>
        /// Both this and GetButtonState decide from the AppStateArguments the caller fills.
        /// </summary>
        AppAction GetAction(AppActionFeature appActionFeature, AppStateArguments appStateArguments);
        ButtonState GetButtonState(Feature feature, AppStateArguments arguments);
        bool IsRemoteChannelMode();
        LockMode GetLockMode();
        /// <summary>
        /// The two overloads differ by parameter: a service id yields a string, while a string
        /// named json yields a ProgramInfo.
        /// </summary>
        string GetCurrentProgramInfo(UInt64 serviceId);
        ProgramInfo GetCurrentProgramInfo(string json);
        void DeleteReminderItemsForChannels(List<UInt64> channelsToDelete, Category category);
        /// <summary>
        /// The bool mode and the UInt16 favoriteId choose what happens to the listed ids.
        /// </summary>
        bool UpdateFavorites(bool mode, List<UInt64> serviceIds, UInt16 favoriteId);
        bool MoveFavorites(List<UInt64> serviceIds, UInt16 position, UInt16 favoriteId);
        /// <summary>
        /// startMajor is an int here, but a UInt16 in ReorderDigitalServiceIfNeeded.
        /// </summary>
        void DeleteChannels(List<UInt64> channelsToDelete, int startMajor);
        void CopyChannels(List<UInt64> channelsToCopy, int newMajor);
        void ReorderDigitalServiceIfNeeded(UInt16 startMajor);
        void RestoreVirtualChannels();
        bool IsATSC3CertificateSupported();
        bool IsTunerless();
        /// <summary>
        /// Reads the criteria list out of native memory at the given pointer.
        /// </summary>
        List<SearchCriteria> DeserializeSearchCriteria(IntPtr intPtr);
        List<SearchCriteria> GetSatellitesForSearchCriteria();
        List<SearchCriteria> GetProvidersForSearchCriteria(int satelliteId);
        List<SearchCriteria> GetTranspondersForSearchCriteria(int satelliteId);
        /// <summary>
        /// Turns one set of satellite search criteria into the matching service ids.
        /// </summary>
        List<ulong> GetServicesForSearchCriteria(SatelliteSearchInfo criteria);
        bool UpdateFavoriteName(Category category, string newName);
        bool IsTaiwanTunerlessProduct();
        bool IsServiceIdInFavorite(ulong serviceId, ushort favoriteId);
        int GetMinChannelNumber();
        /// <summary>
        /// Only the maximum depends on isAnalog; the minimum takes no argument.
        /// </summary>
        int GetMaxChannelNumber(bool isAnalog);
        ulong ChannelSourceIdToServiceId(string channelSourceId);
        int NotifyServiceListUpdateByApp();
        bool OnFirstFavoriteList(ulong serviceId);
        string GetFavoriteName(ushort favoriteId);
        void SetApplication(FluxApplication application);
        FluxApplication GetApplication();
        /// <summary>
        /// Takes a timeout as an unsigned integer.
        /// </summary>
        void ApplyBoosting(uint timeout);
    }
}
