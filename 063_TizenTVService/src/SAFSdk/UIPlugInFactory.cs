using System;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Runtime.CompilerServices;
using System.Reflection;

using Newtonsoft.Json.Linq;

namespace Tizen.TV.Service.SAFSdk
{
    /// <summary>
    /// User interface plug-in management
    /// </summary>
    public class UIPlugInFactory
    {
        /// <summary>
        /// The single instance is created when the type is first initialized, so every caller of
        /// Instance shares this factory.
        /// </summary>
        private static UIPlugInFactory instance = new UIPlugInFactory();

        public static UIPlugInFactory Instance
        {
            get
            {
                return instance;
            }
        }

        /// <summary>
        /// The constructor is private so Instance is the only way to obtain the factory.
        /// </summary>
        private UIPlugInFactory()
        {

        }

        /// <summary>
        /// Create User interface Plug-in instance
        /// </summary>
        /// <param name="moduleName">module is defined by config file, The name of the module needs to be loaded</param>
        /// <returns>instance of UIPlugIn</returns>
        public UIPlugIn CreateUIPlugIn(string moduleName)
        {
            SAFLogger.Log("SAFSDK Version: 1.0.5");
            SAFLogger.Log("CreateUIPlugIn without moduleInfo, moduleName: " + moduleName);
            // Every failure inside this block, including a bad library path or a missing type, is
            // logged and turned into a null return, so callers only ever see null, never an
            // exception.
            try
            {
                // read config file, get external info of module
                ExternalDLLInfo extDLLInfo = DLLInfoLoader.Instance.GetDllInfo(moduleName);
                CommonFunctions.PrintDllInfo(extDLLInfo);
                // The null check comes after PrintDllInfo, so that call must accept a null info
                // when the module name is not found.
                if (extDLLInfo == null)
                {
                    SAFLogger.E("UIPlugInInfo is null, return null!!!");
                    return null;
                }

                //verify package id
                if (!CommonFunctions.CheckPackageValid(extDLLInfo.appID))
                {
                    SAFLogger.E("access lib invalid!!! return null!!!");
                    return null;
                }

                //verify lib path
                if (!CommonFunctions.CheckLibValid(extDLLInfo.libPath))
                {
                    SAFLogger.E("access lib invalid!!! return null!!!");
                    return null;
                }

                //load assembly
                global::System.Reflection.Assembly assembly = global::System.Reflection.Assembly.LoadFrom(extDLLInfo.libPath);

                SAFLogger.Log("LoadFromDLL end");

                //find type in assembly
                Type type = assembly.GetType(extDLLInfo.className);

                //create instance of UIPlugIn
                UIPlugIn uiPlugIn = Activator.CreateInstance(type) as UIPlugIn;

                return uiPlugIn;
            }
            catch (Exception e)
            {
                SAFLogger.E("load biz module error for " + moduleName + ", e.Message: " + e.Message);
                return null;
            }
        }

        /// <summary>
        /// Create User interface Plug-in instance
        /// </summary>
        /// <param name="moduleName">module is defined by config file, The name of the module needs to be loaded</param>
        /// <param name="moduleInfo">module configuration</param>
        /// <returns>instance of UIPlugIn</returns>
        public UIPlugIn CreateUIPlugIn(string moduleName, JsonObject moduleInfo)
        {
            SAFLogger.Log("SAFSDK Version: 1.0.5");
            SAFLogger.Log("CreateUIPlugIn with moduleInfo, moduleName: " + moduleName);
            try
            {
                // use the content of moduleInfo, get external info
                ExternalDLLInfo extDLLInfo = new ExternalDLLInfo();
                // A missing key gives null through the ?. operator rather than an exception, and
                // the check calls that follow then receive null.
                extDLLInfo.appID = moduleInfo["appID"]?.ToString();
                extDLLInfo.libPath = moduleInfo["libPath"]?.ToString();
                // The plug-in kind is fixed by this method and is never taken from moduleInfo.
                extDLLInfo.dlltype = "uiplugin";
                extDLLInfo.moduleName = moduleInfo["moduleName"]?.ToString();
                extDLLInfo.libName = moduleInfo["libName"]?.ToString();
                extDLLInfo.className = moduleInfo["className"]?.ToString();
                CommonFunctions.PrintDllInfo(extDLLInfo);

                //verify package id
                if (!CommonFunctions.CheckPackageValid(extDLLInfo.appID))
                {
                    SAFLogger.E("access lib invalid!!! return null!!!");
                    return null;
                }

                //verify lib path
                if (!CommonFunctions.CheckLibValid(extDLLInfo.libPath))
                {
                    SAFLogger.E("access lib invalid!!! return null!!!");
                    return null;
                }

                //load assembly
                global::System.Reflection.Assembly assembly = global::System.Reflection.Assembly.LoadFrom(extDLLInfo.libPath);

                SAFLogger.Log("LoadFromDLL end");

                //find type in assembly
                Type type = assembly.GetType(extDLLInfo.className);

                //create instance of UIPlugIn
                UIPlugIn uiPlugIn = Activator.CreateInstance(type) as UIPlugIn;

                return uiPlugIn;
            }
            catch (Exception e)
            {
                SAFLogger.E("load utilityModule error for " + moduleName + ", e.Message: " + e.Message);
                return null;
            }
        }

