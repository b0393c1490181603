/*
 * Runs the channel manager as a NUI application and ties its lifecycle to one ChannelManagerApp
 * instance. Main prepares component resources and runs the Program. OnCreate builds the view model
 * and button manager, registers the exit and assistant events, sets up the window, applies the
 * menu language as the text culture, and then creates the view and loads data. OnResume only sets
 * a flag, and the resume work runs on the next window focus gain. OnPause and the AppExit event
 * both end the process. OnTerminate disposes the app object and view model before cleaning up
 * components.
 */
using System;
using Tizen.NUI;
using System.Globalization;
using System.Diagnostics;
using System.Threading.Tasks;
using Tizen.Applications;
using Tizen.NUI.BaseComponents;
using Tizen.TV.Application.Utility;
using Tizen.TV.FLUX;
using Tizen.TV.App.ChannelList.Common;
using Tizen.TV.FLUX.Component;
using Tizen.TV.App.ChannelList;
using System.Diagnostics.CodeAnalysis;


namespace Tizen.TV.App.ChannelList.ChannelManager
{
    /// <summary>
    /// \var Program::channelListViewModel
    /// View Model for ChannelList.
    /// \var Program::channelManagerApp
    /// Object for channel manager app.
    /// </summary>
    class Program : FluxApplication
    {
        /// <summary>
        /// Shared with ButtonManager and ChannelManagerApp in OnCreate, and read again in
        /// AfterOnResume for the logged item count; OnTerminate disposes it and sets it to null.
        /// </summary>
        private ChannelListViewModel channelListViewModel;
        private ButtonManager buttonManager;
        /// <summary>
        /// Created in OnCreate after the locale is applied, and most lifecycle handlers forward to
        /// it; OnTerminate disposes it and sets it to null.
        /// </summary>
        private ChannelManagerApp channelManagerApp;
        /// <summary>
        /// Created lazily by ProcessBixbyInit on the first app-control request that has a non-empty
        /// caller id, then reused for later requests.
        /// </summary>
        private BixbyControlForManager bixbyControl = null;
        /// <summary>
        /// Set by OnResume and cleared by the next focus gain, so AfterOnResume runs at most once
        /// per resume however many focus gains follow.
        /// </summary>
        private bool applyAfterOnResume = false;
        /// <summary>
        /// \brief Program constructor.
        /// \param none.
        /// \return  none.
        /// </summary>
        public Program() : base(NUIApplication.WindowMode.Opaque)
        {
        }

        /// <summary>
        /// \brief Initialize the Locale.
        /// \param none.
        /// \return  none.
        /// </summary>
        private void InitLocale()
        {
            Logger.Performance("[BEGIN] - InitLocale");
            // Reads the menu language from the vconf key; a null or empty value makes SetLocale
            // leave the current cultures unchanged.
            string menuLanguage = Tizen.TV.System.Vconf.GetString("db/menu_widget/language");
            Logger.Debug($"menuLanguage={menuLanguage}");
            SetLocale(menuLanguage);
            Logger.Debug("end");
            Logger.Performance("[END] - InitLocale");
        }

        /// <summary>
        /// \brief Sets the current locale.
        /// \param[in] locale : New locale string.
        /// \return  None.
        /// </summary>
        private void SetLocale(in string locale)
        {
            Logger.Debug("start");
            // Both resource sets always receive the same culture, so manager and channel-list
            // strings stay in one language.
            if (!string.IsNullOrEmpty(locale))
            {
                try
                {
                    // If the conversion or the CultureInfo constructor throws, the catch sets both
                    // sets to en-US, so a bad locale string still gives readable text.
                    string culture = LanguageUtil.ConvertTizenLocaleToDotnetLocale(locale);
                    ChannelManagerTextResources.TextResources.Resources.Culture = new CultureInfo(culture!);
                    ChannelListTextResources.TextResources.Resources.Culture = new CultureInfo(culture!);
                }
                catch
                {
                    Logger.Error($"Failed to change Culture. restart required.");
                    ChannelManagerTextResources.TextResources.Resources.Culture = new CultureInfo("en-US");
                    ChannelListTextResources.TextResources.Resources.Culture = new CultureInfo("en-US");
                }
            }
            Logger.Debug("end");
        }

