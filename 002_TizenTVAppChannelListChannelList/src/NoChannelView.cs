/*
 * Shows the screen for when there are no channels inside the main layout, and handles its two
 * buttons through the shared EventManager. The constructor subscribes three handlers and Dispose
 * removes the same three, so callbacks keep arriving until Dispose runs. Show takes the no-channel
 * layout from the main layout, fills its texts, hides the category and favorite panels and focuses
 * the scan button. Both buttons end by sending AppMinimalize; the scan button first launches the
 * channel search app.
 */
using Tizen.NUI.BaseComponents;
using TextResources = Tizen.TV.App.ChannelList.ChannelListTextResources.TextResources;

using Tizen.TV.App.ChannelList.Common;
using System.Diagnostics;

namespace Tizen.TV.App.ChannelList.ChannelList
{
    public class NoChannelView
    {
        private NoChannelLayout noChannelLayout = null;
        public NoChannelView()
        {
            Logger.Debug();

            // A change of the app's orientation rebuilds the whole view through Show, so the texts and focus
            // are set again each time.
            EventManager.Instance.RegisterEvent(
                            Common.Event.AppOrientationChanged, AppOrientationChanged, null);

            EventManager.Instance.RegisterEvent(
                                        Common.Event.NoChannelsLayoutScanButtonClicked,
                                        ScanButtonClicked, null);

            EventManager.Instance.RegisterEvent(
                                        Common.Event.NoChannelsLayoutCancelButtonClicked,
                                        CancelButtonClicked, null);
        }

        /// <summary>
        /// Passes the same event, handler and user data as each registration in the constructor, so
        /// that exactly those subscriptions are removed.
        /// </summary>
        internal void Dispose()
        {
            Logger.Debug();
            EventManager.Instance.UnregisterEvent(
                                       Common.Event.AppOrientationChanged,
                                       AppOrientationChanged, null);

            EventManager.Instance.UnregisterEvent(
                                        Common.Event.NoChannelsLayoutScanButtonClicked,
                                        ScanButtonClicked, null);

            EventManager.Instance.UnregisterEvent(
                                        Common.Event.NoChannelsLayoutCancelButtonClicked,
                                        CancelButtonClicked, null);
        }

        private void AppOrientationChanged(object eventData, object userData)
        {
            Logger.Debug();
            Show();
        }
        internal void Show()
        {
            Logger.Debug();
            // Only the reference is dropped here; the field is then replaced by whatever
            // GetNoChannelLayout returns next.
            if (noChannelLayout != null)
            {
                Logger.Debug("Clear old noChannelLayout");
                noChannelLayout = null;
            }

            // Debug.Assert is compiled only into debug builds; in release builds a null MainLayout
            // instead throws on the next line.
            Debug.Assert(ChannelListApp.LayoutManager.MainLayout != null, "ChannelListApp.LayoutManager.MainLayout is null");
            noChannelLayout = ChannelListApp.LayoutManager.MainLayout.GetNoChannelLayout();

            noChannelLayout.TextBox.Text = TextResources.Resources.TV_SID_CH_TRY_PERFORMING_CHANNEL_SCAN_CHANGING_LEFT;
            noChannelLayout.ScanButton.Text = TextResources.Resources.TV_SID_SCAN_NOW;
            noChannelLayout.CancelButton.Text = TextResources.Resources.UID_CANCEL;

            ChannelListApp.LayoutManager.SetCategoryVisibility(false);
            ChannelListApp.LayoutManager.SetFavoriteVisibility(false);

            // Focus is set after the texts and panel visibility, so key navigation starts from the
            // scan button each time the view is built.
            Tizen.NUI.FocusManager.Instance.SetCurrentFocusView(noChannelLayout.ScanButton);
            Logger.Debug();
        }

        private void CancelButtonClicked(object eventData, object userData)
        {
            Logger.Debug("Minimalize");
            EventManager.Instance.SendEvent(Common.Event.AppMinimalize, null);
        }

        private void ScanButtonClicked(object eventData, object userData)
        {
            Logger.Debug("launching search");
            // The search app is launched before the minimize event is sent, so the launch request
            // goes out while this app is still in front.
            AppLauncher.LaunchApp("org.tizen.channel-search", null, "");
            EventManager.Instance.SendEvent(Common.Event.AppMinimalize, null);
        }
    }
}
