/*
 * Extends the inherited layout so that, when app logic initializes, one of its image boxes shows a
 * looked-up image resource.
 */
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.UIFW.UIConfig;
using Log = Tizen.Log;


namespace Tizen.TV.Prism.CH_Manager
{
   public class Info_Area2_P_L_FlexH_D722B7FAEx: Info_Area2_P_L_FlexH_D722B7FA
   {
      protected override void InitializeAppLogic()
      {
         // The path comes from the resource utility's lookup rather than a literal string.
         _componentC_ImageBox_01_7DBAF164.ResourceUrl = Tizen.TV.App.ChannelList.Common.CLResourceUtility.GetResourcePath(Tizen.TV.App.ChannelList.Common.CLResourceUtility.Resources.IMAGE_CH_BOTTOM_POP_TV_2X_PNG);
      }

   }
}
