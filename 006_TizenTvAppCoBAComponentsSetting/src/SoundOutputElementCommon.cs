/*
 * Maps a sound output description to a UI icon type and a subtitle string for the sound output
 * settings list. GenerateUiType checks three things in order: the output type, then the device
 * name, then the model code. If none of them matches, it falls back to Receiver. GenerateSubtile
 * returns fixed localized text for some output types and otherwise uses the device name. For
 * external speakers, both methods depend on the external BT speaker name stored in vconf, the
 * optical support flag and SoundOutputCommon.IsAudioOutSupport.
 */
using System;
using System.Text;
using Tizen.TV.System;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Network.BluetoothDevice;
using Tizen.TV.Service.CoBA.Core.Util;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    public sealed class SoundOutputElementCommon
    {
        /// <summary>
        /// One output entry. deviceName and modelName are only used by the mapping methods here
        /// when soundOutputType has no direct mapping.
        /// </summary>
        public class SoundOutputElementData
        {
            public SoundOutput soundOutputType;
            public string deviceName;
            public string modelName;
            public SpeakerInfo btInfo;
            public bool multiRoomSelected = false;
            public int multiRoomId = 0;
            public bool flagSelect = false;
        }
        /// <summary>
        /// Values are explicit and not in declared order; for example,
        /// WallCenterModeExternalSpeaker is 11 but is declared after 12. No member has the value 6
        /// or 7.
        /// </summary>
        public enum SoundOutput
        {
            TvSpeaker = 0,
            ExternalSpeaker = 1,
            Receiver = 2,
            SoundShare = 3,
            MultiroomLink = 4,
            BluetoothHeadSet = 5,
            TvDualReceiver = 8,
            TvDualExternal = 9,
            TvDualMultiRoom = 10,
            WallCenterModeReceiver = 12,
            WallCenterModeExternalSpeaker = 11,
            LineOut = 14,
            HeadPhone = 13,
            UsbHeadSet = 15,
            TVDualSoundFrame = 16,
            OpticalBass = 18,
            HDMIBass = 17,
        }
        public enum DualType
        {
            None,
            HDMI,
            Wifi,
            Optical,
            SoundFrame,
            OpticalBass,
            HDMIBass,
        }

        /// <summary>
        /// Output types with a fixed icon return at once. Receiver, SoundShare, MultiroomLink,
        /// BluetoothHeadSet and UsbHeadSet fall through to matching on deviceName and then
        /// modelName.
        /// </summary>
        public static ResourceSoundOutput.UIType GenerateUiType(SoundOutputElementData soundOutputElementData)
        {
            switch (soundOutputElementData.soundOutputType)
            {
                case SoundOutput.TvSpeaker:
                    return ResourceSoundOutput.UIType.Tv;
                case SoundOutput.TvDualReceiver:
                    return ResourceSoundOutput.UIType.TvDualReceiver;
                case SoundOutput.TvDualMultiRoom:
                    return ResourceSoundOutput.UIType.TvDualMultiRoom;
                case SoundOutput.ExternalSpeaker:
                case SoundOutput.TvDualExternal:
                    // Only ExternalSpeaker checks the stored BT speaker name, and a non-empty name
                    // makes it a soundbar. TvDualExternal skips this check.
                    if (soundOutputElementData.soundOutputType == SoundOutput.ExternalSpeaker)
                    {
                        string opticalName=Vconf.GetString("memory/org.tizen.bt-settings-external-controller/ext_bt_spk_name"); 
                        FSLogger.InfoC("opticalName: %s1", opticalName);
                        if (!string.IsNullOrEmpty(opticalName)) {
                            return ResourceSoundOutput.UIType.SoundBar;
                        }
                    }
                    // If audio out is supported or optical is not, the result is Speaker or
                    // TvDualAudioOutOptical; otherwise it is an optical-only icon. Example:
                    // ExternalSpeaker with an empty name, no audio out support and optical
                    // supported gives OnlyOptical.
                    FSConfigAdapter.GetInstance().GetConfigBool(FSConfigAdapter.BoolKey.A_N4_3_SUPPORT_OPTICAL, out bool supportOptical);
                    if ( (SoundOutputCommon.IsAudioOutSupport()) || (!supportOptical) )
                    {
                        if (soundOutputElementData.soundOutputType == SoundOutput.ExternalSpeaker)
                        {
                            return ResourceSoundOutput.UIType.Speaker;
                        }
                        
                        return ResourceSoundOutput.UIType.TvDualAudioOutOptical;
                    } 
                    else
                    {
                        if (soundOutputElementData.soundOutputType == SoundOutput.ExternalSpeaker)
                        {
                            return ResourceSoundOutput.UIType.OnlyOptical;
                        }
                    }
                    // Reached only by TvDualExternal when optical is supported and audio out is
                    // not.
                    return ResourceSoundOutput.UIType.TvDualOnlyOptical;
                case SoundOutput.WallCenterModeExternalSpeaker:
                    return ResourceSoundOutput.UIType.WallCenterModeOptical;
                case SoundOutput.WallCenterModeReceiver:
                    return ResourceSoundOutput.UIType.WallCenterModeReceiver;
                case SoundOutput.LineOut:
                    return ResourceSoundOutput.UIType.LineOut;
                case SoundOutput.HeadPhone:
                    return ResourceSoundOutput.UIType.HeadPhone;
                case SoundOutput.TVDualSoundFrame:
                    return ResourceSoundOutput.UIType.TVDualSoundFrame;
                case SoundOutput.OpticalBass:
                    return ResourceSoundOutput.UIType.OpticalBass;
                case SoundOutput.HDMIBass:
                    return ResourceSoundOutput.UIType.HDMIBass;
                default:
                    break;
            }

            FSLogger.InfoC("soundOutputElementData.deviceName: %s1", soundOutputElementData.deviceName);
            // A null deviceName matches no case and goes on to the model code.
            switch (soundOutputElementData.deviceName)
            {
                case "BT Audio Devices":
                    return ResourceSoundOutput.UIType.BtAudioDevice;
                case "BT Headphone":
                    return ResourceSoundOutput.UIType.BtBuds;
                case "Receiver":
                    return ResourceSoundOutput.UIType.Receiver;
                case "Ambient360":
                    return ResourceSoundOutput.UIType.Ambient360;
                case "Multiroom":
                    return ResourceSoundOutput.UIType.Surround;
                case "Soundbar":
                    return ResourceSoundOutput.UIType.SoundBar;
                default:
                    FSLogger.InfoC("soundOutputElementData.modelName: %s1", soundOutputElementData.modelName);
                    // Two codes depend on the output type as well: "SD" is a receiver only for
                    // Receiver outputs, and "SF" is stereo only for MultiroomLink.
                    switch (soundOutputElementData.modelName)
                    {
                        case "BT Single":
                            return ResourceSoundOutput.UIType.BtAudioSpeaker;
                        case "BT Dual":
                            return ResourceSoundOutput.UIType.BtAudioDualSpeaker;
                        case "BT Buds":
                            return ResourceSoundOutput.UIType.BtBuds;
                        case "BT Buds Dual":
                            return ResourceSoundOutput.UIType.BtBudsDual;
                        case "USB Single":
                            return ResourceSoundOutput.UIType.UsbSpeaker;
                        case "USB Dual":
                            return ResourceSoundOutput.UIType.UsbDualSpeaker;
                        case "SD":
                            return (soundOutputElementData.soundOutputType == SoundOutput.Receiver)?ResourceSoundOutput.UIType.Receiver:ResourceSoundOutput.UIType.SoundBar;
                        case "SA":
                            return ResourceSoundOutput.UIType.SoundBar;
                        case "MA":
                            return ResourceSoundOutput.UIType.Ambient360;
                        case "MR":
                            return ResourceSoundOutput.UIType.Radient360;
                        case "MD":
                        case "MM":
                            return ResourceSoundOutput.UIType.Receiver;
                        case "M2":
                        case "M3":
                        case "M4":
                        case "M5":
                            return ResourceSoundOutput.UIType.Surround;
                        case "S2":
                            return ResourceSoundOutput.UIType.SurrondSoundBar;
                        case "BA":
                            return ResourceSoundOutput.UIType.BtAudioSpeaker;
                        case "VL":
                            return ResourceSoundOutput.UIType.VL;
                        case "SF":
                            return (soundOutputElementData.soundOutputType == SoundOutput.MultiroomLink)? ResourceSoundOutput.UIType.SoundFrameStero : ResourceSoundOutput.UIType.SoundFrame;
                        case "F2":
                            return ResourceSoundOutput.UIType.SoundFrameStero;
                        default:
                            FSLogger.ErrorC("Cannot Set UI Type");
                            break;
                    }
                    break;
            }

            // Unknown model codes, including a null modelName, end here after logging an error.
            return ResourceSoundOutput.UIType.Receiver;
        }

        /// <summary>
        /// Types without a fixed subtitle, including WallCenterModeReceiver, use the device name.
        /// "BT Audio Devices" is the one name swapped for localized text. The raw name is returned
        /// otherwise, so the result can be null if deviceName is null.
        /// </summary>
        public static string GenerateSubtile(SoundOutputElementData soundOutputElementData)
        {
            switch (soundOutputElementData.soundOutputType)
            {
                case SoundOutput.TvSpeaker:
                    return ResourceSoundOutput.Text(ResourceSoundOutput.TextType.TVSpeaker);
                case SoundOutput.ExternalSpeaker:
                    return ExternalSpeakerTitle();
                case SoundOutput.WallCenterModeExternalSpeaker:
                    return ResourceSoundOutput.Text(ResourceSoundOutput.TextType.CenterModeOptical);
                case SoundOutput.LineOut:
                    return ResourceSoundOutput.Text(ResourceSoundOutput.TextType.LineOut);
                case SoundOutput.HeadPhone:
                    return ResourceSoundOutput.Text(ResourceSoundOutput.TextType.HeadPhone);
                case SoundOutput.WallCenterModeReceiver:
                default:
                    break;
            }

            if (soundOutputElementData.deviceName=="BT Audio Devices")
            {
                return ResourceSoundOutput.Text(ResourceSoundOutput.TextType.BluetoothAudioDevices);
            }
            return soundOutputElementData.deviceName;
        }

        /// <summary>
        /// A connected external speaker name takes priority over the support flags. Its title is
        /// the name placed into the localized mix-with template, or the bare name if that template
        /// is empty.
        /// </summary>
        private static string ExternalSpeakerTitle()
        {
            string opticalDeviceName = Vconf.GetString("memory/org.tizen.bt-settings-external-controller/ext_bt_spk_name");
            ResourceSoundOutput.TextType textType = ResourceSoundOutput.TextType.AudioOut;

            FSLogger.InfoC("opticalName: %s1", opticalDeviceName);

            // Optical is connected.
            if (!string.IsNullOrEmpty(opticalDeviceName))
            {
                string opticalMixWithDeviceName = ResourceSoundOutput.Text(ResourceSoundOutput.TextType.OpticalMixWithDeviceName);
                if (string.IsNullOrEmpty(opticalMixWithDeviceName))
                {
                    FSLogger.ErrorC("OpticalMixWithDeviceName is null");
                    return opticalDeviceName;
                }

                return string.Format(opticalMixWithDeviceName, opticalDeviceName);
            }

            // With optical support but no audio out support, the title is Optical. With audio out
            // support but no optical, it is ExternalSpeakerWifiConnect. When both or neither are
            // supported, the default AudioOut text stays.
            FSConfigAdapter.GetInstance().GetConfigBool(FSConfigAdapter.BoolKey.A_N4_3_SUPPORT_OPTICAL, out bool supportOptical);
            bool supportExternalBtSpk = SoundOutputCommon.IsAudioOutSupport();

            if (supportOptical)
            {
                if (!supportExternalBtSpk)
                {
                    textType = ResourceSoundOutput.TextType.Optical;
                }
            }
            else
            {
                if (supportExternalBtSpk)
                {
                    textType = ResourceSoundOutput.TextType.ExternalSpeakerWifiConnect;
                }
            }

            FSLogger.DebugC("supportOptical: %s1, textType: %s2", (supportOptical)?"T":"F", FSLogger.GetEnumName(textType));

            return ResourceSoundOutput.Text(textType);
        }
    }
}