        /// <summary>
        /// Create User interface Plug-in instance
        /// </summary>
        /// <param name="moduleName">module is defined by config file, The name of the module needs to be loaded</param>
        /// <param name="moduleInfo">module configuration</param>
        /// <returns>instance of UIPlugIn</returns>
        public UIPlugIn CreateUIPlugIn(string moduleName, JObject moduleInfo)
        {
            SAFLogger.Log("SAFSDK Version: 1.0.5");
            SAFLogger.Log("CreateUIPlugIn with moduleInfo, moduleName: " + moduleName);
            try
            {
                // use the content of moduleInfo, get external info
                ExternalDLLInfo extDLLInfo = new ExternalDLLInfo();
                // This overload reads the same keys as the JsonObject overload; only the JSON
                // library differs.
                extDLLInfo.appID = moduleInfo["appID"]?.ToString();
                extDLLInfo.libPath = moduleInfo["libPath"]?.ToString();
                extDLLInfo.dlltype = "uiplugin";
                extDLLInfo.moduleName = moduleInfo["moduleName"]?.ToString();
                extDLLInfo.libName = moduleInfo["libName"]?.ToString();
                extDLLInfo.className = moduleInfo["className"]?.ToString();
                CommonFunctions.PrintDllInfo(extDLLInfo);

                //verify package id
                if (!CommonFunctions.CheckPackageValid(extDLLInfo.appID))
                {
                    SAFLogger.E("access lib invalid!!! return null!!!");
                    return null;
                }

                //verify lib path
                if (!CommonFunctions.CheckLibValid(extDLLInfo.libPath))
                {
                    SAFLogger.E("access lib invalid!!! return null!!!");
                    return null;
                }

                //load assembly
                global::System.Reflection.Assembly assembly = global::System.Reflection.Assembly.LoadFrom(extDLLInfo.libPath);

                SAFLogger.Log("LoadFromDLL end");

                //find type in assembly
                Type type = assembly.GetType(extDLLInfo.className);

                //create instance of UIPlugIn
                UIPlugIn uiPlugIn = Activator.CreateInstance(type) as UIPlugIn;

                return uiPlugIn;
            }
            catch (Exception e)
            {
                SAFLogger.E("load utilityModule error for " + moduleName + ", e.Message: " + e.Message);
                return null;
            }
        }

