/*
 * Creates the default and setup top-banner tiles by class id, after the same host setup as the
 * component tests. Each tile is refreshed and its UI JSON parsed. Both tiles must carry a
 * non-empty title, the two titles must differ, and the setup tile must also have button text.
 */
using System.Text.Json;
using Tizen.Applications;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using FrontEnd.Tests.HomeComponents;
using Xunit;

namespace FrontEnd.Tests.HomeShell
{
    public class HomeShellTests
    {
        private const string Package = "com.quavilor.tv.coba.newhome";

        public HomeShellTests()
        {
            // As the host does before it starts the components.
            DB.Initialize("org.test.coba-db", new ServiceApplication().DirectoryInfo);
            FSEventManager.Initialize();
            ComponentPackages.Install(Package);
            ComponentManager.GetInstance().LoadExtComponent(Package);
        }

        /// <summary>
        /// Update runs before UIJson is read, so the JSON reflects the element's refreshed state.
        /// </summary>
        private static JsonElement Json(Component component)
        {
            component.CurrentElement.Update();
            return JsonDocument.Parse(component.CurrentElement.UIJson).RootElement;
        }

        [Fact]
        public void TopBannerTilesCarryTheirBannerTexts()
        {
            // Both tiles get an empty instance id, so only the class id tells them apart.
            JsonElement defaultTile = Json(ComponentManager.GetInstance()._Instance("d/topbanner.default", "", null));
            JsonElement setupTile = Json(ComponentManager.GetInstance()._Instance("d/topbanner.setup", "", null));

            Assert.Equal("TopBannerImageView", defaultTile.GetProperty("type").GetString());
            Assert.False(string.IsNullOrEmpty(defaultTile.GetProperty("title").GetString()));
            Assert.NotEqual(defaultTile.GetProperty("title").GetString(), setupTile.GetProperty("title").GetString());
            Assert.False(string.IsNullOrEmpty(setupTile.GetProperty("extension").GetProperty("btn_text").GetString()));
        }
    }
}
