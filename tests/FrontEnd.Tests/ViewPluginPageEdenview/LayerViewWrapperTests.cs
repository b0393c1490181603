/*
 * Tests of how a reused row wrapper picks and resets its layer view when bound to rows that carry
 * a layer type. Each test builds its row from a JSON page entity through Row and binds it to a
 * fresh wrapper against a MultiLayerViewModel. Every test sets up the event manager and the
 * database before it makes that view model. The private layerView field is read by reflection to
 * see which view the wrapper holds after a bind.
 */
using System.Reflection;
using Tizen.Applications;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.ViewPlugin.Page;
using Xunit;

namespace FrontEnd.Tests.ViewPluginPageEdenview
{
    public class LayerViewWrapperTests
    {
        /// <summary>
        /// Builds a row tile whose extension names the layer type; for "list" the entity JSON is
        /// {"type":"row","extension":{"layer_type":"list"}}, and no tiles are listed under it.
        /// </summary>
        private static TileViewModel Row(string layerType)
        {
            var tile = new Tile();
            Tile.FillTile(tile, new PageEntity("d/layer", "{\"type\":\"row\",\"extension\":{\"layer_type\":\"" + layerType + "\"}}"), null);
            return new TileViewModel(tile);
        }

        [Fact]
        public void ReusedRowGivenATileOfAnotherLayerTypeShowsTheNewTypesView()
        {
            FSEventManager.Initialize();
            DB.Initialize("org.test.coba-db", new ServiceApplication().DirectoryInfo);
            var vm = new MultiLayerViewModel(NewPageModel.GetInstance());
            var row = new LayerViewWrapper();
            // The wrapper does not expose its current view, so the private field is read after
            // each bind.
            FieldInfo layerView = typeof(LayerViewWrapper).GetField("layerView", BindingFlags.NonPublic | BindingFlags.Instance);

            // The same wrapper is bound twice: the second bind must swap the bottomlist view for
            // the list one rather than keep the first view it built.
            row.BindData(Row("bottomlist"), vm, true, LastItemBindRequestedMode.None);
            Assert.IsType<BottomNListLayerView>(layerView.GetValue(row));

            row.BindData(Row("list"), vm, true, LastItemBindRequestedMode.None);
            Assert.IsType<CommonNListLayerView>(layerView.GetValue(row));
        }

        [Fact]
        public void RowOfALayerTypeWithNoViewBindsWithoutAView()
        {
            FSEventManager.Initialize();
            DB.Initialize("org.test.coba-db", new ServiceApplication().DirectoryInfo);
            var vm = new MultiLayerViewModel(NewPageModel.GetInstance());
            var row = new LayerViewWrapper();

            // An unknown layer type must not throw during the bind; the assertion below then
            // expects no root tile.
            row.BindData(Row("nosuchlayer"), vm, true, LastItemBindRequestedMode.None);

            Assert.Null(row.GetRootTile());
        }

        [Fact]
        public void ThumbnailBannerRowWithNoTilesIsReset()
        {
            FSEventManager.Initialize();
            DB.Initialize("org.test.coba-db", new ServiceApplication().DirectoryInfo);
            var vm = new MultiLayerViewModel(NewPageModel.GetInstance());
            var row = new LayerViewWrapper();
            // The row's entity lists no tiles, so the Reset below runs on an empty thumbnailbanner
            // row; the test passes if it does not throw.
            row.BindData(Row("thumbnailbanner"), vm, true, LastItemBindRequestedMode.None);

            // A tab change resets the rows of the tab it leaves.
            row.ControlLayer(Command.Reset);
        }
    }
}
