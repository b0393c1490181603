/*
 * Answers device and policy questions for the home tiles from system feature keys, the hotel-mode
 * config and a kernel debug file. Each feature value is read once and cached in a static field. A
 * failed feature read is not cached and is tried again on the next access. GetSelectLoadingTime
 * combines the USB-ethernet flag with the file value.
 */
using System;
using System.Collections.Generic;

using Tizen.TV.System.Config;

using Tizen.TV.Service.CoBA.Common;


namespace Tizen.Tv.App.CoBA.Components.Home {

    public static class PIGUtil {
        /// <summary>
        /// Null means not yet read; a successful read is cached for the process lifetime.
        /// </summary>
        private static RecentAppPolicy? recentAppPolicy = null;
        /// <summary>
        /// Exact, case-sensitive app ids that IsUSBApp accepts.
        /// </summary>
        private static List<String> recentSupportNativaApp = new List<String>{
            "com.quavilor.tv.mycontents",
            "org.tizen.mycontent-photo-player-tv",
            "org.tizen.mycontent-video-player-tv",
        };

        private static readonly string FILE_ROSEP_OCL_CONFIG = "/sys/kernel/debug/ndp_ocl/rosep_ocl_config";
        /// <summary>
        /// Null until the first successful read.
        /// </summary>
        private static bool? isUsbEthernetSupport = null;
        /// <summary>
        /// Null until read; "-1" when the file does not exist.
        /// </summary>
        private static string rosep_ocl_config = null;

        public static RecentAppPolicy RecentAppPolicy {
            get {
                // On exception nothing is cached and NoRecentApp is returned, so later calls retry
                // the read.
                if(null == recentAppPolicy) {
                    try {
                        int customInt = system_info.GetCustomInt("com.quavilor/featureconf/eden.recent_app_default_policy");
                        FSLogger.Debug("[recent_app_default_policy|%d1]", customInt);
                        // The integer is cast without a range check, so a value outside the enum's
                        // members passes through unchanged.
                        recentAppPolicy = (RecentAppPolicy)customInt;
                    } catch(Exception e) {
                        FSLogger.Error("Exception:[NumberOfHdmi] - %s1", e.Message);
                        return RecentAppPolicy.NoRecentApp;
                    }
                }

                return (RecentAppPolicy)recentAppPolicy;
            }
        }

        public static bool IsHotelMode() {
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.TV_INT_HOTEL_MODE, out int hotelMode);
            HotelMode mode = (HotelMode)hotelMode;
            // Only the general-TV mode counts as non-hotel; every other mode value returns true.
            if(HotelMode.HotelModeGenerlTV == mode) {
                return false;
            }
            return true;
        }

        public static bool IsUSBApp(string appID) {
            return recentSupportNativaApp.Contains(appID);
        }

        public static int GetSelectLoadingTime() {
            // Both conditions are needed: flag true with file value "1" gives 20, while flag true
            // with "-1" gives 0.
            if(IsUsbEthernetSupport && IsSupportedRosePRevision()) {
                return (int)20;
            }

            return (int)0;
        }

        public static bool IsUsbEthernetSupport {
            get {
                if(null == isUsbEthernetSupport) {
                    try {
                        bool customBoolean = system_info.GetCustomBoolean("com.quavilor/featureconf/soc.usb_ethernet_support");
                        FSLogger.Debug("[soc.usb_ethernet_support|%s1]", customBoolean ? "T" : "F");
                        isUsbEthernetSupport = customBoolean;
                    } catch(Exception e) {
                        FSLogger.Error("Exception:[IsUsbEthernetSupport] - %s1", e.Message);
                        return false;
                    }
                }

                return (bool)isUsbEthernetSupport;
            }
        }

        public static bool IsSupportedRosePRevision() {
            // Only "0" or "1" pass; a missing file gives "-1" and a failed read gives null, and
            // both return false.
            return (("0" == RosepOclConfig) || ("1" == RosepOclConfig));
        }

        public static string RosepOclConfig {
            get {
                // Only the first line of the file is kept.
                if(null == rosep_ocl_config) {
                    try {
                        if(global::System.IO.File.Exists(FILE_ROSEP_OCL_CONFIG)) {
                            using(global::System.IO.Stream stream = global::System.IO.File.Open(FILE_ROSEP_OCL_CONFIG, global::System.IO.FileMode.Open, global::System.IO.FileAccess.Read)) {
                                using(global::System.IO.StreamReader reader = new global::System.IO.StreamReader(stream)) {
                                    rosep_ocl_config = reader.ReadLine();
                                }
                            }
                        } else {
                            FSLogger.Error("%s1 is not exist", FILE_ROSEP_OCL_CONFIG);
                            rosep_ocl_config = "-1";
                        }

                        FSLogger.Error("[rosep_ocl_config|%s1] (-1: file not exist)", rosep_ocl_config);
                    } catch(Exception e) {
                        FSLogger.Error("Exception:[%s1] - %s2", FILE_ROSEP_OCL_CONFIG, e.Message);
                    }
                }

                return rosep_ocl_config;
            }
        }
    }
}
