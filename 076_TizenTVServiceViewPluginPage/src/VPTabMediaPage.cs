/*
 * Tab media page: builds a MultiViewModel over the NewPageModel singleton, with true as its second
 * argument, and shows it through a TabMediaView. Update logs the call and runs the base update. A
 * background refresh follows only when MainView is a MediaView.
 */
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.ViewPlugin.Page
{
    internal class VPTabMediaPage : VPBasePage
    {
        public static readonly string CLASS_ID = "TabMediaLayer";
        public VPTabMediaPage(string classId, string instanceId)
                        : base(classId, instanceId)
        {
            FSLogger.DebugC("");
        }

        /// <summary>
        /// Hides VPBasePage.Alloc and builds a page with the "TabMediaLayer" class id.
        /// </summary>
        public static new ViewPluginPageBase Alloc(string instanceId)
        {
            FSLogger.DebugC("Alloc : %s1 %s2", instanceId, CLASS_ID);
            return new VPTabMediaPage(CLASS_ID, instanceId);
        }

        public override void CreateViewModel(Tile tile)
        {
            // Differs from the media page only in passing true here; base.CreateViewModel then
            // registers it.
            ViewModel = new MultiViewModel(NewPageModel.GetInstance(), true);
            base.CreateViewModel(tile);
        }

        public override void CreateView(FluxView myView)
        {
            TabMediaView tabMediaView = new TabMediaView(ViewModel as MultiViewModel);
            tabMediaView.CreateViews(myView);
            // MainView holds a TabMediaView, which Update checks against MediaView.
            MainView = tabMediaView;
        }

        public override void Update(Tile tile)
        {
            FSLogger.DebugC("Update %s1 - %s2", ClassID, InstanceID);
            base.Update(tile);
            // UpdateBackGround is called only if this type check passes.
            if (MainView is MediaView)
            {
                (MainView as MediaView).UpdateBackGround();
            }
        }
    }
}
