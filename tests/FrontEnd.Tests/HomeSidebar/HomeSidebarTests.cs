using System.Reflection;
using Com.Quavilor.TV.Home.Sidebar;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Xunit;

namespace FrontEnd.Tests.HomeSidebar
{
    public class HomeSidebarConfigurationTests
    {
        [Fact]
        public void BuildConfigurationRegistersTheSidebarFirstScreenTheCoreCreatesByClassId()
        {
            typeof(Program).GetMethod("BuildConfiguration", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
            var manager = Singleton<ComponentManager>.GetInstance();

            Assert.True(manager.AvailableClassID("s/firstscreen"));
            Component firstScreen = manager._Instance("s/firstscreen", null, null);
            Assert.IsType<SidebarFirstscreen>(firstScreen);
        }
    }
}
