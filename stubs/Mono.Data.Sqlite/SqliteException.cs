// Stand-in for Mono.Data.Sqlite over Microsoft.Data.Sqlite: SqliteException, an error SQLite reported.
using System;
using System.Data.Common;

namespace Mono.Data.Sqlite
{
    public class SqliteException : DbException
    {
        private SqliteException(Microsoft.Data.Sqlite.SqliteException inner) : base(inner.Message, inner)
        {
            HResult = inner.SqliteErrorCode;
        }

        /// <summary>Runs the call, its SQLite errors as this exception.</summary>
        internal static T Run<T>(Func<T> call)
        {
            try
            {
                return call();
            }
            catch (Microsoft.Data.Sqlite.SqliteException e)
            {
                throw new SqliteException(e);
            }
        }

        internal static void Run(Action call)
        {
            Run(() =>
            {
                call();
                return 0;
            });
        }
    }
}
