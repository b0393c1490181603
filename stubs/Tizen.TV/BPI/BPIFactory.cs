// Stand-in for the TV platform's BPI contract (Tizen.TV.Service.CoBA.BPI): loads the presentation and hands it (and its extension) to the core.
using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Tizen.TV.Service.CoBA.BPI
{
    /// <summary>
    /// A presentation is a DLL in its package's bin folder: the packages are the folder that TV_PACKAGES_DIR names
    /// (else tv-packages under the temp folder), one sub-folder per package id. The DLL holds a BPIBase type with a
    /// static Alloc(), and may hold a BPIBaseExtension type with a static Alloc().
    /// </summary>
    public static class BPIFactory
    {
        private static readonly object sync = new object();
        private static string packageName;
        private static BPIBase instance;
        private static IExtBPIInstance extInstance;

        /// <summary>The presentation's package, used when AllocInstance is given none.</summary>
        public static void SetPackageName(string name)
        {
            packageName = name;
        }

        /// <summary>Loads the presentation DLL of the package and keeps the instance its BPIBase type's Alloc() makes; null when there is none.</summary>
        public static BPIBase AllocInstance(string dllName, string pkgName)
        {
            string package = string.IsNullOrEmpty(pkgName) ? packageName : pkgName;
            if (string.IsNullOrEmpty(dllName) || string.IsNullOrEmpty(package))
            {
                return null;
            }
            string path = Path.Combine(PackagesFolder, package, "bin", dllName);
            if (!File.Exists(path))
            {
                Tizen.Log.Error("BPI", $"presentation not found: {path}");
                return null;
            }
            Assembly assembly = Assembly.LoadFrom(path);
            BPIBase allocated = Alloc(assembly, typeof(BPIBase)) as BPIBase;
            IExtBPIInstance ext = Alloc(assembly, typeof(BPIBaseExtension)) as IExtBPIInstance;
            lock (sync)
            {
                instance = allocated;
                extInstance = ext;
            }
            return allocated;
        }

        /// <summary>Keeps a presentation made by the program itself.</summary>
        public static void SetInstance(BPIBase bpi)
        {
            lock (sync)
            {
                instance = bpi;
            }
        }

        public static BPIBase GetInstance()
        {
            return instance;
        }

        /// <summary>The presentation's extension; null when its DLL has none.</summary>
        public static IExtBPIInstance GetExtInstance()
        {
            return extInstance;
        }

        private static string PackagesFolder
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("TV_PACKAGES_DIR");
                return string.IsNullOrEmpty(dir) ? Path.Combine(Path.GetTempPath(), "tv-packages") : dir;
            }
        }

        /// <summary>What the static Alloc() of the assembly's first concrete type of the given base makes.</summary>
        private static object Alloc(Assembly assembly, Type baseType)
        {
            Type type = assembly.GetExportedTypes().FirstOrDefault(t => t.IsClass && !t.IsAbstract && baseType.IsAssignableFrom(t)
                && t.GetMethod("Alloc", BindingFlags.Public | BindingFlags.Static, Type.EmptyTypes) != null);
            return type?.GetMethod("Alloc", BindingFlags.Public | BindingFlags.Static, Type.EmptyTypes).Invoke(null, null);
        }
    }
}
