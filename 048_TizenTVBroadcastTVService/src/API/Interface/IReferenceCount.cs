using System;

namespace Tizen.TV.Broadcast.TVService.API.Interface
{
    /// <summary>
    /// Provides function which is not in the broadcast standards.
	/// Represents successful completion (success) or failure (error).
    /// </summary>
    public interface IReferenceCount : IDisposable
    {
        /// <summary>
        /// Gets the value of referenceCount.
        /// </summary>
        /// <param name="value">Value of referenceCount.</param>
        /// <returns>Success/failure</returns>
        int GetReferenceCount(ref int value);
    }
}
