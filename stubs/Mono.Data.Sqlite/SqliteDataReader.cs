// Stand-in for Mono.Data.Sqlite over Microsoft.Data.Sqlite: SqliteDataReader, the rows a query returns.
using System;

namespace Mono.Data.Sqlite
{
    public class SqliteDataReader : IDisposable
    {
        private readonly Microsoft.Data.Sqlite.SqliteDataReader inner;

        internal SqliteDataReader(Microsoft.Data.Sqlite.SqliteDataReader inner)
        {
            this.inner = inner;
        }

        public bool HasRows => inner.HasRows;

        public int FieldCount => inner.FieldCount;

        /// <summary>The column's value in the current row; DBNull for NULL.</summary>
        public object this[int ordinal] => inner[ordinal];

        public object this[string name] => inner[name];

        public bool Read()
        {
            return SqliteException.Run(() => inner.Read());
        }

        public string GetName(int ordinal)
        {
            return inner.GetName(ordinal);
        }

        /// <summary>The column's value as text; InvalidOperationException for NULL.</summary>
        public string GetString(int ordinal)
        {
            return inner.GetString(ordinal);
        }

        public void Dispose()
        {
            inner.Dispose();
        }
    }
}
