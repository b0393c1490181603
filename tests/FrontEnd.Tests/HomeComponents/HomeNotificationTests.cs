/*
 * Checks the home notification tile: its badge count follows a config value and kids mode hides
 * it. The constructor installs and loads the package the same way the host does. Count calls
 * Update each time it reads the badge number, so a change to the config shows up on the next read.
 */
using System.Text.Json;
using Tizen.Applications;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.System;
using Xunit;

namespace FrontEnd.Tests.HomeComponents
{
    public class HomeNotificationTests
    {
        private const string Package = "com.quavilor.tv.coba.home-notification";
        private const string ClassId = "s/home.layer.notification";

        public HomeNotificationTests()
        {
            // As the host does before it starts the components (the same as the CoBA Common tests: one data folder).
            DB.Initialize("org.test.coba-db", new ServiceApplication().DirectoryInfo);
            FSEventManager.Initialize();
            ComponentPackages.Install(Package);
            ComponentManager.GetInstance().LoadExtComponent(Package);
        }

        /// <summary>
        /// Calls Update before parsing, so every call reads the count again.
        /// </summary>
        private static int Count(Component tile)
        {
            tile.CurrentElement.Update();
            return JsonDocument.Parse(tile.CurrentElement.UIJson).RootElement.GetProperty("extension").GetProperty("badge_number").GetInt32();
        }

        [Fact]
        public void LoadedTileShowsTheNotificationCountReadOnEachUpdate()
        {
            // The count is set before the tile is made, so its first Update sees 3.
            FSConfigAdapter.GetInstance().SetConfigInt(FSConfigAdapter.IntKey.NotiCount, 3);
            Component tile = ComponentManager.GetInstance()._Instance(ClassId, null, null);

            Assert.Equal(ClassId, tile.ClassID);
            Assert.Equal(3, Count(tile));

            // The same tile, updated again, now reports 5.
            FSConfigAdapter.GetInstance().SetConfigInt(FSConfigAdapter.IntKey.NotiCount, 5);
            Assert.Equal(5, Count(tile));
        }

        [Fact]
        public void KidsModeHidesTheTile()
        {
            // Set before the tile is made; the finally block resets it to "0" so later tests see
            // kids mode off.
            Vconf.SetString("db/cnmedia/kids_mode", "1");
            try
            {
                Component tile = ComponentManager.GetInstance()._Instance(ClassId, null, null);
                Assert.False(tile.Visible);
            }
            finally
            {
                Vconf.SetString("db/cnmedia/kids_mode", "0");
            }
        }
    }
}
