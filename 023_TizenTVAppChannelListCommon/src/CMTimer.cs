using System.Timers;

namespace Tizen.TV.App.ChannelList.Common
{
    /// <summary>
    /// A timer that hands the data given to Start to its TimerElapsed handlers
    /// </summary>
    public class CMTimer
    {
        public delegate void TimerElapsedHandler(ElapsedEventArgs args, object data);

        public event TimerElapsedHandler TimerElapsed;

        protected readonly Timer timer;

        public object AdditionalData { get; private set; }

        public CMTimer(double interval)
        {
            timer = new Timer(interval);
            timer.AutoReset = false;
            timer.Elapsed += (s, e) => TimerElapsed?.Invoke(e, AdditionalData);
        }

        public bool AutoReset
        {
            get { return timer.AutoReset; }
            set { timer.AutoReset = value; }
        }

        public bool Enabled
        {
            get { return timer.Enabled; }
        }

        public void Start(object data = null)
        {
            AdditionalData = data;
            timer.Stop();
            timer.Start();
        }

        public void Start(int interval)
        {
            timer.Stop();
            timer.Interval = interval;
            timer.Start();
        }

        public void Stop()
        {
            timer.Stop();
        }

        /// <summary>
        /// Calls the handlers now, as the elapsed timer would
        /// </summary>
        public void ForceElapsed()
        {
            TimerElapsed?.Invoke(null, AdditionalData);
        }
    }

    /// <summary>
    /// Delays a category preview until the focus has rested on it
    /// </summary>
    public class CategoryChangeTimer : CMTimer
    {
        public CategoryChangeTimer(double interval) : base(interval) { }
    }

    /// <summary>
    /// Delays the update of the focused channel items
    /// </summary>
    public class ChannelItemTypeUpdateTimer : CMTimer
    {
        public ChannelItemTypeUpdateTimer(double interval) : base(interval) { }
    }
}
