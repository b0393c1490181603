/*
 * Registers this package's home category and bottom-bar components with the CoBA framework, then
 * loads shared resource assemblies from the package's "/shared/res/" folder. GetComponents maps
 * each component class ID to its Alloc factory through the version manager, then calls
 * LoadResources. LoadResources loads three DLLs into the default load context once per Factory
 * instance and then prepares the category text resources. The assembly folder comes from
 * SHARED_LIB_PATH, which is built from the lazily resolved BASE_PATH during static initialization.
 */
using System;
using System.Runtime.Loader;
using Tizen.Tv.App.CoBA.Components.Home;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components
{
    //This is entry class for component factory configuration.
    public class Factory : Tizen.TV.Service.CoBA.Core.IComponentFactory
    {
        //Atom package path
        public static string BASE_PATH
        {
            get
            {
                // Resolved on first access and cached; if the package manager returns null, the
                // lookup is simply repeated on the next access.
                if(basePath == null)
                {
                    basePath = Tizen.TV.Service.CoBA.Common.PackageManagerAgent.GetInstance().Path(PACKAGE_ID);
                    FSLogger.DebugC("[%s1] Base Path : [%s2]", PACKAGE_ID, basePath);
                }

                return basePath;
            }
        }

        //Required by CoBA framework
        public bool GetComponents(ref Tizen.TV.Service.CoBA.Core.ComponentVersionManager cvm)
        {
            FSLogger.DebugC("DHCategory GetComponents");

            // Each entry pairs a class ID with the static Alloc that the framework calls to create
            // an instance for a given parent and instance ID.
            cvm.Add(CompDHCategory.CLASS_ID, new Tizen.TV.Service.CoBA.Core.ComponentAgent(CompDHCategory.Alloc));
            cvm.Add(CompDHCategoryLayer.CLASS_ID, new Tizen.TV.Service.CoBA.Core.ComponentAgent(CompDHCategoryLayer.Alloc));
            cvm.Add(CompDHCategoryTile.CLASS_ID, new Tizen.TV.Service.CoBA.Core.ComponentAgent(CompDHCategoryTile.Alloc));
            cvm.Add(CompDHCategoryDummyLayer.CLASS_ID, new Tizen.TV.Service.CoBA.Core.ComponentAgent(CompDHCategoryDummyLayer.Alloc, 2));

            FSLogger.DebugC("TerraBottom GetComponents");
            cvm.Add(TerraBottom.CompTerraBottom.CLASS_ID, new Tizen.TV.Service.CoBA.Core.ComponentAgent(TerraBottom.CompTerraBottom.Alloc));
            cvm.Add(TerraBottom.CompTerraBottomLayer.CLASS_ID, new Tizen.TV.Service.CoBA.Core.ComponentAgent(TerraBottom.CompTerraBottomLayer.Alloc));
            cvm.Add(TerraBottom.CompTerraBottomItem.CLASS_ID, new Tizen.TV.Service.CoBA.Core.ComponentAgent(TerraBottom.CompTerraBottomItem.Alloc));

            // Runs after all registrations, and its exceptions are caught internally, so a failed
            // load never undoes a registration or changes the true result.
            LoadResources();

            return true;
        }

        #region internal_method
        private void LoadResources()
        {
            // The guard is an instance field, so it prevents repeat loads only within the same
            // Factory object.
            if (flagLoadResource)
            {
                FSLogger.DebugC("Already loaded");
                return;
            }
            try
            {
                FSLogger.DebugC("LoadResources");
                string lib_path = SHARED_LIB_PATH;
                FSLogger.DebugC("Load dll path : %s1", lib_path + HOME_COMMON_DLL);
                AssemblyLoadContext.Default.LoadFromAssemblyPath(lib_path + HOME_COMMON_DLL);

                FSLogger.DebugC("Load dll path : %s1", lib_path + RESOURCE_LOGIC_DLL);
                AssemblyLoadContext.Default.LoadFromAssemblyPath(lib_path + RESOURCE_LOGIC_DLL);

                FSLogger.DebugC("Load dll path : %s1", lib_path + TEXT_RESOURCE_DLL);
                AssemblyLoadContext.Default.LoadFromAssemblyPath(lib_path + TEXT_RESOURCE_DLL);

                // Set only after all three loads succeed; if any load throws, the flag stays false
                // and the next GetComponents call retries from the first DLL.
                flagLoadResource = true;
                FSLogger.DebugC("resource load done");
                // Kept in its own try block, so a Prepare failure is logged without clearing the
                // loaded flag.
                LoadResource();
            }
            catch (Exception e)
            {
                FSLogger.ErrorC("Exception: %s1", e.Message);
            }
        }

        private void LoadResource()
        {
            try
            {
                ResourceDHCategory.Prepare();
            }
            catch (Exception e)
            {
                FSLogger.ErrorC("Exception: %s1", e.Message);
            }
        }
        #endregion
        #region member variables
        /// <summary>
        /// Static initializers run in textual order, and BASE_PATH is first called while
        /// SHARED_LIB_PATH is initialized. It needs PACKAGE_ID to be set already, so PACKAGE_ID
        /// must stay declared above SHARED_LIB_PATH.
        /// </summary>
        private static string basePath = null;
        public static readonly string PACKAGE_ID = "com.quavilor.tv.coba.newhome";

        /// <summary>
        /// Ends with a slash, so the DLL names below are appended directly.
        /// </summary>
        public static readonly string SHARED_LIB_PATH = BASE_PATH + "/shared/res/";

        public static readonly string HOME_COMMON_DLL = "HomeCommon.dll";
        public static readonly string RESOURCE_LOGIC_DLL = "ResourceHome.dll";
        public static readonly string TEXT_RESOURCE_DLL = "TextResourceHome.dll";
        public static readonly string TEXT_RESOURCE_LOCAL_DLL = "TextResourceHome.resources.dll";

        private bool flagLoadResource = false;

        #endregion
    }
}
