/*
 * Shows a short toast about panel auto-rotation and its timers, and keeps the auto-rotation on/off
 * flag persisted in DemoConfig. The constructor loads the flag from config. Create builds the
 * toast on its own layer above the window. Show chooses the text from the notification type passed
 * as UserData, applies side effects such as toggling the flag or resetting both timers, then
 * starts the view timer. When that timer fires, the view destroys itself. Create must run before
 * Show, because Show writes to the toast without a null check.
 */
using System;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using DemoTextResources;
using Tizen.TV.FLUX.Component;
using Tizen.TV.FLUX;

namespace Tizen.TV.App.DemoPlayer
{
    class DemoAutoRotationView : DemoViewBase
    {
        /// <summary>
        /// Persisted as an int; any nonzero value means on.
        /// </summary>
        public bool AutoRotationMode { get; private set; } = false;

        private PopupToast AutoRotationToast = null;
        private Layer PopupLayer = null;
        public DemoAutoRotationView() : base()
        {
            int configAutoMode = 0;
            // Convert.ToBoolean treats any nonzero stored value as true; a value left at 0 gives
            // false.
            DemoConfig.GetConfigInt(DemoCommon.DEMO_AUTO_ROTATION_MODE, out configAutoMode);
            AutoRotationMode = Convert.ToBoolean(configAutoMode);
        }