        /// <summary>
        /// \brief Change Text Resources.
        /// \param[in] e : LocaleChangedEventArgs
        /// \return  None.
        /// </summary>
        protected override void OnLocaleChanged(LocaleChangedEventArgs e)
        {
            Logger.Performance("[BEGIN] - OnLocaleChanged");
            Logger.Debug($"e={e.Locale}");

            // The base handler runs first and the resources are switched next, so the
            // channelManagerApp refresh that follows reads strings in the new culture.
            base.OnLocaleChanged(e);
            string culture = e.Locale;
            SetLocale(culture);
            channelManagerApp.OnLocaleChanged();

            Logger.Debug("end");
            Logger.Performance("[END] - OnLocaleChanged");
        }

        /// <summary>
        /// \brief OnCreate event handler.
        /// \param none.
        /// \return  none.
        /// </summary>
        protected override void OnCreate()
        {
            Logger.Performance("[BEGIN]Program.OnCreate()");

            // The context and application are registered here, ahead of every component and view
            // created later in this method.
            TVSUtil.SetContext((Common.AppContext)"com.quavilor.tv.channel-manager");
            TVSUtil.SetApplication(this);

            VisualFactory.Instance.UsePreCompiledShader();
            Logger.Debug("VisualFactory.Instance.UsePreCompiledShader");

            // Built before base.OnCreate, but handed to channelManagerApp only later, through its
            // setters.
            channelListViewModel = new ChannelListViewModel(CLViewType.MainLayoutChannel);
            buttonManager = new ButtonManager(channelListViewModel);

            Logger.Fatal("------->");

            Logger.Fatal("before base.OnCreate");
            base.OnCreate();
            Logger.Fatal("after base.OnCreate");
            Logger.Performance("[BEGIN] - OnCreate::ComponentEntry.Initialize");
            // Completes the component setup that Main started with PreInitializeAsync; OnTerminate
            // later calls ComponentEntry.CleanUp.
            ComponentEntry.Initialize();
            Logger.Fatal("after ComponentEntry.Initialize");
            Logger.Performance("[END] - OnCreate::ComponentEntry.Initialize");
            EventManager.Instance.App = this;

            Logger.Performance("[BEGIN] - Events and Window.Instance");
            // Registered before ChannelManagerApp is built, so an AppExit sent during view
            // creation or data loading already reaches AppExitCallback.
            RegisterEvents();

            Window.Instance.Title = "ChannelManager";

            // All four orientations are allowed. The auxiliary hints below are passed to the
            // window manager as key and value strings.
            Window.Instance.AddAvailableOrientation(Window.WindowOrientation.Landscape);
            Window.Instance.AddAvailableOrientation(Window.WindowOrientation.Portrait);
            Window.Instance.AddAvailableOrientation(Window.WindowOrientation.LandscapeInverse);
            Window.Instance.AddAvailableOrientation(Window.WindowOrientation.PortraitInverse);
            Window.Instance.AddAuxiliaryHint("wm.tvs.win.use.tvs", "1");
            Window.Instance.AddAuxiliaryHint("wm.comp.win.effect.enable", "0"); // Disable the Window Switch animation.
            Logger.Debug("wm.comp.win.effect.enable 0");

            Window.Instance.FocusChanged += Instance_FocusChanged;
            Logger.Performance("[END] - Events and Window.Instance");

            // The culture is set before ChannelManagerApp is constructed and CreateView runs, so
            // text built during creation uses the menu language.
            InitLocale();
            Logger.Debug($"");

            Logger.Performance("[BEGIN] - ChannelManagerApp");
            channelManagerApp = new ChannelManagerApp();
            Logger.Performance("[END] - ChannelManagerApp");
            // Restarted right after construction, so its timing covers setup, view creation and
            // data loading.
            channelManagerApp.LaunchWatch.Restart();

            Logger.Performance($"[BEGIN] - SetChannelListViewModel");
            // The shared view model and button manager are handed over before CreateView and
            // LoadData run.
            channelManagerApp.SetChannelListViewModel(channelListViewModel);
            channelManagerApp.SetButtonManager(buttonManager);
            Logger.Performance($"[END] - SetChannelListViewModel");
            Logger.Performance("[BEGIN] - CreateView");
            channelManagerApp.CreateView();
            Logger.Performance("[END] - CreateView");

            // Its return value is not used here.
            TTSManager.Instance.IsTTSTurnedOn();

            Logger.Performance("[BEGIN] - LoadData");
            channelManagerApp.LoadData();
            Logger.Performance("[END] - LoadData");

            Logger.Debug("");

            Logger.Fatal("-------<");
            Logger.Performance("[END]Program.OnCreate()");
        }

