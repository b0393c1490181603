/*
 * Starts live TV or source playback in the tv-viewer app, picked by an action type and a broadcast
 * source. PlayContent sets a preview source and may send a set-top-box channel number or fire an
 * HTTP GET. SelectContent runs only while Home, or no app, holds the full screen. It may switch
 * the TV mode for TV Plus, then launches tv-viewer through ChangeSource, and after that may send a
 * channel key or HTTP request. Both entry points share the channel-string decoder and the HTTP
 * helper, and neither waits for the HTTP reply.
 */
using System;
using System.Collections.Generic;
using Tizen.Applications;
using Tizen.TV.Broadcast.TVService.API.Interface;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.Service.CoBA.Core.Util;
using Tizen.TV.Service.ViewPlugin.Common;
using Tizen.TV.System;
using Tizen.TV.Broadcast.TVService;

namespace Tizen.TV.Service.ViewPlugin
{
    /// <summary>
    /// Callers reach the single instance through Singleton&lt;TuneManager&gt;.GetInstance(); the
    /// class keeps no state besides the HTTP timeout constant.
    /// </summary>
    internal class TuneManager : Singleton<TuneManager>
    {
        /// <summary>
        /// Timeout applied to each HttpClient created by DoHttpRequestAsync, so an unanswered GET
        /// gives up after 10 seconds.
        /// </summary>
        private readonly int HTTP_REQUEST_TIMEOUT_MS = 10000;

        /// <summary>
        /// Any exception from the steps below is logged and swallowed, including a non-numeric
        /// actionData that fails to parse as UInt64 in SetPreviewSource for a tuner request, so
        /// callers never see a failure.
        /// </summary>
        public void PlayContent(ActionType actionType, Tizen.TV.Broadcast.TVService.Types.Source sourceType, string actionData)
        {
            try
            {
                FSLogger.CheckTimeC("[Before] ActionType: %s1, SourceType: %s2, ActionData: %s3", FSLogger.GetEnumName(actionType), FSLogger.GetEnumName(sourceType), actionData);

                // Autoplay guard: playback is refused only when all three hold, a defined source,
                // a FIRSTSCREEN_STATE of 0 and the set in Standby power state; an Undefined source
                // skips the whole check.
                if (sourceType != Tizen.TV.Broadcast.TVService.Types.Source.Undefined)
                {
                    FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.FIRSTSCREEN_STATE, out int firstscreenState);
                    if (firstscreenState == 0)
                    {
                        FSPowerManager powerManager = new FSPowerManager();
                        FSPowerManager.State curPwState = powerManager.PowerState();
                        if (curPwState == FSPowerManager.State.Standby)
                        {
                            FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.CURRENT_FULLSCREEN_APPID, out var curFullScreenApp);
                            FSLogger.ErrorC("[END] Invalid Autoplay. current_fullscreen_appid:%s1, firstscreen_state:%d1, power: %s2", curFullScreenApp, firstscreenState, FSLogger.GetEnumName(curPwState));
                            return;
                        }
                    }
                }

                switch (actionType)
                {
                    // The given sourceType is ignored here: the tuner source is forced and
                    // actionData is passed on as the numeric id for SetPreviewSource.
                    case ActionType.TunnerRequest:
                        {
                            SetPreviewSource(Tizen.TV.Broadcast.TVService.Types.Source.TUNER, actionData);
                            break;
                        }
                    case ActionType.MbrRequest:
                        {
                            SetPreviewSource(sourceType);
                            // The preview source is set first; then, for example, actionData "7-2"
                            // is decoded to major 7, minor 2 and sent with the source's integer
                            // value without a second source change.
                            if (!string.IsNullOrEmpty(actionData))
                            {
                                DecodeChToMajorMinor(actionData, out int major, out int minor);
                                FSLogger.InfoC("SendChannelNumberWithSourceTypeNoChangeSource %s1, %d1-%d2", FSLogger.GetEnumName(sourceType), major, minor);
                                Tizen.TV.System.Mbr.Mbr.SendChannelNumberWithSourceTypeNoChangeSource(major, minor, (int)sourceType);
                            }
                            break;
                        }
                    case ActionType.HttpRequest:
                        {
                            SetPreviewSource(sourceType);
                            if (!string.IsNullOrEmpty(actionData))
                            {
                                // Not awaited: the GET runs in the background, and its outcome
                                // only reaches the log.
                                DoHttpRequestAsync(actionData);
                            }
                            break;
                        }
                    case ActionType.Unknown:
                        {
                            SetPreviewSource(sourceType);
                            break;
                        }
                    // Other action types fall through without any source change, but the "[After]"
                    // timing log still runs.
                    default:
                        break;
                }

