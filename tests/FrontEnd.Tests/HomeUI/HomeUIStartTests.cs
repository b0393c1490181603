using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

namespace FrontEnd.Tests.HomeUI
{
    /// <summary>The home UI started as a program (its Main on the headless loop) with the boot launch request: it takes
    /// the request (a cold boot), builds its full view (the sidebar with its category list, the category and system
    /// layouts) and asks its presentation data for the first screen (s/firstscreen). It gets two seconds of its loop, then
    /// is told to exit; its worker threads keep the process, which is ended here once the loop's end is logged. The first
    /// screen tree it reads is written first by the boot homes (034, 035, with the home components' package), as on a boot.</summary>
    [Collection("ViewDB")]
    public class HomeUIStartTests
    {
        private static string ProgramPath(string folder = "010_TizenTV", string dll = "Tizen.Tv.App.CoBA.Edenview.NUI.dll")
        {
            string output = AppContext.BaseDirectory.TrimEnd('/');
            string framework = Path.GetFileName(output);
            string configuration = Path.GetFileName(Path.GetDirectoryName(output));
            string root = output;
            while (!File.Exists(Path.Combine(root, "FrontEnd.sln")))
            {
                root = Path.GetDirectoryName(root);
            }
            return Path.Combine(root, folder, "bin", configuration, framework, dll);
        }

        // A boot home (034, 035) run for a few seconds of its loop: each writes its first screen tree into its sqlite.db,
        // the media home (034) the rows of the home category's page (d/media.category, which the home opens first).
        private static void RunBootHome(string folder, string dll, string name, string trusted)
        {
            Directory.CreateDirectory(trusted);
            File.Delete(Path.Combine(trusted, "sqlite.db"));
            File.Delete(Path.Combine(trusted, "db_ready"));
            var start = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardError = true, RedirectStandardOutput = true, UseShellExecute = false };
            start.Environment["TV_RUN_DIR"] = RunFolder.Fresh();
            start.ArgumentList.Add("exec");
            start.ArgumentList.Add(ProgramPath(folder, dll));
            var terminated = new System.Threading.ManualResetEventSlim();
            using (Process program = Process.Start(start))
            {
                program.OutputDataReceived += (s, e) => { };
                program.ErrorDataReceived += (s, e) => { if (e.Data != null && e.Data.Contains("> Terminated " + name)) terminated.Set(); };
                program.BeginOutputReadLine();
                program.BeginErrorReadLine();
                program.StandardInput.WriteLine("wait 3000");
                program.StandardInput.WriteLine("exit");
                program.StandardInput.Close();
                terminated.Wait(90000);
                if (!program.WaitForExit(3000))
                {
                    program.Kill();
                }
                program.WaitForExit();
            }
        }

        private static void RunBootHomes()
        {
            File.WriteAllText("/run/.amd_ready", "");
            RunBootHome("034_ComQuavilorTVHomeMedia", "Com.Quavilor.TV.Home.Media.dll", "Com.Quavilor.TV.Home.Media", "/home/owner/apps_rw/com.quavilor.tv.home.media/shared/trusted");
            RunBootHome("035_ComQuavilorTVHomeSidebar", "Com.Quavilor.TV.Home.Sidebar.dll", "Com.Quavilor.TV.Home.Sidebar", "/home/owner/apps_rw/com.quavilor.tv.home.sidebar/shared/trusted");
        }

