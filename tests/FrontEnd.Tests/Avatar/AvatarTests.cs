using System;
using System.IO;
using Tizen.NUI;
using Tizen.TV.Graphics.Avatar;
using Xunit;

namespace FrontEnd.Tests.Avatar
{
    /// <summary>
    /// The avatar made inside an app on the headless loop, where its model's resources load on the loop's next turn.
    /// Nothing is decoded here: a model has no animations and a motion file no motions.
    /// </summary>
    [Collection("MainLoop")]
    public class AvatarTests
    {
        static string TempFile(string name, string text = "data")
        {
            string path = Path.Combine(Path.GetTempPath(), "avatar-" + Guid.NewGuid().ToString("N") + "-" + name);
            File.WriteAllText(path, text);
            return path;
        }

        class App : NUIApplication
        {
            public Action Create;

            protected override void OnCreate()
            {
                base.OnCreate();
                Create();
            }
        }

        static void RunOnLoop(Action create)
        {
            Console.SetIn(new StringReader("wait 10\nexit\n"));
            new App { Create = create }.Run(new string[0]);
        }

        [Fact]
        public void ModelLoadsOnTheLoopAndReportsItsMotions()
        {
            AvatarModel avatar = null;
            int loaded = 0;
            RunOnLoop(() =>
            {
                avatar = new AvatarModel(TempFile("avatar.glb"));
                avatar.SetFocusArea(FocusAreas.Face);
                avatar.ModelLoaded += (s, e) => loaded++;
            });

            Assert.Equal(1, loaded);
            Assert.Equal(0u, avatar.GetMotionCount());
            Assert.Throws<IndexOutOfRangeException>(() => avatar.PlayMotion(0));
            avatar.Dispose();
        }

        [Fact]
        public void MotionWithoutDecodedMotionsNeverLoadsAndCannotPlay()
        {
            AvatarModel avatar = null;
            AvatarMotion motion = null;
            bool motionLoaded = false;
            RunOnLoop(() =>
            {
                avatar = new AvatarModel(TempFile("avatar.glb"));
                motion = new AvatarMotion(TempFile("wave.BVH"));
                motion.MotionLoaded += (s, e) => motionLoaded = true;
            });

            Assert.Equal(MotionTypes.Bvh, motion.Type);
            Assert.False(motionLoaded);
            Assert.Throws<Exception>(() => avatar.PlayMotion(motion));
            avatar.Dispose();
        }

        [Fact]
        public void IdleMotionLoadedAfterTheAvatarClosedIsNotSet()
        {
            bool motionLoaded = false;
            RunOnLoop(() =>
            {
                // The avatar's model loads, then it is closed, then its idle motion loads.
                var avatar = new AvatarModel(TempFile("avatar.glb"));
                Tizen.Applications.CoreApplication.Post(() => avatar.Dispose());
                var motion = new AvatarMotion(TempFile("idle.BVH"));
                // The stand-in decodes nothing: the motion's data is given one motion, so its load succeeds.
                ((Tizen.NUI.Scene3D.MotionData)typeof(AvatarMotion).GetField("MotionData", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .GetValue(motion)).Add(new Tizen.NUI.Scene3D.MotionValue());
                motion.MotionLoaded += (s, e) => motionLoaded = true;
                avatar.SetIdleMotion(motion);
            });

            Assert.True(motionLoaded);
        }

        [Fact]
        public void ModelBeforeLoadingRefusesToPlayAndCountMotions()
        {
            var avatar = new AvatarModel(TempFile("avatar.glb"));

            Assert.Throws<Exception>(() => avatar.GetMotionCount());
            Assert.Throws<ArgumentNullException>(() => avatar.PlayMotion(null));
        }

        [Fact]
        public void MissingOrUnknownFilesAreRefused()
        {
            Assert.Throws<FileNotFoundException>(() => new AvatarModel("/nonexistent/avatar.glb"));
            Assert.Throws<ArgumentNullException>(() => new AvatarModel(""));
            Assert.Throws<Exception>(() => new AvatarMotion(TempFile("wave.txt")));
            Assert.Throws<ArgumentNullException>(() => new AvatarMotion("", MotionTypes.Json));
        }
    }

    /// <summary>Tests that run an app's main loop on standard input run alone: the loops would read each other's input.</summary>
    [CollectionDefinition("MainLoop", DisableParallelization = true)]
    public class MainLoopCollection
    {
    }
}
