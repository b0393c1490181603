using Tizen.NUI;
using Tizen.TV.App.ChannelList.Common;
using CHM = Tizen.TV.Prism.CH_Manager;
using FLUX = Tizen.TV.FLUX;
using FLUXComponent = Tizen.TV.FLUX.Component;

namespace Tizen.TV.App.ChannelList.ChannelManager
{
    /// <summary>
    /// The portrait PIG info of an unlocked channel (in no file; written like PIGInfoMainLockedLayout over the portrait PIG_Program2 frame, without a lock icon).
    /// </summary>
    class PIGInfoPortraitNormalLayout : AbstractPIGInfoLayout
    {
        public PIGInfoPortraitNormalLayout()
        {
        }

        public override string LayoutName { get { return "PIGPortraitNormal"; } }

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

            CHM.PIG_Program2_sero_L_Frame_3AA4E879 layout1 = null;
            // The search stops at the first matching child, so later duplicates are ignored.
            while (idx < count)
            {
                Logger.Debug($"idx: {idx}");
                if (layout.GetChildAt(idx) is CHM.PIG_Program2_sero_L_Frame_3AA4E879)
                {
                    layout1 = (CHM.PIG_Program2_sero_L_Frame_3AA4E879)layout.GetChildAt(idx);
                    break;
                }
                ++idx;
            }
            Logger.Debug("");
            if (layout1 == null)
            {
                Logger.Debug("");
                layout1 = new CHM.PIG_Program2_sero_L_Frame_3AA4E879();
                layout.Add(layout1);
                Logger.Debug($"pig layouts count: {layout.ChildCount} ");
            }

            pigInfoLayout = layout1;
            // layout1 is always set by this point, so this branch always runs and the last return
            // false is never reached.
            if (layout1 != null)
            {
                Logger.Debug("");
                _mediaComponent = layout1._componentC_Media_01_2384A750;
                // Hover, tap and touch are turned off so the preview media does not react to
                // pointer input.
                _mediaComponent.InputEnabler["Hover"] = false;
                _mediaComponent.InputEnabler["Tap"] = false;
                _mediaComponent.InputEnabler["Touch"] = false;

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
