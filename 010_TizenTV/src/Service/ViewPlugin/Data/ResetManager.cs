/*
 * Decides once, when the singleton is built, whether this launch counts as a pending reset, and
 * caches the answer in isReset. Callers can read that answer, wipe a directory's contents, and
 * clear the reset by rewriting the config flags.
 */
using System;
using Tizen.TV.System;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.ViewPlugin.Data;
using System.IO;

namespace Tizen.TV.Service.ViewPlugin.Data
{
    class ResetManager : Singleton<ResetManager>
    {
        private bool isReset = true;

        private ResetManager()
        {
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.STORE_BRAND_APP_RESET, out int storeBrandAppReset);
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.DEFAULT_PROFILE_V23_RESET, out int defaultProfileReset);
            // A reset is pending when STORE_BRAND_APP_RESET is 1 or DEFAULT_PROFILE_V23_RESET is
            // 0; for example, values 1 and 1 give true, and 0 and 1 give false.
            isReset = (storeBrandAppReset == 1 || defaultProfileReset == 0) ? true : false;

            if(isReset == true)
            {
                FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.FACTORY_RESET,        out int factoryReset);
                FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.SERVICE_RESET,        out int serviceReset);
                FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.SMART_HUB_RESET,      out int smartHubReset);
                FSLogger.InfoC("isReset = %s1, FactoryResetCount = %d1, ServiceResetCount = %d2, SmartHubResetCount = %d3", factoryReset, serviceReset, smartHubReset, 9999999L, 9999999L, isReset ? "true" : "false");
                // If no factory, service or Smart Hub reset has been counted, the pending reset is
                // dropped and the store flag and FTE vconf key are set to 0. With counts 0, 0, 0
                // isReset ends false; with 2, 0, 0 it stays true.
                if (factoryReset == 0 && serviceReset == 0 && smartHubReset == 0)
                {
                    FSConfigAdapter.GetInstance().SetConfigInt(FSConfigAdapter.IntKey.STORE_BRAND_APP_RESET,   0);
                    Vconf.SetInt(DataDef.FTE_KEY, 0);
                    isReset = false;
                }
            }
            FSLogger.InfoC("isReset = %s1", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, isReset ? "true" : "false");
        }

        internal bool IsReset()
        {
            FSLogger.InfoC("isReset = %s1", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, isReset ? "true" : "false");
            return isReset;
        }

        /// <summary>
        /// Removes the files and subdirectories inside path but keeps path itself. The first
        /// exception stops any further deletions and is only logged.
        /// </summary>
        internal void DeleteAllFiles(string path)
        {
            try
            {
                FSLogger.InfoC("DeleteAllFiles:%s1", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, path);
                DirectoryInfo di = new DirectoryInfo(path);

                foreach (FileInfo file in di.GetFiles())
                {
                    file.Delete();
                }
                
                foreach (DirectoryInfo directory in di.GetDirectories())
                {
                   FSLogger.InfoC("Delete %s1", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, directory.FullName);
                   // true removes the subdirectory together with everything under it.
                   directory.Delete(true);
                }
            }
            catch (Exception e)
            {
                FSLogger.InfoC("Can't delete file or directory. %s1", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, e.Message);
            }
        }

        /// <summary>
        /// Writes the config pair that the constructor reads as no reset (store 0, profile 1) and
        /// clears the cached flag, so IsReset returns false from here on.
        /// </summary>
        internal void FinishReset()
        {
            FSLogger.InfoC("FinishReset");
            FSConfigAdapter.GetInstance().SetConfigInt(FSConfigAdapter.IntKey.STORE_BRAND_APP_RESET, 0);
            FSConfigAdapter.GetInstance().SetConfigInt(FSConfigAdapter.IntKey.DEFAULT_PROFILE_V23_RESET, 1);
            
            isReset = false;
        }
    }
}
