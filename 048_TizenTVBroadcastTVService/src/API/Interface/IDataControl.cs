using System;

namespace Tizen.TV.Broadcast.TVService.API.Interface
{
    /// <summary>
    /// Provides a function that controls data related with Audio, HybridSBT, and Closed Caption.
    /// </summary>
    public interface IDataControl : IDisposable
    {
        #region Closed Caption
        /// <summary>
        /// Gets the closed caption data mode.
        /// </summary>
        /// <param name="mode">The closed caption data mode.</param>
        /// <returns>Success/failure</returns>
        int GetCaptionDataMode(ref Types.CaptionDataMode mode);
        #endregion Closed Caption

        #region Hybrid

        /// <summary>
        /// Sets the current hybrid SBT index.
        /// </summary>
        /// <param name="index">Hybrid SBT index.</param>
        /// <returns>Success/failure</returns>
        int SetCurrentHybridSBT(uint index);

        /// <summary>
        /// Gets the current hybrid SBT index.
        /// </summary>
        /// <param name="language">Language code of HybridSBT.</param>
        /// <param name="index">Hybrid SBT index.</param>
        /// <returns>Success/failure</returns>
        int GetCurrentHybridSBT(ref Types.LanguageCode language, ref uint index);

        /// <summary>
        /// Checks if caption is existed on current channel.
        /// </summary>
        /// <param name="exist">If caption is existed on current channel.</param>
        /// <returns>Success/failure</returns>
        int CheckCaptionExist(ref bool exist);

        #endregion Hybrid
    }
}
