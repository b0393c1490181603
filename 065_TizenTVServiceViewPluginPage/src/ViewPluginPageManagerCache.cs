using System.Collections.Generic;
using System.Linq;

namespace Tizen.TV.Service.ViewPlugin.Page
{
    /// <summary>
    /// The class ids and versions of the view plug-in pages as last loaded; a later load whose versions differ is a
    /// mismatch. No file names a place where it is kept, so it lives as long as the process.
    /// </summary>
    public class ViewPluginPageManagerCache
    {
        private Dictionary<string, int> versions = new Dictionary<string, int>();

        public void Load()
        {
        }

        public bool IsEmpty()
        {
            return versions.Count == 0;
        }

        public void Set(ViewPluginPageVersionManager vvm)
        {
            lock (vvm.hashs)
            {
                versions = vvm.hashs.ToDictionary(item => item.Key, item => item.Value.Version);
            }
        }

        public bool CheckVersion(ViewPluginPageVersionManager vvm)
        {
            lock (vvm.hashs)
            {
                return versions.Count == vvm.hashs.Count
                    && vvm.hashs.All(item => versions.TryGetValue(item.Key, out int version) && version == item.Value.Version);
            }
        }
    }
}
