using System;
using System.IO;
using System.Threading;
using Mono.Data.Sqlite;

namespace Com.Quavilor.TV.NotificationServiceApp
{
    /// <summary>
    /// One SQLite database file of the service. A new file gets its tables (CreateTable); a file of an older version
    /// (PRAGMA user_version below the version given) is migrated (Migration); every open then restores missing tables
    /// (VerifyTable). An open that fails is tried again every few seconds until it succeeds, and then OnRetrySuccess
    /// runs.
    /// </summary>
    abstract class DBManager
    {
        const int RETRY_INTERVAL_MS = 3000;

        readonly string dbPath;
        readonly int dbVersion;
        Timer retryTimer;

        /// <summary>The open connection; null while the database could not be opened.</summary>
        protected SqliteConnection DbConnection { get; private set; }

        protected DBManager(string path, int version)
        {
            dbPath = path;
            dbVersion = version;

            if (!Open())
            {
                retryTimer = new Timer(OnRetry, null, RETRY_INTERVAL_MS, RETRY_INTERVAL_MS);
            }
        }

        protected abstract void VerifyTable();

        protected abstract void CreateTable();

        protected abstract void Migration();

        protected virtual void OnRetrySuccess()
        {
        }

        void OnRetry(object state)
        {
            lock (this)
            {
                if (retryTimer == null || !Open())
                {
                    return;
                }
                retryTimer.Dispose();
                retryTimer = null;
            }
            ComUtil.LOGI("retry success:" + dbPath);
            OnRetrySuccess();
        }

        bool Open()
        {
            SqliteConnection connection = null;
            try
            {
                bool isNew = !File.Exists(dbPath);
                SqliteConnectionStringBuilder builder = new SqliteConnectionStringBuilder();
                builder.DataSource = dbPath;
                connection = new SqliteConnection(builder.ConnectionString);
                connection.Open();
                DbConnection = connection;

                int storedVersion = ReadVersion();
                if (isNew)
                {
                    CreateTable();
                    WriteVersion();
                }
                else if (storedVersion < dbVersion)
                {
                    ComUtil.LOGI("migrate " + dbPath + " from version " + storedVersion + " to " + dbVersion);
                    Migration();
                    WriteVersion();
                }

                VerifyTable();
                ComUtil.LOGI("opened " + dbPath);
                return true;
            }
            catch (Exception e) when (e is SqliteException || e is InvalidOperationException || e is IOException || e is ArgumentException)
            {
                ComUtil.LOGE("failed to open " + dbPath + ": " + e.Message);
                connection?.Dispose();
                DbConnection = null;
                return false;
            }
        }

        int ReadVersion()
        {
            using (SqliteCommand cmd = new SqliteCommand("PRAGMA user_version;", DbConnection))
            {
                using (SqliteDataReader reader = cmd.ExecuteReader())
                {
                    return reader.Read() ? Convert.ToInt32(reader[0]) : 0;
                }
            }
        }

        void WriteVersion()
        {
            // PRAGMA takes no parameters; the version is the service's own number.
            using (SqliteCommand cmd = new SqliteCommand("PRAGMA user_version = " + dbVersion + ";", DbConnection))
            {
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>Runs a statement; a failure is logged and answers false.</summary>
        protected bool TryExecuteCmd(string cmd)
        {
            try
            {
                using (SqliteCommand dbcmd = new SqliteCommand(cmd, DbConnection))
                {
                    dbcmd.ExecuteNonQuery();
                }
                return true;
            }
            catch (Exception e) when (e is SqliteException || e is InvalidOperationException)
            {
                ComUtil.LOGE(e.Message);
                return false;
            }
        }

        /// <summary>True when the database holds a table of that name.</summary>
        protected bool IsExistTable(string tableName)
        {
            try
            {
                using (SqliteCommand cmd = new SqliteCommand("select name from sqlite_master where type = 'table' and name = @name;", DbConnection))
                {
                    cmd.Parameters.AddWithValue("@name", tableName);
                    using (SqliteDataReader reader = cmd.ExecuteReader())
                    {
                        return reader.Read();
                    }
                }
            }
            catch (Exception e) when (e is SqliteException || e is InvalidOperationException)
            {
                ComUtil.LOGE(e.Message);
                return false;
            }
        }

        /// <summary>True when the query returns a row; false for none or a logged error.</summary>
        protected bool CheckQueryExisting(string query)
        {
            try
            {
                using (SqliteCommand cmd = new SqliteCommand(query, DbConnection))
                {
                    using (SqliteDataReader reader = cmd.ExecuteReader())
                    {
                        return reader.Read();
                    }
                }
            }
            catch (Exception e) when (e is SqliteException || e is InvalidOperationException)
            {
                ComUtil.LOGE(e.Message);
                return false;
            }
        }
    }
}
