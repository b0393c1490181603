/*
 * Loads the wizard's JSON config from WizardContext.JsonUri and keeps its app, lib and pages
 * sections as typed objects, which the getters hand out by reference. Initialize must run after
 * WizardTypeStr has set JsonUri. A null JsonUri makes File.ReadAllText throw. Failures are caught
 * and logged, and any data stored earlier is kept.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Tizen.NUI;
using Tizen.TV.FLUX;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.Wizard.Core.Utils;

namespace Tizen.TV.Service.Wizard.Core
{
    internal class ParsedData
    {
        public AppData appData = new AppData();
        public List<LibData> activityList = new List<LibData>();
        public List<PageData> pageInfoList = new List<PageData>();
    }

    /// <summary>
    /// Field names match the JSON keys. These defaults stay in effect when the file has no app
    /// section.
    /// </summary>
    internal class AppData
    {
        public string bgm_path = "";
        public bool step_visible = true;
        public bool arrow_visible = true;
    }

    internal class LibData
    {
        public string name = "";
        public string style = "native";
    }

    internal class PageData
    {
        public string page_name = "";
        public string activity_name = "";
        public string lib_name = "";
        public string style = "native";
        public int group = 0;
        public int step_number = 0;
    }

    internal sealed class WizardDataParser : Singleton<WizardDataParser>
    {
        private ParsedData wizardParsedData = new ParsedData();
        /// <summary>
        /// Guards only the file read; parsing and the stores into wizardParsedData happen outside
        /// the lock.
        /// </summary>
        private object fileLock = new object();

        private const string SECTION_APP = "app";
        private const string SECTION_LIB = "lib";
        private const string SECTION_PAGES = "pages";

        internal void Initialize()
        {
            LoadWizardJsonFile();
        }

        internal AppData GetAppData()
        {
            return wizardParsedData.appData;
        }

        internal List<LibData> GetLibDataList()
        {
            return wizardParsedData.activityList;
        }

        internal List<PageData> GetPageDataList()
        {
            return wizardParsedData.pageInfoList;
        }

        private void LoadWizardJsonFile()
        {
            FSLogger.Info("LoadWizardJsonFile");
            try
            {
                String jsonItem = null;
                lock (fileLock)
                {
                    using (new CheckTime("LoadWizardJsonFile"))
                    {
                        jsonItem = File.ReadAllText(Singleton<WizardContext>.GetInstance().JsonUri);
                    }
                }
                // An empty file skips parsing, so the WizardContext flags are left unchanged.
                if (jsonItem?.Length > 0)
                {
                    FSLogger.Info("Cache Data:");
                    // Logs the text in pieces cut at each '}', with the brace put back. The last
                    // piece gets an extra '}' that the file does not have.
                    ForEach(jsonItem.Split('}'), str => FSLogger.Info(str + "}", "", "", 0));

                    var parsedJsonData = JObject.Parse(jsonItem);
                    // The app section is a JSON array and only its first element is used. An empty
                    // array throws on [0], and that is caught below.
                    if (parsedJsonData[SECTION_APP] != null && JsonConvert.DeserializeObject<List<AppData>>(parsedJsonData[SECTION_APP].ToString()) != null)
                    {
                        wizardParsedData.appData = JsonConvert.DeserializeObject<List<AppData>>(parsedJsonData[SECTION_APP].ToString())[0];
                    }
                    // Copied into WizardContext so the flags apply even when "app" is absent from
                    // the file. If "app" is missing, the current app data is copied as it is.
                    Singleton<WizardContext>.GetInstance().BGMPath = wizardParsedData.appData.bgm_path;
                    Singleton<WizardContext>.GetInstance().StepVisible = wizardParsedData.appData.step_visible;
                    Singleton<WizardContext>.GetInstance().ArrowVisible = wizardParsedData.appData.arrow_visible;

                    // A missing lib or pages section throws on ToString(). By then the app flags
                    // are already copied, so the update is only partly applied.
                    wizardParsedData.activityList = JsonConvert.DeserializeObject<List<LibData>>(parsedJsonData[SECTION_LIB].ToString());
                    // Clear empties the list that earlier GetPageDataList callers still hold. A
                    // new list then replaces it, so those callers are left with an empty list.
                    wizardParsedData.pageInfoList.Clear();
                    wizardParsedData.pageInfoList = JsonConvert.DeserializeObject<List<PageData>>(parsedJsonData[SECTION_PAGES].ToString());
                }
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
        }

        private static void ForEach<T>(IEnumerable<T> items, Action<T> action)
        {
            foreach (T item in items) action(item);
        }

    }
}
