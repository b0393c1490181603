using System.Diagnostics;
using Tizen.NUI;
using Tizen.TV.App.ChannelList.Common;

namespace Tizen.TV.App.ChannelList.ChannelList
{
    /// <summary>
    /// The channel list's screen logic under Program: the screen of LayoutManager with its category, favourite and
    /// channel lists bound to their view models, the no-channel view, number entry, tuning the selected or entered
    /// channel and the favourites launch of the voice assistant.
    /// </summary>
    public class ChannelListApp
    {
        public static LayoutManager LayoutManager { get; private set; }

        /// <summary>
        /// Set by the launch request or the assistant: the next resume opens the first favourites list.
        /// </summary>
        public static bool LaunchFavorites { get; set; } = false;

        /// <summary>
        /// The assistant's request the next resume answers, or null.
        /// </summary>
        public static int? ActionHandlerKey { get; set; } = null;

        public static bool IsPaused { get; private set; } = false;

        /// <summary>
        /// The category whose channels the list shows.
        /// </summary>
        public static Category PreviewCategory
        {
            get { return instance?.channelViewModel?.PreviewCategory ?? CategoryCache.CurrentCategory; }
        }

        private static ChannelListApp instance = null;

        public string CallerApplicationId { get; set; }

        /// <summary>
        /// The time since the launch (restarted by each launch request).
        /// </summary>
        public Stopwatch LaunchWatch { get; } = Stopwatch.StartNew();

        private ChannelViewModel channelViewModel = null;
        private CategoryViewModel categoryViewModel = new CategoryViewModel();
        private NumberInput numberInput = null;
        private NoChannelView noChannelView = null;

        public ChannelListApp()
        {
            Logger.Debug("");
            instance = this;
            TTSManager.Instance.Init(TTSLogic.Instance);
        }

        public void SetChannelViewModel(ChannelViewModel viewModel)
        {
            channelViewModel = viewModel;
            channelViewModel.StartLoadingChannels();
        }

        /// <summary>
        /// Builds the screen for the window's orientation and binds its lists, the number panel and the keys.
        /// </summary>
        public void CreateView()
        {
            LayoutManager = new LayoutManager();
            IChannelListLayout layout = LayoutManager.MainLayout;

            categoryViewModel.listOptionHandler = layout.GetListOption;
            categoryViewModel.SetListView(layout.CategoryList, layout.FavoriteList);
            channelViewModel.SetListView(layout.ChannelList);
            channelViewModel.SetCallbacks(LayoutManager.SetFloatingChannelNumber, LayoutManager.SetSelectedIconOnOff, LayoutManager.SetMainIconShadow);
            layout.SetAntennaLayout(TVSUtil.IsAntennaSupported()
                ? (TVSUtil.IsSortSupported() ? AntennaLayoutVariant.AntennaAndSort : AntennaLayoutVariant.AntennaOnly)
                : AntennaLayoutVariant.None);

            numberInput = new NumberInput(new NumberInputLayout(Window.Instance.GetDefaultLayer()));
            noChannelView = new NoChannelView();

            EventManager.Instance.RegisterEvent(Event.PreviewCategoryChanged, PreviewCategoryChanged);
            EventManager.Instance.RegisterEvent(Event.CategoryChanged, CategoryChanged);
            EventManager.Instance.RegisterEvent(Event.ChannelActivated, ChannelActivated);
            EventManager.Instance.RegisterEvent(Event.NumberEntered, NumberEntered);
            EventManager.Instance.RegisterEvent(Event.ShowNoChannels, ShowNoChannels);
            EventManager.Instance.RegisterEvent(Event.HideNoChannels, HideNoChannels);
            EventManager.Instance.RegisterEvent(Event.SetFocusOnCategory, SetFocusOnCategory);
            EventManager.Instance.RegisterEvent(Event.AppEventBixbyFavorite, BixbyFavorite);
            Window.Instance.KeyEvent += OnKeyEvent;
        }

        public void LoadData()
        {
            categoryViewModel.LoadCategories();
            LoadChannels(true);
        }

        /// <summary>
        /// Loads the current category's channels into the list; with none, the no-channel view takes its place.
        /// </summary>
        public void LoadChannels(bool notifyCollectionChanged)
        {
            int count = channelViewModel.LoadChannels(notifyCollectionChanged);
            Logger.Debug($"channels={count}");
            if (count == 0)
            {
                ShowNoChannels(null, null);
            }
            else
            {
                HideNoChannels(null, null);
            }
        }

        public void OnResume()
        {
            IsPaused = false;
            LayoutManager.MainLayout.SetVisibility(true);
        }

        /// <summary>
        /// Opens the first favourites list when asked to and answers the assistant's request.
        /// </summary>
        public void AfterOnResume()
        {
            if (LaunchFavorites)
            {
                LaunchFavorites = false;
                OpenFavorites(ActionHandlerKey);
                ActionHandlerKey = null;
            }
        }

        public void FocusGained()
        {
            if (LayoutManager.MainLayout.IsNoChannelLayout())
            {
                return;
            }
            channelViewModel.SetFocusToCurrentChannel();
        }

        public void OnPause()
        {
            IsPaused = true;
            numberInput?.Stop();
        }

        public void OnMinimize()
        {
            numberInput?.Stop();
            LayoutManager.MainLayout.SetVisibility(false);
        }

