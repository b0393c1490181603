/*
 * Decides whether the auto motion menu is blocked. It is allowed only when the enable checker
 * reports it enabled and TCON_IS_BLEND_1080P_60HZ is 0; otherwise the disable message is shown and
 * true is returned. If the checker call itself fails, false is returned without any message.
 */
using Tizen.TV.Service.CoBA.Common;

using SC = Tizen.TV.System.Config;


namespace Tizen.Tv.App.CoBA.Components.Setting
{

    public sealed class AutoMotionCommon
    {
        public static bool ShowDisableInfomation ()
        {
            bool enable;
            if (!Singleton<CompSettingEnableChecker>.GetInstance().FlagMenuEnable(CompSettingEnableChecker.AUTO_MOTION, out enable))
            {
                FSLogger.ErrorC("CompSettingEnableChecker.FlagMenuEnable return false");
                return false;
            }

            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.TCON_IS_BLEND_1080P_60HZ,out var tcon_is_blend_1080p_60hz);

            if (enable == true && tcon_is_blend_1080p_60hz == 0)
            {
                return false;
            }

            CompSettingCommon.ShowDisableMessage();

            return true;
        }
    }
}
