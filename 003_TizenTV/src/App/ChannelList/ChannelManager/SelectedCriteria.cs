/*
 * Holds one selection index for each of the five search criteria; every index starts at 0.
 */
namespace Tizen.TV.App.ChannelList.ChannelManager
{
    public class SelectedCriteria
    {
        public int ChannelTypeIndex { get; set; }
        public int SatelliteIndex { get; set; }
        public int ProviderIndex { get; set; }
        public int TransponderIndex { get; set; }

        public int ScrambledModeIndex { get; set; }


        /// <summary>
        /// Sets each index explicitly to 0, the first entry of its criterion.
        /// </summary>
        public SelectedCriteria()
        {
            ChannelTypeIndex = 0;
            SatelliteIndex = 0;
            ProviderIndex = 0;
            TransponderIndex = 0;
            ScrambledModeIndex = 0;
        }
    }


}
