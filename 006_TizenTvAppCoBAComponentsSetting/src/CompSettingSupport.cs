/*
 * Shows the support tile. It builds one element whose look comes from ResourceSupport. On select
 * it reports the choice to KPIManager and opens the settings app at its support menu, placed
 * below. When the tile starts from cache, the element is built on first show instead of in the
 * constructor.
 */
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    /// <summary>
    /// The support tile (self diagnosis): opens the settings app at its support menu ("support", a menu id no file
    /// gives).
    /// </summary>
    public sealed class CompSettingSupport : CompSettingAcceleratorBase
    {
        public static readonly string CLASS_ID = "s/setting.layer.support";
        private static readonly string MENU_ID = "support";

        public CompSettingSupport(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            // With the cache in use, the element is built in UpdateByOnShow.
            if (!useCache)
            {
                Elements = new Element[] { new SupportElement(this) };
                CurrentElement = Elements[0];
            }
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompSettingSupport(parent, instanceId);
        }

        public override string VoiceSelectCommandSid()
        {
            return "COM_SID_SUPPORT_ABBR_15";
        }

        public override bool WantToMaintainLastFocus()
        {
            // Whether focus is kept depends on the return type of the support menu this tile
            // opens.
            return CheckMenuReturnType(MENU_ID);
        }

        public override void OnSelected(Element element)
        {
            base.OnSelected(element);
            KPIManager.SendSelect(this);
            CompSettingCommon.LaunchSettingApp(MENU_ID, CompSettingCommon.RelocateType.Below);
        }

        public override string AcceleratorInfo()
        {
            // A fixed tag, because the tile has no state to report.
            return "SP";
        }

        public override void UpdateByOnShow()
        {
            if (useCache)
            {
                Elements = new Element[] { new SupportElement(this) };
                CurrentElement = Elements[0];
                UpdateElements();
                UpdateItem();
            }
            // Cleared after the first show, so later shows do not rebuild the element.
            useCache = false;
            base.UpdateByOnShow();
        }
    }

    internal sealed class SupportElement : SettingAcceleratorElementBase
    {
        public SupportElement(Entity parent) : base(parent)
        {
        }

        public override void Update()
        {
            // The UI JSON is rebuilt on every Update, before the base Update runs.
            UIJson = ResourceSupport.Data();
            base.Update();
        }
    }
}
