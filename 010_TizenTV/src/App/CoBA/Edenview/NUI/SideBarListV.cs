/*
 * A vertical sidebar list with bounce, push-back, auto focus, long-press motion, padding, scroll
 * bar and scroll shadow turned off, and rows 2 and groups 7 apart.
 */
using Tizen.TV.FLUX.Component;
using Tizen.NUI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.ViewPlugin.Page;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    internal class SideBarListV : ListV
    {
        public SideBarListV(string name) : base("P_ListV_01")
        {
            Name = name;
            BounceBackEnabled = false;
            PushedBackEnabled = false;
            AutoFocusEnabled = false;
            LongPressMotionEnabled = false;
            Padding = new Extents(0, 0, 0, 0);
            RowGap = 2;
            GroupGap = 7;
            GetElement("ScrollBar")?.Hide();
            ScrollShadowEnabled = false;
        }
    }
}
