using System.IO;
using Tizen.Tv.App.CoBA.Components.Home;
using Tizen.TV.Service.CoBA.Common;
using Xunit;

namespace FrontEnd.Tests.HomeCommonPart
{
    public class HomeCommonTests
    {
        [Fact]
        public void FeatureFlagsAreReadFromSystemInfo()
        {
            // The genre filter is on in stubs/native/system-info.ini; the tuner key is absent, which reads false
            // (not the true a failed read gives).
            Assert.True(HomeCommon.IsEPGTVPlusGenreSupport);
            Assert.False(HomeCommon.IsTunerSupport);
        }

        [Fact]
        public void TVPlusCountryIsUnknownUntilTheServiceIsReadyThenAsked()
        {
            const string marker = "/run/user/5001/slive_ready";
            Directory.CreateDirectory("/run/user/5001");
            File.Delete(marker);
            Assert.Equal(HomeCommon.TVPlusSupport.Unknown, HomeCommon.IsTVPlusSupportedCountry());

            File.WriteAllText(marker, "");
            try
            {
                // The hybrid broadcast stand-in has no TV Plus running.
                Assert.Equal(HomeCommon.TVPlusSupport.NotSupported, HomeCommon.IsTVPlusSupportedCountry());
                // Outside a supported country TV Plus is never reported as disabled.
                Assert.False(Singleton<VirtualService>.GetInstance().IsTVPlusDisabled());
            }
            finally
            {
                File.Delete(marker);
            }
        }

        [Fact]
        public void VirtualServiceCountsTVPlusChannelsAndEnablesTVPlus()
        {
            var service = Singleton<VirtualService>.GetInstance();
            int count = -1;

            Assert.True(service.GetAllTVPlusChannelsInDB(ref count));
            Assert.Equal(0, count);
            Assert.True(service.EnableTVPlus());
        }
    }
}
