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
        protected override object Invoke(MethodInfo targetMethod, object[] args)
        {
            Type type = targetMethod.ReturnType;
            return type.IsValueType && type != typeof(void) ? Activator.CreateInstance(type) : null;
        }
    }

    /// <summary>The setting components (006) as the quick settings' core loads them from their package.</summary>
    public class SettingComponentsTests
    {
        private const string Package = "com.quavilor.tv.coba.setting";

        public SettingComponentsTests()
        {
            // As the host does before it starts the components.
            DB.Initialize("org.test.coba-db", new ServiceApplication().DirectoryInfo);
            FSEventManager.Initialize();
            ComponentPackages.Install(Package);
            ComponentManager.GetInstance().LoadExtComponent(Package);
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
            component.CurrentElement.Update();
            return JsonDocument.Parse(component.CurrentElement.UIJson).RootElement;
        }

        [Fact]
        public void LoadedPackageMakesTheSystemSettingsAndItsTiles()
        {
            Assert.Equal("SysSingleLayer", Json(Tile("s/systemsettings")).GetProperty("type").GetString());
            Assert.Equal(ResourceSettingHelper.Text("COM_SID_SUPPORT_ABBR_15"), Json(Tile("s/setting.layer.support")).GetProperty("subtitle").GetString());
        }

        [Fact]
        public void SleepTimerSelectMovesToTheNextTime()
        {
            FSConfigAdapter.GetInstance().SetConfigInt(FSConfigAdapter.IntKey.SleepTimerSaveTime, 0);
            Component tile = Tile("s/setting.layer.sleeptimer");

            tile.OnSelected(tile.CurrentElement);

            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.SleepTimerSaveTime, out int minutes);
            Assert.Equal(30, minutes);
            Assert.Equal(ResourceSettingHelper.Text("TV_SID_30_MIN"), Json(tile).GetProperty("subtitle").GetString());
        }

        [Fact]
        public void ColorToneSelectSetsThePictureLibrarysNextTone()
        {
            // The tone off (0).
            Avocd.AvocSetColorToneMode(LibavocEnum.AvocSettingOnOffe.Off, LibavocEnum.AvocSaveTypee.User);
            Component tile = Tile("s/setting.layer.colortone");
            string before = Json(tile).GetProperty("subtitle").GetString();

            tile.OnSelected(tile.CurrentElement);

            Assert.NotEqual(before, Json(tile).GetProperty("subtitle").GetString());
        }
    }
}
