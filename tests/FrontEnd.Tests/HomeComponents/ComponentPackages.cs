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
        private static readonly System.Collections.Generic.HashSet<string> installed = new System.Collections.Generic.HashSet<string>();

        internal static string Root(string packageId)
        {
            string dir = Environment.GetEnvironmentVariable("TV_PACKAGES_DIR");
            return Path.Combine(string.IsNullOrEmpty(dir) ? Path.Combine(Path.GetTempPath(), "tv-packages") : dir, packageId);
        }

        internal static void Install(string packageId)
        {
            lock (sync)
            {
                if (!installed.Add(packageId))
                {
                    return;
                }
                string built = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../../out/packages", packageId));
                string target = Root(packageId);
                foreach (string file in Directory.GetFiles(built, "*", SearchOption.AllDirectories))
                {
                    string to = Path.Combine(target, Path.GetRelativePath(built, file));
                    Directory.CreateDirectory(Path.GetDirectoryName(to));
                    // Renamed into place, so that other tests reading the packages folder never see a file half written.
                    File.Copy(file, to + ".tmp", true);
                    File.Move(to + ".tmp", to, true);
                }
            }
        }
    }
}
