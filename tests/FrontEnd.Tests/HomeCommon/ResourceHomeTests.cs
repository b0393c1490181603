/*
 * Checks ResourceHelper's resource paths and texts against a package folder made on first use.
 * NewHomePackage.Root makes the folder once per process, inside a lock, under the folder named by
 * TV_PACKAGES_DIR or under tv-packages in the temp folder. Each test's constructor touches Root,
 * so the folder exists before ResourceHelper looks for it. The last test parses the search
 * launcher's tile JSON and checks its fields.
 */
using System;
using System.IO;
using Tizen.Tv.App.CoBA.Components.Home;
using Xunit;

namespace FrontEnd.Tests.HomeCommonPart
{
    /// <summary>The new home's package (com.quavilor.tv.coba.newhome) in the package-manager stand-in's folder.</summary>
    internal static class NewHomePackage
    {
        /// <summary>
        /// Guards the lazy creation, since test classes can run in parallel and would otherwise
        /// create the folder concurrently.
        /// </summary>
        private static readonly object sync = new object();
        private static string root;

        internal static string Root
        {
            get
            {
                lock (sync)
                {
                    // Built once; every later call returns the cached path.
                    if (root == null)
                    {
                        string dir = Environment.GetEnvironmentVariable("TV_PACKAGES_DIR");
                        // An unset or empty variable both fall back to the temp folder.
                        string folder = string.IsNullOrEmpty(dir) ? Path.Combine(Path.GetTempPath(), "tv-packages") : dir;
                        root = Path.Combine(folder, ResourceHelper.PACKAGE_ID);
                        Directory.CreateDirectory(Path.Combine(root, "shared", "res"));
                        // The build's package.ini (with the component metadata the core looks for) is kept.
                        if (!File.Exists(Path.Combine(root, "package.ini")))
                        {
                            // Only the type and label are written.
                            File.WriteAllText(Path.Combine(root, "package.ini"), "type=tpk\nlabel=newhome\n");
                        }
                    }
                    return root;
                }
            }
        }
    }

    public class ResourceHomeTests
    {
        public ResourceHomeTests()
        {
            // Read only for its side effect of creating the folder.
            _ = NewHomePackage.Root;
        }

        [Fact]
        public void PrepareFindsThePackagesResourceFolderAndPathsAreUnderIt()
        {
            ResourceHelper.Prepare();

            // BASE_PATH ends with a slash and is joined with "/", not with Path.Combine.
            Assert.Equal(NewHomePackage.Root + "/shared/res/", ResourceHelper.BASE_PATH);
            // The folder argument carries its own trailing slash and is joined between the base
            // and the file name.
            Assert.Equal(NewHomePackage.Root + "/shared/res/LIVE_TV/a.png", ResourceHelper.GetResourcePath("a.png", "LIVE_TV/"));
        }

        [Fact]
        public void TextsComeFromTheHomeTextResources()
        {
            Assert.Equal("OK", ResourceHelper.Text("COM_SID_OK"));
            Assert.Equal(ResourceHelper.Text("TV_SID_EDEN_MOVE_TO_TOP"), ResourceDHCategory.Text(ResourceDHCategory.TextType.TV_SID_EDEN_MOVE_TO_TOP));
            // A null id gives null, not an exception.
            Assert.Null(ResourceHelper.Text(null));
        }

        [Fact]
        public void LiveTVHomeImagesGetAnExtensionAndPrincipleImagesAreCommon()
        {
            string home = ResourceHelper.GetResourcePathLiveTV("tile", "HOME/");
            // The extension is added by the call and may be either one. The path is the failure
            // message.
            Assert.True(home.EndsWith("/shared/res/HOME/tile.svg") || home.EndsWith("/shared/res/HOME/tile.webp"), home);
            // A PRINCIPLE image resolves exactly as the general lookup does.
            Assert.Equal(ResourceHelper.GetResourcePathLiveTV("x.png", "PRINCIPLE"), ResourceHelper.GetResourcePath("x.png", "PRINCIPLE"));
            Assert.EndsWith("/sport/icon.png", ResourceHelper.GetCommonServiceRsourcePath("sport", "icon.png"));
        }
    
        [Fact]
        public void SearchLauncherBuilderMakesTheTileJson()
        {
            var tile = System.Text.Json.JsonDocument.Parse(ResourceSearch.Data(ResourceSearch.UIType.Launcher)).RootElement;

            Assert.Equal("MediaFunc", tile.GetProperty("type").GetString());
            Assert.Equal(ResourceSearch.Text(ResourceSearch.TextType.Title), tile.GetProperty("title").GetString());
            // Only the start is checked, because the icon's extension is chosen by the code.
            Assert.StartsWith(NewHomePackage.Root + "/shared/res/home_i_icon_mode_search.", tile.GetProperty("focused_icon").GetString());
            Assert.Equal(20, tile.GetProperty("select_loading_time").GetInt32());
        }
    }
}
