/*
 * Loads the home component package into the component manager, then checks what the live-TV
 * components list, what UI JSON they produce and what selecting them launches. The first class
 * prepares the database, the event manager and the package in its constructor, so every test gets
 * a manager that already holds the package's extension components. The second class prepares
 * through the view-database tests' Load and belongs to the ViewDB collection, so its tests never
 * run in parallel with that collection's tests. Components come from _Instance by class id and
 * instance id; tests inspect them through CacheList or their element's JSON and drive them through
 * OnSelected.
 */
using System.IO;
using System.Text.Json;
using Tizen.Applications;
using Tizen.TV.Broadcast.Hybridcast;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.Tv.App.CoBA.Components.Home;
using FrontEnd.Tests.HomeComponents;
using Xunit;

namespace FrontEnd.Tests.LiveTV
{
    public class LiveTVTests
    {
        private const string Package = "com.quavilor.tv.coba.newhome";
        private const string Viewer = "org.tizen.tv-viewer";

        public LiveTVTests()
        {
            // As the host does before it starts the components.
            DB.Initialize("org.test.coba-db", new ServiceApplication().DirectoryInfo);
            FSEventManager.Initialize();
            ComponentPackages.Install(Package);
            ComponentManager.GetInstance().LoadExtComponent(Package);
        }

        private static Component Instance(string classId, string instanceId)
        {
            // Asks the manager for the component with this class id and instance id, passing null
            // as the third argument.
            return ComponentManager.GetInstance()._Instance(classId, instanceId, null);
        }

        /// <summary>
        /// Update regenerates UIJson before it is parsed, so the JSON reflects the component's
        /// state at this call rather than at creation.
        /// </summary>
        private static JsonElement Json(Component component)
        {
            component.CurrentElement.Update();
            return JsonDocument.Parse(component.CurrentElement.UIJson).RootElement;
        }

        [Fact]
        public void RecentRowStartsWithTheRecentPIGLayer()
        {
            // Cache entries are written as class id, @, then instance id; the recent row lists the
            // PIG layer for Recent first.
            Component row = Instance("d/recent.row", "OnNow");

            Assert.Equal("s/livetv.pig_layer@Recent", row.CacheList()[0]);
        }

        [Fact]
        public void LiveLayerHoldsTheEPGLauncher()
        {
            Assert.Equal(new[] { "s/epg.genre@epg_launcher" }, Instance("s/live.layer", null).CacheList());
        }

        [Fact]
        public void RecommendedTileWithAFutureStartAndNoEndIsNotShownYet()
        {
            // Reaches the nested Recommended type by name through the assembly of a loaded
            // component; passing true to CreateInstance allows a non-public constructor.
            System.Type type = Instance("s/live.layer", null).GetType().Assembly.GetType("Tizen.Tv.App.CoBA.Components.Home.RecommendedData+Recommended");
            object tile = System.Activator.CreateInstance(type, true);
            // Display from 2000 on, no display end (0), at 1000.
            type.GetField("utcFrom").SetValue(tile, 2000L);
            type.GetField("utcUntil").SetValue(tile, 0L);

            // At 1000, before utcFrom, the check returns false; at 2000, equal to utcFrom, it
            // returns true, so the start bound counts as reached and a zero utcUntil sets no end.
            Assert.False((bool)type.GetMethod("CheckExpireTimeIsNow").Invoke(tile, new object[] { 1000L }));
            Assert.True((bool)type.GetMethod("CheckExpireTimeIsNow").Invoke(tile, new object[] { 2000L }));
        }
    }

    /// <summary>
    /// Selections and the last watched channel reach the presentation (the core asks it for its main thread, the
    /// last watched channel listens to it): these run with 036's, in its collection.
    /// </summary>
    [Collection("ViewDB")]
    public class LiveTVSelectTests
    {
        private const string Package = "com.quavilor.tv.coba.newhome";
        private const string Viewer = "org.tizen.tv-viewer";

        public LiveTVSelectTests()
        {
            // Prepares as the view-database tests do, in place of the DB and event-manager setup
            // used by the first class.
            FrontEnd.Tests.ViewDB.ViewDBTests.Load();
            ComponentPackages.Install(Package);
            ComponentManager.GetInstance().LoadExtComponent(Package);
        }

