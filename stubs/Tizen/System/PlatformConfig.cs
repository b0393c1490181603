// Stand-in for the OS platform paths (Tizen.System.PlatformConfig): TZ_* folders from the environment.
using System;
using System.IO;

namespace Tizen.System
{
    public static class PlatformConfig
    {
        /// <summary>The environment variable of that name; unset, a folder tv-platform/NAME under the temp folder.</summary>
        public static string GetEnv(string key)
        {
            string value = Environment.GetEnvironmentVariable(key);
            return string.IsNullOrEmpty(value) ? Path.Combine(Path.GetTempPath(), "tv-platform", key) : value;
        }
    }
}
