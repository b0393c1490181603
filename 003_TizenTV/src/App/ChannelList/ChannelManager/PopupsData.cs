/*
 * Describes the channel manager's popups as plain data. Each GetDataForPopup picks the texts from
 * the two resource classes and the events fired by each button and by the time-out, and returns
 * them as IGenericPopupData. The two factories fix the button layout: TwoButtons always puts
 * Cancel second and fires its event on time-out too, while OneButton uses OK for both. Each name
 * is a prefix plus the kind's enum name, so every kind gets its own popup name.
 */
using System;
using Tizen.TV.App.ChannelList.Common;
using TextResources = Tizen.TV.App.ChannelList.ChannelManagerTextResources.TextResources;
using ListTextResources = Tizen.TV.App.ChannelList.ChannelListTextResources.TextResources;

namespace Tizen.TV.App.ChannelList.ChannelManager
{
    /// <summary>What a PIN popup asks the PIN for.</summary>
    public enum PinPopupKind
    {
        PINLock,
        PINUnlock,
        PINTimeLock,
        PINConfirmDelete
    }

    /// <summary>The messages of the restore/delete button.</summary>
    public enum RestoreDeletePopupKind
    {
        MessageDeleteChannel,
        MessageDeleteLockedChannel,
        MessageDeleteVirtualChannelDVB,
        MessageDeleteVirtualLockedChannelDVB,
        MessageCanNotDelete,
        MessageNoChannel
    }

    /// <summary>The texts, buttons and events of a generic popup (023's PopupManager shows it).</summary>
    internal class GenericPopupData : IGenericPopupData
    {
        /// <summary>
        /// The defaults are empty strings and NotDefined events, so texts left unset stay blank
        /// rather than null; only AdditionalInformation starts as null.
        /// </summary>
        public string Button0Text { get; set; } = "";
        public string Button1Text { get; set; } = "";
        public string Title { get; set; } = "";
        public string Message { get; set; } = "";
        public Event Button0Event { get; set; } = Event.NotDefined;
        public Event Button1Event { get; set; } = Event.NotDefined;
        public object AdditionalInformation { get; set; }
        /// <summary>
        /// Two buttons by default; OneButton lowers this to one, and the Button1 members then keep
        /// their empty defaults.
        /// </summary>
        public int NumOfButtons { get; set; } = 2;
        public string Name { get; set; } = "";
        public int PopupButtonIndex { get; set; }
        public Event TimeoutEvent { get; set; } = Event.NotDefined;

        /// <summary>A popup of two buttons (OK-like, then Cancel) whose time-out counts as Cancel.</summary>
        public static GenericPopupData TwoButtons(string name, string title, string message, string button0Text, Event button0Event, Event cancelEvent)
        {
            return new GenericPopupData
            {
                Name = name,
                Title = title,
                Message = message,
                NumOfButtons = 2,
                Button0Text = button0Text,
                Button0Event = button0Event,
                Button1Text = TextResources.Resources.SID_CANCEL,
                Button1Event = cancelEvent,
                TimeoutEvent = cancelEvent
            };
        }

        /// <summary>A popup of one OK button.</summary>
        public static GenericPopupData OneButton(string name, string title, string message, Event okEvent)
        {
            return new GenericPopupData
            {
                Name = name,
                Title = title,
                Message = message,
                NumOfButtons = 1,
                Button0Text = TextResources.Resources.SID_OK,
                Button0Event = okEvent,
                TimeoutEvent = okEvent
            };
        }
    }

    internal static class RestoreDeletePopupData
    {
        public static IGenericPopupData GetDataForPopup(RestoreDeletePopupKind kind)
        {
            switch (kind)
            {
                // Both locked kinds use the locked-channel message and confirm through the locked
                // OK event, which differs from the OK event of the default case.
                case RestoreDeletePopupKind.MessageDeleteLockedChannel:
                case RestoreDeletePopupKind.MessageDeleteVirtualLockedChannelDVB:
                    return GenericPopupData.TwoButtons("restoreDelete_" + kind, TextResources.Resources.SID_DELETE,
                        TextResources.Resources.TV_SID_TO_DELETE_LOCKED_CHANNEL_ENTER_PIN_MSG, TextResources.Resources.SID_DELETE,
                        Event.PopupRestoreDeleteOnConfirmDeleteLockedOKClicked, Event.PopupRestoreDeleteCancelClicked);
                // This popup has only OK, and OK sends the cancel event, so closing it is handled
                // like cancelling a delete. Its message comes from the channel list's resources,
                // not the manager's.
                case RestoreDeletePopupKind.MessageCanNotDelete:
                    return GenericPopupData.OneButton("restoreDelete_" + kind, TextResources.Resources.SID_DELETE,
                        ListTextResources.Resources.COM_SID_NOT_AVAILABLE_KR_CHANNEL, Event.PopupRestoreDeleteCancelClicked);
                case RestoreDeletePopupKind.MessageNoChannel:
                    return GenericPopupData.OneButton("restoreDelete_" + kind, TextResources.Resources.TV_SID_EDIT_CHANNELS,
                        TextResources.Resources.TV_SID_NO_CHANNELS, Event.PopupNoChannelsConfirmClicked);
                // MessageDeleteChannel and MessageDeleteVirtualChannelDVB end up here with an
                // empty message. For example, MessageDeleteChannel gives the name
                // restoreDelete_MessageDeleteChannel with Delete and Cancel buttons.
                default:
                    return GenericPopupData.TwoButtons("restoreDelete_" + kind, TextResources.Resources.SID_DELETE,
                        "", TextResources.Resources.SID_DELETE,
                        Event.PopupRestoreDeleteOnConfirmDeleteOKClicked, Event.PopupRestoreDeleteCancelClicked);
            }
        }
    }

    internal static class FavoritesPopupsData
    {
        public static IGenericPopupData GetDataForPopup(FavoritesPopupKind kind, object additionalInformation)
        {
            // The kind changes only the name: every kind gets the same Remove/Cancel popup, and
            // additionalInformation is attached to the data unchanged.
            var data = GenericPopupData.TwoButtons("favorites_" + kind, TextResources.Resources.UID_REMOVE, "",
                TextResources.Resources.UID_REMOVE, Event.PopupRemoveFavoritesRemoveClicked, Event.PopupRemoveFavoritesCancelClicked);
            data.AdditionalInformation = additionalInformation;
            return data;
        }
    }

    internal static class TVPlusPopupData
    {
        public static IGenericPopupData GetDataForPopup()
        {
            // The fixed name gives this popup the same identity on every call. OK sends
            // PopupRestoreTVPlusOKClicked; Cancel and the time-out send
            // PopupRestoreTVPlusCancelClicked.
            return GenericPopupData.TwoButtons("restoreTVPlus", TextResources.Resources.TV_SID_RESOTRE_QUAVILOR_TV_PLUS, "",
                TextResources.Resources.SID_OK, Event.PopupRestoreTVPlusOKClicked, Event.PopupRestoreTVPlusCancelClicked);
        }
    }
}
