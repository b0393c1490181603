/*
 * Starts the built channel list as a dotnet process and scripts it through standard input: key
 * names, wait pauses, tree prints and voice commands. Run gathers standard output and error lines
 * into one queue and stops when the app logs its termination; the tests then search the log lines
 * and the printed tree. WriteChannels writes a per-test channel file passed in TVS_CHANNELS, so
 * each test controls the source, current channel, numbers, names, favourites and genres. Each test
 * deletes that file in a finally.
 */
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
        /// <summary>
        /// Uses the same upward search for FrontEnd.sln as the app info viewer tests, aimed at the
        /// channel list's output folder with this build's configuration and framework.
        /// </summary>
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
            // No launch arguments; the input lines are written one per line.
            return Run(channels, new string[0], input);
        }

        /// <summary>Runs the list with its launch arguments and the input lines; the log and tree lines.</summary>
        private static string[] Run(string channels, string[] arguments, params string[] input)
        {
            var start = new ProcessStartInfo("dotnet")
            {
                RedirectStandardInput = true,
                RedirectStandardError = true,
                RedirectStandardOutput = true,
                UseShellExecute = false,
            };
            // A fresh run folder per start keeps one launch's state from reaching the next.
            start.Environment["TV_RUN_DIR"] = RunFolder.Fresh();
            start.ArgumentList.Add("exec");
            start.ArgumentList.Add(ProgramPath());
            foreach (string argument in arguments)
            {
                start.ArgumentList.Add(argument);
            }
            // With null, the variable is left unset and the default channels apply: three channels
            // with 7 current, as the start tests assert.
            if (channels != null)
            {
                start.Environment["TVS_CHANNELS"] = channels;
            }
            // The output and error handlers run on their own threads, so lines go into a
            // concurrent queue in arrival order, with log and tree lines interleaved.
            var log = new ConcurrentQueue<string>();
            var terminated = new ManualResetEventSlim();
            using (Process program = Process.Start(start))
            {
                DataReceivedEventHandler read = (s, e) =>
                {
                    // A null line signals the end of that stream.
                    if (e.Data == null)
                    {
                        return;
                    }
                    log.Enqueue(e.Data);
                    // The termination log line, not the process exit, marks the run as finished.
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
                // Closing input ends the script, so a program still reading sees end of input.
                program.StandardInput.Close();
                // A run that never logs its termination within 60 s fails the test here.
                Assert.True(terminated.Wait(60000));
                // A process that lingers after termination is killed after 3 s. The untimed
                // WaitForExit then waits for the asynchronous readers to deliver their last lines
                // before the queue is copied.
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
            // No channel file is given, so the default channels are used.
            string[] lines = Run(null, "wait 300", "tree", "exit");

            Assert.Contains(lines, l => l.Contains("ChannelList is supported on this device"));
            // Matching on EndsWith with "> " checks the message part of a log line, whatever
            // prefix comes before it.
            Assert.Contains(lines, l => l.EndsWith("> channels=3"));
            Assert.Contains(lines, l => l == "MainChannelListLayout MainCHList");
            Assert.Contains(lines, l => l.Trim() == "TextBox MainText \"All\"");
            Assert.Contains(lines, l => l.Trim() == "TextBox MainText \"7\"");
            // Each tile shows its channel's name beside its number.
            Assert.Contains(lines, l => l.Trim() == "TextBox SubText1 \"Channel Seven\"");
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
            // Back is sent first with no wait; the list is hidden through the minimise callback on
            // the main thread, with begin and end both logged.
            string[] lines = Run(null, "XF86Back", "wait 100", "exit");

            Assert.Contains(lines, l => l.Contains("AppMinimalizeCallback") && l.EndsWith("> Hide from main thread begin"));
            Assert.Contains(lines, l => l.Contains("AppMinimalizeCallback") && l.EndsWith("> Hide from main thread end"));
        }

        /// <summary>A channel file of the test's own, on source 1 with 1001 current: by default favourite list 1 holds 5 and 12, 7 is locked.</summary>
        private static string WriteChannels(string lines = "channel 1001 5 1 2 1 0 1 Alpha One\n" +
                "channel 1002 7 1 2 - 1 1 Bravo Locked\n" +
                "channel 1003 12 1 2 1 0 1 Charlie Twelve\n" +
                "channel 1004 20 1 2 - 0 1 Delta Twenty\n")
        {
            // Each file gets a unique name; its header sets source 1 and makes 1001 current, ahead
            // of the channel lines.
            string channels = Path.Combine(Path.GetTempPath(), "channel-list-" + Guid.NewGuid().ToString("N") + ".txt");
            File.WriteAllText(channels, "source 1\ncurrent 1001\n" + lines);
            return channels;
        }

        [Fact]
        public void DigitsEndedByOkTuneTheirNumberAndAMissingNumberTunesNothing()
        {
            string channels = WriteChannels();
            try
            {
                // OK comes while the current channel's tile has the focus.
                string[] lines = Run(channels, "wait 300", "1", "2", "Return", "wait 100", "2", "1", "9", "9", "Return", "wait 100", "exit");

                // Worked: 1, 2 then OK give number 12, which is service 1003; 2, 1, 9, 9 give
                // 2199, which no channel has, so its service id comes out as ulong.MaxValue.
                Assert.Contains(lines, l => l.EndsWith("> number=12 serviceId=1003"));
                Assert.Contains(lines, l => l.EndsWith("> number=2199 serviceId=" + ulong.MaxValue));
                // A single SetService line shows only the first number tuned; the missing one
                // tuned nothing.
                Assert.Single(lines, l => l.EndsWith("Run SetService"));
            }
            finally
            {
                File.Delete(channels);
            }
        }

        [Fact]
        public void TheFavouritesLaunchListsTheFavouriteChannelsWithTheirNames()
        {
            string channels = WriteChannels();
            try
            {
                // The launch argument opens the favourites directly. In the default file only
                // numbers 5 and 12 belong to favourites list 1, so the count is 2, and Bravo
                // Locked (7), which is in no list, is absent.
                string[] lines = Run(channels, new[] { "bixby_open=favoriteChList" }, "wait 300", "tree", "exit");

                Assert.Contains(lines, l => l.EndsWith("> hasFavorites=True"));
                Assert.Contains(lines, l => l.EndsWith("> category=Favorite/1/Favorites 1, count=2"));
                // The favourites opened stay the list's category once the resume has loaded its channels.
                Assert.EndsWith("> channels=2", lines.Last(l => l.Contains("> channels=")));
                Assert.Contains(lines, l => l.Trim() == "TextBox SubText1 \"Alpha One\"");
                Assert.DoesNotContain(lines, l => l.Trim() == "TextBox SubText1 \"Bravo Locked\"");
                // Both tiles show the favourite icon.
                Assert.Equal(2, lines.Count(l => l.Trim() == "ImageBox Image1 [IconFavorite.png]"));
            }
            finally
            {
                File.Delete(channels);
            }
        }

        [Fact]
        public void LeftAfterTheFavouritesLaunchFocusesTheFavouritesListWithItsChannels()
        {
            string channels = WriteChannels();
            try
            {
                // Left moves focus from the channels to the categories, where the focused tile is
                // Favorites 1 and the channels shown are that list's.
                string[] lines = Run(channels, new[] { "bixby_open=favoriteChList" }, "wait 300", "Left", "wait 600", "tree", "exit");

                int focused = Array.FindIndex(lines, l => l.Trim().StartsWith("TextTileSingleLine") && l.EndsWith(" *"));
                Assert.Contains(lines.Skip(focused).Where(l => l.Length < 2 || l[1] != '/').Take(12), l => l.Trim() == "TextBox MainText \"Favorites 1\"");
                Assert.Contains(lines.Skip(focused), l => l.Trim() == "TextBox SubText1 \"Alpha One\"");
                Assert.DoesNotContain(lines.Skip(focused), l => l.Trim() == "TextBox SubText1 \"Bravo Locked\"");
            }
            finally
            {
                File.Delete(channels);
            }
        }

        [Fact]
        public void AGenreChosenOnItsCategoryListsTheChannelsOfThatGenreAndNoDeletedOne()
        {
            // The genres are stubs/native/broadcastapp-categories.txt's: 1 News, 2 Sports. 30 is deleted.
            string channels = WriteChannels(
                "channel 1001 5 1 2 - 0 1 genre=1 Alpha News\n" +
                "channel 1002 7 1 2 - 0 1 genre=2 Bravo Sports\n" +
                "channel 1003 12 1 2 - 0 1 genre=2 Charlie Sports\n" +
                "channel 1004 30 1 2 - 0 0 genre=2 Delta Deleted\n");
            try
            {
                // Left goes to the categories (All), Down to Genre; OK opens its genres (each a row), Down and OK
                // choose Sports.
                string[] lines = Run(channels, "wait 300", "Left", "wait 200", "Down", "wait 200", "Return", "wait 300",
                    "tree", "Down", "wait 200", "Return", "wait 500", "tree", "exit");

                // Worked: All counts 3, the four channel lines less the deleted Delta.
                Assert.Contains(lines, l => l.EndsWith("> category=All/0/SID_ALL, count=3"));
                Assert.Contains(lines, l => l.Trim() == "TextBox MainText \"Sports\"");
                // Sports (genre 2) holds Bravo and Charlie; Delta is genre 2 as well but deleted,
                // so the count is 2.
                Assert.Contains(lines, l => l.EndsWith("> category=Genre/2/Sports, count=2"));
                // The last root line starts the second tree, printed after Sports was chosen, so
                // only its tiles are checked.
                int tree = Array.FindLastIndex(lines, l => l == "MainChannelListLayout MainCHList");
                string[] shown = lines.Skip(tree).Select(l => l.Trim()).ToArray();
                Assert.Contains("TextBox SubText1 \"Bravo Sports\"", shown);
                Assert.Contains("TextBox SubText1 \"Charlie Sports\"", shown);
                Assert.DoesNotContain("TextBox SubText1 \"Alpha News\"", shown);
                Assert.DoesNotContain("TextBox SubText1 \"Delta Deleted\"", shown);
            }
            finally
            {
                File.Delete(channels);
            }
        }

        [Fact]
        public void TheKeysReachEachFavouritesListAndTheChannelsShowIt()
        {
            // Alpha (5) is in favourites list 1, Bravo (7) in list 2, and Charlie in none.
            string channels = WriteChannels("channel 1001 5 1 2 1 0 1 Alpha One\n" +
                "channel 1002 7 1 2 2 0 1 Bravo Seven\nchannel 1003 9 1 2 - 0 1 Charlie Nine\n");
            try
            {
                // Left goes to All, Down to Genre (the stand-in's genres), Down to the first favourites list, Down
                // again to the second.
                string[] lines = Run(channels, "wait 300", "Left", "wait 200", "Down", "wait 200", "Down", "wait 600", "Down", "wait 600", "tree", "exit");

                // Each Down on a category previews it without forcing, and the log names the
                // category, its id and its name.
                Assert.Contains(lines, l => l.EndsWith("> new preview category: Favorite/1/Favorites 1, force: False"));
                Assert.Contains(lines, l => l.EndsWith("> new preview category: Favorite/2/Favorites 2, force: False"));
                int focused = Array.FindIndex(lines, l => l.Trim().StartsWith("TextTileSingleLine") && l.EndsWith(" *"));
                Assert.Contains(lines.Skip(focused).Where(l => l.Length < 2 || l[1] != '/').Take(12), l => l.Trim() == "TextBox MainText \"Favorites 2\"");
                // The channels shown are the second list's.
                Assert.Contains(lines.Skip(focused), l => l.Trim() == "TextBox MainText \"7\"");
                // Favorites 2 shows 7 but not 5, so the channels shown follow the previewed list.
                Assert.DoesNotContain(lines.Skip(focused), l => l.Trim() == "TextBox MainText \"5\"");
            }
            finally
            {
                File.Delete(channels);
            }
        }

        [Fact]
        public void AListScrolledToTheCurrentChannelShowsTheChannelsBeforeItThatFit()
        {
            // 8 (1001) is current: third of All, last of the first favourites list (12, 3, 8).
            string channels = WriteChannels("channel 1002 3 1 2 1:2 0 1 Alpha Three\nchannel 1003 5 1 2 - 0 1 Bravo Five\n" +
                "channel 1001 8 1 2 1:3 0 1 Charlie Eight\nchannel 1004 12 1 2 1:1 0 1 Delta Twelve\n");
            try
            {
                // At start All is scrolled to the current channel; Left, Down and Down preview the favourites list, scrolled to it too.
                string[] lines = Run(channels, "wait 300", "tree", "Left", "wait 200", "Down", "wait 200", "Down", "wait 600", "tree", "exit");

                // The numbers of each tree's channel tiles (the focused one marked), by number.
                string[] tree = lines.Where(l => l.Length < 2 || l[1] != '/').ToArray();
                // Each tree prints one channel ListV; its index in the filtered lines marks where
                // that tree's tiles begin.
                int[] lists = Enumerable.Range(0, tree.Length).Where(i => tree[i].Trim() == "ListV _componentP_ListV_01_11C5F317").ToArray();
                // Indentation gives the depth in the tree.
                static int Indent(string l) => l.Length - l.TrimStart().Length;
                // Shown takes the lines below a list that are indented deeper than it and keeps
                // the channel tiles. For each tile it reads the first MainText after it:
                // Substring(17) drops "TextBox MainText " and the quotes are trimmed. It marks the
                // focused tile with * and sorts by number, so scroll order does not matter.
                string[] Shown(int at) => Enumerable.Range(at + 1, tree.Length - at - 1).TakeWhile(i => Indent(tree[i]) > Indent(tree[at]))
                    .Where(i => tree[i].Trim().StartsWith("TextTileSingleLine"))
                    .Select(i => tree.Skip(i).First(l => l.Trim().StartsWith("TextBox MainText ")).Trim().Substring(17).Trim('"') + (tree[i].EndsWith(" *") ? "*" : ""))
                    .OrderBy(n => int.Parse(n.TrimEnd('*'))).ToArray();
                Assert.Equal(2, lists.Length);
                // All shows all four channels with the current 8 focused; the favourites preview
                // shows 3, 8 and 12 with none focused, since focus stays on the category.
                Assert.Equal(new[] { "3", "5", "8*", "12" }, Shown(lists[0]));
                Assert.Equal(new[] { "3", "8", "12" }, Shown(lists[1]));
            }
            finally
            {
                File.Delete(channels);
            }
        }

        [Fact]
        public void AVoiceOpenReachesItsCommandWhichAnswers()
        {
            string channels = WriteChannels();
            try
            {
                // The voice command reaches the open command, which logs the item and sends its
                // response.
                string[] lines = Run(channels, "wait 300", "bixby tvLauncher.Open item=favoriteChList", "wait 100", "exit");

                Assert.Contains(lines, l => l.EndsWith("> bixby: itemName: favoriteChList"));
                Assert.Contains(lines, l => l.EndsWith("> RESPONSE 1: {"));
            }
            finally
            {
                File.Delete(channels);
            }
        }

        [Fact]
        public void WithoutChannelsTheListGivesWayToTheScanOffer()
        {
            string channels = Path.Combine(Path.GetTempPath(), "channel-list-none-" + Guid.NewGuid().ToString("N") + ".txt");
            // The file has only a source line, so there are no channels and no current one.
            File.WriteAllText(channels, "source 1\n");
            try
            {
                string[] lines = Run(channels, "tree", "exit");

                Assert.Contains(lines, l => l.EndsWith("> channels=0"));
                Assert.Contains(lines, l => l.Trim() == "Component_L_FlexV_7714C5F6 Component_L_FlexV_7714C5F6");
                // The offer's Scan now button holds the focus (marked *), and the channel ListV is
                // absent.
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
