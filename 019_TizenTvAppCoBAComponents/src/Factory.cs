/*
 * Registers the three EPG genre component classes with the CoBA version manager, mapping each
 * CLASS_ID to its Alloc delegate, and then loads the EPG logic assembly. GetComponents returns
 * true even when the assembly load fails; the failure is only logged.
 */
using System;

using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Common;
using Tizen.Tv.App.CoBA.Components.EPG;
using System.Runtime.Loader;

namespace Tizen.Tv.App.CoBA.Components
{
    public class Factory : IComponentFactory
    {
        /// <summary>
        /// Set only after a successful load, so a failed load is tried again on the next
        /// GetComponents call and a successful one is never repeated.
        /// </summary>
        bool flagLoadResource = false;

        public Factory() { }

        public bool GetComponents(ref ComponentVersionManager cvm)
        {
            FSLogger.Debug("CoBA EPG GetComponents");

            cvm.Add(CompGenreRow.CLASS_ID, new ComponentAgent(new DelegateFork(CompGenreRow.Alloc)));
            cvm.Add(CompGenreLayer.CLASS_ID, new ComponentAgent(new DelegateFork(CompGenreLayer.Alloc)));
            cvm.Add(CompGenreTile.CLASS_ID, new ComponentAgent(new DelegateFork(CompGenreTile.Alloc)));

            LoadResources();

            return true;
        }

        private void LoadResources()
        {
            if(flagLoadResource == false)
            {
                try
                {
                    // load epg logic data
                    string path = ResourceEPG.BASE_PATH;
                    // The path is plain concatenation, so BASE_PATH has to end with a directory
                    // separator for the file to be found.
                    AssemblyLoadContext.Default.LoadFromAssemblyPath(path + ResourceEPG.RESOURCE_LOGIC_DLL);

                    flagLoadResource = true;
                }
                catch (Exception e)
                {
                    FSLogger.Error("Exception: " + e.Message);
                }
            }
        }
    }
}
