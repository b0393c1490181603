using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace FrontEnd.Tests
{
    /// <summary>
    /// The OS stand-ins keep the system settings and the notification list in the run folder (TV_RUN_DIR), across
    /// processes and restarts: each test run gets a fresh one, so nothing an earlier run left is read. The native
    /// stand-ins read the process's own environment, which Environment.SetEnvironmentVariable does not change.
    /// </summary>
    public static class RunFolder
    {
        [DllImport("libc", EntryPoint = "setenv")]
        private static extern int SetNativeEnv(string name, string value, int overwrite);

        /// <summary>A run folder of its own for a program a test starts: the programs of tests that run side by side, or
        /// one after another, share no settings, ports or notifications unless a test gives them one folder.</summary>
        internal static string Fresh() => Path.Combine(Path.GetTempPath(), "tv-run-" + Guid.NewGuid().ToString("N"));

        [ModuleInitializer]
        internal static void UseFreshRunFolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), "tv-run-tests-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("TV_RUN_DIR", dir);
            SetNativeEnv("TV_RUN_DIR", dir, 1);
        }
    }
}
