using System;

namespace Tizen.TV.Service.VoiceInteraction
{
    /// <summary>
    /// The text of the voice states sent and received: a state's text is its member name (the same rule as the
    /// action commands); an unknown text is STATE_UNKNOWN.
    /// </summary>
    internal static class StateDictionary
    {
        public static string GetStateString(VoiceApplicationState state)
        {
            return state.ToString();
        }

        public static VoiceApplicationState GetVoiceApplicationState(string data)
        {
            return Enum.TryParse(data?.Trim(), out VoiceApplicationState state) && Enum.IsDefined(state) ? state : VoiceApplicationState.STATE_UNKNOWN;
        }
    }

    /// <summary>
    /// A navigation's text is its member name; an unknown text is NAV_UNKNOWN.
    /// </summary>
    internal static class NavigationDictionary
    {
        public static VoiceNavigation GetVoiceNavigation(string data)
        {
            return Enum.TryParse(data?.Trim(), out VoiceNavigation nav) && Enum.IsDefined(nav) ? nav : VoiceNavigation.NAV_UNKNOWN;
        }
    }

    /// <summary>
    /// A media mode's text is its member name; an unknown text is the mode's first member (off, left, zoom in).
    /// </summary>
    internal static class MediaControlDictionary
    {
        public static MediaFunctionMode GetFunctionMode(string data) => Get<MediaFunctionMode>(data);

        public static MediaRotateMode GetRotateMode(string data) => Get<MediaRotateMode>(data);

        public static MediaRepeatMode GetRepeatMode(string data) => Get<MediaRepeatMode>(data);

        public static MediaZoomMode GetZoomMode(string data) => Get<MediaZoomMode>(data);

        private static T Get<T>(string data) where T : struct, Enum
        {
            return Enum.TryParse(data?.Trim(), out T mode) && Enum.IsDefined(mode) ? mode : default;
        }
    }

    /// <summary>
    /// The bundle key of a search term field: its member name.
    /// </summary>
    internal static class SearchTermDictionary
    {
        public static string GetFieldString(VoiceSearchTermField field)
        {
            return field.ToString();
        }
    }

    /// <summary>
    /// The item a voice selection picks, by number: 0 shows the list, 1 to 20 the first to twentieth item, 21 the last,
    /// 22 more, 23 the options, 24 a page, 25 an item by id (see OnSelection). No caller names its members.
    /// </summary>
    public enum VoiceSelection
    {
    }

    /// <summary>
    /// A field of a search term bundle. No caller names its members.
    /// </summary>
    public enum VoiceSearchTermField
    {
    }
}
