using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace FrontEnd.Tests.ChannelManager
{
    /// <summary>The channel manager (003) started as a program (its Main) on the headless loop: remote keys and
    /// `tree` on its standard input, its log and tree read back. Its channels come from the broadcast service
    /// stand-in's list (stubs/native/tvs-channels.txt).</summary>
    public class ChannelManagerStartTests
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
            return Path.Combine(root, "003_TizenTV", "bin", configuration, framework, "Tizen.TV.App.ChannelList.ChannelManager.dll");
        }

        /// <summary>Runs the manager with the input lines; true when it ended (by itself or by the input's `exit`).</summary>
        private static (bool ended, string[] lines) Run(params string[] input)
        {
            return RunWith(null, input);
        }

        /// <summary>Runs the manager over the channel file (null: the stand-in's own) with the input lines; the runs over
        /// one file share a run folder (the settings kept across restarts).</summary>
        private static (bool ended, string[] lines) RunWith(string channels, params string[] input)
        {
            return RunWith(channels, out _, input);
        }

        /// <summary>The same; <paramref name="tree"/> gets the tree lines alone (standard output) in their own order: the
        /// log lines (standard error) are read beside them, so where a log line falls among them is not kept.</summary>
        private static (bool ended, string[] lines) RunWith(string channels, out string[] tree, params string[] input)
        {
            var start = new ProcessStartInfo("dotnet")
            {
                RedirectStandardInput = true,
                RedirectStandardError = true,
                RedirectStandardOutput = true,
                UseShellExecute = false,
            };
            start.Environment["TV_RUN_DIR"] = channels == null ? RunFolder.Fresh() : channels + ".run";
            start.ArgumentList.Add("exec");
            start.ArgumentList.Add(ProgramPath());
            if (channels != null)
            {
                start.Environment["TVS_CHANNELS"] = channels;
            }
            var log = new ConcurrentQueue<string>();
            var output = new ConcurrentQueue<string>();
            var terminated = new ManualResetEventSlim();
            bool ended;
            using (Process program = Process.Start(start))
            {
                DataReceivedEventHandler read = (s, e) =>
                {
                    if (e.Data == null)
                    {
                        return;
                    }
                    log.Enqueue(e.Data);
                    if (e.Data.Contains("> Terminated Tizen.TV.App.ChannelList.ChannelManager"))
                    {
                        terminated.Set();
                    }
                };
                program.OutputDataReceived += read;
                program.OutputDataReceived += (s, e) => { if (e.Data != null) output.Enqueue(e.Data); };
                program.ErrorDataReceived += read;
                program.BeginOutputReadLine();
                program.BeginErrorReadLine();
                foreach (string line in input)
                {
                    program.StandardInput.WriteLine(line);
                }
                ended = terminated.Wait(60000);
                program.StandardInput.Close();
                if (!program.WaitForExit(3000))
                {
                    program.Kill();
                }
                program.WaitForExit();
            }
            tree = output.ToArray();
            return (ended, log.ToArray());
        }

        [Fact]
        public void StartShowsTheMainScreenWithTheCurrentChannelFocused()
        {
            var (ended, lines) = Run("wait 1500", "tree", "exit");

            Assert.True(ended);
            Assert.DoesNotContain(lines, l => l.Contains("Unhandled exception"));
            // The main screen: the category and favourite headers, the All category, the edit buttons.
            Assert.Contains(lines, l => l.Trim() == "TextBox _componentC_TextBoxSingleLine_01_E3A989EA \"Ch channels\"");
            Assert.Contains(lines, l => l.Trim() == "TextBox MainText \"All\"");
            Assert.Contains(lines, l => l.Contains("ButtonBasicText _componentC_ButtonBasicText_01_510834BD \"Search\""));
            // Once the window has the focus the list holds the three channels, none selected, with the current one
            // (7) focused.
            Assert.Contains(lines, l => l.Trim() == "TextBox _componentC_TextBoxSingleLine_01_783B55DF \"Com selected colon 0/3\"");
            int focused = Array.FindIndex(lines, l => l.Trim().StartsWith("TextTileSingleLine") && l.EndsWith(" *"));
            Assert.True(focused >= 0);
            // Log lines (standard error) can come between the tree's lines.
            Assert.Contains(lines.Skip(focused).Where(l => l.Length < 2 || l[1] != '/').Take(12), l => l.Trim() == "TextBox MainText \"7\"");
            // Its menu items are disabled for the settings app while it runs.
            Assert.Contains(lines, l => l.Contains("DisableMenuItem"));
        }

        [Fact]
        public void AFavouriteLockedChannelsTileShowsBothIconsAndNoOtherTileAny()
        {
            string channels = Path.Combine(Path.GetTempPath(), "channel-manager-" + Guid.NewGuid().ToString("N") + ".txt");
            File.WriteAllText(channels, "source 1\ncurrent 1001\nchannel 1001 5 1 2 1 1 1 Alpha One\nchannel 1002 7 1 2 - 0 1 Bravo Seven\n");
            try
            {
                var (ended, lines) = RunWith(channels, "wait 1500", "tree", "exit");

                Assert.True(ended);
                // The current channel's tile (focused) holds the favourite and the lock icon in its info tray.
                int focused = Array.FindIndex(lines, l => l.Trim().StartsWith("TextTileSingleLine") && l.EndsWith(" *"));
                Assert.True(focused >= 0);
                var tile = lines.Skip(focused + 1).TakeWhile(l => !l.Trim().StartsWith("TextTileSingleLine")).Select(l => l.Trim()).ToArray();
                Assert.Contains("ImageBox Image1 [IconFavorite.png]", tile);
                Assert.Contains("ImageBox Image2 [IconLock.png]", tile);
                Assert.Equal(2, lines.Count(l => l.Trim().StartsWith("ImageBox Image")));
            }
            finally
            {
                File.Delete(channels);
            }
        }

        [Fact]
        public void ALockedChannelUnlockedWithThePinLosesItsLockIconsAndLockedAgainGetsThemBack()
        {
            string channels = Path.Combine(Path.GetTempPath(), "channel-manager-" + Guid.NewGuid().ToString("N") + ".txt");
            File.WriteAllText(channels, "source 1\ncurrent 1001\nchannel 1001 5 1 2 - 1 1 Alpha One\nchannel 1002 7 1 2 - 0 1 Bravo Seven\n");
            try
            {
                // OK selects the current (locked) channel, Right and Down twice reach lock, OK opens the PIN popup:
                // 0000 unlocks it. Right goes back to lock, OK and 0000 lock it again.
                var (ended, lines) = RunWith(channels, "wait 1500", "tree", "Return", "wait 200", "Right", "wait 200", "Down",
                    "wait 200", "Down", "wait 200", "Return", "wait 800", "0", "0", "0", "0", "wait 1000", "tree", "Right",
                    "wait 200", "Return", "wait 800", "0", "0", "0", "0", "wait 1000", "tree", "exit");

                Assert.True(ended);
                Assert.Contains(lines, l => l.EndsWith("> set channel 5 to False"));
                Assert.Contains(lines, l => l.EndsWith("> set channel 5 to True"));
                // The lock icons of each tree: the tile's and the picture panel's, none after the unlock.
                int[] trees = Enumerable.Range(0, lines.Length).Where(i => lines[i] == "MainChannelManagerLayout MainCHManager").ToArray();
                Assert.Equal(3, trees.Length);
                int Icons(int tree) => lines.Skip(trees[tree]).Take((tree + 1 < trees.Length ? trees[tree + 1] : lines.Length) - trees[tree])
                    .Count(l => l.Trim().StartsWith("ImageBox") && l.EndsWith("[IconLock.png]"));
                Assert.Equal(new[] { 2, 0, 2 }, new[] { Icons(0), Icons(1), Icons(2) });
                Assert.Contains("channel 1001 5 1 2 - 1 1 Alpha One", File.ReadAllLines(channels));
            }
            finally
            {
                File.Delete(channels);
            }
        }

        [Fact]
        public void ADigitShowsTheNumberEntryAndTunesItsChannelAfterTheTimeOut()
        {
            var (ended, lines) = Run("wait 1500", "9", "wait 100", "tree", "wait 4000", "exit");

            Assert.True(ended);
            // The number overlay shows the digit while the entry waits (3 s) for more.
            Assert.Contains(lines, l => l.Trim() == "TextBox _componentC_TextBoxSingleLine_01_EFD52173 \"9\"");
            // Then the number is entered and the manager tunes its channel.
            Assert.Contains(lines, l => l.Contains("NumberEntered") && l.Contains("Entered 9"));
            Assert.Contains(lines, l => l.Contains("TuneChannel") && l.Contains("serviceId=1002"));
        }

        [Fact]
        public void SelectingAChannelEnablesTheEditButtons()
        {
            var (ended, lines) = Run("wait 1500", "Return", "wait 200", "exit");

            Assert.True(ended);
            int selected = Array.FindIndex(lines, l => l.EndsWith("> checked: 1 all: 3"));
            Assert.True(selected >= 0);
            Assert.Contains(lines.Skip(selected), l => l.EndsWith("UpdateButtonVisibilityForChannels(203) > Disabled: False"));
        }

        [Fact]
        public void AVoiceCommandAddsAFavouriteWhichTheServiceKeeps()
        {
            string channels = Path.Combine(Path.GetTempPath(), "channel-manager-" + Guid.NewGuid().ToString("N") + ".txt");
            File.WriteAllText(channels, "source 1\ncurrent 1001\nchannel 1001 5 1 2 1 0 1 Alpha One\nchannel 1002 9 1 2 - 0 1 Bravo Nine\n");
            try
            {
                // The manager hides its window for the assistant, and the pause that follows ends it: the check is
                // asked of a manager started again.
                var (ended, lines) = RunWith(channels, "wait 1500", "bixby tvChannel.AddFavoriteChannel major=9", "wait 200", "exit");
                Assert.True(ended);
                Assert.Contains(lines, l => l.EndsWith("> bixby: Found serviceId= 1002 using by major: 9"));
                (ended, lines) = RunWith(channels, "wait 1500", "bixby tvChannel.CheckFavoriteChannelExist major=9", "wait 200", "exit");

                Assert.True(ended);
                // The favourite is read again from the service (answered as already there), and its file keeps it.
                Assert.Contains(lines, l => l.EndsWith("> bixby: Already in favorites"));
                Assert.Contains("channel 1002 9 1 2 1:2 0 1 Bravo Nine", File.ReadAllLines(channels));
            }
            finally
            {
                File.Delete(channels);
            }
        }

        [Fact]
        public void ChangeNumberMovesTheSelectedChannelAndARestartShowsItsNewNumber()
        {
            string channels = Path.Combine(Path.GetTempPath(), "channel-manager-" + Guid.NewGuid().ToString("N") + ".txt");
            File.WriteAllText(channels, "source 1\ncurrent 1001\nchannel 1001 5 1 2 - 0 1 Alpha One\n"
                + "channel 1002 7 1 2 - 0 1 Bravo Seven\nchannel 1003 9 1 2 - 0 1 Charlie Nine\n");
            try
            {
                // OK selects the current channel, Right goes to change number, OK there, Down twice moves the channel
                // to the end, OK confirms.
                var (ended, lines) = RunWith(channels, "wait 1500", "Return", "wait 200", "Right", "wait 200", "Return", "wait 500",
                    "Down", "wait 300", "Down", "wait 300", "Return", "wait 800", "exit");

                Assert.True(ended);
                Assert.Contains(lines, l => l.EndsWith("> change order from = 1 to: 2"));
                // The channels are numbered from 1 in the order shown and the service keeps the numbers.
                Assert.Contains("channel 1001 3 1 2 - 0 1 Alpha One", File.ReadAllLines(channels));

                // Started again over the file, the list shows the current channel under its new number.
                (ended, lines) = RunWith(channels, "wait 1500", "tree", "exit");
                Assert.True(ended);
                int focused = Array.FindIndex(lines, l => l.Trim().StartsWith("TextTileSingleLine") && l.EndsWith(" *"));
                Assert.True(focused >= 0);
                var tile = lines.Skip(focused).Where(l => l.Length < 2 || l[1] != '/').Take(12).Select(l => l.Trim()).ToArray();
                Assert.Contains("TextBox MainText \"3\"", tile);
                Assert.Contains("TextBox SubText1 \"Alpha One\"", tile);
            }
            finally
            {
                File.Delete(channels);
            }
        }

        [Fact]
        public void AfterOkOnAChangedNumberTheListShowsTheChannelsInTheNewOrder()
        {
            string channels = Path.Combine(Path.GetTempPath(), "channel-manager-" + Guid.NewGuid().ToString("N") + ".txt");
            File.WriteAllText(channels, "source 1\ncurrent 1001\nchannel 1001 5 1 2 - 0 1 Alpha One\n"
                + "channel 1002 7 1 2 - 0 1 Bravo Seven\nchannel 1003 9 1 2 - 0 1 Charlie Nine\n");
            try
            {
                // The current channel selected, change number, Down moves it to the second place, OK confirms.
                var (ended, lines) = RunWith(channels, out string[] tree, "wait 1500", "Return", "wait 200", "Right", "wait 200", "Return", "wait 500",
                    "Down", "wait 300", "Return", "wait 1000", "tree", "exit");

                Assert.True(ended);
                int saved = Array.FindIndex(lines, l => l.EndsWith("> Update services successfully."));
                Assert.True(saved >= 0);
                // The list built after the edit mode (the tree taken after the save) shows the channels in their new number order.
                var rows = tree.Select(l => l.Trim()).Where(l => l.StartsWith("TextBox MainText \"") || l.StartsWith("TextBox SubText1 \"")).ToList();
                int first = rows.IndexOf("TextBox SubText1 \"Bravo Seven\"");
                Assert.True(first > 0);
                Assert.Equal(new[] { "TextBox MainText \"1\"", "TextBox SubText1 \"Bravo Seven\"", "TextBox MainText \"2\"",
                    "TextBox SubText1 \"Alpha One\"", "TextBox MainText \"3\"", "TextBox SubText1 \"Charlie Nine\"" },
                    rows.Skip(first - 1).Take(6));
            }
            finally
            {
                File.Delete(channels);
            }
        }

        [Fact]
        public void ChangeOrderByATypedNumberKeepsTheFocusOnTheMovedChannelAndOkSavesTheOrder()
        {
            string channels = Path.Combine(Path.GetTempPath(), "channel-manager-" + Guid.NewGuid().ToString("N") + ".txt");
            File.WriteAllText(channels, "source 1\ncurrent 1001\nchannel 1001 5 1 2 1:1 0 1 Alpha One\n"
                + "channel 1002 7 1 2 1:2 0 1 Bravo Seven\nchannel 1003 9 1 2 1:3 0 1 Charlie Nine\n");
            try
            {
                // The first favourites list's channels, Down twice to 9, OK selects it, Right and Down twice reach
                // change order, OK there; 5 moves the channel to the place of channel 5, OK confirms.
                var (ended, lines) = RunWith(channels, out string[] tree, "wait 1500", "Left", "wait 300", "Down", "wait 300", "Down", "wait 800",
                    "Right", "wait 300", "Down", "wait 200", "Down", "wait 200", "Return", "wait 300", "Right", "wait 300",
                    "Down", "wait 200", "Down", "wait 200", "Return", "wait 800", "5", "wait 3500", "tree", "Return", "wait 1000", "exit");

                Assert.True(ended);
                int moved = Array.FindIndex(lines, l => l.EndsWith("> change order favorite, from = 2 to: 0"));
                Assert.True(moved >= 0);
                // The moved channel's tile keeps the focus (in the tree taken after the move).
                int focused = Array.FindIndex(tree, l => l.Trim().StartsWith("TextTileSingleLine") && l.EndsWith(" *"));
                Assert.True(focused >= 0);
                Assert.Contains(tree.Skip(focused).Take(12), l => l.Trim() == "TextBox MainText \"9\"");
                // OK keeps the new order in the service's file.
                string[] saved = File.ReadAllLines(channels);
                Assert.Contains("channel 1003 9 1 2 1:1 0 1 Charlie Nine", saved);
                Assert.Contains("channel 1001 5 1 2 1:2 0 1 Alpha One", saved);
                Assert.Contains("channel 1002 7 1 2 1:3 0 1 Bravo Seven", saved);
            }
            finally
            {
                File.Delete(channels);
            }
        }

        [Fact]
        public void RenameNamesTheSelectedChannelByTheTypedTextAndARestartShowsIt()
        {
            string channels = Path.Combine(Path.GetTempPath(), "channel-manager-" + Guid.NewGuid().ToString("N") + ".txt");
            File.WriteAllText(channels, "source 1\ncurrent 1001\nchannel 1001 5 1 2 - 0 1 Alpha One\n"
                + "channel 1002 7 1 2 - 0 1 Bravo Seven\n");
            try
            {
                // No Astra list: rename is the fourth button. OK selects the current channel, Right and Down three
                // times reach rename, OK opens the name field; the name is typed and the keyboard's Done key gives it.
                var (ended, lines) = RunWith(channels, "wait 1500", "Return", "wait 200", "Right", "wait 200",
                    "Down", "wait 200", "Down", "wait 200", "Down", "wait 200", "Return", "wait 500",
                    "text Zulu", "wait 200", "Return", "wait 800", "exit");

                Assert.True(ended);
                Assert.Contains(lines, l => l.EndsWith("> message=Zulu"));
                Assert.Contains("channel 1001 5 1 2 - 0 1 Zulu", File.ReadAllLines(channels));

                // Started again over the file, the list shows the current channel under its new name.
                (ended, lines) = RunWith(channels, "wait 1500", "tree", "exit");
                Assert.True(ended);
                int focused = Array.FindIndex(lines, l => l.Trim().StartsWith("TextTileSingleLine") && l.EndsWith(" *"));
                Assert.True(focused >= 0);
                var tile = lines.Skip(focused).Where(l => l.Length < 2 || l[1] != '/').Take(12).Select(l => l.Trim()).ToArray();
                Assert.Contains("TextBox SubText1 \"Zulu\"", tile);
            }
            finally
            {
                File.Delete(channels);
            }
        }

        [Fact]
        public void FromTheKeysAFavouritesListTakesAChannelWhichARestartShows()
        {
            string channels = Path.Combine(Path.GetTempPath(), "channel-manager-" + Guid.NewGuid().ToString("N") + ".txt");
            File.WriteAllText(channels, "source 1\ncurrent 1001\nchannel 1001 5 1 2 - 0 1 Alpha One\n"
                + "channel 1002 7 1 2 1 0 1 Bravo Seven\nchannel 1003 9 1 2 - 0 1 Charlie Nine\n");
            try
            {
                // Left goes to All, Down to Genre (the stand-in's genres), Down to the first favourites list (shown with
                // its buttons), Right to its channels, Right to its first button (add channels), OK opens the popup on
                // the current channel: OK selects it, Right goes to the popup's Add, OK adds it.
                var (ended, lines) = RunWith(channels, "wait 1500", "Left", "wait 300", "Down", "wait 300", "Down", "wait 800", "Right", "wait 300",
                    "Right", "wait 300", "Return", "wait 1000", "Return", "wait 300", "Right", "wait 300", "Return", "wait 1000", "exit");

                Assert.True(ended);
                Assert.Contains("channel 1001 5 1 2 1:2 0 1 Alpha One", File.ReadAllLines(channels));

                // Started again, the first favourites list shows the channel added.
                (ended, lines) = RunWith(channels, "wait 1500", "Left", "wait 300", "Down", "wait 300", "Down", "wait 800", "tree", "exit");
                Assert.True(ended);
                int focused = Array.FindIndex(lines, l => l.Trim().StartsWith("TextTileSingleLine") && l.EndsWith(" *"));
                Assert.Contains(lines.Skip(focused).Where(l => l.Length < 2 || l[1] != '/').Take(12), l => l.Trim() == "TextBox MainText \"Favorites 1\"");
                Assert.Contains(lines.Skip(focused), l => l.Trim() == "TextBox MainText \"5\"");
                Assert.DoesNotContain(lines.Skip(focused), l => l.Trim() == "TextBox MainText \"9\"");
            }
            finally
            {
                File.Delete(channels);
            }
        }

        [Fact]
        public void AfterAFavouritesRenameTheRenameButtonHasTheFocusTheKeysGoOnAndARestartShowsTheName()
        {
            string channels = Path.Combine(Path.GetTempPath(), "channel-manager-" + Guid.NewGuid().ToString("N") + ".txt");
            File.WriteAllText(channels, "source 1\ncurrent 1001\nchannel 1001 5 1 2 - 0 1 Alpha One\nchannel 1002 7 1 2 1 0 1 Bravo Seven\n");
            try
            {
                // The first favourites list, Right twice to its buttons, Down three times to rename, OK opens the name
                // field; the name is typed and Done gives it. Then Up moves to the button above.
                var (ended, lines) = RunWith(channels, out string[] tree, "wait 1500", "Left", "wait 300", "Down", "wait 300", "Down", "wait 800",
                    "Right", "wait 300", "Right", "wait 300", "Down", "wait 200", "Down", "wait 200", "Down", "wait 200", "Return",
                    "wait 500", "text Sports", "wait 200", "Return", "wait 800", "tree", "Up", "wait 300", "exit");

                Assert.True(ended);
                int renamed = Array.FindIndex(lines, l => l.EndsWith("> message=Sports"));
                Assert.True(renamed >= 0);
                // In the tree taken after the rename the rename button has the focus.
                Assert.Contains(tree, l => l.Trim() == "ButtonBasicText _componentC_ButtonBasicText_01_77D40B75 \"Com tv rename favorites\" *");
                Assert.Contains(lines.Skip(renamed), l => l.EndsWith("> Focused: 2"));

                // Started again, the list has its new name.
                (ended, lines) = RunWith(channels, "wait 1500", "tree", "exit");
                Assert.True(ended);
                Assert.Contains(lines, l => l.Trim() == "TextBox MainText \"Sports\"");
            }
            finally
            {
                File.Delete(channels);
            }
        }

        [Fact]
        public void SearchFromTheKeysShowsTheChannelsFound()
        {
            string channels = Path.Combine(Path.GetTempPath(), "channel-manager-" + Guid.NewGuid().ToString("N") + ".txt");
            File.WriteAllText(channels, "source 1\ncurrent 1002\nchannel 1001 5 1 2 - 0 1 Alpha One\n"
                + "channel 1002 7 1 2 - 0 1 Bravo Seven\nchannel 1003 9 1 2 - 0 1 Charlie Nine\n");
            try
            {
                // Right goes to the buttons, Down four times to Search, OK opens its popup on the channel type; OK
                // opens its options, Down twice and OK choose Radio; Down past the five criteria reaches the popup's
                // buttons (Cancel), Left its Search button, OK searches.
                var (ended, lines) = RunWith(channels, "wait 1500", "tree", "Right", "wait 100", "Down", "wait 100", "Down", "wait 100",
                    "Down", "wait 100", "Down", "wait 200", "Return", "wait 800", "Return", "wait 300", "Down", "wait 100", "Down",
                    "wait 100", "Return", "wait 300", "Down", "wait 100", "Down", "wait 100", "Down", "wait 100", "Down", "wait 100",
                    "Down", "wait 100", "Left", "wait 100", "Return", "wait 500", "tree", "exit");

                Assert.True(ended);
                Assert.Contains(lines, l => l.EndsWith("SetSelectedOptionByIndex(0,2) name: Radio"));
                Assert.Contains(lines, l => l.EndsWith("> event=ChannelManagerOnSearch"));
                // The stand-in's channels are all TV services: the list of three is filtered to none.
                string count = "TextBox _componentC_TextBoxSingleLine_01_783B55DF \"Com selected colon ";
                int before = Array.FindIndex(lines, l => l.Trim() == count + "0/3\"");
                Assert.True(before >= 0);
                Assert.Contains(lines, l => l.Contains("> TTSLogic.FilteredChannelCount=0 "));
                Assert.Contains(lines.Skip(before + 1), l => l.Trim() == count + "0/0\"");
            }
            finally
            {
                File.Delete(channels);
            }
        }

        [Fact]
        public void BackPausesTheManagerWhichEndsByItself()
        {
            var (ended, lines) = Run("wait 1500", "XF86Back", "wait 10000", "exit");

            Assert.True(ended);
            int pause = Array.FindIndex(lines, l => l.Contains("OnPause"));
            int exit = Array.FindIndex(lines, l => l.Contains("Application.cs: Exit"));
            Assert.True(pause >= 0 && exit > pause);
            // Leaving gives the settings app its menu items back.
            Assert.Contains(lines, l => l.Contains("RemoveDisabledItemsByAppname"));
        }
    }
}
