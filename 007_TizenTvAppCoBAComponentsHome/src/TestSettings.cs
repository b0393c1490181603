/*
 * Collects static settings for the home components. These are the package install path and the
 * resource DLL names built on it, TV system flags read from platform config or the file system,
 * the home tab list stored as JSON in config, and config key paths for the rating lock. Lazily
 * computed values are kept in static fields after their first successful read and returned from
 * then on. Later changes to the underlying config or file are not picked up by these getters.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.System;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    public static class Globals
    {
        /// <summary>
        /// Null means the package path has not been queried yet; BASE_PATH fills it on first read.
        /// </summary>
        private static string basePath = null;
        public static string BASE_PATH
        {
            get
            {
                if (basePath == null)
                {
                    // Queries the install path for PACKAGE_ID, so PACKAGE_ID must already be
                    // initialized when this getter first runs.
                    basePath =  PackageManagerAgent.GetInstance().Path(PACKAGE_ID);
                    FSLogger.DebugC("[%s1] Base Path : [%s2]", PACKAGE_ID, basePath);
                }
                return basePath;
            }
        }
        /// <summary>
        /// Must stay declared above SHARED_LIB_PATH. Static initializers run in textual order, and
        /// SHARED_LIB_PATH reads BASE_PATH, which uses this ID; declared later, it would still be
        /// null at that moment.
        /// </summary>
        public static readonly string PACKAGE_ID = "com.quavilor.tv.coba.newhome";
        /// <summary>
        /// Computed once during type initialization, so the first access to any Globals member
        /// triggers the package path lookup; for a base path P this yields P + "/shared/res/".
        /// </summary>
        public static readonly string SHARED_LIB_PATH = BASE_PATH + "/shared/res/";
        public static readonly string HOME_COMMON_DLL = "HomeCommon.dll";
        public static readonly string RESOURCE_LOGIC_DLL = "ResourceHome.dll";
        public static readonly string TEXT_RESOURCE_DLL = "TextResourceHome.dll";
        public static readonly string TEXT_RESOURCE_LOCAL_DLL = "TextResourceHome.resources.dll";
        /// <summary>
        /// Both live TV IDs come from the same component name, each with a different second
        /// argument to Component.ComponentID.
        /// </summary>
        public static readonly string LIVETV_TV_ID = Component.ComponentID("s/livetv", "RF");
        
        public static readonly string LIVETV_TVPLUS_ID = Component.ComponentID("s/livetv", "TVPLUS"); 
    }

    public static class TVSystemInfo
    {
        /// <summary>
        /// Nullable caches: null means not yet read successfully, so a failed read leaves them null
        /// and the next access tries again.
        /// </summary>
        private static bool? isATSC;
        private static bool? isKOR;
        public static bool IsATSC
        {
            get
            {
                int mode;

                // When an exception occurs ( process crash/binding issue), ISDB is set to default.
                try
                {
                    // ATSC -> 0, other -> 1
                    if (isATSC == null)
                    {
                        FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.CONFIG_INT_TUNER_STANDARD, out mode);

                        // Any tuner standard value other than 0 counts as non-ATSC.
                        if (mode == 0)
                        {
                            isATSC = true;
                        }
                        else
                        {
                            isATSC = false;
                        }
                    }

                    return (bool)isATSC;
                }
                catch (Exception e)
                {
                    FSLogger.InfoC("Exception: %s1", e.Message);
                }
                // Reached only when the config read threw; the cache stays unset, so the next
                // access queries the config again.
                return false;
            }
        }

        public static bool IsKOR
        {
            get
            {
                // When an exception occurs ( process crash/binding issue), KOR is set to default.
                try
                {
                    if (isKOR == null)
                    {
                        // The custom boolean is cached after one successful read; an exception
                        // here leaves isKOR null, so the next access retries.
                        isKOR = Tizen.TV.System.Config.system_info.GetCustomBoolean("com.quavilor/featureconf/searchall.adult_lock");
                    }

                    return (bool)isKOR;
                }
                catch (Exception e)
                {
                    FSLogger.InfoC("Exception: %s1", e.Message);
                }
                return false;
            }
        }

        private static bool? sidebarMode;
        public static bool IsSideBarMode
        {
            get
            {
                if (sidebarMode == null)
                {
                    // The flag is only the presence of this file under DB.PATH_ROOT; its contents
                    // are never read, and the result is cached without any exception handling.
                    string path = DB.PATH_ROOT + "shared/res/SidebarMode";

                    sidebarMode = File.Exists(path);

                    FSLogger.ErrorC("SidebarMode : %s1", Convert.ToBoolean(sidebarMode) ? "T" : "F");
                }
                return (bool)sidebarMode;
            }
        }
    }

    /// <summary>
    /// Stores the tab list as serialized JSON under HomeTabList.
    /// </summary>
    public static class TabListInfo
    {
        /// <summary>
        /// Returns at once, because the compare-and-store runs on a task started through
        /// FSParallelThread.Task. Callers must not assume the config holds the new list when this
        /// method returns.
        /// </summary>
        public static void SetTabList(Dictionary<string, string> dic)
        {
            FSParallelThread.Task((o) =>
            {
                string oldtab;
                // Reading the stored value first lets the write below be skipped when nothing
                // changed.
                FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.HomeTabList, out oldtab);
                var newtab = JsonMap.Serialize(dic);
                // A null serialization result leaves the stored list untouched.
                if (newtab == null)
                {
                    FSLogger.DebugC("data is null");
                    return null;
                }
                // Writes only when the serialized text differs from the stored text, avoiding a
                // redundant config write.
                if (!string.Equals(newtab, oldtab))
                {
                    FSConfigAdapter.GetInstance().SetConfigStr(FSConfigAdapter.StrKey.HomeTabList, newtab);

                }
                return null;
            }, null, false, 5000);

        }

        public static Dictionary<string, string> GetTabCache()
        {
            // Serves as the fallback: if reading or deserializing throws, the caller gets this
            // empty dictionary instead of an exception.
            var retData = new Dictionary<string, string>();
            try
            {
                string config;
                FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.HomeTabList, out config);
                retData = JsonMap.Deserialize<Dictionary<string, string>>(config);
            }
            catch (Exception e)
            {
                FSLogger.Error(e);
            }
            return retData;
        }
    }
    /// <summary>
    /// Config key paths for the broadcasting program rating lock: one top-level key, six TV rating
    /// levels and two movie rating keys.
    /// </summary>
    public static class ProgramLockKey
    {
        public static readonly string PROGRAMLOCK = "db/menu/broadcasting/program-rating-lock";
        public static readonly string TV_Y = "db/menu/broadcasting/program_rating_lock/tv_rating/tv_y";
        public static readonly string TV_Y7 = "db/menu/broadcasting/program_rating_lock/tv_rating/tv_y7";
        public static readonly string TV_G = "db/menu/broadcasting/program_rating_lock/tv_rating/tv_g";
        public static readonly string TV_PG = "db/menu/broadcasting/program_rating_lock/tv_rating/tv_pg";
        public static readonly string TV_14 = "db/menu/broadcasting/program_rating_lock/tv_rating/tv_14";
        public static readonly string TV_MA = "db/menu/broadcasting/program_rating_lock/tv_rating/tv_ma";
        public static readonly string MOVIE_RATING = "db/menu/broadcasting/program_rating_lock/movie_rating";
        public static readonly string MOVIE_RATING_NR = "db/menu/broadcasting/program_rating_lock/movie_rating_nr";
    }
}
