// Stand-in for the TV's service element data (Tizen.TV.Service.ServiceElementData.AudioEncodingType): an audio track's codec; no file gives the numbers: declared order.
namespace Tizen.TV.Service.ServiceElementData
{
    public enum AudioEncodingType
    {
        Mpeg,
        Ac3,
        Eac3,
        AACPlusCodec,
    }
}
