/*
 * Loads the channel manager's layout manager by reflection from the build output and drives it
 * inside a headless NUI app, asserting only after Run returns. Each test's Create callback runs in
 * OnCreate once ComponentEntry.Initialize has run, and the "exit" line on standard input lets Run
 * end. One test checks that a high-contrast change replaces a channel's check box inside its tile.
 * The other checks that a locale change empties the media component's main content view and hides
 * the picture view.
 */
using System;
using System.IO;
using System.Reflection;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.App.ChannelList.Common;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Xunit;

namespace FrontEnd.Tests.ChannelManager
{
    /// <summary>The channel manager's (003) layout manager, loaded from the program's build output (the tests do not
    /// reference the program's assembly), on the headless loop after the components are initialized, as the program
    /// makes its main screen.</summary>
    [Collection("MainLoop")]
    public class ChannelManagerLayoutTests
    {
        class App : NUIApplication
        {
            /// <summary>
            /// Set by each test before Run; it is called once, inside OnCreate.
            /// </summary>
            public Action Create;

            protected override void OnCreate()
            {
                base.OnCreate();
                ComponentEntry.Initialize();
                Create();
            }
        }

        private static Assembly Program()
        {
            // For an output such as bin/Debug/<tfm>/, trimming the slash lets GetFileName give
            // <tfm> and its parent's name give Debug, which pick the program's matching output
            // folder.
            string output = System.AppContext.BaseDirectory.TrimEnd('/');
            string framework = Path.GetFileName(output);
            string configuration = Path.GetFileName(Path.GetDirectoryName(output));
            string root = output;
            // Climbs until the folder holding FrontEnd.sln, so the test must run under the
            // solution's tree.
            while (!File.Exists(Path.Combine(root, "FrontEnd.sln")))
            {
                root = Path.GetDirectoryName(root);
            }
            return Assembly.LoadFrom(Path.Combine(root, "003_TizenTV", "bin", configuration, framework, "Tizen.TV.App.ChannelList.ChannelManager.dll"));
        }

        [Fact]
        public void AHighContrastChangeRestylesTheChannelsCheckAfterACategoryWithoutOne()
        {
            View check = null, restyled = null;
            // Without a line such as this on standard input, Run would not return.
            Console.SetIn(new StringReader("exit\n"));
            new App
            {
                Create = () =>
                {
                    Type type = Program().GetType("Tizen.TV.App.ChannelList.ChannelManager.LayoutManager");
                    object layoutManager = Activator.CreateInstance(type);
                    object layout = type.GetProperty("MainLayout").GetValue(layoutManager);
                    MethodInfo createCheck = layout.GetType().GetMethod("CreateFloatingCheckBox");
                    // A category check was made (its name known) but no tile holds one; a channel's tile holds its check.
                    createCheck.Invoke(layout, new object[] { CLViewType.MainLayoutCategory });
                    check = (View)createCheck.Invoke(layout, new object[] { CLViewType.MainLayoutChannel });
                    var tile = new Layout();
                    ((View)layout.GetType().GetProperty("RootLayout").GetValue(layout)).Add(tile);
                    tile.Add(check);

                    // The handler is non-public, hence the explicit binding flags.
                    type.GetMethod("HighContrastChanged", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(layoutManager, new object[] { true });

                    // Found again by name because the restyle may put a new view in the tile.
                    restyled = tile.FindChildByName(check.Name);
                },
            }.Run(new string[0]);

            Assert.NotNull(restyled);
            // NotSame shows the check was replaced rather than left in place.
            Assert.NotSame(check, restyled);
        }

        [Fact]
        public void ALocaleChangeReleasesTheOldLayoutsPictureInGraphic()
        {
            MediaComponent media = null;
            VideoCanvasView pig = null;
            Console.SetIn(new StringReader("exit\n"));
            new App
            {
                Create = () =>
                {
                    Type type = Program().GetType("Tizen.TV.App.ChannelList.ChannelManager.LayoutManager");
                    object layoutManager = Activator.CreateInstance(type);
                    // Read only for its effect, so the layout exists before the picture panel is
                    // taken.
                    type.GetProperty("MainLayout").GetValue(layoutManager);
                    // The picture is shown as the PIG view model shows it.
                    object pigInfo = type.GetProperty("PIGInfoLayout").GetValue(layoutManager);
                    pig = (VideoCanvasView)type.GetProperty("PIG").GetValue(layoutManager);
                    pigInfo.GetType().GetMethod("ConnectMediaComponent").Invoke(pigInfo, new object[] { pig });
                    media = (MediaComponent)pigInfo.GetType().GetProperty("MediaComponent").GetValue(pigInfo);

                    type.GetMethod("OnLocaleChanged").Invoke(layoutManager, null);
                    // Read again so the layout is rebuilt after the locale change.
                    type.GetProperty("MainLayout").GetValue(layoutManager);
                },
            }.Run(new string[0]);

            Assert.NotNull(media);
            Assert.Null(media.MainContentView);
            Assert.False(pig.Visibility);
        }
    }
}
