using System.Collections.Generic;
using Tizen.TV.Broadcast.TVService;
using Tizen.TV.Broadcast.TVService.API.Interface;
using Tizen.TV.Broadcast.TVService.Types;

namespace Tizen.TV.App.ChannelList.Common
{
    /// <summary>
    /// The current category and the service ids of each category, read from the broadcast service
    /// once and kept until invalidated
    /// </summary>
    public static class CategoryCache
    {
        private static readonly Dictionary<Category, List<ulong>> services = new Dictionary<Category, List<ulong>>();

        public static Category CurrentCategory { get; set; } = Category.CategoryAll;

        /// <summary>
        /// The service list asked for: the displayable one, without the deleted channels; the channel manager's holds
        /// them too, to restore them
        /// </summary>
        internal static ServiceListType ListType => TVSUtil.GetContext()?.appName == ApplicationName.ChannelManager
            ? ServiceListType.ALL : ServiceListType.Displayable;

        /// <summary>
        /// The service ids of a category in the service's order
        /// </summary>
        public static List<ulong> GetServices(Category category)
        {
            lock (services)
            {
                if (services.TryGetValue(category, out var cached))
                {
                    return new List<ulong>(cached);
                }
            }
            CriteriaHelper criteria = new CriteriaHelper();
            criteria.Fetch(CriteriaItemEnum.ServiceId);
            NavigationModeHelper.GetNavigationCriteria(GetNavigationMode(category.id), (ulong)category.subID, ref criteria);
            var serviceDataCollection = new List<ServiceData>();
            using (IServiceNavigation navigation = TVServiceAPI.Instance().CreateServiceNavigation(Profile.Main))
            {
                navigation.GetServiceList(criteria, serviceDataCollection, new TvMode(), ListType);
            }
            List<ulong> result = serviceDataCollection.ConvertAll(s => s.GetServiceId());
            Logger.Debug($"category={category}, count={result.Count}");
            lock (services)
            {
                services[category] = result;
            }
            return new List<ulong>(result);
        }

        private static NavigationMode GetNavigationMode(Category.ID id)
        {
            switch (id)
            {
                case Category.ID.Favorite:
                    return NavigationMode.Favorites;
                case Category.ID.Genre:
                case Category.ID.HotelGenre:
                    return NavigationMode.Genres;
                default:
                    return NavigationMode.All;
            }
        }

        /// <summary>
        /// Forgets the service lists, so they are read again
        /// </summary>
        public static void Invalidate()
        {
            lock (services)
            {
                services.Clear();
            }
        }

        /// <summary>
        /// Makes All the current category again
        /// </summary>
        public static void InvalidateCurrentCategory()
        {
            CurrentCategory = Category.CategoryAll;
        }
    }
}
