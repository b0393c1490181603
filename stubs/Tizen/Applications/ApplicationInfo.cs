// Stand-in for the OS application information (Tizen.Applications.ApplicationInfo): an app of this machine's packages and its folders.
using System;
using System.Collections.Generic;
using System.IO;

namespace Tizen.Applications
{
    public class ApplicationInfo : IDisposable
    {
        private readonly List<KeyValuePair<string, string>> package;

        /// <summary>The running app's information.</summary>
        internal ApplicationInfo() : this(PackageStore.CurrentAppId)
        {
        }

        /// <summary>An app's information, from the package here that holds it (see PackageStore).</summary>
        public ApplicationInfo(string applicationId)
        {
            ApplicationId = applicationId;
            PackageId = PackageStore.PackageOfApp(applicationId);
            package = PackageId == null ? null : PackageStore.Read(PackageId);
            if (PackageId == null)
            {
                PackageId = applicationId;
            }
        }

        public string ApplicationId { get; }

        public string PackageId { get; }

        /// <summary>The package's label, else the app id.</summary>
        public string Label => PackageStore.Value(package, "label") ?? ApplicationId;

        /// <summary>The package's folder on this machine.</summary>
        internal string RootPath => Path.Combine(PackageStore.Folder, PackageId ?? "");

        public string ExecutablePath => Path.Combine(RootPath, "bin", ApplicationId + ".dll");

        public string IconPath
        {
            get
            {
                string icon = PackageStore.Value(package, "icon");
                return icon == null ? null : Path.Combine(RootPath, "shared", "res", icon);
            }
        }

        /// <summary>The app type (apptype=, else dotnet).</summary>
        public string ApplicationType => PackageStore.Value(package, "apptype") ?? "dotnet";

        /// <summary>The "metadata.KEY=value" lines of the package's package.ini.</summary>
        public IDictionary<string, string> Metadata
        {
            get
            {
                var metadata = new Dictionary<string, string>();
                if (package != null)
                {
                    foreach (var kv in package)
                    {
                        if (kv.Key.StartsWith("metadata."))
                        {
                            metadata[kv.Key.Substring("metadata.".Length)] = kv.Value;
                        }
                    }
                }
                return metadata;
            }
        }

        /// <summary>
        /// The folder the app shares with trusted apps, ending in a separator: TIZEN_SHARED_TRUSTED_PATH, else
        /// shared/trusted under the temp folder. It is made when missing, as the OS keeps it.
        /// </summary>
        public string SharedTrustedPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("TIZEN_SHARED_TRUSTED_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Path.GetTempPath(), "shared", "trusted");
                }
                Directory.CreateDirectory(path);
                return path.EndsWith(Path.DirectorySeparatorChar) ? path : path + Path.DirectorySeparatorChar;
            }
        }

        public void Dispose()
        {
        }
    }
}
