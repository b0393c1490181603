using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace FrontEnd.Tests.Wizard
{
    /// <summary>The setup wizard started in its own process as its app hosts it (tests/WizardSample: a WizardManager on the
    /// app's lifecycle, the launch request's type and config uri), with that sample's activity package installed by the
    /// build: the config's pages are shown in order, a skipped page passed over, and the wizard asks to end after the
    /// last one.</summary>
    public class WizardStartTests
    {
        private const string Lib = "Com.Quavilor.TV.Wizard.Sample";

        private static string ProgramPath()
        {
            // The program's own output folder, beside the tests' (bin/<configuration>/<framework>).
            string output = AppContext.BaseDirectory.TrimEnd('/');
            string framework = Path.GetFileName(output);
            string configuration = Path.GetFileName(Path.GetDirectoryName(output));
            string root = output;
            while (!File.Exists(Path.Combine(root, "FrontEnd.sln")))
            {
                root = Path.GetDirectoryName(root);
            }
            return Path.Combine(root, "tests", "WizardSample", "bin", configuration, framework, Lib + ".dll");
        }

        private static string WriteConfig()
        {
            string page(string name, int group) => "{\"page_name\":\"" + name + "\",\"activity_name\":\"sample-activity\",\"lib_name\":\""
                + Lib + "\",\"style\":\"dotnet\",\"group\":" + group + "}";
            string config = Path.Combine(Path.GetTempPath(), "wizard-test-" + Guid.NewGuid().ToString("N") + ".json");
            File.WriteAllText(config, "{\"app\":[{\"bgm_path\":\"\",\"step_visible\":true,\"arrow_visible\":true}],"
                + "\"lib\":[{\"name\":\"" + Lib + "\",\"style\":\"dotnet\"}],"
                + "\"pages\":[" + page("page-a", 1) + "," + page("page-b", 2) + "," + page("page-c", 3) + "]}");
            return config;
        }

        /// <summary>Starts the wizard on the run folder with the launch request's extras and the input given; gives what it
        /// wrote to standard output once its main loop has ended (or it has ended itself).</summary>
        private static string[] Run(string runDir, string input, params string[] extras)
        {
            foreach (string flag in new[] { "/run/.wm_ready", "/tmp/vconf_ready", "/tmp/fastlogo_done", "/tmp/avoc_logo_hide_complete" })
            {
                Directory.CreateDirectory(Path.GetDirectoryName(flag));
                File.WriteAllText(flag, "");
            }
            var start = new ProcessStartInfo("dotnet")
            {
                RedirectStandardInput = true,
                RedirectStandardError = true,
                RedirectStandardOutput = true,
                UseShellExecute = false,
            };
            start.Environment["TV_RUN_DIR"] = runDir;
            start.ArgumentList.Add("exec");
            start.ArgumentList.Add(ProgramPath());
            foreach (string extra in extras)
            {
                start.ArgumentList.Add(extra);
            }
            var output = new ConcurrentQueue<string>();
            var terminated = new ManualResetEventSlim();
            using (Process program = Process.Start(start))
            {
                program.OutputDataReceived += (s, e) => { if (e.Data != null) output.Enqueue(e.Data); };
                program.ErrorDataReceived += (s, e) =>
                {
                    if (e.Data != null && e.Data.Contains("> Terminated " + Lib))
                    {
                        terminated.Set();
                    }
                };
                program.BeginOutputReadLine();
                program.BeginErrorReadLine();
                program.StandardInput.Write(input);
                program.StandardInput.Close();
                SpinWait.SpinUntil(() => terminated.IsSet || program.HasExited, 90000);
                if (!program.WaitForExit(3000))
                {
                    program.Kill();
                }
                program.WaitForExit();
            }
            return output.ToArray();
        }

        [Fact]
        public void NetworkSetupShowsThePagesOfItsConfig()
        {
            string config = WriteConfig();
            try
            {
                string[] output = Run(RunFolder.Fresh(), "wait 1000\nRight\nwait 1000\nexit\n", "type=NETWORK_SETUP", "uri=" + config);

                Assert.Equal(new[] { "shown page-a Next", "shown page-c Next" }, output);
            }
            finally
            {
                File.Delete(config);
            }
        }

        [Fact]
        public void SmartHubSetupStartsOnItsFirstPageWhenTheStoredStepIsPastItsPages()
        {
            // The step a Smart Hub setup resumes at, kept from a boot with more pages.
            string runDir = RunFolder.Fresh();
            Directory.CreateDirectory(Path.Combine(runDir, "vconf"));
            File.WriteAllText(Path.Combine(runDir, "vconf", "db_wizard_page_step"), "9");
            string config = WriteConfig();
            try
            {
                string[] output = Run(runDir, "wait 1000\nRight\nwait 1000\nexit\n", "type=SMARTHUB_SETUP", "uri=" + config);

                Assert.Equal(new[] { "shown page-a Next", "shown page-c Next" }, output);
            }
            finally
            {
                File.Delete(config);
            }
        }

        [Fact]
        public void ArtPromotionSetupRunsAsItselfNotAsAnUnknownSetup()
        {
            string runDir = RunFolder.Fresh();
            string config = WriteConfig();
            try
            {
                Run(runDir, "wait 1000\nexit\n", "type=ARTPROMOTION_SETUP", "uri=" + config);

                // The wizard's mode, which the OS shares with the other apps.
                Assert.Equal("ARTPROMOTION_SETUP", File.ReadAllText(Path.Combine(runDir, "vconf", "memory_wizard_wizard_mode")));
            }
            finally
            {
                File.Delete(config);
            }
        }

        [Fact]
        public void WizardShowsItsFirstPageMovesOverTheSkippedPageAndEndsAfterTheLast()
        {
            // The flags the OS makes once the window manager, vconf and the boot logo are ready.
            foreach (string flag in new[] { "/run/.wm_ready", "/tmp/vconf_ready", "/tmp/fastlogo_done", "/tmp/avoc_logo_hide_complete" })
            {
                Directory.CreateDirectory(Path.GetDirectoryName(flag));
                File.WriteAllText(flag, "");
            }
            string config = WriteConfig();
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
            start.ArgumentList.Add("type=SAMPLE_SETUP");
            start.ArgumentList.Add("uri=" + config);
            var output = new ConcurrentQueue<string>();
            var log = new ConcurrentQueue<string>();
            var terminated = new ManualResetEventSlim();
            try
            {
                using (Process program = Process.Start(start))
                {
                    program.OutputDataReceived += (s, e) => { if (e.Data != null) output.Enqueue(e.Data); };
                    program.ErrorDataReceived += (s, e) =>
                    {
                        if (e.Data == null)
                        {
                            return;
                        }
                        log.Enqueue(e.Data);
                        if (e.Data.Contains("> Terminated " + Lib))
                        {
                            terminated.Set();
                        }
                    };
                    program.BeginOutputReadLine();
                    program.BeginErrorReadLine();
                    // The sample's pages move on the remote's keys: Right next, Left previous, Return to page-b.
                    program.StandardInput.Write("wait 1000\nRight\nwait 1000\nLeft\nwait 1000\nReturn\nwait 1000\nRight\nwait 1000\n"
                        + "Right\nwait 1000\nXF86Exit\nwait 100\nexit\n");
                    program.StandardInput.Close();
                    bool ended = terminated.Wait(90000);
                    // Its main loop has ended; the worker threads that still wait keep the process: it is ended here.
                    if (!program.WaitForExit(3000))
                    {
                        program.Kill();
                    }
                    program.WaitForExit();
                    Assert.True(ended, string.Join("\n", log.Where(l => l.StartsWith("E/") || l.Contains("Exception")).Take(40)));
                }
            }
            finally
            {
                File.Delete(config);
            }

            // The first page; next over the skipped page-b; back over it; page-b by name; next to page-c; next from the
            // last page asks to end the wizard, as the Exit key does.
            Assert.Equal(new[] { "shown page-a Next", "shown page-c Next", "shown page-a Previous", "shown page-b Jump", "shown page-c Next",
                "terminate_wizard", "terminate_wizard" }, output.ToArray());
        }
    }
}
