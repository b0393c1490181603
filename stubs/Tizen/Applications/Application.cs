// Stand-in for the OS application base (Tizen.Applications.Application): the running app and its information.
using System;

namespace Tizen.Applications
{
    public abstract class Application : IDisposable
    {
        /// <summary>The application that runs in this process: the last one made, null before any.</summary>
        public static Application Current { get; private set; }

        protected Application()
        {
            Current = this;
            DirectoryInfo = new DirectoryInfo(ApplicationInfo);
        }

        public ApplicationInfo ApplicationInfo { get; } = new ApplicationInfo();

        public DirectoryInfo DirectoryInfo { get; }

        /// <summary>The app's label.</summary>
        public string Name => ApplicationInfo.Label;

        /// <summary>Runs the app; see <see cref="CoreApplication"/>.</summary>
        public virtual void Run(string[] args)
        {
        }

        /// <summary>Ends the app: its main loop stops after the work in hand.</summary>
        public virtual void Exit()
        {
            Log.Info("AppFW", "Exit");
            MainLoop.Quit();
        }

        /// <summary>Releases the app; nothing is held here.</summary>
        public void Dispose()
        {
        }
    }
}
