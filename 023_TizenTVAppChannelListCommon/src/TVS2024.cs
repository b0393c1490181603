/*
 * Answers the channel list's questions about channels, favourites, categories, numbering and the
 * current channel. Each call opens a short-lived TVService object (navigation, service, util or
 * source control) and disposes it at the end. The TV mode is cached in a field that GetAntenna and
 * SetAntenna refresh; minor-number support, ATSC 3 certificates and genre categories read that
 * cached value, so they follow the last of those calls. Every change to channels, favourites, sort
 * order or TV mode clears CategoryCache, and channel changes also clear ChannelCache, so lists are
 * rebuilt afterwards. Favourite list names are stored under one vconf key per list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tizen.TV.Broadcast.BroadcastAppUtil;
using Tizen.TV.Broadcast.TVService;
using Tizen.TV.Broadcast.TVService.API.Interface;
using Tizen.TV.Broadcast.TVService.Types;
using Tizen.TV.FLUX;

namespace Tizen.TV.App.ChannelList.Common
{
    /// <summary>
    /// The TVService back end of the channel list apps: channels, categories, favourites and the
    /// current service through the broadcast service (048); the app's own settings are kept here
    /// </summary>
    public class TVS2024 : ITVS
    {
        /// <summary>
        /// Four digits, matching the largest digital number 9999.
        /// </summary>
        private const int MaxChannelNumberLength = 4;
        private const int MinChannelNumber = 1;
        private const int MaxDigitalChannelNumber = 9999;
        private const int MaxAnalogChannelNumber = 999;
        /// <summary>
        /// Favourite lists are numbered 1 to 5, and the same ids suffix the favourite name keys.
        /// </summary>
        private const ushort FavoriteListCount = 5;
        /// <summary>
        /// Suffixed with the favourite id, e.g. "db/channel-list/favorite_name_3" for list 3.
        /// </summary>
        private const string FavoriteNameKey = "db/channel-list/favorite_name_";

        private AppContext context;
        private FluxApplication application;
        private SortMode sortMode = SortMode.number;
        /// <summary>
        /// Passed to the navigation by GetAntenna and replaced by SetAntenna; the other checks read
        /// it without asking the service again.
        /// </summary>
        private TvMode antenna = new TvMode();
        /// <summary>
        /// Together with isCurrentVirtual: for a virtual channel this is the current id; otherwise
        /// it is the last id the navigation reported.
        /// </summary>
        private ulong currentServiceId;
        private bool isCurrentVirtual;
        private readonly HashSet<AppContext.Feature> features = new HashSet<AppContext.Feature>();

        /// <summary>
        /// Creates a new navigation object on the main profile on every call; each caller disposes
        /// it with a using block.
        /// </summary>
        private static IServiceNavigation Navigation()
        {
            return TVServiceAPI.Instance().CreateServiceNavigation(Profile.Main);
        }

        /// <summary>
        /// Runs the query in a navigation opened only for this call. The result is whatever
        /// GetServiceList put into the list, in that order.
        /// </summary>
        private static List<ServiceData> GetServiceList(CriteriaHelper criteria)
        {
            var services = new List<ServiceData>();
            using (IServiceNavigation navigation = Navigation())
            {
                navigation.GetServiceList(criteria, services);
            }
            return services;
        }

        public virtual bool IsChannelListSupported()
        {
            return !IsTunerless();
        }

        public virtual bool HasSetTopBoxConnected()
        {
            return false;
        }

        /// <summary>
        /// Counts every service the All navigation mode selects, whatever the current category; the
        /// result stays 0 if the count call leaves it unchanged.
        /// </summary>
        public virtual int GetAllCategoryServiceCount()
        {
            int count = 0;
            CriteriaHelper criteria = new CriteriaHelper();
            NavigationModeHelper.GetNavigationCriteria(NavigationMode.All, ref criteria);
            using (IServiceNavigation navigation = Navigation())
            {
                navigation.GetServiceCount(criteria, ref count);
            }
            return count;
        }

        /// <summary>
        /// Example: in ATSC mode, digital major 7 with minor 2 gives "7-2". An analogue channel,
        /// minor 0 or a non-ATSC mode gives just "7".
        /// </summary>
        public virtual string GetChannelNumber(Broadcast.TVService.Types.ChannelType channelType, ushort major, ushort minor)
        {
            if (CheckSupportMinor() && channelType != Broadcast.TVService.Types.ChannelType.ATV && minor != 0)
            {
                return GetMajorDisplay(major) + GetMinorSeparator() + minor;
            }
            return GetMajorDisplay(major);
        }

        /// <summary>
        /// Returns ulong.MaxValue when no service matches.
        /// </summary>
        public virtual UInt64 GetChannelByMajorMinor(ushort major, ushort minor, bool ignoreCateogry = false)
        {
            CriteriaHelper criteria = new CriteriaHelper();
            criteria.Fetch(CriteriaItemEnum.ServiceId);
            criteria.Where(CriteriaItemEnum.Major, (int)major);
            // No minor: 0 (the channel list, a voice command without one) or 65535 (the manager's number entry).
            if (minor != 0 && minor != ushort.MaxValue)
            {
                criteria.Where(CriteriaItemEnum.Minor, (int)minor);
            }
            // Picks the first service, in list order, that belongs to the current category;
            // services with the same number outside it are skipped.
            if (!ignoreCateogry)
            {
                List<ulong> inCategory = CategoryCache.GetServices(CategoryCache.CurrentCategory);
                ServiceData found = GetServiceList(criteria).FirstOrDefault(s => inCategory.Contains(s.GetServiceId()));
                return found?.GetServiceId() ?? ulong.MaxValue;
            }
            return GetServiceList(criteria).FirstOrDefault()?.GetServiceId() ?? ulong.MaxValue;
        }

        public virtual string GetMajorDisplay(ushort major)
        {
            return major.ToString();
        }

        public virtual string GetChannelLogo(UInt64 serviceId, bool isVirtualChannel)
        {
            return null;
        }

        /// <summary>
        /// GetAntennaList here holds only the current mode, so this is false unless a subclass
        /// returns more than one.
        /// </summary>
        public virtual bool IsAntennaSupported()
        {
            return GetAntennaList().Count > 1;
        }

        public virtual bool IsSortSupported()
        {
            return true;
        }

        /// <summary>
        /// Sorting is offered only in the All category.
        /// </summary>
        public virtual bool IsSortOptionEnabled()
        {
            return IsSortSupported() && CategoryCache.CurrentCategory.id == Category.ID.All;
        }

        public virtual bool IsEditingEnabled()
        {
            return !IsRemoteChannelMode();
        }

        public virtual bool TuneChannel(ulong serviceId)
        {
            using (IServiceNavigation navigation = Navigation())
            {
                // Only a return of 1 counts as success.
                return navigation.SetService(serviceId) == 1;
            }
        }

        public virtual int GetMaxChannelNumberLength()
        {
            return MaxChannelNumberLength;
        }

        public virtual bool IsHospitality()
        {
            return false;
        }

        public virtual List<Broadcast.TVService.Types.TvMode> GetAntennaList()
        {
            return new List<TvMode> { GetAntenna() };
        }

        public virtual string GetAntennaName(Broadcast.TVService.Types.TvMode tvmode)
        {
            return tvmode.antennaMode.ToString();
        }

        /// <summary>
        /// Sets the mode in the service first, then caches it. The category cache is cleared
        /// because the genre categories are built from this mode.
        /// </summary>
        public virtual void SetAntenna(Broadcast.TVService.Types.TvMode tvmode)
        {
            using (IServiceNavigation navigation = Navigation())
            {
                navigation.SetTvMode(tvmode);
            }
            antenna = tvmode;
            CategoryCache.Invalidate();
        }

        public virtual Broadcast.TVService.Types.TvMode GetAntenna()
        {
            using (IServiceNavigation navigation = Navigation())
            {
                // Passes the cached object to the navigation and returns that same object, so
                // every caller holds the one instance.
                navigation.GetTvMode(antenna);
            }
            return antenna;
        }

        public virtual SortMode GetSortMode()
        {
            return sortMode;
        }

        public virtual void SetSortMode(SortMode s)
        {
            sortMode = s;
            // Cleared so that category lists are rebuilt with the new mode.
            CategoryCache.Invalidate();
        }

        /// <summary>
        /// For a virtual channel the stored id is returned without asking the navigation. Otherwise
        /// the navigation's current service replaces it, and if that query does not return 1, the
        /// last known id is returned.
        /// </summary>
        public virtual UInt64 GetCurrentServiceId()
        {
            if (isCurrentVirtual)
            {
                return currentServiceId;
            }
            var current = new ServiceData();
            using (IServiceNavigation navigation = Navigation())
            {
                if (navigation.GetCurrentServiceInfo(new CriteriaHelper(), current) == 1)
                {
                    currentServiceId = current.GetServiceId();
                }
            }
            return currentServiceId;
        }

        public virtual void SetCurrentServiceId(UInt64 serviceId, bool isVirtualChannel, bool force = false)
        {
            if (!force && serviceId == currentServiceId && isVirtualChannel == isCurrentVirtual)
            {
                return;
            }
            currentServiceId = serviceId;
            isCurrentVirtual = isVirtualChannel;
        }

        public virtual void SetContext(AppContext context)
        {
            this.context = context;
        }

        public virtual AppContext GetContext()
        {
            return context;
        }

        /// <summary>
        /// A HashSet, so turning a feature on twice, or off when it is absent, changes nothing.
        /// </summary>
        public virtual void SetFeature(AppContext.Feature feature, bool onOff)
        {
            if (onOff)
            {
                features.Add(feature);
            }
            else
            {
                features.Remove(feature);
            }
        }

        /// <summary>
        /// Groups come in order: All, then the genre categories if the TV mode has any, then
        /// favourite lists 1 to 5. Example: two genres give three groups, and no genres give two.
        /// </summary>
        public virtual List<List<Category>> GetCategories()
        {
            var favorites = new List<Category>();
            for (ushort favoriteId = 1; favoriteId <= FavoriteListCount; favoriteId++)
            {
                favorites.Add(new Category(Category.ID.Favorite, favoriteId, GetFavoriteName(favoriteId)));
            }
            var categories = new List<List<Category>>
            {
                new List<Category> { Category.CategoryAll },
                favorites,
            };
            // The genres of the TV mode (046) with their names, each over the channels of its genre id.
            var genres = new List<Category>();
            if (new CCCategoryUtil().GetGenreCategories(antenna, out var genreCategories))
            {
                foreach (var genre in genreCategories)
                {
                    // Only entries of the Genre kind become categories, keyed by their genre id.
                    if (genre.Key.getCategory() == Broadcast.BroadcastAppUtil.Category.Genre)
                    {
                        genres.Add(new Category(Category.ID.Genre, (int)genre.Key.GetGenreId(), genre.Value));
                    }
                }
            }
            if (genres.Count > 0)
            {
                // Inserted at index 1 so the genres sit between All and the favourites.
                categories.Insert(1, genres);
            }
            return categories;
        }

        public virtual Broadcast.TVService.Types.LanguageCode GetPreferredLanguage()
        {
            using (IUtil utility = TVServiceAPI.Instance().CreateUtil())
            {
                // Asks for language index 0 on the main profile.
                utility.GetPreferredLanguage(Profile.Main, 0, out LanguageCode language);
                return language;
            }
        }

        public virtual bool CheckSupportMinor()
        {
            // Minor numbers, in both the major-minor display and the lookup, follow the cached TV
            // mode.
            return antenna.serviceMode == ServiceMode.ATSC;
        }

        public virtual char GetMinorSeparator()
        {
            return '-';
        }

        /// <summary>
        /// Returns false in two cases: the source is already the tuner, so nothing changes, or
        /// switching to the tuner does not return 1.
        /// </summary>
        public virtual bool ChangeExtSourceToTv()
        {
            using (ISourceControl control = TVServiceAPI.Instance().CreateSourceControl(Profile.Main))
            {
                Source source = Source.Undefined;
                control.GetCurrentSourceInfo(ref source);
                if (source == Source.TUNER)
                {
                    return false;
                }
                return control.SetSource(Source.TUNER) == 1;
            }
        }

        public virtual void InvalidateTVState()
        {
            CategoryCache.Invalidate();
            ChannelCache.Invalidate();
        }

        /// <summary>
        /// Any feature not listed is allowed wherever editing is.
        /// </summary>
        public virtual bool IsSupport(Feature feature, Category category)
        {
            switch (feature)
            {
                case Feature.RenameFavoriteList:
                    return category.id == Category.ID.Favorite;
                case Feature.RestoreTVPlusChannel:
                    return category.id == Category.ID.TVPlus;
                case Feature.InsecureChannel:
                    return IsATSC3CertificateSupported();
                case Feature.CopyChannel:
                    // The copy into the numbers 1-99 is the Astra 19.2 lists' (003's CopyHandler and its popup).
                    return IsEditingEnabled() && ChannelUtils.IsAstra192Operator();
                default:
                    return IsEditingEnabled();
            }
        }

        public virtual AppAction GetAction(AppActionFeature appActionFeature, AppStateArguments appStateArguments)
        {
            switch (appActionFeature)
            {
                case AppActionFeature.OnDeleteClicked:
                    return AppAction.CallOnConfirmDelete;
                case AppActionFeature.OnRestoreDeleteButtonClicked:
                    // When every selected channel is remembered the button deletes; otherwise it
                    // adds them back.
                    return appStateArguments.AllSelectedChannelsAreRemembered ? AppAction.CallOnDeleteClicked : AppAction.CallOnAddClicked;
                case AppActionFeature.OnChangeNumberButtonClicked:
                    // Number changes are refused in ATSC mode, where channels carry minor numbers.
                    return CheckSupportMinor() ? AppAction.ChangeNumberNotSupport : AppAction.ChangeNumberDigital;
                default:
                    return AppAction.DoNothing;
            }
        }

        /// <summary>
        /// Disabled when nothing is selected or when the feature is not supported in the current
        /// category; always a primary button.
        /// </summary>
        public virtual ButtonState GetButtonState(Feature feature, AppStateArguments arguments)
        {
            return new ButtonState
            {
                Disabled = arguments.SelectedChannelsCount == 0 || !IsSupport(feature, CategoryCache.CurrentCategory),
                ButtonMode = ButtonMode.Primary,
            };
        }

        public virtual bool IsRemoteChannelMode()
        {
            return false;
        }

        public virtual LockMode GetLockMode()
        {
            return LockMode.NONE;
        }

        public virtual string GetCurrentProgramInfo(UInt64 serviceId)
        {
            // Returns null when there is no present programme. Otherwise only the title is
            // serialised, as Name. IncludeFields puts public fields into the JSON, and the string
            // overload reads it back with the same option.
            var (ret, program) = new Broadcast.ItvsHybridInfo.HCProgramAPI().GetPresentProgram(serviceId);
            return program == null ? null : global::System.Text.Json.JsonSerializer.Serialize(new ProgramInfo { Name = program.Title() }, new global::System.Text.Json.JsonSerializerOptions { IncludeFields = true });
        }

        public virtual ProgramInfo GetCurrentProgramInfo(string json)
        {
            // A channel without programme data (null) has an empty programme: no name, no icons.
            return json == null ? new ProgramInfo() : global::System.Text.Json.JsonSerializer.Deserialize<ProgramInfo>(json, new global::System.Text.Json.JsonSerializerOptions { IncludeFields = true });
        }

        public virtual void DeleteReminderItemsForChannels(List<UInt64> channelsToDelete, Category category)
        {
        }

        public virtual bool UpdateFavorites(bool mode, List<UInt64> serviceIds, UInt16 favoriteId)
        {
            using (IService service = TVServiceAPI.Instance().CreateService())
            {
                // Every id gets the same mode, so one call either adds all of them to the list or
                // removes all of them.
                var list = serviceIds.ConvertAll(id => Tuple.Create(id, mode));
                bool ok = service.UpdateFavorites(list, (byte)favoriteId) == 1;
                // Caches are cleared whether or not the update returned 1.
                CategoryCache.Invalidate();
                ChannelCache.Invalidate(serviceIds);
                return ok;
            }
        }

        public virtual bool MoveFavorites(List<UInt64> serviceIds, UInt16 position, UInt16 favoriteId)
        {
            using (IService service = TVServiceAPI.Instance().CreateService())
            {
                bool ok = service.MoveFavorites(serviceIds, position, (byte)favoriteId, GetAntenna()) == 1;
                CategoryCache.Invalidate();
                return ok;
            }
        }

        public virtual void DeleteChannels(List<UInt64> channelsToDelete, int startMajor)
        {
            using (IService service = TVServiceAPI.Instance().CreateService())
            {
                CriteriaHelper criteria = new CriteriaHelper();
                criteria.WhereIn(CriteriaItemEnum.ServiceId, channelsToDelete);
                service.DeleteServiceList(criteria);
            }
            // Runs after the deletion, so the reorder sees only the remaining channels; both
            // caches are cleared once the final numbering is in place.
            ReorderDigitalServiceIfNeeded((ushort)startMajor);
            InvalidateTVState();
        }

        public virtual void CopyChannels(List<UInt64> channelsToCopy, int newMajor)
        {
            // Assigns consecutive numbers from newMajor in list order: [A, B, C] with 10 gives A
            // 10, B 11, C 12. A repeated id keeps its later number because the counter still
            // advances: [A, A] with 10 gives A 11.
            var services = new Dictionary<ulong, ushort>();
            foreach (ulong serviceId in channelsToCopy)
            {
                services[serviceId] = (ushort)newMajor++;
            }
            using (IService service = TVServiceAPI.Instance().CreateService())
            {
                service.CopyServiceList(services);
            }
            InvalidateTVState();
        }

        public virtual void ReorderDigitalServiceIfNeeded(UInt16 startMajor)
        {
            using (IService service = TVServiceAPI.Instance().CreateService())
            {
                service.ReorderDigitalServices(GetAntenna(), startMajor);
            }
            CategoryCache.Invalidate();
        }

        public virtual void RestoreVirtualChannels()
        {
        }

        public virtual bool IsATSC3CertificateSupported()
        {
            return antenna.serviceMode == ServiceMode.ATSC;
        }

        public virtual bool IsTunerless()
        {
            return false;
        }

        public virtual List<SearchCriteria> DeserializeSearchCriteria(IntPtr intPtr)
        {
            return new List<SearchCriteria>();
        }

        public virtual List<SearchCriteria> GetSatellitesForSearchCriteria()
        {
            return new List<SearchCriteria>();
        }

        public virtual List<SearchCriteria> GetProvidersForSearchCriteria(int satelliteId)
        {
            return new List<SearchCriteria>();
        }

        public virtual List<SearchCriteria> GetTranspondersForSearchCriteria(int satelliteId)
        {
            return new List<SearchCriteria>();
        }

        /// <summary>
        /// The channels of the list that the criteria chosen select: the channel type (1 TV, 2 radio, 3 data/other, as
        /// the search popup numbers them, NavigationModeHelper's service types) and the mode (0 free, 1 scrambled);
        /// -1 is All. No satellite is ever offered (GetSatellitesForSearchCriteria), so satellite, provider and
        /// transponder stay All.
        /// </summary>
        public virtual List<ulong> GetServicesForSearchCriteria(SatelliteSearchInfo criteria)
        {
            CriteriaHelper helper = new CriteriaHelper();
            helper.Fetch(CriteriaItemEnum.ServiceId);
            NavigationModeHelper.GetNavigationCriteria(NavigationMode.All, ref helper);
            // Values outside 1 to 3, such as -1, add no type restriction.
            if (criteria.ChannelType >= 1 && criteria.ChannelType <= 3)
            {
                NavigationModeHelper.GetNavigationCriteria(criteria.ChannelType == 1 ? NavigationMode.TV
                    : criteria.ChannelType == 2 ? NavigationMode.Radio : NavigationMode.Other, ref helper);
            }
            // Values other than 0 or 1 add no scrambling restriction.
            if (criteria.ScrambledMode == 0 || criteria.ScrambledMode == 1)
            {
                NavigationModeHelper.GetNavigationCriteria(criteria.ScrambledMode == 1 ? NavigationMode.Scrambled : NavigationMode.Free, ref helper);
            }
            return GetServiceList(helper).ConvertAll(s => s.GetServiceId());
        }

        public virtual bool UpdateFavoriteName(Category category, string newName)
        {
            // Updates the category object in place and stores the name under the key for its
            // subID, e.g. list 2 in "..._2"; always returns true.
            category.categoryName = newName;
            Tizen.TV.System.Vconf.SetString(FavoriteNameKey + category.subID, newName);
            return true;
        }

        public virtual bool IsTaiwanTunerlessProduct()
        {
            return false;
        }

        public virtual bool IsServiceIdInFavorite(ulong serviceId, ushort favoriteId)
        {
            var favorites = new Dictionary<byte, bool>();
            using (IService service = TVServiceAPI.Instance().CreateService())
            {
                service.GetFavorites(serviceId, ref favorites);
            }
            // False when the service's favourite map has no entry for this list.
            return favorites.TryGetValue((byte)favoriteId, out bool inFavorite) && inFavorite;
        }

        public virtual int GetMinChannelNumber()
        {
            return MinChannelNumber;
        }

        public virtual int GetMaxChannelNumber(bool isAnalog)
        {
            return isAnalog ? MaxAnalogChannelNumber : MaxDigitalChannelNumber;
        }

        public virtual ulong ChannelSourceIdToServiceId(string channelSourceId)
        {
            // "123" gives 123. Text that is not an unsigned number gives ulong.MaxValue, the same
            // not-found value GetChannelByMajorMinor uses.
            return ulong.TryParse(channelSourceId, out ulong serviceId) ? serviceId : ulong.MaxValue;
        }

        public virtual int NotifyServiceListUpdateByApp()
        {
            using (IService service = TVServiceAPI.Instance().CreateService())
            {
                return service.NotifyServiceListUpdateByApp();
            }
        }

        public virtual bool OnFirstFavoriteList(ulong serviceId)
        {
            // The first favourite list is list 1.
            return IsServiceIdInFavorite(serviceId, 1);
        }

        public virtual string GetFavoriteName(ushort favoriteId)
        {
            string name = Tizen.TV.System.Vconf.GetString(FavoriteNameKey + favoriteId);
            // An empty stored name falls back to a default, e.g. "Favorites 3" for list 3.
            return name.Length > 0 ? name : "Favorites " + favoriteId;
        }

        public virtual void SetApplication(FluxApplication application)
        {
            this.application = application;
        }

        public virtual FluxApplication GetApplication()
        {
            return application;
        }

        public virtual void ApplyBoosting(uint timeout)
        {
        }
    }
}
