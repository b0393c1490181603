using Tizen.NUI;
using Tizen.TV.App.ChannelList.Common;
using CHM = Tizen.TV.Prism.CH_Manager;
using FLUX = Tizen.TV.FLUX;
using FLUXComponent = Tizen.TV.FLUX.Component;

namespace Tizen.TV.App.ChannelList.ChannelManager
{
    /// <summary>
    /// The portrait PIG info of a locked channel (in no file; written like PIGInfoMainLockedLayout over the portrait PIG_Program3 frame).
    /// </summary>
    class PIGInfoPortraitLockedLayout : AbstractPIGInfoLayout
    {
        public PIGInfoPortraitLockedLayout()
        {
        }

        public override string LayoutName { get { return "PIGPortraitLocked"; } }

        /// <summary>
        /// Reuses the first programme frame already under layout, or creates one and adds
        /// it. Returns false only when layout is null.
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

            CHM.PIG_Program3_sero_L_Frame_610DDDA1 layout1 = null;
            // The search stops at the first matching child, so later duplicates are ignored.
            while (idx < count)
            {
                Logger.Debug($"idx: {idx}");
                if (layout.GetChildAt(idx) is CHM.PIG_Program3_sero_L_Frame_610DDDA1)
                {
                    layout1 = (CHM.PIG_Program3_sero_L_Frame_610DDDA1)layout.GetChildAt(idx);
                    break;
                }
                ++idx;
            }
            Logger.Debug("");
            if (layout1 == null)
            {
                Logger.Debug("");
                layout1 = new CHM.PIG_Program3_sero_L_Frame_610DDDA1();
                layout.Add(layout1);
                Logger.Debug($"pig layouts count: {layout.ChildCount} ");
            }

            pigInfoLayout = layout1;
            // layout1 is always set by this point, so this branch always runs and the last return
            // false is never reached.
            if (layout1 != null)
            {
                Logger.Debug("");
                _mediaComponent = layout1._componentC_Media_01_5386E682;
                // Hover, tap and touch are turned off so the preview media does not react to
                // pointer input.
                _mediaComponent.InputEnabler["Hover"] = false;
                _mediaComponent.InputEnabler["Tap"] = false;
                _mediaComponent.InputEnabler["Touch"] = false;

                // The 6x6 lock icon is centred inside the frame's horizontal row. A new icon is
                // added on every call, including when an existing frame is reused.
                _lockIcon = new FLUXComponent.ImageBox()
                {
                    UnitSize = new FLUX.UnitSize(6, 6),
                    PivotPoint = PivotPoint.Center,
                    ParentOrigin = ParentOrigin.Center,
                    PositionUsesPivotPoint = true,
                    UnitPosition = new(0, 0),
                };
                layout1._componentL_FlexH_CD36CB53.Add(_lockIcon);
                // The frame is left hidden. Showing it is up to the caller.
                layout1.Hide();
                Logger.Debug("SetLayout success");
                return true;
            }
            Logger.Debug("Can't set layout");
            return false;
        }
    }
}
