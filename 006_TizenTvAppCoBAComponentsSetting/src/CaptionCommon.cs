/*
 * Asks the shared enable checker whether the caption menu is enabled. When it is disabled, shows
 * the common disabled-menu message and reports true.
 */
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    public sealed class CaptionCommon
    {
        public static bool ShowDisableInfomation()
        {
            bool flag = false;
            // A failed lookup is logged and returns false, so callers carry on as if the menu were
            // enabled.
            if (!Singleton<CompSettingEnableChecker>.GetInstance().FlagMenuEnable(CompSettingEnableChecker.CAPTION_MENU_ID, out flag))
            {
                FSLogger.ErrorC("CompSettingEnableChecker.FlagMenuEnable return false");
                return false;
            }

            if (flag == true)
            {
                return false;
            }

            CompSettingCommon.ShowDisableMessage();
            return true;
        }
    }
}
