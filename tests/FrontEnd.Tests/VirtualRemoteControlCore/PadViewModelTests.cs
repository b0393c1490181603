/*
 * Tests the numeric, option, color and playback pad view models, each built over a Host whose
 * parts (Sys, Keys, Kpi, Mbr, Tts, TuneTimer) are given canned answers keyed by member name and
 * record each call as a string such as "Name(args)". A test builds a pad from a layout, clicks
 * items, and then compares the recorded call lists. Each list holds every call since its Host was
 * made, so calls made while building count too. An answer must be set before the call that reads
 * it, which for IsSupportSecret and IsLicenseLiteTv means before BuildLayout.
 */
using System.Collections.Generic;
using VirtualRemoteControl.Core.Shared;
using VirtualRemoteControl.Core.ViewModels;
using Xunit;

namespace FrontEnd.Tests.VirtualRemoteControlCore
{
    public class NumericPadSoloViewModelTests
    {
        /// <summary>
        /// Each call makes a fresh Host, so the pad's recorded calls start empty; secret becomes
        /// the IsSupportSecret answer before BuildLayout, because the rows built depend on it.
        /// </summary>
        private static (NumericPadSoloViewModel, Host) Solo(LayoutKind layout, bool secret = false)
        {
            var host = new Host();
            host.Sys.Answers["IsSupportSecret"] = secret;
            var pad = new NumericPadSoloViewModel(host.It, host.TuneTimer.It);
            pad.BuildLayout(layout);
            return (pad, host);
        }

        [Fact]
        public void EachInputKindHasItsKeys()
        {
            // GetItems returns rows of item ids; row 1 of the IP pad holds Delete, Left and Right,
            // while the ZIP pad keeps only Delete.
            var ip = Solo(LayoutKind.NumPadSolo_IP).Item1.GetItems();
            Assert.Equal(new[] { MenuItemId.Numeric_Delete, MenuItemId.Numeric_Left, MenuItemId.Numeric_Right }, ip[1]);
            Assert.Equal(new[] { MenuItemId.Numeric_Delete }, Solo(LayoutKind.NumPadSolo_ZIP).Item1.GetItems()[1]);
            // With secret support the PIN pad puts a SecureInput row first; without it the same
            // layout has only two rows.
            Assert.Equal(new[] { MenuItemId.Numeric_SecureInput }, Solo(LayoutKind.NumPadSolo_PIN, true).Item1.GetItems()[0]);
            Assert.Equal(2, Solo(LayoutKind.NumPadSolo_PIN).Item1.GetItems().Count);
            // The right-to-left date/time pad lists Right before Left and starts with focus on
            // Numeric_6.
            var date = Solo(LayoutKind.NumPadSolo_Date_Time_RTL).Item1;
            Assert.Equal(new[] { MenuItemId.Numeric_Right, MenuItemId.Numeric_Left }, date.GetItems()[0]);
            Assert.Equal(MenuItemId.Numeric_6, date.GetFocusedItem());
        }

        [Fact]
        public void KeysGoOutAndRenewTheInputTimer()
        {
            // Each click sends its key through Keys and restarts the tune timer with 60000; the
            // flag is False for the digit and True for the Left arrow.
            var (pad, host) = Solo(LayoutKind.NumPadSolo_IP);
            pad.OnItemClicked(MenuItemId.Numeric_3);
            pad.OnItemClicked(MenuItemId.Numeric_Left);
            Assert.Equal(new[] { "SendVKForMenuItemId(Numeric_3,False)", "SendVKForMenuItemId(Numeric_Left,True)" }, host.Keys.Calls);
            Assert.Equal(new[] { "ReStart(60000)", "ReStart(60000)" }, host.TuneTimer.Calls);
        }

        [Fact]
        public void DoneIsSkippedWhenAskedButHidesEitherWay()
        {
            var (pad, host) = Solo(LayoutKind.NumPadSolo_PIN);
            // With GetSkipDone answered true, Done sends no key at all, yet RequestHide still goes
            // to Sys.
            host.Sys.Answers["GetSkipDone"] = true;
            pad.OnItemClicked(MenuItemId.Numeric_Done);
            Assert.Empty(host.Keys.Calls);
            Assert.Contains("RequestHide", host.Sys.Calls);

            (pad, host) = Solo(LayoutKind.NumPadSolo_PIN, true);
            bool switched = false;
            pad.MainToSecureSwitchHandler = () => switched = true;
            pad.OnItemClicked(MenuItemId.Numeric_SecureInput);
            Assert.True(switched);
            Assert.Equal(new[] { "Stop" }, host.TuneTimer.Calls);
        }
    }

