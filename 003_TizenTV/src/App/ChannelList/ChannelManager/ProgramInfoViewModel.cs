/*
 * Fills a program-info panel from one channel item and keeps it current while that item is
 * selected. UpdateProgramInfo switches which item is observed, then UpdateUIElements rebuilds
 * every element of the panel. The private detailInfoData struct holds values that
 * UpdateAntennaInfo and UpdateStartEndInfo compute and later steps read. Because of that, those
 * two must run before the text built from them. After that, PropertyChanged events from the
 * selected item refresh only the affected elements and re-run the info area layout.
 */
using System.ComponentModel;
using System.Linq;
using System.Diagnostics;

namespace Tizen.TV.App.ChannelList.ChannelManager
{
    using ResourceUtility = Common.CLResourceUtility;

    public class ProgramInfoViewModel
    {
        /// <summary>
        /// Because DetailInfoData is a struct kept in a field, writes such as
        /// detailInfoData.AntennaName = ... change this field in place. Copying it into a local
        /// first would make those writes invisible to later steps.
        /// </summary>
        private DetailInfoData detailInfoData;

        private IProgramInfoLayout ProgramInfoLayout = null;
        private LayoutManager LayoutManager = null;
        /// <summary>
        /// The item currently shown. When it is null, the title, description and info area become
        /// empty strings, all icons are hidden and the progress bar keeps its previous value.
        /// </summary>
        private Common.ChannelItemData channelItemData = null;

        /// <summary>
        /// The layout is read from the manager once here and reused for every later update.
        /// </summary>
        public ProgramInfoViewModel(LayoutManager layoutManager)
        {
            Logger.Debug("");
            Debug.Assert(layoutManager != null);

            LayoutManager = layoutManager;
            ProgramInfoLayout = layoutManager.ProgramInfoLayout;
            Logger.Debug($"ProgramInfoLayout: {ProgramInfoLayout}");

            Debug.Assert(ProgramInfoLayout != null);
        }

        ~ProgramInfoViewModel()
        {
            Logger.Debug("");
        }

        /// <summary>
        /// AntennaName stays empty whenever a logo is shown, and MainIconPath stays null whenever
        /// ShowAntennaLogo is false.
        /// </summary>
        private struct DetailInfoData
        {
            public string AntennaName;
            public string ProgramStartEnd;
            public string MainIconPath;
            public bool ShowAntennaLogo;
        }

