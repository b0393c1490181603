// Stand-in for the OS's run-time state folder: where the OS keeps what its services share across apps and restarts.
using System;
using System.IO;

namespace Tizen.Applications
{
    /// <summary>
    /// The folder the OS keeps its shared state in on this machine (the notification list, the push messages
    /// waiting): TV_RUN_DIR, else tv-run under the temp folder; made when first used. The native system-settings
    /// stand-in keeps its file there too.
    /// </summary>
    internal static class RunFolder
    {
        internal static string PathOf(string name)
        {
            string dir = Environment.GetEnvironmentVariable("TV_RUN_DIR");
            if (string.IsNullOrEmpty(dir))
            {
                dir = Path.Combine(Path.GetTempPath(), "tv-run");
            }
            Directory.CreateDirectory(dir);
            return Path.Combine(dir, name);
        }
    }
}
