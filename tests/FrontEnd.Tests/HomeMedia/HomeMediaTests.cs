using System.Reflection;
using Com.Quavilor.TV.Home.Media;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Xunit;

namespace FrontEnd.Tests.HomeMedia
{
    public class HomeMediaConfigurationTests
    {
        [Fact]
        public void BuildConfigurationRegistersTheMediaComponentsTheCoreCreatesByClassId()
        {
            typeof(Program).GetMethod("BuildConfiguration", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
            var manager = Singleton<ComponentManager>.GetInstance();

            Assert.True(manager.AvailableClassID("s/firstscreen"));
            Assert.True(manager.AvailableClassID("s/app.layer"));
            Component appLayer = manager._Instance("s/app.layer", null, null);
            Assert.IsType<MediaAppLayer>(appLayer);
            Assert.Equal("s/app.layer", appLayer.ClassID);
        }
    }
}
