/*
 * Loads the app's built dll found by NotificationAppStartTests.ProgramPath and, through
 * reflection, gives a service a fixed id and sets its on/off property, reading a Vconf bool after
 * each change.
 */
using System;
using System.Reflection;
using Tizen.TV.System;
using Xunit;

namespace FrontEnd.Tests.NotificationApp
{
    public class ServiceInfoTests
    {
        private static readonly Assembly App = Assembly.LoadFrom(NotificationAppStartTests.ProgramPath());

        [Fact]
        public void SwitchingTheBudsEasySwitchServiceOnClearsItsDoNotShowSetting()
        {
            Type type = App.GetType("Com.Quavilor.TV.NotificationApp.Models.ServiceInfo");
            object service = Activator.CreateInstance(type);
            type.GetField("service_id").SetValue(service, "com.quavilor.tv.buds-scanner");
            PropertyInfo onOff = type.GetProperty("service_onoff_option");

            // Off then on: the key must read true after off and false after on.
            onOff.SetValue(service, false);
            Vconf.GetBool("db/btapp/easy_switch_do_not_show", out bool off);
            onOff.SetValue(service, true);
            Vconf.GetBool("db/btapp/easy_switch_do_not_show", out bool on);

            Assert.True(off);
            Assert.False(on);
        }
    }
}
