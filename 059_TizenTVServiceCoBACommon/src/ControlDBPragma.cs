using System;
using System.Threading;

using SQLite;

namespace Tizen.TV.Service.CoBA.Common
{
    public static class ControlDBPragma
    {
        public static T ExecutePragmaCommand<T>(string query)
        {
            FSLogger.InfoC("[Start] Execute Pragma Command: %s1, %s2", s1: query, s2: CCDB.PATH);
            int tryCount = 5;
            while (tryCount > 0)
            {
                try
                {
                    // Decremented before the attempt, so the attempts log remaining counts 4, 3,
                    // 2, 1, 0, and a failure at 0 ends the retries.
                    tryCount--;
                    T res;
                    using (var conn = new SQLiteConnection(CCDB.PATH, true))
                    {
                        res = conn.ExecuteScalar<T>(query);
                    }
                    // A null result makes ToString throw. That lands in the general catch, which
                    // returns default without retrying.
                    FSLogger.InfoC("[%d1][End] Result: %s1", d1: tryCount, s1: res.ToString());
                    return res;
                }
                catch (SQLiteException ex)
                {
                    FSLogger.ErrorC("[%d1][SQLiteDB Exception] Failed to execute pragma command(%s1): %s2, %s3", d1: tryCount, s1: query, s2: ex.Message, s3: CCDB.PATH);
                    if (tryCount == 0)
                    {
                        FSLogger.Exception(ex);
                        return default;
                    }
                    Thread.Sleep(100);
                }
                catch (Exception ex)
                {
                    FSLogger.ErrorC("[Exception] Failed to execute pragma command(%s1): %s2, %s3", s1: query, s2: ex.Message, s3: CCDB.PATH);
                    FSLogger.Exception(ex);
                    return default;
                }
            }
            return default;
        }
    }
}
