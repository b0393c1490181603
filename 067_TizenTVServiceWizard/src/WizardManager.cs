/*
 * Drives the wizard app's lifecycle. The constructor initializes the CoBA logging, event, database
 * and thread services, boosts the CPU and waits for the window manager. OnCreate hooks the Exit
 * key and, while the TV is in OOBE status, launches the native wizard from a synthetic app
 * control. The first app control that carries extra data fills the shared WizardContext, may
 * request a native launch, waits on boot flags and initializes the activity, view, command and app
 * managers in order. The firstAppControl flag holds pause, resume, later app controls and
 * termination back from WizardAppManager until that setup is done.
 */
using System;
using Tizen.Applications;
using Tizen.NUI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.Wizard.Core;
using Tizen.TV.Service.Wizard.Core.Utils;
using Tizen.TV.System;
using Tizen.TV.FLUX.Component;
using Tizen.System;

// ReSharper disable once CheckNamespace
namespace Tizen.TV.Service.Wizard
{
    public sealed class WizardManager
    {
        const string LOG_TAG = "Wizard";

        /// <summary>
        /// Builds the log path from the tag, giving /run/user/5001/Wizard.log.
        /// </summary>
        const string LOG_FILEPATH = "/run/user/5001/" + LOG_TAG + ".log";

        /// <summary>
        /// Written through SetPowerSuspend: 0 while the OOBE launch from OnCreate runs, and -1
        /// restored in OnTerminate after PNP_SETUP or SMARTHUB_SETUP runs.
        /// </summary>
        const int VCONF_POWER_SUSPEND_VALUE_COLD_POWER_OFF = 0;

        const int VCONF_POWER_SUSPEND_VALUE_DEFAULT = -1;

        /// <summary>
        /// Stays true until the first app control with extra data finishes setup, and OnTerminate
        /// sets it back to true.
        /// </summary>
        private bool firstAppControl = true;

        public WizardManager(string packageId)
        {
            FSEventManager.Initialize();
            // FSLogger is initialized here, before its first use a few lines below.
            FSLogger.Initialize(packageId, LOG_TAG, LOG_FILEPATH, "");
            FSDebug.Initialize();
            DB.Initialize(packageId, null);

            // 데스크탑 프로세스에서 공용으로 쓸 수 있도록 쓰레드 초기화
            FSParallelThread.Initialize(8);

            // Start CPU Boosting Level
            FSLogger.Error("start boosting");
            // Raises CPU boosting for this process id, and nothing in this class lowers it again.
            Resource.ResourceSetCpuBoosting(WizardAppUtil.GetPID(), CpuBoostingLevel.High); // Change UP High for NUI Start fast.

            // Initialize WizardContext CoBA Singleton.
            Singleton<WizardContext>.GetInstance();

            // The constructor does not return until WaitFlag, given a limit of 20000, finishes
            // with the window manager's ready flag file.
            WaitForWmReady();
        }

        private void WaitForWmReady()
        {
            WizardFileUtil.WaitFlag("/run/.wm_ready", 20000);
        }

        /// <summary>
        /// Each wait helper names one flag file and a limit: the window manager 20000, the boot
        /// logo 5000, vconf 10000 and the AVOC logo hide 10000.
        /// </summary>
        private void WaitForBootLogo()
        {
            WizardFileUtil.WaitFlag("/tmp/fastlogo_done", 5000);
        }

        private void WaitForVconf()
        {
            WizardFileUtil.WaitFlag("/tmp/vconf_ready", 10000);
        }

        private void WaitAVOCLogoHide()
        {
            WizardFileUtil.WaitFlag("/tmp/avoc_logo_hide_complete", 10000);
        }

