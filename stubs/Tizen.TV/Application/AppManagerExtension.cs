// Stand-in for the TV platform's application manager extension (Tizen.TV.Application.AppManagerExtension): whether an app is installed here, the focused app, pause and restack requests kept.
using System;
using System.Collections.Generic;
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

        private static readonly HashSet<string> pausedApps = new HashSet<string>();
        private static readonly Dictionary<string, string> placedBelow = new Dictionary<string, string>();

        /// <summary>Raised when an app's state changes; no other app runs here, so nothing raises it.</summary>
        public static event EventHandler<AppStateChangeEventArgs> appStateChanged;

        /// <summary>Asks an app to pause; kept (no other app runs here).</summary>
        public static void PauseApp(string appId)
        {
            lock (pausedApps) pausedApps.Add(appId);
        }

        /// <summary>Puts an app's window below another app's; kept (no window stack here).</summary>
        public static void RelocateBelow(string appId, string belowAppId)
        {
            lock (placedBelow) placedBelow[appId] = belowAppId;
        }

        /// <summary>The app whose window has the focus: the running app, the only one with a window here.</summary>
        public static string GetFocusedAppId()
        {
            return Tizen.Applications.Application.Current?.ApplicationInfo?.ApplicationId;
        }
    }
}
