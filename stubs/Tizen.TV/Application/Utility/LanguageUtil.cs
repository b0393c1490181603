// Stand-in for the TV platform's language helper (Tizen.TV.Application.Utility.LanguageUtil): a Tizen locale name (en_US.utf8) as a .NET culture.
using System.Globalization;

namespace Tizen.TV.Application.Utility
{
    public static class LanguageUtil
    {
        /// <summary>
        /// The .NET culture name of a Tizen locale: the encoding after '.' is dropped and '_' becomes '-' ("en_US.utf8" is "en-US").
        /// </summary>
        public static string ConvertTizenLocaleToDotnetLocale(string locale)
        {
            if (string.IsNullOrEmpty(locale))
            {
                return "";
            }
            int dot = locale.IndexOf('.');
            return (dot < 0 ? locale : locale.Substring(0, dot)).Replace('_', '-');
        }

        public static CultureInfo ConvertTizenLocaleToCultureInfo(string locale)
        {
            return new CultureInfo(ConvertTizenLocaleToDotnetLocale(locale));
        }
    }
}
