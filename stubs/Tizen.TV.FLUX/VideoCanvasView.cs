// Stand-in for the TV's UI framework (FLUX): the view that leaves a hole in the UI for the video below it.
namespace Tizen.TV.FLUX
{
    /// <summary>A plain view marking where the video shows; no video plays here.</summary>
    public class VideoCanvasView : FluxView
    {
    }
}
