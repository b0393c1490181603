/*
 * Caches each package's install root from the Tizen package manager in one shared instance, so the
 * package manager is asked once per package. Lookups, removal and clearing share the lock on the
 * path dictionary. A package that isn't found is logged and not cached, so it is asked for again
 * on the next call. The privilege check in the two-argument Path is made afresh on every call.
 */
using System.Collections.Generic;

namespace Tizen.TV.Service.CoBA.Common
{
    /// <summary>
    /// The install folders of installed packages, as the package manager gives them, kept once asked; a package
    /// not installed has no path (null).
    /// </summary>
    public sealed class PackageManagerAgent
    {
        private static readonly object instanceLock = new object();
        private static PackageManagerAgent instance = null;

        private readonly Dictionary<string, string> paths = new Dictionary<string, string>();

        private PackageManagerAgent()
        {
        }

        /// <summary>
        /// The lock makes two first callers get the same instance.
        /// </summary>
        public static PackageManagerAgent GetInstance()
        {
            lock (instanceLock)
            {
                if (instance == null)
                {
                    instance = new PackageManagerAgent();
                }
                return instance;
            }
        }

        /// <summary>The package's path; privileged when the package holds the platform privilege.</summary>
        public string Path(string packageId, out bool privileged)
        {
            privileged = false;
            // An empty id skips the lookup, leaving privileged false and giving a null path.
            var package = string.IsNullOrEmpty(packageId) ? null : Find(packageId);
            if (package != null)
            {
                foreach (string privilege in package.Privileges)
                {
                    // Only an exact match of this privilege string sets the flag, and the loop
                    // goes on past a match.
                    if (privilege == "http://tizen.org/privilege/internal/default/platform")
                    {
                        privileged = true;
                    }
                }
            }
            return Path(packageId);
        }

        /// <summary>The installed package, or null: the package manager throws for one that isn't installed.</summary>
        private static Tizen.Applications.Package Find(string packageId)
        {
            try
            {
                // Only ArgumentException is caught; any other exception from the package manager
                // reaches the caller.
                return Tizen.Applications.PackageManager.GetPackage(packageId);
            }
            catch (global::System.ArgumentException)
            {
                return null;
            }
        }

        public string Path(string packageId)
        {
            if (string.IsNullOrEmpty(packageId))
            {
                return null;
            }
            lock (paths)
            {
                if (paths.TryGetValue(packageId, out string known))
                {
                    return known;
                }
                // The package manager is asked while the lock is held, so concurrent first lookups
                // of different packages wait for each other.
                string root = Find(packageId)?.RootPath;
                if (root == null)
                {
                    FSLogger.ErrorC("No package: %s1", s1: packageId);
                    return null;
                }
                paths[packageId] = root;
                return root;
            }
        }

        /// <summary>
        /// Drops one cached root so that the next Path asks the package manager again; a null id is
        /// ignored.
        /// </summary>
        public void Remove(string packageId)
        {
            if (packageId == null)
            {
                return;
            }
            lock (paths)
            {
                paths.Remove(packageId);
            }
        }

        /// <summary>
        /// Clears every cached root; the instance itself stays in use.
        /// </summary>
        public void Finish()
        {
            lock (paths)
            {
                paths.Clear();
            }
        }
    }
}
