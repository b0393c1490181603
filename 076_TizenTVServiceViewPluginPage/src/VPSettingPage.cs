/*
 * Setting page: uses the same SystemMultiLayerViewModel over the NewPageModel singleton as the
 * menu page, but shows it through a SettingView. Update logs the call, runs the base update, then
 * sets the view model's root from RootTile.
 */
using Tizen.NUI;
using Tizen.TV.FLUX;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.ViewPlugin.Page
{
    internal class VPSettingPage : VPBasePage
    {
        public static readonly string CLASS_ID = "SysSingleLayer";

        public VPSettingPage(string classId, string instanceId)
                        : base(classId, instanceId)
        {
            FSLogger.DebugC("");
        }

        /// <summary>
        /// Hides VPBasePage.Alloc and builds a page with the "SysSingleLayer" class id.
        /// </summary>
        public static new ViewPluginPageBase Alloc(string instanceId)
        {
            FSLogger.DebugC("Alloc : %s1 %s2", instanceId, CLASS_ID);
            return new VPSettingPage(CLASS_ID, instanceId);
        }

        public override void Update(Tile tile)
        {
            FSLogger.DebugC("Update %s1 - %s2", ClassID, InstanceID);
            base.Update(tile);
            // Runs after base.Update; any other view model type is left untouched.
            if (ViewModel is SystemMultiLayerViewModel)
            {
                ((SystemMultiLayerViewModel)ViewModel).SetRoot(RootTile);
            }
        }

        public override void CreateViewModel(Tile tile)
        {
            // Must be assigned before base.CreateViewModel, which registers a non-null ViewModel
            // as an observer.
            ViewModel = new SystemMultiLayerViewModel(NewPageModel.GetInstance());
            base.CreateViewModel(tile);
            
        }

        public override void CreateView(FluxView myView)
        {
            // Built from the view model made in CreateViewModel, which Create runs first.
            SettingView settingView = new SettingView(ViewModel as SystemMultiLayerViewModel);
            settingView.CreateViews(myView);
            // Reset with false after CreateViews and before the view is stored as MainView.
            settingView.ResetView(false);
            MainView = settingView;
        }
    }
}
