using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    /// <summary>
    /// The edit tile of the edit layer (the one child of CompSettingEditLayer): selecting it opens the settings app
    /// at the quick settings' edit menu ("quick-settings-edit", a menu id no file gives).
    /// </summary>
    public sealed class CompSettingEdit : CompSettingAcceleratorBase
    {
        public static readonly string CLASS_ID = "s/setting.layer.edit";
        private static readonly string MENU_ID = "quick-settings-edit";

        public CompSettingEdit(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            Elements = new Element[] { new CompSettingEditElement(this) };
            CurrentElement = Elements[0];
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompSettingEdit(parent, instanceId);
        }

        public override void OnSelected(Element element)
        {
            base.OnSelected(element);
            KPIManager.SendSelect(this);
            CompSettingCommon.LaunchSettingApp(MENU_ID, CompSettingCommon.RelocateType.Below);
        }

        public override string AcceleratorInfo()
        {
            return "ED";
        }
    }
}
