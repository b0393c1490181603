using System.Collections.Generic;

namespace Tizen.TV.Service.ViewPlugin
{
    /// <summary>
    /// The host's start of the view plug-ins: loads the installed packages' view plug-ins, leaving out the packages of
    /// the block list; Finish stops hearing package installs.
    /// </summary>
    public static class ViewPlugin
    {
        public static void Initialize(string appId, List<string> blockList)
        {
            ViewPluginManager.GetInstance().Init(blockList);
        }

        public static void Finish()
        {
            ViewPluginManager.GetInstance().Finish();
        }
    }
}
