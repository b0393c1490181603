using System.Collections.Generic;
using System.Text.Json;
using Tizen.Applications;

namespace Tizen.TV.Service.VoiceInteraction
{
    /// <summary>
    /// VoiceApplicationState is an enumeration type that defines the state of the application for notifying the state of the application when it is requested by the voice (CMD_REQUEST_APP_CONTEXT).
    /// </summary>
    /// <since_tizen> 6 </since_tizen>
    public enum VoiceApplicationState
    {
        /// <summary>
        /// Not Specified State
        /// </summary>
        STATE_NONE,
        /// <summary>
        /// On Home View State
        /// </summary>
        STATE_HOME,
        /// <summary>
        /// On List View State
        /// </summary>
        STATE_LIST,
        /// <summary>
        /// On Playing State
        /// </summary>
        STATE_PLAYER,
        /// <summary>
        /// On Setting View State
        /// </summary>
        STATE_SETTING,
        /// <summary>
        /// On Search View State
        /// </summary>
        STATE_SEARCH,
        /// <summary>
        /// On Details View State
        /// </summary>
        STATE_CONTENT_DETAILS,
        /// <summary>
        /// Unknown State
        /// </summary>
        STATE_UNKNOWN,
        /// <summary>
        /// The app goes on as it is, whatever it shows (the home, 010)
        /// </summary>
        CONTINUABLE,
        /// <summary>
        /// The app is in the background (the notification app, 038)
        /// </summary>
        Background
    }

    /// <summary>
    /// VoiceNavigation is an enumeration type that defines the navigation for notifying the class to perform navigation on the target class when vif service or cis_vif service action has been requested by voice (ACTION_REQUEST_APP_CONTEXT).
    /// </summary>
    /// <since_tizen> 6 </since_tizen>
    public enum VoiceNavigation
    {
        /// <summary>
        /// Previous: In the TV player, it is used for error detection with List fast left key.
        /// </summary>
        NAV_PREVIOUS = 0,
        /// <summary>
        /// Next: In the TV player, it is used for error detection with List fast right key.
        /// </summary>
        NAV_NEXT,
        /// <summary>
        /// Left: Move the selected item to the left.
        /// </summary>
        NAV_LEFT,
        /// <summary>
        /// Right: Move the selected item to the right.
        /// </summary>
        NAV_RIGHT,
        /// <summary>
        /// Up: Move the selected item up.
        /// </summary>
        NAV_UP,
        /// <summary>
        /// Down: Move the selected item down.
        /// </summary>
        NAV_DOWN,
        /// <summary>
        /// Show more: In the TV player, it is used to be invoked when an error occurs with a confirm key.
        /// </summary>
        NAV_SHOW_MORE,
        /// <summary>
        /// Scroll down: In the TV player, it is used for error detection with Down key.
        /// </summary>
        NAV_SCROLL_DOWN,
        /// <summary>
        /// Scroll up: In the TV player, it is used for error detection with UP key.
        /// </summary>
        NAV_SCROLL_UP,
        /// <summary>
        /// not supported type
        /// </summary>
        NAV_UNKNOWN
    }

    /// <summary>
    /// VoiceInteractionAppAction is an enumeration type for calling a function that allows the user to call the VoiceInteractionHandler class of the service app of the service by voice (VIF or CIS_VIF).
    /// </summary>
    /// <since_tizen> 6 </since_tizen>
    public enum VoiceInteractionAppAction
    {
        /// <summary>
        /// Action for Request Application Context, call to AppState()
        /// </summary>
        ACTION_REQUEST_APP_CONTEXT = 0,

        /// <summary>
        /// Action for performing navigation, call to onNavigation()
        /// </summary>
        ACTION_NAVIGATION,

        /// <summary>
        /// Action for requesting search to app, call to onSearch()
        /// </summary>
        ACTION_SEARCH,

        /// <summary>
        /// Action for requesting play media, call to onPlay()
        /// </summary>
        ACTION_PLAY,

        /// <summary>
        /// Action for requesting stop media, call to onStop()
        /// </summary>
        ACTION_STOP,

        /// <summary>
        /// Action for requesting pause media, call to onPause()
        /// </summary>
        ACTION_PAUSE,