        /// <summary>
        /// The switch expression has no discard arm, so an IconInfoType value not listed throws
        /// SwitchExpressionException. SCENE_ADVICE and FAA share the advisory image, and
        /// SERVICE_INFO maps to the audio description image.
        /// </summary>
        public Common.CLResourceUtility.Resources ConvertIconTypeToResource(Common.IconInfoType type)
        {
            return type switch
            {
                Common.IconInfoType.ICON_INFO_TYPE_SAP => ResourceUtility.Resources.IMG_PROGRAM_SAP,
                Common.IconInfoType.ICON_INFO_TYPE_PDC => ResourceUtility.Resources.IMG_PROGRAM_PDC,
                Common.IconInfoType.ICON_INFO_TYPE_SCENE_ADVICE => ResourceUtility.Resources.IMG_PROGRAM_ADVISORY,
                Common.IconInfoType.ICON_INFO_TYPE_FAA => ResourceUtility.Resources.IMG_PROGRAM_ADVISORY,
                Common.IconInfoType.ICON_INFO_TYPE_DOLBY_VISION => ResourceUtility.Resources.IMG_PROGRAM_DOLBY_VISION,
                Common.IconInfoType.ICON_INFO_TYPE_DOLBY_ATMOS => ResourceUtility.Resources.IMG_PROGRAM_DOLBY_ATMOS,
                Common.IconInfoType.ICON_INFO_TYPE_DTS_X => ResourceUtility.Resources.IMG_PROGRAM_DTS_X,
                Common.IconInfoType.ICON_INFO_TYPE_AUDIO_LANG => ResourceUtility.Resources.IMG_PROGRAM_AUDIO_LANGUAGE,
                Common.IconInfoType.ICON_INFO_TYPE_CC_LANG => ResourceUtility.Resources.IMG_PROGRAM_CLOSED_CAPTION,
                Common.IconInfoType.ICON_INFO_TYPE_SERVICE_INFO => ResourceUtility.Resources.IMG_PROGRAM_AUDIO_DESCRIPTION,
                Common.IconInfoType.ICON_INFO_TYPE_TELETEXT => ResourceUtility.Resources.IMG_PROGRAM_TELETEXT,
                Common.IconInfoType.ICON_INFO_TYPE_3D => ResourceUtility.Resources.IMG_PROGRAM_3D,
                Common.IconInfoType.ICON_INFO_TYPE_SUPERTEXT => ResourceUtility.Resources.IMG_PROGRAM_SUPERTEXT,
                Common.IconInfoType.ICON_INFO_TYPE_SECAM => ResourceUtility.Resources.IMG_PROGRAM_SECAM,
                Common.IconInfoType.ICON_INFO_TYPE_AC4 => ResourceUtility.Resources.IMG_PROGRAM_AC4,
                Common.IconInfoType.ICON_INFO_TYPE_SHORT_FORM_ONLY => ResourceUtility.Resources.IMG_PROGRAM_SHORT_FORM,
                Common.IconInfoType.ICON_INFO_TYPE_FOLLOWING => ResourceUtility.Resources.IMG_PROGRAM_FOLLOWING,
                Common.IconInfoType.ICON_INFO_TYPE_NEW_PGM => ResourceUtility.Resources.IMG_PROGRAM_NEW,
                Common.IconInfoType.ICON_INFO_TYPE_LIVE => ResourceUtility.Resources.IMG_PROGRAM_LIVE,
                Common.IconInfoType.ICON_INFO_TYPE_HD => ResourceUtility.Resources.IMG_PROGRAM_HD,
                Common.IconInfoType.ICON_INFO_TYPE_UHD => ResourceUtility.Resources.IMG_PROGRAM_UHD,
                Common.IconInfoType.ICON_INFO_TYPE_SD => ResourceUtility.Resources.IMG_PROGRAM_SD,
                Common.IconInfoType.ICON_INFO_TYPE_ADAPTIVE => ResourceUtility.Resources.IMG_PROGRAM_ADAPTIVE,
                Common.IconInfoType.ICON_INFO_TYPE_3D_OFF => ResourceUtility.Resources.IMG_PROGRAM_3D_OFF,
                Common.IconInfoType.ICON_INFO_TYPE_3D_ON => ResourceUtility.Resources.IMG_PROGRAM_3D_ON,
                Common.IconInfoType.ICON_INFO_TYPE_HELIOS_BRIDGE => ResourceUtility.Resources.IMG_PROGRAM_HELIOS_BRIDGE,
                Common.IconInfoType.ICON_INFO_TYPE_PARTIAL => ResourceUtility.Resources.IMG_PROGRAM_PARTIAL,
                Common.IconInfoType.ICON_INFO_TYPE_60FPS => ResourceUtility.Resources.IMG_PROGRAM_FPS60,
                Common.IconInfoType.ICON_INFO_TYPE_24FPS => ResourceUtility.Resources.IMG_PROGRAM_FPS24,
                Common.IconInfoType.ICON_INFO_TYPE_HDR => ResourceUtility.Resources.IMG_PROGRAM_HDR,
                Common.IconInfoType.ICON_INFO_TYPE_HDR10_PLUS => ResourceUtility.Resources.IMG_PROGRAM_HDR10_PLUS,
                Common.IconInfoType.ICON_INFO_TYPE_HLG => ResourceUtility.Resources.IMG_PROGRAM_HLG,
                Common.IconInfoType.ICON_INFO_TYPE_SIGN_LANGUAGE => ResourceUtility.Resources.IMG_PROGRAM_SIGN_LANGUAGE,
                Common.IconInfoType.ICON_INFO_TYPE_DOLBY_AUDIO => ResourceUtility.Resources.IMG_PROGRAM_DOLBY_AUDIO,
            };
        }

