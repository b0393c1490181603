/*
 * Disposable tuner interface; its one method reports the antenna connection states into a set the
 * caller passes.
 */
using System;
using System.Collections.Generic;

namespace Tizen.TV.Broadcast.TVService.API.Interface
{
    /// <summary>
    /// Provides the tuner's state.
    /// </summary>
    public interface ITunerControl : IDisposable
    {
        /// <summary>
        /// The set is passed by ref, so an implementation may replace it rather than only fill it.
        /// </summary>
        int GetAntennaConnectionStatus(ref HashSet<Types.AntennaConnectionStatus> connectionStatus);
    }
}