    public class OptionViewModelTests
    {
        /// <summary>
        /// liteTv becomes the IsLicenseLiteTv answer before BuildLayout, which picks the rows from
        /// both the category and the layout.
        /// </summary>
        private static (OptionViewModel, Host) Options(CategoryKind category, LayoutKind layout, bool liteTv = false)
        {
            var host = new Host();
            host.Sys.Answers["IsLicenseLiteTv"] = liteTv;
            var pad = new OptionViewModel(host.It);
            pad.BuildLayout(category, layout);
            return (pad, host);
        }

        [Fact]
        public void GridsFollowTheLayout()
        {
            // On the EU PVR watching layout without the lite license there is a single row, focus
            // on Record, and the spoken text "Record button".
            var (pad, _) = Options(CategoryKind.OptionPadWithColor, LayoutKind.TV_PVR_Watching_EU);
            Assert.Single(pad.GetItems());
            Assert.Equal(MenuItemId.Option_Record, pad.CurrentFocusedMenuItemId);
            Assert.Equal("Record button", pad.CurrentItemTTSText);

            (pad, _) = Options(CategoryKind.OptionPadWithColor, LayoutKind.TV_PVR_Watching_EU, true);
            Assert.Equal(new[] { MenuItemId.RedA, MenuItemId.GreenB, MenuItemId.YellowC, MenuItemId.BlueD }, pad.GetItems()[1]);

            (pad, _) = Options(CategoryKind.OptionPadWithoutColor, LayoutKind.HDMI_CEC_PlayBack);
            Assert.Equal(new[] { MenuItemId.Option_Playback }, pad.GetItems()[2]);
            Assert.Equal(MenuItemId.RedA, pad.CurrentFocusedMenuItemId);
        }

        [Fact]
        public void MbrGridComesFromTheDeviceAndItsKeysGoToIt()
        {
            // For an MBR layout the rows come from Mbr: GetItems returns the very list that
            // GetGroupList answered (checked with Assert.Same), and the focus is its default item.
            var host = new Host();
            var groups = new List<List<MenuItemId>> { new List<MenuItemId> { MenuItemId.Option_Power, MenuItemId.Option_Playback } };
            host.Mbr.Answers["GetGroupList"] = groups;
            host.Mbr.Answers["GetDefaultFocusItem"] = MenuItemId.Option_Power;
            var pad = new OptionViewModel(host.It);
            pad.BuildLayout(CategoryKind.OptionPadWithColor, LayoutKind.MBR_OPT_BD_DEFAULT);
            Assert.Same(groups, pad.GetItems());
            Assert.Equal(MenuItemId.Option_Power, pad.CurrentFocusedMenuItemId);

            // Power is sent through Mbr as an MBR key code, while Playback goes out as an ordinary
            // virtual key; the Mbr list also shows that the focus and group queries come before
            // RequestActiveDeviceInfo and the key code.
            pad.OnItemClicked(MenuItemId.Option_Power);
            pad.OnItemClicked(MenuItemId.Option_Playback);
            Assert.Equal(new[] { "GetDefaultFocusItem", "GetGroupList", "RequestActiveDeviceInfo", "SendMbrKeyCode(Option_Power)" }, host.Mbr.Calls);
            Assert.Equal(new[] { "SendVKForMenuItemId(Option_Playback,False)" }, host.Keys.Calls);
            // The Playback click is also read aloud through Tts as "Playback button".
            Assert.Equal("Playback button", host.Tts.Args["Read"][0]);
        }

        [Fact]
        public void TVItemsLaunchTheirScreens()
        {
            // Each launching item calls its Sys launcher followed by RequestHide, in click order,
            // and the first click's label is read aloud before anything else reaches Tts.
            var (pad, host) = Options(CategoryKind.OptionPadWithColor, LayoutKind.TV_PVR_Watching);
            pad.OnItemClicked(MenuItemId.Option_Recordings);
            pad.OnItemClicked(MenuItemId.Option_CIMenu);
            pad.OnItemClicked(MenuItemId.Option_Provider_menu);
            Assert.Equal(new[] { "LaunchScheduleManagerRecorded(False)", "RequestHide", "LaunchCIMenu(True)", "RequestHide",
                "LaunchTVKeyProviderMenu", "RequestHide" }, host.Sys.Calls);
            Assert.Equal("Read(Recordings button)", host.Tts.Calls[0]);
        }

