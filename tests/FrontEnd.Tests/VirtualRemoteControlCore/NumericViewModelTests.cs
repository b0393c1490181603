/*
 * Tests how NumericViewModel turns typed number items into a channel change or into key presses.
 * Pad builds the NumPad_LIVE layout for a given source and clicks the typed items. It then clears
 * the recorded Sys and Keys calls, so each test sees only what follows. Timer calls are kept, so
 * tests read the last one with [^1]. Host.Expire fires a timer as if it had run out.
 */
using VirtualRemoteControl.Core.Shared;
using VirtualRemoteControl.Core.ViewModels;
using Xunit;

namespace FrontEnd.Tests.VirtualRemoteControlCore
{
    public class NumericViewModelTests
    {
        private static (NumericViewModel, Host) Pad(SourceKind source, params MenuItemId[] typed)
        {
            var host = new Host();
            host.Kpi.Answers["get_Source"] = source;
            var pad = new NumericViewModel(host.It, host.TuneTimer.It, host.ExitTimer.It);
            pad.BuildLayout(LayoutKind.NumPad_LIVE);
            foreach (MenuItemId item in typed)
                pad.OnItemClicked(item);
            host.Sys.Calls.Clear();
            host.Keys.Calls.Clear();
            return (pad, host);
        }

        [Fact]
        public void TuneTimerLaunchesTheTVViewerWithTheTypedChannel()
        {
            // After typing 1, 2, dash, 3, the last key restarted the tune timer with 3000. When
            // the timer fires, an RF source launches the TV viewer on major 12, minor 3, then
            // hides, and sends no keys.
            var (_, host) = Pad(SourceKind.RF, MenuItemId.Numeric_1, MenuItemId.Numeric_2, MenuItemId.Numeric_Dash, MenuItemId.Numeric_3);
            Assert.Equal("ReStart(3000)", host.TuneTimer.Calls[^1]);
            Host.Expire(host.TuneTimer);
            Assert.Equal(new[] { "LaunchTVViewerWithChannel(12,3,True)", "RequestHide" }, host.Sys.Calls);
            Assert.Empty(host.Keys.Calls);
        }

        [Theory]
        [InlineData("7", "-1", MenuItemId.Numeric_7)]
        [InlineData("", "3", MenuItemId.Numeric_Dash, MenuItemId.Numeric_3)]
        [InlineData("5", "12", MenuItemId.Numeric_5, MenuItemId.Numeric_Dash, MenuItemId.Numeric_1, MenuItemId.Numeric_Dash, MenuItemId.Numeric_2)]
        public void ChannelSplitsAtTheFirstDash(string major, string minor, params MenuItemId[] typed)
        {
            var (pad, host) = Pad(SourceKind.Epg, typed);
            // Done launches without waiting for the timer and records Done_Button as the hide
            // reason.
            pad.OnItemClicked(MenuItemId.Numeric_Done);
            Assert.Equal($"LaunchTVViewerWithChannel({major},{minor},True)", host.Sys.Calls[0]);
            Assert.Contains("set_HideReason(Done_Button)", host.Kpi.Calls);
        }

        [Fact]
        public void OtherSourcesReplayTheDigitsAsKeys()
        {
            var (_, host) = Pad(SourceKind.HDMI_CEC, MenuItemId.Numeric_4, MenuItemId.Numeric_2);
            // For an HDMI_CEC source, the digits are replayed as virtual keys in typed order, and
            // then the pad hides.
            Host.Expire(host.TuneTimer);
            Assert.Equal(new[] { "SendVKForMenuItemId(Numeric_4,False)", "SendVKForMenuItemId(Numeric_2,False)" }, host.Keys.Calls);
            Assert.Equal(new[] { "RequestHide" }, host.Sys.Calls);
        }

        [Fact]
        public void FieldShowsTypedTextAndHidesWhenEmptied()
        {
            var (pad, host) = Pad(SourceKind.RF);
            string text = null;
            bool? visible = null;
            pad.InputFieldContentChangedHandler = t => text = t;
            pad.InputFieldVisibleChangedHandler = v => visible = v;
            // The first digit shows the field and stops the exit timer. Deleting back to empty
            // hides the field and restarts the exit timer with 10000. Done on an empty field does
            // not hide the pad.
            pad.OnItemClicked(MenuItemId.Numeric_9);
            Assert.Equal(("9", true), (text, visible));
            Assert.Equal("Stop", host.ExitTimer.Calls[^1]);

            pad.OnItemClicked(MenuItemId.Numeric_Delete);
            Assert.Equal(("", false), (text, visible));
            Assert.Equal("ReStart(10000)", host.ExitTimer.Calls[^1]);
            pad.OnItemClicked(MenuItemId.Numeric_Done);
            Assert.DoesNotContain("RequestHide", host.Sys.Calls);
        }

        [Fact]
        public void FullFieldDropsMoreDigits()
        {
            var (pad, _) = Pad(SourceKind.RF);
            string text = null;
            pad.InputFieldContentChangedHandler = t => text = t;
            // Ten presses leave nine digits, so the field holds at most nine.
            for (int i = 0; i < 10; i++)
                pad.OnItemClicked(MenuItemId.Numeric_1);
            Assert.Equal("111111111", text);
        }

        [Fact]
        public void DigitsGoStraightOutWhileMhegRuns()
        {
            var (pad, host) = Pad(SourceKind.RF);
            // While MHEG or HbbTV runs, a digit goes out at once as a key and the tune timer is
            // not restarted. Tts is asked to read the digit's name.
            host.Sys.Answers["CheckMhegOrHbbtv"] = true;
            pad.OnItemClicked(MenuItemId.Numeric_5);
            Assert.Equal(new[] { "SendVKForMenuItemId(Numeric_5,False)" }, host.Keys.Calls);
            Assert.DoesNotContain("ReStart(3000)", host.TuneTimer.Calls);
            Assert.Equal("Five", host.Tts.Args["Read"][0]);
        }
    }
}
