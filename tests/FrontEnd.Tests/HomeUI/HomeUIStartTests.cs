using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Microsoft.Data.Sqlite;
using Xunit;

namespace FrontEnd.Tests.HomeUI
{
    /// <summary>The home UI started as a program (its Main on the headless loop) with the boot launch request: it takes
    /// the request (a cold boot), builds its full view (the sidebar with its category list, the category and system
    /// layouts) and asks its presentation data for the first screen (s/firstscreen). It gets two seconds of its loop, then
    /// is told to exit; its worker threads keep the process, which is ended here once the loop's end is logged. The first
    /// screen tree it reads is written first by the sidebar home (035, with the home components' package), as on a boot.</summary>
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

        // The sidebar home run for two seconds of its loop: it writes the first screen tree into its sqlite.db. The
        // media home's page of the home category (d/media.category, which the home opens first) is written here as its
        // presentation would: a fixed row with an app launcher tile (075) and an EPG genre tile (074).
        private static void RunSidebar()
        {
            Directory.CreateDirectory("/home/owner/apps_rw/com.quavilor.tv.home.sidebar/shared/trusted");
            string media = "/home/owner/apps_rw/com.quavilor.tv.home.media/shared/trusted";
            Directory.CreateDirectory(media);
            File.Delete(Path.Combine(media, "sqlite.db"));
            SQLitePCL.raw.SetProvider(new SQLitePCL.SQLite3Provider_sqlite3());
            using (var db = new SqliteConnection("Data Source=" + Path.Combine(media, "sqlite.db") + ";Pooling=False"))
            {
                db.Open();
                using var cmd = db.CreateCommand();
                cmd.CommandText = "CREATE TABLE TableEntity (parentUID integer, componentID varchar, visible integer, childEntityList varchar, childElementList varchar, elementCount integer, elementIndex integer, elementID varchar, UIJson varchar, elementFocusable integer, menuItemCount integer, childMenuItemList varchar, UID integer primary key autoincrement not null);"
                    + "CREATE TABLE TableElement (entityUID integer, elementID varchar, UIJson varchar, elementFocusable integer, menuItemCount integer, childMenuItemList varchar, UID integer primary key autoincrement not null);"
                    + "CREATE TABLE TableMenuItem (entityUID integer, elementUID integer, menuItemID varchar, TitleType integer, Title varchar, TitleImage varchar, enable integer, visible integer, VoiceType integer, SelectLoadingTime integer, UID integer primary key autoincrement not null);";
                cmd.ExecuteNonQuery();
                foreach (var (parent, id, children, ui) in new[]
                {
                    (0, "d/media.category", "2", "{\"title\":\"Home\",\"type\":\"TabMediaLayer\"}"),
                    (1, "s/media.row", "3", "{\"title\":\"Apps\",\"type\":\"Layer\",\"fixed_position\":true}"),
                    (2, "s/media.row.layer", "4_5", "{\"title\":\"Apps\",\"type\":\"Layer\"}"),
                    (3, "s/media.app", null, "{\"title\":\"Sample app\",\"type\":\"IconTitleLauncher\"}"),
                    (3, "s/epg.genre@Drama", null, "{\"title\":\"Drama\",\"type\":\"VPEPGGenreTile\",\"genre_id\":\"5\"}"),
                })
                {
                    cmd.CommandText = "INSERT INTO TableEntity (parentUID, componentID, visible, childEntityList, elementCount, elementIndex, UIJson, elementFocusable, menuItemCount) VALUES ($parent, $id, 1, $children, 1, 0, $ui, 1, 0)";
                    cmd.Parameters.Clear();
                    cmd.Parameters.AddWithValue("$parent", parent);
                    cmd.Parameters.AddWithValue("$id", id);
                    cmd.Parameters.AddWithValue("$children", (object)children ?? DBNull.Value);
                    cmd.Parameters.AddWithValue("$ui", ui);
                    cmd.ExecuteNonQuery();
                }
            }
            File.WriteAllText(Path.Combine(media, "db_ready"), "");
            var start = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardError = true, RedirectStandardOutput = true, UseShellExecute = false };
            start.Environment["TV_RUN_DIR"] = RunFolder.Fresh();
            start.ArgumentList.Add("exec");
            start.ArgumentList.Add(ProgramPath("035_ComQuavilorTVHomeSidebar", "Com.Quavilor.TV.Home.Sidebar.dll"));
            var terminated = new System.Threading.ManualResetEventSlim();
            using (Process program = Process.Start(start))
            {
                program.OutputDataReceived += (s, e) => { };
                program.ErrorDataReceived += (s, e) => { if (e.Data != null && e.Data.Contains("> Terminated Com.Quavilor.TV.Home.Sidebar")) terminated.Set(); };
                program.BeginOutputReadLine();
                program.BeginErrorReadLine();
                program.StandardInput.WriteLine("wait 2000");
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

        [Fact]
        public void StartedWithTheSidebarHomeItsRequestsReachTheSidebarsService()
        {
            File.WriteAllText("/run/.wm_ready", "");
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
        // its log (standard error and output) and its tree lines (standard output).
        private static (string log, string tree) RunHome(params string[] input)
        {
            // The program waits for the window manager's ready marker before it runs.
            File.WriteAllText("/run/.wm_ready", "");
            RunSidebar();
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
                    if (e.Data.Contains("> Terminated Tizen.Tv.App.CoBA.Edenview.NUI"))
                    {
                        terminated.Set();
                    }
                };
                program.BeginOutputReadLine();
                program.BeginErrorReadLine();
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
            var (all, tree) = RunHome("wait 2000", "tree");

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
        public void KeysMoveTheFocusFromTheSidebarIntoTheCategoryPageWhoseTileSendsItsLaunch()
        {
            var (all, tree) = RunHome("wait 2000", "tree", "Right", "wait 500", "Right", "wait 500", "tree", "Return", "wait 500");

            string[] trees = tree.Split("FSRootLayout categoryRootLayout");
            Assert.Equal(3, trees.Length);
            // At start the sidebar's home category has the focus and its page (076) shows the row's tiles (075, 074).
            Assert.StartsWith("\"Home m main\"", trees[1].Split("CategoryTileView *")[1].Split("TextBox title ")[1]);
            Assert.Contains("TextBox \"Sample app\"", trees[1]);
            Assert.Contains("TextBox \"Drama\"", trees[1]);
            // Right goes into the page, onto its row's list; Right again to the EPG tile, whose Return sends its launch.
            Assert.Contains("FSNList [LayerView_0].list *", trees[2]);
            Assert.DoesNotContain("CategoryTileView *", trees[2]);
            Assert.Contains("launch request: app http://quavilor.com/tv/appcontrol/operation/epg", all);
            Assert.Contains("genre_id=5", all);
        }
    }
}
