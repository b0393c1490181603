/*
 * Builds the UI JSON for a picture-in-graphic channel tile from its PIGData. Update first
 * refreshes the data from the parent component. It then passes one UIDataPIGCh through a fixed
 * chain of setters and stores the generated JSON in UIJson. Subclasses supply the default focused,
 * portrait and no-signal images. They may also override the title, lock, default image and final
 * steps, and SetUIData runs last so an override can adjust anything set before it. Order matters
 * because later setters read fields that earlier ones write, such as title and focused_icon.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using Tizen.TV.Broadcast.TVService.Types;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core.Manager;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    public abstract class PIGElementBase : Element
    {
        /// <summary>
        /// Replaced by the parent's copy on each successful Update, so the value given to the
        /// constructor only lasts until the first refresh.
        /// </summary>
        protected PIGData tileData;

        protected abstract string GetDefaultFocusedIconPath();

        protected abstract string GetDefaultFocusedPortraitIconPath();

        protected abstract string GetNoSignalImagePath();

        public PIGElementBase(Entity component, PIGData data) : base(component)
        {
            tileData = data;
        }

        public override void Update()
        {
            // When the parent is not a CompPIGBase nothing is rebuilt and UIJson keeps its
            // previous value.
            if (!UpdateTileData())
            {
                return;
            }

            UIDataPIGCh uiData = new UIDataPIGCh();

            SetSourceData(ref uiData);      // Calling SetTitle() requires sourceInfo(sourceType, sourceID)
            // Must precede SetDefaultImage, which reads the title and the thumbnail-based
            // focused_icon written here, and SetLockStatus, whose log shows the title.
            SetTitle(ref uiData);
            SetErrorMsg(ref uiData);
            SetLockStatus(ref uiData, tileData);
            SetATSCFlag(ref uiData, tileData);
            SetTVPlusTvMode(ref uiData, tileData);
            SetDefaultImage(ref uiData);
            SetUIData(ref uiData);

            UIJson = ResourcePIGCh.GeneratePIGCh(uiData);
            FSLogger.ErrorC(UIJson);
        }

        private void SetSourceData(ref UIDataPIGCh uiData)
        {
            uiData.extension.source_type = (int)tileData.SourceType;
            uiData.extension.is_tvplus = tileData.IsTVPlus;
            uiData.extension.is_pc144 = tileData.IsPC144;
            uiData.extension.mbr_index = (int)tileData.MbrIndex;
            uiData.extension.action_play_url = tileData.ActionData;
            uiData.extension.action_type = tileData.ActionType.ToString();

            Tuple<string, string> sourceInfo = LiveTVUtil.GetSourceTextAndIcon(tileData.SourceType,
                                                                            (int)tileData.MbrIndex,
                                                                            tileData.IsTVPlus,
                                                                            true);

            // Source name and icon are copied only when both are non-empty; otherwise those fields
            // keep their initial values.
            if (!string.IsNullOrEmpty(sourceInfo.Item1) && !string.IsNullOrEmpty(sourceInfo.Item2))
            {
                uiData.extension.source_name = sourceInfo.Item1;
                uiData.extension.source_icon_path = sourceInfo.Item2;
            }
        }

        protected virtual void SetTitle(ref UIDataPIGCh uiData)
        {
            // With channel info the title comes from the program or channel; without it the source
            // name is used.
            if (tileData.HasChannelInfo())
            {
                SetTitleByChannelInfo(ref uiData);
            }
            else
            {
                SetTitleBySourceName(ref uiData);
            }
        }

        protected virtual void SetUIData(ref UIDataPIGCh uiData)
        {
            return;
        }

        protected virtual void SetDefaultImage(ref UIDataPIGCh uiData)
        {
            // focused_icon
            if (string.IsNullOrEmpty(uiData.focused_icon))
            {
                uiData.focused_icon = GetDefaultFocusedIconPath();

                // Example: no thumbnail with title "---" gives title_display_mode null and
                // subtitle_display_mode UnfocusedOnly; no thumbnail with title "Evening News"
                // gives the reverse.
                if (string.IsNullOrEmpty(uiData.title) || string.Equals(uiData.title, "---"))
                { //If channel or source not have information, subtitle_display_mode is unfocused_only and title_display_mode is none(not exist default key use null)
                    uiData.extension.title_display_mode = null;
                    uiData.extension.subtitle_display_mode = "UnfocusedOnly";
                }
                else
                { //else - title_display_mode is unfocused_only and subtitle_display_mode is none(not exist default key use null)
                    uiData.extension.title_display_mode = "UnfocusedOnly";
                    uiData.extension.subtitle_display_mode = null;
                }
            }
            // The portrait and unfocused icons are set every time, whether or not the focused icon
            // was replaced.
            uiData.extension.portait_focus_icon = GetDefaultFocusedPortraitIconPath();
            uiData.unfocused_icon = GetDefaultUnfocusedIconPath();
        }

        /// <summary>
        /// Returns null unless a subclass overrides it, so unfocused_icon stays null by default.
        /// </summary>
        protected virtual string GetDefaultUnfocusedIconPath()
        {
            return null;
        }

        protected void SetTitleByChannelInfo(ref UIDataPIGCh uiData)
        {
            uiData.channel_name = tileData.ChannelName;
            uiData.channel_number = tileData.ChannelNumber;

            // Falls back in order: the program name, then "---" when both channel name and number
            // are present, else an empty string. Example: no program, name "News", number "7"
            // gives "---"; no program and no number gives "".
            uiData.title = !string.IsNullOrEmpty(tileData.ProgramName)
                            ? tileData.ProgramName
                            : (!string.IsNullOrEmpty(tileData.ChannelName) &&
                               !string.IsNullOrEmpty(tileData.ChannelNumber))
                            ? "---"
                            : "";

            uiData.focused_icon = tileData.ThumbnailPath; // Use this thumbnail as default icon

            // Progress shows only when both bounds are non-zero; DisplayFrom 0 with any
            // DisplayUntil gives "0".
            uiData.extension.is_progress = (tileData.DisplayFrom == 0 ||
                                            tileData.DisplayUntil == 0) ? "0" : "1";
            uiData.extension.display_from = tileData.DisplayFrom.ToString();
            uiData.extension.display_until = tileData.DisplayUntil.ToString();
        }

        protected void SetTitleBySourceName(ref UIDataPIGCh uiData)
        {
            // Same lookup as SetSourceData but with false as the last argument; focused_icon is
            // not set here, so SetDefaultImage supplies it.
            Tuple<string, string> sourceInfo = LiveTVUtil.GetSourceTextAndIcon(tileData.SourceType,
                                                                         (int)tileData.MbrIndex,
                                                                         tileData.IsTVPlus,
                                                                         false);

            uiData.title = sourceInfo.Item1;
            uiData.extension.is_progress = "0";
        }

        protected virtual bool UpdateTileData()
        {
            CompPIGBase compPig = Parent as CompPIGBase;

            if (compPig == null)
            {
                return false;
            }

            tileData = compPig.tileData;
            return true;
        }

        protected void SetErrorMsg(ref UIDataPIGCh uiData)
        {
            // The not-supported, no-signal and audio-only states all share the subclass's
            // no-signal image; error_msg and not_supported_title are cleared.
            uiData.extension.error_msg = null;
            uiData.extension.not_supported_title = null;
            uiData.extension.not_supported_focused_icon = GetNoSignalImagePath();
            uiData.extension.no_signal_title = ResourceLiveTV.Text(ResourceLiveTV.TextType.SID_NO_SIGNAL);
            uiData.extension.no_signal_focused_icon = GetNoSignalImagePath();
            uiData.extension.audio_only_title = ResourceLiveTV.Text(ResourceLiveTV.TextType.TV_SID_17_PVR_MSG_AUDIO_CHANNEL);
            uiData.extension.audio_only_focused_icon = GetNoSignalImagePath();
        }

        protected void SetSourceDeviceIcon(ref UIDataPIGCh uiData, PIGData tileData)
        {
            // All three icon fields are reset first, so any tile other than a TV Plus TV source
            // ends with them null.
            uiData.extension.icon_type = null;
            uiData.extension.icon_fit = false;
            uiData.extension.source_icon_url = null;

            if (tileData.SourceType == SourceType.TV)
            {
                if (tileData.IsTVPlus)
                {
                    uiData.extension.icon_type = "rect";
                    uiData.extension.icon_fit = true;
                    uiData.extension.source_icon_url = GetTVPlusDeviceIcon();
                }
            }
        }

        protected virtual void SetLockStatus(ref UIDataPIGCh uiData, PIGData tileData)
        {
            // Virtual so subclasses can change how the lock flags are set; the log reads
            // uiData.title, so this runs after SetTitle.
            uiData.extension.rating_lock = tileData.IsRatingLocked();
            uiData.extension.manual_lock = tileData.IsManualLocked();

            FSLogger.DebugC("[%s1] manual_lock: %s2, rating_lock: %s3",
                                        uiData.title,
                                        uiData.extension.manual_lock ? "T" : "F",
                                        uiData.extension.rating_lock ? "T" : "F");
        }

        private void SetATSCFlag(ref UIDataPIGCh uiData, PIGData tileData)
        {
            uiData.extension.is_atsc30 = tileData.ATSC30;
        }

        private void SetTVPlusTvMode(ref UIDataPIGCh uiData, PIGData tileData)
        {
            // Tiles that are not TV Plus get the Undefined and Unknown enum names instead of the
            // tile's mode pair.
            uiData.extension.tvplus_antenna_mode = tileData.IsTVPlus ? tileData.TVPlusTvMode.Item1.ToString() : AntennaMode.Undefined.ToString();
            uiData.extension.tvplus_service_mode = tileData.IsTVPlus ? tileData.TVPlusTvMode.Item2.ToString() : ServiceMode.Unknown.ToString();
        }

        private string GetTVPlusDeviceIcon()
        {
            // Tizen Lite builds use the "_s" variant of the TV Plus icon.
            if (FSSystemProperty.IsTizenLite)
            {
                return ResourceHelper.GetResourcePathLiveTV("home_i_icon_tvplus_s", "HOME/");
            }

            return ResourceHelper.GetResourcePathLiveTV("home_i_icon_tvplus", "HOME/");
        }

        private void SetExternalDeviceIconPath(ref UIDataPIGCh uiData)
        {
            // The source is looked up in SourceManager by an ID built from SourceType and
            // MbrIndex.
            string sourceID = LiveTVUtil.GetSourceIDForSourceManager(tileData.SourceType, (int)tileData.MbrIndex);
            SourceManager.GetInstance().GetSourceInfo(sourceID, out SourceInfo sourceInfo);

            FSLogger.ErrorC("[%s1 Check SourceInfo] Conditions:%s2, IconPath:%s3, OrgIconPath:%s4",
                            sourceID,
                            FSLogger.GetEnumName(sourceInfo?.Conditions),
                            sourceInfo?.IconPath,
                            sourceInfo?.OrgIconPath);

            if (sourceInfo != null)
            {
                bool hasBrandLogo = !string.IsNullOrEmpty(sourceInfo.LauncherFocusedIconPath);

                FSLogger.DebugC("[%s1 Check Brand Logo] => %s2, hasBrandLogo: %s3", sourceID, uiData.title, hasBrandLogo ? "T" : "F");

                // Fit is enabled only when a launcher focused icon exists and IconPath equals
                // OrgIconPath; both branches use a round icon from IconPath. If no source info is
                // found, the icon fields are left unchanged.
                if (hasBrandLogo && sourceInfo.IconPath?.Equals(sourceInfo.OrgIconPath) == true)
                {
                    FSLogger.DebugC("[%s1 Set Brand Logo Image Path] - [%s2]", sourceID, sourceInfo.IconPath);
                    uiData.extension.icon_type = "round";
                    uiData.extension.icon_fit = true;
                    uiData.extension.source_icon_url = sourceInfo.IconPath;
                }
                else
                {
                    FSLogger.DebugC("[%s1 Set Icon Path] - [%s2]", sourceID, sourceInfo.IconPath);
                    uiData.extension.icon_type = "round";
                    uiData.extension.icon_fit = false;
                    uiData.extension.source_icon_url = sourceInfo.IconPath;
                }
            }
            else
            {
                FSLogger.ErrorC("Cannot find - [%s1 %s2]", sourceID, uiData?.ToString());
            }
        }

        private void SetDefaultSourceDeivceIcon(ref UIDataPIGCh uiData)
        {
            FSLogger.DebugC("[%s1] %s2", FSLogger.GetEnumName(tileData.SourceType), uiData.extension.source_category);
            uiData.extension.icon_type = "round";
            uiData.extension.icon_fit = false;

            // Only the five listed categories set source_icon_url; any other category leaves it as
            // it was, while icon_type and icon_fit are still set.
            switch (uiData.extension.source_category)
            {
                case "GAME_CONSOLE":
                    uiData.extension.source_icon_url = ResourceHelper.GetResourcePathLiveTV("i_icon_device_m_gamepad", "PRINCIPLE");
                    break;
                case "PC":
                    uiData.extension.source_icon_url = ResourceHelper.GetResourcePathLiveTV("i_icon_device_m_pc", "PRINCIPLE");
                    break;
                case "DISC_PLAYER":
                    uiData.extension.source_icon_url = ResourceHelper.GetResourcePathLiveTV("i_icon_device_m_blueray", "PRINCIPLE");
                    break;
                case "HOME_THEATER":
                    uiData.extension.source_icon_url = ResourceHelper.GetResourcePathLiveTV("i_icon_device_m_tvhometheater", "PRINCIPLE");
                    break;
                case "CABLE_BOX":
                    uiData.extension.source_icon_url = ResourceHelper.GetResourcePathLiveTV("i_icon_device_m_cablebox", "PRINCIPLE");
                    break;
            }
        }
    }
}