        /// <summary>
        /// Create User interface Plug-in instance
        /// </summary>
        /// <param name="moduleName">module is defined by config file, The name of the module needs to be loaded</param>
        /// <param name="strModuleInfo">module configuration as JSON text</param>
        /// <returns>instance of UIPlugIn</returns>
        public UIPlugIn CreateUIPlugIn(string moduleName, string strModuleInfo)
        {
            SAFLogger.Log("SAFSDK Version: 1.0.5");
            SAFLogger.Log("CreateUIPlugIn with moduleInfo, moduleName: " + moduleName);
            try
            {
                // Text that is not a JSON object, or is null, makes Parse or AsObject throw, and
                // the catch returns null.
                JsonObject moduleInfo = new JsonObject();
                moduleInfo = JsonNode.Parse(strModuleInfo).AsObject();

                // use the content of moduleInfo, get external info
                ExternalDLLInfo extDLLInfo = new ExternalDLLInfo();
                extDLLInfo.appID = moduleInfo["appID"]?.ToString();
                extDLLInfo.libPath = moduleInfo["libPath"]?.ToString();
                extDLLInfo.dlltype = "uiplugin";
                extDLLInfo.moduleName = moduleInfo["moduleName"]?.ToString();
                extDLLInfo.libName = moduleInfo["libName"]?.ToString();
                extDLLInfo.className = moduleInfo["className"]?.ToString();
                CommonFunctions.PrintDllInfo(extDLLInfo);

                //verify package id
                if (!CommonFunctions.CheckPackageValid(extDLLInfo.appID))
                {
                    SAFLogger.E("access lib invalid!!! return null!!!");
                    return null;
                }

                //verify lib path
                if (!CommonFunctions.CheckLibValid(extDLLInfo.libPath))
                {
                    SAFLogger.E("access lib invalid!!! return null!!!");
                    return null;
                }

                //load assembly
                global::System.Reflection.Assembly assembly = global::System.Reflection.Assembly.LoadFrom(extDLLInfo.libPath);

                SAFLogger.Log("LoadFromDLL end");

                //find type in assembly
                Type type = assembly.GetType(extDLLInfo.className);

                //create instance of UIPlugIn
                UIPlugIn uiPlugIn = Activator.CreateInstance(type) as UIPlugIn;

                return uiPlugIn;
            }
            catch (Exception e)
            {
                SAFLogger.E("load utilityModule error for " + moduleName + ", e.Message: " + e.Message);
                return null;
            }
        }

        /// <summary>
        /// Create User interface Plug-in instance
        /// </summary>
        /// <param name="moduleName">module is defined by config file, The name of the module needs to be loaded</param>
        /// <param name="appID">appID of the module</param>
        /// <param name="libPath">libPath of the module</param>
        /// <param name="libName">libName of the module</param>
        /// <param name="className">className of the module</param>
        /// <returns>instance of UIPlugIn</returns>
        public UIPlugIn CreateUIPlugIn(string moduleName, string appID, string libPath, string libName, string className)
        {
            // This overload takes the fields directly and skips the config lookup, but applies the
            // same package and path checks as the others.
            SAFLogger.Log("SAFSDK Version: 1.0.5");
            SAFLogger.Log("CreateUIPlugIn with moduleInfo, moduleName: " + moduleName);
            try
            {
                // use the given values, get external info
                ExternalDLLInfo extDLLInfo = new ExternalDLLInfo();
                // ToString on a string returns the same text; the ?. operator passes a null
                // argument through as null.
                extDLLInfo.appID = appID?.ToString();
                extDLLInfo.libPath = libPath?.ToString();
                extDLLInfo.dlltype = "uiplugin";
                extDLLInfo.moduleName = moduleName?.ToString();
                extDLLInfo.libName = libName?.ToString();
                extDLLInfo.className = className?.ToString();
                CommonFunctions.PrintDllInfo(extDLLInfo);

                //verify package id
                if (!CommonFunctions.CheckPackageValid(extDLLInfo.appID))
                {
                    SAFLogger.E("access lib invalid!!! return null!!!");
                    return null;
                }

                //verify lib path
                if (!CommonFunctions.CheckLibValid(extDLLInfo.libPath))
                {
                    SAFLogger.E("access lib invalid!!! return null!!!");
                    return null;
                }

                //load assembly
                global::System.Reflection.Assembly assembly = global::System.Reflection.Assembly.LoadFrom(extDLLInfo.libPath);

                SAFLogger.Log("LoadFromDLL end");

                //find type in assembly
                Type type = assembly.GetType(extDLLInfo.className);

                //create instance of UIPlugIn
                UIPlugIn uiPlugIn = Activator.CreateInstance(type) as UIPlugIn;

                return uiPlugIn;
            }
            catch (Exception e)
            {
                SAFLogger.E("load utilityModule error for " + moduleName + ", e.Message: " + e.Message);
                return null;
            }
        }
    }
}
