/*
 * Describes one input as public fields: either an app, when AppID is non-empty, or a source
 * identified by SourceType and MbrIndex, with optional channel details. The copy constructor
 * clones the attached PIGChannel, Equals compares every field plus the channel, and Clear returns
 * to the empty state. HasAppInfo and HasChannelInfo decide which of the two cases applies, as
 * RecentPIGData does when it logs and applies a new value.
 */
using System;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core.Manager;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    public class PIGSource
    {
        public string AppID = "";
        public string AppTitle = "";
        public string AppStoreID = "";
        public bool AppPlayable = false;
        public bool AppLock = false;

        public string UniqueKey = "";
        public string USBDevicePath = "";

        public SourceType SourceType = SourceType.Undefined;
        public SourceMbrActivityIndex MbrIndex = SourceMbrActivityIndex.Invalid;

        public bool IsTVPlus = false;
        public bool IsPC144 = false;
        /// <summary>
        /// Null means no channel details. HasChannelInfo, the copy constructor and EqualChannel all
        /// test for null.
        /// </summary>
        public PIGChannel ChannelInfo = null;


        public PIGSource() { }

        /// <summary>
        /// sourceInfo must not be null. Channel info is copied into a new PIGChannel rather than
        /// shared, so editing the copy's channel fields leaves the original alone, although the
        /// inner Program reference is still shared.
        /// </summary>
        public PIGSource(PIGSource sourceInfo)
        {
            this.AppID = sourceInfo.AppID;
            this.AppTitle = sourceInfo.AppTitle;
            this.AppStoreID = sourceInfo.AppStoreID;
            this.AppPlayable = sourceInfo.AppPlayable;
            this.AppLock = sourceInfo.AppLock;
            this.UniqueKey = sourceInfo.UniqueKey;
            this.USBDevicePath = sourceInfo.USBDevicePath;
            this.SourceType = sourceInfo.SourceType;
            this.MbrIndex = sourceInfo.MbrIndex;
            this.IsTVPlus = sourceInfo.IsTVPlus;
            this.IsPC144 = sourceInfo.IsPC144;
            if(sourceInfo.HasChannelInfo())
            {
                this.ChannelInfo = new PIGChannel(sourceInfo.ChannelInfo);
            }
        }

        /// <summary>
        /// Compares all eleven scalar fields with == and the channel through EqualChannel, and
        /// other must be non-null.
        /// </summary>
        public bool Equals(PIGSource other)
        {
            return this.AppID == other.AppID
                && this.AppTitle == other.AppTitle
                && this.AppStoreID == other.AppStoreID
                && this.AppPlayable == other.AppPlayable
                && this.AppLock == other.AppLock
                && this.UniqueKey == other.UniqueKey
                && this.USBDevicePath == other.USBDevicePath
                && this.SourceType == other.SourceType
                && this.MbrIndex == other.MbrIndex
                && this.IsTVPlus == other.IsTVPlus
                && this.IsPC144 == other.IsPC144
                && this.EqualChannel(other);
        }

        public void Clear()
        {
            this.AppID = "";
            this.AppTitle = "";
            this.AppStoreID = "";
            this.AppPlayable = false;
            this.AppLock = false;
            this.UniqueKey = "";
            this.USBDevicePath = "";
            this.SourceType = SourceType.Undefined;
            this.MbrIndex = SourceMbrActivityIndex.Invalid;
            this.IsTVPlus = false;
            this.IsPC144 = false;
            this.ChannelInfo = null;
        }

        /// <summary>
        /// Stores the given object itself, not a copy, so later edits made through the caller's
        /// reference show up here.
        /// </summary>
        public void SetChannelInfo(PIGChannel channel)
        {
            this.ChannelInfo = channel;
        }

        public void Print()
        {
            FSLogger.InfoC("Source Info");
            // An empty AppID selects the source case, which logs source type, MbrIndex and
            // channel. Otherwise only app fields are logged, and UniqueKey and device path appear
            // only for IDs that PIGUtil.IsUSBApp accepts.
            if(string.IsNullOrEmpty(this.AppID))
            {
                FSLogger.InfoC($" - [SourceType] {FSLogger.GetEnumName(this.SourceType)}(IsTVPlus: {(this.IsTVPlus?"T":"F")}) (IsPC144: {(this.IsPC144?"T":"F")})");
                FSLogger.InfoC($" - [MbrIndex] {this.MbrIndex.ToString()}");
                this.ChannelInfo?.Print();
                return;
            }

            FSLogger.InfoC($" - [App ID]     {this.AppID}");
            FSLogger.InfoC($" - [App Title]  {this.AppTitle}");
            FSLogger.InfoC($" - [App StoreID]  {this.AppStoreID}");
            FSLogger.InfoC($" - [Playable]   {(this.AppPlayable?"T":"F")}");
            FSLogger.InfoC($" - [App Lock]   {(this.AppLock? "T" : "F")}");
            if (PIGUtil.IsUSBApp(this.AppID))
            {
                FSLogger.InfoC($" - [UniqueKey]  {this.UniqueKey}");
                FSLogger.InfoC($" - [DevicePath]  {this.USBDevicePath}");
            }
        }

        public bool HasAppInfo()
        {
            return !string.IsNullOrEmpty(this.AppID);
        }

        public bool HasChannelInfo()
        {
            return this.ChannelInfo != null;
        }

        /// <summary>
        /// Both null counts as equal, and both set defers to PIGChannel.Equals, which checks only
        /// four fields. Exactly one null is unequal.
        /// </summary>
        private bool EqualChannel(PIGSource other)
        {
            if(this.ChannelInfo == null && other.ChannelInfo == null)
            {
                return true;
            }
            else if(other.ChannelInfo != null && (this.ChannelInfo?.Equals(other.ChannelInfo) ?? false))
            {
                return true;
            }

            return false;
        }
    }
}
