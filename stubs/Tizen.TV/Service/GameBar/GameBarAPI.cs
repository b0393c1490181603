// Stand-in for the TV's game bar service (Tizen.TV.Service.GameBar.GameBarAPI): the minimap zoom is off here; a request to close it answers its callback with 0 at once.
namespace Tizen.TV.Service.GameBar
{
    public class GameBarAPI
    {
        public delegate void MinimapZoomClosedCallBack(int ret);

        private static readonly GameBarAPI instance = new GameBarAPI();

        public static GameBarAPI Instance() => instance;

        public int GetMinimapZoomStatus(out bool isZoomMode)
        {
            isZoomMode = false;
            return 0;
        }

        public int RequestCloseMinimapZoom(MinimapZoomClosedCallBack callback)
        {
            callback?.Invoke(0);
            return 0;
        }
    }
}
