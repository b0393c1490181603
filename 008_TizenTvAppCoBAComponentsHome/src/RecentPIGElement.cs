/*
 * Builds the UI data for one tile of the recent-item preview component, either from its supplied
 * data or, as a default element, from a blank RecentPIGData. UpdateTileData chooses the data
 * source. SetTitle picks the title and icon from the data type, auto-play support, tuner support
 * and the configured default tuning channel. SetUIData sets the view type and app fields, and
 * flags the first non-default element as a cold boot through a static counter shared by all
 * instances. The icon-path overrides return fixed images, and some of them change when the element
 * is a default one.
 */
using System;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    public class RecentPIGElement : PIGElementBase
    {
        /// <summary>
        /// Shared by every instance: it is 0 until the first non-default element passes through
        /// SetUIData, then 1, so the cold-boot flag and refresh event happen once per loaded type.
        /// </summary>
        private static int init;
        private bool defaultElement = false;

        /// <summary>
        /// When defaultElement is true, the element ignores the base data refresh and shows a blank
        /// RecentPIGData instead.
        /// </summary>
        public RecentPIGElement(Entity component, PIGData data, bool defaultElement = false) : base(component, data)
        {
            this.defaultElement = defaultElement;
        }

        protected override bool UpdateTileData()
        {
            // The default element creates its RecentPIGData once, keeps it on later calls and
            // reports success without asking the base class.
            if (defaultElement)
            {
                if (tileData == null)
                {
                    tileData = new RecentPIGData();
                }
                FSLogger.DebugC("Use default tileData");
                return true;
            }
            else
            {
                return base.UpdateTileData();
            }
        }

        protected override void SetTitle(ref UIDataPIGCh uiData)
        {
            uiData.extension.is_progress = "0";
            if (tileData.GetPIGDataType() == PIGDataType.App)
            {
                uiData.title = tileData.AppTitle;
            }
            else
            {
                // Without auto-play, the title stays shown. A TV source shows no-signal text and
                // icon when the config value is 0 or less or ActionData is empty. For example, a
                // config value of 0 gives no signal even if ActionData is set.
                if (!LiveTVUtil.IsPIGAutoPlaySupport)
                {
                    uiData.extension.title_display_mode = "AlwaysOn";
                    FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.DEFAULT_TUNING_CHANNEL, out int defaultChExist);
                    if (tileData.SourceType == SourceType.TV && (defaultChExist <= 0 || string.IsNullOrEmpty(tileData.ActionData)))
                    {
                        //No default tuner channel
                        uiData.title = ResourceLiveTV.Text(ResourceLiveTV.TextType.SID_NO_SIGNAL);
                        uiData.focused_icon = GetNoSignalImagePath();
                    }
                    else
                    {
                        SetTitleForNoAutoPlay(ref uiData);
                    }
                }
                else if (!HomeCommon.IsTunerSupport && tileData.SourceType == SourceType.TV)
                {
                    // Reached only when auto-play is supported. A TV source on a device without a
                    // tuner shows the live TV label only when a positive default channel is
                    // configured.
                    uiData.extension.title_display_mode = "UnfocusedOnly";
                    FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.DEFAULT_TUNING_CHANNEL, out int defaultCh);
                    if (defaultCh > 0)
                    {
                        uiData.title = ResourceLiveTV.Text(ResourceLiveTV.TextType.TV_SID_EDEN_LIVE_TV);
                        uiData.focused_icon = GetDefaultFocusedIconPath();
                    }
                    else
                    {
                        //No default tuner channel
                        uiData.title = ResourceLiveTV.Text(ResourceLiveTV.TextType.SID_NO_SIGNAL);
                        uiData.focused_icon = GetNoSignalImagePath();
                    }
                }
                else
                {
                    // Other sources, and TV with both tuner and auto-play, take their title from
                    // the source name.
                    SetTitleBySourceName(ref uiData);
                }
                // Runs after whichever title branch was taken, but only for non-app data.
                if (defaultElement)
                {
                    uiData.extension.tvplus_text = ResourceLiveTV.Text(ResourceLiveTV.TextType.TV_SID_EDEN_LIVE_TV);
                }
            }
        }

        protected override void SetUIData(ref UIDataPIGCh uiData)
        {
            // App data carries its id, store id, lock, play state and launch params in a virtual
            // screen view. All other types use the recent preview view.
            if (tileData.GetPIGDataType() == PIGDataType.App)
            {
                uiData.uiJsonType = UIDataPIGCh.VirtualScreenView;
                uiData.select_loading_time = PIGUtil.GetSelectLoadingTime();
                uiData.extension.app_id = tileData.AppID;
                uiData.extension.app_store_id = tileData.AppStoreID;
                uiData.extension.app_lock = tileData.IsAppLocked();
                uiData.extension.app_play = tileData.IsAppPlayable();
                uiData.extension.launch_params = tileData.GetLaunchParams();
            }
            else
            {
                uiData.uiJsonType = UIDataPIGCh.HomeVideoRecentPreview;
            }
            uiData.extension.is_recent = true;
            // Because init flips to 1 before the event is sent, later calls and all default
            // elements get is_coldboot false.
            if (!defaultElement && init == 0)
            {
                uiData.extension.is_coldboot = true;
                init = 1;
                // The queued callback refreshes the parent's current element and item, and only
                // does so when the parent is a CompPIGRecent.
                FSEventManager.Send(
                (FSEventManager.Object obj) =>
                {
                    FSLogger.DebugC(Parent.ID + " update coldboot");
                    (Parent as CompPIGRecent)?.CurrentElement.Update();
                    (Parent as CompPIGRecent)?.UpdateItem();
                });
            }
            else
            {
                uiData.extension.is_coldboot = false;
            }
            // Stays null when tileData is not a RecentPIGData.
            uiData.extension.recent_time = (tileData as RecentPIGData)?.GetRecentUpdatedTime();
            // Holds only uiData.title as it stands at this point. It is disposed once its JSON
            // string has been taken.
            JsonMapPair content_detail = new JsonMapPair();
            content_detail.Add("content_title", uiData.title);
            uiData.content_detail = content_detail.ToJsonString();
            SetNoInfoDisplay(ref uiData);
            content_detail.Dispose();
        }

        protected override string GetDefaultFocusedIconPath()
        {
            // With auto-play, the default element uses the black image from the base path.
            // Otherwise it uses the same thumbnail as non-default elements.
            if (defaultElement)
            {
                //for atv auto play, use black default
                return LiveTVUtil.IsPIGAutoPlaySupport ? (ResourceLiveTV.RESOURCE_BASE_PATH + "recent_black.png") : ResourceHelper.GetResourcePathLiveTV("home_i_icon_recent_normal_thumbnail.webp", "HOME/");
            }
            return ResourceHelper.GetResourcePathLiveTV("home_i_icon_recent_normal_thumbnail.webp", "HOME/");
        }

        protected override string GetDefaultFocusedPortraitIconPath()
        {
            return ResourceHelper.GetResourcePathLiveTV("home_i_icon_recent_normal_thumbnail_portrait.svg", "HOME/");
        }

        protected override string GetDefaultUnfocusedIconPath()
        {
            // The default element reuses the focused thumbnail when unfocused, and other elements
            // defer to the base class.
            if (defaultElement)
            {
                return ResourceHelper.GetResourcePathLiveTV("home_i_icon_recent_normal_thumbnail.webp", "HOME/");
            }
            return base.GetDefaultUnfocusedIconPath();
        }

        protected override string GetNoSignalImagePath()
        {
            return ResourceHelper.GetResourcePathLiveTV("home_i_icon_no_signal_thumbnail.webp", "HOME/");
        }

        /// <summary>
        /// Recent tiles never show the info area.
        /// </summary>
        private void SetNoInfoDisplay(ref UIDataPIGCh uiData)
        {
            uiData.extension.info_display = false;
        }

        /// <summary>
        /// Channel name and number are shown only when the program name and the channel number are
        /// both present. A number alone becomes the title. A program name without a number falls
        /// back to the source name.
        /// </summary>
        private void SetTitleForNoAutoPlay(ref UIDataPIGCh uiData)
        {
            uiData.extension.is_progress = "0";
            if (!string.IsNullOrEmpty(tileData.ProgramName) && !string.IsNullOrEmpty(tileData.ChannelNumber))
            {
                uiData.channel_name = tileData.ProgramName;
                uiData.channel_number = tileData.ChannelNumber;
            }
            else if (!string.IsNullOrEmpty(tileData.ChannelNumber))
            {
                uiData.title = tileData.ChannelNumber;
            }
            else
            {
                SetTitleBySourceName(ref uiData);
            }
        }
    }
}
