using System;

namespace PanelKeyApp.Core.Infrastructures
{
    /// <summary>
    /// Defines the <see cref="ITimer" />.
    /// </summary>
    public interface ITimer
    {
        /// <summary>
        /// Create the timer.
        /// </summary>
        /// <param name="ms">           The ms<see cref="uint"/>.</param>
        /// <param name="timeoutHandler">The timeoutHandler<see cref="Action"/>.</param>
        void Create(uint ms, Action timeoutHandler);

        /// <summary>
        /// Destroy the timer.
        /// </summary>
        void Destroy();

        /// <summary>
        /// Start the timer.
        /// </summary>
        void Start();

        /// <summary>
        /// Stop the timer.
        /// </summary>
        void Stop();
    }
}
