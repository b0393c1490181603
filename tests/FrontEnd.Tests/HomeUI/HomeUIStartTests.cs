using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

namespace FrontEnd.Tests.HomeUI
{
    /// <summary>The home UI started as a program (its Main on the headless loop) with the boot launch request: it takes
    /// the request (a cold boot) and asks its presentation data for the first screen (s/firstscreen). It gets two seconds
    /// of its loop, then is told to exit; a process still running after that is ended here.</summary>
    public class HomeUIStartTests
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
            return Path.Combine(root, "010_TizenTV", "bin", configuration, framework, "Tizen.Tv.App.CoBA.Edenview.NUI.dll");
        }

        [Fact]
        public void StartedProgramTakesTheBootRequestAndAsksForTheFirstScreen()
        {
            // The program waits for the window manager's ready marker before it runs.
            File.WriteAllText("/run/.wm_ready", "");
            var start = new ProcessStartInfo("dotnet")
            {
                RedirectStandardInput = true,
                RedirectStandardError = true,
                RedirectStandardOutput = true,
                UseShellExecute = false,
            };
            start.ArgumentList.Add("exec");
            start.ArgumentList.Add(ProgramPath());
            start.ArgumentList.Add("entry_point=booting");
            start.ArgumentList.Add("__TVCONTEXT_PREV_APP__=com.quavilor.tv.home.sidebar");
            var log = new System.Collections.Concurrent.ConcurrentQueue<string>();
            using (Process program = Process.Start(start))
            {
                program.OutputDataReceived += (s, e) => { if (e.Data != null) log.Enqueue(e.Data); };
                program.ErrorDataReceived += (s, e) => { if (e.Data != null) log.Enqueue(e.Data); };
                program.BeginOutputReadLine();
                program.BeginErrorReadLine();
                program.StandardInput.WriteLine("wait 2000");
                program.StandardInput.WriteLine("exit");
                program.StandardInput.Close();
                if (!program.WaitForExit(90000))
                {
                    program.Kill();
                }
                program.WaitForExit();
            }

            string all = string.Join("\n", log);
            Assert.Contains(" => entry_point, booting", all);
            Assert.Contains("DBLoading = s/firstscreen", all);
        }
    }
}
