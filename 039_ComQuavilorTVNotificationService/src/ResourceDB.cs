/*
 * Keeps a SQLite table, resource_list, that maps a tag to an icon and a thumbnail string, stored
 * in .resource-list.db under the app's shared resource folder. A single instance, created lazily,
 * is reached through Instance. Each method builds its SQL text with single quotes escaped and runs
 * it on the DbConnection inherited from DBManager. SqliteException and InvalidOperationException
 * are logged and swallowed, so reads then return null or leave their outputs null, while any other
 * exception is rethrown. VerifyTable, CreateTable and Migration supply the schema hooks that
 * DBManager declares.
 */
using System;
using System.Collections.Generic;
using Mono.Data.Sqlite;

namespace Com.Quavilor.TV.NotificationServiceApp
{
    internal class ResourceDB : DBManager
    {
        /// <summary>
        /// Backing field for Instance; it is set on first access and never replaced.
        /// </summary>
        private static ResourceDB ServiceDBManager = null;

        /**
         * @brief ResourceDB Singleton
         *
         */
        public static ResourceDB Instance
        {
            get
            {
                if (ServiceDBManager == null)
                {
                    ServiceDBManager = new ResourceDB();
                }

                return ServiceDBManager;
            }
        }

        /**
         * @brief Constructor of DBManager
         *
         */
        private ResourceDB() : base(Resource.Path.SharedRes + "/.resource-list.db", 0)
        {
            // The DBManager base constructor receives the database file path.
            ComUtil.LOGI("run constructor");
        }

        /// <summary>
        /// Doubles each single quote so the value stays inside its '...' literal: O'Neil becomes
        /// O''Neil. A null value stays null and, once concatenated into the query, becomes the
        /// empty literal ''.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            return value?.Replace("'", "''");
        }

        /**
         * @brief GetResourceList
         * @param[in]
         * @return void
         */
        public IList<string> GetResourceList()
        {
            // Only the tag column of each row is used.
            string query = "select * from resource_list;";
            try
            {
                using (SqliteCommand cmd = new SqliteCommand(query, DbConnection))
                {
                    using (var reader = cmd.ExecuteReader())
                    {
                        List<string> itemList = new List<string>();
                        while (reader.Read())
                        {
                            itemList.Add(reader["tag"].ToString());
                        }

                        // Gives an empty list when the table has no rows; null comes back only
                        // after a logged SqliteException or InvalidOperationException.
                        return itemList;
                    }
                }
            }
            catch (Exception e)
            {
                if (e is SqliteException || e is InvalidOperationException)
                {
                    ComUtil.LOGE(e.Message);
                }
                else
                {
                    throw e;
                }
            }

            return null;
        }

