/*
 * Holds the registry that maps an action id and item pair to an IBixbyHandler, plus the public
 * entry points for setting up Bixby. Initialize loads the SDK and then registers every action id
 * that SetAction queued before loading; after that, SetAction and UnsetAction call the reflection
 * helpers directly. RegisterHandler and UnregisterHandler change the handler dictionary under a
 * lock, and BixbyActionHandler reads the same dictionary through
 * Singleton<BixbyManager>.GetInstance() when a request arrives.
 */
using Tizen.TV.Service.CoBA.Common;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace Tizen.TV.Service.CoBA.Core.Manager
{
    public partial class BixbyManager : Singleton<BixbyManager>
    {
        /// <summary>
        /// ActionKey does not override equality, so this comparer is what makes two keys with the
        /// same strings match.
        /// </summary>
        private Dictionary<ActionKey, IBixbyHandler> bixbyHandler = new Dictionary<ActionKey, IBixbyHandler>(new ActionKeyEqualityComparer());
        /// <summary>
        /// Action ids requested before Initialize, kept in order with duplicates included, and
        /// replayed once.
        /// </summary>
        private List<string> actionIdList = new List<string>();
        /// <summary>
        /// Becomes true after a first Initialize run even when loading the SDK failed, because
        /// LoadBixby catches its own errors.
        /// </summary>
        private bool isInitialized = false;

        // bixby sdk object
        private object bixbyObj = null;

        private PropertyInfo Instance = null;
        private PropertyInfo ActionExecutionRequestedEventHandler = null;
        private Object ExecutionRequestHandlerMap = null;

        /// <summary>
        /// Cached SDK methods keyed by BixbyMethods; LoadBixby fills it, and the wrapper methods
        /// read it.
        /// </summary>
        private Dictionary<BixbyMethods, MethodInfo> methods = null;

        private BixbyManager()
        {
            methods = new Dictionary<BixbyMethods, MethodInfo>();
        }

        /// <summary>
        /// The finalizer releases the SDK object through its Dispose method before dropping the
        /// references.
        /// </summary>
        ~BixbyManager()
        {
            Dispose();
            methods = null;
            bixbyObj = null;
        }

        public void Initialize()
        {
            using (var _ = new CheckTime("Initialize Bixby", "Initialize", CodeLine.Path(), CodeLine.Line()))
            {
                try
                {
                    // Once a run has succeeded, later calls return here, so the SDK is not loaded
                    // again and queued ids are not replayed again.
                    if (isInitialized == true)
                    {
                        FSLogger.Error("BixbyManager already initialized");
                        return;
                    }

                    // load bixby sdk
                    LoadBixby();

                    // Register queued action ids
                    if (actionIdList.Count > 0)
                    {
                        // Queued ids are registered in the order SetAction received them; if one
                        // throws, the catch runs before isInitialized is set, and the list is not
                        // cleared.
                        foreach (var actionId in actionIdList)
                        {
                            SetBixbyAction(actionId);
                        }

                        actionIdList.Clear();
                    }

                    isInitialized = true;
                }
                catch (Exception ex)
                {
                    FSLogger.Error(ex);
                }
            }
        }

        /// <summary>
        /// Registers actionId with the SDK now, or queues it for Initialize if loading has not
        /// happened yet; empty input is only logged.
        /// </summary>
        public void SetAction(string actionId)
        {
            if (string.IsNullOrEmpty(actionId))
            {
                FSLogger.Error("actionId is null or empty");
                return;
            }

            FSLogger.Debug("actionId : " + actionId);

            if (isInitialized == false)
            {
                actionIdList.Add(actionId);
                FSLogger.Debug("Bixby is not initialized.");
                return;
            }

            SetBixbyAction(actionId);
        }

        public void UnsetAction(string actionId)
        {
            if (string.IsNullOrEmpty(actionId))
            {
                FSLogger.Error("actionId is null or empty");
                return;
            }

            // Unlike SetAction, an unset before Initialize is not queued, so an id already waiting
            // in the queue will still be registered later.
            if (isInitialized == false)
            {
                FSLogger.Error("Bixby is not initialized.");
                return;
            }

            FSLogger.Debug("actionId : " + actionId);
            UnsetBixbyAction(actionId);
        }

        /// <summary>
        /// Only the first handler for a pair is kept, and a later call with the same pair is
        /// ignored rather than replacing it; a null handler is stored as well, and requests for
        /// that pair then run nothing.
        /// </summary>
        public void RegisterHandler(string actionId, string item, IBixbyHandler handler)
        {
            if (string.IsNullOrEmpty(actionId) || string.IsNullOrEmpty(item))
            {
                FSLogger.Error("actionId: " + (actionId == null ? "null" : actionId) + " item: " + (item == null ? "null" : item));
                return;
            }

            var key = new ActionKey(actionId, item);

            lock (bixbyHandler)
            {
                if (bixbyHandler.ContainsKey(key) == false)
                {
                    FSLogger.Debug("RegisterHandler Add, actionID: " + key.ActionId + ", itme: " + key.Item);
                    bixbyHandler.Add(key, handler);
                }
            }
        }

        /// <summary>
        /// Removes the handler for the pair if one is present; an absent pair or empty input
        /// changes nothing.
        /// </summary>
        public void UnregisterHandler(string actionId, string item)
        {
            if (string.IsNullOrEmpty(actionId) || string.IsNullOrEmpty(item))
            {
                FSLogger.Error("actionId: " + (actionId == null ? "null" : actionId) + " item: " + (item == null ? "null" : item));
                return;
            }

            var key = new ActionKey(actionId, item);

            lock (bixbyHandler)
            {
                if (bixbyHandler.ContainsKey(key) == true)
                {
                    FSLogger.Debug("UnregisterHandler, actionID: " + key.ActionId + ", itme: " + key.Item);
                    bixbyHandler.Remove(key);
                }
            }
        }

        /// <summary>
        /// Dictionary key built anew for each registration and each request, so equality must come
        /// from the comparer rather than from object identity.
        /// </summary>
        internal class ActionKey
        {
            public string ActionId { get; set; }
            public string Item { get; set; }
            public ActionKey(string actionId, string item)
            {
                ActionId = actionId;
                Item = item;
            }
        }
        private class ActionKeyEqualityComparer : IEqualityComparer<ActionKey>
        {
            public bool Equals(ActionKey x, ActionKey y)
            {
                // String == compares ordinally, so keys match only on exact, case-sensitive text.
                return x.ActionId == y.ActionId && x.Item == y.Item;
            }

            public int GetHashCode(ActionKey obj)
            {
                // For ("a|b", "c") and ("a", "b|c") the joined text is "a|b|c" in both cases, so
                // the hashes are the same, but Equals still tells the two keys apart.
                var key = obj.ActionId + "|" + obj.Item;
                return key.GetHashCode();
            }
        }
    }
}
