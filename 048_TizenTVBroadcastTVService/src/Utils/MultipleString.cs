using Tizen.TV.Broadcast.TVService.Types;

namespace Tizen.TV.Broadcast.TVService.Utils
{
    /// <summary>
    /// A broadcast's language code as the service hands it over (the three ISO 639-2 letters packed into an integer,
    /// the first letter in the highest of the three bytes) turned into its LanguageCode.
    /// </summary>
    public static class MultipleString
    {
        /// <summary>The LanguageCode of a sound track's packed code; a code that names none gives the enum's first member.</summary>
        public static LanguageCode MultipleSound(uint code)
        {
            char[] letters = new char[]
            {
                (char)((code >> 16) & 0xFF),
                (char)((code >> 8) & 0xFF),
                (char)(code & 0xFF),
            };
            string name = new string(letters).ToUpperInvariant();
            if (global::System.Enum.TryParse(name, out LanguageCode languageCode))
            {
                return languageCode;
            }
            return default(LanguageCode);
        }
    }
}
