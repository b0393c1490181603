using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Tizen.TV.Broadcast.TVService.Types;
using static Interop;

namespace Tizen.TV.Broadcast.BroadcastAppUtil
{
    public enum SortMode
    {
        /// <summary>
        /// Unknow = -1 lets the native side report an unset sort; the other values count up from 0.
        /// </summary>
        Unknow = -1,
        number,
        name,
        Favorite
    }

    public enum Category
    {
        /// <summary>
        /// Values are cast to and from the integers in the native JSON and API, so their order must
        /// stay the same.
        /// </summary>
        Unknow = -1,
        All = 0,
        Service_Type,
        Scrambled,
        Digital,
        Satellite,
        Bouquet,
        Favorite,
        Genre,
        Virtual,
        Hotel_Bank,
        Hotel_Genre,
        Hotel_Language
    }
    public class CCCategoryUtil
    {
        BroadcastAppUtilConnection connection;
        /// <summary>
        /// Constructing Privilege initialises the privilege checker and reads the process label, so
        /// creating this class can throw before the check runs.
        /// </summary>
        Privilege privilege = new Privilege();

        public CCCategoryUtil() {
            connection = new BroadcastAppUtilConnection();
            // The constructor throws MethodAccessException unless the platform privilege is
            // granted.
            privilege.Check();
        }
        /**
        * @brief This Method is used to set Current Category.
        * @param[in] mode TvMode.
        * @param[in] nav CC Navigation Mode Info.
        * @return true on success, otherwise false
        * @exception None
        * @pre None
        * @post None
        */
        public bool SetCurrentCategory(TvMode mode, CCNavigationModeInfo nav)
        {
            return connection.SetCurrentCategory(mode, nav);
        }

        /**
        * @brief This Method is used to get Current Category.
        * @param[in] mode TvMode.
        * @param[out] nav CC Navigation Mode Info.
        * @return true on success, otherwise false
        * @exception None
        * @pre None
        * @post None
        */
        public bool GetCurrentCategory(TvMode mode, out CCNavigationModeInfo nav)
        {
            // The pointer is always wrapped, even when the call fails, so the caller gets a
            // non-null nav whose native pointer may be zero.
            IntPtr ptr;
            ptr = new IntPtr();

            bool ret = connection.GetCurrentCategory(mode, ref ptr);

            // The wrapper takes ownership and its finalizer frees the pointer.
            nav  = new CCNavigationModeInfo(ptr);

            return ret;
        }

        /**
        * @brief This Method is used to Get Genre Categories.
        * @param[in] mode TvMode.
        * @param[out] list List<PairOfCategoryAndLable>.
        * @return true on success, otherwise false
        * @exception None
        * @pre None
        * @post None
        */
        public bool GetGenreCategories(TvMode mode, out List<KeyValuePair<CCNavigationModeInfo, string>> list)
        {
            string genreCategories = connection.GetGenreCategories(mode);

            list = new List<KeyValuePair<CCNavigationModeInfo, string>>();

            // A null string is not caught by this check; JArray.Parse then throws an exception
            // that is not a JsonReaderException.
            if (genreCategories == "")
            {
                Logger.Error("GenreCategories string is empty!");
                return false;
            }

            // Only malformed JSON is caught. A missing or mistyped field makes the casts throw
            // other exceptions, which reach the caller.
            try
            {
                JArray array = JArray.Parse(genreCategories);

                Logger.Debug("JObject count:" + array.Count);

                foreach (JToken jo in array)
                {
                    string name = (string)jo["name"];
                    // The numbers are cast straight to the enums, so a value outside the enum's
                    // range is kept as it is without an error.
                    Category eMode = (Category)(int)jo["eMode"];
                    SortMode eSort = (SortMode)(int)jo["eSort"];
                    // A negative or non-integer nParam makes this cast throw.
                    ulong nParam = (ulong)jo["nParam"];
                    bool isVirtGenre = (bool)jo["isVirtualChannelsGenre"];

                    Logger.Error("isVirtGenre:" + isVirtGenre.ToString());

                    CCNavigationModeInfo navInfo = new CCNavigationModeInfo(eMode, nParam, eSort, isVirtGenre);
                    // Entries keep the order of the JSON array; the name is the display label.
                    list.Add(new KeyValuePair<CCNavigationModeInfo, string>(navInfo, name));
                }
            }
            catch (JsonReaderException e)
            {
                Logger.Error("Exception occurred: " + e.Message);
                return false;
            }

            Logger.Debug("List size:" + list.Count);

            return true;
        }

        /**
        * @brief This Method is used to Get Virtual Channels Genre.
        * @param[in] mode TvMode.
        * @param[out] list List<PairOfCategoryAndLable>.
        * @return true on success, otherwise false
        * @exception None
        * @pre None
        * @post None
        */
        public bool GetVirtualChannelsGenre(TvMode mode, out List<KeyValuePair<CCNavigationModeInfo, string>> list)
        {
            string virtualChannelsGenre = connection.GetVirtualChannelsGenre(mode);

            list = new List<KeyValuePair<CCNavigationModeInfo, string>>();

            // On an empty string, list is still set to an empty list before false is returned.
            if (virtualChannelsGenre == "")
            {
                Logger.Error("Virtual channels genres list string is empty!");
                return false;
            }

            try
            {
                JArray array = JArray.Parse(virtualChannelsGenre);

                Logger.Debug("JObject count:" + array.Count);

                foreach (JToken jo in array)
                {
                    string name = (string)jo["name"];
                    Category eMode = (Category)(int)jo["eMode"];
                    SortMode eSort = (SortMode)(int)jo["eSort"];
                    ulong nParam = (ulong)jo["nParam"];
                    bool isVirtGenre = (bool)jo["isVirtualChannelsGenre"];

                    Logger.Error("isVirtGenre:" + isVirtGenre.ToString());

                    CCNavigationModeInfo navInfo = new CCNavigationModeInfo(eMode, nParam, eSort, isVirtGenre);
                    list.Add(new KeyValuePair<CCNavigationModeInfo, string>(navInfo, name));
                }
            }
            catch (JsonReaderException e)
            {
                Logger.Error("Exception occurred: " + e.Message);
                return false;
            }

            Logger.Debug("List size:" + list.Count);

            return true;
        }
    }
}
