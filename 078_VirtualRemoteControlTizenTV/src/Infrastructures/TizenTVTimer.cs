using Tizen.NUI;
using VirtualRemoteControl.Core.Infrastructures;

namespace VirtualRemoteControl.TizenTV.Infrastructures
{
    public class TizenTVTimer : ITimer
    {
        private ILogger _logger;

        private Timer _timer;

        private Action _timerOutHandler;

        public TizenTVTimer(ILogger logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// Only the first call builds the timer; while one exists, later calls change neither the
        /// interval nor the handler. The timer is not started here; Start or ReStart must follow.
        /// </summary>
        public void Create(uint ms, Action timeoutHandler)
        {
            _logger.Info($"{ms}ms");

            if (_timer == null)
            {
                _timerOutHandler = timeoutHandler;
                _timer = new Timer(ms);

                _timer.Tick += _timer_Tick;
            }
        }


        public void Destroy()
        {
            _logger.Info("");

            // Uses the handle's bool conversion, so this is skipped when no timer was created or
            // it was already destroyed.
            if (_timer)
            {
                // Unhook and drop the handler before stopping, so no tick reaches the caller
                // during teardown.
                _timer.Tick -= _timer_Tick;
                _timerOutHandler = null;

                _timer.Stop();
                _timer.Dispose();
                _timer = null;
            }
        }

        private bool _timer_Tick(object source, Timer.TickEventArgs e)
        {
            _logger.Error($"[TIMER]: time out");

            _timerOutHandler?.Invoke();

            // Returning false ends the timer after this tick, making each Start a one-shot.
            return false;
        }

        public void ReStart(uint ms)
        {
            // Stop first so the new interval counts from now, not from the previous start.
            _timer.Stop();

            _timer.Interval = ms;

            _logger.Error($"[TIMER]: Restart timer {ms}");
            _timer.Start();
        }

        public void Start()
        {
            _logger.TraceBegin();
            _logger.Error($"[TIMER]: {_timer.Interval}ms");

            _timer.Start();

            _logger.TraceEnd();
        }

        public void Stop()
        {
            _logger.TraceBegin();
            _logger.Error($"[TIMER]:{_timer.Interval}ms");

            _timer.Stop();

            _logger.TraceEnd();
        }
    }
}
