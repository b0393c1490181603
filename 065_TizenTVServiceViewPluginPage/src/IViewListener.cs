namespace Tizen.TV.Service.ViewPlugin.Page
{
    /// <summary>
    /// A listener registered with <see cref="ViewEventHandler"/>: true when it has handled the view event.
    /// </summary>
    public interface IViewListener
    {
        bool OnViewEvent(ViewEvent e, ViewEventArgs args);
    }
}
