/*
 * Tracks which UI the notification app shows as an integer status and ties each change to window
 * settings and a delayed self-exit. Setting Banner, Center or Setting configures window type,
 * notification level and UI type, publishes the status to a vconf key, and on wall-capable
 * products moves the window to a virtual screen; Background hides the window. TryExitAfter sets
 * Background and arms one shared timer. When the timer fires with no views left, status becomes
 * Exit and the app exits unless a PreExit handler makes exiting impossible.
 */
using System;

using Tizen.TV.System;
using Tizen.NUI;
using Tizen.Applications;
using Tizen.TV.UIControl;
using static Com.Quavilor.TV.NotificationApp.AppStatus.StatusValue;
using Com.Quavilor.TV.NotificationApp.Views;
using Tizen.TV.Application;
using Tizen.TV.UIFW;
using Tizen.NUI.Xaml;
using Tizen.NUI.BaseComponents;

namespace Com.Quavilor.TV.NotificationApp
{
    public static class AppStatus
    {
        /// <summary>
        /// Values 1 to 99 are visible views, while 0 and below and 100 are not; CanExit and
        /// IsViewShowing depend on this split.
        /// </summary>
        public static class StatusValue
        {
            public const int Exit = -1;
            public const int None = 0;
            public const int Banner = 1;
            public const int Center = 2;
            public const int Setting = 3;
            public const int Background = 100;
        }

        public static int PrevStatus { get; private set; } = None;
        public static int CurrentStatus
        {
            get
            {
                return status;
            }
            set
            {
                // Example: Background to Center gives PrevStatus 100 and value 2 in range, so the
                // window is shown, activated and the exit timer stopped, then set to Normal type
                // and Base level. Assigning the current value does nothing.
                if (status != value)
                {
                    NotiLogger.Info("status : " + value);

                    PrevStatus = status;
                    if (PrevStatus == Background || PrevStatus == Exit)
                    {

                        if (value > 0 && value < Background)
                        {
                            NotiLogger.Error("Show Window");
                            Tizen.NUI.Window.Instance.Show();
                            Tizen.NUI.Window.Instance.Activate();
                            StopWaitingTimer();
                        }
                    }

                    status = value;
                    switch (value)
                    {
                        case Banner:
                            {
                                Tizen.NUI.Window.Instance.Type = Tizen.NUI.WindowType.Notification;
                                Tizen.NUI.Window.Instance.SetNotificationLevel(NotificationLevel.High);
                                Tizen.TV.Application.AppContextExtension.SetUIType(UIType.Tv_Universal);

                                Vconf.SetInt("memory/notification/current_state", value);

                                SetOrChangeVirtualScreenId(value);
                            }
                            break;

                        case Center:
                        case StatusValue.Setting:
                            {
                                Tizen.NUI.Window.Instance.Type = Tizen.NUI.WindowType.Normal;
                                Tizen.NUI.Window.Instance.SetNotificationLevel(NotificationLevel.Base);
                                Tizen.TV.Application.AppContextExtension.SetUIType(UIType.TvBase);

                                Vconf.SetInt("memory/notification/current_state", value);

                                SetOrChangeVirtualScreenId(value);
                            }
                            break;

                        case Background:
                            {
                                Tizen.NUI.Window.Instance.Hide();
                            }
                            break;

                        default:
                            {
                                // Exit and None publish 0, while other unlisted values such as 4
                                // change only the stored status.
                                if (value <= None)
                                    Vconf.SetInt("memory/notification/current_state", 0);
                            }
                            break;
                    }
                }
            }
        }

        public static bool CanExit
        {
            get
            {
                if (CurrentStatus <= None || CurrentStatus == Background)
                {
                    return true;
                }

                return false;
            }
        }

        public static bool IsViewShowing => CurrentStatus > None && CurrentStatus < Background;


        private static int status = None;

        /// <summary>
        /// Starts at 0xffffffff; when setting the hint by this id fails, the hint is added instead
        /// and its returned id is kept for later changes.
        /// </summary>
        public static uint virtualWindowId = 0xffffffff;

        /// <summary>
        /// Refused while a view is showing. The delay is clamped to 3 to 10 seconds, so 2 becomes
        /// 3, 15 becomes 10, and 5 gives a 5000 ms timer; status is then set to Background, which
        /// hides the window.
        /// </summary>
        internal static void TryExitAfter(uint second)
        {
            if (IsViewShowing)
            {
                NotiLogger.Error("Failed to change the state to Waiting.");
                return;
            }

            if(second <= 3)
            {
                second = 3; // add min value

            }else if (second > 10)
            {
                second = 10;
            }


            NotiLogger.Info(second.ToString());
            
            if (exitTimer == null)
            {
                NotiLogger.Info(second.ToString() + "s timer start");
                CreateExitTimer(second);
            }
            else if (exitTimer.Interval != second)
            {
                exitTimer.Stop();
                exitTimer.Interval = second*1000;
            }

            exitTimer.Start();
            CurrentStatus = Background;

        }

