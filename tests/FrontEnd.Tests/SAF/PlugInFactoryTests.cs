using Tizen.TV.Service.SAFSdk;
using Xunit;

namespace FrontEnd.Tests.SAF
{
    /// <summary>
    /// The plug-in factories look their modules up in the installed packages; none of the plug-in apps is installed
    /// here, so every module, known or not, comes back as none.
    /// </summary>
    public class PlugInFactoryTests
    {
        [Fact]
        public void NoPlugInInstalledGivesNone()
        {
            Assert.Null(UIPlugInFactory.Instance.CreateUIPlugIn("CommonSearchPlugin"));
            Assert.Null(UIPlugInFactory.Instance.CreateUIPlugIn("NoSuchPlugin"));
            Assert.Null(UtilityPlugInFactory.Instance.CreateUtilityPlugIn("NetworkUtilPlugin"));
        }

        [Fact]
        public void ModuleOfAnAppNotInstalledIsNotLoaded()
        {
            // A loadable library (this assembly) whose app is not installed: the package check refuses it.
            string info = "{\"appID\":\"org.none.installed\",\"libPath\":\"" + typeof(PlugInFactoryTests).Assembly.Location +
                "\",\"className\":\"" + typeof(PlugInFactoryTests).FullName + "\"}";
            Assert.Null(UtilityPlugInFactory.Instance.CreateUtilityPlugIn("M", info));
        }

        [Fact]
        public void ModuleInfoThatDoesNotParseOrNamesNoFileGivesNone()
        {
            Assert.Null(UtilityPlugInFactory.Instance.CreateUtilityPlugIn("M", "{not json"));
            Assert.Null(UIPlugInFactory.Instance.CreateUIPlugIn("M",
                "{\"appID\":\"org.test.none\",\"libPath\":\"/nonexistent/M.dll\",\"className\":\"M\"}"));
        }
    }
}
