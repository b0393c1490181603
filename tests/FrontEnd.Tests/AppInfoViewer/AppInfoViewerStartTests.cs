/*
 * Starts the built viewer as a separate dotnet process against a fresh temporary platform tree,
 * feeds it scripted loop commands on standard input, and reads its printed view tree back. Row
 * writes one .NET package description into the packages folder and runs the viewer with a tree
 * command. It returns the lines starting at that package's row for the two tests to search.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

namespace FrontEnd.Tests.AppInfoViewerStart
{
    /// <summary>The app info viewer started as a program (its Main) on the headless TV: its launch request shows the panel
    /// with a row for each installed .NET package (id, title, version, install state, area, type, AOT type), printed by
    /// the loop's tree command.</summary>
    public class AppInfoViewerStartTests
    {
        private const string AppId = "org.test.appinfoviewer.sample";

        /// <summary>
        /// Walks up from the test's output folder to the one holding FrontEnd.sln and rebuilds the
        /// viewer's output path with the same configuration and framework folders. For an output of
        /// .../bin/Debug/&lt;framework&gt;/, the viewer is looked up at
        /// 001_AppInfoViewer/bin/Debug/&lt;framework&gt;/AppInfoViewer.dll.
        /// </summary>
        internal static string ProgramPath()
        {
            // BaseDirectory ends with a slash; without the trim, GetFileName would return an empty
            // framework name.
            string output = AppContext.BaseDirectory.TrimEnd('/');
            string framework = Path.GetFileName(output);
            string configuration = Path.GetFileName(Path.GetDirectoryName(output));
            string root = output;
            // With no FrontEnd.sln above, GetDirectoryName eventually yields null and Path.Combine
            // throws, which ends the search.
            while (!File.Exists(Path.Combine(root, "FrontEnd.sln")))
            {
                root = Path.GetDirectoryName(root);
            }
            return Path.Combine(root, "001_AppInfoViewer", "bin", configuration, framework, "AppInfoViewer.dll");
        }

        private static string[] Run(string input, string installing = null)
        {
            // A unique folder per run keeps the rw, trusted and data trees of one run away from
            // the next.
            string platform = Path.Combine(Path.GetTempPath(), "appinfoviewer-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(platform, "rw"));
            Directory.CreateDirectory(Path.Combine(platform, "trusted"));
            if (installing != null)
            {
                // The marker the installer writes: the one app being installed.
                File.WriteAllText(Path.Combine(platform, "trusted", "Install_Info"), installing);
            }
            Directory.CreateDirectory(Path.Combine(platform, "data", "background-update"));
            var start = new ProcessStartInfo("dotnet")
            {
                RedirectStandardInput = true,
                RedirectStandardError = true,
                RedirectStandardOutput = true,
                UseShellExecute = false,
            };
            start.Environment["TV_RUN_DIR"] = RunFolder.Fresh();
            start.ArgumentList.Add("exec");
            start.ArgumentList.Add(ProgramPath());
            // These variables point the viewer's app, data and shared trusted paths at the
            // temporary tree, so the install marker written above is the one it reads.
            start.Environment["TZ_SYS_RW_APP"] = Path.Combine(platform, "rw");
            start.Environment["TZ_SYS_DATA"] = Path.Combine(platform, "data");
            start.Environment["TIZEN_SHARED_TRUSTED_PATH"] = Path.Combine(platform, "trusted");
            using (Process program = Process.Start(start))
            {
                // Standard error is drained in the background before input is written and output
                // is read to the end, so neither redirected pipe can fill up and block the
                // program.
                var error = program.StandardError.ReadToEndAsync();
                program.StandardInput.Write(input);
                program.StandardInput.Close();
                string output = program.StandardOutput.ReadToEnd();
                Assert.True(program.WaitForExit(60000));
                // The error text becomes the failure message when the exit code is not 0.
                Assert.True(program.ExitCode == 0, error.Result);
                return output.Split('\n');
            }
        }

        private static string[] Row(string installing = null)
        {
            // Run does not set this variable, so the child inherits the test process's packages
            // folder, which is where the package is written.
            string packages = Environment.GetEnvironmentVariable("TV_PACKAGES_DIR");
            string package = Path.Combine(packages, AppId);
            Directory.CreateDirectory(package);
            // The description marks the package as a .NET tpk, so the viewer lists it with the
            // version and label the assertions look for.
            File.WriteAllText(Path.Combine(package, "package.ini"), "type=tpk\napptype=dotnet\nversion=1.2.3\nlabel=Sample App\n");

            string[] tree = Run("wait 500\ntree\nexit\n", installing);

            // The row starts at the first line containing the quoted app id; that line and the
            // next ten are returned as the row's cells.
            int row = Array.FindIndex(tree, l => l.Contains("\"" + AppId + "\""));
            Assert.True(row >= 0, string.Join("\n", tree));
            return tree.Skip(row).Take(11).ToArray();
        }

        [Fact]
        public void LaunchShowsARowForEachInstalledDotnetPackage()
        {
            string[] cells = Row();
            Assert.Contains(cells, l => l.Contains("\"Sample App\""));
            Assert.Contains(cells, l => l.Contains("\"1.2.3\""));
            Assert.Contains(cells, l => l.Contains("\"Installed\""));
            Assert.Contains(cells, l => l.Contains("\"None\""));
        }

        [Fact]
        public void AppNamedByTheInstallMarkerShowsAsInstalling()
        {
            // The marker's content is this app's id, so its install state reads Installing instead
            // of Installed.
            Assert.Contains(Row(AppId), l => l.Contains("\"Installing\""));
        }
    }
}