        /// <summary>
        /// \brief Register Event Callback interface.
        /// \param none.
        /// \return  none.
        /// </summary>
        private void RegisterEvents()
        {
            // UnregisterEvents removes these same three registrations in reverse order, with the
            // same callbacks.
            EventManager.Instance.RegisterEvent(Event.AppExit, AppExitCallback, null);
            EventManager.Instance.RegisterEvent(Event.AppEventBixbyChannellistRestart, BixbyAppRestartCallback, null);
            EventManager.Instance.RegisterEvent(Event.BixbyAfterResponseSent, BixbyAfterResponseSentCallback, null);
        }

        /// <summary>
        /// \brief Bixby after response sent callback.
        /// \param[in] eventData : event.
        /// \param[in] userData : user data
        /// \return  none.
        /// </summary>
        private void BixbyAfterResponseSentCallback(object? eventData, object? userData)
        {
            Logger.Debug("bixby:");
            // Acts only when the default assistant app is the one recorded as this app's caller,
            // and ignores the response otherwise. A BixbyResponse received while
            // AvoidCloseAppOnBixby is set shows the window again if it is hidden, and the app
            // stays open. Any other data sends AppExit with BixbyFinished, which AppExitCallback
            // handles.
            if (BixbyControl.GetCurrentDefaultAssistantAppID().Equals(channelManagerApp!.CallerApplicationId))
            {
                BixbyResponse? bixbyResponse = eventData as BixbyResponse;
                if (null != bixbyResponse && BixbyControl.AvoidCloseAppOnBixby)
                {
                    if (!Window.Instance.IsVisible())
                    {
                        Window.Instance.Show();
                    }
                    Logger.Debug("bixby: avoid close app on bixby response");
                }
                else
                {
                    Logger.Debug("bixby: app exit");
                    EventManager.Instance.SendEvent(Event.AppExit, ExitEventVariant.BixbyFinished);
                }
            }
        }

        /// <summary>
        /// \brief Unregister Event Callback interface.
        /// \param none.
        /// \return  none.
        /// </summary>
        private void UnregisterEvents()
        {
            // Removes the events in the reverse order of RegisterEvents.
            EventManager.Instance.UnregisterEvent(Event.BixbyAfterResponseSent, BixbyAfterResponseSentCallback, null);
            EventManager.Instance.UnregisterEvent(Event.AppEventBixbyChannellistRestart, BixbyAppRestartCallback, null);
            EventManager.Instance.UnregisterEvent(Event.AppExit, AppExitCallback, null);
        }

        /// <summary>
        /// \brief Window Focus Changed event.
        /// \param sender : event sender.
        /// \param[in] e : event data.
        /// \return  none.
        /// </summary>
        private void Instance_FocusChanged(object? sender, Window.FocusChangedEventArgs e)
        {
            Logger.Debug($"Focus changed e.FocusGained={e.FocusGained}");
            // On focus gain, the AV session is enabled, any pending resume work runs, and then the
            // video is unmuted. Focus loss changes nothing.
            if (e.FocusGained)
            {
                Logger.Debug($"Focus gained, applyAfterOnResume={applyAfterOnResume}");

                Utils.ControlTvsAVSession(true);
                // For example, if OnResume is followed by two focus gains, the first clears the
                // flag and runs AfterOnResume, and the second skips it.
                if (applyAfterOnResume)
                {
                    applyAfterOnResume = false;
                    AfterOnResume();
                }
                Logger.Performance("WindowFocusGained");
                Logger.Performance("UnmuteVideo start");
                Utils.MuteVideo(false, true);
                Logger.Performance("UnmuteVideo end");
            }
            else
            {
                Logger.Debug("Focus lost. Doing nothing");
            }
        }

        /// <summary>
        /// \brief OnResume event handler.
        /// \param none.
        /// \return none.
        /// </summary>
        protected override void OnResume()
        {
            Logger.Fatal("------->");

            Logger.Performance("[BEGIN]OnResume");
            base.OnResume();
            Logger.Performance("[BEGIN] - RestoreApp");
            // Only the flag is set here. The channel reload waits until Instance_FocusChanged sees
            // the window gain focus.
            channelManagerApp?.OnResume();
            Logger.Performance("[END] - RestoreApp");
            applyAfterOnResume = true;

            Logger.Fatal("-------<");
            Logger.Performance("[END]OnResume");
        }

