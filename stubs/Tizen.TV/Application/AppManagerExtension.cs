// Stand-in for the TV platform's application manager extension (Tizen.TV.Application.AppManagerExtension): whether an app is installed here.
using Tizen.Applications;

namespace Tizen.TV.Application
{
    public static class AppManagerExtension
    {
        public static bool IsApplicationInstalled(string applicationId)
        {
            return ApplicationManager.GetInstalledApplication(applicationId) != null;
        }
    }
}
