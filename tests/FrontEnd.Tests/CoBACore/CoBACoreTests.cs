/*
 * Tests the core service layer: ServiceManager command registration, ready notices and replies;
 * Vdb values and listeners; resource texts; web app rows and tiles; preview data; the launcher
 * cache; the app layer restore after an OS upgrade; and app id lookup. Most of these objects are
 * process-wide singletons, so tests use ids of their own and unregister what they register.
 * Component tests first call DB.Initialize and FSEventManager.Initialize. Where BPI is needed,
 * they install a DispatchProxy over BPIBase, backed by another test class's Presentation, only if
 * no instance is set yet. Reflection reaches private fields. It also runs
 * FSEventManager.CheckDelayedEvents in place of the host's main loop.
 */
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Xunit;

namespace FrontEnd.Tests.CoBACore
{
    public class ServiceCommandTests
    {
        /// <summary>
        /// Keeps the values of the last command and answers with result=done through the callback,
        /// when one is given.
        /// </summary>
        private sealed class Handler : IHandleService
        {
            public Dictionary<string, string> Values;

            public void OnCommand(string command, Dictionary<string, string> values, ServiceManager.ReplyCallback callback)
            {
                Values = values;
                callback?.Invoke(new Dictionary<string, string> { { "result", "done" } });
            }
        }

        /// <summary>
        /// Keeps the last command name it was told is ready.
        /// </summary>
        private sealed class ReadyListener : IServiceReady
        {
            public string Ready;

            public void OnServiceReady(string command)
            {
                Ready = command;
            }
        }

        [Fact]
        public void RegisteredCommandIsReadyAndInvokedWithValuesAndReply()
        {
            // The manager is shared by the whole process, so each test uses a command name that no
            // other test uses.
            var manager = Singleton<ServiceManager>.GetInstance();
            var handler = new Handler();
            object registration = manager.RegisterCommand("test_register_invoke", "test", handler);
            Dictionary<string, string> reply = null;

            Assert.True(manager.IsServiceReady("test_register_invoke"));
            // The values and the reply are checked as soon as InvokeService returns. The handler
            // and callback are therefore expected to run before it returns.
            Assert.True(manager.InvokeService("test_register_invoke", new Dictionary<string, string> { { "0", ".cache.1" } }, r => reply = r));
            Assert.Equal(".cache.1", handler.Values["0"]);
            Assert.Equal("done", reply["result"]);

            // The object returned by RegisterCommand is the key for unregistering. Afterwards the
            // command is no longer ready.
            manager.UnregisterCommand(registration);
            Assert.False(manager.IsServiceReady("test_register_invoke"));
        }

        [Fact]
        public void ReadyListenerHearsWhenTheCommandIsRegistered()
        {
            var manager = Singleton<ServiceManager>.GetInstance();
            var listener = new ReadyListener();
            // The listener is registered before any handler exists. Registering the command on the
            // next line is expected to notify it.
            object ready = manager.RegisterServiceReady("test_ready_later", listener);

            object registration = manager.RegisterCommand("test_ready_later", "test", new Handler());

            Assert.Equal("test_ready_later", listener.Ready);
            // Both registrations are removed so that the shared manager keeps no state from this
            // test.
            manager.UnregisterServiceReady("test_ready_later", ready);
            manager.UnregisterCommand(registration);
        }
    }

    public class VdbTests
    {
        private sealed class Listener : IChangeValue
        {
            /// <summary>
            /// Starts at -1, so a missed notice cannot pass for the value 1 set in the test.
            /// </summary>
            public int IntValue = -1;
            public object CustomValue;

            public void OnChangeValue(Vdb.StringKey key, string value)
            {
            }

            public void OnChangeValue(Vdb.IntegerKey key, int value)
            {
                IntValue = value;
            }

            public void OnChangeValue(string key, object value)
            {
                CustomValue = value;
            }
        }

