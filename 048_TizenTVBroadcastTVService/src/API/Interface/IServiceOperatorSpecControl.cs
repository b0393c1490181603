using System;

namespace Tizen.TV.Broadcast.TVService.API.Interface
{
    /// <summary>
    /// Provides function which operator customized and supported.
    /// </summary>
    public interface IServiceOperatorSpecControl : IDisposable
    {
        /// <summary>
        /// Gets broadcaster.<br />
        /// With an operator partner, tvmode can be defined. Also 'DATA' can be defined which means BML.
        /// </summary>
        /// <param name="tvMode">TV mode.</param>
        /// <param name="broadcaster">Operator partner.</param>
        /// <returns>Success/Failure</returns>
        int GetBroadcaster(Types.TvMode tvMode, ref Types.BroadCaster broadcaster);
    }
}
