using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;
using Tizen.TV.Broadcast.Pvr;
using Tizen.TV.Broadcast.TVService.Types;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.System.Config;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    /// <summary>
    /// Live TV helpers shared by the Live TV and On Now components: the source a tile names, its id, text and icon at
    /// the source manager, the broadcast channels' names and numbers, the home's show state and the feature flags.
    /// </summary>
    public static class LiveTVUtil
    {
        /// <summary>What the first screen shows (059's FIRST_SCREEN_COBA_STATUS / HOME_SHOW_STATE).</summary>
        public enum FirstScreenShowStatus
        {
            Hide,
            MediaCategoryShow,
            OtherCategoryShow,
        }

        // Feature config keys: no file gives them; they are this build's names.
        private const string FEATURE_PIG_AUTOPLAY = "com.quavilor/featureconf/home.pig_autoplay_support";
        private const string FEATURE_CONTEXT_AWARE = "com.quavilor/featureconf/home.context_aware_support";
        private const string FEATURE_UG = "com.quavilor/featureconf/home.ug_support";
        private const string FEATURE_PVR = "com.quavilor/featureconf/broadcasting.pvr_support";
        private const string FEATURE_DIGITAL_COUNTRY = "com.quavilor/featureconf/broadcasting.digital_country_code";

        public static bool IsPIGAutoPlaySupport => system_info.GetCustomBoolean(FEATURE_PIG_AUTOPLAY);

        public static bool IsContextAwareSupported => system_info.GetCustomBoolean(FEATURE_CONTEXT_AWARE);

        public static bool IsUGSupported() => system_info.GetCustomBoolean(FEATURE_UG);

        public static bool IsPVRSupported() => system_info.GetCustomBoolean(FEATURE_PVR);

        public static int GetDigitalCountryCode() => system_info.GetCustomInt(FEATURE_DIGITAL_COUNTRY);

        #region --- Home state ---
        public static bool IsHomeShowState()
        {
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.FIRST_SCREEN_COBA_STATUS, out int status);
            return status == 1;
        }

        public static bool IsHomeHideState() => !IsHomeShowState();

        /// <summary>Hidden, or shown with the media category (HOME_SHOW_STATE 1) or another category on top.</summary>
        public static FirstScreenShowStatus GetCurrentHomeShowStatus()
        {
            if (!IsHomeShowState())
            {
                return FirstScreenShowStatus.Hide;
            }

            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.HOME_SHOW_STATE, out int showState);
            return showState == 1 ? FirstScreenShowStatus.MediaCategoryShow : FirstScreenShowStatus.OtherCategoryShow;
        }

        /// <summary>Whether the TV shows its broadcast or source full screen (the home is not shown over it).</summary>
        public static bool IsCurrentFullScreen() => IsHomeHideState();
        #endregion

        #region --- Time and JSON ---
        /// <summary>Seconds since 1970, UTC, or the local wall clock counted the same way.</summary>
        public static long GetCurrentTimeStamp(bool utc = true)
        {
            DateTimeOffset now = DateTimeOffset.Now;
            return utc ? now.ToUnixTimeSeconds() : now.ToUnixTimeSeconds() + (long)now.Offset.TotalSeconds;
        }

        public static T DeserializeJson<T>(string json)
        {
            if (string.IsNullOrEmpty(json))
            {
                return default(T);
            }

            try
            {
                return JsonSerializer.Deserialize<T>(json);
            }
            catch (Exception e)
            {
                FSLogger.ErrorC("DeserializeJson failed: %s1", e.Message);
                return default(T);
            }
        }

        /// <summary>The text of a top-level value of a JSON object, null when absent or not JSON.</summary>
        public static string GetJsonValue(string json, string key)
        {
            if (string.IsNullOrEmpty(json) || key == null)
            {
                return null;
            }

            try
            {
                using (JsonDocument doc = JsonDocument.Parse(json))
                {
                    if (doc.RootElement.ValueKind == JsonValueKind.Object && doc.RootElement.TryGetProperty(key, out JsonElement value))
                    {
                        return value.ValueKind == JsonValueKind.String ? value.GetString() : value.GetRawText();
                    }
                }
            }
            catch (JsonException e)
            {
                FSLogger.ErrorC("GetJsonValue failed: %s1", e.Message);
            }

            return null;
        }
        #endregion

        #region --- Channels ---
        /// <summary>"major-minor" (or "major.minor") into its parts; a number alone has minor -1. False when not a number.</summary>
        public static bool DecodeChToMajorMinor(string channel, out int major, out int minor)
        {
            major = -1;
            minor = -1;
            if (string.IsNullOrEmpty(channel))
            {
                return false;
            }

            string[] parts = channel.Split('-', '.');
            if (!int.TryParse(parts[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out major))
            {
                major = -1;
                return false;
            }

            if (parts.Length > 1 && !int.TryParse(parts[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out minor))
            {
                minor = -1;
            }

            return true;
        }

        public static ServiceData GetServiceData(string serviceID)
        {
            if (string.IsNullOrEmpty(serviceID))
            {
                return null;
            }

            // A copy of 060's cached channel: the callers dispose what they get.
            ServiceData cached = Singleton<TVServiceManager>.GetInstance().GetServiceData(serviceID);
            return cached == null ? null : new ServiceData(cached);
        }

        public static ServiceData GetCurrentServiceData() => Singleton<TVServiceManager>.GetInstance().GetCurrentServiceData();

        public static string GetChannelNameByServiceData(ServiceData serviceData) => serviceData?.GetServiceName() ?? "";

        /// <summary>"major" or "major-minor" when the channel has a minor number.</summary>
        public static string GetChannelNumberByServiceData(ServiceData serviceData)
        {
            if (serviceData == null)
            {
                return "";
            }

            int major = serviceData.GetMajor();
            int minor = serviceData.GetMinor();
            return minor > 0 ? string.Format(CultureInfo.InvariantCulture, "{0}-{1}", major, minor) : major.ToString(CultureInfo.InvariantCulture);
        }

        public static string GetChannelNameByServiceID(string serviceID)
        {
            using (ServiceData serviceData = GetServiceData(serviceID))
            {
                return GetChannelNameByServiceData(serviceData);
            }
        }

        public static string GetChannelNumberByServiceID(string serviceID)
        {
            using (ServiceData serviceData = GetServiceData(serviceID))
            {
                return GetChannelNumberByServiceData(serviceData);
            }
        }

        /// <summary>The broadband (SLive) channel name of a source's channel number (minor -1: any minor).</summary>
        public static string GetChannelNameBySLive(SourceType source, int major, int minor)
        {
            List<string> keys = SLiveManager.GetInstance().GetMsoChannelList(source);
            if (keys == null)
            {
                return "";
            }

            foreach (string key in keys)
            {
                SLiveChannelInfo info = SLiveManager.GetInstance().GetMsoChannelInfo(source, key);
                if (info != null && info.Major == major && (minor < 0 || info.Minor == minor))
                {
                    return info.ChannelName ?? "";
                }
            }

            return "";
        }

        /// <summary>The TV mode of a TV Plus channel: TV Plus's (060's tv mode for a change to TV Plus); Undefined for another channel.</summary>
        public static AntennaMode GetTVPlusAntennaMode(ServiceData serviceData)
        {
            if (serviceData != null && serviceData.GetChannelType() == ChannelType.TVPlus
                && Singleton<TVServiceManager>.GetInstance().GetTvModeForSourceChange(TVSourceType.TVPlus, out TvMode tvMode))
            {
                return tvMode.antennaMode;
            }

            return AntennaMode.Undefined;
        }

        public static ServiceMode GetTVPlusServiceMode(ServiceData serviceData)
        {
            if (serviceData != null && serviceData.GetChannelType() == ChannelType.TVPlus
                && Singleton<TVServiceManager>.GetInstance().GetTvModeForSourceChange(TVSourceType.TVPlus, out TvMode tvMode))
            {
                return tvMode.serviceMode;
            }

            return ServiceMode.Unknown;
        }

        /// <summary>The last broadcast service of the RF tuner (or of TV Plus).</summary>
        public static string GetLatestServiceID(ParamSource source, string tvkeyID)
        {
            return Singleton<TVServiceManager>.GetInstance().GetLatestServiceID(source != ParamSource.TVPlus);
        }

        /// <summary>Whether the channel may be changed to this service while something records (021).</summary>
        public static bool IsChChangeAvailableOnRecording(string serviceID)
        {
            if (!ulong.TryParse(serviceID, NumberStyles.Any, CultureInfo.InvariantCulture, out ulong id))
            {
                return true;
            }

            ControlAPI controlAPI = ControlAPI.GetInstance();
            bool available = true;
            if (controlAPI == null || controlAPI.IsChChangeAvailableOnRecording(id, ref available) != 0)
            {
                return true;
            }

            return available;
        }

        /// <summary>Whether the service is the source's current broadcast service.</summary>
        public static bool IsRecentChannel(SourceType source, string serviceID)
        {
            if (source != SourceType.TV || string.IsNullOrEmpty(serviceID))
            {
                return false;
            }

            using (ServiceData current = GetCurrentServiceData())
            {
                return current != null && current.GetServiceId().ToString(CultureInfo.InvariantCulture) == serviceID;
            }
        }

        public static int GetTVPlusChannelCount()
        {
            int count = 0;
            Singleton<VirtualService>.GetInstance().GetAllTVPlusChannelsInDB(ref count);
            return count;
        }

        /// <summary>The set-top boxes configured on the universal remote (one a source with an MBR activity).</summary>
        public static int GetCableBoxCount()
        {
            SourceManager.GetInstance().GetCurrentSourceInfoList(out Dictionary<string, SourceInfo> list);
            int count = 0;
            if (list != null)
            {
                foreach (SourceInfo info in list.Values)
                {
                    if (info.SourceCategory == SourceCategory.CABLE_BOX)
                    {
                        count++;
                    }
                }
            }

            return count;
        }

        private static Action<int> antennaCountChanged;

        /// <summary>The antennas TV Plus supports (059's TVPLUS_SUPPORTED_ANTENNA_COUNT); the callback hears later changes.</summary>
        public static int GetAntennaCountForKOR(Action<int> onChanged)
        {
            antennaCountChanged = onChanged;
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.TVPLUS_SUPPORTED_ANTENNA_COUNT, out int count);
            return count;
        }

        /// <summary>Switches the TV mode to the live TV's (RF) or TV Plus's before the source is shown.</summary>
        public static void CheckAndChangeTvModeForLiveTV(ParamSource source, string tvkeyID = null)
        {
            TVSourceType type = source == ParamSource.TVPlus ? TVSourceType.TVPlus : TVSourceType.RF;
            TVServiceManager manager = Singleton<TVServiceManager>.GetInstance();
            if (manager.GetTvModeForSourceChange(type, out TvMode tvMode) && manager.GetCurrentTvMode(out TvMode current)
                && (current.antennaMode != tvMode.antennaMode || current.serviceMode != tvMode.serviceMode))
            {
                manager.SetTvMode(tvMode);
            }
        }

        public static void GetLanguageCode(out LanguageCode languageCode)
        {
            string language = CultureInfo.CurrentUICulture.ThreeLetterISOLanguageName.ToUpperInvariant();
            if (!Enum.TryParse(language, out languageCode))
            {
                languageCode = LanguageCode.ENG;
            }
        }
        #endregion

        #region --- Sources ---
        public static SourceType GetSourceType(ParamSource source, int hdmiPort) => LiveTVParameter.GetSourceType(source, hdmiPort);

        /// <summary>The source manager's id of a source: its type's name, "/index" for an MBR activity (060's GenerateSourceID).</summary>
        public static string GetSourceIDForSourceManager(SourceType sourceType, int mbrIndex)
        {
            if (sourceType == SourceType.Undefined)
            {
                return null;
            }

            string sourceID = sourceType.ToString();
            if (mbrIndex >= 0 && sourceType != SourceType.TV)
            {
                sourceID += "/" + mbrIndex.ToString(CultureInfo.InvariantCulture);
            }

            return sourceID;
        }

        public static string GetSourceIDForSourceManager(ParamSource source, int hdmiPort, int mbrIndex)
        {
            return GetSourceIDForSourceManager(GetSourceType(source, hdmiPort), mbrIndex);
        }

        public static bool IsCurrentSource(string sourceID, ParamSource source)
        {
            if (string.IsNullOrEmpty(sourceID))
            {
                return false;
            }

            // An instance id "RF"/"TVPLUS"/"HDMI1"... names the tile; the source manager's ids are its own.
            string id = sourceID.Contains("@") ? sourceID.Substring(sourceID.IndexOf('@') + 1) : sourceID;
            LiveTVParameter param = new LiveTVParameter();
            LiveTVParameter.ResolveSourceValue(id, ref param);
            string managerID = param.Source != ParamSource.Unknown ? GetSourceIDForSourceManager(param.Source, param.HdmiPort, param.MbrIndex) : id;
            return managerID != null && SourceManager.GetInstance().IsCurrentSource(managerID);
        }

        public static bool IsCurrentSource(ParamSource source, int hdmiPort, int mbrIndex)
        {
            string id = GetSourceIDForSourceManager(source, hdmiPort, mbrIndex);
            return id != null && SourceManager.GetInstance().IsCurrentSource(id);
        }

        public static SourceMbrActivityIndex GetMbrActivityIndex(SourceType sourceType)
        {
            string id = GetSourceIDForSourceManager(sourceType, -1);
            if (id == null)
            {
                return SourceMbrActivityIndex.Invalid;
            }

            SourceManager.GetInstance().GetSourceInfo(id, out SourceInfo info);
            return info != null ? info.MbrActivityIndex : SourceMbrActivityIndex.Invalid;
        }

        /// <summary>The source's name: its edited name, else its detected name, else the live TV text (RF, TV Plus).</summary>
        public static string GetSourceText(ParamSource source, int hdmiPort, int mbrIndex, bool useEditName)
        {
            if (source == ParamSource.RF || source == ParamSource.TVKey)
            {
                return ResourceLiveTV.Text(ResourceLiveTV.TextType.TV_SID_EDEN_LIVE_TV);
            }

            if (source == ParamSource.TVPlus)
            {
                return ResourceLiveTV.Text(ResourceLiveTV.TextType.TV_SID_QUAVILOR_TV_PLUS);
            }

            string id = GetSourceIDForSourceManager(source, hdmiPort, mbrIndex);
            if (id == null)
            {
                return "";
            }

            SourceManager.GetInstance().GetSourceInfo(id, out SourceInfo info);
            if (info == null)
            {
                return GetSourceType(source, hdmiPort).ToString();
            }

            if (useEditName && !string.IsNullOrEmpty(info.EditName))
            {
                return info.EditName;
            }

            return !string.IsNullOrEmpty(info.DetectedName) ? info.DetectedName : info.SourceType.ToString();
        }

        public static string GetVoiceName(ParamSource source, int hdmiPort, int mbrIndex) => GetSourceText(source, hdmiPort, mbrIndex, true);

        /// <summary>A source tile's text and icon: the live TV's or TV Plus's resources, else the source manager's name and icon.</summary>
        public static Tuple<string, string> GetSourceTextAndIcon(SourceType sourceType, int mbrIndex, bool isTVPlus, bool useEditName = true)
        {
            if (sourceType == SourceType.TV)
            {
                return isTVPlus ? ResourceLiveTV.GetTVPlusSourceResource() : ResourceLiveTV.GetLiveTVSourceResource();
            }

            string id = GetSourceIDForSourceManager(sourceType, mbrIndex);
            if (id == null)
            {
                return new Tuple<string, string>("", "");
            }

            SourceManager.GetInstance().GetSourceInfo(id, out SourceInfo info);
            if (info == null)
            {
                return new Tuple<string, string>(sourceType.ToString(), "");
            }

            string text = useEditName && !string.IsNullOrEmpty(info.EditName) ? info.EditName
                : !string.IsNullOrEmpty(info.DetectedName) ? info.DetectedName : sourceType.ToString();
            return new Tuple<string, string>(text, info.IconPath ?? "");
        }

        /// <summary>The broadcast service's source of a source type (the tuner for TV; others by name).</summary>
        public static Source ToBroadcastSource(SourceType sourceType)
        {
            if (sourceType == SourceType.TV)
            {
                return Source.TUNER;
            }

            return Enum.TryParse(sourceType.ToString(), out Source source) ? source : Source.Undefined;
        }

        /// <summary>The source type of a broadcast service's source (the tuners are TV; others by name).</summary>
        public static SourceType ToSourceType(Source source)
        {
            if (source == Source.TUNER || source == Source.Atv)
            {
                return SourceType.TV;
            }

            return Enum.TryParse(source.ToString(), out SourceType type) ? type : SourceType.Undefined;
        }

        public static SourceType GetCurrentSource(int subid)
        {
            SourceManager.GetInstance().GetCurrentSourceID(out string sourceID);
            if (string.IsNullOrEmpty(sourceID))
            {
                return SourceType.Undefined;
            }

            string typeName = sourceID.Split('/')[0];
            return Enum.TryParse(typeName, out SourceType type) ? type : SourceType.Undefined;
        }
        #endregion
    }
}