        [Fact]
        public void ValueSetIsReadBackAndToldToItsListener()
        {
            var vdb = Singleton<Vdb>.GetInstance();
            var listener = new Listener();
            vdb.RegisterListener(Vdb.IntegerKey.TriggerSmartHubReset, listener);
            vdb.RegisterListener("__COBA_REQUEST_FOCUS_GROUPTAG__", listener);

            // The values are read right after the sets, so listeners are expected to be told
            // before Set and SetCustomKey return.
            vdb.Set(Vdb.IntegerKey.TriggerSmartHubReset, 1);
            vdb.SetCustomKey("__COBA_REQUEST_FOCUS_GROUPTAG__", "apps");

            Assert.Equal(1, vdb.Data(Vdb.IntegerKey.TriggerSmartHubReset));
            Assert.Equal(1, listener.IntValue);
            Assert.Equal("apps", listener.CustomValue);
            // Both listeners are removed from the shared Vdb.
            vdb.UnregisterListener(Vdb.IntegerKey.TriggerSmartHubReset, listener);
            vdb.UnregisterListener("__COBA_REQUEST_FOCUS_GROUPTAG__", listener);
        }
    }

    public class CoreTextTests
    {
        [Fact]
        public void TextsComeFromTheCoreResourcesAndFillTheTitle()
        {
            Assert.Equal("Ok", ResourceCommon.Text(ResourceCommon.TextType.Ok));
            // The message is expected to contain the app title passed in.
            Assert.Contains("My App", ResourceBaseComponent.MessageBoxContent(ResourceBaseComponent.AppType.Source, ResourceBaseComponent.MessageType.RemoveTile, "My App"));
            // An unknown text id gives null, not an empty string.
            Assert.Null(ResourceHelper.Text("NO_SUCH_TEXT_ID"));
        }
    }
}

namespace FrontEnd.Tests.CoBACore
{
    public class WebAppRowTests
    {
        [Fact]
        public void BootCompleteOfOneRowLeavesTheDelayedReloadOfAnother()
        {
            // The same setup as the other component tests. The BPI instance is set only once and
            // is kept for later tests.
            DB.Initialize("org.test.coba-db", new Tizen.Applications.ServiceApplication().DirectoryInfo);
            FSEventManager.Initialize();
            if (Tizen.TV.Service.CoBA.BPI.BPIFactory.GetInstance() == null)
            {
                Tizen.TV.Service.CoBA.BPI.BPIFactory.SetInstance(System.Reflection.DispatchProxy.Create<Tizen.TV.Service.CoBA.BPI.BPIBase, FrontEnd.Tests.HomeComponents.SourceTilesTests.Presentation>());
            }
            var waiting = new CompWebAppRow(null, "webapp.waiting");
            var other = new CompWebAppRow(null, "webapp.other");
            // The waiting row was asked to reload while home was shown with its tiles.
            System.Reflection.FieldInfo delayed = typeof(CompWebAppRow).GetField("delayedUpdate",
                System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static);
            // The binding flags also include Static, so the field is found whether it belongs to
            // the instance or the class.
            delayed.SetValue(waiting, true);

            // The boot-complete event reaches only the other row. The waiting row's flag must
            // still be set afterwards.
            other.OnBPIEvent(Tizen.TV.Service.CoBA.BPI.BPIEvent.BootComplete);

            Assert.True((bool)delayed.GetValue(waiting));
        }