        [Fact]
        public void StopLaunchesThePvrStopOnlyForTunerSourcesWithPvr()
        {
            // get_Source is the answer for the Source getter; with an RF source and PVR support,
            // Stop launches the PVR stop and sends no key.
            var (pad, host) = Options(CategoryKind.OptionPadWithColor, LayoutKind.HDMI_CEC);
            host.Kpi.Answers["get_Source"] = SourceKind.RF;
            host.Sys.Answers["IsPvrSupport"] = true;
            pad.OnItemClicked(MenuItemId.Option_Stop);
            Assert.Contains("LaunchPVRStop(True)", host.Sys.Calls);
            Assert.Empty(host.Keys.Calls);

            // Once the source answer is HDMI_CEC, the same Stop click falls back to sending the
            // Stop key.
            host.Kpi.Answers["get_Source"] = SourceKind.HDMI_CEC;
            pad.OnItemClicked(MenuItemId.Option_Stop);
            Assert.Equal(new[] { "SendVKForMenuItemId(Option_Stop,False)" }, host.Keys.Calls);
        }
    }

    public class ColorAndPlaybackViewModelTests
    {
        [Fact]
        public void ColorKeyIsSpokenSentAndHides()
        {
            // A color key is read aloud, sent, recorded as the hide reason on Kpi, and then hides
            // the pad; Playback_Rewind given to the color pad adds nothing to any of these lists.
            var host = new Host();
            var pad = new ColorPadViewModel(host.It);
            pad.OnMenuItemClicked(MenuItemId.Color_Red);
            pad.OnMenuItemClicked(MenuItemId.Playback_Rewind);
            Assert.Equal("Red button", host.Tts.Args["Read"][0]);
            Assert.Equal(new[] { "SendVKForMenuItemId(Color_Red,False)" }, host.Keys.Calls);
            Assert.Equal(new[] { "set_HideReason(Color_Button)" }, host.Kpi.Calls);
            Assert.Equal(new[] { "RequestHide" }, host.Sys.Calls);
        }

        [Fact]
        public void PlayPauseTogglesAndEveryOtherStateResumes()
        {
            // On the external common layout PlayPause starts labelled Pause. Trace: the first
            // press sends KeyPause and relabels it Play, the second sends KeyPlay, and after
            // FastForward the third press sends KeyPlay again, so only a paused-by-toggle state
            // makes it send Pause.
            var host = new Host();
            var pad = new PlaybackViewModel(host.It);
            pad.SetLayout(LayoutKind.PlaybackPad_ExternalDevice_Common);
            Assert.Equal("Pause", pad.GetItemText(MenuItemId.Playback_PlayPause));
            pad.OnCommand(MenuItemId.Playback_PlayPause);
            Assert.Equal("Play", pad.GetItemText(MenuItemId.Playback_PlayPause));
            pad.OnCommand(MenuItemId.Playback_PlayPause);
            pad.OnCommand(MenuItemId.Playback_FastForward);
            pad.OnCommand(MenuItemId.Playback_PlayPause);
            pad.OnCommand(MenuItemId.Playback_SkipBack);
            Assert.Equal(new[] { "SendVKForControlUIKey(KeyPause,False)", "SendVKForControlUIKey(KeyPlay,False)",
                "SendVKForControlUIKey(KeyFastForward,False)", "SendVKForControlUIKey(KeyPlay,False)", "SendVKForControlUIKey(KeySkipBack,False)" }, host.Keys.Calls);
            // The exit guide stays hidden on the common layout.
            Assert.False(pad.GuideVisible);
        }

        [Fact]
        public void ExitGuideShowsOnlyForTheSTBLayout()
        {
            // Only the STB layout shows the guide, whose text embeds a private-use glyph
            // character, and it sets its own spoken appear text.
            var pad = new PlaybackViewModel(new Host().It);
            pad.SetLayout(LayoutKind.PlaybackPad_ExternalDevice_STBUSKR);
            Assert.True(pad.GuideVisible);
            Assert.Equal("Press and hold \uF000 to exit current screen", pad.GuideText);
            Assert.Equal("Onscreen remote playback select 2", pad.AppearTTSText);
        }
    }
}
