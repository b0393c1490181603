/*
 * Registers the home-tab UI components with the component version manager, then loads three
 * resource assemblies from the package's shared folder and prepares ResourceHelper. GetComponents
 * is the entry point. Each registration pairs a class ID with a ComponentAgent built from that
 * component's Alloc delegate and an integer argument. Once all are added, it calls LoadResources,
 * which loads the DLLs into the default load context and then calls ResourceHelper.Prepare. A
 * per-instance flag stops one Factory from loading the assemblies twice, and every failure in the
 * loading path is logged and swallowed, so GetComponents returns true either way.
 */
using System;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Common;

using System.Runtime.Loader;
using System.Linq.Expressions;
using Tizen.Tv.App.CoBA.Components.Home;
using Globals = Tizen.Tv.App.CoBA.Components.Home.Globals;

namespace Tizen.Tv.App.CoBA.Components
{
    /// <summary>
    /// Its only state is the load flag, which guards repeated calls on one instance, not across
    /// separate Factory instances.
    /// </summary>
    public sealed class Factory: IComponentFactory
    {
        /// <summary>
        /// Set only after all three assemblies have loaded without an exception.
        /// </summary>
        private bool flagLoadResource = false;

        /// <summary>
        /// The manager is received by ref but is only changed through Add, never reassigned. The
        /// result of Add is ignored for every entry except CompSearch and CompApps, so a failed
        /// registration does not stop the ones after it.
        /// </summary>
        public bool GetComponents(ref ComponentVersionManager cvm)
        {
            // Alloc is passed as a delegate and not called here, so registering creates no
            // component. The integer second argument to ComponentAgent differs between entries,
            // from 1 to 6, and is kept exactly as listed.
            cvm.Add(Tizen.Tv.App.CoBA.Components.Home.CompTabs.CLASS_ID, new ComponentAgent(new DelegateFork(Tizen.Tv.App.CoBA.Components.Home.CompTabs.Alloc), 1));
            cvm.Add(Tizen.Tv.App.CoBA.Components.Home.CompNativeTabs.CLASS_ID, new ComponentAgent(new DelegateFork(Tizen.Tv.App.CoBA.Components.Home.CompNativeTabs.Alloc), 1));
            cvm.Add(Tizen.Tv.App.CoBA.Components.Home.CompTabLayer.CLASS_ID, new ComponentAgent(new DelegateFork(Tizen.Tv.App.CoBA.Components.Home.CompTabLayer.Alloc), 1));
            cvm.Add(Tizen.Tv.App.CoBA.Components.Home.CompLiveTab.CLASS_ID, new ComponentAgent(new DelegateFork(Tizen.Tv.App.CoBA.Components.Home.CompLiveTab.Alloc), 1));
            cvm.Add(Tizen.Tv.App.CoBA.Components.Home.CompHomeTab.CLASS_ID, new ComponentAgent(new DelegateFork(Tizen.Tv.App.CoBA.Components.Home.CompHomeTab.Alloc), 1));
            cvm.Add(Tizen.Tv.App.CoBA.Components.Home.CompNativeTabLayer.CLASS_ID, new ComponentAgent(new DelegateFork(Tizen.Tv.App.CoBA.Components.Home.CompNativeTabLayer.Alloc), 1));
            cvm.Add(Tizen.Tv.App.CoBA.Components.Home.CompMediaCategory.CLASS_ID, new ComponentAgent(new DelegateFork(Tizen.Tv.App.CoBA.Components.Home.CompMediaCategory.Alloc), 2));
            cvm.Add(Tizen.Tv.App.CoBA.Components.Home.CompMenuCategory.CLASS_ID, new ComponentAgent(new DelegateFork(Tizen.Tv.App.CoBA.Components.Home.CompMenuCategory.Alloc), 5));
            cvm.Add(Tizen.Tv.App.CoBA.Components.Home.CompTopMenu.CLASS_ID, new ComponentAgent(new DelegateFork(Tizen.Tv.App.CoBA.Components.Home.CompTopMenu.Alloc), 5));
            cvm.Add(Tizen.Tv.App.CoBA.Components.Home.CompTopMenuLayer.CLASS_ID, new ComponentAgent(new DelegateFork(Tizen.Tv.App.CoBA.Components.Home.CompTopMenuLayer.Alloc), 5));
            cvm.Add(Tizen.Tv.App.CoBA.Components.Home.CompPartialUILauncher.CLASS_ID, new ComponentAgent(new DelegateFork(Tizen.Tv.App.CoBA.Components.Home.CompPartialUILauncher.Alloc), 6));
            cvm.Add(Tizen.Tv.App.CoBA.Components.Home.CompExit.CLASS_ID, new ComponentAgent(new DelegateFork(Tizen.Tv.App.CoBA.Components.Home.CompExit.Alloc), 1));
            cvm.Add(Tizen.Tv.App.CoBA.Components.Home.CompTizenLogo.CLASS_ID, new ComponentAgent(new DelegateFork(Tizen.Tv.App.CoBA.Components.Home.CompTizenLogo.Alloc), 1));
            cvm.Add(Tizen.Tv.App.CoBA.Components.Home.CompLauncher.CLASS_ID, new ComponentAgent(new DelegateFork(Tizen.Tv.App.CoBA.Components.Home.CompLauncher.Alloc), 4));
            cvm.Add(Tizen.Tv.App.CoBA.Components.Home.CompAdLayer.CLASS_ID, new ComponentAgent(new DelegateFork(Tizen.Tv.App.CoBA.Components.Home.CompAdLayer.Alloc), 4));
            cvm.Add(Tizen.Tv.App.CoBA.Components.Home.CompLauncherLayer.CLASS_ID, new ComponentAgent(new DelegateFork(Tizen.Tv.App.CoBA.Components.Home.CompLauncherLayer.Alloc), 4));
            cvm.Add(Tizen.Tv.App.CoBA.Components.Home.CompEditLayer.CLASS_ID, new ComponentAgent(new DelegateFork(Tizen.Tv.App.CoBA.Components.Home.CompEditLayer.Alloc), 4));
            cvm.Add(Tizen.Tv.App.CoBA.Components.Home.CompEdit.CLASS_ID, new ComponentAgent(new DelegateFork(Tizen.Tv.App.CoBA.Components.Home.CompEdit.Alloc), 4));
            cvm.Add(Tizen.Tv.App.CoBA.Components.Home.CompLoginLayer.CLASS_ID, new ComponentAgent(new DelegateFork(Tizen.Tv.App.CoBA.Components.Home.CompLoginLayer.Alloc), 4));
            cvm.Add(Tizen.Tv.App.CoBA.Components.Home.CompLogin.CLASS_ID, new ComponentAgent(new DelegateFork(Tizen.Tv.App.CoBA.Components.Home.CompLogin.Alloc), 4));
            cvm.Add(Tizen.Tv.App.CoBA.Components.Home.CompTopBanner.CLASS_ID, new ComponentAgent(new DelegateFork(Tizen.Tv.App.CoBA.Components.Home.CompTopBanner.Alloc), 4));
            cvm.Add(Tizen.Tv.App.CoBA.Components.Home.CompTopBannerSetUpLayer.CLASS_ID, new ComponentAgent(new DelegateFork(Tizen.Tv.App.CoBA.Components.Home.CompTopBannerSetUpLayer.Alloc), 4));
            cvm.Add(Tizen.Tv.App.CoBA.Components.Home.CompTopBannerSetUpTile.CLASS_ID, new ComponentAgent(new DelegateFork(Tizen.Tv.App.CoBA.Components.Home.CompTopBannerSetUpTile.Alloc), 4));
            cvm.Add(Tizen.Tv.App.CoBA.Components.Home.CompTopBannerDefaultLayer.CLASS_ID, new ComponentAgent(new DelegateFork(Tizen.Tv.App.CoBA.Components.Home.CompTopBannerDefaultLayer.Alloc), 4));
            cvm.Add(Tizen.Tv.App.CoBA.Components.Home.CompTopBannerDefaultTile.CLASS_ID, new ComponentAgent(new DelegateFork(Tizen.Tv.App.CoBA.Components.Home.CompTopBannerDefaultTile.Alloc), 4));
            cvm.Add(Tizen.Tv.App.CoBA.Components.Home.CompTopBannerDefaultADLayer.CLASS_ID, new ComponentAgent(new DelegateFork(Tizen.Tv.App.CoBA.Components.Home.CompTopBannerDefaultADLayer.Alloc), 4));
            cvm.Add(Tizen.Tv.App.CoBA.Components.Home.CompTopBannerImmersiveLayer.CLASS_ID, new ComponentAgent(new DelegateFork(Tizen.Tv.App.CoBA.Components.Home.CompTopBannerImmersiveLayer.Alloc), 4));
            cvm.Add(Tizen.Tv.App.CoBA.Components.Home.CompTopBannerImmersiveTile.CLASS_ID, new ComponentAgent(new DelegateFork(Tizen.Tv.App.CoBA.Components.Home.CompTopBannerImmersiveTile.Alloc), 4));

            // Only this registration and the next check Add's result; a failure is logged but does
            // not stop the remaining registrations or change the return value.
            if (!cvm.Add(Tizen.Tv.App.CoBA.Components.Home.CompSearch.CLASS_ID, new ComponentAgent(new DelegateFork(Tizen.Tv.App.CoBA.Components.Home.CompSearch.Alloc), 3)))
                FSLogger.ErrorC("Add Search.CompSearch failed");

            if (!cvm.Add(Tizen.Tv.App.CoBA.Components.Home.CompApps.CLASS_ID, new ComponentAgent(new DelegateFork(Tizen.Tv.App.CoBA.Components.Home.CompApps.Alloc), 4)))
                FSLogger.ErrorC("Add Apps.CompApps failed");
            
            cvm.Add(Tizen.Tv.App.CoBA.Components.Home.CompOptionRow.CLASS_ID, new ComponentAgent(new DelegateFork(Tizen.Tv.App.CoBA.Components.Home.CompOptionRow.Alloc), 1));
            cvm.Add(Tizen.Tv.App.CoBA.Components.Home.CompOptionLayer.CLASS_ID, new ComponentAgent(new DelegateFork(Tizen.Tv.App.CoBA.Components.Home.CompOptionLayer.Alloc), 1));

            cvm.Add(Tizen.Tv.App.CoBA.Components.Home.CompAutoplaySound.CLASS_ID, new ComponentAgent(new DelegateFork(Tizen.Tv.App.CoBA.Components.Home.CompAutoplaySound.Alloc), 1));

            cvm.Add(Tizen.Tv.App.CoBA.Components.Home.CompParentalLock.CLASS_ID, new ComponentAgent(new DelegateFork(Tizen.Tv.App.CoBA.Components.Home.CompParentalLock.Alloc), 1));
  

            // Runs after all registrations, so a resource load failure cannot keep any component
            // from being added.
            LoadResources();

            // Returns true whether or not Add calls or resource loading failed, since both kinds
            // of failure are only logged.
            return true;
        }

