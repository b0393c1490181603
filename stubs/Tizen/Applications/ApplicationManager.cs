// Stand-in for the OS application manager (Tizen.Applications.ApplicationManager): the apps of this machine's packages and the running ones.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;

namespace Tizen.Applications
{
    /// <summary>
    /// Installed apps are those of the packages in PackageStore's folder (TV_PACKAGES_DIR). Running apps are this
    /// process's app and the apps launched from here (AppControl.SendLaunchRequest), most recent first.
    /// </summary>
    public static class ApplicationManager
    {
        private static readonly object sync = new object();
        private static readonly List<string> launched = new List<string>();

        public static event EventHandler<ApplicationLaunchedEventArgs> ApplicationLaunched;

        public static event EventHandler<ApplicationTerminatedEventArgs> ApplicationTerminated;

        /// <summary>An app of this machine was launched from here.</summary>
        internal static void Launched(string appId)
        {
            lock (sync)
            {
                launched.Remove(appId);
                launched.Insert(0, appId);
            }
            Log.Info("AppFW", "launched " + appId);
            ApplicationLaunched?.Invoke(null, new ApplicationLaunchedEventArgs(new ApplicationRunningContext(appId)));
        }

        /// <summary>This process's app ends.</summary>
        internal static void Terminated(string appId)
        {
            ApplicationTerminated?.Invoke(null, new ApplicationTerminatedEventArgs(new ApplicationRunningContext(appId, ApplicationRunningContext.AppState.Terminated)));
        }

        internal static string CurrentId => Application.Current?.ApplicationInfo.ApplicationId;

        public static bool IsRunning(string applicationId)
        {
            if (applicationId == null)
            {
                throw new ArgumentException("no app id");
            }
            lock (sync)
            {
                return applicationId == CurrentId || launched.Contains(applicationId);
            }
        }

        /// <summary>The app an app id names: null when no package here holds it.</summary>
        public static ApplicationInfo GetInstalledApplication(string applicationId)
        {
            return PackageStore.PackageOfApp(applicationId) == null ? null : new ApplicationInfo(applicationId);
        }

        public static Task<IEnumerable<ApplicationInfo>> GetInstalledApplicationsAsync()
        {
            return GetInstalledApplicationsAsync(null);
        }

        /// <summary>The apps of the packages here that match every entry of the filter.</summary>
        public static Task<IEnumerable<ApplicationInfo>> GetInstalledApplicationsAsync(ApplicationInfoFilter filter)
        {
            var list = new List<ApplicationInfo>();
            foreach (string pkg in PackageStore.PackageIds())
            {
                foreach (string app in PackageStore.AppIds(pkg, PackageStore.Read(pkg)))
                {
                    var info = new ApplicationInfo(app);
                    if (filter == null || filter.Matches(info))
                    {
                        list.Add(info);
                    }
                }
            }
            return Task.FromResult<IEnumerable<ApplicationInfo>>(list);
        }

        public static Task<IEnumerable<ApplicationRunningContext>> GetRunningApplicationsAsync()
        {
            var list = new List<ApplicationRunningContext>();
            if (CurrentId != null)
            {
                list.Add(new ApplicationRunningContext(CurrentId));
            }
            lock (sync)
            {
                foreach (string app in launched)
                {
                    if (app != CurrentId)
                    {
                        list.Add(new ApplicationRunningContext(app));
                    }
                }
            }
            return Task.FromResult<IEnumerable<ApplicationRunningContext>>(list);
        }

        /// <summary>The apps launched from here, most recent first.</summary>
        public static IEnumerable<RecentApplicationInfo> GetRecentApplications()
        {
            var list = new List<RecentApplicationInfo>();
            lock (sync)
            {
                foreach (string app in launched)
                {
                    list.Add(new RecentApplicationInfo(app));
                }
            }
            return list;
        }

        /// <summary>The app of a process: this process's app; null for any other process.</summary>
        public static string GetAppId(int processId)
        {
            using (var self = Process.GetCurrentProcess())
            {
                return processId == self.Id ? CurrentId : null;
            }
        }
    }
}
