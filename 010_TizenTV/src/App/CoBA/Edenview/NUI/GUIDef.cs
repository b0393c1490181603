/*
 * Holds app-wide UI constants, shared mutable flags and device capability values. Most capability
 * properties read a system or vconf value on first access and cache it in a nullable static field,
 * so later reads do not query again. The window size is cached the same way and is refreshed only
 * by ResetWindowSize. On a failed read, some properties cache false, some return a default without
 * caching so the next access retries, and the rest let the exception reach the caller. It also
 * forwards BPI events over IPC and passes sidebar auto-hide requests to a delegate that other code
 * assigns.
 */
using System;
using Newtonsoft.Json;
using Tizen.NUI;
using Tizen.TV.FLUX;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.System.Config;
using Tizen.TV.System;
using Tizen.TV.UIFW.UIConfig;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.ViewPlugin.Common;


namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    /// <summary>
    /// FSGUIConfig
    /// </summary>
    public class GUIDef
    {
        /// <summary>
        /// Shared by WINDOW_WIDTH and WINDOW_HEIGHT: whichever is read first fetches the size for
        /// both, and afterwards only ResetWindowSize replaces it.
        /// </summary>
        private static UnitSize window_size = null;
        /// <summary>
        /// WINDOW_WIDTH
        /// </summary>
        public static int WINDOW_WIDTH
        {
            get
            {
                if (window_size == null)
                {
                    window_size = TVWindow.GetWindowUnitSize(Tizen.NUI.Window.Instance);
                }
                // Once the size is cached, a later change to the window size is not seen here
                // until ResetWindowSize is called.
                return window_size.Width;
            }
        }
        /// <summary>
        /// WINDOW_HEIGHT
        /// </summary>
        public static int WINDOW_HEIGHT
        {
            get
            {
                if (window_size == null)
                {
                    window_size = TVWindow.GetWindowUnitSize(Tizen.NUI.Window.Instance);
                }
                return window_size.Height;
            }
        }
        /// <summary>
        /// Zero marks the value as not yet chosen; the getter picks 400 in debug mode and 200
        /// otherwise, and keeps that value for later reads.
        /// </summary>
        private static int timeoutTick = 0;
        /// <summary>
        /// timeoutTick
        /// </summary>
        public static int LAUNCH_TIMEOUT_TICK{
            get {
                if (timeoutTick == 0)
                {
                    // FSSystemProperty.IsDebugMode is read only on the first access, so switching
                    // modes later does not change the cached tick.
                    if (FSSystemProperty.IsDebugMode)
                    {
                        timeoutTick = 400;
                    }
                    else
                    {
                        timeoutTick = 200;
                    }
                }
                return timeoutTick;
            }
        }
        private static bool? lite_memory_support = null;
        /// <summary>
        /// check whether lite_memory is supported
        /// </summary>
        public static bool LITE_MEMORY_SUPPORT
        {
            get
            {
                try
                {
                    // The feature is read once; if the read throws, the catch stores false, so the
                    // failure is remembered and the read is not retried.
                    if (lite_memory_support == null)
                    {
                        lite_memory_support = system_info.GetCustomBoolean("com.quavilor/featureconf/product.lite_memory.support");
                        FSLogger.ErrorC("lite_memory_support[%s1]", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, lite_memory_support.Value ? "true" : "false");
                    }
                }
                catch
                {
                    // Storing false here means a device whose read failed is treated as lacking
                    // lite memory from then on.
                    lite_memory_support = false;
                    FSLogger.ErrorC("Error to read com.quavilor/featureconf/product.lite_memory.support. lite_memory_support[false]");
                }
                // Both paths leave the field set, so Value is read from a non-null field here.
                return lite_memory_support.Value;
            }
        }

        /// <summary>
        /// Reset the size of the window based on current orientation if main window size is changed
        /// </summary>
        public static void ResetWindowSize()
        {
            // Overwrites the cache shared by WINDOW_WIDTH and WINDOW_HEIGHT, and with it the sizes
            // returned by the UnitSize properties built from them.
            window_size = TVWindow.GetWindowUnitSize(Tizen.NUI.Window.Instance);
        }

        /// <summary>
        /// WINDOW_UNIT_WIDTH
        /// </summary>
        public static int WINDOW_UNIT_WIDTH => WINDOW_WIDTH;

        /// <summary>
        /// WINDOW_UNIT_HEIGHT
        /// </summary>
        public static int WINDOW_UNIT_HEIGHT => WINDOW_HEIGHT;

        /// <summary>
        /// SIDEBAR_FOLDED_WIDTH
        /// </summary>
        public static int SIDEBAR_FOLDED_WIDTH => 14;

        /// <summary>
        /// SIDEBAR_SPREAD_WIDTH
        /// </summary>
        public static int SIDEBAR_SPREAD_WIDTH => 30;

        /// <summary>
        /// DEFAULT_SYNC_RANGE
        /// </summary>
        public static int DEFAULT_SYNC_RANGE => -1;
        /// <summary>
        /// RETRY_SLEEP_TIME
        /// </summary>
        public static int RETRY_SLEEP_TIME => 500;

        /// <summary>
        /// window control enable
        /// </summary>
        public static bool WINDOW_CONTROL_ENABLE { get; set; } = true;

        /// <summary>
        /// SIDEBAR_EXTENDED_WIDTH
        /// </summary>
        public static int SIDEBAR_EXTENDED_WIDTH => SIDEBAR_FOLDED_WIDTH + SIDEBAR_SPREAD_WIDTH;

        /// <summary>
        /// static invalidate flag for animation time
        /// </summary>
        public static int TIZEN_LITE_ANIMATION_DURATION = 16;

        /// <summary>
        /// DEFAULT_CONTENT_VIEW_UNITSIZE
        /// </summary>
        public static UnitSize DEFAULT_CONTENT_VIEW_UNITSIZE => new UnitSize(WINDOW_UNIT_WIDTH, WINDOW_UNIT_HEIGHT);

        /// <summary>
        /// NEXTHOME_APP_ID
        /// </summary>

        public static string NEXTHOME_APP_ID => "com.quavilor.tv.csfs";

        /// <summary>
        /// FTE_KEY
        /// </summary>
        public static string FTE_KEY => "db/first_screen/fte_status";

        /// <summary>
        /// Built on each access from NEXTHOME_APP_ID, so the path follows whatever that property
        /// returns.
        /// </summary>
        public static string HOME_COLORTABLE => ResourceUtility.GetResourcePath(NEXTHOME_APP_ID, "HomeCustom_ColorTable.json");

        /// <summary>
        /// Animation support flag
        /// </summary>
        private static bool? animation_support = null;

        /// <summary>
        /// ANIMATION_SUPPORT
        /// </summary>
        public static bool ANIMATION_SUPPORT
        {
            get
            {
                // Taken from FSSystemProperty once; later changes to that property are not
                // reflected.
                if (animation_support == null)
                {
                    animation_support = FSSystemProperty.IsAnimationSupport;
                }
                return animation_support.Value;
            }
        }
        /// <summary>
        /// premium_animation support flag
        /// </summary>
        private static bool? premium_animation_support = null;
        /// <summary>
        /// PREMIUM_ANIMATION support
        /// </summary>
        public static bool PREMIUM_ANIMATION_SUPPORT
        {
            get
            {
                if (premium_animation_support == null)
                {
                    // Cached separately from ANIMATION_SUPPORT, and copied from FSSystemProperty
                    // on its own first access.
                    premium_animation_support = FSSystemProperty.IsPremiumAnimationSupport;
                }
                return premium_animation_support.Value;
            }
        }

        /// <summary>
        ///portrait mode
        /// </summary>
        private static bool? frame_portrait_tv_flag = null;
        /// <summary>
        /// FRAME_POTRAIT_TV_FLAG
        /// </summary>
        public static bool FRAME_POTRAIT_TV_FLAG
        {
            get
            {
                if (frame_portrait_tv_flag == null)
                {
                    // Unlike the port and multiview readers below, there is no try block here. If
                    // the read throws, the exception reaches the caller and the field stays null,
                    // so the next access reads again.
                    frame_portrait_tv_flag = system_info.GetCustomBoolean("com.quavilor/featureconf/frame_portrait_mode_support");
                }
                return frame_portrait_tv_flag.Value;
            }
        }

        /// <summary>
        /// Maintenance mode flag
    /// </summary>
        private static bool? maintenance_mode = null;
        /// <summary>
        /// MAINTENANCE_MODE
        /// </summary>
        public static bool MAINTENANCE_MODE
        {
            get
            {
                if (maintenance_mode == null)
                {
                    // Get value from vconf key
                    Vconf.GetInt("db/menu/maintenance_mode", out int value);
                    // Only a stored value of exactly 1 counts as maintenance mode, and any other
                    // number gives false. The result is cached, so a later change to the key is
                    // not seen.
                    maintenance_mode = (value == 1);
                }
                return maintenance_mode.Value;
            }
        }

        /// <summary>
        /// Block focus flag
        /// </summary>
        public static bool DUMMY_FOCUS { get; set; } = false;

        
        /// <summary>
        /// FLOATING_PAGE_VISIBLE
        /// </summary>
        public static bool FLOATING_PAGE_VISIBLE { get; set; } = false;

        /// <summary>
        /// Next focus target view
        /// </summary>
        public static string NEXT_FOCUS_ID = null;

        /// <summary>
        /// Sero Tv flag
        /// </summary>
        private static bool? sero_tv_flag = null;
        /// <summary>
        /// SERO_TV_FLAG
        /// </summary>
        public static bool SERO_TV_FLAG
        {
            // The same lazy pattern as the other flags: the first successful read is kept in the
            // static field from then on.
            get
            {
                if (sero_tv_flag == null)
                {
                    sero_tv_flag = system_info.GetCustomBoolean("com.quavilor/featureconf/display_rotator_supported");
                }
                return sero_tv_flag.Value;
            }
        }

        /// <summary>
        /// Hotel Tv flag
        /// </summary>
        private static bool? hotel_tv_flag = null;
        /// <summary>
        /// HOTEL_TV_FLAG
        /// </summary>
        public static bool HOTEL_TV_FLAG
        {
            get
            {
                if (hotel_tv_flag == null)
                {
                    hotel_tv_flag = system_info.GetCustomBoolean("com.quavilor/featureconf/ep.eden_for_b2btv.support");
                }
                return hotel_tv_flag.Value;
            }
        }

        private static bool? android_TV = null;
        /// <summary>
        /// ANDROID_TV_FLAG
        /// </summary>
        public static bool ANDROID_TV_FLAG
        {
            get
            {
                if (android_TV == null)
                {
                    // The same uncaught read as FRAME_POTRAIT_TV_FLAG; an exception leaves
                    // android_TV null.
                    android_TV = system_info.GetCustomBoolean("com.quavilor/featureconf/android_on_tizen.support");
                }
                return android_TV.Value;
            }
        }

        private static bool? oscars_chipset = null;
        /// <summary>
        /// OSCARS_CHIPSET
        /// </summary>
        public static bool OSCARS_CHIPSET
        {
            get
            {
                if (oscars_chipset == null)
                {
                    // An exact, case-sensitive comparison against the chipset name; the result is
                    // cached on first access.
                    oscars_chipset = (FSSystemProperty.Chipset == "OSCARS");
                }
                return oscars_chipset.Value;
            }
        }

        private static bool? su2e_chipset = null;
        /// <summary>
        /// SU2E_CHIPSET
        /// </summary>
        public static bool SU2E_CHIPSET
        {
            get
            {
                if (su2e_chipset == null)
                {
                    su2e_chipset = (FSSystemProperty.Chipset == "KANTSU2E");
                }
                return su2e_chipset.Value;
            }
        }

        private static bool? nikel_chipset = null;
        /// <summary>
        /// NIKEL_CHIPSET
        /// </summary>
        public static bool NIKEL_CHIPSET
        {
            get
            {
                if (nikel_chipset == null)
                {
                    // The cached comparison keeps its first result even if
                    // FSSystemProperty.Chipset reports a different value later.
                    nikel_chipset = (FSSystemProperty.Chipset == "NIKEL");
                }
                return nikel_chipset.Value;
            }
        }
        private static bool? isMLEDModel = null;
        /// <summary>
        /// IsMLEDModel
        /// </summary>
        public static bool IsMLEDModel
        {
            get
            {
                if (isMLEDModel == null)
                {
                    // The && short-circuits, so IsDevicePBPSupport and its log line run only when
                    // MLED multiview support is reported true. Either way the combined result is
                    // cached, even when a failed sub-read supplied a default.
                    isMLEDModel = IsSupportMLEDMultiview && IsDevicePBPSupport();
                }
                return isMLEDModel.Value;
            }
        }

        /// <summary>
        /// Returns if PBP is supported on the device
        /// </summary>
        /// <returns>bool</returns>
        private static bool IsDevicePBPSupport()
        {
            // Supported only when both values are nonzero; for example, start port 1 with 0 ports
            // gives false. Because the port readers return 0 on a failed read, a read error also
            // yields false.
            var isSupport = !(PBPStartPort == 0 || PBPNumOfPort == 0);
            // The only caller is IsMLEDModel, whose cached result means this runs at most once.
            FSLogger.ErrorC("IsDevicePBPSupport isSupport[%s1]", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, isSupport? "T" : "F");
            return isSupport;
        }

        private static int? startPort = null;
        /// <summary>
        /// MLED StartPort
        /// </summary>
        private static int PBPStartPort
        {
            get
            {
                // A cached value returns early; the field is set only when the read succeeds.
                if (startPort.HasValue)
                {
                    return startPort.Value;
                }
                try
                {
                    // If this throws, startPort stays null because the assignment never completes.
                    startPort = system_info.GetCustomInt(VDFMS_PBP_HDMI_START_PORT);
                }
                catch(Exception e)
                {
                    FSLogger.ErrorC("Fail to get [%s1]. error [%s2]", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, VDFMS_PBP_HDMI_START_PORT, e.Message);
                    // Returns 0 without caching it, so each later access retries the read.
                    return 0;
                }
                return startPort.Value;
            }
        }

        private static bool? isMultiviewSupport = null;
        /// <summary>
        /// Multiview support
        /// </summary>
        public static bool IsMultiViewSupport
        {
            get
            {
                if (isMultiviewSupport.HasValue)
                {
                    return isMultiviewSupport.Value;
                }
                try
                {
                    // A successful read caches true or false, and the early return above then
                    // skips system_info on every later access.
                    isMultiviewSupport = system_info.GetCustomBoolean(FMS_MULTIVIEW_SUPPORT);
                }
                catch (Exception e)
                {
                    FSLogger.ErrorC("Fail to get [%s1]. error [%s2]", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, FMS_MULTIVIEW_SUPPORT, e.Message);
                    // Returns false without storing it, so the read is tried again on the next
                    // access, unlike LITE_MEMORY_SUPPORT, which caches false.
                    return false;
                }
                return isMultiviewSupport.Value;
            }
        }
        private static int? numOfPort = null;
        /// <summary>
        /// MLED NumOfPort
        /// </summary>
        private static int PBPNumOfPort
        {
            get
            {
                if (numOfPort.HasValue)
                {
                    return numOfPort.Value;
                }
                try
                {
                    numOfPort = system_info.GetCustomInt(VDFMS_PBP_HDMI_NUM_OF_PORT);
                }
                catch (Exception e)
                {
                    FSLogger.ErrorC("Fail to get [%s1]. error [%s2]", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, VDFMS_PBP_HDMI_NUM_OF_PORT, e.Message);
                    // As with PBPStartPort, 0 is returned but not cached, and IsDevicePBPSupport
                    // treats it as no PBP support.
                    return 0;
                }
                return numOfPort.Value;
            }
        }

        /// <summary>
        /// Feature keys passed to system_info by the PBP, multiview and MLED readers in this class.
        /// </summary>
        private static readonly string VDFMS_PBP_HDMI_START_PORT = "com.quavilor/featureconf/pbp_hdmi.start_port";
        private static readonly string VDFMS_PBP_HDMI_NUM_OF_PORT = "com.quavilor/featureconf/pbp_hdmi.num_of_port";
        private static readonly string VDFMS_MLED_MULTIVIEW_SUPPORT = "com.quavilor/featureconf/4hdmi_multiview.support";
        private static readonly string FMS_MULTIVIEW_SUPPORT = "com.quavilor/featureconf/multiview.support";

        /// <summary>
        /// Null means either not read yet or the last read failed; the getter cannot tell these
        /// apart and simply retries.
        /// </summary>
        private static bool? isMLEDMultiviewSupport = null;
        /// <summary>
        /// MLED Multiview support
        /// </summary>
        private static bool IsSupportMLEDMultiview
        {
            get
            {
                // Only a successful read is stored; on failure the catch returns false and leaves
                // the field empty so the read is retried.
                if (!isMLEDMultiviewSupport.HasValue)
                {
                    try
                    {
                        isMLEDMultiviewSupport = system_info.GetCustomBoolean(VDFMS_MLED_MULTIVIEW_SUPPORT);
                    }
                    catch (Exception e)
                    {
                        FSLogger.ErrorC("Fail to get [%s1]. error [%s2]", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, VDFMS_MLED_MULTIVIEW_SUPPORT, e.Message);
                        return false;
                    }
                }
                // Reached only after a successful read, so the field has a value.
                return isMLEDMultiviewSupport.Value;

            }
        }

        /// <summary>
        /// if low_perf
        /// </summary>
        private static bool? low_perf_model = null;
        /// <summary>
        /// LOW_PERF_MODEL
        /// </summary>
        public static bool LOW_PERF_MODEL
        {
            get
            {
                if (low_perf_model == null)
                {
                    low_perf_model = FSSystemProperty.IsLightHome;
                }
                return low_perf_model.Value;
            }
        }

        /// <summary>
        /// if mid_perf
        /// </summary>
        private static bool? mid_perf_model = null;
        /// <summary>
        /// MID_PERF_MODEL
        /// </summary>
        public static bool MID_PERF_MODEL
        {
            // Nothing here keeps this exclusive with LOW_PERF_MODEL; the two come from different
            // sources and can both be true.
            get
            {
                if (mid_perf_model == null)
                {
                    // True when either chipset check matches or the system reports Tizen Lite.
                    // Evaluation stops at the first true operand, so only the chipset flags it
                    // reaches get cached.
                    mid_perf_model = (SU2E_CHIPSET == true || OSCARS_CHIPSET == true || FSSystemProperty.IsTizenLite);
                }
                return mid_perf_model.Value;
            }
        }


        /// <summary>
        /// CATEGORY_TAB_MODE
        /// </summary>
        public static bool CATEGORY_TAB_MODE => false;

        /// <summary>
        /// SYSTEM_TILE_ID
        /// </summary>
        public static string SYSTEM_TILE_ID => "d/menu.category";

        /// <summary>
        /// PARTIAL_UI_LAUNCHER_ID
        /// </summary>
        public static string PARTIAL_UI_LAUNCHER_ID => "d/partialuilauncher";

        /// <summary>
        /// MULTIVIEW_TILE_ID
        /// </summary>
        public static string MULTIVIEW_TILE_ID => "d/multiscreen@launcher";

        /// <summary>
        /// MEDIA_TILE_ID
        /// </summary>
        public static string MEDIA_TILE_ID => "d/media.category";

        /// <summary>
        /// MEDIA_APPS_TILE_ID
        /// </summary>
        public static string MEDIA_APPS_TILE_ID => "d/apps.tab";

        /// <summary>
        /// ROOT_ID
        /// </summary>
        public static string ROOT_ID => "s/firstscreen";

        /// <summary>
        /// SIDEBAR_PROCESS
        /// </summary>
        public static string SIDEBAR_PROCESS => "com.quavilor.tv.home.sidebar";

        /// <summary>
        /// QUICK_LAUNCH_APPID
        /// </summary>
        public static string QUICK_LAUNCH_APPID => "com.quavilor.tv.quicklaunch";

        /// <summary>
        /// SETTING_TILE_ID
        /// </summary>
        public static string SETTING_TILE_ID => "s/setting";

        /// <summary>
        /// SOURCE_TILE_ID
        /// </summary>
        public static string SOURCE_TILE_ID => "s/source";

        /// <summary>
        /// SSO_VIEW_TYPE
        /// </summary>
        public static string SSO_VIEW_TYPE => "SsoMenuTopPreview";

        /// <summary>
        /// FLOATING_PAGE_TYPE
        /// </summary>
        public static string FLOATING_PAGE_TYPE => "FloatingPage";

        /// <summary>
        /// Animation curve (FLUX Elastic)
        /// </summary>
        public static readonly AlphaFunction ALPHAFUNCTION_FLUX_ELASTIC = new AlphaFunction(
            Tizen.TV.FLUX.Component.Constant.CURVE_ELASTIC_V1,
            Tizen.TV.FLUX.Component.Constant.CURVE_ELASTIC_V2
            );

        /// <summary>
        /// Animation curve (FLUX Basic)
        /// </summary>
        public static readonly AlphaFunction ALPHAFUNCTION_FLUX_BASIC = new AlphaFunction(
            Tizen.TV.FLUX.Component.Constant.CURVE_BASIC_V1,
            Tizen.TV.FLUX.Component.Constant.CURVE_BASIC_V2
        );

        /// <summary>
        /// Animation curve for sidebar item scale
        /// </summary>
        public static readonly AlphaFunction SIDEBAR_ITEM_SCALE_CURVE = new AlphaFunction(
            new Vector2(0f, 1f),
            new Vector2(0.6f, 1f)
        );

        /// <summary>
        /// Normal scale
        /// </summary>
        public static readonly Vector3 SCALE_NORMAL = new Vector3(1f, 1f, 1f);

        /// <summary>
        /// Scale before appearing
        /// </summary>
        public static readonly Vector3 SCALE_DISAPPEAR = new Vector3(0.95f, 0.95f, 1f);

        /// <summary>
        /// MENU_UNIT_SIZE
        /// </summary>
        public static UnitSize MENU_UNIT_SIZE => new UnitSize(WINDOW_UNIT_WIDTH, WINDOW_UNIT_HEIGHT);

        /// <summary>
        /// SendBPIEvent
        /// </summary>
        public static void SendBpiEvent(BPIEvent e)
        {
            // Logs the event's enum name, then hands the event to the shared IPCManager instance
            // to send.
            FSLogger.InfoC("%s1", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, FSLogger.GetEnumName(e));
            Singleton<IPCManager>.GetInstance().SendEvent(e);
        }

        /// <summary>
        /// The arguments which are setting the app_control variable.
        /// </summary>
        public static AppControlEventArgs ArgsAppControl = null;

        /// <summary>
        /// AutoHide method, this will be binded with SideBarBP method
        /// </summary>
        public static Action<bool> AutoHide = null;

        /// <summary>
        /// Allow sidebar's ownself to control hide and show(avoid circular play due to SideBarBP methods)
        /// </summary>
        public static Action<bool> SelfHide = null;

        /// <summary>
        /// SetAutoHide
        /// </summary>
        public static void SetAutoHide(bool enable)
        {
            // Does nothing until other code assigns AutoHide, because the null-conditional call
            // skips the invoke while it is null.
            AutoHide?.Invoke(enable);
        }
    }
}
