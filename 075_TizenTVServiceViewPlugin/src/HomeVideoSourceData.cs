using System;
using System.Collections.Generic;
using Tizen.TV.Broadcast.TVService;
using Tizen.TV.Broadcast.TVService.Types;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core.Manager;

namespace Tizen.TV.Service.ViewPlugin
{
    class HomeVideoSourceData
    {
        public Source source = Source.Undefined;
        public bool isTVPlus = false;
        /// <summary>
        /// -2 is the default index before a real one is set, and unchecked allows the cast of a
        /// negative value to the enum type.
        /// </summary>
        public SourceMbrActivityIndex mbrIndex = unchecked((SourceMbrActivityIndex)(-2));
        public AntennaMode TVPlusAntennaMode = AntennaMode.Undefined;
        public ServiceMode TVPlusServiceMode = ServiceMode.Unknown;
        public string action_play_url = "";  //action_play_url will be used only when source is Source.Atv
        public ActionType action_type = ActionType.Unknown;
        public string sourceName = "";
        public string sourceIcon = "";
        public bool isRecent = false;   /* To check whether source is recent or not */
        public bool isLock = false; /* State of the source if unlocked or not by user. Follow format - 0: Unlocked, 1: Locked*/
        public bool forceLock = false;
        private bool ratingLock = false; /* State of the TV content or program if TV rated or TVPlusRating */
        private bool tempUnlock = false; /* If PIN code is applied(Unlock once) this flag is set and last TV is launched without Tv rated popup */
        /* The broadcast app of an ATSC 3.0 source (copied from the tile's extension) */
        public string app_id;
        public string mode;
        public string region_id;
        public string lic_data;
        public string drm_file_path;
        public string qualifier1_name;
        public string qualifier1_value;
        public string qualifier2_name;
        public string qualifier2_value;
        public string payload_url;
        public string distributor_app_id;
        public string boot_file_path;
        // Constructor
        public HomeVideoSourceData()
        {

        }
        public HomeVideoSourceData(HomeVideoSourceData data)
        {
            source = data.source;
            isTVPlus = data.isTVPlus;
            mbrIndex = data.mbrIndex;
            TVPlusAntennaMode = data.TVPlusAntennaMode;
            TVPlusServiceMode = data.TVPlusServiceMode;
            action_play_url = data.action_play_url;
            action_type = data.action_type;
            sourceName = data.sourceName;
            sourceIcon = data.sourceIcon;
            isRecent = data.isRecent;
            isLock = data.isLock;
            // The copy does not take ratingLock, forceLock or tempUnlock. tempUnlock is read again
            // here only for a recent locked source, so callers must refresh ratingLock themselves
            // after copying.
            if(isRecent && isLock)
            {
                UpdateTempUnlockState();
            }
        }

