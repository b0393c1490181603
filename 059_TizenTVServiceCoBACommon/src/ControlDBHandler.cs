/*
 * Wraps one SQLite connection to CCDB.PATH in a transaction that opens in the constructor and
 * closes in Dispose. The transaction commits only if UpdateTransactionStatus(Result.OK) was called
 * before disposal; otherwise it rolls back. Handle exposes the open connection to other code in
 * the assembly. The constructor's log line reads CCDB.PATH, which also triggers provider setup
 * before ConnectDB opens the connection.
 */
using System;

using SQLite;

namespace Tizen.TV.Service.CoBA.Common
{
    public class ControlDBHandler : IDisposable
    {
        private SQLiteConnection conn;
        /// <summary>
        /// Start timestamp, used by Dispose to log how long the transaction took.
        /// </summary>
        private long time;
        public enum Result
        {
            OK = 0,
            Error = 1,
        }
        private Result transactionStatus;
        /// <summary>
        /// Busy timeout in seconds for the parameterless constructor.
        /// </summary>
        private static double defaultTimeout = 5;


        public ControlDBHandler()
        {
            FSLogger.InfoC("[START] %s1, default timeout(%f1)", s1: CCDB.PATH, f1: defaultTimeout);
            time = FSLogger.CurrentTime();
            transactionStatus = Result.Error;
            ConnectDB(defaultTimeout);
        }

        /// <summary>
        /// transactionStatus starts as Error here, so this constructor rolls back on dispose
        /// unless the status is set to OK.
        /// </summary>
        public ControlDBHandler(double timeout)
        {
            FSLogger.InfoC("[START] %s1, timeout(%f1)", s1: CCDB.PATH, f1: timeout);
            time = FSLogger.CurrentTime();
            transactionStatus = Result.Error;
            ConnectDB(timeout);
        }

        public bool IsTransaction()
        {
            return conn?.IsInTransaction ?? false;
        }

        public void UpdateTransactionStatus(Result status)
        {
            transactionStatus = status;
        }

        public void RollbackTransaction()
        {
            conn.Rollback();
        }

        private void ConnectDB(double timeout)
        {
            conn = new SQLiteConnection(CCDB.PATH, true);
            conn.Execute("PRAGMA cache_size=20");
            // Lets lock waits last up to the timeout before SQLite reports the database as busy.
            conn.BusyTimeout = TimeSpan.FromSeconds(timeout);
            conn.BeginTransaction();
            // Seconds is only the seconds component, while TotalSeconds is the whole span. For 5
            // seconds the log shows 5 / 5.0.
            FSLogger.InfoC("Transaction(%s1), Timeout(%d1 / %f1)", d1: conn.BusyTimeout.Seconds, s1: conn.IsInTransaction ? "T" : "F", f1: conn.BusyTimeout.TotalSeconds);
        }

        public void Dispose()
        {
            // Every status other than OK, including the initial Error, leads to rollback.
            if (transactionStatus == Result.OK)
            {
                FSLogger.InfoC("Transaction Commit: Time(%d1), Transaction Result(%s1)", d1: FSLogger.CurrentTime() - time, s1: FSLogger.GetEnumName(transactionStatus));
                conn.Commit();
            }
            else
            {
                FSLogger.InfoC("Transaction Rollback: Time(%d1), Transaction Result(%s1)", d1: FSLogger.CurrentTime() - time, s1: FSLogger.GetEnumName(transactionStatus));
                conn.Rollback();
            }
            conn.Dispose();
            FSLogger.InfoC("[END] Transaction(%s1), Timeout(%d1 / %f1), %s2", d1: conn.BusyTimeout.Seconds, s1: conn.IsInTransaction ? "T" : "F", s2: CCDB.PATH, f1: conn.BusyTimeout.TotalSeconds);
            // After this, IsTransaction returns false, and Dispose, Handle and RollbackTransaction
            // no longer have a connection, so Dispose must run only once.
            conn = null;
        }

        internal SQLiteConnection Handle()
        {
            return conn;
        }
    }
}