        /// <summary>
        /// The old item is unsubscribed before it is replaced, so its later changes no longer reach
        /// this panel. Passing the same item twice detaches and reattaches the handler, so it is
        /// never attached twice.
        /// </summary>
        public void UpdateProgramInfo(Common.ChannelItemData newData)
        {
            if (channelItemData != null)
            {
                Logger.Debug($"Stop observing old channel: {channelItemData}");
                channelItemData.PropertyChanged -= ChannelItemPropertyChanged;
            }

            channelItemData = newData;

            if (channelItemData != null)
            {
                // An item that is not selected is still displayed but not observed, so its later
                // property changes are not reflected.
                if (channelItemData.IsSelected)
                {
                    Logger.Debug($"Start observing new channel: {channelItemData}");
                    channelItemData.PropertyChanged += ChannelItemPropertyChanged;
                }
            }

            // Runs even when newData is null, which clears the panel.
            UpdateUIElements();
        }

        private void UpdateUIElements()
        {
            Logger.Debug("START");
            Logger.Debug("UpdateAntennaInfo");
            // Must come first: OnProgramInfoChanged reads ShowAntennaLogo, and the combined info
            // text reads AntennaName, both set here.
            UpdateAntennaInfo();

            Logger.Debug("OnPRogramInfoCHanged");
            LayoutManager.OnProgramInfoChanged(detailInfoData.ShowAntennaLogo);

            Logger.Debug("UpdateTitle");
            UpdateProgramTitle();

            Logger.Debug("UpdateCombinedInfo");
            // Antenna data was already computed above, so it is not recomputed here.
            UpdateProgramCombinedInfo(withAntennaInfo: false);

            Logger.Debug("UpdateProgramDescription");
            UpdateProgramDescription();

            Logger.Debug("UpdateProgress");
            UpdateProgramProgress();

            Logger.Debug("UpdateIcons");
            UpdateProgramIcons();

            // MainIconPath was set to the virtual-channel or next-gen image path in exactly the
            // cases where ShowAntennaLogo is true.
            if (detailInfoData.ShowAntennaLogo)
            {
                Logger.Debug("Show antenna logo");
                ProgramInfoLayout.ImageBoxVirtualIcon.ResourceUrl = detailInfoData.MainIconPath;
                ProgramInfoLayout.ImageBoxVirtualIcon.Show();
            }

            // The layout is recomputed last, after every text, icon and visibility change, so it
            // measures final content.
            ProgramInfoLayout.InfoAreaLayout.UpdateLayout();
            Logger.Debug("END");
        }

        private void UpdateProgramTitle()
        {
            ProgramInfoLayout.ProgramTitle.Text = GetTitleInfo();
        }

        /// <summary>
        /// The event handler passes true so that a changed channel also refreshes the antenna name
        /// and logo flag. UpdateStartEndInfo must run before the text is built, because the text
        /// reads ProgramStartEnd.
        /// </summary>
        private void UpdateProgramCombinedInfo(bool withAntennaInfo)
        {
            if (withAntennaInfo)
            {
                UpdateAntennaInfo();
            }
            UpdateStartEndInfo();
            ProgramInfoLayout.ProgramInfoArea.Text = GetProgramInfoAreaText();
        }

        private void UpdateProgramDescription()
        {
            ProgramInfoLayout.ProgramDescription.Text = GetDetailInfo();
        }

