/*
 * Central lookup for the home package's localized text and resource file paths. Text reads the
 * menu language and makes sure the satellite resource assembly for that culture is loaded into the
 * default load context, then queries the compiled ResourceManager. Loaded cultures are remembered
 * in dllCultures, so each assembly loads once. The path helpers wrap ResourceUtility, choosing
 * webp or png on Tizen Lite and svg otherwise, and they handle exceptions by logging and returning
 * an empty string. BASE_PATH and RESOURCE_PATH cache package paths on first read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;
using Tizen.TV.Application.Utility;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.UIFW.UIConfig;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    public static class ResourceHelper
    {
        private static readonly string TEXT_RESOURCE_LOCAL_DLL = "TextResourceHome.resources.dll";
        /// <summary>
        /// Holds the cultures whose resource assembly loaded successfully. A failed load is not
        /// recorded, so it is retried on the next Text call.
        /// </summary>
        private static List<string> dllCultures = new List<string>();

        public static readonly string PACKAGE_ID = "com.quavilor.tv.coba.newhome";
        private static string basePath = null;

        public static string BASE_PATH
        {
            get
            {
                if(basePath == null)
                {
                    // Concatenating a null path still yields a non-null string, so the lookup runs
                    // at most once.
                    basePath = PackageManagerAgent.GetInstance().Path(PACKAGE_ID) + "/shared/res/";
                    FSLogger.DebugC("[%s] Base Path : [%s]", PACKAGE_ID, basePath);
                }

                return basePath;
            }
        }

        public static void Prepare()
        {
            FSLogger.DebugC("ResourceHome BasePath: %s", BASE_PATH);
        }

        /// <summary>
        /// Returns null for a null name or when GetString throws. The language is read again on
        /// every call, so a menu language change takes effect on the next lookup.
        /// </summary>
        public static string Text(string propertyName)
        {
            FSLogger.DebugC("Ver.2");

            if (propertyName == null)
            {
                FSLogger.DebugC("No Property Name ==> return...");
                return null;
            }

            string menuLanguage = Singleton<MenuLanguageUtil>.GetInstance().MenuLanguage();
            // languageInfo is used for the lookup, while the loader below takes the Tizen locale
            // and converts it itself.
            var languageInfo = LanguageUtil.ConvertTizenLocaleToCultureInfo(menuLanguage);
            // Runs before GetString so that the culture's resource assembly is already loaded.
            LoadTextResourceByCultureInfo(menuLanguage);


            string text = null;
            try
            {
                text = Tizen.Tv.App.CoBA.Text.Home.Resources.ResourceManager.GetString(propertyName, languageInfo);
                FSLogger.DebugC(" %s - %s : %s", languageInfo != null ? languageInfo.ToString() : null, propertyName, text);
            }
            catch(Exception e)
            {
                FSLogger.Exception(e);
            }

            return text;
        }

        public static string GetPath(string filename)
        {
            return ResourceUtility.GetResourcePath(PACKAGE_ID, filename);
        }

        private static void LoadTextResourceByCultureInfo(string menuLanguage)
        {
            try
            {
                var cultureInfo = LanguageUtil.ConvertTizenLocaleToDotnetLocale(menuLanguage);
                if (dllCultures.Contains(cultureInfo))
                {
                    FSLogger.DebugC("[%s] resource already loaded", cultureInfo);
                    return;
                }

                // For culture c, the assembly is read from BASE_PATH + "/" + c +
                // "/TextResourceHome.resources.dll".
                string textDllPath = BASE_PATH + "/" + cultureInfo + "/";
                FSLogger.DebugC("Load dll path : %s", textDllPath);
                Assembly resourceDllAssembly = AssemblyLoadContext.Default.LoadFromAssemblyPath(textDllPath + TEXT_RESOURCE_LOCAL_DLL);

                if (resourceDllAssembly == null)
                {
                    FSLogger.ErrorC("Failed LoadFromAssemblyPath");
                    return;
                }

                FSLogger.ErrorC("%s", resourceDllAssembly.FullName);
                // The culture is recorded only after a successful load; any exception skips this
                // line.
                dllCultures.Add(cultureInfo);
            }
            catch(Exception e)
            {
                FSLogger.Error(e);
            }
        }

        /// <summary>
        /// For image "a", returns the PRINCIPLE path FLUX/a.png on Tizen Lite and FLUX/a.svg
        /// otherwise.
        /// </summary>
        public static string GetPrincipleFluxPath(string image)
        {
            if (FSSystemProperty.IsTizenLite)
            {
                return ResourceUtility.GetResourcePath("PRINCIPLE", "FLUX/" + image + ".png");
            }
            else
            {
                return ResourceUtility.GetResourcePath("PRINCIPLE", "FLUX/" + image + ".svg");
            }
        }

        public static string GetResourcePath(string image)
        {
            return ResourceUtility.GetResourcePath(PACKAGE_ID, image);
        }

        /// <summary>
        /// resourcePath is prepended directly, so it must end with a separator: "HOME/" + "x.svg"
        /// gives "HOME/x.svg". The value "PRINCIPLE" switches to the common resource path of
        /// fileName alone. Exceptions give an empty string.
        /// </summary>
        public static string GetResourcePath(string fileName, string resourcePath)
        {
            string resourcePathToBe = "";
            try
            {
                if (resourcePath == "PRINCIPLE")
                {
                    resourcePathToBe = ResourceUtility.GetCommonResourcePath(fileName);
                }
                else
                {
                    resourcePathToBe = ResourceUtility.GetResourcePath(PACKAGE_ID, resourcePath + fileName);
                }
                FSLogger.DebugC("[%s] -> [%s]", fileName, resourcePathToBe);
            }
            catch(Exception e)
            {
                FSLogger.Error(e);
            }

            return resourcePathToBe;
        }

        public static string GetResourcePathLiveTV(string fileName, string resourcePath)
        {
            string resourcePathToBe = "";
            try
            {
                if (resourcePath == "PRINCIPLE")
                {
                    resourcePathToBe = ResourceUtility.GetCommonResourcePath(fileName);
                }
                else if( resourcePath == "HOME/")
                {
                    // Adds an extension only when neither .webp nor .svg appears in the name.
                    // "tile" becomes "tile.webp" on Tizen Lite and "tile.svg" otherwise, while
                    // "tile.svg" is kept as it is.
                    fileName = fileName.Contains(".webp") || fileName.Contains(".svg") ? fileName :
                        fileName + (FSSystemProperty.IsTizenLite ? ".webp" : ".svg");
                    resourcePathToBe = ResourceUtility.GetResourcePath(PACKAGE_ID, resourcePath + fileName);
                }
                else
                {
                    resourcePathToBe = ResourceUtility.GetResourcePath(PACKAGE_ID, resourcePath + fileName);
                }
                // Logs the file name after any extension was added.
                FSLogger.DebugC("[%s] -> [%s]", fileName, resourcePathToBe);
            }
            catch(Exception e)
            {
                FSLogger.Error(e);
            }

            return resourcePathToBe;
        }

        public static string GetCommonServiceRsourcePath(string serviceTag, string iconName)
        {
            string resourcePathToBe = "";
            try
            {
                resourcePathToBe = ResourceUtility.GetCommonServiceResourcePath(serviceTag, iconName);
                FSLogger.DebugC("[%s, %s] -> [%s]", serviceTag, iconName, resourcePathToBe);
            }
            catch (Exception e)
            {
                FSLogger.Error(e);
            }

            return resourcePathToBe;
        }

        /// <summary>
        /// Cache for RESOURCE_PATH, set on first read.
        /// </summary>
        private static string resourceePath = null;

        public static string RESOURCE_PATH
        {
            get
            {
                if (resourceePath == null)
                {
                    // These resources come from a separate package whose id is PACKAGE_ID with
                    // ".res.normal" appended.
                    string resourceAppId = PACKAGE_ID + ".res.normal";
                    resourceePath = PackageManagerAgent.GetInstance().Path(resourceAppId) + "/shared/res/";
                    FSLogger.DebugC("[%s] Resource Path : [%s]", resourceAppId, resourceePath);
                }

                return resourceePath;
            }
        }
    }
}
