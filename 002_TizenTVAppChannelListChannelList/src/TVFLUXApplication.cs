/*
 * Hosts the channel list as a transparent TV application and drives its lifecycle. Main starts a
 * background support check before the framework runs. OnCreate and OnAppControlReceived block on
 * that check and call Exit when it reports the channel list unsupported. Otherwise OnCreate builds
 * the ChannelListApp, registers event-manager callbacks, sets up the window, creates the view and
 * loads data. OnResume restores the app and sets a flag so that AfterOnResume runs on the next
 * window focus gain. OnPause clears the support task, so the next app control received runs the
 * check again. Bixby requests arrive as app control extra data and choose whether favorites open.
 */
using System;
using System.Runtime.InteropServices;
using Tizen.Applications;
using Tizen.NUI;
using LifeCycleApplication = Tizen.Applications.CoreUIApplication;
using Tizen.TV.FLUX.Component;
using Tizen.TV.FLUX;
using Tizen.Bixby;
using Tizen.TV.Application.Utility;
using System.Text.Json;
using WindowOrientation = Tizen.NUI.Window.WindowOrientation;
using System.Globalization;
using System.Linq;
using Tizen.TV.App.ChannelList.Common;
using Tizen.TV.System;
using Tizen.TV.UIFW;
using Tizen.NUI.Components;
using TextResources = Tizen.TV.App.ChannelList.ChannelListTextResources.TextResources;
using System.Threading.Tasks;
using System.Threading;
using Tizen.TV.NUI.VideoWindowControl;
using static Tizen.TV.App.ChannelList.Common.EventManager;
using Tizen.NUI.Binding;

namespace Tizen.TV.App.ChannelList.ChannelList
{
    class Program : FluxApplication
    {
        /// <summary>
        /// Created only in the supported branch of OnCreate and set back to null in OnTerminate;
        /// the resume, pause, locale and minimize handlers all call into it.
        /// </summary>
        private ChannelListApp channelListApp;
        /// <summary>
        /// Created lazily by the first successful ProcessBixbyInit and reused by every later app
        /// control.
        /// </summary>
        private BixbyControlForChannelList bixbyControl = null;
        /// <summary>
        /// Result of the background support check, or null when no check is pending. Main and
        /// OnAppControlReceived start it, CheckIfSupportedAndExitIfNot waits on it, and OnPause
        /// clears it.
        /// </summary>
        private Task<bool> IsChannelListSupportedTask = null;
        /// <summary>
        /// Set by OnResume and consumed by the first focus gain after it, so AfterOnResume runs at
        /// most once per resume.
        /// </summary>
        private bool applyAfterOnResume = false;

        /// <summary>
        /// Created with the instance, passed to channelListApp in OnCreate and disposed in
        /// OnTerminate.
        /// </summary>
        private ChannelViewModel channelViewModel = new ChannelViewModel(CLViewType.MainLayoutChannel);

        /// <summary>
        /// The transparent window mode goes with the transparent background colour set in OnCreate.
        /// </summary>
        public Program() : base(WindowMode.Transparent)
        {

        }

        private void IsChannelListSupportedLauncher()
        {
            Logger.Performance("IsChannelListSupportedLauncher - [BEGIN]");
            // The check runs on a thread-pool thread, so its result is ready or nearly ready by
            // the time OnCreate or OnAppControlReceived waits on it.
            IsChannelListSupportedTask = Task
                                            .Run(() =>
                                                {
                                                    Thread.Yield();
                                                    return Utils.IsChannelListSupported();
                                                });
            Logger.Performance("IsChannelListSupportedLauncher - [END]");
        }

        static void ChangeExtSourceToTVIfNeeded()
        {
            // This blocks the calling thread for 2.5 seconds when the source was switched, which
            // delays the rest of OnResume by the same amount.
            if (TVSUtil.ChangeExtSourceToTv() == true)
            {
                Logger.Debug("Source changed to TV! Waiting for 2.5s");
                Task.Delay(2500).Wait();
            }
            else
            {
                Logger.Debug("Source not changed.");
            }
        }

