// Stand-in for the TV's picture decoder results (Tizen.TV.Multimedia.UnipictureEventResult); no file gives their numbers: declared order.
namespace Tizen.TV.Multimedia
{
    public enum UnipictureEventResult
    {
        UNIPICTURE_RESULT_SUCCESS,
        UIIPICIURE_RESULT_DEC_RENDER_READY,
        UNIPICTURE_RESULT_FILE_NOT_FOUND,
    }
}
