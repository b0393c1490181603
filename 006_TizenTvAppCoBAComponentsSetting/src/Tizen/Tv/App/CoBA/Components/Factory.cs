/*
 * Registers the setting components with the component version manager, then loads the resource
 * assemblies they share. GetComponents adds one entry per component, keyed by its CLASS_ID. Each
 * entry pairs the component's Alloc method, wrapped in a DelegateFork, with a ComponentContract
 * value cast to int (FOREGROUND, BACKGROUND or HEADLESS). After registration, LoadResources loads
 * two assemblies into the default AssemblyLoadContext and then calls
 * ResourceSettingHelper.Prepare. The factory instance keeps a flag so that the assemblies load
 * only once, even if GetComponents is called again.
 */
namespace Tizen.Tv.App.CoBA.Components
{
    using global::System;
    using global::System.Runtime.Loader;
    using Tizen.Tv.App.CoBA.Components.Setting;
    using Tizen.TV.Service.CoBA.Common;
    using Tizen.TV.Service.CoBA.Core;
    using Globals = Setting.Globals;

    public sealed class Factory : IComponentFactory
    {
        #region fields
        /// <summary>
        /// Set only after both assemblies have loaded, so a failed load leaves it false and the
        /// next GetComponents call tries again.
        /// </summary>
        bool flagLoadResource = false;
        #endregion fields

        #region implement IComponentFactory
        /// <summary>
        /// Always returns true; failures while loading resources are only logged and never reach
        /// the caller.
        /// </summary>
        public bool GetComponents(ref ComponentVersionManager cvm)
        {
            // external setting managemnet component
            cvm.Add(CompSystemSetting.CLASS_ID, new ComponentAgent(new DelegateFork(CompSystemSetting.Alloc), (int)ComponentContract.SERVICE));
            cvm.Add(CompSetting.CLASS_ID, new ComponentAgent(new DelegateFork(CompSetting.Alloc), (int)ComponentContract.FOREGROUND));

            cvm.Add(CompSettingLayer.CLASS_ID, new ComponentAgent(new DelegateFork(CompSettingLayer.Alloc), (int)ComponentContract.FOREGROUND));
            cvm.Add(CompSettingMore.CLASS_ID, new ComponentAgent(new DelegateFork(CompSettingMore.Alloc), (int)ComponentContract.FOREGROUND));
            cvm.Add(CompSettingSupport.CLASS_ID, new ComponentAgent(new DelegateFork(CompSettingSupport.Alloc), (int)ComponentContract.FOREGROUND));

            cvm.Add(CompSettingPictureMode.CLASS_ID, new ComponentAgent(new DelegateFork(CompSettingPictureMode.Alloc), (int)ComponentContract.FOREGROUND));
            cvm.Add(CompSettingPictureSetup.CLASS_ID, new ComponentAgent(new DelegateFork(CompSettingPictureSetup.Alloc), (int)ComponentContract.FOREGROUND));

            cvm.Add(CompSettingSoundMode.CLASS_ID, new ComponentAgent(new DelegateFork(CompSettingSoundMode.Alloc), (int)ComponentContract.FOREGROUND));
            cvm.Add(CompSettingSoundOutput.CLASS_ID, new ComponentAgent(new DelegateFork(CompSettingSoundOutput.Alloc), (int)ComponentContract.FOREGROUND));
            // Unlike the surrounding menu components, the Bluetooth device list is registered with
            // the BACKGROUND contract.
            cvm.Add(CompSettingBTDeviceList.CLASS_ID, new ComponentAgent(new DelegateFork(CompSettingBTDeviceList.Alloc), (int)ComponentContract.BACKGROUND));

            cvm.Add(CompSettingGameMode.CLASS_ID, new ComponentAgent(new DelegateFork(CompSettingGameMode.Alloc), (int)ComponentContract.FOREGROUND));

            cvm.Add(CompSettingInputDevice.CLASS_ID, new ComponentAgent(new DelegateFork(CompSettingInputDevice.Alloc), (int)ComponentContract.FOREGROUND));
            cvm.Add(CompSettingCaption.CLASS_ID, new ComponentAgent(new DelegateFork(CompSettingCaption.Alloc), (int)ComponentContract.FOREGROUND));

            cvm.Add(CompSettingSleepTimer.CLASS_ID, new ComponentAgent(new DelegateFork(CompSettingSleepTimer.Alloc), (int)ComponentContract.FOREGROUND));
            cvm.Add(CompSettingColorTone.CLASS_ID, new ComponentAgent(new DelegateFork(CompSettingColorTone.Alloc), (int)ComponentContract.FOREGROUND));
            cvm.Add(CompSettingAutoMotion.CLASS_ID, new ComponentAgent(new DelegateFork(CompSettingAutoMotion.Alloc), (int)ComponentContract.FOREGROUND));
            cvm.Add(CompSettingAudioFormat.CLASS_ID, new ComponentAgent(new DelegateFork(CompSettingAudioFormat.Alloc), (int)ComponentContract.FOREGROUND));

            cvm.Add(CompSettingPictureSize.CLASS_ID, new ComponentAgent(new DelegateFork(CompSettingPictureSize.Alloc), (int)ComponentContract.FOREGROUND));

            cvm.Add(CompSettingSubtitle.CLASS_ID, new ComponentAgent(new DelegateFork(CompSettingSubtitle.Alloc), (int)ComponentContract.FOREGROUND));
            cvm.Add(CompSettingAudioLang.CLASS_ID, new ComponentAgent(new DelegateFork(CompSettingAudioLang.Alloc), (int)ComponentContract.FOREGROUND));
            cvm.Add(CompSettingPip.CLASS_ID, new ComponentAgent(new DelegateFork(CompSettingPip.Alloc), (int)ComponentContract.FOREGROUND));
            cvm.Add(CompSettingContrastEnhancer.CLASS_ID, new ComponentAgent(new DelegateFork(CompSettingContrastEnhancer.Alloc), (int)ComponentContract.FOREGROUND));
            cvm.Add(CompSettingColorSpace.CLASS_ID, new ComponentAgent(new DelegateFork(CompSettingColorSpace.Alloc), (int)ComponentContract.FOREGROUND));
            cvm.Add(CompSettingEnergySaving.CLASS_ID, new ComponentAgent(new DelegateFork(CompSettingEnergySaving.Alloc), (int)ComponentContract.FOREGROUND));
            cvm.Add(CompSettingStoreDemo.CLASS_ID, new ComponentAgent(new DelegateFork(CompSettingStoreDemo.Alloc), (int)ComponentContract.FOREGROUND));

            // luxo setting component
            cvm.Add(CompSettingLuxoKeystone.CLASS_ID, new ComponentAgent(new DelegateFork(CompSettingLuxoKeystone.Alloc), (int)ComponentContract.FOREGROUND));
            cvm.Add(CompSettingLuxoFocus.CLASS_ID, new ComponentAgent(new DelegateFork(CompSettingLuxoFocus.Alloc), (int)ComponentContract.FOREGROUND));
            cvm.Add(CompSettingLuxoScaleMove.CLASS_ID, new ComponentAgent(new DelegateFork(CompSettingLuxoScaleMove.Alloc), (int)ComponentContract.FOREGROUND));

            // untact menu component
            cvm.Add(CompSettingPictureOff.CLASS_ID, new ComponentAgent(new DelegateFork(CompSettingPictureOff.Alloc), (int)ComponentContract.FOREGROUND));

            // Edit Monit Settings(background)
            cvm.Add(CompSettingEditLayer.CLASS_ID, new ComponentAgent(new DelegateFork(CompSettingEditLayer.Alloc), (int)ComponentContract.BACKGROUND));
            // Edit Monit Settings
            cvm.Add(CompSettingEdit.CLASS_ID, new ComponentAgent(new DelegateFork(CompSettingEdit.Alloc), (int)ComponentContract.BACKGROUND));

            // Energy Saving Solution
            cvm.Add(CompSettingEnergySavingSolution.CLASS_ID, new ComponentAgent(new DelegateFork(CompSettingEnergySavingSolution.Alloc), (int)ComponentContract.BACKGROUND));

            // MacroVision
            cvm.Add(CompSettingMV.CLASS_ID, new ComponentAgent(new DelegateFork(CompSettingMV.Alloc), (int)ComponentContract.HEADLESS));

            // Aura Cast
            cvm.Add(CompSettingAuraCast.CLASS_ID, new ComponentAgent(new DelegateFork(CompSettingAuraCast.Alloc), (int)ComponentContract.BACKGROUND));

            // Called after every component is registered, so registration holds even when resource
            // loading fails.
            LoadResources();

            return true;
        }
        #endregion implement IComponentFactory

