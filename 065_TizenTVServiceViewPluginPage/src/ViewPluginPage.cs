using System.Collections.Generic;

namespace Tizen.TV.Service.ViewPlugin.Page
{
    /// <summary>
    /// The host's start of the view plug-in pages: loads the installed packages' `ViewPluginPage*.dll`s (the app's own
    /// package first), leaving out the packages of the block list; Finish stops hearing package installs.
    /// </summary>
    public static class ViewPluginPage
    {
        public static void Initialize(string appId, List<string> blockList)
        {
            ViewPluginPageManager.GetInstance().Init(appId, blockList);
        }

        public static void Finish()
        {
            ViewPluginPageManager.GetInstance().Finish();
        }
    }
}
