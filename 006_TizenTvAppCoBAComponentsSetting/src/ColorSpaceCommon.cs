/*
 * Does the same check as the caption helper but for the color space menu id. Returns true only
 * when the lookup succeeds, the menu is disabled and the disabled message has been shown.
 */
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    public sealed class ColorSpaceCommon
    {
        public static bool ShowDisableInfomation()
        {
            bool flagColorSpace = false;

            if (!Singleton<CompSettingEnableChecker>.GetInstance().FlagMenuEnable(CompSettingEnableChecker.COLOR_SPACE, out flagColorSpace))
            {
                FSLogger.ErrorC("CompSettingEnableChecker.FlagMenuEnable return false");
                return false;
            }

            // An enabled menu returns false without showing any message.
            if (flagColorSpace == true)
            {
                return false;
            }

            CompSettingCommon.ShowDisableMessage();
            return true;
        }
    }
}
