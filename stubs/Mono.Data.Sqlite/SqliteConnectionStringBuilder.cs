// Stand-in for Mono.Data.Sqlite over Microsoft.Data.Sqlite: SqliteConnectionStringBuilder, a connection string by its parts.
namespace Mono.Data.Sqlite
{
    public class SqliteConnectionStringBuilder
    {
        private readonly Microsoft.Data.Sqlite.SqliteConnectionStringBuilder inner = new Microsoft.Data.Sqlite.SqliteConnectionStringBuilder();

        /// <summary>The database file.</summary>
        public string DataSource
        {
            get => inner.DataSource;
            set => inner.DataSource = value;
        }

        public string ConnectionString => inner.ConnectionString;
    }
}
