using Tizen.TV.FLUX.Component;
using Tizen.TV.Service.ViewPlugin.Common;

namespace Tizen.TV.Service.ViewPlugin.Page
{
    /// <summary>
    /// TTS 출력에 필요한 정보를 담는 클래스입니다.
    /// </summary>
    public class TTSData
    {
        /// <summary>
        /// TTS 정보를 한번에 세팅하는 메서드
        /// </summary>
        public void SetTTSData(TtsPlayer.Mode mode, TTSItemPosition itemPosition = null, string layerTitle = null, string groupTitle = null, string groupSubtitle = null, string fixedAreaTitle = null)
        {
            // Every field is overwritten on each call, so any argument left out resets that value
            // to null rather than keeping the one from an earlier call.
            Mode = mode;
            ItemPosition = itemPosition;
            LayerTitle = layerTitle;
            GroupTitle = groupTitle;
            GroupSubtitle = groupSubtitle;
            FixedAreaTitle = fixedAreaTitle;
        }

        /// <summary>
        /// TTS 재생 모드
        /// </summary>
        public TtsPlayer.Mode Mode { get; set; } = TtsPlayer.Mode.Notification;

        /// <summary>
        /// 아이템의 위치 정보
        /// </summary>
        public TTSItemPosition ItemPosition { get; set; } = null;

        /// <summary>
        /// 레이어 타이틀
        /// </summary>
        public string LayerTitle { get; set; } = null;

        /// <summary>
        /// 그룹 타이틀
        /// </summary>
        public string GroupTitle { get; set; } = null;

        /// <summary>
        /// 그룹 서브타이틀
        /// </summary>
        public string GroupSubtitle { get; set; } = null;

        /// <summary>
        /// 고정 영역 타이틀
        /// </summary>
        public string FixedAreaTitle { get; set; } = null;
    }
}
