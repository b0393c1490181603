/*
 * Gives data access to one SQLite table for each entity type T, with an optional in-memory cache
 * that writes keep in step. Initialize makes sure the table exists once per database path and
 * table type. ExecuteQuery and ExecuteNonQuery run SQL built by the query-string helpers on the
 * connection a ControlDBHandler supplies. Alloc, Update and Delete retry a failing SQLite call up
 * to six times and then mirror the change into the cache if one exists. Most read methods serve
 * from the cache when it is enabled and otherwise query the database, and the cache holds rows
 * only after EnableCache or LoadAllCaches has filled it.
 */
using System;
using System.IO;
using System.Linq;
using SQLite;
using System.Threading;
using System.Collections.Generic;


namespace Tizen.TV.Service.CoBA.Common
{
    /// <summary>
    /// T must derive from TableBase and have a parameterless constructor, which Alloc uses to
    /// create empty rows. Every built SQL string takes the table name from the class name of T.
    /// </summary>
    public class ControlDB<T> where T : TableBase, new()
    {
        // Initialized DB paths
        static List<string> initializedPath = new List<string>();

        // Cache fot TableBase
        ControlDBCache<T> dbCache = null;

        // ControlDB Signletone
        static readonly Lazy<ControlDB<T>> instance = new Lazy<ControlDB<T>>(() => CreateInstanceOfT());

        /// <summary>
        /// DataBase Constructors
        /// </summary>
        public ControlDB(bool bCache = false, bool bForceCreateTable = false)
        {
            FSLogger.InfoC("[START][Cache(%s1)][Force CreateTable(%s2)] ControlDB(%s3): %s4", s1: bCache ? "T" : "F", s2: bForceCreateTable ? "T" : "F", s3: typeof(T).Name, s4: CCDB.PATH);

            // Runs before the cache is set up, so the table check has happened by the time any
            // caller can use this instance.
            Initialize(bForceCreateTable);

            if (bCache)
            {
                // The cache starts empty here. Nothing is loaded from the database until
                // EnableCache or LoadAllCaches runs, so cached reads before then return only what
                // the cache holds.
                dbCache = new ControlDBCache<T>();
            }

            FSLogger.InfoC("[END][Cache(%s1)][Force CreateTable(%s2)] ControlDB(%s3): %s4", s1: bCache ? "T" : "F", s2: bForceCreateTable ? "T" : "F", s3: typeof(T).Name, s4: CCDB.PATH);
        }

        public static void CreateTable()
        {
            // Opens a short-lived connection of its own rather than using a handler's connection.
            // The using block disposes it once the table call returns.
            using (var cccDB = new SQLiteConnection(CCDB.PATH, true))
            {
                // The result (created or migrated) is only logged. An existing table is not
                // dropped.
                CreateTableResult result = cccDB.CreateTable<T>();
                FSLogger.InfoC("[%s1] CreateTable: %s2, %s3", s1: typeof(T).Name, s2: FSLogger.GetEnumName(result), s3: CCDB.PATH);
            }
        }

        /// <summary>
        /// Database
        /// </summary>
        public static void Initialize(bool bForceCreateTable = false)
        {
            FSLogger.InfoC("[START %s1][Force CreateTable(%s2)] Initialize CreateDB: %s3", s1: typeof(T).Name, s2: bForceCreateTable ? "T" : "F", s3: CCDB.PATH);

            // A path already seen for this T makes the call a no-op, so the constructor and
            // CreateInstanceOfT can both call Initialize without creating the table twice.
            if (initializedPath.Contains(CCDB.PATH))
            {
                FSLogger.InfoC("[END %s1][Force CreateTable(%s2)] CreateDB is already initialized: %s3", s1: typeof(T).Name, s2: bForceCreateTable ? "T" : "F", s3: CCDB.PATH);
            }
            else
            {
                // The path is recorded before the table work below runs.
                initializedPath.Add(CCDB.PATH);

                if (bForceCreateTable)
                {
                    CreateTable();
                }
                else
                {
                    FileInfo fileInfo = new FileInfo(CCDB.PATH);
                    // The table is created only when the file is missing or zero bytes long. With
                    // a non-empty file the table for T is assumed to exist, and ExecuteQuery turns
                    // a later "no such table" error into an empty list.
                    if (!fileInfo.Exists || fileInfo.Length == 0)
                    {
                        FSLogger.InfoC("[%s1][Force CreateTable(%s2)] No DB File(%s3)", s1: typeof(T).Name, s2: bForceCreateTable ? "T" : "F", s3: CCDB.PATH);
                        CreateTable();
                    }
                    else
                    {
                        FSLogger.InfoC("[%s1][Force CreateTable(%s2)] DB exist(%d1). Skip CreateTable: %s3", s1: typeof(T).Name, s2: bForceCreateTable ? "T" : "F", d1: fileInfo.Length, s3: CCDB.PATH);
                    }
                }

                FSLogger.InfoC("[END %s1][Force CreateTable(%s2)] Initialized CreateDB: %s3", s1: typeof(T).Name, s2: bForceCreateTable ? "T" : "F", s3: CCDB.PATH);
            }
        }

