/*
 * A single shared object serves localized text from per-language JSON files named <lang>.json in
 * one directory. Init strips the codeset and modifier from a locale, records it as the default
 * language along with the directory, and loads that file into a cache keyed by language. GetText
 * looks a text id up in the default language or in a requested one, loading and caching other
 * languages the first time they are asked for. TizenToDotnetLocale works on its own: it reads the
 * TV menu language setting and rewrites it as a hyphenated culture name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using System.Text;
using System.IO;

namespace Tizen.TV.Service.Flux.SAF
{
    public class MultiLang
    {
        /// <summary>
        /// Created when the class is first used; with the constructor private, all callers share
        /// this object and its cache.
        /// </summary>
        private static MultiLang InstanceField = new MultiLang();
        /// <summary>
        /// Empty until Init, so GetText with no language finds no entry and returns empty text.
        /// </summary>
        private string defaultLang;
        /// <summary>
        /// Set by Init; an uncached language requested before Init is looked for at
        /// /&lt;lang&gt;.json, since null joined with "/" gives "/".
        /// </summary>
        private string filePath;
        private Dictionary<string, JsonData> dict;

        private MultiLang()
        {
            dict = new Dictionary<string, JsonData>();
            defaultLang = "";
        }

        public static MultiLang Instance
        {
            get
            {
                return InstanceField;
            }
        }

        public int Init(string Lang, string FilePath)
        {
            Lang = GetLang(Lang);
            SAFLogger.Log("MultiLang Lang = " + Lang + ", FilePath = " + FilePath);
            defaultLang = Lang;
            filePath = FilePath;
            // Example: Init("en_US.UTF-8", "/res/lang") gives Lang "en_US" and reads
            // /res/lang/en_US.json.
            string langFilePath = filePath + "/" + Lang + ".json";
            JsonData jsonObject = null;
            SAFLogger.Log("MultiLang langFilePath = " + langFilePath);
            int ret = readFile(langFilePath, out jsonObject);
            // On failure defaultLang and filePath stay set, so GetText without a language keeps
            // returning empty text unless that language was already cached.
            if (ret == 0 && jsonObject != null)
            {
                // Calling Init again with the same language replaces the cached data.
                dict[Lang] = jsonObject;
                SAFLogger.Log("MultiLan init success");
                return 0;
            }
            else
            {
                SAFLogger.Log("MultiLan init failed, ret=" + ret);
                return -1;
            }
        }

        /// <summary>
        /// Cuts at the first '.' and then at the first '@'; "sr_RS.UTF-8@latin" becomes "sr_RS",
        /// and "uz_UZ@cyrillic" becomes "uz_UZ".
        /// </summary>
        public string GetLang(string locale)
        {
            if(locale.Contains("."))
            {
                locale = locale.Substring(0, locale.IndexOf("."));
            }
            if(locale.Contains("@"))
            {
                locale = locale.Substring(0, locale.IndexOf("@"));
            }
            return locale;
        }

        public string GetText(string textSid, string lang = null)
        {
            if (lang == null)
            {
                if (dict.ContainsKey(defaultLang))
                {
                    return getTextStr(textSid, defaultLang);
                }
                else
                {
                    SAFLogger.Log("MultiLan not init ok!");
                    return "";
                }
            }
            else
            {
                lang = GetLang(lang);
                if (dict.ContainsKey(lang))
                {
                    return getTextStr(textSid, lang);
                }
                else
                {
                    // A failed read is not cached, so the file is tried again on the next request
                    // for that language.
                    string argFilePath = filePath + "/" + lang + ".json";
                    JsonData jsonObject = null;
                    int ret = readFile(argFilePath, out jsonObject);
                    if (ret == 0)
                    {
                        dict.Add(lang, jsonObject);
                        // A text id missing from the file yields empty text.
                        return ((IDictionary)jsonObject).Contains(textSid) ? jsonObject[textSid].ToString() : "";
                    }
                    else
                    {
                        SAFLogger.Log("readFile failed!");
                        return "";
                    }
                }
            }
        }

        public string TizenToDotnetLocale()
        {
            // A value such as "en_US.UTF-8" is cut to "en_US" here and becomes "en-US" after the
            // replacement below.
            string menuLang = Tizen.TV.System.Vconf.GetString("db/menu_widget/language");
            SAFLogger.Log("menuLang = " + menuLang);
            if (menuLang.Contains("."))
            {
                menuLang = menuLang.Split('.')[0];
            }
            SAFLogger.Log("locale.split(.)[0] = " + menuLang);
            // Listed values are replaced whole; any other value only has '_' turned into '-', so
            // "ko_KR" becomes "ko-KR".
            switch (menuLang)
            {
                case "az_AZ":
                    menuLang = "az-AZ";
                    break;
                case "bs_BA":
                    menuLang = "bs";
                    break;
                case "sr_RS":
                    menuLang = "sr";
                    break;
                case "uz_UZ":
                case "uz_UZ@cyrillic":
                    menuLang = "uz-Cyrl-UZ";
                    break;

                case "pa_PK":
                    menuLang = "pa-IN";
                    break;

                default:
                    break;
            }
            string locale = menuLang.Replace('_', '-');
            SAFLogger.Log("TizenToDotnetLocale() = " + locale);
            return locale;
        }

        /// <summary>
        /// Requires lang to be a key of dict, because the indexer throws otherwise; both callers
        /// check ContainsKey first. A missing text id gives an empty string, and a null cached
        /// entry gives null.
        /// </summary>
        private string getTextStr(string textSid, string lang)
        {
            JsonData langData = dict[lang];
            if (langData != null)
            {
                return ((IDictionary)langData).Contains(textSid) ? langData[textSid].ToString() : "";
            }
            else
            {
                SAFLogger.Log("jsonObject is null");
                return null;
            }
        }

        private int readFile(string fileName, out JsonData jsonObject)
        {
            SAFLogger.Log("readFile IN");
            // A missing language file gives a null reader, so Init or GetText see the -1 result.
            StreamReader sr = File.Exists(fileName) ? File.OpenText(fileName) : null;
            if (sr == null)
            {
                SAFLogger.Log("open file failed,fileName:" + fileName);
                jsonObject = null;
                sr?.Dispose();
                return -1;
            }

            StringBuilder jsonString = new StringBuilder();
            string l_string = null;
            // Lines are joined with no separator, so line breaks vanish; in JSON they can only sit
            // between tokens.
            while ((l_string = sr.ReadLine()) != null)
            {
                jsonString.Append(l_string);
            }
            sr.Dispose();
            string jsonBuf = jsonString.ToString();
            // Malformed JSON makes JsonMapper throw; readFile does not catch it, so the exception
            // reaches the Init or GetText caller.
            jsonObject = JsonMapper.ToObject(jsonBuf);
            return 0;
        }
    }
}
