// Stand-in for the OS package information (Tizen.Applications.Package): a package of this machine (see PackageStore).
using System;
using System.Collections.Generic;
using System.IO;

namespace Tizen.Applications
{
    public class Package
    {
        private readonly List<KeyValuePair<string, string>> info;

        internal Package(string id, List<KeyValuePair<string, string>> info)
        {
            Id = id;
            this.info = info;
        }

        public string Id { get; }

        public string Label => PackageStore.Value(info, "label") ?? Id;

        public string Version => PackageStore.Value(info, "version") ?? "";

        /// <summary>The package's folder (no separator at the end).</summary>
        public string RootPath => Path.Combine(PackageStore.Folder, Id);

        public string IconPath
        {
            get
            {
                string icon = PackageStore.Value(info, "icon");
                return icon == null ? null : Path.Combine(RootPath, "shared", "res", icon);
            }
        }

        /// <summary>The type= line: tpk (also when absent) or wgt.</summary>
        public PackageType PackageType => string.Equals(PackageStore.Value(info, "type"), "wgt", StringComparison.OrdinalIgnoreCase) ? PackageType.Wgt : PackageType.Tpk;

        /// <summary>The privilege= lines.</summary>
        public IEnumerable<string> Privileges => PackageStore.Values(info, "privilege");

        /// <summary>The package.ini here does not tell UI apps from service apps: every app counts as any type.</summary>
        public IEnumerable<ApplicationInfo> GetApplications(ApplicationType type)
        {
            return GetApplications();
        }

        public IEnumerable<ApplicationInfo> GetApplications()
        {
            var list = new List<ApplicationInfo>();
            foreach (string app in PackageStore.AppIds(Id, info))
            {
                list.Add(new ApplicationInfo(app));
            }
            return list;
        }
    }
}