        private void UpdateProgramIcons()
        {
            Logger.Debug($"Hide {ProgramInfoLayout.Icons.Count} icons");
            // Every slot is hidden first, so slots used by a previous channel with more icons do
            // not stay visible.
            foreach (var icon in ProgramInfoLayout.Icons)
            {
                icon?.Hide();
            }

            // A null icon list, or no current item, leaves all slots hidden.
            var icons = channelItemData != null ? Common.TVSUtil.GetCurrentProgramInfo(channelItemData.ProgramIcons).icons : null;
            if (icons == null)
            {
                Logger.Debug("No icons to update");
                return;
            }
            else
            {
                Logger.Debug($"Number of icons to update: {icons.Count}");
            }

            // The value is paired with its index so each icon fills the matching slot. For
            // example, 5 icons with NumberOfIcons = 3 fill slots 0 to 2 and stop.
            foreach (var (value, i) in icons?.Select((value, i) => (value, i)))
            {
                if (i >= ProgramInfoLayout.NumberOfIcons)
                {
                    Logger.Debug("reached the maximum number icon");
                    break;
                }

                var resource = ConvertIconTypeToResource(value);

                var icon = ProgramInfoLayout.Icons.ElementAt(i);
                // A null slot ends the loop, so it and every later slot stay hidden.
                if (icon == null)
                {
                    Logger.Debug($"icon[{i}] is null");
                    break;
                }

                icon.ResourceUrl = Common.CLResourceUtility.GetCommonIcons(resource);
                icon.Show();

                Logger.Debug($"Resource: {resource}, index: {i}");
            }
        }

        private void UpdateProgramProgress()
        {
            if (channelItemData != null)
            {
                // With no item, the bar keeps whatever value it already had.
                var progress = (int)channelItemData.Progress;
                Logger.Debug($"progress: {progress}");
                ProgramInfoLayout.ProgressBar.CurrentValue = progress;
            }
        }

        /// <summary>
        /// Joins the non-empty parts with " | ". For example, a virtual channel has an empty
        /// AntennaName, so number "7-1", name "News" and time "10:00 - 11:00" give "7-1 | News |
        /// 10:00 - 11:00".
        /// </summary>
        private string GetProgramInfoAreaText()
        {
            var programInfoAreaText = string.Empty;
            if (channelItemData != null)
            {
                var programInfoAreas = new global::System.Collections.Generic.List<string>();
                programInfoAreas.Add(detailInfoData.AntennaName);
                programInfoAreas.Add(channelItemData.ChannelNumber);
                programInfoAreas.Add(channelItemData.ChannelName);
                programInfoAreas.Add(detailInfoData.ProgramStartEnd);
                // Null or empty parts are dropped so no doubled separators appear.
                programInfoAreaText = string.Join(" | ", programInfoAreas.Where(s => !string.IsNullOrEmpty(s)));
            }
            return programInfoAreaText;
        }

        /// <summary>
        /// Returns an empty string when there is no item, and the no-information text when the
        /// item's title is null or empty.
        /// </summary>
        private string GetTitleInfo()
        {
            var title = string.Empty;
            if (channelItemData != null)
            {
                title = channelItemData.Title;
                if (string.IsNullOrEmpty(title))
                {
                    title = ChannelManagerTextResources.TextResources.Resources.SID_NO_INFORMATION;
                }
            }
            return title;
        }

        /// <summary>
        /// Same fallback rule as GetTitleInfo, applied to the program's detail text.
        /// </summary>
        private string GetDetailInfo()
        {
            var detailInfo = string.Empty;
            if (channelItemData != null)
            {
                detailInfo = channelItemData.ProgramDetailInfo;
                if (string.IsNullOrEmpty(detailInfo))
                {
                    detailInfo = ChannelManagerTextResources.TextResources.Resources.SID_NO_INFORMATION;
                }
            }
            return detailInfo;
        }

