/*
 * Exercises the TV system wrappers one area per class: feature flags, settings and runtime info,
 * power and USB management, device controls, and resource zones and audio focus. Several tests
 * pair a setter with its getter and a listener. The listener is subscribed before the change and
 * removed before the asserts, so it records only the change the test makes. Every call goes
 * through static members, so a value set here stays visible to later tests in the same process.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.System.Config;
using Tizen.TV.System.DisplayRotator;
using Tizen.TV.System.Information;
using Tizen.TV.System.KeyLockControlMan;
using Tizen.TV.System.Manager;
using Tizen.TV.System.RscManCenter;
using Tizen.TV.System.RscMgr;
using Xunit;

namespace FrontEnd.Tests.TizenTVSystem
{
    public class SystemInfoTests
    {
        [Fact]
        public void FeatureFlagComesFromTheDeviceFile()
        {
            // Expects this key to read as true, so the test needs a feature source in which it is
            // set.
            Assert.True(system_info.GetCustomBoolean("com.quavilor/featureconf/pvr.pvr_support"));
        }

        [Fact]
        public void FeatureTheDeviceLacksIsOffAndNullKeyIsRefused()
        {
            // Absent keys are expected to read as false and 0 rather than throw, while a null key
            // is refused with ArgumentNullException.
            Assert.False(system_info.GetCustomBoolean("com.quavilor/featureconf/no.such_feature"));
            Assert.Equal(0, system_info.GetCustomInt("com.quavilor/featureconf/no.such_number"));
            Assert.Throws<ArgumentNullException>(() => system_info.GetPlatformString(null));
        }
    }

    public class InformationTests
    {
        [Fact]
        public void SettingSetIsReadBackAndTellsItsListener()
        {
            // The callback records each key it is told about; the exact one-element list asserted
            // later means a second notification for the same set fails the test.
            var changed = new List<SystemSettingsKey>();
            system_settings_changed_cb callback = (key, userData) => changed.Add(key);
            Assert.Equal(0, SystemSettings.SetChangedCb(SystemSettingsKey.MainMenuNotificationCount, callback, IntPtr.Zero));

            Assert.Equal(0, SystemSettings.SetValueInt(SystemSettingsKey.MainMenuNotificationCount, 7));
            SystemSettings.GetValueInt(SystemSettingsKey.MainMenuNotificationCount, out int count);
            // Removed before the asserts so later sets of this key, here or in other tests, do not
            // keep appending to this test's list.
            SystemSettings.UnsetChangedCb(SystemSettingsKey.MainMenuNotificationCount);

            Assert.Equal(7, count);
            Assert.Equal(new[] { SystemSettingsKey.MainMenuNotificationCount }, changed);
        }

        [Fact]
        public void UnsettingAListenerNeverSetThrows()
        {
            // Removing a callback that was never set is expected to raise a plain Exception;
            // Assert.Throws matches the exact type, so a derived exception type would fail.
            Assert.Throws<Exception>(() => SystemSettings.UnsetChangedCb(SystemSettingsKey.OOBEWizard));
        }

        [Fact]
        public void RuntimeInfoAnswers()
        {
            // A zero return code and zero cores are what this environment is expected to report.
            Assert.Equal(0, RuntimeInfo.RuntimeInfoGetProcessorCount(out int cores));
            Assert.Equal(0, cores);
        }
    }

    public class ManagerTests
    {
        [Fact]
        public void PowerStateSetIsReadBackAndRaisesStateChanged()
        {
            PowerStateChangedEventArgs seen = null;
            EventHandler<PowerStateChangedEventArgs> handler = (s, e) => seen = e;
            Deviced.StateChanged += handler;
            // Setting Normal first makes the second call a real transition, so the last
            // StateChanged seen carries Normal as previous and StandbyActive as current, whatever
            // state an earlier test left.
            Deviced.DevicePowerSetState(PowerState.Normal, 0);
            Deviced.DevicePowerSetState(PowerState.StandbyActive, 0);
            Deviced.StateChanged -= handler;

            Assert.Equal(PowerState.StandbyActive, Deviced.DevicePowerGetState());
            Assert.Equal(PowerState.Normal, seen.PrevState);
            Assert.Equal(PowerState.StandbyActive, seen.CurState);
        }

        [Fact]
        public void UsbPortsDisableIsReportedAndNoDeviceIsListed()
        {
            var actions = new List<string>();
            // Actions are recorded in arrival order; the assert expects exactly disable then
            // enable.
            EventHandler<UsbPortsActionEventArgs> handler = (s, e) => actions.Add(e.Action);
            UsbDevice.UsbPortsCb += handler;
            UsbDevice.GetUsbPortsDisable();
            // Status is read between disable and enable; 0 is the value expected while the ports
            // are disabled.
            int disabled = UsbDevice.GetUsbPortsStatus();
            UsbDevice.GetUsbPortsEnable();
            UsbDevice.UsbPortsCb -= handler;

            Assert.Equal(0, disabled);
            Assert.Equal(new[] { "disable", "enable" }, actions);
            // No mass-storage device is expected to be present in this environment.
            Assert.Empty(UsbDevice.GetDeviceList(UsbClassE.UsbClassMstorage));
        }

        [Fact]
        public void FeedbackStorageAndDisplayCallsSucceed()
        {
            // Each call is expected to return 0, and exactly one display is expected.
            Assert.Equal(0, Feedback.FeedbackInitialize());
            Assert.Equal(0, Feedback.FeedbackPlay(FeedbackPattern.MessageOnScreen));
            Assert.Equal(0, Feedback.FeedbackDeinitialize());
            Assert.Equal(0, InternalStorage.InternalStorageCleanupUnnecessaryFiles());
            Assert.Equal(1, DDDisplay.DisplayGetCount());
        }
    }

    public class DeviceControlTests
    {
        [Fact]
        public void RotatorOfASetWithoutOneIsUnsupportedAndStopped()
        {
            // A rotator on a set without rotation support is expected to report unsupported and
            // stay Stopped.
            var rotator = new DisplayRotator();
            Assert.False(DisplayRotator.IsSupported);
            Assert.Equal(DisplayRotatorStatus.Stopped, rotator.Status);
        }

        [Fact]
        public void KeyLockSetIsReadBack()
        {
            // The type is cast from an integer; the setter is given the string "1" and the getter
            // must return the same string.
            var type = (KeyLockType_k)1;
            Assert.Equal(0, KeyLockControl.KeyLock_setControl(type, "1"));
            Assert.Equal(0, KeyLockControl.KeyLock_getControl(type, out string onoff));
            Assert.Equal("1", onoff);
        }
    }

    public class ResourceTests
    {
        [Fact]
        public void AppZoneSetComesBackInTheZoneList()
        {
            RscCenter.SetAppZoneInfo("org.example.zoned", 5);
            // Find returns null when no zone has id 5, so a missing zone ends the test with a
            // NullReferenceException rather than an assert failure.
            RscZone zone = RscCenter.GetZoneList().Find(z => z.GetZoneId() == 5);
            Assert.Equal("org.example.zoned", zone.GetAppId());
        }

        [Fact]
        public void AudioFocusSetIsReadBackAndReported()
        {
            int reported = -1;
            // -1 marks that no event arrived; the handler is removed before the read, so only the
            // event raised by SetAudioFocus(2) can change it.
            EventHandler<RscAudioFocusEventArgs> handler = (s, e) => reported = e.zone_id;
            RscCenter.RscAudioFocusCb += handler;
            RscCenter.SetAudioFocus(2);
            RscCenter.RscAudioFocusCb -= handler;
            RscCenter.GetAudioFocus(out int focused);
            Assert.Equal(2, focused);
            Assert.Equal(2, reported);
        }

        [Fact]
        public void StateSubscriptionIsKeptOnceAndUnknownUnsubscribeThrows()
        {
            var category = (RmRscCategory)3;
            RscManager.StateChangeCb callback = (state, userData) => { };
            // The same category and callback are subscribed twice. The first call returns 0 and
            // the duplicate returns -1. One unsubscribe returns 0, and a second, with nothing left
            // to remove, is expected to throw a plain Exception.
            Assert.Equal(0, RscManager.SubscribeResourceStateChange(category, callback, IntPtr.Zero));
            Assert.Equal(-1, RscManager.SubscribeResourceStateChange(category, callback, IntPtr.Zero));
            Assert.Equal(0, RscManager.UnsubscribeResourceStateChange(category, callback));
            Assert.Throws<Exception>(() => RscManager.UnsubscribeResourceStateChange(category, callback));
        }
    }
}
