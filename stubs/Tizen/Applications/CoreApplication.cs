// Stand-in for the OS application core (Tizen.Applications.CoreApplication): the headless TV's app lifecycle and main loop.
//
// Run(args) goes through the lifecycle as the OS does: OnPreCreate, OnCreate (Created); the launch request, an app
// control for this app whose extra data are the key=value arguments, to OnAppControlReceived (AppControlReceived);
// OnResume (Resumed); then the main loop. The loop runs posted work (Post, the SynchronizationContext that Run
// installs), timers (AddTimer) and standard input, one command a line:
//   appcontrol key=value ...   another app-control request to this app
//   wait MS                    let work and timers run for MS milliseconds before the next line
//   pause, resume              OnPause (Paused), OnResume (Resumed)
//   bixby ACTION key=value ... the voice assistant asks this app for ACTION (Tizen.Bixby.Bixby: to the handler the app
//                              set for it, the app launched by the assistant first while none is)
//   exit, or end of input      pause (when resumed), OnTerminate (Terminated), and Run returns
// Exit() (Application.Current.Exit()) ends the loop the same way.
// While the loop runs, a launch request that another process of this machine sends to this app
// (AppControl.SendLaunchRequest) comes to OnAppControlReceived on the loop, as the OS hands it to a running app.
//
// Hook for the UI toolkit (NUIApplication : CoreApplication, or any app type built on this loop):
//   protected virtual bool OnCommand(string command, string[] arguments)
//       gets every input line the loop does not know (a key name such as "Up" or "XF86Back", "tree", ...): command
//       is its first word, arguments the rest. Return true when handled; a false answer is logged as unknown.
//   public static void Post(Action action)                         run work on the loop's thread, in order
//   public static int AddTimer(int intervalMs, Func<bool> tick)    tick every intervalMs on the loop's thread
//                                                                  while it returns true; "wait MS" lets it run
//   public static void RemoveTimer(int id)
//   protected virtual void OnPause() / OnResume()                  the loop's pause and resume (show/hide a window)
//   protected virtual void OnWait(int milliseconds)                loop time gone by in a "wait MS", in steps as the loop
//                                                                  runs (a UI toolkit's own clock moves on), all MS of it
//                                                                  before the next line
//   protected void Wait(int milliseconds)                          from OnCommand: a wait of MS after the line, as "wait MS"
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Tizen.Applications
{
    public class CoreApplication : Application
    {
        private const string LogTag = "AppFW";
        private bool paused = true;
        private int commandWait;

        /// <summary>True before the first resume and while paused.</summary>
        internal bool IsPaused => paused;

        public event EventHandler Created;
        public event EventHandler Terminated;
        public event EventHandler Paused;
        public event EventHandler Resumed;
        public event EventHandler<AppControlReceivedEventArgs> AppControlReceived;
        public event EventHandler<LowMemoryEventArgs> LowMemory;
        public event EventHandler<LocaleChangedEventArgs> LocaleChanged;

        /// <summary>Runs work on the main loop's thread, after the work posted before it.</summary>
        public static void Post(Action action)
        {
            MainLoop.Post(action);
        }

        /// <summary>Calls tick on the main loop's thread every intervalMs while it returns true; answers the timer's id.</summary>
        public static int AddTimer(int intervalMs, Func<bool> tick)
        {
            return MainLoop.AddTimer(intervalMs, tick);
        }

        public static void RemoveTimer(int id)
        {
            MainLoop.RemoveTimer(id);
        }

        public override void Run(string[] args)
        {
            Log.Info(LogTag, "Run " + ApplicationInfo.ApplicationId);
            TizenSynchronizationContext.Initialize();
            OnPreCreate();
            OnCreate();
            DeliverAppControl(args ?? new string[0]);
            DoResume();
            var launches = AppControl.Listen(this);
            MainLoop.Run(Console.In, HandleLine, OnWait);
            LocalPorts.Close(launches, AppControl.Port, ApplicationInfo.ApplicationId);
            DoPause();
            OnTerminate();
            Log.Info(LogTag, "Terminated " + ApplicationInfo.ApplicationId);
            ApplicationManager.Terminated(ApplicationInfo.ApplicationId);
        }

        public override void Exit()
        {
            base.Exit();
        }

        private void DeliverAppControl(IEnumerable<string> pairs)
        {
            var control = new AppControl { ApplicationId = ApplicationInfo.ApplicationId };
            foreach (string pair in pairs)
            {
                int eq = pair.IndexOf('=');
                if (eq > 0)
                {
                    control.ExtraData.Add(pair.Substring(0, eq), pair.Substring(eq + 1));
                }
                else
                {
                    Log.Warn(LogTag, "not key=value, left out of the app control: " + pair);
                }
            }
            OnAppControlReceived(new AppControlReceivedEventArgs(new ReceivedAppControl(control.SafeAppControlHandle)));
        }

        /// <summary>An app control that another app sent to this one.</summary>
        internal void Deliver(AppControl control, string callerId)
        {
            var received = new ReceivedAppControl(control.SafeAppControlHandle) { CallerApplicationId = callerId };
            OnAppControlReceived(new AppControlReceivedEventArgs(received));
        }

        private int HandleLine(string line)
        {
            string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            string command = words[0];
            string[] arguments = new string[words.Length - 1];
            Array.Copy(words, 1, arguments, 0, arguments.Length);
            switch (command)
            {
                case "appcontrol":
                    DeliverAppControl(arguments);
                    return 0;
                case "wait":
                    if (arguments.Length == 1 && int.TryParse(arguments[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out int ms))
                    {
                        return ms;
                    }
                    Log.Warn(LogTag, "wait needs a number of milliseconds: " + line);
                    return 0;
                case "pause":
                    DoPause();
                    return 0;
                case "resume":
                    DoResume();
                    return 0;
                case "exit":
                    MainLoop.Quit();
                    return 0;
                case "bixby" when arguments.Length > 0:
                    Tizen.Bixby.Bixby.Instance.Request(this, arguments[0], arguments[1..]);
                    return 0;
            }
            if (!OnCommand(command, arguments))
            {
                Log.Warn(LogTag, "unknown command: " + line);
            }
            int wait = commandWait;
            commandWait = 0;
            return wait;
        }

        protected void DoPause()
        {
            if (!paused)
            {
                paused = true;
                OnPause();
            }
        }

        protected void DoResume()
        {
            if (paused)
            {
                paused = false;
                OnResume();
            }
        }

        /// <summary>Milliseconds of a "wait MS" that went by, in steps as the loop runs; all of them before the next line.</summary>
        protected virtual void OnWait(int milliseconds)
        {
        }

        /// <summary>From <see cref="OnCommand"/>: the loop lets the milliseconds go by after the line, as "wait MS".</summary>
        protected void Wait(int milliseconds)
        {
            commandWait = Math.Max(0, milliseconds);
        }

        /// <summary>An input line the loop does not know; true when handled.</summary>
        protected virtual bool OnCommand(string command, string[] arguments)
        {
            return false;
        }

        protected virtual void OnPreCreate()
        {
        }

        protected virtual void OnCreate()
        {
            Created?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void OnTerminate()
        {
            Terminated?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void OnPause()
        {
            Paused?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void OnResume()
        {
            Resumed?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void OnAppControlReceived(AppControlReceivedEventArgs e)
        {
            AppControlReceived?.Invoke(this, e);
        }

        protected virtual void OnLowMemory(LowMemoryEventArgs e)
        {
            LowMemory?.Invoke(this, e);
        }

        protected virtual void OnLocaleChanged(LocaleChangedEventArgs e)
        {
            LocaleChanged?.Invoke(this, e);
        }
    }
}
