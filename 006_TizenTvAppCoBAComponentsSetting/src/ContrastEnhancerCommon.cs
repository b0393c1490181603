/*
 * Decides whether a contrast enhancer selection must be blocked. It returns true only after
 * showing the disabled message for a disabled menu; when the enable lookup fails, it logs and
 * returns false, so the selection proceeds.
 */
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    public sealed class ContrastEnhancerCommon
    {
        public static bool ShowDisableInfomation()
        {
            bool flagEnable;
            if (!Singleton<CompSettingEnableChecker>.GetInstance().FlagMenuEnable(CompSettingEnableChecker.CONTRAST_ENHANCER, out flagEnable))
            {
                FSLogger.ErrorC("CompSettingEnableChecker.FlagMenuEnable return false");
                return false;
            }

            if (flagEnable)
                return false;

            CompSettingCommon.ShowDisableMessage();

            return true;
        }
    }
}
