/*
 * Decides whether the game mode quick setting may open and, when it may not, which explanation to
 * show. ShowDisableInfomation is the gate. GameModeSettingMenuItem.OnSelected launches the
 * Settings app at the game mode menu only when the gate returns false, which happens only when the
 * settings service reports that menu enabled. Otherwise the gate checks the current input source
 * and picture mode, then uses IsCurrentSourceExternalDevice and IsCloudGame to pick the message
 * text. FlagSupportAutoMode separately reports whether auto game mode applies to the current HDMI
 * input, using two feature-config values that are read once and cached in static fields shared by
 * all callers.
 */
using Config = Tizen.TV.System.Config;
using System;
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.Core.Util;
using Tizen.TV.Broadcast.TVService.API.Interface;
using Tizen.TV.System.Avoc;
using Tizen.TV.Service.Settings;
using Tizen.TV.System;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Broadcast.TVService;
using Tizen.TV.Broadcast.TVService.Types;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    public sealed class GameModeCommon
    {
        /// <summary>
        /// Inputs that count as external devices when ShowDisableInfomation picks its message; any
        /// source not listed here gets the "only available when connected with external device"
        /// text.
        /// </summary>
        private static readonly List<Source> ExternalDeviceSupportSourceList = new List<Source>()
        {
            Source.UsbTypeC,
            Source.HDMI1,
            Source.HDMI2,
            Source.HDMI3,
            Source.HDMI4,
            Source.Hdmi1_Side,
            Source.Hdmi2_Side,
            Source.Hdmi3_Side,
            Source.Hdmi4_Side,
            Source.DisplayPort
        };

        private static bool IsCloudGame()
        {
            // The Avoc query runs inside a CheckDeadlock scope, and the using disposes it on every
            // exit path, including the early return of true.
            using (new CheckDeadlock("CurrentGameMode"))
            {
                try
                {
                    // Only the live game-mode value is read; a non-zero return code, any mode
                    // other than Cloud, or an exception all end in false.
                    LibavocEnum.AvocGameModee gameMode = 0;
                    if (Avocd.AvocGetGameMode(LibavocEnum.AvocSaveTypee.Live, out gameMode) == 0)
                    {
                        if (gameMode == LibavocEnum.AvocGameModee.Cloud)
                        {
                            return true;
                        }
                    }
                }
                catch (Exception ex)
                {
                    FSLogger.Exception(ex);
                }
                return false;
            }
        }

        private static bool IsCurrentSourceExternalDevice()
        {
            // The source is queried through CompSettingCommon rather than reusing the value read
            // in ShowDisableInfomation, so the two lookups are independent.
            if (ExternalDeviceSupportSourceList.Contains(CompSettingCommon.CurrentSource()))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns true when it has shown a message and the caller must not open the setting.
        /// Example: the service is ready, FlagMenuEnable succeeds with enable false, and the source
        /// is HDMI1, not in See Colors and not cloud gaming. The box then shows the generic
        /// not-available text with one Close button, and the method returns true.
        /// </summary>
        public static bool ShowDisableInfomation()
        {
            if (Tizen.TV.Service.Settings.Settings.FlagServiceReady())
            {
                bool enable;

                // If FlagMenuEnable fails, its out value is ignored and the method falls through
                // to the checks below, just as when enable is false.
                if (Singleton<CompSettingEnableChecker>.GetInstance()
                    .FlagMenuEnable(CompSettingEnableChecker.GAME_MODE, out enable))
                {
                    if (enable)
                    {
                        return false;
                    }
                }
            }
            else
            {
                // Without the settings service no further checks run; the generic disable message
                // is shown at once.
                CompSettingCommon.ShowDisableMessage();
                return true;
            }
            try
            {
                using (new CheckDeadlock("Check See Color"))
                {
                    // currentSource stays Source.Default when the TV service reports itself
                    // terminated, and the See Colors test below is skipped whenever the source's
                    // numeric value is zero.
                    Source currentSource = Source.Default;
                    IServiceUtility util = TVServiceAPI.Instance().CreateServiceUtility();
                    bool tvTerminated = false;
                    util.IsTvsTerminated(ref tvTerminated);
                    if (tvTerminated == false)
                    {
                        // The source control is disposed right after its single read.
                        using (ISourceControl source = TVServiceAPI.Instance()
                                   .CreateSourceControl(Profile.Main, 0))
                        {
                            source.GetCurrentSourceInfo(ref currentSource);
                        }
                    }

                    FSLogger.DebugC("currentSource: " + FSLogger.GetEnumName(currentSource));
                    if ((int)currentSource != 0)
                    {
                        LibavocEnum.AvocPictureModee avocPictureMode;
                        Picture.GetCurrentPictureMode(out avocPictureMode);
                        FSLogger.DebugC("avocPictureMode: " + FSLogger.GetEnumName(avocPictureMode));
                        // Values of two different enum types are compared through their integers.
                        // A match means See Colors mode blocks game mode, and the standard disable
                        // message replaces the message box.
                        if ((int)avocPictureMode == (int)PictureModeCommon.PictureMode.SeeColors)
                        {
                            //AVOC_PICTURE_MODE_SEECOLOR
                            CompSettingCommon.ShowDisableMessage();
                            return true;
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                // An exception in the source or picture query is only logged; the method still
                // goes on to build and show the message box.
                FSLogger.Exception(exception);
            }

            // Message priority: a non-external source wins over cloud gaming, and the generic
            // not-available text remains only for an external source that is not in cloud game
            // mode.
            string descriptionString = ResourceGameMode.Text(ResourceGameMode.TextType.NotAvailable);
            if (IsCurrentSourceExternalDevice() == false)
            {
                descriptionString = ResourceGameMode.Text(ResourceGameMode.TextType.OnlyAvailableWhenConnectedWithExternalDevice);
            }
            else if (IsCloudGame())
            {
                descriptionString = ResourceGameMode.Text(ResourceGameMode.TextType.DoNotWorkInCloudGameNotSupport);
            }

            // The single Close button has a null action, so the box offers no path into the
            // setting.
            List<MessageBox.Button> buttons = new List<MessageBox.Button>
            {
                new MessageBox.Button(ResourceGameMode.Text(ResourceGameMode.TextType.Close), null)
            };
            CompSettingCommon.ShowMessageBox(descriptionString, buttons);

            return true;
        }

        /// <summary>
        /// True only when the configured game-mode value is non-zero and the current source is one
        /// of the eight HDMI inputs not used as the HDBT port. Example: config value 2, source
        /// Hdmi2_Side, HDBT supported on port 6 gives false; the same setup with port 3 gives true.
        /// </summary>
        public static bool FlagSupportAutoMode()
        {
            int gameMode;
            if (FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.GameMode, out gameMode) == false)
            {
                FSLogger.DebugC("Get IntKey.GameMode is failed");
                return false;
            }
            FSLogger.DebugC("gameMode, 0 do not support Auto, 1,2,3 support Auto: " + gameMode);
            if (gameMode == 0)
            {
                return false;
            }
            try
            {
                // Ports 1 to 4 map to HDMI1 to HDMI4 and ports 5 to 8 to the side HDMI inputs.
                // Every other source, including UsbTypeC and DisplayPort, reaches default and ends
                // in false.
                Source source = CompSettingCommon.CurrentSource();
                switch (source)
                {
                    case Source.HDMI1:
                    {
                        if (IsSupportHdbtSource && HdbtPortNumber == 1)//HDBT1
                        {
                            FSLogger.InfoC("IsSupportHdbtSource && HdbtPortNumber == 1");
                            return false;
                        }
                        return true;
                    }
                    case Source.HDMI2:
                    {
                        if (IsSupportHdbtSource && HdbtPortNumber == 2)//HDBT2
                        {
                            FSLogger.InfoC("IsSupportHdbtSource && HdbtPortNumber == 2");
                            return false;
                        }
                        return true;
                    }
                    case Source.HDMI3:
                    {
                        if (IsSupportHdbtSource && HdbtPortNumber == 3)//HDBT3
                        {
                            FSLogger.InfoC("IsSupportHdbtSource && HdbtPortNumber == 3");
                            return false;
                        }
                        return true;
                    }
                    case Source.HDMI4:
                    {
                        if (IsSupportHdbtSource && HdbtPortNumber == 4)//HDBT4
                        {
                            FSLogger.InfoC("IsSupportHdbtSource && HdbtPortNumber == 4");
                            return false;
                        }
                        return true;
                    }
                    case Source.Hdmi1_Side:
                    {
                        if (IsSupportHdbtSource && HdbtPortNumber == 5)//HDBT5
                        {
                            FSLogger.InfoC("IsSupportHdbtSource && HdbtPortNumber == 5");
                            return false;
                        }
                        return true;
                    }
                    case Source.Hdmi2_Side:
                    {
                        if (IsSupportHdbtSource && HdbtPortNumber == 6)//HDBT6
                        {
                            FSLogger.InfoC("IsSupportHdbtSource && HdbtPortNumber == 6");
                            return false;
                        }
                        return true;
                    }
                    case Source.Hdmi3_Side:
                    {
                        if (IsSupportHdbtSource && HdbtPortNumber == 7)//HDBT7
                        {
                            FSLogger.InfoC("IsSupportHdbtSource && HdbtPortNumber == 7");
                            return false;
                        }
                        return true;
                    }
                    case Source.Hdmi4_Side:
                    {
                        if (IsSupportHdbtSource && HdbtPortNumber == 8)//HDBT8
                        {
                            FSLogger.InfoC("IsSupportHdbtSource && HdbtPortNumber == 8");
                            return false;
                        }
                        return true;
                    }
                    default:
                        break;
                }
            }
            catch (Exception exception)
            {
                FSLogger.Exception(exception);
            }
            // Reached for unlisted sources or after a logged exception.
            return false;
        }

        /// <summary>
        /// The feature flag is read once and cached in isSupportHdbtSource. If the read throws, the
        /// field stays null, false is returned and the read is retried on the next access.
        /// </summary>
        public static bool IsSupportHdbtSource
        {
            get
            {
                try
                {
                    if (isSupportHdbtSource == null)
                    {
                        isSupportHdbtSource = Config.system_info
                            .GetCustomBoolean("com.quavilor/featureconf/hdbt_source_support");
                    }
                    FSLogger.ErrorC("isSupportHdbtSource: " + (isSupportHdbtSource.GetValueOrDefault() ? "T" : "F"));
                    return (bool) isSupportHdbtSource;
                }
                catch (Exception exception)
                {
                    FSLogger.Error(exception);
                }
                return false;
            }
        }

        /// <summary>
        /// Cached the same way as IsSupportHdbtSource. On failure it returns -1, which matches none
        /// of ports 1 to 8 in FlagSupportAutoMode, so no HDMI input is excluded even with HDBT
        /// support on.
        /// </summary>
        public static int HdbtPortNumber
        {
            get
            {
                try
                {
                    if (hdbtPortNumber == null)
                    {
                        hdbtPortNumber = Config.system_info
                            .GetCustomInt("com.quavilor/featureconf/hdmi_port_for_hdbt");
                    }

                    FSLogger.ErrorC("hdbtPortNumber: " + (hdbtPortNumber ?? -1));

                    return (int) hdbtPortNumber;
                }
                catch (Exception exception)
                {
                    FSLogger.Error(exception);
                }
                return -1;
            }
        }

        /// <summary>
        /// Null means not yet read; once set, these static values are shared by every caller.
        /// </summary>
        private static bool? isSupportHdbtSource = null;
        private static int? hdbtPortNumber = null;
    }

    /// <summary>
    /// Quick-settings entry that opens game mode settings; the parent element is kept for the KPI
    /// report sent on selection.
    /// </summary>
    public sealed class GameModeSettingMenuItem : CompSettingMenuBase
    {
        private Tizen.TV.Service.CoBA.BPI.Element parent;

        public GameModeSettingMenuItem(Tizen.TV.Service.CoBA.BPI.Element parent, bool enable)
        {
            this.parent = parent;

            ID = "GameModeSetting";
            Enable = enable;
            SelectLoadingTime = 20;
        }

        public override void Update()
        {
            // The title is read from resources on each Update rather than fixed in the
            // constructor.
            Title = ResourceGameMode.Text(ResourceGameMode.TextType.SettingName);
        }

        public override string VoiceMenuCommandSid()
        {
            return "TV_SID_QUICKSETTINGS_GO_TO_GAMEMODE_SETTINGS";
        }

        /// <summary>
        /// The selection is reported to KPIManager before the gate check, so it is counted even
        /// when a disable message is shown instead of launching the Settings app.
        /// </summary>
        public override void OnSelected()
        {
            base.OnSelected();
            Tizen.TV.Service.CoBA.Core.KPIManager.SendMenuSelect(this, parent);
            if (GameModeCommon.ShowDisableInfomation())
            {
            }
            else
            {
                CompSettingCommon.LaunchSettingApp(CompSettingEnableChecker.GAME_MODE, CompSettingCommon.RelocateType.None);
            }
        }
    }
}
