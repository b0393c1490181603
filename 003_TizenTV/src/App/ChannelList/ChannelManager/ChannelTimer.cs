using System;
using System.Timers;

namespace Tizen.TV.App.ChannelList.ChannelManager
{
    /// <summary>
    /// A one-shot timer that hands the data it was started with to TimerElapsed once its interval (ms) has passed;
    /// a new Start restarts it with the new data.
    /// </summary>
    internal class ChannelTimer
    {
        private readonly Timer timer;
        private object data;

        public event Action<ElapsedEventArgs, object> TimerElapsed;

        public ChannelTimer(double interval)
        {
            timer = new Timer(interval);
            timer.AutoReset = false;
            timer.Elapsed += (s, e) => TimerElapsed?.Invoke(e, data);
        }

        public void Start(object data)
        {
            timer.Stop();
            this.data = data;
            timer.Start();
        }

        public void Stop()
        {
            timer.Stop();
        }

        /// <summary>Raises TimerElapsed now with the data it was started with.</summary>
        public void ForceElapsed()
        {
            TimerElapsed?.Invoke(null, data);
        }
    }

    /// <summary>Tunes the focused channel after the focus stayed on it for the interval.</summary>
    internal class TuneTimer : ChannelTimer
    {
        public TuneTimer(double interval) : base(interval)
        {
        }
    }

    /// <summary>Shows the focused channel's programme info after the focus stayed on it for the interval.</summary>
    internal class ProgramInfoTimer : ChannelTimer
    {
        public ProgramInfoTimer(double interval) : base(interval)
        {
        }
    }

    /// <summary>Runs its action once, DurationStartToEnd ms after Start (on the timer's thread).</summary>
    internal class OneShotTimer : IDisposable
    {
        private readonly Timer timer;

        public OneShotTimer(double DurationStartToEnd, Action OnTimerActionMethod)
        {
            timer = new Timer(DurationStartToEnd);
            timer.AutoReset = false;
            timer.Elapsed += (s, e) => OnTimerActionMethod?.Invoke();
        }

        public void Start()
        {
            timer.Start();
        }

        public void Stop()
        {
            timer.Stop();
        }

        public void Dispose()
        {
            timer.Dispose();
        }
    }
}
