/*
 * Subclass of the image-box layout whose InitializeAppLogic override sets the image box's
 * ResourceUrl to the small plus icon while the base constructor runs.
 */
using Tizen.TV.App.ChannelList.Common;

namespace Tizen.TV.Prism.CH_Manager
{
    public class Component_L_FlexV_A5CBF74CEx : Component_L_FlexV_A5CBF74C
    {
        protected override void InitializeAppLogic()
        {
            _componentC_ImageBox_01_0B733049.ResourceUrl = CLResourceUtility.GetResourcePath(CLResourceUtility.Resources.icon_plus_small);
        }
    }
}
