/*
 * Menu page: a SystemMultiLayerViewModel over the NewPageModel singleton, shown through a
 * MenuView. After each base update, the view model's root is set again from RootTile.
 */
using Tizen.NUI;
using Tizen.TV.FLUX;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.ViewPlugin.Page
{
    internal class VPMenuPage : VPBasePage
    {
        public static readonly string CLASS_ID = "SysMultiLayer";
        public VPMenuPage(string classId, string instanceId)
                        : base(classId, instanceId)
        {
            FSLogger.DebugC("");
        }

        /// <summary>
        /// Hides VPBasePage.Alloc and builds a page with the "SysMultiLayer" class id.
        /// </summary>
        public static new ViewPluginPageBase Alloc(string instanceId)
        {
            FSLogger.DebugC("Alloc : %s1 %s2", instanceId, CLASS_ID);
            return new VPMenuPage(CLASS_ID, instanceId);
        }

        public override void Update(Tile tile)
        {
            base.Update(tile);
            // Runs after base.Update, so the view model receives RootTile as the base update left
            // it.
            if (ViewModel is SystemMultiLayerViewModel)
            {
                ((SystemMultiLayerViewModel)ViewModel).SetRoot(RootTile);
            }
        }

        public override void CreateViewModel(Tile tile)
        {
            // Set before base.CreateViewModel so the base class registers it with NewPageModel.
            ViewModel = new SystemMultiLayerViewModel(NewPageModel.GetInstance());
            base.CreateViewModel(tile);
        }

        public override void CreateView(FluxView myView)
        {
            MenuView view = new MenuView(ViewModel as SystemMultiLayerViewModel);
            view.CreateViews(myView);
            // The view is reset with false once, after its views exist and before it becomes
            // MainView.
            view.ResetView(false);
            MainView = view;
        }
    }
}
