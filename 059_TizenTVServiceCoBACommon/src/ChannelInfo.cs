/*
 * Formats a channel number as text, with the formatting rules chosen once, when the instance is
 * built, from the configured region and country. The private constructor reads both integers
 * through FSConfigAdapter and picks one ChannelInfoFactoryBase subclass. That subclass sets the
 * separator, the zero-padding width of the major number and which minor numbers count as valid.
 * ChannelNumberString calls Reset on that factory first, so that overrides such as the ATSC minor
 * check can see the channel type. It then asks the factory for the width and the minor's validity
 * and builds either "major" or "major" + separator + "minor". The factory is one shared field, and
 * each call to Reset overwrites its state.
 */
using System;
using Tizen.TV.Broadcast.TVService.Types;

using SCI = Tizen.TV.System.Config;

namespace Tizen.TV.Service.CoBA.Common
{
    public sealed class ChannelInfo : Singleton<ChannelInfo>
    {
        /// <summary>
        /// Assigned only in the constructor; every ChannelNumberString call reuses it and
        /// overwrites its state through Reset.
        /// </summary>
        private ChannelInfoFactoryBase channelInfoFactory;

        /// <summary>
        /// Generates a string with the channel number.
        /// </summary>
        /// <param name="serviceMode">Service mode of the channel</param>
        /// <param name="channelType">Type of the channel</param>
        /// <param name="major">An integer representing the major number</param>
        /// <param name="minor">An integer representing the minor number</param>
        /// <returns>Channel number</returns>
        public string ChannelNumberString(ServiceMode serviceMode, ChannelType channelType, int major, int minor)
        {
            FSLogger.DebugC($"serviceMode: {FSLogger.GetEnumName(serviceMode)}, channelType: {FSLogger.GetEnumName(channelType)}, major: {major}, minor: {minor}");

            // Reset has to come first because the ATSC CheckValidMinor reads the channel type
            // stored here; without it the minor would be judged by the previous call's type.
            channelInfoFactory.Reset(channelType, major, minor);
            var majorDigit = channelInfoFactory.MajorDigit();
            var visible = true;

            // An invalid minor hides both the separator and the minor. For example, with the DVB
            // factory, which rejects every minor, analog major 1205 gives width 4 and major 205,
            // so the result is "0205". A digital major 12 gives width 0, so the result is "12".
            if (channelInfoFactory.CheckValidMinor(minor) == false)
            {
                visible = false;
                if (serviceMode == ServiceMode.ANALOG && (major >= 1100 && major <= 1999))
                {
                    majorDigit = 4;
                    major -= 1000;
                }
                else
                {
                    majorDigit = 0;
                }
            }

            string majorString = null;

            // Only widths 2 and 4 zero-pad, so major 5 at width 2 becomes "05". Any other width,
            // including the base factory's 1 and the 0 set above, prints the plain number.
            switch (majorDigit)
            {
                case 2:
                    majorString = major.ToString("D2");
                    break;
                case 4:
                    majorString = major.ToString("D4");
                    break;
                default:
                    majorString = major.ToString();
                    break;
            }

            var channelString = majorString;

            // Worked examples: the base factory turns major 7, minor 1 into "7-1", and the BR
            // factory turns them into "07.1".
            if (visible)
            {
                channelString = channelString + channelInfoFactory.Separator() + minor.ToString();
            }

            FSLogger.DebugC($"channelString: {channelString}");

            return channelString;
        }

        ChannelInfo()
        {
            int regionKind;
            // The integer is cast straight to the region enum; a value matching none of the
            // branches below lands in the final else.
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.RegionKind, out regionKind);
            var systemInfoRegion = (SCI.SystemInfoRegionE)regionKind;
            FSLogger.DebugC($"reginKind: {regionKind}, systemInfoRegion: {FSLogger.GetEnumName(systemInfoRegion)}");

            int countryKind;
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.CountrySetting, out countryKind);
            var systemInfoCountry = (SCI.SystemInfoCountryE)countryKind;
            FSLogger.DebugC($"country: {countryKind}, systemInfoCountry: {FSLogger.GetEnumName(systemInfoCountry)}");

            // Branches are tested in order, so a region listed in an earlier branch gets that
            // branch's factory even if it is named again in a later one.
            if (systemInfoRegion == SCI.SystemInfoRegionE.SystemInfoRegionCentralSouthAmerica ||
                systemInfoRegion == SCI.SystemInfoRegionE.SystemInfoRegionHongKong ||
                systemInfoRegion == SCI.SystemInfoRegionE.SystemInfoRegionIndia ||
                systemInfoRegion == SCI.SystemInfoRegionE.SystemInfoRegionIsrael ||
                systemInfoRegion == SCI.SystemInfoRegionE.SystemInfoRegionJapan ||
                systemInfoRegion == SCI.SystemInfoRegionE.SystemInfoRegionKorea ||
                systemInfoRegion == SCI.SystemInfoRegionE.SystemInfoRegionOCT ||
                systemInfoRegion == SCI.SystemInfoRegionE.SystemInfoRegionSEA ||
                systemInfoRegion == SCI.SystemInfoRegionE.SystemInfoRegionThaiwan)
            {
                channelInfoFactory = new ChannelInfoFactoryBR();
            }
            else if (systemInfoRegion == SCI.SystemInfoRegionE.SystemInfoRegionEU ||
                systemInfoRegion == SCI.SystemInfoRegionE.SystemInfoRegionMidEast ||
                systemInfoRegion == SCI.SystemInfoRegionE.SystemInfoRegionRussia ||
                systemInfoRegion == SCI.SystemInfoRegionE.SystemInfoRegionTurkey)
            {
                // Within these regions, the four listed countries get the BR factory's dotted
                // two-digit format instead of the DVB one.
                if (systemInfoCountry == SCI.SystemInfoCountryE.SystemInfoCountryCzech ||
                    systemInfoCountry == SCI.SystemInfoCountryE.SystemInfoCountryDenmark ||
                    systemInfoCountry == SCI.SystemInfoCountryE.SystemInfoCountryNorway ||
                    systemInfoCountry == SCI.SystemInfoCountryE.SystemInfoCountrySweden)
                {
                    channelInfoFactory = new ChannelInfoFactoryBR();
                }
                else
                {
                    channelInfoFactory = new ChannelInfoFactoryDVB();
                }
            }
            else if (systemInfoRegion == SCI.SystemInfoRegionE.SystemInfoRegionJapan ||
                     systemInfoRegion == SCI.SystemInfoRegionE.SystemInfoRegionNA ||
                     systemInfoRegion == SCI.SystemInfoRegionE.SystemInfoRegionOCY)
            {
                channelInfoFactory = new ChannelInfoFactoryATSC();
            }
            else if (systemInfoRegion == SCI.SystemInfoRegionE.SystemInfoRegionIndia ||
                     systemInfoRegion == SCI.SystemInfoRegionE.SystemInfoRegionOCO ||
                     systemInfoRegion == SCI.SystemInfoRegionE.SystemInfoRegionUK)
            {
                channelInfoFactory = new ChannelInfoFactoryBase();
            }
            else
            {
                // Every region not listed above ends here: South Africa gets the ATSC minor rules,
                // and any other country gets the DVB rules, which show the major only.
                if (systemInfoCountry == SCI.SystemInfoCountryE.SystemInfoCountrySouthAfrica)
                {
                    channelInfoFactory = new ChannelInfoFactoryATSC();
                }
                else
                {
                    channelInfoFactory = new ChannelInfoFactoryDVB();
                }
            }
        }
    }
}
