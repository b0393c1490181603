/*
 * Maps locale strings such as "ko_KR.utf8" to LanguageCode values through one static dictionary,
 * which is built once when the type is first used and then only read. The only public member is
 * the static ConvertTextToLanguageCode, so callers never need an instance, and the internal
 * constructor does nothing. Several locales share a code: en_US and en_GB both give ENG, and
 * zh_CN, zh_HK and zh_TW all give CHI. Any string missing from the table yields ENG instead of an
 * error value, so callers cannot tell a true English locale from an unknown one.
 */
using Tizen.TV.Broadcast.TVService.Types;

using System.Collections.Generic;

namespace Tizen.TV.Broadcast.TVService.Utils
{
    /// <summary>
    /// Holds no instance state; every call goes through the static table and method below.
    /// </summary>
    public class UnicodeConverter
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        internal UnicodeConverter()
        {
        }

        /// <summary>
        /// The collection initializer calls Add for each pair, so a repeated key would throw when
        /// the type initializes and make every later use of the class fail. Keys are matched
        /// exactly with the default ordinal, case-sensitive comparer: "ko_KR.utf8" matches, but
        /// "ko_kr.utf8" or "ko_KR" without the ".utf8" suffix does not. Most keys follow the
        /// language_REGION.utf8 form, but "ga.utf8" has no region part and is matched only as
        /// written.
        /// </summary>
        private static Dictionary<string, LanguageCode> conversionMap = new Dictionary<string, LanguageCode>
                                {
                                    {"ko_KR.utf8", LanguageCode.KOR},
                                    {"en_US.utf8", LanguageCode.ENG},
                                    {"en_GB.utf8", LanguageCode.ENG},
                                    {"fr_CA.utf8", LanguageCode.FRA},
                                    {"es_ES.utf8", LanguageCode.SPA},
                                    {"es_MX.utf8", LanguageCode.SPA},
                                    {"pt_PT.utf8", LanguageCode.POR},
                                    {"pt_BR.utf8", LanguageCode.POR},
                                    {"sq_AL.utf8", LanguageCode.ALB},
                                    {"bs_BA.utf8", LanguageCode.BOS},
                                    {"bg_BG.utf8", LanguageCode.BUL},
                                    {"hr_HR.utf8", LanguageCode.HRV},
                                    {"cs_CZ.utf8", LanguageCode.CZE},
                                    {"da_DK.utf8", LanguageCode.DAN},
                                    {"nl_NL.utf8", LanguageCode.DUT},
                                    {"et_EE.utf8", LanguageCode.EST},
                                    {"fi_FI.utf8", LanguageCode.FIN},
                                    {"fr_FR.utf8", LanguageCode.FRA},
                                    {"de_DE.utf8", LanguageCode.DEU},
                                    {"el_GR.utf8", LanguageCode.GRE},
                                    {"hu_HU.utf8", LanguageCode.HUN},
                                    {"it_IT.utf8", LanguageCode.ITA},
                                    {"kk_KZ.utf8", LanguageCode.KAZ},
                                    {"lv_LV.utf8", LanguageCode.LAV},
                                    {"nn_NO.utf8", LanguageCode.NOR},
                                    {"pl_PL.utf8", LanguageCode.POL},
                                    {"ro_RO.utf8", LanguageCode.ROM},
                                    {"ru_RU.utf8", LanguageCode.RUS},
                                    {"sr_RS.utf8", LanguageCode.SRP},
                                    {"sk_SK.utf8", LanguageCode.SLK},
                                    {"sl_SI.utf8", LanguageCode.SLV},
                                    {"sv_SE.utf8", LanguageCode.SWE},
                                    {"tr_TR.utf8", LanguageCode.TUR},
                                    {"uk_UA.utf8", LanguageCode.UKR},
                                    {"uz_UZ.utf8", LanguageCode.UZB},
                                    {"zh_CN.utf8", LanguageCode.CHI},
                                    {"zh_HK.utf8", LanguageCode.CHI},
                                    {"zh_TW.utf8", LanguageCode.CHI},
                                    {"th_TH.utf8", LanguageCode.THA},
                                    {"ar_AE.utf8", LanguageCode.ARA},
                                    {"fa_IR.utf8", LanguageCode.PER},
                                    {"he_IL.utf8", LanguageCode.HEB},
                                    {"id_ID.utf8", LanguageCode.IND},
                                    {"ms_MA.utf8", LanguageCode.MSA},
                                    {"ms_MY.utf8", LanguageCode.MSA},
                                    {"vi_VN.utf8", LanguageCode.VIE},
                                    {"as_IN.utf8", LanguageCode.ASM},
                                    {"bn_IN.utf8", LanguageCode.BEN},
                                    {"gu_IN.utf8", LanguageCode.GUJ},
                                    {"kok_IN.utf8", LanguageCode.KAN},
                                    {"ko_KO.utf8", LanguageCode.KOK},
                                    {"my_MY.utf8", LanguageCode.MAL},
                                    {"ma_MA.utf8", LanguageCode.MAR},
                                    {"or_OR.utf8", LanguageCode.ORI},
                                    {"pu_PU.utf8", LanguageCode.PAN},
                                    {"ta_IN.utf8", LanguageCode.TAM},
                                    {"te_IN.utf8", LanguageCode.TEL},
                                    {"ur_PK.utf8", LanguageCode.URD},
                                    {"af_ZA.utf8", LanguageCode.AFR},
                                    {"zu_ZA.utf8", LanguageCode.ZUL},
                                    {"am_ET.utf8", LanguageCode.AMH},
                                    {"yo_NG.utf8", LanguageCode.YOR},
                                    {"ig_NG.utf8", LanguageCode.IGB},
                                    {"ha_NG.utf8", LanguageCode.HAU},
                                    {"xh_ZA.utf8", LanguageCode.XHO},
                                    {"mn_MN.utf8", LanguageCode.MON},
                                    {"ja_JP.utf8", LanguageCode.JPN},
                                    {"ak_GH.utf8", LanguageCode.DAG},
                                    {"ee_GH.utf8", LanguageCode.DAG},
                                    {"hi_IN.utf8", LanguageCode.HIN},
                                    {"ca_ES.utf8", LanguageCode.CAT},
                                    {"eu_ES.utf8", LanguageCode.EUS},
                                    {"ph_PH.utf8", LanguageCode.FIL},
                                    {"ga.utf8", LanguageCode.GLA},
                                    {"gl_ES.utf8", LanguageCode.GLG},
                                    {"ga_IE.utf8", LanguageCode.IRI},
                                    {"lt_LT.utf8", LanguageCode.LIT},
                                    {"mi_NZ.utf8", LanguageCode.MAO},
                                    {"mk_MK.utf8", LanguageCode.MKD},
                                    {"nr_ZA.utf8", LanguageCode.NBL},
                                    {"nos_ZA.utf8", LanguageCode.NSO},
                                    {"st_ZA.utf8", LanguageCode.SOT},
                                    {"tn_ZA.utf8", LanguageCode.TSN},
                                    {"ts_ZA.utf8", LanguageCode.TSO},
                                    {"ve_ZA.utf8", LanguageCode.VEN},
                                    {"cy_GB.utf8", LanguageCode.WEL},
                                    {"sw_KE.utf8", LanguageCode.SWH}
                                };

        /// <summary>
        /// Returns the mapped code for an exact key match and ENG for anything else, including the
        /// empty string. For example, "fr_CA.utf8" gives FRA, while "de_AT.utf8", which is not in
        /// the table, gives ENG.
        /// </summary>
        public static LanguageCode ConvertTextToLanguageCode(string lang)
        {
            // Logs each input before the lookup, so unmatched strings can be seen in the debug log
            // next to the error raised on the fallback path.
            Logger.Debug("lang=" + lang);
            // Passing null here makes the Dictionary lookup throw ArgumentNullException rather
            // than take the ENG fallback.
            if (conversionMap.ContainsKey(lang))
            {
                // The key was checked just above, so this indexer read cannot throw
                // KeyNotFoundException.
                return conversionMap[lang];
            }
            else
            {
                // Logs at error level for every unmatched input, so repeated calls with the same
                // unknown locale write one error each time.
                Logger.Error("Unhandled language " + lang + "! Returning LanguageCode.ENG");
                // ENG is returned for unknown input, so the method never returns
                // LanguageCode.Undefined.
                return LanguageCode.ENG;
            }
        }
    }
}
