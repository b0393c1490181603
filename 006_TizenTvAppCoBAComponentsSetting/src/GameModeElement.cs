/*
 * Builds the UI data for the game mode accelerator tile: a single-entry menu, a dim flag and a
 * title chosen from sync-technology strings. Update regenerates UIJson from the current uiType,
 * the dim state and live Avoc and vconf readings, then calls the base update. The title depends on
 * the live game mode, a vconf detection value, the graphics card type reported by Avoc and two
 * feature-config entries. The boost flag is read only for the Auto UI type.
 */
using System.Collections.Generic;
using Config = Tizen.TV.System.Config;
using System;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.System.Avoc;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.System;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    internal sealed class GameModeElement : SettingAcceleratorElementBase
    {
        private ResourceGameMode.UIType uiType;

        /// <summary>
        /// Holds the inverse of the last enable value given to the constructor or UpdateEnable, and
        /// becomes the dim argument of ResourceGameMode.Data.
        /// </summary>
        private bool flagDim = false;

        public GameModeElement(Tizen.TV.Service.CoBA.Core.Component parent, ResourceGameMode.UIType type, bool enable)
            : base(parent)
        {
            Menu = new List<MenuItem>();
            Menu.Add(new GameModeSettingMenuItem(this, enable));
            uiType = type;
            flagDim = !enable;
        }

        public override void Update()
        {
            UIJson = UIData();
            base.Update();
        }

        public override void UpdateEnable(bool enable)
        {
            // Only the flag changes here; UIJson keeps its old dim state until the next Update
            // rebuilds it.
            UpdateMenu(enable);
            flagDim = !enable;
        }

        private string UIData()
        {
            var data = new ResourceGameMode.InputData();
            data.title = GenerateTitle();
            data.uiType = uiType;
            // Only the Auto UI type queries Avoc for the boost setting; every other type passes
            // false.
            switch ((int)uiType)
            {
                case (int)ResourceGameMode.UIType.Auto:
                    return ResourceGameMode.Data(data, flagDim, FlagGameModeBoost());
            }
            return ResourceGameMode.Data(data, flagDim, false);
        }

        private string GenerateTitle()
        {
            // A supportType of 0 or a non-VRR input gives the default title. Example: supportType
            // 2 with a VRR input and a card reported as type 1 returns
            // COM_MTR_SID_CAJUN_FREESYNC_P. On any other card, the same input gets the adaptive
            // sync text only when that feature flag is set.
            var supportType = Config.system_info
                .GetCustomInt("com.quavilor/featureconf/setting.menuitem.game.free_sync_support");
            if (supportType != 0 && IsVRRInput())
            {
                if (IsAMDGraphicCard())
                {
                    switch (supportType)
                    {
                        case 1:
                        {
                            return ResourceSettingHelper.Text("COM_MTR_SID_FREESYNC");
                        }
                        case 2:
                        {
                            return ResourceSettingHelper.Text("COM_MTR_SID_CAJUN_FREESYNC_P");
                        }
                        case 3:
                        {
                            return ResourceSettingHelper.Text("COM_MTR_SID_CAJUN_FREESYNC_P_PRO");
                        }
                        default:
                        {
                            return ResourceSettingHelper.Text("COM_SID_GAME_MODE_KR_MONITOR_ABBR_10");
                        }
                    }
                }
                else if (Config.system_info
                    .GetCustomBoolean("com.quavilor/featureconf/setting.menuitem.game.adaptive_sync_support"))
                {
                    return ResourceSettingHelper.Text("COM_MTR_SID_ADAPTIVE_SYNC");
                }
            }
            return ResourceSettingHelper.Text("COM_SID_GAME_MODE_KR_MONITOR_ABBR_10");
        }

        /// <summary>
        /// Requires a live game mode other than off and a readable vconf detection value with bit
        /// 0x4 or 0x8 set. Example: 4 or 12 pass and 3 fails. -1 is rejected before the bit test,
        /// which its all-ones pattern would otherwise pass.
        /// </summary>
        private bool IsVRRInput()
        {
            using (new CheckDeadlock("AvocGetGameMode"))
            {
                try
                {
                    LibavocEnum.AvocGameModee gameMode;
                    if (Avocd.AvocGetGameMode(LibavocEnum.AvocSaveTypee.Live, out gameMode) != 0) //SAVE_TYPE_LIVE
                    {
                        FSLogger.ErrorC("AvocGetGameMode failed.");
                        return false;
                    }
                    FSLogger.DebugC("AvocGetGameMode: " + gameMode);
                    if (gameMode == LibavocEnum.AvocGameModee.AVOC_GAME_MODE_OFF) //AVOC_GAME_MODE_OFF
                    {
                        return false;
                    }
                }
                catch (Exception exception)
                {
                    FSLogger.Exception(exception);
                    return false;
                }
            }
            int turnOnVrrInputMonitorInfo;
            // The vconf read runs after the CheckDeadlock scope has closed; a non-zero return code
            // means no VRR.
            if (Vconf.GetInt("memory/detection/game", out turnOnVrrInputMonitorInfo) != 0)
            {
                return false;
            }
            else if (turnOnVrrInputMonitorInfo != -1 &&
                     ((turnOnVrrInputMonitorInfo & 0x0000004)== 0x0000004 ||
                      (turnOnVrrInputMonitorInfo & 0x0000008) == 0x0000008))
            {
                FSLogger.DebugC("VRR signal detected");
                return true;
            }
            return false;
        }

        private bool IsAMDGraphicCard()
        {
            using (new CheckDeadlock("AvocGetGraphicCardType"))
            {
                try
                {
                    int type;
                    // Only a successful call reporting type 1 counts; an error code or an
                    // exception gives false.
                    if (Avocd.AvocGetGraphicCardType(out type) == LibavocEnum.AvocError.AVOC_ERROR_NONE)
                    {
                        FSLogger.DebugC("AvocGetGraphicCardType: " + type);
                        return type == 1;
                    }
                    else
                    {
                        FSLogger.ErrorC("AvocGetGraphicCardType failed.");
                    }
                }
                catch (Exception exception)
                {
                    FSLogger.Exception(exception);
                }
                return false;
            }
        }

        private bool FlagGameModeBoost()
        {
            using (new CheckDeadlock("FlagGameModeBoost"))
            {
                try
                {
                    LibavocEnum.AvocSettingOnOffe value;
                    // True only when the call succeeds and reports On; an error code, Off or an
                    // exception gives false.
                    if (Avocd.AvocGetGameBoost(out value) == LibavocEnum.AvocError.AVOC_ERROR_NONE)
                    {
                        FSLogger.DebugC("AvocGetGameBoost: " + FSLogger.GetEnumName(value));
                        if (value == LibavocEnum.AvocSettingOnOffe.On)
                        {
                            return true;
                        }
                    }
                    else
                    {
                        FSLogger.ErrorC("AvocGetGameBoost is failed");
                    }
                }
                catch (Exception exception)
                {
                    FSLogger.Exception(exception);
                }
                return false;
            }
        }
    }
}