        /// <summary>
        /// Action for requesting exit app, call to onExit()
        /// </summary>
        ACTION_EXIT,

        /// <summary>
        /// Action for requesting selection of item, call to onSelection()
        /// </summary>
        ACTION_SELECTION,

        /// <summary>
        /// Action for requesting selection of title, call to onTitleSelection()
        /// </summary>
        ACTION_TITLE_SELECTION,

        /// <summary>
        /// Action for requesting custom processing, call to onCustomAction()
        /// </summary>
        ACTION_CUSTOM,

        /// <summary>
        /// Action for requesting fast forward, call to onFastForward()
        /// </summary>
        ACTION_FAST_FORWARD,

        /// <summary>
        /// Action for requesting rewind, call to onRewind()
        /// </summary>
        ACTION_REWIND,

        /// <summary>
        /// Action for requesting default search to app, call to onDefaultSearch(st)
        /// </summary>
        ACTION_DEFAULT_SEARCH,

        /// <summary>
        /// Action for request to add one more search result to the search result, , call to onDefaultSearchAddResult(result)
        /// </summary>
        ACTION_DEFAULT_SEARCH_ADD_RESULT,

        /// <summary>
        /// Action for requesting search collection to app (call to onSearchCollection())
        /// </summary>
        ACTION_SEARCH_COLLECTION,

        /// <summary>
        /// Action for requesting change app state to app, call to onChangeAppState(state)
        /// </summary>
        ACTION_CHANGE_APP_STATE,

        /// <summary>
        /// Action for requesting move to previous track in media, call to onChangePreviousTrack()
        /// </summary>
        ACTION_MEDIA_TRACK_PREVIOUS,

        /// <summary>
        /// Action for requesting move to next track in media, call to onChangeNextTrack()
        /// </summary>
        ACTION_MEDIA_TRACK_NEXT,

        /// <summary>
        /// Action for requesting play media from the start, call to onRestart()
        /// </summary>
        ACTION_MEDIA_RESTART,

        /// <summary>
        /// Action for requesting skip backward, call to onSkipBackward(offsetSeconds)
        /// </summary>
        ACTION_MEDIA_SKIP_BACKWARD,

        /// <summary>
        /// Action for requesting skip forward, call to onSkipForward(offsetSeconds)
        /// </summary>
        ACTION_MEDIA_SKIP_FORWARD,

        /// <summary>
        /// Action for requesting jump to position of playing time, call to onSetPlayPosition(position)
        /// </summary>
        ACTION_MEDIA_SET_PLAY_POSITION,

        /// <summary>
        /// Action for requesting subtitle mode change, call to onChangeSubtitleMode(mode)
        /// </summary>
        ACTION_MEDIA_SET_SUBTITLE,

        /// <summary>
        /// Action for requesting shuffle mode change, call to onChangeSuffleMode(mode)
        /// </summary>
        ACTION_MEDIA_SET_SHUFFLE,

        /// <summary>
        /// Action for requesting screen fit mode change, call to onChangeScreenFitMode(mode)
        /// </summary>
        ACTION_MEDIA_SET_SCREEN_FIT,

        /// <summary>
        /// Action for requesting zoom mode change, call to onZoom(zoom)
        /// </summary>
        ACTION_MEDIA_SET_ZOOM,

        /// <summary>
        /// Action for requesting rotation mode change in media devices, call to onRotate(direction)
        /// </summary>
        ACTION_MEDIA_SET_ROTATE,

        /// <summary>
        /// Action for requesting 360 degree mode change object, call to onChange360Mode(mode)
        /// </summary>
        ACTION_MEDIA_SET_360_MODE,

        /// <summary>
        /// Action for requesting repeat mode change, call to onChangeRepeatMode(mode)
        /// </summary>
        ACTION_MEDIA_SET_REPEAT,

        /// <summary>
        /// Action for requesting to continue watching, call to onContinueWatching()
        /// </summary>
        ACTION_MEDIA_CONTINUE_WATCHING,

        /// <summary>
        /// Action for requesting known state of applications, call to onRequestContentContext()
        /// </summary>
        ACTION_REQUEST_CONTENT_CONTEXT,

