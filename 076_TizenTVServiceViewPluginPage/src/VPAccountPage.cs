/*
 * VPAccountPage is a page plugin that pairs a MultiLayerViewModel with an AccountView. Alloc
 * builds instances under the class id "FloatingPage". CreateViewModel creates the view model
 * before base setup, Update re-roots it at the page's root tile after the base update, and
 * CreateView builds and resets an AccountView and stores it as MainView.
 */
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component.Extension;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.ViewPlugin.Common;

using Tizen.TV.Service.CoBA.Core;

namespace Tizen.TV.Service.ViewPlugin.Page
{
    internal class VPAccountPage : VPBasePage
    {
        public static readonly string CLASS_ID = "FloatingPage";

        public VPAccountPage(string classId, string instanceId) : base(classId, instanceId)
        {
            FSLogger.DebugC("");
        }

        public static ViewPluginPageBase Alloc(string instanceId)
        {
            FSLogger.DebugC("Alloc : %s1 %s2", instanceId, CLASS_ID);
            return new VPAccountPage(CLASS_ID, instanceId);
        }

        public override void Update(Tile tile)
        {
            base.Update(tile);
            (ViewModel as MultiLayerViewModel)?.SetRoot(RootTile);
        }

        public override void CreateViewModel(Tile tile)
        {
            // The view model is assigned before base.CreateViewModel runs.
            ViewModel = new MultiLayerViewModel(NewPageModel.GetInstance());
            base.CreateViewModel(tile);
        }

        public override void CreateView(FluxView myView)
        {
            // If ViewModel is not a MultiLayerViewModel, the cast yields null for AccountView.
            AccountView accountView = new AccountView(ViewModel as MultiLayerViewModel);
            accountView.CreateViews(myView);
            accountView.ResetView(false);
            MainView = accountView;
        }
    }
}
