/*
 * Both methods read the wizard type from the shared WizardContext singleton and act only when it
 * is Hybrid_PnP, Initial or Sample_Hybrid2; for any other type they log an error and return.
 * LaunchLoading starts the wizard-loading app with no extra data, and FinishLoading writes a
 * loading-finish flag through WizardFileUtil.
 */
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.Wizard.Core.Utils;
namespace Tizen.TV.Service.Wizard.Core
{
    /// <summary>
    /// Manages Wizard loading
    /// </summary>
    internal sealed class WizardLoadingManager : Singleton<WizardLoadingManager>
    {
        /// <summary>
        /// Pt is common loading for native wizard initial setup
        /// </summary>
        public void LaunchLoading()
        {
            FSLogger.Info("GetWizardType:" + Singleton<WizardContext>.GetInstance().WizardType);
            // The context singleton is read again for each comparison; a wizard type outside these
            // three values stops here, so the loading app is not launched.
            if (Singleton<WizardContext>.GetInstance().WizardType != SetupTypes.Hybrid_PnP && SetupTypes.Initial != Singleton<WizardContext>.GetInstance().WizardType && SetupTypes.Sample_Hybrid2 != Singleton<WizardContext>.GetInstance().WizardType)
            {
                FSLogger.Error("WIZARD PNP scenario only support making WizardFluxLoading");
                return;
            }

            WizardLauncherUtil.LaunchApp("org.tizen.wizard-loading", null);
        }

        /// <summary>
        /// Pt is common loading for native wizard initial setup
        /// </summary>
        public void FinishLoading()
        {
            FSLogger.Info("GetWizardType:" + Singleton<WizardContext>.GetInstance().WizardType);
            // This is the same gate as in LaunchLoading, so a finish flag is made only for the
            // setup types that can launch the loading app.
            if (Singleton<WizardContext>.GetInstance().WizardType != SetupTypes.Hybrid_PnP && SetupTypes.Initial != Singleton<WizardContext>.GetInstance().WizardType && SetupTypes.Sample_Hybrid2 != Singleton<WizardContext>.GetInstance().WizardType)
            {
                FSLogger.Error("WIZARD PNP scenario only support making loading finish flag");
                return;
            }

            WizardFileUtil.MakeLoadingFinishFlag();
        }
    }
}
