using Tizen.NUI.BaseComponents;
using Tizen.TV.FLUX;

namespace Tizen.TV.Service.ViewPlugin.Page
{
    /// <summary>The test package's view plug-in pages: one page, "SamplePage", version 1.</summary>
    public sealed class Factory : IViewPluginFactory
    {
        public bool GetViewPlugin(ref ViewPluginPageVersionManager vvm)
        {
            return vvm.Add(SamplePage.CLASS_ID, new ViewPluginAgent(SamplePage.Alloc, 1), "a page named after its root tile");
        }
    }

    /// <summary>A page whose main view puts a view named after its root tile on the view it is created on.</summary>
    public sealed class SamplePage : ViewPluginPageBase
    {
        public const string CLASS_ID = "SamplePage";

        private SamplePage(string instanceId) : base(CLASS_ID, instanceId)
        {
        }

        public static ViewPluginPageBase Alloc(string instanceId) => new SamplePage(instanceId);

        public override void Create(FluxView myView, Tile root)
        {
            base.Create(myView, root);
            CreateView(myView);
        }

        public override void CreateView(FluxView myView)
        {
            MainView = new SampleView(myView, RootTile);
        }
    }

    /// <summary>The sample page's view: shown and hidden with the page (a shown page has ended loading), focused on a
    /// default focus request; a Return on it selects its root tile.</summary>
    public sealed class SampleView : PageViewBase
    {
        private readonly View view;

        public SampleView(View parent, Tile root)
        {
            view = new View { Name = root.ID, Focusable = true };
            view.KeyEvent += (s, e) =>
            {
                if (e.Key.State != Tizen.NUI.Key.StateType.Down || e.Key.KeyPressedName != "Return")
                {
                    return false;
                }
                root.Selected?.Invoke();
                return true;
            };
            parent.Add(view);
        }

        public override void OnShow(bool withAni)
        {
            view.Show();
            CurrentState.PageLoadingCompletedInvoke();
        }

        public override void OnHide() => view.Hide();

        public override bool SetFocus(bool defaultFocus, Tile curr, bool withAni)
        {
            if (defaultFocus)
            {
                Tizen.NUI.FocusManager.Instance.SetCurrentFocusView(view);
            }
            return defaultFocus;
        }
    }
}