        /// <summary>
        /// Dotnet Initializing operate when creating.
        /// </summary>
        public void OnCreate()
        {
            FSLogger.Info("OnCreate Start");
            // Component setup and the Exit key handler come before the vconf wait, so the key is
            // hooked even when the OOBE branch returns early.
            ComponentEntry.Initialize();
            Initialize();
            WaitForVconf();
            // OnCreate launches the wizard itself only in OOBE status; otherwise a launch can come
            // only from the first app control.
            if (WizardAppUtil.IsOOBEStatus())
            {
                // With no local set, both need-wizard vconf entries are reset and the
                // terminate_wizard service is invoked, and no launch is requested.
                if(WizardFeatureUtil.IsLocalSetNone () == true)
                {
                    FSLogger.Error("LocalSet is NONE, need to exit wizard!");
                    WizardAppUtil.InitializeVconfForNeedSetupWizard();
                    WizardAppUtil.InitializeVconfForNeedStartWizard();
                    Singleton<ServiceManager>.GetInstance().InvokeService("terminate_wizard", null);
                    return;
                }

                // Wraps an empty app control as received event args so the launch path gets the
                // usual argument type, with PNP_SETUP as the default type; if ExtraData is null,
                // nothing is added.
                AppControl appControl = new AppControl();
                var safeAppControlHandle = appControl.SafeAppControlHandle;
                var receivedAppControl = new ReceivedAppControl(safeAppControlHandle);
                var receivedEventArgs = new AppControlReceivedEventArgs(receivedAppControl);
                receivedEventArgs.ReceivedAppControl?.ExtraData?.Add("type", "PNP_SETUP");
                WizardConfigUtil.SetPowerSuspend(VCONF_POWER_SUSPEND_VALUE_COLD_POWER_OFF);

                var vconfType = Vconf.GetString("db/wizard/need_start_wizard");
                
                FSLogger.Error("vconf type: " + vconfType);

                // A first boot after OTM overrides the vconf value: with otm equal to 1, any
                // need_start_wizard value becomes OSU_TERMS_SETUP.
                int otm = 0;
                Vconf.GetInt("db/boot/firstboot_after_otm", out otm);
                FSLogger.Error("vconf otm: " + otm);
                if (otm == 1)
                {
                    vconfType = "OSU_TERMS_SETUP";
                }

                // Only SMARTHUB_SETUP and OSU_TERMS_SETUP replace the default type, and the old
                // type entry is removed before the new one is added.
                if (vconfType == "SMARTHUB_SETUP" ||
                    vconfType == "OSU_TERMS_SETUP")
                {
                    receivedEventArgs.ReceivedAppControl?.ExtraData?.Remove("type");
                    receivedEventArgs.ReceivedAppControl?.ExtraData?.Add("type", vconfType);
                }

                // Marks the context as native-supported, then hands the synthetic args to the
                // interaction manager for launch.
                Singleton<WizardContext>.GetInstance().NativeSupported = true;
                Singleton<WizardInteractionManager>.GetInstance().RequestLaunch(receivedEventArgs);
            }

            FSLogger.Info("OnCreate End");
        }
        public void OnPreCreate()
        {

        }

        /// <summary>
        /// Dotnet Running operate when resuming.
        /// </summary>
        public void OnResume()
        {
            // Resume is ignored until the first app control has run WizardAppManager.Initialize.
            if (firstAppControl == false)
            {
                Singleton<WizardAppManager>.GetInstance().Resume();
            }
        }

        /// <summary>
        /// Dotnet Pause operate when releasing the window.
        /// </summary>
        public void OnPause()
        {
            // Pause is ignored for the same reason as resume.
            if (firstAppControl == false)
            {
                Singleton<WizardAppManager>.GetInstance().Pause();
            }
        }

