/*
 * Decides whether the settings menu shows subtitle entries, caption entries, both or neither. It
 * uses the region config, the broadcast standard, tuner counts, the country and the tuner's
 * caption data mode. VisibilitySubtitleCaption is the only public entry: outside REGION_SELA it
 * returns All, and otherwise it runs the private checks in a fixed chain. That chain is ATSC, then
 * DTV support, then region, and for some regions the country or the caption data mode. The caption
 * data mode check answers false when the read fails or throws, which hides subtitles. The class
 * holds no mutable state, and one static instance is shared.
 */
using System;

using Tizen.TV.Broadcast.TVService;
using Tizen.TV.Broadcast.TVService.API.Interface;
using Tizen.TV.Broadcast.TVService.Types;
using Tizen.TV.System;
using Tizen.TV.System.Config;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.BPI;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    /// <summary>
    /// Manager for determining who's remain in main menu of QSetting or SettingX
    /// This Visible Check will override QSetting Visible Check
    /// </summary>
    public sealed class CompSettingVisibleChecker
    {
        private static readonly CompSettingVisibleChecker instance = new CompSettingVisibleChecker();
        private const int REGION_SELA = 3;

        public enum SubtitleCaption
        {
            None = 0,
            Subtitle,
            Caption,
            All
        }

        public static CompSettingVisibleChecker GetInstance()
        {
            return instance;
        }
        public SubtitleCaption VisibilitySubtitleCaption()
        {
            int region;
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.INT_REGION, out region);
            // Any region value other than REGION_SELA shows both entries without further checks.
            if (REGION_SELA != region) return SubtitleCaption.All;

            // Subtitles take precedence: when they are supported, caption is not checked, so
            // inside this region only one of the two is ever returned.
            if (FlagSupportSubtilte())
            {
                return SubtitleCaption.Subtitle;
            }
            bool visibility;
            // Caption is offered only when the enable checker answers the query and also reports
            // the caption menu as visible; otherwise the result is None.
            if (Singleton<CompSettingEnableChecker>.GetInstance().FlagMenuVisible(CompSettingEnableChecker.CAPTION_MENU_ID, out visibility))
            {
                if (visibility)
                {
                    return SubtitleCaption.Caption;
                }
            }
            return SubtitleCaption.None;
        }            

        /// <summary>
        /// The checks run in order and the first one that fails decides, so ATSC hides subtitles
        /// even when DTV and region would allow them.
        /// </summary>
        private bool FlagSupportSubtilte()
        {
            if (CompSettingCommon.FlagATSC())
            {
                FSLogger.DebugP("ATSC region do not add subtitle component");
                return false;
            }

            if (!FlagSupportDTV())
            {
                FSLogger.DebugP("DTV is not supported do not add subtitle component");
                return false;
            }

            if (!FlagRegionSupportSubtitle())
            {
                FSLogger.DebugP("Region do not support subtilte. do not add subtitle component");
                return false;
            }

            return true;
        }

        private bool FlagRegionSupportSubtitle()
        {
            SystemInfoRegionE region = CompSettingCommon.GetSystemRegion();
            // ISDB regions are rejected before the switch, whatever their region value.
            if (CompSettingCommon.FlagIsdbRegion(region))
            {
                FSLogger.DebugP("ISDB do not support subtilte");
                return false;
            }

            switch (region)
            {
                case SystemInfoRegionE.SystemInfoRegionSela1:
                case SystemInfoRegionE.SystemInfoRegionSela2:
                case SystemInfoRegionE.SystemInfoRegionSela3:
                    return FlagSelaCountrySupportSubtitle();
                case SystemInfoRegionE.SystemInfoRegionCentrael2:
                case SystemInfoRegionE.SystemInfoRegionCentrael3:
                case SystemInfoRegionE.SystemInfoRegionEastEurope:
                case SystemInfoRegionE.SystemInfoRegionWestEurope5:
                    // In these European regions, subtitles depend on the caption data mode not
                    // being Auto.
                    return FlagDigtalCaptionMode();
                case SystemInfoRegionE.SystemInfoRegionSwiss:
                    return true;
                default:
                    return true;
            }
        }

        private bool FlagSelaCountrySupportSubtitle()
        {
            int country;
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.INT_COUNTRY_SETTING, out country);
            SystemInfoCountryE systemInfoCountry = (SystemInfoCountryE)country;
            FSLogger.DebugP("KEY_COUNTRY_SETTING: %d1 /systemInfoCountry: %s1", (long)country, FSLogger.GetEnumName(systemInfoCountry));

            // Costa Rica, Honduras and Panama never show subtitles; Colombia and the Cayman
            // Islands follow the caption data mode; any other country shows them.
            switch (systemInfoCountry)
            {
                case SystemInfoCountryE.SystemInfoCountryCostaRica:
                case SystemInfoCountryE.SystemInfoCountryHonduras:
                case SystemInfoCountryE.SystemInfoCountryPanama:
                    return false;
                //Colombia, CaymanIsland
                case SystemInfoCountryE.SystemInfoCountryColombia:
                case SystemInfoCountryE.SystemInfoCountryCaymanIsland:
                    return FlagDigtalCaptionMode();
                default:
                    return true;
            }
        }

        private bool FlagDigtalCaptionMode()
        {
            try
            {
                // The using block disposes the data control on every return path, including the
                // returns inside it.
                using (IDataControl dataControl = TVServiceAPI.Instance().CreateDataControl(Profile.Main, 0))
                {
                    CaptionDataMode mode = CaptionDataMode.Unknown;
                    // A positive result counts as a successful read; zero or a negative value is
                    // treated as a failure.
                    if (dataControl.GetCaptionDataMode(ref mode) > 0)
                    {
                        FSLogger.DebugP("captionDataMode: %s1", FSLogger.GetEnumName(mode));
                        // Auto mode hides subtitles; any other reported mode, including Unknown,
                        // shows them.
                        if (mode == CaptionDataMode.Auto)
                        {
                            return false;
                        }
                        else
                        {
                            return true;
                        }
                    }
                    else
                    {
                        FSLogger.ErrorP("GetCaptionDataMode failed");
                        return false;
                    }
                }
            }
            catch (Exception exception)
            {
                FSLogger.Exception(exception);
                return false;
            }
        }

        private bool FlagSupportDTV()
        {
            int numOfDtv = -1;
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.NUM_OF_DTV, out numOfDtv);
            int numOfTuner = -1;
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.NUM_OF_TUNER, out numOfTuner);
            FSLogger.DebugP("KEY_NUM_OF_DTV: %d1 /KEY_NUM_OF_TUNER: %d2", numOfDtv, numOfTuner);

            // Only a count of exactly zero tuners or zero DTV inputs turns support off; any other
            // value, negative included, counts as supported.
            if ((numOfTuner == 0) || (numOfDtv == 0))
            {
                return false;
            }
            return true;
        }
    }
}
