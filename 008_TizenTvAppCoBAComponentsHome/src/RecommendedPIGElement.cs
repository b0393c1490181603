/*
 * Binds recommended-tile data to a CompPIGRecommended parent and fills the UI payload for the home
 * video preview. UpdateTileData adopts the parent's tile data once this element's own data has a
 * source and an action. SetUIData adds content detail, lock data and display modes taken from
 * RecommendedPIGData.
 */
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core.Manager;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    public class RecommendedPIGElement : PIGElementBase
    {
        public RecommendedPIGElement(Entity component, PIGData data) : base(component, data)
        {
        }

        /// <summary>
        /// Returns false when the parent is not a CompPIGRecommended or when this element's current
        /// data lacks a source type or action data; otherwise it takes the parent's tileData object
        /// and returns true.
        /// </summary>
        protected override bool UpdateTileData()
        {
            CompPIGRecommended parent = Parent as CompPIGRecommended;
            if (parent == null)
            {
                return false;
            }

            if (tileData.SourceType == SourceType.Undefined || string.IsNullOrEmpty(tileData.ActionData))
            {
                FSLogger.DebugC("[{0}] will be updated!", parent.ID);
                return false;
            }

            tileData = parent.tileData;
            return true;
        }

        protected override void SetUIData(ref UIDataPIGCh uiData)
        {
            uiData.uiJsonType       = UIDataPIGCh.HomeVideoPreview;

            // Without stored content detail, a minimal JSON object holding only content_title is
            // sent, so the UI still receives a content_detail.
            if ((tileData as RecommendedPIGData)?.ContentDetail == null)  // for parental rating
            {
                JsonMapPair jp = new JsonMapPair();
                jp.Add("content_title", uiData.title);
                uiData.content_detail = jp.ToJsonString();
                jp.Dispose();
            }
            else
            {
                uiData.content_detail = (tileData as RecommendedPIGData)?.ContentDetail;
            }
            uiData.additionalDataForLock    = (tileData as RecommendedPIGData)?.AdditionalDataForLock;

            SetDisplayMode(ref uiData);
        }

        protected override string GetDefaultFocusedIconPath()
        {
            return ResourceHelper.GetResourcePathLiveTV("home_i_icon_content_thumbnail_default_16-9", "HOME/");
        }

        /// <summary>
        /// Uses the same default thumbnail as the focused icon.
        /// </summary>
        protected override string GetNoSignalImagePath() 
        {
            return ResourceHelper.GetResourcePathLiveTV("home_i_icon_content_thumbnail_default_16-9", "HOME/");
        }

        private void SetDisplayMode(ref UIDataPIGCh uiData)
        {
            uiData.extension.title_display_mode     = (tileData as RecommendedPIGData)?.TitleDisplayMode;
            uiData.extension.subtitle_display_mode  = (tileData as RecommendedPIGData)?.SubtitleDisplayMode;
        }

        /// <summary>
        /// No portrait default exists, so null is returned.
        /// </summary>
        protected override string GetDefaultFocusedPortraitIconPath() => null;
        
    }
}
