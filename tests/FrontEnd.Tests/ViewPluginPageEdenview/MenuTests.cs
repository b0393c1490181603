/*
 * Tests the system menu's check for whether it must be rebuilt, its show and hide callbacks, and
 * the floating description's teardown. Each test initializes the database and then the component
 * presets before it creates any menu or description. Items builds menu data from plain titles, so
 * the tests can compare separate lists that hold the same titles. The floating-description test
 * reads a private view by reflection so it can check that view after Destroy.
 */
using System.Collections.Generic;
using System.Reflection;
using Tizen.Applications;
using Tizen.NUI.BaseComponents;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.ViewPlugin.Page;
using Xunit;

namespace FrontEnd.Tests.ViewPluginPageEdenview
{
    public class MenuTests
    {
        /// <summary>
        /// Gives one MenuItemData per title, in the given order; two calls with the same titles
        /// give distinct lists with equal titles.
        /// </summary>
        private static List<MenuItemData> Items(params string[] titles)
        {
            var items = new List<MenuItemData>();
            foreach (string title in titles)
            {
                items.Add(new MenuItemData(new MenuItem { Title = title }));
            }
            return items;
        }

        [Fact]
        public void TileMenuIsRebuiltOnlyForAnotherTileWidthOrItems()
        {
            DB.Initialize("org.test.coba-db", new ServiceApplication().DirectoryInfo);
            // The components' presets, as the home registers them before it makes its pages.
            Tizen.TV.FLUX.Component.ComponentEntry.Initialize();
            var tile = new View();
            List<MenuItemData> items = Items("Move", "Remove");
            var menu = new SystemMenu(items, tile, 20, 30);

            // The menu was built with items, tile, width 20 and height 30. The same values, or a
            // new list with the same titles at width 25, keep it; another tile, null items, width
            // 45 or a changed title rebuild it. So a width change from 20 to 25 does not force a
            // rebuild, but a change to 45 does.
            Assert.False(menu.NeedUpdateMenu(items, tile, 20, 30));
            Assert.False(menu.NeedUpdateMenu(Items("Move", "Remove"), tile, 25, 30));
            Assert.True(menu.NeedUpdateMenu(items, new View(), 20, 30));
            Assert.True(menu.NeedUpdateMenu(null, tile, 20, 30));
            Assert.True(menu.NeedUpdateMenu(items, tile, 45, 30));
            Assert.True(menu.NeedUpdateMenu(Items("Move", "Add"), tile, 20, 30));
        }

        [Fact]
        public void MenuShowsAndHidesWithItsItemsAndEndsWithDestroyed()
        {
            DB.Initialize("org.test.coba-db", new ServiceApplication().DirectoryInfo);
            // The components' presets, as the home registers them before it makes its pages.
            Tizen.TV.FLUX.Component.ComponentEntry.Initialize();
            // Tallied by the item's Show and Hide callbacks and the menu's Destroyed callback;
            // each must end at exactly 1.
            int shown = 0, hidden = 0, destroyed = 0;
            List<MenuItemData> items = Items("Move");
            items[0].Show = () => shown++;
            items[0].Hide = () => hidden++;
            var menu = new SystemMenu(items, new View(), 20, 30) { Destroyed = () => destroyed++ };

            menu.ShowMenu(false);
            Assert.True(menu.FlagShow);
            menu.HideMenu(false);
            Assert.False(menu.FlagShow);
            // Dispose is what must raise Destroyed; the tuple assert below expects one show, one
            // hide and one destroy.
            menu.Dispose();

            Assert.Equal((1, 1, 1), (shown, hidden, destroyed));
        }

        [Fact]
        public void FloatingDescriptionDestroyedWithoutItsLayerDisposesItsCard()
        {
            DB.Initialize("org.test.coba-db", new ServiceApplication().DirectoryInfo);
            Tizen.TV.FLUX.Component.ComponentEntry.Initialize();
            var description = new FloatingDescription();
            // The private background card is taken before Destroy, so it can still be checked once
            // the description has gone.
            var card = (View)typeof(FloatingDescription).GetField("backgroundLayout", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(description);

            // Never shown, so it has no layer, as after HideFloatingDescription.
            description.Destroy();

            Assert.True(card.Disposed);
        }
    }
}
