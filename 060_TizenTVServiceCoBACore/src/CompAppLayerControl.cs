/*
 * Component control whose add handler runs the base class handling first, then attaches a menu to
 * the added component with no second argument.
 */
namespace Tizen.TV.Service.CoBA.Core
{
    internal class CompAppLayerControl : ComponentControl
    {
        public CompAppLayerControl(Component comp, ComponentCache list) : base(comp, list) { }
        public override void OnAddComponent(Component comp)
        {
            base.OnAddComponent(comp);
            LauncherCommon.AttachMenu(comp, null);
        }
    }
}