        /**
         * @brief GetResource
         * @param[in] tag
         * @param[out] icon, out thumbnail
         * @return void
         */
        public void GetResource(string tag, out string icon, out string thumbnail)
        {
            // Both outputs start as null, so a missing row or a logged error leaves them null.
            icon = null;
            thumbnail = null;

            string query = "select * from resource_list where tag = '" + EscapeSqlValue(tag) + "';";
            try
            {
                using (SqliteCommand cmd = new SqliteCommand(query, DbConnection))
                {
                    using (var reader = cmd.ExecuteReader())
                    {
                        // Since tag is the primary key, at most one row matches. A SQL NULL column
                        // reads back as an empty string through DBNull.ToString.
                        while (reader.Read())
                        {
                            icon = reader["icon"].ToString();
                            thumbnail = reader["thumbnail"].ToString();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                if (e is SqliteException || e is InvalidOperationException)
                {
                    ComUtil.LOGE(e.Message);
                }
                else
                {
                    throw e;
                }
            }
        }

        /**
         * @brief IsExistResource
         * @param[in] tag
         * @return void
         */
        public Boolean IsExistResource(string tag)
        {
            // The true or false result comes from the base helper CheckQueryExisting running this
            // select.
            string query = "select * from resource_list where tag = '" + EscapeSqlValue(tag) + "';";
            return CheckQueryExisting(query);
        }

        /**
         * @brief UpdateResource
         * @param[in] tag
         * @param[in] icon
         * @param[in] thumbnail
         * @return void
         */
        public void UpdateResource(string tag, string icon, string thumbnail)
        {
            // Updating a tag that has no row changes nothing and raises no error.
            string query = string.Format("update resource_list set icon = '{0}', thumbnail = '{1}' where tag = '{2}';", EscapeSqlValue(icon), EscapeSqlValue(thumbnail), EscapeSqlValue(tag));
            try
            {
                using (SqliteCommand cmd = new SqliteCommand(query, DbConnection))
                {
                    ComUtil.LOGI("update item:" + tag);
                    cmd.ExecuteNonQuery();
                }
            }
            catch (Exception e)
            {
                if (e is SqliteException || e is InvalidOperationException)
                {
                    ComUtil.LOGE(e.Message);
                }
                else
                {
                    throw e;
                }
            }
        }

        /**
         * @brief Delete
         * @param[in] tag
         * @return void
         */
        public void DeleteResource(string tag)
        {
            string query = "delete from resource_list where tag = '" + EscapeSqlValue(tag) + "';";
            try
            {
                using (SqliteCommand cmd = new SqliteCommand(query, DbConnection))
                {
                    ComUtil.LOGI("delete item:" + tag);
                    cmd.ExecuteNonQuery();
                }
            }
            catch (Exception e)
            {
                if (e is SqliteException || e is InvalidOperationException)
                {
                    ComUtil.LOGE(e.Message);
                }
                else
                {
                    throw e;
                }
            }
        }

        /**
         * @brief InsertResource
         * @param[in] tag icon thumbnail
         * @return void
         */
        public void InsertResource(string tag, string icon, string thumbnail)
        {
            // A second insert of the same tag violates the primary key; running the statement and
            // handling its errors are left to TryExecuteCmd.
            string query = string.Format("insert into resource_list ('tag', 'icon', 'thumbnail') VALUES ('{0}', '{1}', '{2}');", EscapeSqlValue(tag), EscapeSqlValue(icon), EscapeSqlValue(thumbnail));
            ComUtil.LOGI("insert item:" + tag);

            TryExecuteCmd(query);
        }

        /// <summary>
        /// The table is recreated only when it is missing, and existing rows are untouched.
        /// </summary>
        protected override void VerifyTable()
        {
            if (!IsExistTable("resource_list"))
            {
                ComUtil.LOGE("recovery table: resource_list");
                CreateTable();
            }
        }

        protected override void CreateTable()
        {
            // tag is the unique primary key, while icon and thumbnail may be NULL; "if not exists"
            // makes repeated calls harmless.
            string query = "create table if not exists resource_list (tag NVARCHAR(2048) NOT NULL UNIQUE PRIMARY KEY, " +
                        "icon NVARCHAR(1024) NULL, " +
                        "thumbnail NVARCHAR(1024) NULL)";
            try
            {
                using (SqliteCommand cmd = new SqliteCommand(query, DbConnection))
                {
                    if (cmd != null)
                    {
                        // The DDL runs through ExecuteReader, and the reader is only disposed,
                        // since the statement returns no rows.
                        SqliteDataReader reader = cmd.ExecuteReader();
                        ComUtil.LOGI("create resource_list table");
                        reader?.Dispose();
                        cmd.Dispose();
                    }
                }
            }
            catch (Exception e)
            {
                if (e is SqliteException || e is InvalidOperationException)
                {
                    ComUtil.LOGE(e.Message);
                }
                else
                {
                    throw e;
                }
            }
        }

        protected override void Migration()
        {
            // The schema has a single version, so there is nothing to convert.
            ComUtil.LOGI("no migration needed");
        }
    }
}