        [Fact]
        public void RowGivenANewIdKeepsItsListenersUnderTheNewId()
        {
            DB.Initialize("org.test.coba-db", new Tizen.Applications.ServiceApplication().DirectoryInfo);
            FSEventManager.Initialize();
            if (Tizen.TV.Service.CoBA.BPI.BPIFactory.GetInstance() == null)
            {
                Tizen.TV.Service.CoBA.BPI.BPIFactory.SetInstance(System.Reflection.DispatchProxy.Create<Tizen.TV.Service.CoBA.BPI.BPIBase, FrontEnd.Tests.HomeComponents.SourceTilesTests.Presentation>());
            }
            var row = new CompWebAppRow(null, "webapp.renamed.before");

            // The private id-to-sync map of the AppSyncManager singleton. It is locked around
            // every read below.
            var syncs = (System.Collections.IDictionary)typeof(AppSyncManager).GetField("appSyncDic",
                System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(Singleton<AppSyncManager>.GetInstance());

            row.SetID("webapp.renamed.after");
            // One id's listeners are dropped on the event queue: it is run here, as the host's main loop runs it.
            typeof(FSEventManager).GetMethod("CheckDelayedEvents", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).Invoke(null, null);
            // Waits up to 10 s until the old and new ids are no longer both present. A timeout is
            // not checked here; the asserts after it decide.
            System.Threading.SpinWait.SpinUntil(() => { lock (syncs) return !(syncs.Contains("webapp.renamed.before") && syncs.Contains("webapp.renamed.after")); }, 10000);

            lock (syncs)
            {
                Assert.True(syncs.Contains("webapp.renamed.after"));
                Assert.False(syncs.Contains("webapp.renamed.before"));
            }
            // Keeps the row reachable until the checks are done.
            System.GC.KeepAlive(row);
        }

        [Fact]
        public void PackageLoadedByTwoCallersAtOnceAddsEachComponentOnce()
        {
            const string Package = "com.quavilor.tv.coba.setting";
            DB.Initialize("org.test.coba-db", new Tizen.Applications.ServiceApplication().DirectoryInfo);
            FSEventManager.Initialize();
            FrontEnd.Tests.HomeComponents.ComponentPackages.Install(Package);
            var manager = ComponentManager.GetInstance();
            // As the startup load task and an install event or the recheck do.
            var start = new System.Threading.Barrier(2);
            System.Threading.Tasks.Task.WaitAll(
                System.Threading.Tasks.Task.Run(() => { start.SignalAndWait(); manager.LoadExtComponent(Package); }),
                System.Threading.Tasks.Task.Run(() => { start.SignalAndWait(); manager.LoadExtComponent(Package, true); }));

            // cvm maps each hash to a list of agents. The lock guards the read of that shared map.
            var cvm = (ComponentVersionManager)typeof(ComponentManager).GetField("cvm",
                System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(manager);
            lock (cvm.hashs)
            {
                // No agent list may hold the package more than once.
                Assert.DoesNotContain(cvm.hashs.Values, agents => agents.FindAll(a => a.packageId == Package).Count > 1);
            }
        }

        [Fact]
        public void NetflixTileOfARowWithoutParentLaunches()
        {
            DB.Initialize("org.test.coba-db", new Tizen.Applications.ServiceApplication().DirectoryInfo);
            FSEventManager.Initialize();
            if (Tizen.TV.Service.CoBA.BPI.BPIFactory.GetInstance() == null)
            {
                Tizen.TV.Service.CoBA.BPI.BPIFactory.SetInstance(System.Reflection.DispatchProxy.Create<Tizen.TV.Service.CoBA.BPI.BPIBase, FrontEnd.Tests.HomeComponents.SourceTilesTests.Presentation>());
            }
            // A row at the top of the tree: its tile has a grandparent (the row) but no great-grandparent.
            var row = new CompWebAppRow(null, "webapp.netflix");
            // The row has a null parent, so the tile made below has a row above its layer and
            // nothing above that.
            var layer = new CompWebAppLayer(row, "webapp.netflix");
            // The tile's preview data is set before the tile is created, so the tile is built with
            // this launch action in place.
            PreviewManager.GetInstance().Set("netflix.tile",
                "{\"action_type\":\"NETFLIX_LAUNCH\",\"action_play_url\":\"{\\\"force_launch\\\":\\\"1\\\"}\"}", false);
            var tile = new CompWebAppTile(layer, "netflix.tile");

            // The launcher takes the tile's own launch data. Launch is expected to return true.
            Assert.True(new WebAppTileLauncher(tile.launchData, tile).Launch());
        }

        [Fact]
        public void KeySetOnPreviewDataOfPlainTextIsReadBack()
        {
            DB.Initialize("org.test.coba-db", new Tizen.Applications.ServiceApplication().DirectoryInfo);
            FSEventManager.Initialize();
            PreviewManager pm = PreviewManager.GetInstance();
            // The stored value is plain text, not JSON. The next line sets a key on it, and that
            // key must still read back.
            pm.Set("webapp.plain", "plain text", false);

            pm.Set("webapp.plain", "fixed_position", "true", false);

            string value = null;
            Assert.True(pm.Get("webapp.plain", "fixed_position", ref value));
            Assert.Equal("true", value);
        }
    }
}

namespace FrontEnd.Tests.CoBACore
{
    public class LauncherCacheTests
    {
        [Fact]
        public void MoveToAnIndexPastTheEndKeepsTheListAndReportsNoMove()
        {
            DB.Initialize("org.test.coba-db", new Tizen.Applications.ServiceApplication().DirectoryInfo);
            FSEventManager.Initialize();
            var cache = new LauncherLayerCache(".testLauncherCache");
            cache.SetAppList(new[] { "d/webapp@1", "d/webapp@2", "d/webapp@3" });

            // 3 is one past the last index (2) of a three-item list. The list stays as it was, and
            // Move returns null.
            string moved = cache.Move(0, 3);

            Assert.Equal(new[] { "d/webapp@1", "d/webapp@2", "d/webapp@3" }, cache.Components());
            Assert.Null(moved);
        }
    }
}

namespace FrontEnd.Tests.CoBACore
{
    public class AppLayerRestoreTests
    {
        /// <summary>
        /// Every override does nothing, so no save is ever scheduled.
        /// </summary>
        private sealed class Timer : Tizen.TV.Service.CoBA.BPI.Library.CSTimer
        {
            public override void Start(string memberName = "", string sourceFilePath = "", int sourceLineNumber = 0) { }
            public override void Stop(bool force = false) { }
            public override void SetHandler(Tizen.TV.Service.CoBA.BPI.Library.ITimer timer) { }
            public override void Delete() { }
        }

