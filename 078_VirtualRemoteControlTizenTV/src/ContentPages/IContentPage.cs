using VirtualRemoteControl.Core.Shared;

namespace VirtualRemoteControl.TizenTV.ContentPages
{
    /// <summary>
    /// The interface of the content page of the VirtualRemoteControl view
    /// </summary>
    public interface IContentPage
    {
        /// <summary>
        /// Create the content page
        /// </summary>
        void Create();

        /// <summary>
        /// Destroy the content page
        /// </summary>
        void Destroy();

        /// <summary>
        /// Process the external show request
        /// </summary>
        /// <param name="showReason">The reason of this show</param>
        /// <param name="caller">The launch source of the menu</param>
        /// <param name="category">The selected category of the menu</param>
        /// <param name="layout">The layout of the menu</param>
        /// <param name="blurview">The blur background view of the Window</param>
        void ProcessShowRequest(ShowReason showReason, CallerKind caller, CategoryKind category, LayoutKind layout, object blurview);

        /// <summary>
        /// Show the content page
        /// </summary>
        void Show();

        /// <summary>
        /// Hide the content page
        /// </summary>
        void Hide();

        /// <summary>
        /// Called when the Window did shown
        /// </summary>
        void OnWindowDidShow();

        /// <summary>
        /// Get the FLUX layout to be added into the Window
        /// </summary>
        object GetFluxLayout();

        /// <summary>
        /// Called when orientation or UI direction changes; a page with nothing to redraw may leave
        /// them empty.
        /// </summary>
        void OnOrientationChanged(ContentPageOrientation orientation);
        void OnUIDirectionChanged();
    }
}
