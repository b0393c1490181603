/*
 * Drives NUIContentAppBase through the launch path. Launch extras given to Run set the font color
 * and launch style. Events sent to the app on the "AmbientMessage" port reach its hooks, and the
 * app's notices reach a port opened as the browser. Each test builds its app with no
 * synchronization context and feeds Console.In a short script that ends in exit. It then gives the
 * process's one window back its focus and keys. BrowserPort and Event are also used by
 * FLUXContentAppBaseTests.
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
    /// <summary>
    /// A content app on the headless loop the way the ambient browser starts one: Run with the launch extras; the
    /// browser's "AmbientMessage" port gets the app's notices and sends it events.
    /// </summary>
    [Collection("MainLoop")]
    public class NUIContentAppBaseTests
    {
        /// <summary>
        /// The app id that TV_APP_ID holds while the browser's port is made.
        /// </summary>
        const string BrowserId = "org.tizen.ambientapp";

        class App : NUIContentAppBase
        {
            /// <summary>
            /// Run once on the first resume, then cleared, so the sends it holds happen a single
            /// time.
            /// </summary>
            public Action Resumed;
            public readonly List<string> Calls = new List<string>();

            protected override void OnResume()
            {
                base.OnResume();
                Action first = Resumed;
                Resumed = null;
                first?.Invoke();
            }

            /// <summary>
            /// Each hook records its call as text; BrowserMessagesReachTheAppsHooks compares these
            /// strings in arrival order.
            /// </summary>
            protected override void OnHighContrastChanged(bool isHighContrast) => Calls.Add("HighContrast " + isHighContrast);

            protected override void OnConfigUpdated(string json) => Calls.Add("Config " + json);

            protected override void OnEvent(object sender, ContentAppEventArgs e) => Calls.Add(e.eventType + " " + e.value);

            protected override void OnTTS(ETTSType type) => Calls.Add("TTS " + type);
        }

        /// <summary>The browser's port: made while the browser is the app of this process, as on the TV.</summary>
        internal static MessagePort BrowserPort(List<Bundle> received)
        {
            // Saved so the process's app id is put back in the finally block, even if making the
            // port throws.
            string before = Environment.GetEnvironmentVariable("TV_APP_ID");
            Environment.SetEnvironmentVariable("TV_APP_ID", BrowserId);
            try
            {
                // Only the creation under the browser's id matters; the instance is not kept.
                new CoreApplication();
                var port = new MessagePort("AmbientMessage", false);
                port.MessageReceived += (s, e) => received.Add(e.Message);
                // Listening starts before the port is returned, so it is ready before any app is
                // run.
                port.Listen();
                return port;
            }
            finally
            {
                // When TV_APP_ID was unset, before is null and setting null removes the variable
                // again.
                Environment.SetEnvironmentVariable("TV_APP_ID", before);
            }
        }

        static void Run(App app, string input, params string[] extras)
        {
            // Console.In is replaced before Run, so the app reads this script instead of the real
            // input.
            Console.SetIn(new StringReader(input));
            app.Run(extras);
            // The window is the process's one: give it back its focus and keys for the tests after.
            Tizen.NUI.Window.Instance.SetAcceptFocus(true);
            Tizen.TV.FLUX.TVWindow.ReceiveKeyEvent(Tizen.NUI.Window.Instance);
        }

        /// <summary>
        /// Builds the bundle the browser sends: the event's name under "Event" and its argument
        /// under "Value".
        /// </summary>
        internal static Bundle Event(string evt, string value)
        {
            var b = new Bundle();
            b.AddItem("Event", evt);
            b.AddItem("Value", value);
            return b;
        }

        /// <summary>A new app made as in a fresh process's main thread, which has no synchronization context.</summary>
        static App NewApp()
        {
            global::System.Threading.SynchronizationContext.SetSynchronizationContext(null);
            return new App();
        }

        [Fact]
        public void LaunchExtrasSetTheFontColorAndLaunchStyle()
        {
            var app = NewApp();
            Run(app, "exit\n", "FontColor=white", "LaunchStyle=FirstRenderPause", "StandAlone=true");

            // FontColor=white gives E_WHITE_FONT, and LaunchStyle=FirstRenderPause gives
            // E_LAUNCH_FIRST_RENDER_PAUSE in FirstRender.
            Assert.Equal(EFontStyle.E_WHITE_FONT, app.GetFontColor());
            Assert.Equal(ELaunchStyle.E_LAUNCH_FIRST_RENDER_PAUSE, app.FirstRender);
        }

        [Fact]
        public void BackgroundImageReadAfterFontColorDecidesTheFont()
        {
            var app = NewApp();
            Run(app, "exit\n", "FontColor=black", "BackgroundImage=/tmp/bg.png", "StandAlone=true");

            // FontColor=black is passed, yet the font reads white: the BackgroundImage extra, read
            // after FontColor, decides the font.
            Assert.Equal(EFontStyle.E_WHITE_FONT, app.GetFontColor());
        }

        [Fact]
        public void BrowserMessagesReachTheAppsHooks()
        {
            var received = new List<Bundle>();
            using (MessagePort browser = BrowserPort(received))
            {
                var app = NewApp();
                string appId = app.ApplicationInfo.ApplicationId;
                app.Resumed = () =>
                {
                    // The expected mapping is as follows. HighContrast On becomes
                    // OnHighContrastChanged(true), and ConfigUpdate passes its JSON unchanged to
                    // OnConfigUpdated. TemplateAppKey Up becomes E_EVENT_KEY_RECEIVED with "Up".
                    // BgImageUpdate black becomes E_EVENT_FONT_COLOR_CHANGED with an empty value,
                    // not "black".
                    browser.Send(Event("HighContrast", "On"), appId, "AmbientMessage");
                    browser.Send(Event("ConfigUpdate", "{\"a\":1}"), appId, "AmbientMessage");
                    browser.Send(Event("TemplateAppKey", "Up"), appId, "AmbientMessage");
                    browser.Send(Event("BgImageUpdate", "black"), appId, "AmbientMessage");
                };
                // The wait before exit keeps the loop running while the messages sent on resume
                // are delivered to the hooks.
                Run(app, "wait 100\nexit\n");

                Assert.Equal(new[] { "HighContrast True", "Config {\"a\":1}", "E_EVENT_KEY_RECEIVED Up", "E_EVENT_FONT_COLOR_CHANGED " },
                    app.Calls);
            }
        }

        [Fact]
        public void NoticesAndTheLaunchReachTheBrowserPort()
        {
            var received = new List<Bundle>();
            using (MessagePort browser = BrowserPort(received))
            {
                var app = NewApp();
                app.Resumed = () =>
                {
                    app.NotiFirstRenderFinished();
                    app.NotiDownloadState(EDownloadType.E_MESSAGE_DOWNLOAD_FAIL);
                    // An empty config is refused with false and, as the expected list shows, sends
                    // nothing. A non-empty one returns true and goes out with its text as Value.
                    Assert.False(app.NotiConfigChanged(""));
                    Assert.True(app.NotiConfigChanged("{\"b\":2}"));
                };
                Run(app, "wait 400\nexit\n");

                // A Value is appended only when the bundle carries one, so notices without a value
                // compare by their name alone.
                var messages = received.ConvertAll(b => b.GetItem("Message") + (b.TryGetItem("Value", out string v) ? " " + v : ""));
                // E_MESSAGE_PREPARED_LAUNCH is expected last, after the three notices sent from
                // the resume hook, so the launch notice must arrive after them.
                Assert.Equal(new[]
                {
                    "E_MESSAGE_FIRST_RENDERING_FINISH",
                    "E_MESSAGE_DOWNLOAD_FAIL",
                    "E_MESSAGE_CONFIG_CHANGED {\"b\":2}",
                    "E_MESSAGE_PREPARED_LAUNCH",
                }, messages);
            }
        }
    }
}
