using System;
using System.IO;
using Tizen.NUI;
using Tizen.TV.FLUX;
using Tizen.TV.Service.Flux.SAF;
using Xunit;

namespace FrontEnd.Tests.SAF
{
    /// <summary>
    /// A SAF app on the headless loop: Run, then the input's pause, resume and exit hide and show its window.
    /// </summary>
    [Collection("MainLoop")]
    public class SAFUIApplicationTests
    {
        class App : SAFUIApplication
        {
            public int FocusIn, FocusOut;
            public FluxView Button;

            public App() : base("org.test.saf") { }

            protected override void OnCreate()
            {
                base.OnCreate();
                Button = new FluxView { Focusable = true };
                Window.Instance.Add(Button);
                SAFFocusMgr.GetInstance().SetFocus(Button);
            }

            public override void OnWindowFocusIn() => FocusIn++;

            public override void OnWindowFocusOut() => FocusOut++;
        }

        static App Run(string input, bool handleWindowEvents = true)
        {
            var app = new App();
            app.SetConfig(AppConfigType.WINDOW_EVT, handleWindowEvents);
            Console.SetIn(new StringReader(input));
            app.Run(new string[0]);
            return app;
        }

        [Fact]
        public void WindowFocusOutKeepsTheFocusedViewAndFocusInRunsOncePerTransition()
        {
            // The first show is taken as focus already held; the exit pauses (focus out) once more.
            App app = Run("pause\nresume\nexit\n");

            Assert.Equal(1, app.FocusIn);
            Assert.Equal(2, app.FocusOut);
            Assert.Same(app.Button, SAFFocusMgr.GetInstance().DeactiveFocusedView);
        }

        [Fact]
        public void WindowEventsOffLeavesTheWindowFocusUnhandled()
        {
            App app = Run("pause\nresume\nexit\n", handleWindowEvents: false);

            Assert.Equal(0, app.FocusIn);
            Assert.Equal(0, app.FocusOut);
        }
    }
}
