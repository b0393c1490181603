/*
 * Two enumerations with explicit numeric values. AppAction lists the actions the channel list can
 * take, from doing nothing or showing a toast to calling click handlers and picking a
 * channel-number change mode, with -1 for Unknown. AppActionFeature names four buttons or events
 * by index.
 */
namespace Tizen.TV.App.ChannelList.Common
{
    public enum AppAction
    {
        Unknown = -1,
        DoNothing = 0,
        ShowToast = 1,
        CallOnRestoreRemoteClicked = 2,
        /// <summary>
        /// call OnAddClicked
        /// </summary>
        CallOnAddClicked = 3,
        /// <summary>
        /// call OnDeleteClicked
        /// </summary>
        CallOnDeleteClicked = 4,
        CallOnConfirmDelete = 5,
        /// <summary>
        /// call function DeleteChannel in class PopupDeleteChannel
        /// </summary>
        CallDeleteRemoteChannel = 6,
        SpecificationDVB = 7,
        ChangeNumberDigital = 8,
        ChangeNumberAnalog = 9,
        ChangeNumberAstra = 10,
        ChangeNumberSwap = 11,
        ChangeNumberNotSupport = 12,
    }

    public enum AppActionFeature
    {
        OnRestoreDeleteButtonClicked = 0,
        OnDeleteClicked = 1,
        DeleteChannelsToast= 2,
        OnChangeNumberButtonClicked= 3,
    }


}
