// Stand-in for the TV picture and sound library's enums (Tizen.TV.System.Avoc.LibavocEnum) that the setting tiles (006) name; no file gives their numbers: declared order, from 0.
namespace Tizen.TV.System.Avoc
{
    public static partial class LibavocEnum
    {
        public enum AudioFormat
        {
        }

        public enum AvocAudioSoundModee
        {
            AvocAudioSoundModeStandard,
            AvocAudioSoundModeAmp,
        }

        public enum AvocEnergySaving
        {
            AVOC_ENERGY_SAVING_OFF,
        }

        public enum AvocHDRTypee
        {
            None,
            HDR10,
            HLG,
            DolbyVisionStan,
            DolbyVisionLow,
            HDR10Plus,
        }

        public enum AvocSettingOnOffe
        {
            Off,
            On,
        }
    }
}
