namespace Tizen.TV.Service.ViewPlugin.Page
{
    /// <summary>
    /// A page's view (a <see cref="ViewPluginPageBase.MainView"/>), observing its view model; the page hands it its
    /// show, hide, focus, move and state calls. Each does nothing (or reports not handled) unless a view handles it.
    /// </summary>
    public abstract class PageViewBase
    {
        public virtual void OnNotify(PageViewModelEventArgs args)
        {
        }

        public virtual void CreateViews(object parent)
        {
        }

        public virtual void Start()
        {
        }

        public virtual void Stop(bool keepVM)
        {
        }

        public virtual void OnShow(bool withAni)
        {
        }

        public virtual void OnHide()
        {
        }

        public virtual void OnDestroy()
        {
        }

        public virtual void OnFocusTransition(FocusState oldFocus, FocusState newFocus, bool animate)
        {
        }

        public virtual bool SetFocus(bool defaultFocus, Tile curr, bool withAni)
        {
            return false;
        }

        public virtual Tile GetFocusedTile()
        {
            return null;
        }

        public virtual void OnStateChanged(string state, object param1, object param2 = null)
        {
        }

        public virtual bool RequestMove(Tile tile, bool timeout = false)
        {
            return false;
        }

        public virtual bool RequestMenu(Tile tile)
        {
            return false;
        }

        public virtual bool CancelMoveMode()
        {
            return false;
        }
    }
}
