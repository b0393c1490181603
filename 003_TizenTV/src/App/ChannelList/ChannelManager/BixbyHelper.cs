using Tizen.TV.App.ChannelList.Common;
using System.Globalization;
using Tizen.Bixby;
using Tizen.TV.App.ChannelList.Common;

namespace Tizen.TV.App.ChannelList.ChannelManager
{
    /// <summary>
    /// Maps Bixby request parameters to a service id, and maps a goal and an exception type to the
    /// exception key sent back to Bixby.
    /// </summary>
    internal class BixbyHelper
    {
        /// <summary>
        /// Supported goals of command
        /// </summary>
        public enum Goal
        {
            /// <summary>
            /// Goal not specified
            /// </summary>
            Undefined = 0,
            /// <summary>
            /// Process channelNumber natural language argument
            /// by number.
            /// </summary>
            ByNum = 1,

            /// <summary>
            /// Process channelName natural language argument by name.
            /// </summary>
            ByName = 2
        }

        /// <summary>
        /// Supported action arguments for OpenCommand
        /// </summary>
        public enum RestartOption
        {
            Unknown = 0,
            Editor,
            Favorite,
            Bixby
        }

        /// <summary>
        /// Supported action arguments for BixbyFavoriteChannelCommand
        /// </summary>
        public enum BixbyAction
        {
            Undefined = 0,
            Add = 1,
            Remove = 2
        }

        public enum ExceptionType
        {
            NoException,
            Add_CurrentSource_Channel_No,
            Add_Channel_Valid_No,
            Add_ItemList_Already_Yes,
            Add_ServiceProvider_STB_Yes,
            Remove_CurrentSource_Channel_No,
            Remove_Channel_Valid_No,
            Remove_ItemList_Exist_No,
            Remove_ServiceProvider_STB_Yes,
            Open_RecordingInProgress_Yes,
            Open_TimeshiftInProgress_Yes
        }

        /// <summary>
        /// All 64 bits set marks "no channel". Every lookup below returns this value on failure.
        /// </summary>
        internal const ulong InvalidServiceId = 0xFFFFFFFFFFFFFFFF;
        /// <summary>
        /// Number of the first favourites list.
        /// </summary>
        internal const ushort Favorites1 = 1;

        /// <summary>
        /// Returns an empty string for any goal and exception pair without a key, including
        /// set-top-box cases under ByNum. Callers still send that empty key.
        /// </summary>
        public static string GetExceptionResponse(Goal goal, ExceptionType exceptionType)
        {
            switch (goal)
            {
                default:
                    return string.Empty;
                case Goal.Undefined:
                    switch (exceptionType)
                    {
                        default:
                            return string.Empty;
                        case ExceptionType.Open_RecordingInProgress_Yes:
                            return "TVChannel_TV_30_1_Open_RecordingInProgress_Yes";
                        case ExceptionType.Open_TimeshiftInProgress_Yes:
                            return "TVChannel_TV_30_1_Open_TimeshiftInProgress_Yes";
                    }
                case Goal.ByNum:
                    switch (exceptionType)
                    {
                        default:
                            return string.Empty;
                        case ExceptionType.Add_CurrentSource_Channel_No:
                            return "TVChannel_TV_8_16_AddFavorite_Num_CurrentSource_Channel_No";
                        case ExceptionType.Add_Channel_Valid_No:
                            return "TVChannel_TV_8_17_AddFavorite_Num_ChannelNum_Valid_No";
                        case ExceptionType.Add_ItemList_Already_Yes:
                            return "TVChannel_TV_8_19_AddFavorite_Num_ListItem_Already_Yes";
                        case ExceptionType.Add_ServiceProvider_STB_Yes:
                            return string.Empty;
                        case ExceptionType.Remove_CurrentSource_Channel_No:
                            return "TVChannel_TV_9_18_RemoveFavorite_Num_CurrentSource_Channel_No";
                        case ExceptionType.Remove_Channel_Valid_No:
                            return "TVChannel_TV_9_19_RemoveFavorite_Num_ChannelNum_Valid_No";
                        case ExceptionType.Remove_ItemList_Exist_No:
                            return "TVChannel_TV_9_27_RemoveFavorite_Num_ListItem_Exist_No";
                        case ExceptionType.Remove_ServiceProvider_STB_Yes:
                            return string.Empty;
                    }
                case Goal.ByName:
                    switch (exceptionType)
                    {
                        default:
                            return string.Empty;
                        case ExceptionType.Add_CurrentSource_Channel_No:
                            return "TVChannel_TV_24_20_AddFavorite_Name_CurrentSource_Channel_No";
                        case ExceptionType.Add_Channel_Valid_No:
                            return "TVChannel_TV_24_21_AddFavorite_Name_ChannelName_Valid_No";
                        case ExceptionType.Add_ItemList_Already_Yes:
                            return "TVChannel_TV_24_23_AddFavorite_Name_ListItem_Already_Yes";
                        case ExceptionType.Add_ServiceProvider_STB_Yes:
                            return "TVChannel_TV_24_26_AddFavorite_Name_ServiceProvider_STB_Yes";
                        case ExceptionType.Remove_CurrentSource_Channel_No:
                            return "TVChannel_TV_25_20_RemoveFavorite_Name_CurrentSource_Channel_No";
                        case ExceptionType.Remove_Channel_Valid_No:
                            return "TVChannel_TV_25_21_RemoveFavorite_Name_ChannelName_Valid_No";
                        case ExceptionType.Remove_ItemList_Exist_No:
                            return "TVChannel_TV_25_29_RemoveFavorite_Name_ListItem_Exist_No";
                        case ExceptionType.Remove_ServiceProvider_STB_Yes:
                            return "TVChannel_TV_25_33_RemoveFavorite_Name_ServiceProvider_STB_Yes";
                    }
            }
        }

