// Stand-in for the TV's picture decoder events (Tizen.TV.Multimedia.UnipictureEventType); no file gives their numbers: declared order.
namespace Tizen.TV.Multimedia
{
    public enum UnipictureEventType
    {
        UNI_PICTURE_NONE,
        UNI_PICTURE_DECODESTREAM_MODE,
        UNI_PICTURE_DECODESTREAM_END_MODE,
        UNI_PICTURE_ERROS,
    }
}