        /// <summary>The web app layer's restore after an OS upgrade, once the disclaimer is agreed, with one run title cached.</summary>
        private static bool RestoreFinishes(params string[] apps)
        {
            DB.Initialize("org.test.coba-db", new Tizen.Applications.ServiceApplication().DirectoryInfo);
            FSEventManager.Initialize();
            // Writes a run-title cache with one entry before the restore starts.
            using (var sw = new FSStreamWriter(DB.PATH_DATA + "/.runTitleCache"))
            {
                sw.WriteLine("{\"d/webapp@3201600000099\":\"OldNews\"}");
            }
            // The run titles are saved on the presentation's timer, which no test has.
            typeof(RunTitleCache).GetField("timer", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .SetValue(Singleton<RunTitleCache>.GetInstance(), new Timer());
            // Starts the restore; IsOSUpgrade then stays true until the restore finishes.
            Singleton<OSUpgradeUtil>.GetInstance().StartRestore();
            var cache = new AppLayerCache(null);
            cache.SetAppList(apps);

            ((IConfigIntListener)cache).OnChange(FSConfigAdapter.IntKey.IsDisclaimerAgree, 1);

            // The cast above calls the explicit IConfigIntListener member with 1, reporting the
            // disclaimer as agreed.
            var run = typeof(FSEventManager).GetMethod("CheckDelayedEvents", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
            // Each spin runs the queued events, then checks whether the restore has finished.
            // SpinUntil returns false after 5000 ms.
            return System.Threading.SpinWait.SpinUntil(() => { run.Invoke(null, null); return !Singleton<OSUpgradeUtil>.GetInstance().IsOSUpgrade(); }, 5000);
        }

        [Fact]
        public void RestoreWithNoListedAppOfARunTitleFinishes()
        {
            // Only live TV is listed here, not the app of the cached run title.
            Assert.True(RestoreFinishes("s/livetv@RF"));
        }

        [Fact]
        public void RestoreWhileOfflineFinishes()
        {
            // Marks the network disconnected. The finally block sets it connected again for later
            // tests.
            FSNetwork.GetInstance().UpdateConnectionInfo(Tizen.Network.Connection.ConnectionState.Disconnected, Tizen.Network.Connection.ConnectionType.Disconnected);
            try
            {
                // This time the cached title's app is listed too.
                Assert.True(RestoreFinishes("s/livetv@RF", "d/webapp@3201600000099"));
            }
            finally
            {
                FSNetworkUtil.FlagNetworkConnected(true);
            }
        }
    }

    public class WebAppIdTests
    {
        [Fact]
        public void ApplicationIdOfAStoreIdWithNoInstalledAppIsNotFound()
        {
            DB.Initialize("org.test.coba-db", new Tizen.Applications.ServiceApplication().DirectoryInfo);
            FSEventManager.Initialize();
            string applicationId = "";

            // The lookup fails and leaves the ref value as it was, an empty string.
            Assert.False(Singleton<WebAppCommon>.GetInstance().GetApplicationId("3201699999999", ref applicationId));
            Assert.Equal("", applicationId);
        }
    }
}
