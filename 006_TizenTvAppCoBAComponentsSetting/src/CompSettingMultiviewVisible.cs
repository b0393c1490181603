using System;
using System.Collections.Generic;

using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    /// <summary>
    /// Multiview visible list manager.
    /// All components are visible on multiview. 
    /// We will indulge only list of disable components here.
    /// </summary>
    public sealed class CompSettingMultiviewVisible : Singleton<CompSettingMultiviewVisible>
    {
        private List<string> multiViewDisableList = new List<string>();

        // create list
        public CompSettingMultiviewVisible()
        {
            // Built once in the constructor; the list never changes afterwards.
            SetMultiViewDisableList();
        }

        // make list of multiview disable items
        // CLASS_ID of each layer will be used as param instead of const variable. 
        private void SetMultiViewDisableList()
        {
            // This entry is a literal string instead of a CLASS_ID, so it must match that layer's
            // ID exactly.
            multiViewDisableList.Add("s/setting.layer.aitech");
            multiViewDisableList.Add(CompSettingAudioLang.CLASS_ID);
            multiViewDisableList.Add(CompSettingCaption.CLASS_ID);
            multiViewDisableList.Add(CompSettingSubtitle.CLASS_ID);
            multiViewDisableList.Add(CompSettingGameMode.CLASS_ID);
            multiViewDisableList.Add(CompSettingPip.CLASS_ID);
            multiViewDisableList.Add(CompSettingSoundMode.CLASS_ID);
            multiViewDisableList.Add(CompSettingSoundOutput.CLASS_ID);
            multiViewDisableList.Add(CompSettingColorTone.CLASS_ID);
            multiViewDisableList.Add(CompSettingAudioFormat.CLASS_ID);
            multiViewDisableList.Add(CompSettingAutoMotion.CLASS_ID);
            multiViewDisableList.Add(CompSettingColorSpace.CLASS_ID);
            multiViewDisableList.Add(CompSettingContrastEnhancer.CLASS_ID);
            multiViewDisableList.Add(CompSettingPictureSize.CLASS_ID);
            multiViewDisableList.Add(CompSettingStoreDemo.CLASS_ID);
            multiViewDisableList.Add(CompSettingBTDeviceList.CLASS_ID);
            multiViewDisableList.Add(CompSettingAuraCast.CLASS_ID);
        }

        /// <summary>
        /// Component is hided if the component is not removed by setting of each layers as returning of this function is true.
        /// </summary>
        /// <param name="compID">ID of setting componnet</param>
        /// <returns>if false then multiview mode component, else disable list component</returns>
        internal bool IsDisable(string compID)
        {
            if (multiViewDisableList != null && multiViewDisableList.Contains(compID))
            {
                return true;
            }

            return false;
        }
    }
}
