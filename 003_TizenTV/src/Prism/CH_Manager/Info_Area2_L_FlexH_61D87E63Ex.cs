/*
 * Extends the base info-area view so that, when app logic initializes, its image box points at the
 * green arrow icon.
 */
namespace Tizen.TV.Prism.CH_Manager
{
    public class Info_Area2_L_FlexH_61D87E63Ex : Info_Area2_L_FlexH_61D87E63
    {
        protected override void InitializeAppLogic()
        {
            // The icon path comes from the channel-list resource utility rather than a literal
            // path.
            _componentC_ImageBox_01_F73C3C4A.ResourceUrl = Tizen.TV.App.ChannelList.Common.CLResourceUtility.GetResourcePath(Tizen.TV.App.ChannelList.Common.CLResourceUtility.Resources.ArrowGreenIcon);
        }
    }
}
