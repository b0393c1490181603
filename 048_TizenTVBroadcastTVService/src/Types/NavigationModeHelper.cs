/*
 * Turns a navigation mode, with an optional sort mode and id, into conditions on a CriteriaHelper
 * using fixed integer column numbers. Both public GetNavigationCriteria overloads pass into one
 * private overload: the first supplies id 0, the second supplies the default sort.
 * GetOptimumCriteria builds a channel-number lookup. GetServiceProfileList asks the TVServiceAPI
 * service utility to map a TV mode's service mode to a profile. The criteria is changed in place
 * and new conditions are added to whatever it already holds.
 */
using System.Collections.Generic;
using Tizen.TV.Broadcast.TVService.API;
using Tizen.TV.Broadcast.TVService.API.Interface;

namespace Tizen.TV.Broadcast.TVService.Types
{
    public class NavigationModeHelper
    {
        /// <summary>
        /// Column numbers passed to CriteriaHelper. Changing one changes which column every
        /// condition on that constant targets.
        /// </summary>
        private const int ColumnServiceMode = 1;
        private const int ColumnStreamType = 9;
        private const int ColumnChannelMajor = 13;
        private const int ColumnChannelMinor = 14;
        private const int ColumnServiceName = 16;
        private const int ColumnServiceType = 17;
        private const int ColumnAttribute = 23;
        private const int ColumnFreeCaMode = 29;
        private const int ColumnFavoMembership = 63;
        private const int ColumnFavoIndex = 64;
        private const int ColumnBouquet = 65;
        private const int ColumnLNBIndex = 71;
        private const int ColumnGenre = 114;

        public static bool GetNavigationCriteria(NavigationMode naviMode, ref CriteriaHelper criteria, NavigationSortMode sortMode = NavigationSortMode.Default)
        {
            return GetNavigationCriteria(naviMode, sortMode, 0, ref criteria);
        }

        public static bool GetNavigationCriteria(NavigationMode naviMode, ulong id, ref CriteriaHelper criteria)
        {
            return GetNavigationCriteria(naviMode, NavigationSortMode.Default, id, ref criteria);
        }

        /// <summary>
        /// Creates a service utility on each call and returns a list holding exactly one profile.
        /// </summary>
        public static List<int> GetServiceProfileList(TvMode tvMode)
        {
            IServiceUtility serviceUtility = TVServiceAPI.Instance().CreateServiceUtility();
            List<int> profileList = new List<int>();
            profileList.Add((int)serviceUtility.ServiceModeToServiceProfile(tvMode.serviceMode));

            return profileList;
        }

        public static bool GetOptimumCriteria(ushort major, ushort minor, ref CriteriaHelper criteria,
                                              NavigationMode naviMode = NavigationMode.All)
        {
            // The ushort arguments bind to the int overload of Where.
            criteria.Where(ColumnChannelMajor, major);
            // A minor of 65535 adds no minor condition, so the lookup matches on the major number
            // alone.
            if(minor != 65535) criteria.Where(ColumnChannelMinor, minor);
            // Radio adds the same service type condition (2) that the Radio navigation case uses.
            if (naviMode == NavigationMode.Radio) criteria.Where(ColumnServiceType, 2);
            criteria.NavigationMode = (int)naviMode;
            return true;
        }

        private static bool GetNavigationCriteria(NavigationMode naviMode, NavigationSortMode sortMode, ulong id, ref CriteriaHelper criteria)
        {
            switch (naviMode)
            {
                case NavigationMode.All:
                    // Matches every service whose type is not -1.
                    criteria.WhereNot(ColumnServiceType, -1);
                    break;
                case NavigationMode.Full:
                    criteria.Where(ColumnAttribute, 0);
                    break;
                case NavigationMode.Favorites:
                    // The ulong id is cast to int unchecked, so ids above int range wrap. For
                    // example, 4294967297 becomes 1. This case returns early, so the sort mode is
                    // ignored and criteria.NavigationMode keeps its previous value.
                    criteria.Where(ColumnFavoMembership, (int)id);
                    criteria.OrderBy(ColumnFavoIndex);
                    return true;
                case NavigationMode.Satellite:
                    criteria.Where(ColumnLNBIndex, (int)id);
                    break;
                case NavigationMode.Bouquets:
                    // Unlike the other id cases, this uses the ulong overload, so the full id is
                    // kept and stored as its signed 64-bit string.
                    criteria.Where(ColumnBouquet, id);
                    break;
                case NavigationMode.Genres:
                    criteria.Where(ColumnGenre, (int)id);
                    break;
                case NavigationMode.Scrambled:
                    // Boolean conditions are stored as "1" for true and "0" for false.
                    criteria.Where(ColumnFreeCaMode, true);
                    break;
                case NavigationMode.Free:
                    criteria.Where(ColumnFreeCaMode, false);
                    break;
                case NavigationMode.Analog:
                    criteria.Where(ColumnStreamType, false);
                    break;
                case NavigationMode.Digital:
                    criteria.Where(ColumnStreamType, true);
                    break;
                case NavigationMode.TV:
                    criteria.Where(ColumnServiceType, 1);
                    break;
                case NavigationMode.Radio:
                    criteria.Where(ColumnServiceType, 2);
                    break;
                case NavigationMode.Other:
                    criteria.Where(ColumnServiceType, 3);
                    break;
                case NavigationMode.Virtual:
                    criteria.Where(ColumnServiceMode, 9);
                    break;
                default:
                    // An unhandled mode returns false and leaves the criteria unchanged.
                    return false;
            }

            // Only BYNAmE adds a sort key, ordering by service name ascending. Other non-default
            // values add nothing.
            if (NavigationSortMode.Default != sortMode)
            {
                switch (sortMode)
                {
                    case NavigationSortMode.BYNAmE:
                        criteria.OrderBy(ColumnServiceName);
                        break;
                    default:
                        break;
                }
            }

            // The mode is stored as its integer value, which is what GetOptimumCriteria also does.
            criteria.NavigationMode = (int)naviMode;
            return true;
        }
    }
}