        #region private methods
        #region Load Resource
        private void LoadResources()
        {
            // Guards against loading the same assemblies into the default context a second time
            // when GetComponents is called again on this instance.
            if (flagLoadResource == true)
            {
                FSLogger.DebugC("Already loaded");
                return;
            }

            try
            {
                FSLogger.DebugC("LoadResources");

                // The path is joined to each DLL name by plain string concatenation, so any
                // separator must come from the constants themselves.
                string empkLib = Globals.SHARED_LIB_PATH;
                FSLogger.DebugC("Load dll path : %s1", empkLib);
                // The resource logic assembly loads first; if it throws, the text resource
                // assembly is skipped and the flag stays false.
                AssemblyLoadContext.Default.LoadFromAssemblyPath(empkLib + Globals.RESOURCE_LOGIC_DLL);
                FSLogger.DebugC("Load dll path : %s1", empkLib);
                AssemblyLoadContext.Default.LoadFromAssemblyPath(empkLib + Globals.TEXT_RESOURCE_DLL);

                // Set before Prepare runs, so a failure inside Prepare does not cause the
                // assemblies to be reloaded on a later call.
                flagLoadResource = true;

                FSLogger.DebugC("resource load done");

                // Prepare runs only after both assemblies load successfully.
                LoadResource();
            }
            catch (Exception exp)
            {
                // Only the message is logged, without the stack trace, and the exception is
                // swallowed.
                FSLogger.ErrorC("Exception: %s1", exp.Message);
            }
        }

        /// <summary>
        /// Has its own try block, so a failure in Prepare is logged here and never reaches
        /// LoadResources' handler.
        /// </summary>
        private void LoadResource()
        {
            try
            {
                ResourceSettingHelper.Prepare();
            }
            catch (Exception e)
            {
                FSLogger.ErrorC("Exception: %s1", e.Message);
            }
        }
        #endregion Load Resource
        #endregion private methods
    }
}
