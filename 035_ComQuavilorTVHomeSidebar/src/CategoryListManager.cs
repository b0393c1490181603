/*
 * Keeps an ordered list of category ids, loaded from a line-based cache file at construction and
 * refreshed from a server request. A refresh starts when the library timer fires, or when the
 * access-token config string changes to a new non-empty value. ServerCheck runs
 * RequestCategoryInfo on a parallel task, and DoHttpAsync parses the JSON reply into ids sorted by
 * their order. When the new list differs from the cached one, ended categories are reported, the
 * list is saved to the file and the config key, and the weakly held listeners are notified.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.BPI.Library;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core.Util;
using Tizen.TV.Service.CoBA.Common.HttpRequest;
using System.Threading.Tasks;
using Tizen.TV.Network.Curl;
using System.Net;
using Tizen.TV.Service.CoBA.Core;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Com.Quavilor.TV.Home.Sidebar
{
    class CategoryListManager : Singleton<CategoryListManager>, ITimer, IConfigStrListener
    {
        /// <summary>
        /// Filled by LoadFile and replaced as a whole by OnComplete, never edited in place;
        /// GetCategories hands out copies.
        /// </summary>
        private List<string> itemList = null;
        /// <summary>
        /// Listeners are held weakly so registering does not keep them alive; every access locks
        /// this list itself.
        /// </summary>
        private List<WeakReference<ICategoryChanged>> listListener = new List<WeakReference<ICategoryChanged>>();
        /// <summary>
        /// File format: a count line followed by that many lines, one category id each.
        /// </summary>
        internal static readonly string CATEGORY_DB_PATH = DB.PATH_DATA + ".categoryCache";

        internal enum ItemType
        {
            Section,
            Tile
        }
        /// <summary>
        /// WriteVconf stores the list here as {"categories":[{"id":...}]}; OnComplete reads the
        /// same key by its literal string.
        /// </summary>
        internal static readonly string CATEGORY_VCONF = "db/eden/category/list";

        private static readonly uint TIMER_DELAY = 15000;
        private CSTimer timer = null;
        /// <summary>
        /// Last non-empty token seen, compared in OnChange so a repeat of the same value does not
        /// trigger another request.
        /// </summary>
        private string atoken = "";

        /// <summary>
        /// The cache is loaded before the timer starts, so GetCategories has data before any server
        /// reply arrives.
        /// </summary>
        public CategoryListManager()
        {
            this.itemList = new List<string>();

            this.LoadFile();
            FSConfigAdapter.GetInstance().RegisterConfigStrChanged(FSConfigAdapter.StrKey.Atoken, this);
            this.timer = BPIFactory.GetInstance().GetLibrary().GetTimer(TIMER_DELAY);
            this.timer.SetHandler(this);
            this.timer.Start();
        }

        #region Public Method
        public interface ICategoryChanged
        {
            void OnCategoryChanged();
        }

        /// <summary>
        /// No duplicate check: registering the same listener twice gives two entries and two
        /// notifications per change.
        /// </summary>
        public void RegisterCategoryChangedListener(ICategoryChanged listener)
        {
            lock (this.listListener)
            {
                this.listListener.Add(new WeakReference<ICategoryChanged>(listener));
            }
        }

        public void UnregisterCategoryListChangedListener(ICategoryChanged listener)
        {
            lock (this.listListener)
            {
                // Stored entries are matched by their target, since WeakReference itself uses
                // reference equality.
                if (this.listListener.Exists(item => item.TryGetTarget(out var e) && e == listener))
                {
                    // Removes every entry for this listener, including duplicates from repeated
                    // registration.
                    this.listListener.RemoveAll(item => item.TryGetTarget(out var e) && e == listener);
                    this.listListener.RemoveAll(item => item.TryGetTarget(out var e) && e == null);
                }
            }
        }
        #endregion

        #region Read/Write
        /// <summary>
        /// The count is parsed with the invariant culture, then exactly that many lines are read;
        /// for "2", "news", "music" the list becomes [news, music]. A missing file leaves the list
        /// empty, and a parse error is logged and keeps whatever was added before it.
        /// </summary>
        private void LoadFile()
        {
            this.itemList.Clear();

            try
            {
                if (!FSFile.Exists(CATEGORY_DB_PATH)) return;

                using (FSStreamReader reader = new FSStreamReader(CATEGORY_DB_PATH))
                {
                    int num = int.Parse(reader.ReadLine(), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture);
                    for (int i = 0; i < num; i++)
                    {
                        string tmp = reader.ReadLine();
                        itemList.Add(tmp);
                    }
                }

            }
            catch (Exception e)
            {
                FSLogger.Error(e);
            }
        }

        /// <summary>
        /// Writes the format LoadFile reads; errors are logged and not rethrown, so the in-memory
        /// list stays updated even if the file is not.
        /// </summary>
        internal void SaveItems(List<string> list)
        {
            try
            {
                using (FSStreamWriter writer = new FSStreamWriter(CATEGORY_DB_PATH))
                {
                    int cnt = list.Count;
                    writer.WriteLine(cnt.ToString());
                    FSLogger.DebugC("%d1", cnt);
                    foreach (string data in list)
                    {
                        writer.WriteLine(data);
                        FSLogger.DebugC(data);
                    }
                }
            }
            catch (Exception e)
            {
                FSLogger.Error(e);
            }
        }
        #endregion

        #region READ ONLY PRIVATE
        /// <summary>
        /// A copy, so callers cannot change the cache, and a later replacement of itemList does not
        /// affect lists already handed out.
        /// </summary>
        internal List<string> GetCategories()
        {
            return new List<string>(this.itemList);
        }
        #endregion

        #region Timer Handler
        public bool OnTimer()
        {
            ServerCheck();
            return false;
        }
        #endregion

        #region Atoken Listener
        /// <summary>
        /// The timer is stopped on any token change, including deletion, so from then on checks are
        /// started from here.
        /// </summary>
        public void OnChange(FSConfigAdapter.StrKey key, string changedValue)
        {
            using (new CheckTime("Atoken changed"))
            {
                if (this.timer != null)
                {
                    this.timer.Stop(true);
                }

                // Clearing the stored token means a later value equal to the old one still counts
                // as new and triggers a check.
                if (string.IsNullOrEmpty(changedValue))
                {
                    // AToken is deleted.
                    this.atoken = "";
                    return;
                }

                if (!changedValue.Equals(atoken))
                {
                    // Atoken is either updated or set for the first time. We need to perform server check.
                    this.atoken = changedValue;
                    this.ServerCheck();
                }
            }
        }
        #endregion

        #region private
        /// <summary>
        /// Returns at once; the request runs on a parallel thread, so neither the timer nor the
        /// config callback waits on the network.
        /// </summary>
        private void ServerCheck()
        {
            FSParallelThread.Task(o =>
            {
                this.RequestCategoryInfo();
                return null;
            }, null);
        }
        #endregion

        #region http request sync
        /// <summary>
        /// Builds the GET query: model id, country code, firmware code, a Unix timestamp in
        /// milliseconds and a display width that falls back to 1080 when the config key cannot be
        /// read. SortedDictionary keeps the parameters ordered by key name.
        /// </summary>
        private void RequestCategoryInfo()
        {
            try
            {
                string api = "/home/v1/categories";
                FSLogger.Debug();

                RequestDataPackage payload = new RequestDataPackage();
                payload.API = api;

                FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.ModelID, out string modelID);
                FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.CountryCode, out string countryCode);
                CurlManager.GetInfoLinkFirmcodeout(out System.Text.StringBuilder firmcode, out System.Text.StringBuilder firmcodeOut);
                string timeStamp = DateTimeOffset.Now.ToUnixTimeMilliseconds().ToString();
                bool result = FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.DISPLAY_WIDTH_FOR_CATEGORYINFO, out int resolution);
                if (!result)
                {
                    resolution = 1080;
                }
                string resolutionStr = resolution.ToString();

                payload.Parameter = new SortedDictionary<string, string>
                {
                    {"modelid",   modelID },
                    {"countrycode", countryCode },
                    {"firmcode", firmcodeOut.ToString() },
                    {"timestamp", timeStamp },
                    {"resolution", resolutionStr}
                };

                // DoHttpAsync is async void, so this returns before the reply, and errors after
                // its first await are handled inside it, not by the catch below.
                this.DoHttpAsync(payload);
            }
            catch (Exception e)
            {
                FSLogger.DebugC("Exception occur: %s1", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, e.Message);
            }
        }

        /// <summary>
        /// On any request error jsonData stays empty and the method returns, so the cache is kept.
        /// A reply that parses to no ids is treated the same way, rather than clearing the list.
        /// </summary>
        private async void DoHttpAsync(RequestDataPackage inputData)
        {
            string jsonData = "";

            FSLogger.Debug("DoHttpAsync");
            try
            {
                HttpRequest httpRequest = new HttpRequest();
                jsonData = await httpRequest.RequestData(inputData,
                    RequestMethodType.GET,
                    inputData.API + "/firstscreen/cachekey");
            }
            catch (WebException webException)
            {
                FSLogger.ErrorC("Status: %s1", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, FSLogger.GetEnumName(webException.Status));
                FSLogger.ErrorC("Message: %s1", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, webException.Message);

                // Closes the error response, if there is one, so its resources are released.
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
            FSLogger.DebugC("JSON DATA // : %s1", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, jsonData);
            if (jsonData == null || jsonData.Length == 0)
                return;

            try
            {
                List<string> newList = this.ParseJson(jsonData);
                if (newList.Count <= 0)
                {
                    FSLogger.ErrorC("newList has no item");
                    return;
                }
                this.OnComplete(newList);
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
        }

        /// <summary>
        /// Expects {"rsp":{"categories":[{"id":...,"order":...}]}}. Entries with an empty id are
        /// skipped, and a missing order counts as 0. For
        /// [{"id":"b","order":2},{"id":"a","order":1},{"id":"c"}] the result is [c, a, b]. Any
        /// error inside the loop, such as a missing id or a non-integer order, clears the whole
        /// list. Invalid JSON throws from JObject.Parse to the caller.
        /// </summary>
        private List<string> ParseJson(string rawData)
        {
            List<string> newList = new List<string>();

            FSLogger.DebugC("json:%s1", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, rawData);

            if (string.IsNullOrEmpty(rawData))
                return newList;

            JObject SJson = JObject.Parse(rawData);
            if (SJson["rsp"] == null || SJson["rsp"]["categories"] == null)
            {
                FSLogger.ErrorC("JSON Error. %s1", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, rawData);
                return newList;
            }

            #region Parse Json
            try
            {
                var categoryResult = JArray.Parse(SJson["rsp"]["categories"].ToString());
                // Sorted by the numeric order value; entries of the same order (or with no order,
                // both 0) keep the order the server sent them in.
                List<KeyValuePair<int, string>> categories = new List<KeyValuePair<int, string>>();
                foreach (JObject cInfo in categoryResult)
                {
                    if (!string.IsNullOrEmpty(cInfo["id"].ToString()))
                    {
                        var order = cInfo["order"] == null ? 0 : (int)cInfo["order"];
                        categories.Add(new KeyValuePair<int, string>(order, cInfo["id"].ToString()));
                    }
                }
                newList = categories.OrderBy(c => c.Key).Select(c => c.Value).ToList();
            }
            catch (Exception err)
            {
                FSLogger.ErrorC(err.Message);
                newList.Clear();
            }
            #endregion
            return newList;
        }

        /// <summary>
        /// SequenceEqual compares order too, so a reordered list counts as a change.
        /// </summary>
        private void OnComplete(List<string> newList)
        {
            foreach (var category in newList)
            {
                FSLogger.ErrorC(category);
            }
            if (!this.itemList.SequenceEqual(newList))
            {
                // Must run before itemList is replaced, since it compares the old list with the
                // new one.
                CheckEOSCategory(newList);

                this.itemList = newList;
                this.SaveItems(this.itemList);
                this.WriteVconf();

                lock (this.listListener)
                {
                    foreach (var item in this.listListener)
                    {
                        item.TryGetTarget(out var listener);
                        if (listener != null)
                        {
                            // Each callback captures its own listener, because the foreach
                            // variable is scoped to each iteration; collected listeners are
                            // skipped.
                            FSEventManager.Send<FSEventManager.Object>(o =>
                            {
                                listener.OnCategoryChanged();
                            }, null);
                        }
                    }
                }
            }
            else
            {
                FSLogger.DebugC("SAME");

                // When the config key holds "none" and the cache is not empty, the unchanged list
                // is written to it again.
                FSConfigAdapter.GetInstance().GetConfigStr("db/eden/category/list", out string str);
                if (string.Equals(str, "none"))
                {
                    if (this.itemList.Count > 0)
                    {
                        this.WriteVconf();
                    }
                }
            }
        }

        /// <summary>
        /// Reports the ids in the old list that are absent from the new one: old [a, b, c] and new
        /// [c, a] give [b]. The call is made even when nothing was removed.
        /// </summary>
        private void CheckEOSCategory(List<string> newList)
        {
            List<string> removedCategories = new List<string>();
            foreach (var category in this.itemList)
            {
                if (!newList.Contains(category))
                {
                    removedCategories.Add(category);
                }
            }

            Singleton<LauncherVconfManager>.GetInstance().CategoryServiceEnd(removedCategories);
        }

        /// <summary>
        /// Writes the ids in itemList order, for example {"categories":[{"id":"a"},{"id":"b"}]}.
        /// </summary>
        private void WriteVconf()
        {
            JObject jobject = new JObject();
            JArray jarray = new JArray();
            foreach (string data in this.itemList)
            {
                JObject jsonobject = new JObject();
                jsonobject.Add("id", data);
                JObject jsonobj = jsonobject;
                jarray.Add(jsonobj);
            }
            jobject.Add("categories", jarray);
            string categoryJson = JsonConvert.SerializeObject(jobject);

            FSConfigAdapter.GetInstance().SetConfigStr(CATEGORY_VCONF, categoryJson);
        }

        #endregion
    }
}
