/*
 * Stores notification service records in a SQLite file through one lazily created instance, using
 * two tables: service_info holds one row per service with its names, icon, popup name and three
 * flags, and service_list holds only known service ids. Each method builds SQL text by doubling
 * quotes in values with EscapeValue and wrapping column names with QuoteIdentifier. It then runs
 * that text on the inherited DbConnection or hands it to the inherited TryExecuteCmd, and turns
 * service_info rows into ServiceInfo objects through ServiceFromData. The overrides VerifyTable,
 * CreateTable, Migration and OnRetrySuccess supply table setup, repair and rebuild steps to the
 * DBManager base. Flags are written as the text .NET gives for a bool and read back through
 * StringToBool.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Mono.Data.Sqlite;

namespace Com.Quavilor.TV.NotificationServiceApp
{
    class ServiceDB : DBManager
    {
        /// <summary>
        /// Single shared instance, created on the first read of Instance and reused after that.
        /// </summary>
        static ServiceDB dataManager;
        public static ServiceDB Instance
        {
            get
            {
                // The first caller builds the object, which runs the base constructor with the
                // database path; later calls return the same object.
                if (dataManager == null)
                {
                    dataManager = new ServiceDB();
                }
                return dataManager;
            }
        }

        /// <summary>
        /// Private, so Instance is the only way to get an object; the database file is
        /// .notification-serviceapp.db inside the shared resource folder.
        /// </summary>
        ServiceDB()
        : base(Resource.Path.SharedRes + "/" + ".notification-serviceapp.db", 0)
        {
            ComUtil.LOGI("run construct");
        }


        /// <summary>
        /// Returns one column of one service as text: column 0 of the first matching row. It gives
        /// null when no row matches or when a SqliteException or InvalidOperationException was
        /// logged, and throws any other exception again. Since service_id is the primary key, at
        /// most one row can match.
        /// </summary>
        public string GetItem(string serviceId, string key)
        {
            // key is a column name, so it is quoted as an identifier, while serviceId is a value
            // inside single quotes: it's becomes 'it''s'. A null serviceId concatenates as empty
            // text, giving service_id = ''.
            string cmd = "select " + QuoteIdentifier(key) + " from service_info where service_id = '" + EscapeValue(serviceId) + "';";

            try
            {
                using (SqliteCommand dbcmd = new SqliteCommand(cmd, DbConnection))
                {
                    using (SqliteDataReader sqReader = dbcmd.ExecuteReader())
                    {
                        if (sqReader.Read())
                        {
                            string info = sqReader.GetString(0);
                            ComUtil.LOGI("key:" + key + ", value:" + info);
                            return info;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Only database and state errors are swallowed; the method then falls through to
                // return null.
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

        /// <summary>
        /// Looks up one whole row and maps it by position through ServiceFromData; null stands for
        /// both not found and a logged database error.
        /// </summary>
        public ServiceInfo GetService(string serviceId)
        {
            // select * depends on the column order set in CreateServiceInfoTable, since
            // ServiceFromData reads positions 0 to 7.
            string cmd = "select * from service_info where service_id = '" + EscapeValue(serviceId) + "';";

            try
            {
                using (SqliteCommand dbcmd = new SqliteCommand(cmd, DbConnection))
                {
                    using (SqliteDataReader sqReader = dbcmd.ExecuteReader())
                    {
                        if (sqReader.Read())
                        {
                            return new ServiceFromData(sqReader);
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

            return null;
        }

        /// <summary>
        /// Returns every service row. An empty table gives an empty list, while a caught database
        /// error gives null, so callers have to check for null.
        /// </summary>
        public List<ServiceInfo> GetServices()
        {
            string cmd = "select * from service_info;";

            try
            {
                using (SqliteCommand dbcmd = new SqliteCommand(cmd, DbConnection))
                {
                    using (SqliteDataReader sqReader = dbcmd.ExecuteReader())
                    {
                        List<ServiceInfo> serviceList = new List<ServiceInfo>();
                        while (sqReader.Read())
                        {
                            serviceList.Add(new ServiceFromData(sqReader));
                        }
                        return serviceList;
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

        /// <summary>
        /// Rewrites every column except the id for the row with a matching service_id; if no row
        /// matches, nothing changes. The three bools go through StringBuilder.Append(bool), so they
        /// are stored as 'True' or 'False', which StringToBool reads back as true and false.
        /// </summary>
        public void UpdateService(ServiceInfo service)
        {
            StringBuilder sbCmd = new StringBuilder();

            try
            {
                // Text fields are escaped; the bool fields need no escaping because their text is
                // fixed.
                sbCmd.Append("update service_info set ")
                    .Append("service_name").Append(" = '").Append(EscapeValue(service.service_name)).Append("', ")
                    .Append("service_name_sid").Append(" = '").Append(EscapeValue(service.service_name_sid)).Append("', ")
                    .Append("service_icon").Append(" = '").Append(EscapeValue(service.service_icon)).Append("', ")
                    .Append("service_default_option").Append(" = '").Append(service.service_default_option).Append("', ")
                    .Append("service_onoff_option").Append(" = '").Append(service.service_onoff_option).Append("', ")
                    .Append("service_show_popup").Append(" = '").Append(service.service_show_popup).Append("', ")
                    .Append("service_popup_name").Append(" = '").Append(EscapeValue(service.service_popup_name)).Append("' ")
                    .Append("where ").Append("service_id").Append(" = '").Append(EscapeValue(service.service_id)).Append("';");

            }
            catch (ArgumentOutOfRangeException e)
            {
                // If building the text fails, nothing is executed.
                ComUtil.LOGE(e.Message);
                return;
            }

            ComUtil.LOGI("update all info:" + service.service_id);
            TryExecuteCmd(sbCmd.ToString());
        }

        /// <summary>
        /// Sets one named column for one service. Unlike UpdateService, the value is stored exactly
        /// as passed, so anyone writing a flag must pass text that StringToBool reads as intended:
        /// true gives true, but 1 would read back as false.
        /// </summary>
        public void UpdateItem(string serviceId, string key, string value)
        {
            string cmd = "update service_info set " + QuoteIdentifier(key) + " = '" + EscapeValue(value) + "' where service_id = '" + EscapeValue(serviceId) + "';";

            try
            {
                using (SqliteCommand dbcmd = new SqliteCommand(cmd, DbConnection))
                {
                    ComUtil.LOGI("update info:" + value);
                    dbcmd.ExecuteNonQuery();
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

        /// <summary>
        /// Removes only the service_info row; the matching service_list id stays until
        /// DeleteServiceId is called.
        /// </summary>
        public void DeleteService(string serviceId)
        {
            string cmd = "delete from service_info where service_id = '" + EscapeValue(serviceId) + "';";

            TryExecuteCmd(cmd);
        }

        /// <summary>
        /// Adds one row holding all eight columns. service_id is the primary key, so a second
        /// insert with an id that already has a row breaks the constraint;
        /// ServiceManager.AddService checks IsExistService first and updates instead.
        /// </summary>
        public void InsertService(ServiceInfo service)
        {
            StringBuilder sbCmd = new StringBuilder();

            try
            {
                sbCmd.Append("insert into service_info ('")
                    .Append("service_id").Append("', '")
                    .Append("service_name").Append("', '")
                    .Append("service_name_sid").Append("', '")
                    .Append("service_icon").Append("', '")
                    .Append("service_default_option").Append("', '")
                    .Append("service_onoff_option").Append("', '")
                    .Append("service_show_popup").Append("', '")
                    .Append("service_popup_name").Append("') VALUES ('")
                    .Append(EscapeValue(service.service_id)).Append("', '")
                    .Append(EscapeValue(service.service_name)).Append("', '")
                    .Append(EscapeValue(service.service_name_sid)).Append("', '")
                    .Append(EscapeValue(service.service_icon)).Append("', '")
                    .Append(service.service_default_option).Append("', '")
                    .Append(service.service_onoff_option).Append("', '")
                    .Append(service.service_show_popup).Append("', '")
                    .Append(EscapeValue(service.service_popup_name)).Append("');");

            }
            catch (ArgumentOutOfRangeException e)
            {
                ComUtil.LOGE(e.Message);
                return;
            }

            ComUtil.LOGI("insert service info:" + service.service_id);
            TryExecuteCmd(sbCmd.ToString());
        }

        /// <summary>
        /// True when service_info has a row for the id; the check itself is done by the inherited
        /// CheckQueryExisting.
        /// </summary>
        public bool IsExistService(string serviceId)
        {
            string cmd = "select * from service_info where service_id = '" + EscapeValue(serviceId) + "';";

            return CheckQueryExisting(cmd);
        }

        /* service id table */
        public bool IsExistServiceId(string serviceId)
        {
            // Same check against service_list, which tracks ids apart from the detail rows, so an
            // id can be in one table and not the other.
            string cmd = "select * from service_list where service_id = '" + EscapeValue(serviceId) + "';";

            return CheckQueryExisting(cmd);
        }

        /// <summary>
        /// Returns the ids in service_list in the order the reader yields them. An empty table
        /// gives an empty list, and a caught error gives null.
        /// </summary>
        public IList<string> GetServiceIdList()
        {
            string cmd = "select service_id from service_list";

            try
            {
                using (SqliteCommand dbcmd = new SqliteCommand(cmd, DbConnection))
                {
                    using (SqliteDataReader sqReader = dbcmd.ExecuteReader())
                    {
                        List<string> serviceIdList = new List<string>();
                        while (sqReader.Read())
                        {
                            serviceIdList.Add(sqReader.GetString(0));
                        }
                        return serviceIdList;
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

        public void DeleteServiceId(string serviceId)
        {
            string cmd = "delete from service_list where service_id = '" + EscapeValue(serviceId) + "';";

            TryExecuteCmd(cmd);
        }

        /// <summary>
        /// Adds a row holding only the id. A duplicate id breaks the primary key, which is why
        /// ServiceManager calls IsExistServiceId first.
        /// </summary>
        public void InsertServiceId(string serviceId)
        {
            string cmd = string.Format("insert into service_list ('{0}') VALUES ('{1}');", "service_id", EscapeValue(serviceId));

            ComUtil.LOGI("insert into service_list:" + serviceId);
            TryExecuteCmd(cmd);
        }

        /// <summary>
        /// Recreates a table only when it is missing and leaves an existing table and its rows as
        /// they are. The two checks are independent, so losing one table does not touch the other.
        /// </summary>
        protected override void VerifyTable()
        {
            if (IsExistTable("service_info") == false)
            {
                ComUtil.LOGE("recovery table: service_info");
                CreateServiceInfoTable();
            }

            if (IsExistTable("service_list") == false)
            {
                ComUtil.LOGE("recovery table: service_list");
                CreateServiceIdTable();
            }
        }

        /// <summary>
        /// Builds both tables; each statement uses if not exists, so running it over existing
        /// tables changes nothing.
        /// </summary>
        protected override void CreateTable()
        {
            CreateServiceInfoTable();
            CreateServiceIdTable();
        }

        /// <summary>
        /// Rebuilds service_info in the current layout while keeping its data: it reads all rows
        /// into memory, drops the table, creates it again and inserts the saved rows.
        /// </summary>
        protected override void Migration()
        {
            IList<ServiceInfo> backup = new List<ServiceInfo>();

            try
            {
                string cmd = "select * from service_info";
                using (SqliteCommand dbcmd = new SqliteCommand(cmd, DbConnection))
                {
                    using (SqliteDataReader sqReader = dbcmd.ExecuteReader())
                    {
                        while (sqReader.Read())
                        {
                            // Old rows are read from positions 1 to 8, one further along than the
                            // 0 to 7 that ServiceFromData reads. The old layout therefore has one
                            // extra leading column, and that column is not carried over.
                            ServiceInfo serviceInfo = new ServiceInfo()
                            {
                                service_id = sqReader.GetString(1),
                                service_name = sqReader.GetString(2),
                                service_name_sid = sqReader.GetString(3),
                                service_icon = sqReader.GetString(4),
                                service_default_option = StringToBool(sqReader.GetString(5)),
                                service_onoff_option = StringToBool(sqReader.GetString(6)),
                                service_show_popup = StringToBool(sqReader.GetString(7)),
                                service_popup_name = sqReader.GetString(8)
                            };
                            // If a read throws partway, the rows already added here stay in backup
                            // and are the only ones reinserted below.
                            backup.Add(serviceInfo);
                        }
                    }
                }

                // The drop runs only after every row was read; if reading throws, the drop is
                // done in the handler below instead.
                using (SqliteCommand dbcmd = new SqliteCommand("drop table service_info", DbConnection))
                {
                    dbcmd.ExecuteNonQuery();
                    ComUtil.LOGI("drop old service_info");
                }
            }
            catch (Exception e)
            {
                if (e is SqliteException || e is InvalidOperationException)
                {
                    ComUtil.LOGE(e.Message);
                    // A failed drop is passed on, so the open fails before the version is written
                    // and the retry runs the migration again.
                    using (SqliteCommand dbcmd = new SqliteCommand("drop table if exists service_info", DbConnection))
                    {
                        dbcmd.ExecuteNonQuery();
                        ComUtil.LOGI("drop old service_info");
                    }
                }
                else
                {
                    throw e;
                }
            }

            // The old table has been dropped by this point, so create builds the current layout
            // for the reinserts below.
            CreateTable();

            // Each saved row keeps its stored on/off value through InsertService instead of being
            // reset to its default.
            foreach (var backupService in backup)
            {
                InsertService(backupService);
            }
        }

        /// <summary>
        /// Defines service_info with service_id as the primary key; the column order here is the
        /// order ServiceFromData reads by position.
        /// </summary>
        void CreateServiceInfoTable()
        {
            StringBuilder sbCmd = new StringBuilder();

            try
            {
                sbCmd.Append("create table if not exists service_info (")
                    .Append("service_id").Append(" NVARCHAR(1024) NOT NULL UNIQUE PRIMARY KEY, ")
                    .Append("service_name").Append(" NVARCHAR(1024) NULL, ")
                    .Append("service_name_sid").Append(" NVARCHAR(1024) NULL, ")
                    .Append("service_icon").Append(" NVARCHAR(2048) NULL, ")
                    .Append("service_default_option").Append(" BOOLEAN, ")
                    .Append("service_onoff_option").Append(" BOOLEAN, ")
                    .Append("service_show_popup").Append(" BOOLEAN, ")
                    .Append("service_popup_name").Append(" NVARCHAR(1024) NULL)");

            }
            catch (ArgumentOutOfRangeException e)
            {
                ComUtil.LOGE(e.Message);
                return;
            }

            try
            {
                using (SqliteCommand dbcmd = new SqliteCommand(sbCmd.ToString(), DbConnection))
                {
                    if (dbcmd != null)
                    {
                        // A create statement returns no rows; the reader is opened and closed only
                        // to run it.
                        SqliteDataReader dr = dbcmd.ExecuteReader();
                        ComUtil.LOGI("create service_info table");
                        dr?.Dispose();
                        dbcmd.Dispose();
                    }
                }
            }
            catch (Exception e)
            {
                // Creation errors are logged and not passed on, so the caller carries on as if the
                // table exists.
                if (e is SqliteException || e is InvalidOperationException)
                {
                    ComUtil.LOGE("failed to create service_info table:" + e);
                }
                else
                {
                    throw e;
                }
            }
        }

        /// <summary>
        /// service_list holds nothing but the id, which is also its primary key.
        /// </summary>
        void CreateServiceIdTable()
        {
            string cmd = "create table if not exists service_list (service_id NVARCHAR(1024) NOT NULL UNIQUE PRIMARY KEY)";

            try
            {
                using (SqliteCommand dbcmd = new SqliteCommand(cmd, DbConnection))
                {
                    dbcmd.ExecuteNonQuery();
                    ComUtil.LOGI("create service_list table");
                }
            }
            catch (Exception e)
            {
                if (e is SqliteException || e is InvalidOperationException)
                {
                    ComUtil.LOGE("failed to create service_list table:" + e);
                }
                else
                {
                    throw e;
                }
            }
        }

        /// <summary>
        /// After a retry succeeds, registration runs before verification; both are calls on
        /// ServiceController.
        /// </summary>
        protected override void OnRetrySuccess()
        {
            ServiceController.RegisterServiceByDisclaimerAgree();
            ServiceController.VerifyService();
        }

        /// <summary>
        /// Reads a stored flag as true only when the text starts with Tr or tr. True and true give
        /// true, while TRUE, 1, False and null all give false.
        /// </summary>
        static bool StringToBool(string option)
        {
            return (option != null && (option.StartsWith("Tr") || option.StartsWith("tr")));
        }

        /// <summary>
        /// Doubles each single quote so the value stays inside its SQL string: it's becomes it''s.
        /// Null stays null and then concatenates as empty text.
        /// </summary>
        static string EscapeValue(string value)
        {
            return value?.Replace("'", "''");
        }

        /// <summary>
        /// Wraps a column name in backticks and doubles any backtick inside it, so a`b becomes
        /// `a``b`; null gives null.
        /// </summary>
        static string QuoteIdentifier(string name)
        {
            return name == null ? null : "`" + name.Replace("`", "``") + "`";
        }

        /// <summary>
        /// Maps the reader's current row by position: 0 id, 1 name, 2 name sid, 3 icon, 4 to 6 the
        /// three flags through StringToBool, and 7 popup name. The reader must already be on a row.
        /// </summary>
        class ServiceFromData : ServiceInfo
        {
            public ServiceFromData(SqliteDataReader dataReader)
            {
                service_id = dataReader.GetString(0);
                service_name = dataReader.GetString(1);
                service_name_sid = dataReader.GetString(2);
                service_icon = dataReader.GetString(3);
                service_default_option = StringToBool(dataReader.GetString(4));
                service_onoff_option = StringToBool(dataReader.GetString(5));
                service_show_popup = StringToBool(dataReader.GetString(6));
                service_popup_name = dataReader.GetString(7);
            }
        }
    }
}