        // locals always comes with language+"_"+region. example "en_US"
        protected override void OnLocaleChanged(LocaleChangedEventArgs e)
        {
            Logger.Debug("e=" + e.Locale);

            base.OnLocaleChanged(e);
            Logger.Performance("base done");

            try
            {
                // Any failure in this block, including a locale string that cannot be converted or
                // parsed, falls back to the en-US culture instead of leaving the previous culture
                // in place.
                if(e.Locale == null)
                {
                    throw new global::System.ArgumentNullException(e.Locale);
                }

                TextResources.Resources.Culture = new CultureInfo(LanguageUtil.ConvertTizenLocaleToDotnetLocale(e.Locale));
            }
            catch
            {
                Logger.Error("Failed to change Culture. restart required.");
                TextResources.Resources.Culture = new CultureInfo("en-US");
            }

            // channelListApp receives the notice only after the culture is set, so text it reloads
            // uses the new language.
            channelListApp.OnLocaleChanged();
            Logger.Debug("end");
        }

        protected override void OnCreate()
        {
            Logger.Performance("[BEGIN]Program.OnCreate()");

            // Streamline Prepare
            TVSUtil.SetApplication(this);

            // Runs before the support check, so it takes effect even when the application goes on
            // to exit.
            VisualFactory.Instance.UsePreCompiledShader();
            Logger.Debug("VisualFactory.Instance.UsePreCompiledShader");

            /* Streamline Start - End */
            Streamline.AnnotateChannelEnd(2);
            Logger.Fatal("------->");

            // A null task means Main's launcher did not run, or OnPause cleared the task before
            // this call.
            if(IsChannelListSupportedTask == null)
            {
                Logger.Fatal("Channellist could not check support status, exiting");
                Exit();
            }
            else if (CheckIfSupportedAndExitIfNot() == false)
            {
                Logger.Debug("ChannelList not supported, exiting");
                return;
            }
            else
            {
                // base.OnCreate will call ComponentEntry.Initialize()
                //  AFTER executes OnCreate ... (delayed call : execute CLApp)
                //  https://docs.tizen.org/application/dotnet/guides/framework/framework/delayed-component-initialization/
                base.OnCreate();
                Logger.Performance("base done");

                Logger.Performance("[BEGIN] - OnCreate::ComponentEntry.Initialize");
                Streamline.AnnotateChannelColor(3, Streamline.AnnotateColor.RED, "ComponentEntry.Initialize");
                // Called explicitly after base.OnCreate, bracketed by Streamline channel 3 so its
                // cost shows separately.
                ComponentEntry.Initialize();
                Streamline.AnnotateChannelEnd(3);
                Logger.Performance("[END] - OnCreate::ComponentEntry.Initialize");

                Logger.Performance("[BEGIN] - ChannelListApp");
                channelListApp = new ChannelListApp();
                Logger.Performance("[END] - ChannelListApp");

                Logger.Performance("[BEGIN] - SetChannelViewModel");
                // Must come before CreateView and LoadData, which run against this view model.
                channelListApp.SetChannelViewModel(channelViewModel);
                Logger.Performance("[END] - SetChannelViewModel");

                Logger.Performance("[BEGIN] - Events and Window.Instance");
                // event manager setup
                EventManager.Instance.App = this;
                // These registrations must come after EventManager.Instance.App is set, and the
                // callbacks rely on channelListApp already existing.
                EventManager.Instance.RegisterEvent(Event.AppExit, AppExitCallback, null);
                EventManager.Instance.RegisterEvent(Event.AppMinimalize, AppMinimalizeCallback, null);
                EventManager.Instance.RegisterEvent(Event.AppEventBixbyChannellistRestart, BixbyAppRestartCallback, null);
                EventManager.Instance.RegisterEvent(Event.AppEventBixbySelectedChannellist, AppEventBixbySelectedChannellist, null);
                EventManager.Instance.RegisterEvent(Event.MuteVideoAsync, MuteVideoAsync, null);

                // window setup
                Window.Instance.Title = "ChannelList";
                Window.Instance.AddAvailableOrientation(WindowOrientation.Landscape);
                Window.Instance.AddAvailableOrientation(WindowOrientation.Portrait);
                Window.Instance.AddAvailableOrientation(WindowOrientation.LandscapeInverse);
                Window.Instance.AddAvailableOrientation(WindowOrientation.PortraitInverse);

                // Clear the register place of split window effect.
                Window.Instance.AddAuxiliaryHint("wm.comp.win.effect.enable", "0");
                Logger.Debug("wm.comp.win.effect.enable 0");

                Window.Instance.BackgroundColor = Color.Transparent;
                // Only window focus is subscribed here; its gain is what triggers the deferred
                // AfterOnResume.
                Window.Instance.FocusChanged += Instance_FocusChanged;

                Logger.Performance("[END] - Events and Window.Instance");

                Logger.Performance("[BEGIN] - FocusManager registration");
                Logger.Performance("[END] FocusManager registration");

                Logger.Performance("[BEGIN] - CreateView");
                // The view is created before LoadData so that loaded data has somewhere to go.
                channelListApp.CreateView();
                Logger.Performance("[END] - CreateView");

                Logger.Performance("[BEGIN] - LoadData");
                channelListApp.LoadData();
                Logger.Performance("[END] - LoadData");
                 
                Logger.Fatal("-------<");
            
                Logger.Performance("[END]Program.OnCreate()");

                // Opens channel 6, which OnResume closes, so the gap between creation and resume
                // can be measured.
                Streamline.AnnotateChannelColor(6, Streamline.AnnotateColor.YELLOW_1, "from end of OnCreate to OnResume");
            }
        }