        /// <summary>
        /// Action for requesting click action on the screen, call to onItemSelection()
        /// </summary>
        ACTION_ITEM_SELECTION,

        /// <summary>
        /// Action for requesting set item focus on screen, call to onSetItemFocus()
        /// </summary>
        ACTION_SET_ITEM_FOCUS,

        /// <summary>
        /// Action for requesting start event handling when layout update event on screen
        /// </summary>
        ACTION_SET_LAYOUT_UPDATED_LISTENER,

        /// <summary>
        /// Action for requesting default screen size
        /// </summary>
        ACTION_REQUEST_DEFAULT_VIEW_SIZE,

        /// <summary>
        /// Action for requesting adding the item to the list specified by the data
        /// </summary>
        ACTION_ADDITION_TO_LIST,

        /// <summary>
        /// Action for requesting removing the item from the list specified by the data
        /// </summary>
        ACTION_REMOVAL_FROM_LIST,

        /// <summary>
        /// Not Yet defined
        /// </summary>
        ACTION_UNKNOWN
    }

    /// <summary>
    /// ListItem is an enumeration type that defines the value used in special list item when limitted list item is predefined.<br />
    /// This enum check feature is under development.
    /// </summary>
    /// <since_tizen> 6 </since_tizen>
    public enum ListItem
    {
        /// <summary>
        /// Bookmarks
        /// </summary>
        LIST_BOOKMARKS,
        /// <summary>
        /// Watch Later
        /// </summary>
        LIST_WATCH_LATER,
        /// <summary>
        /// Unkown, not supported yet. This value is accepted by ignoring.
        /// </summary>
        LIST_UNKNOWN
    }

    /// <summary>
    /// Callback type for layout update notifications.
    /// </summary>
    internal delegate void UpdateLayoutEvent();

    /// <summary>
    /// MediaFunctionMode is an enumeration type used to turn the function on or off.<br />
    /// </summary>
    /// <since_tizen> 6 </since_tizen>
    public enum MediaFunctionMode
    {
        /// <summary>
        /// Turn off the function
        /// </summary>
        MEDIA_FUNCTION_OFF,
        /// <summary>
        /// Turn on the function
        /// </summary>
        MEDIA_FUNCTION_ON,
    };

    /// <summary>
    /// MediaRotateMode is an enumeration type used for mode of direction to rotate.<br />
    /// </summary>
    /// <since_tizen> 6 </since_tizen>
    public enum MediaRotateMode
    {
        /// <summary>
        /// rotate to left
        /// </summary>
        MEDIA_ROTATE_LEFT,
        /// <summary>
        /// rotate to right
        /// </summary>
        MEDIA_ROTATE_RIGHT,
    };

    /// <summary>
    /// MediaZoomMode is an enumeration type used for the mode of zoom in/out.<br />
    /// </summary>
    /// <since_tizen> 6 </since_tizen>
    public enum MediaZoomMode
    {
        /// <summary>
        /// zoom in
        /// </summary>
        MEDIA_ZOOM_IN,
        /// <summary>
        /// zoom out
        /// </summary>
        MEDIA_ZOOM_OUT,
    };

    /// <summary>
    /// MediaRepeatMode is an enumeration type used for the mode of repetition of the mode.<br />
    /// </summary>
    /// <since_tizen> 6 </since_tizen>
    public enum MediaRepeatMode
    {
        /// <summary>
        /// turn off the repeat mode
        /// </summary>
        MEDIA_REPEAT_OFF,
        /// <summary>
        /// repeat once
        /// </summary>
        MEDIA_REPEAT_ONE,
        /// <summary>
        /// repeat all
        /// </summary>
        MEDIA_REPEAT_ALL,
    };

    /// <summary>
    /// Converts the raw text data of incoming commands into the typed values passed to the
    /// handlers.
    /// </summary>
    internal class VoiceInteractionTypes
    {
        public static int GetSeconds(string data)
        {
            int seconds = 0;
            // A value that does not parse gives 0 seconds, since TryParse sets its out value to 0
            // on failure. NumberStyles.Any also accepts signs, grouping and currency symbols, for
            // example "1,000" becomes 1000.
            int.TryParse(data, global::System.Globalization.NumberStyles.Any, global::System.Globalization.CultureInfo.InvariantCulture, out seconds);
            return seconds;
        }

