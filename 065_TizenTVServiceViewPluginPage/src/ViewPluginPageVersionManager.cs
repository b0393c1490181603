using System.Collections.Generic;

namespace Tizen.TV.Service.ViewPlugin.Page
{
    /// <summary>
    /// The view plug-in pages by class id. A class id is added once; a later add replaces it only with a higher version.
    /// </summary>
    public class ViewPluginPageVersionManager
    {
        public Dictionary<string, ViewPluginAgent> hashs = new Dictionary<string, ViewPluginAgent>();

        private readonly Dictionary<string, string> doxygens = new Dictionary<string, string>();

        public bool Add(string classId, ViewPluginAgent agent, string doxygen = null)
        {
            if (string.IsNullOrEmpty(classId) || agent == null)
            {
                return false;
            }
            lock (hashs)
            {
                if (hashs.TryGetValue(classId, out ViewPluginAgent old) && old.Version >= agent.Version)
                {
                    return false;
                }
                hashs[classId] = agent;
                if (doxygen != null)
                {
                    doxygens[classId] = doxygen;
                }
            }
            return true;
        }

        public DelegateFork Data(string classId)
        {
            return hashs.TryGetValue(classId, out ViewPluginAgent agent) ? agent.Function : null;
        }
    }
}