        private void AppEventBixbySelectedChannellist(object eventData, object userData)
        {
            Logger.Debug("bixby: AppEventBixbySelectedChannellist");
        }

        private void VisibilityChange(object sender, Window.VisibilityChangedEventArgs e)
        {
            Logger.Performance($"e.Visibility={e.Visibility}");
            // Only the change to visible sends AppIsVisible; becoming hidden sends nothing.
            if(e.Visibility)
            {
                EventManager.Instance.SendEvent(Event.AppIsVisible);
            }
        }

        private void OnFocusChanged(object sender, FocusManager.FocusChangedEventArgs e)
        {
            Logger.Debug($"Focus changed e={e}, e.Current={e?.CurrentView}, e.Current.Name={e?.CurrentView?.Name}");
        }

        private void Instance_FocusChanged(object sender, Window.FocusChangedEventArgs e)
        {
            Logger.Debug($"Focus changed e.FocusGained={e.FocusGained}");
            // If focus arrives before OnResume has set the flag, nothing runs until the next gain.
            if (e.FocusGained)
            {
                Logger.Debug($"Focus gained, applyAfterOnResume : {applyAfterOnResume}");
                if (applyAfterOnResume)
                {
                    // The flag is cleared before AfterOnResume runs, so a focus change triggered
                    // inside it cannot start it a second time.
                    applyAfterOnResume = false;
                    AfterOnResume();
                }
            }
            else
            {
                Logger.Debug("Focus lost. Doing nothing");
            }
        }

        protected override void OnResume()
        {
            Logger.Fatal("------->");
            Logger.Performance("[BEGIN]OnResume");
            Streamline.AnnotateChannelEnd(6);

            // Focus is cleared before base.OnResume and channelListApp.OnResume, so the restored
            // app starts without a stale focused view.
            FocusManager.Instance.ClearFocus();
            
            base.OnResume();
            Logger.Performance("- base done");

            // The source switch, and its possible 2.5 second wait, happens before the app restores
            // its state.
            ChangeExtSourceToTVIfNeeded();
            Logger.Performance("[BEGIN] - RestoreApp");
            channelListApp.OnResume();
            Logger.Performance("[END] - RestoreApp");

            applyAfterOnResume = true;

            Logger.Fatal("-------<");
            Logger.Performance("[END]OnResume");
        }

        /// <summary>
        /// Runs on the first window focus gain after OnResume: it finishes restoring, reloads
        /// channels with false and then hands focus to the channel list.
        /// </summary>
        public void AfterOnResume()
        {
            Logger.Debug("Start");
            channelListApp.AfterOnResume();

            Logger.Performance("[BEGIN] - LoadChannels");
            channelListApp.LoadChannels(false);
            Logger.Performance("[END] - LoadChannels");

            channelListApp.FocusGained();
            Logger.Debug("End");
        }

        protected override void OnPause()
        {
            Logger.Fatal("------->");

            // Clearing the task makes the next OnAppControlReceived start and wait for a fresh
            // support check.
            IsChannelListSupportedTask = null;

            base.OnPause();
            channelListApp.OnPause();

            Logger.Fatal("<-------");
        }

