/*
 * Provides projector helpers: a cached check of the engine type, a check of the calling app, a
 * launch of the projector setting app, and a toast for unavailable functions. FlagPremierM reads
 * the system config once and caches the result in a static field shared by all callers.
 * IsPremiere5OrFreestyle combines that flag with a system property.
 */
using System;

using Tizen.TV.Service.CoBA.BPI;
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.Common;
using Core = Tizen.TV.Service.CoBA.Core;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    public sealed class ProjectorCommon
    {
        private const long NoLogValue = 9999999L;

        /// <summary>
        /// Stays null until FlagPremierM first reads the config successfully, then holds the cached
        /// answer.
        /// </summary>
        private static bool? isPremierM;
        public static bool FlagPremierM
        {
            get
            {
                // If the config read throws, the cache stays null and false is returned, so the
                // next call retries the read.
                try
                {
                    if (isPremierM == null)
                    {
                        int engineType = Tizen.TV.System.Config.system_info.GetCustomInt("com.quavilor/featureconf/projector.engine_type");
                        // Only engine type 1 counts; for example, 0 or 2 caches false.
                        isPremierM = (engineType == 1);// Premier

                        FSLogger.DebugC("Is PremierM? : %s1", NoLogValue, NoLogValue, NoLogValue, NoLogValue, NoLogValue, isPremierM.GetValueOrDefault() ? "T" : "F");
                    }

                    return (bool)isPremierM;
                }
                catch (Exception ex)
                {
                    FSLogger.Exception(ex);
                }

                return false;//default
            }
        }
        public static bool IsPremiere5OrFreestyle()
        {
            return FSSystemProperty.IsLightHome || FlagPremierM;
        }

        public static bool IsReturnFromProjectorSetting()
        {
            string callAppId = Singleton<Core.Vdb>.GetInstance().Data(Core.Vdb.StringKey.CallerAppId);
            FSLogger.DebugC("CallerAppId: %s1", NoLogValue, NoLogValue, NoLogValue, NoLogValue, NoLogValue, callAppId);

            // This is the same package that LaunchProjectorSetting starts.
            if (callAppId == "com.quavilor.tv.projectorsetting")
            {
                return true;

            }
            return false;
        }

        public static void LaunchProjectorSetting(string menuItem)
        {
            FSLogger.InfoC("menuItem: %s1", NoLogValue, NoLogValue, NoLogValue, NoLogValue, NoLogValue, menuItem);

            string apkPkgName = "com.quavilor.tv.projectorsetting";

            Dictionary<string, string> extraData = new Dictionary<string, string>();

            // The "launchby" value depends on whether the code runs inside the quick-setting
            // process.
            if (DB.PACKAGE_NAME == CompSettingCommon.PROCESS_NAME)
            {
                extraData.Add("launchby", "quicksetting");
            }
            else
            {
                extraData.Add("launchby", "virtual_remote");
            }

            extraData.Add("MENUITEM", menuItem);
            extraData.Add("__K_EX_FORCE_BOOST", "enable");

            // Passed by ref so return parameters are added to this same dictionary before launch.
            CompSettingCommon.AddLaunchReturnParam(ref extraData);

            Core.Util.AppLauncher.LaunchApp(apkPkgName, extraData, false);
        }


        public static bool ShowDisableInfomation(bool enable)
        {
            // Returns true only when the function is disabled and the toast was shown, so callers
            // can stop there.
            if (enable) return false;

            BPIFactory.GetInstance().ShowToastPopup(new ToastPopup(ResourceProjector.Text(ResourceProjector.TextType.FunctionUnavailable)));

            return true;
        }
        
    }
}
