/*
 * Runs the media home as a child `dotnet` process, and in later tests the sidebar and home UI
 * beside it. Each test steers the programs by writing commands to their standard input and waits
 * on marker lines from their output to know when each stage has happened. Once the programs have
 * exited or been killed, it opens the media home's SQLite database read-only and checks the
 * `TableEntity` rows written. The tests share fixed folders whose database and ready marker they
 * delete before each run, and sit in one xUnit collection so they never run in parallel with
 * others in it. `ProgramPath`, `Packages`, `Start` and `SeedHomes` build the dll paths, temporary
 * folders and processes the tests use, and callers delete what they return.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Microsoft.Data.Sqlite;
using Xunit;

namespace FrontEnd.Tests.HomeMedia
{
    /// <summary>The media home started as a program (030's CoBA.Initialize/Start over ImplViewDB.dll), with a packages
    /// folder that holds its own package beside the build's, its first screen tree read back from its database.</summary>
    [Collection("ViewDB")]
    public class HomeMediaStartTests
    {
        /// <summary>
        /// The media home's trusted folder, where the program writes `sqlite.db` and the `db_ready`
        /// marker; tests delete both first so what they read comes from their own run.
        /// </summary>
        private const string Trusted = "/home/owner/apps_rw/com.quavilor.tv.home.media/shared/trusted";

        /// <summary>
        /// Maps this test assembly's output folder onto a sibling project's output. For example, an
        /// output of `&lt;root&gt;/tests/FrontEnd.Tests/bin/Debug/net8.0` gives framework `net8.0`
        /// and configuration `Debug`, so the result is
        /// `&lt;root&gt;/&lt;folder&gt;/bin/Debug/net8.0/&lt;dll&gt;`. The programs must therefore
        /// be built with the same configuration and target framework as the tests.
        /// </summary>
        private static string ProgramPath(string folder = "034_ComQuavilorTVHomeMedia", string dll = "Com.Quavilor.TV.Home.Media.dll")
        {
            // `TrimEnd` drops the trailing separator `BaseDirectory` carries, so `GetFileName`
            // returns the last folder's name rather than an empty string.
            string output = AppContext.BaseDirectory.TrimEnd('/');
            string framework = Path.GetFileName(output);
            string configuration = Path.GetFileName(Path.GetDirectoryName(output));
            string root = output;
            // Walks up one folder at a time until one holds `FrontEnd.sln`, the root the project
            // folders sit under.
            while (!File.Exists(Path.Combine(root, "FrontEnd.sln")))
            {
                root = Path.GetDirectoryName(root);
            }
            return Path.Combine(root, folder, "bin", configuration, framework, dll);
        }

        // A copy of the build's packages folder that also holds the given apps' packages.
        internal static string Packages(params string[] apps)
        {
            // The GUID in `N` form gives each call its own folder, so repeated or concurrent calls
            // never share one; the caller deletes it recursively when done.
            string packages = Path.Combine(Path.GetTempPath(), "tv-packages-" + Guid.NewGuid().ToString("N"));
            // `TV_PACKAGES_DIR` of the test process must name the build's packages folder; each
            // file keeps its path relative to it, and its subfolders are created before the copy.
            string built = Environment.GetEnvironmentVariable("TV_PACKAGES_DIR");
            foreach (string file in Directory.GetFiles(built, "*", SearchOption.AllDirectories))
            {
                string copy = Path.Combine(packages, Path.GetRelativePath(built, file));
                Directory.CreateDirectory(Path.GetDirectoryName(copy));
                File.Copy(file, copy);
            }
            // Each app id gets a folder of that name whose `package.ini` marks it as a dotnet tpk
            // labelled with the id itself.
            foreach (string app in apps)
            {
                Directory.CreateDirectory(Path.Combine(packages, app));
                File.WriteAllText(Path.Combine(packages, app, "package.ini"), "type=tpk\napptype=dotnet\nlabel=" + app + "\n");
            }
            return packages;
        }

        [Fact]
        public void StartedProgramWritesTheMediaCategoryAndItsRows()
        {
            // The folder is created first because `File.Delete` throws when the folder is missing,
            // but not when only the file is.
            Directory.CreateDirectory(Trusted);
            File.Delete(Path.Combine(Trusted, "sqlite.db"));
            File.Delete(Path.Combine(Trusted, "db_ready"));
            string packages = Packages("com.quavilor.tv.home.media");

            // Standard input carries the program's commands; both output streams are redirected
            // and read so the child never blocks on a full pipe.
            var start = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardError = true, RedirectStandardOutput = true, UseShellExecute = false };
            // A run folder of its own from `RunFolder.Fresh`, and `TV_PACKAGES_DIR` pointing the
            // program at the copy that also holds the media home's package.
            start.Environment["TV_RUN_DIR"] = RunFolder.Fresh();
            start.Environment["TV_PACKAGES_DIR"] = packages;
            start.ArgumentList.Add("exec");
            start.ArgumentList.Add(ProgramPath());
            var log = new System.Collections.Concurrent.ConcurrentQueue<string>();
            var terminated = new System.Threading.ManualResetEventSlim();
            using (Process program = Process.Start(start))
            {
                // Standard output is drained by an empty handler; only standard error carries the
                // lines this test looks at.
                program.OutputDataReceived += (s, e) => { };
                program.ErrorDataReceived += (s, e) =>
                {
                    // A null line marks the end of the stream.
                    if (e.Data == null)
                    {
                        return;
                    }
                    log.Enqueue(e.Data);
                    // The termination line shows the program has acted on `exit`; every line is
                    // kept for the failure message.
                    if (e.Data.Contains("> Terminated Com.Quavilor.TV.Home.Media"))
                    {
                        terminated.Set();
                    }
                };
                program.BeginOutputReadLine();
                program.BeginErrorReadLine();
                // The program waits 3000 ms, then exits; closing input tells it no further
                // commands come.
                program.StandardInput.WriteLine("wait 3000");
                program.StandardInput.WriteLine("exit");
                program.StandardInput.Close();
                // Up to 90 s for the termination line, then 3 s for the process to end before it
                // is killed. The `WaitForExit` without a timeout also waits for the redirected
                // streams' handlers to finish.
                bool ended = terminated.Wait(90000);
                if (!program.WaitForExit(3000))
                {
                    program.Kill();
                }
                program.WaitForExit();
                // The packages copy is deleted before asserting, so a failing assert still leaves
                // no folder behind; the message shows up to 40 `E/` or exception lines.
                Directory.Delete(packages, true);
                Assert.True(ended, string.Join("\n", log.Where(l => l.StartsWith("E/") || l.Contains("Exception")).Take(40)));
            }

            // `db_ready` is the program's mark that its database has been written.
            Assert.True(File.Exists(Path.Combine(Trusted, "db_ready")));
            // Chooses the system sqlite3 library for `Microsoft.Data.Sqlite`; `Pooling=False` lets
            // the file be closed when the connection is disposed.
            SQLitePCL.raw.SetProvider(new SQLitePCL.SQLite3Provider_sqlite3());
            using (var db = new SqliteConnection("Data Source=" + Path.Combine(Trusted, "sqlite.db") + ";Mode=ReadOnly;Pooling=False"))
            {
                db.Open();
                // Each row's UID mapped to its parent UID and component id, so parents can be
                // followed in memory.
                var rows = new Dictionary<long, (long parent, string component)>();
                using (var cmd = db.CreateCommand())
                {
                    cmd.CommandText = "SELECT UID, parentUID, componentID FROM TableEntity";
                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            rows[reader.GetInt64(0)] = (reader.GetInt64(1), reader.GetString(2));
                        }
                    }
                }
                // `Single` throws unless exactly one row has the category's component; that row's
                // parent must be the first-screen row.
                var category = rows.Single(r => r.Value.component == "d/media.category");
                Assert.Equal("s/firstscreen", rows[category.Value.parent].component);
                // 008's recent row sits in the category's home tab.
                var recent = rows.Single(r => r.Value.component == "d/recent.row@OnNow");
                // Follows parent links upward until it reaches the category or UID 0. For example,
                // recent row → tab → category ends with `up` equal to the category's UID; reaching
                // 0 first fails the assert.
                long up = recent.Value.parent;
                while (up != category.Key && up != 0)
                {
                    up = rows[up].parent;
                }
                Assert.Equal(category.Key, up);
            }
        }

        /// <summary>
        /// The same channel file is used by two starts on one run folder, and both starts must give
        /// the same two default tiles in the database.
        /// </summary>
        [Fact]
        public void OnNowChannelTilesCarryTheirChannelOnTheFirstStartAndTheNext()
        {
            // A channel file of our own (DVB-T channels, read by 060's channel cache); 2002 is on screen, so the On Now
            // row's default tiles are the other two. No channel cache of an earlier run is left for the first start.
            Directory.CreateDirectory(Trusted);
            File.Delete(Path.Combine(Trusted, "sqlite.db"));
            File.Delete(Path.Combine(Trusted, "db_ready"));
            string data = "/home/owner/apps_rw/com.quavilor.tv.home.media/data";
            foreach (string cache in Directory.Exists(data) ? Directory.GetFiles(data, ".tvserviceCache*") : new string[0])
            {
                File.Delete(cache);
            }
            // A GUID-named temporary file, deleted in the `finally`. The assert shows how each
            // channel line maps to a tile: the line for 2001 gives the tile id ending `.2001` and
            // subtitle `21-1`, its second and third fields joined by a dash.
            string channels = Path.Combine(Path.GetTempPath(), "tv-channels-" + Guid.NewGuid().ToString("N") + ".txt");
            File.WriteAllText(channels, "source 1\ncurrent 2002\nchannel 2001 21 1 22 Harbour One\nchannel 2002 22 1 22 Valley News\nchannel 2003 23 1 22 Summit Sports\n");
            string packages = Packages("com.quavilor.tv.home.media");
            // One run folder and one packages copy serve both starts, so the second start finds
            // what the first left there.
            string run = RunFolder.Fresh();
            try
            {
                // Two starts, checked the same way; a failure message names which start it was.
                for (int start = 1; start <= 2; start++)
                {
                    var info = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardError = true, RedirectStandardOutput = true, UseShellExecute = false };
                    info.Environment["TV_RUN_DIR"] = run;
                    info.Environment["TV_PACKAGES_DIR"] = packages;
                    info.Environment["TVS_CHANNELS"] = channels;
                    info.ArgumentList.Add("exec");
                    info.ArgumentList.Add(ProgramPath());
                    var added = new System.Collections.Concurrent.ConcurrentDictionary<string, bool>();
                    var both = new System.Threading.ManualResetEventSlim();
                    var terminated = new System.Threading.ManualResetEventSlim();
                    using (Process program = Process.Start(info))
                    {
                        program.OutputDataReceived += (s, e) => { };
                        program.ErrorDataReceived += (s, e) =>
                        {
                            // `TryAdd` ignores a repeated identical line, so `both` is set only
                            // when a second, different default-tile `AddItem` line ending in
                            // `[END]` arrives.
                            if (e.Data != null && e.Data.Contains("AddItem ID:s/livetv.default_pig@") && e.Data.Contains("[END]") && added.TryAdd(e.Data, true) && added.Count == 2)
                            {
                                both.Set();
                            }
                            if (e.Data != null && e.Data.Contains("> Terminated Com.Quavilor.TV.Home.Media"))
                            {
                                terminated.Set();
                            }
                        };
                        program.BeginOutputReadLine();
                        program.BeginErrorReadLine();
                        // The first start reads the channels once 060's cache syncs (60 s, then the service's ready
                        // marker and 5 s); the next has them from that cache at once.
                        both.Wait(120000);
                        // The presentation writes its database in batches.
                        program.StandardInput.WriteLine("wait 3000");
                        program.StandardInput.WriteLine("exit");
                        program.StandardInput.Close();
                        // The wait's result is not asserted; a program still running 3 s later is
                        // killed.
                        terminated.Wait(30000);
                        if (!program.WaitForExit(3000))
                        {
                            program.Kill();
                        }
                        program.WaitForExit();
                    }
                    // Checked only after the process has ended, so the assert never leaves a
                    // program running.
                    Assert.True(both.IsSet, "start " + start);

                    SQLitePCL.raw.SetProvider(new SQLitePCL.SQLite3Provider_sqlite3());
                    // `using var` closes the connection at the end of each iteration, before the
                    // next start writes the database.
                    using var db = new SqliteConnection("Data Source=" + Path.Combine(Trusted, "sqlite.db") + ";Mode=ReadOnly;Pooling=False");
                    db.Open();
                    using var cmd = db.CreateCommand();
                    // `ORDER BY componentID` fixes the list's order for the sequence comparison:
                    // the id ending `.2001` sorts before `.2003`.
                    cmd.CommandText = "SELECT componentID, UIJson FROM TableEntity WHERE componentID LIKE 's/livetv.default_pig@%' ORDER BY componentID";
                    var tiles = new List<string>();
                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            var json = System.Text.Json.JsonDocument.Parse(reader.GetString(1)).RootElement;
                            // Each entry joins id, `subtitle` and `subtitle2` with spaces;
                            // `GetProperty` throws if either property is missing.
                            tiles.Add(reader.GetString(0) + " " + json.GetProperty("subtitle").GetString() + " " + json.GetProperty("subtitle2").GetString());
                        }
                    }
                    // The tile of 2002, the current channel, must be absent, leaving exactly the
                    // other two.
                    Assert.Equal(new[] { "s/livetv.default_pig@TV.Default.0-0.2001 21-1 Harbour One", "s/livetv.default_pig@TV.Default.0-0.2003 23-1 Summit Sports" }, tiles);
                }
            }
            finally
            {
                // Runs whether or not an assert failed, removing the channel file, packages copy
                // and run folder.
                File.Delete(channels);
                Directory.Delete(packages, true);
                Directory.Delete(run, true);
            }
        }

        // A program of the home started on the shared run folder with its app id, its log lines kept; set when a line
        // holds the text looked for.
        private static Process Start(string program, string dll, string appId, string run, string packages, string apps, System.Collections.Concurrent.ConcurrentQueue<string> log, string lookFor, System.Threading.ManualResetEventSlim seen, params string[] args)
        {
            // `TV_APP_ID` sets the app id the program runs as, `WAS_APPS_FILE` names the
            // downloadable apps' file, and `VCONF_INI` names the settings file `SeedHomes` wrote
            // into the run folder.
            var start = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardError = true, RedirectStandardOutput = true, UseShellExecute = false };
            start.Environment["TV_RUN_DIR"] = run;
            start.Environment["TV_PACKAGES_DIR"] = packages;
            start.Environment["TV_APP_ID"] = appId;
            start.Environment["WAS_APPS_FILE"] = apps;
            start.Environment["VCONF_INI"] = Path.Combine(run, "vconf.ini");
            start.ArgumentList.Add("exec");
            start.ArgumentList.Add(ProgramPath(program, dll));
            // Extra arguments follow the dll path, so they reach the program as its own arguments.
            foreach (string arg in args)
            {
                start.ArgumentList.Add(arg);
            }
            Process process = Process.Start(start);
            process.OutputDataReceived += (s, e) => { };
            // The event stays set once set, so a marker line seen before the caller waits is not
            // lost.
            process.ErrorDataReceived += (s, e) =>
            {
                if (e.Data != null)
                {
                    log.Enqueue(e.Data);
                    if (e.Data.Contains(lookFor))
                    {
                        seen.Set();
                    }
                }
            };
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
            // Reading has already begun; the caller must send `exit`, wait for the process and
            // dispose it.
            return process;
        }

        // The three homes' seed, as after a boot: their databases, the media launcher's cache and the first-screen mark
        // gone, the ready marks set, the downloadable apps' database (appLines), the packages and a run folder whose
        // settings have the disclaimer agreed (034 then writes its tabs and their rows).
        private static string SeedHomes(string appLines, out string apps, out string packages)
        {
            // The sidebar's trusted folder, whose database is removed so the sidebar also starts
            // without one.
            string sidebarTrusted = "/home/owner/apps_rw/com.quavilor.tv.home.sidebar/shared/trusted";
            Directory.CreateDirectory(Trusted);
            Directory.CreateDirectory(sidebarTrusted);
            string data = "/home/owner/apps_rw/com.quavilor.tv.home.media/data";
            // The files and caches an earlier run may have left; `Concat` adds any
            // `.appLayerCache*` files when the data folder exists.
            foreach (string file in new[] { Path.Combine(Trusted, "sqlite.db"), Path.Combine(Trusted, "db_ready"), Path.Combine(sidebarTrusted, "sqlite.db"), "/tmp/firstscreen_done" }
                .Concat(Directory.Exists(data) ? Directory.GetFiles(data, ".appLayerCache*") : new string[0]))
            {
                File.Delete(file);
            }
            // Empty ready marks under `/run`; the test needs write access there.
            File.WriteAllText("/run/.amd_ready", "");
            File.WriteAllText("/run/.wm_ready", "");
            // A GUID-named tab-separated apps file returned through `apps` for the caller to
            // delete.
            apps = Path.Combine(Path.GetTempPath(), "tv-apps-" + Guid.NewGuid().ToString("N") + ".tsv");
            File.WriteAllText(apps, appLines);
            packages = Packages("com.quavilor.tv.home.media");
            string run = RunFolder.Fresh();
            Directory.CreateDirectory(run);
            // Starts from the home UI's own `vconf.ini` in its build output folder, found beside
            // its dll, and appends a line setting the disclaimer as agreed.
            File.WriteAllText(Path.Combine(run, "vconf.ini"), File.ReadAllText(Path.Combine(Path.GetDirectoryName(ProgramPath("010_TizenTV", "Tizen.Tv.App.CoBA.Edenview.NUI.dll")), "vconf.ini"))
                + "\ndb/homedatacontrol/disclaimeragrees={\"tnc\":\"TRUE\",\"pp\":\"TRUE\"}\n");
            // Returns the run folder; the caller deletes it, together with `apps` and `packages`.
            return run;
        }

        [Fact]
        public void AnInstalledAppAddedToTheRunningMediaHomeIsWrittenToItsLauncherOnceTheHomeUIAnswersItsPageRequestAndTheHomeUIFocusesIt()
        {
            // The three home programs run on one run folder, as after a boot; the media home is then sent an app to add
            // (as the sidebar's add-to-home launches it), an app of the downloadable apps' database.
            string run = SeedHomes("3201700000042\tweb.mytube\tMy Tube\t3.1.0\tMyTube\tmytube\n", out string apps, out string packages);
            var log = new System.Collections.Concurrent.ConcurrentQueue<string>();
            var ignored = new System.Collections.Concurrent.ConcurrentQueue<string>();
            var added = new System.Threading.ManualResetEventSlim();
            var rows = new System.Threading.ManualResetEventSlim();
            var page = new System.Threading.ManualResetEventSlim();
            var ready = new System.Threading.ManualResetEventSlim();
            var shown = new System.Threading.ManualResetEventSlim();
            var drawn = new System.Threading.ManualResetEventSlim();
            var moved = new System.Threading.ManualResetEventSlim();
            var tree = new System.Collections.Concurrent.ConcurrentQueue<string>();
            var programs = new List<Process>();
            try
            {
                // The media home's lines go to `log`, with `rows` set once its database is
                // generated. The sidebar's lines are discarded, with `ready` set once it finishes
                // its setup.
                programs.Add(Start("034_ComQuavilorTVHomeMedia", "Com.Quavilor.TV.Home.Media.dll", "com.quavilor.tv.home.media", run, packages, apps, log, "db_ready(138) > {0} is generated", rows));
                programs.Add(Start("035_ComQuavilorTVHomeSidebar", "Com.Quavilor.TV.Home.Sidebar.dll", "com.quavilor.tv.home.sidebar", run, packages, apps, ignored, "Create SourceAppManager END", ready));
                ready.Wait(90000);
                rows.Wait(90000);
                // Started only after the other two are ready or their 90 s waits run out. It gets
                // boot arguments naming the sidebar as the previous app, and `page` is set when
                // its media page is allocated.
                programs.Add(Start("010_TizenTV", "Tizen.Tv.App.CoBA.Edenview.NUI.dll", "com.quavilor.tv.csfs", run, packages, apps, ignored, "VPTabMediaPage.cs: Alloc", page, "entry_point=booting", "__TVCONTEXT_PREV_APP__=com.quavilor.tv.home.sidebar"));
                page.Wait(90000);
                // Cleared so the failure message shows only lines written after the home UI
                // started.
                log.Clear();
                // These handlers are added after `Start` began reading, so they see only later
                // lines; the `tree` dumps arrive on standard output.
                programs[2].OutputDataReceived += (s, e) =>
                {
                    if (e.Data != null)
                    {
                        tree.Enqueue(e.Data);
                        if (e.Data.StartsWith("FSRootLayout categoryRootLayout"))
                        {
                            drawn.Set();
                        }
                    }
                };
                programs[2].ErrorDataReceived += (s, e) =>
                {
                    if (e.Data != null && e.Data.Contains("AddEntity d/webapp@3201700000042"))
                    {
                        shown.Set();
                    }
                    // The home UI's move of the focus onto the new tile, the media home's request after the add.
                    if (e.Data != null && e.Data.Contains("TryRequesetMove") && e.Data.EndsWith("> RequsetMove"))
                    {
                        moved.Set();
                    }
                };
                // Added while the home UI shows the media page (its rows drawn).
                programs[2].StandardInput.WriteLine("wait 5000");
                programs[2].StandardInput.WriteLine("tree");
                drawn.Wait(30000);
                // Attached just before the add so that only its own `AddItem` line sets `added`.
                programs[0].ErrorDataReceived += (s, e) =>
                {
                    if (e.Data != null && e.Data.Contains("AddItem ID:d/webapp@3201700000042"))
                    {
                        added.Set();
                    }
                };
                // The add-to-home command sent to the media home, with the app's id from the apps
                // file.
                programs[0].StandardInput.WriteLine("appcontrol addToHomeType=app addToHomeId=3201700000042");
                // The add waits for the home UI's answer to its page request (RESPONSE_LOAD_PAGE).
                added.Wait(60000);
                shown.Wait(30000);
                // The move is retried on the home UI's timers, which run during a wait.
                programs[2].StandardInput.WriteLine("wait 5000");
                moved.Wait(30000);
                // Cleared so the assert sees only the dump taken after the focus move.
                tree.Clear();
                programs[2].StandardInput.WriteLine("tree");
                // Each program is told to exit; the `finally` gives each 5 s before killing it.
                foreach (Process program in programs)
                {
                    program.StandardInput.WriteLine("exit");
                    program.StandardInput.Close();
                }
            }
            finally
            {
                foreach (Process program in programs)
                {
                    if (!program.WaitForExit(5000))
                    {
                        program.Kill();
                    }
                    program.WaitForExit();
                    program.Dispose();
                }
                File.Delete(apps);
                Directory.Delete(packages, true);
                Directory.Delete(run, true);
            }
            // The failure message shows up to 40 media home lines about the web app or the page
            // request and answer.
            Assert.True(added.IsSet, string.Join("\n", log.Where(l => l.Contains("webapp@") || l.Contains("RESPONSE_LOAD_PAGE") || l.Contains("RequestLoadPage")).Take(40)));
            // The home UI hears of the new tile from the media home and moves the focus onto it: a row of its page
            // holds the focus after.
            Assert.True(shown.IsSet);
            Assert.True(moved.IsSet);
            // A trailing ` *` marks the focused view in a tree dump, so a launcher row's list must
            // carry it.
            Assert.Contains(tree, l => l.Trim().StartsWith("FSNList [LayerView_") && l.EndsWith(" *"));

            SQLitePCL.raw.SetProvider(new SQLitePCL.SQLite3Provider_sqlite3());
            using (var db = new SqliteConnection("Data Source=" + Path.Combine(Trusted, "sqlite.db") + ";Mode=ReadOnly;Pooling=False"))
            {
                db.Open();
                using var cmd = db.CreateCommand();
                // The self-join gives the parent's component id beside the tile's UI JSON.
                cmd.CommandText = "SELECT p.componentID, e.UIJson FROM TableEntity e JOIN TableEntity p ON p.UID = e.parentUID WHERE e.componentID = 'd/webapp@3201700000042'";
                using var reader = cmd.ExecuteReader();
                Assert.True(reader.Read());
                // The tile sits in the media launcher, titled from the apps' database.
                Assert.Equal("d/launcher.layer", reader.GetString(0));
                Assert.Equal("My Tube", System.Text.Json.JsonDocument.Parse(reader.GetString(1)).RootElement.GetProperty("title").GetString());
            }
        }

        [Fact]
        public void HoldingOKOnALauncherAppTileOpensItsMenuWhoseRemovePopupOpensOnCancelAndWhoseRemoveTakesTheTileOutOfTheRowAndOfTheMediaHomesDataForGood()
        {
            // The three homes on one run folder, two apps added to the media launcher (the home UI focuses the last).
            string run = SeedHomes("3201700000042\tweb.mytube\tMy Tube\t3.1.0\tMyTube\tmytube\n3201700000043\tweb.newsnow\tNews Now\t1.0.0\tNewsNow\tnewsnow\n", out string apps, out string packages);
            var log = new System.Collections.Concurrent.ConcurrentQueue<string>();
            var tree = new System.Collections.Concurrent.ConcurrentQueue<string>();
            var rows = new System.Threading.ManualResetEventSlim();
            var ready = new System.Threading.ManualResetEventSlim();
            var page = new System.Threading.ManualResetEventSlim();
            var ended = new System.Threading.ManualResetEventSlim();
            var again = new System.Threading.ManualResetEventSlim();
            var programs = new List<Process>();
            // Filled inside the `try` and asserted after cleanup, so the asserts never run while
            // the programs are still alive.
            List<string> before = null, after = null;
            // Reads every `d/webapp@` component id in the media home's database, in no set order,
            // with its own read-only connection.
            List<string> Tiles()
            {
                SQLitePCL.raw.SetProvider(new SQLitePCL.SQLite3Provider_sqlite3());
                using var db = new SqliteConnection("Data Source=" + Path.Combine(Trusted, "sqlite.db") + ";Mode=ReadOnly;Pooling=False");
                db.Open();
                using var cmd = db.CreateCommand();
                cmd.CommandText = "SELECT componentID FROM TableEntity WHERE componentID LIKE 'd/webapp@%'";
                using var reader = cmd.ExecuteReader();
                var tiles = new List<string>();
                while (reader.Read())
                {
                    tiles.Add(reader.GetString(0));
                }
                return tiles;
            }
            try
            {
                programs.Add(Start("034_ComQuavilorTVHomeMedia", "Com.Quavilor.TV.Home.Media.dll", "com.quavilor.tv.home.media", run, packages, apps, log, "db_ready(138) > {0} is generated", rows));
                programs.Add(Start("035_ComQuavilorTVHomeSidebar", "Com.Quavilor.TV.Home.Sidebar.dll", "com.quavilor.tv.home.sidebar", run, packages, apps, new System.Collections.Concurrent.ConcurrentQueue<string>(), "Create SourceAppManager END", ready));
                ready.Wait(90000);
                rows.Wait(90000);
                programs.Add(Start("010_TizenTV", "Tizen.Tv.App.CoBA.Edenview.NUI.dll", "com.quavilor.tv.csfs", run, packages, apps, new System.Collections.Concurrent.ConcurrentQueue<string>(), "VPTabMediaPage.cs: Alloc", page, "entry_point=booting", "__TVCONTEXT_PREV_APP__=com.quavilor.tv.home.sidebar"));
                // The termination line is watched on both streams; standard output also feeds the
                // tree dumps.
                programs[2].OutputDataReceived += (s, e) => { if (e.Data != null) tree.Enqueue(e.Data); if (e.Data?.Contains("> Terminated com.quavilor.tv.csfs") ?? false) ended.Set(); };
                programs[2].ErrorDataReceived += (s, e) => { if (e.Data?.Contains("> Terminated com.quavilor.tv.csfs") ?? false) ended.Set(); };
                page.Wait(90000);
                programs[2].StandardInput.WriteLine("wait 5000");
                foreach (string id in new[] { "3201700000042", "3201700000043" })
                {
                    programs[0].StandardInput.WriteLine("appcontrol addToHomeType=app addToHomeId=" + id);
                    // Polls the media home's log for up to 600 × 100 ms = 60 s before the next
                    // add, so the two adds arrive in order; a timeout just moves on.
                    for (int i = 0; i < 600 && !log.Any(l => l.Contains("AddItem ID:d/webapp@" + id)); i++)
                    {
                        System.Threading.Thread.Sleep(100);
                    }
                    programs[2].StandardInput.WriteLine("wait 5000");
                }
                // Held OK opens the tile's menu; Down goes into it, XF86Back closes it. Held OK again, Down, OK on Remove: the
                // popup shows; Right on its last button, Cancel, then OK on it. Right onto the app tile, its menu, Remove, the
                // popup's Remove (Left onto it, OK); then Left to the row's first tile and on.
                foreach (string key in new[] { "hold Return 1500", "wait 1000", "tree", "Down", "wait 500", "XF86Back", "wait 1000", "tree",
                    "hold Return 1500", "wait 1000", "Down", "wait 500", "Return", "wait 2000", "Right", "wait 500", "tree", "Return", "wait 3000", "tree",
                    "Right", "wait 500", "hold Return 1500", "wait 1000", "Down", "wait 500", "Return", "wait 2000", "Left", "wait 500", "Return", "wait 3000", "tree",
                    "Left", "wait 500", "Left", "wait 500", "Left", "wait 1000", "tree", "exit" })
                {
                    // The keys go in one batch and run in order; the home UI handles `wait` and
                    // `tree` itself.
                    programs[2].StandardInput.WriteLine(key);
                }
                // Up to 120 s for the home UI to run all keys and reach `exit`.
                ended.Wait(120000);
                programs[2].WaitForExit(3000);
                // Read while the media home still runs, after the home UI has exited.
                before = Tiles();
                // The media home ended and started again reads its launcher from its cache.
                programs[0].StandardInput.WriteLine("exit");
                // Waits up to 300 × 100 ms = 30 s for the media home's termination line, then 3 s
                // more before killing it.
                for (int i = 0; i < 300 && !log.Any(l => l.Contains("> Terminated com.quavilor.tv.home.media")); i++)
                {
                    System.Threading.Thread.Sleep(100);
                }
                if (!programs[0].WaitForExit(3000))
                {
                    programs[0].Kill();
                }
                // A fresh media home on the same run folder, logging into the same `log`; `again`
                // is set only by a new termination line.
                programs.Add(Start("034_ComQuavilorTVHomeMedia", "Com.Quavilor.TV.Home.Media.dll", "com.quavilor.tv.home.media", run, packages, apps, log, "> Terminated com.quavilor.tv.home.media", again));
                programs[3].StandardInput.WriteLine("wait 3000");
                programs[3].StandardInput.WriteLine("exit");
                again.Wait(90000);
                programs[3].WaitForExit(3000);
                // The database as the restarted media home left it.
                after = Tiles();
            }
            finally
            {
                foreach (Process program in programs)
                {
                    // `Kill` on an exited process throws, hence the check; `WaitForExit` and
                    // `Dispose` follow in every case.
                    if (!program.HasExited)
                    {
                        program.Kill();
                    }
                    program.WaitForExit();
                    program.Dispose();
                }
                File.Delete(apps);
                Directory.Delete(packages, true);
                Directory.Delete(run, true);
            }
            // Six `tree` commands give six dumps, each starting with the root layout line, so the
            // split gives 7 parts. Part 0 is output before the first dump; parts 1 to 6 follow the
            // menu opening, Back, the popup's Right, Cancel, Remove and the Lefts.
            string[] trees = string.Join("\n", tree).Split("FSRootLayout categoryRootLayout");
            Assert.Equal(7, trees.Length);
            // The menu shows its Remove item; after XF86Back no menu shows and the row has the focus.
            Assert.Contains("ListOption MenuListOption", trees[1]);
            Assert.Contains("TextBox MainText \"Menu remove\"", trees[1]);
            // The Remove popup shows with the button 034 names focused, its Cancel, which Right leaves focused (the popup's
            // layer keeps the focus).
            Assert.Matches(@"""Btn cancel"" \*", trees[3]);
            // Closed by Cancel or by Remove, the popup leaves no popup, no menu and the row focused.
            foreach (string closed in new[] { trees[2], trees[4], trees[5] })
            {
                Assert.DoesNotContain("EdenMessage", closed);
                Assert.DoesNotContain("MenuListOption", closed);
                Assert.Matches(@"FSNList \[LayerView_\d+\]\.list \*", closed);
            }
            // The row's keys act: Left past its first tile gives the sidebar the focus.
            Assert.DoesNotMatch(@"FSNList \[LayerView_\d+\]\.list \*", trees[6]);
            Assert.Contains("CategoryTileView *", trees[6]);
            // The focused tile, the last added, is removed from the media home's data, also on its next start.
            Assert.Equal(new[] { "d/webapp@3201700000042" }, before);
            Assert.Equal(new[] { "d/webapp@3201700000042" }, after);
        }
    }
}
