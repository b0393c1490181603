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
        private const string Trusted = "/home/owner/apps_rw/com.quavilor.tv.home.media/shared/trusted";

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
            return Path.Combine(root, "034_ComQuavilorTVHomeMedia", "bin", configuration, framework, "Com.Quavilor.TV.Home.Media.dll");
        }

        [Fact]
        public void StartedProgramWritesTheMediaCategoryAndItsRows()
        {
            Directory.CreateDirectory(Trusted);
            File.Delete(Path.Combine(Trusted, "sqlite.db"));
            File.Delete(Path.Combine(Trusted, "db_ready"));
            string packages = Path.Combine(Path.GetTempPath(), "tv-packages-" + Guid.NewGuid().ToString("N"));
            string built = Environment.GetEnvironmentVariable("TV_PACKAGES_DIR");
            foreach (string file in Directory.GetFiles(built, "*", SearchOption.AllDirectories))
            {
                string copy = Path.Combine(packages, Path.GetRelativePath(built, file));
                Directory.CreateDirectory(Path.GetDirectoryName(copy));
                File.Copy(file, copy);
            }
            Directory.CreateDirectory(Path.Combine(packages, "com.quavilor.tv.home.media"));
            File.WriteAllText(Path.Combine(packages, "com.quavilor.tv.home.media", "package.ini"), "type=tpk\napptype=dotnet\nlabel=com.quavilor.tv.home.media\n");

            var start = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardError = true, RedirectStandardOutput = true, UseShellExecute = false };
            start.Environment["TV_RUN_DIR"] = RunFolder.Fresh();
            start.Environment["TV_PACKAGES_DIR"] = packages;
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
                    if (e.Data.Contains("> Terminated Com.Quavilor.TV.Home.Media"))
                    {
                        terminated.Set();
                    }
                };
                program.BeginOutputReadLine();
                program.BeginErrorReadLine();
                program.StandardInput.WriteLine("wait 3000");
                program.StandardInput.WriteLine("exit");
                program.StandardInput.Close();
                bool ended = terminated.Wait(90000);
                if (!program.WaitForExit(3000))
                {
                    program.Kill();
                }
                program.WaitForExit();
                Directory.Delete(packages, true);
                Assert.True(ended, string.Join("\n", log.Where(l => l.StartsWith("E/") || l.Contains("Exception")).Take(40)));
            }

            Assert.True(File.Exists(Path.Combine(Trusted, "db_ready")));
            SQLitePCL.raw.SetProvider(new SQLitePCL.SQLite3Provider_sqlite3());
            using (var db = new SqliteConnection("Data Source=" + Path.Combine(Trusted, "sqlite.db") + ";Mode=ReadOnly;Pooling=False"))
            {
                db.Open();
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
                var category = rows.Single(r => r.Value.component == "d/media.category");
                Assert.Equal("s/firstscreen", rows[category.Value.parent].component);
                // 008's recent row sits in the category's home tab.
                var recent = rows.Single(r => r.Value.component == "d/recent.row@OnNow");
                long up = recent.Value.parent;
                while (up != category.Key && up != 0)
                {
                    up = rows[up].parent;
                }
                Assert.Equal(category.Key, up);
            }
        }
    }
}
