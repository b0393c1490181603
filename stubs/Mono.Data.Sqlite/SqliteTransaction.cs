// Stand-in for Mono.Data.Sqlite over Microsoft.Data.Sqlite: SqliteTransaction, a transaction on a connection.
using System;

namespace Mono.Data.Sqlite
{
    public class SqliteTransaction : IDisposable
    {
        private readonly SqliteConnection connection;

        internal readonly Microsoft.Data.Sqlite.SqliteTransaction Inner;

        internal SqliteTransaction(SqliteConnection connection, Microsoft.Data.Sqlite.SqliteTransaction inner)
        {
            this.connection = connection;
            Inner = inner;
        }

        private void End()
        {
            if (connection.Transaction == this)
            {
                connection.Transaction = null;
            }
        }

        public void Commit()
        {
            SqliteException.Run(() => Inner.Commit());
            End();
        }

        public void Rollback()
        {
            SqliteException.Run(() => Inner.Rollback());
            End();
        }

        /// <summary>A transaction neither committed nor rolled back is rolled back.</summary>
        public void Dispose()
        {
            Inner.Dispose();
            End();
        }
    }
}
