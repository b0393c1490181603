using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace FrontEnd.Tests.ChannelList
{
    /// <summary>The channel list started as a program (its Main), `tree` on its standard input, its log and tree read
    /// back; its channels are the broadcast service stand-in's (stubs/native/tvs-channels.txt, or TVS_CHANNELS).</summary>
    public class ChannelListStartTests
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
            return Path.Combine(root, "002_TizenTVAppChannelListChannelList", "bin", configuration, framework,
                "Tizen.TV.App.ChannelList.ChannelList.dll");
        }

        private static string[] Run(string channels, params string[] input)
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
            if (channels != null)
            {
                start.Environment["TVS_CHANNELS"] = channels;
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
                    if (e.Data.Contains("> Terminated Tizen.TV.App.ChannelList.ChannelList"))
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
        public void StartListsTheChannelsWithTheCurrentOneMarked()
        {
            string[] lines = Run(null, "wait 300", "tree", "exit");

            Assert.Contains(lines, l => l.Contains("ChannelList is supported on this device"));
            Assert.Contains(lines, l => l.EndsWith("> channels=3"));
            Assert.Contains(lines, l => l == "MainChannelListLayout MainCHList");
            Assert.Contains(lines, l => l.Trim() == "TextBox MainText \"All\"");
            Assert.Contains(lines, l => l.Trim() == "TextBox MainText \"7\"");
            Assert.Contains(lines, l => l.Trim() == "Component_L_Frame_1530DD42 Component_L_Frame_1530DD42");
        }

        [Fact]
        public void OnceTheWindowHasTheFocusTheCurrentChannelIsFocused()
        {
            string[] lines = Run(null, "wait 300", "tree", "exit");

            Assert.Contains(lines, l => l.Contains("AfterOnResume") && l.EndsWith("> End"));
            // The focused view is the tile of the current channel (7).
            int focused = Array.FindIndex(lines, l => l.Trim().StartsWith("TextTileSingleLine") && l.EndsWith(" *"));
            Assert.True(focused >= 0);
            // Log lines (standard error) can come between the tree's lines.
            Assert.Contains(lines.Skip(focused).Where(l => l.Length < 2 || l[1] != '/').Take(12), l => l.Trim() == "TextBox MainText \"7\"");
        }

        [Fact]
        public void BackHidesTheList()
        {
            string[] lines = Run(null, "XF86Back", "wait 100", "exit");

            Assert.Contains(lines, l => l.Contains("AppMinimalizeCallback") && l.EndsWith("> Hide from main thread begin"));
            Assert.Contains(lines, l => l.Contains("AppMinimalizeCallback") && l.EndsWith("> Hide from main thread end"));
        }

        [Fact]
        public void WithoutChannelsTheListGivesWayToTheScanOffer()
        {
            string channels = Path.Combine(Path.GetTempPath(), "channel-list-none-" + Guid.NewGuid().ToString("N") + ".txt");
            File.WriteAllText(channels, "source 1\n");
            try
            {
                string[] lines = Run(channels, "tree", "exit");

                Assert.Contains(lines, l => l.EndsWith("> channels=0"));
                Assert.Contains(lines, l => l.Trim() == "Component_L_FlexV_7714C5F6 Component_L_FlexV_7714C5F6");
                Assert.Contains(lines, l => l.Trim() == "ButtonBasicText _componentC_ButtonBasicText_01_C51E46B4 \"Scan now\" *");
                Assert.Contains(lines, l => l.Trim() == "ButtonBasicText _componentC_ButtonBasicText_01_5574D3C7 \"Cancel\"");
                Assert.DoesNotContain(lines, l => l.Contains("_componentP_ListV_01_11C5F317"));
            }
            finally
            {
                File.Delete(channels);
            }
        }
    }
}
