using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.BPI;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    /// <summary>
    /// Content 영역 중 자동 재생 되는 영역 
    /// </summary>
    public class DefaultPIGElement : PIGElementBase
    {
        public DefaultPIGElement(Entity component, PIGData data) : base(component, data)
        {
        }

        /// <summary>
        /// UIDataPIG 설정.
        /// </summary>
        /// <param name="uiData"></param>
        protected override void SetUIData(ref UIDataPIGCh uiData)
        {
            // The JSON detail holds only the channel name as the title; a null name becomes an
            // empty string.
            uiData.uiJsonType = UIDataPIGCh.HomeVideoPreview;
            using (var message = new JsonMapPair())
            {
                message.Add("content_title", uiData.channel_name ?? "");
                uiData.content_detail = message.ToJsonString();
            }
        }

        /// <summary>
        /// 포커스가 해제 된 상태 아이콘 
        /// </summary>
        /// <returns>포커스가 해제시의 기본 이미지 </returns>
        protected override string GetDefaultFocusedIconPath()
        {
            // The shared counter cycles through default images 1 to 4: values 0 to 3 wrap, then
            // the increment gives 1 to 4.
            indexThumbnail %= 4;
            indexThumbnail++;
            return ResourceHelper.GetResourcePathLiveTV($"home_i_icon_content_thumbnail_default_{indexThumbnail}.svg", "HOME/");
        }

        protected override string GetDefaultFocusedPortraitIconPath()
        {
            return ResourceHelper.GetResourcePathLiveTV("home_i_icon_recent_normal_thumbnail_portrait.svg", "HOME/");
        }
        /// <summary>
        /// NoSignal 이미지 path
        /// </summary>
        /// <returns>NoSignal 이미지 path</returns>
        protected override string GetNoSignalImagePath()
        {
            return ResourceHelper.GetResourcePathLiveTV("home_i_icon_content_thumbnail_default_16-9", "HOME/");
        }

        /// <summary>
        /// Focus가 안되있을시 표출될 default 썸네일 인덱스.
        /// </summary>
        private static int indexThumbnail = 0;
    }
}