        /// <summary>
        /// Dotnet operating when app receives an app control.
        /// </summary>
        public void OnAppControlReceived(AppControlReceivedEventArgs e)
        {
            // Setup runs only for an app control with non-null extra data while firstAppControl is
            // true; one without extra data leaves the flag set, so it neither sets up nor reaches
            // AppControlReceived.
            if (e.ReceivedAppControl != null)
            {
                if (e.ReceivedAppControl.ExtraData != null)
                {
                    if (firstAppControl == true)
                    {
                        string setup_type;
                        string uri;
                        string start_page;
                        string winPriority;
                        string launcher;

                        // The vconf and OTM values win over the received type. For example, a
                        // received PNP_SETUP with vconf SMARTHUB_SETUP and otm 0 gives
                        // WizardTypeStr SMARTHUB_SETUP and rewrites the bundle's type; with otm 1,
                        // both become OSU_TERMS_SETUP.
                        if (e.ReceivedAppControl.ExtraData.TryGet("type", out setup_type))
                        {
                            FSLogger.Info("type: " + setup_type);

                            var vconfType = Vconf.GetString("db/wizard/need_start_wizard");

                            FSLogger.Error("vconf type: " + vconfType);

                            int otm = 0;
                            Vconf.GetInt("db/boot/firstboot_after_otm", out otm);
                            FSLogger.Error("vconf otm: " + otm);
                            if (otm == 1)
                            {
                                setup_type = "OSU_TERMS_SETUP";
                                vconfType = "OSU_TERMS_SETUP";
                            }

                            if (vconfType == "SMARTHUB_SETUP")
                            {
                                setup_type = "SMARTHUB_SETUP";
                            }

                            if (vconfType == "SMARTHUB_SETUP" ||
                                vconfType == "OSU_TERMS_SETUP")
                            {
                                e.ReceivedAppControl?.ExtraData?.Remove("type");
                                e.ReceivedAppControl?.ExtraData?.Add("type", vconfType);
                            }

                            Singleton<WizardContext>.GetInstance().WizardTypeStr = setup_type;
                        }
                        // 미입력 : 초기 Wizard 구동
                        else
                        {
                            // A missing type counts as an initial wizard run, stored as PNP_SETUP
                            // in the context while the bundle stays unchanged.
                            FSLogger.Error("There is no type");
                            Singleton<WizardContext>.GetInstance().WizardTypeStr = "PNP_SETUP";
                        }

                        // The optional keys uri, start_page, win_level and launcher are copied
                        // into the context only when present, so absent keys leave earlier context
                        // values in place.
                        if (e.ReceivedAppControl.ExtraData.TryGet("uri", out uri))
                        {
                            FSLogger.Info("uri: " + uri);
                            Singleton<WizardContext>.GetInstance().JsonUri = uri;
                        }

                        if (e.ReceivedAppControl.ExtraData.TryGet("start_page", out start_page))
                        {
                            FSLogger.Info("page: " + start_page);
                            Singleton<WizardContext>.GetInstance().StartPageParam = start_page;
                        }

                        if (e.ReceivedAppControl.ExtraData.TryGet("win_level", out winPriority))
                        {
                            FSLogger.Info("level: " + winPriority);
                            Singleton<WizardContext>.GetInstance().WinPriority = winPriority;
                        }

                        if (e.ReceivedAppControl.ExtraData.TryGet("launcher", out launcher))
                        {
                            FSLogger.Info("launcher: " + launcher);
                            Singleton<WizardContext>.GetInstance().Launcher = launcher;
                        }

                        // CallerApplicationId is stored as ActualLauncher, and null is normalized
                        // to an empty string.
                        Singleton<WizardContext>.GetInstance().ActualLauncher = e.ReceivedAppControl.CallerApplicationId;
                        if (string.IsNullOrEmpty(Singleton<WizardContext>.GetInstance().ActualLauncher) == true)
                        {
                            FSLogger.Error("Empty Launcher");
                            Singleton<WizardContext>.GetInstance().ActualLauncher = "";
                        }
                        else
                        {
                            FSLogger.Info("Actual launcher: " + Singleton<WizardContext>.GetInstance().ActualLauncher);
                        }

                        // The parser must be initialized before its library data list is read to
                        // decide on a native launch.
                        Singleton<WizardDataParser>.GetInstance().Initialize();
                        var info = Singleton<WizardDataParser>.GetInstance().GetLibDataList();
                        // Outside OOBE, the first activity whose style is native triggers a single
                        // RequestLaunch with the received args, and the loop stops there.
                        if (WizardAppUtil.IsOOBEStatus() == false)
                        {
                            foreach (var activity in info)
                            {
                                FSLogger.Info("activity.name:" + activity.name
                                            + ", activity.style:" + activity.style);
                                if (string.Equals(activity.style, "native"))
                                {
                                    FSLogger.Info("It has native page. Launch native wizard. Type: " + Singleton<WizardContext>.GetInstance().WizardType);
                                    Singleton<WizardInteractionManager>.GetInstance().RequestLaunch(e);
                                    Singleton<WizardContext>.GetInstance().NativeSupported = true;
                                    break;
                                }
                            }
                        }

                        // Setup order is activities first, then the boot logo and AVOC waits, the
                        // loading screen for PNP_SETUP or SMARTHUB_SETUP, views, commands bound to
                        // the app manager, the message stub, and last the app manager itself;
                        // firstAppControl is cleared only after all of these.
                        Singleton<WizardActivityManager>.GetInstance().Init();
                        WaitForBootLogo();
                        WaitAVOCLogoHide();
                        if (Singleton<WizardContext>.GetInstance().WizardTypeStr == "PNP_SETUP"
                            || Singleton<WizardContext>.GetInstance().WizardTypeStr == "SMARTHUB_SETUP")
                        {
                            Singleton<WizardLoadingManager>.GetInstance().LaunchLoading();
                        }
                        Singleton<WizardViewManager>.GetInstance().Initialize();
                        Singleton<WizardCommandManager>.GetInstance().Initialize(Singleton<WizardAppManager>.GetInstance());
                        WizardMessageConnectionStub.GetInstance();
                        Singleton<WizardAppManager>.GetInstance().Initialize();
                        firstAppControl = false;
                    }

                }
            }

            // Once setup has completed, every app control is forwarded to WizardAppManager,
            // including the one that triggered setup.
            if (firstAppControl == false)
            {
                Singleton<WizardAppManager>.GetInstance().AppControlReceived(e);
            }
        }