        public static VoiceApplicationState GetApplicationState(string data)
        {
            return StateDictionary.GetVoiceApplicationState(data);
        }

        public static MediaFunctionMode GetMediaFunctionMode(string data)
        {
            return MediaControlDictionary.GetFunctionMode(data);
        }

        public static MediaRotateMode GetMediaRotateMode(string data)
        {
            return MediaControlDictionary.GetRotateMode(data);
        }

        public static MediaRepeatMode GetMediaRepeatMode(string data)
        {
            return MediaControlDictionary.GetRepeatMode(data);
        }

        public static MediaZoomMode GetMediaZoomMode(string data)
        {
            return MediaControlDictionary.GetZoomMode(data);
        }

        public static Bundle GetBundleData(string data)
        {
            return Bundle.Decode(data);
        }

        public static string GetStringData(string data)
        {
            // Throws for null data; only surrounding whitespace is removed.
            return data.Trim();
        }

        public static VoiceNavigation GetVoiceNavigation(string data)
        {
            return NavigationDictionary.GetVoiceNavigation(data);
        }

        private static readonly string ID = "id";
        private static readonly string LAYER_ID="layer_id";
        private static readonly string TEXT_ID="text_id";

        public static (uint id, uint layerId, uint textId) GetViewId(string data) {
            int id = 0, layerId = 0, textId=0;
            using ( Bundle b = Bundle.Decode(data) ) {
                string id_str, layerid_str, textid_str;
                b.TryGetItem(ID, out id_str);
                b.TryGetItem(LAYER_ID, out layerid_str);
                b.TryGetItem(TEXT_ID, out textid_str);
                // Missing or unparsable parts become 0. Negative values are clamped to 0 below
                // before the uint cast, so for example -5 becomes 0u and not 4294967291.
                int.TryParse(id_str, global::System.Globalization.NumberStyles.Any, global::System.Globalization.CultureInfo.InvariantCulture, out id);
                int.TryParse(layerid_str, global::System.Globalization.NumberStyles.Any, global::System.Globalization.CultureInfo.InvariantCulture, out layerId);
                int.TryParse(textid_str, global::System.Globalization.NumberStyles.Any, global::System.Globalization.CultureInfo.InvariantCulture, out textId);
            }
            id = id < 0 ? 0 : id;
            layerId = layerId < 0 ? 0 : layerId;
            textId = textId < 0 ? 0 : textId;
            return ((uint)id, (uint)layerId, (uint)textId);
        }

        /// <summary>
        /// Matches the command against enum member names exactly and case-sensitively. With no
        /// match the loop finishes on the last value, so unknown commands become ACTION_UNKNOWN and
        /// are sent to the handler table.
        /// </summary>
        public static VoiceInteractionAppAction GetVoiceInteractionAppAction(string command)
        {
            int action = 0;
            foreach (int value in global::System.Enum.GetValues(typeof(VoiceInteractionAppAction)))
            {
                action = value;
                if (((VoiceInteractionAppAction)action).ToString() == command)
                    break;
            }
            return (VoiceInteractionAppAction) action;
        }

        public static VoiceSelection GetVoiceSelection(string data)
        {
            // Unlike the other parsers this throws on non-numeric data. Any integer is cast as it
            // stands, even one with no matching VoiceSelection member.
            int value = int.Parse(data, global::System.Globalization.CultureInfo.InvariantCulture);
            return (VoiceSelection)value;
        }

        public static ListItem GetVoiceListItem(string data)
        {
            ListItem value = ListItem.LIST_UNKNOWN;
            // Only the exact strings "WatchLater" and "BookMarks" are recognized; anything else,
            // null included, gives LIST_UNKNOWN.
            if (data == "WatchLater") {
                value = ListItem.LIST_WATCH_LATER;
            } else if ( data == "BookMarks") {
                value = ListItem.LIST_BOOKMARKS;
            }
            return value;
        }
    }
}
