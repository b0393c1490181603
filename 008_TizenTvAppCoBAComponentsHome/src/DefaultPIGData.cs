/*
 * Fills channel data for a picture-in-graphic tile from a dot-separated instance ID.
 * UpdateChannelData calls ParseInstanceID first, because everything after it depends on SourceType
 * and ActionData. For TV sources, ActionData is a service ID that is looked up to get the channel
 * number and name. For other sources, ActionData is a "major-minor" or plain number, which is
 * parsed and formatted into a channel number. Separately, UpdateProgramInfo fills the title and
 * display range from ProgramSourceID, or clears them through ClearProgramInfo.
 */
using System;
using System.Globalization;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core.Manager;
using static Tizen.TV.Service.CoBA.Common.Singleton<Tizen.TV.Service.CoBA.Common.ChannelInfo>;
using ServiceMode = Tizen.TV.Broadcast.TVService.Types.ServiceMode;
using ChannelType = Tizen.TV.Broadcast.TVService.Types.ChannelType;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    /// <summary>
    /// Default PIG 데이터 
    /// </summary>
    public class DefaultPIGData : PIGData
    {
        /// <summary>
        /// 채널 정보를 업데이트해준다.
        /// </summary>
        public void UpdateChannelData(string instanceID)
        {
            ParseInstanceID(instanceID);

            if (SourceType == SourceType.TV)
            {
                ActionType = ActionType.TunnerRequest;
                // The returned channel number is then split into ChMajor and ChMinor, so both
                // fields match the service-ID lookup.
                ChannelNumber = LiveTVUtil.GetChannelNumberByServiceID(ActionData);
                ChannelName = LiveTVUtil.GetChannelNameByServiceID(ActionData);
                LiveTVUtil.DecodeChToMajorMinor(ChannelNumber, out ChMajor, out ChMinor);
                UpdateManualLock();
            }
            else
            {
                ActionType = ActionType.MbrRequest;

                // "7-2" has its dash at index 1, giving ChMajor 7 and ChMinor 2. "12" has no dash,
                // so only ChMajor becomes 12 and ChMinor keeps its previous value.
                var _separator = ActionData.IndexOf('-');
                if (_separator > 0)
                {
                    ChMajor = int.Parse(ActionData.Substring(0, _separator), NumberStyles.Any, CultureInfo.InvariantCulture);
                    ChMinor = int.Parse(ActionData.Substring(_separator + 1), NumberStyles.Any, CultureInfo.InvariantCulture);
                }
                else
                {
                    ChMajor = int.Parse(ActionData, NumberStyles.Any, CultureInfo.InvariantCulture);
                }

                // Service mode and channel type are passed as Unknown and Invalid, so the string
                // is built only from the parsed major and minor numbers.
                ChannelNumber = ChannelInfo.GetInstance().ChannelNumberString(ServiceMode.Unknown, ChannelType.Invalid, ChMajor, ChMinor);
                ChannelName = LiveTVUtil.GetChannelNameBySLive(SourceType, ChMajor, ChMinor);
            }
            PrintPIGContent();
        }

        /// <summary>
        /// PIG 정보 출력
        /// </summary>
        protected override void PrintPIGContent()
        {
            FSLogger.Debug($"PIG Content {defaultChType} ({SourceID}::{ChMajor}-{ChMinor})");
            base.PrintPIGContent();
            FSLogger.Debug($"    - ProgramSourceID: {ProgramSourceID}");
        }

        /// <summary>
        /// 채널정보를 가지고 있는지 여부 
        /// </summary>
        public override bool HasChannelInfo()
        {
            return true;
        }

        /// <summary>
        /// ID에서 필요한 정보를 추출
        /// ID 포맷은 src.defaultChType.actionData
        /// 
        /// src : Tuner, AntennaAIR, AntennaCable, Mbr, MbrConn,
        ///       src/idx 포맷은 SourceActiveIndex로 invaild인 경우 IP-HDMI 5개중 첫번째
        ///       UnsupportedSourceIndex가 터치됬을 경우 idx가 들어옴
        /// defaultChType : Recorded, Recent, Favorite, Default   360기기에서 PIG 표출하기 위해 추가됨
        /// actionData : src == Tuner: serviceID
        ///              src != Tuner: ChannelNumber
        /// </summary>
        private void ParseInstanceID(string instanceID)
        {
            // Field 0 is the source and field 1 is the default channel type. Enum.Parse throws if
            // a name does not match, and indexing throws if the ID has too few fields.
            var _sInstanceID = instanceID.Split('.');
            SourceID = _sInstanceID[0];
            defaultChType = (ParamDefChType)Enum.Parse(typeof(ParamDefChType), _sInstanceID[1]);
            // A source containing "/" carries an index: the text before the slash names the
            // SourceType and the text after it is parsed as the MbrIndex number.
            if (SourceID.Contains("/"))
            {
                var _srcInfo = SourceID.Split('/');
                SourceType = (SourceType)Enum.Parse(typeof(SourceType), _srcInfo[0]);
                MbrIndex = (SourceMbrActivityIndex)int.Parse(_srcInfo[1], NumberStyles.Number, CultureInfo.InvariantCulture);
            }
            else
            {
                SourceType = (SourceType)Enum.Parse(typeof(SourceType), SourceID);
            }

            // TV IDs carry one extra field, so their action data is field 3, while for every other
            // source it is field 2.
            ActionData = SourceType == SourceType.TV ? _sInstanceID[3] : _sInstanceID[2];
        }

        /// <summary>
        /// ID에서 파싱된 채널 정보를 가지고 프로그램 정보를 업데이트해준다.
        /// </summary>
        private void UpdateProgramInfo()
        {
            // Program fields are cleared rather than left stale when there is no ProgramSourceID
            // or the lookup returns no program.
            if (string.IsNullOrEmpty(ProgramSourceID))
            {
                FSLogger.Debug("ProgramSourceID is null or empty. Can't get program info");
                ClearProgramInfo();
                return;
            }
            SLiveUtil.GetLiveProgramByProgramSourceID(ProgramSourceID, out var programInfo);
            if (programInfo == null)
            {
                FSLogger.Debug("LiveProgramAttribute is null");
                ClearProgramInfo();
                return;
            }
            ProgramName = programInfo.Title;
            DisplayFrom = programInfo.UtcStartTime;
            // The end is the start plus the duration, e.g. a start of 1000 and a duration of 1800
            // give DisplayUntil 2800.
            DisplayUntil = programInfo.UtcStartTime + (ulong)programInfo.Duration;
            FSLogger.Debug("UtcStartTime: " + programInfo.UtcStartTime.ToString());
            FSLogger.Debug("Duration: " + programInfo.Duration);
            FSLogger.Debug("EndTime: " + programInfo.EndTime.ToString());
        }

        /// <summary>
        /// 프로그램 정보를 클리어한다.
        /// </summary>
        private void ClearProgramInfo()
        {
            ProgramName = "";
            DisplayFrom = 0;
            DisplayUntil = 0ul;
        }

        /// <summary>
        /// ID에서 파싱되는 데이터 
        /// </summary>
        public ParamDefChType defaultChType = ParamDefChType.Default;
        /// <summary>
        /// These fields hold the parsed results. ChMajor and ChMinor start at 0 until
        /// UpdateChannelData sets them.
        /// </summary>
        public string SourceID = "";

        public int ChMajor = 0;
        public int ChMinor = 0;
        /// <summary>
        /// ProgramSourceID starts null, so UpdateProgramInfo takes the clearing branch until it
        /// holds a value.
        /// </summary>
        private string ProgramSourceID = null;
    }
}
