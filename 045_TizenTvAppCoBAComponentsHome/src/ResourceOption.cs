/*
 * Builds localized labels and JSON preview descriptors for the home screen's media option entries.
 * Text resolves each TextType to a string through ResourceHelper.Text. The two UIJson methods fill
 * a UIJsonData with a title, an optional subtitle and one icon path used for both focus states,
 * then serialize it with JsonMap. Lookup failures inside those methods are logged and swallowed,
 * so callers still receive JSON, possibly with null fields.
 */
using System;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.UIFW.UIConfig;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    public static class ResourceOption
    {
        public enum TextType
        {
            MediaOption = 0,
            AutoPlaySound,
            On,
            Off,
            ParentalLock
        }

        /// <summary>
        /// Returns the localized string for a TextType. MediaOption is composed by passing the
        /// resolved media string as the format argument of the options string, so it only appears
        /// if that resource holds a {0} placeholder. Values outside the enum fall through the
        /// switch, are logged, and yield an empty string rather than null.
        /// </summary>
        public static string Text(TextType type)
        {
            switch (type)
            {
                case TextType.MediaOption:
                    return String.Format(ResourceHelper.Text("TV_SID_HOME_MIX_CBAUG_OPTIONS"), ResourceHelper.Text("SID_MEDIA"));
                case TextType.AutoPlaySound:
                    return ResourceHelper.Text("TV_SID_HOME_CDNOV_AUTOPLAY_SOUND");
                case TextType.On:
                    return ResourceHelper.Text("COM_SID_SECURITY_ON");
                case TextType.Off:
                    return ResourceHelper.Text("COM_SID_SECURITY_OFF");
                case TextType.ParentalLock:
                    return ResourceHelper.Text("TV_SID_WEBBROWSER_PARENTAL_LOCK");
            }

            FSLogger.DebugC("Wrong type !!! : %s1", FSLogger.GetEnumName(type));
            return "";
        }

        /// <summary>
        /// Serialized preview descriptor. The constructor fixes type to "SettingPreview" and
        /// attaches a fresh AnimationExtension, so every instance carries the animation defaults
        /// unless a caller replaces them.
        /// </summary>
        private class UIJsonData
        {
            public string type { get; set; } = null;
            public string title { get; set; } = null;
            public string subtitle { get; set; } = null;
            public string focused_icon { get; set; } = null;
            public string unfocused_icon { get; set; } = null;
            public int select_loading_time { get; set; } = 0;
            public AnimationExtension extension { get; set; } = null;

            public UIJsonData()
            {
                type = "SettingPreview";
                extension = new AnimationExtension();
            }

            public string ToJson()
            {
                return JsonMap.Serialize(this);
            }
        }

        /// <summary>
        /// Animation defaults sent with each option preview. Frames 1 through 60 inclusive give 60
        /// - 1 + 1 = 60, which matches focused_icon_animation_count.
        /// </summary>
        private class AnimationExtension
        {
            public bool animation_support { get; set; } = true;
            public int focused_icon_animation_count { get; set; } = 60;
            public int focused_icon_animation_start_index { get; set; } = 1;
            public int focused_icon_animation_end_index { get; set; } = 60;
            public int unfocused_icon_index { get; set; } = 0;
        }

        public enum AutoplayVieoState
        {
            On = 0,
            Off,
        }

        public static string ParentalLockUIJson()
        {
            UIJsonData json = new UIJsonData();

            // If a lookup throws, fields set before the exception are kept and later ones stay
            // null. The partially filled descriptor is still serialized below.
            try
            {
                json.title = Text(TextType.ParentalLock);
                json.focused_icon = json.unfocused_icon = ResourceHelper.GetResourcePath("home_i_icon_media_option_lock.json");
            }
            catch (global::System.Collections.Generic.KeyNotFoundException keyEx)
            {
                FSLogger.InfoC("KeyNotFoundException : %s1", keyEx.Message);
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }

            return json.ToJson();
        }

        public static string AutoPlaySoundUIJson(AutoplayVieoState state)
        {
            UIJsonData json = new UIJsonData();

            try
            {
                json.title = Text(TextType.AutoPlaySound);

                // Only On and Off are handled. Any other value leaves the subtitle and both icons
                // null while the title is still set.
                switch (state)
                {
                    case AutoplayVieoState.Off:
                        {
                            json.subtitle = Text(TextType.Off);
                            json.focused_icon = json.unfocused_icon = ResourceHelper.GetResourcePath("home_i_icon_media_option_soundoff.json");
                            break;
                        }

                    case AutoplayVieoState.On:
                        {
                            json.subtitle = Text(TextType.On);
                            json.focused_icon = json.unfocused_icon = ResourceHelper.GetResourcePath("home_i_icon_media_option_soundon.json");
                            break;
                        }
                }
            }
            catch (global::System.Collections.Generic.KeyNotFoundException keyEx)
            {
                FSLogger.InfoC("KeyNotFoundException : %s1", keyEx.Message);
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }

            return json.ToJson();
        }
    };
}
