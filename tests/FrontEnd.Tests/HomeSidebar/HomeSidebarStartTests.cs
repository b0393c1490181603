/*
 * Runs the sidebar home as a separate dotnet process and checks the screen tree it leaves in
 * sqlite.db under Trusted. Each test deletes that file and its ready marker, prepares its own
 * inputs, starts the program and watches its standard error for progress and termination lines. It
 * then writes a wait and an exit command to standard input and kills the process if it lingers.
 * Finally it reads TableEntity rows read-only and asserts on parents, children and UI JSON.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using FrontEnd.Tests.AmbientUtil;
using Microsoft.Data.Sqlite;
using Xunit;

namespace FrontEnd.Tests.HomeSidebar
{
    /// <summary>The sidebar home started as a program (its Main: CoBA.Initialize with its init data, CoBA.Start), its
    /// presentation ImplViewDB.dll loaded by BPIFactory from the packages folder the build fills (TV_PACKAGES_DIR of the
    /// test run), its screen tree read back from the database 036 writes. It runs apart from the other tests of 036's
    /// database, and gives the program two seconds of its loop (the tree is written on it) before it exits.</summary>
    [Collection("ViewDB")]
    public class HomeSidebarStartTests
    {
        /// <summary>
        /// Folder whose sqlite.db the program writes and the tests read back. Every test deletes
        /// sqlite.db and db_ready here before starting the program, so rows from an earlier run are
        /// never read.
        /// </summary>
        private const string Trusted = "/home/owner/apps_rw/com.quavilor.tv.home.sidebar/shared/trusted";

        /// <summary>
        /// Walks up from the test output folder until a folder holding FrontEnd.sln is found, then
        /// descends into the program project's bin folder using the configuration and framework
        /// folder names of the test build. For an output ending in bin/Debug/&lt;framework&gt;,
        /// framework is the last folder name and configuration is Debug.
        /// </summary>
        private static string ProgramPath()
        {
            // The program's own output folder, beside the tests' (bin/<configuration>/<framework>).
            string output = AppContext.BaseDirectory.TrimEnd('/');
            // The trailing slash is trimmed first so GetFileName returns the last folder name
            // rather than an empty string.
            string framework = Path.GetFileName(output);
            string configuration = Path.GetFileName(Path.GetDirectoryName(output));
            string root = output;
            while (!File.Exists(Path.Combine(root, "FrontEnd.sln")))
            {
                root = Path.GetDirectoryName(root);
            }
            return Path.Combine(root, "035_ComQuavilorTVHomeSidebar", "bin", configuration, framework, "Com.Quavilor.TV.Home.Sidebar.dll");
        }

        [Fact]
        public void StartedProgramWritesItsFirstScreenTreeThroughTheViewDBPresentation()
        {
            // CreateDirectory is a no-op when the folder exists, and the folder exists before the
            // deletes run, so a first run with no files needs no special case.
            Directory.CreateDirectory(Trusted);
            File.Delete(Path.Combine(Trusted, "sqlite.db"));
            File.Delete(Path.Combine(Trusted, "db_ready"));

            // Standard input carries the commands and standard error the log lines the test waits
            // on. Standard output is read too, with an empty handler, so its pipe is kept drained.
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
            // A concurrent queue is used because the error handler runs on another thread while
            // the test thread later reads the queue for the failure message.
            var log = new System.Collections.Concurrent.ConcurrentQueue<string>();
            // Set by the error handler when the termination line arrives; the test thread blocks
            // on it.
            var terminated = new System.Threading.ManualResetEventSlim();
            using (Process program = Process.Start(start))
            {
                program.OutputDataReceived += (s, e) => { };
                program.ErrorDataReceived += (s, e) =>
                {
                    if (e.Data == null)
                    {
                        return;
                    }
                    log.Enqueue(e.Data);
                    if (e.Data.Contains("> Terminated Com.Quavilor.TV.Home.Sidebar"))
                    {
                        terminated.Set();
                    }
                };
                program.BeginOutputReadLine();
                program.BeginErrorReadLine();
                // The wait command gives the program's loop two seconds to write the tree, and
                // exit then ends it. Closing standard input marks the end of the commands.
                program.StandardInput.WriteLine("wait 2000");
                program.StandardInput.WriteLine("exit");
                program.StandardInput.Close();
                // Wait returns false after 90 seconds without the termination line; the assertion
                // below then fails with the collected error lines.
                bool ended = terminated.Wait(90000);
                // Its main loop has ended; worker threads that still wait keep the process: it is ended here.
                if (!program.WaitForExit(3000))
                {
                    program.Kill();
                }
                program.WaitForExit();
                // The failure message keeps at most 40 log lines, taking those that start with E/
                // or mention Exception.
                Assert.True(ended, string.Join("\n", log.Where(l => l.StartsWith("E/") || l.Contains("Exception")).Take(40)));
            }

            // The system SQLite, as every SQLite user of the test process (a provider already frozen is kept).
            SQLitePCL.raw.SetProvider(new SQLitePCL.SQLite3Provider_sqlite3());
            // The database is opened read-only with pooling off, so no pooled connection stays
            // open on the file after the using block.
            using (var db = new SqliteConnection("Data Source=" + Path.Combine(Trusted, "sqlite.db") + ";Mode=ReadOnly;Pooling=False"))
            {
                db.Open();
                var rows = new List<(long uid, long parent, string component, string childList, string ui)>();
                using (var cmd = db.CreateCommand())
                {
                    // Rows come in ascending UID order, and the childList check below relies on
                    // that order.
                    cmd.CommandText = "SELECT UID, parentUID, componentID, childEntityList, UIJson FROM TableEntity ORDER BY UID";
                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // childEntityList and UIJson may be NULL in the table; they are kept
                            // as null instead of being read as strings.
                            rows.Add((reader.GetInt64(0), reader.GetInt64(1), reader.GetString(2), reader.IsDBNull(3) ? null : reader.GetString(3), reader.IsDBNull(4) ? null : reader.GetString(4)));
                        }
                    }
                }
                // Single fails the test if the first screen is missing or was written more than
                // once.
                var root = rows.Single(r => r.component == "s/firstscreen");
                Assert.Equal(0, root.parent);
                // The match includes the exact space after the colon, so it depends on how the
                // program formats its JSON.
                Assert.Contains("\"default_focus\": \"d/media.category\"", root.ui);
                var children = rows.Where(r => r.parent == root.uid).ToList();
                // childEntityList must be the children's UIDs joined by underscores in ascending
                // order; for example, children 5, 7 and 9 give 5_7_9. The order is ascending
                // because the rows were read ordered by UID.
                Assert.Equal(string.Join("_", children.Select(c => c.uid)), root.childList);
                // The first three children in UID order, and the last one checked below, fix both
                // ends of the child order.
                Assert.Equal(new[] { "d/tizenlogo", "s/home.layer.account", "s/searchtab" }, children.Take(3).Select(c => c.component));
                Assert.Contains("d/media.category", children.Select(c => c.component));
                Assert.Equal("d/logo", children.Last().component);
            }
        }

        [Fact]
        public void StartedProgramLoadsTheLayersAndTilesOfADHCategoryFromItsPreviewData()
        {
            // The category list comes from the content server (a server of this test, the sidebar's request 15 s after its
            // start), the preview rows from its CoBA database: a category of two layers (a tile of the second without data),
            // a category without children.
            const string Data = "/home/owner/apps_rw/com.quavilor.tv.home.sidebar/data/";
            // Both the output folder and the program's data folder are cleared (screen tree, ready
            // marker, preview database and cached category list), so nothing from an earlier run
            // is read back.
            Directory.CreateDirectory(Trusted);
            Directory.CreateDirectory(Data);
            File.Delete(Path.Combine(Trusted, "sqlite.db"));
            File.Delete(Path.Combine(Trusted, "db_ready"));
            File.Delete(Data + "coba.db");
            File.Delete(Data + ".categoryCache.1");
            // The local server answers every request with the same two categories. Their order
            // values put GardenPicks (1) ahead of EmptyShelf (2), although EmptyShelf comes first
            // in the reply.
            using var server = new AmbientServer((req, resp) => Task.FromResult(
                "{\"rsp\":{\"categories\":[{\"id\":\"d/dhcategory@EmptyShelf\",\"order\":2},{\"id\":\"d/dhcategory@GardenPicks\",\"order\":1}]}}"));
            SQLitePCL.raw.SetProvider(new SQLitePCL.SQLite3Provider_sqlite3());
            // coba.db is created fresh here, holding a preview table with the category tree the
            // program loads.
            using (var coba = new SqliteConnection("Data Source=" + Data + "coba.db;Pooling=False"))
            {
                coba.Open();
                using var cmd = coba.CreateCommand();
                cmd.CommandText = "CREATE TABLE preview (Id TEXT UNIQUE, Parent TEXT, Childs TEXT, Data TEXT)";
                cmd.ExecuteNonQuery();
                cmd.CommandText = "INSERT INTO preview VALUES ($id, $parent, $childs, $data)";
                // Each tuple holds Id, Parent, comma-separated Childs and title. GardenPicks has
                // layer L_Herbs (Basil, Mint) and layer L_Trees (Oak, T_Nodata). T_Nodata has no
                // row of its own, so it is the tile without data. EmptyShelf has no children, and
                // top-level rows have an empty Parent.
                foreach (var (id, parent, childs, title) in new[] { ("GardenPicks", "", "L_Herbs,L_Trees", "Garden Picks"), ("EmptyShelf", "", "", "Empty Shelf"),
                    ("L_Herbs", "GardenPicks", "Basil,Mint", "Herbs"), ("L_Trees", "GardenPicks", "Oak,T_Nodata", "Trees"), ("Basil", "L_Herbs", "", "Basil"), ("Mint", "L_Herbs", "", "Mint"), ("Oak", "L_Trees", "", "Oak") })
                {
                    cmd.Parameters.Clear();
                    cmd.Parameters.AddWithValue("$id", id);
                    cmd.Parameters.AddWithValue("$parent", parent);
                    cmd.Parameters.AddWithValue("$childs", childs);
                    cmd.Parameters.AddWithValue("$data", "{\"type\":\"MultiMediaLayer\",\"title\":\"" + title + "\",\"extension\":{}}");
                    cmd.ExecuteNonQuery();
                }
            }
            string run = RunFolder.Fresh();
            Directory.CreateDirectory(run);
            // The program's own vconf.ini is copied with two keys appended: the disclaimeragrees
            // value and the gpmurl/home key set to the local server's URI. VCONF_INI below points
            // the program at this file.
            File.WriteAllText(Path.Combine(run, "vconf.ini"), File.ReadAllText(Path.Combine(Path.GetDirectoryName(ProgramPath()), "vconf.ini"))
                + "\ndb/homedatacontrol/disclaimeragrees={\"tnc\":\"TRUE\",\"pp\":\"TRUE\"}\nrtc/db/comss/gpmurl/home=" + server.Uri + "\n");

            var start = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardError = true, RedirectStandardOutput = true, UseShellExecute = false };
            start.Environment["TV_RUN_DIR"] = run;
            start.Environment["VCONF_INI"] = Path.Combine(run, "vconf.ini");
            start.ArgumentList.Add("exec");
            start.ArgumentList.Add(ProgramPath());
            var terminated = new System.Threading.ManualResetEventSlim();
            var tileRun = new System.Threading.ManualResetEventSlim();
            using (Process program = Process.Start(start))
            {
                program.OutputDataReceived += (s, e) => { };
                program.ErrorDataReceived += (s, e) =>
                {
                    // The Oak tile's Run line shows the deepest tile with data has been reached.
                    // Comparing with == true also handles a null line without a separate check.
                    if (e.Data?.Contains("Run: d/dhcategory.layer.tile@Oak") == true)
                    {
                        tileRun.Set();
                    }
                    if (e.Data?.Contains("> Terminated Com.Quavilor.TV.Home.Sidebar") == true)
                    {
                        terminated.Set();
                    }
                };
                program.BeginOutputReadLine();
                program.BeginErrorReadLine();
                // The result is not checked; after 60 seconds the test goes on, and the database
                // assertions report whatever is missing.
                tileRun.Wait(60000);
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
            File.Delete(Data + ".categoryCache.1");
            File.Delete(Data + "coba.db");

            using (var db = new SqliteConnection("Data Source=" + Path.Combine(Trusted, "sqlite.db") + ";Mode=ReadOnly;Pooling=False"))
            {
                db.Open();
                var rows = new Dictionary<string, (long uid, long parent)>();
                using (var cmd = db.CreateCommand())
                {
                    // The LIKE prefix selects the category, layer and tile rows together.
                    cmd.CommandText = "SELECT componentID, UID, parentUID FROM TableEntity WHERE componentID LIKE 'd/dhcategory%'";
                    using var reader = cmd.ExecuteReader();
                    while (reader.Read())
                    {
                        rows[reader.GetString(0)] = (reader.GetInt64(1), reader.GetInt64(2));
                    }
                }
                // Returns the component ids whose parent UID equals the given component's UID,
                // sorted so the expected arrays can be written alphabetically. An id absent from
                // rows throws from rows[id].
                string[] ChildrenOf(string id) => rows.Where(r => r.Value.parent == rows[id].uid).Select(r => r.Key).OrderBy(k => k).ToArray();
                Assert.Equal(new[] { "d/dhcategory.layer@L_Herbs", "d/dhcategory.layer@L_Trees" }, ChildrenOf("d/dhcategory@GardenPicks"));
                Assert.Equal(new[] { "d/dhcategory.layer.tile@Basil", "d/dhcategory.layer.tile@Mint" }, ChildrenOf("d/dhcategory.layer@L_Herbs"));
                // T_Nodata has no preview row and gets no tile, so L_Trees has only Oak.
                Assert.Equal(new[] { "d/dhcategory.layer.tile@Oak" }, ChildrenOf("d/dhcategory.layer@L_Trees"));
                // The category with an empty Childs list must still be written, with no children
                // under it.
                Assert.Empty(ChildrenOf("d/dhcategory@EmptyShelf"));
                // At least one request must have reached the categories path with a query string.
                Assert.Contains(server.Requests, r => r.StartsWith("/home/v1/categories?"));
            }
        }

        [Fact]
        public void StartedProgramWritesASourcePreviewTileForEachConnectedSourceOfTheSourceList()
        {
            Directory.CreateDirectory(Trusted);
            File.Delete(Path.Combine(Trusted, "sqlite.db"));
            File.Delete(Path.Combine(Trusted, "db_ready"));
            // The OS marks the source service ready; the source list is this test's own.
            Directory.CreateDirectory("/run/user/5001");
            File.WriteAllText("/run/user/5001/source_service_ready", "");
            // A unique temporary file name keeps repeated runs from sharing a source list.
            string sources = Path.Combine(Path.GetTempPath(), "tv-sources-" + Guid.NewGuid().ToString("N") + ".json");
            // There are three sources: TV and HDMI1 are connected, HDMI2 is not. Edit names are
            // percent-encoded, so Bluray%20Player must become Bluray Player in the tile title.
            File.WriteAllText(sources, """
                [
                  {"sourceType": 0, "editName": "TV", "detectedName": "TV", "iconPath": "", "uniqueKey": "TV", "connectionState": true, "powerState": 1, "mbrActivityIndex": -2, "settingMethod": 0, "launcherFocusedIconPath": "", "launcherUnfocusedIconPath": "", "editState": 0},
                  {"sourceType": 13, "editName": "Bluray%20Player", "detectedName": "Bluray", "iconPath": "", "uniqueKey": "HDMI1", "connectionState": true, "powerState": 1, "mbrActivityIndex": -2, "settingMethod": 0, "launcherFocusedIconPath": "", "launcherUnfocusedIconPath": "", "editState": 0},
                  {"sourceType": 14, "editName": "HDMI%202", "detectedName": "", "iconPath": "", "uniqueKey": "HDMI2", "connectionState": false, "powerState": 2, "mbrActivityIndex": -2, "settingMethod": 0, "launcherFocusedIconPath": "", "launcherUnfocusedIconPath": "", "editState": 0}
                ]
                """);

            var start = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardError = true, RedirectStandardOutput = true, UseShellExecute = false };
            start.Environment["TV_RUN_DIR"] = RunFolder.Fresh();
            start.ArgumentList.Add("exec");
            start.ArgumentList.Add(ProgramPath());
            start.Environment["SOURCELIST_FILE"] = sources;
            var log = new System.Collections.Concurrent.ConcurrentQueue<string>();
            var terminated = new System.Threading.ManualResetEventSlim();
            var tileAdded = new System.Threading.ManualResetEventSlim();
            using (Process program = Process.Start(start))
            {
                program.OutputDataReceived += (s, e) => { };
                program.ErrorDataReceived += (s, e) =>
                {
                    if (e.Data != null)
                    {
                        log.Enqueue(e.Data);
                        if (e.Data.Contains("Add Item : s/source.layer.hdmi@HDMI1"))
                        {
                            tileAdded.Set();
                        }
                        if (e.Data.Contains("> Terminated Com.Quavilor.TV.Home.Sidebar"))
                        {
                            terminated.Set();
                        }
                    }
                };
                program.BeginOutputReadLine();
                program.BeginErrorReadLine();
                // Once the source layer has its tiles, two seconds of the loop write them.
                tileAdded.Wait(60000);
                program.StandardInput.WriteLine("wait 2000");
                program.StandardInput.WriteLine("exit");
                program.StandardInput.Close();
                bool ended = terminated.Wait(90000);
                if (!program.WaitForExit(3000))
                {
                    program.Kill();
                }
                program.WaitForExit();
                // The source list is deleted before the assertion, so a failed run does not leave
                // it behind.
                File.Delete(sources);
                Assert.True(ended, string.Join("\n", log.Where(l => l.StartsWith("E/") || l.Contains("Exception")).Take(40)));
            }

            SQLitePCL.raw.SetProvider(new SQLitePCL.SQLite3Provider_sqlite3());
            using (var db = new SqliteConnection("Data Source=" + Path.Combine(Trusted, "sqlite.db") + ";Mode=ReadOnly;Pooling=False"))
            {
                db.Open();
                var tiles = new Dictionary<string, string>();
                using (var cmd = db.CreateCommand())
                {
                    // The pattern matches only source layer ids that have an @ instance part,
                    // which are the per-source tiles.
                    cmd.CommandText = "SELECT componentID, UIJson FROM TableEntity WHERE componentID LIKE 's/source.layer.%@%'";
                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // A NULL UIJson is stored as null, and parsing it below then throws
                            // and fails the test.
                            tiles[reader.GetString(0)] = reader.IsDBNull(1) ? null : reader.GetString(1);
                        }
                    }
                }
                // The HDMI input's tile is the source component's own preview (its plug-in's libraries beside the host),
                // titled with the source's edit name; the unplugged input has none.
                var hdmi1 = System.Text.Json.JsonDocument.Parse(tiles["s/source.layer.hdmi@HDMI1"]).RootElement;
                Assert.Equal("SourcePreview", hdmi1.GetProperty("type").GetString());
                // The title comes from the decoded edit name, not from the detected name Bluray.
                Assert.Equal("Bluray Player", hdmi1.GetProperty("title").GetString());
                Assert.Contains("s/source.layer.tv@TV", tiles.Keys);
                // The unplugged HDMI2 input, whose connectionState is false, gets no tile at all.
                Assert.DoesNotContain("s/source.layer.hdmi@HDMI2", tiles.Keys);
            }
        }
    }
}
