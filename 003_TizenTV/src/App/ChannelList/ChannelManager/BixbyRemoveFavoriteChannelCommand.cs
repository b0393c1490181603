/*
 * Handles a voice request to remove a channel from favorites. It resolves the goal and service id
 * from the request, and rejects set-top-box requests outside the by-number goal and unresolved
 * channels with exception responses. Otherwise it removes the channel from favorite list 1 and
 * announces the change only when removal succeeded. Every path answers the request through
 * EventManager events keyed by ActionHandlerKey.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Tizen.Bixby;
using Tizen.TV.App.ChannelList.Common;

namespace Tizen.TV.App.ChannelList.ChannelManager
{
    /// <summary>
    /// Remove Favorite Channel Command
    /// </summary>
    internal class BixbyRemoveFavoriteChannelCommand : BixbyCommandBase
    {
        public override void Execute(ActionRequestEventArgs e)
        {
            Logger.Debug("bixby: BixbyRemoveFavoriteChannelCommand");

            BixbyUtils.PrintArgs(e);

            // ObtainServiceId returns the goal and the service id as a tuple; UInt64.MaxValue is
            // treated below as the no-channel value.
            var obtained = BixbyHelper.ObtainServiceId(e);
            var goal = obtained.Item1;
            var serviceId = obtained.Item2;

            // If you are not currently in 'ByNum' but say 'settop' then invalid.
            var serviceProvider = BixbyUtils.GetBixbyParam(e, "serviceProvider");
            if (!string.IsNullOrEmpty(serviceProvider) && serviceProvider == "Settop" && goal != BixbyHelper.Goal.ByNum)
            {
                EventManager.Instance.SendEvent(Event.BixbySendExceptionResponse, new BixbyExceptionResponse(e.ActionHandlerKey, BixbyHelper.GetExceptionResponse(goal, BixbyHelper.ExceptionType.Remove_ServiceProvider_STB_Yes)));
                return;
            }

            // This check follows the provider test, so a set-top-box request is rejected on that
            // ground even when no valid channel was found.
            if (serviceId == UInt64.MaxValue)
            {
                EventManager.Instance.SendEvent(Event.BixbySendExceptionResponse, new BixbyExceptionResponse(e.ActionHandlerKey, BixbyHelper.GetExceptionResponse(goal, BixbyHelper.ExceptionType.Remove_Channel_Valid_No)));
                return;
            }
            Logger.Debug($"bixby: serviceId: {serviceId}");

            Logger.Debug("bixby: Removing from favorite...");
            bool removed = RemoveFromFavoritesRequested(e.ActionHandlerKey, serviceId, goal);
            if (removed)
            {
                // Only a successful removal notifies listeners that the favorite list changed.
                EventManager.Instance.SendEvent(Event.BixbyFavoriteListHasBeenChanged, null);
            }
        }

        private bool RemoveFromFavoritesRequested(int actionHandlerKey, UInt64 serviceId, BixbyHelper.Goal goal)
        {
            Logger.Debug("");

            // Membership is checked with OnFirstFavoriteList, and the update below also targets
            // list 1.
            bool InFavList = TVSUtil.OnFirstFavoriteList(serviceId);

            if (InFavList == false)
            {
                Logger.Debug("bixby: Not in favorites");
                EventManager.Instance.SendEvent(Event.BixbySendExceptionResponse, new BixbyExceptionResponse(actionHandlerKey, BixbyHelper.GetExceptionResponse(goal, BixbyHelper.ExceptionType.Remove_ItemList_Exist_No)));

                return false;
            }

            List<ulong> serviceIdList = new List<ulong> { serviceId };
            // false removes the ids, where AddChannelsHandler passes true to add them.
            bool success = TVSUtil.UpdateFavorites(false, serviceIdList, 1);
            if (success)
            {
                EventManager.Instance.SendEvent(Event.BixbySendResponse, new BixbyResponse(actionHandlerKey, BixbyResponseStatus.Success, ""));

                return true;
            }
            else
            {
                EventManager.Instance.SendEvent(Event.BixbySendResponse, new BixbyResponse(actionHandlerKey, BixbyResponseStatus.Success, TVSUtil.GetFavoriteName(1)));

                return false;
            }
        }

        public BixbyRemoveFavoriteChannelCommand()
        {
        }
    }
}