                FSLogger.CheckTimeC("[After] ActionType: %s1, SourceType: %s2, ActionData: %s3", FSLogger.GetEnumName(actionType), FSLogger.GetEnumName(sourceType), actionData);
            }
            catch (Exception e)
            {
                FSLogger.Error(e);
            }
        }

        /// <summary>
        /// Returns false when another app holds the full screen or ChangeSource reports failure;
        /// otherwise true, even when the TV-mode switch or the channel key that follows has no
        /// effect.
        /// </summary>
        public bool SelectContent(HomeVideoSourceData data, bool isPlayed, bool autoTune = false)
        {
            FSLogger.InfoC("ActionType: %s1, Source: %s2/%s3, isTVPlus: %s4", FSLogger.GetEnumName(data.action_type), FSLogger.GetEnumName(data.source), FSLogger.GetEnumName(data.mbrIndex), data.isTVPlus ? "T" : "F");
            FSLogger.InfoC("ActionData: %s1, autoTune: %s2, isPlayed: %s3", data.action_play_url, autoTune ? "T" : "F", isPlayed ? "T" : "F");

            FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.CURRENT_FULLSCREEN_APPID, out var curFullScreenApp);
            FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.HOME_APP_ID, out var homeAppId);
            // An empty current full-screen id passes this check, so selection proceeds when no app
            // is recorded as full screen.
            if (!string.IsNullOrEmpty(curFullScreenApp) && curFullScreenApp != homeAppId)
            {
                FSLogger.ErrorC("SKip to select [%s1|%s2]. current full screen app is not Home", FSLogger.GetEnumName(data.source), data.action_play_url);
                return false;
            }

            // if select content event is occuring, do not check auto-display-channel-tune event.
            Singleton<AutoTuneTimeManager>.GetInstance().SetToDefaultTime();

            // The result of the TV-mode switch is not checked; tv-viewer is launched below
            // whatever it returns.
            if (data.isTVPlus && data.HasValidActionPlayUrl())
            {
                CheckAndChangeTvModeForTVPlus(data);
            }

            // autoTune is passed as ChangeSource's retry flag, so an automatic tune uses the
            // checked launch with up to two attempts, while a manual selection launches once
            // without waiting for a result.
            if (!ChangeSource(data, isPlayed, autoTune))
            {
                FSLogger.ErrorC("Failed to change source [%s1|%s2]", FSLogger.GetEnumName(data.source), data.action_play_url);
                return false;
            }

            // CurrentSource keeps its previous value when the data carries no defined source.
            if (data.source != Tizen.TV.Broadcast.TVService.Types.Source.Undefined)
            {
                Singleton<TVServiceController>.GetInstance().CurrentSource = data.source;
            }

            if (isPlayed)
            {
                FSLogger.ErrorC("Do NOT Send Channel KEY. %s1, %s2/%s3, %s4, autoTune: %s5", FSLogger.GetEnumName(data.action_type), FSLogger.GetEnumName(data.source), FSLogger.GetEnumName(data.mbrIndex), data.action_play_url, autoTune ? "T" : "F");
            }
            else
            {
                // The channel key or HTTP request goes out only for a manual selection (autoTune
                // false) with a valid action URL; other action types send nothing.
                if (data.HasValidActionPlayUrl() && !autoTune)
                {
                    switch (data.action_type)
                    {
                        case ActionType.MbrRequest:
                            {
                                DecodeChToMajorMinor(data.action_play_url, out int mbrMajor, out int mbrMinor);
                                // A negative minor is clamped: "7--1" splits at the first '-',
                                // parses minor as -1, and 0 is sent.
                                mbrMinor = (mbrMinor < 0) ? 0 : mbrMinor;
                                // The broadcast source is mapped to SourceType by enum name,
                                // ignoring case; a name with no match in SourceType becomes
                                // SourceType.Undefined.
                                Singleton<MbrManager>.GetInstance().SendSTBChannelKey(Enum.TryParse(data.source.ToString(), true, out SourceType mbrSource) ? mbrSource : SourceType.Undefined, mbrMajor, mbrMinor);
                                break;
                            }
                        case ActionType.HttpRequest:
                            {
                                DoHttpRequestAsync(data.action_play_url);
                                break;
                            }
                    }
                }
            }

            return true;
        }

        private bool SetPreviewSource(Tizen.TV.Broadcast.TVService.Types.Source source, string actionID = "")
        {
            // Every value at or below Undefined in the enum's ordering is rejected before any
            // service call is made.
            if (source <= Tizen.TV.Broadcast.TVService.Types.Source.Undefined)
            {
                FSLogger.ErrorC("Invalid source type. Do not SetPreviewSource! [%s1]", FSLogger.GetEnumName(source));
                return false;
            }

            using (new CheckTime($"SetPreviewSource {source},{actionID}"))
            {
                int ret = -1;

                using (var src_ctrl = TVServiceAPI.Instance().CreateSourceControl(Tizen.TV.Broadcast.TVService.Types.Profile.Main))
                {
                    if (!string.IsNullOrEmpty(actionID))
                    {
                        // The id is parsed with NumberStyles.Any and the invariant culture; a
                        // string that is not a valid unsigned integer throws out of this method to
                        // the caller's catch.
                        ret = src_ctrl.SetPreviewSource(source, UInt64.Parse(actionID, global::System.Globalization.NumberStyles.Any, global::System.Globalization.CultureInfo.InvariantCulture), "com.quavilor.tv.csfs");
                    }
                    else
                    {
                        ret = src_ctrl.SetPreviewSource(source, "com.quavilor.tv.csfs");
                    }
                    FSLogger.InfoC("SetPreviewSource[%s1|%s2], ret[%d1]", FSLogger.GetEnumName(source), actionID, ret);
                }
                // Only a service return of exactly 1 counts as success; PlayContent ignores this
                // result.
                return ret == 1;
            }
        }

        /// <summary>
        /// Splits a channel string into major and minor numbers. A '-' takes precedence over a '.',
        /// and either counts only after the first character. For example, "11.1" gives 11 and 1,
        /// "5" gives 5 and 0, and "-3" parses whole to major -3. Any parse failure, or a null
        /// string, yields 0 and 0.
        /// </summary>
        private void DecodeChToMajorMinor(string chNumber, out int major, out int minor)
        {
            try
            {
                int last = chNumber.IndexOf("-", StringComparison.InvariantCulture);
                int dot = chNumber.IndexOf(".", StringComparison.InvariantCulture);
                if (last > 0)
                {
                    major = int.Parse(chNumber.Substring(0, last), global::System.Globalization.NumberStyles.Any, global::System.Globalization.CultureInfo.InvariantCulture);
                    minor = int.Parse(chNumber.Substring(last + 1), global::System.Globalization.NumberStyles.Any, global::System.Globalization.CultureInfo.InvariantCulture);
                }
                else if (dot > 0)
                {
                    major = int.Parse(chNumber.Substring(0, dot), global::System.Globalization.NumberStyles.Any, global::System.Globalization.CultureInfo.InvariantCulture);
                    minor = int.Parse(chNumber.Substring(dot + 1), global::System.Globalization.NumberStyles.Any, global::System.Globalization.CultureInfo.InvariantCulture);
                }
                else
                {
                    major = int.Parse(chNumber, global::System.Globalization.NumberStyles.Any, global::System.Globalization.CultureInfo.InvariantCulture);
                    minor = 0;
                }
            }
            catch (Exception e)
            {
                FSLogger.Error(e);
                major = 0;
                minor = 0;
            }

            FSLogger.DebugC("chNumber[%s1] --> major[%d1], minor[%d2]", chNumber, major, minor);
        }

        /// <summary>
        /// async void: the caller gets control back at the first await and cannot observe
        /// completion; failures, including a timeout, are only logged.
        /// </summary>
        private async void DoHttpRequestAsync(string url)
        {
            FSLogger.ErrorC("[HTTP RequestAsync] %s1", url);
            try
            {
                // The client and the request message are both disposed once the response arrives
                // or the send throws; the response body is never read, only the status code is
                // logged.
                using (var httpClient = new global::System.Net.Http.HttpClient(){Timeout = TimeSpan.FromMilliseconds(HTTP_REQUEST_TIMEOUT_MS)})
                using (var request = new global::System.Net.Http.HttpRequestMessage(global::System.Net.Http.HttpMethod.Get, url))
                {
                    var response = await httpClient.SendAsync(request);
                    FSLogger.ErrorC("[HTTP RESPONSE] StatusCode: %s1", FSLogger.GetEnumName(response.StatusCode));
                }
            }
            catch (Exception e)
            {
                FSLogger.Error(e);
            }
        }

        /// <summary>
        /// Returns true only when a mode change was needed and the service reported 1 within the
        /// time limit. It returns false when the current mode can't be read, when no target mode is
        /// found, when the modes already match, or when the change fails.
        /// </summary>
        private bool CheckAndChangeTvModeForTVPlus(HomeVideoSourceData data)
        {
            if (!Singleton<TVServiceManager>.GetInstance().GetCurrentTvMode(out Tizen.TV.Broadcast.TVService.Types.TvMode currentTvMode))
            {
                FSLogger.ErrorC("Failed to get current tvmode");
                return false;
            }

            Tizen.TV.Broadcast.TVService.Types.TvMode tvModeHavingChannels = null;
            // The antenna and service modes carried in the data are used only when both are set;
            // otherwise the mode is looked up for the TV Plus source type.
            if (data.TVPlusAntennaMode != Tizen.TV.Broadcast.TVService.Types.AntennaMode.Undefined && data.TVPlusServiceMode != Tizen.TV.Broadcast.TVService.Types.ServiceMode.Unknown)
            {
                tvModeHavingChannels = new Tizen.TV.Broadcast.TVService.Types.TvMode(data.TVPlusAntennaMode, data.TVPlusServiceMode);
            }
            else
            {
                Singleton<TVServiceManager>.GetInstance().GetTvModeForSourceChange(TVSourceType.TVPlus, out tvModeHavingChannels);
            }
            if (tvModeHavingChannels != null && currentTvMode != tvModeHavingChannels)
            {
                FSLogger.ErrorC("TvMode for %s1: %s2/%s3", data.action_play_url, FSLogger.GetEnumName(tvModeHavingChannels.antennaMode), FSLogger.GetEnumName(tvModeHavingChannels.serviceMode));
                int successRet = 0; // 1 : success. otherwise fail
                // successRet is written inside the lambda run by FSTimeoutCall with a 5000 limit;
                // timeoutRet being false is treated as a failure in the same way as a non-1
                // result.
                var timeoutRet = FSTimeoutCall.Run<object>((o) => {
                    using (var svc_nav = TVServiceAPI.Instance().CreateServiceNavigation(Tizen.TV.Broadcast.TVService.Types.Profile.Main))
                    {
                        // A numeric action_play_url switches the mode and tunes to that channel in
                        // one call; anything else changes only the mode.
                        if (UInt64.TryParse(data.action_play_url, global::System.Globalization.NumberStyles.Any, global::System.Globalization.CultureInfo.InvariantCulture, out var targetChannelNo))
                        {
                            FSLogger.ErrorC("SetTvMode %s1, %s2 and tune to %s3", FSLogger.GetEnumName(tvModeHavingChannels.antennaMode), FSLogger.GetEnumName(tvModeHavingChannels.serviceMode), targetChannelNo.ToString());
                            successRet = svc_nav.SetTvMode(tvModeHavingChannels, targetChannelNo, Tizen.TV.Service.CoBA.Common.DB.PACKAGE_NAME);
                        }
                        else
                        {
                            FSLogger.ErrorC("SetTvMode to %s1, %s2", FSLogger.GetEnumName(tvModeHavingChannels.antennaMode), FSLogger.GetEnumName(tvModeHavingChannels.serviceMode));
                            successRet = svc_nav.SetTvMode(tvModeHavingChannels, Tizen.TV.Service.CoBA.Common.DB.PACKAGE_NAME); // change only tvmode. no tune
                        }
                    }
                }, null, 5000);
                if (successRet != 1 || timeoutRet == false)
                {
                    FSLogger.ErrorC("Fail to SetTvMode. ret: %d1, timeoutRet: %s1", successRet, timeoutRet ? "T" : "F");
                    return false;
                }
                else
                {
                    return true;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        ///        Play channel optimally when source change operation.
        ///        tv.tuning is useless if called during source change.
        ///        It uses internal SVCAPP launching function because it doesn't break a synchronization of tv-viewer.
        /// </summary>
        /// <param name="data">if play channel/contennt with data</param>
        /// <param name="retry">if this launch failed, try once again once more</param>
        private bool ChangeSource(HomeVideoSourceData data, bool isPlayed, bool retry = false)
        {
            // An Undefined source is only logged; tv-viewer is still launched with the data's
            // launch parameters. Returns true on every path once the launch has been attempted.
            if (data.source == Tizen.TV.Broadcast.TVService.Types.Source.Undefined)
            {
                FSLogger.ErrorC("SourceType is Undefined !!! Launch tv-viewer without change_source");
            }

            FSLogger.ErrorC("Changing Source >>>>> %s1/%s2 (isTVPlus:%s3, action_play_url: %s4)", FSLogger.GetEnumName(data.source), FSLogger.GetEnumName(data.mbrIndex), data.isTVPlus ? "T" : "F", data.action_play_url);

            // Records a fixed marker as the previous full-screen app before tv-viewer takes over.
            Singleton<TVServiceController>.GetInstance().PreviousFullScreenApp = "Launch_TVViewer";
            Dictionary<string, string> launchdata = data.GetLaunchData();
            launchdata.Add("__K_EX_FORCE_BOOST", "enable"); // support 'bootup time optimization'. use foreground boost to launch tv-viewer

            if (retry == true)
            {
                // At most two launch attempts. The loop ends early on a successful launch, where
                // HbbTV is also started for a TV Plus target, or once Home is no longer the
                // full-screen app.
                int retryCount = 2;
                while (retryCount > 0)
                {
                    if (AppLauncher.LaunchAppWithResult("org.tizen.tv-viewer", launchdata, false, null))
                    {
                        if (CheckTargetSourceIsTVPlus(data))
                        {
                            LaunchHbbTV();
                        }
                        break;
                    }
                    if (!HomeVideoUtil.IsCurrentFullScreen())
                    {
                        FSLogger.ErrorC("Current full screen is not home!");
                        break;
                    }

                    FSLogger.ErrorC("[%d1] Launch Reject!!!", retryCount);
                    retryCount--;
                }
            }
            else
            {
                // The single launch does not report a result, so HbbTV is started for a TV Plus
                // target whether or not tv-viewer came up.
                AppLauncher.LaunchApp("org.tizen.tv-viewer", launchdata, false);
                if (CheckTargetSourceIsTVPlus(data))
                {
                    LaunchHbbTV();
                }
            }

            return true;
        }

        /// <summary>
        /// Sends the launch request without a reply callback; any exception is logged by message
        /// only and not rethrown.
        /// </summary>
        private static void LaunchHbbTV()
        {
            try
            {
                Tizen.Applications.AppControl appcontrol = new AppControl();
                appcontrol.ApplicationId = "org.tizen.hbbtv";
                appcontrol.ExtraData.Add("TVPLUS_APP_DIRECT_LAUNCH", "enable");
                AppControl.SendLaunchRequestAsync(appcontrol, null);
            }
            catch (Exception e)
            {
                FSLogger.ErrorC("Exception: %s1", e.Message);
            }
        }

        /// <summary>
        /// A source counts as TV Plus when the data flags it directly, or when the source is
        /// Undefined and the last service stored under "db/boot/last_service" equals "vc-service";
        /// every other case returns false.
        /// </summary>
        internal static bool CheckTargetSourceIsTVPlus(HomeVideoSourceData data)
        {
            if (data.isTVPlus)
            {
                return true;
            }

            if (data.source == Tizen.TV.Broadcast.TVService.Types.Source.Undefined)
            {
                var lastServiceInDb = Vconf.GetString("db/boot/last_service");
                if (lastServiceInDb.Equals("vc-service"))
                {
                    return true;
                }
            }

            return false;
        }


    }
}
