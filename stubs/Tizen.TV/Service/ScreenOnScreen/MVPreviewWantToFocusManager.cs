// Stand-in for the TV's multiview preview focus requests (Tizen.TV.Service.ScreenOnScreen.MVPreviewWantToFocusManager):
// no preview layer asks for the focus here.
using Tizen.TV.ScreenOnScreen.MVPreviewData;

namespace Tizen.TV.Service.ScreenOnScreen
{
    public static class MVPreviewWantToFocusManager
    {
        public static bool GetValue(PreviewLayerType type)
        {
            return false;
        }
    }
}
