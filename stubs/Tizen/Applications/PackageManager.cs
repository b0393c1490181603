// Stand-in for the OS package manager (Tizen.Applications.PackageManager): this machine's packages (see PackageStore), installed and removed in its folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace Tizen.Applications
{
    public static class PackageManager
    {
        public delegate void RequestEventCallback(string type, string packageId, PackageEventType eventType, PackageEventState eventState, int progress);

        public static event EventHandler<PackageManagerEventArgs> InstallProgressChanged;

        public static event EventHandler<PackageManagerEventArgs> UninstallProgressChanged;

        /// <summary>Raised when an install replaces a package that was here.</summary>
        public static event EventHandler<PackageManagerEventArgs> UpdateProgressChanged;

        /// <summary>A package here; as the OS does, ArgumentException (no such package) when it isn't here.</summary>
        public static Package GetPackage(string packageId)
        {
            var info = PackageStore.Read(packageId);
            if (info == null)
            {
                throw new ArgumentException("No such package: " + packageId);
            }
            return new Package(packageId, info);
        }

        public static IEnumerable<Package> GetPackages()
        {
            var list = new List<Package>();
            foreach (string id in PackageStore.PackageIds())
            {
                list.Add(GetPackage(id));
            }
            return list;
        }

        /// <summary>
        /// Installs a package: a folder or a package file (a zip such as NAME.tpk) holding package.ini becomes the
        /// package named after it (a folder's whole name, a file's name without extension). False when there is no package.ini.
        /// </summary>
        public static bool Install(string packagePath, PackageType type, InstallationMode installMode)
        {
            // The whole install is done within this call, and only Started and Completed are
            // raised, with no Failed state when package.ini is missing; the Tizen call only sends
            // the request, returns once it is accepted and reports progress later through its
            // events. No admin privilege is checked here, unlike the OS.
            if (string.IsNullOrEmpty(packagePath) || !(Directory.Exists(packagePath) || File.Exists(packagePath)))
            {
                return false;
            }
            string name = Path.GetFileName(packagePath.TrimEnd('/'));
            string id = Directory.Exists(packagePath) ? name : Path.GetFileNameWithoutExtension(name);
            string target = Path.Combine(PackageStore.Folder, id);
            bool update = Directory.Exists(target);
            var handler = update ? UpdateProgressChanged : InstallProgressChanged;
            var eventType = PackageEventType.Install;
            handler?.Invoke(null, new PackageManagerEventArgs(id, type, eventType, PackageEventState.Started, 0));
            string staging = target + ".new";
            if (Directory.Exists(staging))
            {
                Directory.Delete(staging, true);
            }
            if (Directory.Exists(packagePath))
            {
                CopyFolder(packagePath, staging);
            }
            else
            {
                ZipFile.ExtractToDirectory(packagePath, staging);
            }
            if (!File.Exists(Path.Combine(staging, PackageStore.InfoFile)))
            {
                Directory.Delete(staging, true);
                Log.Warn("PkgMgr", "no " + PackageStore.InfoFile + " in " + packagePath);
                return false;
            }
            if (update)
            {
                Directory.Delete(target, true);
            }
            Directory.Move(staging, target);
            Log.Info("PkgMgr", "installed " + id);
            handler?.Invoke(null, new PackageManagerEventArgs(id, type, eventType, PackageEventState.Completed, 100));
            return true;
        }

        /// <summary>Removes a package here; false when it isn't here.</summary>
        public static bool Uninstall(string packageId, RequestEventCallback eventCallback)
        {
            // Removal here is finished before this returns; the Tizen call returns once the
            // request is accepted, and its callback reports progress later.
            var info = PackageStore.Read(packageId);
            if (info == null)
            {
                return false;
            }
            Package package = new Package(packageId, info);
            string type = package.PackageType.ToString().ToLowerInvariant();
            eventCallback?.Invoke(type, packageId, PackageEventType.Uninstall, PackageEventState.Started, 0);
            UninstallProgressChanged?.Invoke(null, new PackageManagerEventArgs(packageId, package.PackageType, PackageEventType.Uninstall, PackageEventState.Started, 0));
            Directory.Delete(package.RootPath, true);
            Log.Info("PkgMgr", "uninstalled " + packageId);
            eventCallback?.Invoke(type, packageId, PackageEventType.Uninstall, PackageEventState.Completed, 100);
            UninstallProgressChanged?.Invoke(null, new PackageManagerEventArgs(packageId, package.PackageType, PackageEventType.Uninstall, PackageEventState.Completed, 100));
            return true;
        }

        private static void CopyFolder(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (string file in Directory.GetFiles(from))
            {
                File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
            }
            foreach (string dir in Directory.GetDirectories(from))
            {
                CopyFolder(dir, Path.Combine(to, Path.GetFileName(dir)));
            }
        }
    }
}
