/*
 * Wraps a Tizen.NUI.Timer behind the CSTimer API. The constructor records a caller label for
 * logging and subscribes OnHandler to Tick. SetHandler supplies the ITimer listener that each tick
 * is forwarded to. Start and Stop act on the NUI timer directly on the main thread, and from any
 * other thread they post static callbacks through FSEventManager. Delete detaches OnHandler, so
 * later ticks no longer reach the listener.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Threading;
using NUI = Tizen.NUI;
using Tizen.TV.Service.CoBA.BPI.Library;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.ViewPlugin.Page;

namespace Tizen.Tv.App.CoBA.Edenview.Library
{
    public class CSTimerImpl : CSTimer
    {
        private Tizen.NUI.Timer timer;
        private uint ms;
        private string memberName;
        private string sourceFilePath;
        private int sourceLineNumber;
        /// <summary>
        /// Builds the member/path(line) label used in log lines and in the CheckTime and
        /// CheckDeadlock scopes.
        /// </summary>
        private string Caller()
        {
            return $"{memberName}/{sourceFilePath}({sourceLineNumber})";
        }
        /// <summary>
        /// Stays null until SetHandler is called; ticks before that return false without calling
        /// anything.
        /// </summary>
        private Tizen.TV.Service.CoBA.BPI.Library.ITimer timerListener = null;
        public CSTimerImpl(uint ms, [CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
        {
            this.ms = ms;
            try
            {
                // Frame 0 is this constructor, so the label is taken from frame 2, two calls above
                // it, rather than from the direct caller.
                var trace = new StackTrace();
                var frames = trace.GetFrames();
                this.sourceFilePath = frames[2].GetFileName();
                this.memberName = frames[2].GetMethod().ReflectedType.Name + "." + frames[2].GetMethod().Name;
                this.sourceLineNumber = frames[2].GetFileLineNumber();
            }
            catch (Exception e)
            {
                this.memberName = memberName;
                this.sourceFilePath = sourceFilePath;
                this.sourceLineNumber = sourceLineNumber;
                FSLogger.Error(e);
            }
            this.timer = new Tizen.NUI.Timer(ms);
            FSLogger.DebugC("Constructor : %d1 %s1", ms, 9999999L, 9999999L, 9999999L, 9999999L, Caller());
            this.timer.Tick += OnHandler;
        }

        ~CSTimerImpl()
        {
            FSLogger.DebugC("Destructor CSTimer%s1", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, Caller());
        }

        /// <summary>
        /// Runs each tick inside timing and deadlock checks labelled with the caller. It returns
        /// the listener's OnTimer result to the NUI Tick event, or false when no listener is set.
        /// </summary>
        protected bool OnHandler(object o, Tizen.NUI.Timer.TickEventArgs args)
        {
            using (new CheckTime("OnHandler : " + Caller()))
            using (new CheckDeadlock("OnHandler : " + Caller()))
            {
                bool ret = false;

                if (timerListener != null) {
                    FSLogger.DebugC("Invoke Timer " + Caller());
                    ret = timerListener.OnTimer();
                }

                return ret;
            }
        }

        public override void Delete()
        {
            timer.Tick -= OnHandler;
            FSLogger.DebugC("Delete");
        }

        public override void SetHandler(Tizen.TV.Service.CoBA.BPI.Library.ITimer timer)
        {
            timerListener = timer;
        }

        private static void CbStart(FSEventManager.Object o)
        {
            FSLogger.DebugC("CSTimer:CbStart");
            // userdata carries the NUI timer passed in by Start, so this static callback needs no
            // instance.
            Tizen.NUI.Timer timer = (Tizen.NUI.Timer)o.userdata;
            timer.Start();
        }

        public override void Start([CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
        {
            FSLogger.DebugC("CSTimer:Start");
            // Only the main thread touches the NUI timer directly; other threads queue CbStart at
            // mid priority along with the caller details for tracing.
            if (Thread.CurrentThread.ManagedThreadId == CurrentState.MainThreadId)
            {
                timer.Start();
            }
            else
            {
                FSEventManager.Send<FSEventManager.Object>(CbStart, new FSEventManager.Object(timer, Array.Empty<object>()), FSEventManager.Priority.Mid, memberName + "/CSTimer.Start", sourceFilePath, sourceLineNumber);
            }
        }

        private static void CbStop(FSEventManager.Object o)
        {
            FSLogger.DebugC("CSTimer:CbStop");
            Tizen.NUI.Timer timer = (Tizen.NUI.Timer)o.userdata;
            timer.Stop();
        }

        public override void Stop(bool sync)
        {
            FSLogger.DebugC("CSTimer:Stop");
            if (Thread.CurrentThread.ManagedThreadId == CurrentState.MainThreadId)
            {
                timer.Stop();
            }
            else
            {
                // Posted the same way as Start, but without caller details.
                FSEventManager.Send<FSEventManager.Object>(CbStop, new FSEventManager.Object(timer, Array.Empty<object>()), FSEventManager.Priority.Mid);
            }
        }
    }
}
