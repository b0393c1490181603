/*
 * Subclass whose logic hook sets one image box to the tick-mark outline resource path.
 */
namespace Tizen.TV.Prism.CH_Manager
{
    public class Component_L_FlexV_643335E5Ex : Component_L_FlexV_643335E5
    {
        protected override void InitializeAppLogic()
        {
            // The image box must already exist when the base constructor calls this hook.
            _componentC_ImageBox_01_366B3166.ResourceUrl = global::Tizen.TV.App.ChannelList.Common.CLResourceUtility.GetResourcePath(Tizen.TV.App.ChannelList.Common.CLResourceUtility.Resources.TickMarkOutline);
        }
    }
}