        static ControlDB<T> CreateInstanceOfT()
        {
            Initialize();
            // The Lazy factory for instance; it runs Initialize first so the table check precedes
            // construction.
            return Activator.CreateInstance(typeof(ControlDB<T>), nonPublic: true) as ControlDB<T>;
        }

        public bool HasCache()
        {
            return this.dbCache != null;
        }

        public void EnableCache(ControlDBHandler handler)
        {
            // With no cache yet, a new one is created. An existing cache is emptied instead, so
            // rows are never loaded on top of stale entries.
            if (this.dbCache == null)
            {
                this.dbCache = new ControlDBCache<T>();
            }
            else
            {
                this.dbCache.ClearCache();
                FSLogger.DebugC("[SQLiteDB(%s1) Debug] Cache is cleared", s1: typeof(T).Name);
            }

            // Fills the cache from a full SELECT of the table using the handler's connection.
            this.LoadAllCaches(handler);
            FSLogger.InfoC("[SQLiteDB(%s1) Info] Cache is enabled", s1: typeof(T).Name);
        }

        public void DisableCache()
        {
            if (this.dbCache != null)
            {
                this.dbCache.ClearCache();
                // Setting the field to null sends every later read back to the database.
                this.dbCache = null;
                FSLogger.DebugC("[SQLiteDB(%s1) Debug] Cache is cleared", s1: typeof(T).Name);
            }

            FSLogger.InfoC("[SQLiteDB(%s1) Info] Cache is disabled", s1: typeof(T).Name);
        }

        public void LoadAllCaches(ControlDBHandler handler)
        {
            // Without a cache there is nothing to fill. The failure is only logged and no
            // exception is raised.
            if (this.dbCache == null)
            {
                FSLogger.ErrorC("[SQLiteDB(%s1) Error] LoadAllCaches is failed", s1: typeof(T).Name);
                return;
            }

            using (CheckTime checkTime = new CheckTime("LoadAllCaches " + typeof(T).Name))
            {
                // Adds every row of the table to the cache without clearing it first.
                // ReloadAllCaches clears before calling this.
                this.dbCache.AddCaches(this.ExecuteQuery(handler, this.GetQueryString()));
            }
        }

        public void ReloadAllCaches(ControlDBHandler handler)
        {
            if (this.dbCache == null)
            {
                FSLogger.ErrorC("[SQLiteDB(%s1) Error] ReloadAllCaches is failed", s1: typeof(T).Name);
                return;
            }

            // Clearing first keeps rows deleted in the database from surviving in the cache after
            // the reload.
            this.dbCache.ClearCache();
            this.LoadAllCaches(handler);
            FSLogger.InfoC("[SQLiteDB(%s1) Info] Cache is reloaed", s1: typeof(T).Name);
        }

        public void ClearCache()
        {
            if (this.dbCache == null)
            {
                FSLogger.ErrorC("[SQLiteDB(%s1) Error] ClearCache is failed", s1: typeof(T).Name);
                return;
            }

            this.dbCache.ClearCache();
            FSLogger.InfoC("[SQLiteDB(%s1) Info] Cache is cleared", s1: typeof(T).Name);
        }

        public string GetQueryString()
        {
            // For a T named Foo this yields SELECT * FROM Foo. The other builders append to it.
            return $"SELECT * FROM {typeof(T).Name}";
        }

        public string GetQueryStringWithTable(string tableName)
        {
            return $"SELECT * FROM {tableName}";
        }

        public string GetQueryString(int id)
        {
            // For id 7 this yields SELECT * FROM Foo Where UID="7".
            return $"{GetQueryString()} Where UID=\"{id}\"";
        }

        public string GetQueryStringWithTable(string tableName, int id)
        {
            return $"{GetQueryStringWithTable(tableName)} Where UID=\"{id}\"";
        }

