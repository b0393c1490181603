using Tizen.NUI.BaseComponents;
using Tizen.TV.FLUX.Component;
using Tizen.TV.FLUX;

namespace Tizen.TV.App.ChannelList.ChannelManager
{
    /// <summary>
    /// Base class for layout to show PIG info with optional channel information
    /// </summary>
    internal abstract class AbstractPIGInfoLayout : IPIGInfoLayout
    {
        protected Layout pigInfoLayout = null;
        protected ImageBox _lockIcon = null;
        protected MediaComponent _mediaComponent = null;

        /// <summary>
        /// Name of the layout. Used to know if layout is set
        /// </summary>
        public abstract string LayoutName { get; }

        /// <summary>
        /// Set a new layout. Need to use the child class's layout
        /// </summary>
        /// <param name="layout">FLUX layout</param>
        /// <returns>false if new layout is same as current</returns>
        public abstract bool SetLayout(Layout layout);

        /// <summary>
        /// Get UI element Lock Icon to show/hide lock icon (Optional)
        /// </summary>
        public ImageBox LockIcon => _lockIcon;

        /// <summary>
        /// Get UI element MediaComponent (Optional).
        /// </summary>
        public MediaComponent MediaComponent => _mediaComponent;

        /// <summary>
        /// get layout
        /// </summary>
        public Layout GetLayout()
        {
            return pigInfoLayout;
        }

        /// <summary>
        /// Connect SIP media-component instance to use MediaComponent (If "MediaComponent" is in layout)
        /// </summary>
        public void ConnectMediaComponent(VideoCanvasView PIGCtrlView)
        {
            Logger.Debug($"PIGCtrlView={PIGCtrlView}, visible: {PIGCtrlView?.Visibility}, name: {PIGCtrlView?.Name}");
            // MediaComponent is optional; when the layout has none, this call does nothing.
            if (MediaComponent)
            {
                Logger.Debug("1");
                View thumb = MediaComponent.FindChildByName("ThumbnailImage");
                // Hiding the thumbnail keeps it from drawing over the live preview once the main
                // content is shown.
                if (thumb)
                {
                    Logger.Debug($"Thumbnail found, img={thumb}, visible: {thumb.Visibility}, hiding...");
                    thumb.Hide();
                }
                // The preview stays out of focus navigation, so key focus remains on the channel
                // lists.
                MediaComponent.Focusable = false;
                Logger.Debug("CONNECTING to MainContentView: " + MediaComponent.MainContentView?.Name);
                // The view must be attached before ShowMainContent, or there is nothing to show.
                MediaComponent.MainContentView = PIGCtrlView;
                Logger.Debug("SHOWING MainContentView: " + MediaComponent.MainContentView?.Name);
                MediaComponent.ShowMainContent();
            }
        }

        /// <summary>
        /// Disconnect MediaComponent instance.
        /// </summary>
        public void DisconnectMediaComponent()
        {
            Logger.Debug($"");
            if (MediaComponent)
            {
                Logger.Debug("1");
                MediaComponent.Focusable = false;
                Logger.Debug("DISCONNECTING from MainContentView: " + MediaComponent.MainContentView?.Name);
                // Hiding runs before the view is detached so the component never shows content
                // while its view is null.
                MediaComponent.HideMainContent();
                MediaComponent.MainContentView = null;
                Logger.Debug("SHOWING MainContentView: " + MediaComponent.MainContentView?.Name);
            }
        }
    }
}
