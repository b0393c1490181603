/*
 * Provides the quick-settings accelerator entry that opens the device manager page of the settings
 * app. Its single InputDeviceElement takes its UI JSON from ResourceInputDevice. The element is
 * built in the constructor when useCache is false. Otherwise it is built on the first
 * UpdateByOnShow, which then clears useCache so later shows keep the same element. Selecting the
 * entry sends a KPI select event before the launch.
 */
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    public sealed class CompSettingInputDevice : CompSettingAcceleratorBase
    {
        public static readonly string CLASS_ID = "s/setting.layer.input_device";

        public CompSettingInputDevice(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            FSLogger.DebugC("CompSettingInputDevice");
            // When useCache is set, the element is not built here; UpdateByOnShow builds it
            // instead.
            if (!useCache)
            {
                base.Elements = new Element[]
                {
                    new InputDeviceElement(this)
                };
                base.CurrentElement = base.Elements[0];
            }
        }
        ~CompSettingInputDevice() { }
        public static Component Alloc(Component parent, string instanceId)
        {
            FSLogger.DebugC("CompSettingInputDevice Alloc");
            return (Component)new CompSettingInputDevice(parent, instanceId);
        }

        public override string VoiceSelectCommandSid()
        {
            return "COM_TV_SID_MENU_INPUT_DEVICE_MANAGER";
        }

        public override void OnSelected(Element element)
        {
            FSLogger.DebugC("CompSettingInputDevice OnSelected");
            base.OnSelected(element);

            // KPI : PDM-154_Setting
            KPIManager.SendSelect(this);

            CompSettingCommon.LaunchSettingApp("device-manager", CompSettingCommon.RelocateType.None, false, false);
        }

        public override string AcceleratorInfo()
        {
            return "ID";
        }

        public override bool WantToMaintainLastFocus()
        {
            // Returns true only when the caller app id exactly equals "org.tizen.menu"; null or
            // any other value gives false.
            string data = Singleton<Vdb>.GetInstance().Data(Vdb.StringKey.CallerAppId);
            FSLogger.DebugC("CallerAppId: %s1", data);
            if (data == "org.tizen.menu")
            {
                return true;
            }

            return false;
        }

        public override void UpdateByOnShow()
        {
            // On the cached path the element is built now and both elements and item are
            // refreshed. Clearing useCache afterwards makes later shows skip this block unless
            // useCache is set again.
            if (useCache)
            {
                base.Elements = new Element[]
                {
                    new InputDeviceElement(this)
                };
                base.CurrentElement = base.Elements[0];
                base.UpdateElements();
                base.UpdateItem();
            }
            useCache = false;
            base.UpdateByOnShow();
        }
    };

    #region Element
    internal sealed class InputDeviceElement : SettingAcceleratorElementBase
    {
        public InputDeviceElement(Entity parent) : base(parent) { }

        /// <summary>
        /// The UI JSON is reloaded from the resource on every update before the base update runs.
        /// </summary>
        public override void Update()
        {
            base.UIJson = ResourceInputDevice.Data();
            base.Update();
        }
    }
    #endregion
}
