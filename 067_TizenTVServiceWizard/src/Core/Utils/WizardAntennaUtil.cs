/*
 * Reads the configured system region and maps it to a digital broadcast standard family (ATSC, DVB
 * or ISDB), or to Invalid. For one group of regions the configured country also decides the
 * result, and the country is read only in that case.
 */
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.System;
using Tizen.TV.System.Config;

namespace Tizen.TV.Service.Wizard.Core.Utils
{
    internal class WizardAntennaUtil
    {
        /// <summary>
        /// Invalid is pinned to 0, so a default-initialised value reads as Invalid; ATSC, DVB and
        /// ISDB follow as 1, 2 and 3.
        /// </summary>
        public enum TVStandardType
        {
            Invalid = 0,
            ATSC,
            DVB,
            ISDB
        };

        public static TVStandardType GetDTVStandard()
        {
            TVStandardType dType = TVStandardType.Invalid;
            int iRegion;

            // The integer read here is cast to the region enum with no range check, so a value
            // outside the listed cases falls to the default branch and yields DVB.
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.TV_FS_CFG_INT_SYSTEM_REGION, out iRegion);
            SystemInfoRegionE eSystemInfoRegionE = (SystemInfoRegionE)iRegion;

            if (eSystemInfoRegionE == SystemInfoRegionE.SYSTEM_INFO_REGION_NON)
            {
                FSLogger.Error("invalid region kind");
                return TVStandardType.Invalid;
            }

            // The switch runs on the raw integer, so the case labels are numeric region values
            // rather than enum members.
            switch ((int)eSystemInfoRegionE)
            {
                case 1:
                case 2:
                case 36:
                    dType = TVStandardType.ATSC;
                    break;
                case 3:
                case 14:
                case 15:
                case 17:
                case 18:
                case 20:
                case 21:
                case 30:
                    dType = TVStandardType.ISDB;
                    break;
                case 25:
                case 26:
                case 27:
                case 28:
                case 29:
                    // Only regions 25 to 29 look at the country. Countries E and J give ISDB,
                    // country value 87 gives ATSC, an invalid country gives Invalid and any other
                    // country gives DVB.
                    int iCountry;
                    FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.TV_FS_CFG_INT_SYSTEM_COUNTRY, out iCountry);
                    SystemInfoCountryE eSystemInfoCountryE = (SystemInfoCountryE)iCountry;
                    if (eSystemInfoCountryE == SystemInfoCountryE.SYSTEM_INFO_COUNTRY_INVALID)
                    {
                        FSLogger.Error("invalid country");
                        dType = TVStandardType.Invalid;
                        break;
                    }
                    else if (SystemInfoCountryE.SYSTEM_INFO_COUNTRY_E == eSystemInfoCountryE || SystemInfoCountryE.SYSTEM_INFO_COUNTRY_J == eSystemInfoCountryE)
                        dType = TVStandardType.ISDB;
                    else if (iCountry == 87)
                        dType = TVStandardType.ATSC;
                    else
                        dType = TVStandardType.DVB;
                    break;
                // Every region not listed above, including values the enum does not define, is
                // treated as DVB.
                default:
                    dType = TVStandardType.DVB;
                    break;
            }

            FSLogger.Info("eDTVtype: " + dType);

            return dType;
        }
    }
}
