/*
 * Static picture-mode helpers shared by the setting components: reading the current mode from
 * Avocd, probing whether picture modes are supported, tracking the HDR type and per-mode
 * calibration status, building the guide message for a disabled menu, and launching the
 * custom-picture app. State is shared through static fields. HdrType is refreshed by UpdateHdrType
 * and read by PictureModeElement.Update. The calibration map is replaced by UpdateCallibrate and
 * queried by FlagCallibrate under one lock. Native calls are wrapped in CheckDeadlock scopes and
 * mostly in try/catch, and many failures fall back to a neutral result instead of propagating.
 * Readers only see the last stored values, so the update methods need to run before UI data is
 * built.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.Application;
using Tizen.TV.Application.Utility;
using Tizen.TV.System;
using Tizen.TV.System.Avoc;
using Tizen.TV.System.Config;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Util;
using MessageBoxButton = Tizen.TV.Service.CoBA.BPI.MessageBox.Button;
using AvocPictureModee = Tizen.TV.System.Avoc.LibavocEnum.AvocPictureModee;
using AvocError = Tizen.TV.System.Avoc.LibavocEnum.AvocError;
using AvocHDRTypee = Tizen.TV.System.Avoc.LibavocEnum.AvocHDRTypee;
using AvocSettingOnOffe = Tizen.TV.System.Avoc.LibavocEnum.AvocSettingOnOffe;
using AvocSaveTypee = Tizen.TV.System.Avoc.LibavocEnum.AvocSaveTypee;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    public sealed class PictureModeCommon
    {
        /**
          * @brief Picture Mode Enum (from libavoc)
          */
        public enum PictureMode
        {
            //------- DEFAULT -------//
            Dynamic = 0x00010000,
            DynamicHdr = 0x00060008,
            MultiviewDynamic = 0x0005000C,
            Entertain = 0x00010005,
            DynamicPcHdr = 0x00070003,

            //------- STANDARD -------//
            Standard = 0x00010001,
            MultiviewStandard = 0x0005000D,
            StandardHdr = 0x00060000,
            PcStandard = 0x00070001,
            PcStandardHdr = 0x00070004,

            //------- MOVIE -------//
            Movie = 0x00010002,
            MultiviewMovie = 0x0005000F,
            MovieHdr = 0x00060001,
            CalNight = 0x00010003,
            CalDay = 0x00010004,
            CalNightHdr = 0x00060002,
            CalDayHdr = 0x00060003,
            RetailBright = 0x00050009,
            RetailDark = 0x0005000A,

            //------- GAME -------//
            Game = 0x0001000B,
            GameHdr = 0x00060006,
            GameHdrBasic = 0x00060009,
            GameHdrAdv = 0x0006000A,
            GameHdr10p = 0x0001000D,
            GameHdr10pAdv = 0x0001000F,
            PcGame = 0x00070002,
            PcGameHdr = 0x00070005,
            PcGameHdr10p = 0x0007000C,
            PcGameHdr10pAdv = 0x0007000D,
            PcGameHdrBasic = 0x0007000E,
            PcGameHdrAdv = 0x0007000F,
            GameOrg = 0x00070010,
            GameCustom1 = 0x00070011,
            GameCustom2 = 0x00070012,
            PcGameOrg = 0x00070013,
            PcGameCustom1 = 0x00070014,
            PcGameCustom2 = 0x00070015,

            //------- Boost Game -------//
            GameBoost = 0x00080000,
            GameBoostHdr = 0x00080001,

            //------- Free Sync Pro -------//
            GameFreeSyncPro = 0x00050010,
            GamePCFreeSyncPro = 0x00070007,
            GameHdrAmd = 0x00060007,
            GamePcHdrAmd = 0x00070006,

            GameRpg = 0x00050015,   // 327701
            GameRts = 0x00050016,   // 327702
            GameFps = 0x00050017,   // 327703
            GameSports = 0x00050018,    // 327704
            GamePcRpg = 0x00070008, //458760
            GamePcRts = 0x00070009, //458761
            GamePcFps = 0x0007000A, //458762
            GamePcSports = 0x0007000B,  //458763

            //------- etc -------//
            SeeColors = 0x00050007,

            //------- AI Customization -------//
            AdativePicture = 0x00090000,
            AdativePictureHdr = 0x00090001,
            ComfortPicture = 0x00090002,
            ComfortPictureHdr = 0x00090003,
            AICustomization = 0x00090004,
            AICustomizationHdr = 0x00090005,

            //------- For 24p Auto ----- -//
            FilmMaker = 0x000A0000,
            FilmMakerHdr = 0x000A0001,

            // Not supported Picture Mode
            Eco = 0x00010010,
            MultiviewEco = 0x0005001B,
            EcoHdr = 0x0006000B,
            NewHome = 0x00050019,
            TVAccess = 0x00050025,
            TVAccessGame = 0x00050026,
        }

        /// <summary>
        /// Shared current HDR type. It is written only by UpdateHdrType and read by
        /// PictureModeElement.Update when it builds UI data. It stays None until UpdateHdrType
        /// succeeds.
        /// </summary>
        public static ResourcePictureMode.HdrType HdrType { get; set; } = ResourcePictureMode.HdrType.None;
        /// <summary>
        /// Calibration status keyed by the int value of a PictureMode. A nonzero value counts as
        /// calibrated. Every read and replacement happens under calliLock.
        /// </summary>
        private static Dictionary<int, int> callibrateDic = new Dictionary<int, int>();
        private static object calliLock = new object();
        /// <summary>
        /// Cached result of the mirroring feature query. Null means not read yet, or the last read
        /// threw, in which case the next access tries again.
        /// </summary>
        private static bool? isMirroringLuxo = null;

        /*
         * 입력된 pictureMode가 뭔지 확인
         */
        public static PictureMode CurrentPictureMode()
        {
            AvocPictureModee avocPM;

            // If the read fails, the method returns Dynamic. It does not report the error.
            if (Tizen.TV.Service.CoBA.Core.Util.Picture.GetCurrentPictureMode(out avocPM))
            {
                FSLogger.DebugC("AvocGetPictureMode: %s1 /pictureMode: %s2", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, FSLogger.GetEnumName(avocPM), FSLogger.GetEnumName((PictureMode)avocPM));
                // The raw Avocd value is cast straight to PictureMode. A value with no matching
                // member still comes through as a number rather than being rejected.
                return (PictureMode)avocPM;
            }
            return PictureMode.Dynamic;
        }

        public static bool IsAICustomPictureMode()
        {
            PictureMode pictureMode = CurrentPictureMode();
            // Both the SDR and HDR AI customization members count as AI custom mode.
            return (pictureMode == PictureMode.AICustomization || pictureMode == PictureMode.AICustomizationHdr);
        }
        private static void ShowMessageBox(string message)
        {
            // The message box has a single OK button; null is passed as its second argument.
            List<MessageBoxButton> buttons = new List<MessageBoxButton>() {
                new MessageBoxButton(ResourcePictureMode.Text(ResourcePictureMode.TextType.OK), null)
            };
            CompSettingCommon.ShowMessageBox(message, buttons);
        }

        /// <summary>
        /// Returns true only when a disable message was found and shown. Callers can use false to
        /// go on with normal handling.
        /// </summary>
        public static bool ShowDisableInfomation(ResourcePictureMode.UIType uiType)
        {
            string msg;
            if (GetDisableMessage(uiType, out msg))
            {
                ShowMessageBox(msg);
                return true;
            }
            return false;
        }

        /// <summary>
        /// The message starts as the fallback guide text, which the retail and Standard cases fill
        /// through string.Format with three texts. It is only meaningful when the method returns
        /// true.
        /// </summary>
        private static bool GetDisableMessage(ResourcePictureMode.UIType uiType, out string message)
        {
            message = ResourcePictureMode.Text(ResourcePictureMode.TextType.FallbackGuide);

            switch (uiType)
            {
                // All four retail UI types share one message built from Retail, DemoMode and
                // StoreMode2023. They return true without consulting the enable checker.
                case ResourcePictureMode.UIType.RetailLow:
                case ResourcePictureMode.UIType.RetailMid:
                case ResourcePictureMode.UIType.RetailHigh:
                case ResourcePictureMode.UIType.RetailDefault:
                    message = string.Format(message,
                                        ResourcePictureMode.Text(ResourcePictureMode.TextType.Retail),
                                        ResourcePictureMode.Text(ResourcePictureMode.TextType.DemoMode),
                                        ResourcePictureMode.Text(ResourcePictureMode.TextType.StoreMode2023));
                    return true;
                // Standard fills the same template with Retail followed by Standard twice.
                case ResourcePictureMode.UIType.Standard: // Store design mode
                    message = string.Format(message,
                                        ResourcePictureMode.Text(ResourcePictureMode.TextType.Retail),
                                        ResourcePictureMode.Text(ResourcePictureMode.TextType.Standard),
                                        ResourcePictureMode.Text(ResourcePictureMode.TextType.Standard));
                    return true;
                default:
                    break;
            }

            bool retVal;
            // If the enable check itself fails, the method returns false, so no message box
            // appears even though the menu state is unknown.
            if (!Singleton<CompSettingEnableChecker>.GetInstance().FlagMenuEnable(CompSettingEnableChecker.PICTURE_MODE_MENU_ID, out retVal))
            {
                FSLogger.ErrorC("CompSettingEnableChecker.FlagMenuEnable return false");
                return false;
            }

            // A disabled picture-mode menu switches to the TV access guide text. An enabled menu
            // returns false.
            if (!retVal)
            {
                message = ResourcePictureMode.Text(ResourcePictureMode.TextType.TvAccessGuidePC);

                //It does not show TV Access  Guide message as below, when RTC get fail.
                if (uiType == ResourcePictureMode.UIType.TVACCESS_PROFILE)
                {
                    try
                    {
                        // Only whether this conversion throws matters here. A throw switches the
                        // message to the fail variant, and only for the TVACCESS_PROFILE UI type.
                        var utcTime = TimeUtil.ConvertToUtcTime(TimeUtil.CurrentTime);
                    }
                    catch (Exception) // RTC fail
                    {
                        message = ResourcePictureMode.Text(ResourcePictureMode.TextType.TvAccessGuideFail);
                    }
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// 연결된 CPU Chipset Model이 PQ 프로파일이 지원하고 있는지 체크하는 메소드
        /// </summary>
        public static bool FlagSupportPictureMode()
        {
            // Support is probed by asking Avocd about Dynamic only. Only AVOC_ERROR_NOT_SUPPORTED
            // yields false; other error codes and exceptions fall through to true.
            using (new CheckDeadlock("AvocCheckPictureModeByMode"))
            {
                try
                {
                    AvocError result = Avocd.AvocCheckPictureModeByMode((AvocPictureModee)PictureMode.Dynamic);
                    FSLogger.ErrorC("avocError: %s1, AvocExitNoSupport means OS Licensing", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, FSLogger.GetEnumName(result));
                    // DLP Mode PQ 미지원
                    if (result == AvocError.AVOC_ERROR_NOT_SUPPORTED)
                        return false;
                }
                catch (Exception ex)
                {
                    FSLogger.Exception(ex);
                }
            }

            return true;
        }

        /// <summary>
        /// Three checks run in order: the UI HDR config flag, then HDR status On, then the HDR
        /// type. Any failed check or exception leaves HdrType at None, so a stale value never
        /// survives a failed refresh.
        /// </summary>
        public static void UpdateHdrType()
        {
            if (!HdrSupport())
            {
                HdrType = ResourcePictureMode.HdrType.None;
                return;
            }

            if (!HdrStatus())
            {
                HdrType = ResourcePictureMode.HdrType.None;
                return;
            }

            using (new CheckDeadlock("AvocGetHdrType"))
            {
                try
                {
                    AvocHDRTypee hdrTypee = AvocHDRTypee.None;
                    if (Avocd.AvocGetHdrType(out hdrTypee) != AvocError.AVOC_ERROR_NONE)
                    {
                        FSLogger.ErrorC("AvocGetHdrType failed");
                        HdrType = ResourcePictureMode.HdrType.None;
                        return;
                    }
                    FSLogger.ErrorC("AvocGetHdrType: %s1", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, FSLogger.GetEnumName(hdrTypee));

                    switch (hdrTypee)
                    {
                        // HDR10Plus is folded into HDR10, so the UI does not tell the two apart.
                        // Example: an AvocGetHdrType result of HDR10Plus stores HdrType.HDR10.
                        case AvocHDRTypee.HDR10:
                        case AvocHDRTypee.HDR10Plus:
                            HdrType = ResourcePictureMode.HdrType.HDR10;
                            break;
                        case AvocHDRTypee.HLG:
                            HdrType = ResourcePictureMode.HdrType.HLG;
                            break;
                        case AvocHDRTypee.DolbyVisionStan:
                            HdrType = ResourcePictureMode.HdrType.DolbyVisionStan;
                            break;
                        case AvocHDRTypee.DolbyVisionLow:
                            HdrType = ResourcePictureMode.HdrType.DolbyVisionLow;
                            break;
                        // Any other Avocd HDR type, including None, is stored as None.
                        default:
                            HdrType = ResourcePictureMode.HdrType.None;
                            break;
                    }
                }
                catch (Exception ex)
                {
                    FSLogger.Exception(ex);
                    HdrType = ResourcePictureMode.HdrType.None;
                }
            }
        }

        /// <summary>
        /// Avocd fills the caller's dictionary by ref. On success a copy is stored, so later
        /// changes by the caller to its dictionary do not reach FlagCallibrate. On error the stored
        /// map is emptied, and every mode then reads as not calibrated. Exceptions from the Avocd
        /// call are not caught here.
        /// </summary>
        public static void UpdateCallibrate(Dictionary<int, int> pictureModes)
        {
            var errorcode = Avocd.AvocGetEzcalStatusByPmodeGroup(ref pictureModes);
            if (errorcode != AvocError.AVOC_ERROR_NONE && errorcode != AvocError.AVOC_ERROR_NONE)
            {
                FSLogger.DebugC("AvocGetEzcalStatusByPmode return false");
                lock (calliLock)
                    callibrateDic.Clear();
                return;
            }

            // The clear and the swap to the new copy happen inside one lock, so FlagCallibrate
            // never sees a half-built map.
            lock (calliLock)
            {
                callibrateDic.Clear();
                callibrateDic = null;
                callibrateDic = new Dictionary<int, int>(pictureModes);// for not referring the outside
            }
        }

        /// <summary>
        /// The result is false when the mode is missing from the map or its value is 0, and true
        /// for any other value. Example: a map of {0x00010001: 1} gives true for Standard and false
        /// for Movie.
        /// </summary>
        public static bool FlagCallibrate(PictureMode mode)
        {
            lock (calliLock)
            {
                if (callibrateDic == null || !callibrateDic.ContainsKey((int)mode))
                    return false;
                FSLogger.DebugC("pictureMode: %s1, onOff : %s2", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, FSLogger.GetEnumName(mode), FSLogger.GetEnumName((AvocSettingOnOffe)callibrateDic[(int)mode]));
                if (callibrateDic[(int)mode] == 0)
                    return false;

                return true;
            }
        }

        private static bool HdrSupport()
        {
            // The return value of GetConfigBool is ignored. The out value is used as it comes
            // back.
            FSConfigAdapter.GetInstance().GetConfigBool(FSConfigAdapter.BoolKey.UiHdrSupport, out bool ret);
            FSLogger.DebugC("HdrSupport: %s1", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, ret ? "T" : "F");
            return ret;
        }

        private static bool HdrStatus()
        {
            using (new CheckDeadlock("HdrStatus"))
            {
                AvocSettingOnOffe status = AvocSettingOnOffe.Off;
                try
                {
                    if (Avocd.AvocGetHdrStatus(out status) != AvocError.AVOC_ERROR_NONE)
                    {
                        FSLogger.ErrorC("AvocGetHdrStatus failed");
                        return false;
                    }

                    FSLogger.DebugC("AvocGetHdrStatus: %s1", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, FSLogger.GetEnumName(status));
                    // Only On counts as active HDR. A failed call or an exception returns false,
                    // and UpdateHdrType then reports None.
                    return (status == AvocSettingOnOffe.On);
                }
                catch (Exception ex)
                {
                    FSLogger.Exception(ex);
                    return false;
                }
            }
        }

        public static bool FlagMirroringLuxo
        {
            get
            {
                try
                {
                    // The feature is queried once and then served from the cache. If the query
                    // throws, the cache stays null and false is returned.
                    if (!isMirroringLuxo.HasValue)
                    {
                        isMirroringLuxo = system_info.GetCustomBoolean("com.quavilor/featureconf/mirroring.tv_to_luxo_support");
                        FSLogger.DebugC("MirroringLuxo? : %s1", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, isMirroringLuxo.GetValueOrDefault() ? "T" : "F");
                    }
                    return isMirroringLuxo.Value;
                }
                catch (Exception e)
                {
                    FSLogger.Exception(e);
                }
                return false;
            }
        }

        /// <summary>
        /// If first-time setup is already recorded, AvocSetAiIllumination restores the stored
        /// picture. Otherwise the custom-picture app is launched in its initial mode to run the
        /// setup.
        /// </summary>
        public static void SetCustomPicture()
        {
            if (IsCustomPictureModeSetupDone())
            {
                // 저장된 화질로 복원
                var err = Avocd.AvocSetAiIllumination(3, AvocSaveTypee.SettingValueOnly); // library Enum sync fail work around : AvocAiIlluminationManual => AvocSettingValueOnly
                FSLogger.ErrorC("AvocSetAiIllumination return: %s1", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, FSLogger.GetEnumName(err));
            }
            else
            {
                // 화질 복원 & "custom picture"앱에서 최초 Set Up 진행
                LaunchCustomPicture(CUSTOM_PICTURE_INITIAL);
            }
        }

        private static bool IsCustomPictureModeSetupDone()
        {
            int ret;
            // A nonzero return from Vconf.GetInt is treated as setup not done. Only a stored value
            // of exactly 1 counts as done.
            if (Vconf.GetInt(VCONF_CUSTOM_PICTURE, out ret) != 0)
                return false;

            return ret == 1;
        }

        /// <summary>
        /// Mode strings passed under the launch key "mode". CUSTOM_PICTURE_INITIAL is used both for
        /// first-time setup and for the Reset menu item.
        /// </summary>
        private const string VCONF_CUSTOM_PICTURE = "db/menu/ai/custom_picture";
        public const string CUSTOM_PICTURE_SPORT = "sport";
        public const string CUSTOM_PICTURE_MOVIE = "movie";
        public const string CUSTOM_PICTURE_GENERAL = "general";
        public const string CUSTOM_PICTURE_INITIAL = "init";

        public static void LaunchCustomPicture(string mode)
        {
            FSLogger.ErrorC("[PictureMode] mode: %s1", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, mode);
            const string CUSTOM_PICTURE_APP_ID = "com.quavilor.tv.custom-picture";
            const string KEY_FOR_LAUNCH_APP_MODE = "mode";

            Dictionary<string, string> launchParam = new Dictionary<string, string>();
            launchParam.Add(KEY_FOR_LAUNCH_APP_MODE, mode);
            // CompSettingCommon adds its return parameters to the same dictionary by ref before
            // the app is launched.
            CompSettingCommon.AddLaunchReturnParam(ref launchParam);
            AppLauncher.LaunchApp(CUSTOM_PICTURE_APP_ID, launchParam);
        }
    }
}
