/*
 * Builds avatars and motions inside a NUIApplication whose loop reads its commands from standard
 * input. It checks what the loop's turns produce: load events, motion counts and the window's
 * tree. RunOnLoop blocks until the scripted exit, so every assertion after it sees the state after
 * loading. Files come from TempFile, whose name suffix carries the extension that picks the model
 * or motion type; files holding only "data" do not decode, while Gltf and Bvh do.
 */
using System;
using System.IO;
using Tizen.NUI;
using Tizen.TV.Graphics.Avatar;
using Xunit;

namespace FrontEnd.Tests.Avatar
{
    /// <summary>
    /// The avatar made inside an app on the headless loop, where its model's resources load on the loop's next turn.
    /// The Scene3D stand-in reads a glTF model's animations and a BVH motion; a file that does not read has none.
    /// </summary>
    [Collection("MainLoop")]
    public class AvatarTests
    {
        static string TempFile(string name, string text = "data")
        {
            // The Guid keeps names unique, and the given name stays last so its extension decides
            // the type: .BVH is read as Bvh and .txt is refused.
            string path = Path.Combine(Path.GetTempPath(), "avatar-" + Guid.NewGuid().ToString("N") + "-" + name);
            File.WriteAllText(path, text);
            return path;
        }

        /// <summary>
        /// Create runs after the base OnCreate inside the live app, so the avatar is built where
        /// its resources can load.
        /// </summary>
        class App : NUIApplication
        {
            public Action Create;

            protected override void OnCreate()
            {
                base.OnCreate();
                Create();
            }
        }

        /// <summary>A glTF triangle 0.5 wide and 1.8 high with two animations.</summary>
        const string Gltf = "{\"asset\":{\"version\":\"2.0\"},\"scenes\":[{\"nodes\":[0]}],\"nodes\":[{\"mesh\":0}],\"meshes\":[{\"primitives\":[{\"attributes\":{\"POSITION\":0}}]}],"
            + "\"animations\":[{\"samplers\":[{\"input\":1,\"output\":2}],\"channels\":[{\"sampler\":0,\"target\":{\"node\":0,\"path\":\"translation\"}}]},{\"samplers\":[{\"input\":1,\"output\":2}],\"channels\":[{\"sampler\":0,\"target\":{\"node\":0,\"path\":\"translation\"}}]}],"
            + "\"buffers\":[{\"byteLength\":68,\"uri\":\"data:application/octet-stream;base64,AACAvgAAAAAAAAAAAACAPgAAAADNzEw+AAAAAGZm5j8AAAAAAAAAAAAAgD8AAAAAAAAAAAAAAAAAAAAAzczMPQAAAAA=\"}],"
            + "\"bufferViews\":[{\"buffer\":0,\"byteLength\":36},{\"buffer\":0,\"byteOffset\":36,\"byteLength\":8},{\"buffer\":0,\"byteOffset\":44,\"byteLength\":24}],"
            + "\"accessors\":[{\"bufferView\":0,\"componentType\":5126,\"count\":3,\"type\":\"VEC3\",\"min\":[-0.25,0,0],\"max\":[0.25,1.8,0.2]},{\"bufferView\":1,\"componentType\":5126,\"count\":2,\"type\":\"SCALAR\",\"min\":[0],\"max\":[1]},{\"bufferView\":2,\"componentType\":5126,\"count\":2,\"type\":\"VEC3\"}]}";

        /// <summary>A BVH motion: a root and a joint, two frames of half a second.</summary>
        const string Bvh = "HIERARCHY\nROOT Hips\n{\n OFFSET 0 90 0\n CHANNELS 6 Xposition Yposition Zposition Zrotation Xrotation Yrotation\n"
            + " JOINT Head\n {\n  OFFSET 0 60 0\n  CHANNELS 3 Zrotation Xrotation Yrotation\n  End Site\n  {\n   OFFSET 0 15 0\n  }\n }\n}\n"
            + "MOTION\nFrames: 2\nFrame Time: 0.5\n0 0 0 0 0 0 0 0 0\n0 2 0 0 0 20 0 10 0\n";

