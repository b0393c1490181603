/*
 * Runs a FLUX content app while a port opened as the ambient browser listens. The browser sends
 * two intensity changes once the app first resumes. The test checks that both reach OnEvent in
 * order and that the app's replies come back on the browser's port: success for 4 and the maximum
 * failure for 10. App.Run reads the commands set on Console.In just before it. The test then
 * restores the shared window's focus and keys. Sharing the MainLoop collection with
 * NUIContentAppBaseTests keeps xUnit from running these tests in parallel with those.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Tizen.Applications;
using Tizen.Applications.Messages;
using Tizen.TV.Service.Ambient;
using Xunit;

namespace FrontEnd.Tests.Ambient
{
    /// <summary>A FLUX content app answers the browser's intensity change with its result, over the same port.</summary>
    [Collection("MainLoop")]
    public class FLUXContentAppBaseTests
    {
        class App : FLUXContentAppBase
        {
            public Action Resumed;
            public readonly List<string> Events = new List<string>();

            protected override void OnResume()
            {
                base.OnResume();
                // Resumed is cleared before it runs, so the messages are sent on the first resume
                // only, even if OnResume is called again.
                Action first = Resumed;
                Resumed = null;
                first?.Invoke();
            }

            protected override void OnEvent(object sender, ContentAppEventArgs e)
            {
                Events.Add(e.eventType + " " + e.value);
                if (e.eventType == EContentAppEvent.E_EVENT_INTENSITY_CHANGED)
                {
                    // A value of "10" is answered with FailMax and any other value with Success.
                    // That is how the two replies differ: 4 gives
                    // E_MESSAGE_SUCCEED_CHANGING_INTENSITY and 10 gives E_MESSAGE_INTENSITY_MAX.
                    NotiChangingIntensityResult(e.value == "10" ? IntensityResultTypes.FailMax : IntensityResultTypes.Success);
                }
            }
        }

        /// <summary>A new app made as in a fresh process's main thread, which has no synchronization context.</summary>
        static App NewApp()
        {
            // Clears any synchronization context an earlier test left on this thread before the
            // app is built.
            global::System.Threading.SynchronizationContext.SetSynchronizationContext(null);
            return new App();
        }

        [Fact]
        public void IntensityChangeIsAnsweredWithItsResult()
        {
            var received = new List<Bundle>();
            using (MessagePort browser = NUIContentAppBaseTests.BrowserPort(received))
            {
                var app = NewApp();
                // Read before Run so that the Resumed callback can address the app by its id.
                string appId = app.ApplicationInfo.ApplicationId;
                app.Resumed = () =>
                {
                    browser.Send(NUIContentAppBaseTests.Event("OnIntensityChanged", "4"), appId, "AmbientMessage");
                    browser.Send(NUIContentAppBaseTests.Event("OnIntensityChanged", "10"), appId, "AmbientMessage");
                };
                Console.SetIn(new StringReader("wait 100\nexit\n"));
                app.Run(new[] { "StandAlone=false" });
                // The same restoring of the process's single window that
                // NUIContentAppBaseTests.Run does after each run.
                Tizen.NUI.Window.Instance.SetAcceptFocus(true);
                Tizen.TV.FLUX.TVWindow.ReceiveKeyEvent(Tizen.NUI.Window.Instance);

                Assert.Equal(new[] { "E_EVENT_INTENSITY_CHANGED 4", "E_EVENT_INTENSITY_CHANGED 10" }, app.Events);
                // Messages without INTENSITY in their text, such as launch notices, are filtered
                // out before comparing, so only the two replies and their order count.
                var messages = received.ConvertAll(b => (string)b.GetItem("Message"));
                Assert.Equal(new[] { "E_MESSAGE_SUCCEED_CHANGING_INTENSITY", "E_MESSAGE_INTENSITY_MAX" },
                    messages.FindAll(m => m.Contains("INTENSITY")));
            }
        }
    }
}
