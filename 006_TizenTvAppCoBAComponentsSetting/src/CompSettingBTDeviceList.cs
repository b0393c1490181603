/*
 * Defines the quick-setting accelerator for the Bluetooth device list. It has a single element
 * whose UI comes from the Bluetooth device list resource, and it is visible only when Bluetooth
 * sound output is supported. Selecting it sends a KPI select and launches the settings app on the
 * add-bluetooth-keyboard page, placed below. When the inherited cache flag is set, the element is
 * built on the first show instead of in the constructor.
 */
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    public sealed class CompSettingBTDeviceList : CompSettingAcceleratorBase
    {
        public static readonly string CLASS_ID = "s/setting.layer.bt_devices";

        public CompSettingBTDeviceList(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            FSLogger.DebugC("CompSettingBTDeviceList");
            // With the cache in use, Elements stay unset here and UpdateByOnShow creates them
            // later.
            if (!useCache)
            {
                Elements = new Element[1] { new BTDeviceListElement(this) };
                CurrentElement = Elements[0];
            }
            Visible = SoundOutputCommon.FlagSupportBt;
        }

        ~CompSettingBTDeviceList()
        {
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            FSLogger.DebugC("CompSettingBTDeviceList Alloc");
            return new CompSettingBTDeviceList(parent, instanceId);
        }

        public override string VoiceSelectCommandSid()
        {
            return "TV_SID_SPEAKER_LIST";
        }

        public override void OnSelected(Element element)
        {
            FSLogger.DebugC("CompSettingBTDeviceList OnSelected");
            base.OnSelected(element);
            KPIManager.SendSelect(this);
            CompSettingCommon.LaunchSettingApp("add-bluetooth-keyboard", CompSettingCommon.RelocateType.Below);
        }

        public override string AcceleratorInfo()
        {
            return "BD";
        }

        public override bool WantToMaintainLastFocus()
        {
            string data = Singleton<Vdb>.GetInstance().Data(Vdb.StringKey.CallerAppId);
            FSLogger.DebugC("CallerAppId: %s1", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, data);
            // Keeps the last focus only when the caller app id is exactly org.tizen.menu; any
            // other id, including null, returns false.
            if (data == "org.tizen.menu")
            {
                return true;
            }

            return false;
        }

        public override void UpdateByOnShow()
        {
            if (useCache)
            {
                Elements = new Element[1] { new BTDeviceListElement(this) };
                CurrentElement = Elements[0];
                UpdateElements();
                UpdateItem();
            }

            // Cleared after the first show, so later shows skip rebuilding the element.
            useCache = false;
            base.UpdateByOnShow();
        }

    }
    sealed class BTDeviceListElement : SettingAcceleratorElementBase
    {
        public BTDeviceListElement(Tizen.TV.Service.CoBA.BPI.Entity parent) : base(parent)
        {
        }

        public override void Update()
        {
            // Visibility is read again from the Bluetooth support flag on every element update,
            // not only in the constructor.
            Parent.Visible = SoundOutputCommon.FlagSupportBt;
            UIJson = ResourceBTDeviceList.Data();
            base.Update();
        }
    }
}
