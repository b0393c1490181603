// Stand-in for Mono.Data.Sqlite over Microsoft.Data.Sqlite: SqliteConnection, a connection to a database file.
using System;
using SQLitePCL;

namespace Mono.Data.Sqlite
{
    public class SqliteConnection : IDisposable
    {
        static SqliteConnection()
        {
            // The system SQLite, as 059's CCDB sets it: one native SQLite for every caller in the process (a provider
            // that CCDB has already frozen is kept).
            raw.SetProvider(new SQLite3Provider_sqlite3());
        }

        internal readonly Microsoft.Data.Sqlite.SqliteConnection Inner;

        /// <summary>The transaction begun on this connection and not yet ended; its commands join it.</summary>
        internal SqliteTransaction Transaction { get; set; }

        public SqliteConnection(string connectionString)
        {
            Inner = new Microsoft.Data.Sqlite.SqliteConnection(connectionString);
        }

        public void Open()
        {
            SqliteException.Run(() => Inner.Open());
        }

        public void Close()
        {
            Transaction = null;
            Inner.Close();
        }

        public SqliteTransaction BeginTransaction()
        {
            return SqliteException.Run(() => Transaction = new SqliteTransaction(this, Inner.BeginTransaction()));
        }

        public void Dispose()
        {
            Transaction = null;
            Inner.Dispose();
        }
    }
}
