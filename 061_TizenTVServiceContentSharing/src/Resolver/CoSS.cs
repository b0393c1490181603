/*
 * Runs content provider requests against each provider's SQLite database. Execute gives a request
 * an id, marks it pending and queues Run. Run takes the id out of pending, treating a request that
 * is no longer there as cancelled, then calls Do, stores the response by id and calls the done
 * callback. Do opens the provider's database once per request and builds the SQL from checked
 * names and bound values. Providers are found anew on every call by scanning the provider folder,
 * so a provider appears as soon as its content.db exists.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Data.Sqlite;
using SQLitePCL;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.ContentSharing.Common;

namespace Tizen.TV.Service.ContentSharing.Resolver
{
    /// <summary>
    /// The content sharing framework where it runs (the calling process in Standalone mode, the service app in
    /// Service mode). Its content providers are the folders under coss/providers/ of the user's shared folder
    /// (TZ_USER_SHARE), each named after its provider's app id and holding the provider's SQLite database
    /// content.db. Requests run on the worker threads in turn; each ends with its done event and keeps its response.
    /// </summary>
    public static class CoSS
    {
        private const string TAG = "[CoSS] ";

        public static readonly string Version = "1.0";

        private static readonly object sync = new object();
        /// <summary>
        /// Ids of queued requests that have not started. Run and Cancel both take ids out of this
        /// set under sync, so a request either runs or is cancelled, never both.
        /// </summary>
        private static readonly HashSet<string> pending = new HashSet<string>();
        /// <summary>
        /// Holds the response of every ended request by id, including cancelled and failed ones.
        /// </summary>
        private static readonly Dictionary<string, ResponseInfo> responses = new Dictionary<string, ResponseInfo>();

        /// <summary>Raised with the providers read again by a Refresh.</summary>
        public static event Action<ContentSharingFrameworkInfo> FrameworkChanged;

        static CoSS()
        {
            // The system SQLite, one for every SQLite user of the process (a provider already frozen is kept).
            raw.SetProvider(new SQLite3Provider_sqlite3());
        }

        /// <summary>
        /// Read from TZ_USER_SHARE on each access; for example, a provider with app id app.id lives
        /// in coss/providers/app.id below it.
        /// </summary>
        public static string ProviderPath => Path.Combine(Tizen.System.PlatformConfig.GetEnv("TZ_USER_SHARE"), "coss", "providers");

        public static void Initialize(RuntimeMode mode = RuntimeMode.Standalone)
        {
            // Sets the process-wide runtime mode and makes sure the provider folder exists.
            PackageInfo.RuntimeMode = mode;
            SimpleDirectoryIO.Create(ProviderPath);
            FSLogger.Info(TAG + $"Initialize [{mode}] providers:[{ProviderPath}]");
        }

        public static ContentSharingFrameworkInfo GetContentSharingFrameworkInfo()
        {
            var providers = new List<ContentProviderInfo>();
            if (Directory.Exists(ProviderPath))
            {
                // Ordinal sorting gives the same provider order on every scan; a folder without
                // content.db is skipped, and a provider's name is its id.
                foreach (var dir in Directory.GetDirectories(ProviderPath).OrderBy(d => d, StringComparer.Ordinal))
                {
                    if (File.Exists(Path.Combine(dir, "content.db")))
                    {
                        string id = Path.GetFileName(dir);
                        providers.Add(new ContentProviderInfo { ID = id, Name = id, BasePath = dir });
                    }
                }
            }
            return new ContentSharingFrameworkInfo { Version = Version, AllContentProviders = providers };
        }

        /// <summary>The provider of the app given; an app that is no provider is an error.</summary>
        public static ContentProviderInfo GetContentProviderInfo(string appID)
        {
            return GetContentSharingFrameworkInfo().AllContentProviders.FirstOrDefault(p => p.ID == appID)
                ?? throw new InvalidOperationException($"{appID} is no content provider");
        }

        public static Request Execute(RequestType type, object sql, Action<RequestDoneEventArgs> done)
        {
            // A new GUID per request keys both pending and responses.
            var request = new Request { RequestID = Guid.NewGuid().ToString(), Type = type };
            lock (sync)
            {
                // The request is marked pending before it is queued, so Run finds it unless Cancel
                // got there first.
                pending.Add(request.RequestID);
            }
            FSLogger.Info(TAG + $"REQFLOW[{request.RequestID}] - Start [{type}]");
            FSParallelThread.Task((object o) =>
            {
                Run(request, sql, done);
                return null;
            }, null);
            return request;
        }

        /// <summary>The response of a request that ended; null for one that did not (yet).</summary>
        public static ResponseInfo GetResponseInfo(Request request)
        {
            lock (sync)
            {
                responses.TryGetValue(request.RequestID, out ResponseInfo info);
                return info;
            }
        }

        /// <summary>Cancels the requests given (every waiting request for none) that have not started.</summary>
        public static void Cancel(List<Request> requestList)
        {
            lock (sync)
            {
                if (requestList == null)
                {
                    // With no list, every queued request is cancelled; requests already running
                    // are not stopped.
                    pending.Clear();
                    return;
                }
                foreach (var request in requestList)
                {
                    pending.Remove(request.RequestID);
                }
            }
        }

        /// <summary>
        /// The done callback always runs, with Result false for a cancelled or failed request; an
        /// exception from Do is logged, and its message becomes the response message.
        /// </summary>
        private static void Run(Request request, object sql, Action<RequestDoneEventArgs> done)
        {
            var args = new RequestDoneEventArgs { RequestID = request.RequestID };
            bool cancelled;
            lock (sync)
            {
                cancelled = !pending.Remove(request.RequestID);
            }
            if (cancelled)
            {
                args.ResponseInfo = new ResponseInfo { Message = "Cancelled" };
            }
            else
            {
                try
                {
                    args.ResponseInfo = Do(request.Type, sql);
                    args.Result = true;
                }
                catch (Exception ex)
                {
                    FSLogger.Error(TAG + $"REQFLOW[{request.RequestID}] - {ex.Message}");
                    args.ResponseInfo = new ResponseInfo { Message = ex.Message };
                }
            }
            // The response is stored before done runs, so GetResponseInfo called inside the
            // callback already finds it.
            lock (sync)
            {
                responses[request.RequestID] = args.ResponseInfo;
            }
            done?.Invoke(args);
        }

        /// <summary>
        /// Each case casts sql to the type that matches the request type; a mismatch throws
        /// InvalidCastException, which Run turns into a failed response.
        /// </summary>
        private static ResponseInfo Do(RequestType type, object sql)
        {
            switch (type)
            {
                case RequestType.Insert:
                    {
                        var s = (SqlInsert)sql;
                        using (var conn = Open(s.ContentProviderID, out _))
                        using (var cmd = conn.CreateCommand())
                        {
                            // Columns throws for an unknown table, so the table name quoted below
                            // belongs to an existing table, and each value key must be one of its
                            // columns.
                            var columns = Columns(conn, s.Table);
                            var names = s.Values.Keys.Select(k => Name(columns, k)).ToList();
                            // Values bind as $v0, $v1 in the dictionary's order, the same order as
                            // the names, so title = A and rank = 3 give INSERT INTO "t" ("title",
                            // "rank") VALUES ($v0, $v1).
                            var values = s.Values.Values.Select((v, i) => Bind(cmd, "$v" + i, v)).ToList();
                            cmd.CommandText = $"INSERT INTO {Name(s.Table)} ({string.Join(", ", names)}) VALUES ({string.Join(", ", values)})";
                            // Count is the number of changed rows that ExecuteNonQuery reports.
                            return new ResponseInfo { Count = cmd.ExecuteNonQuery() };
                        }
                    }
                case RequestType.Query:
                    {
                        var s = (SqlQuery)sql;
                        using (var conn = Open(s.ContentProviderID, out _))
                        {
                            var rows = Select(conn, s.Table, s.Columns, s.Where);
                            return new ResponseInfo { Count = rows.Count, Rows = rows };
                        }
                    }
                case RequestType.Update:
                    {
                        var s = (SqlUpdate)sql;
                        using (var conn = Open(s.ContentProviderID, out _))
                        using (var cmd = conn.CreateCommand())
                        {
                            var columns = Columns(conn, s.Table);
                            // Set values use $v and where values use $w, so both numberings can
                            // start at zero in one command: title = A with where id = 7 gives
                            // UPDATE "t" SET "title" = $v0 WHERE "id" = $w0.
                            var sets = s.Values.Select((kv, i) => $"{Name(columns, kv.Key)} = {Bind(cmd, "$v" + i, kv.Value)}").ToList();
                            cmd.CommandText = $"UPDATE {Name(s.Table)} SET {string.Join(", ", sets)}{Where(cmd, columns, s.Where)}";
                            return new ResponseInfo { Count = cmd.ExecuteNonQuery() };
                        }
                    }
                case RequestType.Delete:
                    {
                        var s = (SqlDelete)sql;
                        using (var conn = Open(s.ContentProviderID, out _))
                        using (var cmd = conn.CreateCommand())
                        {
                            var columns = Columns(conn, s.Table);
                            // A null or empty where adds no WHERE clause, so every row of the
                            // table is deleted.
                            cmd.CommandText = $"DELETE FROM {Name(s.Table)}{Where(cmd, columns, s.Where)}";
                            return new ResponseInfo { Count = cmd.ExecuteNonQuery() };
                        }
                    }
                case RequestType.Refresh:
                    {
                        var s = (SqlRefresh)sql;
                        var info = GetContentSharingFrameworkInfo();
                        // Refresh scans the folders again and raises FrameworkChanged only when
                        // the named provider is among them; Count is the number of providers.
                        if (!info.AllContentProviders.Any(p => p.ID == s.ContentProviderID))
                        {
                            throw new ArgumentException($"Unknown content provider: {s.ContentProviderID}");
                        }
                        FrameworkChanged?.Invoke(info);
                        return new ResponseInfo { Count = info.AllContentProviders.Count };
                    }
                case RequestType.CopyTo:
                    {
                        var s = (SqlCopyTo)sql;
                        using (var conn = Open(s.ContentProviderID, out ContentProviderInfo provider))
                        {
                            var copied = new List<Dictionary<string, string>>();
                            SimpleDirectoryIO.Create(s.Destination);
                            foreach (var row in Select(conn, s.Table, new List<string> { s.Column }, s.Where))
                            {
                                // The column holds a path relative to the provider's folder, and
                                // once resolved it must stay inside that folder. A value such as
                                // ../x throws and stops the copy, while files copied earlier stay
                                // in place.
                                string source = Path.GetFullPath(Path.Combine(provider.BasePath, row[s.Column]));
                                if (!source.StartsWith(Path.GetFullPath(provider.BasePath) + "/", StringComparison.Ordinal))
                                {
                                    throw new UnauthorizedAccessException($"Not in the provider's folder: {row[s.Column]}");
                                }
                                // Only the file name is kept, so two rows with the same file name
                                // in different subfolders end in one target, and the later copy
                                // overwrites the earlier one.
                                string target = Path.Combine(s.Destination, Path.GetFileName(source));
                                File.Copy(source, target, true);
                                copied.Add(new Dictionary<string, string> { { s.Column, target } });
                            }
                            return new ResponseInfo { Count = copied.Count, Rows = copied };
                        }
                    }
                default:
                    throw new ArgumentException($"Invalid RequestType:{type}");
            }
        }

        private static SqliteConnection Open(string providerID, out ContentProviderInfo provider)
        {
            provider = GetContentSharingFrameworkInfo().AllContentProviders.FirstOrDefault(p => p.ID == providerID)
                ?? throw new ArgumentException($"Unknown content provider: {providerID}");
            // ReadWrite mode opens an existing database without creating one, and with pooling off
            // the file is released when the connection is disposed.
            var conn = new SqliteConnection(new SqliteConnectionStringBuilder
            {
                DataSource = Path.Combine(provider.BasePath, "content.db"),
                Mode = SqliteOpenMode.ReadWrite,
                Pooling = false,
            }.ToString());
            conn.Open();
            return conn;
        }

        /// <summary>The table's columns; a table the provider lacks is an error.</summary>
        private static HashSet<string> Columns(SqliteConnection conn, string table)
        {
            var columns = new HashSet<string>(StringComparer.Ordinal);
            using (var cmd = conn.CreateCommand())
            {
                cmd.CommandText = "SELECT name FROM pragma_table_info($table)";
                cmd.Parameters.AddWithValue("$table", table ?? "");
                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        columns.Add(reader.GetString(0));
                    }
                }
            }
            if (columns.Count == 0)
            {
                throw new ArgumentException($"Unknown table: {table}");
            }
            return columns;
        }

        /// <summary>
        /// Quotes a name as an SQL identifier by doubling any inner quotes, so a"b becomes "a""b".
        /// It is only used on names Columns has checked or on tables Columns has accepted.
        /// </summary>
        private static string Name(string checkedName) => "\"" + checkedName.Replace("\"", "\"\"") + "\"";

        private static string Name(HashSet<string> columns, string column)
        {
            return columns.Contains(column) ? Name(column) : throw new ArgumentException($"Unknown column: {column}");
        }

        private static string Bind(SqliteCommand cmd, string parameter, string value)
        {
            // A null value binds as SQL NULL.
            cmd.Parameters.AddWithValue(parameter, (object)value ?? DBNull.Value);
            return parameter;
        }

        private static string Where(SqliteCommand cmd, HashSet<string> columns, Dictionary<string, string> where)
        {
            if (where == null || where.Count == 0)
            {
                return "";
            }
            return " WHERE " + string.Join(" AND ", where.Select((kv, i) => $"{Name(columns, kv.Key)} = {Bind(cmd, "$w" + i, kv.Value)}"));
        }

        private static List<Dictionary<string, string>> Select(SqliteConnection conn, string table, List<string> select, Dictionary<string, string> where)
        {
            var rows = new List<Dictionary<string, string>>();
            using (var cmd = conn.CreateCommand())
            {
                var columns = Columns(conn, table);
                // A null or empty select list reads every column; any listed name must be a column
                // of the table.
                string list = select == null || select.Count == 0 ? "*" : string.Join(", ", select.Select(c => Name(columns, c)));
                cmd.CommandText = $"SELECT {list} FROM {Name(table)}{Where(cmd, columns, where)}";
                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var row = new Dictionary<string, string>();
                        for (int i = 0; i < reader.FieldCount; i++)
                        {
                            // Values are read as invariant-culture strings, and NULL becomes null.
                            // Each key is the column name the reader reports, so with * every
                            // column appears.
                            row[reader.GetName(i)] = reader.IsDBNull(i) ? null : Convert.ToString(reader.GetValue(i), global::System.Globalization.CultureInfo.InvariantCulture);
                        }
                        rows.Add(row);
                    }
                }
            }
            return rows;
        }
    }
}
