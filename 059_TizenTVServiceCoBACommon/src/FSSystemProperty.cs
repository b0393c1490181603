/*
 * Reads device and platform facts once each from the config adapter, vconf, system-info custom
 * keys and marker files, then keeps every result in a static field so later reads return the
 * stored value without asking the source again. Each getter follows the same sequence: check the
 * cache, query the source, log the value, store it and return it. When a query throws, most
 * getters return a fixed fallback (false, true, 0, an empty string, "18", 4.0 or 2K) without
 * storing it, so the next read tries the source again. IsDevelopMode is the exception: it stores
 * its fallback. Some values build on others: IsDebugMode and IsDevelopMode ask IsSdkEmulator
 * first, and IsMLED reads TheWallVersion.
 */
using System;
using Tizen.TV.System;
using System.IO;
using Vconf = Tizen.TV.System.Vconf;
using Config = Tizen.TV.System.Config;

namespace Tizen.TV.Service.CoBA.Common
{
    public static class FSSystemProperty
    {
        /// <summary>
        /// Null means the platform type has not been read yet. After the first read it holds true
        /// or false for the rest of the process.
        /// </summary>
        private static bool? isTizenLite = null;
        public static bool IsTizenLite
        {
            get
            {
                if (isTizenLite == null)
                {
                    int intValue;
                    // The integer read from the PlatformSmartType key is cast to the platform-type
                    // enum. Only the Lite member makes the property true, and every other value,
                    // including one that matches no enum member, gives false.
                    FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.PlatformSmartType, out intValue);
                    Config.SystemInfoPlatformTypeE platformType = (Config.SystemInfoPlatformTypeE)intValue;
                    // The log line shows both the raw integer and the enum name, so an unexpected
                    // number can be matched to the result.
                    FSLogger.DebugC("PlatformSmartType: (%d1) %s1", intValue, FSLogger.GetEnumName(platformType));
                    isTizenLite = platformType == Config.SystemInfoPlatformTypeE.Lite;
                }
                // There is no try block here, so an exception from the adapter reaches the caller
                // and the cache stays null.
                return (bool)isTizenLite;
            }
        }

        /// <summary>
        /// Cached animation capability. Null means the adapter has not been asked yet.
        /// </summary>
        private static bool? isAnimationSupport = null;
        public static bool IsAnimationSupport
        {
            get
            {
                if (isAnimationSupport == null)
                {
                    bool b;
                    // Whatever boolean the adapter writes to b is stored as it is. There is no try
                    // here, so a failing read reaches the caller.
                    FSConfigAdapter.GetInstance().GetConfigBool(FSConfigAdapter.BoolKey.AnimationSupport, out b);
                    FSLogger.DebugC("AnimationSupport?: %s1", b ? "T" : "F");

                    isAnimationSupport = b;
                }
                return (bool)isAnimationSupport;
            }
        }

