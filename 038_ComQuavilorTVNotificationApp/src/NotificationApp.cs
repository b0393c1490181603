/*
 * Holds the app-wide singleton that builds a transparent root layout on the default window, picks
 * feature flags by product type, and routes user actions to the view manager and the notification
 * data controller. Init must run first: it creates RootView, sets the flags, hooks pre-exit
 * cleanup and, for a partial window, records the starting window size that SetWindowSize later
 * relies on. The show methods read those flags and the views the manager currently holds to decide
 * whether to create a notification center or a settings popup, and they switch whether the window
 * accepts focus. Button presses are sent as user events, logged, and may launch the button's app
 * control.
 */
using System;
using System.Collections.Generic;
using Com.Quavilor.TV.NotificationApp.Models;
using Com.Quavilor.TV.NotificationApp.Views;
using Tizen.Applications;
using Tizen.Applications.NotificationEventListener;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.Application;
using Tizen.TV.System.Manager;
using Tizen.TV.UIFW;
using Tizen.TV.UIFW.UIConfig;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;

namespace Com.Quavilor.TV.NotificationApp
{
    public class NotificationApp
    {
        /// <summary>
        /// Created lazily by Instance; the private constructor means no other code can make a
        /// second object.
        /// </summary>
        static NotificationApp instance;

        /// <summary>
        /// The window width and height are recorded in Init only when IsPartialWindow is set.
        /// SetWindowSize uses them as the full size and as the right edge that the narrow window
        /// lines up against.
        /// </summary>
        int initialResoultionW;
        int initialResoultionH;
        readonly EventHandler<RotateManager.RotationChangedEventArgs> rotationChangedCallback;

        /// <summary>
        /// These are the defaults behind the Support properties. Init overwrites each one through
        /// the private setters in both the TV and LFD branches.
        /// </summary>
        bool supportViewAllButtonDefault = true;
        bool supportSettingIconDefault = true;
        bool supportSettingPopupDefault = true;
        bool supportNotificationSoundDefault = true;

        NotificationApp()
        {
        }

        public static NotificationApp Instance
        {
            get
            {
                if (instance == null)
                    instance = new NotificationApp();

                return instance;
            }
        }

        /// <summary>
        /// True while the view manager holds either a settings popup or a dialog popup.
        /// </summary>
        public bool IsPopupOn => ViewManager.Instance.SettingPopup != null || ViewManager.Instance.DialogPopup != null;
        public bool SupportViewAllButton
        {
            get => supportViewAllButtonDefault;
            private set => supportViewAllButtonDefault = value;
        }
        public RootLayout RootView { get; private set; }
        /// <summary>
        /// Plays the on-screen message feedback pattern only when the user's notification setting
        /// allows sound. SupportNotificationSound is not checked here.
        /// </summary>
        public void PlayNotiSound()
        {
            if (NotificationSetting.AllowSound)
            {
                NotiLogger.Debug($"Play Sound");
                Tizen.TV.System.Manager.Feedback.FeedbackPlay(FeedbackPattern.MessageOnScreen);
            }
        }

        public bool SupportSettingIcon
        {
            get => supportSettingIconDefault;
            private set => supportSettingIconDefault = value;
        }

        public bool SupportSettingPopup
        {
            get => supportSettingPopupDefault;
            private set => supportSettingPopupDefault = value;
        }

        public bool SupportNotificationSound
        {
            get => supportNotificationSoundDefault;
            private set => supportNotificationSoundDefault = value;
        }

        /// <summary>
        /// Chosen in Init by product type. When it is false, the window size is never recorded and
        /// SetWindowSize returns without doing anything.
        /// </summary>
        public bool IsPartialWindow
        {
            get;
            private set;
        }

