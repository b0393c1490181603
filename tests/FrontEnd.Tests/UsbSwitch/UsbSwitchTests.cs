/*
 * Checks that switching the USB path with argument 1 returns the success code 0.
 */
using Tizen.TV.System.UsbSwitch;
using Xunit;

namespace FrontEnd.Tests.UsbSwitch
{
    public class UsbSwitchTests
    {
        [Fact]
        public void SmartMonitorSwitchesTheUsbPath()
        {
            Assert.Equal(0, UsbSwitchAPI.SetUsbSwitch(1));
        }
    }
}