        /// <summary>
        /// Cached flag for premium animation. It is derived from the theme type string, not from a
        /// boolean key.
        /// </summary>
        private static bool? isPremiumAnimationSupport = null;
        public static bool IsPremiumAnimationSupport
        {
            get
            {
                if (isPremiumAnimationSupport == null)
                {
                    string themeType;
                    FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.ThemeType, out themeType);
                    FSLogger.DebugC("themetype?: %s1", themeType);

                    // The IsNullOrEmpty check comes first so that Equals is never called on a null
                    // string. The comparison is ordinal and case-sensitive: "premium" gives true,
                    // while "Premium", "" or null give false.
                    if (!string.IsNullOrEmpty(themeType) && themeType.Equals("premium"))
                    {
                        isPremiumAnimationSupport = true;
                    }
                    else
                    {
                        isPremiumAnimationSupport = false;
                    }
                }
                return (bool)isPremiumAnimationSupport;
            }
        }
        /// <summary>
        /// Cached emulator flag. IsDebugMode and IsDevelopMode both read it before they check any
        /// file.
        /// </summary>
        private static bool? isSdkEmulator = null;
        public static bool IsSdkEmulator
        {
            get
            {
                if (isSdkEmulator == null)
                {
                    int intValue;
                    // Reads the db/sdk/emulator vconf integer. Only the value 1 counts as an
                    // emulator, so 0, 2 or any other value is stored as false.
                    Vconf.GetInt("db/sdk/emulator", out intValue);
                    isSdkEmulator = intValue == 1;
                }
                return (bool)isSdkEmulator;
            }
        }

        /// <summary>
        /// Tri-state cache held as an int rather than a nullable: -1 means not yet checked, 0 means
        /// false and 1 means true.
        /// </summary>
        private static int isDebugMode = -1;
        public static bool IsDebugMode
        {
            get
            {
                if (isDebugMode == -1)
                {
                    // On the emulator the file check is skipped entirely and 0 is stored, so debug
                    // mode is false there whatever files exist.
                    if (IsSdkEmulator)
                    {
                        isDebugMode = 0;
                        return false;
                    }
                    else
                    {
                        try
                        {
                            FileInfo debugFile = new FileInfo("/etc/debug");
                            // Debug mode is on only when a file exists at /etc/debug. Its contents
                            // are not read.
                            isDebugMode = debugFile.Exists ? 1 : 0;
                            return isDebugMode == 1;
                        }
                        catch (Exception)
                        {
                            // The fallback false is returned while the cache stays at -1, so the
                            // next read repeats the file check.
                            return false;
                        }
                    }
                }
                return isDebugMode == 1;
            }
        }

        /// <summary>
        /// Same tri-state encoding as isDebugMode: -1 unread, 0 false, 1 true.
        /// </summary>
        private static int isDevelopMode = -1;
        public static bool IsDevelopMode
        {
            get
            {
                if (isDevelopMode == -1)
                {
                    // As with IsDebugMode, the emulator forces the result to false and stores 0
                    // without touching the filesystem.
                    if (IsSdkEmulator)
                    {
                        isDevelopMode = 0;
                        return false;
                    }
                    else
                    {

                        try
                        {
                            FileInfo releaseFile = new FileInfo("/etc/release");
                            FileInfo demoFile = new FileInfo("/etc/demo");

                            // The logic is inverted: develop mode is 1 only when neither
                            // /etc/release nor /etc/demo exists. For example, with /etc/demo
                            // present the result is 0 (false), and with both files absent it is 1
                            // (true).
                            isDevelopMode = (releaseFile.Exists || demoFile.Exists) ? 0 : 1;
                            FSLogger.DebugC("isDevelopMode = %d1", isDevelopMode);
                            return isDevelopMode == 1;
                        }
                        catch (Exception e)
                        {
                            FSLogger.InfoC("Exception: %s1", e.Message);
                            // Unlike IsDebugMode, a failure here stores 1, so every later read
                            // returns true without checking the files again.
                            isDevelopMode = 1;
                            return true;
                        }
                    }
                }
                return isDevelopMode == 1;
            }
        }

        private static bool? isTheWall = null;
        public static bool IsTheWall
        {
            get
            {
                // The try covers both the fill and the return, so an adapter exception gives false
                // without caching and the next read asks again.
                try
                {
                    if (isTheWall == null)
                    {
                        bool b;
                        FSConfigAdapter.GetInstance().GetConfigBool(FSConfigAdapter.BoolKey.TheWallSupport, out b);
                        FSLogger.DebugC("TheWall?: %s1", b ? "T" : "F");
                        isTheWall = b;
                    }
                    return (bool)isTheWall;
                }
                catch (Exception e)
                {
                    FSLogger.InfoC("Exception: %s1", e.Message);
                    return false;
                }
            }
        }

        /// <summary>
        /// Resolution produces only Image4K or Image2K; Image720P is never assigned by this class.
        /// </summary>
        public enum ImageResolution
        {
            Image2K, Image4K, Image720P
        }
        /// <summary>
        /// Cached resolution class. Null means the width and height keys have not been read
        /// successfully yet.
        /// </summary>
        private static ImageResolution? resolution = null;
        public static ImageResolution Resolution
        {
            get
            {
                try
                {
                    if (resolution == null)
                    {

                        // Reads the maximum graphics width and height from system-info custom
                        // keys. Both reads must succeed before anything is cached.
                        int width = Config.system_info.GetCustomInt("com.quavilor/featureconf/graphics.max_resolution_width");
                        int height = Config.system_info.GetCustomInt("com.quavilor/featureconf/graphics.max_resolution_height");

                        FSLogger.DebugC("width:%d1, height:%d2", width, height);
                        // Both landscape 3840x2160 and portrait 2160x3840 map to 4K. Any other
                        // pair, such as 1920x1080 or 3840x2400, falls to 2K.
                        if ((width == 3840 && height == 2160) || (width == 2160 && height == 3840))
                        {
                            resolution = ImageResolution.Image4K;
                        }
                        else
                        {
                            resolution = ImageResolution.Image2K;
                        }
                    }
                    return (ImageResolution)resolution;
                }
                catch (Exception e)
                {
                    FSLogger.InfoC("Exception: %s1", e.Message);
                    // A failed read returns 2K without caching it, so a later call can still come
                    // up with 4K.
                    return ImageResolution.Image2K;
                }
            }
        }

        /// <summary>
        /// Cached flag set by whether the /etc/perf file exists.
        /// </summary>
        private static bool? isPerfMode = null;
        public static bool IsPerfMode
        {
            get
            {
                    try
                    {
                        if (isPerfMode == null)
                        {
                            // Only the existence of the file matters, not its contents.
                            isPerfMode = File.Exists("/etc/perf");
                        }
                        return (bool)isPerfMode;
                    }
                    catch (Exception e)
                    {
                        FSLogger.DebugC("MESSAGE : %s1", e.Message);
                        return false;
                    }
            }
        }
        
        /// <summary>
        /// Cached numeric platform version parsed from the adapter's version string. Null means no
        /// parse has succeeded yet.
        /// </summary>
        private static float? tizenVersion = null;

        public static float TizenVersion
        {
            get
            {
                try
                {

                    if (tizenVersion == null)
                    {
                        string versionString;
                        FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.TizenVersion, out versionString);
                        FSLogger.DebugC("versionString: %s1", versionString);
                        // CurrentCulture is cloned so that the separator change does not affect
                        // the culture the thread uses elsewhere. The clone is also writable, which
                        // the shared culture may not be.
                        global::System.Globalization.CultureInfo ci = (global::System.Globalization.CultureInfo)global::System.Globalization.CultureInfo.CurrentCulture.Clone();
                        // NumberStyles.Any includes currency parsing, which makes the parser
                        // accept the currency decimal separator. Setting it to "." lets a string
                        // like "6.5" parse to 6.5 even under a culture that uses a comma.
                        ci.NumberFormat.CurrencyDecimalSeparator = ".";
                        tizenVersion = float.Parse(versionString, global::System.Globalization.NumberStyles.Any, ci);
                        FSLogger.DebugC("tizenVersion: %f1", (float)tizenVersion);
                    }
                    return (float)tizenVersion;
                }
                catch (Exception e)
                {
                    FSLogger.Exception(e);
                    // Any failure, such as a null or non-numeric version string that makes
                    // float.Parse throw, returns 4.0 without caching, so the next read tries the
                    // parse again.
                    return 4.0f;
                }
            }
        }

        /// <summary>
        /// Cached chipset name. The cache test is IsNullOrEmpty rather than a null check.
        /// </summary>
        private static string chipset = null;
        public static string Chipset
        {
            get
            {
                try
                {
                    // Because the test is IsNullOrEmpty, an adapter result of null or "" is never
                    // treated as cached, and every read queries the adapter again until a
                    // non-empty name arrives.
                    if (string.IsNullOrEmpty(chipset))
                    {
                        // The adapter writes straight into the static field through the out
                        // parameter, so whatever it writes becomes the cached value in one step.
                        FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.ChipSet, out chipset);
                        FSLogger.DebugC("Chipset:%s1", chipset);
                    }
                    return chipset;
                }
                catch (Exception e)
                {
                    FSLogger.Error(e);
                    // On exception the caller gets an empty string, and the field keeps whatever
                    // the adapter wrote before it threw.
                    return "";
                }
            }
        }

        /// <summary>
        /// Cached year, stored as the decimal text of the adapter's integer.
        /// </summary>
        private static string tizenYear = null;
        public static string TizenYear
        {
            get
            {
                try
                {
                    if (string.IsNullOrEmpty(tizenYear))
                    {
                        int intValue;
                        FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.TizenYear, out intValue);
                        FSLogger.DebugC("TvYear:%d1", intValue);
                        // int.ToString never returns an empty string, so once the adapter read
                        // succeeds the value stays cached. For example, an adapter value of 0 is
                        // cached as "0".
                        tizenYear = intValue.ToString();
                    }
                    return tizenYear;
                }
                catch (Exception e)
                {
                    FSLogger.Error(e);
                    // "18" is returned only when the adapter or logger throws. It is not stored,
                    // so a later read can still succeed.
                    return "18";
                }
            }
        }

        /// <summary>
        /// Cached tuner count. The adapter's integer is stored without any range check.
        /// </summary>
        private static int? numberOfTuner = null;
        public static int NumberOfTuner
        {
            get
            {
                try
                {
                    if (numberOfTuner == null)
                    {
                        int intValue;

                        FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.NumberOfTuner, out intValue);
                        numberOfTuner = intValue;
                        FSLogger.DebugC("numberOfTuner: %d1", intValue);
                    }
                    return (int)numberOfTuner;
                }
                catch (Exception e)
                {
                    FSLogger.Exception(e);
                    // 0 tuners is the uncached fallback after an exception.
                    return 0;
                }
            }
        }

        /// <summary>
        /// Cached projector flag read from a system-info custom boolean key.
        /// </summary>
        private static bool? isProjector = null;
        public static bool IsProjector
        {
            get
            {
                try
                {
                    if (isProjector == null)
                    {
                        isProjector = Config.system_info.GetCustomBoolean("com.quavilor/featureconf/projector_feature_support");
                        FSLogger.DebugC("Projector?: %s1", (bool)isProjector ? "T" : "F");
                    }
                    return (bool)isProjector;
                }
                catch (Exception e)
                {
                    FSLogger.InfoC("Exception: %s1", e.Message);
                    return false;
                }
            }
        }

        private static bool? isPortland = null;
        public static bool IsPortland
        {
            get
            {
                try
                {
                    if (isPortland == null)
                    {
                        // Portland is true only when display rotation is supported and the
                        // rotation accessory is not. The && short-circuits, so the accessory key
                        // is read only when the rotator key is true. For example, rotator true
                        // with accessory true gives false.
                        isPortland = Config.system_info.GetCustomBoolean("com.quavilor/featureconf/display_rotator_supported")
                            && !Config.system_info.GetCustomBoolean("com.quavilor/featureconf/product.rotation_accessory_support");
                        FSLogger.DebugC("Portland?: %s1", (bool)isPortland ? "T" : "F");
                    }
                    return (bool)isPortland;
                }
                catch (Exception e)
                {
                    FSLogger.InfoC("Exception: %s1", e.Message);
                    return false;
                }
            }
        }

        /// <summary>
        /// Cached smart-monitor flag read from a product custom boolean key.
        /// </summary>
        private static bool? isSmartMonitor = null;
        public static bool IsSmartMonitor
        {
            get
            {
                try
                {
                    if (isSmartMonitor == null)
                    {
                        isSmartMonitor = Config.system_info.GetCustomBoolean("com.quavilor/featureconf/product.smart_monitor_feature_support");
                        FSLogger.DebugC("SmartMonitor?: %s1", (bool)isSmartMonitor ? "T" : "F");
                    }
                    return (bool)isSmartMonitor;
                }
                catch (Exception e)
                {
                    FSLogger.InfoC("Exception: %s1", e.Message);
                    return false;
                }
            }
        }

        /// <summary>
        /// Derived flag with no key of its own; it depends entirely on TheWallVersion.
        /// </summary>
        private static bool? isMLED = null;
        public static bool IsMLED
        {
            get
            {
                try
                {
                    if (isMLED == null)
                    {
                        // True only when TheWallVersion equals 2. TheWallVersion handles its own
                        // exceptions and returns 0, so a failed version read ends up cached here
                        // as false rather than reaching this catch.
                        isMLED = TheWallVersion == 2;
                        FSLogger.DebugC("Micro MLED?: %s1", (bool)isMLED ? "T" : "F");
                    }
                    return (bool)isMLED;
                }
                catch (Exception e)
                {
                    FSLogger.InfoC("Exception: %s1", e.Message);
                    return false;
                }
            }
        }

        /// <summary>
        /// Plain flag with no lazy load. It starts false and changes only through the setter below;
        /// nothing in this class writes it otherwise.
        /// </summary>
        private static bool edenMode = false;
        public static bool IsEdenProfile
        {
            get
            {
                // Every read is logged, unlike the cached getters, which log only when they fill
                // the cache.
                FSLogger.DebugC("IsEdenProfile : %s1", edenMode ? "T" : "F");
                return edenMode;
            }
            set
            {
                edenMode = value;
            }
        }

        /// <summary>
        /// Cached wall version integer from the adapter. IsMLED compares it against 2.
        /// </summary>
        private static int? theWallVersion = null;
        public static int TheWallVersion
        {
            get
            {
                try
                {
                    if (theWallVersion == null)
                    {
                        int intValue;
                        FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.TheWallVersion, out intValue);
                        theWallVersion = intValue;
                        FSLogger.DebugC("theWallVersion: %d1", (int)theWallVersion);
                    }
                    return (int)theWallVersion;
                }
                catch (Exception e)
                {
                    FSLogger.InfoC("Exception: %s1", e.Message);
                    // Returns 0 on exception without storing it, which is the value IsMLED then
                    // sees and caches.
                    return 0;
                }
            }
        }

        /// <summary>
        /// Cached light-home flag from a custom boolean key. Exceptions give an uncached false.
        /// </summary>
        private static bool? isLightHome = null;
        public static bool IsLightHome
        {
            get
            {
                try
                {
                    if (isLightHome == null)
                    {
                        isLightHome = Config.system_info.GetCustomBoolean("com.quavilor/featureconf/luxo.lighthome_support");
                        FSLogger.ErrorC("IsLightHome?: %s1", (bool)isLightHome ? "T" : "F");
                    }
                    return (bool)isLightHome;
                }
                catch (Exception e)
                {
                    FSLogger.InfoC("Exception: %s1", e.Message);
                    return false;
                }
            }
        }

        /// <summary>
        /// Cached flag from the product tvplus_support custom key.
        /// </summary>
        private static bool? isTVPLUSSupport = null;
        public static bool IsTVPLUSSupport
        {
            get
            {
                try
                {
                    if (isTVPLUSSupport == null)
                    {
                        isTVPLUSSupport = Config.system_info.GetCustomBoolean("com.quavilor/featureconf/product.tvplus_support");
                        FSLogger.InfoC("IsTVPLUSSupport?: %s1", (bool)isTVPLUSSupport ? "T" : "F");
                    }
                    return (bool)isTVPLUSSupport;
                }
                catch (Exception e)
                {
                    FSLogger.ErrorC("Exception: %s1", e.Message);
                    return false;
                }
            }
        }

        /// <summary>
        /// Cached flag from the mirroring tv_to_luxo_support custom key.
        /// </summary>
        private static bool? isTVtoLuxo = null;
        public static bool IsTVtoLuxo
        {
            get
            {
                try
                {
                    if (isTVtoLuxo == null)
                    {
                        isTVtoLuxo = Config.system_info.GetCustomBoolean("com.quavilor/featureconf/mirroring.tv_to_luxo_support");
                        FSLogger.ErrorC("IsTVtoLuxo?: %s1", (bool)isTVtoLuxo ? "T" : "F");
                    }
                    return (bool)isTVtoLuxo;
                }
                catch (Exception e)
                {
                    FSLogger.InfoC("Exception: %s1", e.Message);
                    return false;
                }
            }
        }
        
        /// <summary>
        /// Cached flag from the contextaware.service_enable custom key.
        /// </summary>
        private static bool? isContextAwareSupport = null;
        public static bool IsContextAwareSupport
        {
            get
            {
                try
                {
                    if (isContextAwareSupport == null)
                    {
                        isContextAwareSupport = Config.system_info.GetCustomBoolean("com.quavilor/featureconf/contextaware.service_enable");
                        FSLogger.InfoC("IsContextAwareSupport?: %s1", (bool)isContextAwareSupport ? "T" : "F");
                    }
                    return (bool)isContextAwareSupport;
                }
                catch (Exception e)
                {
                    FSLogger.ErrorC("Exception: %s1", e.Message);
                    return false;
                }
            }
        }

        /// <summary>
        /// The field isAndroid backs IsAndroidTV. The flag comes from the android_on_tizen.support
        /// custom key.
        /// </summary>
        private static bool? isAndroid = null;
        public static bool IsAndroidTV
        {
            get
            {
                try
                {
                    if (isAndroid == null)
                    {
                        isAndroid = Config.system_info.GetCustomBoolean("com.quavilor/featureconf/android_on_tizen.support");
                        FSLogger.ErrorC("isAndroid?: %s1", (bool)isAndroid ? "T" : "F");
                    }
                    return (bool)isAndroid;
                }
                catch (Exception e)
                {
                    FSLogger.InfoC("Exception: %s1", e.Message);
                    return false;
                }
            }
        }

        /// <summary>
        /// Here the try sits inside the null check, so a cached value is returned without entering
        /// it.
        /// </summary>
        private static bool? isAutoDetectionOOBESupport = null;
        public static bool IsAutoDetectionOOBESupport
        {
            get
            {
                if (isAutoDetectionOOBESupport == null)
                {
                    try
                    {
                        bool value = Config.system_info.GetCustomBoolean("com.quavilor/featureconf/autodetection.mvpd_support");
                        FSLogger.DebugC("[autodetection.mvpd_support|%s1]", value ? "T" : "F");
                        isAutoDetectionOOBESupport = value;
                    }
                    catch (Exception e)
                    {
                        FSLogger.ErrorC("Exception:[IsAutoDetectionOOBESupport] - %s1", e.Message);
                        // Unlike most getters here, a failed read reports support as true, and it
                        // is not stored, so the next call retries.
                        return true;
                    }
                }
                return (bool)isAutoDetectionOOBESupport;
            }
        }

        /// <summary>
        /// Same structure as IsAutoDetectionOOBESupport: the value is cached on success and an
        /// uncached true is returned on failure.
        /// </summary>
        private static bool? isUnpluggedSourceDisplayed = null;
        public static bool IsUnpluggedSourceDisplayed
        {
            get
            {
                if (isUnpluggedSourceDisplayed == null)
                {
                    try
                    {
                        bool value = Config.system_info.GetCustomBoolean("com.quavilor/featureconf/sourceservice.display_unplugged_source");
                        FSLogger.DebugC("[sourceservice.display_unplugged_source|%s1]", value ? "T" : "F");
                        isUnpluggedSourceDisplayed = value;
                    }
                    catch (Exception e)
                    {
                        FSLogger.ErrorC("Exception:[IsUnpluggedSourceDisplayed] - %s1", e.Message);
                        // A failed read makes unplugged sources display (true), not hide.
                        return true;
                    }
                }
                return (bool)isUnpluggedSourceDisplayed;
            }
        }

        /// <summary>
        /// Cached signage decision combining the product type integer with the interactive
        /// whiteboard flag.
        /// </summary>
        private static bool? isSignage = null;
        public static bool IsSignage
        {
            get
            {
                if (isSignage == null)
                {
                    try
                    {
                        int productNum = Config.system_info.GetCustomInt("com.quavilor/featureconf/product.product_type");
                        bool iwbSupport = Config.system_info.GetCustomBoolean("com.quavilor/featureconf/iwb_support");
                        FSLogger.DebugC("[product.product_type|%d1][iwb_support|%s1]", productNum, iwbSupport ? "T" : "F");
                        // Signage requires product type 4 together with the iwb flag being false.
                        // For example, 4 with iwb false gives true, 4 with iwb true gives false,
                        // and 3 gives false.
                        isSignage = (productNum == 4) && (!iwbSupport);
                    }
                    catch (Exception e)
                    {
                        FSLogger.ErrorC("Exception:[IsSignage] - %s1", e.Message);
                        // A failure in either key read returns true without caching.
                        return true;
                    }
                }
                return (bool)isSignage;
            }
        }

        /// <summary>
        /// Cached flag from the ep.eden_for_b2btv.support custom key. Exceptions give an uncached
        /// false.
        /// </summary>
        private static bool? isEdenForB2BTV = null;
        public static bool IsEdenForB2BTV
        {
            get
            {
                try
                {
                    if (isEdenForB2BTV == null)
                    {
                        isEdenForB2BTV = Config.system_info.GetCustomBoolean("com.quavilor/featureconf/ep.eden_for_b2btv.support");
                        FSLogger.ErrorC("isEdenForB2BTV?: %s1", (bool)isEdenForB2BTV ? "T" : "F");
                    }
                    return (bool)isEdenForB2BTV;
                }
                catch (Exception e)
                {
                    FSLogger.ErrorC("Exception:[isEdenForB2BTV] - %s1", e.Message);
                    return false;
                }
            }
        }

        /// <summary>
        /// Cached flag from the product b2b_option_support custom key.
        /// </summary>
        private static bool? isB2BSupport = null;
        public static bool IsB2BSupport
        {
            get
            {
                try
                {
                    if (isB2BSupport == null)
                    {
                        isB2BSupport = Config.system_info.GetCustomBoolean("com.quavilor/featureconf/product.b2b_option_support");
                        FSLogger.ErrorC("isB2bSupport: %s1", (bool)isB2BSupport ? "T" : "F");
                    }
                    return (bool)isB2BSupport;
                }
                catch (Exception e)
                {
                    FSLogger.ErrorC("Exception:[isB2bSupport] - %s1", e.Message);
                    return false;
                }
            }
        }

        /// <summary>
        /// Cached value taken directly from the SYSTEM_INFO_KEY_VCONF_BLOCK_WEBBROWSER_INSTALLER
        /// system-info boolean, stored without inversion.
        /// </summary>
        private static bool? isAppDownloadable = null;
        public static bool IsAppDownloadable
        {
            get
            {
                try
                {
                    if (isAppDownloadable == null)
                    {
                        isAppDownloadable = Config.system_info.GetBoolean(Config.SystemInfoKeye.SYSTEM_INFO_KEY_VCONF_BLOCK_WEBBROWSER_INSTALLER);
                        FSLogger.ErrorC("isAppDownloadable: %s1", (bool)isAppDownloadable ? "T" : "F");
                    }
                    return (bool)isAppDownloadable;
                }
                catch (Exception e)
                {
                    FSLogger.ErrorC("Exception:[isAppDownloadable] - %s1", e.Message);
                    return false;
                }
            }
        }

        /// <summary>
        /// Cached multiview visual-controller flag. As in the other true-fallback getters, failure
        /// returns an uncached true.
        /// </summary>
        private static bool? isVisualControllerSupport = null;
        public static bool IsVisualControllerSupport
        {
            get
            {
                if (isVisualControllerSupport == null)
                {
                    try
                    {
                        bool value = Config.system_info.GetCustomBoolean("com.quavilor/featureconf/multiview.visual_controller_support");
                        FSLogger.DebugC("[multiview.visual_controller_support|%s1]", value ? "T" : "F");
                        isVisualControllerSupport = value;
                    }
                    catch (Exception e)
                    {
                        FSLogger.ErrorC("Exception:[IsVisualControllerSupport] - %s1", e.Message);
                        return true;
                    }
                }
                return (bool)isVisualControllerSupport;
            }
        }

        /// <summary>
        /// Cached flag from the biz_tv custom key.
        /// </summary>
        private static bool? isBizTV = null;
        public static bool IsBizTV
        {
            get
            {
                // The try covers only the cache fill. The return after it unboxes the stored
                // value, which the successful path has just set.
                try
                {
                    if (isBizTV == null)
                    {
                        bool value = Config.system_info.GetCustomBoolean("com.quavilor/featureconf/biz_tv");
                        FSLogger.ErrorC("isBizTV ?: %s1", value ? "T" : "F");
                        isBizTV = value;
                    }
                }
                catch (Exception e)
                {
                    FSLogger.ErrorC("Exception:[IsBizTV] - %s1", e.Message);
                    return false;
                }
                return (bool)isBizTV;
            }
        }

        /// <summary>
        /// Cached flag from the product.is_game_screen_monitor custom key.
        /// </summary>
        private static bool? isArk = null;
        public static bool IsArk
        {
            get
            {
                FSLogger.ErrorC("");
                // There is no try here, so an exception from the custom boolean read reaches the
                // caller and the cache stays null.
                if (isArk == null)
                {
                    isArk = Config.system_info.GetCustomBoolean("com.quavilor/featureconf/product.is_game_screen_monitor");
                    FSLogger.ErrorC("isArk : %s1", (bool)isArk ? "T" : "F");
                }
                return (bool)isArk;
            }
        }

        /// <summary>
        /// Cached flag derived from the update country ISO string.
        /// </summary>
        private static bool? isChinaTV = null;
        public static bool IsChinaTV
        {
            get
            {
                try
                {
                    if (isChinaTV == null)
                    {
                        string v = Config.system_info.GetString(Config.SystemInfoKeye.SYSTEM_INFO_KEY_UPDATE_COUNTRYISO);
                        // Exact, case-sensitive string match. Only "CHI_DTV" gives true; null or
                        // any other code gives false.
                        if (v == "CHI_DTV")
                        {
                            isChinaTV = true;
                        }
                        else
                        {
                            isChinaTV = false;
                        }
                        FSLogger.DebugC("isChinaTV?: %s1", (bool)isChinaTV ? "T" : "F");
                    }
                    return (bool)isChinaTV;
                }
                catch (Exception e)
                {
                    FSLogger.InfoC("Exception: %s1", e.Message);
                    return false;
                }
            }
        }

        /// <summary>
        /// Cached flag set by whether a marker file exists. Only code in the same assembly can read
        /// it, because the property is internal.
        /// </summary>
        private static bool? sidebarMode = null;
        internal static bool IsSidebarMode
        {
            get
            {
                if (sidebarMode == null)
                {
                    // The marker path is built by appending shared/res/SidebarMode to
                    // DB.PATH_ROOT. Only the file's presence matters, not its contents.
                    string path = DB.PATH_ROOT + "shared/res/SidebarMode";
                    sidebarMode = File.Exists(path);
                    FSLogger.ErrorC("SidebarMode : %s1", (bool)sidebarMode ? "T" : "F");
                }
                return (bool)sidebarMode;
            }
        }
    }
}
