/*
 * Wraps a one-shot System.Timers.Timer so that callbacks go through FSEventManager rather than the
 * timer's own thread. Start and Stop post high-priority events; the handlers for those events set
 * the played flag and start or stop the timer. When the interval elapses, the handler drops the
 * tick if played is false. Otherwise it posts the timer and the current listener to
 * FSEventManager. That posted handler calls OnTimer, then re-arms the timer on true and stops it
 * on false. Caller location is captured once at construction and appears in every log line.
 */
using Tizen.TV.Service.CoBA.BPI.Library;
using Tizen.TV.Service.CoBA.Common;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Timers;
using Timer = System.Timers.Timer;

namespace Tizen.Tv.App.CoBA.ViewDB
{
    public class CSTimerImpl : CSTimer
    {
        private Timer? timer;
        private ITimer? timerListener = null;
        private uint ms;
        /// <summary>
        /// Set by CbStart and cleared by CbStop; CbTimerElapsed reads it to discard ticks that
        /// arrive after a stop.
        /// </summary>
        private bool played = false;
        private bool exist = false;

        private string memberName;
        private string sourceFilePath;
        private int sourceLineNumber;
        /// <summary>
        /// Yields text such as "Foo.Bar/a.cs(42)" from the captured caller fields.
        /// </summary>
        private string Caller() => $@"{memberName}/{sourceFilePath}({sourceLineNumber})";
        public CSTimerImpl(uint ms,
                    [CallerMemberName] string memberName = "",
                    [CallerFilePath] string sourceFilePath = "",
                    [CallerLineNumber] int sourceLineNumber = 0)
        {
            this.ms = ms;

            try
            {
                // Frame 0 is this constructor, and index 2 is taken as the caller. With fewer than
                // three frames, or a null ReflectedType, the exception falls back to the
                // compiler-supplied caller info. GetFileName can return null when no symbols are
                // available.
                global::System.Diagnostics.StackFrame[] frameArray = new StackTrace().GetFrames();
                this.sourceFilePath = frameArray[2].GetFileName();
                this.memberName = $"{frameArray[2].GetMethod().ReflectedType.Name}.{frameArray[2].GetMethod().Name}";
                this.sourceLineNumber = frameArray[2].GetFileLineNumber();
            }
            catch (Exception ex)
            {
                this.memberName = memberName;
                this.sourceFilePath = sourceFilePath;
                this.sourceLineNumber = sourceLineNumber;

                FSLogger.ErrorC("%s1", ex.Message);
            }

            // An ms of 0 makes the Timer constructor throw, and nothing here catches it.
            this.timer = new Timer(ms);
            this.timer.Elapsed += CbTimerElapsed;
            // With AutoReset off, each Start yields at most one Elapsed. Repetition comes only
            // from CbTimerElapsedMain restarting the timer.
            this.timer.AutoReset = false;
            exist = true;

            FSLogger.DebugC("[CSTimerImpl Debug] Constructor: Interval (%d1) / Caller (%s1)", ms, Caller());
        }

        ~CSTimerImpl()
        {
            played = false;
            exist = false;

            FSLogger.DebugC("[CSTimerImpl Debug] Destructor: Interval (%d1) / Caller (%s1)", ms, Caller());
        }

        private static void CbStart(FSEventManager.Object o)
        {
            // The userdata is the CSTimerImpl that Start wrapped in the event object.
            CSTimerImpl? timer = o?.userdata as CSTimerImpl;
            if (timer == null || timer.timer == null)
            {
                FSLogger.Exception(new Exception("[CSTimerImpl Exception] CbStart: CSTimerImpl is null"));
                return;
            }

            // Played is set before Start so that the first elapsed tick is not discarded.
            timer.played = true;
            timer.timer.Start();

            FSLogger.DebugC("[CSTimerImpl Debug] Callback CbStart: Timer is started / Interval (%d1) / Caller (%s1)", timer.ms, timer.Caller());
        }

        private static void CbStop(FSEventManager.Object o)
        {
            CSTimerImpl? timer = o?.userdata as CSTimerImpl;
            if (timer == null || timer.timer == null)
            {
                FSLogger.Exception(new Exception("[CSTimerImpl Exception] CbStop: CSTimerImpl is null"));
                return;
            }

            // Played is cleared first, so an Elapsed already running on a pool thread is dropped
            // in CbTimerElapsed.
            timer.played = false;
            timer.timer.Stop();

            FSLogger.DebugC("[CSTimerImpl Debug] Callback CbStop: Timer is stopped / Interval (%d1) / Caller (%s1)", timer.ms, timer.Caller());
        }

