/*
 * Keeps a tree of preview entries, each with an id, a parent id, a comma-joined child list and a
 * JSON data string, in an in-memory dictionary in front of the "preview" database table. Every
 * write updates memory at once and queues an Insert or Delete command. A background thread runs
 * the queued commands as one batch when Save signals it. Each queued insert stamps its entry with
 * a nonzero version, and a callback clears that version after the batch is written. Only entries
 * whose version is back to zero may then be evicted when the memory level drops to low or
 * critical. Reads look in memory first, then in the list of ids queued for deletion, and only then
 * in the table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using System.IO;
using System.Threading;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Core
{
    internal class PreviewManagerDBCache : FSLogger.IExceptionLog, Tizen.TV.Service.CoBA.Common.IConfigIntListener
    {
        /// <summary>
        /// Returned by Item for a blank or unknown id, so Data yields this entry's null Data
        /// instead of throwing.
        /// </summary>
        protected Entry dummy = new Entry();

        private Thread saveTask = null;
        private bool escape = false;

        /// <summary>
        /// Created with a count of zero, so the save thread blocks until the first Save; Save's
        /// coalescing keeps the count at most one.
        /// </summary>
        private Semaphore sem = null;
        private ControlCoBADB db = null;

        /// <summary>
        /// Guarded by entryLock. The commands, removeList and actions fields are guarded by
        /// commandLock, and this class takes the two locks one after the other, never nested.
        /// </summary>
        private Dictionary<string, Entry> entries = null;
        private object entryLock = new object();
        private List<Dictionary<string, string>> commands = null;
        /// <summary>
        /// Ids queued for deletion. GetFromMemory reports them as found with a null entry, so reads
        /// skip the table; only a later InsertDB of the same id takes an id off this list.
        /// </summary>
        private List<string> removeList = null;
        private object commandLock = new object();
        private bool lowMemory = false;
        private int entryVersion = 0;

        /// <summary>
        /// Set when a save signal is pending and reset when the save thread takes the batch, so
        /// several Save calls before then release the semaphore only once.
        /// </summary>
        private bool needToSave = false;
        private List<Action> actions = new List<Action>();

        public PreviewManagerDBCache()
        {
            using (new CheckTime("PreviewManagerCache:Constructor")) 
            {
                try
                {
                    entries = new Dictionary<string, Entry>();
                    commands = new List<Dictionary<string, string>>();
                    removeList = new List<string>();
                    sem = new Semaphore(0, 10);
                    // The save thread start and the memory-level registration run through the
                    // event manager, so a Save made before that thread exists stays pending in the
                    // semaphore count.
                    FSEventManager.Send(o =>
                    {
                        FSLogger.Debug("");
                        this.saveTask = new Thread(unused => SaveLater());
                        saveTask.Start();
                        FSLogger.Debug("");
                        FSConfigAdapter.GetInstance().RegisterConfigIntChanged(FSConfigAdapter.IntKey._COBA_MEM_LEVEL, this);
                    }
                    );

                    if (db == null)
                    {
                        db = Singleton<ControlCoBADB>.GetInstance();
                    }
                    this.CreateTable();

                }
                catch (Exception e)
                {
                    FSLogger.Exception(e);
                }
            }
        }

        ~PreviewManagerDBCache()
        {
            FSLogger.UnregisterException(this);
            FSConfigAdapter.GetInstance().UnregisterConfigIntChanged(FSConfigAdapter.IntKey._COBA_MEM_LEVEL, this);
        }

        #region Public for API

        /// <summary>
        /// Builds an entry with no child list and queues it, replacing any cached entry with the
        /// same id; nothing is written until Save runs.
        /// </summary>
        public void AddEntry(string parent, string id, string json)
        {
            FSLogger.Debug("parent:{0}, id:{1}, json:{2}".Translate(parent, id, json));
            Entry entry = new Entry(id, parent, null, json);
            InsertDB(entry);
        }

        protected Entry Item(string id)
        {
            if (string.IsNullOrWhiteSpace(id))
            {
                FSLogger.Debug("id is null");
                return dummy;
            }

            Entry entry = GetData(id);
            if (entry == null)
            {
                FSLogger.Debug("Can't find the key entry class ");
                return dummy;
            }
            else
                return entry;
        }

        /// <summary>
        /// Replaces the whole data string of the entry, creating it when the id is unknown; with
        /// save false the write stays queued until a later Save.
        /// </summary>
        public void Set(string id, string values, bool save)
        {
            //old
            Entry entry = GetData(id);

            //new
            if (entry == null)
            {
                entry = new Entry(id, null, null, values);
                FSLogger.Debug("Set New:{0}".Translate(id));

            }
            else
            {
                entry.Data = values;
            }
            
            InsertDB(entry);
            if (save)
            {
                Save();
            }
        }

        /// <summary>
        /// Merges one key into the entry's JSON object. For example, data {"a":"1"} with key b and
        /// value 2 becomes {"a":"1","b":"2"}. Empty data starts a new single-key object.
        /// </summary>
        public void Set(string id, string key, string value, bool save)
        {
            FSLogger.Debug("API Set  ID:{0}, KEY:{1}, VALUE:{2}".Translate(id, key, value));
            
            Entry entry = GetData(id);
            if (entry == null)
            {
                entry = new Entry(id, null, null, null); 
                FSLogger.Debug("Set New:{0}".Translate(id));
            }
            
            //old
            FSLogger.Debug("old entry.json : {0}{1}".Translate(entry.Data == null ? " NULL" : " NOT NULL = ", entry.Data));
            if (!string.IsNullOrEmpty(entry.Data))
            {
                JsonNode rootNode = null;
                try
                {
                    rootNode = JsonNode.Parse(entry.Data);
                }
                catch (global::System.Text.Json.JsonException)
                {
                }
                // When the data is not a JSON object (for example the literal "null", an array or
                // plain text), it is replaced with a single-key object.
                if (!(rootNode is JsonObject))
                {
                    FSLogger.Debug("Json node is null");

                    Dictionary<string, string> data = new Dictionary<string, string>();
                    data.Add(key, value);
                    entry.Data = JsonMap.Serialize(data);
                }
                else
                {
                    // The stored node's JSON text is compared with the raw value, and the key is
                    // rewritten when they differ.
                    if (rootNode[key] == null || rootNode[key].ToJsonString() != value)
                    {
                        rootNode[key] = value;
                        entry.Data = rootNode.ToJsonString();
                    }
                }

                FSLogger.Debug("{0} {1}".Translate(entry.Data, value));
            }
            else
            {
                Dictionary<string, string> data = new Dictionary<string, string>();
                data.Add(key, value);
                entry.Data = JsonMap.Serialize(data);
            }

            //new
            FSLogger.Debug("new entry.json : {0}{1}".Translate(entry.Data == null ? " NULL" : " NOT NULL = ", entry.Data));
            InsertDB(entry);
            if (save)
            {
                Save();
            }
        }

        /// <summary>
        /// Makes the given ids the full child list of id. Each child is created or re-parented to
        /// id and queued, and the parent's Childs becomes the ids joined by commas, so
        /// ["a","b","a"] gives "a,b" and an empty list gives an empty string. Ids must not contain
        /// commas, because GetChild splits on them.
        /// </summary>
        public bool SetChilds(string id, List<string> childList, bool save)
        {
            using (new CheckTime("SetChilds " + id))
            {
                string s = "";
                // Distinct keeps the first occurrence of each id in list order; duplicates are
                // only reported in debug mode and then dropped.
                var res = childList.Distinct();
                if (FSSystemProperty.IsDebugMode && childList.Count != res.Count())
                {
                    FSLogger.Error("{0}".Translate(id));
                    foreach (string child in childList)
                    {
                        FSLogger.Error("{0}".Translate(child));
                    }
                    FSLogger.Exception(new Exception("Duplicated child"));
                }

                foreach (String child in res)
                {
                    Entry newEntry = GetData(child);
                    if (newEntry == null)
                    {
                        newEntry = new Entry(child, id, null, null);
                        FSLogger.Info("New Child {0} of {1}".Translate(child, id));
                    }
                    else
                    {
                        newEntry.Parent = id;
                    }

                    if (string.IsNullOrEmpty(s))
                        s = child;
                    else
                        s = s + "," + child;

                    InsertDB(newEntry);
                }

                if (id.Contains("ONNOW"))
                {
                    FSLogger.Error("{0}, {1}".Translate(id, s));
                }
                else
                {
                    FSLogger.Debug("{0}, {1}".Translate(id, s));
                }

                Entry parent = GetData(id);
                if (parent == null)
                {
                    parent = new Entry(id, null, s, null);
                }
                else
                {
                    parent.Childs = s;
                }

                InsertDB(parent);

                if (save)
                {
                    Save();
                }
            }
            return true;
        }

        /// <summary>
        /// Returns false when the entry is unknown, has no data, or the key's value is missing or
        /// empty; value is only assigned on success.
        /// </summary>
        public bool Get(string id, string key, ref string value)
        {
            FSLogger.Debug("GET id:{0}, key:{1}".Translate(id, key));
            Entry entry = GetData(id);
            if (entry == null)
            {
                return false;
            }
            else if (string.IsNullOrEmpty(entry.Data))
            {
                return false;
            }            

            string[] keys = { key };
            using (JsonMap map = new JsonMap())
            {
                map.Parse(entry.Data);
                foreach (string k in keys)
                {
                    string res = map.GetValueStr(map.GetNode(k));
                    FSLogger.Debug("PARSING: {0}  by id:{1}, key:{2}, data:{3}".Translate(k, id, key, res));
                    if (res != null && res != "")
                    {
                        value = res;
                        return true;
                    }
                }
            }
            return false;
        }

        public string Data(string id)
        {
            Entry entry = Item(id);
            return entry.Data;
        }

        public List<string> Childs(string id)
        {
            using (new CheckTime("Childs"))
            {
                return GetChild(id);
            }
        }

        /// <summary>
        /// False for ids queued for deletion as well as unknown ones, because GetData returns null
        /// for both.
        /// </summary>
        public bool Check(string id)
        {
            return (GetData(id) != null) ? true : false;
        }

        /// <summary>
        /// Removes the subtree depth first. Children are removed with fromParent true, so only the
        /// top item edits its parent's child list, and that list is rewritten once rather than per
        /// descendant.
        /// </summary>
        private void RemoveItem(string id, bool fromParent, bool saveToDB = true)
        {
            FSLogger.Debug("API RemoveItem id:{0}, {1}".Translate(id, fromParent ? "T" : "F"));
            List<string> list = Childs(id);
            if (list != null)
            {
                foreach (string child in list)
                {
                    RemoveItem(child, true, saveToDB);
                }
            }

            DeleteItem(id, fromParent, saveToDB);
        }

        /// <summary>
        /// The action runs on the save thread after the next batch is written, but only when
        /// saveNow is true; otherwise it is dropped and the deletes wait for a later Save.
        /// </summary>
        public void Remove(string id, bool saveNow, Action action = null)
        {
            FSLogger.Info("API Remove ID: {0}, save: {1}".Translate(id, saveNow ? "T" : "F"));
            RemoveItem(id, false);
            if (saveNow)
            {
                Save(action);
            }
        }

        /// <summary>
        /// Returns true when the entry has no parent, and also when the id is unknown, because a
        /// missing entry yields a null parent.
        /// </summary>
        public bool Parent(string key)
        {
            string parent = GetData(key)?.Parent;
            return string.IsNullOrWhiteSpace(parent);
        }

        /// <summary>
        /// Lists root ids. The id set comes straight from the table, so queued inserts that are not
        /// yet saved are missing, while each parent check may come from memory. Returns null when
        /// the table has no rows.
        /// </summary>
        public List<string> Keys()
        {
            List<string> list = new List<string>();
            List<Entry> entryList = GetAllData();
            if (entryList == null)
            {
                FSLogger.Error("previewdb empty");
                return null;
            }

            foreach (Entry entry in entryList)
            {
                if (Parent(entry.Id))
                {
                    list.Add(entry.Id);
                }
            }

            return list;
        }

        /// <summary>
        /// Builds a text dump of every table row and of the size of each file in the previewdb data
        /// directory.
        /// </summary>
        public string DebugInfo(ref StreamWriter writer)
        {
            List<Entry> entryList = null;
            string text = "# PreviewManagerCache BEGIN \n";
            entryList = GetAllData();
            if (entryList != null)
            {
                foreach (Entry entry in entryList)
                {
                    text += $" {entry.Id} : {entry.Parent} : {entry.Data} \n";
                }
            }

            var files = global::System.IO.Directory.GetFiles(DB.PATH_DATA + "previewdb", "*");
            foreach (var file in files)
            {
                global::System.IO.FileInfo info = new FileInfo(file);
                text += $"{file}:{info.Length}\n";
            }
            text += "-----------------\n";

            text += "# PreviewManagerCache END\n";
            return text;
        }

        #endregion


        #region DB

        public static readonly string TableName = "preview";

        /// <summary>
        /// Name of the index created on the parent column.
        /// </summary>
        public static readonly string ParentID = "parentid";
        
        /// <summary>
        /// Versions cycle through 1 to 5000, so a pending entry never gets the value zero that
        /// marks it as evictable.
        /// </summary>
        private static readonly int MaxTile = 5000;

        /// <summary>
        /// A Version of zero means the entry matches the table, either because it was read from
        /// there or because its last queued insert was written. Any other value means a write is
        /// still pending.
        /// </summary>
        internal class Entry : DataBase
        {
            public string Data { get; set; } = null;

            public string Childs { get; set; } = null;

            public int Version { get; set; } = 0;

            public Entry(string id, string parent, string childs, string data)
            {
                this.Id = id;
                this.Parent = parent;
                this.Childs = childs;
                this.Data = data;
            }

            public Entry()
            {
            }

            ~Entry()
            {
            }

            /// <summary>
            /// Clears the version only when it still equals the version stamped by the insert being
            /// confirmed. If a newer insert restamped the entry meanwhile, it stays pending until
            /// its own batch runs.
            /// </summary>
            public void CheckVersion(int version)
            {
                if (version == this.Version)
                {
                    this.Version = 0;
                }
            }
        }

        internal class FieldName : FieldNameBase
        {
            public FieldName()
            {
            }
            internal static readonly string Childs = "Childs";
            internal static readonly string Data = "Data";
        }

        /// <summary>
        /// Creates the table only when CheckTable reports it missing; the drop that comes first
        /// clears whatever is left under that name. Id is the unique key and parent is indexed.
        /// </summary>
        public void CreateTable()
        {
            if (!this.db.CheckTable(TableName))
            {
                this.db.DropTable(TableName);

                Dictionary<string, string> condition = new Dictionary<string, string>();
                condition.Add(FieldNameBase.Id, "TEXT UNIQUE");
                condition.Add(FieldNameBase.Parent, "TEXT");
                condition.Add(FieldName.Childs, "TEXT");
                condition.Add(FieldName.Data, "TEXT");

                this.db.CreateDBTable(TableName, condition, FieldNameBase.Id);
                this.db.CreateIndex(TableName, ParentID, FieldNameBase.Parent);
            }
        }
        
        private int GetVersion()
        {
            // The post-increment is overwritten by the assignment, so the result is the old value
            // mod MaxTile plus one: 0 gives 1, 4999 gives 5000, and 5000 wraps to 1.
            entryVersion = (entryVersion++ % MaxTile) + 1;
            return entryVersion;
        }

        /// <summary>
        /// Forcing the entry into memory even in low-memory mode keeps the unsaved value readable,
        /// since the table still holds the old row until the batch runs.
        /// </summary>
        private void InsertDB(Entry entry)
        {
            lock (entryLock)
            {
                entry.Version = GetVersion();
                if (entries.ContainsKey(entry.Id))
                {
                    entries[entry.Id] = entry;
                }
                else
                {
                    AddEntryToMemory(entry, true);
                }
            }

            Dictionary<string, string> data = new Dictionary<string, string>();
            data.Add(FieldNameBase.Id, entry.Id);
            data.Add(FieldNameBase.Parent, entry.Parent);
            data.Add(FieldName.Childs, entry.Childs);
            data.Add(FieldName.Data, entry.Data);
            data.Add(ControlCoBADB.MultiParam.COMMAND, "Insert");
            // The version is captured now so the callback confirms only this write, not a newer
            // write of the same entry.
            var v = entry.Version;
            Action act = () =>
            {
                lock (entryLock)
                {
                    if (entries.ContainsKey(entry.Id))
                    {
                        entries[entry.Id].CheckVersion(v);
                    }
                }
            };

            lock (commandLock)
            {
                commands.Add(data);
                // Re-inserting an id that was queued for deletion must take it off removeList, or
                // GetFromMemory would keep hiding it.
                removeList.RemoveAll(item => item == entry.Id);
                actions.Add(act);
            }
        }

        /// <summary>
        /// Pending entries survive ClearMemory, and queued commands stay queued, so the next batch
        /// can write them into the new empty table.
        /// </summary>
        public void ClearDB()
        {
            this.db.DropTable(TableName);
            ClearMemory();
            this.CreateTable();
        }

        private void DeleteItem(string id, bool fromParent, bool saveToDB)
        {
            FSLogger.Debug("DeleteItem id:{0}".Translate(id));
            // "NONE" tells "not in memory" apart from a cached entry whose parent is null; only
            // the first case falls back to GetData.
            string parent = "NONE";
            lock (entryLock)
            {
                if (entries.ContainsKey(id))
                {
                    parent = entries[id].Parent;
                    entries[id] = null;
                    entries.Remove(id);
                }
            }
                        
            if (parent == "NONE")
            {
                var e = GetData(id);
                parent = e?.Parent;
            }
            
            FSLogger.Debug("{0}".Translate(parent ?? "null" ));
            // SetChilds rewrites the parent's list without this id and also queues an insert for
            // each remaining sibling.
            if (!fromParent && !string.IsNullOrEmpty(parent))
            {
                List<string> list = GetChild(parent);
                list.RemoveAll(item => item == id);
                SetChilds(parent, list, false);
            }

            // With saveToDB false the entry only leaves memory; the table row and removeList are
            // left as they are.
            if (!saveToDB )
                return;

            Dictionary<string, string> data = new Dictionary<string, string>();
            data.Add(FieldNameBase.Id, id);
            data.Add(ControlCoBADB.MultiParam.COMMAND, "Delete");
            lock (commandLock)
            {
                commands.Add(data);
                removeList.Add(id);
            }
        }

        public PreviewManagerDBCache.Entry GetData(string id)
        {
            bool res;
            Entry entry;
            res = GetFromMemory(id, out entry);
            // A true result with a null entry means the id is queued for deletion, so null is
            // returned without reading the table.
            if (res)
            {
                return entry;
            }

            List<Dictionary<string, string>> dic = this.db.GetData(TableName, id);
            if (dic == null || dic.Count == 0)
            {
                return null;
            }

            entry = new Entry(dic[0][FieldNameBase.Id], dic[0][FieldNameBase.Parent], dic[0][FieldName.Childs], dic[0][FieldName.Data]);
            if (entry.Data != null && !entry.Data.StartsWith("{"))
            {
                FSLogger.Info("{0} => {1}".Translate(id, entry.Data));
            }
            
            // Rows read from the table are cached unless memory is low, with version zero, so
            // ClearMemory may evict them.
            AddEntryToMemory(entry);
            FSLogger.Debug("Return from DB {0}".Translate(id));
            return entry;
        }

        /// <summary>
        /// Reads only the table and does not cache; queued unsaved changes are not reflected.
        /// Returns null rather than an empty list when there are no rows.
        /// </summary>
        public List<Entry> GetAllData()
        {
            List<Dictionary<string, string>> dic = this.db.GetAllData(TableName);
            List<Entry> list = new List<Entry>();
            if (dic == null || dic.Count == 0)
            {
                return null;
            }

            foreach (Dictionary<string, string> d in dic )
            {
                list.Add(new Entry(d[FieldNameBase.Id], d[FieldNameBase.Parent], d[FieldName.Childs], d[FieldName.Data]));
            }

            return list;
        }

        /// <summary>
        /// Never returns null: unknown ids, ids queued for deletion and entries with empty Childs
        /// all give an empty list. Commands queued but not yet saved are seen through the memory
        /// copy.
        /// </summary>
        public List<string> GetChild(string id)
        {
            string token = "";
            List<string> entries = new List<string>();

            bool res;
            Entry entry;
            res = GetFromMemory(id, out entry);
            if (res)
            {
                token = entry?.Childs;
            }
            else
            {
                List<Dictionary<string, string>> dic = this.db.GetData(TableName, id);
                if (dic == null || dic.Count == 0)
                {
                    return entries;
                }

                entry = new Entry(dic[0][FieldNameBase.Id], dic[0][FieldNameBase.Parent], dic[0][FieldName.Childs], dic[0][FieldName.Data]);
                AddEntryToMemory(entry);
                token = dic[0][FieldName.Childs];
            }
            FSLogger.Debug("{0}, {1}".Translate(id, token));

            if (string.IsNullOrEmpty(token))
            {
                return entries;
            }

            string[] result = token.Split(',');
            foreach (string s in result)
            {
                entries.Add(s);
            }

            return entries;
        }

        /// <summary>
        /// Queues the optional callback and wakes the save thread. Callers that come while a signal
        /// is already pending only add their callback, which runs with the same batch.
        /// </summary>
        public void Save(Action action = null)
        {
            lock (commandLock)
            {
                if (action != null)
                {
                    actions.Add(action);
                }
                if (needToSave)
                {
                    return;
                }
                needToSave = true;
                sem.Release();
            }
        }

        /// <summary>
        /// Takes the queued commands and callbacks under commandLock, then writes and runs them
        /// outside it, so writers are not blocked during the database call.
        /// </summary>
        private void SaveLater()
        {
            FSThread.SetName("PMSave");
            while (!escape)
            {
                sem.WaitOne();
                List<Dictionary<string, string>> list = null;
                List<Action> actions = null;
                lock (commandLock)
                {
                    list = new List<Dictionary<string, string>>(commands);
                    commands.Clear();
                    actions = new List<Action>(this.actions);
                    this.actions.Clear();
                    // Reset inside the lock, so a Save arriving after the batch is taken signals
                    // again and its commands go into the next batch.
                    needToSave = false;
                }

                this.db.ExecuteMulti(TableName, list);
                FSLogger.Debug("{0}".Translate(actions.Count));
                // Callbacks run only after the batch is written: version confirmations from
                // InsertDB first clear pending entries, and caller actions see the saved state.
                foreach (Action act in actions)
                {
                    act.Invoke();
                }

                // The pause lets commands that arrive meanwhile gather into the next batch.
                Thread.Sleep(100);
            }
        }

        #endregion DB

        #region Memory Management
        /// <summary>
        /// Evicts only entries whose version is zero. Pending entries stay, because a table read
        /// would return the old row until their batch is written.
        /// </summary>
        public void ClearMemory()
        {
            lock (entryLock)
            {
                int removed = 0;
                List<string> keys = new List<string>(entries.Keys);

                foreach (string key in keys)
                {
                    if (entries[key].Version == 0)
                    {
                        entries[key] = null;
                        entries.Remove(key);
                        removed++;
                    }
                }

                FSLogger.Debug("remove: {0}".Translate(removed));
            }
        }

        public void RemoveFromMemroy(string id)
        {
            FSLogger.Debug(id);

            // With saveToDB false, nothing is deleted from the table, and with fromParent true the
            // parent child list is left as it is.
            RemoveItem(id, true, false);
        }

        /// <summary>
        /// A low or critical memory level stops caching of table reads and evicts saved entries;
        /// any other value turns caching back on.
        /// </summary>
        public void OnChange(FSConfigAdapter.IntKey key, int changedValue)
        {
            FSLogger.Info("Config Changed : key[%s1] value[%d1]", changedValue, FSLogger.GetEnumName(key));
            switch (key)
            {
                case FSConfigAdapter.IntKey._COBA_MEM_LEVEL:
                    if (changedValue == (int)CPSStatus.GCConfiguration.CPS_MEMORY_WARNING_LEVEL_LOW ||
                        changedValue == (int)CPSStatus.GCConfiguration.CPS_MEMORY_WARNING_LEVEL_CRITICAL)
                    {
                        lowMemory = true;
                        ClearMemory();
                    }
                    else
                    {
                        lowMemory = false;
                    }
                    break;
            }
        }

        /// <summary>
        /// Does not replace an entry already cached; InsertDB replaces existing entries itself
        /// before calling this for new ids.
        /// </summary>
        private void AddEntryToMemory(Entry entry, bool force = false)
        {
            if (lowMemory && !force)
            {
                return;
            }
            FSLogger.Debug("AddEntryToMemory: {0}".Translate(entry.Id));
            lock (entryLock)
            {
                if (!entries.ContainsKey(entry.Id))
                {
                    entries.Add(entry.Id, entry);
                }
            }
        }

        /// <summary>
        /// Has three outcomes: true with an entry when cached, true with null when the id is queued
        /// for deletion, and false when the caller should read the table.
        /// </summary>
        private bool GetFromMemory(string id, out Entry entry)
        {
            entry = null;
            lock (entryLock)
            {
                if (entries.ContainsKey(id))
                {
                    FSLogger.Debug("Return from Memory {0}".Translate(id));
                    entry = entries[id];
                    return true;
                }

            }

            lock (commandLock)
            {
                if (removeList.Contains(id))
                {
                    FSLogger.Debug("{0} is removed from memory".Translate(id));
                    return true;
                }
            }

            return false;
        }
        #endregion Memory Management

    }
}
