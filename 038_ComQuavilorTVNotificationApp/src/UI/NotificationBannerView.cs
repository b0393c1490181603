/*
 * Shows one notification as a collapsed banner on the TV screen, built from a background image and
 * a BannerGUI stacked in a frame layout, with an optional "view all" button area appended after it
 * in a vertical root layout. Callers drive its lifecycle: Appear or ReAppear shows it, Disappear
 * hides it or resizes it toward a following notification, the BannerMove methods shift it
 * vertically, and RequestHide waits briefly before signalling HideReady. Animation and timer
 * callbacks, button presses and the view-all button report back through PopupEvent and
 * ViewAllButtonClick. When the platform has no animation support, a show timer stands in for the
 * appear animation's progress callback.
 */
using System;
using Tizen.NUI;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Com.Quavilor.TV.NotificationApp.Models;
using Com.Quavilor.TV.NotificationApp.Voice;
using NotificationAppTextResources;

namespace Com.Quavilor.TV.NotificationApp.UI
{
    /// <summary>
    /// The View Containing the Collapsed Style Notification
    /// </summary>
    internal class NotificationBannerView : Tizen.TV.FLUX.Component.Component
    {
        #region Private members
        /// <summary>
        /// Root linear layout that holds contentLayout and, once created, the view-all area. Its
        /// measured size becomes this component's UnitSize in UpdateLayout.
        /// </summary>
        private readonly Layout bannerViewLayout;
        /// <summary>
        /// Frame layout that stacks bgImage under the BannerGUI. ReCreateGUI and RecreatePair add
        /// their new GUI here.
        /// </summary>
        private readonly Layout contentLayout;
        private readonly ImageBox bgImage;
        /// <summary>
        /// Replaced by ReCreateGUI and RecreatePair. Each new instance needs its btnContent events
        /// hooked again.
        /// </summary>
        private BannerGUI notificationBannerGUI;
        /// <summary>
        /// The area holds the button layout, which holds the button. All three are created together
        /// and removed together in RemoveViewAll.
        /// </summary>
        private Layout viewAllAreaLayout, viewAllButtonLyt;
        private ButtonBasicText viewAllButton;
        /// <summary>
        /// Used only when animation is unsupported. It is created lazily in Appear or ReAppear and
        /// disposed once the banner counts as shown.
        /// </summary>
        private Timer showTimer;
        private NotificationInfo notification;
        /// <summary>
        /// Each animation is built lazily on first use and then reused. Their handlers are detached
        /// in Dispose.
        /// </summary>
        private FluxAnimation appearAni, disappearAni, positionUpAni, positionDnAni, positionAdjAni;
        private Timer videoHideTimer;
        internal bool isFirstEntered = true; // check if the notification was shown at first time (if activated by user, not entry in mix center)
        /// <summary>
        /// The last count given to CreateOrUpdateViewAllButton, reused to build the button label
        /// and its voice guide text.
        /// </summary>
        int viewAllButtonCount = 0;
        private readonly uint waitTimeforVideoSync = 100; // wait 100ms. during moment of starting video, few tick repeatedly raised (1~3 count generally)
        private bool isImageOnly = false; // refered as viewall button
        #endregion
        /// <summary>
        /// Reports show, hide, move-finished and button-press stages. A button press carries the
        /// pressed button index.
        /// </summary>
        public event EventHandler<PopupEventArgs> PopupEvent;
        public event Action ViewAllButtonClick;
        /// <summary>
        /// Raised by the one-shot timer that RequestHide starts.
        /// </summary>
        public event Action HideReady;

        internal bool HasViewAllButton
        {
            get
            {
                // The button can exist but be hidden, so both checks are needed.
                return viewAllButton != null && viewAllButton.Visibility;
            }
        }

        internal bool HasNoItem
        {
            get
            {
                // Returns false when btnContents or its focusable items are null. It is true only
                // for an empty, non-null item list.
                return btnContents != null && btnContents.FocusableItems != null && btnContents.FocusableItems.Length == 0;
            }
        }
        public BannerGUI bannerGUI
        {
            get
            {
                return notificationBannerGUI;
            }
        }

        /// <summary>
        /// GUIContents whihc showing actual Title and Description in this Mixed style.
        /// </summary>
        public BannerContent contents
        {
            get
            {
                return notificationBannerGUI.content;
            }
        }

        /// <summary>
        /// Only available for MIXED Style. included in the mixed view to group buttons
        /// </summary>
        public ButtonContent btnContents
        {
            get
            {
                return notificationBannerGUI.btnContent;
            }
        }