        /// <summary>
        /// CanExit is checked again after PreExit runs, because a handler may move status back to a
        /// view, which cancels the exit.
        /// </summary>
        private static async void TryExit()
        {
            if (!CanExit)
            {
                NotiLogger.Error("Failed to exit : Current AppStatus is " + CurrentStatus);
                return;
            }

            if (CanExit)
            {
                NotiLogger.Info("Try Exit");

                AppMain.isTerminating = true;


                PreExit?.Invoke();
                if (!CanExit)
                {
                    NotiLogger.Error("Termination Cancelled!!");
                    return;
                }

                NotiLogger.Error("Exit");
                Tizen.Applications.Application.Current.Exit();
            }
        }

        private static Timer exitTimer = null;

        /// <summary>
        /// The single timer is created once, with its interval in milliseconds; later calls change
        /// the interval instead of creating another timer.
        /// </summary>
        private static void CreateExitTimer(uint second)
        {
            if (exitTimer != null) return;

            exitTimer = new Timer(second*1000);

            exitTimer.Tick += OnTimedEvent;

            return;
        }

        internal static void StopWaitingTimer()
        {
            exitTimer?.Stop();
        }

        /// <summary>
        /// Disposes the timer and clears the field, so a later TryExitAfter would create a new one.
        /// </summary>
        internal static void Finish()
        {
            if (exitTimer != null)
            {
                exitTimer.Stop();
                exitTimer.Dispose();
                exitTimer = null;
            }
        }

        internal static void SetOrChangeVirtualScreenId(int value)
        {
            // Only wall-capable products use virtual screens. Banner maps to "Top_RightEdge_80",
            // Center and Setting map to "Center_RightEdge_80", and other statuses change nothing.
            if (SystemConfig.TheWallSupport == false)
            {
                return;
            }

            string virtualScreenType;
            switch (value)
            {
                case Banner:
                    virtualScreenType = "Top_RightEdge_80";
                    break;

                case Center:
                case StatusValue.Setting:
                    virtualScreenType = "Center_RightEdge_80";
                    break;

                default:
                    return;
            }

            if (Tizen.NUI.Window.Instance.GetAuxiliaryHintValue(virtualWindowId) == virtualScreenType)
            {
                NotiLogger.Info("no need to change");
                return;
            }

            // Changing the hint on a visible window hides it below; the flag makes the resulting
            // OnPause re-show it instead of backgrounding the app.
            if (AppMain.isHidden == false)
            {
                NotiLogger.Info("Need to Hide window!");
                WantToPreventAppTerminatingOnPauseOnce = true;
            }

            NotiLogger.Info($"virtualScreenType is ({virtualScreenType})");
            if (!Tizen.NUI.Window.Instance.SetAuxiliaryHintValue(virtualWindowId, virtualScreenType))
            {
                virtualWindowId = Tizen.NUI.Window.Instance.AddAuxiliaryHint("wm.virtualscreen.id", virtualScreenType);
            }

            if (WantToPreventAppTerminatingOnPauseOnce)
            {
                NotiLogger.Error("Hide Window");
                Tizen.NUI.Window.Instance.Hide();
            }
        }

        /// <summary>
        /// Returning false means the timer does not repeat. If status has left Background, the
        /// timer is stopped and the app stays; otherwise it exits only when no views remain.
        /// </summary>
        private static bool OnTimedEvent(object sender, Timer.TickEventArgs e)
        {
            if (CurrentStatus != Background)
            {
                NotiLogger.Info("Stop waiting Status :" + CurrentStatus);
                StopWaitingTimer();
                return false;
            }


            NotiLogger.Info("time's up");

            if (ViewManager.Instance.ViewCount == 0)
            {
                CurrentStatus = Exit;
                TryExit();
            }


            return false;
        }

        public static bool FlagKeyGrab { get; set; } = false;

        /// <summary>
        /// Raised by TryExit after isTerminating is set; a handler can cancel the exit by setting a
        /// view status.
        /// </summary>
        public static event Action PreExit;

        public static bool IsNewNotification { get; set; } = false;
        public static bool WantToPreventAppTerminatingOnPauseOnce { get; set; } = false;


        public static bool IsFirstEnterIntoNotificationCenter { get; internal set; } = true;

        public static long firstShownNotificationTime = -1;
    }
}
