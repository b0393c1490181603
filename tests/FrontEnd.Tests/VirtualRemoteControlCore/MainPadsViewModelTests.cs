/*
 * Drives MainPadsViewModel through the Host helper. Canned answers are set by method name, and
 * each collaborator's calls are recorded as strings that the assertions compare. Pads builds a
 * view model whose stored pads are NumPad_Ext for numbers and TV_PVR_Watching for the option pad
 * with colour, and calls Create before any test uses it. The tests cover the category list for
 * each run mode, which pad a show request picks, switching with Up and Down, and mirroring when
 * the UI direction changes.
 */
using System;
using Tizen.TV.FLUX;
using VirtualRemoteControl.Core.Shared;
using VirtualRemoteControl.Core.ViewModels;
using Xunit;

namespace FrontEnd.Tests.VirtualRemoteControlCore
{
    /// <summary>Run alone (the MainLoop collection): one test turns the shared UI direction to RTL, which swaps the
    /// arrow keys of every list tested beside it.</summary>
    [Xunit.Collection("MainLoop")]
    public class MainPadsViewModelTests
    {
        private static (MainPadsViewModel, Host) Pads(RunModeKind runMode)
        {
            var host = new Host();
            host.Sys.Answers["GetRunModeKind"] = runMode;
            host.StoredPads(LayoutKind.NumPad_Ext, CategoryKind.OptionPadWithColor, LayoutKind.TV_PVR_Watching);
            var pads = new MainPadsViewModel(host.It, host.TuneTimer.It, host.ExitTimer.It);
            pads.Create();
            return (pads, host);
        }

        [Fact]
        public void CategoriesFollowTheRunMode()
        {
            // Separated colour mode pairs the number pad with the option pad without colour and
            // opens on the option pad. None-colour mode uses the option pad with colour instead
            // and opens on the number pad.
            var (pads, _) = Pads(RunModeKind.SperatedColorMode);
            Assert.Equal(new[] { CategoryKind.NumericPad, CategoryKind.OptionPadWithoutColor }, pads.GetCategoryList());
            Assert.Equal(CategoryKind.OptionPadWithoutColor, pads.CurrentCategory);

            (pads, _) = Pads(RunModeKind.NoneColorMode);
            Assert.Equal(new[] { CategoryKind.NumericPad, CategoryKind.OptionPadWithColor }, pads.GetCategoryList());
            Assert.Equal(CategoryKind.NumericPad, pads.CurrentCategory);
        }

        [Fact]
        public void AppCallerGetsTheRequestedPadOthersTheStoredPadType()
        {
            var (pads, host) = Pads(RunModeKind.CombinedColorMode);
            // An App caller gets exactly the requested pad and layout. The focus starts on
            // Numeric_6, and the number state is written back through SetState.
            pads.ProcessShowRequest(ShowReason.CallByApp, CallerKind.App, CategoryKind.NumericPad, LayoutKind.NumPad_LIVE);
            Assert.Equal((CategoryKind.NumericPad, LayoutKind.NumPad_LIVE), (pads.CurrentCategory, pads.CurrentLayout));
            Assert.Equal(MenuItemId.Numeric_6, pads.GetFocusedMenuItemId());
            Assert.Contains("SetState(number)", host.Sys.Calls);

            (pads, host) = Pads(RunModeKind.CombinedColorMode);
            // The GetState answer fills its first out argument with "option" and returns true. So
            // a CTX_EPG caller gets the stored option pad and layout, focused on Option_Info,
            // instead of the requested number pad.
            host.Sys.Answers["GetState"] = (Func<object[], object>)(a => { a[0] = "option"; return true; });
            pads.ProcessShowRequest(ShowReason.CallByApp, CallerKind.CTX_EPG, CategoryKind.NumericPad, LayoutKind.NumPad_LIVE);
            Assert.Equal((CategoryKind.OptionPadWithColor, LayoutKind.TV_PVR_Watching), (pads.CurrentCategory, pads.CurrentLayout));
            Assert.Equal(MenuItemId.Option_Info, pads.GetFocusedMenuItemId());
        }