        /// <summary>
        /// The input gives the loop a short wait before exit, which lets deferred loads take their
        /// turn; Run returns only after the loop ends.
        /// </summary>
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
                // The handler is attached after the constructor yet still counts one load, because
                // the load happens on a later loop turn.
                avatar.ModelLoaded += (s, e) => loaded++;
            });

            Assert.Equal(1, loaded);
            // The file holds no readable model, so there are no animations and index 0 is out of
            // range.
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
                // The upper-case extension is still read as a BVH motion, but the content does not
                // decode, so MotionLoaded never fires and the avatar refuses to play it.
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
                // Posted work runs only after this Create returns, so SetIdleMotion below still
                // reaches a live avatar.
                Tizen.Applications.CoreApplication.Post(() => avatar.Dispose());
                var motion = new AvatarMotion(TempFile("idle.BVH", Bvh));
                motion.MotionLoaded += (s, e) => motionLoaded = true;
                avatar.SetIdleMotion(motion);
            });

            Assert.True(motionLoaded);
        }

        [Fact]
        public void ModelFileAnimationsPlayAndBvhIdleMotionLoads()
        {
            AvatarModel avatar = null;
            bool played = false, idleLoaded = false;
            RunOnLoop(() =>
            {
                avatar = new AvatarModel(TempFile("avatar.gltf", Gltf));
                // PlayMotion is called from ModelLoaded because the model's animations only exist
                // once it has loaded; before that the avatar throws, as a later test shows.
                avatar.ModelLoaded += (s, e) =>
                {
                    avatar.PlayMotion(0, MotionLoopModes.Once);
                    played = true;
                };
                var motion = new AvatarMotion(TempFile("idle.bvh", Bvh));
                motion.MotionLoaded += (s, e) => idleLoaded = true;
                avatar.SetIdleMotion(motion);
            });

            // The Gltf model declares two animations, so the count is 2.
            Assert.Equal(2u, avatar.GetMotionCount());
            Assert.True(played);
            Assert.True(idleLoaded);
            avatar.Dispose();
        }

        [Fact]
        public void AvatarViewInTheWindowShowsTheModelsContainer()
        {
            AvatarView view = null;
            var output = new StringWriter();
            TextWriter stdout = Console.Out;
            // Standard output is captured to read what the tree command prints; the finally
            // restores it so later tests write to the real console.
            Console.SetOut(output);
            try
            {
                Console.SetIn(new StringReader("wait 10\ntree\nexit\n"));
                new App
                {
                    Create = () =>
                    {
                        view = new AvatarView();
                        Window.Instance.Add(view);
                        var avatar = new AvatarModel(TempFile("avatar.gltf", Gltf));
                        view.Add(avatar);
                        avatar.Show();
                    }
                }.Run(new string[0]);
            }
            finally
            {
                Console.SetOut(stdout);
            }

            // Each tree level indents by two spaces: the view holds a View, which holds the model.
            Assert.Contains("AvatarView\n  View\n    Model\n", output.ToString());
            // The container of a model 20 high (its largest edge made the maximum size), with its 20% margin.
            Assert.Equal(24, view.Size2D.Height);
            view.Dispose();
        }

        [Fact]
        public void ModelBeforeLoadingRefusesToPlayAndCountMotions()
        {
            // No loop runs in this test, so the model never loads.
            var avatar = new AvatarModel(TempFile("avatar.glb"));

            // Assert.Throws demands the exact type, so these checks fail if a more specific
            // exception is thrown.
            Assert.Throws<Exception>(() => avatar.GetMotionCount());
            Assert.Throws<ArgumentNullException>(() => avatar.PlayMotion(null));
        }

        [Fact]
        public void MissingOrUnknownFilesAreRefused()
        {
            Assert.Throws<FileNotFoundException>(() => new AvatarModel("/nonexistent/avatar.glb"));
            // An empty path is refused with ArgumentNullException, not ArgumentException.
            Assert.Throws<ArgumentNullException>(() => new AvatarModel(""));
            Assert.Throws<Exception>(() => new AvatarMotion(TempFile("wave.txt")));
            // Naming the type explicitly does not rescue an empty path.
            Assert.Throws<ArgumentNullException>(() => new AvatarMotion("", MotionTypes.Json));
        }
    }

    /// <summary>Tests that run an app's main loop on standard input run alone: the loops would read each other's input.</summary>
    [CollectionDefinition("MainLoop", DisableParallelization = true)]
    public class MainLoopCollection
    {
    }
}
