/*
 * Checks the UI JSON that the terra.bottom item component builds for two instance ids. The
 * constructor initializes the database and the file-system event manager, then installs the
 * package, so that the component manager can load the package's external components. Item then
 * creates an instance by class id, refreshes its current element and parses the resulting UIJson
 * for the assertions.
 */
using System.Text.Json;
using Tizen.Applications;
using ResourceHelper = Tizen.Tv.App.CoBA.Components.Home.ResourceHelper;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Xunit;

namespace FrontEnd.Tests.HomeComponents
{
    public class TerraBottomTests
    {
        private const string Package = "com.quavilor.tv.coba.newhome";

        public TerraBottomTests()
        {
            // As the host does before it starts the components (the same as the CoBA Common tests: one data folder).
            DB.Initialize("org.test.coba-db", new ServiceApplication().DirectoryInfo);
            FSEventManager.Initialize();
            ComponentPackages.Install(Package);
            ComponentManager.GetInstance().LoadExtComponent(Package);
        }

        private static JsonElement Item(string instanceId)
        {
            Component item = ComponentManager.GetInstance()._Instance("s/terra.bottom.item", instanceId, null);
            // Update runs before UIJson is read, so the parsed JSON reflects the refreshed
            // element.
            item.CurrentElement.Update();
            return JsonDocument.Parse(item.CurrentElement.UIJson).RootElement;
        }

        [Fact]
        public void LoadedUpItemIsAMoveToTopButtonWithTheHomesArrow()
        {
            JsonElement up = Item("UP");

            Assert.Equal("ButtonPreview", up.GetProperty("type").GetString());
            Assert.Equal(ResourceHelper.Text("TV_SID_EDEN_MOVE_TO_TOP"), up.GetProperty("extension").GetProperty("btn_text").GetString());
            // Only the path and the trailing dot are matched, so the icon passes whatever its
            // image extension.
            Assert.Contains("/shared/res/home_i_icon_arrow_up.", up.GetProperty("focused_icon").GetString());
        }

        [Fact]
        public void OtherItemsHaveNoIconAndNoText()
        {
            JsonElement other = Item("DOWN");

            Assert.False(other.TryGetProperty("focused_icon", out _));
            Assert.Equal("", other.GetProperty("extension").GetProperty("btn_text").GetString());
        }
    }
}
