/*
 * Media page: builds a MultiViewModel over the NewPageModel singleton, with false as its second
 * argument, and shows it through a MediaView. Each update also refreshes the view's background.
 */
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.ViewPlugin.Page
{
    internal class VPMediaPage : VPBasePage
    {
        public static readonly string CLASS_ID = "MultiMediaLayer";
        public VPMediaPage(string classId, string instanceId)
                        : base(classId, instanceId)
        {
            FSLogger.DebugC("");
        }

        /// <summary>
        /// Hides VPBasePage.Alloc and builds a page with the "MultiMediaLayer" class id.
        /// </summary>
        public static new ViewPluginPageBase Alloc(string instanceId)
        {
            FSLogger.DebugC("Alloc : %s1 %s2", instanceId, CLASS_ID);
            return new VPMediaPage(CLASS_ID, instanceId);
        }

        public override void CreateViewModel(Tile tile)
        {
            // Assigned before the base call, so the base class finds it and registers it as an
            // observer.
            ViewModel = new MultiViewModel(NewPageModel.GetInstance(), false);
            base.CreateViewModel(tile);
        }

        public override void CreateView(FluxView myView)
        {
            // The as-cast hands the view the same MultiViewModel that CreateViewModel assigned.
            MediaView mediaView = new MediaView(ViewModel as MultiViewModel);
            mediaView.CreateViews(myView);
            MainView = mediaView;
        }

        public override void Update(Tile tile)
        {
            FSLogger.DebugC("Update %s1 - %s2", ClassID, InstanceID);
            base.Update(tile);
            // The type check skips the background refresh when MainView is null or is not a
            // MediaView.
            if (MainView is MediaView)
            {
                (MainView as MediaView).UpdateBackGround();
            }
        }
    }
}
