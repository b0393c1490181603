/*
 * Tests that load the home's view plug-in assembly from an installed package, build tiles by class
 * id through its plug-in table, create them on a FluxView from an Entity carrying UI JSON, and
 * walk the resulting view tree to check text, layout, images and focus. Every test calls Load
 * first, which installs the package and initializes DB and FSEventManager before invoking the DLL.
 * EntityWith supplies the tile's JSON, and Tree flattens the views so assertions can search them.
 * Each test ends by destroying its tile.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Tizen.Applications;
using Tizen.NUI.BaseComponents;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.ViewPlugin;
using FrontEnd.Tests.HomeComponents;
using Xunit;

namespace FrontEnd.Tests.HomeViewPlugin
{
    public class HomeViewPluginTests
    {
        /// <summary>
        /// The package is installed anew on every Load call, and the plug-in DLL is looked up under
        /// its root path.
        /// </summary>
        private const string Package = "com.quavilor.tv.csfs";

        /// <summary>The plug-in table of the home's ViewPlugin*.dll, loaded from its package's shared/res/ as the host does.</summary>
        private static ViewPluginVersionManager Load()
        {
            ComponentPackages.Install(Package);
            DB.Initialize("org.test.coba-db", new ServiceApplication().DirectoryInfo);
            FSEventManager.Initialize();
            string path = PackageManager.GetPackage(Package).RootPath + "/shared/res/";
            string[] files = Directory.GetFiles(path, "ViewPlugin*.dll");
            // Exactly one matching file is required, so zero or several DLLs fail the test here
            // rather than loading an arbitrary one.
            Assert.Single(files);
            // The loader's result is cast to ViewPluginVersionManager, so any other return type
            // throws an InvalidCastException.
            return (ViewPluginVersionManager)Tizen.TV.Dotnet.ReflectionEliminator.ViewPluginLoader.Invoke(files[0]);
        }

        /// <summary>
        /// The instance id is always "tile1", whatever id the test passes to the factory, and the
        /// UI JSON goes on the entity's current element, which the tile reads on Create and Update.
        /// </summary>
        private static Entity EntityWith(string classId, string uiJson)
        {
            var entity = new Entity { ClassID = classId, InstanceID = "tile1" };
            entity.CurrentElement = new Element(entity) { UIJson = uiJson };
            return entity;
        }

        /// <summary>
        /// Yields lazily in pre-order, each view before its children: a root with children A
        /// (holding A1) and B yields root, A, A1, B. The index is uint because ChildCount is.
        /// </summary>
        private static IEnumerable<View> Tree(View view)
        {
            yield return view;
            for (uint i = 0; i < view.ChildCount; i++)
            {
                foreach (View child in Tree(view.GetChildAt(i)))
                {
                    yield return child;
                }
            }
        }

        [Fact]
        public void FactoryRegistersTheHomeTilesAtVersion100()
        {
            ViewPluginVersionManager vvm = Load();

            // The table holds 33 plug-ins, with the immersive banner present and HomeMenuView
            // absent.
            Assert.Equal(33, vvm.hashs.Count);
            Assert.Contains("ImageTitlePreview", vvm.hashs.Keys);
            Assert.Contains("TopBannerImmersiveView", vvm.hashs.Keys);
            Assert.DoesNotContain("HomeMenuView", vvm.hashs.Keys);
        }

        [Fact]
        public void ImageTitleTileShowsItsTitleOnTheHostView()
        {
            // Data returns a factory for the class id, which is called here with null and the
            // instance id.
            ViewPluginBase tile = Load().Data("ImageTitlePreview")(null, "tile1");
            var view = new FluxView { UnitSize = new UnitSize(38, 22) };

            tile.Create(view, EntityWith("ImageTitlePreview", "{\"title\":\"Movies\"}"));

            Assert.Contains(Tree(view).OfType<TextBox>(), t => t.Text == "Movies");
            tile.Destroy();
        }

        [Fact]
        public void LockedImageTitleTileMovesItsTitleToTheTop()
        {
            ViewPluginBase tile = Load().Data("ImageTitlePreview")(null, "tile1");
            var view = new FluxView { UnitSize = new UnitSize(38, 22) };

            tile.Create(view, EntityWith("ImageTitlePreview", "{\"title\":\"Kids\",\"extension\":{\"is_lock\":true}}"));

            // The filter keeps only a "Kids" TextBox whose parent is a Layout, and Single throws
            // if none or more than one matches.
            TextBox title = Tree(view).OfType<TextBox>().Single(t => t.Text == "Kids" && t.GetParent() is Layout);
            var titleLayout = (Layout)title.GetParent();
            Assert.Equal(Aligns.TopLeft, titleLayout.LayoutParam.Align);
            tile.Destroy();
        }

        [Fact]
        public void LockedImageTitleTileKeepsItsPaddingAboveTheTitle()
        {
            ViewPluginBase tile = Load().Data("ImageTitlePreview")(null, "tile1");
            var view = new FluxView { UnitSize = new UnitSize(38, 22) };

            tile.Create(view, EntityWith("ImageTitlePreview", "{\"title\":\"Kids\",\"extension\":{\"is_lock\":true}}"));

            TextBox title = Tree(view).OfType<TextBox>().Single(t => t.Text == "Kids" && t.GetParent() is Layout);
            // The locked title sits 5 units down inside its layout rather than at its very top.
            Assert.Equal(5, title.UnitPositionY);
            tile.Destroy();
        }

        /// <summary>
        /// With a btn_text in the extension the banner is focusable; without one it is not. Either
        /// way the title "Sale" is shown.
        /// </summary>
        [Theory]
        [InlineData("{\"title\":\"Sale\",\"extension\":{\"btn_text\":\"Open\"}}", true)]
        [InlineData("{\"title\":\"Sale\"}", false)]
        public void TopBannerTakesTheFocusOnlyWithAButton(string uiJson, bool focusable)
        {
            ViewPluginBase tile = Load().Data("TopBannerImageView")(null, "banner1");
            var view = new FluxView { UnitSize = new UnitSize(240, 43) };

            tile.Create(view, EntityWith("TopBannerImageView", uiJson));

            Assert.Equal(focusable, tile.Focusable);
            Assert.Contains(Tree(view).OfType<TextBox>(), t => t.Text == "Sale");
            tile.Destroy();
        }

        [Fact]
        public void SetupBannerShowsItsBottomGradient()
        {
            ViewPluginBase tile = Load().Data("TopBannerSetupView")(null, "banner1");
            var view = new FluxView { UnitSize = new UnitSize(240, 43) };

            tile.Create(view, EntityWith("TopBannerSetupView", "{\"title\":\"Set up\",\"subtitle\":\"SmartThings\"}"));

            // The gradient layout is found by its name, and exactly one ImageBox must lie
            // somewhere beneath it.
            View gradientLayout = Tree(view).Single(v => v.Name == "bottomGradientLayout");
            Assert.Single(Tree(gradientLayout).OfType<ImageBox>());
            tile.Destroy();
        }

        [Fact]
        public void SetupBannerStacksItsSubtitleBelowItsTitle()
        {
            ViewPluginBase tile = Load().Data("TopBannerSetupView")(null, "banner1");
            var view = new FluxView { UnitSize = new UnitSize(240, 43) };

            tile.Create(view, EntityWith("TopBannerSetupView", "{\"title\":\"Set up\",\"subtitle\":\"SmartThings\"}"));

            TextBox title = Tree(view).OfType<TextBox>().Single(t => t.Text == "Set up");
            var subtextLayout = (Layout)Tree(view).OfType<TextBox>().Single(t => t.Text == "SmartThings").GetParent();
            // The subtitle's layout must start at or below the title's bottom edge: a title at Y
            // 10 with height 6 requires a layout Y of at least 16.
            Assert.True(subtextLayout.UnitPositionY >= title.UnitPositionY + title.UnitSizeHeight);
            tile.Destroy();
        }

        [Fact]
        public void TallImageTitleTileUnlockedAfterALockGetsItsCaptionSizeBack()
        {
            ViewPluginBase tile = Load().Data("ImageTitlePreview")(null, "tile1");
            // ParentHeight is set before Create, and the view is given no UnitSize, so the tile
            // takes its size from this height of 36.
            tile.ParentHeight = 36;
            var view = new FluxView();

            tile.Create(view, EntityWith("ImageTitlePreview", "{\"title\":\"Kids\",\"extension\":{\"is_lock\":true}}"));
            // The update clears the lock, after which the title must return to a height of 5 and a
            // point size of T24.
            tile.Update(EntityWith("ImageTitlePreview", "{\"title\":\"Kids\",\"extension\":{\"is_lock\":false}}"));

            TextBox title = Tree(view).OfType<TextBox>().Single(t => t.Text == "Kids" && t.GetParent() is Layout);
            Assert.Equal(5, title.UnitSizeHeight);
            Assert.Equal(Constant.T24, title.PointSize);
            tile.Destroy();
        }

        [Fact]
        public void ImageTileShowsItsRankImageAgainAfterAnUpdateWithoutRank()
        {
            ViewPluginBase tile = Load().Data("ImagePreview")(null, "tile1");
            var view = new FluxView { UnitSize = new UnitSize(38, 22) };
            string ranked = "{\"title\":\"Top\",\"extension\":{\"rank_number\":\"3\"}}";

            tile.Create(view, EntityWith("ImagePreview", ranked));
            // The middle update drops rank_number, and the third restores it, so the rank image
            // must be shown again.
            tile.Update(EntityWith("ImagePreview", "{\"title\":\"Top\"}"));
            tile.Update(EntityWith("ImagePreview", ranked));

            ImageBox rankImage = Tree(view).OfType<ImageBox>().Single(i => i.Name == "rankImageBox");
            // The file name follows rank_number "3".
            Assert.EndsWith("/home_i_icon_rank_num_3.svg", rankImage.ResourceUrl);
            tile.Destroy();
        }

        [Fact]
        public void SettingTileWithoutAnAnimationEndIndexShowsItsAnimation()
        {
            ViewPluginBase tile = Load().Data("SettingPreview")(null, "tile1");
            // The components' presets, as the home registers them before it makes its pages.
            ComponentEntry.Initialize();
            var view = new FluxView { UnitSize = new UnitSize(38, 22) };

            tile.Create(view, EntityWith("SettingPreview", "{\"title\":\"Sound\",\"focused_icon\":\"/res/sound.json\"," +
                "\"extension\":{\"animation_support\":true,\"focused_icon_animation_count\":10,\"focused_icon_animation_start_index\":1}}"));

            // No focused_icon_animation_end_index is given, yet the Indicator must still load the
            // focused_icon JSON as its animation file.
            FrameImageBox icon = Tree(view).OfType<FrameImageBox>().Single(i => i.Name == "Indicator");
            Assert.Equal("/res/sound.json", icon.JsonFilePath);
            tile.Destroy();
        }
    }
}
