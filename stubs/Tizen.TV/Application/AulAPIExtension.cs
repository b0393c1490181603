// Stand-in for the TV app library's app-launcher queries (Tizen.TV.Application.AulAPIExtension): an app's state from the OS stand-in's running apps.
using Tizen.Applications;

namespace Tizen.TV.Application
{
    public static class AulAPIExtension
    {
        /// <summary>The app's state: foreground while it runs here, else none.</summary>
        public static int AulAppGetStatus(string appId)
        {
            return (int)(ApplicationManager.IsRunning(appId) ? AppStatus.AppStatusForeground : AppStatus.AppStatusNone);
        }
    }
}
