using System;

namespace Tizen.TV.Service.ContentSharing.Common
{
    /// <summary>
    /// A content provider CoSS knows: its id (its app's id), name, folder and description.
    /// </summary>
    [Serializable]
    public sealed class ContentProviderInfo
    {
        public string ID { get; set; }

        public string Name { get; set; }

        public string BasePath { get; set; }

        public string Description { get; set; }
    }
}
