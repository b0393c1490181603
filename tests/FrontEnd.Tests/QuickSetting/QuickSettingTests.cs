/*
 * Tests the quick-settings program two ways. In process, it builds the first screen, sends an
 * app-control request and then asks the shared service manager for "RootReload", checking the
 * first-screen cache before and after. Out of process, it launches the built program with dotnet
 * and reads what it writes to standard error. Each launch gets its own temporary folder for the
 * system-info file, packages and temporary files, so runs never share files.
 */
using System;
using System.Diagnostics;
using System.IO;
using Com.Quavilor.TV.QuickSetting;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Xunit;

namespace FrontEnd.Tests.QuickSetting
{
    public class QuickSettingReloadTests
    {
        [Fact]
        public void RootReloadLoadsSettingsListButAppControlOnSmartMonitorDoesNot()
        {
            // The test set is a smart monitor (stubs/native/system-info.ini): it loads at start-up, not on app control.
            var cache = new QuickSettingsFirstScreenCache();
            FSEventManager.Initialize();
            new QuickSettingsFirstScreen(null, "qs");
            new Program().OnAppControlReceived(null);
            // GetItems still returns true when the cache holds nothing: after the app-control
            // request the list exists but is empty.
            Assert.True(cache.GetItems(out string[] before));
            Assert.Empty(before);

            // The reload is requested by name through the shared service manager, and the
            // assertion requires it to report success.
            Assert.True(Singleton<ServiceManager>.GetInstance().InvokeService("RootReload", null, null));

            Assert.True(cache.GetItems(out string[] after));
            // After the reload the cache holds exactly one entry, the setting tile's id.
            Assert.Equal(new[] { "s/setting" }, after);
        }
    }

    public class QuickSettingProgramTests
    {
        /// <summary>
        /// Runs the built program as a child process with its environment pointed at a fresh
        /// temporary folder. It returns the exit code and everything the program wrote to standard
        /// error.
        /// </summary>
        private static (int, string) Start(string systemInfo)
        {
            string dir = Directory.CreateTempSubdirectory("qs-").FullName;
            string ini = Path.Combine(dir, "system-info.ini");
            File.WriteAllText(ini, systemInfo);
            var info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Com.Quavilor.TV.QuickSetting.dll"))
            {
                RedirectStandardInput = true,
                RedirectStandardError = true,
                RedirectStandardOutput = true,
            };
            // The packages path is only named here, not created.
            info.Environment["TV_PACKAGES_DIR"] = Path.Combine(dir, "packages");
            info.Environment["SYSTEM_INFO_INI"] = ini;
            // TMPDIR points at the same folder, so temporary files the program writes stay inside
            // this run's folder.
            info.Environment["TMPDIR"] = dir;
            using Process process = Process.Start(info);
            // Closing standard input gives the program end-of-file at once, so a read from stdin
            // cannot wait on the test.
            process.StandardInput.Close();
            // Standard output is drained and discarded in the background. If it were left unread,
            // a full pipe could stall the child while the test blocks on standard error below.
            process.StandardOutput.ReadToEndAsync();
            // ReadToEnd returns only once the child closes standard error. WaitForExit then makes
            // the exit code available.
            string log = process.StandardError.ReadToEnd();
            process.WaitForExit();
            return (process.ExitCode, log);
        }

        [Fact]
        public void StartsWithoutPresentationAndStopsAtBpiCheck()
        {
            (int exitCode, string log) = Start("");

            // An empty system-info file gives isB2B False, and start-up ends at the bpi check with
            // a non-zero exit code.
            Assert.Contains("isB2B : False", log);
            Assert.Contains("Check the bpi type !!!", log);
            Assert.NotEqual(0, exitCode);
        }

        [Fact]
        public void FreestyleFlagIsReadAtStartUp()
        {
            (int _, string log) = Start("com.quavilor/featureconf/luxo.lighthome_support=true\n");

            // The file holds only the freestyle feature line, and its value shows up in the
            // start-up log.
            Assert.Contains("isFreestyle : True", log);
        }
    }
}
