// Stand-in for the TV's sound manager (Tizen.TV.Multimedia.SoundTvOutputRoute): where the TV's sound goes; no file gives their numbers: declared order.
namespace Tizen.TV.Multimedia
{
    public enum SoundTvOutputRoute
    {
        Unknown,
        Speaker,
        BroadcastSpeaker,
        Bluetooth,
        BluetoothAtv,
        BluetoothDtv,
        BluetoothHearingAidDevice,
        HdmiArc,
        HdmiEarc,
        HdmiDfm,
        Optical,
        Lineout,
        UsbDac,
        Dual_SpeakerR,
    }
}
