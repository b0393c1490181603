// Stand-in for the TV's multiview preview layer kinds (Tizen.TV.ScreenOnScreen.MVPreviewData.PreviewLayerType).
namespace Tizen.TV.ScreenOnScreen.MVPreviewData
{
    public enum PreviewLayerType
    {
        PIP,
    }
}
