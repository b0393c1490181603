/*
 * Checks the IoT sensor wrapper in two areas. The first is the active value per sensor type, with
 * an activation callback. The second is the ambient settings, kept as one JSON object in the
 * db/ambient_info/setting vconf key, which getters read field by field and setters write back.
 * Registered callbacks count into the calls field, so each test asserts the count its own
 * registration should produce.
 */
using System;
using Tizen.TV.Service.IoT.Sensor;
using Tizen.TV.System;
using Xunit;

namespace FrontEnd.Tests.Sensor
{
    // One class: the ambient settings key and the sensor library's callbacks are shared by the whole process.
    public class IoTSensorTests
    {
        private const string SettingKey = "db/ambient_info/setting";
        /// <summary>
        /// xUnit builds a new instance for each test, so calls starts at zero in every test.
        /// </summary>
        private int calls;

        [Fact]
        public void ActiveValueIsReadBackAndActivationIsReported()
        {
            // The callback stays registered through the asserts below, because setting the active
            // value is what raises it.
            Callback onActivation = userData => calls++;
            Assert.True(IoTSensor.RegisterSensorActivationCallback(onActivation, IntPtr.Zero));

            Assert.True(IoTSensor.SetSensorActiveValue(IoTSensor.SensorType.CameraSensor, true));
            Assert.True(IoTSensor.GetSensorActiveValue(IoTSensor.SensorType.CameraSensor));
            Assert.False(IoTSensor.GetSensorActiveValue(IoTSensor.SensorType.SoundSensor));
            // Setting the camera value once raised the activation callback exactly once.
            Assert.Equal(1, calls);

            Assert.True(IoTSensor.UnregisterSensorActivationCallback(onActivation));
            // A second unregister of the same delegate returns false, since it is no longer
            // registered.
            Assert.False(IoTSensor.UnregisterSensorActivationCallback(onActivation));
        }

        [Fact]
        public void AmbientSettingsAreReadFromTheSettingsJson()
        {
            Vconf.SetString(SettingKey, "{\"motion\":\"on\",\"sensitivity\":3,\"display_time\":\"30\",\"last_message\":\"hello\"," +
                "\"bg_content_name\":\"waves\",\"slide_time\":10,\"widget_order\":\"time,weather\"}");

            // A motion value of "on" reads as true.
            Assert.True(IoTSensor.GetAmbientInfoSettingValue("motion"));
            Assert.Equal(3, IoTSensor.GetAmbientInfoSensitivityLevel());
            // display_time is stored as the string "30" yet read as the number 30.
            Assert.Equal(30, IoTSensor.GetAmbientInfoDisplayTime());
            Assert.Equal("hello", IoTSensor.GetAmbientInfoMessage());
            Assert.Equal("waves", IoTSensor.GetAmbientInfoBackgroundContent());
            Assert.Equal(10, IoTSensor.GetAmbientInfoSlideTime());
            Assert.Equal("time,weather", IoTSensor.GetAmbientInfoWidgetOrder());
        }

        [Fact]
        public void AmbientSettingsAreSetAndReported()
        {
            AmbientInfoCallback onAmbient = userData => calls++;
            Assert.True(IoTSensor.RegisterAmbientInfoCallback(onAmbient, IntPtr.Zero));

            Assert.True(IoTSensor.SetAmbientInfoSensitivityLevel(2));
            Assert.True(IoTSensor.SetAmbientInfoWidgetOrder("news,time"));
            // Each successful setter raised the ambient callback once: two setters, two calls.
            Assert.Equal(2, calls);

            Assert.True(IoTSensor.UnregisterAmbientInfoCallback(onAmbient));
        }

        [Fact]
        public void AmbientSettingsSetAreReadBack()
        {
            // Starting from stored values shows that each setter replaces what was there.
            Vconf.SetString(SettingKey, "{\"sensitivity\":5,\"bg_content_name\":\"clock\",\"motion\":\"off\"}");

            Assert.True(IoTSensor.SetAmbientInfoSensitivityLevel(1));
            Assert.True(IoTSensor.SetAmbientInfoBackgroundContent("weather"));
            // motion goes from "off" to true.
            Assert.True(IoTSensor.SetAmbientInfoSettingValue("motion", true));

            Assert.Equal(1, IoTSensor.GetAmbientInfoSensitivityLevel());
            Assert.Equal("weather", IoTSensor.GetAmbientInfoBackgroundContent());
            Assert.True(IoTSensor.GetAmbientInfoSettingValue("motion"));
        }

        [Fact]
        public void MissingSettingIsWrittenBackAsUnset()
        {
            AmbientInfoCallback onAmbient = userData => calls++;
            IoTSensor.RegisterAmbientInfoCallback(onAmbient, IntPtr.Zero);
            Vconf.SetString(SettingKey, "{}");

            // With "{}" stored, a missing slide_time reads as -1 and a missing motion reads as
            // false.
            Assert.Equal(-1, IoTSensor.GetAmbientInfoSlideTime());
            Assert.False(IoTSensor.GetAmbientInfoSettingValue("motion"));
            // Each getter that found its field missing wrote the key back, which raised the
            // ambient callback once per read: two reads, two calls.
            Assert.Equal(2, calls);

            IoTSensor.UnregisterAmbientInfoCallback(onAmbient);
        }

        [Fact]
        public void EmptyOrBrokenSettingsGiveTheFailureValues()
        {
            Vconf.SetString(SettingKey, "");
            // An empty value gives -1 for numbers and an empty string for text.
            Assert.Equal(-1, IoTSensor.GetAmbientInfoSensitivityLevel());
            Assert.Equal("", IoTSensor.GetAmbientInfoMessage());

            Vconf.SetString(SettingKey, "{\"sensitivity\":");
            // Broken JSON gives 0 for the level, unlike the empty case, and false for a flag.
            Assert.Equal(0, IoTSensor.GetAmbientInfoSensitivityLevel());
            Assert.False(IoTSensor.GetAmbientInfoSettingValue("sensitivity"));
        }
    }
}
