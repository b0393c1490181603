/*
 * Drives a TV channel-manager screen: it builds and rebinds the layout and view models, reacts to
 * lifecycle, key, window-resize and EventManager events, and decides which app to launch on exit.
 * The host injects a ChannelListViewModel and a ButtonManager, then calls CreateView, LoadData and
 * ApplyDataToViews, then OnResume and AfterOnResume. OnPause undoes the key grabs and event
 * registrations and invalidates the caches, and Dispose releases what is left. Focus changes start
 * a tune timer, which makes the focused channel current through SetCurrentService, and a
 * program-info timer; both post their work through BeginInvokeOnMainThread, and edit mode
 * suppresses both. Selection changes recompute the shared static AppStateArguments and refresh
 * button visibility only when a flag changed, while number keys feed a lazily created NumberInput
 * whose result either tunes the channel or moves it in edit mode.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using System.Timers;
using Tizen.Applications;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Binding;
using Tizen.TV.App.ChannelList.Common;
using Tizen.TV.Application.Window;
using Tizen.TV.Broadcast.TVService.Types;
using Tizen.TV.Broadcast.TVWindowControl;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.NUI.VideoWindowControl;
using Tizen.TV.Service.Settings;
using Tizen.TV.System;
using Tizen.TV.UIFW.UIConfig;

namespace Tizen.TV.App.ChannelList.ChannelManager
{
    /// <summary>
    /// One instance coordinates the screen, but several members are static (PreviewCategory,
    /// LayoutManager, popup manager, number input, AppStateArguments). Their state therefore
    /// outlives a single instance until Dispose clears the ones it handles.
    /// </summary>
    public class ChannelManagerApp
    {
        /// <summary>
        /// The category the user is browsing in the category list, updated by
        /// PreviewCategoryChangedEvent and reset from CategoryCache.CurrentCategory in LoadData. It
        /// differs from the committed category set in CategoryChangedEvent, and
        /// AppOrientationChanged reads its id, so it must be set before a rotation with an empty
        /// channel list.
        /// </summary>
        public static Category PreviewCategory = null;

        /// <summary>
        /// Rebuilt by every SetViews call. The previous instance is first given
        /// UpdatePIGWindow(null), so it stops showing the old channel before it is replaced.
        /// </summary>
        private PIGInfoViewModel pigInfoViewModel = null;
        /// <summary>
        /// Rebuilt with the same pattern as pigInfoViewModel. Some handlers guard it with ?. and
        /// others call it directly, so SetViews must have run before those handlers fire.
        /// </summary>
        private ProgramInfoViewModel programInfoViewModel = null;
        private CategoryViewModel categoryViewModel = null;
        private ChannelListViewModel channelListViewModel = null;

        /// <summary>
        /// Created on the first key-down in KeyEvent, because it needs the window's default layer.
        /// WindowResized disposes it and sets it to null, so the next key press builds it again for
        /// the new orientation.
        /// </summary>
        private static NumberInput numberInput = null;

        /// <summary>
        /// Exists only between OnResume (CreateButtonHandlers) and OnPause (DestroyButtonHandlers).
        /// Other users guard it with ?., because it is null outside that span.
        /// </summary>
        private IButtonHandlerController buttonHandlers = null;

        /// <summary>
        /// Backing field for the PopupManager property, which creates it on first access. Dispose
        /// disposes and nulls it, so a later access creates a fresh manager.
        /// </summary>
        private static PopupManager popupManager = null;

        /// <summary>
        /// Captured in the constructor. BeginInvokeOnMainThread posts to it, so the app object has
        /// to be constructed on the UI thread for timer callbacks to land there.
        /// </summary>
        private static SynchronizationContext AppSyncContext;
        private HighContrast highContrast = new HighContrast();
        /// <summary>
        /// Set while an option list is shown. KeyEvent then stops forwarding keys to number input.
        /// </summary>
        private bool optionListVisible = false;

        private ButtonManager buttonManager = null;

        /// <summary>
        /// The shared button-state flags, seeded once at type load. UpdateAppArguments and
        /// UpdateAppArggumentsForFocusedItems mutate it, and other code reads it through the
        /// AppStateArguments property.
        /// </summary>
        private static AppStateArguments appStateArguments = new(0u, false, true, false, false, false, false, false, ChannelType.All, false);

        /// <summary>
        /// Set by the host. ProcessExitVariant uses it to choose which app to relaunch on a default
        /// exit.
        /// </summary>
        public string CallerApplicationId = null;

        /// <summary>
        /// Restarted on each focus change. When it elapses, TuneTimerElapsed makes the focused
        /// channel current.
        /// </summary>
        private readonly TuneTimer tuneTimer = new (3000);
        /// <summary>
        /// Built with a smaller value (650) than the tune timer (3000), and started with the same
        /// channel item. When it elapses, only the program info is refreshed, not the tuned
        /// service.
        /// </summary>
        private readonly ProgramInfoTimer programInfoTimer = new(650);

        public static AppStateArguments AppStateArguments => appStateArguments;

        public static LayoutManager LayoutManager = null;

        /// <summary>
        /// True only while WindowResized is sending its orientation events.
        /// ChannelListLostFocusEvent checks it so that it does not force a tune for focus lost
        /// during that rebuild.
        /// </summary>
        private bool rotationChange = false;
        /// <summary>
        /// Toggled by the SetEditModeOn and SetEditModeOff events. While set, both timer handlers
        /// and FocusedChannelChanged do nothing, and a confirmed number moves the channel instead
        /// of tuning.
        /// </summary>
        private bool editModeOn = false;

        /// <summary>
        /// Read in OnPause, where the elapsed seconds are cut at the first '.' before being logged.
        /// For example, "12.345" is logged as "12".
        /// </summary>
        public Stopwatch LaunchWatch = new();
        /// <summary>
        /// Lets AfterOnResume skip rebuilding views on the first resume, because CreateView and
        /// LoadData have already done that work.
        /// </summary>
        private bool firstLaunch = true;

        private readonly TVSMonitor tvsMonitor = new();
        /// <summary>
        /// Lazy creation: the first access builds the manager, and later accesses return the same
        /// instance until Dispose nulls the field.
        /// </summary>
        public static PopupManager PopupManager => popupManager ??= new PopupManager();

        /// <summary>
        /// False when no key has been pressed yet, because number input is created only on the
        /// first key-down.
        /// </summary>
        public static bool IsActiveNumberInput => numberInput != null && numberInput.IsActive();

        public ChannelManagerApp()
        {
            // Must run on the UI thread; see AppSyncContext.
            AppSyncContext = SynchronizationContext.Current;

            // The timers are subscribed once for the object's lifetime; OnPause and
            // AppOrientationChanged only stop them, without unsubscribing.
            tuneTimer.TimerElapsed += TuneTimerElapsed;
            programInfoTimer.TimerElapsed += ProgramInfoTimerElapsed;

            ChannelUtils.DisablePIP();

            CustomColorPreset.RegisterCustomColorPresets();
        }

        /// <summary>
        /// Unregisters events before disposing anything, because UnregisterEventManagerEvents
        /// builds delegates from channelListViewModel and categoryViewModel. Those two must still
        /// be non-null when it runs. Each disposed member is then nulled so that a repeated call
        /// skips it.
        /// </summary>
        public void Dispose()
        {
            Logger.Debug("------------- start");
            UnregisterEvents();
            if (popupManager != null)
            {
                popupManager.Dispose();
                popupManager = null;
            }
            if (LayoutManager != null)
            {
                LayoutManager.Dispose();
                LayoutManager = null;
            }
            if (channelListViewModel != null)
            {
                channelListViewModel.Dispose();
                channelListViewModel = null;
            }
            if (categoryViewModel != null)
            {
                categoryViewModel.Dispose();
                categoryViewModel = null;
            }
            if (numberInput != null)
            {
                numberInput.Dispose();
                numberInput = null;
            }
            ChannelUtils.Dispose();
            Logger.Debug("------------- end");
        }

        /// <summary>
        /// Requires CreateView to have run first: it dereferences the static LayoutManager and,
        /// through RegisterEventManagerEvents, both view models.
        /// </summary>
        private void RegisterEvents()
        {
            Logger.Debug("------------- start");
            Window.Instance.Resized += WindowResized;
            LayoutManager.MainLayout.RootLayout.KeyEvent += KeyEvent;
            highContrast.RegisterEvent();
            EventManager.Instance.RegisterEvent(Event.HighContrastChanged, HighContrastChanged);
            RegisterEventManagerEvents();

            Logger.Debug("------------- end");
        }

        /// <summary>
        /// Split out from RegisterEvents so that OnAddChannelsPopupHide can re-add only the
        /// EventManager subscriptions. The resize, key and high-contrast hooks stay attached while
        /// the add-channels popup is up.
        /// </summary>
        private void RegisterEventManagerEvents()
        {
            Logger.Debug("start");
            EventManager.Instance.RegisterEvent(Event.NumberEntered, NumberEntered);
            EventManager.Instance.RegisterEvent(Event.AppOrientationChanged, AppOrientationChanged);
            EventManager.Instance.RegisterEvent(Event.ChannelListSelectionChanged, OnChannelListSelectionChanged);
            EventManager.Instance.RegisterEvent(Event.FocusedChannelChanged, FocusedChannelChangedEvent);
            EventManager.Instance.RegisterEvent(Event.ChannelActivated, ChannelActivatedEvent);
            EventManager.Instance.RegisterEvent(Event.ChannelListLostFocus, ChannelListLostFocusEvent);
            EventManager.Instance.RegisterEvent(Event.CategoryChanged, CategoryChangedEvent);
            EventManager.Instance.RegisterEvent(Event.PreviewCategoryChanged, PreviewCategoryChangedEvent);
            EventManager.Instance.RegisterEvent(Event.ChannelManagerFocusToFirstButton, FocusToFirstButtonEvent);
            EventManager.Instance.RegisterEvent(Event.CurrentChannelInfoUpdated, UpdateCurrentChannelView);
            EventManager.Instance.RegisterEvent(Event.OptionListVisible, OptionListVisibleEvent);
            EventManager.Instance.RegisterEvent(Event.OptionListHidden, OptionListHiddenEvent);
            EventManager.Instance.RegisterEvent(Event.ChannelManagerNoChannels, AllChannelsDeleted);
            EventManager.Instance.RegisterEvent(Event.ShowNoChannels, ShowNoChannels);
            EventManager.Instance.RegisterEvent(Event.HideNoChannels, HideNoChannels);
            // Method groups on the view models are bound here, so channelListViewModel and
            // categoryViewModel must be non-null when registration happens.
            EventManager.Instance.RegisterEvent(Event.ChannelItemIsVisible, channelListViewModel.ChannelItemIsVisible);
            EventManager.Instance.RegisterEvent(Event.ChannelItemIsNotVisible, channelListViewModel.ChannelItemIsNotVisible);
            EventManager.Instance.RegisterEvent(Event.SetFocusOnCategory, categoryViewModel.FocusCategory);
            EventManager.Instance.RegisterEvent(Event.SetFocusFromButton, SetFocusFromButton);
            EventManager.Instance.RegisterEvent(Event.CurrentChannelInfoUpdated, UpdateCurrentChannelView);
            EventManager.Instance.RegisterEvent(Event.SetFocusOnButtons, SetFocusOnButtons);
            EventManager.Instance.RegisterEvent(Event.SetEditModeOn, SetEditModeOn);
            EventManager.Instance.RegisterEvent(Event.SetEditModeOff, SetEditModeOff);
            EventManager.Instance.RegisterEvent(Event.ATSC3InsecureFlagChanged, ATSC3InsecureFlagChanged);
            Logger.Debug("end");
        }

        /// <summary>
        /// Mirrors RegisterEvents. The LayoutManager check lets it run after the layout has been
        /// torn down, but the view models must still exist for the EventManager part.
        /// </summary>
        private void UnregisterEvents()
        {
            Logger.Debug("------------- start");

            UnregisterEventManagerEvents();
            if (LayoutManager != null)
            {
                LayoutManager.MainLayout.RootLayout.KeyEvent -= KeyEvent;
            }
            Window.Instance.Resized -= WindowResized;
            highContrast.UnregisterEvent();
            EventManager.Instance.UnregisterEvent(Event.HighContrastChanged, HighContrastChanged);
            Logger.Debug("------------- end");
        }

        /// <summary>
        /// Removes the same handler pairs that RegisterEventManagerEvents adds. Any new
        /// registration there needs a matching line here, or it would survive OnPause and the
        /// add-channels popup.
        /// </summary>
        private void UnregisterEventManagerEvents()
        {
            Logger.Debug("start");

            EventManager.Instance.UnregisterEvent(Event.HideNoChannels, HideNoChannels);
            EventManager.Instance.UnregisterEvent(Event.ShowNoChannels, ShowNoChannels);
            EventManager.Instance.UnregisterEvent(Event.ChannelManagerNoChannels, AllChannelsDeleted);
            EventManager.Instance.UnregisterEvent(Event.OptionListHidden, OptionListHiddenEvent);
            EventManager.Instance.UnregisterEvent(Event.OptionListVisible, OptionListVisibleEvent);
            EventManager.Instance.UnregisterEvent(Event.CurrentChannelInfoUpdated, UpdateCurrentChannelView);
            EventManager.Instance.UnregisterEvent(Event.ChannelManagerFocusToFirstButton, FocusToFirstButtonEvent);
            EventManager.Instance.UnregisterEvent(Event.PreviewCategoryChanged, PreviewCategoryChangedEvent);
            EventManager.Instance.UnregisterEvent(Event.CategoryChanged, CategoryChangedEvent);
            EventManager.Instance.UnregisterEvent(Event.ChannelListLostFocus, ChannelListLostFocusEvent);
            EventManager.Instance.UnregisterEvent(Event.FocusedChannelChanged, FocusedChannelChangedEvent);
            EventManager.Instance.UnregisterEvent(Event.ChannelListSelectionChanged, OnChannelListSelectionChanged);
            EventManager.Instance.UnregisterEvent(Event.AppOrientationChanged, AppOrientationChanged);
            EventManager.Instance.UnregisterEvent(Event.NumberEntered, NumberEntered);
            EventManager.Instance.UnregisterEvent(Event.ChannelItemIsVisible, channelListViewModel.ChannelItemIsVisible);
            EventManager.Instance.UnregisterEvent(Event.ChannelItemIsNotVisible, channelListViewModel.ChannelItemIsNotVisible);
            EventManager.Instance.UnregisterEvent(Event.SetFocusOnCategory, categoryViewModel.FocusCategory);
            EventManager.Instance.UnregisterEvent(Event.SetFocusFromButton, SetFocusFromButton);
            EventManager.Instance.UnregisterEvent(Event.CurrentChannelInfoUpdated, UpdateCurrentChannelView);
            EventManager.Instance.UnregisterEvent(Event.SetFocusOnButtons, SetFocusOnButtons);
            EventManager.Instance.UnregisterEvent(Event.SetEditModeOn, SetEditModeOn);
            EventManager.Instance.UnregisterEvent(Event.SetEditModeOff, SetEditModeOff);
            EventManager.Instance.UnregisterEvent(Event.ATSC3InsecureFlagChanged, ATSC3InsecureFlagChanged);
            Logger.Debug("end");
        }

        /// <summary>
        /// Must be called before CreateView, which uses this model to preload channels, bind the
        /// layout and set callbacks.
        /// </summary>
        public void SetChannelListViewModel(ChannelListViewModel cvModel)
        {
            channelListViewModel = cvModel;
        }

        /// <summary>
        /// Must be called before CreateView, because CreateViews hands the layout's buttons to this
        /// manager.
        /// </summary>
        public void SetButtonManager(ButtonManager cvModel)
        {
            buttonManager = cvModel;
        }

        /// <summary>
        /// Teardown for backgrounding. Handlers and number input are stopped before the keys are
        /// ungrabbed and the events unregistered, so no key or event reaches a half-stopped screen.
        /// </summary>
        public void OnPause()
        {
            Logger.Debug("[START]");

            LogKPI.Instance.LogKPIEvent(LogKPI.Event.END_TO_END_TEST_END,
                LaunchWatch.Elapsed.TotalSeconds.ToString().Split('.')[0]);

            // Destroying the handlers here pairs with CreateButtonHandlers in OnResume, so each
            // resume starts with a fresh controller.
            DestroyButtonHandlers();
            Utils.NotifyChannelListUpdateByApp();

            LayoutManager.PIGInfoLayout?.DisconnectMediaComponent();

            numberInput?.Stop();

            UnGrabKeys();

            UnregisterEvents();

            // The TV-state and category caches are invalidated so the next resume reloads them
            // instead of showing data from before the pause.
            TVSUtil.InvalidateTVState();
            TVSCache.Invalidate();
            CategoryCache.Invalidate();
            CategoryCache.InvalidateCurrentCategory();

            // Removes this app's settings-menu restrictions and clears the channel-manager vconf
            // flag. These are the counterparts of the calls in OnResume.
            DisableMenuItem(false);
            SetChannelManagerOnVconfKey(0);

            Logger.Debug("[END]");

            programInfoTimer.Stop();
            tuneTimer.Stop();
            // The channel data monitor is stopped and emptied; OnResume starts it again.
            ChannelDataMonitor.Instance.Stop();
            ChannelDataMonitor.Instance.RemoveAll();
        }

        /// <summary>
        /// Re-establishes what OnPause removed, in reverse order: key grabs and events first, then
        /// button handlers, the settings restrictions and the vconf flag.
        /// </summary>
        public void OnResume()
        {
            Logger.Debug("");

            GrabKeys();
            RegisterEvents();

            CreateButtonHandlers();

            DisableMenuItem(true);
            SetChannelManagerOnVconfKey(1);

            try
            {
                // Refreshes the PIG window and program info for whatever service is current now,
                // since it may have changed while paused. A missing channel only logs.
                var data = ChannelCache.GetChannelItemData(TVSUtil.GetCurrentServiceId());
                if (data != null)
                {
                    // pigInfoViewModel is not guarded here, so SetViews must have created it
                    // earlier through CreateView.
                    pigInfoViewModel.UpdatePIGWindow(data);
                    programInfoViewModel?.UpdateProgramInfo(data);
                }
            }
            catch (ChannelCache.NoChannelFound e)
            {
                Logger.Fatal(e.Message);
            }

            TTSManager.Instance.Init(TTSLogic.Instance);

            ChannelDataMonitor.Instance.Start();
        }

        private void FocusToFirstButtonEvent(object eventData, object userData)
        {
            FocusToFirstButton();
        }

        /// <summary>
        /// Indexes the first button directly, so the layout's ButtonList must have at least one
        /// entry.
        /// </summary>
        private void FocusToFirstButton()
        {
            FocusManager.Instance.SetCurrentFocusView(LayoutManager.MainLayout.ButtonList[0]);
        }

        /// <summary>
        /// Runs on the background thread started by CreateView. The arguments are typed as object
        /// and type-tested, so a null or other value simply skips that load.
        /// </summary>
        private static void PreloadTVSData(object _categoryViewModel, object _channelListViewModel)
        {
            Logger.Debug("start");
            if (_categoryViewModel is CategoryViewModel model)
            {
                model.StartLoadingCategories();
            }
            if (_channelListViewModel is ChannelListViewModel viewModel)
            {
                viewModel.StartLoadingChannels();
            }
            Logger.Debug("end");
        }

        /// <summary>
        /// Deactivates before disposing and nulls the field, so a second call, or OnResume's
        /// CreateButtonHandlers, starts from a clean state.
        /// </summary>
        private void DestroyButtonHandlers()
        {
            Logger.Debug("Destroying old button handlers...");
            if (buttonHandlers != null)
            {
                Logger.Debug("Deactivating...");
                buttonHandlers.Deactivate();
                Logger.Debug("Disposing...");
                buttonHandlers.Dispose();
                buttonHandlers = null;
                Logger.Debug("Done...");
            }
        }

        /// <summary>
        /// Replaces buttonHandlers without disposing any previous value, so it relies on OnPause
        /// having called DestroyButtonHandlers first.
        /// </summary>
        private void CreateButtonHandlers()
        {
            buttonHandlers = new ButtonHandlers(channelListViewModel, categoryViewModel);
            buttonHandlers.OnHandlerActionEvent += OnHanderlAction;
            Logger.Debug("Button handlers created.");
        }

        private void ResetButtonHandlers()
        {
            Logger.Debug("Resetting contrloller...");
            buttonHandlers?.ResetController(channelListViewModel, categoryViewModel);
            Logger.Debug("Resetting contrloller ends");
        }

        /// <summary>
        /// Build order matters: LayoutManager must exist before CreateViews assigns buttons, and
        /// categoryViewModel must exist before the preload thread starts and before SetViews binds
        /// the category list.
        /// </summary>
        public void CreateView()
        {
            Logger.Debug("------------- start");

            LayoutManager = new LayoutManager();
            CreateViews();

            Logger.Performance("[BEGIN] - CategoryViewModel");
            categoryViewModel = new CategoryViewModel(CLViewType.MainLayoutCategory);

            // Preload TVS data in a separate thread
            Thread preloadThread = new(() => PreloadTVSData(categoryViewModel, channelListViewModel));
            // The lambda reads the two view-model fields when the thread runs. Both are assigned
            // before Start, so it sees the instances created here.
            preloadThread.Start();

            Logger.Performance("[END] - CategoryViewModel");

            Logger.Performance("[BEGIN] - SetViews");
            SetViews();
            Logger.Performance("[END] - SetViews");

            // The channel-list callbacks point at the static LayoutManager instance built in this
            // method. A later layout swap in WindowResized keeps the same LayoutManager object.
            channelListViewModel.SetCallbacks(LayoutManager.SetFloatingChannelNumber, LayoutManager.SetSelectedIconOnOff, LayoutManager.SetMainIconShadow);
            categoryViewModel.SetCallbacks(LayoutManager.SetSelectedIconOnOff);
            Logger.Debug("------------- end");
        }

        /// <summary>
        /// Only the add-channels popup actions are handled; any other HandlerAction is ignored.
        /// </summary>
        private void OnHanderlAction(HandlerAction action, object data)
        {
            switch (action)
            {
                case HandlerAction.AddChannelsPopupHide:
                    OnAddChannelsPopupHide();
                    break;
                case HandlerAction.AddChannelsPopupShow:
                    OnAddChannelsPopupShow();
                    break;
            }
        }

        /// <summary>
        /// Returns nothing; the channel count reported by the view model is only logged.
        /// </summary>
        public void LoadChannels(bool notifyCollectionChanged)
        {
            Logger.Performance("[BEGIN] LoadChannels");

            int channelsCount = channelListViewModel.LoadChannels(notifyCollectionChanged);

            Logger.Performance($"[END] LoadChannels - loadeded {channelsCount} channels");
        }

        /// <summary>
        /// Commits the loaded current category as the preview category too. If there are channels,
        /// focus goes to the current channel, and it is spoken when TTS is reading the main view.
        /// With no channels, focus goes to the first button.
        /// </summary>
        public void LoadData()
        {
            Logger.Debug("------------- start");

            Logger.Performance("[BEGIN] LoadData");

            categoryViewModel.LoadCategories();
            PreviewCategory = CategoryCache.CurrentCategory;

            if (channelListViewModel.ChannelItems.Count > 0)
            {
                var focusedIndex = channelListViewModel.SetFocusToCurrentChannel();
                if (TTSLogic.readContentOption == TTSLogic.ReadContentOption.MainView)
                {
                    Logger.Debug($"indexOfFocusedItem {focusedIndex}");
                    // SetFocusToCurrentChannel returns -1 when the current channel is not in the
                    // list; in that case nothing is spoken.
                    if (focusedIndex != -1)
                    {
                        TTSManager.Instance.Speak(TTSLogic.ChannelItemText(channelListViewModel.ChannelItems[focusedIndex], true));
                        TTSLogic.readContentSubOption = TTSLogic.ReadContentSubOption.NextEntry;
                    }
                }
            }
            else
            {
                FocusToFirstButton();
            }

            Logger.Debug("------------- test");
            Logger.Debug($"CheckSupportMinor={TVSUtil.CheckSupportMinor()}");
            Logger.Debug($"GetMinorSeparator={TVSUtil.GetMinorSeparator()}");
            Logger.Debug("------------- end");

            Logger.Performance("[END] LoadData");
        }

        public void ApplyDataToViews()
        {
            Logger.Debug("------------- start");
            Logger.Performance("[BEGIN] ApplyCategoriesToViews");
            categoryViewModel.ApplyCategoriesToViews();
            Logger.Performance("[END] ApplyCategoriesToViews");
            Logger.Debug("------------- end");
        }

        /// <summary>
        /// Rebinds the view models to whatever LayoutManager.MainLayout is now. It is called again
        /// after rotation and locale changes, so old PIG and program-info models are cleared before
        /// new ones are created.
        /// </summary>
        private void SetViews()
        {
            Logger.Debug("");

            if (LayoutManager.MainLayout != null)
            {
                channelListViewModel.BindLayout(LayoutManager, false);
                categoryViewModel.SetListView(LayoutManager.MainLayout.CategoryList, LayoutManager.MainLayout.FavoriteList);
                categoryViewModel.listOptionHandler = LayoutManager.MainLayout.GetListOption;

                if (pigInfoViewModel != null)
                {
                    Logger.Debug("Unlinking old pigInfoViewModel");
                    pigInfoViewModel.UpdatePIGWindow(null);
                }
                pigInfoViewModel = new PIGInfoViewModel(LayoutManager);

                if (programInfoViewModel != null)
                {
                    Logger.Debug("Unlinking old programInfoViewModel");
                    programInfoViewModel.UpdateProgramInfo(null);
                }
                programInfoViewModel = new ProgramInfoViewModel(LayoutManager);
            }
            else
            {
                Logger.Error("ChannelManagerLayout is null.");
            }

            // Runs even when MainLayout is null, so the button state still reflects the current
            // selection.
            UpdateAppArguments(channelListViewModel.CheckedItems, channelListViewModel.ChannelItems);
        }

        /// <summary>
        /// While the add-channels popup is open, the buttons and both view models are muted and the
        /// EventManager subscriptions are dropped. The screen behind the popup then ignores changes
        /// the popup causes.
        /// </summary>
        private void OnAddChannelsPopupShow()
        {
            Logger.Debug("");
            buttonManager.MuteEvents();
            channelListViewModel.MuteEvents();
            categoryViewModel.MuteEvents();
            UnregisterEventManagerEvents();
        }

        /// <summary>
        /// Undoes OnAddChannelsPopupShow in reverse order: subscriptions come back before the view
        /// models and buttons are unmuted.
        /// </summary>
        private void OnAddChannelsPopupHide()
        {
            Logger.Debug("");
            RegisterEventManagerEvents();
            categoryViewModel.UnmuteEvents();
            channelListViewModel.UnmuteEvents();
            buttonManager.UnmuteEvents();
        }

        /// <summary>
        /// Posts the action asynchronously to the context captured in the constructor; the caller
        /// does not wait for it to run.
        /// </summary>
        internal static void BeginInvokeOnMainThread(Action action)
        {
            AppSyncContext.Post(o => action(), null);
        }

        /// <summary>
        /// On the first resume the views built by CreateView are reused. On later resumes, SetViews
        /// and LoadData rebuild against the data that OnPause invalidated.
        /// </summary>
        public void AfterOnResume()
        {
            Logger.Debug("start");
            if (!firstLaunch)
            {
                SetViews();
                LoadData();
            }
            firstLaunch = false;
            pigInfoViewModel.ShowPIG();
            TTSManager.Instance.Init(TTSLogic.Instance);
            Logger.Debug("end");
        }

        /// <summary>
        /// Builds a new list of 25 keys on each call, all TopMostExclusive. GrabKeys and UnGrabKeys
        /// both use it, so the ungrab always matches the grab.
        /// </summary>
        private List<KeyValuePair<string, TVKeyGrabModes>> GetKeyList()
        {
            return new List<KeyValuePair<string, TVKeyGrabModes>>
            {
                new ("0", TVKeyGrabModes.TopMostExclusive),
                new ("1", TVKeyGrabModes.TopMostExclusive),
                new ("2", TVKeyGrabModes.TopMostExclusive),
                new ("3", TVKeyGrabModes.TopMostExclusive),
                new ("4", TVKeyGrabModes.TopMostExclusive),
                new ("5", TVKeyGrabModes.TopMostExclusive),
                new ("6", TVKeyGrabModes.TopMostExclusive),
                new ("7", TVKeyGrabModes.TopMostExclusive),
                new ("8", TVKeyGrabModes.TopMostExclusive),
                new ("9", TVKeyGrabModes.TopMostExclusive),
                new ("Up", TVKeyGrabModes.TopMostExclusive),
                new ("Down", TVKeyGrabModes.TopMostExclusive),
                new ("Left", TVKeyGrabModes.TopMostExclusive),
                new ("Right", TVKeyGrabModes.TopMostExclusive),
                new ("XF86RaiseChannel", TVKeyGrabModes.TopMostExclusive),
                new ("XF86LowerChannel", TVKeyGrabModes.TopMostExclusive),
                new ("Return", TVKeyGrabModes.TopMostExclusive),
                new ("XF86Back", TVKeyGrabModes.TopMostExclusive),
                new ("XF86AudioRecord", TVKeyGrabModes.TopMostExclusive),
                new ("XF86UpPage", TVKeyGrabModes.TopMostExclusive),
                new ("XF86DownPage", TVKeyGrabModes.TopMostExclusive),
                new ("XF86ListEnd", TVKeyGrabModes.TopMostExclusive),
                new ("XF86ListHome", TVKeyGrabModes.TopMostExclusive),
                new ("BackSpace", TVKeyGrabModes.TopMostExclusive),
                new ("minus", TVKeyGrabModes.TopMostExclusive)
            };
        }

        private void GrabKeys()
        {
            Logger.Debug("");
            TVWindow.GrabKeyList(Window.Instance, GetKeyList());
        }

        private void UnGrabKeys()
        {
            Logger.Debug("");
            TVWindow.UnGrabKeyList(Window.Instance, GetKeyList());
        }

        /// <summary>
        /// With an empty current list, a switch to a category that also has no services is refused.
        /// Focus moves instead to the Add Favorite button for Favorite, or to the first button
        /// otherwise. When the current list has items, the switch happens even to an empty
        /// category.
        /// </summary>
        private void CategoryChangedEvent(object eventData, object userData)
        {
            Logger.Debug(eventData.GetType().FullName);

            CategoryEventArgs e = (CategoryEventArgs)eventData;

            int itemsCount = channelListViewModel.ItemCount();

            Logger.Debug($"e.category={e.category}, model itemCount={itemsCount}");

            if (itemsCount == 0)
            {
                var categoryServicesCount = CategoryCache.GetServices(e.category).Count;
                Logger.Debug($"event {e.category}, GetServices().Count={categoryServicesCount}");

                if (e.category.id == Category.ID.Favorite)
                {
                    if (categoryServicesCount == 0)
                    {
                        EventManager.Instance.SendEvent(Event.SetFocusToButton, ButtonType.AddFavorite);
                        return;
                    }
                }
                else
                {
                    if (categoryServicesCount == 0)
                    {
                        EventManager.Instance.SendEvent(Event.ChannelManagerFocusToFirstButton, null);
                        return;
                    }
                }
            }

            // After the switch, TTS is set to announce the view change, the category is committed
            // in CategoryCache, and the PIG window is refreshed for the current service.
            TTSLogic.readContentOption = TTSLogic.ReadContentOption.SwitchView;
            Logger.Debug($"SetCurrentCategory: {e.category}");
            CategoryCache.CurrentCategory = e.category;
            Logger.Debug($"event {e.category}");
            channelListViewModel.SetCategory(e.category);

            try
            {
                var data = ChannelCache.GetChannelItemData(TVSUtil.GetCurrentServiceId());
                if (data != null)
                {
                    pigInfoViewModel.UpdatePIGWindow(data);
                }
            }
            catch (ChannelCache.NoChannelFound ee)
            {
                Logger.Fatal(ee.Message);
            }
        }

        /// <summary>
        /// Only previews the category in the channel list (the false argument).
        /// CategoryCache.CurrentCategory is left unchanged.
        /// </summary>
        private void PreviewCategoryChangedEvent(object eventData, object userData)
        {
            CategoryEventArgs e = (CategoryEventArgs)eventData;

            PreviewCategory = e.category;
            channelListViewModel.SetPreviewCategory(PreviewCategory, false);
        }

        private void OnChannelListSelectionChanged(object eventData, object userData)
        {
            Logger.Debug("");
            // The event must carry exactly a (SortedSet<int>,
            // ChannelObservableCollection<ChannelItemData>) tuple; anything else only logs.
            if (eventData is ValueTuple<SortedSet<int>, ChannelObservableCollection<ChannelItemData>> p)
            {
                var checkedItems = p.Item1;
                var channelItems = p.Item2;
                UpdateAppArguments(checkedItems, channelItems);
            }
            else
            {
                Logger.Fatal("Incorrect eventData argument");
            }
        }

        /// <summary>
        /// Recomputes each AppStateArguments flag from the selection and writes back only changed
        /// values. Button visibility is refreshed once, and only if some flag changed.
        /// </summary>
        private void UpdateAppArguments(SortedSet<int> checkedItems, ChannelObservableCollection<ChannelItemData> channelItems)
        {
            Logger.Debug($"checked: {checkedItems?.Count} all: {channelItems?.Count}");
            bool forceButtonManagerUpdate = false;

            // calculate appStateArguments variables
            var tAllSelectedChannelsAreRemembered = AppStateUtil.CheckAllSelectedChannelsAreRemembered(checkedItems, channelItems);
            // True only when every item is checked and there is at least one. For example, 5 of 5
            // gives true, 2 of 5 gives false, and 0 of 0 gives false.
            var tAllItemsAreSelected = checkedItems != null && channelItems != null && checkedItems.Count == channelItems.Count && checkedItems.Count > 0;
            var tOneOrMoreSelectedChannelsAreUnlocked = AppStateUtil.CheckOneOrMoreSelectedChannelsAreUnlocked(checkedItems, channelItems);
            var tCheckIfAllChannelsCanBeCopied = AppStateUtil.CheckIfAllChannelsCanBeCopied(checkedItems, channelItems);
            var tCheckIfAllAstraValid = AppStateUtil.CheckIfAllValidAstraChannels(checkedItems, channelItems);
            var (tChannelType, tAllSameChannelType) = AppStateUtil.GetChannelTypeOfFirstSelectedChannel(checkedItems, channelItems);

            // set new variables in appStateArguments, if any has changed, flag update is neccessary
            if (tAllSelectedChannelsAreRemembered != appStateArguments.AllSelectedChannelsAreRemembered)
            {
                appStateArguments.AllSelectedChannelsAreRemembered = tAllSelectedChannelsAreRemembered;
                forceButtonManagerUpdate = true;
            }

            if (tAllItemsAreSelected != appStateArguments.AllItemsAreSelected)
            {
                appStateArguments.AllItemsAreSelected = tAllItemsAreSelected;
                forceButtonManagerUpdate = true;
            }

            if (tOneOrMoreSelectedChannelsAreUnlocked != appStateArguments.OneOrMoreSelectedChannelsAreUnlocked)
            {
                appStateArguments.OneOrMoreSelectedChannelsAreUnlocked = tOneOrMoreSelectedChannelsAreUnlocked;
                forceButtonManagerUpdate = true;
            }

            if (tCheckIfAllChannelsCanBeCopied != appStateArguments.CheckIfAllChannelsCanBeCopied)
            {
                appStateArguments.CheckIfAllChannelsCanBeCopied = tCheckIfAllChannelsCanBeCopied;
                forceButtonManagerUpdate = true;
            }

            // A count change forces a refresh only when the new count is 2 or less. For example,
            // 3→2 or 1→0 refresh the buttons, while 3→5 does not, unless another flag changed.
            if (checkedItems.Count != appStateArguments.SelectedChannelsCount)
            {
                appStateArguments.SelectedChannelsCount = (uint)checkedItems.Count;
                if (appStateArguments.SelectedChannelsCount <= 2)
                {
                    forceButtonManagerUpdate = true;
                }
            }

            if (tChannelType != appStateArguments.ChannelTypeOfFirstSelectedChannel)
            {
                appStateArguments.ChannelTypeOfFirstSelectedChannel = tChannelType;
                forceButtonManagerUpdate = true;
            }

            if (tCheckIfAllAstraValid != appStateArguments.CheckIfAllValidAstraChannels)
            {
                appStateArguments.CheckIfAllValidAstraChannels = tCheckIfAllAstraValid;
                forceButtonManagerUpdate = true;
            }

            if (tAllSameChannelType != appStateArguments.AllSameChannelType)
            {
                appStateArguments.AllSameChannelType = tAllSameChannelType;
                forceButtonManagerUpdate = true;
            }

            // update buttons, if it is needed
            if (forceButtonManagerUpdate)
            {
                // Skipped when nothing changed, so selection events that leave every flag the same
                // do not touch the buttons.
                buttonManager.UpdateButtonVisibility();
            }
        }

        private void ChannelActivatedEvent(object eventData, object userData)
        {
            // The event data must be a boxed ulong service id; the cast throws on any other type.
            ulong serviceId = (ulong)eventData;

            Logger.Debug($"event {serviceId}");

            try
            {
                // A channel that is not found in ChannelCache only logs. Otherwise the activation
                // goes through the focus path with channelActivated set to true.
                var data = ChannelCache.GetChannelItemData(serviceId);
                if (data != null)
                {
                    // we need to set all arguments same as when focused changed, not that the channel is focused
                    FocusedChannelChanged(data, userData, true);
                }
            }
            catch (ChannelCache.NoChannelFound e)
            {
                Logger.Fatal(e.Message);
            }
        }

        private void FocusedChannelChangedEvent(object eventData, object userData)
        {
            Logger.Debug("");
            FocusedChannelChanged(eventData, userData);
        }

        /// <summary>
        /// Ignored in edit mode. Otherwise it updates the focused-channel flags, refreshes program
        /// info immediately, and starts the program-info timer. The tune timer starts unless the
        /// last input was a mouse or touch and the channel was not explicitly activated.
        /// </summary>
        private void FocusedChannelChanged(object eventData, object userData, bool channelActivated = false)
        {
            Logger.Debug($"eventData={eventData} channelActivated={channelActivated}");

            if (editModeOn)
            {
                Logger.Debug("Edit mode enabled.");
            }
            else if (eventData is ChannelItemData itemData)
            {
                // Non-ChannelItemData event data falls to the final else and only logs.
                Logger.Debug($"Focus to {itemData}");

                UpdateAppArggumentsForFocusedItems(itemData);

                // For the channel selected, no tune if mouse touch and remote control pointer
                ChannelDataMonitor.Instance.RestartTimers();
                // Update program info once the program info become ready
                programInfoViewModel?.UpdateProgramInfo(itemData);
                // The program-info timer is started on every accepted focus change, whichever
                // input device was used last.
                programInfoTimer.Start(itemData);
                // channelActivated overrides the mouse/touch exemption, so activating a channel by
                // pointer still schedules the tune.
                if (!channelActivated && (CursorMgrUtilExtension.Instance.CursorManagerGetLastInputDevice() == CursorMgrUtilExtension.DevClass.Mouse
                    || CursorMgrUtilExtension.Instance.CursorManagerGetLastInputDevice() == CursorMgrUtilExtension.DevClass.Touch))
                {
                    Logger.Debug("Mouse or touch. Don't start tuneTimer");
                }
                else
                {
                    Logger.Debug("Start tuneTimer");
                    tuneTimer.Start(itemData);
                }
            }
            else
            {
                Logger.Fatal("Incorrect eventData argument");
            }
        }

        /// <summary>
        /// Only the two focused-channel flags are updated here, and unlike UpdateAppArguments it
        /// never calls UpdateButtonVisibility.
        /// </summary>
        private void UpdateAppArggumentsForFocusedItems(ChannelItemData itemData)
        {
            if (appStateArguments.IsFocusedChannelLocked != itemData.IsLocked)
            {
                appStateArguments.IsFocusedChannelLocked = itemData.IsLocked;
            }

            if (appStateArguments.IsFocusedChannelRemembered != itemData.IsRemembered)
            {
                appStateArguments.IsFocusedChannelRemembered = itemData.IsRemembered;
            }
        }

        /// <summary>
        /// Hands the current layout's button list to the button manager and refreshes visibility.
        /// After a rotation or locale change it must run before SetViews.
        /// </summary>
        private void CreateViews()
        {
            buttonManager.SetButtons(LayoutManager.MainLayout.ButtonList);
            buttonManager.UpdateButtonVisibility();
        }

        /// <summary>
        /// Handles key-down events only. Returning true consumes the key: Back exits the app, and
        /// other keys go to number input when allowed. Anything else returns false so that other
        /// handlers can see it.
        /// </summary>
        private bool KeyEvent(object source, View.KeyEventArgs e)
        {
            if (e == null || e.Key == null || e.Key.KeyPressedName == null)
            {
                Logger.Error("event provide null except of key");
                return false;
            }
            if (e.Key.State == Key.StateType.Down)
            {
                Logger.Debug("e.Key.KeyPressedName=" + e.Key.KeyPressedName);
                // initialization of numberInput
                if (numberInput == null)
                {
                    // Created here rather than in CreateView because it needs the window's default
                    // layer.
                    numberInput = new NumberInput(new NumberInputLayout(Window.Instance.GetDefaultLayer()));
                }

                // Back exits the app only when number input is not active. While a number is being
                // typed, Back goes on to the check below and may reach number input instead.
                if (e.Key.KeyPressedName == "XF86Back" && numberInput?.IsActive() != true)
                {
                    Logger.Debug("Back");
                    EventManager.Instance.SendEvent(Event.AppExit,
                        ExitEventVariant.Default);
                    return true;
                }
                // Number input gets the key only when no popup is visible, no option list is shown
                // and a channel-list item has focus. Otherwise the key is left unconsumed.
                if (!PopupManager.IsAnyPopupVisible() && !optionListVisible && IsFocusedListOfChannels)
                {
                    Logger.Debug("No popup visible");
                    return numberInput.ProcessKey(e.Key.KeyPressedName);
                }
                else
                {
                    Logger.Debug("doing nothing");
                }
            }
            return false;
        }

        /// <summary>
        /// True only when the channel list reports a focused row and column that are both not -1.
        /// </summary>
        private bool IsFocusedListOfChannels
        {
            get
            {
                LayoutManager.MainLayout.ChannelList.GetFocusedItemIndex(out var selectRow, out var selectCol);
                Logger.Debug($"g={selectRow}, i={selectCol}");
                return selectRow != -1 && selectCol != -1;
            }
        }

        /// <summary>
        /// The entered text is split on the TV service's minor separator. The first part is the
        /// major number and the optional second part is the minor; with no second part the minor is
        /// ushort.MaxValue. NumberStyles.None rejects signs and spaces, and a part that does not
        /// fit a ushort (such as "70000") or an empty string aborts with a log.
        /// </summary>
        private void NumberEntered(object eventData, object userData)
        {
            var stringEntered = (string)eventData;

            Logger.Debug("Entered " + stringEntered);

            var numberStyle = NumberStyles.None;
            var inv = CultureInfo.InvariantCulture;

            var values = stringEntered.Split(TVSUtil.GetMinorSeparator());

            // parsing major
            ushort major = 0;

            if (!ushort.TryParse(values[0], numberStyle, inv, out major))
            {
                Logger.Error("Fail to parse " + values[0] + " to major");
                return;
            }

            // parsing minor
            ushort minor = ushort.MaxValue;
            if (values.Length > 1)
            {
                if (!ushort.TryParse(values[1], numberStyle, inv, out minor))
                {
                    Logger.Error("Fail to parse " + values[1] + " to minor");
                    return;
                }
            }

            Logger.Debug($"minor={minor}, major={major}");

            // In edit mode only the major number is used, and the focused channel is moved to that
            // number; no tune happens.
            if (editModeOn)
            {
                Logger.Error($"Edit Mode enabled. Move channel to major={major}");
                channelListViewModel.MoveChannelNumber(major);
            }
            else
            {
                // With a '-' separator, "7-1" gives major 7 and minor 1, and "7" gives minor
                // 65535. A returned id of ulong.MaxValue means no match, so nothing is tuned, but
                // the KPI event is still logged.
                var serviceId = TVSUtil.GetChannelByMajorMinor(major, minor, false);
                Logger.Debug($"serviceId={serviceId}");

                if (serviceId != ulong.MaxValue)
                {
                    TuneChannel(serviceId);
                }
                LogKPI.Instance.LogKPIEvent(LogKPI.Event.RC_CHANNEL_UP_DOWN_NUMKEY, "");
            }
        }

        /// <summary>
        /// On success it sends AppExit with an (AppExitWithTune, serviceId) tuple, which
        /// ProcessExitVariant turns into a viewer launch. On failure the screen stays open.
        /// </summary>
        public static void TuneChannel(ulong serviceId)
        {
            Logger.Debug($"serviceId={serviceId}");
            if (TVSUtil.TuneChannel(serviceId))
            {
                Logger.Debug("Tune succesfull. Exiting...");
                EventManager.Instance.SendEvent(Event.AppExit,
                    new Tuple<ExitEventVariant, ulong>(ExitEventVariant.AppExitWithTune, serviceId));
            }
            else
            {
                Logger.Error("Fail to tune");
            }
        }

        /// <summary>
        /// Moves focus to the current channel and then refreshes the selection state in the channel
        /// list.
        /// </summary>
        public void FirstFocusGained()
        {
            Logger.Debug(" --------- start");
            Logger.Debug("Normal case");
            channelListViewModel.SetFocusToCurrentChannel();
            channelListViewModel.UpdateSelected();
            Logger.Debug("--------- end");
        }

        /// <summary>
        /// Rebuilds the screen after a portrait/landscape switch. Timers, popups and button
        /// handlers are stopped first, and the focus location is recorded before the views are
        /// recreated. Focus is then restored in priority order: Select All, a button, a category,
        /// or the channel list.
        /// </summary>
        private void AppOrientationChanged(object eventData, object userData)
        {
            Logger.Debug("[BEGIN]");

            Logger.Debug("Stopping tune timer...");
            tuneTimer.Stop();
            programInfoTimer.Stop();

            Logger.Debug("Hiding popup if any...");
            PopupManager.Hide();

            Logger.Debug("Deactivate button handlers...");
            buttonHandlers?.Deactivate();

            Logger.Debug("Storing focus...");
            bool isSelectAll = channelListViewModel.IsLastFocusedSelectAll();
            View currentFocusView = FocusManager.Instance.GetCurrentFocusView();
            Logger.Debug($"currentFocusView ={currentFocusView}");
            bool isFocusOnButton = currentFocusView is ButtonBasicText;
            // Focus counts as being on a category only when the focused view is a TextTileBase
            // whose BindingContext is a CategoryItem.
            bool isFocusOnCategory = (currentFocusView as TextTileBase)?.BindingContext is CategoryItem;
            Logger.Debug($"Focus before: isSelectAll: {isSelectAll}, isFocusOnButton: {isFocusOnButton}, isFocusOnCategory: {isFocusOnCategory}");

            Logger.Debug("Creating views...");
            // The order below matters: buttons are reassigned first, then handlers are reset
            // against the view models, then the models are rebound to the new layout, and only
            // then are categories applied.
            CreateViews();

            Logger.Debug("Activate button handlers...");
            buttonHandlers?.ResetController(channelListViewModel, categoryViewModel);
            buttonHandlers?.Activate();

            Logger.Debug("Setting views...");
            SetViews();

            Logger.Debug("Applying data to views...");
            ApplyDataToViews();

            Logger.Debug("Restoring focus...");
            if (isSelectAll)
            {
                channelListViewModel.SetFocusOnSelectAll();
            }
            else if (isFocusOnButton)
            {
                buttonManager.SetFocusOnButtons();
            }
            else if (isFocusOnCategory)
            {
                Logger.Debug("Trigger category selection...");
                channelListViewModel.SetPreviewCategory(PreviewCategory, true);
                categoryViewModel.SetFocusOnCategory();
            }
            else
            {
                channelListViewModel.SetFocusOnChannelList();
            }

            Logger.Debug("Updating current program info...");
            // Called directly with null arguments; the handler reads only the current service id.
            UpdateCurrentChannelView(null, null);

            if (channelListViewModel.ChannelItems.Count == 0)
            {
                Logger.Debug("No channels view");
                // After rotation, the no-channels view is re-shown only for the Favorite preview
                // category. This reads PreviewCategory.id, so PreviewCategory must be set.
                if (PreviewCategory.id == Category.ID.Favorite)
                {
                    EventManager.Instance.SendEvent(Event.ShowNoChannels, null);
                }
            }

            Logger.Debug("Showing PIG...");
            pigInfoViewModel.ShowPIG();

            Logger.Debug("[END]");
        }

        /// <summary>
        /// Acts only when the orientation changes between portrait and landscape. Resizes within
        /// the same orientation only log.
        /// </summary>
        private void WindowResized(object sender, Window.ResizedEventArgs e)
        {
            var windowOrientation = Config.GetWindowOrientation();
            Logger.Fatal($"Orientation changed = {windowOrientation}");

            var isPortrait = Config.IsPortrait(windowOrientation);
            var wasPortrait = Config.IsPortrait(LayoutManager.CurrentWindowOrientation);
            if (isPortrait != wasPortrait)
            {
                rotationChange = true;
                EventManager.Instance.SendEvent(Event.WindowResized, e);
                Logger.Debug("Changed");
                // Number input was built on the old layout's layer, so it is dropped here and
                // recreated on the next key-down.
                if (numberInput != null)
                {
                    numberInput.Dispose();
                    numberInput = null;
                }
                var oldLayout = LayoutManager.MainLayout.RootLayout;
                // The key handler moves from the old root layout to the new one only when
                // SetMainLayout reports that it swapped layouts.
                if (LayoutManager.SetMainLayout(windowOrientation))
                {
                    oldLayout.KeyEvent -= KeyEvent;
                    LayoutManager.MainLayout.RootLayout.KeyEvent += KeyEvent;
                }
                // The orientation event is sent while rotationChange is still true, so focus loss
                // during the rebuild does not force a tune.
                EventManager.Instance.SendEvent(Event.AppOrientationChanged, e);
                rotationChange=false;
            }
            else
            {
                Logger.Debug("already changed");
            }
            Logger.Debug($"e.WindowOrientation={windowOrientation} end");
        }

        /// <summary>
        /// Only Genre and ChannelType have a first-entry phrase. Any other value logs an error and
        /// returns an empty string.
        /// </summary>
        public static string GetFirstEntryTTS(ListOptionVariant listOption)
        {
            switch (listOption)
            {
                case ListOptionVariant.Genre:
                    return "Genre selection";
                case ListOptionVariant.ChannelType:
                    return "Channel type selection";
                default:
                    break;
            }
            Logger.Error($"Invalid listOptionVariant={listOption}");
            return "";
        }

        /// <summary>
        /// Chooses which app to launch when this screen exits. A true result is returned where the
        /// code waits for the launched app, and false otherwise. Unknown event data is treated as
        /// Default with service id 0.
        /// </summary>
        public bool ProcessExitVariant(object eventData)
        {
            Logger.Debug("");

            ExitEventVariant exitEventVariant = ExitEventVariant.Default;
            ulong serviceId = 0;
            if (eventData != null)
            {
                Logger.Debug("eventData is not null.");
                if (eventData is ExitEventVariant v)
                {
                    exitEventVariant = v;
                }
                else if (eventData is Tuple<ExitEventVariant, ulong> p)
                {
                    exitEventVariant = p.Item1;
                    serviceId = p.Item2;
                    Logger.Debug($"serviceId={serviceId}");
                }
                else
                {
                    Logger.Error("invalid eventData");
                }
            }

            Logger.Debug($"exitEventVariant={exitEventVariant}m CallerApplicationId={CallerApplicationId}");
            switch (exitEventVariant)
            {
                case ExitEventVariant.Default:
                    // With no caller, or when the caller is the channel-list app itself, the
                    // channel-list app is launched placed below the TV viewer. On TVs where the
                    // channel list is not supported, nothing is launched and false is returned.
                    if (string.IsNullOrEmpty(CallerApplicationId) || CallerApplicationId == "com.quavilor.tv.channel-list")
                    {
                        if (!Utils.IsChannelListSupported())
                        {
                            Logger.Debug(
                                "For tunerlessTV we exit at once (without waiting for channel-list).");
                            return false;
                        }

                        AppLauncher.LaunchApp("com.quavilor.tv.channel-list",
                                new Dictionary<string, string>
                                {
                                    { "uri", "main" },
                                    { "__K_RELOCATE_BELOW", "org.tizen.tv-viewer" }
                                },
                            "");
                        return true;
                    }
                    else if (CallerApplicationId == "org.tizen.menu")
                    {
                        // When the caller is the settings menu, it is relaunched at its
                        // channel-lock item and false is returned.
                        AppLauncher.LaunchApp("org.tizen.menu",
                            new Dictionary<string, string>
                            {
                                { "menuitem", "channel-lock-settings"}
                            },
                            "");
                        return false;
                    }
                    else
                    {
                        // Any other caller is relaunched. Only the EPG caller, and only when the
                        // All category has at least one service, makes this return true.
                        AppLauncher.LaunchApp(CallerApplicationId);

                        if (CallerApplicationId == "org.tizen.epg")
                        {
                            var dtv_cnt = TVSUtil.GetAllCategoryServiceCount();
                            Logger.Debug($"cl=={dtv_cnt}");
                            if (dtv_cnt > 0)
                            {
                                Logger.Debug($"launching EPG. Wait for pause callback");
                                return true;
                            }

                            Logger.Debug($"No channels in All category. We won't wait for EPG.");
                        }

                        return false;
                    }
                case ExitEventVariant.LaunchChannelSearch:
                    Logger.Debug("ExitEventVariant::LaunchChannelSearch");
                    AppLauncher.LaunchApp("org.tizen.channel-search");
                    return false;
                // The tune case launches the TV viewer with the service id as text under
                // tune_channel, then falls through to return false.
                case ExitEventVariant.AppExitWithTune:
                    Logger.Debug($"launching TVViewer for channel: {serviceId} ...");
                    var bundle = new Dictionary<string, string>
                    {
                        { "tune_channel", serviceId.ToString() },
                    };
                    AppLauncher.LaunchApp("org.tizen.tv-viewer", bundle);

                    break;
            }
            return false;
        }

        /// <summary>
        /// true disables three settings items under this app's id while the screen is resumed;
        /// false removes every disabled item registered for that id.
        /// </summary>
        private void DisableMenuItem(bool on)
        {
            const string myAppId = "com.quavilor.tv.channel-manager";
            if (!on)
            {
                Logger.Debug("RemoveDisabledItemsByAppname");
                global::Tizen.TV.Service.Settings.Settings.RemoveDisabledItemsByAppname(myAppId);
            }
            else
            {
                var picturemenuItem = new string[3] { "picture", "parental-lock", "adult-content-lock" };
                Logger.Debug($"DisableItemsByList: picture, parental-lock, adult-content-lock");
                Tizen.TV.Service.Settings.Settings.DisableItemsByList(picturemenuItem, picturemenuItem.Length, myAppId);
            }
        }

        /// <summary>
        /// OnResume writes 1 and OnPause writes 0.
        /// </summary>
        private void SetChannelManagerOnVconfKey(int value)
        {
            Logger.Debug($"set channel_manager_on={value}");
            global::Tizen.TV.System.Vconf.SetInt("memory/org.tizen.channel-manager/channel_manager_on", value);
        }

        /// <summary>
        /// The edit-mode check happens in the callback itself. The channel switch is posted to the
        /// UI context, so SetCurrentService runs there.
        /// </summary>
        private void TuneTimerElapsed(ElapsedEventArgs args, object data)
        {
            Logger.Debug("");

            if (editModeOn)
            {
                Logger.Debug("Edit mode. Doing nothing");
                return;
            }

            if (data is ChannelItemData channelItemData)
            {
                BeginInvokeOnMainThread(() =>
                {
                    Logger.Debug("UpdatePIPWindow from main thread");

                    SetCurrentService(channelItemData);
                });
            }
            else
            {
                Logger.Fatal("Invalid data passed");
            }
        }

        /// <summary>
        /// Like TuneTimerElapsed, but it refreshes the item's program info and the program-info
        /// view without changing the current service.
        /// </summary>
        private void ProgramInfoTimerElapsed(ElapsedEventArgs args, object data)
        {
            Logger.Debug("");

            if (editModeOn)
            {
                Logger.Debug("Edit mode. Doing nothing");
                return;
            }

            if (data is ChannelItemData channelItemData)
            {
                BeginInvokeOnMainThread(() =>
                {
                    Logger.Debug($"UpdateProgramInfo from main thread for {channelItemData}");
                    channelItemData.UpdateProgramInfo(true);
                    programInfoViewModel?.UpdateProgramInfo(channelItemData);
                });
            }
            else
            {
                Logger.Fatal("Invalid data passed");
            }
        }

        /// <summary>
        /// Makes the item the current service: it marks the item selected in the list, sets the TV
        /// service's current id, reloads program info, and updates the PIG window and the
        /// program-info view. A null item returns early.
        /// </summary>
        internal void SetCurrentService(ChannelItemData channelItemData)
        {
            Logger.Debug("");
            if (channelItemData == null)
            {
                Logger.Error("data is null");
                return;
            }
            channelListViewModel.SetSelected(channelItemData);
            TVSUtil.SetCurrentServiceId(channelItemData.ServiceId, channelItemData.IsVirtualChannel, false);

            // set ProgramInfo again, because it could be interpreted with previous valid state
            channelItemData.UpdateProgramInfo(true);

            // Neither view model is null-checked here, so SetViews must have run before any tune
            // or edit-mode switch.
            pigInfoViewModel.UpdatePIGWindow(channelItemData);
            programInfoViewModel.UpdateProgramInfo(channelItemData);
        }

        /// <summary>
        /// Stops both timers so no pending tune or refresh fires during editing. If the event
        /// carries a channel item, it is made current immediately.
        /// </summary>
        private void SetEditModeOn(object eventData, object userData)
        {
            Logger.Debug("");
            editModeOn = true;
            tuneTimer.Stop();
            programInfoTimer.Stop();

            if (eventData is ChannelItemData data)
            {
                SetCurrentService(data);
            }
        }

        /// <summary>
        /// Only clears the flag. Timers restart on the next focus change, not here.
        /// </summary>
        private void SetEditModeOff(object eventData, object userData)
        {
            Logger.Debug("");
            editModeOn = false;
        }

        /// <summary>
        /// Shows the TV service's current channel in the PIG window and the program-info view. A
        /// channel missing from the cache only logs.
        /// </summary>
        private void UpdateCurrentChannelView(object eventData, object userData)
        {
            Logger.Debug("");
            try
            {
                var data = ChannelCache.GetChannelItemData(TVSUtil.GetCurrentServiceId());
                if (data != null)
                {
                    Logger.Debug($"update with {data}");
                    pigInfoViewModel.UpdatePIGWindow(data);
                    programInfoViewModel.UpdateProgramInfo(data);
                }
            }
            catch (ChannelCache.NoChannelFound e)
            {
                Logger.Fatal(e.Message);
            }
        }

        /// <summary>
        /// Rebuilds after a locale change in the same order as a rotation: layout text, then
        /// buttons, then view bindings, then data, and finally the PIG.
        /// </summary>
        internal void OnLocaleChanged()
        {
            Logger.Debug("");

            LayoutManager.OnLocaleChanged();
            CreateViews();
            SetViews();
            LoadData();
            pigInfoViewModel.ShowPIG();

            Logger.Debug("");
        }

        /// <summary>
        /// Re-enables number input and clears the option-list gate used by KeyEvent.
        /// </summary>
        private void OptionListHiddenEvent(object eventData, object userData)
        {
            Logger.Debug("");
            if (numberInput != null)
            {
                numberInput.IsEnabled = true;
            }
            optionListVisible = false;
        }

        private void OptionListVisibleEvent(object eventData, object userData)
        {
            //whenever an option list shows up, we need to restart numberInput, because channel moving is not possible while the list is shown
            //after removing the list, numberInputLayout has invalid state - it's invisible, but we can see its resulting graphics
            Logger.Debug("");
            optionListVisible = true;
            if (numberInput != null)
            {
                numberInput.Stop();
                numberInput.IsEnabled = false;
            }
        }

        /// <summary>
        /// Clears the PIG window and program info by passing null, since no channel is left to
        /// show.
        /// </summary>
        private void AllChannelsDeleted(object eventData, object userData)
        {
            Logger.Debug("No channels. Update model");
            pigInfoViewModel.UpdatePIGWindow(null);
            programInfoViewModel.UpdateProgramInfo(null);
        }

        private void HideNoChannels(object eventData, object userData)
        {
            Logger.Debug("");
            LayoutManager.NoChannelsVisibility(false);
        }

        private void ShowNoChannels(object eventData, object userData)
        {
            Logger.Debug("");
            LayoutManager.NoChannelsVisibility(true);
        }

        /// <summary>
        /// The program-info timer is stopped outright, while the tune timer gets ForceElapsed
        /// before Stop. During a rotation neither timer is touched here, because
        /// AppOrientationChanged stops both itself.
        /// </summary>
        private void ChannelListLostFocusEvent(object eventData, object userData)
        {
            Logger.Debug($"rotationChange={rotationChange}");
            if (!rotationChange)
            {
                programInfoTimer.Stop();
                tuneTimer.ForceElapsed();
                tuneTimer.Stop();
            }
        }

        /// <summary>
        /// Event data that is not a bool is ignored.
        /// </summary>
        private void HighContrastChanged(object eventData, object userData)
        {
            Logger.Debug($"eventData={eventData}");

            if (eventData is bool isEnabled)
            {
                LayoutManager.HighContrastChanged(isEnabled);
            }
        }

        /// <summary>
        /// With an empty channel list, focus moves to the category list through an event; otherwise
        /// it goes to the channel list.
        /// </summary>
        private void SetFocusFromButton(object eventData, object userData)
        {
            if (channelListViewModel.ItemCount() == 0)
            {
                // change view to empty focus on category-list
                EventManager.Instance.SendEvent(Event.SetFocusOnCategory, null);
            }
            else
            {
                channelListViewModel.SetFocusOnChannelList();
            }
        }

        /// <summary>
        /// Select All takes priority when it was the last focused element in the channel list;
        /// otherwise focus goes to the buttons.
        /// </summary>
        private void SetFocusOnButtons(object eventData, object userData)
        {
            if (channelListViewModel.IsLastFocusedSelectAll())
            {
                channelListViewModel.SetFocusOnSelectAll();
            }
            else
            {
                buttonManager.SetFocusOnButtons();
            }
        }

        /// <summary>
        /// Refreshes only the PIG window for the current service; program info is left unchanged.
        /// </summary>
        private void ATSC3InsecureFlagChanged(object eventData, object userData)
        {
            Logger.Debug("");
            try
            {
                var data = ChannelCache.GetChannelItemData(TVSUtil.GetCurrentServiceId());
                if (data != null)
                {
                    pigInfoViewModel?.UpdatePIGWindow(data);
                }
            }
            catch (ChannelCache.NoChannelFound e)
            {
                Logger.Fatal(e.Message);
            }
        }
    }
}
