/*
 * Checks ViewPluginManager against a sample tile plugin from the packages folder. It covers
 * loading, creating a plugin view inside a parent at the position given in its element JSON, focus
 * by kind, and rejection of unknown classes. Every test goes through LoadedManager, which
 * initializes the shared instance and waits for the sample class to verify.
 */
using System.Threading;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.ViewPlugin;
using Xunit;

namespace FrontEnd.Tests.ViewPluginHost
{
    public class ViewPluginManagerTests
    {
        private static ViewPluginManager LoadedManager()
        {
            ViewPluginManager manager = ViewPluginManager.GetInstance();
            manager.Init(null, true);
            // Waits up to 250 × 20 ms, five seconds, for the sample class to load, and returns
            // even if it never does.
            for (int i = 0; i < 250 && !manager.Verification("SampleTile"); i++)
            {
                Thread.Sleep(20);
            }
            return manager;
        }

        private static Entity TileEntity(string instanceId)
        {
            var entity = new Entity { ClassID = "SampleTile", InstanceID = instanceId };
            // In a 200×100 parent, position 0.5,0,0.5,1 is expected to give x 100 and a 100×100
            // view.
            entity.CurrentElement = new Element(entity, "{\"type\":\"SampleTile\",\"position\":\"0.5,0,0.5,1\"}");
            return entity;
        }

        [Fact]
        public void PackagesViewPluginIsLoadedAndCreatedAtItsPosition()
        {
            ViewPluginManager manager = LoadedManager();
            var parentView = new View { Size2D = new Size2D(200, 100) };

            ViewPluginBase plugin = manager.Create(null, TileEntity("1"), parentView);

            Assert.NotNull(plugin);
            Assert.Equal("SampleTile", plugin.ClassID);
            View pluginView = parentView.GetChildAt(0);
            Assert.Equal(100, pluginView.Position2D.X);
            Assert.Equal(new Size2D(100, 100), pluginView.Size2D);
            // The inner view is expected to be named by class id, then @, then instance id.
            Assert.Equal("SampleTile@1", pluginView.GetChildAt(0).Name);
        }

        [Fact]
        public void FocusKindsFocusOrUnfocusThePlugin()
        {
            ViewPluginManager manager = LoadedManager();
            ViewPluginBase plugin = manager.Create(null, TileEntity("2"), new View { Size2D = new Size2D(200, 100) });

            // Kind default is expected to give the plugin focus, and selected to leave GetFocus
            // null.
            manager.SetFocus(plugin, "default");
            Assert.Same(plugin, manager.GetFocus(plugin));
            manager.SetFocus(plugin, "selected");
            Assert.Null(manager.GetFocus(plugin));
        }

        [Fact]
        public void UnknownClassIsNeitherVerifiedNorMade()
        {
            ViewPluginManager manager = LoadedManager();
            Assert.False(manager.Verification("NoSuchTile"));
            Assert.Null(manager.Instance(null, "NoSuchTile", "1"));
        }
    }
}
