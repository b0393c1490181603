/*
 * Keeps the most recently shown input as a PIGSource and mirrors it into the inherited PIGData
 * fields under the base synclock. UpdateByRecentInfo is the entry point: it ignores a value equal
 * to the stored one; otherwise it clears, copies the app, source and action fields, refreshes the
 * channel display fields, writes a "recenttype" key to Vdb and stamps the update time. Clear
 * returns to an empty PIGSource and a null time. Nested locking on synclock, such as ClearData and
 * HasChannelInfo called inside UpdateByRecentInfo, works because a C# lock is reentrant for the
 * same thread.
 */
using System;

using Tizen.TV.Broadcast.TVService.Types;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Manager;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    public class RecentPIGData : PIGData
    {
        private PIGSource pigInfo = new PIGSource();

        /// <summary>
        /// Null until the first accepted update and again after ClearData, and GetRecentUpdatedTime
        /// returns it unchanged.
        /// </summary>
        private string recentTime = null;

        public RecentPIGData() { }

        internal string GetRecentUpdatedTime()
        {
            return this.recentTime;
        }

        public override bool HasChannelInfo()
        {
            bool ret = false;
            lock(synclock)
            {
                ret =  this.pigInfo?.HasChannelInfo()?? false;
            }
            return ret;
        }

        /// <summary>
        /// Returns true only when the stored data changed. newInfo is kept by reference, not
        /// copied, so later changes made through the caller's reference also alter what the next
        /// equality check compares against.
        /// </summary>
        public bool UpdateByRecentInfo(PIGSource newInfo)
        {
            if (newInfo == null)
            {
                FSLogger.ErrorC("lastPIGInfo is null");
                return false;
            }

            lock(synclock)
            {
                if(pigInfo.HasAppInfo())
                {
                    FSLogger.InfoC(
                        $"App: {pigInfo.AppID}/{pigInfo.AppTitle}/{pigInfo.AppStoreID}/{(pigInfo.AppPlayable?"T":"F")}/{(pigInfo.AppLock?"T":"F")}");
                }
                else
                {
                    FSLogger.InfoC(
                        $"Source:{FSLogger.GetEnumName(pigInfo.SourceType)}, ActionData:{this.ActionData}, ProgramName:{pigInfo.ChannelInfo?.ProgramName} ");
                }

                if(newInfo.HasAppInfo())
                {
                    FSLogger.InfoC(
                        $"-> App: {newInfo.AppID}/{newInfo.AppTitle}/{newInfo.AppStoreID}/{(newInfo.AppPlayable?"T":"F")}/{(newInfo.AppLock?"T":"F")}");
                }
                else
                {
                    FSLogger.InfoC(
                        $"-> Source:{FSLogger.GetEnumName(newInfo.SourceType)}, ActionData:{newInfo.ChannelInfo?.ActionData}, ProgramName:{newInfo.ChannelInfo?.ProgramName} ");
                }

                // An equal input leaves the state, the time and the Vdb key untouched.
                if(pigInfo.Equals(newInfo))
                {
                    return false;
                }
                
                this.ClearData();
                this.pigInfo = newInfo;
                this.AppID = this.pigInfo.AppID;
                this.AppTitle = this.pigInfo.AppTitle;
                this.AppStoreID = this.pigInfo.AppStoreID;
                this.AppPlayable = this.pigInfo.AppPlayable;
                this.AppLock = this.pigInfo.AppLock;
                this.UniqueKey = this.pigInfo.UniqueKey;
                this.USBDevicePath = this.pigInfo.USBDevicePath;

                // Must run before UpdateActionData, since SetActionType reads SourceType and
                // MbrIndex, and before UpdateUIData, since SetChannelInfo reads IsTVPlus.
                this.UpdateSource(pigInfo.SourceType, pigInfo.MbrIndex, pigInfo.IsTVPlus, pigInfo.IsPC144);

                if(this.pigInfo.HasChannelInfo())
                {
                    UpdateActionData(this.pigInfo.ChannelInfo.ActionData);
                    this.UpdateManualLock();
                }

                UpdateUIData();
                UpdateRecentType();

                // Taken last, so the time moves only when an update is accepted.
                recentTime = LiveTVUtil.GetCurrentTimeStamp(false).ToString();

                return true;
            }
        }

        /// <summary>
        /// After ClearData the fresh PIGSource has no channel, so UpdateUIData only logs, and the
        /// "recenttype" key in Vdb keeps its previous value.
        /// </summary>
        public void Clear()
        {
            lock(synclock)
            {
                ClearData();
                UpdateUIData();
            }
        }

        protected override void ClearData()
        {
            lock(synclock)
            {
                base.ClearData();
                this.pigInfo = new PIGSource();
                this.recentTime = null;
            }
        }

        protected override void PrintPIGContent()
        {
            FSLogger.DebugC("PIG Content Recent");
            base.PrintPIGContent();
        }

        private void UpdateSource(SourceType sourceType, SourceMbrActivityIndex mbrIndex, bool isTVPlus, bool isPC144)
        {
            this.SourceType = sourceType;
            this.MbrIndex = mbrIndex;
            this.IsTVPlus = isTVPlus;
            this.IsPC144 = isPC144;
        }

        private void UpdateActionData(string actionData)
        {
            this.ActionData = actionData;
            this.SetActionType();
        }

        /// <summary>
        /// TV takes precedence over MbrIndex. For example, SourceType TV with any MbrIndex gives
        /// TunnerRequest, while another source with MbrIndex 0 or above gives MbrRequest.
        /// </summary>
        private void SetActionType()
        {
            if (SourceType == SourceType.TV)
            {
                this.ActionType = ActionType.TunnerRequest;
            }
            else if (MbrIndex >= 0 )
            {
                this.ActionType = ActionType.MbrRequest;
            }
            else
            {
                this.ActionType = ActionType.Unknown;
            }
        }

        private int GetImageType()
        {
            switch (FSSystemProperty.Resolution)
            {
                case FSSystemProperty.ImageResolution.Image2K:
                    return 44;
                default:
                    return 46;
            }
        }

        private void UpdateUIData()
        {
            SetChannelInfo();
            PrintPIGContent();
        }

        /// <summary>
        /// Without channel info nothing is copied. For TV Plus sources the antenna and service
        /// modes come from the channel; otherwise the tuple is set to Undefined and Unknown.
        /// </summary>
        private void SetChannelInfo()
        {
            if(!HasChannelInfo())
            {
                return;
            }

            this.ChannelName = pigInfo.ChannelInfo.ChannelName;
            this.ChannelNumber = pigInfo.ChannelInfo.ChannelNumber;
            this.ProgramName = pigInfo.ChannelInfo.ProgramName;
            this.ATSC30 = pigInfo.ChannelInfo.ATSC30;
            TVPlusTvMode = IsTVPlus ? new Tuple<AntennaMode, ServiceMode>(pigInfo.ChannelInfo.TVPlusAntennaMode, pigInfo.ChannelInfo.TVPlusServiceMode) : new Tuple < AntennaMode, ServiceMode>(AntennaMode.Undefined, ServiceMode.Unknown);
        }

        /// <summary>
        /// Resolves the type in order. App data gives "app", and a TV source gives "tvplus" or
        /// "tuner" depending on IsTVPlus. Any other source asks SourceManager for its info and uses
        /// the SourceCategory name when that is neither Invalid nor None, else the SourceType name.
        /// On an exception the error is logged and the type held at that point, often still "", is
        /// returned, and the finally block logs the outcome in every case.
        /// </summary>
        private string GetRecentType()
        {
            string type = "";
             try
             {
                if(GetPIGDataType() == PIGDataType.App)
                {
                    type = "app";
                    return type;
                }

                switch(this.SourceType)
                {
                    case SourceType.TV:
                        type = IsTVPlus ? "tvplus" : "tuner";
                        return type;
                    default:
                        SourceInfo info;
                        SourceManager.GetInstance().GetSourceInfo(LiveTVUtil.GetSourceIDForSourceManager(this.SourceType, (int)this.MbrIndex), out info);
                        if(info != null && info.SourceCategory != SourceCategory.Invalid && info.SourceCategory != SourceCategory.None)
                        {
                            type = info.SourceCategory.ToString();
                        }
                        else
                        {
                            type = this.SourceType.ToString();
                        }
                        return type;
                }
             }
             catch (Exception e)
             {
                 FSLogger.Error(e);
             }
             finally
             {
                 FSLogger.DebugC($"{FSLogger.GetEnumName(this.SourceType)} {FSLogger.GetEnumName(this.MbrIndex)}, {AppID} => {type}");
             }
             return type;
         }

        private void UpdateRecentType()
        {
            // Overwrites the key on each accepted update with the value GetRecentType resolved.
            Singleton<Vdb>.GetInstance().SetCustomKey("recenttype", GetRecentType());
        }
    }
}