        /// <summary>
        /// Progress bar visibility is set only here. The bar is shown exactly when time info
        /// exists, so the event handler recomputes this before updating progress.
        /// </summary>
        private void UpdateStartEndInfo()
        {
            var timeInfo = channelItemData?.ProgramTimeInfo;
            if (string.IsNullOrEmpty(timeInfo))
            {
                detailInfoData.ProgramStartEnd = ChannelManagerTextResources.TextResources.Resources.COM_SID_NO_TIME_INFORMATION;
                Logger.Debug($"No time info. Hide progress bar");

                ProgramInfoLayout.ProgressBar.Hide();
            }
            else
            {
                detailInfoData.ProgramStartEnd = timeInfo;

                Logger.Debug($"Have time info. Show progress bar");
                ProgramInfoLayout.ProgressBar.Show();
            }
        }

        /// <summary>
        /// All three values are reset first, so a previous channel's name or logo cannot carry over
        /// to a channel that does not set them.
        /// </summary>
        private void UpdateAntennaInfo()
        {
            detailInfoData.MainIconPath = null;
            detailInfoData.AntennaName = string.Empty;
            detailInfoData.ShowAntennaLogo = false;

            if (channelItemData != null)
            {
                // Virtual channels take precedence. The next-gen logo needs both the cache flag
                // and the channel flag, and only the remaining case gets an antenna name. So a
                // logo and an antenna name never appear together.
                if (channelItemData.IsVirtualChannel)
                {
                    detailInfoData.MainIconPath = ResourceUtility.GetResourcePath(ResourceUtility.Resources.IMG_PROGRAM_VIRTUAL);
                    detailInfoData.ShowAntennaLogo = true;
                }
                else if (Common.TVSCache.IsATSC3CertificateSupported && channelItemData.IsATSC3Channel)
                {
                    detailInfoData.MainIconPath = ResourceUtility.GetResourcePath(ResourceUtility.Resources.IMG_PROGRAM_NEXTGEN_TV);
                    detailInfoData.ShowAntennaLogo = true;
                }
                else
                {
                    // The antenna name comes from the current antenna, not from the channel item,
                    // and is passed through GetTextFromSIDOrEnterSID.
                    detailInfoData.AntennaName = Common.Utils.GetTextFromSIDOrEnterSID(Common.TVSUtil.GetAntennaName(Common.TVSUtil.GetAntenna()));
                }
            }
        }

        #region Event Handler
        /// <summary>
        /// Selection is checked again on the sender, because an item can stop being selected while
        /// still subscribed. Property names are compared as string literals, and names not listed
        /// below are ignored.
        /// </summary>
        protected void ChannelItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Logger.Debug($"e={e.PropertyName}, sender: {sender}");

            if (sender is Common.ChannelItemData channel)
            {
                if (!channel.IsSelected)
                {
                    Logger.Debug("ChannelItem not Selected, ignore");
                    return;
                }

                if (e.PropertyName == "Title")
                {
                    Logger.Debug("Updating Title");
                    // Only the title text changes, so no layout pass is run for this case.
                    UpdateProgramTitle();
                }
                else if (e.PropertyName == "ChannelName" || e.PropertyName == "ProgramTimeInfo" || e.PropertyName == "ChannelNumber")
                {
                    Logger.Debug("Updating CombinedInfo");
                    // Time info can appear or disappear here, which shows or hides the progress
                    // bar. So progress is refreshed next, and the layout is recomputed after both.
                    UpdateProgramCombinedInfo(withAntennaInfo: true);
                    UpdateProgramProgress();
                    ProgramInfoLayout.InfoAreaLayout.UpdateLayout();
                }
                else if (e.PropertyName == "ProgramDetailInfo")
                {
                    Logger.Debug("TODO Updating description");
                    // The description is updated without a layout pass.
                    UpdateProgramDescription();
                }
                else if (e.PropertyName == "Progress")
                {
                    Logger.Debug("Updating program progress");
                    UpdateProgramProgress();
                    ProgramInfoLayout.InfoAreaLayout.UpdateLayout();
                }
                else if (e.PropertyName == "ProgramIcons")
                {
                    Logger.Debug("Updating program icons");
                    UpdateProgramIcons();
                    ProgramInfoLayout.InfoAreaLayout.UpdateLayout();
                }
            }
        }
        #endregion Event Handler
    }
}
