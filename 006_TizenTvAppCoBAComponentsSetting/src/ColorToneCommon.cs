/*
 * Looks up the color tone entry in the enable checker and shows the shared disabled message only
 * when the lookup succeeds and the returned flag is false. The result tells the caller whether the
 * message was shown.
 */
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Setting
{

    public sealed class ColorToneCommon
    {
        public static bool ShowDisableInfomation()
        {
            bool flagDim;
            if (!Singleton<CompSettingEnableChecker>.GetInstance().FlagMenuEnable(CompSettingEnableChecker.COLOR_TONE, out flagDim))
            {
                FSLogger.ErrorC("CompSettingEnableChecker.FlagMenuEnable return false");
                return false;
            }

            // A failed lookup or a true flag both return false with no message.
            if (flagDim)
            {
                return false;
            }

            CompSettingCommon.ShowDisableMessage();

            return true;
        }
    }
}
