/*
 * Holds the data for one entry that is either an app, when AppID is non-empty, or a broadcast
 * source described by channel, program and display-window fields. The manual and rating lock flags
 * are re-read from the TV service or the TVPlus API and updated under a shared monitor, which
 * ClearData also takes when it resets every field. Derived classes supply channel information
 * through HasChannelInfo and can override the rating-lock refresh, the content dump and the reset.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.Broadcast.Hybridcast;
using Tizen.TV.Broadcast.Hybridcast.TVPlus;
using Tizen.TV.Broadcast.TVService;
using Tizen.TV.Broadcast.TVService.API.Interface;
using Tizen.TV.Broadcast.TVService.Types;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core.Manager;
using static Tizen.TV.Service.CoBA.Core.Manager.SourceType;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    /// <summary>
    /// Abstract base whose app-or-source split is decided only by AppID; the launch parameters, the
    /// title and the playable and locked checks all branch through GetPIGDataType.
    /// </summary>
    public abstract class PIGData
    {
        // common attributes
        public string AppID = "";
        public string AppTitle = "";
        public string AppStoreID = "";
        public bool AppPlayable = false;
        public bool AppLock = false;
        public string USBDevicePath = "";
        public string UniqueKey = "";

        public SourceType SourceType = SourceType.Undefined;
        public SourceMbrActivityIndex MbrIndex = SourceMbrActivityIndex.Invalid;

        public bool IsTVPlus = false;
        public bool IsPC144 = false;
        public Tuple<AntennaMode, ServiceMode> TVPlusTvMode = new Tuple<AntennaMode, ServiceMode>(AntennaMode.Undefined, ServiceMode.Unknown);

        /// <summary>
        /// Also passed to FindService as the service identifier when the manual lock is refreshed,
        /// and used as the tag in the lock-update logs.
        /// </summary>
        public string ActionData = ""; // PlayServiceUri
        public ActionType ActionType = ActionType.Unknown;

        /// <summary>
        /// Private, so it changes only in UpdateManualLock and ClearData; callers read it through
        /// IsManualLocked.
        /// </summary>
        private bool manualLock = false;
        public string ChannelName = "";
        public string ChannelNumber = "";
        public bool ATSC30 = false;
        public string ProgramName = "";
        /// <summary>
        /// DisplayFrom and DisplayUntil form an inclusive UTC window checked by IsTimeout; both at
        /// zero means no window.
        /// </summary>
        public ulong DisplayFrom = 0;
        public ulong DisplayUntil = 0;
        public string ThumbnailPath = "";
        /// <summary>
        /// Protected so that overrides of UpdateRatingLock can store their own result here.
        /// </summary>
        protected bool ratingLock = false;

        /// <summary>
        /// Serialises the two lock refreshes and ClearData, so a reset cannot interleave with a
        /// lock read-modify-write.
        /// </summary>
        protected object synclock = new object();

        /// <summary>
        /// An entry without channel info never times out; since the base HasChannelInfo returns
        /// false, only subclasses that override it can report a timeout.
        /// </summary>
        public bool IsTimeout(ulong curUTCTime)
        {
            if (!HasChannelInfo())
            {
                return false;
            }

            // Example: with DisplayFrom 100 and DisplayUntil 200, a time of 200 is inside the
            // window and returns false, while 201 returns true. A window of 0 to 0 always falls
            // through to true.
            if ((DisplayFrom != 0 || DisplayUntil != 0) && (curUTCTime >= DisplayFrom && curUTCTime <= DisplayUntil))
                return false;
            return true;
        }

        /// <summary>
        /// Returns true only when the stored flag actually changed, so callers can skip a redraw
        /// when it returns false. Non-TV sources are left untouched.
        /// </summary>
        public bool UpdateManualLock()
        {
            if (SourceType != SourceType.TV)
            {
                FSLogger.DebugC("%s1 is no need to update manual lock", s1: FSLogger.GetEnumName(SourceType));
                return false;
            }

            lock (synclock)
            {
                var lockMode = LockedMode.Unlocked;
                var oldLock = manualLock;
                var newLock = oldLock;

                try
                {
                    using (new CheckTime($"GetLockedMode of {ActionData}"))
                    using (var service = Singleton<TVServiceManager>.GetInstance().FindService(ActionData, false))
                        lockMode = service?.GetLockedMode() ?? LockedMode.Unlocked;

                    // Only channel locks and blocked programs count as manual locks; other locked
                    // modes leave the flag false.
                    newLock = lockMode == LockedMode.ChannelLocked || lockMode == LockedMode.BlockProgram;
                    FSLogger.InfoC("[%s1] Update ManualLock %s2 -> %s3, LockedMode: %s4", s1: ActionData, s2: oldLock ? "T" : "F", s3: newLock ? "T" : "F", s4: FSLogger.GetEnumName(lockMode));
                    manualLock = newLock;
                }
                catch (Exception e)
                {
                    // If the lookup throws, newLock still equals oldLock and manualLock is not
                    // written, so the method reports no change.
                    FSLogger.Error(e);
                }

                return !oldLock.Equals(newLock);
            }
        }

        /// <summary>
        /// Follows the same contract as UpdateManualLock: TV sources only, and the return value
        /// signals a change of the stored flag.
        /// </summary>
        public virtual bool UpdateRatingLock()
        {
            if (SourceType != SourceType.TV)
            {
                FSLogger.DebugC("%s1 is no need to update program rating lock", s1: FSLogger.GetEnumName(SourceType));
                return false;
            }

            lock (synclock)
            {
                bool oldLock = ratingLock;
                bool newLock = oldLock;

                try
                {
                    // TVPlus entries ask the Hybridcast TVPlus API, and all other TV entries query
                    // an AV control on the main profile.
                    if (IsTVPlus)
                    {
                        using (new CheckTime($"CheckTVPlusRatingLock"))
                        {
                            ITVPlus tvp = HybridcastAPIFactory.GetTVPlusAPI();
                            if (tvp == null)
                            {
                                FSLogger.ErrorC("Can't get TVPlus API.");
                                // Leaves ratingLock unchanged and reports no change when the API
                                // is unavailable.
                                return false;
                            }

                            newLock = tvp.CheckTVPlusRatingLock();
                        }
                    }
                    else
                    {
                        using (new CheckTime($"GetRatingLockState"))
                        using (IAVControl avControl = TVServiceAPI.Instance().CreateAVControl(Profile.Main, 0))
                        {
                            int ret = avControl.GetRatingLockState(ref newLock);
                            FSLogger.InfoC("GetRatingLockState. ret: %d1, currentLock: %s1", d1: ret, s1: newLock ? "T" : "F");
                            // Only a return code of 1 is treated as success; otherwise the value
                            // written through the ref argument is discarded and the old flag is
                            // kept.
                            if (ret != 1)
                            {
                                FSLogger.ErrorC("GetRatingLockState failed. ret: %d1", d1: ret);
                                newLock = oldLock;
                            }
                        }
                    }

                    FSLogger.InfoC("[%s1] Update RatingLock %s2 -> %s3", s1: ActionData, s2: oldLock ? "T" : "F", s3: newLock ? "T" : "F");
                    ratingLock = newLock;
                }
                catch (Exception e)
                {
                    FSLogger.Error(e);
                }

                return !oldLock.Equals(newLock);
            }
        }

        public bool IsManualLocked()
        { return manualLock; }

        public bool IsRatingLocked()
        { return ratingLock; }

        public virtual bool HasChannelInfo()
        { return false; }

        /// <summary>
        /// Only USB apps get parameters; every other entry, including source entries, gets null.
        /// </summary>
        public Object GetLaunchParams()
        {
            if (GetPIGDataType() == PIGDataType.App && PIGUtil.IsUSBApp(AppID))
            {
                // The unique key replaces the device path only when the path is null; an empty
                // path is passed through as is.
                return new Dictionary<string, string>() { ["device_name"] = AppTitle, ["device_path"] = USBDevicePath ?? UniqueKey, ["device_type"] = SourceType.USB.ToString() };
            }
            return null;
        }

        /// <summary>
        /// Any non-empty AppID makes the entry an app regardless of SourceType; the debug log is
        /// written on every call, including the indirect calls from the other checks.
        /// </summary>
        public PIGDataType GetPIGDataType()
        {
            if (!string.IsNullOrEmpty(AppID))
            {
                FSLogger.DebugC("Recent APP. %s1, %s2, %s3", s1: AppID, s2: AppTitle, s3: AppStoreID);
                return PIGDataType.App;
            }
            return PIGDataType.Source;
        }

        /// <summary>
        /// Requires both the app type and the AppPlayable field, so a source entry with AppPlayable
        /// set still returns false.
        /// </summary>
        public bool IsAppPlayable()
        {
            if (GetPIGDataType() == PIGDataType.App && AppPlayable)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same pattern as IsAppPlayable, applied to the AppLock field.
        /// </summary>
        public bool IsAppLocked()
        {
            if (GetPIGDataType() == PIGDataType.App && AppLock)
            {
                return true;
            }
            return false;
        }

        public bool HasValidActionPlayUrl()
        {
            return !string.IsNullOrEmpty(ActionData);
        }

        /// <summary>
        /// Uses the same AppID test as GetPIGDataType to choose between source fields and app
        /// fields.
        /// </summary>
        protected virtual void PrintPIGContent()
        {
            if (string.IsNullOrEmpty(AppID))
            {
                FSLogger.DebugC("    - Source:          %s1, %s2 (tvplus: %s3)", s1: FSLogger.GetEnumName(SourceType), s2: FSLogger.GetEnumName(MbrIndex), s3: IsTVPlus ? "T" : "F");
                if (IsTVPlus)
                    FSLogger.DebugC("    - TVPlus TvMode:   %s1, %s2", s1: TVPlusTvMode.Item1.ToString(), s2: TVPlusTvMode.Item2.ToString());
                FSLogger.DebugC("    - ActionData:      %s1", s1: ActionData);
                FSLogger.DebugC("    - ActionType:      %s1", s1: FSLogger.GetEnumName(ActionType));
                FSLogger.DebugC("    - ChannelName:     %s1", s1: ChannelName);
                FSLogger.DebugC("    - ChannelNumber:   %s1", s1: ChannelNumber);
                FSLogger.DebugC("    - ATSC 3.0 Ch:     %s1", s1: ATSC30 ? "T" : "F");
                FSLogger.DebugC("    - ProgramName:     %s1", s1: ProgramName);
                FSLogger.DebugC("    - DisplayFrom:     %d1", d1: (long)DisplayFrom);
                FSLogger.DebugC("    - DisPlayUntil:    %d1", d1: (long)DisplayUntil);
                FSLogger.DebugC("    - ThumbnailPath:   %s1", s1: ThumbnailPath);
                FSLogger.DebugC("    - ManualLock:      %s1", s1: manualLock ? "T" : "F");
                FSLogger.DebugC("    - RatingLock:      %s1", s1: ratingLock ? "T" : "F");
                FSLogger.DebugC("    - IsPC144   :      %s1", s1: IsPC144 ? "T" : "F");
            }
            else
            {
                FSLogger.DebugC("    - App ID:          %s1", s1: AppID);
                FSLogger.DebugC("    - App Title:       %s1", s1: AppTitle);
                FSLogger.DebugC("    - App StoreID:     %s1", s1: AppStoreID);
                FSLogger.DebugC("    - App Playable:    %s1", s1: AppPlayable ? "T" : "F");
                FSLogger.DebugC("    - App Lock:        %s1", s1: AppLock ? "T" : "F");
                // The device fields are logged only for USB apps, matching the entries that
                // GetLaunchParams builds parameters for.
                if (PIGUtil.IsUSBApp(AppID))
                {
                    FSLogger.DebugC("    - Unique Key       %s1", s1: UniqueKey);
                    FSLogger.DebugC("    - Device Path      %s1", s1: USBDevicePath);
                }
            }
        }

        /// <summary>
        /// Restores the same defaults as the field initialisers, including a fresh default TVPlus
        /// mode tuple and both lock flags.
        /// </summary>
        protected virtual void ClearData()
        {
            lock (synclock)
            {
                AppID = "";
                AppTitle = "";
                AppStoreID = "";
                AppPlayable = false;
                AppLock = false;
                UniqueKey = "";
                USBDevicePath = "";

                SourceType = SourceType.Undefined;
                MbrIndex = SourceMbrActivityIndex.Invalid;

                IsTVPlus = false;
                IsPC144 = false;
                TVPlusTvMode = new Tuple<AntennaMode, ServiceMode>(AntennaMode.Undefined, ServiceMode.Unknown);

                ActionData = "";
                ActionType = ActionType.Unknown;

                manualLock = false;
                ChannelName = "";
                ChannelNumber = "";
                ATSC30 = false;
                ProgramName = "";
                DisplayFrom = 0;
                DisplayUntil = 0;
                ThumbnailPath = "";
                ratingLock = false;
            }
        }

        /// <summary>
        /// Empty titles become the literal string "null". Source entries use ProgramName rather
        /// than ChannelName.
        /// </summary>
        internal string GetPIGTitle()
        {
            if (GetPIGDataType() == PIGDataType.App)
            {
                return string.IsNullOrEmpty(AppTitle) ? "null" : AppTitle;
            }
            else {
                return string.IsNullOrEmpty(ProgramName) ? "null" : ProgramName;
            }
        }
    }
}
