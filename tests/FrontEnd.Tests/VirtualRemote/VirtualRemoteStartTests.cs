/*
 * Starts the virtual remote as its own dotnet process for each test and hands it the launch
 * request as type= and cmd= arguments. The remote gets a script of lines on standard input: key
 * names, "wait" with milliseconds, "tree", "appcontrol" requests and "exit". RunWith merges the
 * program's output and error lines into a single log, which each test then searches for the texts
 * it expects. DvbSystemInfo supplies a system information file that turns DVB on, for the European
 * layouts. The last two tests load the same assembly in-process and call its types by reflection
 * instead.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace FrontEnd.Tests.VirtualRemote
{
    /// <summary>The virtual remote started as a program (its Main) with its launch request's `type` and `cmd` as
    /// arguments, keys and `tree` on its standard input, its log and tree read back. Its package (the colour chip
    /// table and images in res/) is the one the build makes in out/packages.</summary>
    public class VirtualRemoteStartTests
    {
        /// <summary>
        /// Used both as the built assembly's file name and in the log line that marks the program's
        /// end.
        /// </summary>
        private const string AppId = "VirtualRemoteControl.TizenTV";

        /// <summary>
        /// Takes the configuration and framework from the last two parts of the tests' output
        /// folder, for example Debug and net8.0 from …/bin/Debug/net8.0. It climbs to the folder
        /// holding FrontEnd.sln and builds the remote's output path with the same two parts. If no
        /// parent has the solution file, the path reaches null and Path.Combine throws.
        /// </summary>
        private static string ProgramPath()
        {
            // The base directory ends in a separator; without trimming it, GetFileName would
            // return an empty name.
            string output = AppContext.BaseDirectory.TrimEnd('/');
            string framework = Path.GetFileName(output);
            string configuration = Path.GetFileName(Path.GetDirectoryName(output));
            string root = output;
            while (!File.Exists(Path.Combine(root, "FrontEnd.sln")))
            {
                root = Path.GetDirectoryName(root);
            }
            return Path.Combine(root, "078_VirtualRemoteControlTizenTV", "bin", configuration, framework, AppId + ".dll");
        }

        private static string[] Run(string[] input, params string[] args) => RunWith(null, input, args);

        /// <summary>Runs it with the system information file given (null: the default one beside the program).</summary>
        private static string[] RunWith(string systemInfoIni, string[] input, params string[] args)
        {
            var start = new ProcessStartInfo("dotnet")
            {
                RedirectStandardInput = true,
                RedirectStandardError = true,
                RedirectStandardOutput = true,
                UseShellExecute = false,
            };
            if (systemInfoIni != null)
            {
                start.Environment["SYSTEM_INFO_INI"] = systemInfoIni;
            }
            // Each run gets its own run folder from RunFolder.Fresh, set through TV_RUN_DIR.
            start.Environment["TV_RUN_DIR"] = RunFolder.Fresh();
            // The command is "dotnet exec <dll>" followed by the launch-request arguments, so they
            // reach the program's Main.
            start.ArgumentList.Add("exec");
            start.ArgumentList.Add(ProgramPath());
            foreach (string arg in args)
            {
                start.ArgumentList.Add(arg);
            }
            // Output and error events arrive on separate threads and feed this one queue, so lines
            // from the two streams may interleave in any order.
            var log = new ConcurrentQueue<string>();
            var terminated = new ManualResetEventSlim();
            using (Process program = Process.Start(start))
            {
                // A null Data marks the end of a stream and is not logged.
                DataReceivedEventHandler read = (s, e) =>
                {
                    if (e.Data == null)
                    {
                        return;
                    }
                    log.Enqueue(e.Data);
                    if (e.Data.Contains("> Terminated " + AppId))
                    {
                        terminated.Set();
                    }
                };
                program.OutputDataReceived += read;
                program.ErrorDataReceived += read;
                // Both reads start before any input is written, so the child's pipes are drained
                // while it runs.
                program.BeginOutputReadLine();
                program.BeginErrorReadLine();
                foreach (string line in input)
                {
                    program.StandardInput.WriteLine(line);
                }
                // Closing standard input ends the script; the "exit" line is what stops the
                // program.
                program.StandardInput.Close();
                // The test fails if the termination line has not appeared within 60 seconds.
                Assert.True(terminated.Wait(60000));
                // The program gets 3 seconds to exit on its own before it is killed. The
                // parameterless WaitForExit then also waits for the asynchronous output handlers,
                // so the log is complete when it is copied.
                if (!program.WaitForExit(3000))
                {
                    program.Kill();
                }
                program.WaitForExit();
            }
            return log.ToArray();
        }

        [Fact]
        public void TheDefaultNumberTypeShowsTheNumberPadInTheMainPads()
        {
            // "wait 500" gives the pad time to show before "tree" dumps the view tree into the
            // log.
            string[] lines = Run(new[] { "wait 500", "tree", "exit" }, "type=NUM_DEFAULT", "cmd=show");

            Assert.Contains(lines, l => l.Contains("kind=Show") && l.Contains("category=NumericPad, layout=NumPad_Default"));
            Assert.Contains(lines, l => l.Contains("NumericModelFactory.cs") && l.EndsWith("layout=NumPad_Default"));
            Assert.Contains(lines, l => l.Trim().StartsWith("MainPadsContentPageView"));
            Assert.Contains(lines, l => l.Trim().StartsWith("NumericView"));
            Assert.Contains(lines, l => l.EndsWith("memory/function-osd/virtual_remote_show=1"));
        }

        [Fact]
        public void APinFieldGetsTheNumberPadOnItsOwnAndRightFocusesTheNextNumber()
        {
            string[] lines = Run(new[] { "wait 500", "tree", "Right", "wait 300", "exit" }, "type=NumPad_PIN", "cmd=show");

            Assert.Contains(lines, l => l.Contains("category=NumericPadSolo, layout=NumPadSolo_PIN"));
            Assert.Contains(lines, l => l.Trim().StartsWith("NumericPadSoloView"));
            Assert.DoesNotContain(lines, l => l.Trim().StartsWith("MainPadsContentPageView"));
            Assert.Contains(lines, l => l.EndsWith("memory/function-osd/number_pad_show=1"));
            Assert.Contains(lines, l => l.Trim().StartsWith("NumericItemIconView"));
            // Index of the line where Right moved focus from item [0,5] to [0,6]; -1 if it never
            // happened.
            int moved = Array.FindIndex(lines, l => l.EndsWith("FocusChange from [0,5] to [0,6]"));
            // The last SetFocus call must come after that move, so the focus really lands on the
            // next number.
            Assert.True(moved >= 0 && Array.FindLastIndex(lines, l => l.Contains("[SETFOCUS] SetFocus is called")) > moved);
        }

        [Fact]
        public void TheColorKeyShowsTheColorPadOutsideEuropeAndBackHidesIt()
        {
            // XF86Back is the remote's Back key; the asserts below expect a hide request and the
            // show flag set back to 0.
            string[] lines = Run(new[] { "wait 500", "tree", "XF86Back", "wait 300", "exit" }, "type=color", "cmd=show");

            Assert.Contains(lines, l => l.Contains("category=ColorPadSolo, layout=ColorPad_NotEU_Solo"));
            Assert.Contains(lines, l => l.Trim().StartsWith("ColorPadSoloView"));
            Assert.Contains(lines, l => l.Contains("22_virtual_remote SHOW EV001 {category=Color Pad;source_type=ETC;layout_type=ColorPad_NotEU_Solo;show_type=Call by App}"));
            Assert.Contains(lines, l => l.EndsWith("app request hide"));
            Assert.Contains(lines, l => l.Contains("22_virtual_remote HIDE EV002 {category=Color Pad;source_type=ETC;layout_type=ColorPad_NotEU_Solo;hide_type=ETC"));
            Assert.Contains(lines, l => l.EndsWith("memory/function-osd/virtual_remote_show=0"));
        }

        [Fact]
        public void TheColorKeyOnADvbSetGetsTheEuropeanColorPad()
        {
            string[] lines = RunWith(DvbSystemInfo(), new[] { "wait 500", "exit" }, "type=color", "cmd=show");

            Assert.Contains(lines, l => l.Contains("category=ColorPadSolo, layout=ColorPad_EU_Solo"));
            Assert.Contains(lines, l => l.Contains("SHOW EV001 {category=Color Pad;source_type=ETC;layout_type=ColorPad_EU_Solo;"));
        }

        /// <summary>
        /// Copies the default system-info.ini from beside the program into a new temporary folder
        /// and appends a system_info.&lt;key&gt;=1 line for DVB support. The key is the enum
        /// member's integer value, which is why it is cast below.
        /// </summary>
        private static string DvbSystemInfo()
        {
            string dir = Directory.CreateTempSubdirectory("vrc-").FullName;
            string ini = Path.Combine(dir, "system-info.ini");
            string defaults = File.ReadAllText(Path.Combine(Path.GetDirectoryName(ProgramPath()), "system-info.ini"));
            int dvb = (int)Tizen.TV.System.Config.SystemInfoKeye.BROADCAST_FEATURE_DVB_SUPPORT;
            File.WriteAllText(ini, defaults + "\nsystem_info." + dvb + "=1\n");
            return ini;
        }

        [Fact]
        public void TheMainPadsTakeTheFocusFromThePackageAndANumberIsSentAfterTheTuneTime()
        {
            // Right, then Return on the newly focused number; the 3500 ms wait leaves time for the
            // number to be sent after the tune time.
            string[] lines = Run(new[] { "wait 500", "tree", "Right", "wait 300", "Return", "wait 3500", "exit" }, "type=NUM_DEFAULT", "cmd=show");

            Assert.DoesNotContain(lines, l => l.EndsWith(" does not exist"));
            Assert.Contains(lines, l => l.Contains("OnBlurviewShowHandler ActiveBlurView"));
            Assert.Contains(lines, l => l.Trim() == "NumericNListView (DBG 0) *");
            Assert.Contains(lines, l => l.EndsWith("FocusChange from [0,5] to [0,6]"));
            Assert.Contains(lines, l => l.EndsWith("sent keycode=17 for menuItem=Numeric_7"));
        }

        [Fact]
        public void DownSwitchesToTheOptionPadWhoseInfoItemSendsItsKey()
        {
            // Down switches to the option pad; Left, then Return, triggers its Info item.
            string[] lines = Run(new[] { "wait 500", "Down", "wait 300", "tree", "Left", "wait 300", "Return", "wait 300", "exit" }, "type=NUM_DEFAULT", "cmd=show");

            Assert.Contains(lines, l => l.Contains("SwitchingPadByUpDownButton,CTX_FULL,OptionPadWithoutColor,OPT_DEFAULT"));
            Assert.Contains(lines, l => l.Trim() == "OptionNListView (DBG 1) *");
            Assert.Contains(lines, l => l.Contains("sent keycode=") && l.EndsWith("for menuItem=Option_Info"));
            Assert.DoesNotContain(lines, l => l.Contains("Exception"));
        }

        [Fact]
        public void TheOptionPadsColorItemsSendTheirColorsKeys()
        {
            // Each Return hides the pad; the next request shows it again, the focus on its default (Info, left of the colours).
            var input = new System.Collections.Generic.List<string> { "wait 500" };
            // On pass n, n presses of Right go from the default Info item to the nth colour, so
            // pass 1 sends RedA and pass 4 sends BlueD.
            for (int right = 1; right <= 4; right++)
            {
                // Re-requests the pad in the running program, as a second launch request would.
                input.Add("appcontrol type=TV_PVR_Recording cmd=show");
                input.Add("wait 400");
                for (int i = 0; i < right; i++) input.Add("Right");
                input.AddRange(new[] { "wait 300", "Return", "wait 300" });
            }
            input.Add("exit");
            string[] lines = Run(input.ToArray(), "type=TV_PVR_Recording", "cmd=show");

            // Expected key codes come from the KeyCode constants, so the asserts follow those
            // values.
            Assert.Contains(lines, l => l.EndsWith("sent keycode=" + Tizen.TV.Application.Window.KeyCode.KeyRed + " for menuItem=RedA"));
            Assert.Contains(lines, l => l.EndsWith("sent keycode=" + Tizen.TV.Application.Window.KeyCode.KeyGreen + " for menuItem=GreenB"));
            Assert.Contains(lines, l => l.EndsWith("sent keycode=" + Tizen.TV.Application.Window.KeyCode.KeyYellow + " for menuItem=YellowC"));
            Assert.Contains(lines, l => l.EndsWith("sent keycode=" + Tizen.TV.Application.Window.KeyCode.KeyBlue + " for menuItem=BlueD"));
        }

        [Fact]
        public void TheOptionPadsRecordingsRedAAndYellowCTilesGetTheirIconsAndTooltip()
        {
            // Three Rights move along the recording pad before the tree is dumped, so the focused
            // tiles' icons show in it.
            string[] lines = Run(new[] { "wait 500", "Right", "Right", "Right", "wait 300", "tree", "exit" }, "type=TV_PVR_Recording", "cmd=show");

            Assert.Contains(lines, l => l.Trim() == "ImageBox [control_icon_livetv_recordings.svg]");
            Assert.Contains(lines, l => l.Trim() == "ImageBox [control_icon_red_a.svg]");
            Assert.Contains(lines, l => l.Trim() == "ImageBox [control_icon_yellow_c.svg]");
            // A tile whose text is a single space would mean its label was left blank.
            Assert.DoesNotContain(lines, l => l.Trim() == "TextBox \" \"");
        }

        [Fact]
        public void BackExitAndHomeHideTheMainPadsAtOnce()
        {
            string show = "appcontrol type=NUM_DEFAULT cmd=show";
            // Each of Back, Exit and Home follows a fresh show request, and a tree dump follows
            // each key.
            string[] lines = Run(new[] { "wait 500", "XF86Back", "tree", show, "wait 500", "XF86Exit", "tree", show, "wait 500", "XF86Home", "tree", "exit" },
                "type=NUM_DEFAULT", "cmd=show");

            // Exactly three hides, one for each of the three keys.
            Assert.Equal(3, lines.Count(l => l.EndsWith("app request hide")));
            Assert.DoesNotContain(lines, l => l.Trim().StartsWith("MainPadsContentPageView"));
        }

        [Fact]
        public void TheColorPadSendsTheColorKeyOfTheArrow()
        {
            string[] lines = Run(new[] { "wait 500", "Right", "wait 300", "exit" }, "type=color", "cmd=show");

            Assert.Contains(lines, l => l.Contains("sent keycode=") && l.EndsWith("for menuItem=Color_Yellow"));
        }

        [Fact]
        public void ThePlaybackPadSendsFastForwardAndSkip()
        {
            // On the playback pad, Right sends fast forward and Up sends skip forward.
            string[] lines = Run(new[] { "wait 500", "Right", "wait 300", "Up", "wait 300", "exit" }, "type=playback_data_service", "cmd=show");

            Assert.Contains(lines, l => l.Contains("sent keycode=") && l.EndsWith("for keyId=KeyFastForward"));
            Assert.Contains(lines, l => l.Contains("sent keycode=") && l.EndsWith("for keyId=KeySkipForward"));
        }

        [Fact]
        public void TheMbrPadOpensWithNoActiveDevice()
        {
            string[] lines = Run(new[] { "wait 500", "tree", "exit" }, "type=MBR_OPT_DEFAULT", "cmd=show");

            Assert.Contains(lines, l => l.EndsWith("Mbr.GetActivityIndex()==InvalidActivityIndex"));
            Assert.Contains(lines, l => l.Trim() == "OptionNListView (DBG 1) *");
            Assert.DoesNotContain(lines, l => l.Contains("Exception"));
        }

        [Fact]
        public void TheTeletextKeyOfTheNumberPadGetsItsTooltip()
        {
            // The number list binds its items (and their tooltips) on the frames after it shows.
            string[] lines = RunWith(DvbSystemInfo(), new[] { "wait 5000", "tree", "exit" }, "type=NUM_DEFAULT", "cmd=show");

            Assert.Contains(lines, l => l.EndsWith("layout=NumPad_Default_EU"));
            Assert.Contains(lines, l => l.Trim() == "Tooltip");
        }

        [Fact]
        public void TheMultiviewNumberLayoutWithNoFocusedAppIsTheNumberLayout()
        {
            // Loads the remote's assembly into this process and builds its logger and layout
            // manager by reflection; the manager's other three constructor arguments are null.
            var assembly = System.Reflection.Assembly.LoadFrom(ProgramPath());
            object logger = Activator.CreateInstance(assembly.GetType("VirtualRemoteControl.TizenTV.Infrastructures.TizenTVLogger"), "TEST");
            object manager = Activator.CreateInstance(assembly.GetType("VirtualRemoteControl.TizenTV.Infrastructures.TizenTVLaunchRequestLayoutManager"), logger, null, null, null);

            // Passes null as the focused app.
            object layout = manager.GetType().GetMethod("GetMultiViewNumberLayout").Invoke(manager, new object[] { null });

            Assert.Equal("CTX_FULL_NUM", layout);
        }

        [Fact]
        public void AStoredCallerNameNoLongerDefinedIsNotLoaded()
        {
            var assembly = System.Reflection.Assembly.LoadFrom(ProgramPath());
            object logger = Activator.CreateInstance(assembly.GetType("VirtualRemoteControl.TizenTV.Infrastructures.TizenTVLogger"), "TEST");
            object storage = Activator.CreateInstance(assembly.GetType("VirtualRemoteControl.TizenTV.Commons.Infrastructures.TizenTVUserPreferStorage"), logger);
            // Stores a caller name that the caller enum does not define; the load below must then
            // report failure instead of mapping it.
            Tizen.Applications.Preference.Set("prefer_key_caller", "RenamedCaller");

            // The method is given None for the caller, category, layout and menu item; only its
            // boolean result is checked.
            object loaded = storage.GetType().GetMethod("TryLoadCallerCategoryLayoutMenuItem").Invoke(storage, new object[] {
                VirtualRemoteControl.Core.Shared.CallerKind.None, VirtualRemoteControl.Core.Shared.CategoryKind.None,
                VirtualRemoteControl.Core.Shared.LayoutKind.None, VirtualRemoteControl.Core.Shared.MenuItemId.None });

            Assert.False((bool)loaded);
        }
    }
}