        /// <summary>
        /// Must be called before any member that uses RootView or the recorded window size. Builds
        /// the root layout with a touch handler, sets the product flags, records the size for
        /// partial windows, hooks pre-exit cleanup, and enables visible pointing mode so that touch
        /// can trigger buttons.
        /// </summary>
        public void Init()
        {
            // Initializes the component library before any of its layouts are built.
            ComponentEntry.Initialize();

            this.RootView = new RootLayout(NUIApplication.GetDefaultWindow().GetDefaultLayer(), LayoutTypes.Linear)
            {
                Name = "rootLayout",
                BackgroundColor = Color.Transparent
            };
            // A touch going down on the root is passed to the current view as a Return key.
            RootView.TouchEvent += OnRootViewTouched;
            NUIApplication.GetDefaultWindow().GetDefaultLayer().Add(RootView);

            switch (SystemConfig.CurrentProductType)
            {
                case SystemConfig.ProductType.TV:
                    IsPartialWindow = false;
                    SupportViewAllButton = true;
                    // On B2B TVs the settings icon follows whether apps can be downloaded; on
                    // other TVs it is always shown.
                    SupportSettingIcon = SystemConfig.IsB2BProduct ? SystemConfig.AppsDownloadable : true;
                    SupportSettingPopup = true;
                    SupportNotificationSound = true;
                    break;
                case SystemConfig.ProductType.LFD:
                    IsPartialWindow = false;
                    SupportViewAllButton = false;
                    SupportSettingIcon = false;
                    SupportSettingPopup = false;
                    SupportNotificationSound = true;
                    // LFD products also stop the data provider from managing a notification count.
                    NotificationDataProvider.ManageNotificationCount = false;
                    break;
                // Any other product type falls through to the TV settings.
                default: goto case SystemConfig.ProductType.TV;
            }

            if (IsPartialWindow)
            {
                initialResoultionW = NUIApplication.GetDefaultWindow().Size.Width;
                initialResoultionH = NUIApplication.GetDefaultWindow().Size.Height;
            }

            AppStatus.PreExit += OnPreExit;

            NotiLogger.Info("Enable button touch execute!");
            //Enabling Button touch execute event
            UIConfig.SupportPointingMode = UIConfig.PointingMode.Visible;
        }

        /// <summary>
        /// Does nothing on LFD. If there is no notification center yet, the window first stops
        /// accepting focus while popups are closed and a new center is added. In every case the
        /// method ends with the window accepting focus again.
        /// </summary>
        public void ShowNotificationCenter()
        {
            if (SystemConfig.CurrentProductType == SystemConfig.ProductType.LFD)
            {
                return;
            }

            if (ViewManager.Instance.NotiCenter == null)
            {
                NotiLogger.Info("Window.Instance.SetAcceptFocus(false)");
                NUIApplication.GetDefaultWindow().SetAcceptFocus(false);
                NotiLogger.Info("Show NotificationCenter");
                ViewManager.Instance.CloseAllPopup();
                ViewManager.Instance.Add(new NotificationCenter());
            }
            NotiLogger.Info("Window.Instance.SetAcceptFocus(true)");
            NUIApplication.GetDefaultWindow().SetAcceptFocus(true);
        }

        /// <summary>
        /// Opens the settings popup, or reuses one that is already open, and can name a service to
        /// focus first. Any banner is destroyed before anything else. A new popup closes other
        /// popups and dims the notification center if one is shown. An existing popup gets a new
        /// focus target only when the name is non-empty, so null or an empty string keeps its
        /// current target.
        /// </summary>
        public void ShowSettingPopup(string serviceNameToFocusFirst = null)
        {
            if (!SupportSettingPopup)
            {
                return;
            }

            ViewManager.Instance.Banner?.Destroy();

            if (ViewManager.Instance.SettingPopup != null)
            {
                NotiLogger.Info("SettingPopup exists");

                if (!string.IsNullOrEmpty(serviceNameToFocusFirst))
                {
                    ViewManager.Instance.SettingPopup.ServiceNameToFocus = serviceNameToFocusFirst;
                }
            }
            else
            {
                var setting = new NotificationSettingPopup()
                {
                    ServiceNameToFocus = serviceNameToFocusFirst
                };
                if (ViewManager.Instance.NotiCenter != null)
                {
                    ViewManager.Instance.CloseAllPopup();
                    ViewManager.Instance.NotiCenter.ApplyDim();
                }
                ViewManager.Instance.Add(setting);
            }
            // Turns on focus acceptance only when it is currently off, so the popup can receive
            // key focus.
            if (NUIApplication.GetDefaultWindow().IsFocusAcceptable() == false)
            {
                NotiLogger.Info("Window.Instance.SetAcceptFocus(true)");
                NUIApplication.GetDefaultWindow().SetAcceptFocus(true);
            }
        }

