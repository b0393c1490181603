/*
 * Keeps one SQLite connection to the file at DBPath.Path for the whole process and turns
 * table-oriented calls into SQL text run on it. The constructor checks the file: it must exist, be
 * non-empty and pass integrity_check. If any check fails, the file is deleted and a fresh empty
 * database is opened. Reads go through GetDB, which maps each row to a dictionary from column name
 * to string, and writes go through ExcuteDB, which logs and swallows errors. ExecuteMulti runs a
 * batch of insert, update and delete requests inside one transaction.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Mono.Data.Sqlite;

 

namespace Tizen.TV.Service.CoBA.Common
{
    /// <summary>
    /// Owns one shared SQLite connection; GetDB, ExcuteDB and ExecuteMulti serialize their use of it through
    /// dblock, while CheckTableImpl uses it without taking the lock.
    /// </summary>
    public class ControlCoBADB : Singleton<ControlCoBADB>
    {
        /// <summary>
        /// Opened by OpenDB and reused by every command built in this class; it stays null if both
        /// open attempts fail.
        /// </summary>
        private SqliteConnection connection = null;
        /// <summary>
        /// ExecuteMulti holds this lock around a whole transaction and takes it again inside
        /// ExcuteDB; that works because C# monitors are reentrant on the owning thread.
        /// </summary>
        private object dblock = new object();

        #region DB Create & Open & Check

        //If DB is not exist, create DB.
        private void CreateNewDB()
        {
            // Any existing file is removed first, so a file that failed verification is replaced
            // rather than reused, and the following open starts from an empty database with no
            // tables.
            FileInfo dbFile = new FileInfo(DBPath.Path);
            if (dbFile.Exists)
            {
                dbFile.Delete();
            }

            // An open failure here is only logged, which leaves connection null, and nothing later
            // in this class opens it again.
            try
            {
                //connect Database.
                OpenDB();
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
        }

        //Open Database, if 1st try fail then retry.
        private void OpenDB()
        {
            // Two attempts in total. The first failure leaves retryCnt at 1 and sleeps 50 ms; a
            // second failure leaves it at 0 and rethrows to the caller.
            int retryCnt = 2;       //only retry 1 time
            while (retryCnt > 0)
            {
                retryCnt--;
                try
                {
                    //connect Database.
                    SqliteConnectionStringBuilder connectionStringBuilder = new SqliteConnectionStringBuilder();
                    connectionStringBuilder.DataSource = DBPath.Path;
                    connection = new SqliteConnection(connectionStringBuilder.ConnectionString);
                    connection.Open();

                    break;
                }
                catch (Exception e)
                {
                    FSLogger.ErrorC("try : %d1 connection fail", retryCnt);

                    // Reset in the catch so a failed attempt leaves no half-built connection in
                    // the field.
                    connection = null;
                    if (retryCnt == 0)
                    {
                        throw e;
                    }
                    Thread.Sleep(50);
                }
            }
        }

        /// <summary>
        /// Runs the checks from cheapest to most expensive and stops at the first failure. Only the
        /// integrity step opens the connection, so a true result also means connection is open.
        /// </summary>
        private bool OpenDBWithVerification()
        {
            //check file existance
            if (!File.Exists(DBPath.Path))
            {
                FSLogger.ErrorC("DB Validation step.1 : File existance checking Failed");
                return false;
            }
             //check file size
             if (new FileInfo(DBPath.Path).Length == 0)
            {
                FSLogger.ErrorC("DB Validation step.2 : File size 0 checking Failed");
                return false;
            }
            //check DB file integrity
            if (!CheckDBIntegrity())
            {
                FSLogger.ErrorC("DB Validation step.3 : DB Integrity checking Failed");
                return false;
            }
            return true;
        }

        private bool CheckDBIntegrity()
        {
            string commandText = "PRAGMA integrity_check;";

            try
            {
                OpenDB();
                using (CheckDeadlock cd = new CheckDeadlock("CheckDBIntegrity"))
                {
                    using (SqliteCommand cmd = new SqliteCommand(commandText, this.connection))
                    {
                        using (var result = cmd.ExecuteReader())
                        {
                            while (result.Read())
                            {
                                if (result[0]?.ToString() != "ok")
                                {
                                    return false;
                                }
                            }
                        }
                    }


                }
            }
            catch (Exception exception)
            {
                FSLogger.ErrorC(exception.Message);
                return false;
            }

            return true;
        }

        //check table
        private bool CheckTableImpl(string tableName)
        {
            // The table name is bound as a parameter, so it is compared as a value rather than
            // spliced into the SQL.
            String commandText = "SELECT name FROM sqlite_master WHERE type='table' AND name = @tableName;";
            using (CheckTime ct = new CheckTime("CheckTableImpl : " + tableName))
            {
                using (SqliteCommand cmd = new SqliteCommand(commandText, this.connection))
                {
                    cmd.Parameters.AddWithValue("@tableName", tableName);
                    using (var result = cmd.ExecuteReader())
                    {
                        if (!result.HasRows)
                        {
                            FSLogger.ErrorC("DB Validation step.5 : Table %s1 checking Failed, has no rows", s1: tableName);
                            return false;
                        }
                        while (result.Read())
                        {
                            // A null name cell makes the whole expression null, which is not equal
                            // to false, so such a row does not fail the check.
                            if (result[0]?.ToString().Equals(tableName) == false)
                            {
                                FSLogger.ErrorC("DB Validation step.5 : Table %s1 checking Failed, table name not match", s1: tableName);
                                return false;
                            }
                        }
                    }
                }
            }
            return true;
        }

        #endregion
        //end

        #region privateFunctions

        private static void AddParameters(SqliteCommand cmd, Dictionary<string, string> parameters)
        {
            // A null dictionary means a statement without placeholders.
            if (parameters == null)
            {
                return;
            }
            foreach (var pair in parameters)
            {
                // Null values are bound as empty text, so a null passed to UpdateDB stores ''
                // rather than SQL NULL.
                cmd.Parameters.AddWithValue(pair.Key, pair.Value ?? "");
            }
        }

        /// <summary>
        /// Returns an empty list when nothing matches and null when anything throws, so callers
        /// must tell the two apart.
        /// </summary>
        private List<Dictionary<string, string>> GetDB(string command, Dictionary<string, string> parameters = null)
        {
            List<Dictionary<string, string>> dicAry = new List<Dictionary<string, string>>();

            try
            {
                // Only the first 100 characters label the timer: a 250-character query is labelled
                // by its first 100, and a 40-character one appears in full.
                int len = command.Length > 100 ? 100 : command.Length;
                using (CheckTime ct = new CheckTime("GetDB : " + command.Substring(0, len)))
                {
                    lock (dblock)
                    {
                        ct.Check();

                        using (SqliteCommand cmd = new SqliteCommand(command, this.connection))
                        {
                            AddParameters(cmd, parameters);
                            using (var result = cmd.ExecuteReader())
                            {
                                while (result.Read())
                                {
                                    var keyVal = new Dictionary<string, string>();

                                    for (int i = 0; i < result.FieldCount; i++)
                                    {
                                        string key = result.GetName(i);
                                        // NULL columns come back as empty strings, so a stored
                                        // NULL and a stored '' read the same.
                                        string val = result[i] is DBNull ? "" : result.GetString(i);
                                        // Dictionary.Add throws on a repeated column name, for
                                        // example a join returning two Id columns, and the catch
                                        // then turns the whole call into null.
                                        keyVal.Add(key, val);
                                        if (key == "Data")
                                        {
                                            if(!val.StartsWith("{"))
                                            {
                                                FSLogger.InfoC(val);
                                            }
                                        }
                                    }

                                    dicAry.Add(keyVal);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                FSLogger.DebugC("commandText: %s1", s1: command);
                FSLogger.DebugC(e.Message);
                return null;
            }
            return dicAry;
        }

        //SQLite3 Execute Statement
        private void ExcuteDB(string command, Dictionary<string, string> parameters = null)
        {
            // Failures are logged and swallowed and nothing is returned, so a caller gets no
            // signal that the statement failed.
            try
            {
                int len = command.Length > 100 ? 100 : command.Length;
                using (CheckTime ct = new CheckTime("ExcuteDB: " + command.Substring(0, len)))
                {
                    lock (dblock)
                    {
                        ct.Check();

                        using (SqliteCommand cmd = new SqliteCommand(command, this.connection))
                        {
                            AddParameters(cmd, parameters);
                            // ExecuteNonQuery returns the number of rows changed, which is only
                            // logged.
                            int nUpdate = cmd.ExecuteNonQuery();
                            FSLogger.DebugC("nUpdate: %d1", nUpdate);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                FSLogger.DebugC("commandText: %s1", s1: command);
                FSLogger.ErrorC(e.Message);
            }
        }

        #endregion
        //end

        private ControlCoBADB()
        {
            FSLogger.DebugC("");
            // Verification opens the connection as a side effect. On any failed check the file is
            // recreated, which assigns a new connection.
            bool nRtn = OpenDBWithVerification();
            if (!nRtn)          // DB Table is not correct
            {
                CreateNewDB();
            }
        }

        ~ControlCoBADB()
        {
            this.connection.Close();
            this.connection = null;
        }
        
        #region Database CRUD + Index
        public void CreateDBTable(string tableName, Dictionary<string, string> field, string primary)
        {
            // IF NOT EXISTS leaves an existing table untouched even when its columns differ from
            // field; the table name, column names and types are spliced in as given.
            string command = "CREATE TABLE IF NOT EXISTS " + tableName + " ( ";

            foreach (var pair in field)
            {
                command += pair.Key + " " + pair.Value + ", ";
            }

            // For example, fields {Id: TEXT, Data: TEXT} with primary Id build CREATE TABLE IF NOT
            // EXISTS T ( Id TEXT, Data TEXT, PRIMARY KEY('Id'));, where the key clause follows the
            // trailing comma of the last field.
            command += "PRIMARY KEY('" + primary + "'));";

            ExcuteDB(command);
        }

        public bool CheckTable(string tableName)
        {
            return CheckTableImpl(tableName);
        }

        public void CreateIndex(string tableName, string indexName, string fieldName)
        {
            // Without IF NOT EXISTS, repeating a call with an existing index name makes SQLite
            // reject the statement, which ExcuteDB only logs.
            string command = "CREATE INDEX " + indexName + " ON " + tableName + " (" + fieldName + ")";
            ExcuteDB(command);
        }

        /// <summary>
        /// Values expected under the Command key of each ExecuteMulti item; the switch there skips
        /// any other value.
        /// </summary>
        public class Command
        {
            public const string INSERT = "Insert";
            public const string UPDATE = "Update";
            public const string UPDATEALL = "UpdateAll";
            public const string DELETE = "Delete";
        }

        /// <summary>
        /// Dictionary keys that ExecuteMulti reads from each item: Command selects the operation,
        /// and Key and Value give the column and new value for updates.
        /// </summary>
        public class MultiParam
        {
            public static readonly string COMMAND = "Command";
            public static readonly string KEY = "Key";
            public static readonly string VALUE = "Value";
        }

        public void InsertDB(string tableName, Dictionary<string, string> field)
        {
            string keyField = "";
            string valField = "";

            // The Command entry is removed from the caller's own dictionary so it is not written
            // as a column, which means the item is changed after the call.
            if(field.ContainsKey(MultiParam.COMMAND))
            {
                field.Remove(MultiParam.COMMAND);
            }


            // Values are quoted inline with single quotes doubled. For example, {A: x, B: it's}
            // gives keyField A, B and valField x', 'it''s', which the leading VALUES(' completes
            // to VALUES('x', 'it''s'); a null value becomes ''.
            bool isFirst = true;
            foreach (var pair in field)
            {
                if (!isFirst)
                {
                    keyField += ", ";
                    valField += ", '";
                }
                keyField += pair.Key;
                valField += (pair.Value?.Replace("'", "''") + "'");

                isFirst = false;
            }

            // INSERT or REPLACE deletes any row with the same primary key before inserting, so a
            // repeated key overwrites the whole row.
            string command = "INSERT or REPLACE INTO " + tableName + " (" + keyField + ") VALUES('" + valField + ");";

            ExcuteDB(command);
        }

        public void UpdateDB(string tableName, string id, string key, string value)
        {
            // Only the value and id are bound; the column name in key is spliced in, and rows
            // match on the Id column.
            string command = "UPDATE " + tableName + " Set " + key + "= @value WHERE " + FieldNameBase.Id + " = @id ;";
            FSLogger.DebugC(command);
            ExcuteDB(command, new Dictionary<string, string> { { "@value", value }, { "@id", id } });
        }


        public void UpdateDBAll(string tableName, string key, string value)
        {
            // No WHERE clause, so every row of the table gets the value.
            string command = "UPDATE " + tableName + " Set " + key + "= @value ;";
            ExcuteDB(command, new Dictionary<string, string> { { "@value", value } });
        }

        public void DeleteDB(string tableName, string id)
        {
            string command = "DELETE FROM " + tableName + " WHERE " + FieldNameBase.Id + " = @id ;";
            ExcuteDB(command, new Dictionary<string, string> { { "@id", id } });
        }

        public void DropTable(string tableName)
        {

            // IF EXISTS turns dropping a missing table into a no-op rather than an error.
            string command = "DROP TABLE IF EXISTS " + tableName + ";";
            ExcuteDB(command);
        }

        public void ExecuteMulti(string tableName, List<Dictionary<string, string>> data)
        {
            using (CheckTime ct = new CheckTime($"ExecuteMulti : {data.Count}"))
            {
                try
                {
                    // Holding the lock for the whole batch makes other threads' GetDB and ExcuteDB
                    // calls wait until commit or rollback.
                    lock (dblock)
                    using (var transaction = this.connection.BeginTransaction())
                    {
                        // An SQLite transaction covers every statement on its connection, so the
                        // commands ExcuteDB creates on connection join it without being given the
                        // transaction.
                        try
                        {
                            foreach (var item in data)
                            {
                                // Each item must hold Command; a missing key throws
                                // KeyNotFoundException and rolls back the statements already run.
                                // Update needs Id, Key and Value, UpdateAll needs Key and Value,
                                // Delete needs Id, and Insert writes all other entries as columns.
                                switch (item[MultiParam.COMMAND])
                                {
                                    case Command.INSERT:
                                        InsertDB(tableName, item);
                                        break;

                                    case Command.UPDATE:
                                        UpdateDB(tableName, item[FieldNameBase.Id], item[MultiParam.KEY], item[MultiParam.VALUE]);
                                        break;

                                    case Command.UPDATEALL:
                                        UpdateDBAll(tableName, item[MultiParam.KEY], item[MultiParam.VALUE]);
                                        break;

                                    case Command.DELETE:
                                        DeleteDB(tableName, item[FieldNameBase.Id]);
                                        break;
                                }
                            }
                            transaction.Commit();
                        }
                        catch (Exception e)
                        {
                            transaction.Rollback();
                            FSLogger.Error(e.Message);
                        }
                    }
                }
                catch (Exception e)
                {
                    // Catches failures to begin the transaction, such as connection being null.
                    FSLogger.Error(e.Message);
                }
            }

        }

        public List<Dictionary<string, string>> GetData(string tableName, string id)
        {
            string command = "SELECT * FROM " + tableName + " WHERE " + FieldNameBase.Id + " = @id ;";
            return GetDB(command, new Dictionary<string, string> { { "@id", id } });
        }

        public List<Dictionary<string, string>> GetAllData(string tableName)
        {
            string command = "SELECT * FROM " + tableName + ";";
            return GetDB(command);
        }

        public List<Dictionary<string, string>> GetAllData(string tableName, string key, string value)
        {
            // key is a column name spliced into the SQL; only value is bound.
            string command = "SELECT * FROM " + tableName + " WHERE " + key + " = @value ;";
            return GetDB(command, new Dictionary<string, string> { { "@value", value } });
        }

        public List<Dictionary<string, string>> GetDataByOrder(string tableName, string key, string value, string order, string type, string limit=null)
        {
            // order and type are spliced as given: order Time, type DESC and limit 10 give ORDER
            // BY Time DESC LIMIT 10 ;, and a null or empty limit omits the clause.
            string command = "SELECT * FROM " + tableName + " WHERE " + key + " = @value ORDER BY " + order + " " + type;
            if(!string.IsNullOrEmpty(limit))
            {
                command += " LIMIT " + limit;
            }
            command += " ;";
            return GetDB(command, new Dictionary<string, string> { { "@value", value } });
        }
        #endregion
    }
}