        /// <summary>
        /// Resolve serviceId from Bxiby parameters
        /// </summary>
        public static (Goal, ulong) ObtainServiceId(ActionRequestEventArgs e)
        {
            Logger.Debug("bixby:");

            BixbyUtils.PrintArgs(e);

            // Parameters are tried in a fixed order: channelSourceId, then major/minor, then
            // channelName, then serviceId. The first one that resolves wins.
            var channelSourceId = BixbyUtils.GetBixbyParam(e, "channelSourceId");
            ulong serviceId = InvalidServiceId;
            if (!string.IsNullOrEmpty(channelSourceId))
            {
                serviceId = TVSUtil.ChannelSourceIdToServiceId(channelSourceId);
                // A source id that fails to map does not end the lookup. Resolution falls through
                // to the major/minor parameters.
                if (serviceId == InvalidServiceId)
                {
                    Logger.Error("bixby: Fail to get serviceId using ChannelSourceId");
                }
                else
                {
                    Logger.Debug($"bixby: obtain serviceId: {serviceId}");
                    return (Goal.ByName, serviceId);
                }
            }

            var majorParam = BixbyUtils.GetBixbyParam(e, "major");
            // A missing or unparsable major leaves 0 from TryParse, which skips number lookup.
            // Values above 65535 also fail to parse.
            ushort.TryParse(majorParam, NumberStyles.Integer, CultureInfo.InvariantCulture, out ushort major);
            if (major > 0)
            {
                var minorParam = BixbyUtils.GetBixbyParam(e, "minor");
                // A missing minor is treated as 0. For example, major "7" with no minor looks up 7
                // and 0.
                ushort.TryParse(minorParam, NumberStyles.Integer, CultureInfo.InvariantCulture, out ushort minor);

                serviceId = TVSUtil.GetChannelByMajorMinor(major, minor, true);
                if (serviceId == InvalidServiceId)
                {
                    Logger.Error($"bixby: Fail to find Channel by major: {major}, minor: {minor}");
                    // Once a usable major is given, a failed number lookup ends resolution.
                    // channelName and serviceId are not tried.
                    return (Goal.ByNum, InvalidServiceId);
                }
                Logger.Debug($"bixby: Found serviceId= {serviceId} using by major: {major}");
                return (Goal.ByNum, serviceId);
            }

            // Channel Name
            var channelName = BixbyUtils.GetBixbyParam(e, "channelName");
            if (!string.IsNullOrEmpty(channelName))
            {
                // Only an exact match with this constant is supported. Any other non-empty
                // channelName resolves to no channel.
                const string CURRENT_CHANNEL = "Q3VycmVudCBDaGFubmVs";
                if (channelName == CURRENT_CHANNEL)
                {
                    // The channel currently tuned is used as the target.
                    Logger.Debug("bixby: ");
                    ulong currentServiceId = TVSUtil.GetCurrentServiceId();
                    if (currentServiceId == InvalidServiceId)
                    {
                        Logger.Error($"bixby: Fail to get serviceId for '{CURRENT_CHANNEL}'");
                        return (Goal.ByName, InvalidServiceId);
                    }
                    Logger.Debug($"bixby: Found serviceId= {currentServiceId}");
                    return (Goal.ByName, currentServiceId);
                }
                else
                {
                    Logger.Debug($"bixby: Don't support channelName different than {CURRENT_CHANNEL}");
                    return (Goal.ByName, InvalidServiceId);
                }
            }


            // Bixby server remapping the parameters data by convertions like
            // digit to number for Favorites_1 (27. For Bixby , this should send serviceId and not as major minor).
            // If Bixby has support for serviceId than remapping is not needed:
            // 27. Bixby should always provide the serviceID of the favorite as 'Favorites 1 4.1'
            // if we have a service id defined by the model and unique, we can log a request to Bixby
            // to use it and handle it in all the actions done in the channel manager otherwise we need to handle the Favorites 1 string
            // but the right way is to use the serviceId if unique identified per model, the key can be obtained using the model name
            // Bixby dictionaries has support to translate channel name strings to have this, so we need to ensure how to integrate
            // these two subjects
            var serviceIdStr = BixbyUtils.GetBixbyParam(e, "serviceId");
            // A raw serviceId is taken as given and is not checked against the channel list. For
            // example, "123" yields (ByNum, 123).
            if (ulong.TryParse(serviceIdStr, NumberStyles.Integer, CultureInfo.InvariantCulture, out serviceId))
            {
                Logger.Debug($"bixby: Found serviceId: {serviceId}");
                return (Goal.ByNum, serviceId);
            }

            // Undefined means no parameter identified a channel.
            return (Goal.Undefined, InvalidServiceId);
        }
    }
}
