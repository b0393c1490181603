/*
 * Shows the energy saving tile. It builds one element whose look comes from ResourceEnergySaving.
 * On select it reports the choice to KPIManager and opens the settings app at its energy saving
 * menu, placed below. When the tile starts from cache, the element is built on first show instead
 * of in the constructor.
 */
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    /// <summary>
    /// The energy saving tile: opens the settings app at its energy saving menu ("energy-saving", a menu id no file
    /// gives).
    /// </summary>
    public sealed class CompSettingEnergySaving : CompSettingAcceleratorBase
    {
        public static readonly string CLASS_ID = "s/setting.layer.energy_saving";
        private static readonly string MENU_ID = "energy-saving";

        public CompSettingEnergySaving(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            // With the cache in use, the element is built later in UpdateByOnShow.
            if (!useCache)
            {
                Elements = new Element[] { new EnergySavingElement(this) };
                CurrentElement = Elements[0];
            }
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompSettingEnergySaving(parent, instanceId);
        }

        public override string VoiceSelectCommandSid()
        {
            return "SID_SETTING_ENERGY_SAVING";
        }

        public override bool WantToMaintainLastFocus()
        {
            // Whether focus is kept depends on the return type of the same menu the tile opens.
            return CheckMenuReturnType(MENU_ID);
        }

        public override void OnSelected(Element element)
        {
            base.OnSelected(element);
            KPIManager.SendSelect(this);
            // The select is reported before the settings app is opened.
            CompSettingCommon.LaunchSettingApp(MENU_ID, CompSettingCommon.RelocateType.Below);
        }

        public override string AcceleratorInfo()
        {
            return "ES";
        }

        public override void UpdateByOnShow()
        {
            if (useCache)
            {
                Elements = new Element[] { new EnergySavingElement(this) };
                CurrentElement = Elements[0];
                UpdateElements();
                UpdateItem();
            }
            // Cleared after the first show, so later shows skip the rebuild.
            useCache = false;
            base.UpdateByOnShow();
        }
    }

    internal sealed class EnergySavingElement : SettingAcceleratorElementBase
    {
        public EnergySavingElement(Entity parent) : base(parent)
        {
        }

        public override void Update()
        {
            UIJson = ResourceEnergySaving.Data();
            base.Update();
        }
    }
}
