using System;
using Tizen.TV.FLUX;

namespace Tizen.TV.Service.ViewPlugin.Page
{
    /// <summary>
    /// The base of a view plug-in page: made by its allocator with its class and instance id, created by
    /// <see cref="ViewPluginPageManager"/> on a view from its root tile (a page then makes its <see cref="ViewModel"/> and
    /// its <see cref="MainView"/>), updated, shown, hidden, focused, started, stopped and destroyed. The calls that
    /// concern the view go to its main view.
    /// </summary>
    public abstract class ViewPluginPageBase
    {
        protected ViewPluginPageBase(string classId, string instanceId)
        {
            ClassID = classId;
            InstanceID = instanceId;
        }

        public string ClassID { get; }

        public string InstanceID { get; }

        public FluxView MyView { get; protected set; }

        public Tile RootTile { get; protected set; }

        public PageViewModelBase ViewModel { get; protected set; }

        public PageViewBase MainView { get; protected set; }

        public bool Focused { get; protected set; }

        public bool Selected { get; protected set; }

        public virtual void Create(FluxView myView, Tile root)
        {
            MyView = myView;
            RootTile = root;
        }

        public virtual void CreateViewModel(Tile tile)
        {
        }

        public virtual void CreateView(FluxView myView)
        {
        }

        public virtual void Update(Tile tile)
        {
            RootTile = tile;
        }

        public virtual void Destroy()
        {
            MainView?.OnDestroy();
        }

        public virtual void Show(bool withAnimation)
        {
            MainView?.OnShow(withAnimation);
        }

        public virtual void Hide()
        {
            MainView?.OnHide();
        }

        public virtual void Start()
        {
            MainView?.Start();
        }

        public virtual void Stop(bool keepVM)
        {
            MainView?.Stop(keepVM);
        }

        public virtual void OnFocused(bool notifyEvent = true)
        {
            Focused = true;
            Selected = false;
        }

        public virtual void OnUnfocused(bool selected = false, bool notifyEvent = true)
        {
            Focused = false;
            Selected = selected;
        }

        public virtual void OnSelected()
        {
        }

        public virtual void OnFocusTransition(FocusState oldFocus, FocusState newFocus, bool animate)
        {
            MainView?.OnFocusTransition(oldFocus, newFocus, animate);
        }

        public virtual bool SetFocus(bool defaultFocus, Tile tile, bool withAni)
        {
            return MainView?.SetFocus(defaultFocus, tile, withAni) ?? false;
        }

        public virtual bool RequestMove(Tile tile, bool timeout = false)
        {
            return MainView?.RequestMove(tile, timeout) ?? false;
        }

        public virtual bool RequestMenu(Tile tile)
        {
            return MainView?.RequestMenu(tile) ?? false;
        }

        public virtual bool CancelMoveMode()
        {
            return MainView?.CancelMoveMode() ?? false;
        }

        public virtual void OnStateChanged(string state, object param1 = null, object param2 = null)
        {
            MainView?.OnStateChanged(state, param1, param2);
        }

        /// <summary>The preset the page's views use (none unless a page names one).</summary>
        public virtual void GetPresetInfo(out string presetKey, out Type presetType)
        {
            presetKey = null;
            presetType = null;
        }
    }
}