        public override bool Create()
        {
            DemoLog.Info();
            // Centred on the window through the pivot point, with a fixed unit size.
            AutoRotationToast = new PopupToast("P_PopupToast_01");
            AutoRotationToast.PositionUsesPivotPoint = true;
            AutoRotationToast.ParentOrigin = ParentOrigin.Center;
            AutoRotationToast.PivotPoint = PivotPoint.Center;
            AutoRotationToast.UnitSizeWidth = 110;
            AutoRotationToast.UnitSizeHeight = 12;
            AutoRotationToast.MessageAreaAlignment = Aligns.TopCenter;
            // A separate layer raised to the top keeps the toast drawn above the other views.
            PopupLayer = new Layer();
            Window.Instance.AddLayer(PopupLayer);
            PopupLayer.Add(AutoRotationToast);
            PopupLayer.RaiseToTop();

            return true;
        }
        public override bool Show(int UserData = 0)
        {
            DemoLog.Info();
            uint minutes;
            uint seconds;
            string textToast = null;
            // An unknown type falls to default and leaves textToast null.
            switch((DemoCommon.ENDEMO_NOTIFICATION_TYPE)UserData)
            {
                case DemoCommon.ENDEMO_NOTIFICATION_TYPE.DEMO_NOTIFICATION_ON_OFF:
                    {
                        // The text names the state after the toggle: when rotation is on, the
                        // toast reads OFF and then the flag flips.
                        if(AutoRotationMode)
                        {
                            textToast = DemoTextResources.TextResources.DemoResources.COM_ID_MAGICINFO_ROTATION + " " +
                                        DemoTextResources.TextResources.DemoResources.SID_OFF;
                        }
                        else
                        {
                            textToast = DemoTextResources.TextResources.DemoResources.COM_ID_MAGICINFO_ROTATION + " " +
                                        DemoTextResources.TextResources.DemoResources.SID_ON;
                        }
                        AutoRotationMode = !AutoRotationMode;
                        // Stored back as 1 or 0.
                        DemoConfig.SetConfigInt(DemoCommon.DEMO_AUTO_ROTATION_MODE, Convert.ToInt32(AutoRotationMode));
                        break;
                    }
                case DemoCommon.ENDEMO_NOTIFICATION_TYPE.DEMO_NOTIFICATION_RESET:
                    {
                        // Both timer positions go back to index 0, and the message shows entry 0
                        // of DEMO_ROTATION_TIMER in whole minutes.
                        DemoConfig.SetConfigInt(DemoCommon.DEMO_LANDSCAPE_TIMER, 0);
                        DemoConfig.SetConfigInt(DemoCommon.DEMO_PORTRAIT_TIMER, 0);

                        minutes = (DemoCommon.DEMO_ROTATION_TIMER[0] / 60);
                        // With ?. a missing resource string leaves the text null rather than
                        // throwing.
                        textToast = DemoTextResources.TextResources.DemoResources.TV_SID_SERO_MIX_CAAUG_RESET_P_L_TIMER_A_MINS?.Replace("{0}",
                                    minutes.ToString());
                    }
                    break;
                case DemoCommon.ENDEMO_NOTIFICATION_TYPE.DEMO_NOTIFICATION_LANDSCAPE:
                    {
                        int timerPos = 0;
                        // timerPos is an index into DEMO_ROTATION_TIMER, wrapped with
                        // DEMO_ROTATION_TIMER_NUM. The entry is seconds split into minutes and
                        // remaining seconds: 90 gives 1 and 30 and picks the minutes-and-seconds
                        // text, while 120 gives 2 and 0 and picks the minutes-only text.
                        DemoConfig.GetConfigInt(DemoCommon.DEMO_LANDSCAPE_TIMER, out timerPos);
                        minutes = (DemoCommon.DEMO_ROTATION_TIMER[timerPos % DemoCommon.DEMO_ROTATION_TIMER_NUM] / 60);
                        seconds = (DemoCommon.DEMO_ROTATION_TIMER[timerPos % DemoCommon.DEMO_ROTATION_TIMER_NUM] % 60);
                        if (seconds != 0)
                        {
                            textToast = DemoTextResources.TextResources.DemoResources.TV_SID_SERO_MIX_CAAUG_LANDSCAPE_TIMER_A_MINS_B_SEC?.Replace("{0}",
                                        minutes.ToString());
                            // Fills the second placeholder after the first.
                            textToast = textToast?.Replace("{1}", seconds.ToString());
                        }
                        else
                        {
                            textToast = DemoTextResources.TextResources.DemoResources.TV_SID_SERO_MIX_CAAUG_LANDSCAPE_TIMER_A_MINS?.Replace("{0}",
                                        minutes.ToString());
                        }
                    }
                    break;
                case DemoCommon.ENDEMO_NOTIFICATION_TYPE.DEMO_NOTIFICATION_PORTRAIT:
                    {
                        int timerPos = 0;
                        // Same as the landscape case but reads the portrait timer position.
                        DemoConfig.GetConfigInt(DemoCommon.DEMO_PORTRAIT_TIMER, out timerPos);
                        minutes = (DemoCommon.DEMO_ROTATION_TIMER[timerPos % DemoCommon.DEMO_ROTATION_TIMER_NUM] / 60);
                        seconds = (DemoCommon.DEMO_ROTATION_TIMER[timerPos % DemoCommon.DEMO_ROTATION_TIMER_NUM] % 60);
                        if(seconds != 0)
                        {
                            textToast = DemoTextResources.TextResources.DemoResources.TV_SID_SERO_MIX_CAAUG_PORTRAIT_TIMER_A_MINS_B_SEC?.Replace("{0}",
                                        minutes.ToString());
                            textToast = textToast?.Replace("{1}", seconds.ToString());
                        }
                        else
                        {
                            textToast = DemoTextResources.TextResources.DemoResources.TV_SID_SERO_MIX_CAAUG_PORTRAIT_TIMER_A_MINS?.Replace("{0}",
                                        minutes.ToString());
                        }
                    }
                    break;
                default:
                    break;
            }

            // Each Show adds the view timer again, and the toast is raised to stay on top.
            base.Show();
            AutoRotationToast.MessageText = textToast;
            AddTimer(DemoTimer.ENDEMO_TIMER_ID.DEMO_TIMER_AUTO_ROTATION_VIEW);
            AutoRotationToast?.UpdateLayout();
            AutoRotationToast?.Show();
            AutoRotationToast.RaiseToTop();
            return true;
        }

        public override void Destroy()
        {
            DemoLog.Info();
            // The null check makes repeated calls do nothing once the toast is disposed.
            if (null != AutoRotationToast)
            {
                DeleteTimer(DemoTimer.ENDEMO_TIMER_ID.DEMO_TIMER_AUTO_ROTATION_VIEW);
                Window.Instance.RemoveLayer(PopupLayer);
                AutoRotationToast?.Hide();
                AutoRotationToast?.Dispose();
                AutoRotationToast = null;
                base.Destroy();
            }
        }

        /// <summary>
        /// Expiry of the view timer closes the toast through Destroy, which also deletes that
        /// timer.
        /// </summary>
        protected override bool OnDemoTimer(object source, EventArgs e, DemoTimer.ENDEMO_TIMER_ID TimerID)
        {
            DemoLog.Info();
            Destroy();
            return false;
        }
    }
}
