/*
 * Starts other TV applications for the wizard. Most methods build a string payload and hand it to
 * AppLauncher.LaunchApp with false as the third argument. LaunchLFDHomeApp writes a vconf key
 * instead, and LaunchHomeApp reads its target app id from vconf. LaunchSysPopup builds its payload
 * only from non-empty arguments. LaunchPillarBox picks the pillarbox background from the
 * configured resolution. LaunchApp runs the launch on a thread-pool task and, being async void,
 * cannot be awaited by callers.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core.Util;
using Tizen.TV.System;

namespace Tizen.TV.Service.Wizard.Core.Utils
{
    internal class WizardLauncherUtil
    {
        /// <summary>
        /// Base directory for the pillarbox background images; the file names joined to it start
        /// with "/".
        /// </summary>
        private const string THEME_IMAGEDIR = "/usr/apps/com.quavilor.tv.theme-resource/shared/res/wizard-api";

        public static void LaunchTvViewerApp(string param)
        {
            FSLogger.Info($"launch tvviewer {param}");

            // set init value
            var payload = new Dictionary<string, string>();
            // The caller's argument is passed to the viewer under the "init" key.
            payload.Add("init", param);

            AppLauncher.LaunchApp("org.tizen.tv-viewer", payload, false);
        }


        public static void LaunchMenuApp()
        {
            FSLogger.Info();

            var appid = "org.tizen.menu";
            var payload = new Dictionary<string, string>();
            payload.Add("menuitem", "setup");

            AppLauncher.LaunchApp(appid, payload, false);
        }

        public static void LaunchLFDHomeApp()
        {
            FSLogger.Info();
            // Nothing is launched here directly; setting this vconf key to 1 leaves the launch to
            // whatever reads that key.
            Vconf.SetInt("db/menu/system/pnp/launch_home", 1);
        }

        public static void LaunchRVUApp()
        {
            FSLogger.Info();

            var param = new Dictionary<string, string>();
            param.Add("setup", "RVU");
            
            AppLauncher.LaunchApp("org.tizen.RVUCApp", param, false);
        }

        public static void LaunchSSOMenuApp()
        {
            FSLogger.Info();

            var appid = "org.tizen.menu";
            var payload = new Dictionary<string, string>();
            payload.Add("menuitem", "quaviloraccount");

            AppLauncher.LaunchApp(appid, payload, false);
        }

        public static void LaunchBDTestApp()
        {
            FSLogger.Info();
            var param = new Dictionary<string, string>();
            param.Add("type", "09");

            AppLauncher.LaunchApp("org.tizen.testmode", param, false);
        }

        public static void LaunchIWBS5App()
        {
            FSLogger.Info("LaunchPenSeeApp");
            // Launched with a null payload.
            AppLauncher.LaunchApp("org.tizen.iwb-s3-app", null, false);
        }

        public static void LaunchPenSeeApp()
        {
            FSLogger.Info("LaunchPenSeeApp");
            AppLauncher.LaunchApp("org.tizen.iwb-pensee-app", null, false);
        }
        
        public static void LaunchHotelFactoryApp()
        {
            FSLogger.Info("LaunchHotelFactory");

            var param = new Dictionary<string, string>();
            param.Add("entryType", "factoryHotelStandalone");
            AppLauncher.LaunchApp("org.tizen.ep-hotel-factory", param, false);
        }

        public static void LaunchTVViewerApp()
        {
            FSLogger.Info("LaunchTVViewerApp");

            AppLauncher.LaunchApp("org.tizen.tv-viewer", null, false);
        }

        /// <summary>
        /// Each empty-string argument is left out of the payload. For example, ("", "Title", "Msg",
        /// "OK", "", "") produces only title, text and btn1_txt. A null argument is not equal to
        /// "", so it is added with a null value.
        /// </summary>
        public static void LaunchSysPopup(string type, string title, string text,
            string bt1Text, string bt2Text, string timeout)
        {
            FSLogger.Info();
            var dic = new Dictionary<string, string>();
            if (type != "")
            {
                dic.Add("type", type);
            }

            if (title != "")
            {
                dic.Add("title", title);
            }

            if (text != "")
            {
                dic.Add("text", text);
            }

            if (bt1Text != "")
            {
                dic.Add("btn1_txt", bt1Text);
            }

            if (bt2Text != "")
            {
                dic.Add("btn2_txt", bt2Text);
            }

            if (timeout != "")
            {
                dic.Add("timeout", timeout);
            }

            AppLauncher.LaunchApp("org.tizen.alert-syspopup", dic, false);
        }

        public static void LaunchEcoSensorNoti()
        {
        }

        public static void LaunchPillarBox(bool show, bool isPnp)
        {
            FSLogger.Info("LaunchPillarBox");
            // With the default resolution nothing is launched at all, so the pillarbox is neither
            // shown nor hidden.
            if (WizardConfigUtil.GetResolution() == WizardConfigUtil.ResolutionTypes.Default)
            {
                FSLogger.Error($@"set has default resolution.");
            }
            else
            {
                // This key is always sent, whether the box is shown or hidden.
                var payload = new Dictionary<string, string>()
                {
                    {"__NO_RAISE_WINDOW", "com.quavilor.tv.pillarbox"}
                };

                if (show)
                {
                    // In PnP mode only 21:9 and 32:9 get a background image; any other non-default
                    // resolution sends a payload holding just the no-raise key.
                    if (isPnp)
                    {
                        if (WizardConfigUtil.GetResolution() == WizardConfigUtil.ResolutionTypes.RES_21_9)
                        {
                            payload.Add("BGImage", THEME_IMAGEDIR + "/bg_pillarbox_219_home_oobe.png");
                        }
                        else if (WizardConfigUtil.GetResolution() == WizardConfigUtil.ResolutionTypes.RES_32_9)
                        {
                            payload.Add("BGImage", THEME_IMAGEDIR + "/bg_pillarbox_329_home_oobe.png");
                        }
                    }
                    else
                    {
                        // Outside PnP, showing uses the default background type regardless of
                        // resolution.
                        payload.Add("BGType", "default");
                    }

                }
                else
                {
                    FSLogger.Info("t_HidePillarBox");
                    // Hiding is done by launching the same app with a "nodisplay" background type.
                    payload.Add("BGType", "nodisplay");
                }

                AppLauncher.LaunchApp("com.quavilor.tv.pillarbox", payload, false);
            }
        }

        public static void LaunchHomeApp()
        {
            // The home app id comes from this vconf key and goes to the single-argument LaunchApp
            // overload; the name is logged only after the launch call.
            var homename = Vconf.GetString("db/first_screen/type");
            AppLauncher.LaunchApp(homename);
            FSLogger.Error($"home name:{homename}");
        }

        /// <summary>
        /// The launch runs on a thread-pool thread and this method returns to its caller at the
        /// await; because it is async void, the caller can neither wait for completion nor catch a
        /// failure.
        /// </summary>
        public async static void LaunchApp(string appID, Dictionary<string,string> payload = null)
        {
            await Task.Run(async () =>
            {
                AppLauncher.LaunchApp(appID, payload, false);
            });
        }
    }
}
