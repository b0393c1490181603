/*
 * Handles a Bixby request to add one channel to favorites. It resolves a goal and a service id
 * from the request, refuses a set-top-box request unless the goal is ByNum, and refuses an
 * unresolved id. Otherwise it checks the first favorite list before updating it. Each path sends
 * one response event through EventManager, and the info popup is shown only after a successful
 * update.
 */
using System;
using System.Collections.Generic;
using Tizen.Bixby;
using Tizen.TV.Broadcast.TVService;

namespace Tizen.TV.App.ChannelList.ChannelManager
{
    class BixbyAddFavoriteChannelCommand : Common.BixbyCommandBase
    {
        public override void Execute(ActionRequestEventArgs e)
        {
            Logger.Debug("bixby: BixbyAddFavoriteChannelCommand");
            Common.BixbyUtils.PrintArgs(e);

            BixbyHelper.Goal goal;
            ulong serviceId;
            (goal, serviceId) = BixbyHelper.ObtainServiceId(e);

            string serviceProvider = Common.BixbyUtils.GetBixbyParam(e, "serviceProvider");
            // A provider of exactly "Settop" is refused unless the goal is ByNum, so Settop with
            // ByNum falls through to the id check; returning here keeps a second response from
            // being sent.
            if (!string.IsNullOrEmpty(serviceProvider) && serviceProvider == "Settop" && goal != BixbyHelper.Goal.ByNum)
            {
                Logger.Debug("bixby: exception response Add_ServiceProvider_STB_Yes");
                Common.EventManager.Instance.SendEvent(Common.Event.BixbySendExceptionResponse, new Common.BixbyExceptionResponse(e.ActionHandlerKey, BixbyHelper.GetExceptionResponse(goal, BixbyHelper.ExceptionType.Add_ServiceProvider_STB_Yes)));
                return;
            }

            if (serviceId == UInt64.MaxValue)
            {
                Logger.Error("bixby: exception response Add_Channel_Valid_No");
                Common.EventManager.Instance.SendEvent(Common.Event.BixbySendExceptionResponse, new Common.BixbyExceptionResponse(e.ActionHandlerKey, BixbyHelper.GetExceptionResponse(goal, BixbyHelper.ExceptionType.Add_Channel_Valid_No)));
            }
            else
            {
                Logger.Debug($"bixby: serviceId: {serviceId}");
                Logger.Debug("bixby: Adding to favorite...");
                // True only when UpdateFavorites succeeded, so the popup always follows the
                // success response.
                var sendMsg = AddToFavoritesRequested(e.ActionHandlerKey, serviceId, goal);
                if (sendMsg)
                {
                    Common.EventManager.Instance.SendEvent(Common.Event.BixbyShowInfoPopup, null);
                }
            }

        }

        /// <summary>
        /// Sends its own response in every branch, so the caller uses the result only to decide on
        /// the popup.
        /// </summary>
        private bool AddToFavoritesRequested(int actionHandlerKey, ulong serviceId, BixbyHelper.Goal goal)
        {
            Logger.Debug("bixby:");

            bool bFavoriteCheck = Common.TVSUtil.OnFirstFavoriteList(serviceId);
            if (bFavoriteCheck)
            {
                Logger.Debug("bixby: Already in favorites");
                Common.EventManager.Instance.SendEvent(Common.Event.BixbySendExceptionResponse, new Common.BixbyExceptionResponse(actionHandlerKey, BixbyHelper.GetExceptionResponse(goal, BixbyHelper.ExceptionType.Add_ItemList_Already_Yes)));

                return false;
            }
            // The list holds just this id, matching the count of 1 passed to UpdateFavorites.
            List<ulong> services = new List<ulong>() { serviceId };

            if (Common.TVSUtil.UpdateFavorites(true, services, 1))
            {
                Logger.Debug("bixby: response: SUCCESS");
                Common.EventManager.Instance.SendEvent(Common.Event.BixbySendResponse, new Common.BixbyResponse(actionHandlerKey, Common.BixbyResponseStatus.Success, ""));
                return true;
            }
            else
            {
                Logger.Debug("bixby: response: FAILURE");
                Common.EventManager.Instance.SendEvent(Common.Event.BixbySendResponse, new Common.BixbyResponse(actionHandlerKey, Common.BixbyResponseStatus.Failure, ""));
                return false;
            }
        }
    }
}
