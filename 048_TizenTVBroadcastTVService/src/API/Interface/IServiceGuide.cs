using System;

namespace Tizen.TV.Broadcast.TVService.API.Interface
{
    /// <summary>
    /// Provides function to get EPG(Electronic Program Guide) related information for service.
    /// </summary>
    public interface IServiceGuide : IDisposable
    {
        /// <summary>
        /// Gets present program of specific service Id.
        /// </summary>
        /// <param name="serviceId">The index of the service.</param>
        /// <param name="program">Program data object.</param>
        /// <returns>Success/Failure</returns>
        int GetPresentProgram(ulong serviceId, Types.ProgramData program);
    }
}