        /// <summary>
        /// \brief After OnResume event handler.
        /// \param none.
        /// \return none.
        /// </summary>
        public void AfterOnResume()
        {
            Logger.Debug("Start");
            // Runs the app resume hook, reloads channels with false, and handles the first focus.
            // It then logs a KPI event with the current category's text and the view model's item
            // count.
            channelManagerApp!.AfterOnResume();
            Logger.Performance("[BEGIN] - LoadChannels");
            channelManagerApp!.LoadChannels(false);
            Logger.Performance("[END] - LoadChannels");
            channelManagerApp!.FirstFocusGained();
            LogKPI.Instance.LogKPIEvent(LogKPI.Event.KPI006_ChDestn, Utils.GetTextFromSIDOrEnterSID(CategoryCache.CurrentCategory.categoryName), channelListViewModel.ItemCount().ToString(), "");
            Logger.Debug("End");
        }

        /// <summary>
        /// \brief OnPause event handler.
        /// \param none.
        /// \return none.
        /// </summary>
        protected override void OnPause()
        {
            Logger.Fatal("------->");
            base.OnPause();
            // The app is paused first and the AV session is released, then Exit ends the process.
            // Pausing therefore never leaves this app running in the background.
            channelManagerApp!.OnPause();
            Utils.ControlTvsAVSession(false);
            Exit(); // Close Channel Manager to avoid conflicting with ChannelList.
            Logger.Fatal("<-------");
        }

        /// <summary>
        /// \brief OnTerminate event handler.
        /// \param none.
        /// \return none.
        /// </summary>
        protected override void OnTerminate()
        {
            Logger.Performance("[BEGIN]Program.OnTerminate()");
            Logger.Fatal("------->");

            // deinit the Channel manager Application.
            if (channelManagerApp != null) {
                channelManagerApp.Dispose();
                channelManagerApp = null;
            }
            else
                Logger.Error("Strange channelManagerApp is null");

            // Destroy channel list view model.
            if (channelListViewModel != null) {
                channelListViewModel.Dispose();
                channelListViewModel = null;
            } else
            {
                Logger.Error("Strange channelListViewModel is null");
            }
            Utils.ControlTvsAVSession(false);
            ComponentEntry.CleanUp();
            base.OnTerminate();
            Logger.Fatal("-------<");
            Logger.Performance("[END]Program.OnTerminate()");
        }

        [SuppressMessage("Style", "IDE0060:Remove unused parameter",
                         Justification = "This method is event handler, we cannot change its prototype.")]
        protected override void OnAppControlReceived(AppControlReceivedEventArgs e)
        {
            // The base handler runs first and the caller id is logged. Nothing else is done if
            // OnCreate has not yet built channelManagerApp.
            base.OnAppControlReceived(e);
            Logger.Debug($"e.ReceivedAppControl.CallerApplicationId={e.ReceivedAppControl.CallerApplicationId}");

            if (channelManagerApp != null)
            {
                Logger.Debug($"channelManagerApp is present");

                // Only the first caller id is kept. For example, after launches from app A and
                // then app B, CallerApplicationId stays A, and the assistant checks compare
                // against A.
                if (null == channelManagerApp.CallerApplicationId)
                {
                    channelManagerApp.CallerApplicationId = e.ReceivedAppControl.CallerApplicationId;
                }

                // On success, the assistant control is fully initialized. The window is hidden
                // when the recorded caller is the default assistant, and
                // BixbyAfterResponseSentCallback may show it again later.
                if (ProcessBixbyInit(e))
                {
                    Logger.Debug("bixby: bixbyControl Initialize");
                    bixbyControl!.InitializeBixby();
                    if (channelManagerApp.CallerApplicationId.Equals(BixbyControl.GetCurrentDefaultAssistantAppID()))
                    {
                        Logger.Debug("bixby: Executed from bixby - hide window");
                        Window.Instance.Hide();
                    }
                }
                else
                {
                    Logger.Error("bixby: bixbyControl Initialize failed");
                }
            }
            else
            {
                Logger.Error("channel manager app is not created");
            }
        }