        /// <summary>
        /// For a partial window, switches between the full recorded width and a narrow strip of 88
        /// units converted to pixels, always keeping the recorded height. The x position is the
        /// initial width minus the new width, which keeps the window on the right edge. For
        /// example, with an initial width of 1920 and a 200-pixel strip, x is 1720. The method
        /// returns early when the window is not partial or already has the target size; otherwise
        /// it refreshes RootView's layout.
        /// </summary>
        internal void SetWindowSize(bool fullscreen)
        {
            if (!IsPartialWindow)
            {
                return;
            }

            var resolutionW = fullscreen ? initialResoultionW : DisplayMetrics.Instance.UnitToPixel(88);
            var resolutionH = initialResoultionH;

            if (NUIApplication.GetDefaultWindow().Size.Width == resolutionW
                && NUIApplication.GetDefaultWindow().Size.Height == resolutionH)
            {
                return;
            }

            NUIApplication.GetDefaultWindow().WindowPositionSize = new Rectangle(initialResoultionW - resolutionW, 0, resolutionW, resolutionH);
            if (instance.RootView != null)
            {
                RootView.UpdateLayout();
            }
            NotiLogger.Info("WindowSizeChanged : " + resolutionW.ToString() + " " + resolutionH.ToString());
        }

        /// <summary>
        /// Checks the pressed index against -1 and the notification's button count, then sends the
        /// index to the data controller as a user event before anything else happens. A KPI log
        /// entry is sent next. Notifications with a default button, or with no buttons, stop there;
        /// for the rest, the button's app control is launched if it exists. Exceptions from logging
        /// or launching are caught and logged as warnings, by which point the event has already
        /// been sent.
        /// </summary>
        internal void PerformNotificationButtonPressedAction(NotificationInfo notification, int pressedButtonIndex, string location)
        {
            if (notification == null || pressedButtonIndex <= -1 || pressedButtonIndex > notification.ButtonNum)
            {
                NotiLogger.Info(string.Format("param error : {0} {1}", pressedButtonIndex, notification?.ButtonNum));
                return;
            }

            NotiLogger.Info("SendEvent");
            // The button index is cast directly to UserEventType.
            NotificationDataController.Instance.SendEvent(notification, (UserEventType)pressedButtonIndex);

            try
            {
                // If Details is null, the service and account values are null. The button string
                // id is filled in only for notifications with a default button.
                KPILogger.SendKPILog(KPILogger.CategoryType.BTN_SEL, new Dictionary<string, string>()
                {
                    { "caller", notification.AppID },
                    { "svc_id", notification.Details?.serviceid },
                    { "account", notification.Details?.ssoId },
                    { "title", notification.TitleText },
                    { "msg", notification.DescriptionText },
                    { "msg_sid", string.Empty },
                    { "btn_cnt", notification.ButtonNum.ToString() },
                    { "layout", notification.BannerType.ToString() },
                    { "noti_cnt", KPILogger.Util.TryGetNotificationCount() },
                    { "et", KPILogger.Util.GetCurrentTime("yyyy-MM-ddTHH:mm:ssK")},
                    { "du", KPILogger.Util.GetDurationSec(notification.CreateTime).ToString() },
                    { "btn_txt", notification.GetButtonText(pressedButtonIndex) },
                    { "btn_sid", notification.HasDefaultButton ? "COM_SID_OK" : string.Empty},
                    { "bg", KPILogger.Util.GetBackgroundSource() },
                    { "sl", location },
                });

                if (notification.HasDefaultButton || notification.IsButtonless) return;

                var appControl = notification.GetBtnAction(pressedButtonIndex);
                if (appControl != null)
                {
                    NotiLogger.Info("SendEventLaunchRequest");
                    AppControl.SendLaunchRequest(appControl);
                }
            }
            catch (Exception e)
            {
                NotiLogger.Warn("exception occured while processing ButtonClickedEvent." + e);
            }

        }

        /// <summary>
        /// When SystemConfig.IsFlip is set, every notification gets a delete event and is removed.
        /// Otherwise only expired notifications are deleted before exit.
        /// </summary>
        void OnPreExit()
        {
            if (SystemConfig.IsFlip)
            {
                NotificationDataController.Instance.SendDeleteEventToAll();
                NotificationDataController.Instance.DeleteAll();
            }
            else
            {
                NotificationDataController.Instance.DeleteExpiredNotifications();
            }
        }
        /// <summary>
        /// Reacts only when the first touch point goes down: it passes Return to the current view,
        /// if there is one, and consumes the event. Any other state returns false so the touch is
        /// not consumed.
        /// </summary>
        bool OnRootViewTouched(object source, View.TouchEventArgs e)
        {
            if (e.Touch.GetState(0) == PointStateType.Down)
            {
                NotiLogger.Info( "OnRootViewTouched" );
                ViewManager.Instance.Current?.OnExitKeyReceived("XF86Return");
                return true;
            }
            return false;
        }
    }
}
