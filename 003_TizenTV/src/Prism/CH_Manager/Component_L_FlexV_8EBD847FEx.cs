/*
 * Once the base constructor has found the image box, points it at the default lock resource path.
 */
using Tizen.NUI;
using Tizen.TV.App.ChannelList.Common;

namespace Tizen.TV.Prism.CH_Manager
{
    public class Component_L_FlexV_8EBD847FEx : Component_L_FlexV_8EBD847F
    {
        protected override void InitializeAppLogic()
        {
            _componentC_ImageBox_01_3062EA69.ResourceUrl = CLResourceUtility.GetResourcePath(CLResourceUtility.Resources.DEFAULT_LOCK);
        }
    }
}
