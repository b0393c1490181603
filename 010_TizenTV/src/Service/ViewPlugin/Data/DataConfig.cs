/*
 * Holds shared configuration and event dispatch for the view plugin's data layer. DataDef exposes
 * constant ids and device feature flags; the flags come from system info or chipset properties,
 * are worked out on first read and cached in nullable backing fields. CategoryRootExtension
 * carries per-category settings whose sync ranges start from DataDef's default. DataEventHandler
 * is one process-wide list of IDataListener objects: SendDataEvent offers an event to them in
 * registration order and stops at the first that returns true, which also becomes its result.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.System.Config;
using Tizen.TV.UIFW.UIConfig;

namespace Tizen.TV.Service.ViewPlugin.Data
{
    public class DataDef
    {
        /// <summary>
        /// Returns -1 as the starting value for both sync range fields in CategoryRootExtension.
        /// </summary>
        public static int DEFAULT_SYNC_RANGE
        {
            get
            {
                //Keep sync range of home until primetime decision
                return -1;
            }
        }

        public static int RETRY_SLEEP_TIME
        {
            get
            {
                return 500;
            }
        }

        public static string FTE_KEY { get => "db/first_screen/fte_status"; }
        /// <summary>
        /// The first read asks system_info for a custom boolean and stores it in hotel_tv_flag;
        /// every later read returns the cached value without asking again.
        /// </summary>
        public static bool HOTEL_TV_FLAG { get { if (hotel_tv_flag == null) hotel_tv_flag = system_info.GetCustomBoolean("com.quavilor/featureconf/ep.eden_for_b2btv.support"); return (bool)hotel_tv_flag; } }
        public static bool OSCARS_CHIPSET { get { if (oscars_chipset == null) { oscars_chipset = FSSystemProperty.Chipset == "OSCARS"; } return (bool)oscars_chipset; } }
        public static bool SU2E_CHIPSET { get { if (su2e_chipset == null) { su2e_chipset = FSSystemProperty.Chipset == "KANTSU2E"; } return (bool)su2e_chipset; } }
        public static bool LOW_PERF_MODEL { get { if (low_perf_model == null) low_perf_model = FSSystemProperty.IsLightHome; return (bool)low_perf_model; } }
        /// <summary>
        /// Caches the OR of the two chipset checks and IsTizenLite; reading it also makes the
        /// chipset flags compute and cache their own values.
        /// </summary>
        public static bool MID_PERF_MODEL { get { if (mid_perf_model == null) mid_perf_model = SU2E_CHIPSET || OSCARS_CHIPSET || FSSystemProperty.IsTizenLite; return (bool)mid_perf_model; } }
        public static bool ANDROID_TV_FLAG { get { if (android_TV == null) android_TV = system_info.GetCustomBoolean("com.quavilor/featureconf/android_on_tizen.support"); return (bool)android_TV; } }
        public static string SYSTEM_TILE_ID { get => "d/menu.category"; }
        public static string PARTIAL_UI_LAUNCHER_ID { get => "d/partialuilauncher"; }
        public static string MEDIA_TILE_ID { get => "d/media.category"; }
        public static string ROOT_ID { get => "s/firstscreen"; }
        public static string SIDEBAR_PROCESS { get => "com.quavilor.tv.home.sidebar"; }
        public static bool CATEGORY_TAB_MODE { get => false; }
        /// <summary>
        /// A null field means the matching flag has not been read yet; each getter fills its field
        /// on the first read.
        /// </summary>
        private static bool? hotel_tv_flag = null;
        private static bool? oscars_chipset = null;
        private static bool? su2e_chipset = null;
        private static bool? low_perf_model = null;
        private static bool? mid_perf_model = null;
        private static bool? android_TV = null;

        /// <summary>
        /// Logs the event's name, then forwards the event through the IPCManager singleton.
        /// </summary>
        public static void SendBpiEvent(BPIEvent e)
        {
            FSLogger.InfoC($"{FSLogger.GetEnumName(e)}");
            Singleton<Tizen.TV.Service.ViewPlugin.Common.IPCManager>.GetInstance().SendEvent(e);
        }
    }

    /// <summary>
    /// UIData class is decribed widget data formatting for the UI screen(Home menu, Aggregation ...)
    /// </summary>
    public class UIData
    {
        /// <summary>
        /// exchange of information between Egine and other model, continue to development
        /// </summary>
        public Object extension { get; set; } = null;
    }

    public class CategoryRootExtension
    {
        // root for this category
        public string root_id { get; set; } = "";
        // id of Aggregation app
        public string app_id { get; set; } = "";
        public string bp_id { get; set; } = "";
        // syncronize the events of "tile", Apply range for the items registered in root to synchronize the events of "tile".
        // ex. If the value of "sync_range" is 1, when one tile gets a "parallaxshift" event, the aneighboring tiles also get events at the same time
        //      START         CURRENT       END
        //[1][2][3][4] -> [2][3][4][5] -> [3][4][5][6]
        public int sync_range { get; set; } = DataDef.DEFAULT_SYNC_RANGE;
        /// <summary>
        /// Starts from the same default as sync_range, DataDef.DEFAULT_SYNC_RANGE (-1).
        /// </summary>
        public int portrait_sync_range { get; set; } = DataDef.DEFAULT_SYNC_RANGE;
        // Preloading items with previous root
        public bool preloading { get; set; } = false;
        // Generate the composition item for "focused out" in AttachItem()
        public bool composition_item { get; set; } = false;
    }
    public class DataEventArgs
    {
        public object param1;
        public object param2;
        public object param3;
        public object param4;

        /// <summary>
        /// Only param1 is required; the single-object SendDataEvent overload fills param1 alone and
        /// leaves the other three null.
        /// </summary>
        public DataEventArgs(object param1, object param2 = null, object param3 = null, object param4 = null)
        {
            this.param1 = param1;
            this.param2 = param2;
            this.param3 = param3;
            this.param4 = param4;
        }
    }
    /// <summary>
    /// The presentation data's events to its listeners.
    /// </summary>
    public enum DataEvent
    {
        SetRoot,
        RequestMove,
        RequestMenu,
        SetFocus,
    }

    public interface IDataListener
    {
        bool OnDataEvent(DataEvent e, DataEventArgs param);
    }

    public class DataEventHandler
    {
        /// <summary>
        /// Registration order decides which listener is offered an event first.
        /// </summary>
        private List<IDataListener> listListener = new List<IDataListener>();
        private static readonly DataEventHandler instance = new DataEventHandler();

        public static DataEventHandler GetInstance()
        {
            return instance;
        }

        public void RegisterEvent(IDataListener listener)
        {
            FSLogger.DebugC($"register - {listener?.ToString()}");
            // Nothing checks for duplicates, so a listener registered twice is called twice for
            // one event unless its first call returns true.
            listListener.Add(listener);
        }

        public void UnregisterEvent(IDataListener listener)
        {
            // Unregistering a listener that is not in the list does nothing; Remove drops one
            // occurrence, so a listener registered twice stays in once.
            if (listListener.Contains(listener))
            {
                FSLogger.DebugC($"unregister - {listener.ToString()}");
                listListener.Remove(listener);
            }
        }

        public bool SendDataEvent(DataEvent e, object param = null)
        {
            return SendDataEvent(e, new DataEventArgs(param));
        }

        public bool SendDataEvent(DataEvent e, DataEventArgs args)
        {
            // The whole dispatch runs inside a CheckTime scope labelled with the event, and the
            // scope is disposed when the method returns, early return included.
            using (new CheckTime($"SendDataEvent: {e}"))
            {
                bool ret = false;
                // The list stays locked while every listener runs.
                lock (listListener)
                {
                    foreach (IDataListener listener in listListener)
                    {
                        ret = listener.OnDataEvent(e, args);
                        // The first true result ends the dispatch: with listeners A returning
                        // false and B returning true, C is never called and the result is true.
                        if (ret)
                        {
                            return ret;
                        }
                    }
                }
                // Reached only when no listener returned true, so this is false, and also false
                // when the list is empty.
                return ret;
            }
        }
    }
}
