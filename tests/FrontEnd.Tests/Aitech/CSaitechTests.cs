using System;
using Tizen.TV.Broadcast.Aitech;
using Xunit;

namespace FrontEnd.Tests.Aitech
{
    public class CSaitechTests
    {
        private const int User = (int)FLAG_SET.FLAG_USER_SET;

        [Fact]
        public void AiSwitchesAreReadBack()
        {
            Assert.Equal(0, CSaitech.EnableIntelligentMode(true));
            string value = null;

            CSaitech.TurnOnAISound(User);
            Assert.True(CSaitech.IsAdaptiveSoundOn());
            CSaitech.GetUserSettingAiSound(ref value);
            Assert.Equal("on", value);

            CSaitech.TurnOffAIVolume(User);
            CSaitech.GetUserSettingAiVolume(ref value);
            Assert.Equal("off", value);

            CSaitech.TurnOnAIBrightness(User);
            Assert.Equal(0, CSaitech.AvocGetAiIllumination(ref value));
            Assert.Equal("on", value);

            CSaitech.TurnOffAll(User);
            Assert.False(CSaitech.IsAdaptiveSoundOn());
        }

        [Fact]
        public void ComfortModeSettingsAreReadBack()
        {
            string value = null;
            CSaitech.SetComformtLevel("Strong", User);
            Assert.Equal(0, CSaitech.AvocGetComfortModePictureLevel(ref value));
            Assert.Equal("Strong", value);

            CSaitech.SetComfortStartTime("06:30");
            CSaitech.SetComfortEndTime("21:15");
            CSaitech.AvocGetComfortModeSunriseCustom(ref value);
            Assert.Equal("06:30", value);
            CSaitech.AvocGetComfortModeSunsetCustom(ref value);
            Assert.Equal("21:15", value);

            CSaitech.TurnOnComfortDurationCustom(User);
            CSaitech.AvocGetComfortModeSetting(ref value);
            Assert.Equal("on", value);
        }

        [Fact]
        public void VconfStringComesBackAsResultAndThroughRetVal()
        {
            string retVal = null;
            string result = CSaitech.GetVconfStr("db/ambient_info/setting", ref retVal);
            Assert.Equal("{}", result);
            Assert.Equal(result, retVal);
        }

        [Fact]
        public void NullVconfKeyIsRefused()
        {
            bool flag = false;
            int number = 0;
            Assert.Throws<Exception>(() => CSaitech.GetVconfBool(null, ref flag));
            Assert.Throws<Exception>(() => CSaitech.GetVconfInt(null, ref number));
        }
    }
}
