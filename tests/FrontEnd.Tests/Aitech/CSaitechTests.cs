/*
 * Exercises CSaitech's AI picture and sound switches. Each switch is set through its Turn or Set
 * call and read back through the matching getter, which writes "on", "off" or the stored text into
 * a ref string. The same ref variable is reused across reads, but each expected value differs from
 * the one before it. A getter that leaves the variable untouched therefore fails the next
 * assertion. Vconf values written with Vconf.SetInt and SetString are read back through CSaitech's
 * GetVconf helpers, and a null key must throw.
 */
using System;
using Tizen.TV.Broadcast.Aitech;
using Tizen.TV.System;
using Xunit;

namespace FrontEnd.Tests.Aitech
{
    public class CSaitechTests
    {
        /// <summary>
        /// The user-set flag passed to every switch call, cast to the int those calls take.
        /// </summary>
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

            // TurnOffAll must also clear the adaptive sound switch turned on above.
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

            // "06:30" and "21:15" differ from "Strong" and from each other, so each custom time
            // read below proves its own getter wrote the value.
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
        public void VconfReadersAnswerWhatVconfSet()
        {
            Vconf.SetInt("db/drv/aitech", 9);
            Vconf.SetString("db/drv/aitech_level", "high");
            int number = 0;
            string retVal = null;
            CSaitech.GetVconfInt("db/drv/aitech", ref number);
            // GetVconfStr both returns the string and writes it into retVal; the test checks that
            // the two agree.
            string result = CSaitech.GetVconfStr("db/drv/aitech_level", ref retVal);
            Assert.Equal(9, number);
            Assert.Equal("high", result);
            Assert.Equal(result, retVal);
        }

        [Fact]
        public void NullVconfKeyIsRefused()
        {
            bool flag = false;
            int number = 0;
            // xUnit's Assert.Throws requires the exact type, so a derived exception such as
            // ArgumentNullException would fail these checks.
            Assert.Throws<Exception>(() => CSaitech.GetVconfBool(null, ref flag));
            Assert.Throws<Exception>(() => CSaitech.GetVconfInt(null, ref number));
        }
    }
}
