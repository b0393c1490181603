using System.IO;
using System;
using Tizen.TV.NUI;
using Tizen.TV.Service.Ambient;
using Xunit;

namespace FrontEnd.Tests.Ambient
{
    /// <summary>A GL content app: its window is set up at start, the 3x-speed key is grabbed on the first resume only.</summary>
    [Collection("MainLoop")]
    public class GLContentAppBaseTests
    {
        class App : GLContentAppBase
        {
            public bool GrabbedWhileRunning;

            protected override void OnPause()
            {
                GrabbedWhileRunning = GetTVGLWindow().GrabbedKeys.ContainsKey("XF863XSpeed");
                base.OnPause();
            }
        }

        /// <summary>A new app made as in a fresh process's main thread, which has no synchronization context.</summary>
        static App NewApp()
        {
            global::System.Threading.SynchronizationContext.SetSynchronizationContext(null);
            return new App();
        }

        [Fact]
        public void WindowIsSetUpAndTheUnusedKeyGrabbedUntilExit()
        {
            var app = NewApp();
            Console.SetIn(new StringReader("pause\nresume\nexit\n"));
            app.Run(new[] { "FontColor=black", "StandAlone=true" });

            TVGLWindow window = app.GetTVGLWindow();
            Assert.Equal(EFontStyle.E_BLACK_FONT, app.GetFontColor());
            Assert.Equal("2", window.AuxiliaryHints["wm.hwc.window"]);
            Assert.True(app.GrabbedWhileRunning);
            Assert.False(window.GrabbedKeys.ContainsKey("XF863XSpeed"));
        }
    }
}
