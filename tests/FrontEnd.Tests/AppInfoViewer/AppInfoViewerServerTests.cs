/*
 * Loads the app info viewer's own assembly and calls its internal server adapter and log helper
 * through reflection. The app-list test first primes the settings the adapter reads: a token with
 * its expiry, and the store URL in vconf. It then runs the request inside a ServiceApplication, so
 * the request executes on the app's loop as it does in the viewer. Afterwards it reads the parsed
 * list back.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using FrontEnd.Tests.AmbientUtil;
using Tizen.Applications;
using Tizen.TV.System;
using Tizen.TV.System.Information;
using Xunit;

namespace FrontEnd.Tests.AppInfoViewerStart
{
    /// <summary>The app info viewer's server app list and log copies, called in its own assembly (a program's build output).</summary>
    [Collection("MainLoop")]
    public class AppInfoViewerServerTests
    {
        /// <summary>
        /// Runs Create after the base OnCreate, so the test code executes inside a live app; Create
        /// must be set before Run is called.
        /// </summary>
        class App : ServiceApplication
        {
            public Action Create;

            protected override void OnCreate()
            {
                base.OnCreate();
                Create();
            }
        }

        /// <summary>
        /// Loaded once for the class from the path AppInfoViewerStartTests computes, so the viewer
        /// must already be built.
        /// </summary>
        private static readonly Assembly Viewer = Assembly.LoadFrom(AppInfoViewerStartTests.ProgramPath());

        [Fact]
        public async Task AppListReplyWithoutAnETagIsParsed()
        {
            // An expiry one day ahead, in Unix seconds, keeps the stored token from counting as
            // expired.
            SystemSettings.SetValueString(SystemSettingsKey.SystemInfoATokenExpired, DateTimeOffset.UtcNow.AddDays(1).ToUnixTimeSeconds().ToString());
            SystemSettings.SetValueString(SystemSettingsKey.TizenInfoATSToken, "token");
            using var server = new AmbientServer((req, resp) => Task.FromResult(
                "{\"rsp\":{\"stat\":\"ok\",\"apps\":[{\"id\":\"a1\",\"packageId\":\"org.test.etagless\",\"version\":\"2.0.0\"}]}}"));
            // Points the adapter at the local server, whose reply carries an app list and no ETag.
            Vconf.SetString("rtc/db/comss/gpmurl/store", server.Uri);
            Type adapter = Viewer.GetType("AppInfoViewer.ServerAdapter");
            object instance = adapter.GetProperty("Instance", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);

            // As the viewer runs it: inside its app, on the app's loop, which ends when the request is done.
            Task request = null;
            // The scripted input ends the loop with exit after the wait, even if the request never
            // posts its own exit.
            Console.SetIn(new StringReader("wait 30000\nexit\n"));
            new App
            {
                // The continuation runs whether the request succeeds or fails and posts Exit to
                // the loop, so Run returns once the request is done. Because the continuation
                // ignores the request's outcome, a failed request shows only as the missing
                // package in the list assertion.
                Create = () => request = ((Task)adapter.GetMethod("GetAppListAsync", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(instance, null))
                    .ContinueWith(t => CoreApplication.Post(() => Application.Current.Exit())),
            }.Run(new string[0]);
            await request;

            var list = ((IEnumerable)adapter.GetProperty("AppInfoList").GetValue(instance)).Cast<object>();
            Assert.Contains(list, d => (string)d.GetType().GetProperty("PackageId").GetValue(d) == "org.test.etagless");
        }

        [Fact]
        public void LogCopyThatCannotBeWrittenFails()
        {
            string source = Path.Combine(Path.GetTempPath(), "appinfoviewer-log-" + Guid.NewGuid().ToString("N"));
            File.WriteAllText(source, "log line");
            MethodInfo copy = Viewer.GetType("AppInfoViewer.LogUtils").GetMethod("CopyFile", BindingFlags.NonPublic | BindingFlags.Static);

            // Invoke wraps the method's exception in TargetInvocationException; the inner one
            // shows the copy does not create a missing destination folder.
            var e = Assert.Throws<TargetInvocationException>(() => copy.Invoke(null, new object[] { source, source + "-missing/copy.log" }));

            Assert.IsType<DirectoryNotFoundException>(e.InnerException);
        }
    }
}
