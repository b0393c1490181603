/*
 * Checks the enable flag for the energy saving entry and, only when it reads as disabled, shows
 * the disable message and returns true. A failed flag lookup is logged and treated as enabled.
 */
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    public sealed class EnergySavingSolutionCommon
    {
        public static bool ShowDisableInfomation()
        {
            if (!Singleton<CompSettingEnableChecker>.GetInstance().FlagMenuEnable(CompSettingEnableChecker.ENERGY_SAVING_SOLUTION, out bool enable))
            {
                FSLogger.ErrorC("CompSettingEnableChecker.FlagMenuEnable return false");
                return false;
            }

            if (enable)
            {
                return false;
            }

            CompSettingCommon.ShowDisableMessage();
            return true;
        }
    }
}
