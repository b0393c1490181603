/*
 * Exercises the source list service over a list of three sources. The tests read the list with its
 * decoded names, edit a source's name and device type, and check that the change callback runs
 * only while it is registered. They also check that bad arguments or absent data are refused. The
 * tests share one list, and source type 14 is the entry keyed HDMI2, as the name test shows.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.Service.SourceList;
using Xunit;
using Sources = Tizen.TV.Service.SourceList.SourceList;

namespace FrontEnd.Tests.SourceList
{
    public class SourceListTests
    {
        [Fact]
        public void SourceListIsReadAndNamesDecoded()
        {
            Sources.GetSourceList(out List<SourceItem> list);

            var hdmi1 = list.Find(s => s.uniqueKey == "HDMI1");
            Assert.Equal(3, list.Count);
            Assert.Equal(13, hdmi1.sourceType);
            Assert.Equal("Game Console", hdmi1.editName);
            Assert.Equal("Game Box", hdmi1.detectedName);
            Assert.Equal(0, hdmi1.mbrActivityIndex);
            Assert.Equal(-2, list[0].mbrActivityIndex);
        }

        [Fact]
        public void ChangeRaisesTheRegisteredCallbackUntilIgnored()
        {
            var kinds = new List<SourceChangedEventType>();
            SourceListChanged callback = (kind, userData) => kinds.Add(kind);

            Sources.NotifySourceListChanged(callback);
            Sources.SetSourceEditName(14, "Blu-ray");
            Sources.GetSourceEditName(14, out string name);
            // Only the edit-name call falls between registering and ignoring, so exactly one event
            // is expected; the device-type change afterwards must not reach the callback.
            Sources.IgnoreSourceListChanged(callback);
            Sources.SetSourceDeviceType(14, 15);
            Sources.GetSourceDeviceType(14, out int deviceType);

            Assert.Equal("Blu-ray", name);
            Assert.Equal(15, deviceType);
            Assert.Single(kinds);
            Assert.NotEqual(SourceChangedEventType.Pendding, kinds[0]);
        }

        [Fact]
        public void NameSetIsInTheList()
        {
            // Type 14 maps to the HDMI2 entry, so the new edit name must show up there when the
            // whole list is read again.
            Sources.SetSourceEditName(14, "Play Box");
            Sources.GetSourceList(out List<SourceItem> list);

            Assert.Equal("Play Box", list.Find(s => s.uniqueKey == "HDMI2").editName);
        }

        [Fact]
        public void InvalidArgumentsAndMissingDataAreRefused()
        {
            Assert.Throws<ArgumentException>(() => Sources.ChangeSource(-1));
            Assert.Throws<ArgumentException>(() => Sources.ChangeSourceWithUniqueKey(13, " "));
            Assert.Throws<ArgumentNullException>(() => Sources.NotifySourceListChanged(null));
            // No USB data exists for USB1, so the call throws instead of handing back an empty
            // value.
            Assert.Throws<InvalidOperationException>(() => Sources.GetUsbData("USB1", out USBData usb));
            // Missing OSD text is reported by a false return, not by an exception.
            Assert.False(Sources.GetSourceOSDText(13, out string text));
            // A valid type with its matching key must complete without throwing.
            Sources.ChangeSourceWithUniqueKey(13, "HDMI1");
        }
    }
}
