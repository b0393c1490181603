using System;

namespace Tizen.TV.Broadcast.TVService.API.Interface
{
    /// <summary>
    /// Provides function which is not in the broadcast standards.
	/// Represents successful completion (success) or failure (error).
    /// </summary>
    public interface IRatingUtil : IDisposable
    {
        /// <summary>
        /// Called when child lock is off by using certification function on parental guidance.
        /// This is not the function of the broadcast standard.<br />
        /// Use this function for an operator's child locked dtv service.
        /// </summary>
        /// <param name="childLocked">Whether the child lock was on or off.</param>
        /// <returns>Success/failure</returns>
        int FlagTempUnblockedValsalinChildLock(ref bool childLocked);
    }
}
