/*
 * Caches placement API responses and merges concurrent identical requests. Each request becomes a
 * key dictionary holding the api, the serialized header and the serialized parameter.
 * GetPlacementData returns a cached response if there is one. Otherwise it waits if the same key
 * is already in progressList, or else marks the key in progress, fetches through FSHttpRequest,
 * stores the result and clears the mark. Keys are compared by their JSON text because each request
 * builds a new dictionary instance, and dictionaries compare by reference. The cache and the
 * progress list are shared by all callers and guarded by locks on the collections themselves.
 */
using System;
using System.Threading;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Tizen.TV.Service.CoBA.Common
{
    public sealed partial class FSCielDataManager
    {
        internal class FSCielDataManagerST
        {
            public class NotifyKey
            {
                public ICielDataChangedListener listener;
                public Dictionary<string, string> cielDataKey;
            };
            /// <summary>
            /// Number of one-second polls that WaitForRequestDone makes, so a waiter gives up after
            /// about 30 seconds.
            /// </summary>
            private const int MAX_WAIT_TIME = 30;

            private List<WeakReference<NotifyKey>> cielDataChangedNotifyList = new List<WeakReference<NotifyKey>>();
            /// <summary>
            /// Keyed by dictionary instance, so lookups go through GetCielDataCache's serialized
            /// comparison rather than the dictionary's own key lookup.
            /// </summary>
            private Dictionary<Dictionary<string, string>, string> cielDataCache = new Dictionary<Dictionary<string, string>, string>();
            private List<Dictionary<string, string>> progressList = new List<Dictionary<string, string>>();

            ~FSCielDataManagerST()
            {
                cielDataChangedNotifyList.Clear();
                lock (cielDataCache)
                {
                    cielDataCache.Clear();
                }
                progressList.Clear();
            }

            public void AddListener(FSHttpRequest.RequestData requestData, ICielDataChangedListener listener)
            {
                FSLogger.DebugC($"AddListener");

                var notify = new NotifyKey();
                notify.listener = listener;

                // The key built here leaves out a null header or parameter, whereas
                // MakeRequestDataObject always adds both.
                var cielDataKey = new Dictionary<string, string>();
                cielDataKey.Add("api", "/ciel/ambient/v2/store/placement");
                if (requestData.Header != null)
                {
                    cielDataKey.Add("header", JsonMap.Serialize(requestData.Header, null));
                }
                if (requestData.Parameter != null)
                {
                    cielDataKey.Add("parameter", JsonMap.Serialize(requestData.Parameter, null));
                }
                notify.cielDataKey = cielDataKey;

                cielDataChangedNotifyList.Add(new WeakReference<NotifyKey>(notify));
            }

            /// <summary>
            /// Returns null if serialization throws; GetPlacementData then returns an empty string
            /// without sending a request.
            /// </summary>
            private Dictionary<string, string> MakeRequestDataObject(string api, FSHttpRequest.RequestData requestData)
            {
                try
                {
                    var requestDataObject = new Dictionary<string, string>();
                    requestDataObject.Add("api", api);
                    requestDataObject.Add("header", JsonMap.Serialize(requestData.Header, null));
                    requestDataObject.Add("parameter", JsonMap.Serialize(requestData.Parameter, null));

                    return requestDataObject;
                }
                catch (Exception e)
                {
                    FSLogger.Error(e);
                    return null;
                }
            }

            /// <summary>
            /// Scans linearly, serializing each cached key and the request for every comparison.
            /// data is reset first, so a miss reports "" through the ref argument.
            /// </summary>
            private bool GetCielDataCache(Dictionary<string, string> requestDataObject, ref string data)
            {
                data = "";

                lock (cielDataCache)
                {
                    foreach (var cache in cielDataCache)
                    {
                        FSLogger.DebugC($"Cache: {cache.Key.ToString()}");
                        if (string.Equals(JsonMap.Serialize(cache.Key, null), JsonMap.Serialize(requestDataObject, null), StringComparison.Ordinal))
                        {
                            FSLogger.ErrorC("CielDataCache have cache data");
                            data = cache.Value;
                            return true;
                        }
                    }
                }
                FSLogger.ErrorC("CielDataCache don't have cache data");
                return false;
            }

            private void SaveCielDataCache(Dictionary<string, string> requestDataObject, string result)
            {
                // Empty results and the BadRequest status name are not cached, so the next
                // identical request fetches again.
                if (!string.IsNullOrEmpty(result) && result != FSHttpRequest.CoBAHttpStatusCode.BadRequest.ToString())
                {
                    lock (cielDataCache)
                    {
                        FSLogger.DebugC("Add in CielDataCache");
                        cielDataCache.Add(requestDataObject, result);
                    }
                }
                else
                {
                    FSLogger.ErrorC("result is null or BasRequest");
                }
            }

            private bool IsProgress(Dictionary<string, string> requestDataObject)
            {
                bool result = false;

                lock (progressList)
                {
                    foreach (var key in progressList)
                    {
                        if (string.Equals(JsonMap.Serialize(key, null), JsonMap.Serialize(requestDataObject, null), StringComparison.Ordinal))
                        {
                            FSLogger.ErrorC("Request is on progress");
                            result = true;
                            break;
                        }
                    }
                }
                return result;
            }

            private void AddProgress(Dictionary<string, string> requestDataObject)
            {
                FSLogger.DebugC($"AddProgressList");
                lock (progressList)
                {
                    progressList.Add(requestDataObject);
                }
            }

            private void RemoveProgress(Dictionary<string, string> requestDataObject)
            {
                FSLogger.DebugC($"RemoveProgressList");
                lock (progressList)
                {
                    // Removes by reference, which matches because GetPlacementData passes the same
                    // instance it added.
                    progressList.Remove(requestDataObject);
                }
            }

            public async Task<string> GetPlacementData(FSHttpRequest.RequestData requestData)
            {
                var result = "";

                try
                {
                    var requestObj = MakeRequestDataObject("/ciel/ambient/v2/store/placement", requestData);
                    if (requestObj == null)
                    {
                        return result;
                    }

                    if (GetCielDataCache(requestObj, ref result))
                    {
                        return result;
                    }

                    // Another caller is already fetching this key, so this one waits for the key
                    // to leave progressList and then reads that caller's cached result. It returns
                    // empty if nothing was cached or the wait ran out.
                    if (IsProgress(requestObj))
                    {
                        FSLogger.ErrorC($"Wait...");
                        await WaitForRequestDone(requestObj);
                        if (GetCielDataCache(requestObj, ref result))
                        {
                            return result;
                        }
                        FSLogger.ErrorC("Failed to get GetCielDataCache");
                        return "";
                    }

                    // Marking the key before the await lets later identical calls wait instead of
                    // fetching again.
                    AddProgress(requestObj);
                    FSHttpRequest httpRequest = new FSHttpRequest();
                    result = await httpRequest.GetHttpWebRequestData("/ciel/ambient/v2/store/placement", requestData);
                    // Saving before RemoveProgress means a waiter that sees the key leave the list
                    // already finds the result in the cache.
                    SaveCielDataCache(requestObj, result);
                    RemoveProgress(requestObj);
                }
                catch (Exception e)
                {
                    // An exception is logged and whatever result exists so far is returned, which
                    // is empty unless the fetch had already finished.
                    FSLogger.Error(e);
                }

                return result;
            }

            /// <summary>
            /// Polls progressList once per second on a thread-pool thread and returns as soon as
            /// the key is gone or after MAX_WAIT_TIME polls, without reporting which happened.
            /// </summary>
            private async Task WaitForRequestDone(Dictionary<string, string> key)
            {
                FSLogger.InfoC($"WaitForRequestDone");
                await Task.Run(() =>
                {
                    for (int i = 0;i < MAX_WAIT_TIME; i++)
                    {
                        bool progress = false;
                        // This loop reads progressList under its lock.
                        lock (progressList)
                        {
                            foreach (var iter in progressList)
                            {
                                if (string.Equals(JsonMap.Serialize(iter, null), JsonMap.Serialize(key, null), StringComparison.Ordinal))
                                {
                                    progress = true;
                                }
                            }
                        }
                        if (!progress)
                        {
                            break;
                        }
                        Thread.Sleep(1000);
                    }
                });
            }
        }
    }
}