        protected override void OnTerminate()
        {
            Logger.Performance("[BEGIN]Program.OnTerminate()");
            Logger.Fatal("------->");

            // Both objects are nulled after disposal, so a repeated call only logs an error
            // instead of disposing twice.
            if(channelListApp != null)
            {
                channelListApp.Dispose();
                channelListApp = null;
            }
            else
                Logger.Error("Strange channelListApp is null");

            if(channelViewModel != null)
            {
                channelViewModel.Dispose();
                channelViewModel = null;
            }
            else
                Logger.Error("Strange channelViewModel is null");

            // Component cleanup runs after the app objects are disposed and before
            // base.OnTerminate.
            ComponentEntry.CleanUp();

            base.OnTerminate();

            Logger.Fatal("-------<");
            Logger.Performance("[END]Program.OnTerminate()");
        }

        /// <summary>
        /// Blocks the caller until the support task ends. With a null task both checks see null and
        /// the method returns true; only a false result, or a recorded exception, calls Exit and
        /// returns false.
        /// </summary>
        private bool CheckIfSupportedAndExitIfNot()
        {
            IsChannelListSupportedTask?.Wait();

            if(IsChannelListSupportedTask?.Exception != null)
            {
                Logger.Fatal("Exception while checking support status");
                Logger.Debug(IsChannelListSupportedTask.Exception.Message);
                Logger.Debug("");
                Logger.Debug(IsChannelListSupportedTask.Exception.ToString());
                Exit();
                return false;
            }
            else if(IsChannelListSupportedTask?.Result == false)
            {
                Logger.Fatal("Channellist is not supported, exiting");
                Exit();
                return false;
            }
            else
                return true;
        }

        protected override void OnAppControlReceived(AppControlReceivedEventArgs e)
        {
            base.OnAppControlReceived(e);

            Logger.Debug("e.ReceivedAppControl.CallerApplicationId=" + e.ReceivedAppControl.CallerApplicationId);

            // On a cold launch this runs before OnCreate, so channelListApp is still null and the
            // caller id and timer are not recorded.
            if(channelListApp != null)
            {
                Logger.Debug("channelListApp is present");
                channelListApp.CallerApplicationId = e.ReceivedAppControl.CallerApplicationId;

                // Restarts the timer (in case of cold boot, the last destroy time is the point. In other cases, it doesn't matter
                channelListApp.LaunchWatch.Restart();
            }

            Logger.Debug($"channelsTask = {IsChannelListSupportedTask}");

            // The check runs again only after OnPause has cleared the task; on a cold launch the
            // task started in Main is reused.
            if(IsChannelListSupportedTask == null)
            {
                IsChannelListSupportedLauncher();

                if(CheckIfSupportedAndExitIfNot() == false)
                {
                    Logger.Debug("ChannelList not supported, exiting");
                    return;
                }
            }

            // This runs before the Bixby init, so LaunchFavorites is already set when the control
            // initializes.
            if(ProcessBixbyCmd(e))
            {
                Logger.Debug("bixby: is bixby command");
            }

            if(ProcessBixbyInit(e))
            {
                Logger.Debug("bixby: bixbyControl Initialize");
                bixbyControl.InitializeBixby();
            }
            else
            {
                Logger.Error("bixby: bixbyControl Initialize failed");
            }
        }

