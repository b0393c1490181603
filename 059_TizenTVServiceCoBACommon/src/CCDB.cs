/*
 * Registers and freezes the SQLite native provider the first time the database path is read, then
 * returns the path. An unset path falls back to a file appended to DB.PATH_SHARED_TRUSTED, so any
 * code that opens a connection through PATH gets the provider set up before its first use.
 */
using System;

using SQLitePCL;
namespace Tizen.TV.Service.CoBA.Common
{
    public static class CCDB
    {
        private static string m_path = "";
        public static bool RawInitCompleted { get; private set; } = false;
        public static string PATH
        {
            get
            {
                try
                {
                    // Provider setup runs only until it succeeds. If SetProvider or FreezeProvider
                    // throws, the flag is reset to false so that the next PATH read tries again.
                    if (!RawInitCompleted)
                    {
                        FSLogger.ErrorC("RawInitCompleted is false");
                        raw.SetProvider(new SQLite3Provider_sqlite3());
                        FSLogger.ErrorC("End SetProvider");
                        raw.FreezeProvider(true);
                        FSLogger.ErrorC("End FreezeProvider");
                        RawInitCompleted = true;
                    }
                }
                catch(global::System.Exception e)
                {
                    FSLogger.Exception(new global::System.Exception("SetProvider or FreezeProvider Exception!!"));
                    FSLogger.Exception(e);
                    RawInitCompleted = false;
                }
                // A null or empty value, including one assigned through the setter, is replaced by
                // the default path and kept for later reads.
                if (string.IsNullOrEmpty(m_path))
                {
                    m_path = DB.PATH_SHARED_TRUSTED + "/sqlite.db";
                    FSLogger.DebugC("m_path: %s1", s1: m_path);
                }

                return m_path;
            }
            set => m_path = value;
        }
    }
}
