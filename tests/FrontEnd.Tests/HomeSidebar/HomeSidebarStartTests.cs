using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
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
        private const string Trusted = "/home/owner/apps_rw/com.quavilor.tv.home.sidebar/shared/trusted";

        private static string ProgramPath()
        {
            // The program's own output folder, beside the tests' (bin/<configuration>/<framework>).
            string output = AppContext.BaseDirectory.TrimEnd('/');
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
            Directory.CreateDirectory(Trusted);
            File.Delete(Path.Combine(Trusted, "sqlite.db"));
            File.Delete(Path.Combine(Trusted, "db_ready"));

            var start = new ProcessStartInfo("dotnet")
            {
                RedirectStandardInput = true,
                RedirectStandardError = true,
                RedirectStandardOutput = true,
                UseShellExecute = false,
            };
            start.ArgumentList.Add("exec");
            start.ArgumentList.Add(ProgramPath());
            var log = new System.Collections.Concurrent.ConcurrentQueue<string>();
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
                program.StandardInput.WriteLine("wait 2000");
                program.StandardInput.WriteLine("exit");
                program.StandardInput.Close();
                bool ended = terminated.Wait(90000);
                // Its main loop has ended; worker threads that still wait keep the process: it is ended here.
                if (!program.WaitForExit(3000))
                {
                    program.Kill();
                }
                program.WaitForExit();
                Assert.True(ended, string.Join("\n", log.Where(l => l.StartsWith("E/") || l.Contains("Exception")).Take(40)));
            }

            // The system SQLite, as every SQLite user of the test process (a provider already frozen is kept).
            SQLitePCL.raw.SetProvider(new SQLitePCL.SQLite3Provider_sqlite3());
            using (var db = new SqliteConnection("Data Source=" + Path.Combine(Trusted, "sqlite.db") + ";Mode=ReadOnly;Pooling=False"))
            {
                db.Open();
                var rows = new List<(long uid, long parent, string component, string childList, string ui)>();
                using (var cmd = db.CreateCommand())
                {
                    cmd.CommandText = "SELECT UID, parentUID, componentID, childEntityList, UIJson FROM TableEntity ORDER BY UID";
                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            rows.Add((reader.GetInt64(0), reader.GetInt64(1), reader.GetString(2), reader.IsDBNull(3) ? null : reader.GetString(3), reader.IsDBNull(4) ? null : reader.GetString(4)));
                        }
                    }
                }
                var root = rows.Single(r => r.component == "s/firstscreen");
                Assert.Equal(0, root.parent);
                Assert.Contains("\"default_focus\": \"d/media.category\"", root.ui);
                var children = rows.Where(r => r.parent == root.uid).ToList();
                Assert.Equal(string.Join("_", children.Select(c => c.uid)), root.childList);
                Assert.Equal(new[] { "d/tizenlogo", "s/home.layer.account", "s/searchtab" }, children.Take(3).Select(c => c.component));
                Assert.Contains("d/media.category", children.Select(c => c.component));
                Assert.Equal("d/logo", children.Last().component);
            }
        }
    }
}
