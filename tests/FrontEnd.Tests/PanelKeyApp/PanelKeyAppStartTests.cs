/*
 * Starts the built panel-key app as its own dotnet process and feeds it a script of lines on
 * standard input. Every line it prints on standard output and standard error is collected, and the
 * tests assert on that text. ProgramPath finds the app's dll from the test's own build folder.
 * RunWith sets environment variables that point the app at data files, runs the script and waits
 * for the "> Terminated " line before returning the log. Some tests also write those data files
 * with DataFile and Source, and each test picks its own launch cmd.
 */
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
        /// <summary>
        /// Maps the test's output folder onto the app project. For an output folder ending
        /// bin/Release/X, framework is X and configuration is Release, and the result is
        /// &lt;root&gt;/041_PanelKeyApp/bin/Release/X/PanelKeyApp.TizenTV.dll.
        /// </summary>
        private static string ProgramPath()
        {
            // BaseDirectory ends with a separator; trimming it makes GetFileName return the last
            // folder name instead of nothing.
            string output = AppContext.BaseDirectory.TrimEnd('/');
            string framework = Path.GetFileName(output);
            string configuration = Path.GetFileName(Path.GetDirectoryName(output));
            string root = output;
            // Climbs one folder at a time, so FrontEnd.sln must sit in some ancestor of the test
            // output folder.
            while (!File.Exists(Path.Combine(root, "FrontEnd.sln")))
            {
                root = Path.GetDirectoryName(root);
            }
            return Path.Combine(root, "041_PanelKeyApp", "bin", configuration, framework, "PanelKeyApp.TizenTV.dll");
        }

        private static string[] Run(string[] input, params string[] args) => RunWith(null, input, args);

        /// <summary>Runs it with these environment variables (the stand-ins' data files) set.</summary>
        private static string[] RunWith(System.Collections.Generic.Dictionary<string, string> environment, string[] input, params string[] args)
        {
            // "dotnet exec" runs the dll directly. All three streams are redirected so the script
            // can be written and the log read, which needs UseShellExecute off.
            var start = new ProcessStartInfo("dotnet")
            {
                RedirectStandardInput = true,
                RedirectStandardError = true,
                RedirectStandardOutput = true,
                UseShellExecute = false,
            };
            // A null dictionary counts as empty, so Run sets only TV_RUN_DIR.
            foreach (var variable in environment ?? new System.Collections.Generic.Dictionary<string, string>())
            {
                start.Environment[variable.Key] = variable.Value;
            }
            // This is set after the caller's variables, so it replaces any TV_RUN_DIR the
            // dictionary held.
            start.Environment["TV_RUN_DIR"] = RunFolder.Fresh();
            start.ArgumentList.Add("exec");
            start.ArgumentList.Add(ProgramPath());
            foreach (string arg in args)
            {
                start.ArgumentList.Add(arg);
            }
            // The output and error handlers can run at the same time on different threads, so the
            // log needs a thread-safe queue.
            var log = new ConcurrentQueue<string>();
            var terminated = new ManualResetEventSlim();
            using (Process program = Process.Start(start))
            {
                DataReceivedEventHandler read = (s, e) =>
                {
                    // A null line marks the end of that stream and is not logged.
                    if (e.Data == null)
                    {
                        return;
                    }
                    log.Enqueue(e.Data);
                    // This marker is how the test learns the app has finished; it releases the
                    // wait after the script is sent.
                    if (e.Data.Contains("> Terminated "))
                    {
                        terminated.Set();
                    }
                };
                program.OutputDataReceived += read;
                program.ErrorDataReceived += read;
                program.BeginOutputReadLine();
                program.BeginErrorReadLine();
                // The whole script is written up front; closing standard input afterwards tells
                // the app there is no more input.
                foreach (string line in input)
                {
                    program.StandardInput.WriteLine(line);
                }
                program.StandardInput.Close();
                // The test fails if no Terminated line arrives within 60 s. The app then gets 3 s
                // to exit before it is killed. The final WaitForExit without a timeout also waits
                // for the asynchronous readers to drain, so the last lines are in the queue before
                // ToArray.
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
            // "tree" dumps the shown view tree into the log; the TextBox lines asserted below come
            // from that dump.
            string[] lines = Run(new[] { "wait 300", "tree", "exit" }, "cmd=default");

            Assert.Contains(lines, l => l.Contains("SwitchTo OneWayLockContentPage"));
            // This is an exact match rather than Contains, so this line must be printed without
            // any prefix.
            Assert.Contains(lines, l => l == "ControlMenuLockEx OneWayLockContentPage");
            Assert.Contains(lines, l => l.Trim() == "TextBox \"Panelkey panel button locked\"");
            Assert.Contains(lines, l => l.Trim() == "TextBox \"Panelkey to unlock go to selelct off\"");
        }

        [Fact]
        public void AnUnknownCommandEndsTheAppWithoutAPage()
        {
            string[] lines = Run(new[] { "wait 300" }, "cmd=unknown");

            Assert.DoesNotContain(lines, l => l.Contains("SwitchTo "));
            // The app leaves through its framework log line ending "> Exit" without ever switching
            // to a page.
            Assert.Contains(lines, l => l.Contains("I/AppFW") && l.EndsWith("> Exit"));
        }

        /// <summary>
        /// Builds one source-list entry: sourceType takes the number, editName and uniqueKey both
        /// take the name, and every other field is fixed.
        /// </summary>
        private static string Source(int type, string name) =>
            "{\"sourceType\": " + type + ", \"editName\": \"" + name + "\", \"detectedName\": \"\", \"iconPath\": \"\", \"uniqueKey\": \"" + name
            + "\", \"connectionState\": true, \"powerState\": 1, \"mbrActivityIndex\": -2, \"settingMethod\": 0, \"launcherFocusedIconPath\": \"\","
            + " \"launcherUnfocusedIconPath\": \"\", \"editState\": 0}";

        /// <summary>
        /// Each call gets a new temp folder with the "panelkey-" prefix, so a name may include a
        /// subfolder, which CreateDirectory then makes. These folders are never deleted.
        /// </summary>
        private static string DataFile(string name, string text)
        {
            string path = Path.Combine(Directory.CreateTempSubdirectory("panelkey-").FullName, name);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
            return path;
        }

        [Fact]
        public void TheOneWayMenuShowsItsItemsThePanelKeyMovesAndOkSendsTheChannelKey()
        {
            // One panel-key press moves the focus and Return clicks the focused item; the asserts
            // show that this is ChannelUp, which sends KeyChannelUp.
            string[] lines = Run(new[] { "wait 300", "tree", "XF86PanelEnter", "wait 100", "Return", "wait 100", "exit" }, "cmd=XF86PanelEnter");

            Assert.Contains(lines, l => l.Contains("SwitchTo OneWayMenuContentPage"));
            Assert.Contains(lines, l => l.Trim() == "TextBox \"Cmd power off\"");
            Assert.Contains(lines, l => l.Trim() == "TextBox \"1way pannelkey VOL up\"");
            Assert.Contains(lines, l => l.Trim() == "TextBox \"Press colon move\"");
            Assert.Contains(lines, l => l.EndsWith("ChannelUp clicked"));
            Assert.Contains(lines, l => l.EndsWith("send key " + Tizen.TV.Application.Window.KeyCode.KeyChannelUp));
        }

        [Fact]
        public void AHeldPanelKeyRepeatsTheFocusedItemUntilItsRelease()
        {
            // "hold ... 1500" keeps the key down for 1.5 s. The focused item then gets continuous
            // input, sends a key press and a key release, and is never clicked.
            string[] lines = Run(new[] { "wait 300", "XF86PanelEnter", "hold XF86PanelEnter 1500", "wait 100", "exit" }, "cmd=XF86PanelEnter");

            Assert.Contains(lines, l => l.EndsWith("ChannelUp start continous input"));
            Assert.Contains(lines, l => l.EndsWith("send key press " + Tizen.TV.Application.Window.KeyCode.KeyChannelUp));
            Assert.Contains(lines, l => l.EndsWith("send key release " + Tizen.TV.Application.Window.KeyCode.KeyChannelUp));
            Assert.DoesNotContain(lines, l => l.EndsWith(" clicked"));
        }

        [Fact]
        public void TheSourceItemSwitchesToTheNextSource()
        {
            // The channel file puts the current source at 6, and the list holds HDMI1 (6) and
            // HDMI2 (7), so the next source is 7. For TV_PACKAGES_DIR, the two GetDirectoryName
            // calls strip package.ini and then the package folder, leaving the temp folder that
            // holds it.
            var environment = new System.Collections.Generic.Dictionary<string, string>
            {
                ["TVS_CHANNELS"] = DataFile("tvs-channels.txt", "source 6\ncurrent 1001\nchannel 1001 7 1 2 Seven\n"),
                ["SOURCELIST_FILE"] = DataFile("sourcelist.json",
                    "[" + Source(6, "HDMI1") + ", " + Source(7, "HDMI2") + "]"),
                // The TV viewer that the switch launches is installed.
                ["TV_PACKAGES_DIR"] = Path.GetDirectoryName(Path.GetDirectoryName(DataFile("org.tizen.tv-viewer/package.ini", "type=tpk\n"))),
            };
            var input = new System.Collections.Generic.List<string> { "wait 300" };
            // Five panel-key presses bring the focus to the Source item before Return clicks it.
            input.AddRange(new[] { "XF86PanelEnter", "XF86PanelEnter", "XF86PanelEnter", "XF86PanelEnter", "XF86PanelEnter", "Return", "wait 300", "exit" });

            string[] lines = RunWith(environment, input.ToArray(), "cmd=XF86PanelEnter");

            Assert.Contains(lines, l => l.EndsWith("Source clicked"));
            // The sync line and the launch request carrying change_source=7 both show the switch
            // went from 6 to the next listed source.
            Assert.Contains(lines, l => l.EndsWith("power sync, switch to 7"));
            Assert.Contains(lines, l => l.Contains("launch request: app org.tizen.tv-viewer") && l.Contains("change_source=7"));
        }

        [Fact]
        public void AFiveWaySetShowsItsGuideAndItsPanelKeysMoveOnTheShownOsd()
        {
            // The app's own system-info.ini is copied from its output folder with panel_key_type=5
            // appended, which makes the set a five-way one.
            string program = Path.GetDirectoryName(ProgramPath());
            var environment = new System.Collections.Generic.Dictionary<string, string>
            {
                ["SYSTEM_INFO_INI"] = DataFile("system-info.ini",
                    File.ReadAllText(Path.Combine(program, "system-info.ini")) + "\ncom.quavilor/featureconf/panel_key_type=5\n"),
            };

            // "appcontrol" delivers a second launch request to the running app; on the guide page,
            // XF86PanelUp becomes KeyUp.
            string[] lines = RunWith(environment, new[] { "wait 300", "tree", "appcontrol cmd=XF86PanelUp", "wait 300", "exit" }, "cmd=start");

            Assert.Contains(lines, l => l == "GuidanceView FiveWayGuidanceContentPage");
            Assert.Contains(lines, l => l.Trim() == "TextBox \"Move up down change channels\"");
            Assert.Contains(lines, l => l.EndsWith("XF86PanelUp on FiveWayUIGuidanceInvisibleContentPage"));
            Assert.Contains(lines, l => l.EndsWith("send key " + Tizen.TV.Application.Window.KeyCode.KeyUp));
        }

        [Fact]
        public void OnASourceTheListNamesPcTheFiveWayPanelKeysChangeNoChannel()
        {
            string program = Path.GetDirectoryName(ProgramPath());
            // Same five-way set, but the current source is 7 and its list entry is named PC.
            // CanChangeChannel then answers False, so the up key sends no KeyChannelUp.
            var environment = new System.Collections.Generic.Dictionary<string, string>
            {
                ["SYSTEM_INFO_INI"] = DataFile("system-info.ini",
                    File.ReadAllText(Path.Combine(program, "system-info.ini")) + "\ncom.quavilor/featureconf/panel_key_type=5\n"),
                // The TV viewer's full view has the focus, so the panel keys change the channel where the source allows.
                ["TV_APP_ID"] = "org.tizen.tv-viewer",
                ["TVS_CHANNELS"] = DataFile("tvs-channels.txt", "source 7\ncurrent 1001\nchannel 1001 7 1 2 Seven\n"),
                // HDMI2 (7) is named PC in the list file, no device type given, no name set.
                ["SOURCELIST_FILE"] = DataFile("sourcelist.json", "[" + Source(7, "PC") + "]"),
            };

            string[] lines = RunWith(environment, new[] { "wait 300", "appcontrol cmd=XF86PanelUp", "wait 300", "exit" }, "cmd=start");

            Assert.Contains(lines, l => l.EndsWith("XF86PanelUp on FiveWayGuidanceInvisibleContentPage"));
            Assert.Contains(lines, l => l.EndsWith("edit name PC and sourceNameType 0"));
            Assert.Contains(lines, l => l.Contains("CanChangeChannel(") && l.EndsWith("> False"));
            Assert.DoesNotContain(lines, l => l.EndsWith("send key " + Tizen.TV.Application.Window.KeyCode.KeyChannelUp));
        }
    }
}
