// Stand-in for the OS storage list (Tizen.System.StorageManager): this machine's one internal storage.
using System.Collections.Generic;
using System.IO;

namespace Tizen.System
{
    public static class StorageManager
    {
        /// <summary>The internal storage: the owner's content folder under TZ_SYS_HOME (see PlatformConfig).</summary>
        public static IEnumerable<Storage> Storages => new[] { new Storage(Path.Combine(PlatformConfig.GetEnv("TZ_SYS_HOME"), "owner", "content")) };
    }
}
