/*
 * Loads a utility plug-in from an external assembly and returns a new instance of one of its
 * classes, wrapped in a UtilityPlugIn. The overloads differ only in where the library description
 * comes from: a lookup by module name through DLLInfoLoader, a System.Text.Json object, a
 * Newtonsoft JObject, a JSON string, or separate string arguments. Each then passes the
 * descriptor's appID to CheckPackageValid and its libPath to CheckLibValid, loads the assembly
 * from libPath, resolves className and creates the instance with its parameterless constructor.
 * Any failed check or thrown exception ends in a logged error and a null return, so callers must
 * test the result.
 */
using System;
using Newtonsoft.Json.Linq;
using System.Reflection;
using Tizen.Applications;
using Tizen.System;
using Tizen.TV.Service.SAFSdk;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Tizen.TV.Service.SAFSdk
{
    /// <summary>
    /// Creates intances of utility libraries.
    /// </summary>
    public class UtilityPlugInFactory
    {
        /// <summary>
        /// Created eagerly on first use of the class. With the private constructor this gives one
        /// shared factory, which holds no other state, so every call builds a fresh plug-in
        /// instance.
        /// </summary>
        private static UtilityPlugInFactory instance = new UtilityPlugInFactory();
        /// <summary>
        /// Gets instance of UtilityPlugInFactory class.
        /// </summary>
        public static UtilityPlugInFactory Instance
        {
            get
            {
                return instance;
            }
        }

        private UtilityPlugInFactory()
        {

        }

        /// <summary>
        /// Creates and returns an instance references to the library. Version 1.0.
        /// </summary>
        /// <param name="moduleName"> NOTE: Take note of case sensitive.
        /// The module name of the library.</param>
        /// <returns> The UtilityPlugInFactory instance. </returns>
        public IUtilityPlugInBase CreateUtilityPlugIn(string moduleName)
        {
            SAFLogger.Log("SAFSDK Version: 1.0.5");
            SAFLogger.Log("CreateUtilityPlugIn without moduleInfo, moduleName: " + moduleName);
            // The try block turns every exception below, from the lookup, the checks, assembly
            // loading, type resolution or construction, into a logged null return.
            try
            {
                // The descriptor comes from DLLInfoLoader by module name; when no descriptor is
                // found the method stops with null.
                ExternalDLLInfo utilityPlugInInfo = DLLInfoLoader.Instance.GetDllInfo(moduleName);
                CommonFunctions.PrintDllInfo(utilityPlugInInfo);
                if (utilityPlugInInfo == null)
                {
                    SAFLogger.E("utilityPlugInInfo is null, return null!!!");
                    return null;
                }
                // The package check on appID comes before the library check on libPath, and both
                // run before any assembly is loaded, so a rejected descriptor returns null without
                // loading anything.
                if (!CommonFunctions.CheckPackageValid(utilityPlugInInfo.appID))
                {
                    SAFLogger.E("access lib invalid!!! return null!!!");
                    return null;
                }
                if (!CommonFunctions.CheckLibValid(utilityPlugInInfo.libPath))
                {
                    SAFLogger.E("access lib invalid!!! return null!!!");
                    return null;
                }
                // Assembly.LoadFrom loads the file at libPath into the running process; a missing
                // or unloadable file throws and is caught below.
                Assembly asm = global::System.Reflection.Assembly.LoadFrom(utilityPlugInInfo.libPath);
                SAFLogger.Log("LoadFromDLL end");
                // UtilityPlugIn holds the resolved Type and the created object in its type and
                // instance fields and is returned as IUtilityPlugInBase.
                UtilityPlugIn utilityPlugIn = new UtilityPlugIn();
                // className must be the full type name, namespace included, as Assembly.GetType
                // expects.
                utilityPlugIn.type = asm.GetType(utilityPlugInInfo.className);
                // Activator.CreateInstance needs a public parameterless constructor; without one
                // it throws MissingMethodException, which the catch turns into null.
                utilityPlugIn.instance = Activator.CreateInstance(utilityPlugIn.type);
                return utilityPlugIn;
            }
            catch (Exception e)
            {
                SAFLogger.E("load utilityModule error for " + moduleName + ", e.Message: " + e.Message);
                return null;
            }
        }

        /// <summary>
        /// Creates and returns an instance references to the library. Version 2.0.
        /// </summary>
        /// <param name="moduleName">@deprecated(1.0.5). The module name of the library.</param>
        /// <param name="moduleInfo"> The module info of the library. </param>
        /// <returns> The UtilityPlugInFactory instance. </returns>
        ///
        public IUtilityPlugInBase CreateUtilityPlugIn(string moduleName, JsonObject moduleInfo)
        {
            SAFLogger.Log("SAFSDK Version: 1.0.5");
            SAFLogger.Log("CreateUtilityPlugIn with moduleInfo, moduleName: " + moduleName);
            try
            {
                // The descriptor is built from the keys appID, libPath, moduleName, libName and
                // className; a missing key leaves that field null through the ?. operator. The
                // moduleName argument is used only in log messages.
                ExternalDLLInfo utilityPlugInInfo = new ExternalDLLInfo();
                // A null moduleInfo makes the indexer throw NullReferenceException, which the
                // catch turns into null.
                utilityPlugInInfo.appID = moduleInfo["appID"]?.ToString();
                utilityPlugInInfo.libPath = moduleInfo["libPath"]?.ToString();
                // dlltype is fixed to utilityplugin in every overload that builds its own
                // descriptor, while the lookup overload keeps whatever DLLInfoLoader supplies.
                utilityPlugInInfo.dlltype = "utilityplugin";
                utilityPlugInInfo.moduleName = moduleInfo["moduleName"]?.ToString();
                utilityPlugInInfo.libName = moduleInfo["libName"]?.ToString();
                utilityPlugInInfo.className = moduleInfo["className"]?.ToString();
                if (!CommonFunctions.CheckPackageValid(utilityPlugInInfo.appID))
                {
                    SAFLogger.E("access lib invalid!!! return null!!!");
                    return null;
                }
                if (!CommonFunctions.CheckLibValid(utilityPlugInInfo.libPath))
                {
                    SAFLogger.E("access lib invalid!!! return null!!!");
                    return null;
                }
                // Unlike the lookup overload, the descriptor is logged only after both checks
                // pass.
                CommonFunctions.PrintDllInfo(utilityPlugInInfo);

                Assembly asm = global::System.Reflection.Assembly.LoadFrom(utilityPlugInInfo.libPath);
                SAFLogger.Log("LoadFromDLL end");
                UtilityPlugIn utilityPlugIn = new UtilityPlugIn();
                utilityPlugIn.type = asm.GetType(utilityPlugInInfo.className);
                // If className names no type in the assembly, GetType returned null and this call
                // throws ArgumentNullException, so the caller gets null rather than a half-filled
                // wrapper.
                utilityPlugIn.instance = Activator.CreateInstance(utilityPlugIn.type);
                SAFLogger.Log("Create instance end");
                return utilityPlugIn;
            }
            catch (Exception e)
            {
                SAFLogger.E("load utilityModule error for " + moduleName + ", e.Message: " + e.Message);
                return null;
            }
        }

        /// @deprecated since 1.0.5
        public IUtilityPlugInBase CreateUtilityPlugIn(string moduleName, JObject moduleInfo)
        {
            SAFLogger.Log("SAFSDK Version: 1.0.5");
            SAFLogger.Log("CreateUtilityPlugIn with moduleInfo, moduleName: " + moduleName);
            try
            {
                // Same steps as the JsonObject overload, but values are read through Newtonsoft's
                // JObject indexer, which also returns null for an absent key.
                ExternalDLLInfo utilityPlugInInfo = new ExternalDLLInfo();
                utilityPlugInInfo.appID = moduleInfo["appID"]?.ToString();
                utilityPlugInInfo.libPath = moduleInfo["libPath"]?.ToString();
                utilityPlugInInfo.dlltype = "utilityplugin";
                utilityPlugInInfo.moduleName = moduleInfo["moduleName"]?.ToString();
                utilityPlugInInfo.libName = moduleInfo["libName"]?.ToString();
                utilityPlugInInfo.className = moduleInfo["className"]?.ToString();
                if (!CommonFunctions.CheckPackageValid(utilityPlugInInfo.appID))
                {
                    SAFLogger.E("access lib invalid!!! return null!!!");
                    return null;
                }
                if (!CommonFunctions.CheckLibValid(utilityPlugInInfo.libPath))
                {
                    SAFLogger.E("access lib invalid!!! return null!!!");
                    return null;
                }
                CommonFunctions.PrintDllInfo(utilityPlugInInfo);
                string dllPath = utilityPlugInInfo.libPath;
                Assembly asm = global::System.Reflection.Assembly.LoadFrom(dllPath);
                SAFLogger.Log("LoadFromDLL end");
                UtilityPlugIn utilityPlugIn = new UtilityPlugIn();
                utilityPlugIn.type = asm.GetType(utilityPlugInInfo.className);
                utilityPlugIn.instance = Activator.CreateInstance(utilityPlugIn.type);
                SAFLogger.Log("Create instance end");
                return utilityPlugIn;
            }
            catch (Exception e)
            {
                SAFLogger.E("load utilityModule error for " + moduleName + ", e.Message: " + e.Message);
                return null;
            }
        }

        public IUtilityPlugInBase CreateUtilityPlugIn(string moduleName, string strModuleInfo)
        {
            SAFLogger.Log("SAFSDK Version: 1.0.5");
            SAFLogger.Log("CreateUtilityPlugIn with moduleInfo, moduleName: " + moduleName);
            try
            {
                JsonObject moduleInfoObject = new JsonObject();
                // Parsing happens inside the try. A null string, malformed JSON, a JSON value that
                // is not an object (for example [1]), or the literal null each throw and give a
                // null result.
                moduleInfoObject = JsonNode.Parse(strModuleInfo).AsObject();
                ExternalDLLInfo utilityPlugInInfo = new ExternalDLLInfo();
                utilityPlugInInfo.appID = moduleInfoObject["appID"]?.ToString();
                utilityPlugInInfo.libPath = moduleInfoObject["libPath"]?.ToString();
                utilityPlugInInfo.dlltype = "utilityplugin";
                utilityPlugInInfo.moduleName = moduleInfoObject["moduleName"]?.ToString();
                utilityPlugInInfo.libName = moduleInfoObject["libName"]?.ToString();
                utilityPlugInInfo.className = moduleInfoObject["className"]?.ToString();
                if (!CommonFunctions.CheckPackageValid(utilityPlugInInfo.appID))
                {
                    SAFLogger.E("access lib invalid!!! return null!!!");
                    return null;
                }
                if (!CommonFunctions.CheckLibValid(utilityPlugInInfo.libPath))
                {
                    SAFLogger.E("access lib invalid!!! return null!!!");
                    return null;
                }
                CommonFunctions.PrintDllInfo(utilityPlugInInfo);

                Assembly asm = global::System.Reflection.Assembly.LoadFrom(utilityPlugInInfo.libPath);
                SAFLogger.Log("LoadFromDLL end");
                UtilityPlugIn utilityPlugIn = new UtilityPlugIn();
                utilityPlugIn.type = asm.GetType(utilityPlugInInfo.className);
                utilityPlugIn.instance = Activator.CreateInstance(utilityPlugIn.type);
                SAFLogger.Log("Create instance end");
                return utilityPlugIn;
            }
            catch (Exception e)
            {
                SAFLogger.E("load utilityModule error for " + moduleName + ", e.Message: " + e.Message);
                return null;
            }
        }

        public IUtilityPlugInBase CreateUtilityPlugIn(string moduleName, string appID, string libPath,
                                                      string libName, string className)
        {
            SAFLogger.Log("SAFSDK Version: 1.0.5");
            SAFLogger.Log("CreateUtilityPlugIn with moduleInfo, moduleName: " + moduleName);
            try
            {
                // The descriptor fields come straight from the arguments. The ?.ToString() calls
                // keep each string as is and keep null as null, so a null argument reaches the
                // checks unchanged.
                ExternalDLLInfo utilityPlugInInfo = new ExternalDLLInfo();
                utilityPlugInInfo.appID = appID?.ToString();
                utilityPlugInInfo.libPath = libPath?.ToString();
                utilityPlugInInfo.dlltype = "utilityplugin";
                utilityPlugInInfo.moduleName = moduleName?.ToString();
                utilityPlugInInfo.libName = libName?.ToString();
                utilityPlugInInfo.className = className?.ToString();
                // The same check order as the other overloads applies: package, then library, then
                // loading.
                if (!CommonFunctions.CheckPackageValid(utilityPlugInInfo.appID))
                {
                    SAFLogger.E("access lib invalid!!! return null!!!");
                    return null;
                }
                if (!CommonFunctions.CheckLibValid(utilityPlugInInfo.libPath))
                {
                    SAFLogger.E("access lib invalid!!! return null!!!");
                    return null;
                }
                CommonFunctions.PrintDllInfo(utilityPlugInInfo);

                Assembly asm = global::System.Reflection.Assembly.LoadFrom(utilityPlugInInfo.libPath);
                SAFLogger.Log("LoadFromDLL end");
                UtilityPlugIn utilityPlugIn = new UtilityPlugIn();
                // A className not found in the assembly gives a null type here, and the
                // CreateInstance call on the next line then throws, so this overload also returns
                // null in that case.
                utilityPlugIn.type = asm.GetType(utilityPlugInInfo.className);
                utilityPlugIn.instance = Activator.CreateInstance(utilityPlugIn.type);
                SAFLogger.Log("Create instance end");
                return utilityPlugIn;
            }
            catch (Exception e)
            {
                SAFLogger.E("load utilityModule error for " + moduleName + ", e.Message: " + e.Message);
                return null;
            }
        }
    }
}
