/*
 * Calls the static STApi scenario and self-diagnosis methods and checks their results. Accepted
 * calls must return zero or true, and a null scenario name must produce a nonzero code rather than
 * an exception.
 */
using Tizen.TV.System.DeviceTracker;
using Xunit;

namespace FrontEnd.Tests.DeviceTracker
{
    public class STApiTests
    {
        [Fact]
        public void ScenarioCallsAreAnswered()
        {
            Assert.Equal(0, STApi.StartCall("MULTI_VIEW_SELECTED"));
            Assert.Equal(0, STApi.OperationCall("DISPLAY_SMART_HUB"));
            Assert.Equal(0, STApi.OperationCallInt("DISPLAY_SMART_HUB", 3, SCType.SCENARIO_NORMAL));
            Assert.Equal(0, STApi.OperationCallString("DISPLAY_SMART_HUB", "home", SCType.SCENARIO_NORMAL));
        }

        [Fact]
        public void SelfDiagnosisResultIsTaken()
        {
            Assert.True(STApi.SetSelfDiagnosisResult("HDMI1", false));
        }

        [Fact]
        public void FailedScenarioCallIsReturnedNotThrown()
        {
            Assert.NotEqual(0, STApi.StartCall(null));
        }
    }
}