        public NotificationInfo Notification
        {
            get
            {
                return notification;
            }
            set
            {
                // A null value is ignored, so the previous notification and GUI stay in place.
                if (value == null)
                {
                    NotiLogger.Info("notification is null");
                    return;
                }

                notification = value;

                // The icon is reassigned only when its URL differs. A pair notification whose pair
                // info is still loading keeps its current icon until loading ends.
                if (notificationBannerGUI.icon != null && notificationBannerGUI.icon.ResourceUrl != notification.IconPath && 
                    (!notification.IsPair || (notification.IsPair && !notification.GetPairInfo.IsLoading)))
                {
                    notificationBannerGUI.icon.ResourceUrl = notification.IconPath;
                }
                bool titleChanged = false;
                // Each Update call reports through its out flag whether the change affects size.
                // The layout pass below runs only when the title or the buttonless state changed.
                notificationBannerGUI.content.Update(notification, out titleChanged);
                bool buttonlessFlagChanged = false;
                notificationBannerGUI.btnContent.Update(notification, out buttonlessFlagChanged);

                if (titleChanged || buttonlessFlagChanged)
                {
                    UpdateLayout();
                }
            }
        }

        public bool IsDisappearAniPlaying
        {
            get
            {
                return disappearAni != null && disappearAni.State == Animation.States.Playing;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public NotificationBannerView(NotificationInfo notification)
        {
            this.notification = notification;
            // Kept in step with the notification type here and again in ReCreateGUI.
            isImageOnly = (notification.BannerType == BannerViewType.ImageOnly);
            bannerViewLayout = new Layout(LayoutTypes.Linear);
            bannerViewLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            bannerViewLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            bannerViewLayout.LayoutParam.ItemGap = 0;
            // The root fills its parent. The view-all area added later by
            // CreateOrUpdateViewAllButton sits next to contentLayout in this linear layout.
            Add(bannerViewLayout);

            // content layout ( Icon, BG, BannerGUI )
            contentLayout = new Layout(LayoutTypes.Frame);
            contentLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            contentLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            contentLayout.LayoutParam.Padding.Bottom = 0;
            contentLayout.LayoutParam.ItemGap = 0;
            bannerViewLayout.Add(contentLayout);

            // Loaded synchronously so the background exists before the first layout pass measures
            // it.
            bgImage = new ImageBox
            {
                SynchronousLoading = true,
                ResourceUrl = Resource.SlimBannerBG,
            };
            // Added before the BannerGUI, so in the frame layout the GUI is drawn on top of the
            // background.
            contentLayout.Add(bgImage);
            NotiLogger.Info("banner BG : " + bgImage.ResourceUrl);
            notificationBannerGUI = new BannerGUI(notification);
            // These handlers turn button presses into PopupEvent and focus changes into voice
            // guidance. Dispose detaches them before it releases btnContent.
            notificationBannerGUI.btnContent.ButtonClick += OnBannerButtonClicked;
            notificationBannerGUI.btnContent.ComponentFocused += OnBannerComponentFocused;
            contentLayout.Add(notificationBannerGUI);

            // As in ReCreateGUI: buttonless notifications still get a default button, so that
            // focus has somewhere to land.
            if (notification.IsButtonless)
            {
                notificationBannerGUI.btnContent.CreateDefaultButton();
            }

            // Rotation changes are forwarded to the GUI. Dispose removes this subscription.
            RotateManager.Current.ScreenRotate += OnWindowRotated;
            InputEnabler["Touch"] = true;
            InputEnabler["Tap"] = true;
        }

        /// <summary>
        /// Only FocusGained is detached here. The button, its layout and its area are disposed and
        /// nulled, so the next create rebuilds all three.
        /// </summary>
        private void RemoveViewAll()
        {
            if (viewAllButton != null)
            {
                viewAllButton.FocusGained -= OnViewAllButtonFocusGained;
                viewAllButton.UnparentAndDispose();
                viewAllButtonLyt?.UnparentAndDispose();
                viewAllAreaLayout?.UnparentAndDispose();
                viewAllButtonLyt = null;
                viewAllAreaLayout = null;
                viewAllButton = null;
            }
        }

        /// <summary>
        /// Shows, relabels or removes the view-all button for the given count. For example, with
        /// count 3 and at least one banner button, the first call builds the button labelled with 3
        /// and a later call with 5 only changes its label. A count of 1, or a banner with no
        /// buttons, removes the button.
        /// </summary>
        public void CreateOrUpdateViewAllButton(int count)
        {
            NotiLogger.Info("count : " + count.ToString() + " notification.IsButtonless : " + notification.IsButtonless.ToString());
            viewAllButtonCount = count;

            if(!(viewAllButtonCount >= 2) || btnContents == null || btnContents.Buttons.Length == 0) //#5 condition to show view all button >= 2 and button is not empty
            {
                if(viewAllButton != null)
                {
                    // When the focused view-all button is about to be disposed, focus moves first
                    // to the last banner button so it does not disappear with it.
                    if(viewAllButton.HasFocus())
                    {
                        if(notificationBannerGUI.btnContent != null && notificationBannerGUI.btnContent.Buttons != null && notificationBannerGUI.btnContent.Buttons.Length > 0)
                        {
                            FocusManager.Instance.SetCurrentFocusView(notificationBannerGUI.btnContent.Buttons[notificationBannerGUI.btnContent.Buttons.Length-1]);
                        }
                    }
                    RemoveViewAll();
                }

                return;
            }
            // An existing button only needs its label reformatted with the new count. Its layouts
            // are already in place.
            if (viewAllButton != null)  // update
            {
                NotiLogger.Info("update count");
                viewAllButton.Text = string.Format(Resources.TV_SID_NOTIFICATION_MIX_VIEW_ALL, viewAllButtonCount);
                return;
            }

            // create
            if (viewAllAreaLayout == null)
            {
                NotiLogger.Info("new viewAllAreaLayout");
                // The area is 16 units tall with 1 unit of padding above and below, and wraps its
                // width to the button.
                viewAllAreaLayout = new Layout(LayoutTypes.Linear)
                {
                    Name = "ViewAllButtonArea",
                    UnitSizeHeight = 16
                };
                viewAllAreaLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Wrap;
                viewAllAreaLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
                viewAllAreaLayout.LayoutParam.ItemGap = 0;
                viewAllAreaLayout.LayoutParam.Align = Aligns.Center;
                viewAllAreaLayout.LayoutParam.Padding.Top = 1;
                viewAllAreaLayout.LayoutParam.Padding.Bottom = 1;
                bannerViewLayout.Add(viewAllAreaLayout);
            }

            if (viewAllButtonLyt == null)
            {
                NotiLogger.Info("new viewAllButtonLyt");
                viewAllButtonLyt = new Layout(LayoutTypes.Linear)
                {
                    UnitSizeHeight = 9
                };
                viewAllButtonLyt.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
                viewAllButtonLyt.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
                viewAllButtonLyt.LayoutParam.Align = Aligns.Center;
            }

            if (viewAllButton == null)
            {
                NotiLogger.Info("new viewAllButton");
                // A 44 by 7 unit button whose label font is set to size T24 when the label element
                // is a TextBox.
                viewAllButton = new ButtonBasicText("C_ButtonBasicText_01", null)
                {
                    UnitSize = new UnitSize(44, 7)
                };
                if ((viewAllButton.GetElement("Label") as TextBox) is TextBox ViewAllTextBox)
                    ViewAllTextBox.PointSize = Tizen.TV.FLUX.Component.Constant.T24;
                // Key presses and Execute both raise ViewAllButtonClick. FocusGained reads the
                // label aloud when text-to-speech is on.
                viewAllButton.KeyEvent += OnViewAllButtonClicked;
                viewAllButton.Execute += OnViewAllButtonExecute;
                viewAllButton.FocusGained += OnViewAllButtonFocusGained;

                viewAllButton.Text = string.Format(Resources.TV_SID_NOTIFICATION_MIX_VIEW_ALL, viewAllButtonCount);
                viewAllButtonLyt.Add(viewAllButton);
            }

            // The button layout goes into the area on every create, because RemoveViewAll discards
            // both together.
            viewAllAreaLayout.Add(viewAllButtonLyt);

            // Relayout so the component's size includes the new area.
            UpdateLayout();
        }

        /// <summary>
        /// Update the Motion layout
        /// </summary>
        public override void UpdateLayout()
        {
            // Layouts are updated from innermost to outermost, so each parent measures after its
            // children have their new sizes. The component then takes the root layout's size.
            notificationBannerGUI.UpdateLayout();
            contentLayout.UpdateLayout();
            bannerViewLayout.UpdateLayout();
            NotiLogger.Info(string.Format("{0} , {1}", contentLayout.UnitSizeWidth, contentLayout.UnitSizeHeight));
            UnitSize = new UnitSize(bannerViewLayout.UnitSize.Width, bannerViewLayout.UnitSize.Height);

            contents?.UpdateLayout();
        }

        /// <summary>
        /// Dispose
        /// </summary>
        ///
        protected override void Dispose(DisposeTypes type)
        {
            // The view-all handlers are detached before disposal, because the handlers refer back
            // to this view.
            if (viewAllButton != null)
            {
                viewAllButton.KeyEvent -= OnViewAllButtonClicked;
                viewAllButton.Execute -= OnViewAllButtonExecute;
                viewAllButton.FocusGained -= OnViewAllButtonFocusGained;
                viewAllButton.UnparentAndDispose();
                viewAllButton = null;
            }

            Notification = null;

            // btnContent, richContent and content are released and nulled one by one before the
            // GUI itself is unparented and disposed.
            notificationBannerGUI.btnContent.ButtonClick -= OnBannerButtonClicked;
            notificationBannerGUI.btnContent.ComponentFocused -= OnBannerComponentFocused;
            notificationBannerGUI.btnContent.Dispose();
            notificationBannerGUI.btnContent = null;
            notificationBannerGUI.richContent?.Dispose();
            notificationBannerGUI.richContent = null;
            notificationBannerGUI.content?.Dispose();
            notificationBannerGUI.content = null;
            notificationBannerGUI.UnparentAndDispose();
            notificationBannerGUI=null;
            // When a show timer is still pending, it is unhooked and disposed. Otherwise each
            // animation is detached from its handler and released.
            if (showTimer != null)
            {
                showTimer.Tick -= OnShowTimer;
                showTimer.Dispose();
                showTimer = null;
            }
            else
            {
                if (positionAdjAni != null)
                {
                    positionAdjAni.Dispose();
                    positionAdjAni = null;
                }

                if (positionUpAni != null)
                {
                    positionUpAni.Finished -=OnBannerMoveUpFinished;
                    positionUpAni.Dispose();
                    positionUpAni = null;
                }

                if (positionDnAni != null)
                {
                    positionDnAni.Finished -= OnBannerMoveDownFinished;
                    positionDnAni.Dispose();
                    positionDnAni = null;
                }

                if (appearAni != null)
                {
                    appearAni.ProgressReached -= OnBannerViewAppeared;
                    appearAni.Dispose();
                    appearAni = null;
                }

                if (disappearAni != null)
                {
                    disappearAni.Finished -= OnDisappearAniFinished;
                    disappearAni.Dispose();
                    disappearAni = null;
                }
            }

            // The video hide timer may still be running, so it is stopped before disposal so that
            // HideReady cannot fire afterward.
            if (videoHideTimer != null)
            {
                videoHideTimer.Tick -= OnVideoHideTimerTick;
                videoHideTimer.Stop();
                videoHideTimer.Dispose();
                videoHideTimer = null;
            }

            RotateManager.Current.ScreenRotate -= OnWindowRotated;

            base.Dispose(type);
        }

        /// <summary>
        /// Appear banner with animation
        /// </summary>
        public void Appear()
        {
            // Without animation support, a timer stands in for the animation's progress callback.
            // It waits 10 ms for a new notification and 400 ms otherwise, then OnShowTimer raises
            // PopupShow.
            if (!SystemConfig.IsAnimationSupported)
            {
                if (showTimer == null)
                {
                    showTimer = new Timer((uint)(AppStatus.IsNewNotification ? 10 : 400));
                    showTimer.Tick += OnShowTimer;
                }
                showTimer.Start();
            }
            else
            {
                // Starting from half opacity and 90% scale, the animation grows the banner to full
                // size with an elastic curve over 500 ms and fades it in over 200 ms.
                Opacity = 0.5f;
                Scale = new Size(0.9f, 0.9f, 0.9f);
                // A hide still in progress is cancelled, so the two animations do not fight over
                // Opacity and Scale.
                if (disappearAni != null && disappearAni.State == Animation.States.Playing)
                {
                    disappearAni.Clear();
                    disappearAni.Stop();
                }
                if (appearAni == null)
                {
                    appearAni = new FluxAnimation();
                    appearAni.DefaultAlphaFunction = Style.GetAlphaFunction(AnimationStyle.Basic);
                    appearAni.AnimateTo(this, nameof(Scale), new Size(1f, 1f, 1f), 0, 500, Style.GetAlphaFunction(AnimationStyle.Elastic));
                    appearAni.AnimateTo(this, nameof(Opacity), 1f, 0, 200, null);
                    // PopupShow fires once the animation reaches 10% of its progress for a new
                    // notification, or 40% otherwise. It does not wait for the animation to
                    // finish.
                    appearAni.ProgressNotification = (AppStatus.IsNewNotification ? 0.1f : 0.4f);
                    appearAni.ProgressReached += OnBannerViewAppeared;
                }
                NotiLogger.Info("appear ani play");
                appearAni.Play();
            }
        }
        /// <summary>
        /// Re-create the GUI with the given info, removing the existing GUI.
        /// </summary>
        public void ReCreateGUI(NotificationInfo info)
        {
            // Replaces the banner content for a different notification. The old GUI is disposed,
            // and its button handlers go with it.
            notification = info;
            isImageOnly = (notification.BannerType == BannerViewType.ImageOnly);
            notificationBannerGUI?.UnparentAndDispose();
            notificationBannerGUI = new BannerGUI(info);
            notificationBannerGUI.btnContent.ButtonClick += OnBannerButtonClicked;
            notificationBannerGUI.btnContent.ComponentFocused += OnBannerComponentFocused;

            contentLayout.Add(notificationBannerGUI);
            // contentLayout is laid out before the default button is added and before the full
            // UpdateLayout pass below.
            contentLayout.UpdateLayout();

            if (notification.IsButtonless)
            {
                notificationBannerGUI.btnContent.CreateDefaultButton();
            }

            // The view-all button is removed, so it must be rebuilt through
            // CreateOrUpdateViewAllButton if it is still wanted.
            RemoveViewAll();

            UpdateLayout();
            NotiLogger.Info(string.Format("DEBUG!! reCreate -> {0}", contentLayout.UnitSizeHeight));
        }

        /// <summary>
        /// Rebuilds the GUI from the current notification, which Disappear's pair path may already
        /// have switched to the new one. The view-all area and isImageOnly stay as they were.
        /// </summary>
        public void RecreatePair()
        {
            NotiLogger.Info("RecreatePair");
            notificationBannerGUI?.UnparentAndDispose();
            notificationBannerGUI = null;
            // Button events are wired up again here, as in ReCreateGUI.
            notificationBannerGUI = new BannerGUI(notification);
            notificationBannerGUI.btnContent.ButtonClick += OnBannerButtonClicked;
            notificationBannerGUI.btnContent.ComponentFocused += OnBannerComponentFocused;
            NotiLogger.Info(string.Format("{0} {1}", notificationBannerGUI.UnitSizeWidth, notificationBannerGUI.UnitSizeHeight));
            contentLayout.Add(notificationBannerGUI);
            UpdateLayout();
        }

        /// <summary>
        /// Banner 에 대한 reappear 이벤트가 발생했을 때.
        /// </summary>
        public void ReAppear()
        {
            // Shows the banner again after Disappear has shrunk or faded its content. The
            // no-animation path is the same as in Appear.
            NotiLogger.Info("ReAppear");
            if (!SystemConfig.IsAnimationSupported)
            {
                if (showTimer == null)
                {
                    showTimer = new Timer((uint)(AppStatus.IsNewNotification ? 10 : 400));
                    showTimer.Tick += OnShowTimer;
                }
                showTimer.Start();
            }
            else
            {
                if (disappearAni != null && disappearAni.State == Animation.States.Playing)
                {
                    NotiLogger.Info("stop disappear anim!");
                    disappearAni.Clear();
                    disappearAni.Stop();
                }

                // When the appear animation is created here, it has only the progress callback.
                // The animated properties are added on each call below.
                if (appearAni == null)
                {
                    appearAni = new FluxAnimation();
                    appearAni.DefaultAlphaFunction = Style.GetAlphaFunction(AnimationStyle.Basic);
                    appearAni.ProgressNotification = (AppStatus.IsNewNotification ? 0.1f : 0.4f);
                    appearAni.ProgressReached += OnBannerViewAppeared;
                }

                // contentLayout returns to full scale and opacity, and bgImage grows to the GUI's
                // current size over 300 ms. This lets the background match a GUI rebuilt by
                // ReCreateGUI or RecreatePair.
                appearAni.AnimateTo(contentLayout, nameof(Scale), new Size(1f, 1f, 1f), 0, 300, Style.GetAlphaFunction(AnimationStyle.Elastic));
                appearAni.AnimateTo(contentLayout, nameof(Opacity), 1f, 0, 300, null);
                appearAni.AnimateTo(bgImage, nameof(UnitSize), new UnitSize(notificationBannerGUI.UnitSizeWidth, notificationBannerGUI.UnitSizeHeight), 0, 300, Style.GetAlphaFunction(AnimationStyle.Elastic));
                NotiLogger.Info(string.Format("DEBUG!! contentLayout anim -> {0} , bg -> {1}", contentLayout.UnitSizeHeight, notificationBannerGUI.UnitSizeHeight));
                appearAni.Play();
            }
        }

        /// <summary>
        /// Runs from the appear animation's progress callback, from OnShowTimer, and from Disappear
        /// when the progress point was never reached.
        /// </summary>
        void OnBannerViewAppeared(object sender, EventArgs e)
        {
            PopupEvent?.Invoke(this, new PopupEventArgs(PopupEventArgs.EventType.PopupShow, null));
        }

        void OnBannerMoveUpFinished(object sender, EventArgs e)
        {
            PopupEvent?.Invoke(this, new PopupEventArgs(PopupEventArgs.EventType.BannerMoveUpFinished, null));
        }

        void OnBannerMoveDownFinished(object sender, EventArgs e)
        {
            PopupEvent?.Invoke(this, new PopupEventArgs(PopupEventArgs.EventType.BannerMoveDownFinished, null));
        }

        /// <summary>
        /// A video notification first asks its video view to hide. For every notification,
        /// HideReady is then delayed by waitTimeforVideoSync.
        /// </summary>
        public void RequestHide()
        {
            if(Notification?.IsVideoNotification == true)
            {
                notificationBannerGUI.RequestHideVideoView();
            }

            if (videoHideTimer == null)
            {
                // The timer is created once and restarted on each request.
                videoHideTimer = new Timer(waitTimeforVideoSync);
                videoHideTimer.Tick += OnVideoHideTimerTick;
            }

            NotiLogger.Info("Hide timer start!");
            videoHideTimer.Start();
        }

        bool OnVideoHideTimerTick(object source, Timer.TickEventArgs e)
        {
            NotiLogger.Info("Hide timer Invoke!");
            HideReady?.Invoke();

            // Returning false stops the timer after one tick, so HideReady fires once per
            // RequestHide.
            return false;
        }

        /// <summary>
        /// 새로운 알림이 왔을때 나타나는 경우값 리턴. MOTION 기능 수행을 위한.
        /// </summary>
        public int Disappear(bool IsNewBannerRequestedAfterHidden = false, NotificationInfo newInfo = null)
        {
            // Returns the unit Y position just below the new content when a new banner follows,
            // and 0 otherwise. The caller can feed this to BannerMoveDown or BannerAdjustPosition.
            int retUnitY = 0;
            bool ReportedEarly = false;
            if (appearAni != null && appearAni.State == Animation.States.Playing)
            {
                // If the appear animation is cut off before its progress point, PopupShow is
                // raised here by hand. This way listeners still see show before hide.
                if (appearAni.CurrentProgress < appearAni.ProgressNotification )
                {
                    NotiLogger.Info("animation is still playing. invoke FinishedCallback");
                    PopupEvent?.Invoke(this, new PopupEventArgs(PopupEventArgs.EventType.PopupShow, null));
                }
                NotiLogger.Info("stop appear anim!");
                appearAni.Clear();
                appearAni.Stop();
                appearAni.ProgressReached -= OnBannerViewAppeared;
                appearAni.Dispose();
                appearAni = null;
                // Only the button is dropped here. Its layouts stay in place until RemoveViewAll
                // or Dispose.
                viewAllButton?.UnparentAndDispose();
                viewAllButton = null;
            }

            if (disappearAni == null)
            {
                disappearAni = new FluxAnimation();
                disappearAni.Finished += OnDisappearAniFinished;
            }
            else if (disappearAni.State == Animation.States.Playing)
            {
                NotiLogger.Info("disappear ani playing!");
                ReportedEarly = true;
            }

            // A plain hide removes the icon and fades the whole banner to 0 opacity and 95% scale
            // over 300 ms.
            if (!IsNewBannerRequestedAfterHidden)
            {
                NotiLogger.Info("hide disappear anim!");
                notificationBannerGUI.icon?.UnparentAndDispose();
                notificationBannerGUI.icon = null;
                int dur = 300;
                disappearAni.AnimateTo(this, nameof(Opacity), 0f, 0, dur, Style.GetAlphaFunction(AnimationStyle.Basic));
                disappearAni.AnimateTo(this, nameof(Scale), new Size(0.95f, 0.95f, 0.95f), 0, dur, Style.GetAlphaFunction(AnimationStyle.Out));
            }
            else if (newInfo != null)
            {
                // A throwaway BannerGUI for the new notification is laid out off-screen only to
                // measure the size the new content will need. It is disposed at the end of this
                // branch.
                BannerGUI dummy = new BannerGUI(newInfo);
                Layout dummyContentLayout = new Layout(LayoutTypes.Linear);
                dummyContentLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
                dummyContentLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
                dummyContentLayout.LayoutParam.Padding.Bottom = 0;
                dummyContentLayout.LayoutParam.ItemGap = 0;

                dummyContentLayout.Add(dummy);
                dummyContentLayout.UpdateLayout();

                int unitX = dummyContentLayout.UnitSizeWidth;
                int unitY = dummyContentLayout.UnitSizeHeight;
                int motionUnitPosY = bgImage.UnitPositionY; //#4 motion 

                if (!ReportedEarly) // disappear animing is not triggered yet.
                {
                    // From one pair notification to another, only the icon and description fade,
                    // the rich and additional views are hidden, and the notification switches at
                    // once. Any other change fades and shrinks the whole GUI.
                    if (notification != null && notification.IsPair && (newInfo.IsPair))
                    {
                        NotiLogger.Info("pair motion out!");
                        disappearAni.AnimateTo(notificationBannerGUI.icon, nameof(Opacity), 0f, 0, 300, Style.GetAlphaFunction(AnimationStyle.Basic));
                        disappearAni.AnimateTo(notificationBannerGUI.content.DescriptionText, nameof(Opacity), 0f, 0, 300, Style.GetAlphaFunction(AnimationStyle.Basic));
                        notificationBannerGUI.richContent?.RootLayout?.Hide();
                        notificationBannerGUI.additionView?.rootLayout?.Hide();
                        notification = newInfo;
                    }
                    else
                    {
                        NotiLogger.Info("none-pair motion out!");
                        disappearAni.AnimateTo(notificationBannerGUI, nameof(Opacity), 0f, 0, 300, Style.GetAlphaFunction(AnimationStyle.Basic));
                        disappearAni.AnimateTo(notificationBannerGUI, nameof(Scale), new Size(0.95f, 0.95f, 0.95f), 0, 300, Style.GetAlphaFunction(AnimationStyle.Out));
                    }

                    // The background resizes to the measured size of the new content. The view-all
                    // area moves to sit just below it.
                    disappearAni.AnimateTo(bgImage, nameof(UnitSize), new UnitSize(unitX, unitY), 0, 300, Style.GetAlphaFunction(AnimationStyle.Out));
                    if (viewAllAreaLayout != null)
                    {
                        disappearAni.AnimateTo(viewAllAreaLayout, nameof(UnitPositionY), motionUnitPosY + unitY, 0, 300, Style.GetAlphaFunction(AnimationStyle.Out));
                    }
                }
                else // after finish the disappearing animating, then the bannerGUI will be updated with new info
                {
                    // The running hide animation is left alone, and only the stored notification
                    // switches to the new one.
                    notification = newInfo;
                    NotiLogger.Info("update, new notification.IconPath : " + notification.IconPath);
                }

                NotiLogger.Info(string.Format("DEBUG!! anim to:{0},{1}", unitX, unitY));
                // For example, with bgImage at unit Y 0 and measured new content 20 units tall,
                // this returns 0 + 20 + 6 = 26.
                retUnitY = motionUnitPosY + unitY + 6;
                dummy.Dispose();
                dummyContentLayout.Dispose();
            }

            if (!SystemConfig.IsAnimationSupported)
            {
                // Without animation, a pending show timer is run at once. It raises PopupShow and
                // disposes the timer, unless the app is hidden, in which case it restarts the
                // timer.
                if (showTimer != null)
                {
                    OnShowTimer(this, null);
                }
            }

            if (!ReportedEarly) // disappear animing is not triggered yet.
            {
                PopupEvent?.Invoke(this, new PopupEventArgs(PopupEventArgs.EventType.PopupHiddenStarted, null));
                // PopupHiddenFinished follows when this animation ends, through
                // OnDisappearAniFinished.
                disappearAni.Play();
            }

            return retUnitY;
        }

        public void BannerMoveUp()
        {
            // The animation is built once with a fixed target of PositionY 40 over 200 ms. Later
            // calls replay it, and each finish raises BannerMoveUpFinished.
            if (positionUpAni == null)
            {
                NotiLogger.Info("new posiUpAni");
                positionUpAni = new FluxAnimation();
                int dur = 200;

                positionUpAni.AnimateTo(this, nameof(PositionY), 40f, 0, dur, null);
                positionUpAni.Finished += OnBannerMoveUpFinished;
            }

            NotiLogger.Info("posiUpAni play");
            positionUpAni.Play();
        }

        public void BannerMoveDown(int UnitDownOffSet)
        {
            if (positionDnAni == null)
            {
                NotiLogger.Info("new posiDnAni");
                positionDnAni = new FluxAnimation();
                positionDnAni.Finished += OnBannerMoveDownFinished;
            }

            int dur = 200;
            // The offset is in units and is scaled by 8 for PositionY. For example, an offset of
            // 26 targets a PositionY of 208. The target is added on every call, so it follows the
            // latest offset.
            positionDnAni.AnimateTo(this, nameof(PositionY), UnitDownOffSet * 8, 0, dur, null);

            NotiLogger.Info("posiDnAni play");
            positionDnAni.Play();
        }

        /// <summary>
        /// Moves the banner the same way as BannerMoveDown, but this animation has no Finished
        /// handler, so no PopupEvent follows.
        /// </summary>
        public void BannerAdjustPosition(int UnitDownOffSet)
        {
            if (positionAdjAni == null)
            {
                NotiLogger.Info("new posiAdjAni");
                positionAdjAni = new FluxAnimation();
            }

            int dur = 200;
            positionAdjAni.AnimateTo(this, nameof(PositionY), UnitDownOffSet * 8, 0, dur, null);

            NotiLogger.Info("posiAdjAni play");
            positionAdjAni.Play();
        }

        private bool OnShowTimer(object source, Timer.TickEventArgs e)
        {
            // While the app is hidden, the timer restarts and returns true to keep ticking.
            // PopupShow waits until the app is visible.
            if (AppMain.isHidden)
            {
                NotiLogger.Info("ReStart");
                showTimer?.Start();

                return true;
            }
            else
            {
                // The banner counts as shown: PopupShow is raised, and the timer is released.
                // Returning false stops further ticks.
                OnBannerViewAppeared(this, e);

                if (showTimer != null)
                {
                    showTimer.Tick -= OnShowTimer;
                    showTimer.Dispose();
                    showTimer = null;
                }

                return false;
            }
        }

        void OnBannerComponentFocused(string compText, ButtonContent.BannerComponentType compType)
        {

            // The first focus while the notification center exists only clears the flag, with no
            // voice guide. While the notification center is null and the flag is still set, focus
            // does nothing. Later focuses read the item text followed by the button or checkbox
            // word.
            if (isFirstEntered && ViewManager.Instance.NotiCenter != null)
            {
                isFirstEntered = false; // entered at first time
            }
            else if( !isFirstEntered)
            {
                string compTypeText = compType == ButtonContent.BannerComponentType.Button ? Resources.TV_SID_BUTTON : Resources.COM_TV_SID_CHECKBOX;
                TtsHelper.Instance.PlayVoiceGuide(compText + " " + compTypeText);
            }
        }

        void OnBannerButtonClicked(int index)
        {
            PopupEvent?.Invoke(this, new PopupEventArgs(PopupEventArgs.EventType.ButtonPressed, index));
        }

        bool OnViewAllButtonClicked(object source, KeyEventArgs e)
        {
            NotiLogger.Info(string.Format("{0} {1}", e.Key.KeyPressedName, e.Key.State));
            // The key name is remapped to its vertical-direction form before the press check.
            e.Key.KeyPressedName = e.Key.KeyPressedNameInVerticalDirection();

            // A press raises ViewAllButtonClick and returns true to consume the key. Other key
            // states are passed on.
            if (e.IsPressed())
            {
                ViewAllButtonClick?.Invoke();
                return true;
            }

            return false;
        }

        void OnViewAllButtonExecute(object source, ExecuteEventArgs e)
        {
            NotiLogger.Error("OnViewAllButtonExecute!");
            // Execute raises the same ViewAllButtonClick as a key press. The source must be a
            // ButtonBasicText.
            if ((ViewAllButtonClick != null) && (source is ButtonBasicText ViewAllButton))
            {
                ViewAllButtonClick?.Invoke();
            }
        }

        void OnViewAllButtonFocusGained(object sender, EventArgs e)
        {
            if (SystemConfig.IsTTSON)
            {
                // The guide repeats the label with the current count, followed by the button word.
                TtsHelper.Instance.PlayVoiceGuide(string.Format(Resources.TV_SID_NOTIFICATION_MIX_VIEW_ALL, viewAllButtonCount) + "," + Resources.TV_SID_BUTTON);
            }
        }

        void OnDisappearAniFinished(object sender, EventArgs e)
        {
            PopupEvent?.Invoke(this, new PopupEventArgs(PopupEventArgs.EventType.PopupHiddenFinished, null));
        }

        void OnWindowRotated(object sender, RotateManager.RotationChangedEventArgs e)
        {
            // The GUI may be null during recreation or after Dispose, so the call is skipped then.
            notificationBannerGUI?.OnWindowRotated();
        }

        public void ProcessContentPostShow()
        {
            // Hands the current notification to the GUI for any work that must wait until the
            // banner is on screen.
            notificationBannerGUI?.ProcessContentPostShow(notification);
        }
    }
}
