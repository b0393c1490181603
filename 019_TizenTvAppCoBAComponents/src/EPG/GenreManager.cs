/*
 * Keeps the ordered set of EPG genre entries that the tile components read. SetGenreData rebuilds
 * a dictionary from scratch: an optional launcher entry first, then one entry per virtual-channel
 * genre, reported through a service navigation for the virtual EPG channel, each with the next
 * index. The layer cache calls SetGenreData before listing tiles; tiles, their elements and the
 * layer's KPI then read the same dictionary through the shared instance. Two feature-configuration
 * flags are read through system_info: the genre-filter flag is cached after its first read, while
 * the smart-monitor flag is read again on every rebuild.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using Tizen.TV.Broadcast.Hybridcast;
using Tizen.TV.Broadcast.TVService.API.Interface;
using Tizen.TV.Broadcast.TVService.Types;
using Tizen.TV.Broadcast.TVService;
using Tizen.TV.Service.CoBA.Common;
using static Tizen.TV.Broadcast.TVService.Types.NavigationMode;
using Tizen.TV.System.Config;
using Tizen.TV.Broadcast.BroadcastAppUtil;

namespace Tizen.Tv.App.CoBA.Components.EPG
{
    class GenreManager
    {
        static private GenreManager instance;
        /// <summary>
        /// Created on first access; every caller shares this instance and its dictionary.
        /// </summary>
        static internal GenreManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new GenreManager();
                }
                return instance;
            }
        }


        private Dictionary<string, GenreData> DictGenreDatas { get; set; } = new Dictionary<string, GenreData>();
        private bool? genreFilterSupport;
        /// <summary>
        /// The first read calls GetGenreFilterSupportFromFMS, which always leaves the field
        /// non-null, so the cast cannot fail afterwards.
        /// </summary>
        public bool GenreFilterSupport
        {
            get
            {
                if (genreFilterSupport == null)
                {
                    GetGenreFilterSupportFromFMS();
                }

                return (bool)genreFilterSupport;
            }
        }

        internal void SetGenreData()
        {
            // Entries from an earlier rebuild are discarded, so keys that no longer exist fall
            // back to GetGenreData's default.
            DictGenreDatas.Clear();

            int index = 0;

            // The launcher is skipped only on a smart monitor that has no TV Plus services; in
            // that case index stays 0 and the first genre takes index 0.
            if (!IsSmartMonitor() || TVPlusExist())
            {
                // EPG Launcher
                DictGenreDatas.Add(Const.EPG_LAUNCHER, new GenreData(Const.EPG_LAUNCHER, index++));
            }

            // Genre
            IServiceNavigation serviceNavigation = TVServiceAPI.Instance().CreateServiceNavigation(Profile.Main, (ushort)ServiceId.VIRTUAL_CHANNEL_EPG);
            // If no navigation is created, the dictionary holds at most the launcher entry.
            if (serviceNavigation != null)
            {
                TvMode curTvModel = new TvMode();
                if (curTvModel != null)
                {
                    // Genres are read only when GetTvMode returns a positive value; otherwise the
                    // rebuild ends with just the launcher.
                    if (serviceNavigation.GetTvMode(curTvModel) > 0)
                    {
                        List<KeyValuePair<CCNavigationModeInfo, string>> genreList = new List<KeyValuePair<CCNavigationModeInfo, string>>();

                        CCCategoryUtil categoryUtil = new CCCategoryUtil();
                        if (categoryUtil != null && categoryUtil.GetVirtualChannelsGenre(curTvModel, out genreList))
                        {
                            foreach (KeyValuePair<CCNavigationModeInfo, string> genre in genreList)
                            {
                                // Keys are decimal strings of the genre id, so they cannot collide
                                // with the launcher key; a genre id that repeats would make
                                // Dictionary.Add throw ArgumentException.
                                String id = genre.Key.GetGenreId().ToString();
                                FSLogger.Debug($"CCCategoryUtil::GetVirtualChannelsGenre Key={genre.Key}, Value={genre.Value}, GenreID={id}");

                                if (id != null)
                                {
                                    // index keeps counting from the launcher, so with the launcher
                                    // present the genres are numbered 1, 2, 3 and so on.
                                    DictGenreDatas.Add(id, new GenreData(id, index++, genre.Value));
                                }
                            }
                        }
                        else
                        {
                            FSLogger.Error("CCCategoryUtil::GetVirtualChannelsGenre fail");
                        }
                    }
                }

                // The navigation is disposed after the genres are read, whether or not they could
                // be read.
                serviceNavigation.Dispose();
            }
        }

        internal int GetItemCount()
        {
            return DictGenreDatas.Count;
        }

        internal Dictionary<string, GenreData> GetGenreDatas()
        {
            return DictGenreDatas;
        }

        /// <summary>
        /// A missing key returns the UIData of a fresh, empty GenreData, which is not added to the
        /// dictionary.
        /// </summary>
        public UIData GetGenreData(string key)
        {
            if (DictGenreDatas.ContainsKey(key))
            {
                return DictGenreDatas[key].UIData;
            }

            return new GenreData().UIData;
    }

        /// <summary>
        /// Sets the cached field used by GenreFilterSupport; the property ignores the return value.
        /// </summary>
        private bool GetGenreFilterSupportFromFMS()
        {
            string key = "com.quavilor/featureconf/broadcasting.epg.tvplus.genre_filter_support";
            
            try
            {
                genreFilterSupport = system_info.GetCustomBoolean(key);
                FSLogger.Info($"FMS Key={key} Value={genreFilterSupport}");
            }
            catch(Exception e)
            {
                FSLogger.ErrorC($"Exception : GetCustomBoolean(%s1) %s2 ", key, e.Message);
                // A read failure counts as unsupported and is cached, so it is not retried in this
                // process.
                genreFilterSupport = false;
            }

            return (bool)genreFilterSupport;
        }

        /// <summary>
        /// Not cached: each SetGenreData call queries the configuration again, and an exception is
        /// treated as false.
        /// </summary>
        private bool IsSmartMonitor()
        {
            bool ret = false;

            string key = "com.quavilor/featureconf/product.smart_monitor_feature_support";

            try
            {
                ret = system_info.GetCustomBoolean(key);
                FSLogger.Info($"FMS Key={key} Value={ret}");
            }
            catch (Exception e)
            {
                FSLogger.ErrorC($"Exception : GetCustomBoolean(%s1) %s2 ", key, e.Message);
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// True only when the TV Plus criteria can be built and GetServiceCount returns a positive
        /// result with a count above 0; the &amp;&amp; chain skips the count when the criteria
        /// fail.
        /// </summary>
        private bool TVPlusExist()
        {
            bool ret = false;

            IServiceNavigation serviceNavigation = TVServiceAPI.Instance().CreateServiceNavigation(Profile.Main,
                (ushort)ServiceId.VIRTUAL_CHANNEL_EPG);
            if (serviceNavigation != null)
            {
                int tvPlusCount = 0;
                CriteriaHelper tvPlusConditions = new CriteriaHelper();
                ret = NavigationModeHelper.GetNavigationCriteria(NavigationMode.TVPLUS_CHANNELS, ref tvPlusConditions)
                && serviceNavigation.GetServiceCount(tvPlusConditions, ref tvPlusCount) > 0 && tvPlusCount > 0;

                // Disposed right after counting; a null navigation gives false.
                serviceNavigation.Dispose();
            }

            return ret;
        }
    }
}
