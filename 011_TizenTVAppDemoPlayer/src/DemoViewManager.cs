/*
 * Owns the playlist, disclaimer and auto-rotation views and decides when each may appear. Create
 * must run first: it builds the three view objects, applies the window hint, resets the
 * screensaver timeout and starts a timer that repeats that reset each time it fires. Each Show
 * method opens its view only when that view is not already active. The playlist is blocked while
 * the panel is rotating, and the rotation view closes the playlist before appearing. The panel
 * auto-rotation timer deletes itself when it fires and then sends a rotate-panel event.
 */
using Tizen.TV.FLUX;
using Tizen.TV.Application.Window;
using System.Collections.Generic;

namespace Tizen.TV.App.DemoPlayer
{
    class DemoViewManager : DemoTimer
    {
        private DemPlayListView PlayListView = null;
        private DemoDislaimerView DisclaimerView = null;
        private DemoAutoRotationView AutoRotationView = null;

        public DemoViewManager() : base()
        {
        }

        public bool Create()
        {
            DemoLog.Info("");

            PlayListView = new DemPlayListView();
            DisclaimerView = new DemoDislaimerView();
            AutoRotationView = new DemoAutoRotationView();

            SetScreenSaver();

            AddTimer(ENDEMO_TIMER_ID.DEMO_TIMER_SCREENSAVER_RESET);

            return true;
        }

        public void ShowPlayListView(List<string> curPlayList, int MenuIndex)
        {
            DemoLog.Info("");

            // The Activated check stops repeated requests from rebuilding a popup that is already
            // open.
            if (!PlayListView.Activated && !DemoAutoRotation.GetInstance().PanelRotating)
            {
                // This order is required: InitItemList adds the list into the popup built by
                // Create, and Show uses that list.
                PlayListView.Create();
                PlayListView.InitItemList(curPlayList);
                PlayListView.Show(MenuIndex);
            }
        }

        public void HidePlayListView()
        {
            DemoLog.Info("");

            PlayListView.Destroy();
        }

        public void ShowAutoRotationView(DemoCommon.ENDEMO_NOTIFICATION_TYPE NotificationType)
        {
            DemoLog.Info("");

            if(DemoAutoRotation.GetInstance().IsSupportRotator())
            {
                int iCount = 0;
                // The playlist is closed before the rotation view appears; when it is already
                // closed, its Destroy returns early.
                HidePlayListView();

                if (!AutoRotationView.Activated)
                {
                    AutoRotationView.Create();
                }

                switch (NotificationType)
                {
                    case DemoCommon.ENDEMO_NOTIFICATION_TYPE.DEMO_NOTIFICATION_LANDSCAPE:
                        // The stored counter wraps modulo DEMO_ROTATION_TIMER_NUM; for example,
                        // with a value of 3, a stored 2 becomes 3 % 3 = 0. If the read fails,
                        // nothing is written back.
                        if (DemoConfig.GetConfigInt(DemoCommon.DEMO_LANDSCAPE_TIMER, out iCount))
                        {
                            iCount++;
                            DemoConfig.SetConfigInt(DemoCommon.DEMO_LANDSCAPE_TIMER, (iCount % DemoCommon.DEMO_ROTATION_TIMER_NUM));
                        }

                        // A landscape notification arms the rotation timer only while the window
                        // is not in portrait mode; the portrait case below does the mirror check.
                        if (!DemoWindowManager.GetInstance().IsPortraitMode())
                        {
                            AddPanelAutoRotationTimer();
                        }

                        AutoRotationView.Show((int)NotificationType);
                        break;
                    case DemoCommon.ENDEMO_NOTIFICATION_TYPE.DEMO_NOTIFICATION_PORTRAIT:
                        if (DemoConfig.GetConfigInt(DemoCommon.DEMO_PORTRAIT_TIMER, out iCount))
                        {
                            iCount++;
                            DemoConfig.SetConfigInt(DemoCommon.DEMO_PORTRAIT_TIMER, (iCount % DemoCommon.DEMO_ROTATION_TIMER_NUM));
                        }

                        if (DemoWindowManager.GetInstance().IsPortraitMode())
                        {
                            AddPanelAutoRotationTimer();
                        }

                        AutoRotationView.Show((int)NotificationType);
                        break;
                    // ON_OFF and any unlisted type show the view first, then arm or cancel the
                    // timer regardless of orientation.
                    case DemoCommon.ENDEMO_NOTIFICATION_TYPE.DEMO_NOTIFICATION_ON_OFF:
                    default:
                        AutoRotationView.Show((int)NotificationType);
                        AddPanelAutoRotationTimer();
                        break;
                }
            }
        }

        public void HideAutoRotationView()
        {
            DemoLog.Info("");

            AutoRotationView.Destroy();
        }

        public void ShowDisclaimerView()
        {
            DemoLog.Info("");

            if (DemoUtil.IsShowDisclaimer() && !DisclaimerView.Activated && DemoDeviceManager.GetInstance().InternalDemoContent())
            {
                DisclaimerView.Create();
                DisclaimerView.Show();
            }
        }

        /// <summary>
        /// The timer is armed only when the view's auto-rotation mode is on and the rotator is
        /// supported; otherwise it is deleted, so turning the mode off cancels a pending rotation.
        /// </summary>
        public void AddPanelAutoRotationTimer()
        {
            if (AutoRotationView.AutoRotationMode && DemoAutoRotation.GetInstance().IsSupportRotator())
            {
                AddTimer(ENDEMO_TIMER_ID.DEMO_TIMER_PANEL_AUTO_ROTATION);
            }
            else
            {
                DeleteTimer(ENDEMO_TIMER_ID.DEMO_TIMER_PANEL_AUTO_ROTATION);
            }
        }

        public void Destroy()
        {
            DemoLog.Info("");

            // Timers are cleared before the views are torn down.
            ClearTimer();

            PlayListView.Destroy();
            DisclaimerView.Destroy();
            AutoRotationView.Destroy();
        }

        protected override bool OnDemoTimer(object source, global::System.EventArgs e, ENDEMO_TIMER_ID TimerID)
        {
            DemoLog.Info($"TimerID = {TimerID}");

            switch (TimerID)
            {
                case ENDEMO_TIMER_ID.DEMO_TIMER_PANEL_AUTO_ROTATION:
                    // Deleting the timer first makes each arming produce a single rotate-panel
                    // event.
                    DeleteTimer(ENDEMO_TIMER_ID.DEMO_TIMER_PANEL_AUTO_ROTATION);
                    DemoEventManager.SendEvent(DEMO_EVENT_ID.DEMO_EVENT_ROTATE_PANEL, null);
                    break;
                case ENDEMO_TIMER_ID.DEMO_TIMER_SCREENSAVER_RESET:
                    SetScreenSaver();
                    break;
            }
            return true;
        }

        private void SetScreenSaver()
        {
            DemoLog.Info("");

            DemoWindowManager.GetInstance().SetWindowHint();
            Screensaver.ResetTimeout();
        }
    }


}