        /// <summary>
        /// Dotnet Terminate Operating when app terminate.
        /// </summary>
        public void OnTerminate()
        {
            if (firstAppControl == false)
            {
                // The default power suspend value is restored only for PNP_SETUP and
                // SMARTHUB_SETUP runs.
                if (Singleton<WizardContext>.GetInstance().WizardTypeStr == "PNP_SETUP"
                    || Singleton<WizardContext>.GetInstance().WizardTypeStr == "SMARTHUB_SETUP")
                {
                    WizardConfigUtil.SetPowerSuspend(VCONF_POWER_SUSPEND_VALUE_DEFAULT);
                }
                Singleton<WizardAppManager>.GetInstance().Terminate();
            }
            // The flag is reset even if setup never ran, so a later app control goes through the
            // full setup again.
            firstAppControl = true;
        }

        public void Initialize()
        {
            FSLogger.Info("Initialize");
            // OnCreate calls this, and calling it again would subscribe a second OnKey handler.
            Window.Instance.KeyEvent += OnKey;
        }

        private void OnKey(object source, Window.KeyEventArgs e)
        {
            FSLogger.Info("OnKey : " + e.Key.KeyPressedName);
            // Acts on key-down only. The Exit key closes the app unless the wizard type is OOBE,
            // in which case it is ignored.
            if (e.Key.State == Key.StateType.Down)
            {
                if (e.Key.KeyPressedName == "XF86Exit")
                {
                    if (Singleton<WizardContext>.GetInstance().WizardType != SetupTypes.OOBE)
                    {
                        Singleton<WizardAppManager>.GetInstance().ExitApp();
                    }
                }
            }
        }

    }
}