        [Fact]
        public void StartedWithTheSidebarHomeItsRequestsReachTheSidebarsService()
        {
            File.WriteAllText("/run/.wm_ready", "");
            Directory.CreateDirectory("/home/owner/apps_rw/com.quavilor.tv.home.sidebar/shared/trusted");
            // Both programs share a run folder of their own: the ports' sockets and the settings store.
            string run = Path.Combine(Path.GetTempPath(), "tv-run-" + Guid.NewGuid().ToString("N"));
            var sidebarLog = new System.Collections.Concurrent.ConcurrentQueue<string>();
            var listening = new System.Threading.CountdownEvent(2);
            var received = new System.Threading.ManualResetEventSlim();
            var start = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardError = true, RedirectStandardOutput = true, UseShellExecute = false };
            start.Environment["TV_RUN_DIR"] = RunFolder.Fresh();
            start.ArgumentList.Add("exec");
            start.ArgumentList.Add(ProgramPath("035_ComQuavilorTVHomeSidebar", "Com.Quavilor.TV.Home.Sidebar.dll"));
            start.Environment["TV_RUN_DIR"] = run;
            using (Process sidebar = Process.Start(start))
            {
                sidebar.OutputDataReceived += (s, e) => { };
                sidebar.ErrorDataReceived += (s, e) =>
                {
                    if (e.Data == null)
                    {
                        return;
                    }
                    sidebarLog.Enqueue(e.Data);
                    // Its service port listens, and it has told the home it is ready (memory/eden/home_sidebar_ready).
                    if (e.Data.Contains("listening on DGB_STUB") || e.Data.Contains("Create SourceAppManager END"))
                    {
                        listening.Signal();
                    }
                    if (e.Data.Contains("Receive BPIEvent param: EVENT_GUI_SHOW"))
                    {
                        received.Set();
                    }
                };
                sidebar.BeginOutputReadLine();
                sidebar.BeginErrorReadLine();
                bool ready = listening.Wait(90000);

                var home = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardError = true, RedirectStandardOutput = true, UseShellExecute = false };
                home.Environment["TV_RUN_DIR"] = RunFolder.Fresh();
                home.ArgumentList.Add("exec");
                home.ArgumentList.Add(ProgramPath());
                home.ArgumentList.Add("entry_point=booting");
                home.ArgumentList.Add("__TVCONTEXT_PREV_APP__=com.quavilor.tv.home.sidebar");
                home.Environment["TV_RUN_DIR"] = run;
                using (Process program = Process.Start(home))
                {
                    program.OutputDataReceived += (s, e) => { };
                    program.ErrorDataReceived += (s, e) => { };
                    program.BeginOutputReadLine();
                    program.BeginErrorReadLine();
                    // The home shows its UI and tells the sidebar's service (EVENT_GUI_SHOW) over the sidebar's port.
                    received.Wait(90000);
                    program.StandardInput.WriteLine("exit");
                    program.StandardInput.Close();
                    if (!program.WaitForExit(5000))
                    {
                        program.Kill();
                    }
                    program.WaitForExit();
                }
                sidebar.StandardInput.WriteLine("exit");
                sidebar.StandardInput.Close();
                if (!sidebar.WaitForExit(5000))
                {
                    sidebar.Kill();
                }
                sidebar.WaitForExit();
                Assert.True(ready, "the sidebar home did not listen");
            }
            Directory.Delete(run, true);
            Assert.True(received.IsSet, string.Join("\n", sidebarLog.Where(l => l.Contains("RPCPort") || l.Contains("IPCService") || l.Contains("Stub.cs")).Take(40)));
        }

        // The home UI started from its build output with the boot request after the boot homes, given the input lines;
        // its log (standard error and output) and its tree lines (standard output). Given a log text, the input goes once
        // it is logged (the page's rows are read off the loop, later on a busy machine).
        private static (string log, string tree) RunHome(string shown, params string[] input)
        {
            // The program waits for the window manager's ready marker before it runs.
            File.WriteAllText("/run/.wm_ready", "");
            RunBootHomes();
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
            start.ArgumentList.Add("entry_point=booting");
            start.ArgumentList.Add("__TVCONTEXT_PREV_APP__=com.quavilor.tv.home.sidebar");
            var log = new System.Collections.Concurrent.ConcurrentQueue<string>();
            var tree = new System.Collections.Concurrent.ConcurrentQueue<string>();
            var terminated = new System.Threading.ManualResetEventSlim();
            var ready = new System.Threading.ManualResetEventSlim(shown == null);
            using (Process program = Process.Start(start))
            {
                program.OutputDataReceived += (s, e) => { if (e.Data != null) { log.Enqueue(e.Data); tree.Enqueue(e.Data); } };
                program.ErrorDataReceived += (s, e) =>
                {
                    if (e.Data == null)
                    {
                        return;
                    }
                    log.Enqueue(e.Data);
                    if (shown != null && e.Data.Contains(shown))
                    {
                        ready.Set();
                    }
                    if (e.Data.Contains("> Terminated Tizen.Tv.App.CoBA.Edenview.NUI"))
                    {
                        terminated.Set();
                    }
                };
                program.BeginOutputReadLine();
                program.BeginErrorReadLine();
                ready.Wait(90000);
                foreach (string line in input)
                {
                    program.StandardInput.WriteLine(line);
                }
                program.StandardInput.WriteLine("exit");
                program.StandardInput.Close();
                bool ended = terminated.Wait(90000);
                if (!program.WaitForExit(3000))
                {
                    program.Kill();
                }
                program.WaitForExit();
                Assert.True(ended, string.Join("\n", log.Where(l => l.StartsWith("E/") || l.Contains("Exception")).Take(40)));
            }
            return (string.Join("\n", log), string.Join("\n", tree));
        }

        [Fact]
        public void StartedProgramTakesTheBootRequestAndAsksForTheFirstScreen()
        {
            var (all, tree) = RunHome(null, "wait 2000", "tree");

            Assert.DoesNotContain("Exception !!!", all);
            Assert.Contains("FSRootLayout sidebarRootLayout", all);
            Assert.Contains("SideBarListV Category", all);
            Assert.Contains("FSRootLayout systemRootLayout", all);
            Assert.Contains(" => entry_point, booting", all);
            Assert.Contains("DBLoading = s/firstscreen", all);
            // The sidebar's category list holds the visible tiles of the first screen.
            Assert.True(tree.Contains("ScrollableBase List\n                CategoryTileView"), string.Join("\n", all.Split('\n').Where(l => l.Contains("visible") || l.Contains("DBLoading"))));
        }

        [Fact]
        public void KeysMoveTheFocusFromTheSidebarIntoTheMediaPageWhoseTileSendsItsSelectionOnce()
        {
            var (all, tree) = RunHome("[d/topbanner.setup][TopBannerImageView]", "wait 2000", "tree", "Right", "wait 500", "tree", "Return", "wait 500");

            string[] trees = tree.Split("FSRootLayout categoryRootLayout");
            Assert.Equal(3, trees.Length);
            // At start the sidebar's home category has the focus and its page (076) shows 034's rows: the setup banner
            // (075) with its button.
            Assert.StartsWith("\"Home m main\"", trees[1].Split("CategoryTileView *")[1].Split("TextBox title ")[1]);
            Assert.Contains("ButtonBasicText button \"Setup", trees[1]);
            // Right goes into the page, onto the banner's list; Return selects its tile once, sent to the media home.
            Assert.Contains("FSNList [LayerView_0].bannerlist *", trees[2]);
            Assert.DoesNotContain("CategoryTileView *", trees[2]);
            Assert.Single(all.Split('\n'), l => l.Contains("SendOnSelected ComponentID: d/topbanner.setup"));
        }

        [Fact]
        public void LeftOnThePagesFirstTileGivesTheFocusBackToTheSidebar()
        {
            var (_, tree) = RunHome("[d/topbanner.setup][TopBannerImageView]", "wait 2000", "Right", "wait 500", "Left", "wait 500", "tree");

            // Left toward the sidebar leaves the page's banner list for the sidebar's category.
            string shown = tree.Split("FSRootLayout categoryRootLayout")[1];
            Assert.Contains("CategoryTileView *", shown);
            Assert.DoesNotContain("bannerlist *", shown);
        }

        // A program of the homes started on the shared run folder with its app id, each log line handed to the action.
        private static Process Start(string folder, string dll, string appId, string run, string packages, Action<string> line, params string[] args)
        {
            var start = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardError = true, RedirectStandardOutput = true, UseShellExecute = false };
            start.Environment["TV_RUN_DIR"] = run;
            start.Environment["TV_PACKAGES_DIR"] = packages;
            start.Environment["TV_APP_ID"] = appId;
            start.Environment["VCONF_INI"] = Path.Combine(run, "vconf.ini");
            if (File.Exists(Path.Combine(run, "sourcelist.json")))
            {
                start.Environment["SOURCELIST_FILE"] = Path.Combine(run, "sourcelist.json");
            }
            start.ArgumentList.Add("exec");
            start.ArgumentList.Add(ProgramPath(folder, dll));
            foreach (string arg in args)
            {
                start.ArgumentList.Add(arg);
            }
            Process process = Process.Start(start);
            process.OutputDataReceived += (s, e) => { if (e.Data != null) line(e.Data); };
            process.ErrorDataReceived += (s, e) => { if (e.Data != null) line(e.Data); };
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
            return process;
        }

        // 034 and 035 started on one run folder (the disclaimer agreed, the tab list given), then 010 once they have
        // written the rows; once 010 logs pageLine it gets the keys and an exit. 035's lines go to sidebarLine; 010's are returned.
        private static string[] RunHomes(string tabs, string pageLine, Action<string> sidebarLine, string[] keys, params string[] packagesAdded)
            => RunHomes(tabs, "", null, (run, l) => { }, pageLine, sidebarLine, keys, packagesAdded);

        // The same with settings lines added to the seed, a source list of its own (else the build's) and each of 010's
        // lines, with the run folder, to homeLine.
        private static string[] RunHomes(string tabs, string settings, string sources, Action<string, string> homeLine, string pageLine, Action<string> sidebarLine, string[] keys, params string[] packagesAdded)
            => RunHomes(tabs, settings, sources, homeLine, pageLine, sidebarLine, keys, out _, packagesAdded);

        // The same; tree gets 010's tree lines alone (standard output) in their own order: its log lines (standard error)
        // are read beside them, so where a log line falls among them is not kept.
        private static string[] RunHomes(string tabs, string settings, string sources, Action<string, string> homeLine, string pageLine, Action<string> sidebarLine, string[] keys, out string[] tree, params string[] packagesAdded)
        {
            string run = RunFolder.Fresh();
            try
            {
                return RunHomes(run, tabs, settings, sources, homeLine, pageLine, sidebarLine, keys, out tree, packagesAdded);
            }
            finally
            {
                Directory.Delete(run, true);
            }
        }

        // The same on the given run folder, which is kept: the homes started on it again find what the OS kept there.
        private static string[] RunHomes(string run, string tabs, string settings, string sources, Action<string, string> homeLine, string pageLine, Action<string> sidebarLine, string[] keys, out string[] tree, params string[] packagesAdded)
        {
            string media = "/home/owner/apps_rw/com.quavilor.tv.home.media/shared/trusted";
            string sidebar = "/home/owner/apps_rw/com.quavilor.tv.home.sidebar/shared/trusted";
            Directory.CreateDirectory(media);
            Directory.CreateDirectory(sidebar);
            foreach (string file in new[] { Path.Combine(media, "sqlite.db"), Path.Combine(media, "db_ready"), Path.Combine(sidebar, "sqlite.db"), "/tmp/firstscreen_done" })
            {
                File.Delete(file);
            }
            Directory.CreateDirectory("/run/user/5001");
            File.WriteAllText("/run/user/5001/source_service_ready", "");
            File.WriteAllText("/run/.amd_ready", "");
            File.WriteAllText("/run/.wm_ready", "");
            string packages = HomeMedia.HomeMediaStartTests.Packages(packagesAdded);
            // The settings seed with the disclaimer agreed: 034 writes its tabs (d/tabs) and their rows.
            Directory.CreateDirectory(run);
            File.WriteAllText(Path.Combine(run, "vconf.ini"), File.ReadAllText(Path.Combine(Path.GetDirectoryName(ProgramPath()), "vconf.ini"))
                .Replace("db/home/tab/list={}", "db/home/tab/list=" + tabs) + "\ndb/homedatacontrol/disclaimeragrees={\"tnc\":\"TRUE\",\"pp\":\"TRUE\"}\n" + settings);
            if (sources != null)
            {
                File.WriteAllText(Path.Combine(run, "sourcelist.json"), sources);
            }
            var rows = new System.Threading.ManualResetEventSlim();
            var ready = new System.Threading.ManualResetEventSlim();
            var page = new System.Threading.ManualResetEventSlim();
            var ended = new System.Threading.ManualResetEventSlim();
            var log = new System.Collections.Concurrent.ConcurrentQueue<string>();
            var output = new System.Collections.Concurrent.ConcurrentQueue<string>();
            var programs = new List<Process>();
            try
            {
                programs.Add(Start("034_ComQuavilorTVHomeMedia", "Com.Quavilor.TV.Home.Media.dll", "com.quavilor.tv.home.media", run, packages, l => { if (l.Contains("db_ready(138) > {0} is generated")) rows.Set(); }));
                programs.Add(Start("035_ComQuavilorTVHomeSidebar", "Com.Quavilor.TV.Home.Sidebar.dll", "com.quavilor.tv.home.sidebar", run, packages, l =>
                {
                    sidebarLine(l);
                    if (l.Contains("Create SourceAppManager END")) ready.Set();
                }));
                ready.Wait(90000);
                rows.Wait(90000);
                programs.Add(Start("010_TizenTV", "Tizen.Tv.App.CoBA.Edenview.NUI.dll", "com.quavilor.tv.csfs", run, packages, l =>
                {
                    log.Enqueue(l);
                    homeLine(run, l);
                    if (l.Contains(pageLine)) page.Set();
                    if (l.Contains("> Terminated com.quavilor.tv.csfs")) ended.Set();
                }, "entry_point=booting", "__TVCONTEXT_PREV_APP__=com.quavilor.tv.home.sidebar"));
                programs[2].OutputDataReceived += (s, e) => { if (e.Data != null) output.Enqueue(e.Data); };
                page.Wait(120000);
                foreach (string line in keys.Append("exit"))
                {
                    programs[2].StandardInput.WriteLine(line);
                }
                ended.Wait(90000);
            }
            finally
            {
                foreach (Process program in programs)
                {
                    if (!program.HasExited)
                    {
                        program.Kill();
                    }
                    program.WaitForExit();
                    program.Dispose();
                }
                Directory.Delete(packages, true);
            }
            tree = output.ToArray();
            return log.ToArray();
        }

        [Fact]
        public void OnTheMediaHomesRowsDownReachesThePagesSecondRowAndTheSmartHubKeyShowsTheSidebarAgainAfterAHide()
        {
            string[] log = RunHomes("{}", "VPTabMediaPage.cs: Alloc", l => { }, new[] { "wait 5000", "Right", "wait 500", "tree", "Down", "wait 500", "tree",
                "appcontrol pause=homekey __TVCONTEXT_PREV_APP__=org.tizen.tv-viewer", "wait 1000",
                "appcontrol entry_point=smarthub_key __TVCONTEXT_PREV_APP__=org.tizen.tv-viewer", "wait 2000", "tree" });

            string[] trees = string.Join("\n", log).Split("FSRootLayout categoryRootLayout");
            Assert.Equal(4, trees.Length);
            // Right enters the page on its first focusable row; Down reaches the row below it.
            string first = trees[1].Split('\n').Single(l => l.EndsWith(" *"));
            string second = trees[2].Split('\n').Single(l => l.EndsWith(" *"));
            Assert.StartsWith("FSNList [LayerView_", first.Trim());
            Assert.StartsWith("FSNList [LayerView_", second.Trim());
            Assert.NotEqual(first, second);
            // Shown again by the Smart Hub key after the hide: the sidebar and its focused category.
            Assert.Contains("FSRootLayout sidebarRootLayout", trees[3]);
            Assert.Contains("CategoryTileView *", trees[3]);
        }

        [Fact]
        public void MoveToTopsContentBrowserRequestAndSetFocusToReachThePagesFocus()
        {
            // The terra bottom's "Move to top" has 034 send contentbrowser=1; then setfocusto a shown tile (the media options row's).
            string[] log = RunHomes("{}", "VPTabMediaPage.cs: Alloc", l => { }, new[] { "wait 5000",
                "appcontrol contentbrowser=1 __K_EX_LAUNCH_REQUESTOR=user", "wait 1500",
                "appcontrol setfocusto=s/option.autoplaysound __TVCONTEXT_PREV_APP__=com.quavilor.tv.home.media", "wait 2000" });

            Assert.Contains(log, l => l.Contains("FocusType[PAGE_SCREENSAVERS]"));
            Assert.Contains(log, l => l.Contains("FocusedTile : ") && l.EndsWith(" to s/option.autoplaysound"));
        }

        [Fact]
        public void ReturnOnTheSystemPagesTVTileMakesTheSidebarHomeSetTheTVSourceAndLaunchTheViewerOnce()
        {
            // The build's packages (the sidebar home's own among them) and the TV's viewer app; the source list is the build's (TV, HDMI1).
            // Down opens the connected devices' system page, Right goes onto its source tiles (the TV first), Return selects it.
            var sidebarLog = new System.Collections.Concurrent.ConcurrentQueue<string>();
            RunHomes("{}", "VPTabMediaPage.cs: Alloc", sidebarLog.Enqueue, new[] { "wait 5000", "Down", "wait 1500", "Right", "wait 1000", "Return", "wait 3000" }, "org.tizen.tv-viewer");

            string[] log = sidebarLog.ToArray();
            Assert.Contains(log, l => l.Contains("[s/source.layer.tv@TV] OnSelected!!!"));
            Assert.DoesNotContain(log, l => l.Contains("Invalid Source Info"));
            Assert.Contains(log, l => l.Contains("SetSource[TV], ret[1]"));
            Assert.Single(log, l => l.Contains("launch request: app org.tizen.tv-viewer") && l.Contains("change_source=0 "));
        }

        [Fact]
        public void RightAndLeftInTheSourcesRowMoveTheFocusedTileAndTheInfoTrayNeverTakesTheFocus()
        {
            // Five sources on the system page's row: the TV and four HDMI sources, whose tiles (no device type given) show their power-off tray.
            string sources = """
                [
                  {"sourceType": 0, "editName": "TV", "detectedName": "TV", "iconPath": "", "uniqueKey": "TV", "connectionState": true, "powerState": 1, "mbrActivityIndex": -2, "settingMethod": 0, "launcherFocusedIconPath": "", "launcherUnfocusedIconPath": "", "editState": 0},
                  {"sourceType": 13, "editName": "HDMI%201", "detectedName": "", "iconPath": "", "uniqueKey": "HDMI1", "connectionState": true, "powerState": 1, "mbrActivityIndex": -2, "settingMethod": 0, "launcherFocusedIconPath": "", "launcherUnfocusedIconPath": "", "editState": 0},
                  {"sourceType": 14, "editName": "HDMI%202", "detectedName": "", "iconPath": "", "uniqueKey": "HDMI2", "connectionState": true, "powerState": 2, "mbrActivityIndex": -2, "settingMethod": 0, "launcherFocusedIconPath": "", "launcherUnfocusedIconPath": "", "editState": 0},
                  {"sourceType": 15, "editName": "HDMI3", "detectedName": "", "iconPath": "", "uniqueKey": "HDMI3", "connectionState": true, "powerState": 1, "mbrActivityIndex": -2, "settingMethod": 0, "launcherFocusedIconPath": "", "launcherUnfocusedIconPath": "", "editState": 0},
                  {"sourceType": 16, "editName": "HDMI4", "detectedName": "", "iconPath": "", "uniqueKey": "HDMI4", "connectionState": true, "powerState": 1, "mbrActivityIndex": -2, "settingMethod": 0, "launcherFocusedIconPath": "", "launcherUnfocusedIconPath": "", "editState": 0}
                ]
                """;
            // Down opens the system page, Right goes onto its first tile, four more onto the last; Right there, then Left.
            string[] log = RunHomes("{}", "", sources, (run, l) => { }, "VPTabMediaPage.cs: Alloc", l => { },
                new[] { "wait 5000", "Down", "wait 1500", "Right", "wait 1000", "Right", "wait 500", "Right", "wait 500", "Right", "wait 500", "Right", "wait 500", "Right", "wait 500", "tree", "Left", "wait 1000", "tree" });

            // The row's focused tile goes from the last to the fourth (its log), while the row keeps the focus (the trees,
            // no tile's tray nor image takes it).
            int left = Array.FindIndex(log, l => l.Contains("ItemKeyEvent : Left"));
            Assert.Contains("UpdateFocus focusIndex:4, ItemCount: 5", log.Take(left).Last(l => l.Contains("UpdateFocus focusIndex:")));
            Assert.Contains("UpdateFocus focusIndex:3, ItemCount: 5", log.Skip(left).First(l => l.Contains("UpdateFocus focusIndex:")));
            string[] trees = string.Join("\n", log).Split("FSRootLayout categoryRootLayout");
            Assert.Equal(3, trees.Length);
            Assert.Contains("InfoTray infoTray", trees[1]);
            foreach (string tree in trees.Skip(1))
            {
                Assert.EndsWith(".list *", tree.Split('\n').Single(l => l.EndsWith(" *")));
            }
            // Each tile moved onto runs its focus path once (076's bridge, the plug-in, the focused tile), each one left
            // its unfocus path once: the log's lines before the exit's pause (the tree's lines are read beside them, so
            // where the last tree falls among them is not kept).
            string[] moves = log.TakeWhile(l => !l.Contains("NUIApp.OnPause - START")).ToArray();
            string[] tiles = { "tv@TV", "hdmi@HDMI1", "hdmi@HDMI2", "hdmi@HDMI3", "hdmi@HDMI4", "hdmi@HDMI3" };
            Assert.Equal(tiles.Select(t => "Layer: s/source, Tile: s/source.layer." + t), moves.Where(l => l.Contains("FSNListBridge.cs: Tile_FocusGained(") && l.Contains("> Layer: ")).Select(l => l.Split("> ")[1].Split('[')[0]));
            Assert.Equal(tiles.Select(t => "OnFocused SourcePreview - " + t.Split('@')[1]), moves.Where(l => l.Contains("VPHomeIconPreviewBase.cs: OnFocused(")).Select(l => l.Split("> ")[1]));
            Assert.EndsWith("to s/source.layer.hdmi@HDMI3", moves.Last(l => l.Contains("FocusedTile : ")));
            Assert.Equal(tiles.Take(5).Select(t => "OnUnfocused SourcePreview - " + t.Split('@')[1]), moves.Where(l => l.Contains("VPHomeIconPreviewBase.cs: OnUnfocused(")).Select(l => l.Split("> ")[1].Split(" :")[0]));
        }

        [Fact]
        public void LeftOnTheFirstTileOfTheSourcesRowAndOnTheTopMenuRowLeavesTheRowFocused()
        {
            // The build's sources (TV, HDMI1): Down opens the system page, Right onto the first tile, Left there, Right;
            // Up onto the top menu row, Left there; then Home.
            string[] log = RunHomes("{}", "VPTabMediaPage.cs: Alloc", l => { }, new[] { "wait 5000", "Down", "wait 1500", "Right", "wait 1000",
                "Left", "wait 1000", "tree", "Right", "wait 1000", "Up", "wait 1000", "Left", "wait 1000", "tree", "XF86Home", "wait 1500", "tree" });

            string[] trees = string.Join("\n", log).Split("FSRootLayout categoryRootLayout");
            Assert.Equal(4, trees.Length);
            string Focused(string tree) => tree.Split('\n').Single(l => l.EndsWith(" *"));
            // Each row keeps the focus (Up moved it from the sources row to the top menu row), Right still moves it on
            // the sources row, and Home still leaves a view focused.
            Assert.EndsWith(".list *", Focused(trees[1]));
            Assert.EndsWith(".list *", Focused(trees[2]));
            Assert.NotEqual(Focused(trees[1]), Focused(trees[2]));
            int right = Array.FindIndex(log, l => l.Contains("ItemKeyEvent : Right"));
            Assert.Contains("UpdateFocus focusIndex:1, ItemCount: 2", log.Skip(right).First(l => l.Contains("UpdateFocus focusIndex:")));
            Focused(trees[3]);
        }

        [Fact]
        public void ReturnOnTheLiveTabMovesTheFocusIntoItsRowsWithTheEpgTileAndUpFromThemReachesTheTabRow()
        {
            // No channel or On Now section cache of an earlier run: the live tab's On Now row has no tile, its EPG row comes
            // first, and no row of the home tab changes once the keys come.
            string data = "/home/owner/apps_rw/com.quavilor.tv.home.media/data";
            foreach (string file in Directory.Exists(data) ? Directory.GetFiles(data, ".tvserviceCache*").Concat(Directory.GetFiles(data, ".RecentSectionCache")) : new string[0])
            {
                File.Delete(file);
            }
            // Once the media home's start-up updates of the rows have ended (the page line, the live tab's EPG tile, is made
            // only as the loop runs, so the wait for it runs out): Right into the page (the tab row), Right onto the live tab,
            // Return into its rows (its first, the EPG row), Up to the tab row, Left onto the home tab.
            string[] log = RunHomes("{\"d/home.tab\":\"Home\",\"d/live.tab\":\"Live\"}", "ClassID:VPEPG", l => { },
                new[] { "wait 3000", "Right", "wait 500", "Right", "wait 1000", "Return", "wait 3000", "tree", "Up", "wait 1000", "tree", "Left", "wait 2000" });

            // The focused row is the live tab's row with 074's EPG tile.
            string[] trees = string.Join("\n", log).Split("FSRootLayout categoryRootLayout");
            // The tree's lines (standard output) without the log's (standard error), which may be read in between.
            string[] lines = trees[1].Split('\n').Where(l => l.Length < 2 || l[1] != '/').ToArray();
            int focused = Array.FindIndex(lines, l => l.EndsWith(" *"));
            Assert.True(focused >= 0, "no focused view in the page");
            int depth = lines[focused].Length - lines[focused].TrimStart().Length;
            var row = lines.Skip(focused + 1).TakeWhile(l => l.Length - l.TrimStart().Length > depth);
            Assert.True(row.Any(l => l.Contains("EPGTileCard")), lines[focused] + string.Join("\n", log.Where(l => l.Contains("TabFocusChanged[") || l.Contains("found layer"))));
            // Up from the tab's first row passes over the home tab's folded rows to the tab row, where Left shows the home tab.
            Assert.Contains(trees[2].Split('\n'), l => l.EndsWith(".tablist *"));
            Assert.Contains(log.SkipWhile(l => !l.Contains("ItemKeyEvent : Left")), l => l.Contains("TabFocusChanged[2]->[1]"));
        }

        [Fact]
        public void TheSidebarsNotificationTileShowsTheCountAndANewOne()
        {
            // The count in the settings store: 4 at the start, 7 set by another program once the settings page is shown.
            var shown = new System.Threading.ManualResetEventSlim();
            string[] log = RunHomes("{}", "db/notification/noti_count=4\n", null, (run, l) =>
            {
                if (l.StartsWith("FSRootLayout systemRootLayout") && !shown.IsSet)
                {
                    shown.Set();
                    string shared = Path.Combine(run, "vconf", "db_notification_noti_count");
                    File.WriteAllText(shared + ".new", "7");
                    File.Move(shared + ".new", shared, true);
                }
            }, "VPTabMediaPage.cs: Alloc", l => { }, new[] { "wait 5000", "Down", "wait 1500", "tree", "wait 6000", "tree" });

            // The settings page's top menu: the notification tile's badge.
            string[] trees = string.Join("\n", log).Split("FSRootLayout systemRootLayout");
            Assert.Contains("ImageBox [noti_i_icon_badge_4.svg]", trees[1]);
            Assert.Contains("ImageBox [noti_i_icon_badge_7.svg]", trees[2]);
            Assert.DoesNotContain("noti_i_icon_badge_4", trees[2]);
        }

        [Fact]
        public void OnTheSourcesRowOnlyTheSourceListedAsOffShowsThePowerOffMark()
        {
            // The TV and a game console on HDMI1 are on, a PC on HDMI2 is off; the list gives the devices' types.
            string sources = """
                [
                  {"sourceType": 0, "editName": "TV", "detectedName": "TV", "iconPath": "", "uniqueKey": "TV", "connectionState": true, "powerState": 1, "mbrActivityIndex": -2, "settingMethod": 0, "launcherFocusedIconPath": "", "launcherUnfocusedIconPath": "", "editState": 0},
                  {"sourceType": 13, "editName": "Game%20Console", "detectedName": "", "iconPath": "", "uniqueKey": "HDMI1", "connectionState": true, "powerState": 1, "mbrActivityIndex": -2, "deviceType": 7, "settingMethod": 0, "launcherFocusedIconPath": "", "launcherUnfocusedIconPath": "", "editState": 0},
                  {"sourceType": 14, "editName": "Office%20PC", "detectedName": "", "iconPath": "", "uniqueKey": "HDMI2", "connectionState": true, "powerState": 2, "mbrActivityIndex": -2, "deviceType": 9, "settingMethod": 0, "launcherFocusedIconPath": "", "launcherUnfocusedIconPath": "", "editState": 0}
                ]
                """;
            // Down opens the connected devices' system page with the source tiles.
            RunHomes("{}", "", sources, (run, l) => { }, "VPTabMediaPage.cs: Alloc", l => { }, new[] { "wait 5000", "Down", "wait 1500", "tree" }, out string[] tree);

            // Each source tile's lines up to its title (the tree's lines alone: log lines also name ViewPluginWrapper).
            string[] tiles = string.Join("\n", tree).Split("FSRootLayout systemRootLayout")[1].Split("ViewPluginWrapper");
            string Tile(string title) => tiles.Single(t => t.Contains("TextBox \"" + title + "\"")).Split("TextBox \"" + title + "\"")[0];
            Assert.DoesNotContain("icon_power_off.svg", Tile("TV"));
            Assert.DoesNotContain("icon_power_off.svg", Tile("Game Console"));
            Assert.Contains("ImageBox Image1 [icon_power_off.svg]", Tile("Office PC"));
        }

        [Fact]
        public void CableBoxDiscPlayerHomeTheaterAndOttSourcesGetTheirTilesAndReturnOnEachSwitchesToIt()
        {
            // HDMI1..4 of device types 3 (cable box), 15 (disc player), 52 (home theater, off) and 53 (OTT).
            string Source(int n, string name, int type, int power) => $"{{\"sourceType\": {12 + n}, \"editName\": \"{name}\", \"detectedName\": \"\", \"iconPath\": \"\", \"uniqueKey\": \"HDMI{n}\", \"connectionState\": true, \"powerState\": {power}, \"mbrActivityIndex\": -2, \"deviceType\": {type}, \"settingMethod\": 0, \"launcherFocusedIconPath\": \"\", \"launcherUnfocusedIconPath\": \"\", \"editState\": 0}}";
            string sources = "[{\"sourceType\": 0, \"editName\": \"TV\", \"detectedName\": \"TV\", \"iconPath\": \"\", \"uniqueKey\": \"TV\", \"connectionState\": true, \"powerState\": 1, \"mbrActivityIndex\": -2, \"settingMethod\": 0, \"launcherFocusedIconPath\": \"\", \"launcherUnfocusedIconPath\": \"\", \"editState\": 0},"
                + Source(1, "Cable%20Box", 3, 1) + "," + Source(2, "Disc%20Spinner", 15, 1) + "," + Source(3, "Sound%20Bar", 52, 2) + "," + Source(4, "Stream%20Stick", 53, 1) + "]";
            // Down opens the system page, Right onto the TV's tile; then Right and Return on each HDMI tile.
            var sidebarLog = new System.Collections.Concurrent.ConcurrentQueue<string>();
            RunHomes("{}", "", sources, (run, l) => { }, "VPTabMediaPage.cs: Alloc", sidebarLog.Enqueue, new[] { "wait 5000", "Down", "wait 1500", "tree", "Right", "wait 1000" }
                .Concat(Enumerable.Repeat(new[] { "Right", "wait 1000", "Return", "wait 1500" }, 4).SelectMany(k => k)).ToArray(), out string[] tree);

            // Each source tile's lines up to its title (the tree's lines alone: log lines also name ViewPluginWrapper).
            string[] tiles = string.Join("\n", tree).Split("FSRootLayout systemRootLayout")[1].Split("ViewPluginWrapper");
            string Tile(string title) => tiles.Single(t => t.Contains("TextBox \"" + title + "\"")).Split("TextBox \"" + title + "\"")[0];
            Assert.Contains("ImageBox Image1 [icon_power_off.svg]", Tile("Sound Bar"));
            foreach (string title in new[] { "Cable Box", "Disc Spinner", "Stream Stick" })
            {
                Assert.DoesNotContain("icon_power_off.svg", Tile(title));
            }
            Assert.DoesNotContain(sidebarLog, l => l.Contains("Create Dummy Component for s/source.layer"));
            for (int n = 1; n <= 4; n++)
            {
                Assert.Contains(sidebarLog, l => l.Contains($"[HDMI{n}]categoryID : [d/media.category]"));
                Assert.Contains(sidebarLog, l => l.Contains($"SetSource[HDMI{n}], ret[1]"));
            }
        }

        // The TV and a game console on HDMI1, whose tile's menu holds Edit (first) and Add to home.
        private const string GameConsoleSources = """
                [
                  {"sourceType": 0, "editName": "TV", "detectedName": "TV", "iconPath": "", "uniqueKey": "TV", "connectionState": true, "powerState": 1, "mbrActivityIndex": -2, "settingMethod": 0, "launcherFocusedIconPath": "", "launcherUnfocusedIconPath": "", "editState": 0},
                  {"sourceType": 13, "editName": "Pixel%20Arcade", "detectedName": "", "iconPath": "", "uniqueKey": "HDMI1", "connectionState": true, "powerState": 1, "mbrActivityIndex": -2, "deviceType": 7, "settingMethod": 0, "launcherFocusedIconPath": "", "launcherUnfocusedIconPath": "", "editState": 0}
                ]
                """;

        [Fact]
        public void TheSourceTilesMenuAndItsEditPopupCloseOnBackWithTheFocusBackOnTheRow()
        {
            string sources = GameConsoleSources;
            // Onto the second source tile, Down opens its menu, Back closes it; Left and Right move along the row; Down and
            // Return ("Edit") open 004's popup, Back closes it.
            string[] log = RunHomes("{}", "", sources, (run, l) => { }, "VPTabMediaPage.cs: Alloc", l => { }, new[] { "wait 5000", "Down", "wait 1500",
                "Right", "wait 1000", "Right", "wait 800", "Down", "wait 1000", "XF86Back", "wait 1000", "tree", "Left", "wait 500", "Right", "wait 500",
                "Down", "wait 1000", "Return", "wait 3000", "tree", "XF86Back", "wait 1500", "tree" });

            string[] trees = string.Join("\n", log).Split("FSRootLayout categoryRootLayout");
            Assert.Equal(4, trees.Length);
            Assert.Contains("SourceWidgetPopupBottom", trees[2]);
            foreach (string tree in new[] { trees[1], trees[3] })
            {
                Assert.DoesNotContain("MenuListOption", tree);
                Assert.DoesNotContain("SourceWidgetPopupBottom", tree);
                Assert.EndsWith(".list *", tree.Split('\n').Single(l => l.EndsWith(" *")));
            }
            // After the menu the row's keys move its focused tile: Left to the first, Right back to the second.
            int left = Array.FindIndex(log, l => l.Contains("ItemKeyEvent : Left"));
            int right = Array.FindIndex(log, left, l => l.Contains("ItemKeyEvent : Right"));
            Assert.Contains("focusIndex:0,", log.Skip(left).First(l => l.Contains("UpdateFocus focusIndex:")));
            Assert.Contains("focusIndex:1,", log.Skip(right).First(l => l.Contains("UpdateFocus focusIndex:")));
        }

        [Fact]
        public void AddToHomeInTheSourceTilesMenuShowsTheMediaPageWithTheAddedTileFocused()
        {
            // The second source tile's menu (Down), its second item "Add to home", OK: 035 asks 034 to add the tile, which moves 010's focus onto it.
            string[] log = RunHomes("{}", "", GameConsoleSources, (run, l) => { }, "VPTabMediaPage.cs: Alloc", l => { }, new[] { "wait 5000", "Down", "wait 1500",
                "Right", "wait 1000", "Right", "wait 800", "Down", "wait 1000", "Down", "wait 500", "Return", "wait 5000", "tree" });

            string[] tree = string.Join("\n", log).Split("FSRootLayout categoryRootLayout")[^1].Split('\n').Where(l => l.Length < 2 || l[1] != '/').ToArray();
            int focused = Array.FindIndex(tree, l => l.EndsWith(" *"));
            Assert.NotEqual(-1, focused);
            int depth = tree[focused].Length - tree[focused].TrimStart().Length;
            Assert.Contains(tree.Skip(focused + 1).TakeWhile(l => l.Length - l.TrimStart().Length > depth), l => l.Contains("TextBox \"Pixel Arcade\""));
            Assert.Contains(log, l => l.Contains("RequestMove tile = s/source.layer.hdmi@HDMI1"));
        }

        [Fact]
        public void OKOnTheEditPopupSavesTheChosenDeviceTypeAndTheTypedNameAndClosesItWithTheFocusBackOnTheRow()
        {
            // Edit on the game console's tile; in 004's popup Return picks "PC" below its type, Right onto the name field,
            // whose Return opens the keyboard: "Garage Deck" typed and its Return; Down onto OK, which Return presses.
            var saved = new System.Collections.Concurrent.ConcurrentQueue<string>();
            string[] log = RunHomes("{}", "", GameConsoleSources, (run, l) => { }, "VPTabMediaPage.cs: Alloc", l => { if (l.Contains("Set Source Device Type") || l.Contains("Set Source Edit Name")) saved.Enqueue(l); },
                new[] { "wait 5000", "Down", "wait 1500", "Right", "wait 1000", "Right", "wait 800", "Down", "wait 1000", "Return", "wait 3000",
                "Down", "wait 400", "Return", "wait 800", "Right", "wait 500", "Return", "wait 800", "text Garage Deck", "wait 500", "tree",
                "Return", "wait 800", "Down", "wait 500", "Return", "wait 3000", "tree" });

            Assert.Contains(saved, l => l.Contains("Set Source Device Type - prev:[GAME_CONSOLE]   new:[PC]"));
            Assert.Contains(saved, l => l.Contains("Set Source Edit Name - prev:[Pixel Arcade]   new:[Garage Deck]"));
            string[] trees = string.Join("\n", log).Split("FSRootLayout categoryRootLayout");
            Assert.Contains("SourceWidgetInputFieldWide \"Garage Deck\" *", trees[1]);
            Assert.Contains("SourceWidgetTextBox \"11/12\"", trees[1]);
            string tree = trees[2];
            Assert.DoesNotContain("SourceWidgetPopupBottom", tree);
            Assert.EndsWith(".list *", tree.Split('\n').Single(l => l.EndsWith(" *")));
            Assert.Contains("TextBox \"Garage Deck\"", tree);
        }

        [Fact]
        public void ANameAndTypeSetInTheEditPopupAreWhatTheMediaHomesTileAndTheSourcesRowShowAlsoWhenTheHomesStartAgain()
        {
            // No launcher tiles of an earlier run (the media home's cache). Add to home on the game console's tile (as
            // above), then Left and Down back onto the system page and its Edit: "PC" picked and OK pressed (as above).
            string data = "/home/owner/apps_rw/com.quavilor.tv.home.media/data";
            foreach (string file in Directory.Exists(data) ? Directory.GetFiles(data, ".appLayerCache*") : new string[0])
            {
                File.Delete(file);
            }
            string run = RunFolder.Fresh();
            string[] first = RunHomes(run, "{}", "", GameConsoleSources, (r, l) => { }, "VPTabMediaPage.cs: Alloc", l => { }, new[] { "wait 5000", "Down", "wait 1500",
                "Right", "wait 1000", "Right", "wait 800", "Down", "wait 1000", "Down", "wait 500", "Return", "wait 5000", "Left", "wait 1000", "Down", "wait 1500",
                "Right", "wait 1000", "Right", "wait 800", "Down", "wait 1000", "Return", "wait 3000",
                "Down", "wait 400", "Return", "wait 800", "Down", "wait 300", "Down", "wait 300", "Down", "wait 500", "Return", "wait 3000", "tree" }, out _);
            string list = File.ReadAllText(Path.Combine(run, "sourcelist.json"));
            // Started again on the same run folder: the system page, then the tile's Edit popup.
            string[] again = RunHomes(run, "{}", "", GameConsoleSources, (r, l) => { }, "VPTabMediaPage.cs: Alloc", l => { }, new[] { "wait 5000", "Down", "wait 1500",
                "Right", "wait 1000", "Right", "wait 800", "tree", "Down", "wait 1000", "Return", "wait 3000" }, out _);
            Directory.Delete(run, true);

            // The media page's launcher tile (034's) and the sources row's tile (035's) carry the new name, at once and
            // after the start; the popup opens on the type set; the list file given stays as it was.
            foreach (string[] log in new[] { first, again })
            {
                string[] tree = string.Join("\n", log).Split("FSRootLayout categoryRootLayout")[1].Split('\n').Select(l => l.Trim()).ToArray();
                Assert.Equal(2, tree.Count(l => l == "TextBox \"PC\""));
                Assert.DoesNotContain("TextBox \"Pixel Arcade\"", tree);
            }
            Assert.Contains("\"deviceType\":\"PC\"", again.Single(l => l.Contains("OnCommand") && l.Contains("editSourceInfo")));
            Assert.Equal(GameConsoleSources, list);
        }

        [Fact]
        public void WithTheVoiceGuideOnARowMoveIsSpokenAndOnceItIsSwitchedOffNone()
        {
            // The Voice Guide on in the settings seed: Down opens the system page, Right onto the TV's tile, Right onto the
            // game console's, whose spoken text has another program switch the Voice Guide off; then Left onto the TV's.
            string[] log = RunHomes("{}", "db/setting/accessibility/tts=1\n", GameConsoleSources, (run, l) =>
            {
                if (l.StartsWith("I/TTS") && l.Contains("Pixel Arcade"))
                {
                    string shared = Path.Combine(run, "vconf", "db_setting_accessibility_tts");
                    File.WriteAllText(shared + ".new", "0");
                    File.Move(shared + ".new", shared, true);
                }
            }, "VPTabMediaPage.cs: Alloc", l => { }, new[] { "wait 5000", "Down", "wait 1500", "Right", "wait 1000", "Right", "wait 3000", "Left", "wait 1000" });

            // The move onto the game console's tile reaches the text-to-speech client once; the one after the switch none.
            Assert.Single(log, l => l.StartsWith("I/TTS") && l.Contains("Pixel Arcade"));
            int off = Array.FindIndex(log, l => l.Contains("tts = FALSE"));
            int back = Array.FindIndex(log, l => l.Contains("FocusedTile : s/source.layer.hdmi@HDMI1 to s/source.layer.tv@TV"));
            Assert.InRange(off, 0, back);
            Assert.DoesNotContain(log.Skip(off), l => l.StartsWith("I/TTS"));
        }
    }
}
