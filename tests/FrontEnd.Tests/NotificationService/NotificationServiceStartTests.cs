/*
 * Runs the built notification service and notification app as real child processes, each through
 * dotnet exec with its own shared folder and run folder, and checks what they write to their logs.
 * Program captures a child's stdout and stderr in one queue. Logged polls that queue so a test can
 * wait for a start-up message, and Finish feeds the child's input commands and collects the whole
 * log. Push puts a message file where the service looks for push messages. Tests that need the
 * service and app to interact start them in order: the app first, waiting until it listens, and
 * the service after it.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Microsoft.Data.Sqlite;
using Xunit;

namespace FrontEnd.Tests.NotificationService
{
    /// <summary>The notification service started from its Main as the OS starts it, beside the notification app (038),
    /// both on one shared folder (TZ_USER_SHARE) and one run folder (TV_RUN_DIR: the OS's notification list, system
    /// settings and push messages), each test with its own.</summary>
    public class NotificationServiceStartTests : IDisposable
    {
        private const string ServiceId = "Com.Quavilor.TV.NotificationServiceApp";
        private const string AppId = "Com.Quavilor.TV.NotificationApp";
        /// <summary>
        /// A fresh GUID per test class instance gives each test its own folder, so no state from
        /// another test's run leaks in.
        /// </summary>
        private readonly string share = Path.Combine(Path.GetTempPath(), "noti-start-" + Guid.NewGuid().ToString("N"));
        private readonly string run;

        public NotificationServiceStartTests()
        {
            // Derived from the share name, so both folders share one unique GUID and Dispose can
            // find the run folder again.
            run = share + "-run";
            Directory.CreateDirectory(share);
            // The OS makes this file once SMACK is ready; the service waits for it when it starts.
            if (!File.Exists("/tmp/smack_early_ready"))
            {
                File.WriteAllText("/tmp/smack_early_ready", "");
            }
        }

        public void Dispose()
        {
            Directory.Delete(share, true);
            if (Directory.Exists(run))
            {
                Directory.Delete(run, true);
            }
        }

        /// <summary>
        /// Climbs from the test output folder until a folder holding FrontEnd.sln is found, then
        /// reuses the output's last two folder names. For example, an output ending in bin/C/F
        /// gives root/folder/bin/C/F/name.dll, so both programs are taken from the same
        /// configuration and framework as the tests.
        /// </summary>
        private static string ProgramPath(string folder, string name)
        {
            // BaseDirectory ends with a separator, and without the trim GetFileName would return
            // an empty name.
            string output = AppContext.BaseDirectory.TrimEnd('/');
            string root = output;
            while (!File.Exists(Path.Combine(root, "FrontEnd.sln")))
            {
                root = Path.GetDirectoryName(root);
            }
            return Path.Combine(root, folder, "bin", Path.GetFileName(Path.GetDirectoryName(output)), Path.GetFileName(output), name + ".dll");
        }

        private sealed class Program : IDisposable
        {
            public readonly Process Process;
            /// <summary>
            /// The output and error handlers run on thread-pool threads while the test thread
            /// reads, hence a concurrent queue; both streams are merged in arrival order.
            /// </summary>
            public readonly ConcurrentQueue<string> Log = new ConcurrentQueue<string>();

            public Program(string path, string share, string run, string[] args)
            {
                var start = new ProcessStartInfo("dotnet")
                {
                    RedirectStandardInput = true,
                    RedirectStandardError = true,
                    RedirectStandardOutput = true,
                    UseShellExecute = false,
                };
                start.Environment["TZ_USER_SHARE"] = share;
                start.Environment["TV_RUN_DIR"] = run;
                start.ArgumentList.Add("exec");
                start.ArgumentList.Add(path);
                // Each launch argument is passed as its own argv entry, so the JSON in Register
                // needs no shell quoting.
                args.ToList().ForEach(start.ArgumentList.Add);
                Process = Process.Start(start);
                DataReceivedEventHandler read = (s, e) =>
                {
                    if (e.Data != null)
                    {
                        Log.Enqueue(e.Data);
                    }
                };
                Process.OutputDataReceived += read;
                Process.ErrorDataReceived += read;
                Process.BeginOutputReadLine();
                Process.BeginErrorReadLine();
            }

            /// <summary>
            /// Polls every 50 ms until some line ends with the given text, returning false once ms
            /// milliseconds pass without one.
            /// </summary>
            public bool Logged(string end, int ms)
            {
                var watch = Stopwatch.StartNew();
                while (!Log.Any(l => l.EndsWith(end)))
                {
                    if (watch.ElapsedMilliseconds > ms)
                    {
                        return false;
                    }
                    System.Threading.Thread.Sleep(50);
                }
                return true;
            }

            /// <summary>Writes the input, ends it and waits for the program to end; its log.</summary>
            public string[] Finish(params string[] input)
            {
                input.ToList().ForEach(Process.StandardInput.WriteLine);
                // Closing input lets the program's input loop reach end of input and stop, even
                // when no exit command was sent.
                Process.StandardInput.Close();
                if (!Process.WaitForExit(60000))
                {
                    // A program still running after 60 s is killed so the test fails on its
                    // assertions instead of hanging.
                    Process.Kill();
                }
                // Waiting without a timeout also waits for the redirected streams to reach their
                // end, so the last log lines are queued before the log is copied.
                Process.WaitForExit();
                return Log.ToArray();
            }

            public void Dispose() => Process.Dispose();
        }

        private Program StartService(params string[] args) => new Program(ProgramPath("039_ComQuavilorTVNotificationService", ServiceId), share, run, args);

        private Program StartApp(params string[] args) => new Program(ProgramPath("038_ComQuavilorTVNotificationApp", AppId), share, run, args);

        /// <summary>
        /// Builds the data-control launch argument that registers a service id with a display name.
        /// </summary>
        private static string Register(string id, string name) => "__OSP_DATACONTROL_DATA__={\"service_id\":\"" + id + "\",\"service_name\":\"" + name + "\"}";

        /// <summary>A push message for the service, as the push service leaves it.</summary>
        private void Push(string name, string json)
        {
            // The folder is named after the service's id, under the run folder's push folder.
            string folder = Path.Combine(run, "push", ServiceId);
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, name), json);
        }

        [Fact]
        public void APushMessageFromOutsideShowsAsTheRunningAppsBanner()
        {
            // The message is left before anything starts, so the service finds it on start-up
            // rather than by watching.
            Push("m1", "{\"tag\":\"news-1\",\"service_id\":\"org.test.news\",\"title\":\"Hello TV\",\"message\":\"From the push\"}");
            // Preloaded, as the OS starts it ahead: it waits 10 s (not 5) for a notification before it exits.
            using (Program app = StartApp("preload=10"))
            {
                // Waits until the app listens for notifications, since a notification posted
                // before that would not reach it as a banner.
                Assert.True(app.Logged("> register NotificationListenerManager events ...", 20000));
                string[] service;
                using (Program p = StartService(Register("org.test.news", "News")))
                {
                    // The service gets a second to post the pushed message before it is told to
                    // exit.
                    service = p.Finish("wait 1000", "exit");
                }
                // The tree command prints the app's view tree to its log, where the banner's
                // service id and title are looked for.
                string[] lines = app.Finish("wait 600", "tree", "exit");

                Assert.Contains(service, l => l.EndsWith("> posted:news-1"));
                Assert.Contains(lines, l => l.EndsWith("> ServiceId : org.test.news"));
                Assert.Contains(lines, l => l.Trim() == "TextBox Title \"Hello TV\"");
            }
        }

        [Fact]
        public void TheNotificationBoxIsResetOnTheFirstStartOnly()
        {
            string old = Path.Combine(share, "old.png");
            // A file in the shared folder before the first start must be deleted by that start's
            // reset.
            File.WriteAllText(old, "");
            string[] first;
            using (Program p = StartService())
            {
                first = p.Finish();
            }
            // Made after the first start, so it survives only if the second start does not reset
            // again; the reset state is kept in this test's run folder between the two starts.
            string kept = Path.Combine(share, "kept.png");
            File.WriteAllText(kept, "");
            string[] second;
            using (Program p = StartService())
            {
                second = p.Finish();
            }

            Assert.Contains(first, l => l.EndsWith("> delete:" + old));
            Assert.DoesNotContain(second, l => l.EndsWith("> notification delete all"));
            Assert.True(File.Exists(kept));
        }

        [Fact]
        public void TheSettingPopupListsTheServicesAndItsSwitchTurnsTheFocusedOneOff()
        {
            // The app's first start resets the notification box (the shared folder's files with it), then the service's.
            using (Program app = StartApp())
            {
                app.Finish("exit");
            }
            using (Program p = StartService(Register("org.test.news", "News")))
            {
                p.Finish();
            }
            using (Program p = StartService(Register("org.test.weather", "Weather")))
            {
                p.Finish();
            }
            string[] lines;
            using (Program app = StartApp())
            {
                // Opens the center, then the setting popup focused on the Weather entry, and
                // Return toggles that entry's switch before the tree is printed.
                lines = app.Finish("wait 300", "appcontrol view=center", "wait 1200", "appcontrol view=setting focus_to=Weather", "wait 300",
                    "Return", "wait 300", "tree", "exit");
            }
            // A message for the service just switched off, which the next service start must
            // refuse to post.
            Push("m1", "{\"tag\":\"w\",\"service_id\":\"org.test.weather\",\"title\":\"Rain\"}");
            string[] service;
            using (Program p = StartService())
            {
                service = p.Finish("wait 1000", "exit");
            }

            Assert.Contains(lines, l => l.Trim() == "ButtonBasicText SettingService \"News: Checked\"");
            // Only Weather, the focused entry, turns unchecked, while News keeps its checked
            // state.
            Assert.Contains(lines, l => l.Trim() == "ButtonBasicText SettingService \"Weather: Unchecked\" *");
            Assert.Contains(service, l => l.EndsWith("> service is off:org.test.weather"));
        }

        [Fact]
        public void FirstBootRegistersTheListedServiceWithoutSettingsAndDropsTheOneNotInstalled()
        {
            // An app of the build's packages, then a service whose app is not installed.
            using (Program p = StartService("appid=com.quavilor.tv.quicksetting"))
            {
                p.Finish();
            }
            using (Program p = StartService(Register("org.test.gone", "Gone")))
            {
                p.Finish();
            }
            // The listed app's settings row is lost; its id stays in service_list.
            SQLitePCL.raw.SetProvider(new SQLitePCL.SQLite3Provider_sqlite3());
            // Pooling is off so the connection really closes on dispose and does not keep the
            // service's database file open.
            using (var db = new SqliteConnection("Data Source=" + Path.Combine(share, ".notification-serviceapp.db") + ";Pooling=False"))
            {
                db.Open();
                // Leaves the id in service_list but removes its settings row, the case the
                // first-boot pass has to repair.
                new SqliteCommand("delete from service_info where service_id = 'com.quavilor.tv.quicksetting'", db).ExecuteNonQuery();
            }
            string[] lines;
            using (Program p = StartService("firstboot=true"))
            {
                lines = p.Finish();
            }

            // The first-boot pass finds the id already listed, then adds its missing row, and
            // drops the registered service that has no installed app.
            Assert.Contains(lines, l => l.EndsWith("> com.quavilor.tv.quicksetting already exists"));
            Assert.Contains(lines, l => l.EndsWith("> add com.quavilor.tv.quicksetting"));
            Assert.Contains(lines, l => l.EndsWith("> not installed:org.test.gone"));
            Assert.Contains(lines, l => l.EndsWith("> delete service id:org.test.gone"));
        }
    }
}
