using Tizen.TV.Broadcast.TVService;
using ResourceLiveTV = LiveTV.ResourceHome.ResourceLiveTV;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.Service.CoBA.Core.Util;
using Tizen.TV.Service.SourceList;
using Tizen.TV.System.Mbr;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    public static class LaunchHelper
    {
        #region --- Change Source ---

        /// <summary>
        /// Change Source
        /// </summary>
        /// <param name="sourceType">source type</param>
        /// <param name="mbrIndex">mbr index</param>
        public static void ChangeSource(SourceType sourceType, int mbrIndex, bool isTVPlus = false, string serviceID = "", bool retry = false)
        {
            FSLogger.ErrorC("Changing Source >>>>> {0}/{1} (isTVPlus:{2}, serviceID: {3})", sourceType, mbrIndex, (isTVPlus ? "T" : "F"), serviceID);
            // Undefined source launches nothing and sets no activity index.
            if (sourceType == SourceType.Undefined)
            {
                FSLogger.ErrorC("SourceType is Undefined !!!");
                return;
            }

            Dictionary<string, string> appLaunchData = new Dictionary<string, string>();
            var sourceTextAndIcon = LiveTVUtil.GetSourceTextAndIcon(sourceType, mbrIndex, isTVPlus);
            appLaunchData.Add("change_source", ((int)sourceType).ToString());
            // Name and icon are added only as a pair; if either is empty neither is sent, so the
            // viewer never gets an icon without a name.
            if (!string.IsNullOrEmpty(sourceTextAndIcon.Item1) && !string.IsNullOrEmpty(sourceTextAndIcon.Item2))
            {
                appLaunchData.Add("sourceName", sourceTextAndIcon.Item1);
                appLaunchData.Add("sourceIcon", sourceTextAndIcon.Item2);
            }
            appLaunchData.Add("mbrIndex", mbrIndex.ToString());
            if (!string.IsNullOrEmpty(serviceID))
            {
                appLaunchData.Add("change_source_with_svcid", serviceID);
            }
            appLaunchData.Add("__K_EX_FORCE_BOOST", "enable");
            // Every launch path sends these two keys; the viewer is placed below this package.
            appLaunchData.Add("__K_RELOCATE_BELOW", DB.PACKAGE_NAME);

            var remote = "unknown";
            switch (BPIFactory.GetInstance().RemoteType())
            {
                case RemoteType.BT: remote = RemoteType.BT.ToString(); break;
                case RemoteType.IR: remote = RemoteType.IR.ToString(); break;
                case RemoteType.MBR: remote = RemoteType.MBR.ToString(); break;
            }
            appLaunchData.Add("input_type", remote);
            // Mbr.SetActivityIndex is bounded by a 5000 ms timeout; on timeout the launch still
            // goes ahead with the data built above.
            var ret = FSTimeoutCall.Run<object>((o) =>
            {
                Mbr.SetActivityIndex((MbrActivityIndex)mbrIndex);
            },
            null,
            5000);
            if (!ret)
            {
                FSLogger.ErrorC("Timeout - Mbr.SetActivityIndex");
            }

            if (retry)
            {
                // At most two launch attempts. A rejected launch is retried only while the home
                // screen is still full screen; if another app has taken the screen, retrying is
                // abandoned.
                for (int retry_count = 2; retry_count > 0; retry_count--)
                {
                    var retVal = AppLauncher.LaunchAppWithResult("org.tizen.tv-viewer", appLaunchData, false, null);
                    if (retVal)
                    {
                        break;
                    }

                    if (!LiveTVUtil.IsCurrentFullScreen())
                    {
                        FSLogger.ErrorC($"Current full screen is not home!");
                        break;
                    }
                    FSLogger.ErrorC($"[{retry_count}] Launch Reject!!! {sourceType}/{mbrIndex} (isTVPlus:{(isTVPlus ? "T" : "F")}, serviceID: {serviceID})");
                }
            }
            else
            {
                AppLauncher.LaunchApp("org.tizen.tv-viewer", appLaunchData, false);
            }
        }

        /// <summary>
        /// Builds launch data for the target source, calls SetSource on the DTV profile, sets the
        /// Mbr activity index from the caller's mbrIndex, then launches the viewer. Dictionary.Add
        /// throws on a duplicate key, so each key may be added at most once per path.
        /// </summary>
        public static void ChangeSourceAndServiceID(ParamSource source, int hdmiPort, int mbrIndex, string serviceID, string tvkeyID = null, bool noChannelBannerOption = false, string action = null)
        {
            FSLogger.ErrorC("Changing Source / Channel >>>>> {0}.{1} (serviceID {2}) (tvkeyID {3})", source, hdmiPort, serviceID, tvkeyID);
            Dictionary<string, string> appLaunchData = new Dictionary<string, string>();
            Tuple<string, string> sourceTextAndIcon = null;
            bool isNeedSetSource = false;
            switch (source)
            {
                case ParamSource.RF:
                    {
                        sourceTextAndIcon = ResourceLiveTV.GetLiveTVSourceResource();
                        // RF, TVKey and TVPlus all use change_source 0 and the RfOneCoba activity
                        // index regardless of the mbrIndex argument.
                        appLaunchData.Add("change_source", 0.ToString());
                        appLaunchData.Add("sourceName", sourceTextAndIcon.Item1);
                        appLaunchData.Add("sourceIcon", sourceTextAndIcon.Item2);
                        appLaunchData.Add("mbrIndex", Convert.ToInt32(SourceMbrActivityIndex.RfOneCoba).ToString(CultureInfo.InvariantCulture));
                        if (noChannelBannerOption)
                        {
                            appLaunchData.Add("noChannelBanner", "1");
                        }
                    }
                    break;
                case ParamSource.TVKey:
                    {
                        LiveTVUtil.CheckAndChangeTvModeForLiveTV(source, tvkeyID);

                        // Without a profile the method returns before SetSource or any launch.
                        if (!TVKeyManager.GetInstance().GetTVKeyProfileData(tvkeyID, out var profile))
                        {
                            FSLogger.Error($"Failed to get tvkey profile data (tvkeyID: {tvkeyID})");
                            return;
                        }
                        string sourceLogoPath = profile.sourceLogoPath;
                        FileInfo info = new FileInfo(sourceLogoPath);
                        // A missing logo file falls back to the live-TV source icon while the
                        // profile's own name is still used.
                        if (!info.Exists)
                        {
                            sourceTextAndIcon = ResourceLiveTV.GetLiveTVSourceResource();
                            sourceLogoPath = sourceTextAndIcon.Item2; // source icon
                        }

                        appLaunchData.Add("change_source", 0.ToString());
                        appLaunchData.Add("sourceName", profile.name);
                        appLaunchData.Add("sourceIcon", sourceLogoPath);
                        appLaunchData.Add("mbrIndex", Convert.ToInt32(SourceMbrActivityIndex.RfOneCoba).ToString(CultureInfo.InvariantCulture));
                        if (noChannelBannerOption)
                        {
                            appLaunchData.Add("noChannelBanner", "1");
                        }
                    }
                    break;
                case ParamSource.TVPlus:
                    {
                        sourceTextAndIcon = ResourceLiveTV.GetTVPlusSourceResource();
                        appLaunchData.Add("change_source", 0.ToString());
                        appLaunchData.Add("sourceName", sourceTextAndIcon.Item1);
                        appLaunchData.Add("sourceIcon", sourceTextAndIcon.Item2);
                        appLaunchData.Add("mbrIndex", Convert.ToInt32(SourceMbrActivityIndex.RfOneCoba).ToString(CultureInfo.InvariantCulture));
                        if (noChannelBannerOption)
                        {
                            appLaunchData.Add("noChannelBanner", "1");
                        }
                    }
                    break;
                case ParamSource.AV:
                    isNeedSetSource = true;
                    appLaunchData.Add("change_source", ((int)SourceType.AV).ToString());
                    break;
                case ParamSource.COMP:
                    isNeedSetSource = true;
                    appLaunchData.Add("change_source", ((int)SourceType.Component).ToString());
                    break;
                case ParamSource.HDMI:
                    {
                        isNeedSetSource = true;

                        var hdmiSourceType = SourceTypeConverter.GetHdmiSourceType(hdmiPort);
                        appLaunchData.Add("change_source", ((int)hdmiSourceType).ToString());
                    }
                    break;
                // RVU adds no change_source key, yet execution continues to SetSource and launch.
                case ParamSource.RVU:
                    {
                        FSLogger.ErrorC("Changing RVU source isn't currently supported. (Not Implemented yet)");
                    }
                    break;
            }

            if (isNeedSetSource)
            {
                var sm = SourceManager.GetInstance();
                // An unknown source ID is replaced by an empty string so the lookup still runs; a
                // null info only logs, and the launch then lacks sourceName, sourceIcon and
                // mbrIndex.
                sm.GetSourceInfo(LiveTVUtil.GetSourceIDForSourceManager(source, hdmiPort, mbrIndex) ?? "", out var info);
                if (info != null)
                {
                    bool isPowerSync = false;
                    // Name precedence: user-edited name, then detected name, then the source
                    // list's default OSD text.
                    var osdText = info.EditName ?? info.DetectedName ?? "";
                    if (string.IsNullOrEmpty(osdText))
                    {
                        SourceList.GetSourceOSDText((int)LiveTVUtil.GetSourceType(source, hdmiPort), out var defaultName);
                        osdText = defaultName;
                    }
                    appLaunchData.Add("sourceName", osdText);
                    if (info.SourceCategory == SourceCategory.HDMI_CEC || info.SourceCategory == SourceCategory.HDMI_ARC_eARC || info.SourceCategory == SourceCategory.HDMI_RSE)
                    {
                        // Do not show the source switch banner for HDMI CEC, HDMI ARC, and HDMI RSE
                        appLaunchData.Add("sourceswitch_banner", "disable");
                    }
                    if (info.IconPath != null) appLaunchData.Add("sourceIcon", info.IconPath);

                    // Power sync applies only to HDMI sources with an activity index and a device
                    // in S3_Resume.
                    if (source == ParamSource.HDMI && info.MbrActivityIndex >= 0)
                    {
                        isPowerSync = (info.PowerState == SourcePowerState.S3_Resume);
                        if (isPowerSync)
                        {
                            MbrManager.Powersync(Convert.ToInt32(info.SourceType));
                        }
                    }
                    FSLogger.InfoC("Set mbrIndex:{0} SourceType:{1} PowerSync:{2}", info.MbrActivityIndex, info.SourceType, isPowerSync ? "T" : "F");
                    // The mbrIndex sent to the viewer comes from the source info, while
                    // SetActivityIndex below uses the caller's mbrIndex.
                    appLaunchData.Add("mbrIndex", Convert.ToInt32(info.MbrActivityIndex).ToString(CultureInfo.InvariantCulture));
                }
                else
                {
                    FSLogger.ErrorC("Can't find out SourceInfo for '{0}'", LiveTVUtil.GetSourceIDForSourceManager(source, hdmiPort, mbrIndex));
                }
            }

            if (!string.IsNullOrEmpty(serviceID))
            {
                appLaunchData.Add("change_source_with_svcid", serviceID);
            }
            appLaunchData.Add("__K_EX_FORCE_BOOST", "enable");
            appLaunchData.Add("__K_RELOCATE_BELOW", DB.PACKAGE_NAME);

            var sourceType = LiveTVParameter.GetSourceType(source, hdmiPort);
            using (new CheckTime($"SetSource {sourceType}"))
            {
                int ret = -1;
                using (var source_control = TVServiceAPI.Instance().CreateSourceControl(Tizen.TV.Broadcast.TVService.Types.Profile.DTV, 0))
                {
                    FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.TVVIEWER_DATA_PATH, out var _path);
                    // The SetSource result is only logged; a failure does not stop the launch.
                    ret = source_control.SetSource(sourceType, _path);

                    FSLogger.InfoC("SetSource[{0}], ret[{1}]", sourceType, ret);
                }
            }


            var remote = "unknown";
            switch (BPIFactory.GetInstance().RemoteType())
            {
                case RemoteType.BT: remote = RemoteType.BT.ToString(); break;
                case RemoteType.IR: remote = RemoteType.IR.ToString(); break;
                case RemoteType.MBR: remote = RemoteType.MBR.ToString(); break;
            }
            appLaunchData.Add("input_type", remote);

            var retVal = FSTimeoutCall.Run<object>((o) =>
            {
                Mbr.SetActivityIndex((MbrActivityIndex)mbrIndex);
            },
            null,
            5000);
            if (!retVal)
            {
                FSLogger.ErrorC("Timeout - Mbr.SetActivityIndex");
            }

            AppLauncher.LaunchApp("org.tizen.tv-viewer", appLaunchData, false);
        }

        /// <summary>
        /// Entry point that wraps ChangeSourceAndServiceID. Any exception is caught and logged, so
        /// callers never see a failure. Only RF, TVPlus and TVKey look up the latest service ID;
        /// other sources switch without one.
        /// </summary>
        public static void ChangeSource(ParamSource source, int hdmiPort, int mbrIndex, string tvkeyID = null, bool noChannelBannerOption = false, string action = null)
        {
            try
            {
                string serviceID = null;
                switch (source)
                {
                    case ParamSource.RF:
                    case ParamSource.TVPlus:
                    case ParamSource.TVKey:
                        {
                            serviceID = LiveTVUtil.GetLatestServiceID(source, tvkeyID);
                        }
                        break;
                }
                switch (source)
                {
                    case ParamSource.RF:
                    case ParamSource.HDMI:
                    case ParamSource.TVKey:
                    case ParamSource.TVPlus:
                    case ParamSource.COMP:
                    case ParamSource.AV:
                        {
                            ChangeSourceAndServiceID(source, hdmiPort, mbrIndex, serviceID, tvkeyID, noChannelBannerOption, action);
                        }
                        break;
                    default:
                        {
                            FSLogger.ErrorC("Invalid source {0}, {1}", source, hdmiPort);
                        }
                        break;
                }
            }
            catch (Exception e)
            {
                FSLogger.ErrorC("Can't change source {0}.{1}", source, hdmiPort);
                FSLogger.Exception(e);
            }
        }

        public delegate void LaunchAction(object obj);

        /// <summary>
        /// Waits on a pool thread until the target source becomes current or 5 s pass, then runs
        /// action with actionParam. Returns false on timeout without invoking action; returns true
        /// only after action has run, so an exception from action surfaces through the awaited
        /// task.
        /// </summary>
        public static async Task<bool> LaunchAppAfterSourceChange(ParamSource targetSource, int hdmiPort, int mbrIndex, LaunchAction action, object actionParam)
        {
            FSLogger.InfoC("Start to wait for Changing Source.");
            var enter = FSLogger.CurrentTime();

            var ret = await Task.Run(() =>
            {
                while (true)
                {
                    var start = FSLogger.CurrentTime();
                    if (LiveTVUtil.IsCurrentSource(targetSource, hdmiPort, mbrIndex))
                    {
                        break;
                    }

                    var now = FSLogger.CurrentTime();
                    // FSLogger.CurrentTime is compared against 5000000 units, which the comment
                    // equates to 5000 ms, so the time unit is microseconds; the deadline counts
                    // from entry, not from each poll.
                    if (now - enter >= 5000000L) // 5000 ms
                    {
                        FSLogger.ErrorC("[Timeout] Failed to change source");
                        return false;
                    }

                    var diff = now - start;
                    // Polls about once per 1 ms of the time unit used here: if a check took diff
                    // units, it sleeps the rest of 1000000 units, converted by /1000 to
                    // milliseconds. Example: a check taking 200000 units sleeps
                    // (1000000-200000)/1000 = 800 ms; a check taking a full interval or longer
                    // sleeps only 50 ms.
                    Thread.Sleep((diff < 1000000L) ? (int)((1000000L - diff) / 1000) : 50);
                }
                // After the source is reported current, a further 500 ms pause runs before the
                // action, so the action always fires at least half a second after detection.
                Thread.Sleep(500);

                FSLogger.InfoC("Changing Source is completed.");
                action?.Invoke(actionParam);
                return true;
            });
            return ret;
        }

        #endregion

        #region --- Change Channel ---

        // mbrIndex : rfone - already changed source, otherwise no changed source
        public static void LaunchMbrRequest(ParamSource source, int hdmiPort, int mbrIndex, string action)
        {
            // IR remotes need IR blasting or IR one-remote support; otherwise a message is shown
            // and no source change or key is sent.
            if (!CheckMbrSupportedCase())
            {
                FSLogger.DebugC("{0}/{1} => Show Messagebox (MBR function is only working on smart remote.)", source, mbrIndex);
                ExceptionCase.ShowMsgUseMbrRemote();
                return;
            }

            string curSourceId = LiveTVUtil.GetSourceIDForSourceManager(source, hdmiPort, mbrIndex);
            // Either branch then sends the channel key right away without waiting for the source
            // change to finish.
            if (!LiveTVUtil.IsCurrentSource(curSourceId, source))
            {
                // change source first!!!
                ChangeSource(source, hdmiPort, mbrIndex, null, false, action);
            }
            else
            {
                // relaunch TV Viewer App
                AppLauncher.LaunchApp("org.tizen.tv-viewer", null, false);
            }

            var sourceType = LiveTVUtil.GetSourceType(source, hdmiPort);
            LiveTVUtil.DecodeChToMajorMinor(action, out var major, out var minor);
            // A negative minor is sent as 0.
            minor = minor < 0 ? 0 : minor;
            MbrManager.GetInstance().SendSTBChannelKey(sourceType, major, minor);
        }

        /// <summary>
        /// Returns false only for IR remotes lacking both IR blasting and IR one-remote support;
        /// BT, MBR and other types always pass.
        /// </summary>
        private static bool CheckMbrSupportedCase()
        {
            RemoteType remote = BPIFactory.GetInstance().RemoteType();
            if (remote == RemoteType.IR) // Tap View Remote
            {
                FSConfigAdapter.GetInstance().GetConfigBool(FSConfigAdapter.BoolKey.HME_IR_BLASTING, out bool isIRBlaster);
                FSConfigAdapter.GetInstance().GetConfigBool(FSConfigAdapter.BoolKey.HME_IR_ONE_REMOTE, out bool isIROneRemote);
                FSLogger.DebugC($"IR Blasting Support: {(isIRBlaster ? "T" : "F")}, IR One Remote Support: {(isIROneRemote ? "T" : "F")}");
                if (!isIRBlaster && !isIROneRemote) return false;
            }
            return true;
        }

        public static void LaunchHttpRequest(int hdmiPort, int mbrIndex, string action)
        {
            if (!MbrManager.GetInstance().CheckCurrentSource(LiveTVUtil.GetSourceType(ParamSource.HDMI, hdmiPort)))
            {
                ChangeSource(ParamSource.HDMI, hdmiPort, mbrIndex, null, false, null);
            }
            else
            {
                // relaunch TV Viewer App
                AppLauncher.LaunchApp("org.tizen.tv-viewer", null, false);
            }
            // Fire-and-forget: the request starts without waiting for the source change or viewer
            // launch.
            DoHttpRequestAsync(action);
        }

        /// <summary>
        /// async void, so callers cannot await it or see its errors; every exception, including the
        /// 10 s timeout, is caught and only its message logged. The response status is logged,
        /// never checked.
        /// </summary>
        public static async void DoHttpRequestAsync(string url)
        {
            FSLogger.ErrorC("[HTTP RequestAsync] {0}", url);
            try
            {
                using (var httpClient = new global::System.Net.Http.HttpClient()
                {
                    Timeout = TimeSpan.FromMilliseconds(10000)
                })
                {
                    using (var request = new global::System.Net.Http.HttpRequestMessage(
                        new global::System.Net.Http.HttpMethod("GET"), url))
                    {
                        var response = await httpClient.SendAsync(request);
                        FSLogger.ErrorC("[HTTP RESPONSE] StatusCode: {0}", response.StatusCode);
                    }
                }
            }
            catch (Exception e)
            {
                FSLogger.ErrorC(e.Message);
            }
        }

        #endregion
    }
}
