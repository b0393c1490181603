/*
 * Holds one broadcast channel and its current program as public fields, mostly strings, with
 * defaults that Clear restores. It also offers a field-by-field copy constructor, a narrow
 * equality test and a log dump. PIGSource keeps one of these as its ChannelInfo and copies and
 * compares it through these members.
 */
using Tizen.TV.Broadcast.ItvsHybridInfo;
using Tizen.TV.Broadcast.TVService.Types;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    public class PIGChannel
    {
        public AntennaMode TVPlusAntennaMode = AntennaMode.Undefined;
        public ServiceMode TVPlusServiceMode = ServiceMode.Unknown;

        public string ActionData = "";
        public string ProgramSourceID = "";
        
        public string ChannelName = "";
        public string ChannelNumber = "";

        /// <summary>
        /// Numeric-looking fields default to "0" rather than empty, as do StartTime and EndTime,
        /// and Clear restores those same values, so a cleared channel reads "0" here.
        /// </summary>
        public string ChMajor = "0";
        public string ChMinor = "0";
        public string ProgramName = "";
        public string StartTime = "0";
        public string EndTime = "0";

        public IHCProgram Program = null;

        public bool ATSC30 = false;

        public PIGChannel() { }

        /// <summary>
        /// Copies field by field, and channel must not be null. Program is assigned by reference,
        /// so the copy and the original share the same IHCProgram object.
        /// </summary>
        public PIGChannel(PIGChannel channel)
        {
            this.TVPlusAntennaMode = channel.TVPlusAntennaMode;
            this.TVPlusServiceMode = channel.TVPlusServiceMode;
            this.ActionData = channel.ActionData;
            this.ProgramSourceID = channel.ProgramSourceID;
            this.ChannelName = channel.ChannelName;
            this.ChannelNumber = channel.ChannelNumber;
            this.ChMajor = channel.ChMajor;
            this.ChMinor = channel.ChMinor;
            this.ProgramName = channel.ProgramName;
            this.StartTime = channel.StartTime;
            this.EndTime = channel.EndTime;
            this.Program = channel.Program;
            this.ATSC30 = channel.ATSC30;
        }

        /// <summary>
        /// This is an overload, not an override of object.Equals, so == and hashed collections
        /// ignore it. Only ActionData, ProgramName, StartTime and EndTime are compared, so two
        /// channels that match there but differ in name, number or modes count as equal.
        /// PIGSource.EqualChannel relies on this test, and other must be non-null.
        /// </summary>
        public bool Equals(PIGChannel other)
        {
            return this.ActionData == other.ActionData
                && this.ProgramName == other.ProgramName
                && this.StartTime == other.StartTime
                && this.EndTime == other.EndTime;
        }

        public void Clear()
        {
            this.TVPlusAntennaMode = AntennaMode.Undefined;
            this.TVPlusServiceMode = ServiceMode.Unknown;
            this.ActionData = "";
            this.ProgramSourceID = "";
            this.ChannelName = "";
            this.ChannelNumber = "";
            this.ChMajor = "0";
            this.ChMinor = "0";
            this.ProgramName = "";
            this.StartTime = "0";
            this.EndTime = "0";
            this.Program = null;
            this.ATSC30 = false;
        }

        /// <summary>
        /// Logs every field except Program, one line each.
        /// </summary>
        public void Print()
        {
            FSLogger.Info("Channel Info");
            FSLogger.Info(" - [ActionData] " + this.ActionData);
            FSLogger.Info($" - [TVPlus TvMode] {this.TVPlusAntennaMode}, {this.TVPlusServiceMode}");
            FSLogger.Info($" - [ATSC 3.0] {this.ATSC30}");
            FSLogger.Info(" - [ProgramSourceID] " + this.ProgramSourceID);
            FSLogger.Info(" - [ChannelName] " + this.ChannelName);
            FSLogger.Info(" - [ChMajor] " + this.ChMajor);
            FSLogger.Info(" - [ChMinor] " + this.ChMinor);
            FSLogger.Info(" - [ChannelNumber] " + this.ChannelNumber);
            FSLogger.Info(" - [ProgramName] " + this.ProgramName);
            FSLogger.Info(" - [StartTime] " + this.StartTime);
            FSLogger.Info(" - [EndTime] " + this.EndTime);
        }
    }
}
