using System.Globalization;
using DemoTextResources.TextResources;
using Xunit;

namespace FrontEnd.Tests.TextResources
{
    // DemoResources.Culture is static: its tests stay in this one class so they never run side by side.
    public class DemoResourcesTests
    {
        [Fact]
        public void KeyGivesItsTextWithThePlaceholdersTheDemoPlayerFills()
        {
            Assert.Equal("Demo", DemoResources.COM_SID_DEMO);
            // As the demo player builds its rotation toast.
            string text = DemoResources.TV_SID_SERO_MIX_CAAUG_LANDSCAPE_TIMER_A_MINS_B_SEC?.Replace("{0}", "2");
            Assert.Equal("Landscape timer 2 mins 30 sec", text?.Replace("{1}", "30"));
        }

        [Fact]
        public void CultureSetFromTheLocaleWithoutItsOwnTextsFallsBackToTheNeutralTexts()
        {
            DemoResources.Culture = new CultureInfo("ko-KR");
            try
            {
                Assert.Equal("On", DemoResources.SID_ON);
            }
            finally
            {
                DemoResources.Culture = null;
            }
        }
    }

    public class PanelKeyAppTextResourceTests
    {
        [Fact]
        public void KeyGivesItsText()
        {
            Assert.Equal("Quavilor TV plus", PanelKeyAppTextResource.Resources.COM_TV_SID_QUAVILOR_TV_PLUS);
        }
    }

    public class TextResourceHomeTests
    {
        [Fact]
        public void KeyGivesItsTextByPropertyAndByNameWithACulture()
        {
            Assert.Equal("Exit", Tizen.Tv.App.CoBA.Text.Home.Resources.COM_SID_EXIT);
            // As the home's resource helper asks for a text: by name, for the menu language.
            string format = Tizen.Tv.App.CoBA.Text.Home.Resources.ResourceManager.GetString(
                "TV_SID_SOURCE_MIX_CASEP_EXTERNAL_DEVICE_WITH", new CultureInfo("en-US"));
            Assert.Equal("External device with Console", string.Format(format, "Console"));
        }
    }
}
