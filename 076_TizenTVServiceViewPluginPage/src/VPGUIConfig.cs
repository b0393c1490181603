/*
 * Provides process-wide UI settings as static members: fixed layout sizes in window units,
 * font-weight and colour-chip names, image asset paths chosen by OS flavour and resolution, Bezier
 * easing curves, and device feature flags. Most flags are read once from vconf, system info, a
 * marker file or system properties, then cached in nullable fields. The window size is also cached
 * on first use and is only refreshed through ResetWindowSize. Two pieces of state change at
 * runtime: a scrolling flag that a timer clears, which notifies a shared callback, and a popup
 * count kept in a small file. Small carrier classes for command parameters, banner tile data and
 * content details follow.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Tizen.NUI.BaseComponents;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.System;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.UIFW;
using Tizen.TV.Service.ViewPlugin;

using Config = Tizen.TV.System.Config;
using AlphaFunction = Tizen.NUI.AlphaFunction;

using Tizen.TV.UIFW.UIConfig;

namespace Tizen.TV.Service.ViewPlugin.Page
{
    /// <summary>
    /// Every member is static, so all pages in the process share these values. Cached flags keep
    /// their first-read value for the life of the process, and any later change in the underlying
    /// source is not seen.
    /// </summary>
    public class VPGUIConfig
    {
        /// <summary>
        /// Null means not yet checked. After the first read it holds whether the marker file
        /// existed at that moment.
        /// </summary>
        static bool? show_image_size = null;
        public static bool SHOW_IMAGE_SIZE_FLAG
        {
            get
            {
                if (show_image_size == null)
                {
                    // The flag comes only from whether this marker file exists. Creating or
                    // deleting the file after the first read has no effect until the process
                    // restarts.
                    show_image_size = File.Exists("/home/owner/share/showimagesize");
                }
                return (bool)show_image_size;
            }
        }

        /// <summary>
        /// Unlike the other cached flags, this one is cached only once it is true. A null or false
        /// value makes the next read query vconf again.
        /// </summary>
        static bool? quickSettingReady = null;
        public static bool QUICKSETTING_READY
        {
            get
            {
                // While the setting is still false, every read queries vconf again and logs the
                // result. Once it reports true, the value stays true and no further query or log
                // happens.
                if (quickSettingReady == null || quickSettingReady == false)
                {
                    Vconf.GetBool("memory/home/quick_setting_load_done", out bool value);
                    
                    FSLogger.ErrorC("memory/home/quick_setting_load_done [{0}]", value ? "T" : "F", nameof(QUICKSETTING_READY));

                    quickSettingReady = value;
                }

                return (bool)quickSettingReady;
            }
        }
        /// <summary>
        /// Null means not read yet. If reading fails, false is stored, so the failure is logged
        /// only once.
        /// </summary>
        static bool? lite_memory_support = null;
        public static bool LITE_MEMORY_SUPPORT
        {
            get
            {

                // If GetCustomBoolean throws, the catch stores false. That value is then cached
                // like a real answer and is never retried.
                try
                {
                    if (lite_memory_support == null)
                    {
                        lite_memory_support = Config.system_info.GetCustomBoolean("com.quavilor/featureconf/product.lite_memory.support");
                        FSLogger.ErrorC("lite_memory_support[{0}]", ((bool)lite_memory_support!) ? "true" : "false", nameof(LITE_MEMORY_SUPPORT));
                    }
                } 
                catch
                {
                    lite_memory_support = false;
                    FSLogger.ErrorC("Error to read com.quavilor/featureconf/product.lite_memory.support. lite_memory_support[false]", nameof(LITE_MEMORY_SUPPORT));
                }
                    
                return (bool)lite_memory_support;
            }
        }
        /// <summary>
        /// Cached on first read. Only a vconf integer of exactly 1 counts as maintenance mode; 0, 2
        /// or any other value gives false.
        /// </summary>
        static bool? maintenance_mode = null;
        public static bool MAINTENANCE_MODE
        {
            get
            {
                if (maintenance_mode == null)
                {
                    Tizen.TV.System.Vconf.GetInt("db/menu/maintenance_mode", out int val);
                    maintenance_mode = val == 1 ? true : false;
                }

                return (bool)maintenance_mode;
            }
        }

        /// <summary>
        /// The flag is inverted: the natural list is used unless the marker file exists. Only the
        /// first read checks the file.
        /// </summary>
        static bool? usingNaturalList = null;
        public static bool USING_NATURAL_LIST
        {
            get
            {
                if (usingNaturalList == null)
                {
                    usingNaturalList = !File.Exists("/home/owner/share/originallist");
                }

                return (bool)usingNaturalList;
            }
        }

        /// <summary>
        /// Holds the default chip so code that changes MENU_COLORCHIP can restore it. Both start
        /// with the same name.
        /// </summary>
        public static string MENU_COLORCHIP_DEFAULT { get; set; } = "CC_BG4100";
        public static string MENU_COLORCHIP { get; set; } = "CC_BG4100";
        public static string WALL_MODE { get; set; }
        /// <summary>
        /// Shared by WINDOW_WIDTH and WINDOW_HEIGHT. Whichever is read first fills it from the
        /// current NUI window, and both then return that cached size.
        /// </summary>
        static UnitSize window_size = null;
        public static int WINDOW_WIDTH
        {
            get
            {
                if (window_size == null)
                {
                    window_size = TVWindow.GetWindowUnitSize(Tizen.NUI.Window.Instance);
                }
                return window_size.Width;
            }
        }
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
        /// Replaces the cached window size with a fresh query. Call it after the window's size
        /// changes; otherwise WINDOW_WIDTH, WINDOW_HEIGHT and every value built from them keep the
        /// old size.
        /// </summary>
        public static void ResetWindowSize()
        {
            window_size = TVWindow.GetWindowUnitSize(Tizen.NUI.Window.Instance);
        }

        /// <summary>
        /// Builds a new UnitSize on each call from the cached width and height, so callers can
        /// change their copy without touching the cache.
        /// </summary>
        public static UnitSize WINDOW_SIZE
        {
            get
            {
                return new UnitSize(WINDOW_WIDTH, WINDOW_HEIGHT);
            }
        }

        /// <summary>
        /// Same value as WINDOW_WIDTH, which is already in window units. WINDOW_UNIT_HEIGHT below
        /// works the same way.
        /// </summary>
        public static int WINDOW_UNIT_WIDTH
        {
            get
            {
                return WINDOW_WIDTH;
            }
        }
        public static int WINDOW_UNIT_HEIGHT
        {
            get
            {
                return WINDOW_HEIGHT;
            }
        }
        public static int SIDEBAR_FOLDED_WIDTH
        {
            get
            {
                return 14;
            }
        }

        /// <summary>
        /// The content area spans the whole cached window width.
        /// </summary>
        public static int CONTENT_WIDTH
        {
            get
            {
                return WINDOW_WIDTH;
            }
        }
        public static int PARTIAL_CONTENT_HEIGHT
        {
            get
            {
                return 12;
            }
        }
        /// <summary>
        /// Pairs the unit width with WINDOW_HEIGHT. The result has the same numbers as WINDOW_SIZE.
        /// </summary>
        public static UnitSize DEFAULT_CONTENT_VIEW_UNITSIZE
        {
            get
            {
                return new UnitSize(WINDOW_UNIT_WIDTH, WINDOW_HEIGHT);
            }
        }
        public static int DEFAULT_TITLE_HEIGHT
        {
            get
            {
                return 7;
            }
        }
        public static int DEFAULT_CONTENT_HEIGHT
        {
            get
            {
                return 26;
            }
        }
        /// <summary>
        /// Focused items scale to 120% and selected items to 110%, compared with SCALE_NORMAL
        /// below.
        /// </summary>
        public static float DEFAULT_FOCUSED_SCALE
        {
            get
            {
                return 1.2f;
            }
        }
        public static float DEFAULT_SELECTED_SCALE
        {
            get
            {
                return 1.1f;
            }
        }

        public static int DEFAULT_CONTENT_WIDTH
        {
            get
            {
                return 50;
            }
        }
        public static bool USING_PERFLIST
        {
            get
            {
                return true;
            }
        }
        /// <summary>
        /// Font weight names follow a family-and-weight pattern. Title 700, layer title 600 and
        /// subtitle 500 set the visual hierarchy.
        /// </summary>
        public static string DEFAULT_TITLE_WEIGHT
        {
            get
            {
                return "QuavilorOneUI_700";
            }
        }
        public static string DEFAULT_TITLE_COLOR_CHIP
        {
            get
            {
                return "CC_Basic1100";
            }
        }
        public static string DEFAULT_LAYER_COLORCHIP
        {
            get
            {
                return "CC_BG200";
            }
        }

        public static string DEFAULT_SUBTITLE_WEIGHT
        {
            get
            {
                return "QuavilorOneUI_500";
            }
        }
        public static string DEFAULT_SUBTITLE_COLOR_CHIP
        {
            get
            {
                return "CC_Basic150";
            }
        }
        public static int DEFAULT_SUBTITLE_FONT_SIZE
        {
            get
            {
                return 20;
            }
        }
        public static int DEFAULT_SUBTITLE_HEIGHT
        {
            get
            {
                return 4;
            }
        }
        public static string DEFAULT_LAYERTITLE_WEIGHT
        {
            get
            {
                return "QuavilorOneUI_600";
            }
        }
        public static string DEFAULT_LAYERTITLE_COLOR_CHIP
        {
            get
            {
                return "CC_Basic1100";
            }
        }
        public static int DEFAULT_LAYERTITLE_FONT_SIZE
        {
            get
            {
                return 24;
            }
        }
        public static int DEFAULT_LAYERTITLE_HEIGHT
        {
            get
            {
                return 5;
            }
        }
        public static int DEFAULT_LAYERTITLE_BOTTOMPADDING
        {
            get
            {
                return 0;
            }
        }
        public static string DEFAULT_LAYER_TYPE
        {
            get
            {
                return "list";
            }
        }
        public static string DEFAULT_TITLE_TYPE
        {
            get
            {
                return "layer";
            }
        }
        public static int DEFAULT_TITLE_FONT_SIZE
        {
            get
            {
                return 28;
            }
        }
        public static int DEFAULT_SINGLELAYER_HEIGHT
        {
            get
            {
                return 43;
            }
        }
        public static string DEFAULT_FOCUS_TYPE
        {
            get
            {
                return "lastposition";
            }
        }
        public static string DEFAULT_SCROLL_TYPE
        {
            get
            {
                return "offset";
            }
        }
        public static int DEFAULT_SCROLL_OFFSET
        {
            get
            {
                return 32;
            }
        }
        public static int DEFAULT_GROUP_GAP
        {
            get
            {
                return 5;
            }
        }
        public static int DEFAULT_TITLE_GAP
        {
            get
            {
                return 1;
            }
        }
        public static int DEFAULT_ITEM_GAP
        {
            get
            {
                return 2;
            }
        }
        public static bool DEFAULT_REMIND_ENABLED
        {
            get
            {
                return true;
            }
        }
        public static int DEFAULT_LIST_LEFT_PADDING
        {
            get
            {
                return 9;
            }
        }
        public static string DEFAULT_TITLE_SHOW_ATTRIBUTE
        {
            get
            {
                return "AlwaysOn";
            }
        }
        public static int DEFAULT_FULLBANNER_BOTTOM_PADDING
        {
            get
            {
                return 3;
            }
        }
        public static int DEFAULT_LIST_TOP_PADDING
        {
            get
            {
                return 3;
            }
        }
        public static string DEFAULT_DESCRIPTION_TYPE
        {
            get
            {
                return "off";
            }
        }
        /// <summary>
        /// Stacks a top gap of 3, the title height, a gap of 1, the content height and a bottom gap
        /// of 15. With the current defaults this is 3 + 7 + 1 + 26 + 15 = 52 units. Changing
        /// DEFAULT_TITLE_HEIGHT or DEFAULT_CONTENT_HEIGHT changes this value too.
        /// </summary>
        public static int DEFAULT_LAYER_HEIGHT
        {
            get
            {
                return 3 + DEFAULT_TITLE_HEIGHT + 1 + DEFAULT_CONTENT_HEIGHT + 15;
            }
        }
        public static int DEFAULT_ONNOW_TILE_WIDTH
        {
            get
            {
                return 40;
            }
        }
        public static int DEFAULT_ONNOW_TILE_WIDTH_PORTRAIT
        {
            get
            {
                return 40;
            }
        }

        /// <summary>
        /// The asset paths below are computed on every read and are not cached. On Tizen Lite some
        /// icons switch from .svg to .webp.
        /// </summary>
        public static string METACTRIC_ICON { get => ResourceUtility.GetResourcePath("com.quavilor.tv.csfs", "home_i_icon_list_metacritic." + (FSSystemProperty.IsTizenLite ? "webp" : "svg")); }
        public static string DIVIDER { get => ResourceUtility.GetResourcePath("com.quavilor.tv.csfs", "home_i_icon_list_text_divider." + (FSSystemProperty.IsTizenLite ? "webp" : "svg")); }
        public static string DOWN_ARROW { get => ResourceUtility.GetResourcePath("com.quavilor.tv.csfs", "home_i_icon_discount_down_arrow.svg"); }
        /// <summary>
        /// On a 4K image resolution the file name has no suffix. Any other resolution adds "_2k",
        /// so 2K devices load the smaller image.
        /// </summary>
        public static string DYNAMIC_DIM_IMAGE { get => ResourceUtility.GetResourcePath("com.quavilor.tv.csfs", "home_i_dynamic_dim" + (FSSystemProperty.Resolution == FSSystemProperty.ImageResolution.Image4K ? ".webp" : "_2k.webp")); }
        public static string TOPBANNER_BOTTOM_GRADIENT { get => ResourceUtility.GetResourcePath("com.quavilor.tv.csfs", "home_i_bg_banner_gradient_bottom" + (FSSystemProperty.Resolution == FSSystemProperty.ImageResolution.Image4K ? ".webp" : "_2k.webp")); }
        public static string LIGHTING_MEDIA { get => ResourceUtility.GetResourcePath("com.quavilor.tv.csfs", "home_i_modelighting_media.svg"); }
        public static string LIGHTING_MEDIA_VERTICAL { get => ResourceUtility.GetResourcePath("com.quavilor.tv.csfs", "home_i_modelighting_media_vertical.svg"); }

        public static string LIGHTING_GAME { get => ResourceUtility.GetResourcePath("com.quavilor.tv.csfs", "home_i_modelighting_game.svg"); }
        public static string LIGHTING_GAME_VERTICAL { get => ResourceUtility.GetResourcePath("com.quavilor.tv.csfs", "home_i_modelighting_game_vertical.svg"); }

        public static string LIGHTING_AMBIENT { get => ResourceUtility.GetResourcePath("com.quavilor.tv.csfs", "home_i_modelighting_ambient.svg"); }
        public static string LIGHTING_AMBIENT_VERTICAL { get => ResourceUtility.GetResourcePath("com.quavilor.tv.csfs", "home_i_modelighting_ambient_vertical.svg"); }

        public static string FUNCTION_ARROW { get => ResourceUtility.GetResourcePath("com.quavilor.tv.csfs", "home_i_icon_function_arrow.webp"); }
        /// <summary>
        /// Both branches keep the ".9" part of the name, which NUI treats as a nine-patch image
        /// that stretches without distorting its edges.
        /// </summary>
        public static string PAGINATION_BG { get => ResourceUtility.GetResourcePath("com.quavilor.tv.csfs", "home_i_bg_paginiation_banner" + (FSSystemProperty.Resolution == FSSystemProperty.ImageResolution.Image4K ? ".9.webp" : "_2k.9.webp")); }

        public static bool STYLE_ONLY_PREVIEW { get; set; } = false;

        /// <summary>
        /// Cached after the first system-info query and logged once at info level. Unlike
        /// LITE_MEMORY_SUPPORT, this lookup has no try/catch around it.
        /// </summary>
        static bool? round_corner_support = null;
        public static bool ROUND_CORNER_SUPPORT
        {
            get
            {
                if (round_corner_support == null)
                {
                    round_corner_support = Config.system_info.GetCustomBoolean("com.quavilor/featureconf/uifw.round_corner_support");
                    FSLogger.InfoC("uifw.round_corner_support : [{0}]", ((bool)round_corner_support!) ? "T" : "F", nameof(ROUND_CORNER_SUPPORT));
                }


                return (bool)round_corner_support;
            }
        }

        static bool? tizen_lite_flag = null;
        public static bool TIZEN_LITE_FLAG
        {
            get
            {
                if (tizen_lite_flag == null)
                {
                    tizen_lite_flag = FSSystemProperty.IsTizenLite;
                }

                return (bool)tizen_lite_flag;
            }
        }

        /// <summary>
        /// The chipset string is compared exactly, including case. Only an exact match sets the
        /// flag, and the result is cached.
        /// </summary>
        static bool? oscars_chipset = null;
        public static bool OSCARS_CHIPSET
        {
            get
            {
                if (oscars_chipset == null)
                {
                    oscars_chipset = FSSystemProperty.Chipset == "OSCARS";
                }

                return (bool)oscars_chipset;
            }
        }

        static bool? su2e_chipset = null;
        public static bool SU2E_CHIPSET
        {
            get
            {
                if (su2e_chipset == null)
                {
                    su2e_chipset = FSSystemProperty.Chipset == "KANTSU2E";
                }

                return (bool)su2e_chipset;
            }
        }

        static bool? animation_support = null;
        public static bool ANIMATION_SUPPORT
        {
            get
            {
                if (animation_support == null)
                {
                    animation_support = FSSystemProperty.IsAnimationSupport;
                }

                return (bool)animation_support;
            }
        }

        /// <summary>
        /// Low-performance models are identified by the light-home system property. Among other
        /// things, this slows ONSHOW_INTERVAL.
        /// </summary>
        static bool? low_perf_model = null;
        public static bool LOW_PERF_MODEL
        {
            get
            {
                if (low_perf_model == null)
                {
                    low_perf_model = FSSystemProperty.IsLightHome;
                }

                return (bool)low_perf_model;
            }
        }

        /// <summary>
        /// A mid-performance model is either of the two named chipsets or any Tizen Lite device.
        /// Reading this property also fills the SU2E_CHIPSET and OSCARS_CHIPSET caches.
        /// </summary>
        static bool? mid_perf_model = null;
        public static bool MID_PERF_MODEL
        {
            get
            {
                if (mid_perf_model == null)
                {
                    bool is_su2_oscars = SU2E_CHIPSET || OSCARS_CHIPSET;
                    mid_perf_model = is_su2_oscars || FSSystemProperty.IsTizenLite;
                }

                return (bool)mid_perf_model;
            }
        }

        /// <summary>
        /// A public mutable field, not a property, so any caller can change it for all users at
        /// once.
        /// </summary>
        public static int TIZEN_LITE_ANIMATION_DURATION = 16;

        /// <summary>
        /// Low-performance models use a fivefold longer interval: 500 instead of 100.
        /// </summary>
        public static uint ONSHOW_INTERVAL { get => LOW_PERF_MODEL ? (uint)500 : (uint)100; }

        static bool? premium_animation_support = null;
        public static bool PREMIUM_ANIMATION_SUPPORT
        {
            get
            {
                if (premium_animation_support == null)
                {
                    premium_animation_support = FSSystemProperty.IsPremiumAnimationSupport;
                }

                return (bool)premium_animation_support;
            }
        }

        static bool? frame_portrait_tv_flag = null;
        /// <summary>
        /// Read once from system info and cached, like SERO_TV_FLAG below. These two lookups are
        /// not logged and have no try/catch.
        /// </summary>
        public static bool FRAME_POTRAIT_TV_FLAG
        {
            get
            {
                if (frame_portrait_tv_flag == null)
                {
                    frame_portrait_tv_flag = Config.system_info.GetCustomBoolean("com.quavilor/featureconf/frame_portrait_mode_support");
                }

                return (bool)frame_portrait_tv_flag;
            }
        }

        static bool? sero_tv_flag = null;
        public static bool SERO_TV_FLAG
        {
            get
            {
                if (sero_tv_flag == null)
                {
                    sero_tv_flag = Config.system_info.GetCustomBoolean("com.quavilor/featureconf/display_rotator_supported");
                }
                return (bool)sero_tv_flag;
            }
        }

        /// <summary>
        /// Rounds a requested size up to the nearest text-size constant from the FLUX component
        /// set. The steps are 16, 20, 24, 28, 32, 36, 40, 42, 44, 48, 52, 56, 60, 64, 68 and 72.
        /// For example, 22 gives T24, 41 gives T42 and 16 gives T16. Anything at or below 16,
        /// including zero and negative values, gives T16. Anything above 68 is capped at T72.
        /// </summary>
        public static int GetPointSize(int size)
        {
            if (size <= 16)
            {
                return Tizen.TV.FLUX.Component.Constant.T16;
            }
            else if (size <= 20)
            {
                return Tizen.TV.FLUX.Component.Constant.T20;
            }
            else if (size <= 24)
            {
                return Tizen.TV.FLUX.Component.Constant.T24;
            }
            else if (size <= 28)
            {
                return Tizen.TV.FLUX.Component.Constant.T28;
            }
            else if (size <= 32)
            {
                return Tizen.TV.FLUX.Component.Constant.T32;
            }
            else if (size <= 36)
            {
                return Tizen.TV.FLUX.Component.Constant.T36;
            }
            else if (size <= 40)
            {
                return Tizen.TV.FLUX.Component.Constant.T40;
            }
            else if (size <= 42)
            {
                return Tizen.TV.FLUX.Component.Constant.T42;
            }
            else if (size <= 44)
            {
                return Tizen.TV.FLUX.Component.Constant.T44;
            }
            else if (size <= 48)
            {
                return Tizen.TV.FLUX.Component.Constant.T48;
            }
            else if (size <= 52)
            {
                return Tizen.TV.FLUX.Component.Constant.T52;
            }
            else if (size <= 56)
            {
                return Tizen.TV.FLUX.Component.Constant.T56;
            }
            else if (size <= 60)
            {
                return Tizen.TV.FLUX.Component.Constant.T60;
            }
            else if (size <= 64)
            {
                return Tizen.TV.FLUX.Component.Constant.T64;
            }
            else if (size <= 68)
            {
                return Tizen.TV.FLUX.Component.Constant.T68;
            }
            else
            {
                return Tizen.TV.FLUX.Component.Constant.T72;
            }
        }
        /// <summary>
        /// Each curve is a cubic Bezier defined by two control points. A y value above 1, such as
        /// 1.796 here, makes the animation overshoot its target before settling back.
        /// </summary>
        public static readonly AlphaFunction ALPHAFUNCTION_ELASTIC = new AlphaFunction(new Tizen.NUI.Vector2(0.348f, 1.796f), new Tizen.NUI.Vector2(0.013f, 1.0f));
        public static readonly AlphaFunction ALPHAFUNCTION_BASIC = new AlphaFunction(new Tizen.NUI.Vector2(0.3f, 0f), new Tizen.NUI.Vector2(0f, 1f));
        public static readonly AlphaFunction ALPHAFUNCTION_ELASTIC_PRINCIPLE = new AlphaFunction(new Tizen.NUI.Vector2(0.21f, 2f), new Tizen.NUI.Vector2(0.54f, 1f));
        public static readonly AlphaFunction ALPHAFUNCTION_FOCUS_OUT = new AlphaFunction(new Tizen.NUI.Vector2(0.26f, 0.6f), new Tizen.NUI.Vector2(0f, 1.15f));
        public static readonly AlphaFunction ALPHAFUNCTION_IN_OUT = new AlphaFunction(new Tizen.NUI.Vector2(0.21f, 1.61f), new Tizen.NUI.Vector2(0.55f, 1.17f));
        public static readonly AlphaFunction ALPHAFUNCTION_BREATH_IN = new AlphaFunction(new Tizen.NUI.Vector2(0.5f, 0f), new Tizen.NUI.Vector2(0.7f, 1f));
        public static readonly AlphaFunction ALPHAFUNCTION_FLUX_BREATH_IN = new AlphaFunction(new Tizen.NUI.Vector2(0.3f, 0), new Tizen.NUI.Vector2(0.7f, 1f));
        public static readonly AlphaFunction ALPHAFUNCTION_OUT = new AlphaFunction(new Tizen.NUI.Vector2(0.19f, 1f), new Tizen.NUI.Vector2(0.22f, 1f));
        public static readonly AlphaFunction ALPHAFUNCTION_FLUX_BASIC = new AlphaFunction(new Tizen.NUI.Vector2(0.3f, 0), new Tizen.NUI.Vector2(0.15f, 1f));
        public static readonly AlphaFunction ALPHAFUNCTION_FLUX_OUT = new AlphaFunction(new Tizen.NUI.Vector2(0.15f, 1f), new Tizen.NUI.Vector2(0.35f, 1f));
        public static readonly AlphaFunction ALPHAFUNCTION_FLUX_ELASTIC = new AlphaFunction(new Tizen.NUI.Vector2(0.21f, 1.5f), new Tizen.NUI.Vector2(0.54f, 1f));
        public static readonly AlphaFunction ALPHAFUNCTION_FLUX_SCROLL_1 = new AlphaFunction(new Tizen.NUI.Vector2(0.5f, 1f), new Tizen.NUI.Vector2(0.3f, 1f));
        public static readonly AlphaFunction ALPHAFUNCTION_FLUX_BEZIER = new AlphaFunction(new Tizen.NUI.Vector2(0.14f, 1.0f), new Tizen.NUI.Vector2(0.34f, 1f));


        /// <summary>
        /// SCALE_NORMAL is full size. SCALE_DISAPPEAR shrinks x and y to 95% and leaves z at 1.
        /// </summary>
        public static readonly Tizen.NUI.Vector3 SCALE_NORMAL = new Tizen.NUI.Vector3(1f, 1f, 1f);
        public static readonly Tizen.NUI.Vector3 SCALE_DISAPPEAR = new Tizen.NUI.Vector3(0.95f, 0.95f, 1f);


        /// <summary>
        /// The current scroll state, shared by all users of this class. It is changed through
        /// BeingScrolled and cleared by the hide timer.
        /// </summary>
        static bool bIsScrolled = false;
        /// <summary>
        /// Created lazily on the first assignment to BeingScrolled. One instance is reused for the
        /// rest of the process.
        /// </summary>
        static Tizen.NUI.Timer FloatingDescriptionHideTimer = null;

        /// <summary>
        /// A single shared delegate, not an event. Assigning to it replaces any earlier subscriber
        /// unless callers combine delegates with +=.
        /// </summary>
        public static Action<bool> ScrollStateChanged = null;
        public static bool BeingScrolled
        {
            get
            {
                return bIsScrolled;
            }
            // Every assignment restarts a 1300 ms countdown, even when the value is unchanged. A
            // change of value logs and notifies ScrollStateChanged right away. For example,
            // setting true on each scroll step keeps the state true, and the state drops to false
            // 1300 ms after the last set.
            set
            {
                if (bIsScrolled != value)
                {
                    bIsScrolled = value;
                    FSLogger.InfoC("bIsScrolled: {0}", bIsScrolled ? "T" : "F", nameof(BeingScrolled));
                    FSLogger.InfoC("ScrollStateChanged invoke", nameof(BeingScrolled));

                    ScrollStateChanged?.Invoke(bIsScrolled);
                }

                // The tick handler sets the backing field directly rather than through this
                // setter, so the timer does not restart itself.
                if (FloatingDescriptionHideTimer == null)
                {
                    FloatingDescriptionHideTimer = new Tizen.NUI.Timer(1300);
                    // Returning false stops the timer after one tick. The handler notifies with
                    // false on every tick, even if the state was already false.
                    FloatingDescriptionHideTimer.Tick += (object source, Tizen.NUI.Timer.TickEventArgs e) =>
                    {
                        bIsScrolled = false;
                        ScrollStateChanged?.Invoke(bIsScrolled);
                        return false;
                    };
                }

                // Stopping before starting resets the countdown, so the 1300 ms are measured from
                // the latest assignment.
                FloatingDescriptionHideTimer.Stop();
                FloatingDescriptionHideTimer.Start();
            }
        }

        /// <summary>
        /// A plain shared flag with no notification and no timer. Readers see only the most recent
        /// assignment.
        /// </summary>
        static bool bIsNListEdited = false;
        public static bool NListBeingEdited
        {
            get
            {
                return bIsNListEdited;
            }
            set
            {
                bIsNListEdited = value;
            }
        }

        /// <summary>
        /// DB.PATH_DATA is joined directly to the file name with no separator added. It must
        /// already end in one for the file to land inside that directory.
        /// </summary>
        static string countPath = DB.PATH_DATA + ".popupCountCache";
        /// <summary>
        /// A value of 6 means "not loaded yet" and makes the getter read the cache file. Because of
        /// that, a stored count of exactly 6 is read from the file again on every access.
        /// </summary>
        static int popupCount = 6;
        public static int LONGPRESS_POPUP_COUNT
        {
            get
            {
                // An empty file gives a null line, and int.Parse throws on null or on text that is
                // not a number. A missing file, an empty file and bad text all end in the catch
                // below, which stores and returns 5.
                try
                {
                    if (popupCount != 6)
                    {
                        return popupCount;
                    }
                    else
                    {
                        using (var sr = new FSStreamReader(countPath))
                        {
                            popupCount = int.Parse(sr.ReadLine(), NumberStyles.Any, CultureInfo.InvariantCulture);
                            return popupCount;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Storing 5 moves the field away from 6, so later reads return 5 without
                    // trying the file again.
                    popupCount = 5;

                    FSLogger.DebugC("Exception :{0}", ex.Message, nameof(LONGPRESS_POPUP_COUNT));

                    return 5;
                }
            }
            // The new count takes effect in memory at once. The file is written on a background
            // task, so a read that misses the cache right after this could still see the old file
            // contents.
            set
            {
                popupCount = value;

                // The lambda captures the value passed to this setter. The file therefore gets
                // this value even if another assignment changes popupCount before the task runs.
                FSParallelThread.Task((o) =>
                {
                    try
                    {
                        using (var sw = new FSStreamWriter(countPath))
                        {
                            sw.WriteLine(value.ToString());
                        }
                    }
                    catch (Exception ex)
                    {
                        FSLogger.DebugC("Exception :{0}", ex.Message, nameof(LONGPRESS_POPUP_COUNT));
                    }
                    // The task's result is not used. Write failures are only logged, and the
                    // in-memory count keeps the new value.
                    return null;
                });
            }
        }

    }

    /// <summary>
    /// Packs up to three untyped arguments into one object. Receivers must know the order and cast
    /// each value; the second and third are null when the caller leaves them out.
    /// </summary>
    public class CommandArgs
    {
        internal Object param1;
        internal Object param2;
        internal Object param3;
        internal CommandArgs(Object param1, Object param2 = null, Object param3 = null)
        {
            this.param1 = param1;
            this.param2 = param2;
            this.param3 = param3;
        }
    }

    /* Class to save the group index, item index, and tileview object for a banner tile.
     * It is an implementation for skip changeFocus and disappear animation of the next/previous tile during changeFocus/dimOut of the current banner tile. */
    internal class BannerTileViewData
    {
        public int GroupIndex { get; set; }
        public int ItemIndex { get; set; }
        public TileView TileView { get; set; }

        public TileViewModel TileViewModel { get; set; }

        /// <summary>
        /// Copies the four values as given. Nothing is checked, so a null tile view or model is
        /// stored as null.
        /// </summary>
        public BannerTileViewData(int group, int item, TileView tileView, TileViewModel tileViewModel)
        {
            this.GroupIndex = group;
            this.ItemIndex = item;
            this.TileView = tileView;
            this.TileViewModel = tileViewModel;
        }
    }

    /// <summary>
    /// A property bag for one content item's details. Every reference property starts as null,
    /// including both lists, except badge_color_chip, which defaults to a colour-chip name. Readers
    /// should handle missing values.
    /// </summary>
    public class ContentDetail
    {
        public string parental_rating { get; set; }
        public string price { get; set; }
        public string discount_info { get; set; }
        public string year { get; set; }
        public List<string> logo_icon_list { get; set; }
        public List<string> app_name_list { get; set; }
        public bool show_title_logo { get; set; }
        /// <summary>
        /// Not computed here; it holds whatever count the producer assigns, separate from
        /// logo_icon_list.
        /// </summary>
        public int extra_logo_count { get; set; }
        public string content_title { get; set; }
        public string hdr { get; set; }
        public string hdr_logo { get; set; }
        public string imdb_logo { get; set; }
        public string imdb_score { get; set; }
        public string content_description { get; set; }
        public string season_info { get; set; }
        public string badge_info { get; set; }
        public string badge_color_chip { get; set; } = "CC_Point3100";
    }

}