        [Fact]
        public void RememberedPadWinsOverTheRequest()
        {
            var (pads, host) = Pads(RunModeKind.CombinedColorMode);
            pads.ProcessShowRequest(ShowReason.CallByApp, CallerKind.Test, CategoryKind.NumericPad, LayoutKind.NumPad_LIVE);
            // After SaveLastStatus, the saved number pad wins over an MBR request for the option
            // pad. Its layout comes from the stored NumPad_Ext, and the only layout lookup is
            // GetLayoutKind(number).
            pads.SaveLastStatus();
            pads.ProcessShowRequest(ShowReason.CallByApp, CallerKind.MBR, CategoryKind.OptionPadWithColor, LayoutKind.HDMI_CEC);
            Assert.Equal((CategoryKind.NumericPad, LayoutKind.NumPad_Ext), (pads.CurrentCategory, pads.CurrentLayout));
            Assert.Equal(new[] { "GetLayoutKind(number)" }, host.Switch.Calls);
        }

        [Fact]
        public void UpAndDownSwitchBetweenNumberAndOptionPads()
        {
            var (pads, host) = Pads(RunModeKind.CombinedColorMode);
            pads.ProcessShowRequest(ShowReason.CallByApp, CallerKind.TVVIEWER, CategoryKind.NumericPad, LayoutKind.NumPad_LIVE);
            // The first category has no previous one. After the move to the option pad there is no
            // next one either, so both checks give false.
            Assert.False(pads.CanSwitchToPreviousCategory());

            Assert.True(pads.OnRequestSwitchToNextCategory());
            Assert.Equal((CategoryKind.OptionPadWithColor, LayoutKind.TV_PVR_Watching), (pads.CurrentCategory, pads.CurrentLayout));
            Assert.False(pads.OnRequestSwitchToNextCategory());

            // Going back yields the stored NumPad_Ext, not the NumPad_LIVE that was first
            // requested, and records the number option type.
            Assert.True(pads.OnRequsetSwitchToPreviousCategory());
            Assert.Equal((CategoryKind.NumericPad, LayoutKind.NumPad_Ext), (pads.CurrentCategory, pads.CurrentLayout));
            Assert.Contains("SetTVViewMoreKeyOptionTypeNumber", host.Sys.Calls);
        }

        [Fact]
        public void DirectionChangeMirrorsTheNumberPadOnly()
        {
            var (pads, host) = Pads(RunModeKind.CombinedColorMode);
            pads.ProcessShowRequest(ShowReason.CallByApp, CallerKind.App, CategoryKind.NumericPad, LayoutKind.NumPad_LIVE);
            try
            {
                // RTL turns NumPad_LIVE into NumPad_LIVE_RTL and puts Numeric_Delete first in the
                // first row. The first Switch call is AddLayoutKind for the number pad. Returning
                // to LTR restores NumPad_LIVE.
                SystemProperty.Instance.UIDirection = UIDirection.RTL;
                pads.OnUIDirectionChanged();
                Assert.Equal(LayoutKind.NumPad_LIVE_RTL, pads.CurrentLayout);
                Assert.Equal(MenuItemId.Numeric_Delete, pads.GetItems()[0][0]);
                Assert.Equal("AddLayoutKind(number,VirtualRemoteControl.Core.Shared.MainPadLayout)", host.Switch.Calls[0]);

                SystemProperty.Instance.UIDirection = UIDirection.LTR;
                pads.OnUIDirectionChanged();
                Assert.Equal(LayoutKind.NumPad_LIVE, pads.CurrentLayout);
            }
            finally
            {
                // The direction is shared across tests, so it is reset even when an assertion
                // fails.
                SystemProperty.Instance.UIDirection = UIDirection.LTR;
            }

            // Mirroring applies only to the number pad; an option pad layout is kept as it is.
            pads.ProcessShowRequest(ShowReason.CallByApp, CallerKind.App, CategoryKind.OptionPadWithColor, LayoutKind.HDMI_CEC);
            pads.OnUIDirectionChanged();
            Assert.Equal(LayoutKind.HDMI_CEC, pads.CurrentLayout);
        }
    }
}
