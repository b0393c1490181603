using System.Collections.Generic;

namespace Tizen.TV.Service.ViewPlugin
{
    /// <summary>
    /// The table of plug-in classes by class id. A class id is added once, or again with a higher version,
    /// which then takes its place.
    /// </summary>
    public class ViewPluginVersionManager
    {
        public Dictionary<string, ViewPluginAgent> hashs = new Dictionary<string, ViewPluginAgent>();

        public bool Add(string classId, ViewPluginAgent agent, string doxygen = null)
        {
            if (string.IsNullOrEmpty(classId) || agent == null)
            {
                return false;
            }
            if (hashs.TryGetValue(classId, out ViewPluginAgent present) && present.version >= agent.version)
            {
                return false;
            }
            hashs[classId] = agent;
            return true;
        }

        /// <summary>The factory delegate of a class id, or null.</summary>
        public DelegateFork Data(string classId)
        {
            return hashs.TryGetValue(classId, out ViewPluginAgent agent) ? agent.function : null;
        }
    }
}