        public void Print(string id)
        {
            FSLogger.DebugC("----------------------------");
            FSLogger.DebugC("ID: %s1", id);
            FSLogger.DebugC("source: %s1, mbr index: %s2", FSLogger.GetEnumName(source), FSLogger.GetEnumName(mbrIndex));
            FSLogger.DebugC("action_play_url: %s1, (%s2)", action_play_url, FSLogger.GetEnumName(action_type));
            FSLogger.DebugC("lock: %s1", isLock ? "locked" : "unlocked");
            if (isRecent)
            {
                // tempUnlock prints an empty string when it is not set.
                FSLogger.DebugC("ratingLock: %s1, tempUnlock: %s2", ratingLock ? "locked" : "unlocked", tempUnlock ? "unlocked" : "");
            }
            if(isTVPlus)
            {
                FSLogger.DebugC("TVPlus AntennaMode: %s1, ServiceMode: %s2", FSLogger.GetEnumName(TVPlusAntennaMode), FSLogger.GetEnumName(TVPlusServiceMode));
            }
            FSLogger.DebugC("----------------------------");
        }
        /**
        * @brief Enumeration for data update type
        * @since_tizen 7.0
        */
        internal enum HomeVideoDataUpdateType
        {
            NotUpdated = 0,         /**< Nothing updated */
            FullUpdated = 1,        /**< Source data updated => need to relaunch/re-exeuction */ 
            UIDataUpdated = 2,      /**< Only UI data updated=> need to update UI */
        }
        /**
         * @brief compare with other source data and return type
         * @since_tizen 7.0
         * @return HomeVideoDataUpdateType
         * @retval HomeVideoDataUpdateType::NoUpdated : nothing updated
         * @retval HomeVideoDataUpdateType::FullUpdated : Source data updated
         * @retval HomeVideoDataUpdateType::UIDataUpdated : Source UI data updated but except icon
         */
        public HomeVideoDataUpdateType Compare(HomeVideoSourceData other)
        {
            if (this.Equals(other))
            {
                return HomeVideoDataUpdateType.NotUpdated;
            }
            /* If source data are same, UI Data are changed */
            if (this.CompareSourceData(other) && !this.CompareUIData(other))
            {
                return HomeVideoDataUpdateType.UIDataUpdated;
            }

            return HomeVideoDataUpdateType.FullUpdated;
        }

        /* Compare whether source data is the same or not */
        public bool CompareSourceData(HomeVideoSourceData other)
        {
            return (source == other.source &&
                   isTVPlus == other.isTVPlus &&
                   mbrIndex == other.mbrIndex &&
                   action_play_url == other.action_play_url &&
                   action_type == other.action_type &&
                   isRecent == other.isRecent &&
                   isLock == other.isLock);
        }

        public bool CompareUIData(HomeVideoSourceData other)
        {
                return (sourceName == other.sourceName &&
                        sourceIcon == other.sourceIcon);
        }

        /// <summary>
        /// This Equals is an overload, not an override of object.Equals, so collections and
        /// object.Equals still compare by reference. forceLock, TVPlus modes and the lock flags
        /// ratingLock and tempUnlock are left out of the comparison.
        /// </summary>
        public bool Equals(HomeVideoSourceData other)
        {
            return (this.source == other.source &&
                    this.isTVPlus == other.isTVPlus &&
                    this.mbrIndex == other.mbrIndex &&
                    this.action_play_url == other.action_play_url &&
                    this.action_type == other.action_type &&
                    this.sourceName == other.sourceName &&
                    this.sourceIcon == other.sourceIcon &&
                    isRecent == other.isRecent &&
                    isLock == other.isLock);
        }

        /**
        * @brief Checks if ActionPlayUrl is empty.
        */
        public bool HasValidActionPlayUrl()
        {
            if(isTVPlus)
            {
                /* For TVPlus, action_play_url should only be used when capability is supported */
                FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.IntKeyCheckActionPlayUrlCapability, out int value);
                // A missing or zero capability config value makes every TVPlus URL invalid,
                // whatever action_play_url holds.
                if( value <= 0)
                {
                    return false;
                }
            }
            return !string.IsNullOrEmpty(action_play_url);
        }

