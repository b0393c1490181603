using System;

namespace Tizen.TV.Broadcast.TVService.API.Interface
{
    /// <summary>
    /// Provides function with a given service to control data related with Audio, HybridSBT, and TTX.
    /// </summary>
    public interface IServiceDataAux : IDisposable
    {
        #region Audio
        /// <summary>
        /// Gets the number of audio contained within a service.
        /// </summary>
        /// <param name="serviceId">Service Id.</param>
        /// <param name="size">Number of audio contained within a service.</param>
        /// <returns>Success/failure</returns>
        int SizeOfAudio(ulong serviceId, ref uint size);

        /// <summary>
        /// Gets the detail audio information.
        /// </summary>
        /// <param name="serviceId">Service Id.</param>
        /// <param name="index">Audio index.</param>
        /// <param name="audio">Audio Information.</param>
        /// <returns>Success/failure</returns>
        int GetAudio(ulong serviceId, uint index, Types.AudioInformation audio);
        #endregion Audio

        #region HybridSBT
        /// <summary>
        /// Gets size of HybridSBT by serviceId and tvMode.
        /// </summary>
        /// <param name="serviceId">Service Id.</param>
        /// <param name="size">Number of Hybrid SBT.</param>
        /// <returns>Success/failure</returns>
        int SizeOfHybridSBT(ulong serviceId, ref uint size);

        /// <summary>
        /// Gets HybridSBT status.
        /// </summary>
        /// <param name="serviceId">Service Id.</param>
        /// <param name="index">Hybrid SBT index.</param>
        /// <param name="language">Language code of selected HybridSBT.</param>
        /// <param name="hybridSbt">HybridSBT data.</param>
        /// <returns>Success/failure</returns>
        int GetHybridSBT(ulong serviceId, uint index, ref Types.LanguageCode language, Types.HybridSBT hybridSbt);
        #endregion HybridSBT

        #region TTX
        /// <summary>
        /// Gets TTX status.
        /// </summary>
        /// <param name="serviceId">Service Id.</param>
        /// <param name="index">TTX index.</param>
        /// <param name="ttx">TTX data.</param>
        /// <returns>Success/failure</returns>
        int GetTTX(ulong serviceId, uint index, ref Types.TTX ttx);
        #endregion TTX

        #region Hard of Hearing SBT
        /// <summary>
        /// Checks hard of hearing SBT with given serviceId and tvMode.
        /// </summary>
        /// <param name="serviceId">Service Id.</param>
        /// <param name="exist">If service has Hard of Hearing SBT.</param>
        /// <returns>Success/failure</returns>
        int CheckHardOfHearingSBT(ulong serviceId, ref bool exist);
        #endregion Hard of Hearing SBT

        #region Audio Description
        /// <summary>
        /// Checks audio description with given serviceId and tvMode.
        /// </summary>
        /// <param name="serviceId">Service Id.</param>
        /// <param name="exist">Whether service has audio description.</param>
        /// <returns>Success/failure</returns>
        int CheckAudioDescription(ulong serviceId, ref bool exist);
        #endregion Audio Description
    }
}