        /// <summary>
        /// \brief Process Bixby initialization.
        /// \param[in] e : event args.
        /// \return true - bixby initialized successfully, false - failed.
        /// </summary>
        private bool ProcessBixbyInit(AppControlReceivedEventArgs e)
        {
            // Returns false without creating the control when the args are missing or the caller
            // id is null or empty. Otherwise the control is created once and the result of
            // PreInitializeBixby is returned.
            if (null == e || null == e.ReceivedAppControl)
            {
                Logger.Error("bixby: Invalid AppControlReceivedEventArgs or AppControlReceivedEventArgs.ReceivedAppControl");
                return false;
            }
            if (string.IsNullOrEmpty(e.ReceivedAppControl.CallerApplicationId))
            {
                Logger.Error("bixby:");
                return false;
            }

            if (null == bixbyControl)
            {
                Logger.Debug("bixby:");
                bixbyControl = new();
            }

            Logger.Debug($"bixby: CallerApplicationId: {e.ReceivedAppControl.CallerApplicationId}");
            if (bixbyControl!.PreInitializeBixby(e.ReceivedAppControl.CallerApplicationId))
            {
                Logger.Debug("bixby:");
                return true;
            }
            return false;
        }

        /// <summary>
        /// \brief Exit callback.
        /// \param eventData : event.
        /// \param userData : user data
        /// </summary>
        private void AppExitCallback(object? eventData, object? userData)
        {
            Logger.Debug("");
            // Video is muted first in every case. ProcessExitVariant then reads the exit variant,
            // and a true result leaves the exit to the app.
            Utils.MuteVideo(true, false);
            bool waitForExit = channelManagerApp!.ProcessExitVariant(eventData);
            Logger.Debug($"waitForExit={waitForExit}");
            // When it is false, the TVS video and AV-session release is queued on the thread pool
            // and Exit is called at once without waiting for that task.
            if (!waitForExit)
            {
                // Release all allocated resources and close the Application window immediately, otherwise use ProcessExitVariant result
                Task.Run(() =>
                {
                    Utils.SetTvsVideoInvisible();
                    Utils.ControlTvsAVSession(false);
                    return Task.CompletedTask;
                });
                Exit();
            }
        }

        /// <summary>
        /// \brief BixbyAppRestart event.
        /// \param eventData : event variant
        /// \param userData  : user data
        /// </summary>
        private void BixbyAppRestartCallback(object? eventData, object? userData)
        {
            Logger.Debug("bixby: restart app");

            // A RestartOption is only logged; any other data type is logged as an error.
            if (eventData is BixbyHelper.RestartOption restartOption)
            {
                Logger.Debug($"bixby: Restart channel list with param: {restartOption}");
            }
            else
            {
                Logger.Error("bixby: unsupported event data");
            }
        }

        private static void LogUnhandledException(object? sender, UnhandledExceptionEventArgs e)
        {
            // Writes the exception text with the fixed build path prefix replaced by "..."; a null
            // exception object gives null text.
            Logger.Fatal(e.ExceptionObject?.ToString()?.Replace("/home/abuild/rpmbuild/BUILD", "..."));
        }

        /// <summary>
        /// \brief Program main method.
        /// \param[in] args : main method args
        /// </summary>
        static void Main(string[] args)
        {
            Logger.Performance("[BEGIN]Main()");
            // XAML use and the unhandled-exception logger are set before anything else, so
            // failures during pre-initialization are also logged.
            NUIApplication.IsUsingXaml = true;
            AppDomain.CurrentDomain.UnhandledException += LogUnhandledException;

            Logger.Performance("[BEGIN] - ComponentEntry.PreInitializeAsync");
            // Starts the component pre-initialization from the resource directory, and Main does
            // not wait on it here. OnCreate later completes it through ComponentEntry.Initialize.
            ComponentEntry.PreInitializeAsync(CLResourceUtility.GetResourcePath(CLResourceUtility.Resources.ComponentResourcesDirectory));
            Logger.Performance("[END] - ComponentEntry.PreInitializeAsync");

            Logger.Performance("[BEGIN] - Creating Program");
            Program program = new Program();
            Logger.Performance("[END] - Creating Program");

            // Starts the NUI main loop, which drives OnCreate and the other lifecycle handlers;
            // Main continues only after the loop returns.
            program.Run(args);
            Logger.Performance("[END]Main()");
        }
    }
}
