// Stand-in for the OS running-app context (Tizen.Applications.ApplicationRunningContext): a running app's id, process and state.
using System;
using System.Diagnostics;

namespace Tizen.Applications
{
    public class ApplicationRunningContext : IDisposable
    {
        public enum AppState
        {
            None,
            Foreground,
            Background,
            Terminated,
        }

        private readonly AppState? state;

        /// <summary>An app's context: this process's app, an app launched from here, or one not running (Terminated).</summary>
        public ApplicationRunningContext(string applicationId)
        {
            ApplicationId = applicationId;
        }

        internal ApplicationRunningContext(string applicationId, AppState state)
        {
            ApplicationId = applicationId;
            this.state = state;
        }

        public string ApplicationId { get; }

        public string PackageId => new ApplicationInfo(ApplicationId).PackageId;

        /// <summary>This process's id for its own app; 0 for the others, which run in no process here.</summary>
        public int ProcessId
        {
            get
            {
                if (ApplicationId != ApplicationManager.CurrentId)
                {
                    return 0;
                }
                using (var self = Process.GetCurrentProcess())
                {
                    return self.Id;
                }
            }
        }

        /// <summary>Running apps are in the foreground, this app in the background while it is paused.</summary>
        public AppState State
        {
            get
            {
                if (state.HasValue)
                {
                    return state.Value;
                }
                if (ApplicationId != null && ApplicationId == ApplicationManager.CurrentId)
                {
                    return (Application.Current as CoreApplication)?.IsPaused == true ? AppState.Background : AppState.Foreground;
                }
                return ApplicationId != null && ApplicationManager.IsRunning(ApplicationId) ? AppState.Foreground : AppState.Terminated;
            }
        }

        public void Dispose()
        {
        }
    }
}
