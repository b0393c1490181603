/*
 * Static helpers that log a plugin descriptor and check whether a library file can be opened or a
 * package can be looked up. The two checks turn any exception into a false result after logging
 * it, so callers only ever get a boolean.
 */
using System;
using System.IO;
using Tizen.Applications;

namespace Tizen.TV.Service.SAFSdk
{
    internal class CommonFunctions
    {
        /// <summary>
        /// The null-conditional accesses mean a null info logs six lines with empty values instead
        /// of throwing.
        /// </summary>
        public static void PrintDllInfo(ExternalDLLInfo info)
        {
            SAFLogger.Log("appID = " + info?.appID);
            SAFLogger.Log("dlltype = " + info?.dlltype);
            SAFLogger.Log("moduleName = " + info?.moduleName);
            SAFLogger.Log("libName = " + info?.libName);
            SAFLogger.Log("libPath = " + info?.libPath);
            SAFLogger.Log("className = " + info?.className);
        }

        public static bool CheckLibValid(string libPath)
        {
            try 
            {
                // Opening the file for reading is the whole check: the stream is disposed at once
                // and its content is never read, so any readable file counts as valid. A missing
                // file, a null path or a denied permission all land in the catch.
                using (var file = File.OpenRead(libPath))
                {
                    SAFLogger.Log("Lib Valid");
                    return true;
                }
            }
            catch (Exception ex)
            {
                // A permission failure gets an extra error line before the common message, and the
                // result is false either way.
                if (ex is UnauthorizedAccessException)
                {
                    SAFLogger.E("SMACK error");
                }
                SAFLogger.E("Lib access invalid ex.Message = " + ex.Message);
                return false;
            }
        }

        public static bool CheckPackageValid(string packageId)
        {
            try
            {
                SAFLogger.E("");
                // The returned package is never used: success only means GetPackage returned
                // without throwing.
                var package = PackageManager.GetPackage(packageId);
                SAFLogger.E("package exist");
                return true;
            }
            catch (Exception ex)
            {
                SAFLogger.E("package access invalid ex.Message = " + ex.Message);
                return false;
            }
        }

    }
}
