/*
 * Classifies SQLite failures from the sqlite-net library by result code and message, and picks a
 * response for each: retry, delete the database files and exit the process, stop database work, or
 * handle a missing table. RetryDBException returns quietly while attempts remain and the code is
 * neither a reset nor a disk-full code. Otherwise it rethrows the failure as a
 * BusinessDBException. RetrySleep provides the 500 ms pause between attempts. HandleDBException
 * then chooses one outcome: it checks reset codes first, then disk-full, then a missing table, and
 * every other code falls back to a reset.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Tizen.Applications;
using Tizen.TV.Service.CoBA.Common;
using SQLite;

namespace Tizen.Tv.App.CoBA.ViewDB
{
    /// <summary>
    /// Carries the SQLite result code of the failure in Result, which every instance helper below
    /// classifies.
    /// </summary>
    internal class BusinessDBException : SQLiteException
    {
        /// <summary>
        /// Protected, so instances are built through New or by RetryDBException.
        /// </summary>
        protected BusinessDBException(SQLite3.Result r, string message) : base(r, message)
        {
        }

        public static BusinessDBException New(SQLite3.Result r, string message)
        {
            return new BusinessDBException(r, message);
        }

        /// <summary>
        /// True for codes that mean the database file itself is unusable: Corrupt, SchemaChngd,
        /// Mismatch, NotImplementedLFS and NonDBFile. HandleDBException answers these by deleting
        /// the files and exiting.
        /// </summary>
        public static bool IsDBResetException(SQLite3.Result exceptionType)
        {
            bool ret = false;
            switch (exceptionType)
            {
                case SQLite3.Result.Corrupt:
                case SQLite3.Result.SchemaChngd:
                case SQLite3.Result.Mismatch:
                case SQLite3.Result.NotImplementedLFS:
                case SQLite3.Result.NonDBFile:
                    ret = true;
                    break;
            }
            return ret;
        }

        public bool IsDBResetException()
        {
            return IsDBResetException(Result);
        }

        /// <summary>
        /// Deletes the ready marker, then the database at CCDB.PATH, then its journal under
        /// DB.PATH_SHARED_TRUSTED. An exception stops the remaining deletes and is only logged. The
        /// finally block asks the current application to exit either way; when Application.Current
        /// is null, no exit is requested.
        /// </summary>
        private void DBReset()
        {
            try
            {
                string errFile = DB.PATH_SHARED_TRUSTED + "/sqlite.db-journal";

                FSLogger.ErrorC("[BusinessDB Exception] Delete DB Files: %s1, %s2", s1: CCDB.PATH, s2: errFile);

                CommonUtil.DeleteDBReadyFile();

                File.Delete(CCDB.PATH);
                File.Delete(errFile);
            }
            catch (Exception ex)
            {
                FSLogger.Exception(ex);
            }
            finally
            {
                FSLogger.ErrorC("[BusinessDB Exception] %s1 process will be restarted", s1: Application.Current?.Name);
                Application.Current?.Exit();
            }
        }

        /// <summary>
        /// Only Full qualifies. In HandleDBException it leaves dbDisableFlag true without deleting
        /// anything.
        /// </summary>
        public static bool IsDBDisableException(SQLite3.Result exceptionType)
        {
            bool ret = false;
            switch (exceptionType)
            {
                case SQLite3.Result.Full:
                    ret = true;
                    break;
            }
            return ret;
        }

        public bool IsDBDisableException()
        {
            return IsDBDisableException(Result);
        }

        /// <summary>
        /// True only for a generic Error whose message contains "no such table"; every other code
        /// returns false. As a side effect it logs the table's details through DisplayDBInfo, which
        /// opens its own connection to the database.
        /// </summary>
        public static bool IsInvalidTableException(SQLite3.Result exceptionType, string Message)
        {
            bool ret = false;
            switch (exceptionType)
            {
                case SQLite3.Result.Error:
                    if (Message.Contains("no such table"))
                    {
                        DisplayDBInfo(Message);

                        ret = true;
                    }
                    break;
            }
            return ret;
        }

        public bool IsInvalidTableException()
        {
            return IsInvalidTableException(Result, Message);
        }

        /// <summary>
        /// Diagnostic logging only. It takes the table name from the message, logs the file's
        /// existence and size, then reads and logs the table's columns through a separate
        /// connection. Every exception is caught and logged, so none escapes to the code handling
        /// the original error. An empty column list is logged as no table info.
        /// </summary>
        public static void DisplayDBInfo(string message)
        {
            try
            {
                if (string.IsNullOrEmpty(message))
                {
                    FSLogger.ErrorC("[BusinessDB Exception] exception message is null");
                    return;
                }
                string tableName = GetTableName(message);
                if (string.IsNullOrEmpty(tableName))
                {
                    FSLogger.ErrorC("[BusinessDB Exception] TableName is null: %s1", s1: message);
                    return;
                }

                FileInfo fi = new FileInfo(CCDB.PATH);
                FSLogger.ErrorC("[BusinessDB Exception] TableName(%s1), DBFile Exist(%s2), Size(%d1): %s3",
                        fi.Length,
                        tableName,
                        fi.Exists ? "T" : "F",
                        fi.FullName);

                List<SQLiteConnection.ColumnInfo> ci;
                // The connection is disposed right after reading the column list, before any of
                // the logging below.
                using (SQLiteConnection con = new SQLiteConnection(CCDB.PATH, true))
                {
                    ci = con.GetTableInfo(tableName);
                }
                if (ci == null || ci.Count == 0)
                {
                    FSLogger.ErrorC("[BusinessDB Exception] No TableInfo: TableName(%s1), %s2",
                            s1: tableName,
                            s2: CCDB.PATH);
                }
                else
                {
                    FSLogger.ErrorC("[BusinessDB Exception] TableName(%s1), ColumnCount(%d1), %s2",
                            ci.Count,
                            tableName,
                            CCDB.PATH);
                    foreach (SQLiteConnection.ColumnInfo c in ci)
                    {
                        FSLogger.ErrorC("[BusinessDB Exception] [%s1, %d1] Column Name: %s2",
                            ci.Count,
                            tableName,
                            c.Name
                        );
                    }
                }
            }
            catch (SQLiteException ex)
            {
                FSLogger.ErrorC("[BusinessDB Exception] %s1", s1: ex.Message);
            }
            catch (Exception ex)
            {
                FSLogger.ErrorC("[BusinessDB Exception] %s1", s1: ex.Message);
            }
        }

        /// <summary>
        /// The name is the text after the last space. Example: in "no such table: Items" the last
        /// space is at index 14, so Substring(15) gives "Items". With no space, LastIndexOf returns
        /// -1 and the whole message is returned. A message ending in a space yields an empty
        /// string, which DisplayDBInfo logs as a null table name.
        /// </summary>
        public static string GetTableName(string exceptionMessage)
        {
            if (string.IsNullOrEmpty(exceptionMessage))
            {
                return null;
            }

            int idx = exceptionMessage.LastIndexOf(' ');
            string tableName = exceptionMessage.Substring(idx + 1);

            FSLogger.ErrorC("[BusinessDB Exception] Get TableName: %s1 => %s2 (%d1 / %d2)",
                idx,
                exceptionMessage.Length,
                exceptionMessage,
                tableName
            );

            return tableName.Trim();
        }

        /// <summary>
        /// Only logs the database path. HandleDBException calls it on the missing-table path after
        /// clearing dbDisableFlag.
        /// </summary>
        private void CreateTable()
        {
            FSLogger.ErrorC("[BusinessDB Exception] Create Table: %s1", s1: CCDB.PATH);
        }

        /// <summary>
        /// Codes treated as retryable. Error appears here as well as in IsInvalidTableException.
        /// The reset codes and Full are not listed, so they return false.
        /// </summary>
        public static bool IsRetryException(SQLite3.Result exceptionType)
        {
            bool ret = false;
            switch (exceptionType)
            {
                case SQLite3.Result.Error:
                case SQLite3.Result.Internal:
                case SQLite3.Result.Perm:
                case SQLite3.Result.Abort:
                case SQLite3.Result.Busy:
                case SQLite3.Result.Locked:
                case SQLite3.Result.NoMem:
                case SQLite3.Result.ReadOnly:
                case SQLite3.Result.Interrupt:
                case SQLite3.Result.IOError:
                case SQLite3.Result.NotFound:
                case SQLite3.Result.CannotOpen:
                case SQLite3.Result.LockErr:
                case SQLite3.Result.Empty:
                case SQLite3.Result.TooBig:
                case SQLite3.Result.Constraint:
                case SQLite3.Result.Misuse:
                case SQLite3.Result.AccessDenied:
                case SQLite3.Result.Format:
                case SQLite3.Result.Range:
                case SQLite3.Result.Notice:
                case SQLite3.Result.Warning:
                    ret = true;
                    break;
            }
            return ret;
        }

        public bool IsRetryException()
        {
            return IsRetryException(Result);
        }

        /// <summary>
        /// count is zero-based. With totalCount 3, counts 0 and 1 return false and count 2 returns
        /// true. The test is equality, so only count == totalCount - 1 matches.
        /// </summary>
        public static bool IsRetryDone(in int count, in int totalCount)
        {
            return count + 1 == totalCount;
        }

        /// <summary>
        /// Locked or busy failures, including any message containing "database is locked", also get
        /// a full exception log. Branch order matters: reset codes are tested before disk-full and
        /// missing-table.
        /// </summary>
        public void HandleDBException(out bool dbDisableFlag)
        {
            FSLogger.ErrorC("[BusinessDB Exception] %s1(%d1): %s2",
                (int)Result, FSLogger.GetEnumName(Result), Message);

            if (Result == SQLite3.Result.Locked || Result == SQLite3.Result.Busy || Message.Contains("database is locked"))
            {
                FSLogger.Exception(this);
            }

            // Defaults to disabling database work; only the missing-table branch clears it.
            dbDisableFlag = true;
            if (IsDBResetException())
            {
                DBReset();
            }
            else if (IsDBDisableException())
            {
                /* Dirty Fix : DB Operation will be disabled  */
                FSLogger.ErrorC("[BusinessDB Exception] DB Operations will be disabled of %s1 process", s1: Application.Current?.Name);
            }
            else if (IsInvalidTableException())
            {
                // if invalid table exception then create table
                dbDisableFlag = false;
                CreateTable();
            }
            else
            {
                // Any code matching none of the checks above, retryable ones included, also leads
                // to a reset.
                DBReset();
            }
        }

        /// <summary>
        /// Returns normally when another attempt may follow. It throws a new BusinessDBException
        /// with the same result and message on the last attempt, or at once for a reset or
        /// disk-full code. Example with totalCount 3: a Busy error at count 0 returns; the same
        /// error at count 2 throws. The log shows count + 1.
        /// </summary>
        public static void RetryDBException(in SQLiteException dbex, in int count, in int totalCount)
        {
            FSLogger.ErrorC("[BusinessDB Exception][Retry(%d1 / %d2)] %s1(%d3): %s2",
                count + 1, totalCount, (int)dbex.Result, FSLogger.GetEnumName(dbex.Result), dbex.Message);

            // Retry in case of not IsDBResetException
            if (IsRetryDone(in count, in totalCount) ||
                IsDBResetException(dbex.Result) ||
                IsDBDisableException(dbex.Result) )
            {
                throw new BusinessDBException(dbex.Result, dbex.Message);
            }
        }

        /// <summary>
        /// Sleeps a fixed 500 ms, blocking the calling thread, only when dbExceptionFlag is set.
        /// Returns the flag unchanged.
        /// </summary>
        public static bool RetrySleep(in bool dbExceptionFlag, in int count, in int totalCount)
        {
            if (dbExceptionFlag) {
                FSLogger.ErrorC("[BusinessDB Exception][Retry(%d1 / %d2)] Waiting...%d3 ms", count + 1, totalCount, 500);

                Thread.Sleep(500);
            }
            return dbExceptionFlag;
        }
    }
}
