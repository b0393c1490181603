using System;
using System.Runtime.CompilerServices;
using Tizen.NUI;
using Tizen.TV.Service.CoBA.BPI.Library;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.QSView.NUI
{
    /// <summary>What the presentation lends the core: its timers, on the app's main loop.</summary>
    public class LibraryImpl : LibraryBase
    {
        public override CSTimer GetTimer(uint ms)
        {
            return new CSTimerImpl(ms);
        }
    }

    /// <summary>A main-loop timer: each tick calls the handler, which keeps it running while it returns true.</summary>
    internal class CSTimerImpl : CSTimer
    {
        private Timer timer;
        private ITimer handler;

        public CSTimerImpl(uint ms)
        {
            timer = new Timer(ms);
            timer.Tick += (sender, e) =>
            {
                // As the core's posted work: a handler's exception is logged, and the timer stops.
                try
                {
                    return handler?.OnTimer() ?? false;
                }
                catch (Exception ex)
                {
                    FSLogger.Exception(ex);
                    return false;
                }
            };
        }

        public override void Start([CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
        {
            timer?.Start();
        }

        public override void Stop(bool force = false)
        {
            timer?.Stop();
        }

        public override void SetHandler(ITimer timer)
        {
            handler = timer;
        }

        public override void Delete()
        {
            timer?.Stop();
            timer?.Dispose();
            timer = null;
            handler = null;
        }
    }
}
