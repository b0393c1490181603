namespace Tizen.TV.Service.Adinfo
{
    /// <summary>
    /// Enumeration for AdInfo's error.
    /// </summary>
    /// <since_ono>2.4</since_ono>
    public enum AdInfoError
    {
        /// <summary>
        /// Successful
        /// </summary>
        /// <since_ono>2.4</since_ono>
        Success = 0,

        /// <summary>
        /// SyncPlus agreement is not enabled.
        /// </summary>
        /// <since_ono>2.4</since_ono>
        NotAgreedSyncPlus = 1,

        /// <summary>
        /// Invalid operation error
        /// </summary>
        /// <since_ono>2.4</since_ono>
        InvalidStateError = 2,

        /// <summary>
        /// Security error occured, like access control violation
        /// </summary>
        /// <since_ono>2.4</since_ono>
        SecurityError = 18,
    }
}
