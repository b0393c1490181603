// Stand-in for the TV's multiview app allocator (Tizen.TV.ScreenOnScreen.AppAllocator): the app asked for each screen is
// kept; the focused screen is the default position until an app is allocated, then the last one allocated.
using System.Collections.Generic;

namespace Tizen.TV.ScreenOnScreen
{
    public class AppAllocator
    {
        private readonly Dictionary<MVInfo.MVScreenPosition, string> apps = new Dictionary<MVInfo.MVScreenPosition, string>();
        private MVInfo.MVScreenPosition focused = default;

        public MVInfo.MVScreenPosition GetFocusedScreenPosition()
        {
            return focused;
        }

        public void AllocRequest(MVInfo.MVScreenPosition position, string appId)
        {
            Tizen.Log.Info("ScreenOnScreen", "AllocRequest " + position + " " + appId);
            apps[position] = appId;
            focused = position;
        }
    }
}
