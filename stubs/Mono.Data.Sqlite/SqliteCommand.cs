// Stand-in for Mono.Data.Sqlite over Microsoft.Data.Sqlite: SqliteCommand, an SQL statement on a connection.
using System;

namespace Mono.Data.Sqlite
{
    /// <summary>
    /// Mono's SqliteCommand derives from DbCommand. This stub implements only IDisposable, so it
    /// cannot be passed where a DbCommand is expected.
    /// </summary>
    public class SqliteCommand : IDisposable
    {
        private readonly Microsoft.Data.Sqlite.SqliteCommand inner;
        private readonly SqliteConnection connection;

        public SqliteCommand(string commandText, SqliteConnection connection)
        {
            this.connection = connection;
            inner = new Microsoft.Data.Sqlite.SqliteCommand(commandText, connection?.Inner);
            Parameters = new SqliteParameterCollection(inner.Parameters);
        }

        public SqliteParameterCollection Parameters { get; }

        /// <summary>A command runs in the transaction open on its connection, as Mono's does.</summary>
        private void JoinTransaction()
        {
            inner.Transaction = connection?.Transaction?.Inner;
        }

        public SqliteDataReader ExecuteReader()
        {
            return SqliteException.Run(() =>
            {
                JoinTransaction();
                return new SqliteDataReader(inner.ExecuteReader());
            });
        }

        public int ExecuteNonQuery()
        {
            return SqliteException.Run(() =>
            {
                JoinTransaction();
                return inner.ExecuteNonQuery();
            });
        }

        public void Dispose()
        {
            inner.Dispose();
        }
    }
}
