/*
 * Loads the EPG package's view plug-in table as its host does and creates tiles on bare FluxView
 * hosts. Load installs the package, finds the single ViewPlugin*.dll under its shared/res folder
 * and passes it to the reflection loader. Each tile is built from the table's factory for a name,
 * created on a view with an entity carrying UI JSON, checked for size and elements, and destroyed.
 */
using System.IO;
using Tizen.Applications;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.ViewPlugin;
using FrontEnd.Tests.HomeComponents;
using Xunit;

namespace FrontEnd.Tests.EPGViewPlugin
{
    public class EPGViewPluginTests
    {
        private const string Package = "com.quavilor.tv.coba.epg";

        /// <summary>The plug-in table of the EPG package's ViewPlugin*.dll, loaded from its shared/res/ as the host does.</summary>
        private static ViewPluginVersionManager Load()
        {
            // The package is installed before the lookup so that its root path exists.
            ComponentPackages.Install(Package);
            string path = PackageManager.GetPackage(Package).RootPath + "/shared/res/";
            string[] files = Directory.GetFiles(path, "ViewPlugin*.dll");
            Assert.Single(files);
            // The loader's result is cast, so an assembly that yields another type fails here with
            // InvalidCastException.
            return (ViewPluginVersionManager)Tizen.TV.Dotnet.ReflectionEliminator.ViewPluginLoader.Invoke(files[0]);
        }

        private static Entity EntityWith(string uiJson)
        {
            var entity = new Entity { ClassID = "s/epg.genre", InstanceID = "Movies" };
            // The element takes its entity as owner, and the tile reads its UIJson from the
            // entity's current element.
            entity.CurrentElement = new Element(entity) { UIJson = uiJson };
            return entity;
        }

        [Fact]
        public void GenreTileShowsItsTitleOnTheHostView()
        {
            // Data returns the factory registered under the name; it is called with null and the
            // instance id. Data returns null for unknown names, as a later test shows, so calling
            // it directly on such a name would throw.
            ViewPluginBase tile = Load().Data("VPEPGGenreTile")(null, "Movies");
            var view = new FluxView();

            tile.Create(view, EntityWith("{\"title\":\"Movies\",\"focused_bg_icon\":\"/res/movies.png\",\"genre_id\":\"7\"}"));

            Assert.Equal(new UnitSize(38, 14), view.UnitSize);
            var card = (RoundedCard)view.GetChildAt(0);
            Assert.Equal("Movies", ((TextBox)card.GetElement("maintext")).Text);
            Assert.Equal("/res/movies.png", ((ImageBox)card.GetElement("mainimage")).ResourceUrl);
            tile.Destroy();
        }

        [Fact]
        public void FactoryRegistersTheThreeTilesOnly()
        {
            ViewPluginVersionManager vvm = Load();

            // Keys are compared as a sorted set, so the table's own ordering does not matter.
            Assert.Equal(new[] { "VPEPGGenreTile", "VPEPGLauncherOnlyTile", "VPEPGLauncherTile" }, new System.Collections.Generic.SortedSet<string>(vvm.hashs.Keys));
            Assert.Null(vvm.Data("VPEPGUnknownTile"));
        }

        [Fact]
        public void LauncherTileWithoutDataStillTakesItsSize()
        {
            ViewPluginBase tile = Load().Data("VPEPGLauncherOnlyTile")(null, "Guide");
            var view = new FluxView();

            // With a null UIJson the tile must still set its unit size.
            tile.Create(view, EntityWith(null));

            Assert.Equal(new UnitSize(28, 23), view.UnitSize);
            tile.Destroy();
        }
    }
}
