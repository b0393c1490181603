/*
 * Four strategies switch the TV input source, each overriding ChangeSource with the same source
 * info, a fallback name/icon pair and an optional title. The viewer strategy builds a parameter
 * dictionary, sets the Mbr activity index under a timeout, may call SetSource directly on the Eden
 * profile, then launches the tv-viewer app. The wizard strategy launches the setup wizard and then
 * hands off to the TV-service strategy, which only calls SetSource under a timeout. The
 * app-control strategy launches a content app for USB video sources; the first three throw when
 * resourceInfo is null, and later failures are logged rather than rethrown.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.Broadcast.TVService;
using Tizen.TV.Broadcast.TVService.API.Interface;
using Tizen.TV.Broadcast.TVService.Types;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.System.Mbr;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    /// <summary>
    /// Switches the source by launching the viewer app, optionally asking the TV service to set the
    /// source first.
    /// </summary>
    internal class SourceChangeViaTVViewer : SourceChangeStrategy
    {
        public override void ChangeSource(SourceInfo sourceInfo, Tuple<string, string> resourceInfo, string prefixtitle)
        {
            FSLogger.InfoC("ChangeSource - SourceChangeViaTVViewer");

            // This check sits outside every try block, so the exception reaches the caller and
            // nothing else runs.
            if (resourceInfo == null)
            {
                throw new Exception("resourceInfo is null!!!");
            }

            // Only TV sources look up the current channel; a failure here is logged and the launch
            // still goes ahead.
            if (sourceInfo.SourceType == SourceType.TV)
            {
                try
                {
                    using (var service = Singleton<TVServiceManager>.GetInstance().GetCurrentServiceData(Profile.Main))
                    {
                        // A null service falls back to Type_None, so no finish view id is written.
                        var channelType = service?.GetChannelType() ?? ChannelType.Type_None;
                        FSLogger.InfoC("Channel Type : %s1", s1: FSLogger.GetEnumName(channelType));
                        if (channelType == ChannelType.TypeAtscAir)
                            FSConfigAdapter.GetInstance().SetConfigStr(FSConfigAdapter.StrKey.Str_FinishViewId, "eden_source_button");
                    }
                }
                catch (Exception e)
                {
                    FSLogger.ErrorC("Can't determine current source is TVPlus / RF. %s1", s1: e.Message);
                }
            }

            try
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                // change_source and sourceType carry the same integer value of the SourceType
                // enum.
                param.Add("change_source", Convert.ToInt32(sourceInfo.SourceType).ToString());
                param.Add("sourceType", Convert.ToInt32(sourceInfo.SourceType).ToString());
                // The name is the first non-null of prefixtitle, EditName, DetectedName and Item1;
                // with prefixtitle and EditName null and DetectedName set, DetectedName is used.
                param.Add("sourceName", prefixtitle ?? sourceInfo.EditName ?? sourceInfo.DetectedName ?? resourceInfo?.Item1);
                param.Add("sourceIcon", sourceInfo.IconPath ?? resourceInfo.Item2);
                param.Add("mbrIndex", Convert.ToInt32(sourceInfo.MbrActivityIndex).ToString());
                // Add package name of the caller. (to home service after viewer done job)
                param.Add("__K_RELOCATE_BELOW", DB.PACKAGE_NAME);
                // Remote types other than the three in the switch leave input_type as "unknown".
                string inputType = "unknown";
                RemoteType remoteType = BPIFactory.GetInstance().RemoteType();
                switch (remoteType)
                {
                    case RemoteType.IrNative:
                        inputType = RemoteType.IrNative.ToString();
                        break;
                    case RemoteType.IrHaier:
                        inputType = RemoteType.IrHaier.ToString();
                        break;
                    case RemoteType.BT:
                        inputType = RemoteType.BT.ToString();
                        break;
                }
                param.Add("input_type", inputType);

                // Run's result is negated, so a false return is treated as a timeout; a timeout is
                // only logged and the launch continues.
                var isMbrTimeout = !FSTimeoutCall.Run<object>(o =>
                {
                    Tizen.TV.System.Mbr.Mbr.SetActivityIndex((Tizen.TV.System.Mbr.MbrActivityIndex)sourceInfo.MbrActivityIndex);
                }, null, 5000);

                if (isMbrTimeout)
                    FSLogger.ErrorC("Timeout - Mbr.SetActivityIndex");

                // Only on the Eden profile can a direct SetSource happen before the viewer is
                // launched.
                if (FSSystemProperty.IsEdenProfile)
                {
                    bool requestSource = false;
                    // Outside sidebar mode the source is always requested, and the switch banner
                    // is disabled for external, USB and mirroring categories.
                    if (!CompSourceCommon.IsSidebarMode)
                    {
                        // In case of TVSE_TAP
                        requestSource = true;

                        // add parameter to hide source bubble
                        if (sourceInfo.SourceCategory == SourceCategory.EXTERNAL
                            || sourceInfo.SourceCategory == SourceCategory.USB
                            || sourceInfo.SourceCategory == SourceCategory.Mirroring)
                        {
                            param.Add("sourceswitch_banner", "disable");
                        }
                    }
                    else
                    {
                        // check TVSE is active 
                        if (!IsTVSActive())
                        {
                            // In sidebar mode the source is requested only when IsTVSActive
                            // returns false and the stored fullscreen id is not the viewer.
                            string fullscreenId;
                            FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.Str_UIA_SW_State, out fullscreenId);
                            FSLogger.InfoC("fullscreenId[%s1]", s1: fullscreenId);
                            if (!fullscreenId.Equals("org.tizen.tv-viewer")) // TVSE is in fullscreen(resume) 
                            {
                                requestSource = true;
                            }
                        }
                    }
                    if (requestSource)
                    {
                        using (new CheckTime($"SetSource {sourceInfo.SourceType}"))
                        {
                            using (var sourceControl = TVServiceAPI.Instance().CreateSourceControl(Profile.Main))
                            {
                                string pkglist;
                                // The home service app id read from config is passed to SetSource
                                // as the app id.
                                FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.Str_HomeServiceAppId, out pkglist);
                                // The SourceType name is parsed case-insensitively into the
                                // TVService Source enum; a name with no match throws, and the
                                // catch below then skips the viewer launch.
                                var ret = sourceControl.SetSource(Enum.Parse<Tizen.TV.Broadcast.TVService.Types.Source>(sourceInfo.SourceType.ToString(), true), pkglist);
                                FSLogger.InfoC("SetSource[%s1], ret[%d1], appId[%s2]", d1: ret, s1: FSLogger.GetEnumName(sourceInfo.SourceType), s2: pkglist);
                            }
                        }
                    }
                }
                // Reached whether or not SetSource was requested, as long as nothing earlier in
                // this try threw.
                CompSourceCommon.LaunchApp("org.tizen.tv-viewer", param);
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
        }

        /// <summary>
        /// Returns isActive only when IsActive reports 1; for any other return code or an exception
        /// it returns true, so the sidebar path in ChangeSource skips SetSource.
        /// </summary>
        private bool IsTVSActive()
        {
            try
            {
                using (new CheckTime($"IsTVSActive"))
                {
                    using (var sourceControl = TVServiceAPI.Instance().CreateSourceControl(Profile.Main))
                    {
                        using (new CheckTime($"ISourceControl.IsActive"))
                        {
                            // Starts true so an unwritten value reads as active.
                            bool isActive = true;
                            var ret = sourceControl.IsActive(ref isActive);
                            FSLogger.InfoC("IsActive[%s1], ret[%d1] (1:valid, 0:invalid, -1:api fail)", d1: ret, s1: isActive ? "T" : "F");
                            if (ret == 1) // if query failed, allow to request source(ret=-1)
                            {
                                return isActive;    // TVSE is valid only in ret==1 & isActive==false  
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                FSLogger.Error(e);
            }
            return true;    // allow to request source
        }
    }

    /// <summary>
    /// Launches the hotplug setup wizard, then delegates the actual source switch to
    /// SourceChangeViaTVService.
    /// </summary>
    internal class SourceChangeViaWizard : SourceChangeStrategy
    {
        public override void ChangeSource(SourceInfo sourceInfo, Tuple<string, string> resourceInfo, string prefixtitle)
        {
            FSLogger.InfoC("ChangeSource - SourceChangeViaWizard");

            if (resourceInfo == null)
                throw new Exception("resourceInfo is null!!!");

            try
            {
                // When the source service is not ready a popup is shown instead of launching
                // anything.
                if (!SourceManager.GetInstance().IsSourceServiceReady())
                {
                    FSLogger.ErrorC("source service is not ready or %s1 is invalid mount path", s1: sourceInfo.UsbDevicePath);
                    Globals.ShowUpdatingTryAgainMessageBySysPopup();
                    // Returning here leaves the whole method, so the TV-service handoff below is
                    // skipped too.
                    return;
                }

                Dictionary<string, string> param = new Dictionary<string, string>();
                param.Add("type", "HOTPLUG_SETUP");
                CompSourceCommon.LaunchApp("org.tizen.wizard", param);
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }

            // A separate try, so an exception while launching the wizard still lets SetSource run.
            try
            {
                SourceChangeStrategy sourceChange = new SourceChangeViaTVService();
                sourceChange.ChangeSource(sourceInfo, resourceInfo, prefixtitle);
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
        }
    }

    /// <summary>
    /// Switches the source only by calling SetSource on the main profile, with no app launch.
    /// </summary>
    internal class SourceChangeViaTVService : SourceChangeStrategy
    {
        public override void ChangeSource(SourceInfo sourceInfo, Tuple<string, string> resourceInfo, string prefixtitle)
        {
            FSLogger.InfoC("ChangeSource - SourceChangeViaTVService");

            if (resourceInfo == null)
                throw new Exception("resourceInfo is null!!!");

            try
            {
                // The control creation and SetSource both run inside the timed call, so either one
                // hanging counts as a timeout, which is only logged.
                var isTimeout = !FSTimeoutCall.Run<object>(o =>
                {

                    using (var sourceControl = TVServiceAPI.Instance().CreateSourceControl(Profile.Main))
                    {
                        // "NoAppId" is passed in place of an app id; any return other than 1 is
                        // logged as a failure and not retried.
                        var ret = sourceControl.SetSource(Enum.Parse<Tizen.TV.Broadcast.TVService.Types.Source>(sourceInfo.SourceType.ToString(), true), "NoAppId");
                        if (ret != 1)
                        {
                            FSLogger.ErrorC("Cannot get SetSource!!! result : %d1", d1: ret);
                        }
                    }

                }, null, 5000);

                if (isTimeout)
                    FSLogger.ErrorC("Timeout - TVServiceAPI.CreateSourceControl, ISourceControl.SetSource");
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
        }
    }

    /// <summary>
    /// Launches a content app for USB video sources; resourceInfo is not checked or used here.
    /// </summary>
    internal class SourceChangeViaAppControl : SourceChangeStrategy
    {
        public override void ChangeSource(SourceInfo sourceInfo, Tuple<string, string> resourceInfo, string prefixtitle)
        {
            FSLogger.InfoC("ChangeSource - SourceChangeViaAppControl");

            try
            {
                string packageId;
                var param = new Dictionary<string, string>();
                // Only UsbVideo is handled; every other type logs and returns without launching
                // anything.
                switch (sourceInfo.SourceType)
                {
                    case SourceType.UsbVideo:
                        {
                            // An invalid mount path shows the try-again popup and returns before
                            // any app is launched.
                            if (!USBInfo.IsValidMountPath(sourceInfo.UsbDevicePath))
                            {
                                FSLogger.ErrorC("%s1 is invalid mount path", s1: sourceInfo.UsbDevicePath);
                                Globals.ShowUpdatingTryAgainMessageBySysPopup();
                                return;
                            }

                            packageId = "com.quavilor.tv.mycontents";
                            ResourceSource.SourceCommonData sourceCommonData = new ResourceSource.SourceCommonData();
                            sourceCommonData.source = sourceInfo.SourceType.ToString();
                            sourceCommonData.title = sourceInfo.UsbDeviceName;
                            // When the device name is null or empty, a localized title built from
                            // the source type is sent instead.
                            if (string.IsNullOrEmpty(sourceInfo.UsbDeviceName))
                            {
                                param.Add("device_name", ResourceHelper.Text(ResourceSource.SourceRawTitle(sourceCommonData, ResourceSource.ComponentType.SourceLauncher)));
                            }
                            else
                            {
                                param.Add("device_name", sourceInfo.UsbDeviceName);
                            }
                            // device_path falls back to UniqueKey when UsbDevicePath is null.
                            param.Add("device_path", sourceInfo.UsbDevicePath ?? sourceInfo.UniqueKey);
                            param.Add("device_type", SourceType.UsbVideo.ToString());
                            param.Add("called_app", DB.PACKAGE_NAME);
                            param.Add("__K_SPLASH_SCREEN", "LA_UI_DEFAULT");
                            //for suspended service, add to application finsh this package when back key input
                            param.Add("__K_RELOCATE_BELOW", DB.PACKAGE_NAME);
                            // Together with the relocate entry above, these keys ask the launched
                            // app to return to this package.
                            param.Add("__K_EX_ENABLE_HOME_RETURN", "true");
                            break;
                        }
                    default:
                        {
                            FSLogger.InfoC("Invalid Source Type");
                            return;
                        }
                }

                // packageId is always assigned here, because the default case returns before this
                // line.
                CompSourceCommon.LaunchApp(packageId, param);
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
        }
    }
}
