// Stand-in for the OS system settings (Tizen.System.SystemSettings): the language and font size, kept; a change raises its event.
using System;
using System.Globalization;

namespace Tizen.System
{
    public static class SystemSettings
    {
        private static string localeLanguage;
        private static SystemSettingsFontSize fontSize = SystemSettingsFontSize.Normal;

        public static event EventHandler<LocaleLanguageChangedEventArgs> LocaleLanguageChanged;

        public static event EventHandler<FontSizeChangedEventArgs> FontSizeChanged;

        /// <summary>The language as the OS writes it ("en_US"); at first this machine's culture.</summary>
        public static string LocaleLanguage
        {
            get => localeLanguage ?? (CultureInfo.CurrentCulture.Name.Length > 0 ? CultureInfo.CurrentCulture.Name.Replace('-', '_') : "en_US");
            set
            {
                localeLanguage = value;
                LocaleLanguageChanged?.Invoke(null, new LocaleLanguageChangedEventArgs(value));
            }
        }

        public static SystemSettingsFontSize FontSize
        {
            get => fontSize;
            set
            {
                fontSize = value;
                FontSizeChanged?.Invoke(null, new FontSizeChangedEventArgs(value));
            }
        }
    }
}
