/*
 * Tests the media home program's setup. BuildConfiguration is private and static and is called
 * through reflection; afterwards the shared component manager must create the media components by
 * class id. OnAppControlReceived must store the category-to-key lists carried by a vconfReg
 * request in the launcher vconf manager.
 */
using System.Collections.Generic;
using System.Reflection;
using Com.Quavilor.TV.Home.Media;
using Tizen.TV.Service.CoBA.BPI;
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
            // Null target and null arguments are passed because the method is static and takes no
            // parameters.
            typeof(Program).GetMethod("BuildConfiguration", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
            var manager = Singleton<ComponentManager>.GetInstance();

            Assert.True(manager.AvailableClassID("s/firstscreen"));
            Assert.True(manager.AvailableClassID("s/app.layer"));
            Component appLayer = manager._Instance("s/app.layer", null, null);
            Assert.IsType<MediaAppLayer>(appLayer);
            Assert.Equal("s/app.layer", appLayer.ClassID);
        }

        [Fact]
        public void VconfRegRequestRegistersTheCategorysLauncherKeys()
        {
            var request = new AppControlEventArgs
            {
                CallerAppId = "com.quavilor.tv.coba.newhome",
                control = new Dictionary<string, string> { { "vconfReg", "{\"media.test.category\":[\"db/test/launcher_key\"]}" } },
            };

            new Program().OnAppControlReceived(request);

            Assert.Equal(new List<string> { "db/test/launcher_key" }, Singleton<LauncherVconfManager>.GetInstance().GetLauncherVconf("media.test.category"));
        }
    }
}
