/*
 * Answers a Bixby request asking whether a channel is in the first favorites list. It resolves the
 * channel through BixbyHelper.ObtainServiceId, turns away set-top-box channels that were not asked
 * for by number, and fails when no service id was found. Otherwise it replies with success or with
 * a "not in list" exception key. Every reply goes out as an EventManager event rather than
 * straight to Bixby.
 */
using Tizen.TV.App.ChannelList.Common;
using Tizen.Bixby;
using Tizen.TV.App.ChannelList.Common;

namespace Tizen.TV.App.ChannelList.ChannelManager
{
    /// <summary>
    /// Checks if given channel exists on the service list
    /// </summary>
    internal class BixbyCheckFavoriteChannelExistCommand : BixbyCommandBase
    {
        /// <summary>
        /// Handle Bixby event
        /// </summary>
        public override void Execute(ActionRequestEventArgs e)
        {
            BixbyUtils.PrintArgs(e);
            var (goal, serviceId) = BixbyHelper.ObtainServiceId(e);

            // serviceProvider: ServiceProvider type.
            var serviceProviderParam = BixbyUtils.GetBixbyParam(e, "serviceProvider");
            // A Settop provider is refused unless the channel was asked for by number. For goal
            // ByName the key is "TVChannel_TV_24_26_AddFavorite_Name_ServiceProvider_STB_Yes", and
            // for Undefined it is an empty string.
            if (!string.IsNullOrEmpty(serviceProviderParam) && serviceProviderParam == "Settop" && goal != BixbyHelper.Goal.ByNum)
            {
                Logger.Debug("bixby: ServiceProvider is Settop. We don't support checking/adding such channels by Name");
                EventManager.Instance.SendEvent(Event.BixbySendExceptionResponse, new BixbyExceptionResponse(e.ActionHandlerKey
                    , BixbyHelper.GetExceptionResponse(goal, BixbyHelper.ExceptionType.Add_ServiceProvider_STB_Yes)));
                return;
            }

            // ObtainServiceId returns InvalidServiceId (all 64 bits set) when no parameter
            // resolved to a channel, including an unsupported channelName.
            if (serviceId == BixbyHelper.InvalidServiceId)
            {
                Logger.Error("bixby: invalid ServiceId");
                EventManager.Instance.SendEvent(Event.BixbySendResponse, new BixbyResponse(e.ActionHandlerKey, BixbyResponseStatus.Failure));
                return;
            }

            // A true result counts as "already in favorites" and is answered with plain Success.
            bool addedToTheList = TVSUtil.OnFirstFavoriteList(serviceId);
            if (addedToTheList)
            {
                Logger.Debug("bixby: Already in favorites");
                EventManager.Instance.SendEvent(Event.BixbySendResponse, new BixbyResponse(e.ActionHandlerKey, BixbyResponseStatus.Success));
            }
            else
            {
                // Remove_ItemList_Exist_No is reused as the "not in list" answer. For ByNum this
                // gives "TVChannel_TV_9_27_RemoveFavorite_Num_ListItem_Exist_No", and for
                // Undefined an empty string.
                EventManager.Instance.SendEvent(Event.BixbySendExceptionResponse, new BixbyExceptionResponse(e.ActionHandlerKey
                    , BixbyHelper.GetExceptionResponse(goal, BixbyHelper.ExceptionType.Remove_ItemList_Exist_No)));
            }
        }
    }
}
