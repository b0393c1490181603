/*
 * Provides the audio-options menu entry of an audio language element. The constructor fixes its
 * dim state, Update sets its localized title, and OnSelected either shows the disabled information
 * or opens the settings app on one of two audio-language pages. IsIsdbAudioSpec picks the page by
 * reading the region setting and, for one group of regions, the country setting as well.
 */
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using SC = Tizen.TV.System.Config;

namespace Tizen.Tv.App.CoBA.Components.Setting
{

    public sealed class AudioLangMenuItem : CompSettingMenuBase
    {
        /// <summary>
        /// Kept so OnSelected can pass it to AudioLangCommon.ShowDisableInfomation; Enable is
        /// derived from it once, in the constructor.
        /// </summary>
        private bool flagDim;
        /// <summary>
        /// Owning element, reported together with this item in the menu-select KPI event.
        /// </summary>
        private Element parent;
        public AudioLangMenuItem (Element parent, bool flagDim)
        {
            FSLogger.DebugC ("flagDim: %s1", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, flagDim ? "T" : "F");
            ID = "AudioLanguageSetting";

            this.parent = parent;
            this.flagDim = flagDim;
            // A dimmed item is also marked disabled; nothing in this class changes either value
            // after construction.
            Enable = !flagDim;
            SelectLoadingTime = 20;
        }

        public override void Update ()
        {
            Title = ResourceAudioLang.Text (ResourceAudioLang.TextType.AudioOption);
        }

        public override string VoiceMenuCommandSid ()
        {
            return "TV_SID_EDEN_GO_TO_AUDIO_OPTIONS";
        }

        public override void OnSelected ()
        {
            base.OnSelected ();
            KPIManager.SendMenuSelect (this, parent);

            // When the shared check reports the item as disabled it has already given the user
            // feedback, so neither settings page is launched.
            if (AudioLangCommon.ShowDisableInfomation (this.flagDim))
            {
                FSLogger.DebugC ("ShowDisableInfomation");
            }
            else if (IsIsdbAudioSpec ())
            {
                FSLogger.DebugC("Launch menu with value of audio-language-isdb");
                CompSettingCommon.LaunchSettingApp("audio-language-isdb", CompSettingCommon.RelocateType.Below);
            }
            else
            {
                FSLogger.DebugC("Launch menu with value of audio-language-dvb-entry");
                CompSettingCommon.LaunchSettingApp("audio-language-dvb-entry", CompSettingCommon.RelocateType.Below);
            }
        }


        /// <summary>
        /// Returns true for the listed regions, and for the AS, AU and FJ group unless the country
        /// is AU or NZ. Example: region AU with country NZ returns false, so OnSelected opens
        /// "audio-language-dvb-entry"; region AU with any other country returns true and opens
        /// "audio-language-isdb".
        /// </summary>
        private bool IsIsdbAudioSpec()
        {
            int region;
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.DTV_REGION, out region);
            // The stored int is cast straight to the region enum; any value outside the listed
            // cases falls to default and returns false.
            SC.SystemInfoRegionE systemInfoRegion = (SC.SystemInfoRegionE)region;
            FSLogger.DebugC("KEY_REGION_KIND: %d1 /systemInfoRegion: %s1", (long)region, 9999999L, 9999999L, 9999999L, 9999999L, FSLogger.GetEnumName(systemInfoRegion));

            switch(systemInfoRegion)
            {
                case SC.SystemInfoRegionE.MX:
                case SC.SystemInfoRegionE.CL:
                case SC.SystemInfoRegionE.CO:
                case SC.SystemInfoRegionE.PH:
                case SC.SystemInfoRegionE.PE:
                case SC.SystemInfoRegionE.VE:
                case SC.SystemInfoRegionE.AR:
                case SC.SystemInfoRegionE.SystemInfoRegionJapan:
                    return true;
                case SC.SystemInfoRegionE.AS:
                case SC.SystemInfoRegionE.AU:
                case SC.SystemInfoRegionE.FJ:
                    int countryIndex;
                    FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.COUNTRY_SETTING, out countryIndex);
                    SC.SystemInfoCountryE systemInfoCountry = (SC.SystemInfoCountryE)countryIndex;
                    FSLogger.DebugC("KEY_COUNTRY_SETTING: %d1 /systemInfoCountry: %s1", (long)countryIndex, 9999999L, 9999999L, 9999999L, 9999999L, FSLogger.GetEnumName(systemInfoCountry));

                    if(systemInfoCountry == SC.SystemInfoCountryE.AU || systemInfoCountry == SC.SystemInfoCountryE.NZ)
                    {
                        return false;
                    }
                    return true;
                default:
                    return false;
            }

        }
    }
}
