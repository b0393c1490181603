/*
 * Installs and uninstalls TPK packages through the Tizen PackageManager, guarded by a package
 * existence check. The check keeps a single cached answer in static fields, keyed by the last
 * package id looked up. Install refuses a package that is already present, and uninstall skips one
 * that is absent. Each successful operation clears the cache flag, so the next check asks
 * PackageManager again. Errors are logged and turned into a false result or an early return rather
 * than thrown.
 */
using System;
using Tizen.Applications;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Core
{
    internal class ComponentInstaller
    {
        /// <summary>
        /// existsCache, existsPackage and existsCachePackageId together form one cache entry; they
        /// are static, shared by all callers and not locked.
        /// </summary>
        internal static bool existsCache = false;
        internal static bool existsPackage = false;
        private static string existsCachePackageId = null;

        /// <summary>
        /// The result is cached in static fields together with the package id it was looked up for,
        /// so a repeated check for the same package id gets the same answer until an install or uninstall resets the cache.
        /// </summary>
        public static bool ExistComponentByPackageId(string packageId)
        {
            FSLogger.Debug("ExistComponentByPackageId");

            try
            {
                FSLogger.Debug("existsCache:%s1", existsCache ? "T" : "F");
                if (existsCache && existsCachePackageId == packageId) return existsPackage;

                // The returned package is not used; reaching the next line means the lookup
                // succeeded, while any exception, such as one for an unknown id, counts as absent.
                Package pkg = PackageManager.GetPackage(packageId);
                existsPackage = true;
            }
            catch (Exception ex)
            {
                FSLogger.Debug(ex.Message);
                existsPackage = false;
            }
            // Both outcomes are cached, so a failed lookup for an id also answers later checks for
            // that id with false until the flag is reset.
            existsCachePackageId = packageId;
            existsCache = true;
            return existsPackage;
        }

        public static bool InstallTpkComponent(string packageId, string path)
        {
            try
            {
                FSLogger.Debug("InstallTpkComponent");

                // With a null or empty packageId the existence check is skipped and installation
                // is tried from path directly.
                if (!string.IsNullOrEmpty(packageId))
                {
                    bool exist = ExistComponentByPackageId(packageId);
                    FSLogger.Debug("exist:%s1", exist ? "T" : "F");
                    if (exist) return false;
                }

                bool state = PackageManager.Install(path, PackageType.Tpk, InstallationMode.Normal);
                FSLogger.Debug("path:%s1 state:%s2", path, state ? "T" : "F");
                if (!state)
                {
                    return false;
                }

                // Cleared after a successful install so that a cached absent answer for this id is
                // not returned afterwards.
                existsCache = false;

                return true;
            }
            catch (Exception ex)
            {
                FSLogger.Error(ex.Message);
            }
            return false;
        }

        public static void UninstallTpkComponent(string packageId)
        {
            try
            {
                FSLogger.Debug("UninstallTpkComponent");

                bool exist = ExistComponentByPackageId(packageId);
                FSLogger.Debug("exist:%s1", exist ? "T" : "F");
                if (!exist) return;

                // The callback receives the package events for this uninstall and only logs
                // completion.
                bool state = PackageManager.Uninstall(packageId, UninstallEventCallback);
                FSLogger.Debug("packageId:%s1 state:%s2", packageId, state ? "T" : "F");
                if (!state)
                {
                    return;
                }

                // Cleared so the next check does not return the cached present answer for the
                // removed package.
                existsCache = false;
            }
            catch (Exception ex)
            {
                FSLogger.Error(ex.Message);
            }
        }

        private static void UninstallEventCallback(string type, string packageId, PackageEventType eventType, PackageEventState eventState, int progress)
        {
            if (eventState == PackageEventState.Completed)
            {
                FSLogger.Debug("%s1 Delete Completed!!!!!!!!!!!!!!!!!!!!!", packageId);
            }
        }
    }
}