        public Dictionary<string, string> GetLaunchData()
        {
            Dictionary<string, string> launchData = new Dictionary<string, string>();
            // With an Undefined source neither change_source nor mbrIndex is sent, so the player
            // gets no source to switch to.
            if(source != Source.Undefined)
            {
                // Both values are sent as integer strings of the enum values. For example, an
                // mbrIndex still at its default is sent as "-2".
                launchData.Add("change_source", ((int)source).ToString());
                launchData.Add("mbrIndex", ((int)mbrIndex).ToString());
            }
            else
            {
                FSLogger.ErrorC("Source is Undefined!!! Do not add change_source");
            }
            /* The launch argument "sourceName" and "sourceIcon" are mandatory for the VP launch.
            So it must be added only when both values exist. */
            if (!string.IsNullOrEmpty(sourceName) && !string.IsNullOrEmpty(sourceIcon))
            {
                launchData.Add("sourceName", sourceName);
                launchData.Add("sourceIcon", sourceIcon);
            }
            // For non-ATV sources the URL is never sent, even when it is set and valid.
            if(source == Source.Atv)
            /* action_play_url is available only with ATV. Do not send for next source plugins. */
            {
                if (HasValidActionPlayUrl())
                {
                    launchData.Add("change_source_with_svcid", action_play_url); ;  // So that input source plugins can play
                }
            }
            // This key is always added, so it is present even when no source is sent.
            launchData.Add("__K_RELOCATE_BELOW", DB.PACKAGE_NAME);

            /* Input type can be used while port out input source plugins. If it is not supported, those plugins do not play the content */
            string inputType = "unknown";
            RemoteType remoteType = BPIFactory.GetInstance().RemoteType();
            // Remote types other than these three leave input_type as "unknown".
            switch(remoteType)
            {
                case RemoteType.RcuMotion:
                    inputType = RemoteType.RcuMotion.ToString();
                    break;
                case RemoteType.RcuNormal:
                    inputType = RemoteType.RcuNormal.ToString();
                    break;
                case RemoteType.SmartConnectMotion:
                    inputType = RemoteType.SmartConnectMotion.ToString();
                    break;
            }
            launchData.Add("input_type", inputType);
            return launchData;
        }

        /// <summary>
        /// With a state given, that value is stored as it is. Without one, the lock is worked out
        /// again, and it is false unless the source is a recent ATV with parental lock enabled.
        /// </summary>
        public void UpdateRatingLockState(bool? state = null)
        {
            if (state != null)
            {
                ratingLock = state.Value;
            }
            else
            {
                // Reset first so that every early return leaves the source unlocked by rating.
                ratingLock = false;
                if (source != Source.Atv || !isRecent)
                {
                    /* TV plus source is not used, so it is unlock state */
                    return;
                }

                if (!HomeVideoUtil.IsParentalLockEnabled())
                {
                    return;
                }

                // TVPlus and broadcast TV read their rating lock from separate states.
                if (isTVPlus)
                {
                    ratingLock = HomeVideoUtil.GetCurrentTVPlusRatingLockedState();
                }
                else
                {
                    ratingLock = HomeVideoUtil.GetCurrentTVRatingLockedState();
                }
                FSLogger.InfoC("Rating Lock: %s1", ratingLock ? "lock" : "unlock");
            }
        }
        /* Following unlock state will be used to deternine lock/unlock state of a source other than slide up 'TV'
         */
        public bool LockState
        {
            get
            {
                // While isRecent, a PIN unlock (tempUnlock) overrides every lock, otherwise any of
                // isLock, ratingLock or forceLock locks the source. For a source that is not
                // recent only isLock counts, and ratingLock, tempUnlock and forceLock are ignored.
                return isRecent ? (tempUnlock ? false : ((isLock | ratingLock) | forceLock)) : isLock;
            }
        }
        /// <summary>
        /// Only a recent ATV source can be unlocked by PIN. Every other source clears tempUnlock,
        /// so LockState falls back to the stored locks.
        /// </summary>
        public void UpdateTempUnlockState()
        {
            tempUnlock = false;
            if (source != Source.Atv || !isRecent)
            {
                /* TV plus source is not used, so it is unlock state */
                return;
            }
            else
            {
                tempUnlock = HomeVideoUtil.ChannelIsUnlockedByPIN();
                FSLogger.InfoC("Unlock by pin: %s1", tempUnlock ? "unlock" : "lock");
            }
        }

        /// <summary>
        /// Only this method clears forceLock inside this class, and nothing here sets it, so
        /// callers own setting it.
        /// </summary>
        public void ResetForceLockState()
        {
            forceLock = false;
            FSLogger.InfoC("Reset Forced Lock to False");
        }
    }
}
