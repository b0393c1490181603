/*
 * Runs the demo player as a separate dotnet process and checks what it logs. Run creates a
 * temporary data folder with empty demo files and points the process at it through environment
 * variables. It writes every input line to standard input, then collects standard output and
 * standard error until the player logs its termination line. Each test passes launch arguments,
 * reads the collected lines and asserts which playback states, key events and tree rows appeared.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace FrontEnd.Tests.DemoPlayer
{
    /// <summary>The demo player started as a program (its Main) with its launch request's extra data as arguments,
    /// its demo content in a folder of its own (TZ_SYS_DATA/demo_movie), remote keys and `tree` on its standard
    /// input, its log and tree read back.</summary>
    public class DemoPlayerStartTests
    {
        /// <summary>
        /// Takes the test output folder, for example ".../bin/Debug/net6.0", giving framework
        /// "net6.0" and configuration "Debug". It climbs parent folders until one holds
        /// FrontEnd.sln, then builds the player's output path with the same configuration and
        /// framework. If no parent holds the solution, GetDirectoryName eventually returns null and
        /// Path.Combine throws ArgumentNullException.
        /// </summary>
        private static string ProgramPath()
        {
            // The trailing separator is trimmed so that GetFileName returns the last folder's
            // name.
            string output = AppContext.BaseDirectory.TrimEnd('/');
            string framework = Path.GetFileName(output);
            string configuration = Path.GetFileName(Path.GetDirectoryName(output));
            string root = output;
            while (!File.Exists(Path.Combine(root, "FrontEnd.sln")))
            {
                root = Path.GetDirectoryName(root);
            }
            return Path.Combine(root, "011_TizenTVAppDemoPlayer", "bin", configuration, framework, "Tizen.TV.App.DemoPlayer.dll");
        }

        /// <summary>Runs the player over demo files (names given) with the input lines; true when it ended by itself
        /// or by the input's `exit`.</summary>
        private static (bool ended, string[] lines) Run(string[] files, string[] input, params string[] args)
        {
            // A new GUID-named folder per run keeps concurrent runs from sharing demo files.
            string data = Path.Combine(Path.GetTempPath(), "demo-player-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(data, "demo_movie"));
            foreach (string file in files)
            {
                // The files are written empty; the assertions look only at the names the player
                // finds.
                File.WriteAllText(Path.Combine(data, "demo_movie", file), "");
            }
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
            foreach (string arg in args)
            {
                start.ArgumentList.Add(arg);
            }
            start.Environment["TZ_SYS_DATA"] = data;
            // Output and error events can arrive on different threads, so the lines go into a
            // concurrent queue.
            var log = new ConcurrentQueue<string>();
            var terminated = new ManualResetEventSlim();
            bool ended;
            using (Process program = Process.Start(start))
            {
                // One handler serves both streams. A null Data marks the end of a stream and is
                // skipped. The termination line releases the wait below.
                DataReceivedEventHandler read = (s, e) =>
                {
                    if (e.Data == null)
                    {
                        return;
                    }
                    log.Enqueue(e.Data);
                    if (e.Data.Contains("> Terminated Tizen.TV.App.DemoPlayer"))
                    {
                        terminated.Set();
                    }
                };
                program.OutputDataReceived += read;
                program.ErrorDataReceived += read;
                program.BeginOutputReadLine();
                program.BeginErrorReadLine();
                // All input lines are written at once, before the wait begins.
                foreach (string line in input)
                {
                    program.StandardInput.WriteLine(line);
                }
                // ended is true only if the termination line appeared within 60 seconds.
                ended = terminated.Wait(60000);
                program.StandardInput.Close();
                // After standard input is closed, the process gets 3 seconds to exit before it is
                // killed. The parameterless WaitForExit then also waits for the redirected streams
                // to finish, so the log is complete before it is copied.
                if (!program.WaitForExit(3000))
                {
                    program.Kill();
                }
                program.WaitForExit();
            }
            // The data folder is deleted only after the process has exited.
            Directory.Delete(data, true);
            return (ended, log.ToArray());
        }

        [Fact]
        public void InternalContentPlaysAndOkShowsThePlayListWhichBackClosesAndBackEndsThePlayer()
        {
            var (ended, lines) = Run(new[] { "clip.mp4" }, new[] { "wait 300", "Return", "wait 300", "tree", "XF86Back", "wait 300", "tree",
                "XF86Back", "wait 10000", "exit" }, "demo_content_folder=demo_content_in_internal");

            Assert.True(ended);
            Assert.Contains(lines, l => l.Contains("playing ") && l.EndsWith("demo_movie/clip.mp4"));
            Assert.Contains(lines, l => l.Contains("PlayBack Status = DEMO_PLAYBACK_PLAYING"));
            // The play list's rows: Off, Play all and the file; Back closes it.
            Assert.Contains(lines, l => l.Trim() == "ListOption Demo Menu");
            Assert.Contains(lines, l => l.Trim() == "TextBox MainText \"clip.mp4\"");
            // The play list must appear in only one of the two tree dumps: the first Back closes
            // it before the second tree.
            Assert.Equal(1, lines.Count(l => l.Trim() == "ListOption Demo Menu"));
            // The next Back ends the player by itself, before the input's exit.
            Assert.Contains(lines, l => l.Contains("OnMainWindowKeyDownEvent") && l.EndsWith("DEMO_KEY_BACK"));
            Assert.Contains(lines, l => l.Contains("OnExitDemoPlayer"));
        }

        [Fact]
        public void TerminateRequestEndsThePlayerBeforeAnyContentIsPrepared()
        {
            // The terminate request must end the player with no PrepareDemoContent line, even
            // though a demo file is present.
            var (ended, lines) = Run(new[] { "clip.mp4" }, new[] { "wait 10000", "exit" }, "terminate_demo_player=true");

            Assert.True(ended);
            Assert.Contains(lines, l => l.Contains("OnExitDemoPlayer"));
            Assert.DoesNotContain(lines, l => l.Contains("PrepareDemoContent"));
        }

        [Fact]
        public void AFolderWithoutDemoFilesEndsThePlayerWithNoFiles()
        {
            // Only "notes.txt" is present, which must count as no demo files, so the player
            // reports NO_FILES and plays nothing.
            var (ended, lines) = Run(new[] { "notes.txt" }, new[] { "wait 10000", "exit" }, "demo_content_folder=demo_content_in_internal");

            Assert.True(ended);
            Assert.Contains(lines, l => l.Contains("PlayBack Status = DEMO_PLAYBACK_NO_FILES"));
            Assert.DoesNotContain(lines, l => l.Contains("playing "));
        }
    }
}
