using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

namespace FrontEnd.Tests.HomeUI
{
    /// <summary>The home UI on the rows the media home (034) writes, with the sidebar home (035), all three started on
    /// one run folder as after a boot, each from its build output.</summary>
    [Collection("ViewDB")]
    public class HomeUIMediaPageTests
    {
        private static string ProgramPath(string folder, string dll)
        {
            string output = AppContext.BaseDirectory.TrimEnd('/');
            string root = output;
            while (!File.Exists(Path.Combine(root, "FrontEnd.sln")))
            {
                root = Path.GetDirectoryName(root);
            }
            return Path.Combine(root, folder, "bin", Path.GetFileName(Path.GetDirectoryName(output)), Path.GetFileName(output), dll);
        }

        private static Process Start(string folder, string dll, string appId, string run, string packages, Action<string> line, params string[] args)
        {
            var start = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardError = true, RedirectStandardOutput = true, UseShellExecute = false };
            start.Environment["TV_RUN_DIR"] = run;
            start.Environment["TV_PACKAGES_DIR"] = packages;
            start.Environment["TV_APP_ID"] = appId;
            start.Environment["VCONF_INI"] = Path.Combine(run, "vconf.ini");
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

        [Fact]
        public void DownReachesThePagesSecondRowAndTheSmartHubKeyShowsTheSidebarAgainAfterAHide()
        {
            string media = "/home/owner/apps_rw/com.quavilor.tv.home.media/shared/trusted";
            string sidebar = "/home/owner/apps_rw/com.quavilor.tv.home.sidebar/shared/trusted";
            Directory.CreateDirectory(media);
            Directory.CreateDirectory(sidebar);
            foreach (string file in new[] { Path.Combine(media, "sqlite.db"), Path.Combine(media, "db_ready"), Path.Combine(sidebar, "sqlite.db"), "/tmp/firstscreen_done" })
            {
                File.Delete(file);
            }
            File.WriteAllText("/run/.wm_ready", "");
            // The build's packages and the two homes' own.
            string built = Environment.GetEnvironmentVariable("TV_PACKAGES_DIR");
            string packages = Path.Combine(Path.GetTempPath(), "tv-packages-" + Guid.NewGuid().ToString("N"));
            foreach (string file in Directory.GetFiles(built, "*", SearchOption.AllDirectories))
            {
                string copy = Path.Combine(packages, Path.GetRelativePath(built, file));
                Directory.CreateDirectory(Path.GetDirectoryName(copy));
                File.Copy(file, copy);
            }
            foreach (string app in new[] { "com.quavilor.tv.home.media", "com.quavilor.tv.home.sidebar" })
            {
                Directory.CreateDirectory(Path.Combine(packages, app));
                File.WriteAllText(Path.Combine(packages, app, "package.ini"), "type=tpk\napptype=dotnet\nlabel=" + app + "\n");
            }
            string run = RunFolder.Fresh();
            // The settings seed with the disclaimer agreed: 034 writes its tabs (d/tabs) and their rows.
            Directory.CreateDirectory(run);
            File.WriteAllText(Path.Combine(run, "vconf.ini"), File.ReadAllText(Path.Combine(Path.GetDirectoryName(ProgramPath("010_TizenTV", "x")), "vconf.ini"))
                + "\ndb/homedatacontrol/disclaimeragrees={\"tnc\":\"TRUE\",\"pp\":\"TRUE\"}\n");
            var rows = new System.Threading.ManualResetEventSlim();
            var ready = new System.Threading.ManualResetEventSlim();
            var page = new System.Threading.ManualResetEventSlim();
            var ended = new System.Threading.ManualResetEventSlim();
            var tree = new System.Collections.Concurrent.ConcurrentQueue<string>();
            var programs = new List<Process>();
            try
            {
                programs.Add(Start("034_ComQuavilorTVHomeMedia", "Com.Quavilor.TV.Home.Media.dll", "com.quavilor.tv.home.media", run, packages, l => { if (l.Contains("db_ready(138) > {0} is generated")) rows.Set(); }));
                programs.Add(Start("035_ComQuavilorTVHomeSidebar", "Com.Quavilor.TV.Home.Sidebar.dll", "com.quavilor.tv.home.sidebar", run, packages, l => { if (l.Contains("Create SourceAppManager END")) ready.Set(); }));
                ready.Wait(90000);
                rows.Wait(90000);
                programs.Add(Start("010_TizenTV", "Tizen.Tv.App.CoBA.Edenview.NUI.dll", "com.quavilor.tv.csfs", run, packages, l =>
                {
                    tree.Enqueue(l);
                    if (l.Contains("VPTabMediaPage.cs: Alloc")) page.Set();
                    if (l.Contains("> Terminated Tizen.Tv.App.CoBA.Edenview.NUI")) ended.Set();
                }, "entry_point=booting", "__TVCONTEXT_PREV_APP__=com.quavilor.tv.home.sidebar"));
                page.Wait(90000);
                foreach (string line in new[] { "wait 5000", "Right", "wait 500", "tree", "Down", "wait 500", "tree",
                    "appcontrol pause=homekey __TVCONTEXT_PREV_APP__=org.tizen.tv-viewer", "wait 1000",
                    "appcontrol entry_point=smarthub_key __TVCONTEXT_PREV_APP__=org.tizen.tv-viewer", "wait 2000", "tree", "exit" })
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
                Directory.Delete(run, true);
            }

            string[] trees = string.Join("\n", tree).Split("FSRootLayout categoryRootLayout");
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
    }
}
