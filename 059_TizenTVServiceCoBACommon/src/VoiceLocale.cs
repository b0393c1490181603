/*
 * Maps the TV menu language to a CultureInfo that the voice-control service supports. The
 * singleton constructor initializes the voice-control client when its state is neither Initialized
 * nor Ready, then caches the supported languages once. CurrentCultureInfo compares the current
 * menu language against that cached list on every call, so languages the service adds later are
 * not seen.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Tizen.Uix.VoiceControl;

namespace Tizen.TV.Service.CoBA.Common {
    public sealed class VoiceLocale : Singleton<VoiceLocale>
    {
        /// <summary>
        /// Filled once in the constructor from the voice-control client and only read afterwards,
        /// as underscore-style codes.
        /// </summary>
        private List<string> SupportedLanguageList = new List<string>();

        private VoiceLocale() {
            if (VoiceControlClient.State != Tizen.Uix.VoiceControl.State.Initialized && VoiceControlClient.State != Tizen.Uix.VoiceControl.State.Ready)
            {
                FSLogger.DebugC("Voice Service isn't intialized. Try to init.", 9999999, 9999999L, 9999999L, 9999999L, 9999999L, null, null, null, null, null, 9999999.0, 9999999.0, 9999999.0, 9999999.0, 9999999.0, ".ctor", "/home/abuild/rpmbuild/BUILD/csapi-tv-service-coba-1.5.0/Tizen.TV.Service.CoBA.Common/Tizen.TV.Service.CoBA.Common/Util/VoiceLocale.cs", 44);

                VoiceControlClient.Initialize();
            }
            foreach (var language in VoiceControlClient.GetSupportedLanguages())
            {
                FSLogger.DebugC("Voice Service Supported Language: %s1", 9999999, 9999999L, 9999999L, 9999999L, 9999999L, language, null, null, null, null, 9999999.0, 9999999.0, 9999999.0, 9999999.0, 9999999.0, ".ctor", "/home/abuild/rpmbuild/BUILD/csapi-tv-service-coba-1.5.0/Tizen.TV.Service.CoBA.Common/Tizen.TV.Service.CoBA.Common/Util/VoiceLocale.cs", 50);
                SupportedLanguageList.Add(language);
            }
            FSLogger.DebugC("Voice Service Supported Language Count: %d1", SupportedLanguageList.Count, 9999999L, 9999999L, 9999999L, 9999999L, null, null, null, null, null, 9999999.0, 9999999.0, 9999999.0, 9999999.0, 9999999.0, ".ctor", "/home/abuild/rpmbuild/BUILD/csapi-tv-service-coba-1.5.0/Tizen.TV.Service.CoBA.Common/Tizen.TV.Service.CoBA.Common/Util/VoiceLocale.cs", 53);
        }

        /// <summary>
        /// Trims the menu language to its first five characters, such as "fr_CA" from a longer
        /// value, before the lookup. A null menu language throws at the Length check.
        /// </summary>
        public CultureInfo CurrentCultureInfo()
        {
            string menuLanguage = MenuLanguageUtil.GetInstance().MenuLanguage();
            FSLogger.DebugC("Current Menu Lagnuage: %s1", 9999999, 9999999L, 9999999L, 9999999L, 9999999L, menuLanguage, null, null, null, null, 9999999.0, 9999999.0, 9999999.0, 9999999.0, 9999999.0, nameof(CurrentCultureInfo), "/home/abuild/rpmbuild/BUILD/csapi-tv-service-coba-1.5.0/Tizen.TV.Service.CoBA.Common/Tizen.TV.Service.CoBA.Common/Util/VoiceLocale.cs", 64);

            if (5 < menuLanguage.Length)
            {
                menuLanguage = menuLanguage.Substring(0, 5);
            }

            // Unsupported languages fall back in a fixed way: es_MX becomes es_ES, pt_PT becomes
            // pt_BR, fr_CA becomes fr_FR, and anything else becomes en_US. The fallback is not
            // checked against the supported list again.
            if (!SupportedLanguageList.Contains(menuLanguage))
            {
                FSLogger.DebugC("%s1 is NOT supported in Voice Service.", 9999999, 9999999L, 9999999L, 9999999L, 9999999L, menuLanguage, null, null, null, null, 9999999.0, 9999999.0, 9999999.0, 9999999.0, 9999999.0, nameof(CurrentCultureInfo), "/home/abuild/rpmbuild/BUILD/csapi-tv-service-coba-1.5.0/Tizen.TV.Service.CoBA.Common/Tizen.TV.Service.CoBA.Common/Util/VoiceLocale.cs", 74);
                if (menuLanguage == "es_MX")
                {
                    menuLanguage = "es_ES";
                }
                else if (menuLanguage == "pt_PT")
                {
                    menuLanguage = "pt_BR";
                }
                else if (menuLanguage == "fr_CA")
                {
                    menuLanguage = "fr_FR";
                }
                else
                {
                    menuLanguage = "en_US";
                }
                FSLogger.DebugC("Voice Language is changing to %s1.", 9999999, 9999999L, 9999999L, 9999999L, 9999999L, menuLanguage, null, null, null, null, 9999999.0, 9999999.0, 9999999.0, 9999999.0, 9999999.0, nameof(CurrentCultureInfo), "/home/abuild/rpmbuild/BUILD/csapi-tv-service-coba-1.5.0/Tizen.TV.Service.CoBA.Common/Tizen.TV.Service.CoBA.Common/Util/VoiceLocale.cs", 93);
            }
            else
            {
                FSLogger.DebugC("%s1 is supported in Voice Service.", 9999999, 9999999L, 9999999L, 9999999L, 9999999L, menuLanguage, null, null, null, null, 9999999.0, 9999999.0, 9999999.0, 9999999.0, 9999999.0, nameof(CurrentCultureInfo), "/home/abuild/rpmbuild/BUILD/csapi-tv-service-coba-1.5.0/Tizen.TV.Service.CoBA.Common/Tizen.TV.Service.CoBA.Common/Util/VoiceLocale.cs", 97);
            }
            // The underscore is swapped for a hyphen because CultureInfo expects names such as
            // "fr-FR"; for example an unsupported "fr_CA" returns fr-FR.
            return new CultureInfo(menuLanguage.Replace('_', '-'));
        }
    }
}
