/*
 * Feeds launch requests to AppControlConverter.OnAppControlReceived and checks the static
 * CurrentState it sets, the view events it raises, and the returned arguments and reply flag. The
 * test class is itself the view listener. Receive sets the shown and focus state, builds an
 * AppControl from key=value pairs, and registers the listener only for the call, unregistering it
 * in finally. Sent then searches the recorded events.
 */
using System.Collections.Generic;
using System.Linq;
using Tizen.Applications;
using Tizen.Tv.App.CoBA.Edenview.NUI;
using Tizen.TV.Service.ViewPlugin.Page;
using Xunit;

namespace FrontEnd.Tests.HomeUI
{
    /// <summary>The home UI's launch requests (AppControlConverter.OnAppControlReceived): what each entry point and
    /// request key leaves in the home's state, which view events it sends and what goes back to the caller.</summary>
    [Collection("HomeUIState")]
    public class AppControlConverterTests : IViewListener
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so the recorded events start empty in every
        /// test. Each access takes a lock on the list.
        /// </summary>
        private readonly List<(ViewEvent e, ViewEventArgs args)> events = new List<(ViewEvent, ViewEventArgs)>();

        public bool OnViewEvent(ViewEvent e, ViewEventArgs args)
        {
            lock (events)
            {
                events.Add((e, args));
            }
            return false;
        }

        private Tizen.TV.Service.CoBA.BPI.AppControlEventArgs Receive(out bool reply, bool shown, bool windowFocused, params string[] pairs)
        {
            CurrentState.Shown = shown;
            CurrentState.WindowFocused = windowFocused;
            var control = new AppControl { ApplicationId = "com.quavilor.tv.csfs" };
            foreach (string pair in pairs)
            {
                // Each pair is split at the first '=', so a value may itself contain '='. A pair
                // with no '=' gives -1, and Substring then throws.
                int eq = pair.IndexOf('=');
                control.ExtraData.Add(pair.Substring(0, eq), pair.Substring(eq + 1));
            }
            // The built AppControl is passed through its handle as a ReceivedAppControl, the form
            // OnAppControlReceived takes.
            var received = new AppControlReceivedEventArgs(new ReceivedAppControl(control.SafeAppControlHandle));
            ViewEventHandler.GetInstance().RegisterEvent(this);
            try
            {
                return AppControlConverter.OnAppControlReceived(received, out reply);
            }
            finally
            {
                ViewEventHandler.GetInstance().UnregisterEvent(this);
            }
        }

        private bool Sent(ViewEvent e, object param1)
        {
            lock (events)
            {
                // The static Equals compares boxed values, such as enum members and bools, by
                // value and copes with a null param1.
                return events.Any(x => x.e == e && Equals(x.args?.param1, param1));
            }
        }

        [Fact]
        public void BootingMarksAColdBootAndPassesTheRequestOnWithThePreviousApp()
        {
            // The flag is reset first, so the assertion proves that the booting request set it.
            CurrentState.IsColdBoot = false;
            var args = Receive(out bool reply, false, false, "entry_point=booting", "__TVCONTEXT_PREV_APP__=com.quavilor.tv.home.sidebar");

            Assert.True(CurrentState.IsColdBoot);
            Assert.False(reply);
            Assert.Equal("booting", args.control["entry_point"]);
            Assert.Equal("com.quavilor.tv.home.sidebar", args.CallerAppId);
            Assert.NotNull(args.receivedApp);
        }

        [Fact]
        public void ContentBrowserOnFocusesTheScreenSaversAndEndsTheRequest()
        {
            var args = Receive(out _, true, true, "contentbrowser=1", "__TVCONTEXT_PREV_APP__=x");

            // A null result means the converter handled the request itself and passes nothing on.
            Assert.Null(args);
            Assert.Equal(CurrentState.AutoPlayType.AP_SCREEN_SAVER_AUTO, CurrentState.AutoPlayTimeForTV);
            Assert.True(Sent(ViewEvent.EVENT_SET_FOCUS_TO_PAGE, SetFocusToPageType.PAGE_SCREENSAVERS));
        }

        [Fact]
        public void SmartHubKeyWhileShownAsksForTheFullShowAndFocusToThePage()
        {
            var args = Receive(out _, true, true, "entry_point=smarthub_key", "focus_to_page=true", "__TVCONTEXT_PREV_APP__=x");

            Assert.NotNull(args);
            Assert.Equal("full", CurrentState.CurrentShowState);
            Assert.True(Sent(ViewEvent.EVENT_SET_FOCUS_TO_PAGE, true));
        }

        [Fact]
        public void PartialKeysDoNothingWhileTheHomeIsShown()
        {
            Assert.Null(Receive(out _, true, true, "entry_point=source_key", "__TVCONTEXT_PREV_APP__=x"));
            Assert.Null(Receive(out _, true, true, "entry_point=settings", "__TVCONTEXT_PREV_APP__=x"));
        }

        [Fact]
        public void SyncTrueAsksForAReply()
        {
            // Only the exact value true asks for a reply; yes leaves the flag false.
            Receive(out bool reply, false, false, "sync=true", "__TVCONTEXT_PREV_APP__=x");
            Assert.True(reply);
            Receive(out reply, false, false, "sync=yes", "__TVCONTEXT_PREV_APP__=x");
            Assert.False(reply);
        }

        [Fact]
        public void KeyRequestGoesToTheHomeOnlyWithWindowFocus()
        {
            // With window focus, the key becomes an EVENT_KEY view event and the request ends with
            // null.
            Assert.Null(Receive(out _, true, true, "FocusToSystemByKey=Up", "FocusTileID=t1", "__TVCONTEXT_PREV_APP__=x"));
            Assert.True(Sent(ViewEvent.EVENT_KEY, "Up"));

            // Without window focus, no key event is sent and the request is passed on with
            // receivedApp set and no caller id.
            var args = Receive(out _, true, false, "FocusToSystemByKey=Down", "__TVCONTEXT_PREV_APP__=x");
            Assert.NotNull(args.receivedApp);
            Assert.Null(args.CallerAppId);
            Assert.False(Sent(ViewEvent.EVENT_KEY, "Down"));
        }

        [Fact]
        public void QuickSourceWhileShownIsSentAsAKeyEventAndKeptAsThePartialType()
        {
            Receive(out _, true, true, "entry_point=quick_source", "__TVCONTEXT_PREV_APP__=x");
            // Both the stored partial type and the key event carry the entry point's name.
            Assert.Equal("quick_source", CurrentState.PARTIAL_UI_TYPE);
            Assert.True(Sent(ViewEvent.EVENT_KEY, "quick_source"));
        }
    }
}
