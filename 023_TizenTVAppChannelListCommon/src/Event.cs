using System.Linq;

namespace Tizen.TV.App.ChannelList.Common
{
    /// <summary>
    /// Members are numbered implicitly, so inserting one in the middle shifts every later value;
    /// append new members at the end if the numbers are stored or shared.
    /// </summary>
    public enum Event
    {
        NotDefined = 0,
        AppExit,
        AppMinimalize,
        AppOrientationChanged,
        BeforeAppOrientationChanged,
        AppIsVisible,

        NoChannelsLayoutScanButtonClicked,
        NoChannelsLayoutCancelButtonClicked,
        MainLayoutEditChannelsButtonClicked,
        MainLayoutAntennaButtonClicked,
        MainLayoutSortButtonClicked,
        ChannelListSelectionChanged,
        ChannelListReloaded,
        SelectAllChanged,
        FocusedChannelChanged,
        PIGInfoVariantChanged,
        AntennaChanged,
        SortModeChanged,
        CategoryChanged,
        PreviewCategoryChanged,
        OptionListVisible,
        OptionListHidden,
        NumberEntered,

        /// <summary>
        /// event, that means, 'Stop' button is clicked.
        /// </summary>
        PopupStopRecordingStopClicked,

        /// <summary>
        /// event, that means, 'Cancel' button is clicked.
        /// </summary>
        PopupStopRecordingCancelClicked,

        /// <summary>
        /// event, that means, 'OK' button is clicked.
        /// </summary>
        PopupStopRecordingOKClicked,


        /// <summary>
        /// Raised when the channel list must restart to serve a Bixby request.
        /// </summary>
        AppEventBixbyChannellistRestart,

        /// <summary>
        /// event, that means, implemented Bixby API is called.
        /// and the bixby API, that changes the channel using channel list, 
        /// was triggered to perform.
        /// </summary>
        AppEventBixbySelectedChannellist,

        /// <summary>
        /// event, that means, implemented Bixby API is called.
        /// and the bixby API, that changes the channel using either number or favourite number,
        /// was triggered.
        /// </summary>
        AppEventBixbyFavorite,
        
        /// <summary>
        /// event, that means, implemented Bixby API is called.
        /// and the bixby API, that launches to detailed information (PIG) of Option,
        /// was executed.
        /// </summary>
        AppEventBixbyOption,

        /// <summary>
        /// event, that means, response from CL to Bixby
        /// #param AdditionalInformation = BixbyResponse
        /// </summary>
        BixbySendResponse,
        
        /// <summary>
        /// event, that means, bixby give the response to the request. 
        /// #param AdditionalInformation = string TaskID
        /// </summary>
        BixbyAfterResponseSent,

        /// <summary>
        /// event, that means, favourite channel list has been changed,
        /// due to channel editing, moving or deleting.
        /// </summary>
        BixbyFavoriteListHasBeenChanged,

        BixbyEventOpenChannelManager,


        OnCustomPopupCancel,
        PopupCopyCancelClicked,
        PopupDeleteChannelCancelClicked,
        PopupDeleteChannelDeleteClicked,
        PopupPinOKClicked,
        PopupRemoveFavoritesCancelClicked,
        PopupRemoveFavoritesRemoveClicked,
        PopupRestoreDeleteCancelClicked,
        PopupRestoreDeleteOnConfirmDeleteLockedOKClicked,
        PopupRestoreDeleteOnConfirmDeleteOKClicked,
        PopupRestoreDeleteOnRestoreNetworkChannelOKPressed,
        PopupRestoreTVPlusCancelClicked,
        PopupRestoreTVPlusOKClicked,
        PopupSearchCancelClicked,
        PopupSearchOKClicked,
        PopupTimeLockConfirmed,
        PopupTimeLockOKClicked,
        PopupNoChannelsConfirmClicked,

        ChannelManagerAddChannelsOnButtonClicked,
        ChannelManagerAddFavoritesButtonClicked,
        ChannelManagerChangeNumberOrderButtonClicked,
        ChannelManagerConfirmedDeleteLockedChannel,
        ChannelManagerCopyButtonClicked,
        ChannelManagerFocusToFirstButton,
        ChannelManagerLockUnlockButtonClicked,
        ChannelManagerOnMove,
        ChannelManagerOnMoveCancel,
        ChannelManagerOnMoveConfirmed,
        ChannelManagerOnPinIsValid,
        ChannelManagerOnSearch,
        ChannelManagerRemoveFavoriteButtonClicked,
        ChannelManagerRenameButtonClicked,
        ChannelManagerRenameFavoritesButtonClicked,
        /// <summary>
        /// event, that means, 'All Channels' category is not empty
        /// and 'restore deleted channels' button was clicked
        /// </summary>
        ChannelManagerRestoreDeleteButtonClicked,
        ChannelManagerRestoreTVPlusButtonClicked,
        ChannelManagerSearchButtonClicked,
        ChannelManagerShowTimeLockPopup,
        ChannelManagerUnselectAllItems,
        /// <summary>
        /// event, that means, channels deleted or restored
        /// </summary>
        ChannelManagerChannelsDeletedOrRestored,
        /// <summary>
        /// event, that means, there is no channels in any category
        /// </summary>
        ChannelManagerNoChannels,

        /// <summary>
        /// event, that means, focus to 'All Channels' category 
        /// </summary>
        ChannelManagerFocusToAllCategory,

        CategoryNameChanged,
        ChannelActivated,
        LockUnlockButtonClicked,
        OnPinIsValid,
        SetFocusToButton,
        ShowTimeLockPopup,
        ShowNoChannels,
        HideNoChannels,
        ChannelListLostFocus,
        SetFocusOnCategory,
        ChannelItemIsVisible,
        ChannelItemIsNotVisible,
        ChannelItemReload,
        HighContrastChanged,
        ///<summary>
        /// event, that means, any error was occurred in Bixby implementation.
        /// </summary>
        BixbySendExceptionResponse,
        /// <summary>
        /// Requests a video mute to be handled asynchronously through the event flow rather than by
        /// calling MuteVideo directly.
        /// </summary>
        MuteVideoAsync,
        PVRStateChanged,

        SetFocusFromButton,
        UpdatePIGWindow,
        SetFocusOnButtons,

        SetEditModeOn,
        SetEditModeOff,

        /// <summary>
        /// ATSC flag value was changed
        /// </summary>
        ATSC3InsecureFlagChanged,
        /// <summary>
        /// Signal layout size changed
        /// </summary>
        SignalPictureSizeChange,
        /// <summary>
        /// ServiceListChanged should be handled by ChannelList
        /// </summary>
        SignalServiceListChanged,

        // The channel manager's (003) events that no name above means:
        AddChannelsPopupClosed,
        ChannelLockChangeRequested,
        ChannelRenamed,
        ChannelsCopied,
        CurrentChannelInfoUpdated,
        EditFinished,
        StartServiceUpdate,
        EndServiceUpdate,
        RefreshChannelsAfterSourceScan,
        HidePopup,
        BixbyShowInfoPopup,
        UpdateTitle,
        WindowResized,
        /// <summary>
        /// Switches the mouse data spy on or off (#param bool)
        /// </summary>
        EnableMouseDataSpy,
    }
}
