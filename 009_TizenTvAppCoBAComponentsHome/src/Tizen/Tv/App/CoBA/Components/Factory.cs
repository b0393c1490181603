using System;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.Tv.App.CoBA.Components.Home;

namespace Tizen.Tv.App.CoBA.Components
{
    /// <summary>
    /// Factory class
    /// </summary>
    public class Factory : IComponentFactory
    {
        /// <summary>
        /// Set only after all three assemblies load, so a failed attempt is retried on the next
        /// GetComponents call.
        /// </summary>
        private bool flagLoadResource = false;

        /// <summary>
        /// set component information of ComponentVersionManager
        /// </summary>
        /// <param name="cvm">ComponentVersionManager</param>
        /// <returns>result</returns>
        public bool GetComponents(ref ComponentVersionManager cvm)
        {
            FSLogger.DebugC("Ver.2");

            // Components registered with DEPENDENCY_CALLER get a second argument; DisplayPort,
            // UsbCam, UsbC, SDI, DVI and OPS are registered without it.
            cvm.Add(Home.CompSource.CLASS_ID, new ComponentAgent(Home.CompSource.Alloc, ComponentAgent.DEPENDENCY_CALLER));
            cvm.Add(Home.CompSourceConnectLayer.CLASS_ID, new ComponentAgent(Home.CompSourceConnectLayer.Alloc, ComponentAgent.DEPENDENCY_CALLER));
            cvm.Add(Home.CompSourceDefaultLayer.CLASS_ID, new ComponentAgent(Home.CompSourceDefaultLayer.Alloc, ComponentAgent.DEPENDENCY_CALLER));
            cvm.Add(Home.CompSourceLuxoLayer.CLASS_ID, new ComponentAgent(Home.CompSourceLuxoLayer.Alloc, ComponentAgent.DEPENDENCY_CALLER));
            cvm.Add(Home.CompSourceLayer.CLASS_ID, new ComponentAgent(Home.CompSourceLayer.Alloc, ComponentAgent.DEPENDENCY_CALLER));
            cvm.Add(Home.CompSourceTV.CLASS_ID, new ComponentAgent(Home.CompSourceTV.Alloc, ComponentAgent.DEPENDENCY_CALLER));
            cvm.Add(Home.CompSourceHdmi.CLASS_ID, new ComponentAgent(Home.CompSourceHdmi.Alloc, ComponentAgent.DEPENDENCY_CALLER));
            cvm.Add(Home.CompSourceAV.CLASS_ID, new ComponentAgent(Home.CompSourceAV.Alloc, ComponentAgent.DEPENDENCY_CALLER));
            cvm.Add(Home.CompSourceComponent.CLASS_ID, new ComponentAgent(Home.CompSourceComponent.Alloc, ComponentAgent.DEPENDENCY_CALLER));
            cvm.Add(Home.CompSourceDisplayPort.CLASS_ID, new ComponentAgent(Home.CompSourceDisplayPort.Alloc));
            cvm.Add(Home.CompSourceUsbCam.CLASS_ID, new ComponentAgent(Home.CompSourceUsbCam.Alloc));
            cvm.Add(Home.CompSourceUsb.CLASS_ID, new ComponentAgent(Home.CompSourceUsb.Alloc, ComponentAgent.DEPENDENCY_CALLER));
            cvm.Add(Home.CompSourceUsbC.CLASS_ID, new ComponentAgent(Home.CompSourceUsbC.Alloc));
            cvm.Add(Home.CompSourceSDI.CLASS_ID, new ComponentAgent(Home.CompSourceSDI.Alloc));
            cvm.Add(Home.CompSourceDVI.CLASS_ID, new ComponentAgent(Home.CompSourceDVI.Alloc));
            cvm.Add(Home.CompSourceOPS.CLASS_ID, new ComponentAgent(Home.CompSourceOPS.Alloc));
            cvm.Add(Home.CompSourcePtp.CLASS_ID, new ComponentAgent(Home.CompSourcePtp.Alloc, ComponentAgent.DEPENDENCY_CALLER));
            cvm.Add(Home.CompSourceDlna.CLASS_ID, new ComponentAgent(Home.CompSourceDlna.Alloc, ComponentAgent.DEPENDENCY_CALLER));
            cvm.Add(Home.CompSourceWIDI.CLASS_ID, new ComponentAgent(Home.CompSourceWIDI.Alloc, ComponentAgent.DEPENDENCY_CALLER));
            cvm.Add(Home.CompSourceConnectionGuide.CLASS_ID, new ComponentAgent(Home.CompSourceConnectionGuide.Alloc, ComponentAgent.DEPENDENCY_CALLER));
            cvm.Add(Home.CompSourceUniversalRemote.CLASS_ID, new ComponentAgent(Home.CompSourceUniversalRemote.Alloc, ComponentAgent.DEPENDENCY_CALLER));

            // Runs after registration, so the component table is filled even when an assembly
            // fails to load; that failure is only logged and true is still returned.
            LoadResources();

            return true;
        }

        private void LoadResources()
        {
            // Makes repeated calls cheap; once loaded, the assemblies are not loaded into the
            // default context a second time.
            if(flagLoadResource)
            {
                FSLogger.DebugC("Already loaded");
                return;
            }

            try
            {
                FSLogger.DebugC("LoadResources");

                string sharedLibPath = Globals.SHARED_LIB_PATH;
                FSLogger.DebugC("Load dll path : %s1", sharedLibPath + Globals.HOME_COMMON_DLL);
                // Paths are built by plain concatenation, so SHARED_LIB_PATH must end with a
                // directory separator. The three loads run in order and stop at the first one that
                // throws.
                global::System.Runtime.Loader.AssemblyLoadContext.Default.LoadFromAssemblyPath(sharedLibPath + Globals.HOME_COMMON_DLL);

                FSLogger.DebugC("Load dll path : %s1", sharedLibPath + Globals.RESOURCE_LOGIC_DLL);
                global::System.Runtime.Loader.AssemblyLoadContext.Default.LoadFromAssemblyPath(sharedLibPath + Globals.RESOURCE_LOGIC_DLL);

                FSLogger.DebugC("Load dll path : %s1", sharedLibPath + Globals.TEXT_RESOURCE_DLL);
                global::System.Runtime.Loader.AssemblyLoadContext.Default.LoadFromAssemblyPath(sharedLibPath + Globals.TEXT_RESOURCE_DLL);

                // Reaching this line means all three loads succeeded; a throw above leaves the
                // flag false.
                flagLoadResource = true;
                FSLogger.DebugC("resource load done");

                // Called only after the assemblies load, since ResourceSource is used here for the
                // first time in this class.
                LoadResource();
            }
            catch (Exception e)
            {
                FSLogger.Error(e);
            }
        }

        /// <summary>
        /// Logs the resource base path once and swallows any error, so a failed lookup never
        /// affects component registration.
        /// </summary>
        private void LoadResource()
        {
            try
            {
                FSLogger.InfoC("ResourceSource BasePath:%s1", ResourceSource.BasePath());
            }
            catch (Exception e)
            {
                FSLogger.Error(e);
            }
        }
    }
}
