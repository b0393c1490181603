/*
 * Fetches the Smart Hub launcher app list from a server, flattens it into a list of app entries,
 * and keeps that list both in memory and as an indented JSON file under the first-screen data
 * directory. RequestMakeYourSmartHub runs only on the Eden profile. It builds the query parameters
 * and hands off to DoHttpAsync, which sends a GET, lets CheckToRequestAgain stop on a client error
 * code, then calls ParseJson and reports the outcome to the optional listener. ParseJson first
 * loads any existing file into memory, then runs each launcher entry through ParseAppData and
 * stores the result with SaveCache. The in-memory list is guarded by one static lock shared by all
 * instances, and GetMakeYourSmartHubCache hands readers a copy of it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Common.HttpRequest;
using Tizen.TV.Network.Curl;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text;

namespace Tizen.TV.Service.CoBA.Core
{
    public class MakeYourSmarthub
    {
        internal static readonly string FROM_SMARTHUB_TO_FS_PATH =
            "/home/owner/share/voltapps/firstscreen_data/";

        internal static readonly string FROM_SMARTHUB_TO_FS_File = $"{FROM_SMARTHUB_TO_FS_PATH}FromSmarthubToFS.txt";

        /// <summary>
        /// Static, so every instance locks the same object even though each holds its own cache
        /// field; SaveCache holds it across the file write, which blocks readers for that time.
        /// </summary>
        private static object autolock = new object();
        /// <summary>
        /// Relative API path; DoHttpAsync appends /firstscreen/cachekey to it for the GET.
        /// </summary>
        internal string url = "/apps/media/v1/launcher";

        /// <summary>
        /// Null until LoadCache reads a list from the file or SaveCache stores a parsed one; it is
        /// always replaced whole under autolock, never edited in place.
        /// </summary>
        private List<Data>? makeYourSmartHubDataCache = null;
        private IconResult iconResult = new IconResult();

        public MakeYourSmarthub()
        {
            FSPrivilegeUtil.PrivilegeChecker();
        }

        public List<Data>? GetMakeYourSmartHubCache()
        {
            lock (autolock)
            {
                // The returned list is new, so callers can't add to or remove from the cache, but
                // the Data objects inside are the same instances.
                if (makeYourSmartHubDataCache != null)
                {
                    return new List<Data>(makeYourSmartHubDataCache);
                }
            }

            return null;
        }

        /// <summary>
        /// ParseAppData fills most fields with the raw JSON text of each value and leaves
        /// normalIcon, focusedIcon and url null; the same fields are written to and read from the
        /// cache file.
        /// </summary>
        public class Data
        {
            public string? appId;
            public string? contentId;
            public string? focusedIcon;
            public string? icon_r;
            public string? icon;
            public string? launcherApp;
            public string? launcherAppType;
            public string? normalIcon;
            public string? order;
            public string? title;
            public string? titleLang;
            public string? url;
        }

        /// <summary>
        /// Download callback that only logs the source URL, target file name and result before
        /// passing on to the base handling.
        /// </summary>
        private class IconResult : FSFileDownloader.FSResult
        {
            public override void OnFSResult(FSDLResult result, FSDownloadManager.FSUrl url)
            {
                FSLogger.DebugC($"OnFSResult {url.srcUrl}, {url.fullfilename}, {FSLogger.GetEnumName(result)}");
                base.OnFSResult(result, url);
            }
        }

        /// <summary>
        /// Reads model, country, firmware code and panel width, then starts the request without
        /// waiting for it; the listener, if any, is called later from DoHttpAsync.
        /// </summary>
        public virtual void RequestMakeYourSmartHub(ISmartHubListener? listener)
        {
            if (!FSSystemProperty.IsEdenProfile)
            {
                FSLogger.DebugC("It is not Eden profile, ignore it");
                return;
            }

            try
            {
                FSLogger.DebugC("");

                RequestDataPackage packageInfo = new RequestDataPackage();

                packageInfo.API = url;

                FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.MODEL_ID, out string? modelid);
                FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.COUNTRY_ISO2_LOWER, out string? countryCode);

                CurlManager.GetInfoLinkFirmcodeout(out StringBuilder curlInfoLink, out StringBuilder CurlFirmcodeout);

                // Unix epoch time in milliseconds, sent as a decimal string.
                string timestamp = DateTimeOffset.Now.ToUnixTimeMilliseconds().ToString();
                
                bool isresul = FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.PANEL_RESOLUTION_WIDTH, out int configResWidth);

                // When the panel width can't be read, 1080 is sent instead.
                if (!isresul)
                {
                    configResWidth = 1080;
                }

                string resolution = configResWidth.ToString();

                // SortedDictionary orders the keys alphabetically (countrycode, firmcode, modelid,
                // resolution, timestamp); the ! only silences the nullable warning, so a null
                // config value is stored as is.
                packageInfo.Parameter = new SortedDictionary<string, string>()
                {
                    {"modelid", modelid!},
                    {"countrycode", countryCode!},
                    {"firmcode", CurlFirmcodeout.ToString()},
                    {"timestamp", timestamp},
                    {"resolution", resolution},
                };

                // async void: this returns at the first await, so the catch below never sees
                // failures from the request; DoHttpAsync handles those itself.
                DoHttpAsync(packageInfo, listener);
            }
            catch (Exception e)
            {
                FSLogger.DebugC($"Exception occur: {e.Message}");
            }
        }

        /// <summary>
        /// Every failure path here ends without calling the listener; the listener only ever
        /// receives the ParseJson result.
        /// </summary>
        private async void DoHttpAsync(RequestDataPackage inputData, ISmartHubListener? listener)
        {
            bool ret = false;
            string jsonData = "";

            FSLogger.DebugC($"DoHttpAsync");

            try
            {
                HttpRequest httpRequest = new HttpRequest();

                jsonData = await httpRequest.RequestData(inputData, RequestMethodType.GET,
                    inputData.API + "/firstscreen/cachekey");

                // False means a 4001–4999 client error code came back, so nothing is parsed and
                // the listener is not called.
                if (!CheckToRequestAgain(jsonData))
                {
                    return;
                }
            }
            catch (global::System.Net.WebException webException)
            {
                FSLogger.ErrorC($"Status: {FSLogger.GetEnumName(webException.Status)}");
                FSLogger.ErrorC($"Message: {webException.Message}");
                // Releases the error response, if the exception carries one.
                webException?.Response?.Close();
            }
            catch (UriFormatException e)
            {
                FSLogger.Error(e);
            }
            catch (TaskCanceledException e)
            {
                FSLogger.Error(e);
            }
            catch (OperationCanceledException e)
            {
                FSLogger.Error(e);
            }
            catch (InvalidOperationException e)
            {
                FSLogger.Error(e);
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }

            FSLogger.DebugC($"JSON DATA // : {jsonData}");

            // After any caught exception jsonData is still empty, so this check also ends the
            // failed-request path.
            if (String.IsNullOrEmpty(jsonData))
            {
                FSLogger.ErrorC($"json data is null");
                return;
            }

            try
            {
                // An IOException rethrown by ParseJson lands in the catch below and skips
                // OnComplete.
                ret = ParseJson(jsonData);
                listener?.OnComplete(ret);
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
        }

        /// <summary>
        /// Returns false only for a body that parses to JSON null, or whose rsp.err.code, after its
        /// first three characters, is a number from 4001 to 4999; empty bodies, other codes and
        /// anything that fails to parse return true.
        /// </summary>
        private bool CheckToRequestAgain(string jsonData)
        {
            if (String.IsNullOrEmpty(jsonData))
            {
                return true;
            }

            try
            {
                var rootObj = JsonNode.Parse(jsonData);

                if (rootObj == null)
                {
                    return false;
                }

                if (rootObj["rsp"] != null && rootObj["rsp"]["err"] != null && rootObj["rsp"]["err"]["code"] != null)
                {
                    string errCode = rootObj["rsp"]["err"]["code"].ToString();
                    // For a code of "1234005", the first three characters give 123 and the rest
                    // gives 4005, which is in range, so the result is false; a code shorter than
                    // three characters, or one with non-digits, throws, is caught, and gives true.
                    int lastTwoDigits =
                        int.Parse(errCode.Substring(0, 3), NumberStyles.Any, CultureInfo.InvariantCulture);
                    int firstFourDigits =
                        int.Parse(errCode.Substring(3), NumberStyles.Any, CultureInfo.InvariantCulture);

                    bool ret = (firstFourDigits >= 4001 && firstFourDigits <= 4999);
                    if (ret)
                    {
                        FSLogger.DebugC($"Don't request again because of client error. error code[{firstFourDigits}]");
                        return false;
                    }
                }
            }
            catch (Exception e)
            {
                FSLogger.ErrorC(jsonData);
                FSLogger.ErrorC(e.Message);
            }

            return true;
        }

        /// <summary>
        /// Returns true when rsp.launcher exists and all entries were walked and saved without an
        /// exception; JSON and other errors give false, except IOException, which is rethrown to
        /// the caller.
        /// </summary>
        internal virtual bool ParseJson(string rawData)
        {
            bool result;

            try
            {
                FSLogger.DebugC("json:" + rawData);

                if (String.IsNullOrEmpty(rawData))
                {
                    return false;
                }

                JsonNode? jsonResult = JsonNode.Parse(rawData);

                if (jsonResult == null)
                {
                    FSLogger.DebugC("Json is null");
                    return false;
                }

                if (jsonResult["rsp"] == null || jsonResult["rsp"]["launcher"] == null)
                {
                    FSLogger.DebugC("The JSON is different.");
                    return false;
                }

                // Loads the file into memory first; if a later step throws, that loaded list stays
                // as the cache, while success replaces it in SaveCache.
                LoadCache();

                var list = new List<Data>();

                // AsArray throws InvalidOperationException when launcher is not an array, which
                // the general catch turns into false.
                var jsonArray =
                    JsonNode.Parse(jsonResult["rsp"]["launcher"].ToJsonString());


                foreach (var item in jsonArray.AsArray())
                {
                    ParseAppData(list, item.ToJsonString());
                }

                SaveCache(list);

                result = true;
            }
            catch (JsonException e)
            {
                FSLogger.DebugC("JsonReaderException : " + e.Message);
                return false;
            }
            catch (Exception e)
            {
                if (e is IOException)
                {
                    throw;
                }

                FSLogger.Exception(e);
                return false;
            }

            return result;
        }

        /// <summary>
        /// Adds one Data for each element of this entry's apps array, all sharing the entry's
        /// contentId; an entry without apps is skipped, but a missing contentId throws through the
        /// ! access and fails the whole ParseJson.
        /// </summary>
        private void ParseAppData(List<Data> list, string json)
        {
            FSLogger.DebugC("json:" + json);

            var jsonResult =
                JsonNode.Parse(json);

            if (jsonResult == null)
            {
                FSLogger.DebugC("Json is null");
                return;
            }

            if (jsonResult["apps"] == null)
            {
                FSLogger.DebugC("apps info is null");
                return;
            }

            var jsonChildArray =
                JsonNode.Parse(jsonResult["apps"]!.ToJsonString());

            // ToJsonString keeps JSON quoting, so a string id abc is stored with its surrounding
            // quotes; the fields read below are stored the same way.
            string contentId = jsonResult["contentId"]!.ToJsonString();

            foreach (var item in jsonChildArray.AsArray())
            {
                var appData = new Data();

                // A missing icon is only logged; the app is still added, with a null icon.
                if (item["icon"] == null)
                {
                    FSLogger.Exception(new ArgumentNullException("No icon info"));
                }

                appData.icon = item["icon"]?.ToJsonString();
                appData.appId = item["appId"]?.ToJsonString();
                appData.contentId = contentId;
                appData.icon_r = item["icon_r"]?.ToJsonString();
                // These two values are the same for every entry.
                appData.launcherApp = "true";
                appData.launcherAppType = "LAUNCHER";
                appData.order = item["order"]?.ToJsonString();
                appData.title = item["title"]?.ToJsonString();
                appData.titleLang = item["titleLang"]?.ToJsonString();

                list.Add(appData);
            }
        }

        /// <summary>
        /// Directory creation failures are only logged, so the write is still attempted.
        /// </summary>
        internal virtual void SaveCache(List<Data> newCache)
        {
            try
            {
                DirectoryInfo directiory = new DirectoryInfo(FROM_SMARTHUB_TO_FS_PATH);
                if (!directiory.Exists)
                {
                    directiory.Create();
                }
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }

            lock (autolock)
            {
                try
                {
                    FileInfo file = new FileInfo(FROM_SMARTHUB_TO_FS_File);

                    // FileMode.Create truncates an existing file, so the file holds only the
                    // newest list.
                    using (FileStream? fs = file.Open(FileMode.Create))
                    {
                        using (var writer = new StreamWriter(fs))
                        {
                            var jsonOptions = new JsonSerializerOptions { WriteIndented = true };
                            string jsonString = JsonMap.Serialize(newCache, jsonOptions);
                            writer.Write(jsonString);
                        }
                    }
                }
                catch (Exception e)
                {
                    FSLogger.ErrorC(e.Message);
                }

                // Runs even when the write failed, so memory and file can then hold different
                // lists.
                makeYourSmartHubDataCache = newCache;
            }
        }

        /// <summary>
        /// Replaces the in-memory cache only when the file deserializes to a list; a missing file,
        /// null content or bad JSON leaves the current cache alone. The reader is opened outside
        /// the try, so an error opening the file reaches the caller.
        /// </summary>
        internal virtual void LoadCache()
        {
            bool exist = File.Exists(FROM_SMARTHUB_TO_FS_File);

            if (exist)
            {
                using (StreamReader reader = new StreamReader(FROM_SMARTHUB_TO_FS_File))
                {
                    try
                    {
                        string data = reader.ReadToEnd();
                        var list = JsonMap.Deserialize<List<Data>>(data);

                        if (list != null)
                        {
                            lock (autolock)
                            {
                                makeYourSmartHubDataCache = list;
                            }
                        }
                    }
                    catch (JsonException e)
                    {
                        FSLogger.DebugC("JsonSerializationException: " + e.Message);
                    }
                    catch (Exception e)
                    {
                        FSLogger.ErrorC(e.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Checks only the first cached entry whose appId equals the given one (two null ids count
        /// as equal); copies its icon paths into appInfo and returns true when ImageChecker accepts
        /// both, otherwise returns false.
        /// </summary>
        private bool GetIconPathFromCache(Data appInfo)
        {
            lock (autolock)
            {
                if (makeYourSmartHubDataCache != null)
                {
                    foreach (var info in makeYourSmartHubDataCache)
                    {
                        if (appInfo.appId == info.appId)
                        {
                            FSLogger.DebugC($"{appInfo.appId} is exist in makeYourSmartHubDataCache");
                            if (ImageChecker.GetImageInfo(info.normalIcon).Validation &&
                                ImageChecker.GetImageInfo(info.focusedIcon).Validation)
                            {
                                FSLogger.InfoC($"Icon files of {appInfo.appId} are exist.");
                                appInfo.normalIcon = info.normalIcon;
                                appInfo.focusedIcon = info.focusedIcon;
                                return true;
                            }
                            else
                            {
                                FSLogger.ErrorC($"{appInfo.appId} is not valid");   
                            }

                            break;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Receives the ParseJson result; it is not called when the request fails, returns an empty
        /// body, or is stopped by CheckToRequestAgain.
        /// </summary>
        public interface ISmartHubListener
        {
            void OnComplete(bool success);
        }
    }
}
