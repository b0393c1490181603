/*
 * Registers this assembly's component allocators under class IDs in the given
 * ComponentVersionManager, then loads three shared assemblies into the default load context and
 * prepares the LiveTV text resources. Registration always happens first, so components stay
 * registered even if resource loading fails. An instance flag lets loading succeed only once per
 * Factory, and it is set only after all three assembly loads return. Prepare runs only on that
 * success path, and all errors are logged rather than thrown.
 */
using System.Runtime.CompilerServices;
using System.Runtime.Loader;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.BPI;

namespace Tizen.Tv.App.CoBA.Components
{
    public class Factory : IComponentFactory
    {
        /// <summary>
        /// Per-instance guard, so a new Factory instance loads again.
        /// </summary>
        private bool flagLoadResource = false;

        /// <summary>
        /// Always returns true, because resource loading catches its own exceptions.
        /// </summary>
        public bool GetComponents(ref ComponentVersionManager cvm)
        {
            FSLogger.DebugC("LiveTV Ver2");
            cvm.Add("s/livetv", new ComponentAgent(Home.CompLiveTV.Alloc, 3));
            cvm.Add("s/livetv.row", new ComponentAgent(Home.CompLiveTVRow.Alloc, 2));
            cvm.Add("s/livetv.pig_layer", new ComponentAgent(Home.CompPIGLayer.Alloc, 2));
            cvm.Add("s/livetv.setup_layer", new ComponentAgent(Home.CompOnNowSetupLayer.Alloc, 2));
            cvm.Add("s/livetv.recent_pig", new ComponentAgent(Home.CompPIGRecent.Alloc, 2));
            cvm.Add("s/livetv.recommended_pig", new ComponentAgent(Home.CompPIGRecommended.Alloc, 2));
            cvm.Add("s/livetv.default_pig", new ComponentAgent(Home.CompPIGDefault.Alloc, 2));
            cvm.Add("s/livetv.dummy_pig", new ComponentAgent(Home.CompPIGDummy.Alloc, 2));
            cvm.Add("s/livetv.setup_layer.preview", new ComponentAgent(Home.CompOnNowSetupPreview.Alloc, 2));

            cvm.Add("d/recent.row", new ComponentAgent(Home.CompRecentRow.Alloc, 1));
            // These four entries use the component types' CLASS_ID constants instead of literal ID
            // strings.
            cvm.Add(Home.CompTVPlusBannerLayer.CLASS_ID, new ComponentAgent(Home.CompTVPlusBannerLayer.Alloc, 1));
            cvm.Add(Home.CompTVPlusBanner.CLASS_ID, new ComponentAgent(Home.CompTVPlusBanner.Alloc, 1));
            cvm.Add(Home.CompLiveLayer.CLASS_ID, new ComponentAgent(Home.CompLiveLayer.Alloc, 1));

            // Runs after registration, so a loading failure leaves every registration in place.
            LoadResources();

            return true;
        }


        private void LoadResources()
        {
            if (flagLoadResource == true)
            {
                FSLogger.DebugC("Already loaded");
                return;
            }
            try
            {
                FSLogger.DebugC("LoadResources");
                // Paths are built by plain concatenation, so SHARED_LIB_PATH must already end with
                // a path separator.
                string dlg_path = Home.Globals.SHARED_LIB_PATH;

                FSLogger.DebugC("Load dll path : %s1", dlg_path + Home.Globals.HOME_COMMON_DLL);
                // If any load throws, the later loads and the flag are skipped, so the next call
                // retries all three, including those already loaded.
                AssemblyLoadContext.Default.LoadFromAssemblyPath(dlg_path + Home.Globals.HOME_COMMON_DLL);

                FSLogger.DebugC("Load dll path : %s1", dlg_path + Home.Globals.RESOURCE_LOGIC_DLL);
                AssemblyLoadContext.Default.LoadFromAssemblyPath(dlg_path + Home.Globals.RESOURCE_LOGIC_DLL);

                FSLogger.DebugC("Load dll path : %s1", dlg_path + Home.Globals.TEXT_RESOURCE_DLL);
                AssemblyLoadContext.Default.LoadFromAssemblyPath(dlg_path + Home.Globals.TEXT_RESOURCE_DLL);

                // The flag is set before Prepare, so a failure inside Prepare is not retried on a
                // later call.
                flagLoadResource = true;

                FSLogger.DebugC("resource load done");

                // Prepare runs only after all three assemblies have loaded.
                LoadResource();
            }
            catch (global::System.Exception ex)
            {
                FSLogger.ErrorC("Exception: %s1", ex.Message);
            }
        }

        private void LoadResource()
        {
            //  Resource initialize start point
            try
            {
                Home.ResourceLiveTV.Prepare();
            }
            catch (global::System.Exception ex)
            {
                FSLogger.ErrorC("Exception: %s1", ex.Message);
            }
        }
    }
}
