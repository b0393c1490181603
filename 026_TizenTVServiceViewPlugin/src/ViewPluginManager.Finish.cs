using Tizen.Applications;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.ViewPlugin
{
    public sealed partial class ViewPluginManager : Singleton<ViewPluginManager>
    {
        /// <summary>Stops hearing package installs and updates (as the finalizer does).</summary>
        internal void Finish()
        {
            PackageManager.InstallProgressChanged -= packageEventHandler;
            PackageManager.UpdateProgressChanged -= packageEventHandler;
            packageEventHandler = null;
        }
    }
}
