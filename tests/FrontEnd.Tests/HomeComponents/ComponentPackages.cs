using System;
using System.IO;

namespace FrontEnd.Tests.HomeComponents
{
    /// <summary>
    /// Puts a component package that the build made under out/packages/ into the package-manager stand-in's folder,
    /// where 060's ComponentManager looks for plug-ins.
    /// </summary>
    internal static class ComponentPackages
    {
        private static readonly object sync = new object();

        internal static string Root(string packageId)
        {
            string dir = Environment.GetEnvironmentVariable("TV_PACKAGES_DIR");
            return Path.Combine(string.IsNullOrEmpty(dir) ? Path.Combine(Path.GetTempPath(), "tv-packages") : dir, packageId);
        }

        internal static void Install(string packageId)
        {
            lock (sync)
            {
                string built = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../../out/packages", packageId));
                string target = Root(packageId);
                foreach (string file in Directory.GetFiles(built, "*", SearchOption.AllDirectories))
                {
                    string to = Path.Combine(target, Path.GetRelativePath(built, file));
                    Directory.CreateDirectory(Path.GetDirectoryName(to));
                    File.Copy(file, to, true);
                }
            }
        }
    }
}
