using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

namespace FrontEnd.Tests.PanelKeyApp
{
    /// <summary>The panel-key app started as a program (its Main) with its launch request's `cmd` as an argument
    /// (a one-way set here: the stand-ins give no five-way panel), `tree` on its standard input, its log and tree read
    /// back.</summary>
    public class PanelKeyAppStartTests
    {
        private static string ProgramPath()
        {
            string output = AppContext.BaseDirectory.TrimEnd('/');
            string framework = Path.GetFileName(output);
            string configuration = Path.GetFileName(Path.GetDirectoryName(output));
            string root = output;
            while (!File.Exists(Path.Combine(root, "FrontEnd.sln")))
            {
                root = Path.GetDirectoryName(root);
            }
            return Path.Combine(root, "041_PanelKeyApp", "bin", configuration, framework, "PanelKeyApp.TizenTV.dll");
        }

        private static string[] Run(string[] input, params string[] args)
        {
            var start = new ProcessStartInfo("dotnet")
            {
                RedirectStandardInput = true,
                RedirectStandardError = true,
                RedirectStandardOutput = true,
                UseShellExecute = false,
            };
            start.ArgumentList.Add("exec");
            start.ArgumentList.Add(ProgramPath());
            foreach (string arg in args)
            {
                start.ArgumentList.Add(arg);
            }
            var log = new ConcurrentQueue<string>();
            var terminated = new ManualResetEventSlim();
            using (Process program = Process.Start(start))
            {
                DataReceivedEventHandler read = (s, e) =>
                {
                    if (e.Data == null)
                    {
                        return;
                    }
                    log.Enqueue(e.Data);
                    if (e.Data.Contains("> Terminated PanelKeyApp.TizenTV"))
                    {
                        terminated.Set();
                    }
                };
                program.OutputDataReceived += read;
                program.ErrorDataReceived += read;
                program.BeginOutputReadLine();
                program.BeginErrorReadLine();
                foreach (string line in input)
                {
                    program.StandardInput.WriteLine(line);
                }
                program.StandardInput.Close();
                Assert.True(terminated.Wait(60000));
                if (!program.WaitForExit(3000))
                {
                    program.Kill();
                }
                program.WaitForExit();
            }
            return log.ToArray();
        }

        [Fact]
        public void OneWayDefaultCommandShowsTheLockPage()
        {
            string[] lines = Run(new[] { "wait 300", "tree", "exit" }, "cmd=default");

            Assert.Contains(lines, l => l.Contains("SwitchTo OneWayLockContentPage"));
            Assert.Contains(lines, l => l == "ControlMenuLockEx OneWayLockContentPage");
        }

        [Fact]
        public void AnUnknownCommandEndsTheAppWithoutAPage()
        {
            string[] lines = Run(new[] { "wait 300" }, "cmd=unknown");

            Assert.DoesNotContain(lines, l => l.Contains("SwitchTo "));
            Assert.Contains(lines, l => l.Contains("I/AppFW") && l.EndsWith("> Exit"));
        }
    }
}
