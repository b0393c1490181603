/*
 * A settings element whose UI JSON is rebuilt from ResourceEdit.Data() on every Update, before the
 * base update runs.
 */
using Tizen.TV.Service.CoBA.BPI;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    public class CompSettingEditElement : SettingAcceleratorElementBase
    {
        public CompSettingEditElement(Entity parent, string json = null) : base(parent)
        {
        }

        public override void Update()
        {
            UIJson = ResourceEdit.Data();
            base.Update();
        }
    }
}
