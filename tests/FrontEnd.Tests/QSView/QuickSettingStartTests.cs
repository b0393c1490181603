using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace FrontEnd.Tests.QSView
{
    /// <summary>The quick settings started as a program (029's Main: CoBA.Initialize, CoBA.Start), its presentation
    /// QSView.dll (042) loaded by BPIFactory from the packages folder the build fills (TV_PACKAGES_DIR of the test run),
    /// with 006's setting tiles from their package there. Its first screen is read with the loop's <c>tree</c> command.</summary>
    public class QuickSettingStartTests
    {
        private static (string tree, string log) Run(params string[] commands) => RunOn(null, commands);

        /// <summary>A set under the EU energy rule: picture and sound modes it regulates are offered in a message box.</summary>
        private const string EnergyRegulatedSet =
            "com.quavilor/featureconf/product.smart_monitor_feature_support=true\n" +
            "com.quavilor/featureconf/internal_speaker_supported=true\n" +
            "com.quavilor/featureconf/setting.eu_energy_regulation=true\n";

        /// <summary>Runs the program on a set whose feature flags are <paramref name="systemInfo"/> (SYSTEM_INFO_INI), or
        /// the build's system-info.ini when null.</summary>
        private static (string tree, string log) RunOn(string systemInfo, params string[] commands) => RunIn(RunFolder.Fresh(), systemInfo, commands);

        /// <summary>Runs the program with the run folder <paramref name="runDir"/> (its vconf kept across runs).</summary>
        private static (string tree, string log) RunIn(string runDir, string systemInfo, params string[] commands)
        {
            string data = Directory.CreateTempSubdirectory("qsview-").FullName;
            var start = new ProcessStartInfo("dotnet")
            {
                RedirectStandardInput = true,
                RedirectStandardError = true,
                RedirectStandardOutput = true,
                UseShellExecute = false,
            };
            start.Environment["TV_RUN_DIR"] = runDir;
            start.ArgumentList.Add("exec");
            start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Com.Quavilor.TV.QuickSetting.dll"));
            start.Environment["TV_APP_DATA_DIR"] = data;
            if (systemInfo != null)
            {
                File.WriteAllText(Path.Combine(data, "system-info.ini"), systemInfo);
                start.Environment["SYSTEM_INFO_INI"] = Path.Combine(data, "system-info.ini");
            }
            var log = new ConcurrentQueue<string>();
            var tree = new ConcurrentQueue<string>();
            var terminated = new ManualResetEventSlim();
            using (Process program = Process.Start(start))
            {
                program.OutputDataReceived += (s, e) => { if (e.Data != null) tree.Enqueue(e.Data); };
                program.ErrorDataReceived += (s, e) =>
                {
                    if (e.Data == null)
                    {
                        return;
                    }
                    log.Enqueue(e.Data);
                    if (e.Data.Contains("> Terminated Com.Quavilor.TV.QuickSetting"))
                    {
                        terminated.Set();
                    }
                };
                program.BeginOutputReadLine();
                program.BeginErrorReadLine();
                foreach (string command in commands)
                {
                    program.StandardInput.WriteLine(command);
                }
                program.StandardInput.WriteLine("exit");
                program.StandardInput.Close();
                bool ended = terminated.Wait(90000);
                // Its main loop has ended; the core's worker threads that still wait keep the process: it is ended here.
                if (!program.WaitForExit(3000))
                {
                    program.Kill();
                }
                program.WaitForExit();
                Assert.True(ended, string.Join("\n", log.Where(l => l.StartsWith("E/") || l.Contains("Exception")).Take(40)));
            }
            return (string.Join("\n", tree), string.Join("\n", log));
        }

        [Fact]
        public void FirstScreenShowsTheSettingsListOfTheSettingTilesWithTheFocusOnItsFirstTileAndOkSelectsATile()
        {
            (string tree, string log) = Run("wait 2000", "tree", "Right", "Return", "wait 300");

            // The core gave the presentation the setting layer's tiles (006), and the presentation told it the UI is shown.
            Assert.Contains("Add Item: s/setting.layer.", log);
            Assert.Contains("InvokeBPIEvent START GuiShowFinished", log);
            // On the resume the presentation started the core's widget loader, which looks for the widget packages.
            Assert.Contains("Loading Widgets [END]", log);
            // The pad at the bottom holds the settings list, its tiles those that have an element to show; the first has the focus.
            Assert.Contains("ListH ListH[SingleGroup]", tree);
            string[] tiles = tree.Split('\n').Where(l => l.Trim().StartsWith("TileButton")).ToArray();
            Assert.True(tiles.Length >= 2, tree);
            // Beside the two fixed tiles (More, Edit), the setting tiles that made their elements on the show; the edit
            // layer, a separator, is no tile.
            Assert.True(tiles.Length > 2, tree);
            Assert.DoesNotContain("Bind : 0:0:s/setting.layer.editlayer", log);
            Assert.EndsWith("*", tiles[0].Trim());
            // OK on the focused tile selects its entity (the core's OnSelected of that setting tile).
            Assert.Contains("OnSelected ID:s/setting.layer.", log);
            Assert.DoesNotContain("Unhandled exception", log);
        }

        [Fact]
        public void OkOnTheEditTileLeavesTheTilesBeforeItSelectableByOk()
        {
            // More and the ten setting tiles, then the Edit tile in its group of its own: OK on it opens the edit page of
            // the settings app; then Left to Support and OK.
            (string _, string log) = Run(new[] { "wait 2000" }.Concat(Enumerable.Repeat("Right", 11))
                .Concat(new[] { "Return", "wait 500", "Left", "Return", "wait 500" }).ToArray());

            Assert.Contains("OnSelected ID:s/setting.layer.edit", log);
            // The list was not left in its edit mode: OK selects Support.
            Assert.Contains("OnSelected ID:s/setting.layer.support", log);
        }

        [Fact]
        public void FocusingTheSleepTimerTileAndSelectingItWritesTheNextTimeAndShowsIt()
        {
            // The tiles in the region's order: More, sound output, picture setup, picture mode, sound mode, sleep timer.
            (string _, string log) = Run("wait 2000", "Left", "Right", "Right", "Right", "Right", "Right", "Return", "wait 300");

            Assert.DoesNotContain("Unhandled exception", log);
            Assert.DoesNotContain("Itemdata is null", log);
            Assert.Contains("OnFocused:s/setting.layer.sleeptimer", log);
            string selected = log.Substring(log.IndexOf("OnSelected ID:s/setting.layer.sleeptimer", StringComparison.Ordinal));
            // The next sleep time went to the settings store, and the tile shows it.
            Assert.Contains("GetConfigInt key: memory/menu/system/time/sleeptimer/savetime / value: 30", selected);
            Assert.Contains("UpdateTileBottom : s/setting.layer.sleeptimer:Sleep timer:30 min", selected);
        }

        [Fact]
        public void SoundOutputTileOnAProjectorWithTheFirstEngineShowsItsFocusedIcon()
        {
            (string _, string log) = RunOn(
                "com.quavilor/featureconf/product.smart_monitor_feature_support=true\n" +
                "com.quavilor/featureconf/internal_speaker_supported=true\n" +
                "com.quavilor/featureconf/projector_feature_support=true\n" +
                "com.quavilor/featureconf/projector.engine_type=1\n",
                "wait 2000");

            Assert.Contains("/i_icon_device_m_premiere5\"", log);
        }

        [Fact]
        public void OnAPlainTvTheListLoadsWithinTheFirstWait()
        {
            // No smart-monitor nor Freestyle flag: the list loads after the pad, its tiles on timers set during the wait.
            (string tree, string log) = RunOn("com.quavilor/featureconf/internal_speaker_supported=true\n", "wait 2000", "tree", "Right", "Return", "wait 300");

            Assert.True(tree.Split('\n').Count(l => l.Trim().StartsWith("TileButton")) > 2, tree);
            Assert.Contains("OnSelected ID:s/setting.layer.soundoutput", log);
        }

        [Fact]
        public void CaptionTileKeepsItsChoiceInVconfAcrossARestart()
        {
            string runDir = RunFolder.Fresh();
            string[] toCaption = { "wait 2000", "Right", "Right", "Right", "Right", "Right", "Right", "Return", "wait 300" };

            (string _, string first) = RunIn(runDir, null, toCaption);
            (string tree, string second) = RunIn(runDir, null, toCaption.Take(1).Append("tree").Concat(toCaption.Skip(1)).ToArray());

            Assert.Contains("SetConfigInt key: db/menu/caption/caption / value: 1", first);
            string[] lines = tree.Split('\n');
            int caption = Array.FindIndex(lines, l => l.Contains("\"Caption\""));
            Assert.Contains("\"On\"", lines[caption + 2]);
            Assert.Contains("SetConfigInt key: db/menu/caption/caption / value: 0", second);
        }

        [Fact]
        public void PictureModeAndSoundOutputChosenInOneStartAreShownInTheNext()
        {
            string runDir = RunFolder.Fresh();
            // A TV with its speaker and the audio out: sound output moves from the TV speaker to the audio out.
            string set = "com.quavilor/featureconf/internal_speaker_supported=true\ncom.quavilor/featureconf/spdif_support=true\n";

            RunIn(runDir, set, "wait 2000", "Right", "Return", "wait 500", "Right", "Right", "Return", "wait 500");
            (string tree, string _) = RunIn(runDir, set, "wait 2000", "tree");

            // The picture library and the sound manager kept the modes set (in the run folder) for the next start.
            string[] lines = tree.Split('\n');
            Assert.Contains("\"ENERGY SAVING\"", lines[Array.FindIndex(lines, l => l.Contains("\"Picture Mode\"")) + 2]);
            Assert.Contains("\"Audio out\"", lines[Array.FindIndex(lines, l => l.Contains("\"Sound output\"")) + 2]);
        }

        [Fact]
        public void HoldingOkOnATileAfterHiddenTilesMovesItToThePlaceChosenAndTheOrderIsKept()
        {
            string runDir = RunFolder.Fresh();

            (string shown, string moved) = RunIn(runDir, null, "wait 2000", "Right", "Right", "Right", "Right", "Right", "Right", "Right", "Right", "hold Return 1500", "Left", "Left", "Left", "Return", "wait 300", "tree");
            (string tree, string _) = RunIn(runDir, null, "wait 2000", "tree");

            // The held OK started the move of the ninth tile (energy saving solution), three places left dropped it sixth;
            // the layer was told the places among all its children, and the core named a hidden tile as its new previous.
            Assert.Contains("[MOVEITEM] Start Move", moved);
            Assert.Contains("MoveComponent from:13, to:9, id:s/setting.layer.energysavingsolution", moved);
            Assert.Contains("prev s/setting.layer.multiview", moved);
            // It shows sixth at once, and after the restart too: the order came from db/quicksetting/list.
            foreach (string t in new[] { shown, tree })
            {
                string[] titles = t.Split('\n').Where(l => l.Trim().StartsWith("TextBox \"")).ToArray();
                Assert.Contains("\"Energy Saving Solution\"", titles[5]);
            }
        }

        [Fact]
        public void DuringAMoveRightCarriesTheHeldTileUpToTheLastMovableOneAndReturnDropsItThere()
        {
            string runDir = RunFolder.Fresh();

            // More, the first tile, held and carried right ten places to Support's, the last movable one, then once more.
            (string moving, string moved) = RunIn(runDir, null, new[] { "wait 2000", "hold Return 1500" }
                .Concat(Enumerable.Repeat("Right", 11)).Concat(new[] { "tree", "Return", "wait 300" }).ToArray());
            (string tree, string _) = RunIn(runDir, null, "wait 2000", "tree");

            // The tree shows it carried last before the drop, and after the restart (the order kept); the focus stayed on
            // it (not the Edit tile, whose OK opens the settings app).
            foreach (string t in new[] { moving, tree })
            {
                Assert.Contains("\"More\"", t.Split('\n').Last(l => l.Trim().StartsWith("TextBox \"")));
            }
            Assert.DoesNotContain("OnFocused:s/setting.layer.edit", moved);
            Assert.DoesNotContain("quick-settings-edit", moved);
        }

        [Fact]
        public void ForceExitLaunchWhileTheQuickSettingsShowHidesThemAndALaunchWithoutItShowsThemAgain()
        {
            (string trees, string log) = Run("wait 2000", "Right", "appcontrol force_exit=true", "wait 500", "tree",
                "appcontrol tts=off", "wait 2000", "tree");

            // The forced exit hid the window (no tree) and paused the app as its own hide; the next launch shows the pad.
            string[] shown = ("\n" + trees).Split("\nRootLayout").Skip(1).ToArray();
            Assert.Single(shown);
            Assert.Contains("TileButton", shown[0]);
            Assert.Contains("force exit, hide other app function-osd!", log);
            Assert.Contains("OnPause: True", log);
        }

        [Fact]
        public void OkOnTheEnergyRegulationMessageBoxKeepsThePictureModeItOffersAndClosesIt()
        {
            // Picture mode, selected twice on a set under the EU energy rule: Eco, then the box offering Movie, OK focused.
            (string tree, string log) = RunOn(EnergyRegulatedSet,
                "wait 2000", "Right", "Right", "Right", "Return", "wait 500", "Return", "wait 1000", "Return", "wait 1000", "tree");

            // OK's press chose Movie and closed the box; its release answers no more (not Cancel's handler).
            Assert.Contains("Focus index PRIMARY_BUTTON", log);
            Assert.DoesNotContain("QS_MESSAGE_BOX", tree);
            string[] lines = tree.Split('\n');
            Assert.Contains("\"MOVIE\"", lines[Array.FindIndex(lines, l => l.Contains("\"Picture Mode\"")) + 2]);
        }

        [Fact]
        public void AfterOkOnTheEnergyRegulationMessageBoxReturnAndRightActOnTheTilesAgain()
        {
            // OK on the box offering Movie, then Return: the next mode (Cal night) is offered in a new box, whose OK sets
            // it; then Right moves on from Picture Mode.
            (string _, string log) = RunOn(EnergyRegulatedSet,
                "wait 2000", "Right", "Right", "Right", "Return", "wait 500", "Return", "wait 1000", "Return", "wait 1000",
                "Return", "wait 1000", "Return", "wait 1000", "Right", "wait 500");

            // The hidden OK button kept no key: Cal night was set only once its own box had shown.
            string[] lines = log.Split('\n');
            int set = Array.FindIndex(lines, l => l.Contains("Set currentIndex: 5, pictureMode: CalNight"));
            Assert.True(set > 0);
            Assert.Equal(2, lines.Take(set).Count(l => l.Contains("[PERFORMANCE_TEST] ShowMessageBox")));
            Assert.Contains(lines.Skip(set), l => l.Contains("OnFocused:s/setting.layer.soundmode"));
        }

        [Fact]
        public void AHeldOkOnCancelOfTheMovieBoxLeavesTheNextBoxShown()
        {
            // Cancel on the box offering Movie, by a held OK: the box offering Cal night comes while OK is held; its
            // release answers no box.
            (string tree, string log) = RunOn(EnergyRegulatedSet,
                "wait 2000", "Right", "Right", "Right", "Return", "wait 500", "Return", "wait 1000", "Right",
                "hold Return 1500", "wait 1000", "tree");

            Assert.Contains("Focus index SECONDARY_BUTTON", log);
            Assert.DoesNotContain("[PERFORMANCE_TEST] Key Release", log);
            string[] shown = tree.Split('\n');
            int box = Array.FindIndex(shown, l => l.Contains("QS_MESSAGE_BOX"));
            Assert.True(box > 0, tree);
            Assert.Contains(shown.Skip(box), l => l.Contains("\"Message box contents: Cal night\""));
        }

        [Fact]
        public void BackOnTheSoundModeMessageBoxRunsItsCancelClosesItAndRightActsOnTheTilesAgain()
        {
            // Sound mode selected on a set under the EU energy rule: the box offering Amplify, whose Cancel (Game) offers
            // no next box; Back on it, then Right.
            (string tree, string log) = RunOn(EnergyRegulatedSet,
                "wait 2000", "Right", "Right", "Right", "Right", "Return", "wait 1000", "XF86Back", "wait 1000", "Right",
                "wait 500", "tree");

            string[] lines = log.Split('\n');
            int back = Array.FindIndex(lines, l => l.Contains("[PERFORMANCE_TEST] Key Release"));
            Assert.True(back > 0);
            Assert.Contains(lines.Skip(back), l => l.Contains("OnFocused:s/setting.layer.sleeptimer"));
            Assert.DoesNotContain("QS_MESSAGE_BOX", tree);
            string[] shown = tree.Split('\n');
            Assert.Contains("\"Game\"", shown[Array.FindIndex(shown, l => l.Contains("\"Sound mode\"")) + 2]);
        }

        [Fact]
        public void AHeldBackOnTheSoundModeMessageBoxLeavesItShownAndItsCancelThenSetsGameAndClosesIt()
        {
            (string tree, string log) = RunOn(EnergyRegulatedSet,
                "wait 2000", "Right", "Right", "Right", "Right", "Return", "wait 1000", "hold XF86Back 1500", "wait 1000",
                "tree", "Right", "Return", "wait 1000", "tree");

            string[] trees = ("\n" + tree).Split("\nRootLayout").Skip(1).ToArray();
            Assert.Contains("QS_MESSAGE_BOX", trees[0]);
            Assert.Contains("VButton *", trees[0]);
            Assert.DoesNotContain("[PERFORMANCE_TEST] Key Release", log);
            Assert.DoesNotContain("QS_MESSAGE_BOX", trees[1]);
            string[] shown = trees[1].Split('\n');
            Assert.Contains("\"Game\"", shown[Array.FindIndex(shown, l => l.Contains("\"Sound mode\"")) + 2]);
        }

        [Fact]
        public void HideCommandHidesTheQuickSettingsAndRightMovesTheFocusAndALaunchWithoutCmdShowsThemAgain()
        {
            (string trees, string log) = Run("wait 2000", "Right", "tree", "appcontrol cmd=hide", "wait 200", "tree",
                "appcontrol force_exit=true", "wait 500", "tree", "appcontrol tts=off", "wait 2000", "tree");

            // A hidden window shows no tree: the first is before the hide, the second after the launch without cmd (the
            // launch with force_exit=true showed nothing: it stopped before the pad).
            string[] shown = ("\n" + trees).Split("\nRootLayout").Skip(1).ToArray();
            Assert.Equal(2, shown.Length);
            Assert.Contains("TileButton", shown[1]);
            string tree = shown[0];
            string[] tiles = tree.Split('\n').Where(l => l.Trim().StartsWith("TileButton")).ToArray();
            Assert.True(tiles.Length >= 2, tree);
            // The focus left the first tile (More) for the next in the list (the views stand in the order they came).
            Assert.False(tiles[0].Trim().EndsWith("*"), tree);
            Assert.Single(tiles, t => t.Trim().EndsWith("*"));
            Assert.Contains("OnFocused:s/setting.layer.soundoutput", log);
            // A launch with cmd=hide hides the app itself (the window) and tells the core the UI is gone.
            Assert.Contains("hide self", log);
            Assert.Contains("InvokeBPIEvent START CloseAnimationFinished", log);
            Assert.Contains("force exit, hide other app function-osd!", log);
            Assert.DoesNotContain("Unhandled exception", log);
        }
    }
}
