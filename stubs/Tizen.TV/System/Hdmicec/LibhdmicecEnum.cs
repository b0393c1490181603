// Stand-in for the TV's HDMI-CEC library (Tizen.TV.System.Hdmicec.LibhdmicecEnum): the external speaker handshake settings; no file gives their native numbers: declared order.
namespace Tizen.TV.System.Hdmicec
{
    public static class LibhdmicecEnum
    {
        public enum LibhdmicecExtSpeakerHandshakinge
        {
            LIBHDMICEC_EXT_SPEAKER_HANDSHAKE_NONE,
        }
    }
}
