using System;

namespace Tizen.TV.Broadcast.TVService.API.Interface
{
    /// <summary>
    /// Provides function which operator customized and supported.
    /// </summary>
    public interface IServiceOperatorSpecApp : IDisposable
    {
        /// <summary>
        /// Called to get customized function values.<br />
        /// This is used when operator need to provide their customized function which previously did not exist.
        /// </summary>
        /// <param name="tag">Function tag.</param>
        /// <param name="value">Function value.</param>
        /// <returns>Success(true)/Failure(false)</returns>
        bool Get(Types.ServiceOperatorSpecTag tag, ref int value);
    }
}
