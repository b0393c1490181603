/*
 * Holds one process-wide Transition-type Wind, created hidden on demand and set below a given
 * window as its parent.
 */
using Tizen.TV.Application.Window;
using Tizen.TV.NUI;
using Tizen.TV.FLUX;

namespace Tizen.TV.Service.ViewPlugin.Page
{
    public class WindManager
    {
        private static Wind wind;

        public static void CreateWind(int windowId)
        {
            // Only the first call configures the wind; a later windowId is ignored.
            if (wind == null)
            {
                wind = Wind.Instance(WindType.Transition);
                wind.SetIgnoreRotTransform(true);
                wind.SetWindTitle("Badak wind for EdenView App");
                wind.SetWindAlpha(false);
                wind.SetWindParentBelow(windowId);
                wind.HideWind();
            }
        }

        public static Wind GetWind()
        {
            if (wind == null)
            {
                // Without an earlier CreateWind, the current NUI window's resource id becomes the
                // parent.
                WindManager.CreateWind((int)TVWindow.GetResourceID(Tizen.NUI.Window.Instance));
            }
            return wind;
        }
    }
}
