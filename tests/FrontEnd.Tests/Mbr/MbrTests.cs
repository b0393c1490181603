/*
 * Drives the static Mbr wrapper through setting, reading, selecting and removing activities, the
 * event callback, sending keys, channels and IR, the virtual remote info and the activity limit.
 * Activities are keyed by a video source number. Each test uses its own sources (51, 52, 53, then
 * 60 upward) and removes them in finally, so a failed assertion still leaves the process-wide list
 * empty for the next test. Failures surface as exceptions: reading an absent activity throws
 * NullReferenceException, while an unknown callback or a full list throws
 * InvalidOperationException.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.System.Mbr;
using Xunit;

namespace FrontEnd.Tests.Mbr
{
    // The MBR stand-in keeps one activity list for the process: the tests of this class run one after another and
    // each removes what it adds.
    public class MbrTests
    {
        [Fact]
        public void ActivitySetForASourceIsReadBackBySource()
        {
            try
            {
                // The arguments are source, device type, brand, codeset, a flag and a last value;
                // the device type 3 is read back cast to MbrDeviceType.
                Tizen.TV.System.Mbr.Mbr.SetActivity(51, 3, "CableCo", "C1234", false, 0);
                Tizen.TV.System.Mbr.Mbr.GetActivityInfoBySource(51, out ActivityInfoUnit unit);
                Assert.Equal(51, unit.videoSource);
                Assert.Equal("CableCo", unit.firstBrand);
                Assert.Equal("C1234", unit.codesetForFirst);
                Assert.Equal((MbrDeviceType)3, unit.firstDeviceType);
                // The first device's key map is read back as an array of 80 entries.
                Assert.Equal(80, unit.supportedKeyMapForFirst.Length);

                Tizen.TV.System.Mbr.Mbr.GetAllActivityInfoBySource(51, out ActivityInfo all);
                // Source 51 holds exactly one activity, and its index matches the one the single
                // read returned.
                Assert.Equal(1, all.activityNumber);
                Assert.Equal(unit.activityIndex, all.activityInfoUnit[0].activityIndex);
            }
            finally
            {
                Tizen.TV.System.Mbr.Mbr.RemoveActivityAllBySource(51);
            }
        }

        [Fact]
        public void SelectedActivityBecomesCurrentAndLastStb()
        {
            try
            {
                // The flag is true here, and the activity is read back through the STB variant of
                // the getter.
                Tizen.TV.System.Mbr.Mbr.SetActivity(52, 1, "BoxMaker", "B7", true, 0);
                Tizen.TV.System.Mbr.Mbr.GetActivityInfoBySourceForStb(52, out ActivityInfoUnit unit);
                // Selecting the activity by its index makes it both the current activity and the
                // last STB.
                Tizen.TV.System.Mbr.Mbr.SetActivityIndex(unit.activityIndex);

                Assert.Equal(unit.activityIndex, Tizen.TV.System.Mbr.Mbr.GetActivityIndex());
                Tizen.TV.System.Mbr.Mbr.GetCurrentActivityInfo(out ActivityInfoUnit current);
                Assert.Equal("BoxMaker", current.firstBrand);
                Tizen.TV.System.Mbr.Mbr.GetActivityInfoForLastStb(out ActivityInfoUnit last);
                Assert.Equal(52, last.videoSource);
            }
            finally
            {
                Tizen.TV.System.Mbr.Mbr.RemoveActivityAllBySource(52);
            }
            // Removing the current activity leaves no current one: the wrapper reports it as an exception.
            Assert.Throws<NullReferenceException>(() => Tizen.TV.System.Mbr.Mbr.GetCurrentActivityInfo(out _));
        }

        [Fact]
        public void RegisteredCallbackHearsActivityChangesUntilUnregistered()
        {
            var events = new List<string>();
            // Records each event's data string in arrival order.
            MBREventCallBack callback = (userData, eventData) => events.Add(eventData);
            Tizen.TV.System.Mbr.Mbr.RegisterEventCallback(callback, IntPtr.Zero, ReceiveType.AllEvents);
            try
            {
                Tizen.TV.System.Mbr.Mbr.SetActivity(53, 1, "Player", "P1", false, 0);
                Tizen.TV.System.Mbr.Mbr.RemoveActivityAllBySource(53);
            }
            finally
            {
                Tizen.TV.System.Mbr.Mbr.UnregisterEventCallback(callback, IntPtr.Zero);
            }
            // One set and one remove produce two events, and the first carries the source as a
            // quoted JSON value.
            Assert.Equal(2, events.Count);
            Assert.Contains("\"SourceType\":\"53\"", events[0]);

            // The same set and remove after unregistering leave the count at two.
            Tizen.TV.System.Mbr.Mbr.SetActivity(53, 1, "Player", "P1", false, 0);
            Tizen.TV.System.Mbr.Mbr.RemoveActivityAllBySource(53);
            Assert.Equal(2, events.Count);
            // Once unregistered, the callback is no longer known to MBR.
            Assert.Throws<InvalidOperationException>(() => Tizen.TV.System.Mbr.Mbr.UnregisterEventCallback(callback, IntPtr.Zero));
            Assert.Throws<ArgumentNullException>(() => Tizen.TV.System.Mbr.Mbr.RegisterEventCallback(null, IntPtr.Zero, ReceiveType.AllEvents));
        }

        [Fact]
        public void KeysChannelsAndIrAreSentToTheDevice()
        {
            // Nothing is asserted for the first four calls, so they pass as long as they return
            // without throwing.
            Tizen.TV.System.Mbr.Mbr.SendKeyIndex((MbrKeyIndex)5, MbrDeviceType.TV, false);
            Tizen.TV.System.Mbr.Mbr.SendChannelNumberWithSourceType(7, 1, 0);
            Tizen.TV.System.Mbr.Mbr.SendIR("Power", true);
            Tizen.TV.System.Mbr.Mbr.Powersync(0);
            Assert.True(Tizen.TV.System.Mbr.Mbr.UpdateCurrentDeviceFromOnline());
            Assert.True(Tizen.TV.System.Mbr.Mbr.IsSupported());
            // Keycode 5 on source 0 is reported as unsupported.
            Assert.False(Tizen.TV.System.Mbr.Mbr.IsSupportedKeycodeBySource(5, 0));
        }

        [Fact]
        public void VirtualRemoteInfoIsParsed()
        {
            // The virtual remote info comes back with an empty layout name, a size of zero and a
            // null first unit.
            Tizen.TV.System.Mbr.Mbr.GetVirtualRemoteInfo(out VirtualRemoteInfo info);
            Assert.Equal("", info.virtualRemoteInfoLayoutName);
            Assert.Equal(0, info.virtualRemoteInfoSize);
            Assert.Null(info.virtualRemoteInfoUnit[0]);
        }

        [Fact]
        public void NoMoreActivitiesThanTheMaximumAreSet()
        {
            // Sources 60 to 60+max-1 fill the list exactly to the maximum, and RemoveAllActivity
            // in finally clears them even if an assertion fails.
            int max = Tizen.TV.System.Mbr.Mbr.GetMaxActivityNumber();
            try
            {
                for (int i = 0; i < max; i++)
                {
                    Tizen.TV.System.Mbr.Mbr.SetActivity(60 + i, 1, "Dev" + i, "C" + i, false, 0);
                }
                Tizen.TV.System.Mbr.Mbr.GetActivityInfo(out ActivityInfo all);
                Assert.Equal(max, all.activityNumber);
                Assert.Throws<InvalidOperationException>(() => Tizen.TV.System.Mbr.Mbr.SetActivity(60 + max, 1, "One more", "C", false, 0));
            }
            finally
            {
                Tizen.TV.System.Mbr.Mbr.RemoveAllActivity();
            }
            // After RemoveAllActivity even the first of those sources is gone, so reading it
            // throws.
            Assert.Throws<NullReferenceException>(() => Tizen.TV.System.Mbr.Mbr.GetActivityInfoBySource(60, out _));
        }
    }
}
