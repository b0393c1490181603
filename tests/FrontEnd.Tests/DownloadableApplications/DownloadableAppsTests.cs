/*
 * Checks the downloadable-apps layer through AppDB, AppManager and AppLaunch. The tests read
 * installed apps and ratings, install an app while recording progress callbacks, run an app sync,
 * and launch and terminate apps while watching the static launch-status event. Every assertion
 * comes after the call it checks, so each test expects callbacks and events to have fired before
 * the call returns. A final test expects requests for unknown apps to fail.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tizen.Applications;
using Tizen.TV.DownloadableApplications;
using Xunit;

namespace FrontEnd.Tests.DownloadableApplications
{
    public class DownloadableAppsTests
    {
        [Fact]
        public void AppDatabaseListsTheInstalledAppsAndKeepsRatings()
        {
            var db = new AppDB();

            var apps = db.GetAppList();
            db.SetAppRating("3201600000001", 12);
            // Ratings and store ids come back through out parameters; "Weather" must resolve to
            // the same store id that the sync test lists under that title.
            db.GetAppRating("3201600000001", out int rating);
            db.GetStoreIdByRuntitle("Weather", out string storeId);

            var news = apps.Single(a => a.StoreId == "3201600000001");
            Assert.Equal("News Reader", news.Title);
            Assert.Equal("web.newsreader", news.AppId);
            Assert.Equal("3201600000003", db.GetDownloadableApp("web.photoframe").StoreId);
            Assert.Equal(12, rating);
            Assert.Equal("3201600000002", storeId);
        }

        [Fact]
        public void InstallReportsItsProgressAndPutsTheAppInTheDatabase()
        {
            const string id = "3201699990001";
            var events = new List<AppManager.CallBackEventType>();
            var changed = new List<string>();
            var db = new AppDB();
            // Collects the ids reported by the installed-app change callback. It is unregistered
            // before the reads below, so exactly one change, the new app, is expected.
            AppDB.InstalledAppIdChangeHandler onChanged = (appId, userData) => changed.Add(appId);
            db.RegisterInstalledAppIdChangedCB(onChanged, IntPtr.Zero);

            // The callback asserts ErrNone on every event, so any failing progress report fails
            // the test. The expected event sequence is exactly START then SUCCESS.
            new AppManager().Install(new InstallControl(id), (storeId, type, progress, error, userData) =>
            {
                Assert.Equal(AppManager.ErrorCodeEnum.ErrNone, error);
                events.Add(type);
            });
            db.UnRegisterInstalledAppIdChangedCB(onChanged);
            db.GetInstalledAppId(out string installed);

            Assert.Equal(new[] { AppManager.CallBackEventType.WAS_EVENT_INSTALL_START, AppManager.CallBackEventType.WAS_EVENT_INSTALL_SUCCESS }, events);
            Assert.Equal(id, db.GetDownloadableApp(id).StoreId);
            Assert.Equal(id, installed);
            Assert.Equal(new[] { id }, changed);
        }

        [Fact]
        public void AppSyncListsTheAppsThenSucceeds()
        {
            var manager = new AppManager();
            List<MgrAppInfo> listed = null;
            var results = new List<AppManager.SyncResult>();
            manager.SyncListNotify += (sender, e) => listed = e.AppsList;
            manager.SyncResultNotify += (sender, e) => results.Add(e.Result);

            // The sync events must have fired by the time AppSync returns: the list event is
            // expected to contain "Weather", and the result event is expected once, with
            // SyncSuccess.
            manager.AppSync(IntPtr.Zero);
            manager.GetAppSyncStatus(out AppManager.AppSyncStatus status);

            Assert.Contains(listed, a => a.StoreId == "3201600000002" && a.Title == "Weather");
            Assert.Equal(new[] { AppManager.SyncResult.SyncSuccess }, results);
            Assert.Equal(AppManager.AppSyncStatus.Complete, status);
        }

        [Fact]
        public void LaunchShowsTheAppUntilItIsTerminated()
        {
            const string id = "3201600000002";
            var states = new List<AppLaunch.LanchedState>();
            // LaunchStatusChanged is static, so it is filtered by store id and detached afterwards
            // to keep other apps' states out.
            AppLaunch.LaunchStatusChangedEventHandler onState = e => { if (e.StoreId == id) states.Add(e.State); };
            AppLaunch.LaunchStatusChanged += onState;
            var launch = new AppLaunch();

            launch.SendLaunchRequest(new AppControl { ApplicationId = id });
            launch.GetCurrentShowingApp(out string showing);
            launch.GetAppStatus(id, out AppLaunch.AppRunningStatus running);
            launch.TerminateApp(id);
            launch.GetAppStatus(id, out AppLaunch.AppRunningStatus stopped);
            AppLaunch.LaunchStatusChanged -= onState;

            // Distinct keeps the first occurrence of each state in order. This test tolerates
            // repeats; the next test checks the exact sequence.
            Assert.Equal(new[] { AppLaunch.LanchedState.LaunchStart, AppLaunch.LanchedState.Launched, AppLaunch.LanchedState.Showed }, states.Distinct());
            Assert.Equal(id, showing);
            Assert.Equal(AppLaunch.AppRunningStatus.RUNNING, running);
            Assert.Equal(AppLaunch.AppRunningStatus.STOPPED, stopped);
            // Terminating an app that is already stopped must throw.
            Assert.Throws<DownLoadableAppException>(() => launch.TerminateApp(id));
        }

        [Fact]
        public void EachLaunchStatusIsRaisedOnceWhateverTheNumberOfInstances()
        {
            const string id = "3201600000001";
            var states = new List<AppLaunch.LanchedState>();
            AppLaunch.LaunchStatusChangedEventHandler onState = e => { if (e.StoreId == id) states.Add(e.State); };
            AppLaunch.LaunchStatusChanged += onState;
            // This instance exists only so that two are alive. The exact three-state sequence
            // shows that extra instances do not multiply the static event.
            new AppLaunch();
            var launch = new AppLaunch();

            launch.SendLaunchRequest(new AppControl { ApplicationId = id });
            launch.TerminateApp(id);
            AppLaunch.LaunchStatusChanged -= onState;

            Assert.Equal(new[] { AppLaunch.LanchedState.LaunchStart, AppLaunch.LanchedState.Launched, AppLaunch.LanchedState.Showed }, states);
        }

        [Fact]
        public void RequestsForMissingAppsAreRefused()
        {
            var manager = new AppManager();
            var db = new AppDB();
            var failures = new List<AppManager.ErrorCodeEnum>();

            // Uninstalling an unknown store id reports failure through the callback instead of
            // throwing; only FAILED events are collected, and exactly one ErrAppIsNotInstalled is
            // expected.
            manager.Uninstall(new InstallControl("3201699999999"), (storeId, type, progress, error, userData) =>
            {
                if (type == AppManager.CallBackEventType.WAS_EVENT_UNINSTALL_FAILED)
                {
                    failures.Add(error);
                }
            });

            Assert.Equal(new[] { AppManager.ErrorCodeEnum.ErrAppIsNotInstalled }, failures);
            // Unlike uninstall, an install with an empty store id throws at the call itself.
            Assert.Throws<DownLoadableAppException>(() => manager.Install(new InstallControl(""), (s, t, p, e, u) => { }));
            Assert.Throws<DownLoadableAppException>(() => db.GetDownloadableApp("3201699999999"));
            Assert.Throws<DownLoadableAppException>(() => db.SetAppRating("3201699999999", 1));
            Assert.Throws<DownLoadableAppException>(() => new AppLaunch().GetAppStatus("3201699999999", out _));
        }
    }
}
