/*
 * Registers the three EPG tile plugins with the version manager passed in. Each one goes in under
 * its class name and DOXYGEN text at version 1, with its Alloc method as the function that creates
 * instances.
 */
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.ViewPlugin
{
    public sealed class Factory: IViewPluginFactory
    {
        public bool GetViewPlugin(ref ViewPluginVersionManager vvm) {
            FSLogger.Debug($"Add EPGTile ViewPlugin");
            AddViewPlugin(ref vvm, VPEPGLauncherOnlyTile.CLASS_ID, VPEPGLauncherOnlyTile.DOXYGEN, 1, VPEPGLauncherOnlyTile.Alloc);
            AddViewPlugin(ref vvm, VPEPGLauncherTile.CLASS_ID, VPEPGLauncherTile.DOXYGEN, 1, VPEPGLauncherTile.Alloc);
            AddViewPlugin(ref vvm, VPEPGGenreTile.CLASS_ID, VPEPGGenreTile.DOXYGEN, 1, VPEPGGenreTile.Alloc);
            // Returns true even when a registration failed; a failure only shows up in the error
            // log.
            return true;
        }
        /// <summary>
        /// The same version number goes into the agent and into both log messages.
        /// </summary>
        private void AddViewPlugin(ref ViewPluginVersionManager vvm, string classID, string doxygen, int version, DelegateFork function)
        {
            if (vvm.Add(classID, new ViewPluginAgent(function, version), doxygen) == false)
            {
                FSLogger.ErrorC($"Add:{classID} version:{version} fail");
            }
            else
            {
                FSLogger.DebugC($"Add:{classID}, version:{version} Success");
            }
        }
    }
}
