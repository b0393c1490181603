using System;
using Tizen.TV.Service.ContentSharing.Common;

namespace Tizen.TV.Service.ContentSharing.Resolver
{
    /// <summary>
    /// The user's cache: its mode and size (MB; 0, a share of the drive).
    /// </summary>
    [Serializable]
    public sealed class UserConfigurationInfo
    {
        public CacheMode CacheMode { get; set; }

        public int CacheSize { get; set; }
    }
}
