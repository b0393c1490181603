/*
 * Loads the EPG package's components as the host does and checks the tile JSON they produce. The
 * constructor runs for every test: it sets up the DB and file events, installs the package and
 * loads its external components, in that order. Each test then makes a component by class and
 * instance id, calls Update and parses CurrentElement.UIJson.
 */
using System.Text.Json;
using Tizen.Applications;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Xunit;

namespace FrontEnd.Tests.HomeComponents
{
    public class EPGGenreTests
    {
        private const string Package = "com.quavilor.tv.coba.epg";

        public EPGGenreTests()
        {
            // As the host does before it starts the components (the same as the CoBA Common tests: one data folder).
            DB.Initialize("org.test.coba-db", new ServiceApplication().DirectoryInfo);
            // Installing the package and loading its components come after this.
            FSEventManager.Initialize();
            ComponentPackages.Install(Package);
            ComponentManager.GetInstance().LoadExtComponent(Package);
        }

        [Fact]
        public void LoadedLauncherTileHasTheGuideTitleAndPackageImages()
        {
            // epg_launcher is the instance id; the null parent makes a top-level component.
            Component tile = ComponentManager.GetInstance()._Instance("s/epg.genre", "epg_launcher", null);
            // UIJson is read only after Update, so the JSON reflects the current state.
            tile.CurrentElement.Update();
            JsonElement json = JsonDocument.Parse(tile.CurrentElement.UIJson).RootElement;

            Assert.Equal("Guide", json.GetProperty("title").GetString());
            Assert.StartsWith("VPEPGLauncher", json.GetProperty("type").GetString());
            Assert.EndsWith(Package + "/shared/res/epg_launcher_icon.png", json.GetProperty("focused_icon").GetString());
        }
    
        [Fact]
        public void GenreTileWhoseGenreIsUnknownFallsBackToTheAllArtwork()
        {
            string dir = ComponentPackages.Root(Package) + "/shared/res/";
            // An empty genre_ALL.png file is enough for the fallback image to be found.
            System.IO.File.WriteAllText(dir + "genre_ALL.png", "");
            // The instance id is used here as the genre; "12" is expected to be unknown.
            Component tile = ComponentManager.GetInstance()._Instance("s/epg.genre", "12", null);
            tile.CurrentElement.Update();
            JsonElement json = JsonDocument.Parse(tile.CurrentElement.UIJson).RootElement;

            Assert.Equal("VPEPGGenreTile", json.GetProperty("type").GetString());
            Assert.Equal(dir + "genre_ALL.png", json.GetProperty("focused_bg_icon").GetString());
        }
    }
}
