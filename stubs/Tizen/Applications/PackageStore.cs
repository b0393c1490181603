// Stand-in for the OS package database: the packages of this machine, read from a folder (TV_PACKAGES_DIR).
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace Tizen.Applications
{
    /// <summary>
    /// The packages of this machine: the folder that TV_PACKAGES_DIR names (else tv-packages under the temp folder)
    /// holds one sub-folder per package id, with the package's files (shared/res/..., res/..., bin/...) and a
    /// package.ini of key=value lines: type (tpk, wgt, ...), apptype (dotnet, ...), version, label, icon (a file in
    /// shared/res), privilege (one a line),
    /// app (one a line: an app id of the package; without any, the package id is its one app),
    /// metadata.KEY (the apps' metadata KEY).
    /// </summary>
    internal static class PackageStore
    {
        internal const string InfoFile = "package.ini";

        internal static string Folder
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("TV_PACKAGES_DIR");
                return string.IsNullOrEmpty(dir) ? Path.Combine(Path.GetTempPath(), "tv-packages") : dir;
            }
        }

        /// <summary>The running app's id: TV_APP_ID, else the program's assembly name.</summary>
        internal static string CurrentAppId
        {
            get
            {
                string id = Environment.GetEnvironmentVariable("TV_APP_ID");
                if (string.IsNullOrEmpty(id))
                {
                    id = Assembly.GetEntryAssembly()?.GetName().Name ?? "app";
                }
                return id;
            }
        }

        /// <summary>The key=value lines of a package's package.ini, in order; null when the package isn't here.</summary>
        internal static List<KeyValuePair<string, string>> Read(string packageId)
        {
            if (string.IsNullOrEmpty(packageId) || packageId.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
            {
                return null;
            }
            string file = Path.Combine(Folder, packageId, InfoFile);
            if (!File.Exists(file))
            {
                return null;
            }
            var list = new List<KeyValuePair<string, string>>();
            foreach (string raw in File.ReadAllLines(file))
            {
                string line = raw.Trim();
                int eq = line.IndexOf('=');
                if (line.Length == 0 || line.StartsWith("#") || eq <= 0)
                {
                    continue;
                }
                list.Add(new KeyValuePair<string, string>(line.Substring(0, eq).Trim(), line.Substring(eq + 1).Trim()));
            }
            return list;
        }

        internal static string Value(List<KeyValuePair<string, string>> info, string key)
        {
            if (info != null)
            {
                foreach (var kv in info)
                {
                    if (kv.Key == key)
                    {
                        return kv.Value;
                    }
                }
            }
            return null;
        }

        internal static List<string> Values(List<KeyValuePair<string, string>> info, string key)
        {
            var list = new List<string>();
            if (info != null)
            {
                foreach (var kv in info)
                {
                    if (kv.Key == key)
                    {
                        list.Add(kv.Value);
                    }
                }
            }
            return list;
        }

        /// <summary>The ids of the packages here.</summary>
        internal static IEnumerable<string> PackageIds()
        {
            var ids = new List<string>();
            if (Directory.Exists(Folder))
            {
                foreach (string dir in Directory.GetDirectories(Folder))
                {
                    if (File.Exists(Path.Combine(dir, InfoFile)))
                    {
                        ids.Add(Path.GetFileName(dir));
                    }
                }
            }
            ids.Sort(StringComparer.Ordinal);
            return ids;
        }

        /// <summary>The app ids of a package.</summary>
        internal static List<string> AppIds(string packageId, List<KeyValuePair<string, string>> info)
        {
            var apps = Values(info, "app");
            if (apps.Count == 0)
            {
                apps.Add(packageId);
            }
            return apps;
        }

        /// <summary>The package that holds an app; null when no package here does.</summary>
        internal static string PackageOfApp(string appId)
        {
            if (string.IsNullOrEmpty(appId))
            {
                return null;
            }
            foreach (string pkg in PackageIds())
            {
                if (AppIds(pkg, Read(pkg)).Contains(appId))
                {
                    return pkg;
                }
            }
            return null;
        }
    }
}