        /// <summary>
        /// Returns true whenever a bixby_open value is present, even an unknown one. For example,
        /// "favoriteChList" sets LaunchFavorites to true, "myChList" and "settings" set it to
        /// false, and any other value leaves it unchanged.
        /// </summary>
        private bool ProcessBixbyCmd(AppControlReceivedEventArgs e)
        {
            Logger.Debug("bixby: ProcessBixbyCmd");

            string cmd;
            if(e.ReceivedAppControl != null
                && e.ReceivedAppControl.ExtraData != null
                && e.ReceivedAppControl.ExtraData.TryGet("bixby_open", out cmd))
            {
                Logger.Debug("bixby: cmd: " + cmd);
                switch(cmd)
                {
                    case "myChList":
                        ChannelListApp.LaunchFavorites = false;
                        break;
                    case "favoriteChList":
                        ChannelListApp.LaunchFavorites = true;
                        break;
                    case "settings":
                        ChannelListApp.LaunchFavorites = false;
                        break;
                    default:
                        break;
                }
            }
            else
            {
                Logger.Error("bixby: no bixby_open command");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns false for a missing app control, an empty caller id, or a failed
        /// pre-initialization; only a true result lets OnAppControlReceived call InitializeBixby.
        /// </summary>
        private bool ProcessBixbyInit(AppControlReceivedEventArgs e)
        {
            if(e == null || e.ReceivedAppControl == null)
            {
                Logger.Error("Invalid e or e.ReceivedAppControl");
                return false;
            }

            if(string.IsNullOrEmpty(e.ReceivedAppControl.CallerApplicationId))
            {
                Logger.Error("");
                return false;
            }

            if(bixbyControl == null)
            {
                Logger.Debug("");
                bixbyControl = new BixbyControlForChannelList();
            }

            Logger.Debug("CallerApplicationId: " + e.ReceivedAppControl.CallerApplicationId);

            // The same bixbyControl instance is pre-initialized again for each new caller id.
            if(!bixbyControl.PreInitializeBixby(e.ReceivedAppControl.CallerApplicationId))
                return false;

            Logger.Debug("");

            return true;
        }

        private void AppExitCallback(object eventData, object userData)
        {
            Logger.Debug("");
            Exit();
        }

        private void AppMinimalizeCallback(object eventData, object userData)
        {
            Logger.Debug("Hide from main thread begin");

            // OnMinimize is handed to ToUIThreadPost, and Window.Instance.Lower is called straight
            // after without waiting for it.
            ToUIThreadPost(() =>
            {
                channelListApp.OnMinimize();
            });

            Window.Instance.Lower();

            Logger.Debug("Hide from main thread end");
        }

        private void BixbyAppRestartCallback(object eventData, object userData)
        {
            Logger.Debug("bixby: restart app");
            // Only string event data is accepted; the string becomes the bixby_open extra, which
            // ProcessBixbyCmd reads when the relaunch arrives as an app control.
            string value = eventData as string;
            if(value != null)
            {
                Logger.Debug("bixby: Restart channel list with param: " + value);
                var extraData = new global::System.Collections.Generic.Dictionary<string, string>();
                extraData.Add("bixby_open", value);
                AppLauncher.LaunchApp("com.quavilor.tv.channel-list", extraData);
            }
            else
            {
                Logger.Error("bixby: unsupported event data");
            }
        }

        private void MuteVideoAsync(object eventData, object userData)
        {
            Logger.Debug($"eventData={eventData}");
            // Event data that is not a bool is ignored; a bool is captured and the mute runs
            // through ToUIThreadPost.
            if(eventData is bool mute)
            {
                ToUIThreadPost(() =>
                {
                    Utils.MuteVideo(mute);
                });
            }
        }


        static void Main(string[] args)
        {
            Logger.Performance("[BEGIN]Main()");

            Streamline.AnnotateSetup();

            // Set before the Program instance is constructed.
            NUIApplication.IsUsingXaml = true;

            Logger.Performance("[BEGIN] - ComponentEntry.PreInitializeAsync");
            // Theme preloading starts before the application object exists, and
            // ComponentEntry.Initialize in OnCreate completes the setup.
            ComponentEntry.PreInitializeAsync(CLResourceUtility.GetResourcePath(CLResourceUtility.Resources.NDALIA_THEME_STYLE));
            Logger.Performance("[END] - ComponentEntry.PreInitializeAsync");

            Logger.Performance("[BEGIN] - Creating Program");
            var app = new Program();
            Logger.Performance("[END] - Creating Program");

            // Opens channel 2, which OnCreate closes, to time the span from Run to OnCreate.
            Streamline.AnnotateChannelColor(2, Streamline.AnnotateColor.BLUE_1, "app.Run to OnCreate");
            
            //Executing this here could make launching time faster. Especially in cold boot.
            app.IsChannelListSupportedLauncher();

            // Run blocks until the application ends, so the END log below appears only at exit.
            app.Run(args);

            Logger.Performance("[END]Main()");
        }
    }

    /// <summary>
    /// Lists three antenna layout choices: antenna with sort, antenna alone, or neither.
    /// </summary>
    public enum AntennaLayoutVariant
    {
        AntennaAndSort,
        AntennaOnly,
        None
    }
}
