/*
 * Checks how LayerTypeManager reads a row's layer type from the layer_type value in the extension
 * of a tile's UI JSON, and which layer view it builds for that type. Each tile is filled from a
 * PageEntity holding one element of the JSON.
 */
using Tizen.Applications;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.ViewPlugin.Page;
using Xunit;

namespace FrontEnd.Tests.ViewPluginPageEdenview
{
    public class LayerTypeTests
    {
        private static Tile LayerTile(string uiJson)
        {
            var tile = new Tile();
            Tile.FillTile(tile, new PageEntity("d/layer", uiJson), null);
            return tile;
        }

        [Fact]
        public void LayerViewFollowsTheTilesLayerTypeElseTheDefaultList()
        {
            DB.Initialize("org.test.coba-db", new ServiceApplication().DirectoryInfo);
            var manager = new LayerTypeManager();
            var vm = new MultiLayerViewModel(NewPageModel.GetInstance());

            Assert.Equal("bottomlist", manager.GetLayerType(LayerTile("{\"type\":\"row\",\"extension\":{\"layer_type\":\"bottomlist\"}}")));
            // A layer_type of only whitespace counts as absent, so the result falls back to
            // "list", the same as for a row with no extension.
            Assert.Equal("list", manager.GetLayerType(LayerTile("{\"type\":\"row\",\"extension\":{\"layer_type\":\" \"}}")));
            Assert.Equal("list", manager.GetLayerType(LayerTile("{\"type\":\"row\"}")));

            Assert.IsType<BottomNListLayerView>(manager.Create(LayerTile("{\"type\":\"row\",\"extension\":{\"layer_type\":\"bottomlist\"}}"), vm));
            // An unknown layer type yields no view at all, not the default list view.
            Assert.Null(manager.Create(LayerTile("{\"type\":\"row\",\"extension\":{\"layer_type\":\"nosuchlayer\"}}"), vm));
        }
    }
}