        private static Component Instance(string classId, string instanceId)
        {
            return ComponentManager.GetInstance()._Instance(classId, instanceId, null);
        }

        private static JsonElement Json(Component component)
        {
            component.CurrentElement.Update();
            return JsonDocument.Parse(component.CurrentElement.UIJson).RootElement;
        }

        [Fact]
        public void LiveTVTileLaunchesTheViewerOnTheTuner()
        {
            // The TV's viewer app, installed in the packages folder.
            string viewer = ComponentPackages.Root(Viewer);
            Directory.CreateDirectory(viewer);
            // The package.ini declares a tpk whose app line names the viewer, so selecting the
            // tile can find the viewer to launch it.
            File.WriteAllText(Path.Combine(viewer, "package.ini"), "type=tpk\nlabel=viewer\napp=" + Viewer + "\n");

            Component tile = Instance("s/livetv", "RF");
            // Selecting the RF tile with its current element launches the viewer, which IsRunning
            // then confirms.
            tile.OnSelected(tile.CurrentElement);

            Assert.True(ApplicationManager.IsRunning(Viewer));
        }

        [Fact]
        public void RecentPIGDefaultTileCarriesTheLiveTVText()
        {
            Component tile = Instance("s/livetv.recent_pig", "Recent");
            // The test reads and updates the tile's second element on its own, not CurrentElement.
            tile.Elements[1].Update();

            JsonElement json = JsonDocument.Parse(tile.Elements[1].UIJson).RootElement;
            // The tile's tvplus_text must equal the live-TV resource text for this text id.
            Assert.Equal(ResourceLiveTV.Text(ResourceLiveTV.TextType.TV_SID_EDEN_LIVE_TV), json.GetProperty("extension").GetProperty("tvplus_text").GetString());
        }

        [Fact]
        public void DefaultPIGTunesToTheServiceOfItsInstance()
        {
            // A default tuner tile: source TV, kind Default, then the broadcast service (1002 of stubs/native/tvs-channels.txt).
            JsonElement extension = Json(Instance("s/livetv.default_pig", "TV.Default.0.1002")).GetProperty("extension");

            // The request kind is TunnerRequest, and the play URL is the service number taken from
            // the last part of the instance id.
            Assert.Equal("TunnerRequest", extension.GetProperty("action_type").GetString());
            Assert.Equal("1002", extension.GetProperty("action_play_url").GetString());
        }

        [Fact]
        public void OnNowSetupPreviewOpensTheProviderSetup()
        {
            // The wizard package is installed before the setup layer is queried, because selecting
            // the layer's preview launches it.
            string wizard = ComponentPackages.Root("org.tizen.wizard");
            Directory.CreateDirectory(wizard);
            File.WriteAllText(Path.Combine(wizard, "package.ini"), "type=tpk\nlabel=wizard\n");
            Assert.Equal(new[] { "s/livetv.setup_layer.preview" }, Instance("s/livetv.setup_layer", null).CacheList());

            Component preview = Instance("s/livetv.setup_layer.preview", null);
            preview.OnSelected(preview.CurrentElement);

            Assert.True(ApplicationManager.IsRunning("org.tizen.wizard"));
        }

        [Fact]
        public void TVPlusBannerOffersTheRestoreAndSwitchesTVPlusOn()
        {
            Component layer = Instance("s/livetv.tvplus_banner_layer", null);
            // The banner is the first entry in the layer's list.
            Assert.Equal("s/livetv.tvplus_banner", layer.CacheList()[0]);

            Component banner = Instance("s/livetv.tvplus_banner", null);
            Assert.False(string.IsNullOrEmpty(Json(banner).GetProperty("extension").GetProperty("btn_text").GetString()));

            // TV Plus disabled: its setting off and no TV Plus channel remembered.
            FSConfigAdapter.GetInstance().SetConfigInt(FSConfigAdapter.IntKey.TV_PLUS_SUPPORTED_SVCTYPE, 0);
            // Selecting the banner while TV Plus is off switches it on, as the hybridcast TV Plus
            // API then reports.
            banner.OnSelected(banner.CurrentElement);

            Assert.True(HybridcastAPIFactory.GetTVPlusAPI().IsTVPlusLaunched());
        }
    }
}
