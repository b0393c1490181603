/*
 * Loads a home component package through ComponentManager and checks the source components it
 * creates: the layer's tile list, a tile's UI JSON, the apps launched when a tile is selected,
 * focus kept on return, filtering in maintenance mode, and private helpers reached by reflection.
 * Components are made with _Instance, each under its parent: the s/source root, then a layer, then
 * its tiles. The constructor runs before every test; it starts the database, file events and
 * worker threads, installs and loads the package, and waits until the source manager lists
 * HDMI1/0. The module initializer marks the source service ready while the assembly loads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Threading;
using Tizen.Applications;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.System;
using Xunit;

namespace FrontEnd.Tests.HomeComponents
{
    /// <summary>
    /// 009's source list (CompSource.dll of the new home's package) as the core loads it; its sources are 060's
    /// SourceManager list, read from the source list stand-in (stubs/native/sourcelist.json: the TV, HDMI1 with an MBR
    /// activity, HDMI2 unplugged) once the OS has marked the source service ready.
    /// </summary>
    // Both set the in-process maintenance mode (db/menu/maintenance_mode): they run one after the other.
    [Collection("MaintenanceMode")]
    public class SourceTilesTests
    {
        private const string Package = "com.quavilor.tv.coba.newhome";
        /// <summary>
        /// The HDMI1 tile's full ID as the layer lists it; tests split it with SeperateComponentID
        /// into class and instance.
        /// </summary>
        private const string Hdmi1Tile = "s/source.layer.hdmi@HDMI1/0";

        /// <summary>
        /// The OS marks the source service ready before any app starts. Marked as the test assembly loads: other test
        /// classes load components that make 060's SourceManager, whose one list read at its start finds no source
        /// service before this mark and is not repeated.
        /// </summary>
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void MarkSourceServiceReady()
        {
            // The folder is created first, since WriteAllText does not create missing folders.
            Directory.CreateDirectory("/run/user/5001");
            File.WriteAllText("/run/user/5001/source_service_ready", "");
        }

        public SourceTilesTests()
        {
            // Repeated for each test instance; Install returns early for a package it already
            // copied, so the copy happens once per run.
            DB.Initialize("org.test.coba-db", new ServiceApplication().DirectoryInfo);
            FSEventManager.Initialize();
            WorkerThreads.Start();
            ComponentPackages.Install(Package);
            ComponentManager.GetInstance().LoadExtComponent(Package);
            // Polls for up to 10000 ms and fails the test if HDMI1/0 never appears, so no test
            // runs against an empty source list.
            Assert.True(SpinWait.SpinUntil(() =>
            {
                SourceManager.GetInstance().GetCurrentList(out List<string> sources);
                return sources.Contains("HDMI1/0");
            }, 10000));
        }

        private static Component Layer()
        {
            // Each call makes a new s/source root with no instance ID and a layer under it.
            Component source = ComponentManager.GetInstance()._Instance("s/source", null, null);
            return ComponentManager.GetInstance()._Instance("s/source.layer", null, source);
        }

        [Fact]
        public void SourceLayerHasATileForEachSourceOfTheSourceList()
        {
            Component layer = Layer();
            // As the core runs a layer the presentation does not show.
            layer.IsVirtual = true;
            // Run fills the cache list: a TV tile and the HDMI1 tile. The unplugged HDMI2 gets no
            // tile, and asking for one returns null.
            layer.Run();

            Assert.Equal(new List<string> { "s/source.layer.tv@TV", Hdmi1Tile }, layer.CacheList());
            Assert.Null(ComponentManager.GetInstance()._Instance("s/source.layer.hdmi", "HDMI2", layer));
        }

        [Fact]
        public void HdmiTileIsAPreviewWithTheSourcesEditedName()
        {
            Component.SeperateComponentID(Hdmi1Tile, out string classId, out string instanceId);
            Component tile = ComponentManager.GetInstance()._Instance(classId, instanceId, Layer());
            // Update is called before UIJson is read, so the JSON reflects the tile's current
            // data.
            tile.CurrentElement.Update();
            JsonElement json = JsonDocument.Parse(tile.CurrentElement.UIJson).RootElement;

            Assert.Equal("Game Console", json.GetProperty("title").GetString());
            Assert.Equal("SourcePreview", json.GetProperty("type").GetString());
            Assert.EndsWith("i_icon_device_m_hdmi1", json.GetProperty("focused_icon").GetString());
            Assert.False(json.GetProperty("extension").GetProperty("current_source").GetBoolean());
        }

        /// <summary>The current source's status as 060's monitor records it.</summary>
        internal class SourceStatus : CurrentSourceInfo
        {
            /// <summary>
            /// Add comes before Update, so the entry exists when its status is set; the subclass
            /// gives the tests access to these members of CurrentSourceInfo.
            /// </summary>
            internal static void Set(string sourceId, Status status)
            {
                Add(sourceId);
                Update(sourceId, status);
            }

            internal static void Clear(string sourceId) => Remove(sourceId);
        }

        [Fact]
        public void OnALayerWithTVPlusTilesOnlyThePlainTVTileIsCurrentWhileTheTVIs()
        {
            Component source = ComponentManager.GetInstance()._Instance("s/source", null, null);
            Component layer = ComponentManager.GetInstance()._Instance("s/source.layer", "TVPLUS", source);
            // The TV selected, under an ID no tile here monitors (a monitor's refresh would reset its own).
            SourceStatus.Set("DTV", CurrentSourceInfo.Status.Selected);
            try
            {
                // Under the TVPLUS layer, with DTV selected, the plain TV tile must report
                // current_source true and the TVPLUS tile false.
                foreach (var (instanceId, current) in new[] { ("TV", true), ("TVPLUS", false) })
                {
                    Component tile = ComponentManager.GetInstance()._Instance("s/source.layer.tv", instanceId, layer);
                    tile.CurrentElement.Update();
                    JsonElement json = JsonDocument.Parse(tile.CurrentElement.UIJson).RootElement;
                    Assert.Equal(current, json.GetProperty("extension").GetProperty("current_source").GetBoolean());
                }
            }
            finally
            {
                // Cleared in finally, so later tests do not see DTV as selected.
                SourceStatus.Clear("DTV");
            }
        }

        /// <summary>The apps launched while a tile is selected (an app of the packages folder, as installed here).</summary>
        private static List<string> LaunchedOnSelect(string appId, string classId, string instanceId, Component parent)
        {
            // The app folder goes beside the package folder, with its own package.ini, so that its
            // launch can happen and be observed.
            string app = Path.Combine(Path.GetDirectoryName(ComponentPackages.Root(Package)), appId);
            Directory.CreateDirectory(app);
            File.WriteAllText(Path.Combine(app, "package.ini"), "type=tpk\nlabel=" + appId + "\n");
            // Set only when no presentation exists yet, and never removed, so later tests reuse
            // it.
            if (BPIFactory.GetInstance() == null)
            {
                BPIFactory.SetInstance(DispatchProxy.Create<BPIBase, Presentation>());
            }
            var launched = new List<string>();
            // Locked because launches may be reported on other threads; the copy returned below is
            // taken under the same lock.
            EventHandler<ApplicationLaunchedEventArgs> onLaunched = (s, e) => { lock (launched) { launched.Add(e.ApplicationRunningContext.ApplicationId); } };
            ApplicationManager.ApplicationLaunched += onLaunched;
            try
            {
                // The presentation's selection of a tile the core made.
                Component tile = ComponentManager.GetInstance()._Instance(classId, instanceId, parent);
                // Selection is simulated by calling OnSelected with the tile's own current
                // element.
                tile.OnSelected(tile.CurrentElement);
            }
            finally
            {
                ApplicationManager.ApplicationLaunched -= onLaunched;
            }
            lock (launched)
            {
                return new List<string>(launched);
            }
        }

        [Fact]
        public void SelectingASourceTileOpensTheTVViewer()
        {
            Component.SeperateComponentID(Hdmi1Tile, out string classId, out string instanceId);
            Assert.Contains("org.tizen.tv-viewer", LaunchedOnSelect("org.tizen.tv-viewer", classId, instanceId, Layer()));
        }

        [Fact]
        public void UniversalRemoteTileOpensTheRemoteSetupAndKeepsTheFocusOnlyOnItsReturn()
        {
            Component defaultLayer = ComponentManager.GetInstance()._Instance("s/source.defaultlayer", null, null);
            Assert.Contains("org.tizen.mbr-app", LaunchedOnSelect("org.tizen.mbr-app", "s/source.layer.universalremote", null, defaultLayer));

            Component tile = ComponentManager.GetInstance()._Instance("s/source.layer.universalremote", null, defaultLayer);
            Vdb vdb = Singleton<Vdb>.GetInstance();
            // With the caller set to the remote setup app, a return_point of
            // manual_return_firstscreen keeps the focus and home does not.
            vdb.Set(Vdb.StringKey.CallerAppId, "org.tizen.mbr-app");
            vdb.Set(Vdb.StringKey.AppControlReplyData, "{\"return_point\":\"manual_return_firstscreen\"}");
            Assert.True(tile.WantToMaintainLastFocus());
            vdb.Set(Vdb.StringKey.AppControlReplyData, "{\"return_point\":\"home\"}");
            Assert.False(tile.WantToMaintainLastFocus());
        }

        [Fact]
        public void MaintenanceModeShowsOnlyTheSourceLayer()
        {
            Component source = ComponentManager.GetInstance()._Instance("s/source", null, null);
            // Without maintenance mode the root lists four layers in this order; with the value 1,
            // only s/source.layer remains.
            Assert.Equal(new List<string> { "s/source.connectlayer", "s/source.layer", "s/connect.layer.smartthings.cards", "s/source.defaultlayer" },
                source.CacheList());

            Vconf.SetInt("db/menu/maintenance_mode", 1);
            try
            {
                Assert.Equal(new List<string> { "s/source.layer" }, source.CacheList());
            }
            finally
            {
                // Reset in finally, so later tests see normal mode.
                Vconf.SetInt("db/menu/maintenance_mode", 0);
            }
        }

        [Fact]
        public void HdmiPortIsAdaptiveWhenItsBitIsSetAmongOthers()
        {
            // The types are found through the loaded component's assembly; IsAdaptiveEDID is a
            // non-public static method.
            Type context = Layer().GetType().Assembly.GetType("Tizen.Tv.App.CoBA.Components.Home.SourceChangeContext");
            MethodInfo isAdaptive = context.GetMethod("IsAdaptiveEDID", BindingFlags.NonPublic | BindingFlags.Static);
            // Ports 1 and 3 have the adaptive EDID (bits 1 and 4).
            Vconf.SetInt("db/cec/hdmi-cable/replace_notification", 5);
            try
            {
                // With the value 5, HDMI3 must be adaptive and HDMI2 must not.
                Assert.True((bool)isAdaptive.Invoke(null, new object[] { SourceType.HDMI3 }));
                Assert.False((bool)isAdaptive.Invoke(null, new object[] { SourceType.HDMI2 }));
            }
            finally
            {
                Vconf.SetInt("db/cec/hdmi-cable/replace_notification", 0);
            }
        }

        [Fact]
        public void SourceOrderMovedByTheUserIsKept()
        {
            Type type = Layer().GetType().Assembly.GetType("Tizen.Tv.App.CoBA.Components.Home.SourceData");
            // Gets the SourceData instance through its non-public GetInstance; the cache saved
            // here is put back in finally.
            object data = type.GetMethod("GetInstance", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
            MethodInfo get = type.GetMethod("GetSourceCache", BindingFlags.NonPublic | BindingFlags.Instance);
            MethodInfo set = type.GetMethod("SetSourceCache", BindingFlags.NonPublic | BindingFlags.Instance);
            object saved = get.Invoke(data, null);
            try
            {
                var tv = new KeyValuePair<string, Tuple<string, bool>>("s/source.layer.tv@TV", Tuple.Create("TV", true));
                var hdmi = new KeyValuePair<string, Tuple<string, bool>>(Hdmi1Tile, Tuple.Create("HDMI1", true));
                // The first set stores TV then HDMI1. The second set stores the reverse order, and
                // reading back must give HDMI1 first, so the later order replaces the earlier one.
                set.Invoke(data, new object[] { new Dictionary<string, Tuple<string, bool>> { { tv.Key, tv.Value }, { hdmi.Key, hdmi.Value } } });
                // The user moves HDMI1 before the TV.
                set.Invoke(data, new object[] { new Dictionary<string, Tuple<string, bool>> { { hdmi.Key, hdmi.Value }, { tv.Key, tv.Value } } });

                var cache = (Dictionary<string, Tuple<string, bool>>)get.Invoke(data, null);
                Assert.Equal(new List<string> { Hdmi1Tile, "s/source.layer.tv@TV" }, new List<string>(cache.Keys));
            }
            finally
            {
                set.Invoke(data, new object[] { saved });
            }
        }

        /// <summary>A presentation whose main thread is its caller's; it shows nothing.</summary>
        public class Presentation : DispatchProxy
        {
            /// <summary>
            /// MainThreadID returns the calling thread's ID, so every caller counts as the main
            /// thread. Every other method returns its value type's default, or null for reference
            /// types and void.
            /// </summary>
            protected override object Invoke(MethodInfo method, object[] args)
            {
                if (method.Name == nameof(BPIBase.MainThreadID))
                {
                    return Environment.CurrentManagedThreadId;
                }
                return method.ReturnType.IsValueType && method.ReturnType != typeof(void) ? Activator.CreateInstance(method.ReturnType) : null;
            }
        }
    }
}
