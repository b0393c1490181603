/*
 * Overlays a full-screen disclaimer image while video plays and removes it when its timer fires.
 * Create picks the portrait or landscape image and size from the window orientation and lays the
 * image out anchored bottom-left. Show refreshes the root layout, shows the image and starts the
 * timer. Expiry calls Destroy.
 */
using System;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;

namespace Tizen.TV.App.DemoPlayer
{
    class DemoDislaimerView : DemoViewBase
    {
        ImageBox DisclaimerImg = null;
        public DemoDislaimerView() : base()
        { }
        public override bool Create()
        {
            DemoLog.Info();
            CreateDisclaimerImage();
            CreateBaseLayout(DisclaimerImg, Aligns.BottomLeft);
            return true;
        }

        void CreateDisclaimerImage()
        {
            DisclaimerImg = new ImageBox();
            if (DemoWindowManager.GetInstance().IsPortraitMode())
            {
                // In portrait the screen width and height are swapped so the image fills the
                // rotated panel.
                DisclaimerImg.UnitSize = new UnitSize(DemoCommon.DEMO_SCREEN_HEIGHT, DemoCommon.DEMO_SCREEN_WIDTH);
                DisclaimerImg.ResourceUrl = GetImageResourcePath("player_img_china_disclaimer_portrait.webp");
            }
            else
            {
                DisclaimerImg.UnitSize = new UnitSize(DemoCommon.DEMO_SCREEN_WIDTH, DemoCommon.DEMO_SCREEN_HEIGHT);
                DisclaimerImg.ResourceUrl = GetImageResourcePath("player_img_china_disclaimer.webp");
            }
        }

        public override bool Show(int UserData = 0)
        {
            DemoLog.Info();
            DemoWindowManager.GetInstance().UpdateRootLayout();
            base.Show();
            DisclaimerImg.Show();

            AddTimer(DemoTimer.ENDEMO_TIMER_ID.DEMO_TIMER_DISLAIMER_VIEW);

            return true;
        }

        public override void Destroy()
        {
            DemoLog.Info();
            // Guarded so a second Destroy, from the timer or the view manager, does nothing.
            if (null != DisclaimerImg)
            {
                DeleteTimer(DemoTimer.ENDEMO_TIMER_ID.DEMO_TIMER_DISLAIMER_VIEW);
                RemoveChildView(DisclaimerImg);
                DisclaimerImg.Dispose();
                DisclaimerImg = null;
                base.Destroy();
            }
        }

        protected override bool OnDemoTimer(object source, EventArgs e, DemoTimer.ENDEMO_TIMER_ID TimerID)
        {
            DemoLog.Info();
            Destroy();
            return false;
        }
    }
}
