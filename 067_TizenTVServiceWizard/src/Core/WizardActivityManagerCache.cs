using System.Collections.Generic;
using System.Linq;

namespace Tizen.TV.Service.Wizard.Core
{
    /// <summary>
    /// The activity ids and versions of the wizard activities as last loaded; a later load whose versions differ is
    /// a mismatch. No file names a place where it is kept, so it lives as long as the process.
    /// </summary>
    internal class WizardActivityManagerCache
    {
        private Dictionary<string, int> versions = new Dictionary<string, int>();

        public void Load()
        {
        }

        public bool IsEmpty()
        {
            return versions.Count == 0;
        }

        public void Set(WizardActivityVersionManager wvm)
        {
            lock (wvm.hashs)
            {
                versions = wvm.hashs.ToDictionary(item => item.Key, item => item.Value.version);
            }
        }

        public bool CheckVersion(WizardActivityVersionManager wvm)
        {
            lock (wvm.hashs)
            {
                return versions.Count == wvm.hashs.Count
                    && wvm.hashs.All(item => versions.TryGetValue(item.Key, out int version) && version == item.Value.version);
            }
        }
    }
}
