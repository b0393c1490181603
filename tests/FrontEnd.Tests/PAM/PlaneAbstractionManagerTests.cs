/*
 * Tests for the plane abstraction manager. Each test builds a manager on a window, drives it with
 * Show, Hide and Muted, and checks the ShowFinished and HideFinished counts and GetCurrentState.
 * The constructor makes a temporary folder holding an empty still and an empty clip, and Dispose
 * deletes that folder. Tests whose outcome depends on fades finishing run their steps inside an
 * NUI application's create through RunOnLoop. The "MainLoop" collection keeps these tests from
 * running in parallel with other tests that use the loop.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Tizen.NUI;
using Tizen.TV.System.PAM;
using Xunit;

namespace FrontEnd.Tests.PAM
{
    [Collection("MainLoop")]
    public class PlaneAbstractionManagerTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so the GUID gives every test a folder of its
        /// own.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "pam-" + Guid.NewGuid().ToString("N"));
        private readonly string image;
        private readonly string clip;

        public PlaneAbstractionManagerTests()
        {
            Directory.CreateDirectory(dir);
            image = Path.Combine(dir, "still.png");
            clip = Path.Combine(dir, "clip.mp4");
            // The files stay empty because the tests need them only to exist: a path that does not
            // exist throws FileNotFoundException from Show.
            File.WriteAllText(image, "");
            File.WriteAllText(clip, "");
        }

        /// <summary>
        /// The recursive flag also removes the two files inside the folder.
        /// </summary>
        public void Dispose() => Directory.Delete(dir, true);

        class App : NUIApplication
        {
            /// <summary>
            /// RunOnLoop sets this, and OnCreate calls it after base.OnCreate, when the default
            /// window is available.
            /// </summary>
            public Action Create;

            protected override void OnCreate()
            {
                base.OnCreate();
                Create();
            }
        }

        /// <summary>The steps run in the app's create; then the loop runs a second, so fades finish.</summary>
        static PlaneAbstractionManager RunOnLoop(Action<PlaneAbstractionManager> steps)
        {
            PlaneAbstractionManager pam = null;
            // The loop reads its commands from console input: it waits 1000 ms and then exits.
            Console.SetIn(new StringReader("wait 1000\nexit\n"));
            // pam is assigned inside the lambda, so the method returns the manager made on the
            // loop, or null if create never runs.
            new App { Create = () => steps(pam = new PlaneAbstractionManager(NUIApplication.GetDefaultWindow())) }.Run(new string[0]);
            return pam;
        }

        [Fact]
        public void ShowThenHideRaiseTheirEventsAndState()
        {
            using var pam = new PlaneAbstractionManager(new Window());
            int shown = 0, hidden = 0;
            pam.ShowFinished += (s, e) => shown++;
            pam.HideFinished += (s, e) => hidden++;

            // No loop runs here, so the assertions expect ShowFinished to be raised during the
            // call itself.
            pam.Show(image);
            Assert.Equal(1, shown);
            Assert.Equal(DisplayState.ShowState, pam.GetCurrentState());

            pam.Hide();
            Assert.Equal(1, hidden);
            Assert.Equal(DisplayState.HideState, pam.GetCurrentState());
        }

        [Fact]
        public void SameUrlIsSkippedButStillReportsShowFinished()
        {
            using var pam = new PlaneAbstractionManager(new Window());
            int shown = 0;
            pam.Show(image);
            // The handler is attached after the first Show, so only the repeated Show with the
            // same URL is counted.
            pam.ShowFinished += (s, e) => shown++;
            pam.Show(image);
            Assert.Equal(1, shown);
            Assert.Equal(DisplayState.ShowState, pam.GetCurrentState());
        }

        [Fact]
        public void PriorityListPutsTheScalersBeforeGraphics()
        {
            Assert.Equal(new List<PAMResource> { PAMResource.MainScaler, PAMResource.SubScaler, PAMResource.Graphics },
                PlaneAbstractionManager.GetPriorityList());
        }

        [Fact]
        public void ClipWithoutAVideoPlaneShowsTheStillAtOnce()
        {
            // Graphics is the only resource, so the clip has no video plane and the still is
            // expected to show at once.
            using var pam = new PlaneAbstractionManager(new PAMAttribute(new List<PAMResource> { PAMResource.Graphics }, false, new Window()));
            pam.Show(image, clip);
            Assert.Equal(DisplayState.ShowState, pam.GetCurrentState());
        }

        [Fact]
        public void MutedKeepsClipsOffTheScalers()
        {
            using var pam = new PlaneAbstractionManager(new Window());
            pam.Show(image, clip);
            // The clip waits for its cover picture on the main loop, so nothing is shown yet.
            Assert.Equal(DisplayState.HideState, pam.GetCurrentState());
            pam.Hide();

            // With Muted set, the same still and clip reach ShowState straight away, unlike the
            // first Show.
            pam.Muted = true;
            pam.Show(image, clip);
            Assert.Equal(DisplayState.ShowState, pam.GetCurrentState());
        }

        [Fact]
        public void HiddenClipDoesNotStartOnALaterFadeIn()
        {
            using var pam = RunOnLoop(pam =>
            {
                pam.Show(image, clip);
                pam.Hide();
                pam.Show(image);
                // The picture moves off the scaler behind a fade-in.
                pam.Muted = true;
            });
            // The state is read after Run returns, when the loop's second of waiting has let the
            // fades finish.
            Assert.Equal(DisplayState.ShowState, pam.GetCurrentState());
        }

        [Fact]
        public void ClipReplacedByAStillDoesNotStartOnALaterFadeIn()
        {
            using var pam = RunOnLoop(pam =>
            {
                pam.Show(image, clip);
                pam.Muted = true;
                pam.Show(image, clip);
                pam.Muted = false;
            });
            Assert.Equal(DisplayState.ShowState, pam.GetCurrentState());
        }

        [Fact]
        public void BadArgumentsAreRefused()
        {
            // The cast picks the Window constructor over the PAMAttribute one.
            Assert.Throws<ArgumentNullException>(() => new PlaneAbstractionManager((Window)null));
            using var pam = new PlaneAbstractionManager(new Window());
            Assert.Throws<FileNotFoundException>(() => pam.Show(Path.Combine(dir, "none.png")));
            // A null still is reported as a missing file, while a null clip gives
            // ArgumentNullException.
            Assert.Throws<FileNotFoundException>(() => pam.Show(null));
            Assert.Throws<ArgumentNullException>(() => pam.Show(image, null));
        }
    }
}
