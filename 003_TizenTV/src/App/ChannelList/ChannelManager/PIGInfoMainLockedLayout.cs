/*
 * Sets up the locked variant of the PIG info area inside a given layout. SetLayout reuses the
 * first child of type PIG_Program3_L_Frame_FD338BE3, or creates and adds one if none exists. It
 * stores that frame and its media component in fields inherited from AbstractPIGInfoLayout and
 * turns off hover, tap and touch input on the media. It then adds a centered 6 by 6 image box as
 * the lock icon and hides the frame.
 */
using Tizen.NUI;
using Tizen.TV.App.ChannelList.Common;
using CHM = Tizen.TV.Prism.CH_Manager;
using FLUX = Tizen.TV.FLUX;
using FLUXComponent = Tizen.TV.FLUX.Component;

namespace Tizen.TV.App.ChannelList.ChannelManager
{
    class PIGInfoMainLockedLayout : AbstractPIGInfoLayout
    {
        public PIGInfoMainLockedLayout()
        {
        }

        public override string LayoutName { get { return "PIGLandscapeLocked"; } }

        /// <summary>
        /// Returns false for a null layout; otherwise it finishes setup and returns true.
        /// </summary>
        public override bool SetLayout(FLUXComponent.Layout layout)
        {
            if (layout == null)
            {
                Logger.Debug("Layout is null");
                return false;
            }
            Logger.Debug("");
            uint count = layout.ChildCount;
            uint idx = 0;
            Logger.Debug($"count: {count}");

            CHM.PIG_Program3_L_Frame_FD338BE3 layout1 = null;
            // The linear scan stops at the first matching child, so calling this again on the same
            // layout reuses that frame instead of adding a second one.
            while (idx < count)
            {
                Logger.Debug($"idx: {idx}");
                if (layout.GetChildAt(idx) is CHM.PIG_Program3_L_Frame_FD338BE3)
                {
                    layout1 = (CHM.PIG_Program3_L_Frame_FD338BE3)layout.GetChildAt(idx);
                    break;
                }
                ++idx;
            }
            Logger.Debug("");
            if (layout1 == null)
            {
                Logger.Debug("");
                layout1 = new CHM.PIG_Program3_L_Frame_FD338BE3();
                layout.Add(layout1);
                Logger.Debug($"pig layouts count: {layout.ChildCount} ");
            }

            pigInfoLayout = layout1;
            if (layout1 != null)
            {
                Logger.Debug("");
                _mediaComponent = layout1._componentC_Media_01_223571B9;
                _mediaComponent.InputEnabler["Hover"] = false;
                _mediaComponent.InputEnabler["Tap"] = false;
                _mediaComponent.InputEnabler["Touch"] = false;

                // The icon is placed at the center of the flex row it is added to; no image source
                // is set here.
                _lockIcon = new FLUXComponent.ImageBox()
                {
                    UnitSize = new FLUX.UnitSize(6, 6),
                    PivotPoint = PivotPoint.Center,
                    ParentOrigin = ParentOrigin.Center,
                    PositionUsesPivotPoint = true,
                    UnitPosition = new(0, 0),
                };
                layout1._componentL_FlexH_476006BF.Add(_lockIcon);
                layout1.Hide();
                Logger.Debug("SetLayout success");
                return true;
            }
            Logger.Debug("Can't set layout");
            return false;
        }
    }
}
