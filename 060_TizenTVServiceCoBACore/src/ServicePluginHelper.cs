/*
 * Finds and loads an optional per-app service plugin assembly named by the app's metadata entry.
 * The static GetPluginFileTime only reads the plugin file's creation time, without loading
 * anything. The constructor calls CheckComponentMetadata and then LoadComponent, in that order,
 * because the first sets metadataValue, DLL_NAME and the root path that the second needs. Load
 * then calls the plugin's "Load" method by reflection. Every failure is logged and swallowed, so
 * callers see false or nothing happens.
 */
using System;
using System.IO;
using System.Reflection;
using System.Collections.Generic;
using Tizen.Applications;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Core
{
    internal class ServicePluginHelper
    {
        private string storeId;

        public DateTime PluginFileTime { get; private set; }

        /// <summary>
        /// Returns true only when the app has a non-empty plugin metadata value, a package record
        /// and an existing plugin file; filetime then holds that file's creation time as a Windows
        /// file time (100-ns ticks since 1601 UTC), otherwise 0.
        /// </summary>
        public static bool GetPluginFileTime(string storeId, out long filetime)
        {
            filetime = 0;
            try
            {
                // merge metadataValue with WAU
                ApplicationInfo info = Singleton<WebAppCommon>.GetInstance().GetInstalledApplicationByStoreId(storeId);
                string metadataValue = "";
                if (info != null)
                {
                    if (info.Metadata.ContainsKey(SERVICE_PLUGIN_METADATA_KEY))
                    {
                        // set as componentApp dllname
                        metadataValue = info.Metadata[SERVICE_PLUGIN_METADATA_KEY];
                    }
                }
                FSLogger.DebugC("metadataValue : %s1", metadataValue);

                // A null info also lands here, because metadataValue stays empty; that keeps
                // info.PackageId below from being read on null.
                if (string.IsNullOrEmpty(metadataValue))
                {
                    FSLogger.ErrorC("%s1 do not have service plugin metadata", storeId);
                    return false;
                }

                // Package id
                Package pkg = Tizen.Applications.PackageManager.GetPackage(info.PackageId);
                if (pkg == null)
                {
                    FSLogger.ErrorC("PackageManager do not have data for %s1", info.PackageId);
                    return false;
                }

                // FileInfo
                string filepath = pkg.RootPath + DLL_NAME_PREFIX + metadataValue;
                FSLogger.DebugC("Plugin File for %s1 is %s2", storeId, filepath);
                FileInfo fileInfo = new FileInfo(filepath);
                if (!fileInfo.Exists)
                {
                    FSLogger.ErrorC("%s1 not exist", filepath);
                    return false;
                }

                filetime = File.GetCreationTime(filepath).ToFileTime();
                return true;
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
            return false;
        }

        public bool HasServicePlugin { get; private set; } = false;

        private string metadataValue = null;

        private static readonly string SERVICE_PLUGIN_METADATA_KEY = "http://developer.quavilor.com/tizen/metadata/support-service-plugin";

        /// This shows like /opt/usr/reg4apps/1112233/res/
        private string servicePluginPkgRootPath = null;

        private readonly string CLASSNAME = "ServicePlugin";
        /// <summary>
        /// Replaced by the metadata value in CheckComponentMetadata before any load is tried.
        /// </summary>
        private string DLL_NAME = DLL_NAME_PREFIX + "FSServicePlugin.dll";
        private static readonly string DLL_NAME_PREFIX = "/shared/res/";
        private readonly string METHOD_LOAD = "Load";

        /// <summary>
        /// Maps public method names of the plugin object to their MethodInfo; null means nothing is
        /// loaded.
        /// </summary>
        private Dictionary<string, MethodInfo> methods = null;
        private object realObject = null;


        public ServicePluginHelper(string id)
        {
            using (new CheckTime($"ServicePluginHelper:{id}"))
            {
                storeId = id;
                CheckComponentMetadata(storeId);
                HasServicePlugin = LoadComponent();
            }
        }

        ~ServicePluginHelper()
        {
            FSLogger.DebugC("");
        }

        private void CheckComponentMetadata(string storeId)
        {
            try
            {
                // merge metadataValue with WAU
                ApplicationInfo info = Singleton<WebAppCommon>.GetInstance().GetInstalledApplicationByStoreId(storeId);
                // When the key is absent the indexer throws, and the catch below only logs it,
                // leaving HasServicePlugin false and the root path null.
                metadataValue = info?.Metadata[SERVICE_PLUGIN_METADATA_KEY];
                FSLogger.DebugC("metadataValue : %s1", metadataValue);

                if (!String.IsNullOrEmpty(metadataValue))
                {
                    // set as componentApp dllname
                    DLL_NAME = DLL_NAME_PREFIX + metadataValue;
                    HasServicePlugin = true;
                    FSLogger.DebugC("[%s1] includes [%s2]", storeId, metadataValue);

                    // The root path is only fetched when metadata exists, so LoadComponent's guard
                    // also covers apps with no plugin.
                    servicePluginPkgRootPath = PackageManagerAgent.GetInstance().Path(info.PackageId);
                    FSLogger.DebugC("ROOT path: %s1", servicePluginPkgRootPath);
                }
            }
            catch (Exception e)
            {
                FSLogger.DebugC("no data this service %s1: %s2", storeId, e.Message);
            }
        }

        private bool LoadComponent()
        {
            // All three values come from CheckComponentMetadata; if any is missing, nothing is
            // loaded and HasServicePlugin ends up false.
            if (!HasServicePlugin || String.IsNullOrEmpty(metadataValue)
                || String.IsNullOrEmpty(servicePluginPkgRootPath))
            {
                return false;
            }
            try
            {
                string pluginAssemblyFile = servicePluginPkgRootPath + this.DLL_NAME;
                methods = new Dictionary<string, MethodInfo>();
                // Creates an instance of the type named by CLASSNAME from the plugin file; its
                // public methods feed the lookup table used by Load.
                realObject = AssemblyLoader.CreateByName(pluginAssemblyFile, CLASSNAME);
                foreach (MethodInfo method in realObject.GetType().GetMethods())
                {
                    methods.Add(method.Name, method);
                }
                // this info is used to compare
                PluginFileTime = File.GetCreationTime(pluginAssemblyFile);
                FSLogger.ErrorC("%s1 loaded", pluginAssemblyFile);
                return true;
            }
            catch (Exception e)
            {
                FSLogger.ErrorC("Exception  %s1: %s2", storeId, e.Message);
                // Reset both so Load sees a null table and stops rather than working with a
                // half-filled one.
                methods = null;
                realObject = null;
            }
            return false;
        }

        /// <summary>
        /// Runs the plugin's parameterless Load method; a missing table, a missing "Load" entry or
        /// an exception from the plugin is caught and logged.
        /// </summary>
        public void Load()
        {
            try
            {
                if (methods == null)
                {
                    // Thrown only to reach the catch below, so an unloaded plugin is reported
                    // through the same log line.
                    throw new NullReferenceException($@"  {storeId} no method info");
                }
                FSLogger.ErrorC("%s1 : %s2", METHOD_LOAD, storeId);
                methods[METHOD_LOAD].Invoke(realObject, null);
            }
            catch (Exception e)
            {
                FSLogger.ErrorC("MESSAGE  %s1:%s2", storeId, e.Message);
            }
        }
    }
}