        private void LoadResources()
        {
            // Skips the loads on a repeat call to the same instance once all three assemblies have
            // loaded.
            if (flagLoadResource)
            {
                FSLogger.DebugC("Already loaded");
                return;
            }
            try
            {
                FSLogger.DebugC("LoadResources");
                // The first read of Globals runs its static initializer, which queries the package
                // path; if that throws, the resulting TypeInitializationException is caught by the
                // handler below.
                string resourcePath = Globals.SHARED_LIB_PATH;
                FSLogger.DebugC("Load dll path : %s1", resourcePath + Globals.HOME_COMMON_DLL);
                // Loaded in a fixed order: HomeCommon, then ResourceHome, then TextResourceHome; a
                // throw on any of them skips the rest.
                AssemblyLoadContext.Default.LoadFromAssemblyPath(resourcePath + Globals.HOME_COMMON_DLL);
                FSLogger.DebugC("Load dll path : %s1", resourcePath + Globals.RESOURCE_LOGIC_DLL);
                AssemblyLoadContext.Default.LoadFromAssemblyPath(resourcePath + Globals.RESOURCE_LOGIC_DLL);
                FSLogger.DebugC("Load dll path : %s1", resourcePath + Globals.TEXT_RESOURCE_DLL);
                AssemblyLoadContext.Default.LoadFromAssemblyPath(resourcePath + Globals.TEXT_RESOURCE_DLL);
                // Set before LoadResource runs, so an exception inside ResourceHelper.Prepare
                // still leaves the assemblies marked as loaded, and a later call does not retry
                // Prepare. If any assembly load fails, the flag stays false and a later call
                // starts over from the first DLL.
                flagLoadResource = true;
                FSLogger.DebugC("resource load done");
                LoadResource();
            }
            catch (Exception e)
            {
                // Logging is the only handling; GetComponents does not report that the load
                // failed.
                FSLogger.Error(e);
            }
        }

        /// <summary>
        /// Has its own try/catch, so a Prepare exception is logged here and does not reach the
        /// handler in LoadResources.
        /// </summary>
        private void LoadResource()
        {
            try
            {
                // Called only after all three assemblies have loaded.
                Tizen.Tv.App.CoBA.Components.Home.ResourceHelper.Prepare();
            }
            catch(Exception e)
            {
                FSLogger.Error(e);
            }
        }
    }
}
