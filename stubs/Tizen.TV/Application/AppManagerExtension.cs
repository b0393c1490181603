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

        /// <summary>The pid of the app that last launched the process: no other process here, so the process itself.</summary>
        public static int GetLastCallerPid(int pid)
        {
            return pid;
        }

        /// <summary>Puts the child in the owner's process group: one process here, nothing to move.</summary>
        public static void SetProcessGroup(int ownerPid, int childPid)
        {
        }
    }
}
