/*
 * Runs the notification app as its own dotnet process for each test and checks it only through the
 * lines it prints. Run makes a fresh shared folder, lets a test seed it or the run folder (a
 * settings file, a SQLite database, a notification store), starts the program with both folders in
 * its environment, and writes the scripted input lines. It then collects standard output and
 * standard error until the termination line appears, and deletes both folders. Tests search the
 * log for exact trimmed tree lines or log-line endings, or split the standard-output lines on
 * NotificationCenterView to compare successive center trees in order. ServiceInfoTests loads the
 * same built program through ProgramPath.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Microsoft.Data.Sqlite;
using Tizen.TV.System.Information;
using Xunit;

namespace FrontEnd.Tests.NotificationApp
{
    /// <summary>The notification app started as a program (its Main) with its launch request's extra data as arguments,
    /// app controls, keys and `tree` on its standard input (its own test request `testtest=send` posts a notification),
    /// its log and tree read back. Each run keeps its shared folder (TZ_USER_SHARE) and run folder (TV_RUN_DIR) to itself.</summary>
    public class NotificationAppStartTests
    {
        /// <summary>
        /// Used to build the program's file name, to spot the termination line, and to match log
        /// lines ending in "of " plus this id.
        /// </summary>
        private const string AppId = "Com.Quavilor.TV.NotificationApp";

        /// <summary>
        /// Finds the app's built dll from the test's own output folder, taken as
        /// bin/&lt;configuration&gt;/&lt;framework&gt;. It walks up to the folder holding
        /// FrontEnd.sln and goes down into the app project's bin folder with the same configuration
        /// and framework names.
        /// </summary>
        internal static string ProgramPath()
        {
            // A trailing '/' is trimmed so GetFileName returns the last folder's name instead of
            // an empty string.
            string output = AppContext.BaseDirectory.TrimEnd('/');
            string framework = Path.GetFileName(output);
            string configuration = Path.GetFileName(Path.GetDirectoryName(output));
            string root = output;
            // If no ancestor holds FrontEnd.sln, root reaches null at the filesystem root and
            // Path.Combine throws ArgumentNullException.
            while (!File.Exists(Path.Combine(root, "FrontEnd.sln")))
            {
                root = Path.GetDirectoryName(root);
            }
            return Path.Combine(root, "038_ComQuavilorTVNotificationApp", "bin", configuration, framework, AppId + ".dll");
        }

        /// <summary>
        /// Used by tests that need neither preparation nor the tree lines on their own; it returns
        /// only the log lines.
        /// </summary>
        private static string[] Run(string[] input, params string[] args) => Run(null, input, out _, args);

        /// <summary>Runs the program; <paramref name="prepare"/> gets its shared folder before it starts. Its log and tree
        /// lines; <paramref name="tree"/> gets the tree lines alone (standard output) in their own order: the log lines
        /// (standard error) are read beside them, so where a log line falls among them is not kept.</summary>
        private static string[] Run(Action<string> prepare, string[] input, out string[] tree, params string[] args) =>
            Run(prepare, null, input, out tree, args);

        /// <summary>As above; <paramref name="onLine"/> gets the run folder and each log line as it is read.</summary>
        private static string[] Run(Action<string> prepare, Action<string, string> onLine, string[] input, out string[] tree, params string[] args)
        {
            // The "N" format gives 32 hex digits with no hyphens, so tests running side by side
            // never share a folder. The run folder is the same path with "-run" appended.
            string share = Path.Combine(Path.GetTempPath(), "notification-app-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(share);
            // Runs before the process starts, so whatever it writes is already there when the app
            // first reads its folders; it may also create the run folder itself.
            prepare?.Invoke(share);
            // Redirecting the three streams needs UseShellExecute off, which also lets the
            // environment be set per process.
            var start = new ProcessStartInfo("dotnet")
            {
                RedirectStandardInput = true,
                RedirectStandardError = true,
                RedirectStandardOutput = true,
                UseShellExecute = false,
            };
            // Environment starts as a copy of this process's environment, so only these two
            // variables differ from the test runner's.
            start.Environment["TZ_USER_SHARE"] = share;
            // The notification list and the system settings (the reset flags) start empty for each run.
            start.Environment["TV_RUN_DIR"] = share + "-run";
            // "dotnet exec <dll> <args>" runs the built dll directly. ArgumentList quotes each
            // entry separately, so values with spaces or '=' reach the program as single
            // arguments.
            start.ArgumentList.Add("exec");
            start.ArgumentList.Add(ProgramPath());
            foreach (string arg in args)
            {
                start.ArgumentList.Add(arg);
            }
            // Output and error handlers run on separate reader threads and may enqueue at the same
            // time, hence the concurrent queues.
            var log = new ConcurrentQueue<string>();
            var output = new ConcurrentQueue<string>();
            // Set once the app logs its own termination; the wait below depends on this line
            // rather than on the process exit.
            var terminated = new ManualResetEventSlim();
            try
            {
                using (Process program = Process.Start(start))
                {
                    // A null Data marks the end of a stream and is skipped. The same handler is
                    // attached to both streams, so the log gets every line, and onLine sees each
                    // line as it arrives.
                    DataReceivedEventHandler read = (s, e) =>
                    {
                        if (e.Data == null)
                        {
                            return;
                        }
                        log.Enqueue(e.Data);
                        onLine?.Invoke(share + "-run", e.Data);
                        // Matched with Contains, so whatever precedes "> " in a log line, such as
                        // its source, doesn't matter.
                        if (e.Data.Contains("> Terminated " + AppId))
                        {
                            terminated.Set();
                        }
                    };
                    program.OutputDataReceived += read;
                    // A second handler on standard output alone keeps the tree lines in their own
                    // order, unmixed with standard error.
                    program.OutputDataReceived += (s, e) => { if (e.Data != null) output.Enqueue(e.Data); };
                    program.ErrorDataReceived += read;
                    // Both streams are read asynchronously before any input is written, so a full
                    // output pipe cannot stall the app while input is still being sent.
                    program.BeginOutputReadLine();
                    program.BeginErrorReadLine();
                    foreach (string line in input)
                    {
                        program.StandardInput.WriteLine(line);
                    }
                    // Closing standard input tells the app its script has ended.
                    program.StandardInput.Close();
                    // Fails the test if no termination line arrives within 60 seconds. The finally
                    // block still deletes the folders.
                    Assert.True(terminated.Wait(60000));
                    // The app gets 3 seconds to exit after logging its termination before it is
                    // killed.
                    if (!program.WaitForExit(3000))
                    {
                        program.Kill();
                    }
                    // The parameterless WaitForExit also waits for the asynchronous readers to
                    // drain, so both queues are complete before they are copied below.
                    program.WaitForExit();
                }
            }
            finally
            {
                // Runs even when an assertion fails. The run folder is deleted only if it exists,
                // because neither prepare nor the app has to create it.
                Directory.Delete(share, true);
                if (Directory.Exists(share + "-run"))
                {
                    Directory.Delete(share + "-run", true);
                }
            }
            tree = output.ToArray();
            return log.ToArray();
        }

        [Fact]
        public void APostedNotificationShowsItsBannerWithACloseButton()
        {
            // The first wait gives the app time to start before input arrives; the test request
            // then posts notification 1 and tree prints the banner.
            string[] lines = Run(new[] { "wait 300", "appcontrol testtest=send", "wait 300", "tree", "exit" });

            // Tree lines are indented by depth, hence Trim. A trailing " *" marks the focused
            // node, so the Close button here must hold the focus.
            Assert.Contains(lines, l => l.Trim() == "TextBox Title \"Test notification 1\"");
            Assert.Contains(lines, l => l.Trim() == "TextBox Description \"This is a test notification.\"");
            Assert.Contains(lines, l => l.Trim() == "ButtonBasicText \"Close\" *");
        }

        [Fact]
        public void ANotificationWithACheckBoxShowsDontShowAgainWhichUpFocusesAndOkToggles()
        {
            // Up moves the focus from the banner's Close button to its check box tile, and Return
            // (OK) toggles the box; a tree is printed after each step.
            string[] lines = Run(new[] { "wait 300", "appcontrol view=banner checkbox=false", "wait 1000", "Up", "wait 300", "tree",
                "Return", "wait 300", "tree", "exit" });

            Assert.Contains(lines, l => l.Trim() == "TextTileSingleLine *");
            Assert.Contains(lines, l => l.Trim() == "TextBox MainText \"Don't show again\"");
            // The toggle is logged with the new state for notification 1.
            Assert.Contains(lines, l => l.EndsWith("> check state True on 1 of " + AppId));
            // The tile's check box shows its state: unchecked as posted, checked after OK.
            int box = Array.FindIndex(lines, l => l.Trim() == "CheckBox (unchecked)");
            // FindIndex with a start index requires the checked box to appear after the unchecked
            // one, that is, in the later tree.
            Assert.True(box > 0 && Array.FindIndex(lines, box, l => l.Trim() == "CheckBox (checked)") > box);
        }

        [Fact]
        public void TheCentersRowsKeepTheCheckBoxStateTheyWerePostedWithAsTheFocusMovesAndOkFlipsItFromThere()
        {
            // The launch arguments post Oil_delivery as notification 1 and the app control posts
            // Bin_day as 2, both checked. The center is then opened, and a tree is printed at the
            // start, after two Downs, and after two Ups and OK.
            string[] lines = Run(null, new[] { "wait 300", "appcontrol view=banner title=Bin_day message=Wednesday checkbox=true", "wait 600",
                "appcontrol view=center", "wait 1200", "tree", "Down", "Down", "wait 300", "tree", "Up", "Up", "Return", "wait 300", "tree", "exit" },
                out string[] tree, "view=banner", "title=Oil_delivery", "message=Monday", "checkbox=true");

            // The center's three trees, each from its NotificationCenterView line, in the tree lines' own order.
            string[][] trees = string.Join("\n", tree).Split("NotificationCenterView").Skip(1).Select(t => t.Split('\n')).ToArray();
            // Skip(1) drops the text before the first header, so each part is one whole tree:
            // three trees, three parts.
            Assert.Equal(3, trees.Length);
            // Both rows' boxes stay checked with the focus on the top row (Bin_day) and on the next (Oil_delivery).
            foreach (string[] shown in trees[..2])
            {
                // Two checked boxes, one per row, in each of the first two trees.
                Assert.Equal(2, shown.Count(l => l.Trim() == "CheckBox (checked)"));
                Assert.DoesNotContain(shown, l => l.Trim() == "CheckBox (unchecked)");
            }
            // OK flips the top row's box.
            Assert.Contains(lines, l => l.EndsWith("> check state False on 2 of " + AppId));
            // Bin_day is notification 2, the one the log line above reports as flipped to False.
            int bin = Array.FindIndex(trees[2], l => l.Trim() == "TextBox Title \"Bin_day\"");
            // The first CheckBox line after a row's title belongs to that row.
            Assert.Equal("CheckBox (unchecked)", trees[2].Skip(bin).First(l => l.Trim().StartsWith("CheckBox")).Trim());
        }

        [Fact]
        public void ABoxToggledByOkKeepsItsStateWhenItsRowIsScrolledAwayAndBack()
        {
            // Eight test notifications and then Lamp make nine, so Lamp is number 9. OK is pressed
            // at once in the center, then ten Downs scroll away and ten Ups scroll back, with a
            // tree after each run of keys.
            string[] input = new[] { "wait 300" }.Concat(Enumerable.Repeat("appcontrol testtest=send", 8))
                .Concat(new[] { "appcontrol view=banner title=Lamp checkbox=false", "wait 300", "appcontrol view=center", "wait 1200", "Return" })
                .Concat(Enumerable.Repeat("Down", 10)).Concat(new[] { "wait 300", "tree" })
                .Concat(Enumerable.Repeat("Up", 10)).Concat(new[] { "wait 300", "tree", "exit" }).ToArray();
            string[] lines = Run(input);

            // away is the first center tree's header and back is the second's; the lines between
            // them hold only the first tree's rows.
            int away = Array.FindIndex(lines, l => l.Trim() == "NotificationCenterView");
            int back = Array.FindIndex(lines, away + 1, l => l.Trim() == "NotificationCenterView");
            Assert.True(away > 0 && back > away);
            // Lamp's row must be absent from the scrolled-away tree, so the later check really
            // follows a rebuild of its row.
            Assert.DoesNotContain(lines[away..back], l => l.Trim() == "TextBox Title \"Lamp\"");
            int lamp = Array.FindIndex(lines, back, l => l.Trim() == "TextBox Title \"Lamp\"");
            // Lamp's row shows its box checked after coming back, matching the True logged for
            // notification 9.
            Assert.Equal("CheckBox (checked)", lines.Skip(lamp).First(l => l.Trim().StartsWith("CheckBox")).Trim());
            Assert.Contains(lines, l => l.EndsWith("> check state True on 9 of " + AppId));
        }

        [Fact]
        public void TheDeleteAllPopupKeepsTheArrowsOnItsButtonsAndCancelKeepsTheRows()
        {
            // Right and Left move the focus, then OK opens the delete-all popup. Trees are printed
            // after two Ups, after two Downs, and after OK on Cancel.
            string[] lines = Run(null, new[] { "wait 300", "appcontrol testtest=send", "wait 300", "appcontrol view=center", "wait 1200", "Right", "Left",
                "Return", "wait 300", "Up", "Up", "tree", "Down", "Down", "tree", "Return", "wait 600", "tree", "exit" }, out string[] tree);

            // Only focused nodes end in " *". The first two are the popup's Delete after the Ups
            // and its Cancel after the Downs, so the arrows stay on its two buttons.
            string[] focused = lines.Where(l => l.EndsWith(" *")).Select(l => l.Trim()).ToArray();
            Assert.Equal(new[] { "ButtonBasicText PopupButton0 \"Delete\" *", "ButtonBasicText PopupButton1 \"Cancel\" *" }, focused[..2]);
            // OK on Cancel must destroy the popup.
            int closed = Array.FindIndex(lines, l => l.EndsWith("> Destroy InfomationPopup"));
            Assert.True(closed > 0);
            // The center's tree after Cancel (its third, in the tree lines' own order) still shows the row.
            string[] trees = string.Join("\n", tree).Split("NotificationCenterView");
            Assert.Equal(4, trees.Length);
            Assert.Contains(trees[3].Split('\n'), l => l.Trim() == "TextBox Title \"Test notification 1\"");
        }

        [Fact]
        public void TheSettingPopupsCloseIsReachedFromItsLastServiceRowAndCloses()
        {
            // Services of the notification service's database, kept: the box was reset before.
            string[] lines = Run(share =>
            {
                Directory.CreateDirectory(share + "-run");
                // One settings line with the reset key's integer value and 1, written into the run
                // folder before the app starts.
                File.WriteAllText(Path.Combine(share + "-run", "system-settings"), $"i {(int)SystemSettingsKey.NotificationBoxResetPackage} 1\n");
                // The native sqlite3 provider is selected before the connection opens.
                SQLitePCL.raw.SetProvider(new SQLitePCL.SQLite3Provider_sqlite3());
                // Pooling off means disposing the connection closes the database file instead of
                // keeping it open in a pool.
                using var db = new SqliteConnection("Data Source=" + Path.Combine(share, ".notification-serviceapp.db") + ";Pooling=False");
                db.Open();
                // The table has every column, but only id, name and on/off option are filled, for
                // two services, with Hose inserted last.
                new SqliteCommand("create table service_info (service_id, service_name, service_name_sid, service_icon, service_default_option, " +
                    "service_onoff_option, service_show_popup, service_popup_name); insert into service_info (service_id, service_name, " +
                    "service_onoff_option) values ('org.test.gate', 'Gate', 'True'), ('org.test.hose', 'Hose', 'True');", db).ExecuteNonQuery();
            }, new[] { "wait 300", "appcontrol testtest=send", "wait 300", "appcontrol view=center", "wait 1200", "appcontrol view=setting",
                "wait 300", "Down", "Down", "Down", "tree", "Return", "wait 600", "tree", "exit" }, out string[] tree);

            // Hose's on/off value 'True' is shown as Checked.
            Assert.Contains(lines, l => l.Trim() == "ButtonBasicText SettingService \"Hose: Checked\"");
            // After three Downs, Close holds the focus.
            Assert.Contains(lines, l => l.Trim() == "ButtonBasicText SettingClose \"Close\" *");
            int closed = Array.FindIndex(lines, l => l.EndsWith("> Destroy SettingPopup"));
            Assert.True(closed > 0);
            // The center's tree after Close (its second, in the tree lines' own order) still shows the row.
            string[] trees = string.Join("\n", tree).Split("NotificationCenterView");
            // 3 parts mean 2 trees; trees[2] is the one printed after OK on Close.
            Assert.Equal(3, trees.Length);
            Assert.Contains(trees[2].Split('\n'), l => l.Trim() == "TextBox Title \"Test notification 1\"");
        }

        [Fact]
        public void TheCenterListsTheStoredNotificationAndBackClosesIt()
        {
            string[] lines = Run(new[] { "wait 300", "appcontrol testtest=send", "wait 300", "appcontrol view=center", "wait 1200",
                "tree", "XF86Back", "wait 300", "exit" });

            int center = Array.FindIndex(lines, l => l.Trim() == "NotificationCenterView");
            Assert.True(center > 0);
            // Once the center shows, no banner view appears in any later line.
            Assert.DoesNotContain(lines.Skip(center), l => l.Trim() == "NotificationBannerView");
            Assert.Contains(lines.Skip(center), l => l.Trim() == "TextBox Title \"Test notification 1\"");
            // The header counts the one stored notification.
            Assert.Contains(lines, l => l.Trim() == "TextBox HeaderTitle \"Notification (1)\"");
            // Back is logged as a KPI line whose close type is Return.
            Assert.Contains(lines, l => l.Contains("> [KPI] NOTI_CENTER: ") && l.Contains("ct=Return"));
        }

        [Fact]
        public void TheCenterListsEveryRowAndOkOnASecondRowsCloseDeletesItAndTheAppRunsOn()
        {
            string send = "appcontrol testtest=send";
            // Three notifications are posted, then the center is opened. Down moves to the second
            // row, and OK on its Close deletes that row.
            string[] lines = Run(new[] { "wait 300", send, "wait 300", send, "wait 300", send, "wait 300", "appcontrol view=center", "wait 1200",
                "tree", "Down", "wait 300", "Return", "wait 600", "tree", "exit" });

            // The header changes from 3 to 2, in that order.
            int three = Array.FindIndex(lines, l => l.Trim() == "TextBox HeaderTitle \"Notification (3)\"");
            int two = Array.FindIndex(lines, l => l.Trim() == "TextBox HeaderTitle \"Notification (2)\"");
            Assert.True(three > 0 && two > three);
            // Rows are counted in the lines before each header: the first tree's before
            // "Notification (3)", and the second's between the two headers.
            Assert.Equal(3, lines.Take(three).Count(l => l.Trim().StartsWith("NotiCenterItem")));
            Assert.Equal(2, lines.Skip(three).Take(two - three).Count(l => l.Trim().StartsWith("NotiCenterItem")));
            // Notification 2, the second row, must be gone from everything after the first tree.
            Assert.DoesNotContain(lines.Skip(three), l => l.Trim() == "TextBox Title \"Test notification 2\"");
        }

        [Fact]
        public void OkOnTheTopRowsCloseTwiceInARowKeepsAFocusedRowAndDownAndOkActAlsoAfterTheSettingPopup()
        {
            string send = "appcontrol testtest=send";
            // Four notifications; OK on the top row's Close twice leaves 2. Then Down, the setting
            // popup and Back are followed by a third tree, still at 2, and a last OK leaves 1.
            string[] lines = Run(new[] { "wait 300", send, "wait 300", send, "wait 300", send, "wait 300", send, "wait 300", "appcontrol view=center",
                "wait 1200", "Return", "wait 600", "tree", "Return", "wait 600", "tree", "Down", "wait 300", "appcontrol view=setting", "wait 300",
                "XF86Back", "wait 600", "tree", "Return", "wait 600", "tree", "exit" });

            // Finds the first header showing count that comes after index after. Tree(2, two)
            // therefore finds the third tree, taken after Back, which still shows 2.
            int Tree(int count, int after) => Array.FindIndex(lines, after + 1, l => l.Trim() == $"TextBox HeaderTitle \"Notification ({count})\"");
            int three = Tree(3, 0), two = Tree(2, three), back = Tree(2, two), one = Tree(1, back);
            Assert.True(three > 0 && two > three && back > two && one > back);
            // ends cuts the lines into one segment per tree, each ending at its header.
            int[] ends = { 0, three, two, back, one };
            for (int i = 1; i < ends.Length; i++)
            {
                // Each tree must hold exactly one focused row.
                Assert.Single(lines[ends[i - 1]..ends[i]], l => l.Trim() == "NotiCenterItem *");
            }
            // After Back from the popup the row focused before (the oldest notification) has the focus again.
            int focused = Array.FindIndex(lines, two, l => l.Trim() == "NotiCenterItem *");
            // The first Title line after the focused row is that row's own title.
            Assert.Contains("Test notification 1", lines.Skip(focused).First(l => l.Trim().StartsWith("TextBox Title")));
            // The last OK closed the focused notification 1, so only notification 2 is left in the
            // final tree.
            Assert.Contains(lines.Skip(back), l => l.Trim() == "TextBox Title \"Test notification 2\"");
            Assert.DoesNotContain(lines.Skip(back), l => l.Trim() == "TextBox Title \"Test notification 1\"");
        }

        [Fact]
        public void ClosingTheLastRowsTwiceMovesTheRowsAboveDownSoUpFindsThemShownWithoutLayingTheListOutAgain()
        {
            // Twelve notifications are posted, and eleven Downs reach the last row (rows 0 to 11).
            // Two OKs on Close leave 10, a tree is printed, and four Ups are followed by another
            // tree.
            var input = Enumerable.Range(0, 12).SelectMany(i => new[] { "appcontrol testtest=send", "wait 300" }).ToList();
            input.AddRange(new[] { "appcontrol view=center", "wait 1200" });
            input.AddRange(Enumerable.Repeat("Down", 11));
            input.AddRange(new[] { "Return", "wait 600", "Return", "wait 600", "tree", "Up", "Up", "Up", "Up", "tree", "exit" });
            string[] lines = Run(input.ToArray());

            // After each Close the rows above move down into the room left, so four Ups from the last row reach rows shown
            // wholly and the list keeps the rows it holds (one left with empty room at the bottom scrolls on the way and
            // is laid out again with fewer rows).
            int closed = Array.FindIndex(lines, l => l.Trim() == "TextBox HeaderTitle \"Notification (10)\"");
            // Both trees show the header "Notification (10)"; closed is the first and up the
            // second.
            int up = Array.FindIndex(lines, closed + 1, l => l.Trim() == "TextBox HeaderTitle \"Notification (10)\"");
            Assert.True(closed > 0 && up > closed);
            // Titles in a range of lines, sorted so that only which rows are held counts, not
            // their order.
            string[] Rows(int from, int to) => lines[from..to].Select(l => l.Trim()).Where(l => l.StartsWith("TextBox Title ")).OrderBy(l => l).ToArray();
            // All 10 remaining rows are in the first tree.
            Assert.Equal(10, Rows(0, closed).Length);
            // After the Ups the list holds exactly the same rows.
            Assert.Equal(Rows(0, closed), Rows(closed, up));
        }

        [Fact]
        public void TheSettingPopupOpensOverTheCenterAtItsServiceAndBackGoesBackToTheCenter()
        {
            // focus_to opens the setting popup at the named service, over the open center.
            string[] lines = Run(null, new[] { "wait 300", "appcontrol view=center", "wait 1200", "appcontrol view=setting focus_to=Weather",
                "wait 300", "tree", "XF86Back", "wait 1200", "tree", "exit" }, out string[] tree);

            Assert.Contains(lines, l => l.Trim() == "ButtonBasicText SettingClose \"Close\" *");
            int closed = Array.FindIndex(lines, l => l.EndsWith("> Destroy SettingPopup"));
            Assert.True(closed > 0);
            // The center home must not be destroyed before the popup is.
            Assert.DoesNotContain(lines.Take(closed), l => l.EndsWith("> Destroy NotiCenterHome"));
            // The center's tree after Back (its second, in the tree lines' own order) shows it again.
            string[] trees = string.Join("\n", tree).Split("NotificationCenterView");
            // 3 parts mean 2 trees; trees[2] is the center after Back, empty because nothing was
            // posted.
            Assert.Equal(3, trees.Length);
            Assert.Contains(trees[2].Split('\n'), l => l.Trim() == "TextBox \"There are no notifications.\"");
        }

        [Fact]
        public void AnExpiredAlarmDeletesTheNotificationOfItsAppAndUid()
        {
            // The expired-notification value is a number and an app id separated by a comma; here
            // it is 1 and this app's id.
            string[] lines = Run(new[] { "wait 300", "appcontrol testtest=send", "wait 300",
                "appcontrol expired_notification=1," + AppId, "wait 300", "appcontrol view=center", "wait 1200", "tree", "exit" });

            // Notification 1 of this app is deleted, so the center shows a count of 0 and its
            // empty text.
            Assert.Contains(lines, l => l.EndsWith("> event DeleteNotification on 1 of " + AppId));
            Assert.Contains(lines, l => l.Trim() == "TextBox HeaderTitle \"Notification (0)\"");
            Assert.Contains(lines, l => l.Trim() == "TextBox \"There are no notifications.\"");
        }

        [Fact]
        public void APrivateIdAddsOnlyAKnownNotificationAndOnlyBeforeTheListenerDeliversOne()
        {
            // Two private ids are sent before any notification exists, and id 1 is sent after the
            // test request has posted notification 1.
            string[] lines = Run(new[] { "wait 300", "appcontrol NOTIFICATION_PRIVATE_ID=-1", "appcontrol NOTIFICATION_PRIVATE_ID=7",
                "appcontrol testtest=send", "wait 300", "appcontrol NOTIFICATION_PRIVATE_ID=1", "exit" });

            // The log must show a deleted message, a not-found message for 7, and an ignored
            // event. Only one banner is created from NotificationView.cs.
            Assert.Contains(lines, l => l.EndsWith("> notification has been deleted"));
            Assert.Contains(lines, l => l.EndsWith("> notification 7 not found."));
            Assert.Contains(lines, l => l.Contains("OnNotificationEventReceived") && l.EndsWith("> ignored"));
            Assert.Single(lines, l => l.EndsWith("> Create Banner") && l.Contains("NotificationView.cs"));
        }

        [Fact]
        public void OkOnTheBannersCloseButtonReportsItsButtonAndClosesTheBanner()
        {
            // The banner's Close holds the focus when it appears, so Return presses it.
            string[] lines = Run(new[] { "wait 300", "appcontrol testtest=send", "wait 300", "Return", "wait 600", "exit" });

            // Pressing it logs the button event for notification 1, a KPI button line, the close
            // action, and the banner's destruction.
            Assert.Contains(lines, l => l.EndsWith("> event Button1 on 1 of " + AppId));
            Assert.Contains(lines, l => l.Contains("> [KPI] BTN_SEL: "));
            Assert.Contains(lines, l => l.EndsWith("> action Close closetype ClickButton"));
            Assert.Contains(lines, l => l.EndsWith("> Destroy Banner"));
        }

        [Fact]
        public void TheBoxIsResetOnlyOnceEvenOnALaterFirstBootRequest()
        {
            // The local variable old is set inside prepare, so the expected delete path is the
            // file actually written into the shared folder.
            string old = null;
            string[] lines = Run(share => File.WriteAllText(old = Path.Combine(share, "old.png"), "x"),
                new[] { "wait 300", "appcontrol firstboot=1", "exit" }, out _);

            // No settings file is seeded, so the box is reset at start. The later firstboot
            // request must not reset it again, and the file in the shared folder is deleted by
            // that one reset.
            Assert.Single(lines, l => l.EndsWith("> reset notification"));
            Assert.Contains(lines, l => l.EndsWith("> delete:" + old));
        }

        [Fact]
        public void ARowFocusedOnItsSecondItemAndRebuiltWithOneLetsTheAppEndCleanly()
        {
            // Down takes the row from its check box to its Close; then the notification is updated without the check box.
            string[] lines = Run(null, (run, line) =>
            {
                if (!line.EndsWith("> current : 0 value: 1"))
                {
                    return;
                }
                // Opening with FileShare.None fails with IOException while the app holds the file.
                // It is retried every 10 ms, and after 200 tries the filter no longer catches the
                // exception.
                for (int tries = 0; ; tries++)
                {
                    try
                    {
                        using var file = new FileStream(Path.Combine(run, "notifications.json"), FileMode.Open, FileAccess.ReadWrite, FileShare.None);
                        var store = System.Text.Json.Nodes.JsonNode.Parse(file);
                        // The first posted notification loses its check box and gets version 1.
                        store["Posted"][0]["CheckBox"] = false;
                        store["Posted"][0]["Version"] = 1;
                        // The file is emptied before writing, because the new JSON may be shorter
                        // than the old and would otherwise leave old bytes at the end.
                        file.SetLength(0);
                        file.Write(System.Text.Encoding.UTF8.GetBytes(store.ToJsonString()));
                        return;
                    }
                    catch (IOException) when (tries < 200)
                    {
                        Thread.Sleep(10);
                    }
                }
            }, new[] { "wait 300", "appcontrol view=banner checkbox=false", "wait 600", "appcontrol view=center", "wait 1200", "Down", "wait 3000",
                "tree", "exit" }, out _);

            // The app must log a banner update, and after it a focus line showing current 1 and
            // value -1.
            int update = Array.FindIndex(lines, l => l.EndsWith("> Update Banner"));
            Assert.True(update > 0);
            Assert.Contains(lines.Skip(update), l => l.EndsWith("> current : 1 value: -1"));
        }

        /// <summary>The notification store holding one pair notification (number 1) of another app.</summary>
        private static string StoredPairNotification()
        {
            // pair_type "1" is put in a bundle, and its encoded form goes into the stored
            // notification's pair_info extra. LastNumber 1 matches the one posted number.
            var pair = new Tizen.Applications.Bundle();
            pair.AddItem("pair_type", "1");
            return "{\"LastNumber\":1,\"Posted\":[{\"Number\":1,\"AppID\":\"org.test.pair\"," +
                "\"Tag\":\"pair\",\"Title\":\"Paired\",\"Content\":\"A device is paired.\",\"Extra\":{\"pair_info\":\"" + pair.Encode() + "\"}}]}";
        }

        [Fact]
        public void APairNotificationShownWithNoOtherBannerIsShownInFull()
        {
            string[] lines = Run(share =>
            {
                // The settings file marks the box as reset, so the seeded store survives startup;
                // private id 1 then shows the stored pair notification.
                Directory.CreateDirectory(share + "-run");
                File.WriteAllText(Path.Combine(share + "-run", "system-settings"), $"i {(int)SystemSettingsKey.NotificationBoxResetPackage} 1\n");
                File.WriteAllText(Path.Combine(share + "-run", "notifications.json"), StoredPairNotification());
            }, new[] { "wait 300", "appcontrol NOTIFICATION_PRIVATE_ID=1", "wait 1500", "tree", "exit" }, out _);

            // With no other banner up, the pair notification is rendered fully visible.
            Assert.Contains(lines, l => l.Contains("> render pair OSD full visible"));
            Assert.Contains(lines, l => l.Trim() == "TextBox Title \"Paired\"");
        }

        [Fact]
        public void APairNotificationPostedWhileNoBannerShowsIsShownWithoutTheFocus()
        {
            string[] lines = Run(share =>
            {
                Directory.CreateDirectory(share + "-run");
                // The store starts empty here; the notification arrives only after the app runs.
                File.WriteAllText(Path.Combine(share + "-run", "system-settings"), $"i {(int)SystemSettingsKey.NotificationBoxResetPackage} 1\n");
            }, (run, line) =>
            {
                if (!line.EndsWith("> OnResume"))
                {
                    return;
                }
                // Posted by another app once the app runs: the listener delivers it.
                File.WriteAllText(Path.Combine(run, "posted.json"), StoredPairNotification());
                // The store is written to another file and moved over notifications.json, so the
                // app sees either no store or the whole new one, never a half-written file.
                File.Move(Path.Combine(run, "posted.json"), Path.Combine(run, "notifications.json"), true);
            }, new[] { "wait 300", "wait 1500", "tree", "exit" }, out _);

            // The pair banner is shown without grabbing keys or setting the focus.
            Assert.Contains(lines, l => l.EndsWith("> skip key grab and focus set"));
            Assert.Contains(lines, l => l.Trim() == "TextBox Title \"Paired\"");
        }

        [Fact]
        public void OkOnAPairBannersCloseClosesThePairNotTheMainBanner()
        {
            string[] lines = Run(share =>
            {
                Directory.CreateDirectory(share + "-run");
                File.WriteAllText(Path.Combine(share + "-run", "system-settings"), $"i {(int)SystemSettingsKey.NotificationBoxResetPackage} 1\n");
                // Private id 1 shows the stored pair notification, then the test request posts
                // this app's notification 2 as the main banner. Down moves to the pair's Close and
                // Return presses it.
                File.WriteAllText(Path.Combine(share + "-run", "notifications.json"), StoredPairNotification());
            }, new[] { "wait 300", "appcontrol NOTIFICATION_PRIVATE_ID=1", "wait 1500", "appcontrol testtest=send", "wait 1500", "Down", "Return", "wait 1500",
                "exit" }, out _);

            // The pair's Close (below the main banner's here) reports and closes the pair; the main banner stays.
            Assert.Contains(lines, l => l.EndsWith("> event Closed on 1 of org.test.pair"));
            // The main banner's notification 2 must not be reported closed.
            Assert.DoesNotContain(lines, l => l.EndsWith("> event Closed on 2 of " + AppId));
            Assert.Contains(lines, l => l.EndsWith("> pair banner view hidden, dismiss it!"));
        }

        [Fact]
        public void AnIdleLaunchEndsOnItsOwnAfterTheClampedPreloadDelay()
        {
            // Only "preload=1" is passed, and nothing is sent for 6.5 seconds, so the app has to
            // end on its own and log its termination for Run to return.
            string[] lines = Run(new[] { "wait 6500" }, "preload=1");

            // The log must show the 3-second timer starting and expiring, and the exit logged from
            // AppStatus.cs.
            Assert.Contains(lines, l => l.EndsWith("> 3s timer start"));
            Assert.Contains(lines, l => l.EndsWith("> time's up"));
            Assert.Contains(lines, l => l.EndsWith("> Exit") && l.Contains("AppStatus.cs"));
        }
    }
}
