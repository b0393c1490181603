using System;
using System.Collections.Generic;

namespace Tizen.TV.Service.ContentSharing.Common
{
    /// <summary>
    /// CoSS itself: its version and every content provider it knows.
    /// </summary>
    [Serializable]
    public sealed class ContentSharingFrameworkInfo
    {
        public string Version { get; set; }

        public List<ContentProviderInfo> AllContentProviders { get; set; }
    }
}