        public string GetQueryStringWithTable(string tableName, string id)
        {
            // Embedded double quotes are doubled so the value stays inside its quotes. For example
            // a"b becomes "a""b".
            return $"{GetQueryStringWithTable(tableName)} Where UID=\"{id?.Replace("\"", "\"\"")}\"";
        }

        public string GetQueryString(string key, string value)
        {
            // The key goes in verbatim as a column name. Only the value is quoted and escaped.
            return $"{GetQueryString()} Where {key}=\"{value?.Replace("\"", "\"\"")}\"";
        }

        public string GetQueryString(string key, int value)
        {
            // The integer value is written unquoted, e.g. key parentUID and 4 give Where
            // parentUID=4.
            return $"{GetQueryString()} Where {key}={value}";
        }

        public string GetWhereInQueryString(string key, string values)
        {
            // values is inserted verbatim. The caller supplies either a comma-separated list such
            // as 3, 5, 8 or a list of ? placeholders to be bound later.
            return $"{GetQueryString()} Where {key} IN({values})";
        }

        public string GetJoinQueryString(string joinTableName)
        {
            // Keeps only the rows of T whose entityUID equals the UID of some row in the join
            // table, and selects only the columns of T.
            return $"SELECT {typeof(T).Name}.* FROM {typeof(T).Name} INNER JOIN (SELECT * FROM {joinTableName}) AS tmpJoinTable ON {typeof(T).Name}.entityUID = tmpJoinTable.UID";
        }

        public string GetJoinQueryString(string joinTableName, string key, string value)
        {
            // The value is inserted without quotes or escaping, so the caller passes it already in
            // SQL form.
            return $"SELECT {typeof(T).Name}.* FROM {typeof(T).Name} INNER JOIN (SELECT * FROM {joinTableName} WHERE {key} = {value}) AS tmpJoinTable ON {typeof(T).Name}.entityUID = tmpJoinTable.UID";
        }

        public string GetJoinQueryString(string joinTableName, string key, int value)
        {
            return $"SELECT {typeof(T).Name}.* FROM {typeof(T).Name} INNER JOIN (SELECT * FROM {joinTableName} WHERE {key} = {value}) AS tmpJoinTable ON {typeof(T).Name}.entityUID = tmpJoinTable.UID";
        }

        public string GetDeleteQueryString()
        {
            return $"DELETE FROM {typeof(T).Name}";
        }

        public string GetDeleteQueryString(string key, string value)
        {
            // The value is quoted and its double quotes doubled, in the same way as the select
            // builders.
            return $"{GetDeleteQueryString()} WHERE {key}=\"{value?.Replace("\"", "\"\"")}\"";
        }

        public string GetDeleteQueryString(string key, int value)
        {
            return $"{GetDeleteQueryString()} WHERE {key}={value}";
        }

        public string GetDeleteWhereInQueryString(string key, string values)
        {
            return $"{GetDeleteQueryString()} Where {key} IN({values})";
        }

        public List<T> ExecuteQuery(ControlDBHandler handler, string sqlCommandText, params object[] args)
        {
            List<T> result;
            try
            {
                // Runs on the handler's connection, so all calls made with one handler share its
                // connection.
                var sqlCommand = new SQLiteCommand(handler.Handle()) { CommandText = sqlCommandText };
                foreach (var arg in args)
                {
                    // Each argument binds in order to the next ? placeholder in the text.
                    // JoinList(uidList) relies on this to pass its UIDs.
                    sqlCommand.Bind(arg);
                }
                FSLogger.DebugC("ExecuteDBCommand SqlCommandText:%s1", s1: sqlCommand.CommandText);
                result = sqlCommand.ExecuteQuery<T>();
            }
            catch (SQLiteException e)
            {
                FSLogger.ErrorC("Exception occur : %s1", s1: e.Message);
                FSLogger.ErrorC("During execute : %s1", s1: sqlCommandText);

                // A missing table, which can happen when Initialize skipped CreateTable for a
                // non-empty file, is treated as having no rows. Every other SQLite error is logged
                // and thrown again.
                if (e.Result == SQLite3.Result.Error && e.Message.Contains("no such table"))
                {
                    return new List<T>();
                }

                throw e;
            }
            
            return result;
        }

        public int ExecuteNonQuery(ControlDBHandler handler, string sqlCommandText)
        {
            // Returns the affected-row count from SQLite. Unlike the write methods below, there is
            // no retry or catch here.
            var sqlCommand = new SQLiteCommand(handler.Handle()) { CommandText = sqlCommandText };
            FSLogger.DebugC("ExecuteNonQuery SqlCommandText:%s1", s1: sqlCommand.CommandText);
            return sqlCommand.ExecuteNonQuery();
        }

        public int Alloc(ControlDBHandler handler)
        {
            using (CheckTime checkTime = new CheckTime("Alloc"))
            {
                // A fresh row with default values. Its UID is read back after the insert, so the
                // result relies on the insert filling UID on this object.
                var row = new T();
                int rowNum = 0;

                int i = 0;
                while (true)
                {
                    try
                    {
                        // Trace of the retry: each failure sets rowNum to -1, logs the current
                        // count and raises i. The sixth failure makes i 6 and is thrown, so the
                        // insert runs at most six times with a 10 ms pause between attempts.
                        rowNum = handler.Handle().Insert(row);
                    }
                    catch (Exception e)
                    {
                        rowNum = -1;
                        FSLogger.ErrorC("Exception : %s1 Retry : %d1", s1: e.Message, d1: i++);

                        if (i > 5)
                        {
                            throw e;
                        }

                        Thread.Sleep(10);
                    }

                    // Any result of zero or more, including zero, counts as success and ends the
                    // loop.
                    if (rowNum > -1)
                    {
                        break;
                    }
                }

                // Reached only after a successful insert, so the cache never holds a row that
                // failed to insert.
                this.dbCache?.AddCache(row);

                return row.UID;
            }
        }

        public int Alloc(ControlDBHandler handler, T data)
        {
            using (CheckTime checkTime = new CheckTime("Alloc with T (" + typeof(T).Name + ")"))
            {
                int rowNum = 0;
                int i = 0;
                while (true)
                {
                    try
                    {
                        // Inserts the caller's object itself, with the same six-attempt retry as
                        // the other Alloc.
                        rowNum = handler.Handle().Insert(data);
                    }
                    catch (Exception e)
                    {
                        rowNum = -1;
                        FSLogger.ErrorC("Exception : %s1 Retry : %d1", s1: e.Message, d1: i++);

                        if (i > 5)
                        {
                            throw e;
                        }

                        Thread.Sleep(10);
                    }

                    if (rowNum > -1)
                    {
                        break;
                    }
                }

                // The same object instance the caller passed is stored in the cache. The UID it
                // returns is read from that object after the insert.
                this.dbCache?.AddCache(data);

                return data.UID;
            }
        }

        public void Update(ControlDBHandler handler, T data)
        {
            using (CheckTime checkTime = new CheckTime($"[ControlDB Perf] [T ({typeof(T).Name})] Update: UID ({data.UID})"))
            {
                int updatedCount = 0;
                int i = 0;
                while (true)
                {
                    try
                    {
                        // Updates by primary key with the same six-attempt retry. A count of zero
                        // (no row matched) still ends the loop as a success.
                        updatedCount = handler.Handle().Update(data);
                    }
                    catch (Exception e)
                    {
                        updatedCount = -1;
                        FSLogger.ErrorC("Exception : %s1 Retry : %d1", s1: e.Message, d1: i++);

                        if (i > 5)
                        {
                            throw e;
                        }

                        Thread.Sleep(10);
                    }

                    if (updatedCount > -1)
                    {
                        break;
                    }
                }
                FSLogger.DebugC("[ControlDB Debug] [T (%s1)] Updated Data Count (%d1)", s1: typeof(T).Name, d1: updatedCount);
            }

            // Runs after the timed block whatever updatedCount was, so the cache is updated even
            // when no database row matched.
            this.dbCache?.UpdateCache(data);
        }

        public bool Delete(ControlDBHandler handler, string id)
        {
            // Convert.ToInt32 throws FormatException for non-numeric text and turns null into 0.
            return this.Delete(handler, Convert.ToInt32(id));
        }

        public bool Delete(ControlDBHandler handler, int id)
        {
            int deletedResult = 0;

            using (CheckTime checkTime = new CheckTime($"[ControlDB Perf] [T ({typeof(T).Name})] Delete: UID ({id})"))
            {
                int i = 0;
                while (true)
                {
                    try
                    {
                        // Deletes by primary key. The result is the number of rows removed, 0 when
                        // no row has that UID.
                        deletedResult = handler.Handle().Delete<T>(id);
                    }
                    catch (Exception e)
                    {
                        deletedResult = -1;
                        FSLogger.ErrorC("Exception : %s1 Retry : %d1", s1: e.Message, d1: i++);

                        if (i > 5)
                        {
                            throw e;
                        }

                        Thread.Sleep(10);
                    }

                    if (deletedResult > -1)
                    {
                        break;
                    }
                }
                FSLogger.DebugC("[ControlDB Debug] [T (%s1)] Deleted Data Count (%d1)", s1: typeof(T).Name, d1: deletedResult);
            }

            // The cache entry is removed only when the database actually deleted a row.
            if (deletedResult > 0)
            {
                this.dbCache?.DeleteCache(id);
            }

            return deletedResult > 0;
        }

        public int Delete(ControlDBHandler handler, string key, string value)
        {
            // The value must be numeric text because it is converted to an integer before the
            // delete.
            return this.Delete(handler, key, Convert.ToInt32(value));
        }

        public int Delete(ControlDBHandler handler, string key, int value)
        {
            // Matching rows are collected first, from the cache when enabled and otherwise from
            // the database, so the cache can later remove exactly these rows.
            var listData = this.List(handler, key, value);

            FSLogger.DebugC("[ControlDB Debug] [T (%s1)] Delete Table Data Count (%d1)", s1: typeof(T).Name, d1: listData == null ? 0 : listData.Count);
            if (listData == null || listData.Count == 0)
            {
                FSLogger.ErrorC("[ControlDB Error] [T (%s1)] There are no datas to delete: Key (%s2) / Value (%d1)", s1: typeof(T).Name, s2: key, d1: value);
                return 0;
            }

            using (CheckTime checkTime = new CheckTime($"[ControlDB Perf] [T ({typeof(T).Name})] Delete: Key ({key}) / Value ({value})"))
            {
                int deletedCount = this.ExecuteNonQuery(handler, GetDeleteQueryString(key, value));
                // A mismatch is reported through FSLogger.Exception but not thrown. The method
                // still goes on to clear the cache and return the listed count.
                if (deletedCount != listData.Count)
                {
                    FSLogger.Exception(new Exception($"[ControlDB Exception] [T ({typeof(T).Name})] Invalid DB Data!!! Delete DB Items ({deletedCount}) != Table Data Count ({listData.Count})"));
                }
                else
                {
                    FSLogger.DebugC("[ControlDB Debug] [T (%s1)] ExecuteNonQuery: Deleted Count (%d1)", s1: typeof(T).Name, d1: deletedCount);
                }
            }

            this.dbCache?.DeleteCaches(listData);

            // Returns the number of rows listed before the delete, not the count SQLite reported.
            // For example, three listed rows and two deleted rows still return 3.
            return listData.Count;
        }

        public int DeleteList(ControlDBHandler handler, string key, string values)
        {
            using (CheckTime checkTime = new CheckTime($"[ControlDB Perf] [T ({typeof(T).Name})] Delete: Key ({key}) / Values ({values})"))
            {
                string deleteWhereInQueryStr = GetDeleteWhereInQueryString(key, values);
                // The database delete runs before the cache check. For values "3, 5, 8" and key
                // UID the query ends with Where UID IN(3, 5, 8).
                int deletedCount = this.ExecuteNonQuery(handler, deleteWhereInQueryStr);

                if (this.dbCache != null)
                {
                    // Splits on commas and trims, so "3, 5, 8" becomes "3", "5", "8" for the cache
                    // lookup by the same key.
                    var valueList = values.Split(",").ToList().ConvertAll(x => x.Trim()).ToArray();
                    var dataListInCache = this.dbCache.GetCacheListByList(key, valueList);

                    // If the cache holds a different number of matching rows than were deleted,
                    // the method returns 0 and leaves the cache untouched, although the database
                    // rows are already gone.
                    if (dataListInCache == null || deletedCount != dataListInCache.Count)
                    {
                        FSLogger.Exception(new Exception($"[ControlDB Exception] [T ({typeof(T).Name})] Invalid DB Data!!! Delete DB Items ({deletedCount}) != Cache Data Count ({dataListInCache?.Count})"));
                        return 0;
                    }

                    this.dbCache.DeleteCaches(dataListInCache);
                }

                FSLogger.InfoC("[ControlDB Debug][T (%s1)] Deleted Data Count(%d1), Query(%s2)", s1: typeof(T).Name, d1: deletedCount, s2: deleteWhereInQueryStr);

                return deletedCount;
            }
        }

        public T Get(ControlDBHandler handler, int id)
        {
            using (CheckTime checkTime = new CheckTime($"Get(): {typeof(T).Name} ID:{id}"))
            {
                if (this.dbCache != null)
                {
                    FSLogger.DebugC("[DB Cache - %s1] Get(): UID(%d1)", s1: typeof(T).Name, d1: id);
                    // With the cache on, the result comes only from the cache and the database is
                    // never consulted for this id.
                    return this.dbCache.GetCache(id);
                }
                else
                {
                    var queryResult = this.ExecuteQuery(handler, GetQueryString(id));
                    if (queryResult == null || queryResult?.Count == 0)
                    {
                        // No matching row gives default, which is null for a class type T.
                        return default;
                    }

                    FSLogger.DebugC("[DB Query - %s1] Get(): DataCount(%d1) / %s2", s1: typeof(T).Name, d1: queryResult.Count, s2: GetQueryString(id));
                    // UID is expected to be unique, so the first row is the match.
                    return queryResult[0];
                }
            }
        }

        /// <summary>
        /// Retreive all row
        /// </summary>
        /// <returns>if no data, return (new List<T>)</returns>
        public List<T> List(ControlDBHandler handler, string key, string value)
        {
            using (CheckTime checkTime = new CheckTime($"[SQLiteDB({typeof(T).Name}) CheckTime] List: Key({key}), Value({value})"))
            {
                if (this.dbCache != null)
                {
                    FSLogger.DebugC("[DB Cache - %s1] List(): Key(%s2), Value(%s3)", s1: typeof(T).Name, s2: key, s3: value);
                    // The cache path receives key and value as given. The empty-key case below
                    // applies only to the database path.
                    return this.dbCache.GetCacheList(key, value);
                }

                string queryString;
                // An empty or null key selects the whole table.
                if (string.IsNullOrEmpty(key))
                {
                    queryString = GetQueryString();
                }
                else
                {
                    queryString = GetQueryString(key, value);
                }

                FSLogger.DebugC("[DB Query - %s1] List(): %s2", s1: typeof(T).Name, s2: queryString);
                return this.ExecuteQuery(handler, queryString);
            }
        }

        public List<T> List(ControlDBHandler handler, string key, int value)
        {
            // The integer becomes a string, so the database path compares against a quoted value,
            // e.g. Where parentUID="4".
            return this.List(handler, key, value.ToString());
        }

        /// <summary>
        /// Join Retreive Row
        /// </summary>
        /// <returns>if no data, return (new List<T>)</returns>
        public List<T> JoinList(ControlDBHandler handler, string joinTableName, string key, string value)
        {
            // The value must be numeric text. Convert.ToInt32 throws on anything else.
            return this.JoinList(handler, joinTableName, key, Convert.ToInt32(value));
        }

        /// <summary>
        /// Join Retreive Row
        /// </summary>
        /// <returns>if no data, return (new List<T>)</returns>
        public List<T> JoinList(ControlDBHandler handler, string joinTableName, string key, int value)
        {
            using (CheckTime checkTime = new CheckTime($"[SQLiteDB({typeof(T).Name}) CheckTime] Join Table Name ({joinTableName}) / Key ({key}) / Value ({value})"))
            {
                if (this.dbCache != null)
                {
                    // Joins are not served from the cache. When a cache exists this only logs and
                    // still queries the database.
                    FSLogger.ErrorC("[SQLiteDB (%s1) Exception] Join Table Name (%s2) / Key (%s3) / Value (%d1)", s1: typeof(T).Name, s2: joinTableName, s3: key, d1: value);
                }

                string sqlCommandText;
                if (string.IsNullOrEmpty(key))
                {
                    // With no key every row of the join table takes part, so the result is every
                    // row of T whose entityUID appears as a UID there.
                    sqlCommandText = GetJoinQueryString(joinTableName);
                }
                else
                {
                    sqlCommandText = GetJoinQueryString(joinTableName, key, value);
                }
                FSLogger.DebugC("[SQLiteDB(%s1) Debug] Join List: SQL Command (%s2)", s1: typeof(T).Name, s2: sqlCommandText);

                return ExecuteQuery(handler, sqlCommandText);
            }
        }

        public List<T> JoinList(ControlDBHandler handler, string uidList)
        {
            using (CheckTime checkTime = new CheckTime($"[SQLiteDB({typeof(T).Name}) CheckTime] UIDList({uidList})"))
            {
                // Null or empty input returns an empty list without touching the cache or
                // database.
                if (uidList == null || uidList.Length == 0)
                {
                    FSLogger.InfoC("[SQLiteDB (%s1)] Empty UIDList", s1: typeof(T).Name);
                    return new List<T>();
                }

                // The input is underscore-separated, e.g. "12_15_20" gives three UIDs.
                string[] splitUIDList = uidList.Split('_');
                if (splitUIDList == null || splitUIDList.Length == 0)
                {
                    FSLogger.ErrorC("[SQLiteDB (%s1) Exception] Invalid UIDList(%s2)", s1: typeof(T).Name, s2: uidList);
                    return new List<T>();
                }

                // Both paths match on entityUID, not UID. The database path builds "?, ?, ?" for
                // three parts and binds each part as a parameter. Rows come back in the order the
                // cache or query gives, not the input order.
                List<T> listData = this.dbCache != null
                    ? this.dbCache.GetCacheListByList("entityUID", splitUIDList)
                    : this.ExecuteQuery(handler, GetWhereInQueryString("entityUID", string.Join(", ", splitUIDList.Select(x => "?"))), splitUIDList);

                // An empty match is logged and turned into a new empty list, so callers never
                // receive null.
                if (listData == null || listData.Count == 0)
                {
                    FSLogger.ErrorC("[SQLiteDB (%s1)][Split ListCount(%d1)]", s1: typeof(T).Name, d1: splitUIDList.Length);
                    return new List<T>();
                }

                return listData;
            }
        }

        /// <summary>
        /// Returns the rows matching key and value, ordered by the underscore-separated UIDs in
        /// childList. For example, childList "9_4_7" and rows with UIDs 4, 7 and 9 come back as 9,
        /// 4, 7.
        /// </summary>
        public List<T> SortedList(ControlDBHandler handler, string key, int value, string childList)
        {
            List<T> sortedList = new List<T>();
            if (childList == null || childList.Length == 0)
            {
                FSLogger.InfoC("[SQLiteDB (%s1) Info] Empty Child List: Key(%s2), Value(%d1)", s1: typeof(T).Name, s2: key, d1: value);
                return sortedList;
            }

            FSLogger.InfoC("[DB Cache - %s1] %s2: Key(%s3), Value(%d1)", s1: typeof(T).Name, s2: childList, s3: key, d1: value);
            string[] splitList = childList.Split('_');
            if (splitList == null || splitList.Length == 0)
            {
                FSLogger.ErrorC("[SQLiteDB (%s1) Exception] Invalid Child List: Key(%s2), Value(%d1), Child List(%s3)", s1: typeof(T).Name, s2: key, d1: value, s3: childList);
                return sortedList;
            }

            using (CheckTime checkTime = new CheckTime($"[SQLiteDB ({typeof(T).Name}) Info] [Split List Count ({splitList.Length})]"))
            {
                // All candidates are loaded at once through List, from the cache when enabled, and
                // then searched in memory for each UID.
                List<T> queryResult = this.List(handler, key, value);
                if (queryResult == null || queryResult.Count == 0)
                {
                    FSLogger.ErrorC("[SQLiteDB (%s1) Info] [Split List Count (%d1)] There are no datas in DB: Key(%s2), Value(%d2)", s1: typeof(T).Name, d1: splitList.Length, s2: key, d2: value);
                    return sortedList;
                }

                foreach (string uid in splitList)
                {
                    // The match compares the text of UID, so "07" does not match UID 7. A UID
                    // repeated in childList adds the same row again.
                    T findTable = queryResult.Find(o => o.UID.ToString() == uid);
                    if (findTable == null)
                    {
                        FSLogger.ErrorC("[Exception] [SQLiteDB (%s1) Info] [Split List Count (%d1)] Can not find data in DB: UID(%s2), Key(%s3), Value(%d2)", s1: typeof(T).Name, d1: splitList.Length, s2: uid, s3: key, d2: value);
                        FSLogger.Exception(new Exception("SortedList: Can not find data in DB"));
                        // A UID with no row is reported and skipped, so the result can be shorter
                        // than childList.
                        continue;
                    }

                    sortedList.Add(findTable);
                }
            }

            return sortedList;
        }

        /// <summary>
        /// Returns count rows taken from position start of the underscore-separated childList, in
        /// that list's order. The result is empty unless every UID in the slice is found.
        /// </summary>
        public List<T> RangeSortedList(ControlDBHandler handler, int start, int count, string childList)
        {
            List<T> rangeSortedList = new List<T>();
            if (start < 0 || count < 1)
            {
                FSLogger.InfoC("[SQLiteDB (%s1)] Invalid Range: Start(%d1), Count(%d2)", s1: typeof(T).Name, d1: start, d2: count);
                return rangeSortedList;
            }

            if (childList == null || childList.Length == 0)
            {
                FSLogger.InfoC("[SQLiteDB (%s1)] Empty Child List: Start(%d1), Count(%d2)", s1: typeof(T).Name, d1: start, d2: count);
                return rangeSortedList;
            }

            string[] splitList = childList.Split('_');
            if (splitList == null || splitList.Length == 0)
            {
                FSLogger.ErrorC("[SQLiteDB (%s1) Exception] Invalid Child List: Start(%d1), Count(%d2), ChildList(%s2)", s1: typeof(T).Name, d1: start, d2: count, s2: childList);
                return rangeSortedList;
            }

            // The slice must lie inside the list. For "3_8_5_1" (4 parts), start 2 with count 2
            // passes, while start 3 with count 2 gives 5 > 4 and is rejected.
            if ((start + count) > splitList.Length)
            {
                FSLogger.ErrorC("[SQLiteDB (%s1) Exception] Invalid Child List: Start(%d1), Count(%d2), Split ListCount(%d3)", s1: typeof(T).Name, d1: start, d2: count, d3: splitList.Length);
                return rangeSortedList;
            }

            string[] rangeChildList = new string[count];
            // For "3_8_5_1", start 1 and count 2, the slice is "8", "5".
            Array.Copy(splitList, start, rangeChildList, 0, count);

            FSLogger.ErrorC("[SQLiteDB (%s1)] rangeChildList Count(%d1), ChildList(%s2), Start(%d2), Count(%d3)", s1: typeof(T).Name, d1: rangeChildList.Length, s2: childList, d2: start, d3: count);
            using (CheckTime checkTime = new CheckTime($"[SQLiteDB ({typeof(T).Name})][Split ListCount({splitList.Length})] Start({start}), Count({count})"))
            {
                List<T> dataList = null;
                if (this.dbCache != null)
                {
                    dataList = this.dbCache.GetCacheListByList("UID", rangeChildList);
                    FSLogger.DebugC("[DB Cache - %s1] RangeSortedList(): DataCount(%d1), ChildList(%s2), SplitCount(%d2), Start(%d3), Count(%d4)", s1: typeof(T).Name, d1: dataList?.Count ?? -1, d2: splitList.Length, s2: childList, d3: start, d4: count);
                }
                else
                {
                    string valueStr = null;
                    // Joins the slice with ", ", e.g. "8, 5", so the query reads Where UID IN(8,
                    // 5) with the values unquoted.
                    for (int i = 0; i < count; i++)
                    {
                        if (valueStr == null)
                        {
                            valueStr = rangeChildList[i];
                        }
                        else
                        {
                            valueStr = $"{valueStr}, {rangeChildList[i]}";
                        }
                    }

                    string whereInQueryStr = GetWhereInQueryString("UID", valueStr);
                    dataList = ExecuteQuery(handler, whereInQueryStr);
                    FSLogger.DebugC("[DB Query - %s1] RangeSortedList(): DataCount(%d1) / %s2", s1: typeof(T).Name, d1: dataList?.Count ?? -1, s2: whereInQueryStr);
                }

                if (dataList == null || dataList.Count == 0)
                {
                    FSLogger.ErrorC("[SQLiteDB (%s1)][Split ListCount(%d1)] No datas in DB: ChildList(%s2), Start(%d2), Count(%d3)", s1: typeof(T).Name, d1: splitList.Length, s2: childList, d2: start, d3: count);
                    return rangeSortedList;
                }

                // The result must have exactly count rows. A slice that repeats a UID yields one
                // row for it from the IN query, so the counts differ and the result is empty.
                if (dataList.Count != count)
                {
                    FSLogger.ErrorC("[SQLiteDB (%s1)][Split ListCount(%d1)] Data Count is not matched: ChildList(%s2), Start(%d2), Count(%d3)", s1: typeof(T).Name, d1: splitList.Length, s2: childList, d2: start, d3: count);
                    return rangeSortedList;
                }

                for (int i = 0; i < count; i++)
                {
                    // Rebuilds the slice's order by matching UID text. Unlike SortedList, one
                    // missing UID makes the whole result empty.
                    T findTable = dataList.Find(o => o.UID.ToString() == rangeChildList[i]);
                    if (findTable == null)
                    {
                        FSLogger.ErrorC("[SQLiteDB (%s1)][Split ListCount(%d1)] Can not find data in DB: Index(%d2), EntityUID(%s2), Start(%d3), Count(%d4)", s1: typeof(T).Name, d1: splitList.Length, d2: i, s2: rangeChildList[i], d3: start, d4: count);
                        return rangeSortedList;
                    }

                    rangeSortedList.Add(findTable);
                }

                FSLogger.InfoC("[SQLiteDB (%s1)][Split ListCount(%d1)] Sorted ListCount(%d2), Start(%d3), Count(%d4)", s1: typeof(T).Name, d1: splitList.Length, d2: rangeSortedList.Count, d3: start, d4: count);
            }
            return rangeSortedList;
        }
    }
}
