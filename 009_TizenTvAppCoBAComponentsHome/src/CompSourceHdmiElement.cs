/*
 * Builds the UI JSON for one HDMI source tile on the home screen. It picks a preview,
 * movable-launcher or plain-launcher layout from the parent component's state. UpdateIconPath
 * resolves the icon paths first; Update then fills a SourceCommonData with title, subtitle, icons
 * and power state. Update finally stores UIJson, rawTitle and title on the base class. On models
 * with four-HDMI multiview, the element also subscribes to Show/Hide events. When the multiview
 * component's visibility changes, it re-renders itself so a bottom badge icon follows that
 * visibility.
 */
using System;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.Service.CoBA.Common;
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.Core.Mask;
using System.Linq;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    internal class CompSourceHdmiElement : CompSourceElementBase, IComponentListener
    {
        /// <summary>
        /// The listener is subscribed and unsubscribed with the same mask, so both calls must keep
        /// using this field.
        /// </summary>
        private readonly uint mask = (uint)(EventType.Show | EventType.Hide);
        /// <summary>
        /// Last known visibility of the multiview component, copied into bottom_badge_icon on each
        /// Update.
        /// </summary>
        private bool previousBottomBadgeIcon = false;
        /// <summary>
        /// Null until IsSupportBottomBadgeIcon is first read; the result is cached for the
        /// element's lifetime.
        /// </summary>
        private bool? isSupportBottomBadgeIcon = null;

        public CompSourceHdmiElement(Entity entity) : base(entity, true)
        {
        }

        public override void OnExit()
        {
            base.OnExit();
            // Unsubscribes only if the cached support flag is true, which matches the condition
            // used when subscribing.
            UnregisterComponentListener();
        }

        public override void RegisterEvent()
        {
            base.RegisterEvent();
            CreateCurrentSourceMonitor();
            RegisterComponentListener();
        }

        public override bool Update(CurrentSourceState currentSourceState)
        {
            var info = parent.SourceInfo;
            UpdateIconPath();

            // Movable is computed once and reused for the title, icon, power-state and layout
            // choices below.
            var movable = CompSourceCommon.IsMovableState(parent.IsOriginalComponent(), parent);

            ResourceSource.SourceCommonData resource = new ResourceSource.SourceCommonData();
            resource.current_source = IsCurrentSource(currentSourceState);
            resource.source = info.SourceType.ToString();

            resource.connection_state = info.ConnectionState;

            // The receiver-style title needs all five conditions: an original component, not
            // movable, a device present (NoDevice bit clear), a parent CompSourceHdmi asking for
            // it, and a detected name.
            if (
                (parent.IsOriginalComponent() == true) &&
                (movable == false) &&
                ((info.Conditions & SourceCondition.NoDevice) == 0) &&
                ((parent as CompSourceHdmi)?.IsShowReceiverTitle == true) &&
                info.DetectedName != null
               )
            {
                // The detected name is inserted into a localized template, and the same string is
                // kept as prefixTitle; the else branch resets prefixTitle to null.
                resource.title = string.Format(ResourceHelper.Text("TV_SID_SOURCE_MIX_CASEP_EXTERNAL_DEVICE_WITH"), info.DetectedName);
                prefixTitle = resource.title;
            }
            else
            {
                resource.title = info.EditName ?? info.DetectedName;

                if (info.SourceCategory == SourceCategory.EXTERNAL && (info.Conditions & SourceCondition.Active) == SourceCondition.Active)
                {
                    // For an active external source, a connected device shows its edited name.
                    // Both the name "PC" and the disconnected state yield a null title.
                    resource.title = (info.Conditions & SourceCondition.Connected) == SourceCondition.Connected ? (info.EditName == "PC" ? null : info.EditName) : null;
                    FSLogger.InfoC("Update title. " + resource.title);
                }
                prefixTitle = null;
            }

            resource.subtitle = GetUSBHubCableSubtitle(info.SourceType);

            if ((info.Conditions & SourceCondition.ConnectedToPC) == SourceCondition.ConnectedToPC)
            {
                // The ConnectedToPC condition overrides the source-type string set earlier, so the
                // resource templates can render a PC variant.
                resource.source = SourceCondition.ConnectedToPC.ToString();
            }

            UpdateBottomBadgeIcon(ref resource);

            if (parent.IsOriginalComponent() || movable)
            {
                var sourceCategory = SourceManager.GetInstance().SourceCategory(info);
                var prepareCondition = sourceCategory != SourceCategory.None && sourceCategory != SourceCategory.Unknown;
                var isExtHub = (sourceCategory == SourceCategory.ExternalHub);
                var fromHotplug = (parent as CompSourceHdmi)?.FromHotplug == true;

                // Movable tiles always use the plain source icon. Otherwise the launcher focused
                // icon is preferred, falling back to the source icon when it is null.
                resource.focused_icon = movable ? sourceIconPath : (launcherFocusedIconPath ?? sourceIconPath);
                resource.unfocused_icon = GetPrincipleDeviceIcon(resource.focused_icon);
                if (CompSourceCommon.IsNoHdmiIdent == true)
                {
                    resource.power_state = Convert.ToInt32(info.PowerState);
                }
                else
                {
                    // With HDMI identification available, the power state is forced Off whenever
                    // the category is None or Unknown, or when it is ExternalHub. For example, an
                    // ExternalHub source reporting On is still rendered as Off.
                    resource.power_state =
                        prepareCondition == false ? Convert.ToInt32(SourcePowerState.Off) : // no prepared
                        isExtHub == true ? Convert.ToInt32(SourcePowerState.Off) : // external Hub NOT support power off
                        Convert.ToInt32(info.PowerState);
                }
                // from_hotplug is true only when both movable and the parent's FromHotplug flag
                // are true.
                resource.from_hotplug = (movable == true && fromHotplug == true);
                FSLogger.ErrorC($"  isMovable:{(movable == true ? "T" : "F")}   FromHotplug:{(fromHotplug == true ? "T" : "F")}   result:{(resource.from_hotplug == true ? "T" : "F")}");
                resource.icon_fit = NeedToFit(resource.focused_icon);
                // The colour chip is only requested when the icon is not fitted to the tile.
                resource.bg_colorchip = resource.icon_fit == false ? "CC_Home_Device" : null;


                UIJson = movable ? ResourceSource.SourceLauncherMovable(resource) : ResourceSource.SourcePreview(resource);
            }
            else
            {
                // Non-original, non-movable tiles are launchers; CheckNoTitle picks the icon-only
                // layout or the titled layout.
                bool noTitle = CheckNoTitle();
                resource.focused_icon = launcherFocusedIconPath;
                resource.unfocused_icon = launcherUnfocusedIconPath;

                UIJson = ResourceSource.SourceLauncher(resource, noTitle ? ResourceSource.ComponentType.SourceLauncherIcon : ResourceSource.ComponentType.SourceLauncher);
            }

            // These two steps run after UIJson is set, and title is then extracted from that JSON.
            UpdateDefaultFocus();
            UpdateMSLayer();
            FSLogger.InfoC(UIJson);
            rawTitle = ResourceSource.SourceRawTitle(resource, ResourceSource.ComponentType.SourceLauncher);
            FSLogger.InfoC($"ID: [{parent.ID}]   rawTitle: [{rawTitle}]");

            title = CompSourceCommon.ExtractTitle(parent.ID, UIJson, parent.SourceInfo.SourceType.ToString());

            return true;
        }

        public override void UpdateIconPath()
        {
            var info = parent.SourceInfo;
            var movable = CompSourceCommon.IsMovableState(parent.IsOriginalComponent(), parent);

            try
            {
                CompSourceCommon.CoordinateIconPath(info, out Tuple<string, string, string> iconPaths);
                // An explicit IconPath on the source info takes precedence over the coordinated
                // default.
                sourceIconPath = info.IconPath ?? iconPaths?.Item1;

                if ((IsSupportMSLayer == false) && sourceIconPath?.Contains("i_icon_device_m_hdmi") == true)
                {
                    // Without MS layer support, everything after the base HDMI icon name is
                    // dropped. For example, ".../i_icon_device_m_hdmi_2.svg" becomes
                    // ".../i_icon_device_m_hdmi.svg".
                    sourceIconPath = sourceIconPath.Substring(0, sourceIconPath.IndexOf("i_icon_device_m_hdmi")) + "i_icon_device_m_hdmi.svg";
                }

                launcherFocusedIconPath = iconPaths?.Item2 ?? sourceIconPath;

                // The unfocused launcher icon is refreshed only for launcher tiles; otherwise its
                // previous value is kept.
                if ((parent.IsOriginalComponent() || movable) == false)
                {
                    launcherUnfocusedIconPath = GetPrincipleDeviceIcon(iconPaths?.Item3) ?? launcherFocusedIconPath;
                }
                FSLogger.InfoC($"[{parent.ID}] {sourceIconPath} | {launcherFocusedIconPath} | {launcherUnfocusedIconPath}");
            }
            catch (Exception ex)
            {
                // Any failure clears all three paths, so Update then works with null icons instead
                // of stale ones.
                FSLogger.ErrorC($"[{parent.ID}] Exception: {ex.Message}");
                sourceIconPath = null;
                launcherFocusedIconPath = null;
                launcherUnfocusedIconPath = null;
            }
        }

        private bool CheckNoTitle()
        {
            //  If title is none on Preview, it can move to be launcher without title.
            //  But it need to be changed to have title if component meet one of a condition below.
            //  1) Source type is changed to have a original icon.
            //  2) User edit name.
            bool noTitle = (parent.SourceInfo.Conditions & SourceCondition.SubTitle) == SourceCondition.SubTitle;
            // Icons count as available only when the Icon condition is set and both launcher icon
            // paths are non-empty.
            bool availableIcons = ((parent.SourceInfo.Conditions & SourceCondition.Icon) == SourceCondition.Icon
                && (string.IsNullOrEmpty(parent.SourceInfo.LauncherFocusedIconPath) == false)
                && (string.IsNullOrEmpty(parent.SourceInfo.LauncherUnfocusedIconPath) == false));

            // A null IconPath gives null here, which does not equal false, so the icon is treated
            // as unchanged.
            var isChangedIcon = parent.SourceInfo.IconPath?.Equals(parent.SourceInfo.OrgIconPath) == false;

            ResourceSource.EditMenuItem editType = CompSourceCommon.ConvertSourceDeviceTypeToMenuItem(parent.SourceInfo.SourceCategory.ToString());
            var isEditedName = CompSourceCommon.IsUserEditedSource(parent.SourceInfo, editType);
            // For example, a changed icon plus a user-edited name returns false, so the title is
            // shown even when the SubTitle condition is set.
            if (isChangedIcon && (isEditedName || availableIcons))
            {
                return false;
            }

            return noTitle || availableIcons;
        }

        public override List<string> GetInterestAPPIDs()
        {
            return new List<string>
            {
                "org.tizen.tv-viewer",
                "org.tizen.epg",
                "org.tizen.schedule-manager",
                "com.quavilor.tv.hdmi-troubleshooting"
            };
        }

        private bool IsSupportBottomBadgeIcon
        {
            get
            {
                // The first read fixes support for the lifetime of this element. It also seeds
                // previousBottomBadgeIcon from the current visibility of the multiview sibling
                // under the same parent, defaulting to false if that sibling is not found.
                if (isSupportBottomBadgeIcon.HasValue == false)
                {
                    if (CompSourceMultiviewCommon.IsSupport4HdmiMultiView)
                    {
                        switch (parent.SourceInfo.SourceType)
                        {
                            case SourceType.HDMI1:
                            case SourceType.HDMI2:
                            case SourceType.HDMI3:
                            case SourceType.HDMI4:
                            case SourceType.HDMI1_DVI:
                                {
                                    isSupportBottomBadgeIcon = true;
                                    previousBottomBadgeIcon = (parent.Parent?.ChildAll()?.Where(comp => comp.ID == Globals.CLASS_ID_EXTERNAL_MLED_MULTIVIEW)?.FirstOrDefault())?.Visible ?? false;
                                    break;
                                }
                            default:
                                {
                                    isSupportBottomBadgeIcon = false;
                                    break;
                                }
                        }
                    }
                    else
                    {
                        isSupportBottomBadgeIcon = false;
                    }
                }

                return isSupportBottomBadgeIcon.Value;
            }
        }

        private void RegisterComponentListener()
        {
            // Subscription happens only when the badge is supported, so non-HDMI sources and
            // models without four-HDMI multiview receive no Show/Hide events.
            if (this.IsSupportBottomBadgeIcon)
            {
                ComponentObserver.GetInstance().SubscribeListener(this, mask);
            }
        }

        private void UnregisterComponentListener()
        {
            if (this.IsSupportBottomBadgeIcon)
            {
                ComponentObserver.GetInstance().UnsubscribeListener(this, mask);
            }
        }

        private void UpdateBottomBadgeIcon(ref ResourceSource.SourceCommonData previewData)
        {
            if (this.IsSupportBottomBadgeIcon)
            {
                FSLogger.DebugC($"MledMultiview: {(this.previousBottomBadgeIcon ? "T" : "F")}");
                // Unsupported sources leave bottom_badge_icon at its default value.
                previewData.bottom_badge_icon = this.previousBottomBadgeIcon;
            }
        }

        public bool OnCompPreCondition(CompEventType eventType, object obj)
        {
            bool? previousVisible = null;
            // Events are matched by the parent component of the element passed in; events from
            // other components leave previousVisible null and are ignored.
            Component component = (obj as Element)?.Parent as Component;
            if (component?.ID == Globals.CLASS_ID_EXTERNAL_MLED_MULTIVIEW)
            {
                FSLogger.DebugC($"{FSLogger.GetEnumName(eventType)}|{component.ID}");
                switch (eventType)
                {
                    case CompEventType.Show:
                        previousVisible = true;
                        break;
                    case CompEventType.Hide:
                        previousVisible = false;
                        break;
                }
            }

            // Re-rendering happens only on an actual change. Repeated Show events while already
            // visible do nothing.
            if (previousVisible.HasValue && previousVisible != this.previousBottomBadgeIcon)
            {
                FSLogger.DebugC($"Update MledMultiview: {(previousVisible.Value ? "T" : "F")}");
                this.previousBottomBadgeIcon = previousVisible.Value;
                // The parameterless Update and parent.UpdateItem are called so the new badge value
                // reaches the displayed item.
                this.Update();
                this.parent.UpdateItem();
            }
            // Always returns false from the pre-condition hook, whatever the event.
            return false;
        }

        public void OnCompPostCondition(CompEventType eventType, object obj)
        {
        }

        public void OnCompNotify(CompNotifyType notifyType, object obj)
        {
        }
    }
}