        private void CbTimerElapsedMain(FSEventManager.Object o)
        {
            int cnt = 0;
            cnt = (o != null && o.param != null) ? o.param.Length : 0;

            FSLogger.InfoC("[CSTimer Info] [Event Object (%s1)] [Params Length (%d1)] Timer Main Thread: Interval (%d2) / Caller (%s2)",
                cnt, ms, o?.userdata?.GetType()?.FullName, Caller());

            // Here the userdata is the System.Timers.Timer itself and param[0] is the listener,
            // matching the object built in CbTimerElapsed.
            if (o?.userdata is not Timer timer)
            {
                FSLogger.Exception(new Exception("[CSTimerImpl Exception] CbTimerElapsedMain: Timer Object is null"));
                return;
            }

            ITimer? timerListener = null;

            if (o?.param?.Length > 0)
            {
                foreach (var param in o.param)
                {
                    FSLogger.DebugC("[CSTimerImpl Debug] FSEventManager Object Params: (%s1)",
                    param.GetType().FullName);
                }
                timerListener = o.param[0] as ITimer;
            }

            // Times the OnTimer call and logs it; the early return below still disposes the
            // CheckTime.
            using (new CheckTime($"OnTimer[{ms}]/Caller[{Caller()}]", true))
            {
                if (timerListener == null)
                {
                    FSLogger.Exception(new Exception("[CSTimerImpl Exception] CbTimerElapsedMain: timerListener is null"));
                    return;
                }

                FSLogger.InfoC("[CSTimer Info] Invoke OnTimer(): Interval (%d1) / Caller (%s1)", ms, Caller());

                // Because the restart happens after OnTimer returns, the next tick comes ms after
                // the callback finishes rather than at fixed intervals. Restarting here leaves
                // played unchanged.
                if (timerListener.OnTimer() == false)
                {
                    FSLogger.InfoC("[CSTimerImpl Info] timerListener.OnTimer() returns false. Timer Stop!!!: Interval (%d1) / Caller (%s1)", ms, Caller());
                    timer.Stop();
                }
                else
                {
                    FSLogger.InfoC("[CSTimerImpl Info] timerListener.OnTimer() returns true. Timer Working!!!: Interval (%d1) / Caller (%s1)", ms, Caller());
                    timer.Start();
                }
            }
        }

        /// <summary>
        /// Raised on a thread-pool thread, since no SynchronizingObject is set. The handler only
        /// checks state and posts the work to FSEventManager.
        /// </summary>
        private void CbTimerElapsed(object? sender, ElapsedEventArgs e)
        {
            FSLogger.InfoC("[CSTimer Info] [Sender (%s1)] The Elapsed event was raised at (%s2). Send event to main thread: Interval (%d1) / Caller (%s3)",
                ms, sender?.GetType()?.FullName, e.SignalTime.ToString(), Caller());

            if (sender is not Timer timer)
            {
                FSLogger.Exception(new Exception("[CSTimerImpl Exception] CbTimerElapsed: Sender is null"));
                return;
            }

            if (played == false)
            {
                FSLogger.ErrorC("[CSTimerImpl Error] OnTimer is called After Timer Stop: Interval (%d1) / Caller (%s1)", ms, Caller());
                return;
            }

            //! send event to main thread of application

            FSEventManager.Send(CbTimerElapsedMain, new FSEventManager.Object(timer, timerListener));
        }

        /// <summary>
        /// Only detaches the handler, so later expirations reach nothing. The timer object itself
        /// is left as is.
        /// </summary>
        public override void Delete()
        {
            this.timer!.Elapsed -= CbTimerElapsed;

            FSLogger.DebugC("[CSTimerImpl Debug] timer.Elapsed is unregistered: Interval (%d1) / Caller (%s1)", ms, Caller());
        }

        /// <summary>
        /// The caller location is forwarded to FSEventManager with "/CSTimer.Start" appended, which
        /// ties the queued start to its source.
        /// </summary>
        public override void Start([CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
        {
            FSEventManager.Send<FSEventManager.Object>(CbStart, new FSEventManager.Object(this), FSEventManager.Priority.High, memberName + "/CSTimer.Start", sourceFilePath, sourceLineNumber);
        }

        public override void Stop(bool sync = false)
        {
            FSEventManager.Send<FSEventManager.Object>(CbStop, new FSEventManager.Object(this), FSEventManager.Priority.High);
        }

        public override void SetHandler(ITimer timer)
        {
            // The listener is read when each tick is posted, so a handler set after Start applies
            // from the next tick.
            this.timerListener = timer;

            FSLogger.DebugC("[CSTimerImpl Debug] timerListener is set: Interval (%d1) / Caller (%s1)", ms, Caller());
        }
    }
}
