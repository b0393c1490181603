/*
 * Fills a ViewPluginVersionManager with the view plugin classes this module provides.
 * GetViewPlugin passes each class's CLASS_ID, DOXYGEN text and Alloc delegate to AddViewPlugin in
 * a fixed order. AddViewPlugin wraps the delegate in a ViewPluginAgent stamped with one shared
 * version number and adds it under the class ID. A failed add is logged and does not stop the
 * remaining registrations.
 */
using Tizen.TV.Service;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;

namespace Tizen.TV.Service.ViewPlugin
{
    public sealed class Factory : IViewPluginFactory
    {
        /// <summary>
        /// Every agent built by this factory carries this same version number, so changing it
        /// affects all registered classes at once.
        /// </summary>
        private static readonly int version = 100;

        /// <summary>
        /// Always returns true, even when some individual adds were rejected; a failure shows up
        /// only as an error log entry. The manager is passed by ref only to be forwarded to
        /// AddViewPlugin.
        /// </summary>
        public bool GetViewPlugin(ref ViewPluginVersionManager vvm)
        {
            FSLogger.DebugC("Add Full Edenview ViewPlugin");

            // Each call registers one class. A new view plugin needs its own line here with its
            // three static members, or the manager will not know its class ID.
            this.AddViewPlugin(ref vvm, VPLauncherImageView.CLASS_ID, VPLauncherImageView.DOXYGEN, VPLauncherImageView.Alloc);
            this.AddViewPlugin(ref vvm, VPLauncherContentView.CLASS_ID, VPLauncherContentView.DOXYGEN, VPLauncherContentView.Alloc);
            this.AddViewPlugin(ref vvm, VPSystemEditView.CLASS_ID, VPSystemEditView.DOXYGEN, VPSystemEditView.Alloc);
            this.AddViewPlugin(ref vvm, VPSetupPreview.CLASS_ID, VPSetupPreview.DOXYGEN, VPSetupPreview.Alloc);
            this.AddViewPlugin(ref vvm, VPTopBannerImageView.CLASS_ID, VPTopBannerImageView.DOXYGEN, VPTopBannerImageView.Alloc);
            this.AddViewPlugin(ref vvm, VPHomeImageTextView.CLASS_ID, VPHomeImageTextView.DOXYGEN, VPHomeImageTextView.Alloc);
            this.AddViewPlugin(ref vvm, VPHomeImageTitleView.CLASS_ID, VPHomeImageTitleView.DOXYGEN, VPHomeImageTitleView.Alloc);
            this.AddViewPlugin(ref vvm, VPHomeImageView.CLASS_ID, VPHomeImageView.DOXYGEN, VPHomeImageView.Alloc);
            this.AddViewPlugin(ref vvm, VPHomeInternetImageView.CLASS_ID, VPHomeInternetImageView.DOXYGEN, VPHomeInternetImageView.Alloc);
            this.AddViewPlugin(ref vvm, VPLiveTVRecommendedChPreview.CLASS_ID, VPLiveTVRecommendedChPreview.DOXYGEN, VPLiveTVRecommendedChPreview.Alloc);
            this.AddViewPlugin(ref vvm, VPLauncherIconTitleView.CLASS_ID, VPLauncherIconTitleView.DOXYGEN, VPLauncherIconTitleView.Alloc);
            this.AddViewPlugin(ref vvm, VPHomeSettingIconView.CLASS_ID, VPHomeSettingIconView.DOXYGEN, VPHomeSettingIconView.Alloc);
            this.AddViewPlugin(ref vvm, VPHomeRoundRectIconView.CLASS_ID, VPHomeRoundRectIconView.DOXYGEN, VPHomeRoundRectIconView.Alloc);
            this.AddViewPlugin(ref vvm, VPHomeSourceIconView.CLASS_ID, VPHomeSourceIconView.DOXYGEN, VPHomeSourceIconView.Alloc);
            this.AddViewPlugin(ref vvm, VPLauncherIconView.CLASS_ID, VPLauncherIconView.DOXYGEN, VPLauncherIconView.Alloc);
            this.AddViewPlugin(ref vvm, VPHomeLiveTVDefaultChView.CLASS_ID, VPHomeLiveTVDefaultChView.DOXYGEN, VPHomeLiveTVDefaultChView.Alloc);
            this.AddViewPlugin(ref vvm, VPHomeFunctionIconView.CLASS_ID, VPHomeFunctionIconView.DOXYGEN, VPHomeFunctionIconView.Alloc);
            this.AddViewPlugin(ref vvm, VPButtonView.CLASS_ID, VPButtonView.DOXYGEN, VPButtonView.Alloc);
            this.AddViewPlugin(ref vvm, VPLauncherEditView.CLASS_ID, VPLauncherEditView.DOXYGEN, VPLauncherEditView.Alloc);
            this.AddViewPlugin(ref vvm, VPLauncherADView.CLASS_ID, VPLauncherADView.DOXYGEN, VPLauncherADView.Alloc);
            this.AddViewPlugin(ref vvm, VPPreferenceSetupView.CLASS_ID, VPPreferenceSetupView.DOXYGEN, VPPreferenceSetupView.Alloc);
            this.AddViewPlugin(ref vvm, VPOnNowSetupView.CLASS_ID, VPOnNowSetupView.DOXYGEN, VPOnNowSetupView.Alloc);
            this.AddViewPlugin(ref vvm, VPHomeBookMarkView.CLASS_ID, VPHomeBookMarkView.DOXYGEN, VPHomeBookMarkView.Alloc);
            this.AddViewPlugin(ref vvm, VPLauncherMovableView.CLASS_ID, VPLauncherMovableView.DOXYGEN, VPLauncherMovableView.Alloc);
            this.AddViewPlugin(ref vvm, VPHomeVideoView.CLASS_ID, VPHomeVideoView.DOXYGEN, VPHomeVideoView.Alloc);
            this.AddViewPlugin(ref vvm, VPHomeVideoRecentView.CLASS_ID, VPHomeVideoRecentView.DOXYGEN, VPHomeVideoRecentView.Alloc);
            this.AddViewPlugin(ref vvm, VPTopBannerSetupView.CLASS_ID, VPTopBannerSetupView.DOXYGEN, VPTopBannerSetupView.Alloc);
            this.AddViewPlugin(ref vvm, VPMenuTopPreview.CLASS_ID, VPMenuTopPreview.DOXYGEN, VPMenuTopPreview.Alloc);
            this.AddViewPlugin(ref vvm, VPTabview.CLASS_ID, VPTabview.DOXYGEN, VPTabview.Alloc);
            this.AddViewPlugin(ref vvm, VPVirtualScreenView.CLASS_ID, VPVirtualScreenView.DOXYGEN, VPVirtualScreenView.Alloc);
            this.AddViewPlugin(ref vvm, VPTopBannerAccountView.CLASS_ID, VPTopBannerAccountView.DOXYGEN, VPTopBannerAccountView.Alloc);
            this.AddViewPlugin(ref vvm, VPLauncherAccountMessageView.CLASS_ID, VPLauncherAccountMessageView.DOXYGEN, VPLauncherAccountMessageView.Alloc);
            this.AddViewPlugin(ref vvm, VPTopBannerImmersiveView.CLASS_ID, VPTopBannerImmersiveView.DOXYGEN, VPTopBannerImmersiveView.Alloc);


            // Reached after every registration call has run, whatever their individual results.
            return true;
        }

        /// <summary>
        /// The classID is also the key for Add, so a repeated ID is handled by the manager's Add
        /// and seen here only as its boolean result.
        /// </summary>
        private void AddViewPlugin(ref ViewPluginVersionManager vvm, string classID, string doxygen, DelegateFork function)
        {
            // The agent pairs the allocation delegate with the shared version before it is stored
            // together with the doc string.
            if (!vvm.Add(classID, new ViewPluginAgent(function, version), doxygen))
            {
                FSLogger.ErrorC($"Add {classID} failed");
            }
            // Written on both paths of the check above, so the log alone does not show whether an
            // add succeeded.
            FSLogger.ErrorC($"Add :{classID}, version :{version} Pass");
        }
    }
}
