/*
 * Decides whether an audio language setting must be refused, and shows the shared disable message
 * when it is.
 */
using Tizen.TV.Broadcast.TVService;
using Tizen.TV.Broadcast.TVService.Types;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    public sealed class AudioLangCommon
    {
        public static bool ShowDisableInfomation(bool flagDim)
        {
            if(!Singleton<CompSettingEnableChecker>.GetInstance().FlagMenuEnable(CompSettingEnableChecker.AUDIO_LANGUAGE_DVB_MENU_ID, out bool isDvbEnable))
            {
                FSLogger.ErrorC("CompSettingEnableChecker.FlagMenuEnable return false");
                return false;
            }

            if(!Singleton<CompSettingEnableChecker>.GetInstance().FlagMenuEnable(CompSettingEnableChecker.AUDIO_LANGUAGE_ISDB_MENU_ID, out bool isIsdbEnable))
            {
                FSLogger.ErrorC("CompSettingEnableChecker.FlagMenuEnable return false");
                return false;
            }

            // The message is skipped only when both the DVB and ISDB menus are enabled and the
            // caller's item is not dimmed. If either lookup fails, false is returned at once and
            // no message appears.
            if (isDvbEnable && isIsdbEnable && !flagDim)
            { 
                return false;
            }

            CompSettingCommon.ShowDisableMessage();
            return true;
        }
    }
}
