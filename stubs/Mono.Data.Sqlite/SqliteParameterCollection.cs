// Stand-in for Mono.Data.Sqlite over Microsoft.Data.Sqlite: SqliteParameterCollection, a command's parameters.
namespace Mono.Data.Sqlite
{
    public class SqliteParameterCollection
    {
        private readonly Microsoft.Data.Sqlite.SqliteParameterCollection inner;

        internal SqliteParameterCollection(Microsoft.Data.Sqlite.SqliteParameterCollection inner)
        {
            this.inner = inner;
        }

        /// <summary>
        /// Returns void here, while Mono's returns the new SqliteParameter.
        /// </summary>
        public void AddWithValue(string parameterName, object value)
        {
            inner.AddWithValue(parameterName, value);
        }
    }
}
