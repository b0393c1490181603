/*
 * Loads the setting component package into the component manager and checks its tiles through the
 * JSON each one renders. The constructor runs before every test. It sets up the database, event
 * manager, worker threads and installed package, and puts a do-nothing presentation in BPIFactory
 * when none is set. Tests create tiles by class id and drive them with OnSelected, Run and OnExit.
 * They then compare the rendered subtitle or dim flag with the config, vconf or settings blocks
 * they changed, and undo those changes in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using Tizen.Applications;
using Tizen.Tv.App.CoBA.Components.Setting;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.Settings;
using Tizen.TV.System;
using Tizen.TV.System.Avoc;
using FrontEnd.Tests.HomeComponents;
using Xunit;

namespace FrontEnd.Tests.SettingComponents
{
    /// <summary>
    /// A presentation that shows nothing: the quick settings' own (042's QSView) is not in the build, and a selected
    /// component tells the presentation it is done.
    /// </summary>
    public class NoPresentation : DispatchProxy
    {
        /// <summary>
        /// Answers every call on the proxied type without doing anything. A value-type result comes
        /// back as its default from Activator.CreateInstance, for example 0 for int or false for
        /// bool; void and reference results get null.
        /// </summary>
        protected override object Invoke(MethodInfo targetMethod, object[] args)
        {
            Type type = targetMethod.ReturnType;
            return type.IsValueType && type != typeof(void) ? Activator.CreateInstance(type) : null;
        }
    }

    /// <summary>The setting components (006) as the quick settings' core loads them from their package.</summary>
    // Both set the in-process maintenance mode (db/menu/maintenance_mode): they run one after the other.
    [Collection("MaintenanceMode")]
    public class SettingComponentsTests
    {
        private const string Package = "com.quavilor.tv.coba.setting";

        /// <summary>
        /// xUnit runs this constructor before every test in the class; the BPIFactory step below is
        /// guarded so only the first run installs the proxy.
        /// </summary>
        public SettingComponentsTests()
        {
            // As the host does before it starts the components.
            DB.Initialize("org.test.coba-db", new ServiceApplication().DirectoryInfo);
            FSEventManager.Initialize();
            WorkerThreads.Start();
            ComponentPackages.Install(Package);
            ComponentManager.GetInstance().LoadExtComponent(Package);
            // Locking on the BPIFactory type and checking for an instance first means a
            // presentation that is already set is kept, and the proxy is installed only once.
            lock (typeof(BPIFactory))
            {
                if (BPIFactory.GetInstance() == null)
                {
                    BPIFactory.SetInstance(DispatchProxy.Create<BPIBase, NoPresentation>());
                }
            }
        }

        private static Component Tile(string classId)
        {
            return ComponentManager.GetInstance()._Instance(classId, "", null);
        }

        private static JsonElement Json(Component component)
        {
            // Update runs first so that UIJson reflects the tile's current state rather than an
            // earlier rendering.
            component.CurrentElement.Update();
            return JsonDocument.Parse(component.CurrentElement.UIJson).RootElement;
        }

        [Fact]
        public void LoadedPackageMakesTheSystemSettingsAndItsTiles()
        {
            // The system settings component renders with type SysSingleLayer, and the support
            // tile's subtitle is the localized text for its id.
            Assert.Equal("SysSingleLayer", Json(Tile("s/systemsettings")).GetProperty("type").GetString());
            Assert.Equal(ResourceSettingHelper.Text("COM_SID_SUPPORT_ABBR_15"), Json(Tile("s/setting.layer.support")).GetProperty("subtitle").GetString());
        }

        [Fact]
        public void SleepTimerSelectMovesToTheNextTime()
        {
            // Starting from 0 minutes, one select moves the timer to the next time, 30, and the
            // subtitle shows the matching text.
            FSConfigAdapter.GetInstance().SetConfigInt(FSConfigAdapter.IntKey.SleepTimerSaveTime, 0);
            Component tile = Tile("s/setting.layer.sleeptimer");

            tile.OnSelected(tile.CurrentElement);

            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.SleepTimerSaveTime, out int minutes);
            Assert.Equal(30, minutes);
            Assert.Equal(ResourceSettingHelper.Text("TV_SID_30_MIN"), Json(tile).GetProperty("subtitle").GetString());
        }

        [Fact]
        public void ColorToneSelectSetsTheNextToneOnlyWhileItsMenuIsEnabled()
        {
            // The tone off (0).
            Avocd.AvocSetColorToneMode(LibavocEnum.AvocSettingOnOffe.Off, LibavocEnum.AvocSaveTypee.User);
            Component tile = Tile("s/setting.layer.colortone");
            string before = Json(tile).GetProperty("subtitle").GetString();

            // While color-tone is disabled, selecting leaves the tone at 0. The finally block
            // re-enables it even if the assert fails, so later tests see it enabled.
            Settings.DisableItem("color-tone", "org.test.setting");
            try
            {
                tile.OnSelected(tile.CurrentElement);
                Avocd.AvocGetColorToneMode(out int tone);
                Assert.Equal(0, tone);
            }
            finally
            {
                Settings.EnableItem("color-tone", "org.test.setting");
            }

            // With the item enabled again, the same select changes the tone and therefore the
            // rendered subtitle.
            tile.OnSelected(tile.CurrentElement);

            Assert.NotEqual(before, Json(tile).GetProperty("subtitle").GetString());
        }

        [Fact]
        public void LayerListFollowsTheSavedOrderAndMaintenanceMode()
        {
            // The saved order ("MyOrder"): its version, then the tiles.
            Vconf.SetString("db/quicksetting/list", "0,s/setting.layer.more,s/setting.layer.sleeptimer");
            // The layer is created after the key is set, so it reads this order.
            Component layer = Tile("s/setting.layer");

            // CacheList keeps the saved order of the tiles.
            Assert.Equal(new List<string> { "s/setting.layer.more", "s/setting.layer.sleeptimer" }, layer.CacheList());

            // Maintenance mode drops the sleep timer and keeps More. A new layer is made so it
            // reads the mode afresh, and the finally block restores 0 for other tests.
            Vconf.SetInt("db/menu/maintenance_mode", 1);
            try
            {
                Assert.Equal(new List<string> { "s/setting.layer.more" }, Tile("s/setting.layer").CacheList());
            }
            finally
            {
                Vconf.SetInt("db/menu/maintenance_mode", 0);
            }
        }

        [Fact]
        public void MoreOpensTheSettingsApp()
        {
            // The settings app is registered through a package.ini in an org.tizen.menu folder
            // beside the component package's root.
            string menu = Path.Combine(Path.GetDirectoryName(ComponentPackages.Root(Package)), "org.tizen.menu");
            Directory.CreateDirectory(menu);
            string ini = Path.Combine(menu, "package.ini");
            // Each run writes a uniquely named file and then moves it over package.ini, so the
            // final file always appears whole. An IOException from a move racing another test's
            // move is ignored, because both files carry the same content.
            File.WriteAllText(ini + "." + Guid.NewGuid().ToString("N"), "type=tpk\nlabel=menu\n");
            foreach (string written in Directory.GetFiles(menu, "package.ini.*"))
            {
                try { File.Move(written, ini, true); } catch (IOException) { }
            }
            var launched = new List<string>();
            // The list is locked because the launched event may be raised on another thread.
            EventHandler<ApplicationLaunchedEventArgs> onLaunched = (s, e) => { lock (launched) launched.Add(e.ApplicationRunningContext.ApplicationId); };
            ApplicationManager.ApplicationLaunched += onLaunched;
            try
            {
                Component tile = Tile("s/setting.layer.more");
                tile.OnSelected(tile.CurrentElement);
            }
            finally
            {
                // The handler is removed in finally so it does not outlive the test on the static
                // event.
                ApplicationManager.ApplicationLaunched -= onLaunched;
            }

            // Selecting More launched the app with the id org.tizen.menu.
            Assert.Contains("org.tizen.menu", launched);
        }

        [Fact]
        public void RunningTileDimsWhenItsMenuIsBlocked()
        {
            Component tile = Tile("s/setting.layer.contrastenhancer");
            // Run makes the tile follow its menu's block, and OnExit in the finally block ends
            // that; the next test shows the exited case.
            tile.Run();
            try
            {
                Settings.DisableItem("contrast-enhancer", "org.test.setting");
                // Disabling contrast-enhancer sets extension.dim in the tile's JSON, and enabling
                // it clears the flag.
                Assert.True(Json(tile).GetProperty("extension").GetProperty("dim").GetBoolean());

                Settings.EnableItem("contrast-enhancer", "org.test.setting");
                Assert.False(Json(tile).GetProperty("extension").GetProperty("dim").GetBoolean());
            }
            finally
            {
                Settings.EnableItem("contrast-enhancer", "org.test.setting");
                tile.OnExit();
            }
        }

        [Fact]
        public void AnExitedTileNoLongerFollowsItsMenuBlock()
        {
            Component tile = Tile("s/setting.layer.picturemode");
            tile.Run();
            // Run is followed at once by OnExit, so the block below comes after the tile stopped
            // following it, and dim stays false.
            tile.OnExit();
            try
            {
                Settings.DisableItem("picture-mode", "org.test.setting");
                Assert.False(Json(tile).GetProperty("extension").GetProperty("dim").GetBoolean());
            }
            finally
            {
                Settings.EnableItem("picture-mode", "org.test.setting");
            }
        }
    }
}
