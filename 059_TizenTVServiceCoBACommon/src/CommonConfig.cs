/*
 * Wraps the platform Vconf key-value store for typed reads, writes and change notifications. There
 * are two parallel APIs. One takes BoolKey, IntKey and StrKey enum values and turns them into
 * store paths through three fixed maps built in the constructor; the other takes raw path strings.
 * Listeners are kept as weak references in per-key lists, and the first registration for a key
 * subscribes the matching store callback, OnVconfCallBack or OnAdditionalVconfCallBack. Those
 * callbacks decode the native key node, find the key and pass the value to notify helpers, which
 * copy the live listeners under the shared lock and call them outside it. The constructor must
 * finish before any other member is used, because the enum maps start out null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading.Tasks;
using System.Threading;
using Tizen.TV.System;
using Tizen.TV.Security;
using static Tizen.TV.Service.CoBA.Common.FSConfigAdapter;

namespace Tizen.TV.Service.CoBA.Common
{
    /// <summary>
    /// Common component of FS
    /// Following kinds of Config data should be treated in common way
    /// </summary>
    internal sealed class CommonConfig
    {
        #region private Member Variables
        /// <summary>
        /// Enum-to-path maps. They stay null until the init tasks started by the constructor fill
        /// them, and nothing in this class changes them after that. Every enum-key method indexes
        /// them, so they must be built before any of those methods run.
        /// </summary>
        private Dictionary<BoolKey, string> commonBoolKey = null;
        private Dictionary<IntKey, string> commonIntKey = null;
        private Dictionary<StrKey, string> commonStrKey = null;

        /// <summary>
        /// Per-enum-key listener lists. Each mapped key is added with a null value at construction.
        /// Null means no listener has ever registered. A non-null list, even an empty one after
        /// unregistering, means a store subscription was attempted. A key missing from this
        /// dictionary has no path and is rejected. The int and string dictionaries below follow the
        /// same rules.
        /// </summary>
        private Dictionary<BoolKey, List<WeakReference<IConfigBoolListener>>> boolKeyNotifier = new Dictionary<BoolKey, List<WeakReference<IConfigBoolListener>>>();
        private Dictionary<IntKey, List<WeakReference<IConfigIntListener>>> intKeyNotifier = new Dictionary<IntKey, List<WeakReference<IConfigIntListener>>>();
        private Dictionary<StrKey, List<WeakReference<IConfigStrListener>>> strKeyNotifier = new Dictionary<StrKey, List<WeakReference<IConfigStrListener>>>();

        /// <summary>
        /// Enum keys for which the store accepted a NotifyKeyChanged subscription, checked so the
        /// same path is not subscribed twice. Entries are only ever added.
        /// </summary>
        private List<BoolKey> registeredBoolKey = new List<BoolKey>();

        private List<IntKey> registeredIntKey = new List<IntKey>();

        private List<StrKey> registeredStrKey = new List<StrKey>();

        /// <summary>
        /// Lock object supplied by the creator. It guards the enum notifier lists and the listener
        /// copies taken before notifying, so any outside code locking the same object is serialized
        /// with registration and notification here.
        /// </summary>
        private Object autolock = null;
        #endregion //private Member Variables

        /// <summary>
        /// Builds the three enum maps in parallel thread-pool tasks and blocks until all of them
        /// have finished, so every other member can assume the maps and the notifier keys exist.
        /// </summary>
        public CommonConfig(Object autolock)
        {
            this.autolock = autolock;
            // Starts at zero, so each WaitOne below blocks until one init task calls Release. The
            // maximum of five only has to be at least three, one per task; releasing past the
            // maximum would throw.
            Semaphore sem = new Semaphore(0, 5);

            // The three tasks write disjoint fields: each fills only its own map and its own
            // notifier dictionary, so they can run at the same time.
            InitializeBoolKey(sem);
            InitializeIntKey(sem);
            InitializeStrKey(sem);

            // Three waits match the three Release calls, one per init task, and the order in which
            // the tasks finish does not matter. If a task threw before releasing, its wait would
            // not return and the constructor would block.
            sem.WaitOne();
            sem.WaitOne();
            sem.WaitOne();
            sem.Dispose();
        }

        /// <summary>
        /// Reads the store value for an enum key. Value is set to false first, so an unmapped key
        /// returns false with false. On a store error the result is also false, and value holds
        /// whatever GetBool wrote. Use value only when the result is true.
        /// </summary>
        public bool GetConfigBool(BoolKey key, out bool value)
        {
            value = false;

            // Keys outside commonBoolKey stop here. Indexing the map without this check would
            // throw KeyNotFoundException instead of returning false.
            if (!commonBoolKey.ContainsKey(key))
            {
                FSLogger.DebugC("Can't find the commonBoolKey: %s1", s1: FSLogger.GetEnumName(key));
                return false;
            }

            // Error.None is the store's success code. Any other return code counts as failure and
            // is only logged.
            int ret = Tizen.TV.System.Vconf.GetBool(commonBoolKey[key], out value);
            if(ret != (int)Error.None)
            {
                FSLogger.DebugC("Vconf.GetBool error. ret: %d1 /key: %s1", ret, s1: commonBoolKey[key]);
                return false;
            }

            FSLogger.DebugC("GetConfigBool key: %s1 / value: %s2", s1: commonBoolKey[key], s2: (value ? "T" : "F"));

            return true;
        }

        /// <summary>
        /// Writes through to the store path for the key and returns false for an unmapped key or a
        /// store error. Listeners are not called from here; they hear of the write only when the
        /// store raises its change callback.
        /// </summary>
        public bool SetConfigBool(BoolKey key, bool value)
        {
            if (!commonBoolKey.ContainsKey(key))
            {
                FSLogger.DebugC("Can't find the commonBoolKey: %s1", s1: FSLogger.GetEnumName(key));
                return false;
            }

            // The return code alone decides success. The written value is not read back.
            int ret = Tizen.TV.System.Vconf.SetBool(commonBoolKey[key], value);
            if (ret != (int)Error.None)
            {
                FSLogger.DebugC("Vconf.SetBool error. ret: %d1 /key: %s1", ret, s1: commonBoolKey[key]);
                return false;
            }

            FSLogger.DebugC("SetConfigBool key: %s1 / value: %s2", s1: commonBoolKey[key], s2: (value ? "T" : "F"));

            return true;
        }
        /// <summary>
        /// Adds a listener for an enum key. The first registration for a key subscribes
        /// OnVconfCallBack with the store and replaces the null entry with a list; later calls only
        /// append. The listener is held weakly, so the caller must keep its own reference or it
        /// quietly stops being notified once collected. Registering the same handler twice stores
        /// two entries, and it is then called twice per change.
        /// </summary>
        public bool RegisterConfigBoolChanged(BoolKey key, IConfigBoolListener handler)
        {
            FSLogger.DebugC("RegisterConfigBoolChanged key: %s1", s1: FSLogger.GetEnumName(key));

            // Every mapped key was inserted at construction, so a miss here means the key has no
            // store path.
            if (!boolKeyNotifier.ContainsKey(key))
            {
                FSLogger.ErrorC("notifier does not contain key!!");
                return false;
            }
            
            // The null test and the list creation happen under autolock. Otherwise two threads
            // registering the first listener for a key could both create lists, and one entry
            // would be lost.
            lock (autolock)
            {
                if (boolKeyNotifier[key] == null)
                {
                    lock (registeredBoolKey)
                    {
                        FSLogger.DebugC("Register External Package Handler");
                        // A subscription is recorded only when the store returns Error.None. On
                        // failure the list is still created below and true is still returned, so
                        // later registrations for this key see a non-null list and do not try to
                        // subscribe again.
                        if (registeredBoolKey.Contains(key) == false)
                        {
                            if (Vconf.NotifyKeyChanged(commonBoolKey[key], OnVconfCallBack) == (int) Error.None)
                            {
                                registeredBoolKey.Add(key);
                            }
                        }
                        
                    }
                    boolKeyNotifier[key] = new List<WeakReference<IConfigBoolListener>>();
                }

                // Dead entries are not removed when targets are collected. Only the Unregister
                // methods prune them.
                boolKeyNotifier[key].Add(new WeakReference<IConfigBoolListener>(handler));
            }
            
            return true;
        }

        /// <summary>
        /// Removes every entry for handler, then prunes entries whose targets are gone. The list
        /// stays non-null even when empty, and the store subscription is kept, so a later
        /// registration reuses both. Returns false only when the key is unknown or never had a
        /// listener.
        /// </summary>
        public bool UnregisterConfigBoolChanged(BoolKey key, IConfigBoolListener handler)
        {
            FSLogger.DebugC("UnregisterConfigBoolChanged key: %s1", s1: FSLogger.GetEnumName(key));

            if (!boolKeyNotifier.ContainsKey(key))
            {
                FSLogger.ErrorC("notifier does not contain key!!");
                return false;
            }

            // This check runs outside autolock. The list is only ever replaced from null to
            // non-null, so a non-null result seen here stays valid inside the lock.
            if (boolKeyNotifier[key] == null)
            {
                FSLogger.DebugC("boolKeyNotifier already null!!");
                return false;
            }

            lock (autolock)
            {
                // Runs in two passes: first the entries for the given handler, then the entries
                // for which Ext.Get returns null. A handler that was never registered is not an
                // error, and the call still returns true.
                boolKeyNotifier[key].RemoveAll(item => Ext.Get(item) == handler);
                boolKeyNotifier[key].RemoveAll(item => Ext.Get(item) == null);
            }

            return true;
        }

        /// <summary>
        /// Same contract as the bool read. Value starts at 0 and stays there for an unmapped key;
        /// the result is false for an unmapped key or a store error.
        /// </summary>
        public bool GetConfigInt(IntKey key, out int value)
        {
            value = 0;

            if (!commonIntKey.ContainsKey(key))
            {
                FSLogger.DebugC("Can't find the commonIntKey: %s1", s1: FSLogger.GetEnumName(key));
                return false;
            }

            // A nonzero return code counts as failure even though value has already been written
            // through the out parameter.
            int ret = Tizen.TV.System.Vconf.GetInt(commonIntKey[key], out value);
            if (ret != (int)Error.None)
            {
                FSLogger.DebugC("Vconf.GetInt error. ret: %d1 /key: %s1", ret, s1: commonIntKey[key]);
                return false;
            }
            
            FSLogger.DebugC("GetConfigInt key: %s1 / value: %d1", s1: commonIntKey[key], d1: value);

            return true;
        }

        /// <summary>
        /// Writes an int to the mapped path. It fails only on an unmapped key or a store error
        /// code, and listeners are reached only through the store callback.
        /// </summary>
        public bool SetConfigInt(IntKey key, int value)
        {
            if (!commonIntKey.ContainsKey(key))
            {
                FSLogger.DebugC("Can't find the commonIntKey: %s1", s1: FSLogger.GetEnumName(key));
                return false;
            }

            int ret = Tizen.TV.System.Vconf.SetInt(commonIntKey[key], value);
            if (ret != (int)Error.None)
            {
                FSLogger.DebugC("Vconf.SetInt error. ret: %d1 /key: %s1", ret, s1: commonIntKey[key]);
                return false;
            }

            FSLogger.DebugC("SetConfigInt key: %s1 / value: %d1", s1: commonIntKey[key], d1: value);

            return true;
        }

        /// <summary>
        /// Mirrors RegisterConfigBoolChanged for int keys, using intKeyNotifier and
        /// registeredIntKey. OnVconfCallBack is the one store callback for all three enum kinds and
        /// sorts changes by path.
        /// </summary>
        public bool RegisterConfigIntChanged(IntKey key, IConfigIntListener handler)
        {
            FSLogger.DebugC("RegisterConfigIntChanged key: %s1", s1: FSLogger.GetEnumName(key));

            if (!intKeyNotifier.ContainsKey(key))
            {
                FSLogger.ErrorC("notifier does not contain key!!");
                return false;
            }

            // Same locking order as the bool case: autolock first, then the registered-key list,
            // so the two locks are always taken in one order.
            lock (autolock)
            {
                if (intKeyNotifier[key] == null)
                {
                    lock (registeredIntKey)
                    {
                        FSLogger.DebugC("Register External Package Handler");
                        if (registeredIntKey.Contains(key) == false)
                        {
                            if (Vconf.NotifyKeyChanged(commonIntKey[key], OnVconfCallBack) == (int) Error.None)
                            {
                                registeredIntKey.Add(key);
                            }
                        }
                        
                    }

                    intKeyNotifier[key] = new List<WeakReference<IConfigIntListener>>();
                }
                // Weak reference, as for bool listeners. The caller must keep the listener alive
                // itself.
                intKeyNotifier[key].Add(new WeakReference<IConfigIntListener>(handler));

            }

            return true;
        }

        /// <summary>
        /// Int counterpart of UnregisterConfigBoolChanged. It removes the handler and dead entries
        /// but keeps the list and the store subscription.
        /// </summary>
        public bool UnregisterConfigIntChanged(IntKey key, IConfigIntListener handler)
        {
            FSLogger.DebugC("UnregisterConfigIntChanged key: %s1", s1: FSLogger.GetEnumName(key));

            if (!intKeyNotifier.ContainsKey(key))
            {
                FSLogger.ErrorC("notifier does not contain key!!");
                return false;
            }

            if (intKeyNotifier[key] == null)
            {
                FSLogger.DebugC("intKeyNotifier already null!!");
                return false;
            }

            lock (autolock)
            {
                intKeyNotifier[key].RemoveAll(item => Ext.Get(item) == handler);
                intKeyNotifier[key].RemoveAll(item => Ext.Get(item) == null);
            }

            return true;
        }

        /// <summary>
        /// Reads a string path. Unlike the bool and int reads, failure is detected by a null return
        /// from GetString rather than by an error code, so value is then null, not the empty string
        /// assigned first.
        /// </summary>
        public bool GetConfigStr(StrKey key, out string value)
        {
            // The empty string is what an unmapped key returns, since the store is not called
            // then.
            value = "";

            if (!commonStrKey.ContainsKey(key))
            {
                FSLogger.DebugC("Can't find the commonStrKey: %s1", s1: FSLogger.GetEnumName(key));
                return false;
            }

            // GetString's result is assigned straight to the out parameter, so the caller sees the
            // same null that makes this method return false.
            value = Tizen.TV.System.Vconf.GetString(commonStrKey[key]);
            if (value == null)
            {
                FSLogger.DebugC("[GetString Fail] GetConfigStr key: %s1", s1: commonStrKey[key]);
                return false;
            }

            FSLogger.DebugC("GetConfigStr key: %s1 / value: %s2", s1: commonStrKey[key], s2: value);

            return true;
        }

        /// <summary>
        /// Writes a string to the mapped path. The value is passed to the store unchanged and also
        /// appears in the error log on failure.
        /// </summary>
        public bool SetConfigStr(StrKey key, string value)
        {
            if (!commonStrKey.ContainsKey(key))
            {
                FSLogger.DebugC("Can't find the commonStrKey: %s1", s1: FSLogger.GetEnumName(key));
                return false;
            }

            int ret = Tizen.TV.System.Vconf.SetString(commonStrKey[key], value);
            if (ret != (int)Error.None)
            {
                FSLogger.DebugC("Vconf.SetString error. ret: %d1 /key: %s1, value:%s2", ret, s1: commonStrKey[key], s2: value);
                return false;
            }

            FSLogger.DebugC("SetConfigStr key: %s1 / value: %s2", s1: commonStrKey[key], s2: value);

            return true;
        }

        /// <summary>
        /// Mirrors RegisterConfigBoolChanged for string keys. The subscription is made at most once
        /// per key, and the list is created whether or not it succeeded.
        /// </summary>
        public bool RegisterConfigStrChanged(StrKey key, IConfigStrListener handler)
        {
            FSLogger.DebugC("RegisterConfigStrChanged key: %s1", s1: FSLogger.GetEnumName(key));

            if (!strKeyNotifier.ContainsKey(key))
            {
                FSLogger.ErrorC("notifier does not contain key!!");
                return false;
            }

            lock (autolock)
            {
                if (strKeyNotifier[key] == null)
                {
                    lock (registeredStrKey)
                    {
                        FSLogger.DebugC("Register External Package Handler");
                        if (registeredStrKey.Contains(key) == false)
                        {
                            if (Vconf.NotifyKeyChanged(commonStrKey[key], OnVconfCallBack) == (int) Error.None)
                            {
                                registeredStrKey.Add(key);
                            }
                        }
                        
                    }

                    strKeyNotifier[key] = new List<WeakReference<IConfigStrListener>>();
                }

                strKeyNotifier[key].Add(new WeakReference<IConfigStrListener>(handler));
            }

            return true;
        }

        /// <summary>
        /// String counterpart of UnregisterConfigBoolChanged, with the same false results for an
        /// unknown key or a null list.
        /// </summary>
        public bool UnregisterConfigStrChanged(StrKey key, IConfigStrListener handler)
        {
            FSLogger.DebugC("UnregisterConfigStrChanged key: %s1", s1: FSLogger.GetEnumName(key));

            if (!strKeyNotifier.ContainsKey(key))
            {
                FSLogger.ErrorC("notifier does not contain key!!");
                return false;
            }

            if (strKeyNotifier[key] == null)
            {
                FSLogger.DebugC("strKeyNotifier already null!!");
                return false;
            }

            lock (autolock)
            {
                strKeyNotifier[key].RemoveAll(item => Ext.Get(item) == handler);
                strKeyNotifier[key].RemoveAll(item => Ext.Get(item) == null);
            }

            return true;
        }

        /// <summary>
        /// Store callback for every enum-key subscription. It copies the native node into
        /// VconfKeyNode, reads the path, finds the enum key by a linear search over map values, and
        /// passes that kind's field to the matching NotifyKeyChanged overload. Paths found in no
        /// map are ignored.
        /// </summary>
        public void OnVconfCallBack(IntPtr node, IntPtr userData)
        {
            FSLogger.DebugC("OnVconfCallBack");
            // Any exception, including one thrown by a listener's OnChange, is logged and
            // swallowed so it does not travel back into the native callback.
            try
            {
                // PtrToStructure copies the native node into a managed VconfKeyNode. Only this
                // copy and the strings read from it are used afterwards.
                VconfKeyNode keyNode = Marshal.PtrToStructure<VconfKeyNode>(node);
                // keyname is the store path as ANSI text. It is compared below against the map
                // values exactly as they are written there.
                string changedKey = Marshal.PtrToStringAnsi(keyNode.keyname);
                FSLogger.DebugC("keyNode name: %s1", s1: changedKey);
                // Maps are checked in the order bool, int, string, and only the first match is
                // notified. A path listed in two maps reaches only the first one's listeners. The
                // valsalin VOD path is in both the bool and int maps, so it goes to bool listeners.
                // The analog country path is in both the int and string maps, so it goes to int
                // listeners.
                if (commonBoolKey.ContainsValue(changedKey))
                {
                    FSLogger.DebugC("commonBoolKey.ContainsValue");
                    // ContainsValue above guarantees a match, so First does not throw here.
                    BoolKey matchKey = commonBoolKey.First(pair => pair.Value == changedKey).Key;
                    FSLogger.DebugC("commonBoolKey.matchKey: %s1", s1: FSLogger.GetEnumName(matchKey));
                    // boolValue is passed on as an int, and the bool overload turns any nonzero
                    // value into true.
                    NotifyKeyChanged(matchKey, keyNode.boolValue);
                }
                else if (commonIntKey.ContainsValue(changedKey))
                {
                    FSLogger.DebugC("commonIntKey.ContainsValue");
                    IntKey matchKey = commonIntKey.First(pair => pair.Value == changedKey).Key;
                    FSLogger.DebugC("commonIntKey.matchKey: %s1", s1: FSLogger.GetEnumName(matchKey));
                    // intValue is forwarded unchanged to the int listeners.
                    NotifyKeyChanged(matchKey, keyNode.intValue);
                }
                else if (commonStrKey.ContainsValue(changedKey))
                {
                    FSLogger.DebugC("commonStrKey.ContainsValue");
                    // First returns the first pair in enumeration order with this path. When
                    // several keys share a path, as six StrKeys share db/csfs/app_id, only that
                    // one key's listeners are called.
                    StrKey matchKey = commonStrKey.First(pair => pair.Value == changedKey).Key;
                    FSLogger.DebugC("commonIntKey.matchKey: %s1", s1: FSLogger.GetEnumName(matchKey));
                    // strValue is a native pointer converted as ANSI text. PtrToStringAnsi returns
                    // null for a zero pointer, so string listeners can receive null.
                    NotifyKeyChanged(matchKey, Marshal.PtrToStringAnsi(keyNode.strValue));
                }
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
        }

        //Private functions
        private void NotifyKeyChanged(BoolKey changedKey, int changedValue)
        {
            // changedKey always comes from commonBoolKey, and every key of that map was added to
            // boolKeyNotifier, so the lookup cannot miss. A null list means no listener ever
            // registered, and nothing is done.
            lock (autolock)
            {
                if (boolKeyNotifier[changedKey] == null)
                {
                    FSLogger.DebugC("There is no registered notifier. [%s1]", s1: FSLogger.GetEnumName(changedKey));
                    return;
                }
            }

            FSLogger.DebugC("NotifyKeyChanged: changedValue %d1", changedValue);

            // Any nonzero store value counts as true: 0 gives false, while 1 or 2 both give true.
            bool changedBoolValue = (changedValue != 0);

            // Live targets are copied into this strong list while autolock is held, then called
            // after it is released. A listener that registers or unregisters during OnChange
            // therefore cannot change the list being enumerated, and the lock is free while
            // listeners run.
            List<IConfigBoolListener> strongNotifierList = new List<IConfigBoolListener>();
            
            lock(autolock)
            {
                foreach (WeakReference<IConfigBoolListener> item in boolKeyNotifier[changedKey])
                {
                    IConfigBoolListener strongItem = null;
                    // TryGetTarget leaves strongItem null when the listener was collected. Such
                    // entries are skipped here but stay in the list.
                    item.TryGetTarget(out strongItem);
                    if (strongItem != null)
                    {
                        strongNotifierList.Add(strongItem);
                    }
                }
            }

            foreach (IConfigBoolListener strongItem in strongNotifierList)
            {
                // Each call runs inside a CheckTime scope labelled with the listener's type name
                // and module. An exception from one listener ends this loop and reaches
                // OnVconfCallBack's catch, so the listeners after it miss this change.
                using (new CheckTime($"NotifyKeyChanged : {strongItem.GetType().Name}/ {strongItem.GetType().Module}"))
                {
                    strongItem.OnChange(changedKey, changedBoolValue);
                }
                
            }
        }

        /// <summary>
        /// Same copy-then-call pattern as the bool overload. The int value is passed on without
        /// conversion.
        /// </summary>
        private void NotifyKeyChanged(IntKey changedKey, int changedValue)
        {
            lock (autolock)
            {
                if (intKeyNotifier[changedKey] == null)
                {
                    FSLogger.DebugC("There is no registered notifier. [%s1]", s1: FSLogger.GetEnumName(changedKey));
                    return;
                }
            }

            FSLogger.DebugC("NotifyKeyChanged: changedValue %d1", changedValue);

            List<IConfigIntListener> strongNotiferList = new List<IConfigIntListener>();
            
            lock (autolock)
            {
                foreach (WeakReference<IConfigIntListener> item in intKeyNotifier[changedKey])
                {
                    IConfigIntListener strongItem = null;
                    // Collected listeners give null here and are left out of the copy.
                    item.TryGetTarget(out strongItem);
                    if (strongItem != null)
                    {
                        strongNotiferList.Add(strongItem);
                    }
                }
            }

            foreach (IConfigIntListener strongItem in strongNotiferList)
            {
                using (new CheckTime($"NotifyKeyChanged : {strongItem.GetType().Name}/ {strongItem.GetType().Module}"))
                {
                    strongItem.OnChange(changedKey, changedValue);
                }
            }
        }

        /// <summary>
        /// Same copy-then-call pattern for strings. changedValue can be null when the node carried
        /// no string pointer.
        /// </summary>
        private void NotifyKeyChanged(StrKey changedKey, string changedValue)
        {
            lock (autolock)
            {
                if (strKeyNotifier[changedKey] == null)
                {
                    FSLogger.DebugC("There is no registered notifier. [%s1]", s1: FSLogger.GetEnumName(changedKey));
                    return;
                }
            }

            FSLogger.DebugC("NotifyKeyChanged: changedValue %s1", s1: changedValue);

            List<IConfigStrListener> strongNotifyList = new List<IConfigStrListener>();

            lock (autolock)
            {
                // The list is read under autolock so a registration on another thread cannot
                // modify it during the copy.
                foreach (WeakReference<IConfigStrListener> item in strKeyNotifier[changedKey])
                {
                    IConfigStrListener strongItem = null;
                    item.TryGetTarget(out strongItem);
                    if (strongItem != null)
                    {
                        strongNotifyList.Add(strongItem);
                    }
                }
            }

            foreach (IConfigStrListener strongItem in strongNotifyList)
            {
                using (new CheckTime($"NotifyKeyChanged : {strongItem.GetType().Name}/ {strongItem.GetType().Module}"))
                {
                    strongItem.OnChange(changedKey, changedValue);
                }
            }
        }

        #region WAS Config
        #region WAS Config bool
        /// <summary>
        /// Listener lists keyed by raw path string. Unlike the enum dictionaries, entries are
        /// created on first registration. A key with a null list is one whose store subscription
        /// has not yet succeeded, for bool paths.
        /// </summary>
        private Dictionary<string, List<WeakReference<IAdditionalConfigBoolListener>>> additionalBoolKeyNotifier = new Dictionary<string, List<WeakReference<IAdditionalConfigBoolListener>>>();

        /// <summary>
        /// Obtain Configuration as bool
        /// </summary>
        /// <param name="key">Vconf-Key combining the configuration</param>
        /// <param name="value">Configuration as Bool</param>
        /// <returns>true if success else false</returns>
        public bool GetConfigBool(string key, out bool value)
        {
            FSLogger.DebugC("GetConfigBool key: %s1", s1: key);
            value = false;

            // There is no map lookup: any path goes straight to the store, so an unknown path
            // shows up as a store error and a false result.
            int ret = Tizen.TV.System.Vconf.GetBool(key, out value);
            if (ret != (int)Error.None)
            {
                FSLogger.DebugC("Vconf.GetBool error. ret: %d1 /key: %s1", ret, s1: key);
                return false;
            }

            FSLogger.DebugC("GetConfigBool key: %s1 / value: %s2", s1: key, s2: (value ? "T" : "F"));

            return true;
        }

        /// <summary>
        /// Set Configuration as bool value
        /// </summary>
        /// <param name="key">Vconf-Key combining the configuration</param>
        /// <param name="value">Configuration as Bool value</param>
        /// <return>True is success else false</return>
        public bool SetConfigBool(string key, bool value)
        {
            FSLogger.DebugC("SetConfigBool key: %s1 / value: %s2", s1: key, s2: (value ? "T" : "F"));

            // The attempt is logged before the write, so the log shows it even when the store
            // rejects it.
            int ret = Tizen.TV.System.Vconf.SetBool(key, value);
            if (ret != (int)Error.None)
            {
                FSLogger.DebugC("Vconf.SetBool error. ret: %d1 /key: %s1", ret, s1: key);
                return false;
            }
           
            return true;
        }

        /// <summary>
        /// Register to notify when value is changed
        /// </summary>
        /// <param name="key">Vconf-key combining the configuration</param>
        /// <param name="handler">Callback when notice the value is changed</param>
        /// <returns>true is success else false</returns>
        public bool RegisterConfigBoolChanged(string key, IAdditionalConfigBoolListener handler)
        {
            FSLogger.DebugC("RegisterConfigBoolChanged key: %s1", s1: key);

            // An unseen path gets a null placeholder so the null test below takes the subscription
            // branch.
            if (additionalBoolKeyNotifier.ContainsKey(key) == false)
            {
                FSLogger.DebugC("notifier does not contain key!!");
                additionalBoolKeyNotifier.Add(key, null);
            }

            if (additionalBoolKeyNotifier[key] == null)
            {
                FSLogger.DebugC("Register External Package Handler");

                // On a failed subscription the placeholder stays null and false is returned
                // without storing the handler, so the next registration for this path tries again.
                if(Vconf.NotifyKeyChanged(key, OnAdditionalVconfCallBack) != (int) Error.None)
                {
                    FSLogger.DebugC("NotifyKeyChanged failed");
                    return false;
                }
                

                // Created only after a successful subscription, so a non-null bool list means
                // OnAdditionalVconfCallBack is attached for this path.
                additionalBoolKeyNotifier[key] = new List<WeakReference<IAdditionalConfigBoolListener>>();
            }

            // Held weakly, as for enum keys. Duplicates are allowed and cause repeated
            // notifications.
            additionalBoolKeyNotifier[key].Add(new WeakReference<IAdditionalConfigBoolListener>(handler));

            return true;
        }

        /// <summary>
        /// Unregister from being notified when value is changed
        /// </summary>
        /// <param name="key">Vcond-key combining the configuration</param>
        /// <param name="handler">Callback when notice the value is changed</param>
        /// <returns>true is success else false</returns>
        public bool UnregisterConfigBoolChanged(string key, IAdditionalConfigBoolListener handler)
        {
            FSLogger.DebugC("UnregisterConfigBoolChanged key: %s1", s1: key);

            // Returns false for a path never registered or one whose subscription never succeeded.
            // Otherwise it removes the handler's entries and the dead ones.
            if (additionalBoolKeyNotifier.ContainsKey(key) == false)
            {
                FSLogger.ErrorC("notifier does not contain key!!");
                return false;
            }

            if (additionalBoolKeyNotifier[key] == null)
            {
                FSLogger.DebugC("additionalBoolKeyNotifier already null!!");
                return false;
            }

            // Removal keeps the list object even when it becomes empty, so the path stays known to
            // OnAdditionalVconfCallBack.
            additionalBoolKeyNotifier[key].RemoveAll(item => Ext.Get(item) == handler);
            additionalBoolKeyNotifier[key].RemoveAll(item => Ext.Get(item) == null);

            if (additionalBoolKeyNotifier[key] == null)
            {
                FSLogger.DebugC("UnregisterConfigBoolChanged External Package Handler");
                Vconf.IgnoreKeyChanged(key, OnAdditionalVconfCallBack);
            }

            return true;
        }
        #endregion //WAS Config bool

        #region WAS Config int
        private Dictionary<string, List<WeakReference<IAdditionalConfigIntListener>>> additionalIntKeyNotifier = new Dictionary<string, List<WeakReference<IAdditionalConfigIntListener>>>();

        /// <summary>
        /// Obtain Configuration as integer
        /// </summary>
        /// <param name="key">Vconf-Key combining the configuration</param>
        /// <param name="value">Configuration as integer</param>
        /// <returns>true if success else false</returns>
        public bool GetConfigInt(string key, out int value)
        {
            FSLogger.DebugC("GetConfigInt key: %s1", s1: key);
            value = 0;

            // Any path is accepted, and only the store's return code decides the result. Value is
            // 0 unless the store wrote something.
            int ret = Tizen.TV.System.Vconf.GetInt(key, out value);
            if (ret != (int)Error.None)
            {
                FSLogger.DebugC("Vconf.GetInt error. ret: %d1 /key: %s1", ret, s1: key);
                return false;
            }

            FSLogger.DebugC("GetConfigInt key: %s1 / value: %d1", s1: key, d1: value);

            return true;
        }

        /// <summary>
        /// Set Configuration as integer value
        /// </summary>
        /// <param name="key">Vconf-key combining the configuration</param>
        /// <param name="value">Configuration as integer value</param>
        /// <returns>True is success else false</returns>
        public bool SetConfigInt(string key, int value)
        {
            int ret;

            FSLogger.DebugC("SetConfigInt key: %s1 / value: %d1", s1: key, d1: value);

            // The store's return code alone decides the result. The written value is not read back
            // or checked.
            ret = Tizen.TV.System.Vconf.SetInt(key, value);
            if (ret != (int)Error.None)
            {
                FSLogger.DebugC("Vconf.SetInt error. ret: %d1 /key: %s1", ret, s1: key);
                return false;
            }
            
            return true;
        }

        /// <summary>
        /// Register to notify when value is changed
        /// </summary>
        /// <param name="key">Vconf-key combining the configuration</param>
        /// <param name="handler">Callback when notice the value is changed</param>
        /// <returns>true is success else false</returns>
        public bool RegisterConfigIntChanged(string key, IAdditionalConfigIntListener handler)
        {
            FSLogger.DebugC("RegisterConfigIntChanged key: %s1", s1: key);

            // An unseen path gets a null placeholder, as for bool paths.
            if (additionalIntKeyNotifier.ContainsKey(key) == false)
            {
                FSLogger.DebugC("notifier does not contain key!!");
                additionalIntKeyNotifier.Add(key, null);
            }

            if (additionalIntKeyNotifier[key] == null)
            {
                FSLogger.DebugC("Register External Package Handler");
                // Here a failed subscription is only logged. The list is still created and true
                // returned, so later registrations for this path just append without subscribing
                // again.
                if(Vconf.NotifyKeyChanged(key, OnAdditionalVconfCallBack) != (int) Error.None)
                {
                    FSLogger.DebugC("NotifyKeyChanged failed");
                }

                additionalIntKeyNotifier[key] = new List<WeakReference<IAdditionalConfigIntListener>>();
            }

            additionalIntKeyNotifier[key].Add(new WeakReference<IAdditionalConfigIntListener>(handler));

            return true;
        }

        /// <summary>
        /// Unregister from being notified when value is changed
        /// </summary>
        /// <param name="key">Vcond-key combining the configuration</param>
        /// <param name="handler">Callback when notice the value is changed</param>
        /// <returns>true is success else false</returns>
        public bool UnregisterConfigIntChanged(string key, IAdditionalConfigIntListener handler)
        {
            FSLogger.DebugC("UnregisterConfigIntChanged key: %s1", s1: key);

            // Int counterpart of the raw-path bool unregister: false for an unknown path or a null
            // list, otherwise removes the handler and dead entries.
            if (additionalIntKeyNotifier.ContainsKey(key) == false)
            {
                FSLogger.ErrorC("notifier does not contain key!!");
                return false;
            }

            if (additionalIntKeyNotifier[key] == null)
            {
                FSLogger.DebugC("additionalIntKeyNotifier already null!!");
                return false;
            }

            additionalIntKeyNotifier[key].RemoveAll(item => Ext.Get(item) == handler);
            additionalIntKeyNotifier[key].RemoveAll(item => Ext.Get(item) == null);

            if (additionalIntKeyNotifier[key] == null)
            {
                FSLogger.DebugC("UnregisterConfigBoolChanged External Package Handler");
                Vconf.IgnoreKeyChanged(key, OnAdditionalVconfCallBack);
            }

            return true;
        }
        #endregion //WAS Config int

        #region WAS Config string
        private Dictionary<string, List<WeakReference<IAdditionalConfigStrListener>>> additionalStrKeyNotifier = new Dictionary<string, List<WeakReference<IAdditionalConfigStrListener>>>();

        /// <summary>
        /// Obtain Configuration as string
        /// </summary>
        /// <param name="key">Vconf-Key combining the configuration</param>
        /// <param name="value">Configuration as string</param>
        /// <returns>true if success else false</returns>
        public bool GetConfigStr(string key, out string value)
        {
            // The store can return null here. That null is passed to the caller and the result
            // is false.
            value = "";
            
            value = Tizen.TV.System.Vconf.GetString(key);
            if (value == null)
            {
                FSLogger.DebugC("[GetString Fail] GetConfigStr key: %s1", s1: key);
                return false;
            }

            FSLogger.DebugC("GetConfigStr key: %s1 / value: %s2", s1: key, s2: value);

            return true;
        }

        /// <summary>
        /// Set Configuration as string value
        /// </summary>
        /// <param name="key">Vconf-key combining the configuration</param>
        /// <param name="value">Configuration as string value</param>
        /// <returns>True is success else false</returns>
        public bool SetConfigStr(string key, string value)
        {
            FSLogger.DebugC("SetConfigStr key: %s1 / value: %s2", s1: key, s2: value);

            // Any path is accepted. The value is passed to the store as given, and only the return
            // code decides the result.
            int ret = Tizen.TV.System.Vconf.SetString(key, value);
            if (ret != (int)Error.None)
            {
                FSLogger.DebugC("Vconf.SetString error. ret: %d1 /key: %s1", ret, s1: key);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Register to notify when value is changed
        /// </summary>
        /// <param name="key">Vconf-key combining the configuration</param>
        /// <param name="handler">Callback when notice the value is changed</param>
        /// <returns>true is success else false</returns>
        public bool RegisterConfigStrChanged(string key, IAdditionalConfigStrListener handler)
        {
            FSLogger.DebugC("RegisterConfigStrChanged key: %s1", s1: key);

            // An unseen path gets a null placeholder so the subscription branch runs below.
            if (additionalStrKeyNotifier.ContainsKey(key) == false)
            {
                FSLogger.DebugC("notifier does not contain key!!");
                additionalStrKeyNotifier.Add(key, null);
            }

            if (additionalStrKeyNotifier[key] == null)
            {
                FSLogger.DebugC("Register External Package Handler");
                // As for int paths, a failed subscription is only logged, and the list is created
                // anyway so the handler is stored and true returned.
                if(Vconf.NotifyKeyChanged(key, OnAdditionalVconfCallBack) != (int) Error.None)
                {
                    FSLogger.DebugC("NotifyKeyChanged failed");
                }

                additionalStrKeyNotifier[key] = new List<WeakReference<IAdditionalConfigStrListener>>();
            }

            additionalStrKeyNotifier[key].Add(new WeakReference<IAdditionalConfigStrListener>(handler));

            return true;
        }

        /// <summary>
        /// Unregister from being notified when value is changed
        /// </summary>
        /// <param name="key">Vcond-key combining the configuration</param>
        /// <param name="handler">Callback when notice the value is changed</param>
        /// <returns>true is success else false</returns>
        public bool UnregisterConfigStrChanged(string key, IAdditionalConfigStrListener handler)
        {
            FSLogger.DebugC("UnregisterConfigStrChanged key: %s1", s1: key);

            // Same rules as the other raw-path unregisters: false for an unknown path or a null
            // list, true otherwise, even if handler was not found.
            if (additionalStrKeyNotifier.ContainsKey(key) == false)
            {
                FSLogger.ErrorC("notifier does not contain key!!");
                return false;
            }

            if (additionalStrKeyNotifier[key] == null)
            {
                FSLogger.DebugC("additionalStrKeyNotifier already null!!");
                return false;
            }

            // Removes the handler's entries first, then entries whose target Ext.Get reports as
            // null.
            additionalStrKeyNotifier[key].RemoveAll(item => Ext.Get(item) == handler);
            additionalStrKeyNotifier[key].RemoveAll(item => Ext.Get(item) == null);

            if (additionalStrKeyNotifier[key] == null)
            {
                FSLogger.DebugC("UnregisterConfigBoolChanged External Package Handler");
                Vconf.IgnoreKeyChanged(key, OnAdditionalVconfCallBack);
            }

            return true;
        }

        #endregion //WAS Config string

        #region WAS Config private
        /// <summary>
        /// Store callback for raw-path subscriptions. It decodes the node as OnVconfCallBack does
        /// but matches the path as a dictionary key, checking the bool, then int, then string
        /// lists. A path registered under two kinds notifies only the first kind's listeners.
        /// Exceptions are logged and swallowed.
        /// </summary>
        public void OnAdditionalVconfCallBack(IntPtr node, IntPtr userData)
        {
            FSLogger.DebugC("OnAdditionalVconfCallBack");
            try
            {
                VconfKeyNode keyNode = Marshal.PtrToStructure<VconfKeyNode>(node);
                string changedKey = Marshal.PtrToStringAnsi(keyNode.keyname);
                FSLogger.DebugC("keyNode name: %s1", s1: changedKey);
                // ContainsKey on a string-keyed dictionary is a hash lookup, unlike the value scan
                // in OnVconfCallBack.
                if (additionalBoolKeyNotifier.ContainsKey(changedKey))
                {
                    FSLogger.DebugC("additionalBoolKeyNotifier.ContainsValue");
                    NotifyBoolKeyChanged(changedKey, keyNode.boolValue);
                }
                else if (additionalIntKeyNotifier.ContainsKey(changedKey))
                {
                    FSLogger.DebugC("additionalIntKeyNotifier.ContainsValue");
                    NotifyIntKeyChanged(changedKey, keyNode.intValue);
                }
                else if (additionalStrKeyNotifier.ContainsKey(changedKey))
                {
                    FSLogger.DebugC("additionalStrKeyNotifier.ContainsValue");
                    // The string pointer is converted as ANSI text and can yield null for a zero
                    // pointer.
                    NotifyStrKeyChanged(changedKey, Marshal.PtrToStringAnsi(keyNode.strValue));
                }
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
        }

        /// <summary>
        /// Converts the store's int to bool and calls every live listener for the path. Listeners
        /// are copied under autolock and called outside it, each inside a CheckTime scope.
        /// </summary>
        private void NotifyBoolKeyChanged(string changedKey, int changedValue)
        {
            FSLogger.DebugC("NotifyKeyChanged: changedValue %d1", changedValue);

            // Nonzero is true, as in the enum overload: 0 gives false, 5 gives true.
            bool changedBoolValue = (changedValue != 0) ? true : false;

            List<IAdditionalConfigBoolListener> strongNotifierList = new List<IAdditionalConfigBoolListener>();
            
            lock(autolock)
            {
                // The callback only calls this method after finding changedKey in
                // additionalBoolKeyNotifier, so the lookup cannot miss.
                foreach (WeakReference<IAdditionalConfigBoolListener> item in additionalBoolKeyNotifier[changedKey])
                {
                    IAdditionalConfigBoolListener strongItem = null;
                    item.TryGetTarget(out strongItem);
                    if (strongItem != null)
                    {
                        strongNotifierList.Add(strongItem);
                    }
                }
            }

            // An index loop over the private copy, so registrations or removals made during
            // OnChange do not affect this pass.
            for (int i = 0; i < strongNotifierList.Count; i++)
            {
                using (new CheckTime($"NotifyKeyChanged : {strongNotifierList[i].GetType().Name}/ {strongNotifierList[i].GetType().Module}"))
                {
                    strongNotifierList[i].OnChange(changedKey, changedBoolValue);
                }
                
            }
        }

        /// <summary>
        /// Int counterpart of NotifyBoolKeyChanged. The value is passed on unchanged.
        /// </summary>
        private void NotifyIntKeyChanged(string changedKey, int changedValue)
        {
            FSLogger.DebugC("NotifyKeyChanged: changedValue %d1", changedValue);

            List<IAdditionalConfigIntListener> strongNotifierList = new List<IAdditionalConfigIntListener>();
            
            lock (autolock)
            {
                foreach (WeakReference<IAdditionalConfigIntListener> item in additionalIntKeyNotifier[changedKey])
                {
                    IAdditionalConfigIntListener strongItem = null;
                    item.TryGetTarget(out strongItem);
                    if (strongItem != null)
                    {
                        strongNotifierList.Add(strongItem);
                    }
                }
            }

            for (int i = 0; i < strongNotifierList.Count; i++)
            {
                using (new CheckTime($"NotifyKeyChanged : {strongNotifierList[i].GetType().Name}/ {strongNotifierList[i].GetType().Module}"))
                {
                    strongNotifierList[i].OnChange(changedKey, changedValue);
                }
                
            }
        }

        /// <summary>
        /// String counterpart of NotifyBoolKeyChanged. changedValue can be null.
        /// </summary>
        private void NotifyStrKeyChanged(string changedKey, string changedValue)
        {
            FSLogger.DebugC("NotifyKeyChanged: changedValue %s1", s1: changedValue);

            List<IAdditionalConfigStrListener> strongNotifierList = new List<IAdditionalConfigStrListener>();

            lock (autolock)
            {
                foreach (WeakReference<IAdditionalConfigStrListener> item in additionalStrKeyNotifier[changedKey])
                {
                    IAdditionalConfigStrListener strongItem = null;
                    item.TryGetTarget(out strongItem);
                    if (strongItem != null)
                    {
                        strongNotifierList.Add(strongItem);
                    }
                }
            }

            for (int i = 0; i < strongNotifierList.Count; i++)
            {
                using (new CheckTime($"NotifyKeyChanged : {strongNotifierList[i].GetType().Name}/ {strongNotifierList[i].GetType().Module}"))
                {
                    // An exception from a listener leaves this loop and is caught in
                    // OnAdditionalVconfCallBack, so the remaining listeners miss this change.
                    strongNotifierList[i].OnChange(changedKey, changedValue);
                }
                
            }
        }
#endregion //WAS Config private

#endregion //WAS Config

#region Constructor
        /// <summary>
        /// Fills commonBoolKey and gives boolKeyNotifier a null entry for each key on a pool
        /// thread, then releases sem once so the constructor can proceed.
        /// </summary>
        private void InitializeBoolKey(Semaphore sem)
        {
            Task.Run(() =>
            {
                // The null test makes a repeated call do nothing but release. The constructor is
                // the only caller.
                if (commonBoolKey == null)
                {
                    // Each enum key maps to one store path. The bool and int maps share the valsalin
                    // VOD path, so one store change matches both maps.
                    commonBoolKey = new Dictionary<BoolKey, string> {
                    {BoolKey.PartnerRelease, "db/eden/partner_release"},
                    {BoolKey.Tts, "db/setting/accessibility/tts"},
                    {BoolKey.BrowserRecentUpdate, "memory/browser_service/is_browser_recent_updated"},
                    {BoolKey.ChannelSearchActivate, "memory/channel-search/channel-search-activate"},
                    {BoolKey.BtSmartRcConnected, "memory/bluetooth/bt_smart_rc_connected"},
                    {BoolKey.AppsPanelSupport, "memory/volt/support_apps_panel"},
                    {BoolKey.ModifyChannelInfo, "memory/tv-viewer/modify_channel_info"},
                    {BoolKey.ValsalinVodRunning, "memory/org.tizen.ug-mheg/running-valsalin-vod"},
                    {BoolKey.AITechEnable, "db/aitech/enable"},
                    {BoolKey.ChannelLock, "db/menu/broadcasting/channel_lock"},
                    {BoolKey.RatingLock, "db/menu/broadcasting/program-rating-lock"},
                    {BoolKey.ParentalLock, "db/menu/security/parental-lock"},
                    {BoolKey.AdultContentLock, "db/menu/system/adult_content_lock"},
                    {BoolKey.AutoInitializeDone, "memory/eden/hotel/cloning/auto_initialize_done"},
                    {BoolKey.HotelFactoryMode, "memory/ephotel/hotelmenu/hotelfactorymode"}
                };

                    // Every mapped key gets a null notifier entry, which is what lets
                    // RegisterConfigBoolChanged accept it. Adding a pair to the map is enough to
                    // make a key registrable.
                    foreach (KeyValuePair<BoolKey, string> item in commonBoolKey)
                    {
                        boolKeyNotifier.Add(item.Key, null);
                    }
                }
                // Released only after the map and notifier entries are complete. The constructor's
                // matching WaitOne orders these writes before any later use.
                sem.Release();
            });
        }

        /// <summary>
        /// Same pattern as InitializeBoolKey for int keys and intKeyNotifier.
        /// </summary>
        private void InitializeIntKey(Semaphore sem)
        {
            Task.Run(() =>
            {
                if(commonIntKey == null)
                {
                        // Each enum key must appear once. A duplicate key makes the collection
                        // initializer throw before sem.Release, and the constructor would then
                        // wait forever.
                        commonIntKey = new Dictionary<IntKey, string> {
                    {IntKey.FirstScreenState, "memory/volt/firstscreen_state"},
                    {IntKey.OcmState, "memory/sysman/ocm"},
                    {IntKey.Hdmi4, "memory/sysman/hdmi4"},
                    {IntKey.Hdmi3, "memory/sysman/hdmi3"},
                    {IntKey.Hdmi2, "memory/sysman/hdmi2"},
                    {IntKey.Hdmi1, "memory/sysman/hdmi1"},
                    {IntKey.ScheduleManagerState, "memory/schedule-manager/visible_state"},
                    {IntKey.SleepTimerSaveTime, "memory/menu/system/time/sleeptimer/savetime"},
                    {IntKey.SmsrcStatus, "memory/menu/network/screenmirroring/smsrc_status"},
                    {IntKey.SmStatus, "memory/menu/network/screenmirroring/sm_status"},
                    {IntKey.HotplugStatus, "memory/mbr/hotplug_auto_detection_status"},
                    {IntKey.FsWindowId, "memory/firstscreen/windowid"},
                    {IntKey.ExtSpkHandShaking, "memory/externalspeaker/handshaking"},
                    {IntKey.CoreAppStatus, "memory/coreapp_service/status"},
                    {IntKey.CurrentSbtLanguage, "memory/coreapp_service/current_subtitle_language"},
                    {IntKey.CurrentAudioLanguage, "memory/coreapp_service/current_audio_language"},
                    {IntKey.BrowserState, "memory/browser_service/browser_state"},
                    {IntKey.MultiRoomId, "memory/acm/multiroom-id"},
                    {IntKey.MultiRoomChange, "memory/acm/multiroom-change"},
                    {IntKey.Country, "db/system/country"},
                    {IntKey.AnalogCountry, "db/system/analog_country"},
                    {IntKey.SsoActivate, "db/sso/activated"},
                    {IntKey.FirstScreenResetReady, "db/smarthub/reset/firstscreen_reset_ready"},
                    {IntKey.FirstScreenReset, "db/smarthub/reset/firstscreen"},
                    {IntKey.SdkEmulator, "db/sdk/emulator"},
                    {IntKey.NetflixAccShow, "db/netflix/acc_show_status"},
                    {IntKey.NumOfVirtualService, "db/mw/number_of_virtualservices"},
                    {IntKey.HighContrast, "db/menu/system/accessibility/highcontrast"},
                    {IntKey.FocusZoom, "db/menu/system/accessibility/focuszoom"},
                    {IntKey.UseMode, "db/menu/support/use_mode"},
                    {IntKey.SubtitleLanguage, "db/menu/subtitle/subtitlelanguage"},
                    {IntKey.SubtitleMode, "db/menu/subtitle/subtitlemode"},
                    {IntKey.SubtitleStatus, "db/menu/subtitle/subtitle"},
                    {IntKey.SoundMirroring, "db/menu/sound/speakersettings/soundmirroring"},
                    {IntKey.SmartHubAutoStart, "db/menu/smart_hub/ontvsetting/auto_start"},
                    {IntKey.DefaultDisclaimerAgree, "db/menu/smart_hub/homedatacontrol/defaultdisclaimeragree"},
                    {IntKey.PipSource, "db/menu/picture/pip/source"},
                    {IntKey.PipOnOff, "db/menu/picture/pip/onoff"},
                    {IntKey.Caption, "db/menu/caption/caption"},
                    {IntKey.AppBooting, "db/menu/app_booting"},
                    {IntKey.MbrPnpSource, "db/mbr/pnpsource"},
                    {IntKey.RevisedListNum, "db/homedatacontrol/revised_list_number"},
                    {IntKey.DisclaimerRevise, "db/homedatacontrol/disclaimer_revised"},
                    {IntKey.WizardAutoDetectStart, "db/eden/source/auto_detection_wizard_support"},
                    {IntKey.AppDrmInstaller, "db/drm/appdrm_installer"},
                    {IntKey.CisBlock, "db/comss/cisblock"},
                    {IntKey.NeedSetupWizard, "db/boot/need_setup_wizard"},
                    {IntKey.WebAppChanged, "memory/was/app_change"},
                    {IntKey.ValsalinVodRunning, "memory/org.tizen.ug-mheg/running-valsalin-vod"},
                    {IntKey.GuideShow, "memory/epg/guide_show"},
                    {IntKey.NotiCount, "db/notification/noti_count"},
                    {IntKey.SmartHubResetEvent, "memory/volt/smarthub_reset_event"},
                    {IntKey.Sso, "memory/sso/view_status"},
                    {IntKey.SsoLoginStatus, "db/sso/login_status"},
                    {IntKey.AngelConsole, "db/angel_console/mode"},
                    {IntKey.PmState, "memory/pm/state"},
                    {IntKey.SubscalerStatus, "memory/rsc_mng/subscaler_status"},
                    {IntKey.LastInputKeyCode, "memory/window_system/pressed_keycode"},
                    {IntKey.GameClassifierEnable, "db/gvc-service/issupport"},
                    {IntKey.MMCurrentPictureSize, "db/video-player-tv/picture_size"},
                    {IntKey.RatingLockDvb, "db/menu/broadcasting/program-rating-lock-dvb"},
                    {IntKey.SupportAtmos, "memory/cec-service/receiver_atmos_support"},
                    {IntKey.IotThingStatus, "memory/iot/thing/thing_status"},
                    {IntKey.RotationState, "db/sysman/rotation_state"},
                    {IntKey.AodReset, "db/smarthub/reset/aod"},
                    {IntKey.VoiceControlNumber, "memory/voice-app/voice_control_number"},
                    {IntKey.FirstBootAfterOTM, "db/boot/firstboot_after_otm"},
                    {IntKey.Hdmi5, "memory/sysman/hdmi5"},
                    {IntKey.Hdmi6, "memory/sysman/hdmi6"},
                    {IntKey.AppSyncState, "memory/was/appsync"},
                    {IntKey.Graphiczoom, "memory/menu/system/accessibility/graphiczoom"},
                    {IntKey.ProgramRatingLockTVY, "db/menu/broadcasting/program_rating_lock/tv_rating/tv_y"},
                    {IntKey.ProgramRatingLockTVY7, "db/menu/broadcasting/program_rating_lock/tv_rating/tv_y7"},
                    {IntKey.ProgramRatingLockTVG, "db/menu/broadcasting/program_rating_lock/tv_rating/tv_g"},
                    {IntKey.ProgramRatingLockTVPG, "db/menu/broadcasting/program_rating_lock/tv_rating/tv_pg"},
                    {IntKey.ProgramRatingLockTV14, "db/menu/broadcasting/program_rating_lock/tv_rating/tv_14"},
                    {IntKey.ProgramRatingLockTVMA, "db/menu/broadcasting/program_rating_lock/tv_rating/tv_ma"},
                    {IntKey.ProgramRatingLockMovie, "db/menu/broadcasting/program_rating_lock/movie_rating"},
                    {IntKey.ProgramRatingLockMovieNR, "db/menu/broadcasting/program_rating_lock/movie_rating_nr"},
                    {IntKey.LowMemory, "memory/sysman/low_memory"},
                    {IntKey.FsdmMemoryFull, "memory/eden/fsdm_memory_full"},
                    {IntKey.FactoryResetCount, "db/factory/factory_reset_count"},
                    {IntKey.ServiceResetCount, "db/factory/service_reset_count"},
                    {IntKey.SmartHubResetCount, "db/smarthub/reset_count"},
                    {IntKey.Hdmi7, "memory/sysman/hdmi7"},
                    {IntKey.Hdmi8, "memory/sysman/hdmi8"},
                    {IntKey.DeletePrivateInfo, "memory/eden/hotel/delete_private_info"},
                    {IntKey.CheckInStatus, "db/htv/customer_status"},
                    {IntKey.AlarmMode, "db/epmenu/system/Alarm/Mode" },
                    {IntKey.OntimerManual, "db/menu/system/time/ontimer1/manual" },
                    {IntKey.OntimerId, "db/menu/system/time/ontimer1/timer_id" }
                };

                   // Seeds intKeyNotifier with a null entry per mapped key so
                   // RegisterConfigIntChanged accepts them.
                   foreach (KeyValuePair<IntKey, string> item in commonIntKey)
                    {
                        intKeyNotifier.Add(item.Key, null);
                    }
                }
                sem.Release();
            });
        }

        /// <summary>
        /// Same pattern as InitializeBoolKey for string keys and strKeyNotifier.
        /// </summary>
        private void InitializeStrKey(Semaphore sem)
        {
            Task.Run(() =>{
                if(commonStrKey == null)
                {
                        // Paths may repeat across keys: db/csfs/app_id appears for six keys.
                        // Dictionary allows duplicate values, so reads and writes work for each of
                        // those keys, but duplicate enum keys would throw.
                        commonStrKey = new Dictionary<StrKey, string> {
                    //yt web app change
                    {StrKey.YoutubeUrl, "rtc/memory/FSWebApp/9Ur5IzDKqV.TizenYouTube_URL"},
                    {StrKey.MostRecentFg, "memory/wrt/most_recent_foreground"},
                    {StrKey.LastServiceAppResume, "memory/volt/last_service_app_resume"},
                    {StrKey.WizardMode, "memory/wizard/wizard_mode"},
                    {StrKey.ReceiverDevice, "memory/volume-setting/receiver-device"},
                    {StrKey.BtDevice, "memory/volume-setting/bt-device"},
                    {StrKey.LastServiceAppBooting, "memory/volt/last_service_app_booting"},
                    {StrKey.LastService, "memory/volt/last_service"},
                    {StrKey.TvviewerStatus, "memory/tv-viewer/viewer_state"},
                    {StrKey.CurrentSource, "memory/eden/source/current_source"},
                    {StrKey.SourceType, "memory/tvs/sourcetype"},
                    {StrKey.AtokenState, "db/volt/rest/atoken_state"},
                    {StrKey.MakeYourSmartHub, "db/volt/make_your_smarthub"},
                    {StrKey.AnalogCountry, "db/system/analog_country"},
                    {StrKey.Hdmi4DetectState, "db/source-service/detection_state_HDMI4"},
                    {StrKey.Hdmi3DetectState, "db/source-service/detection_state_HDMI3"},
                    {StrKey.Hdmi2DetectState, "db/source-service/detection_state_HDMI2"},
                    {StrKey.Hdmi1DetectState, "db/source-service/detection_state_HDMI1"},
                    {StrKey.OnTvSupport, "db/ontv/support_setting"},
                    {StrKey.MsoConfig, "db/mw/mso_config"},
                    {StrKey.SelectedMvpd, "db/mvpd_list/selected_mvpd"},
                    {StrKey.LineupId, "db/mvpd_list/LineupID"},
                    {StrKey.IpControl, "db/mvpd_list/is_ipcontrol"},
                    {StrKey.SmarthubVersion, "db/volt/smarthub_version"},
                    {StrKey.MenuLanguage, "db/menu_widget/language"},
                    {StrKey.SleepTimerTime, "db/menu/system/time/sleeptimer/time_t"},
                    {StrKey.OnTimerTime, "db/menu/system/time/ontimer1/external"},
                    {StrKey.PnpMsoName, "db/mbr/pnpmsoname"},
                    {StrKey.RevisedList, "db/homedatacontrol/revised_list"},
                    {StrKey.HdmiEditState, "db/eden/source/hdmi_edit_state"},
                    {StrKey.LauncherList, "db/eden/launcher/list"},
                    {StrKey.LastUsedLiveTv, "db/eden/last_used_livetv"},
                    {StrKey.ModelId, "db/comss/modelid"},
                    {StrKey.InfoLinkVersion, "db/comss/infolinkversion"},
                    {StrKey.Duid, "db/comss/duid"},
                    {StrKey.CountryCode, "db/comss/countrycode"},
                    {StrKey.Atoken, "db/comss/atoken"},
                    {StrKey.BrowserRecent, "db/browser_service/browser_recent"},
                    {StrKey.BrowserDeletedRecentInfo, "db/coba/browser/deleted_recent_info"},
                    {StrKey.AdMoniker, "db/adagent/ad-moniker"},
                    {StrKey.DevelopeIp, "db/sdk/develop/ip"},
                    {StrKey.SupportAutoDetect, "db/device-detector-service/spd_aksv_2"},
                    {StrKey.DisclaimerAgree, "db/homedatacontrol/disclaimeragrees"},
                    {StrKey.BtMessage, "memory/org.tizen.btapp/btapp_message"},
                    {StrKey.AppInstall, "memory/was/app_install"},
                    {StrKey.AppUnInstall, "memory/was/app_uninstall"},
                    {StrKey.FirstScreenType, "db/first_screen/type"},
                    {StrKey.AppRecentChanged, "memory/eden/apps/apps_recent_changed"},
                    {StrKey.KindOfTVPlus, "db/mw/kind-of-tvplus"},
                    {StrKey.MusicInfo, "db/music_service/info"},
                    {StrKey.SpeakerID, "db/voice_engine/speaker_ID"},
                    {StrKey.TvPlusCaller, "memory/applications/setservice_caller"},
                    {StrKey.FirstScreenStatus, "db/csfs/status"},
                    {StrKey.WallScreenState, "db/wallscreen/state"},
                    {StrKey.WallScreenSwitchMode, "db/wallscreen/switch_mode"},
                    {StrKey.WallScreenDim, "db/wallscreen/dim"},
                    {StrKey.TizenApiPath, "db/dotnet-tv/tizen_api_path"},
                    {StrKey.MMPictureSizeList, "memory/video-player/supported_picture_size_list"},
                    {StrKey.MMPictureSizeControl, "memory/video-player/picture_size_control"},
                    {StrKey.MMPlayerStatus, "memory/video-player/player_status"},
                    {StrKey.PortlandStatus, "db/portland/status"},
                    {StrKey.IotSigninInfo, "memory/iot/thing/signin_info"},
                    {StrKey.AutoConnectMobileList, "db/btapp/auto_connect_mobile_list"},
                    {StrKey.VoiceControlAction, "memory/voice-app/voice_control_action"},
                    {StrKey.AssistantAppID, "db/multi-assistant/default_assistant_appid"},
                    {StrKey.MultiScreenInfo, "memory/multiscreen/info"},
                    {StrKey.MultiScreenStateInfo, "memory/multiscreen/state"},
                    {StrKey.EdenShowStatus, "memory/eden/show_status"},
                    {StrKey.Hdmi5DetectState, "db/source-service/detection_state_HDMI5"},
                    {StrKey.Hdmi6DetectState, "db/source-service/detection_state_HDMI6"},
                    {StrKey.ServiceProviderInfo, "db/ontv/menu_entry_support"},
                    {StrKey.CommlibPolicyDatetime, "db/comss/commlib_policy_datetime"},
                    {StrKey.MledMultiViewStatus, "memory/mledmultiview/status"},
                    {StrKey.MultiViewSetupStatus, "memory/mledmultiview/makemyown_status"},
                    {StrKey.MultiViewEntryPoint, "memory/multiview/entry_point"},
                    {StrKey.EdenSystemLayer, "memory/eden/system_layer"},
                    {StrKey.CurrentPage, "memory/eden/current_page"},
                    {StrKey.GameLauncherList, "db/gamehome/launcher/list"},
                    {StrKey.ProviderSetupStatus, "db/provider_setup/status"},
                    {StrKey.NetworkType, "db/menu/network/network_type"},
                    {StrKey.FullscreenAppId, "memory/appfw/current_fullscreen_appid"},
                    {StrKey.Hdmi7DetectState, "db/source-service/detection_state_HDMI7"},
                    {StrKey.Hdmi8DetectState, "db/source-service/detection_state_HDMI8"},
                    {StrKey.PartialscreenAppId, "memory/appfw/current_partial_appid"},
                    {StrKey.HomeTabList, "db/home/tab/list"},
                    {StrKey.EdenOnSelect, "memory/boot/dyboost/eden_onselect"},
                    {StrKey.EdenOnFocus, "memory/boot/dyboost/eden_onfocus"},
                    {StrKey.CloneResult, "db/eden/hotel/cloning/result"},
                    {StrKey.HomeAppServiceID, "db/csfs/app_id"},
                    {StrKey.DefaultFirstappname, "db/csfs/app_id"},
                    {StrKey.CONFIG_STR_CSFS_LAUNCH_URI, "db/csfs/app_id"},
                    {StrKey.HOME_APP_ID, "db/csfs/app_id"},
                    {StrKey.FIRSTSCREEN_APP_ID, "db/csfs/app_id"},
                    {StrKey.ID_COMMON_APP_CSFS, "db/csfs/app_id"}
                };

                    // Seeds strKeyNotifier with a null entry per mapped key, including each key
                    // that shares a path.
                    foreach (KeyValuePair<StrKey, string> item in commonStrKey)
                    {
                        strKeyNotifier.Add(item.Key, null);
                    }
                }
                sem.Release();
            });
        }
        #endregion //Constructor
    }
}
