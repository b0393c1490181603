/*
 * Builds the launcher tile for a live TV source. Update copies the parent CompLiveTV's parameter
 * and fills a UIDataLauncher with source, title and movable state. A per-source handler then adds
 * icon and subtitle, and the result is serialized into UIJson. The last built data is kept in
 * savedLauncherData so later callbacks can patch it. For RF the subtitle may be computed on a
 * background task; the result is posted back through FSEventManager into ReadyToUpdateSubtitle,
 * which rebuilds UIJson and asks the parent to refresh, while a change in antenna count reruns the
 * whole Update.
 */
using System;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Component = Tizen.TV.Service.CoBA.Core.Component;
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.Service.CoBA.BPI;
using static Tizen.TV.Service.CoBA.Common.FSLogger;
using Tizen.TV.Broadcast.TVService.Types;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    public class CompLiveTVElement : Tizen.TV.Service.CoBA.BPI.Element
    {
        /// <summary>
        /// Replaced by the parent's Param on every Update, so the constructor argument only lasts
        /// until the first Update.
        /// </summary>
        public LiveTVParameter Param = null;
        /// <summary>
        /// Parent seen as a Component, or null if the parent entity is not one; Update further
        /// requires it to be a CompLiveTV.
        /// </summary>
        public Component ParentComp = null;
        /// <summary>
        /// Last data sent to the UI. The RF path compares against its title and reuses its
        /// subtitle, and the subtitle callback edits it in place before regenerating UIJson. It
        /// starts as an empty UIDataLauncher, so the first RF Update compares against that default
        /// title.
        /// </summary>
        UIDataLauncher savedLauncherData = new UIDataLauncher();

        public CompLiveTVElement(Entity parent, LiveTVParameter param) : base(parent)
        {
            Param = param;
            ParentComp = parent as Component;
        }

        ~CompLiveTVElement()
        {
        }

        /// <summary>
        /// Rebuilds the tile from scratch on each call. Source and title are set generically first;
        /// RF, TVKey and the four STB-type sources then add or overwrite fields, and any other
        /// source keeps only the generic ones.
        /// </summary>
        public override void Update()
        {
            using (new CheckTime("LiveTV::Update [IsVirtual: " + ParentComp.IsVirtual + "]"))
            {
                CompLiveTV parent = ParentComp as CompLiveTV;
                // Only a CompLiveTV parent carries the Param this element needs, so any other
                // parent is treated as a hard error.
                if (parent == null)
                {
                    throw new Exception("parent is null");
                }

                Param = parent.Param;

                UIDataLauncher dataLauncher = new UIDataLauncher();
                dataLauncher.is_moveable = IsMovableState();
                dataLauncher.source = Param.Source.ToString();
                dataLauncher.title = LiveTVUtil.GetSourceText(Param.Source, Param.HdmiPort, Param.MbrIndex, true);
                ErrorC("%s1, %d1, %d2 => %s2, %s3", Param.Source.GetEnumName(), Param.HdmiPort, Param.MbrIndex, dataLauncher.source, dataLauncher.title);
                switch (Param.Source)
                {
                    case ParamSource.RF:
                        SetLauncherDataRF(ref dataLauncher);
                        break;
                    case ParamSource.TVKey:
                        SetLauncherDataTvKey(ref dataLauncher);
                        break;
                    case ParamSource.HDMI:
                    case ParamSource.RVU:
                    case ParamSource.AV:
                    case ParamSource.COMP:
                        SetLauncherDataSTB(ref dataLauncher);
                        break;
                }
                // Saved before serializing so the next RF Update and the subtitle and antenna
                // callbacks work from what is currently on screen.
                savedLauncherData = dataLauncher;
                this.UIJson = ResourceLiveTV.GenerateLauncherIcon(savedLauncherData);
            }
        }

        /// <summary>
        /// The tile counts as movable only while the parent waits for a user response; that flag
        /// decides which icon the STB and TVKey handlers pick.
        /// </summary>
        bool IsMovableState()
        {
            if (ParentComp.GetStatus() == Component.Status.WaitingForUserResponse)
            {
                DebugC("%s1 is MovableState.", ParentComp.ID);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Picks the focused icon from the source manager's SourceInfo, returning null for no icon.
        /// A customized icon (IconPath set and different from OrgIconPath) is returned when
        /// movable; when not movable it suppresses any icon unless the source is property-based and
        /// not edited. Otherwise a brand logo (LauncherFocusedIconPath) is used when present,
        /// replaced by IconPath when movable, and with no brand logo only a movable tile gets
        /// IconPath.
        /// </summary>
        private string GetLogoIconPath(string sourceName, bool isMovable)
        {
            SourceManager.GetInstance().GetSourceInfo(LiveTVUtil.GetSourceIDForSourceManager(Param.Source, Param.HdmiPort, Param.MbrIndex), out SourceInfo info);

            ErrorC("[Check SourceInfo] Conditions:%s1, IconPath:%s2, OrgIconPath:%s3", info?.Conditions.GetEnumName(), info?.IconPath, info?.OrgIconPath);

            if (info != null)
            {
                // A null IconPath yields null rather than false here, so it skips this block and
                // goes straight to the brand-logo check.
                if (info.IconPath?.Equals(info.OrgIconPath) == false)
                {
                    if (isMovable)
                    {
                        return info.IconPath;
                    }
                    // Example: not movable with Conditions holding PropertyBased but not Edited
                    // falls through to the brand-logo check; without PropertyBased, or with
                    // Edited, no icon is returned.
                    if (!info.Conditions.HasFlag(SourceCondition.PropertyBased) || info.Conditions.HasFlag(SourceCondition.Edited))
                    {
                        return null;
                    }
                }

                bool hasBrandLogo = !string.IsNullOrEmpty(info.LauncherFocusedIconPath);
                FSLogger.DebugC("[Check Brand Logo] %s1 => %s2", sourceName, hasBrandLogo.ToString());
                if(hasBrandLogo)
                {
                    FSLogger.DebugC("[Set Brand Logo Image Path] - [%s1]", isMovable ? info.IconPath : info.LauncherFocusedIconPath);
                    return isMovable ? info.IconPath : info.LauncherFocusedIconPath;
                }
                else if(isMovable)
                {
                    FSLogger.InfoC("isMovable [%s1] hasBrandLogo [%s2]. return %s3", isMovable.ToString(), hasBrandLogo.ToString(), info.IconPath);
                    return info.IconPath;
                }
            }
            else
            {
                ErrorC("Cannot find - [%s1]", sourceName);
            }
            return null;
        }

        // STB
        private void SetLauncherDataSTB(ref UIDataLauncher launcherData)
        {
            // Without a title nothing is filled, so focused_icon and source_category stay unset.
            if (launcherData.title != null)
            {
                launcherData.focused_icon = GetLogoIconPath(launcherData.title, launcherData.is_moveable);

                // The source info is looked up again here rather than shared with GetLogoIconPath;
                // a missing entry leaves source_category null.
                SourceManager.GetInstance().GetSourceInfo(LiveTVUtil.GetSourceIDForSourceManager(Param.Source, Param.HdmiPort, Param.MbrIndex), out SourceInfo info);
                launcherData.source_category = info?.SourceCategory.ToString();
                InfoC("source category: %s1", launcherData.source_category);
            }
        }

        /// <summary>
        /// Passed as a callback to GetAntennaCountForKOR in the RF path. It rebuilds the whole tile
        /// and pushes it to the parent, but only while the parent is valid.
        /// </summary>
        private void OnAntennaCountChanged(int count)
        {
            DebugC("OnAntennaCountChanged %d1 (valid: %s1)", count, ParentComp.Valid ? "true" : "false");
            if (ParentComp.Valid)
            {
                Update();
                ParentComp.UpdateItem();
            }
        }

        /// <summary>
        /// Runs from the event posted by GetSubtitle after a lazy lookup. It patches only the
        /// subtitle of the saved data, so the rest of the tile stays as last built; nothing changes
        /// when the subtitle is equal or the parent is no longer valid.
        /// </summary>
        private void ReadyToUpdateSubtitle(string subtitle)
        {
            DebugC("ReadyToUpdateSubtitle to %s1 (ParentComp.Valid: %s2)", subtitle, ParentComp.Valid ? "true" : "false");
            if (savedLauncherData.subtitle != subtitle && ParentComp.Valid)
            {
                savedLauncherData.subtitle = subtitle;
                this.UIJson = ResourceLiveTV.GenerateLauncherIcon(savedLauncherData);
                ParentComp.UpdateItem();
            }
            else
            {
                DebugC("subtitle is already updated [%s1]", subtitle);
            }
        }

        // TVKEY
        private void SetLauncherDataTvKey(ref UIDataLauncher launcherData)
        {
            // Direct cast, relying on Update having already checked that the parent is a
            // CompLiveTV.
            CompLiveTV entity = (CompLiveTV)ParentComp;
            // Without an operator name the tile keeps the generic source and title set in Update.
            if (entity?.TVKeyOperatorName != null)
            {
                DebugC("Set LiveTV element to TVKey [%s1, %s2, %s3]", entity?.TVKeyOperatorName, entity?.TVKeyOperatorLogo, entity?.TVKeyOperatorSourceLogo);
                launcherData.source = "TVKEY";
                launcherData.title = (entity?.TVKeyOperatorName);
                // Subtitle cleared so the operator name stands alone on the tile.
                launcherData.subtitle = null;
                // A movable tile prefers the operator's source logo; lacking one, it loses
                // movability and shows the plain operator logo, as a non-movable tile does.
                if (launcherData.is_moveable)
                {
                    if (string.IsNullOrEmpty(entity?.TVKeyOperatorSourceLogo))
                    {
                        launcherData.is_moveable = false;
                        launcherData.focused_icon = entity?.TVKeyOperatorLogo;
                    }
                    else
                    {
                        launcherData.focused_icon = entity?.TVKeyOperatorSourceLogo;
                    }
                }
                else
                {
                    launcherData.focused_icon = entity?.TVKeyOperatorLogo;
                }
            }
            else
            {
                FSLogger.Error("TVKeyOperatorName is null");
            }
        }

        // RF

        void SetLauncherDataRF(ref UIDataLauncher launcherData)
        {
            // Digital country code 8 gets a fixed combo-mode suffix as subtitle; for other codes
            // the code and the antenna count decide whether a subtitle is shown at all.
            int digitalCountryCode = LiveTVUtil.GetDigitalCountryCode();
            if (digitalCountryCode == 8)
            {
                DebugC("[DigitalCountryCode] %d1", digitalCountryCode);
                launcherData.subtitle = "& " + ResourceLiveTV.Text(ResourceLiveTV.TextType.COMBO_MODE);
            }
            else
            {
                // Also registers OnAntennaCountChanged, so a later count change reruns Update.
                int antennaCount = LiveTVUtil.GetAntennaCountForKOR(OnAntennaCountChanged);
                DebugC("[DigitalCountryCode] %d1, [AntennaCount] %d2", digitalCountryCode, antennaCount);
                // Equivalent to a code other than 2 or more than one antenna. With code 2 and one
                // antenna the subtitle stays unset; with code 2 and two antennas, or any other
                // code, it is computed.
                if ((digitalCountryCode != 2) || (digitalCountryCode == 2 && antennaCount > 1))
                {
                    // GetSubtitle takes the code inside an object array and reads only slot 0.
                    object[] param = new object[2];
                    param[0] = digitalCountryCode;
                    // When the title changed since the last build the old subtitle no longer fits,
                    // so the new one is computed synchronously here.
                    if (savedLauncherData != null && launcherData.title != savedLauncherData.title)
                    {
                        launcherData.subtitle = GetSubtitle(param, false);
                        InfoC("livetv tile is changed. Update subtitle [%s1]", launcherData.subtitle);
                    }
                    else
                    {
                        // Otherwise the previous subtitle is shown at once and the current one is
                        // computed on a background task; GetSubtitle posts a correction only if it
                        // differs.
                        launcherData.subtitle = savedLauncherData?.subtitle;
                        InfoC("lazy update. use prev subtitle [%s1]", launcherData.subtitle);
                        FSParallelThread.Task(o => { GetSubtitle(param, true); return null; }, null, false, 5000);
                    }
                }
            }
        }

        /// <summary>
        /// Maps the RF tune mode to subtitle text. Air uses a Live TV label for the listed country
        /// codes and an Air label for others, Cable a Cable label, and Satellite a name from the
        /// service mode; any other antenna mode gives an empty string. Example: Air with code 34
        /// yields the Live TV text, Air with code 5 the Air text.
        /// </summary>
        string GetSubtitle(object obj, bool lazyUpdate)
        {
            object[] param = (object[])obj;
            int digitalCountryCode = (int)param[0];
            Tizen.TV.Broadcast.TVService.Types.TvMode tvMode;
            Singleton<TVServiceManager>.GetInstance().GetTvModeForSourceChange(TVSourceType.RF, out tvMode);

            Tizen.TV.Broadcast.TVService.Types.AntennaMode antennaMode = tvMode.antennaMode;
            Tizen.TV.Broadcast.TVService.Types.ServiceMode serviceMode = tvMode.serviceMode;
            InfoC("[antennaMode] %s1, [serviceMode] %s2, [digitalCountryCode] %d1", antennaMode.GetEnumName(), serviceMode.GetEnumName(), digitalCountryCode);

            string newtitle = "";
            switch (antennaMode)
            {
                case AntennaMode.Air:
                    switch (digitalCountryCode)
                    {
                        case 0:
                        case 1:
                        case 2:
                        case 34:
                        case 44:
                        case 50:
                        case 63:
                        case 64:
                        case 65:
                        case 67:
                        case 69:
                        case 71:
                        case 72:
                        case 73:
                        case 74:
                        case 80:
                        case 87:
                            newtitle = ResourceLiveTV.Text(ResourceLiveTV.TextType.TV_SID_EDEN_LIVE_TV);
                            break;
                        default:
                            newtitle = ResourceLiveTV.Text(ResourceLiveTV.TextType.Air);
                            break;
                    }
                    break;
                case AntennaMode.Cable:
                    newtitle = ResourceLiveTV.Text(ResourceLiveTV.TextType.Cable);
                    break;
                case AntennaMode.Satellite:
                    newtitle = SatelliteServiceName(serviceMode, digitalCountryCode);
                    break;
            }
            InfoC("LiveTV subtitle [%s1]", newtitle);
            // With lazyUpdate a changed result is also posted through FSEventManager so
            // ReadyToUpdateSubtitle applies it; the synchronous caller only uses the return value.
            if (lazyUpdate && savedLauncherData.subtitle != newtitle)
            {
                FSEventManager.Send(o =>
                {
                    ErrorC("Update LiveTV subtitle [%s1 -> %s2]", savedLauncherData.subtitle, newtitle);
                    ReadyToUpdateSubtitle(newtitle);
                });
            }
            return newtitle;
        }

        /// <summary>
        /// Maps a satellite service mode to its label text; unknown, none, default and several
        /// other modes fall back to the generic Satellite text. Only ARIB_BSCS_930_SAME_POS also
        /// depends on the country code: 14 and 42 pick their own variants, and any other code gets
        /// the plain same-position text.
        /// </summary>
        private string SatelliteServiceName(ServiceMode serviceMode, int digitalCountryCode)
        {
            switch (serviceMode)
            {
                case ServiceMode.Unknown:
                case ServiceMode.NONE1:
                case ServiceMode.NONE2:
                    return ResourceLiveTV.Text(ResourceLiveTV.TextType.Satellite);
                case ServiceMode.ARIB_BSCS_930:
                case ServiceMode.CS_PREMIUM_JP_950:
                    return ResourceLiveTV.Text(ResourceLiveTV.TextType.CS);
                case ServiceMode.ARIB_BSCS_930_CONSOLLIDATED:
                    return ResourceLiveTV.Text(ResourceLiveTV.TextType.BS_CS_CONSOLLIDATED);
                case ServiceMode.ARIB_BSCS_930_345:
                    return ResourceLiveTV.Text(ResourceLiveTV.TextType.CS_345);
                case ServiceMode.ARIB_BSCS_930_RESTRICTED:
                    return ResourceLiveTV.Text(ResourceLiveTV.TextType.CS_RESTRICTED);
                case ServiceMode.ARIB_BSCS_930_SAME_POS:
                    if (digitalCountryCode == 14)
                        return ResourceLiveTV.Text(ResourceLiveTV.TextType.CS_SAME_POSITION_BR);
                    else if (digitalCountryCode == 42)
                        return ResourceLiveTV.Text(ResourceLiveTV.TextType.CS_SAME_POSITION_EU);
                    else
                        return ResourceLiveTV.Text(ResourceLiveTV.TextType.CS_SAME_POSITION);
                case ServiceMode.ARIB_CLASS_BS:
                    return ResourceLiveTV.Text(ResourceLiveTV.TextType.SATELLITE_BS);
                case ServiceMode.ARIB_CLASS_CS110:
                    return ResourceLiveTV.Text(ResourceLiveTV.TextType.SATELLITE_CS_110);
                case ServiceMode.ARIB_CLASS_CS110_RESTRICTED:
                    return ResourceLiveTV.Text(ResourceLiveTV.TextType.SATELLITE_CS_110_RESTRICTED);
                case ServiceMode.ARIB_CLASS_CS110_345:
                    return ResourceLiveTV.Text(ResourceLiveTV.TextType.SATELLITE_CS_345);
                case ServiceMode.ARIB_CLASS_CS110_SAME_POS:
                    return ResourceLiveTV.Text(ResourceLiveTV.TextType.SATELLITE_CS_SAME_POSITION);
                case ServiceMode.DEFAULT:
                case ServiceMode.SATELLITE_MEXICO:
                case ServiceMode.SATELLITE_NORWAY:
                case ServiceMode.SATELLITE_TURKEY:
                    return ResourceLiveTV.Text(ResourceLiveTV.TextType.Satellite);
                case ServiceMode.DVBS:
                    return ResourceLiveTV.Text(ResourceLiveTV.TextType.SATELLITE_DVBS);
                case ServiceMode.Freesat:
                    return ResourceLiveTV.Text(ResourceLiveTV.TextType.SID_FREESAT);
                case ServiceMode.ARIB_SKY_PERFECTV_500_64:
                    return ResourceLiveTV.Text(ResourceLiveTV.TextType.SATELLITE_JCSAT);
                case ServiceMode.ARIB_SKY_PERFECTV_124_128:
                    return ResourceLiveTV.Text(ResourceLiveTV.TextType.SATELLITE_PERFECT_SKYHD);
                case ServiceMode.DISHTV_37:
                    return ResourceLiveTV.Text(ResourceLiveTV.TextType.SATELLITE_DISH_TV_37W);
                case ServiceMode.DISHTV_83:
                    return ResourceLiveTV.Text(ResourceLiveTV.TextType.SATELLITE_DISH_TV_83W);
                case ServiceMode.ARIB_DTV_SKY_PERFECTV_CLASS:
                case ServiceMode.ARIB_SKY_PERFECTVPLAY_110:
                case ServiceMode.ARIB_SKY_PERFECTVPLAY_110_SAME_POS:
                    return ResourceLiveTV.Text(ResourceLiveTV.TextType.Satellite);
                case ServiceMode.SATELLITE_OPERATOR_1:
                    return ResourceLiveTV.Text(ResourceLiveTV.TextType.SATELLITE_OPERATOR_1);
                case ServiceMode.SATELLITE_OPERATOR_2:
                    return ResourceLiveTV.Text(ResourceLiveTV.TextType.SATELLITE_OPERATOR_2);
                case ServiceMode.SATELLITE_OPERATOR_3:
                    return ResourceLiveTV.Text(ResourceLiveTV.TextType.SATELLITE_OPERATOR_3);
                case ServiceMode.SATELLITE_OPERATOR_4:
                    return ResourceLiveTV.Text(ResourceLiveTV.TextType.SATELLITE_OPERATOR_4);
                case ServiceMode.SATELLITE_OPERATOR_5:
                    return ResourceLiveTV.Text(ResourceLiveTV.TextType.SATELLITE_OPERATOR_5);
                case ServiceMode.SATELLITE_OPERATOR_6:
                    return ResourceLiveTV.Text(ResourceLiveTV.TextType.SATELLITE_OPERATOR_6);
                case ServiceMode.SATELLITE_OPERATOR_7:
                    return ResourceLiveTV.Text(ResourceLiveTV.TextType.SATELLITE_OPERATOR_7);
                case ServiceMode.SATELLITE_OPERATOR_8:
                    return ResourceLiveTV.Text(ResourceLiveTV.TextType.SATELLITE_OPERATOR_8);
                case ServiceMode.SATELLITE_REGION_1:
                    return ResourceLiveTV.Text(ResourceLiveTV.TextType.SATELLITE_REGION_1);
                case ServiceMode.SATELLITE_REGION_2:
                    return ResourceLiveTV.Text(ResourceLiveTV.TextType.SATELLITE_REGION_2);
                case ServiceMode.SATELLITE_REGION_3:
                    return ResourceLiveTV.Text(ResourceLiveTV.TextType.SATELLITE_REGION_3);
                case ServiceMode.SATELLITE_REGION_4:
                    return ResourceLiveTV.Text(ResourceLiveTV.TextType.SATELLITE_REGION_4);
                case ServiceMode.SATELLITE_REGION_5:
                    return ResourceLiveTV.Text(ResourceLiveTV.TextType.SATELLITE_REGION_5);
                case ServiceMode.SATELLITE_REGION_6:
                    return ResourceLiveTV.Text(ResourceLiveTV.TextType.SATELLITE_REGION_6);
                case ServiceMode.SATELLITE_REGION_7:
                    return ResourceLiveTV.Text(ResourceLiveTV.TextType.SATELLITE_REGION_7);
                case ServiceMode.SATELLITE_ASTRO_108:
                    return ResourceLiveTV.Text(ResourceLiveTV.TextType.ASTRO_108);
                case ServiceMode.SATELLITE_MEASAT_91_5:
                    return ResourceLiveTV.Text(ResourceLiveTV.TextType.MEASAT_919_5);
                case ServiceMode.SATELLITE_FREETOAIR_106:
                    return ResourceLiveTV.Text(ResourceLiveTV.TextType.FREETOAIR_1065);
                case ServiceMode.SATELLITE_FREETOAIR_95:
                    return ResourceLiveTV.Text(ResourceLiveTV.TextType.FREETOAIR_95);
                case ServiceMode.SATELLITE_FREETOVIEW_101:
                    return ResourceLiveTV.Text(ResourceLiveTV.TextType.FREETOVIEW_101);
                case ServiceMode.SATELLITE_FREE_TV:
                    return ResourceLiveTV.Text(ResourceLiveTV.TextType.FREETOVIEW_131);
                case ServiceMode.SATELLITE_FREETOAIR_OTHERS:
                    return ResourceLiveTV.Text(ResourceLiveTV.TextType.FREE_TO_AIR_OTHERS);
                default:
                    return ResourceLiveTV.Text(ResourceLiveTV.TextType.Satellite);
            }
        }
    }
}
