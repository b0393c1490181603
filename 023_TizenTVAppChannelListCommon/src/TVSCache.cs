namespace Tizen.TV.App.ChannelList.Common
{
    /// <summary>
    /// Cache common functions
    /// </summary>
    public class TVSCache
    {
        /// <summary>
        /// Null means "not queried yet". Each flag is fetched from TVService on first read and then
        /// reused until Invalidate resets it.
        /// </summary>
        static bool? isLockEnabled;
        static bool? isATSC3CertificateSupported;

        /// <summary>
        /// Invalidate stored cache in several formats
        /// </summary>
        public static void Invalidate()
        {
            // Clearing both flags forces the next read of each property to query TVService again.
            Logger.Debug("");
            isLockEnabled = null;
            isATSC3CertificateSupported = null;
        }

        /// <summary>
        /// Get whether the lock feature is supported
        /// </summary>
        /// <value>True if the feature is supported, otherwise false</value>
        public static bool IsLockEnabled
        {
            get
            {
                // Once a value is cached, it is returned without touching TVService.
                if (isLockEnabled != null)
                {
                    return isLockEnabled == true;
                }
                Logger.Debug("need to get isLockEnabled");
                // Lock support is checked across all categories, not per category.
                isLockEnabled = TVSUtil.IsSupport(Feature.Lock, Category.CategoryAll);
                Logger.Debug($"isLockEnabled={isLockEnabled}");
                return isLockEnabled == true;
            }
        }

        /// <summary>
        /// Get whether ATSC3 is supported by certificate
        /// </summary>
        /// <value>True if ATSC3 is supported by certificate, otherwise false</value>
        public static bool IsATSC3CertificateSupported
        {
            get
            {
                if (isATSC3CertificateSupported != null)
                {
                    return isATSC3CertificateSupported == true;
                }
                Logger.Debug("need to get isATSC3CertificateSupported");
                // This goes through TVSUtil to the current TVS implementation, so the cache always
                // reflects that implementation's answer.
                isATSC3CertificateSupported = TVSUtil.IsATSC3CertificateSupported();
                Logger.Debug($"isATSC3CertificateSupported={isATSC3CertificateSupported}");
                return isATSC3CertificateSupported == true;
            }
        }
    }
}