        public void OnLocaleChanged()
        {
            LayoutManager.MainLayout.CategoryHeader.Text = ChannelListTextResources.TextResources.Resources.SID_CATEGORY;
            if (LayoutManager.MainLayout.IsNoChannelLayout())
            {
                noChannelView.Show();
            }
        }

        public void Dispose()
        {
            Window.Instance.KeyEvent -= OnKeyEvent;
            EventManager.Instance.UnregisterEvent(Event.PreviewCategoryChanged, PreviewCategoryChanged);
            EventManager.Instance.UnregisterEvent(Event.CategoryChanged, CategoryChanged);
            EventManager.Instance.UnregisterEvent(Event.ChannelActivated, ChannelActivated);
            EventManager.Instance.UnregisterEvent(Event.NumberEntered, NumberEntered);
            EventManager.Instance.UnregisterEvent(Event.ShowNoChannels, ShowNoChannels);
            EventManager.Instance.UnregisterEvent(Event.HideNoChannels, HideNoChannels);
            EventManager.Instance.UnregisterEvent(Event.SetFocusOnCategory, SetFocusOnCategory);
            EventManager.Instance.UnregisterEvent(Event.AppEventBixbyFavorite, BixbyFavorite);
            noChannelView?.Dispose();
            numberInput?.Dispose();
            categoryViewModel.Dispose();
            LayoutManager?.Dispose();
            instance = null;
        }

        /// <summary>
        /// Digits (and the key of a minor number) go to number entry, as do OK and Back while a number is being entered;
        /// Back otherwise hides the list.
        /// </summary>
        private void OnKeyEvent(object sender, Window.KeyEventArgs e)
        {
            if (e.Key.State != Key.StateType.Down)
            {
                return;
            }
            string key = e.Key.KeyPressedName;
            bool digit = key.Length == 1 && char.IsDigit(key[0]);
            if (digit || key == "minus" || (numberInput.IsActive() && (key == "Return" || key == "XF86Back")))
            {
                numberInput.ProcessKey(key);
            }
            else if (key == "XF86Back")
            {
                EventManager.Instance.SendEvent(Event.AppMinimalize, null);
            }
        }

        private void PreviewCategoryChanged(object eventData, object userData)
        {
            if (eventData is CategoryEventArgs args)
            {
                channelViewModel.SetPreviewCategory(args.category);
            }
        }

        private void CategoryChanged(object eventData, object userData)
        {
            if (eventData is CategoryEventArgs args)
            {
                CategoryCache.CurrentCategory = args.category;
                channelViewModel.SetCategory(args.category);
            }
        }

        /// <summary>
        /// OK on a tile tunes it; while a number is being typed it ends the number entry instead (the list has the key
        /// before the window).
        /// </summary>
        private void ChannelActivated(object eventData, object userData)
        {
            if (numberInput.IsActive())
            {
                numberInput.ProcessKey("Return");
            }
            else if (eventData is ulong serviceId)
            {
                Logger.Debug($"tune serviceId={serviceId}");
                TVSUtil.TuneChannel(serviceId);
            }
        }

        /// <summary>
        /// Tunes the channel of the entered number ("major" or "major-minor").
        /// </summary>
        private void NumberEntered(object eventData, object userData)
        {
            string number = eventData as string;
            if (string.IsNullOrEmpty(number))
            {
                return;
            }
            string[] parts = number.Split(TVSUtil.CheckSupportMinor() ? TVSUtil.GetMinorSeparator() : '-');
            if (!ushort.TryParse(parts[0], out ushort major))
            {
                return;
            }
            ushort minor = 0;
            if (parts.Length > 1 && !ushort.TryParse(parts[1], out minor))
            {
                return;
            }
            ulong serviceId = TVSUtil.GetChannelByMajorMinor(major, minor);
            Logger.Debug($"number={number} serviceId={serviceId}");
            if (serviceId != ulong.MaxValue)
            {
                TVSUtil.TuneChannel(serviceId);
            }
        }

        private void ShowNoChannels(object eventData, object userData)
        {
            if (!LayoutManager.MainLayout.IsNoChannelLayout())
            {
                LayoutManager.MainLayout.SetNoChannelsView();
            }
            noChannelView.Show();
        }

        private void HideNoChannels(object eventData, object userData)
        {
            LayoutManager.MainLayout.SetChannelsView();
            LayoutManager.SetCategoryVisibility(true);
            LayoutManager.SetFavoriteVisibility(true);
        }

        private void SetFocusOnCategory(object eventData, object userData)
        {
            categoryViewModel.SetFocusOnCategory();
        }

        private void BixbyFavorite(object eventData, object userData)
        {
            OpenFavorites(eventData as int?);
        }

        /// <summary>
        /// Shows the first favourites list; the assistant's request (if any) is answered with success, or with "no
        /// favourites list" when there is none.
        /// </summary>
        private void OpenFavorites(int? actionHandlerKey)
        {
            bool hasFavorites = categoryViewModel.HasFavorites();
            Logger.Debug($"hasFavorites={hasFavorites}");
            if (hasFavorites)
            {
                CategoryCache.CurrentCategory = categoryViewModel.GetFirstFavoriteCategory();
                categoryViewModel.LoadCategories();
                channelViewModel.SetCategory(CategoryCache.CurrentCategory);
            }
            if (actionHandlerKey.HasValue)
            {
                EventManager.Instance.SendEvent(Event.BixbySendResponse, new BixbyResponse(actionHandlerKey.Value,
                    hasFavorites ? BixbyResponseStatus.Success : BixbyResponseStatus.NotExistsFavChList, ""));
            }
        }
    }
}
