using System;
using PanelKeyApp.Core.Infrastructures;

namespace PanelKeyApp.TizenTV.Infrastructures
{
    /// <summary>
    /// A one-shot timer on the UI loop: Start runs it again from the full time, Stop cancels it.
    /// </summary>
    public class TizenTVTimer : ITimer
    {
        private Tizen.NUI.Timer _timer;
        private Action _timeoutHandler;

        public void Create(uint ms, Action timeoutHandler)
        {
            _timeoutHandler = timeoutHandler;
            _timer = new Tizen.NUI.Timer(ms);
            _timer.Tick += (s, e) =>
            {
                _timeoutHandler?.Invoke();
                return false;
            };
        }

        public void Destroy()
        {
            _timer?.Stop();
            _timer = null;
            _timeoutHandler = null;
        }

        public void Start()
        {
            _timer?.Stop();
            _timer?.Start();
        }

        public void Stop()
        {
            _timer?.Stop();
        }
    }
}
